/*
 * Reads and writes waypoint lists in a comma-separated text format in which each line starting
 * with "@AL" holds one waypoint. TKPoi parses one line into its fields and writes itself back as a
 * line. FileTK4 joins or splits those lines as ASCII text, skipping any line that does not parse.
 * GetInfo builds on the stream decoder to report how many waypoints a file holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Globalization;
using System.Text;

namespace IXRIMEX
{
    /// <summary>
    /// Holds a TrackStatOpts value so that it can be passed around as one options object.
    /// </summary>
    public struct TrackFormOpts
    {
        public TrackStatOpts trackStatOpts;

        public TrackFormOpts(TrackStatOpts trackStatOpts)
        {
            this.trackStatOpts = trackStatOpts;
        }
    }

    public class TKPoi
    {
        public int symbol;
        public Position pos;
        public double altitude;
        public string name;
        public int googleId;
        public int idx;

        /// <summary>
        /// Delegates to Position.Distance on the two positions.
        /// </summary>
        public double Distance(TKPoi another)
        {
            return pos.Distance(another.pos);
        }

        /// <summary>
        /// Fills this instance in place and reports Valid, Ignore (empty line) or Error; fields
        /// keep their old values on Error.
        /// </summary>
        public PoiDecodeResult Decode(string line, int requestedIdx)
        {
            if (line == null)
                return PoiDecodeResult.Error;

            if (line.Length == 0)
                return PoiDecodeResult.Ignore;

            string[] f = line.Split(',');
            // First line form: the tag fields are followed by symbol, latitude, longitude,
            // altitude and name in fields 3–7, and any fields after index 7 are ignored.
            if (f.Length >= 8 && f[0] == "@AL" && f[1] == "10" && f[2] == "1")
            {
                if (f[3] == "err_arg")
                    return PoiDecodeResult.Error;

                int sym;
                double alt;
                if (!Int32.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out sym) ||
                    !Double.TryParse(f[6], NumberStyles.Float, CultureInfo.InvariantCulture, out alt))
                    return PoiDecodeResult.Error;
                pos = new Position(Coord.Parse(f[4]), Coord.Parse(f[5]));
                symbol = sym;
                altitude = alt;
                name = f[7];
                return PoiDecodeResult.Valid;
            }
            else if (f.Length >= 10 && f[0] == "@AL" && f[1] == "10" && f[2] == "2")
            {
                if (f[4] == "err_arg")
                    return PoiDecodeResult.Error;

                // The two index fields are compared as text, so "5" and "05" do not match and the
                // line is rejected.
                if (!f[3].Equals(f[4]))
                    return PoiDecodeResult.Error;

                // A negative requestedIdx skips the index check. For example, with requestedIdx 5,
                // a line whose index fields are "5,5" passes, and a line with "3,3" returns Error.
                if (requestedIdx >= 0)
                {
                    int i;
                    // An index that does not parse becomes -1, which can never equal a
                    // non-negative requestedIdx.
                    if (!Int32.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                        i = -1;
                    if (i != requestedIdx)
                        return PoiDecodeResult.Error;
                }

                int sym;
                double alt;
                if (!Int32.TryParse(f[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out sym) ||
                    !Double.TryParse(f[8], NumberStyles.Float, CultureInfo.InvariantCulture, out alt))
                    return PoiDecodeResult.Error;
                pos = new Position(Coord.Parse(f[6]), Coord.Parse(f[7]));
                symbol = sym;
                altitude = alt;
                name = f[9];
                return PoiDecodeResult.Valid;
            }

            return PoiDecodeResult.Error;
        }

        /// <summary>
        /// Always writes the first line form with eight fields. When allowLongNames is false, names
        /// longer than 12 characters are cut, so "Summit Observatory" becomes "Summit Obser".
        /// </summary>
        public string Encode(bool allowLongNames)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "@AL,10,1,{0},{1},{2},{3},{4}",
                symbol, pos.LatString(), pos.LngString(), altitude,
                (!allowLongNames && name.Length > 12 ? name.Substring(0, 12) : name));
            return line;
        }
    }

    public class FileTK4
    {
        /// <summary>
        /// Each waypoint becomes one CRLF-terminated line. The text is encoded as ASCII, so
        /// characters outside ASCII come out as '?'.
        /// </summary>
        public static byte[] Encode(List<TKPoi> pois, bool allowLongNames)
        {
            StringBuilder sb = new StringBuilder();

            foreach (TKPoi poi in pois)
            {
                string line = poi.Encode(allowLongNames);
                if (line == null)
                    return null;
                sb.Append(line + "\r\n");
            }

            System.Text.ASCIIEncoding enc = new ASCIIEncoding();
            return enc.GetBytes(sb.ToString());
        }

        /// <summary>
        /// Writes the whole encoded buffer at the stream's current position and returns false only
        /// when encoding gave no bytes.
        /// </summary>
        public static bool Encode(Stream fs, List<TKPoi> pois, bool allowLongNames)
        {
            byte[] buf;
            if ((buf=Encode(pois, allowLongNames))==null)
                return false;
            fs.Write(buf, 0, buf.Length);
            return true;
        }

        public static List<TKPoi> Decode(byte[] buffer)
        {
            List<TKPoi> plist = new List<TKPoi>();

            System.Text.ASCIIEncoding enc = new ASCIIEncoding();
            string txt = enc.GetString(buffer);

            // Splitting on '\n' and then dropping '\r' accepts both LF and CRLF line endings.
            foreach (string l in txt.Split('\n'))
            {
                string line = l.Replace("\r", "");

                TKPoi s = new TKPoi();
                // Lines that return Ignore or Error are dropped alike, and a fresh TKPoi is used
                // for each line so a failed parse leaves nothing behind.
                if (s.Decode(line, -1) == PoiDecodeResult.Valid)
                {
                    // An unnamed point gets a name from the count of points kept so far, so the
                    // third kept point becomes "Waypoint 2".
                    if (s.name.Length <= 0)
                        s.name = "Waypoint " + plist.Count;
                    plist.Add(s);
                }
            }
            return plist;
        }

        public static List<TKPoi> Decode(Stream fs)
        {
            // The buffer is sized from the stream's Length, so the stream must support Length, and
            // it is read from its current position.
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            return Decode(buffer);
        }

        public static TrackFileInfo GetInfo(string filename)
        {
            TrackFileInfo tfi = new TrackFileInfo();

            // Any failure, such as a missing file or an unreadable stream, yields null instead of
            // an exception.
            try
            {
                List<TKPoi> plist = null;
                using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    plist = FileTK4.Decode(fs);
                }
                if (plist == null)
                    return null;
                // A file in this format holds waypoints only, so the track count is always zero.
                tfi.trackCount = 0;
                tfi.fileType = "EvmeTix TK4 File";
                tfi.waypoints = plist.Count;
            }
            catch
            {
                return null;
            }
            return tfi;
        }

    }
}
