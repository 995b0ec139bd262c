/*
 * Converts between GPX 1.1 XML and the program's TrackSet, Track, TrackPoint and TKPoi objects
 * through static methods of one sealed class. Encode writes a metadata bounds box, then a wpt
 * element for each flagged waypoint, then one trk per track with its points. Decode parses
 * trk/trkseg/trkpt into tracks, then marks as waypoints the track points whose time equals a
 * top-level wpt time. GetWaypoints and TryGetWaypoint read top-level wpt elements into TKPoi
 * records, SaveWaypoints writes such a list back, and GetInfo counts tracks and waypoints without
 * building tracks. Number text goes through InvStr or XmlConvert, and the file-level readers
 * return null rather than throwing on parse failures.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace IXRIMEX
{
    /// <summary>
    /// Holds only static members; each call builds its own XmlDocument or XmlWriter, so no state is
    /// shared between calls.
    /// </summary>
    public sealed class FileGPX
    {
        #region static

        /// <summary>
        /// Formats with the invariant culture, so 1234.5 becomes "1234.5" on every machine; the
        /// writers route coordinates, bounds and counters through it.
        /// </summary>
        private static string InvStr(string fmt, params object[] args)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, fmt, args);
        }

        /// <summary>
        /// Writes the tracks of ts as GPX 1.1 to stream: a non-negative trIdx picks one track, and
        /// any negative trIdx exports every track. The writer is disposed at the end, but
        /// XmlWriterSettings leaves CloseOutput false, so the caller still owns and must close
        /// stream. The method returns true whenever it finishes; exceptions from the writer or from
        /// ts propagate to the caller.
        /// </summary>
        public static bool Encode (Stream stream, TrackSet ts, int trIdx)
        {
            // Four-space indentation and UTF-8 output; CheckCharacters makes the writer throw on
            // characters XML cannot hold rather than emit an unreadable file.
            XmlWriterSettings settings = new XmlWriterSettings ();
            settings.Indent = true;
            settings.IndentChars = "    ";
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.CheckCharacters = true;

            using (XmlWriter writer = XmlWriter.Create (stream, settings))
            {
                // The declaration is written by hand as a processing instruction so it carries
                // standalone="no". The root element follows in the GPX 1.1 default namespace, with
                // xsi schema locations for GPX and two extension schemas.
                writer.WriteProcessingInstruction ("xml", "version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"");
                writer.WriteStartElement ("gpx", "http://www.topografix.com/GPX/1/1");
                writer.WriteAttributeString ("version", "1.1");
                writer.WriteAttributeString ("creator", "IXRIMEX - John Sample");
                writer.WriteAttributeString ("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString ("xsi", "schemaLocation", null, "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd http://www.topografix.com/GPX/gpx_overlay/0/3 http://www.topografix.com/GPX/gpx_overlay/0/3/gpx_overlay.xsd http://www.topografix.com/GPX/gpx_modified/0/1 http://www.topografix.com/GPX/gpx_modified/0/1/gpx_modified.xsd");
                // Both ends are inclusive: trIdx 2 exports only track 2, while trIdx -1 with five
                // tracks gives the range 0 to 4.
                int trackStart = trIdx;
                int trackEnd = trIdx;
                if (trIdx < 0)
                {
                    trackStart = 0;
                    trackEnd = ts.Count - 1;
                }
                // The first track in range seeds all four bounds and later tracks only widen them.
                // For example, LatMin values 48.1 and 47.9 give minlat 47.9000000. With an empty
                // range the loop never runs and all bounds stay 0.
                double minLat = 0.0;
                double maxLat = 0.0;
                double minLng = 0.0;
                double maxLng = 0.0;
                for (int trackIdx = trackStart; trackIdx <= trackEnd; trackIdx++)
                {
                    Track track = ts[trackIdx];
                    if (trackIdx == trackStart || track.LatMin < minLat)
                        minLat = track.LatMin;
                    if (trackIdx == trackStart || track.LatMax > maxLat)
                        maxLat = track.LatMax;
                    if (trackIdx == trackStart || track.LngMin < minLng)
                        minLng = track.LngMin;
                    if (trackIdx == trackStart || track.LngMax > maxLng)
                        maxLng = track.LngMax;
                }
                // The metadata time is the moment of export in UTC, not a track time, and the
                // bounds are written with seven decimals.
                writer.WriteStartElement ("metadata");
                writer.WriteElementString ("time", DateTime.UtcNow.ToString ("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteStartElement ("bounds");
                writer.WriteAttributeString ("minlat", InvStr("{0:f7}", minLat));
                writer.WriteAttributeString ("maxlat", InvStr("{0:f7}", maxLat));
                writer.WriteAttributeString ("minlon", InvStr("{0:f7}", minLng));
                writer.WriteAttributeString ("maxlon", InvStr("{0:f7}", maxLng));
                writer.WriteEndElement ();
                writer.WriteEndElement ();

                // This loop runs across all exported tracks, so waypointCount keeps rising from
                // one track to the next; it numbers the unnamed waypoints and every label_text.
                int waypointCount = 0;
                for (int trackIdx = trackStart; trackIdx <= trackEnd; trackIdx++)
                {
                    Track track = ts[trackIdx];
                    foreach(TrackPoint trkpt in track)
                    {
                        // A point becomes a wpt only if its Waypoint attribute is valid, it is
                        // flagged as a waypoint and it passes the latitude/longitude check. The
                        // same point is written again as a trkpt in the track loop below.
                        if (trkpt.Invalid (TrackPoint.TpAttributes.Waypoint))
                            continue;
                        if (!trkpt.IsWaypoint)
                            continue;
                        if (trkpt.Invalid (TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude, TrackPoint.TpAttribsOption.AtLeastOne))
                            continue;
                        waypointCount++;
                        writer.WriteStartElement ("wpt");
                        // Coordinates come from Position's own string form with seven decimals;
                        // the InvStr wrapper adds no further formatting.
                        writer.WriteAttributeString ("lat", InvStr("{0}", trkpt.Pos.LatString(7)));
                        writer.WriteAttributeString ("lon", InvStr("{0}", trkpt.Pos.LngString(7)));
                        if (trkpt.Valid (TrackPoint.TpAttributes.Altitude))
                            writer.WriteElementString("ele", InvStr("{0}", trkpt.Altitude));
                        // Waypoint times keep milliseconds like the trkpt times below; the stored
                        // value is formatted with a literal Z appended.
                        if (trkpt.Valid (TrackPoint.TpAttributes.DateTime))
                            writer.WriteElementString("time", trkpt.DateTime.ToString ("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture));
                        // An unnamed waypoint gets its running number: the third waypoint exported
                        // across all tracks becomes "Waypoint #3".
                        writer.WriteStartElement("name");
                        if (trkpt.Valid (TrackPoint.TpAttributes.Name))
                            writer.WriteCData (InvStr("{0}", trkpt.Name));
                        else
                            writer.WriteCData (InvStr("Waypoint #{0}", waypointCount));
                        writer.WriteEndElement();
                        // The desc line repeats the position and shows n/a for altitude, speed or
                        // course when that value is not valid; the trkpt desc uses the same text
                        // format.
                        writer.WriteStartElement ("desc");
                        writer.WriteCData (InvStr("Lat: {0}, Lng: {1}, Alt: {2} m, Speed: {3} km/h, Course: {4} deg.",
                            trkpt.Pos.LatString(7),
                            trkpt.Pos.LngString(7),
                            trkpt.Valid (TrackPoint.TpAttributes.Altitude) ? trkpt.Altitude.ToString("0.00") : "n/a",
                            trkpt.Valid (TrackPoint.TpAttributes.SpeedRel) ? trkpt.SpeedRel.ToString("0.00") : "n/a",
                            trkpt.Valid (TrackPoint.TpAttributes.Course) ? trkpt.Course.ToString("0") : "n/a"
                        ));
                        writer.WriteEndElement ();
                        // sym and type are fixed texts. GetWaypoints accepts only a numeric sym
                        // from 0 to 255, so re-reading this file through GetWaypoints yields
                        // symbol 0.
                        writer.WriteStartElement ("sym");
                        writer.WriteCData ("Waypoint");
                        writer.WriteEndElement ();
                        writer.WriteStartElement ("type");
                        writer.WriteCData ("Other");
                        writer.WriteEndElement ();
                        // The overlay label always shows the counter, even when the waypoint has
                        // its own name.
                        writer.WriteStartElement ("extensions");
                            writer.WriteStartElement ("label", "http://www.topografix.com/GPX/gpx_overlay/0/3");
                                writer.WriteStartElement ("label_text");
                                writer.WriteCData (InvStr("Waypoint #{0}", waypointCount));
                                writer.WriteEndElement();
                            writer.WriteEndElement ();
                            // The extension block is added only when temperature or pressure is
                            // valid. Both are rounded to whole numbers, so a temperature of 21.6
                            // is written as 22.
                            if (trkpt.Valid (TrackPoint.TpAttributes.Temperature) ||
                                trkpt.Valid (TrackPoint.TpAttributes.Pressure))
                            {
                                writer.WriteStartElement ("gpxx", "WaypointExtension", "http://gps.evmetix.tw/xsd/");
                                writer.WriteAttributeString ("xmlns", "gpxx", null, "http://gps.evmetix.tw/xsd/");
                                writer.WriteAttributeString ("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                                writer.WriteAttributeString ("xsi", "schemaLocation", null, "http://gps.evmetix.tw/xsd http://gps.evmetix.tw/xsd/TMX_GpxExt.xsd");
                                if (trkpt.Valid (TrackPoint.TpAttributes.Temperature))
                                    writer.WriteElementString ("gpxx", "Temperature", null, XmlConvert.ToString((int)Math.Round(trkpt.Temperature)));
                                if (trkpt.Valid (TrackPoint.TpAttributes.Pressure))
                                    writer.WriteElementString ("gpxx", "Pressure", null, XmlConvert.ToString((int)Math.Round(trkpt.Pressure)));
                                writer.WriteEndElement();
                            }
                        writer.WriteEndElement ();
                        writer.WriteEndElement ();
                    }
                }
                // TRACKS
                for (int trackIdx = trackStart; trackIdx <= trackEnd; trackIdx++)
                {
                    Track track = ts[trackIdx];

                    // Each trk gets a generated name and number from its 1-based position in ts,
                    // not in the export, so trackIdx 4 gives name "Track 005" and number 5.
                    writer.WriteStartElement ("trk");
                    writer.WriteStartElement("name");
                    writer.WriteCData (InvStr("Track {0:d3}", trackIdx+1));
                    writer.WriteEndElement();
                    // cmt is written only for a non-empty comment; Decode and GetInfo read it back
                    // into Track.Comment and TrackInfo.comment.
                    if (track.Comment != null && track.Comment.Length > 0)
                    {
                        writer.WriteStartElement("cmt");
                        writer.WriteCData(track.Comment);
                        writer.WriteEndElement();
                    }
                    // The desc summary prefixes days only when there are any: 1 day 2 h 3 min 4 s
                    // prints "1.02:03:04", while 2 h 3 min 4 s prints "02:03:04". Distance is
                    // divided by 1000 and shown with three decimals, so 12345.6 prints 12.346 km.
                    writer.WriteStartElement("desc");
                    writer.WriteCData(InvStr("Total trackpoints: {0:d}\r\nTotal time: {1}{2:00}:{3:00}:{4:00}\r\nJourney: {5:0.000} km",
                        track.Count,
                        track.Duration.Days > 0 ? track.Duration.Days.ToString () + "." : "",
                        track.Duration.Hours,
                        track.Duration.Minutes,
                        track.Duration.Seconds,
                        track.Distance / 1000.0
                    ));
                    writer.WriteEndElement();
                    // src is written when either device field is non-empty, with a placeholder for
                    // the empty one; a name with no info gives "Name: UnknownDeviceInfo".
                    if (track.DeviceName != "" || track.DeviceInfo != "")
                    {
                        writer.WriteStartElement("src");
                        writer.WriteCData ((track.DeviceName == "" ? "UnknownDeviceName" : track.DeviceName) + ": " +
                                           (track.DeviceInfo == "" ? "UnknownDeviceInfo" : track.DeviceInfo));
                        writer.WriteEndElement();
                    }
                    writer.WriteElementString("number", InvStr("{0}", trackIdx + 1));
                    // Every written point of the track goes into a single trkseg; Decode likewise
                    // merges all trkseg of a trk into one Track.
                    writer.WriteStartElement("trkseg");
                    foreach (TrackPoint trkpt in track)
                    {
                        // Points failing the latitude/longitude check are left out of the segment.
                        if (trkpt.Invalid(TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude, TrackPoint.TpAttribsOption.AtLeastOne))
                            continue;
                        writer.WriteStartElement("trkpt");
                        writer.WriteAttributeString("lat", InvStr("{0}", trkpt.Pos.LatString(7)));
                        writer.WriteAttributeString("lon", InvStr("{0}", trkpt.Pos.LngString(7)));
                        if (trkpt.Valid (TrackPoint.TpAttributes.Name))
                            writer.WriteElementString("name", InvStr("{0}", trkpt.Name));
                        if (trkpt.Valid (TrackPoint.TpAttributes.Altitude))
                            writer.WriteElementString("ele", InvStr("{0}", trkpt.Altitude));
                        // Trackpoint times keep milliseconds, so a time 2.5 s past the minute is
                        // written with seconds 02.500.
                        if (trkpt.Valid(TrackPoint.TpAttributes.DateTime))
                            writer.WriteElementString("time", trkpt.DateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture));
                        // Each FixMode maps to one of the GPX fix words none, 2d, 3d, dgps and
                        // pps; any other value writes no fix element. Decode maps the same words
                        // back case-insensitively.
                        if (trkpt.Valid(TrackPoint.TpAttributes.FixMode))
                        {
                            if (trkpt.FixMode == TrackPoint.TpFixMode.NoFix)
                                writer.WriteElementString("fix", InvStr("{0}", "none"));
                            else if (trkpt.FixMode == TrackPoint.TpFixMode.TwoD)
                                writer.WriteElementString("fix", InvStr("{0}", "2d"));
                            else if (trkpt.FixMode == TrackPoint.TpFixMode.ThreeD)
                                writer.WriteElementString("fix", InvStr("{0}", "3d"));
                            else if (trkpt.FixMode == TrackPoint.TpFixMode.DGPS)
                                writer.WriteElementString("fix", InvStr("{0}", "dgps"));
                            else if (trkpt.FixMode == TrackPoint.TpFixMode.PPS)
                                writer.WriteElementString("fix", InvStr("{0}", "pps"));
                        }
                        // Satellite count, dilution-of-precision values and geoid height are each
                        // written only when their attribute is valid.
                        if (trkpt.Valid(TrackPoint.TpAttributes.SatsInUse))
                            writer.WriteElementString("sat", InvStr("{0}", trkpt.SatsInUse));
                        if (trkpt.Valid(TrackPoint.TpAttributes.PDOP))
                            writer.WriteElementString("pdop", InvStr("{0}", trkpt.Pdop));
                        if (trkpt.Valid(TrackPoint.TpAttributes.HDOP))
                            writer.WriteElementString("hdop", InvStr("{0}", trkpt.Hdop));
                        if (trkpt.Valid(TrackPoint.TpAttributes.VDOP))
                            writer.WriteElementString("vdop", InvStr("{0}", trkpt.Vdop));
                        if (trkpt.Valid(TrackPoint.TpAttributes.Geoid))
                            writer.WriteElementString("geoidheight", InvStr("{0}", trkpt.Geoid));
                        writer.WriteStartElement("desc");
                        writer.WriteCData(InvStr("Lat: {0}, Lng: {1}, Alt: {2} m, Speed: {3} km/h, Course: {4} deg.",
                            trkpt.Pos.LatString (7),
                            trkpt.Pos.LngString (7),
                            trkpt.Valid (TrackPoint.TpAttributes.Altitude) ? trkpt.Altitude.ToString("0.00") : "n/a",
                            trkpt.Valid (TrackPoint.TpAttributes.SpeedRel) ? trkpt.SpeedRel.ToString("0.00") : "n/a",
                            trkpt.Valid (TrackPoint.TpAttributes.Course) ? trkpt.Course.ToString("0") : "n/a"
                        ));
                        writer.WriteEndElement();
                        // The extension block opens only if one of these five values is valid.
                        // SatsUsed is written only inside this block, so it appears only when one
                        // of them is valid too.
                        if (trkpt.Valid(TrackPoint.TpAttributes.Temperature) ||
                            trkpt.Valid(TrackPoint.TpAttributes.Pressure) ||
                            trkpt.Valid(TrackPoint.TpAttributes.HeartRate) ||
                            trkpt.Valid(TrackPoint.TpAttributes.SpeedOrig) ||
                            trkpt.Valid(TrackPoint.TpAttributes.SatsInView)
                            )
                        {
                            writer.WriteStartElement("extensions"); // extensions
                            // The gpxx prefix is given explicitly because Decode finds these
                            // elements by the literal qualified name gpxx:..., not by namespace.
                            writer.WriteStartElement("gpxx", "TrackPointExtension", "http://gps.evmetix.tw/xsd/");
                            writer.WriteAttributeString("xmlns", "gpxx", null, "http://gps.evmetix.tw/xsd/");
                            writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                            writer.WriteAttributeString("xsi", "schemaLocation", null, "http://gps.evmetix.tw/xsd http://gps.evmetix.tw/xsd/TMX_GpxExt.xsd");
                            // Temperature and pressure are rounded to integers, so 1013.4 becomes
                            // 1013, matching the ToInt32 parsing in Decode; OrigSpeed keeps two
                            // decimals.
                            if (trkpt.Valid(TrackPoint.TpAttributes.Temperature))
                                writer.WriteElementString("gpxx", "Temperature", null, XmlConvert.ToString((int)Math.Round(trkpt.Temperature)));
                            if (trkpt.Valid(TrackPoint.TpAttributes.Pressure))
                                writer.WriteElementString("gpxx", "Pressure", null, XmlConvert.ToString((int)Math.Round(trkpt.Pressure)));
                            if (trkpt.Valid(TrackPoint.TpAttributes.HeartRate))
                                writer.WriteElementString("gpxx", "HeartRate", null, XmlConvert.ToString(trkpt.HeartRate));
                            if (trkpt.Valid(TrackPoint.TpAttributes.SpeedOrig))
                                writer.WriteElementString("gpxx", "OrigSpeed", null, trkpt.SpeedOrig.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                            if (trkpt.Valid(TrackPoint.TpAttributes.SatsInView))
                                writer.WriteElementString("gpxx", "SatsInView", null, trkpt.SatsInView.ToString());
                            if (trkpt.Valid (TrackPoint.TpAttributes.SatsUsed))
                            {
                                // Joins the satellite numbers with commas and no spaces, so 3, 17
                                // and 22 become "3,17,22". No comma goes before the first number
                                // because str is still empty at that point.
                                string str = "";
                                foreach (int prn in trkpt.SatsUsed)
                                {
                                    str = string.Format("{0}{1}{2}",
                                        str,
                                        str.Equals(string.Empty) ? "" : ",",
                                        prn
                                        );
                                }
                                writer.WriteElementString("gpxx", "SatsUsed", null, str);
                            }
                            writer.WriteEndElement(); // gpxx:TrackPointExtension...
                            writer.WriteEndElement(); // extensions
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                // Closes gpx, then writes a CR LF after it before ending the document and flushing
                // the writer into stream.
                writer.WriteEndElement();
                writer.WriteWhitespace("\r\n");
                writer.WriteEndDocument();
                writer.Flush();
            }

            return true;
        }


        /// <summary>
        /// Opens the file for reading and hands the stream to the stream overload. The catch must
        /// create errors and warnings itself, because an exception from File.Open happens before
        /// the inner call has assigned these out parameters. Any such exception becomes one "ERROR:
        /// " message and a null result, as does a null from the inner call.
        /// </summary>
        public static TrackSet Decode (string filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet ts = null;
            try
            {
                using (Stream stream = File.Open (filename, FileMode.Open, FileAccess.Read))
                {
                    ts = Decode(stream, out errors, out warnings);
                }
            }
            catch (Exception ex)
            {
                errors = new List<string> ();
                warnings = new List<string> ();
                errors.Add(string.Format ("ERROR: {0}", ex.Message));
                ts = null;
            }
            return ts;
        }

        /// <summary>
        /// Parses a whole GPX document from stream into a new TrackSet marked as GPX. Any exception
        /// during loading or parsing abandons the whole set and returns null; examples are a
        /// missing lat attribute or an unparsable number; its message is then added to errors.
        /// </summary>
        public static TrackSet Decode (Stream stream, out List<string> errors, out List<string> warnings)
        {
            TrackSet ts = new TrackSet ();
            ts.Format = TrackFormat.GPX;
            errors = new List<string> ();
            warnings = new List<string> ();

            try
            {
                XmlDocument doc = new XmlDocument ();
                // With no resolver, loading never fetches external DTDs or entities that the file
                // references.
                doc.XmlResolver = null;
                doc.Load (stream);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager (doc.NameTable);
                XmlNode root = doc.DocumentElement;
                // The gpx prefix is bound to whatever namespace the root element uses, so trk,
                // trkpt and the other GPX children are found in that namespace rather than in one
                // fixed version URI.
                nsmgr.AddNamespace ("gpx", root.NamespaceURI);

                XmlNodeList nl1 = doc.SelectNodes ("/gpx:gpx/gpx:trk", nsmgr);

                foreach (XmlNode n1 in nl1)
                {
                    // Each trk becomes one Track, and the points of all its trkseg elements are
                    // appended to it in document order.
                    Track track = new Track ();

                    XmlNode cmt = n1.SelectSingleNode ("gpx:cmt", nsmgr);
                    if (cmt != null)
                        track.Comment = cmt.InnerText;

                    XmlNodeList nl2 = n1.SelectNodes ("gpx:trkseg", nsmgr);
                    foreach (XmlNode n2 in nl2)
                    {
                        XmlNodeList n3 = n2.SelectNodes ("gpx:trkpt", nsmgr);

                        foreach (XmlNode trkpt in n3)
                        {
                            TrackPoint tpt = new TrackPoint ();
                            double lat, lng, alt;
                            DateTime dt;
                            string name;

                            // lat and lon are required: a missing attribute or a value XmlConvert
                            // rejects throws, and the whole decode returns null.
                            lat = XmlConvert.ToDouble (trkpt.Attributes["lat"].Value);
                            lng = XmlConvert.ToDouble (trkpt.Attributes["lon"].Value);
                            tpt.Pos = new Position (lat, lng);

                            XmlNode elev = trkpt.SelectSingleNode ("gpx:ele", nsmgr);
                            if (elev != null)
                            {
                                alt = XmlConvert.ToDouble (elev.InnerText);
                                tpt.Altitude = alt;
                            }

                            XmlNode time = trkpt.SelectSingleNode ("gpx:time", nsmgr);
                            if (time != null)
                            {
                                // Times are read in UTC mode, so a value with an offset is
                                // converted to UTC and one without a zone is taken as UTC.
                                dt = XmlConvert.ToDateTime (time.InnerText, XmlDateTimeSerializationMode.Utc);
                                tpt.DateTime = dt;
                            }

                            XmlNode point_name = trkpt.SelectSingleNode ("gpx:name", nsmgr);
                            if (point_name != null)
                            {
                                name = point_name.InnerText;
                                tpt.Name = name;
                            }

                            // Fix words are compared case-insensitively; an unknown word leaves
                            // FixMode untouched.
                            XmlNode fixMode = trkpt.SelectSingleNode ("gpx:fix", nsmgr);
                            if (fixMode != null)
                            {
                                string fix = fixMode.InnerText;
                                if (fix.Equals ("3d", StringComparison.InvariantCultureIgnoreCase))
                                    tpt.FixMode = TrackPoint.TpFixMode.ThreeD;
                                else if (fix.Equals ("2d", StringComparison.InvariantCultureIgnoreCase))
                                    tpt.FixMode = TrackPoint.TpFixMode.TwoD;
                                else if (fix.Equals ("none", StringComparison.InvariantCultureIgnoreCase))
                                    tpt.FixMode = TrackPoint.TpFixMode.NoFix;
                                else if (fix.Equals ("pps", StringComparison.InvariantCultureIgnoreCase))
                                    tpt.FixMode = TrackPoint.TpFixMode.PPS;
                                else if (fix.Equals ("dgps", StringComparison.InvariantCultureIgnoreCase))
                                    tpt.FixMode = TrackPoint.TpFixMode.DGPS;
                            }
                            XmlNode dop = trkpt.SelectSingleNode ("gpx:pdop", nsmgr);
                            if (dop != null)
                            {
                                tpt.Pdop = XmlConvert.ToDouble (dop.InnerText);
                            }
                            dop = trkpt.SelectSingleNode ("gpx:hdop", nsmgr);
                            if (dop != null)
                            {
                                tpt.Hdop = XmlConvert.ToDouble (dop.InnerText);
                            }
                            dop = trkpt.SelectSingleNode ("gpx:vdop", nsmgr);
                            if (dop != null)
                            {
                                tpt.Vdop = XmlConvert.ToDouble (dop.InnerText);
                            }
                            XmlNode sat = trkpt.SelectSingleNode ("gpx:sat", nsmgr);
                            if (sat != null)
                            {
                                // The GPX sat element feeds SatsInUse, the same field Encode
                                // writes back as sat.
                                tpt.SatsInUse = XmlConvert.ToInt32 (sat.InnerText);
                            }
                            XmlNode geoid = trkpt.SelectSingleNode ("gpx:geoidheight", nsmgr);
                            if (geoid != null)
                            {
                                tpt.Geoid = XmlConvert.ToDouble (geoid.InnerText);
                            }
                            // Extension children are matched by their literal qualified name, so
                            // they are found only when the file uses the gpxx prefix, whatever
                            // namespace that prefix is bound to.
                            XmlNode tpExtensionNode = trkpt.SelectSingleNode ("gpx:extensions/*[name() = 'gpxx:TrackPointExtension']", nsmgr);
                            if (tpExtensionNode != null)
                            {
                                XmlNode node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:Temperature']", nsmgr);
                                if (node != null)
                                {
                                    // Temperature, pressure, heart rate and satellites in view
                                    // must be whole numbers here; a decimal value such as 21.5
                                    // throws, and the whole decode returns null.
                                    tpt.Temperature = XmlConvert.ToInt32 (node.InnerText);
                                }
                                node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:Pressure']", nsmgr);
                                if (node != null)
                                {
                                    tpt.Pressure = XmlConvert.ToInt32 (node.InnerText);
                                }
                                node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:HeartRate']", nsmgr);
                                if (node != null)
                                {
                                    tpt.HeartRate = XmlConvert.ToInt32 (node.InnerText);
                                }
                                node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:OrigSpeed']", nsmgr);
                                if (node != null)
                                {
                                    tpt.SpeedOrig = XmlConvert.ToDouble (node.InnerText);
                                }
                                node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:SatsInView']", nsmgr);
                                if (node != null)
                                {
                                    tpt.SatsInView = XmlConvert.ToInt32 (node.InnerText);
                                }
                                node = tpExtensionNode.SelectSingleNode ("*[name() = 'gpxx:SatsUsed']", nsmgr);
                                if (node != null)
                                {
                                    // Entries that are not integers are dropped, so "3,x,17"
                                    // yields {3, 17}; if none parse, SatsUsed is left unset.
                                    string[] strSats = node.InnerText.Split (',');
                                    List<int> sats = new List<int>();
                                    foreach (string strSat in strSats)
                                    {
                                        int satPrn;
                                        if(int.TryParse(strSat, out satPrn))
                                            sats.Add(satPrn);
                                    }
                                    if (sats.Count > 0)
                                        tpt.SatsUsed = sats.ToArray();
                                }
                            }

                            // ModifiedReset runs only after every assignment above and before the
                            // point is handed to the track.
                            tpt.ModifiedReset();
                            track.AddPoint (tpt);
                        }
                    }
                    ts.AddTrack (track);
                }

                // Second pass, matching each top-level wpt to track points by time because a wpt
                // has no other link to them. A wpt without time is ignored, and a match needs a
                // valid track point time exactly equal to it. A wpt at 10:15:30 marks a point at
                // 10:15:30.000 but not one at 10:15:30.200.
                XmlNodeList nl4 = doc.SelectNodes ("/gpx:gpx/gpx:wpt", nsmgr);
                foreach (XmlNode waypoint in nl4)
                {
                    XmlNode wptTime = waypoint.SelectSingleNode ("gpx:time", nsmgr);
                    if (wptTime == null)
                        continue;
                    DateTime dt = XmlConvert.ToDateTime(wptTime.InnerText, XmlDateTimeSerializationMode.Utc);
                    // The break only leaves the inner loop, so in each track the first point with
                    // that time is marked, and one wpt can mark points in several tracks.
                    foreach (Track track in ts)
                    {
                        foreach (TrackPoint trk in track)
                        {
                            if (trk.Valid(TrackPoint.TpAttributes.DateTime) && trk.DateTime == dt)
                            {
                                trk.IsWaypoint = true;
                                break;
                            }
                        }
                    }
                }                
            }
            catch (Exception ex)
            {
                errors.Add(string.Format ("ERROR: {0}", ex.Message));
                return null;
            }
            return ts;
        }

        /// <summary>
        /// Reads one wpt node into poi. Only the lat/lon parse is guarded and returns false; a
        /// non-numeric ele throws to the caller. A missing ele gives altitude 0 and a missing name
        /// gives an empty name. Children are matched by unprefixed qualified name, and these
        /// queries do not use the prefixes in nsmgr.
        /// </summary>
        public static bool TryGetWaypoint (XmlNode node, out TKPoi poi, XmlNamespaceManager nsmgr)
        {
            poi = new TKPoi ();
            try
            {
                double lat = XmlConvert.ToDouble (node.Attributes["lat"].Value);
                double lng = XmlConvert.ToDouble (node.Attributes["lon"].Value);
                poi.pos = new Position (lat, lng);
            }
            catch 
            {
                return false;
            }

            XmlNode elev = node.SelectSingleNode ("*[name() = 'ele']", nsmgr);
            if (elev != null)
            {
                // Elevation is rounded to whole units, so 123.6 becomes 124.
                poi.altitude = (int)Math.Round(XmlConvert.ToDouble(elev.InnerText));
            }
            else
                poi.altitude = 0;
            
            XmlNode nm = node.SelectSingleNode ("*[name() = 'name']", nsmgr);
            if (nm != null)
            {
                poi.name = nm.InnerText;
            }
            else
                poi.name = "";

            // sym must be an integer from 0 to 255, and anything else gives 0: "7" gives 7, while
            // "300" or "Waypoint" gives 0.
            poi.symbol = 0;
            XmlNode symbl = node.SelectSingleNode("*[name() = 'sym']", nsmgr);
            if (symbl != null)
            {
                if (!int.TryParse(symbl.InnerText, out poi.symbol) || poi.symbol < 0 || poi.symbol > 255)
                    poi.symbol = 0;
            }
            return true;
        }

        /// <summary>
        /// Returns the waypoints of a GPX stream, or null when loading or reading any waypoint
        /// throws. wpt nodes whose lat/lon do not parse are skipped. The query matches the root and
        /// wpt by unprefixed qualified name, so a root written as gpx:gpx is not matched and the
        /// result is an empty list.
        /// </summary>
        public static List<TKPoi> GetWaypoints (Stream stream)
        {
            List<TKPoi> pois = new List<TKPoi> ();
            try
            {
                XmlDocument doc = new XmlDocument ();
                doc.XmlResolver = null;
                doc.Load (stream);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager (doc.NameTable);
                nsmgr.AddNamespace ("gpx", "http://www.topografix.com/GPX/1/1");
                
                XmlNodeList nl4 = doc.SelectNodes ("/*[name() = 'gpx']/*[name() = 'wpt']");
                TKPoi poi;
                foreach (XmlNode waypoint in nl4)
                {
                    if (!TryGetWaypoint (waypoint, out poi, nsmgr))
                        continue;
                    // Unnamed waypoints are numbered by how many have been accepted so far,
                    // starting at 0: if the first two were kept, an unnamed third becomes
                    // "Waypoint 2".
                    if (poi.name.Length <= 0)
                        poi.name = "Waypoint " + pois.Count.ToString();
                    pois.Add(poi);
                }
                return pois;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes pois as a GPX 1.1 document holding metadata and one wpt per entry, in list order.
        /// Like Encode, it leaves stream open and returns true when it finishes. Its output is what
        /// GetWaypoints reads back, including the numeric sym.
        /// </summary>
        public static bool SaveWaypoints (Stream stream, List<TKPoi> pois)
        {
            XmlWriterSettings settings = new XmlWriterSettings ();
            settings.Indent = true;
            settings.IndentChars = "    ";
            settings.Encoding = System.Text.Encoding.UTF8;
            settings.CheckCharacters = true;

            using (XmlWriter writer = XmlWriter.Create (stream, settings))
            {
                writer.WriteProcessingInstruction ("xml", "version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"");
                writer.WriteStartElement ("gpx", "http://www.topografix.com/GPX/1/1");
                writer.WriteAttributeString ("version", "1.1");
                writer.WriteAttributeString ("creator", "IXRIMEX - John Sample");
                writer.WriteAttributeString ("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString ("xsi", "schemaLocation", null, "http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd http://www.topografix.com/GPX/gpx_overlay/0/3 http://www.topografix.com/GPX/gpx_overlay/0/3/gpx_overlay.xsd http://www.topografix.com/GPX/gpx_modified/0/1 http://www.topografix.com/GPX/gpx_modified/0/1/gpx_modified.xsd");
                
                // The first waypoint seeds the bounds and later ones widen them; an empty list
                // leaves all four at 0 and writes no wpt.
                double minLat = 0.0;
                double maxLat = 0.0;
                double minLng = 0.0;
                double maxLng = 0.0;
                for (int poiIdx = 0; poiIdx < pois.Count; poiIdx++)
                {
                    TKPoi poi = pois[poiIdx];
                    if (poiIdx == 0 || poi.pos.LatDeg () < minLat)
                        minLat = poi.pos.LatDeg ();
                    if (poiIdx == 0 || poi.pos.LatDeg () > maxLat)
                        maxLat = poi.pos.LatDeg ();
                    if (poiIdx == 0 || poi.pos.LngDeg () < minLng)
                        minLng = poi.pos.LngDeg ();
                    if (poiIdx == 0 || poi.pos.LngDeg () > maxLng)
                        maxLng = poi.pos.LngDeg ();
                }
                writer.WriteStartElement ("metadata");
                writer.WriteElementString ("time", DateTime.UtcNow.ToString ("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteStartElement ("bounds");
                writer.WriteAttributeString ("minlat", InvStr("{0:f7}", minLat));
                writer.WriteAttributeString ("maxlat", InvStr("{0:f7}", maxLat));
                writer.WriteAttributeString ("minlon", InvStr("{0:f7}", minLng));
                writer.WriteAttributeString ("maxlon", InvStr("{0:f7}", maxLng));
                writer.WriteEndElement ();
                writer.WriteEndElement ();

                for (int poiIdx = 0; poiIdx < pois.Count; poiIdx++)
                {
                    TKPoi poi = pois[poiIdx];
                    writer.WriteStartElement("wpt");
                    // Attributes carry six decimals while the desc text uses seven. Altitude goes
                    // out as a whole number, so 124 is written as "124".
                    writer.WriteAttributeString("lat", InvStr ("{0}", poi.pos.LatString (6)));
                    writer.WriteAttributeString("lon", InvStr ("{0}", poi.pos.LngString (6)));
                    writer.WriteElementString ("ele", InvStr("{0:0}", (float)poi.altitude));
                    writer.WriteStartElement("name");
                    writer.WriteCData(poi.name);
                    writer.WriteEndElement();
                    writer.WriteStartElement("desc");
                    writer.WriteCData(InvStr("Lat: {0}, Lng: {1}, Alt: {2} m", poi.pos.LatString (7), poi.pos.LngString (7), poi.altitude));
                    writer.WriteEndElement();
                    writer.WriteStartElement("sym");
                    // sym holds the number that TryGetWaypoint parses back, and the label text
                    // repeats the name.
                    writer.WriteCData(InvStr("{0}", poi.symbol));
                    writer.WriteEndElement();
                    writer.WriteStartElement("type");
                    writer.WriteCData("WSG-1000");
                    writer.WriteEndElement();
                    writer.WriteStartElement ("extensions");
                    writer.WriteStartElement ("label", "http://www.topografix.com/GPX/gpx_overlay/0/3");
                    writer.WriteStartElement ("label_text");
                    writer.WriteCData (poi.name);
                    writer.WriteEndElement ();
                    writer.WriteEndElement ();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }

            return true;
        }

        /// <summary>
        /// Summarises a GPX file without building tracks: the number of trk elements, one TrackInfo
        /// per track and the number of top-level wpt elements. Any failure, from opening the file
        /// to a bad time string, returns null.
        /// </summary>
        public static TrackFileInfo GetInfo (string filename)
        {
            try
            {
                XmlDocument doc = new XmlDocument ();
                doc.XmlResolver = null;
                doc.Load (filename);
                XmlNodeList nl = doc.SelectNodes ("/*[name() = 'gpx']/*[name() = 'trk']");
                TrackFileInfo tfi = new TrackFileInfo ();
                // trackCount is set before the loop and equals the number of TrackInfo entries the
                // loop adds.
                tfi.trackCount = nl.Count;
                tfi.fileType = "GPX File";
                
                for (int idx = 0; idx < nl.Count; idx++)
                {
                    TrackInfo ti = new TrackInfo ();
                    XmlNode n = nl[idx];

                    XmlNode node = n.SelectSingleNode("*[name() = 'cmt']");
                    if (node != null)
                    {
                        ti.comment = node.InnerText;
                    }
                    else
                        ti.comment = "";

                    // The start time is the first trkpt time in document order, taken from any
                    // segment of the track; if there is none, startTime is DateTime.MinValue.
                    node = n.SelectSingleNode("*[name() = 'trkseg']/*[name() = 'trkpt']/*[name() = 'time']");
                    if (node != null)
                    {
                        ti.startTime = XmlConvert.ToDateTime(node.InnerText, XmlDateTimeSerializationMode.Utc);
                    }
                    else
                        ti.startTime = DateTime.MinValue;

                    // Per-track waypoint counts are always 0 here; only the file total below
                    // counts wpt elements.
                    ti.waypoints = 0;

                    tfi.trackInfo.Add(ti);
                }

                nl = doc.SelectNodes ("/*[name() = 'gpx']/*[name() = 'wpt']");
                tfi.waypoints = nl.Count;

                return tfi;
            }
            catch
            {
                return null;
            }
        }
        #endregion static
    }
}
