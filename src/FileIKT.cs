/*
 * Parses an XML route export into a TrackSet with one Track per MMGeoObject, using the object's
 * Remark as the track comment. Each Point element becomes a TrackPoint with an optional position,
 * height and date/time. A point with no DateTime element keeps DateTime.MinValue, which later code
 * treats as having no timestamp. Once a track's points are read, missing timestamps are filled
 * from neighbours or from the average spacing. Then each point's values are computed against its
 * predecessor. The stream overload returns null on any parse failure and adds an error line, and
 * the file overload also adds one when opening the file throws.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace IXRIMEX
{
    class FileIKT
    {
        public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet res = null;
            try
            {
                using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    res = Decode(stream, out errors, out warnings);
                }
            }
            catch (Exception ex)
            {
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(string.Format("ERROR: {0}", ex.Message));
                res = null;
            }
            return res;
        }

        public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
        {
            TrackSet res = new TrackSet();
            res.Format = TrackFormat.IKT;

            errors = new List<string>();
            warnings = new List<string>();

            // Any exception inside, such as a missing attribute or a malformed number, discards
            // the whole result: null is returned and the exception message is added to errors.
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(stream);
                XmlElement root = doc.DocumentElement;
                foreach (XmlNode nodeMMGeoObject in doc.SelectNodes("/Root/Content/MMGeoObjects/MMGeoObject"))
                {
                    Track track = new Track();
                    XmlNode nodeRemark = nodeMMGeoObject.SelectSingleNode("Remark");
                    if (nodeRemark != null)
                    {
                        track.Comment = nodeRemark.InnerText;
                    }
                    // Points from every PathPoints child of one object are appended to the same
                    // track in document order.
                    foreach (XmlNode nodePathPoints in nodeMMGeoObject.SelectNodes("PathPoints"))
                    {
                        XmlNodeList pointList = nodePathPoints.SelectNodes("Point");
                        foreach (XmlNode nodePoint in pointList)
                        {
                            TrackPoint tp = new TrackPoint();
                            XmlNode nodePos = nodePoint.SelectSingleNode("GeoPosition");
                            if (nodePos != null)
                            {
                                // XmlConvert parses with invariant rules, so "12.5" is accepted
                                // and "12,5" throws. The Y attribute is stored as latitude and X
                                // as longitude.
                                double lat = XmlConvert.ToDouble(nodePos.Attributes["Y"].Value);
                                double lon = XmlConvert.ToDouble(nodePos.Attributes["X"].Value);
                                tp.Pos = new Position(lat, lon);
                            }
                            XmlNode nodeHeight = nodePoint.SelectSingleNode("Height");
                            if (nodeHeight != null)
                            {
                                double alt = XmlConvert.ToDouble(nodeHeight.InnerText);
                                tp.Altitude = alt;
                            }
                            XmlNode nodeDateTime = nodePoint.SelectSingleNode("DateTime");
                            if (nodeDateTime != null)
                            {
                                XmlNode node;
                                if ((node = nodeDateTime.SelectSingleNode("Date")) != null)
                                {
                                    int day = XmlConvert.ToInt32(node.Attributes["Day"].Value);
                                    int month = XmlConvert.ToInt32(node.Attributes["Month"].Value);
                                    int year = XmlConvert.ToInt32(node.Attributes["Year"].Value);
                                    // The date is tagged Utc, and a Time element, if present, is
                                    // added as an offset from midnight. For example, Hour 14,
                                    // Minute 5, Second 30, Millisecond 250 yields 14:05:30.250 on
                                    // that date.
                                    tp.DateTime = new DateTime(year, month, day);
                                    tp.DateTime = DateTime.SpecifyKind(tp.DateTime, DateTimeKind.Utc);
                                }
                                if ((node = nodeDateTime.SelectSingleNode("Time")) != null)
                                {
                                    int hour = XmlConvert.ToInt32(node.Attributes["Hour"].Value);
                                    int minute = XmlConvert.ToInt32(node.Attributes["Minute"].Value);
                                    int second = XmlConvert.ToInt32(node.Attributes["Second"].Value);
                                    int millisecond = XmlConvert.ToInt32(node.Attributes["Millisecond"].Value);
                                    tp.DateTime += new TimeSpan(0, hour, minute, second, millisecond);
                                }
                            }
                            tp.ModifiedReset();
                            track.AddPoint(tp);
                        }
                    }

                    #region Fix timestamps for track points
                    // The average spacing uses only adjacent pairs where both points have a
                    // timestamp. For example, stamps at 0s, 10s, missing, 40s give one usable
                    // pair, so avgTime is 10s. With no usable pair it stays zero, and filled
                    // points then repeat their neighbour's time.
                    TimeSpan avgTime = TimeSpan.Zero;
                    int avgCnt = 0;
                    for (int i = 1; i < track.Count; i++)
                    {
                        if (track[i - 1].DateTime != DateTime.MinValue &&
                            track[i].DateTime != DateTime.MinValue)
                        {
                            TimeSpan tm = track[i].DateTime - track[i - 1].DateTime;
                            avgTime += tm;
                            avgCnt++;
                        }
                    }
                    avgTime = TimeSpan.FromSeconds(avgCnt <= 0 ? 0d : avgTime.TotalSeconds / avgCnt);

                    // i advances inside the branches, and each pass handles one run of unstamped
                    // points starting at i.
                    for (int i = 0; i < track.Count; )
                    {
                        if (track[i].DateTime == DateTime.MinValue)
                        {
                            int j;
                            // j ends on the next stamped point, or on Count if none follows.
                            for (j = i + 1; j < track.Count; j++)
                            {
                                if (track[j].DateTime != DateTime.MinValue)
                                {
                                    break;
                                }
                            }
                            if (j >= track.Count)
                            {
                                //Last point(s) has no timestamp
                                TrackPoint tpLast = i - 1 >= 0 ? track[i - 1] : null;
                                // Each trailing point gets the previous point's time plus avgTime.
                                // If no stamped point precedes the run, which happens when the
                                // whole track is unstamped, the points are stepped over one at a
                                // time and left at MinValue.
                                if (tpLast != null && tpLast.DateTime != DateTime.MinValue)
                                {
                                    while (i < track.Count)
                                    {
                                        track[i].DateTime = tpLast.DateTime.Add(avgTime);
                                        tpLast = track[i];
                                        i++;
                                    }
                                }
                                else
                                {
                                    i++;
                                }
                            }
                            else
                            {
                                // For an interior gap after a stamped point g, times are spread
                                // evenly between g and j. For example, g=2 at 10:00:00 and j=5 at
                                // 10:00:30 give a 10s step, so points 3 and 4 get 10:00:10 and
                                // 10:00:20.
                                int g = i - 1;
                                if (g >= 0 && track[g].DateTime != DateTime.MinValue)
                                {
                                    //We have DateTime for track point before this gap
                                    TimeSpan tsInc = TimeSpan.FromSeconds((track[j].DateTime - track[g].DateTime).TotalSeconds / (j - g));
                                    for (int k = i; k < j; k++)
                                    {
                                        track[k].DateTime = track[g].DateTime.AddSeconds(tsInc.TotalSeconds * (k - i + 1));
                                    }
                                }
                                else
                                {
                                    // For a leading gap, the code walks back from j, subtracting
                                    // avgTime per step. For example, avgTime 5s and j=2 at
                                    // 10:00:10 give point 1 10:00:05 and point 0 10:00:00.
                                    for (int k = j - 1; k >= i; k--)
                                    {
                                        track[k].DateTime = track[j].DateTime.AddSeconds(-1d * avgTime.TotalSeconds * (j - k));
                                    }
                                }
                                // Point j already has a timestamp, so scanning resumes after it.
                                i = j + 1;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                    #endregion

                    #region Compute distance/speed
                    // This runs after the fill, so each point is compared with a predecessor that
                    // carries a derived time where one could be derived. The first point has no
                    // predecessor and is not computed.
                    for (int i = 1; i < track.Count; i++)
                    {
                        track[i].CalcValues(track[i - 1]);
                    }
                    #endregion

                    track.ResetStats();
                    res.AddTrack(track);
                }
            }
            catch (Exception ex)
            {
                errors.Add(string.Format("ERROR: {0}", ex.Message));
                return null;
            }
            return res;
        }
    }
}
