/*
 * Converts between waypoint lists and loc XML. GetWaypoints parses a stream into TKPoi objects by
 * passing each waypoint element to TryGetWaypoint, and SaveWaypoints writes such a list back out.
 * The two Decode overloads only open a file and hand back empty error and warning lists with a
 * null track set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace IXRIMEX {
    class FileGeoCacheLoc {

        /// <summary>
        /// Loads GeoCache Loc File
        /// </summary>
        /// <param name="filename">File name</param>
        /// <returns>The loaded track set, or null when loading failed</returns>
        public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings) {
            TrackSet track = null;
            try {
                // Only failures to open the file reach the catch below, because the stream
                // overload never reads from the stream.
                using (Stream stream = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read)) {
                    track = Decode(stream, out errors, out warnings);
                }
            } catch (Exception ex) {
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(string.Format("ERROR: {0}", ex.Message));
                track = null;
            }
            return track;
        }

        public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings) {
            errors = new List<string>();
            warnings = new List<string>();
            
            TrackSet track = null;
            return track;
        }


        /// <summary>
        /// Try to create a Waypoint from the given XML-Node
        /// </summary>
        /// <param name="node">The XML-Node</param>
        /// <param name="poi">The Waypoint</param>
        /// <returns>TRUE, when creation was successful</returns>
        public static bool TryGetWaypoint(XmlNode node, out TKPoi poi) {
            poi = new TKPoi();

            XmlNode n;
            // When there is no coord element the waypoint is still accepted, and pos keeps
            // whatever the new TKPoi held. A coord that lacks lat or lon, or holds text that is
            // not an XML double, makes the catch return false.
            if ((n = node.SelectSingleNode("*[name() = 'coord']")) != null) {
                try {
                    double lat = XmlConvert.ToDouble(n.Attributes["lat"].Value);
                    double lon = XmlConvert.ToDouble(n.Attributes["lon"].Value);
                    poi.pos = new Position(lat, lon);
                } catch {
                    return false;
                }
            }
            if ((n = node.SelectSingleNode("*[name() = 'name']")) != null) {
                poi.name = n.InnerText;
            } else {
                // An empty name is replaced with a numbered default by GetWaypoints.
                poi.name = "";
            }
            poi.symbol = 0;
            return true;
        }

        /// <summary>
        /// Get all Waypoints 
        /// </summary>
        /// <param name="stream">The stream to read from</param>
        /// <returns>The waypoints, or null when reading failed</returns>
        public static List<TKPoi> GetWaypoints(Stream stream) {
            List<TKPoi> pois = new List<TKPoi>();
            try {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched during Load.
                doc.XmlResolver = null;
                doc.Load(stream);

                // Comparing name() matches unprefixed loc and waypoint elements even when a
                // default namespace is declared, which a plain /loc/waypoint path would not.
                XmlNodeList wptNodes = doc.SelectNodes("/*[name() = 'loc']/*[name() = 'waypoint']");
                foreach (XmlNode node in wptNodes) {
                    TKPoi poi;
                    if (TryGetWaypoint(node, out poi)) {
                        // Count only includes accepted waypoints. If two have already been added,
                        // an unnamed third one becomes "Waypoint 2".
                        if (poi.name.Length <= 0) poi.name = "Waypoint " + pois.Count.ToString();
                        pois.Add(poi);
                    }
                }
                return pois;
            } catch {
            }
            // Any load or parse error discards the whole list, so callers get null and never a
            // partial result.
            return null;
        }

        /// <summary>
        /// Saves the Waypoints to a stream
        /// </summary>
        /// <param name="stream">The stream to write to</param>
        /// <param name="pois">The waypoints</param>
        /// <returns>TRUE, when saving was successful</returns>
        public static bool SaveWaypoints(Stream stream, List<TKPoi> pois) {

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "    ";
            settings.Encoding = Encoding.UTF8;
            settings.CheckCharacters = true;
            // Exceptions from the writer, such as invalid characters rejected by CheckCharacters,
            // propagate out of this method. True is returned only when writing finished.
            using (XmlWriter writer = XmlWriter.Create(stream, settings)) {
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\" standalone=\"no\"");
                writer.WriteStartElement("loc");
                writer.WriteAttributeString("version", "1.0");
                writer.WriteAttributeString("creator", "IXRIMEX - Sam Example");

                foreach (TKPoi poi in pois) {
                    writer.WriteStartElement("waypoint");

                    writer.WriteStartElement("name");
                    // The id attribute is written from idx, but GetWaypoints never reads it back.
                    writer.WriteAttributeString("id", poi.idx.ToString());
                    // CDATA keeps markup characters in names unescaped in the output.
                    writer.WriteCData(poi.name);
                    writer.WriteEndElement();

                    writer.WriteStartElement("coord");
                    // Invariant culture with seven decimals gives values like 48.1234567 with a
                    // dot separator whatever the system locale, so XmlConvert can parse them on
                    // reload.
                    writer.WriteAttributeString("lat", poi.pos.LatString(CoordFormat.Decimal, CoordFormatOpts.None,
                                        CultureInfo.InvariantCulture, 7));
                    writer.WriteAttributeString("lon", poi.pos.LngString(CoordFormat.Decimal, CoordFormatOpts.None,
                                        CultureInfo.InvariantCulture, 7));
                    writer.WriteEndElement();

                    writer.WriteElementString("type", "geocache");

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }
            return true;
        }

    }
}
