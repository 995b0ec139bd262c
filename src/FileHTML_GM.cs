/*
 * Writes one track of a TrackSet as a map web page by copying an HTML template embedded in the
 * assembly line by line and filling its markers. Header placeholders for the title and the start
 * position are replaced inline. Data markers written as script comments expand into
 * comma-separated lists with one entry per track point, and the text before and after each marker
 * is kept. The position, speed, course, time and description lists stay index-aligned because a
 * missing value still yields an entry. A statistics table and an embedded script library go in at
 * their own markers, and other lines pass through.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Globalization;


namespace IXRIMEX
{
    class FileHTML_GM
    {
        /// <summary>
        /// Returns false without writing when the set is empty, trIdx is out of range or the
        /// selected track has no points, otherwise
        /// true once the template is copied. Disposing the StreamWriter at the end also closes
        /// outStream, and Encoding.UTF8 makes the output begin with a byte order mark.
        /// </summary>
        public static bool Encode(Stream outStream, TrackSet ts, int trIdx)
        {
            // Check global preconditions
            if (ts.Count <= 0 || trIdx < 0 || trIdx >= ts.Count || ts[trIdx].Count <= 0)
                return false;

            using (Stream str1 = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                "IXRIMEX.Resources.HTML_GM_Main.html"))
            {
                using (StreamReader sr1 = new StreamReader(str1))
                {
                    using (StreamWriter sw1 = new StreamWriter(outStream, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr1.ReadLine()) != null)
                        {
                            string newline = line;
                            if (newline.Contains("@TITLE@"))
                            {
                                newline = newline.Replace("@TITLE@", "IXRIMEX Track");
                            }
                            if (newline.Contains("@INITIAL_LAT@"))
                            {
                                // The map is centred on the track's first point.
                                newline = newline.Replace("@INITIAL_LAT@", ts[trIdx][0].Pos.LatString());
                            }
                            if (newline.Contains("@INITIAL_LNG@"))
                            {
                                newline = newline.Replace("@INITIAL_LNG@", ts[trIdx][0].Pos.LngString());
                            }

                            string cmpStr;

                            // A line that had a header placeholder replaced is written as it
                            // stands, so a data marker on that same line would not be expanded.
                            if (newline != line)
                            {
                                sw1.WriteLine(newline);
                            }
                            else if (line.Contains(cmpStr = "/*@TrackData@*/"))
                            {
                                // Text before the marker is kept, then one new GLatLng entry per
                                // point from LatString(7) and LngString(7). A comma and newline go
                                // before every entry but the first, so two points give new
                                // GLatLng(a,b), a line break, then new GLatLng(c,d), with no
                                // trailing comma.
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                for (int i = 0; i < ts[trIdx].Count; i++)
                                {
                                    TrackPoint tp = ts[trIdx][i];
                                    sw1.Write("{0}new GLatLng({1},{2})",
                                                        i == 0 ? "" : ",\n",
                                                        tp.Pos.LatString(7),
                                                        tp.Pos.LngString(7));
                                }
                                // Any text after the marker is copied back, so the surrounding
                                // script statement stays intact.
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "/*@SpeedData@*/"))
                            {
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                for (int i = 0; i < ts[trIdx].Count; i++)
                                {
                                    TrackPoint tp = ts[trIdx][i];
                                    // Missing speeds are written as 0, so the speed list still has
                                    // one entry per point. Invariant culture keeps the decimal
                                    // separator a dot, as script number literals need; 3.14159
                                    // becomes 3.14.
                                    sw1.Write("{0}{1}",
                                                        i == 0 ? "" : ",\n",
                                                        tp.Valid(TrackPoint.TpAttributes.SpeedRel) ? 
                                                        tp.SpeedRel.ToString("0.00", CultureInfo.InvariantCulture) : "0");
                                }
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "/*@CourseData@*/"))
                            {
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                for (int i = 0; i < ts[trIdx].Count; i++)
                                {
                                    TrackPoint tp = ts[trIdx][i];
                                    // Course follows the same pattern, with 0 for points that have
                                    // no course value.
                                    sw1.Write("{0}{1}",
                                                        i == 0 ? "" : ",\n",
                                                        tp.Valid(TrackPoint.TpAttributes.Course) ? 
                                                        tp.Course.ToString("0.00", CultureInfo.InvariantCulture) : "0");
                                }
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "/*@TimeData@*/"))
                            {
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                for (int i = 0; i < ts[trIdx].Count; i++)
                                {
                                    TrackPoint tp = ts[trIdx][i];
                                    // Times are quoted strings in the current culture's default
                                    // DateTime format, or N/A where the point has no time.
                                    sw1.Write("{0}\"{1}\"",
                                                        i == 0 ? "" : ",\n",
                                                        tp.Valid(TrackPoint.TpAttributes.DateTime) ? 
                                                        tp.DateTime.ToString() : "N/A");
                                }
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "/*@DescData@*/"))
                            {
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                for (int i = 0; i < ts[trIdx].Count; i++)
                                {
                                    TrackPoint tp = ts[trIdx][i];

                                    // An HTML snippet is built for each point with altitude,
                                    // absolute distance and speed, each N/A when missing. These
                                    // numbers use the current culture's formatting and sit inside
                                    // a quoted string.
                                    string s = "";
                                    s += string.Format("<br>Altitude: {0} m", 
                                        tp.Valid(TrackPoint.TpAttributes.Altitude) ? 
                                        tp.Altitude.ToString("0.00") : "N/A");
                                    s += string.Format("<br>Abs. Distance: {0} m",
                                        tp.Valid(TrackPoint.TpAttributes.DistAbs) ? 
                                        tp.DistAbs.ToString("0.00") : "N/A");
                                    // Speed prefers SpeedOrig and falls back to SpeedRel, printing
                                    // N/A only when neither is valid.
                                    s += string.Format("<br>Speed: {0} km/h",
                                        tp.Valid(TrackPoint.TpAttributes.SpeedOrig) ? 
                                        tp.SpeedOrig.ToString("0.00") : 
                                            tp.Valid(TrackPoint.TpAttributes.SpeedRel) ?
                                                    tp.SpeedRel.ToString("0.00") : "N/A");
                                    sw1.Write("{0}\"{1}\"",
                                                        i == 0 ? "" : ",\n", s);
                                }
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "<!-- @StatisticTable@ -->"))
                            {
                                // Each statistic becomes one table row with a label, a value and a
                                // unit taken from the Track's summary properties; the unit
                                // argument is empty where the value carries none.
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                Track trk = ts[trIdx];
                                string colstr = "<tr><td class=\"col1\">{0}</td><td class=\"col2\">{1}{2}</td></tr>";
                                sw1.WriteLine(colstr, "Start Date/Time", trk.StartTime.ToString(), "");
                                sw1.WriteLine(colstr, "End Date/Time", trk.EndTime.ToString(), "");
                                sw1.WriteLine(colstr, "Trackpoints", trk.Count.ToString(), "");
                                sw1.WriteLine(colstr, "Distance", trk.Distance.ToString("0.00"), " m");
                                sw1.WriteLine(colstr, "Duration", trk.Duration.ToString(), "");
                                sw1.WriteLine(colstr, "Moving Time", trk.MovingTime.ToString(), "");
                                sw1.WriteLine(colstr, "Resting Time", trk.RestingTime.ToString(), "");
                                sw1.WriteLine(colstr, "Minimum Altitude", trk.AltMin.ToString("0.00"), " m");
                                sw1.WriteLine(colstr, "Maximum Altitude", trk.AltMax.ToString("0.00"), " m");
                                sw1.WriteLine(colstr, "Avg. Speed Brutto", trk.SpeedBrutto.ToString("0.00"), " km/h");
                                sw1.WriteLine(colstr, "Avg. Speed Netto", trk.SpeedNetto.ToString("0.00"), " km/h");
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else if (line.Contains(cmpStr = "<!-- @LIBRARY_UTM@ -->"))
                            {
                                // The script library from the assembly resources is copied line by
                                // line in place of the marker.
                                sw1.Write(line.Substring(0, line.IndexOf(cmpStr)));
                                using (Stream str2 = Assembly.GetExecutingAssembly().GetManifestResourceStream(
                                    "IXRIMEX.Resources.LibraryUTM.js"))
                                {
                                    using (StreamReader sr2 = new StreamReader(str2))
                                    {
                                        string line2;
                                        while ((line2 = sr2.ReadLine()) != null)
                                        {
                                            sw1.WriteLine(line2);
                                        }
                                    }
                                }
                                if (line.IndexOf(cmpStr) + cmpStr.Length < line.Length)
                                {
                                    sw1.Write(line.Substring(line.IndexOf(cmpStr) + cmpStr.Length));
                                }
                            }
                            else
                            {
                                // Lines without any marker are copied unchanged.
                                sw1.WriteLine(line);
                            }
                        }
                    }
                }
            }

            return true;
        }
    }
}
