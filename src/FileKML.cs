/*
 * Builds a zipped Google Earth file (KMZ) from a track and a set of geotagged photos, and reads
 * waypoints back from KML. KmlSettings holds every export option, saves and loads them through
 * OptionManager sections, and is passed to every writer method. CreateKMZ makes a temporary
 * directory and writes one KML document into it. AddTrack writes the style maps and then the
 * track, point, speed, post and wall folders, and KmlAddPhotoElements writes the photo placemarks.
 * Both return the temporary image files they created. CreateKMZ then zips the KML and those images
 * at the archive root and deletes the directory. All KML is written as text lines to one
 * StreamWriter, so each method must close every element it opens for the document to stay well
 * formed.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Collections.Generic;

namespace IXRIMEX
{
    /// <summary>
    /// Class to export KML and KMZ file containig a track.
    /// </summary>
    class FileKML
    {
        #region Properties

        //-------------------------------------------------------------------------

        public class KmlSettings
        {
            // Options base name (file default locaton)
            public static string OmXmlName = "KmlSettings";
            // Options section name
            public static string OmSectionName = "KML";

            /// <summary>
            /// Title written as the document name. When null, CreateKMZ fills it with the output
            /// file name without extension and strips '#' characters, which changes this object for
            /// later exports too.
            /// </summary>
            public string trackName;
            /// <summary>
            /// Coordinate format for latitude and longitude in the HTML descriptions; it is stored
            /// through ToOptionName and restored through FromOptionName.
            /// </summary>
            public CoordFormat posFormat;
            public int tilt;
            public int altitude;
            /// <summary>
            /// When true, photos are scaled to pictureWidth before zipping; when false they are
            /// copied unchanged. pictureWidth still sets the img width in the photo description
            /// either way.
            /// </summary>
            public bool resizePictures;
            public int pictureWidth;
            /// <summary>
            /// When true, placemarks without their own name get only prefix and index, such as
            /// TP-42, instead of prefix, index and shifted time.
            /// </summary>
            public bool simpleTrackpointTitles;
            /// <summary>
            /// When true, the descriptions leave out dates, timestamps, speeds, course, elapsed
            /// time, distance, DOP and satellite rows, and the track table drops time and speed;
            /// positions and altitude are always written.
            /// </summary>
            public bool anonDescription;
            public int trackLineWidth;
            /// <summary>
            /// RRGGBB hex string of six characters; GoogleColor reorders it into KML's AABBGGRR
            /// form.
            /// </summary>
            public string trackColor;
            /// <summary>
            /// Chooses which route view shows when the file opens: true shows the plain track
            /// folder and hides the speed track folder, false does the opposite.
            /// </summary>
            public bool initialNormalTrack;
            public bool incSpeedTrack;
            public bool incKmPosts;
            /// <summary>
            /// Post intervals in whole kilometres, miles and minutes; each distance interval is
            /// also the step added to the number printed on successive posts.
            /// </summary>
            public int kmPostsKilometers;
            public bool incMiPosts;
            public int miPostsMiles;
            public bool incTimePosts;
            public int timePostMinutes;
            /// <summary>
            /// Each wall has an include flag and a height in metres that a ratio of 1 reaches. The
            /// DOP, satellite and heart-rate walls also take a Min and a Max that define the mapped
            /// range.
            /// </summary>
            public bool incAltAboveTrack;
            public int altAboveTrackMeters;
            public bool incSpeedAboveTrack;
            public int speedAboveTrackMeters;
            public bool incPdopAboveTrack;
            /// <summary>
            /// With the defaults Min 99 and Max 0, Min lies above Max, so the wall lambdas take
            /// their inverted branch and lower DOP values produce taller walls.
            /// </summary>
            public int pdopAboveTrackMin;
            public int pdopAboveTrackMax;
            public int pdopAboveTrackMeters;
            public bool incHdopAboveTrack;
            public int hdopAboveTrackMin;
            public int hdopAboveTrackMax;
            public int hdopAboveTrackMeters;
            public bool incVdopAboveTrack;
            public int vdopAboveTrackMin;
            public int vdopAboveTrackMax;
            public int vdopAboveTrackMeters;
            public bool incSivAboveTrack;
            public int sivAboveTrackMin;
            public int sivAboveTrackMax;
            public int sivAboveTrackMeters;
            public bool incSiuAboveTrack;
            public int siuAboveTrackMin;
            public int siuAboveTrackMax;
            public int siuAboveTrackMeters;
            public bool incHeartRateAboveTrack;
            public int heartRateAboveTrackMin;
            public int heartRateAboveTrackMax;
            public int heartRateAboveTrackMeters;
            /// <summary>
            /// Colours for the speed segments, one more than sptrLimits. Entry i is used for speeds
            /// up to sptrLimits[i], and the last entry for speeds above every limit.
            /// </summary>
            public List<string> sptrColors;
            /// <summary>
            /// Speed limits in km/h, expected in ascending order, because the segment search stops
            /// at the first limit that the speed does not exceed.
            /// </summary>
            public List<double> sptrLimits;
            public int sptrLineWidth;

            //-------------------------------------------------------------------------

            public KmlSettings()
            {
                // SetDefaults must run here because FromOptions calls Clear on sptrLimits and
                // sptrColors instead of creating them.
                SetDefaults();
            }

            //-------------------------------------------------------------------------

            public void SetDefaults()
            {
                trackName = null;  // In case of null will default to gpx-filename.
                posFormat = CoordFormat.DegMinSec;
                tilt = 0;
                altitude = 1000;
                resizePictures = true;
                pictureWidth = 480;
                simpleTrackpointTitles = false;
                anonDescription = false;
                trackLineWidth = 5;
                trackColor = "cc3388";
                initialNormalTrack = true;
                incSpeedTrack = true;
                incKmPosts = true;
                incMiPosts = true;
                incTimePosts = true;
                incAltAboveTrack = true;
                incSpeedAboveTrack = true;
                incPdopAboveTrack = false;
                incHdopAboveTrack = false;
                incVdopAboveTrack = false;
                incSivAboveTrack = false;
                incSiuAboveTrack = false;
                incHeartRateAboveTrack = false;
                pdopAboveTrackMin = 99;
                pdopAboveTrackMax = 0;
                hdopAboveTrackMin = 99;
                hdopAboveTrackMax = 0;
                vdopAboveTrackMin = 99;
                vdopAboveTrackMax = 0;
                sivAboveTrackMin = 0;
                sivAboveTrackMax = 12;
                siuAboveTrackMin = 0;
                siuAboveTrackMax = 12;
                heartRateAboveTrackMin = 0;
                heartRateAboveTrackMax = 200;
                timePostMinutes = 10;
                kmPostsKilometers = 1;
                miPostsMiles = 1;
                altAboveTrackMeters = 100;
                speedAboveTrackMeters = 100;
                pdopAboveTrackMeters = 100;
                hdopAboveTrackMeters = 100;
                vdopAboveTrackMeters = 100;
                sivAboveTrackMeters = 100;
                siuAboveTrackMeters = 100;
                heartRateAboveTrackMeters = 100;

                // Six limits and seven colours keep the one-extra-colour rule: 130 km/h exceeds
                // 120 and lands on index 6, FF0000.
                sptrLimits = new List<double>();
                sptrLimits.Add(20);
                sptrLimits.Add(40);
                sptrLimits.Add(60);
                sptrLimits.Add(80);
                sptrLimits.Add(100);
                sptrLimits.Add(120);

                sptrColors = new List<string>();
                sptrColors.Add("D400FF");
                sptrColors.Add("0008FF");
                sptrColors.Add("00D0FF");
                sptrColors.Add("00FF00");
                sptrColors.Add("FFE100");
                sptrColors.Add("FF5900");
                sptrColors.Add("FF0000");

                sptrLineWidth = 5;
            }

            //-------------------------------------------------------------------------

            public OptionManager ToOptions()
            {
                // Uses the default options name and the KML section.
                return ToOptions(OmXmlName, OmSectionName);
            }

            //-------------------------------------------------------------------------

            public OptionManager ToOptions(string xmlName, string section)
            {
                // Builds a fresh OptionManager and fills only the given section; nothing is read
                // from or written to disk here.
                OptionManager om = new OptionManager(xmlName);

                om.SetValue(section, "PictureWidth", pictureWidth);
                om.SetValue(section, "Tilt", tilt);
                om.SetValue(section, "Altitude", altitude);
                om.SetValue(section, "ResizePictures", resizePictures);
                om.SetValue(section, "PosFormat", posFormat.ToOptionName());
                om.SetValue(section, "SimpleTrackpointTitles", simpleTrackpointTitles);
                om.SetValue(section, "AnonymousDescription", anonDescription);
                om.SetValue(section, "TrackLineWidth", trackLineWidth);
                om.SetValue(section, "TrackColor", trackColor);
                om.SetValue(section, "InitialNormalTrack", initialNormalTrack);
                om.SetValue(section, "IncSpeedTrack", incSpeedTrack);
                om.SetValue(section, "IncKmPosts", incKmPosts);
                om.SetValue(section, "IncMiPosts", incMiPosts);
                om.SetValue(section, "IncTimePosts", incTimePosts);
                om.SetValue(section, "IncAltAboveTrack", incAltAboveTrack);
                om.SetValue(section, "IncSpeedAboveTrack", incSpeedAboveTrack);
                om.SetValue(section, "IncPdopAboveTrack", incPdopAboveTrack);
                om.SetValue(section, "IncHdopAboveTrack", incHdopAboveTrack);
                om.SetValue(section, "IncVdopAboveTrack", incVdopAboveTrack);
                om.SetValue(section, "IncSivAboveTrack", incSivAboveTrack);
                om.SetValue(section, "IncSiuAboveTrack", incSiuAboveTrack);
                om.SetValue(section, "IncHeartRateAboveTrack", incHeartRateAboveTrack);
                om.SetValue(section, "PdopAboveTrackMin", pdopAboveTrackMin);
                om.SetValue(section, "PdopAboveTrackMax", pdopAboveTrackMax);
                om.SetValue(section, "HdopAboveTrackMin", hdopAboveTrackMin);
                om.SetValue(section, "HdopAboveTrackMax", hdopAboveTrackMax);
                om.SetValue(section, "VdopAboveTrackMin", vdopAboveTrackMin);
                om.SetValue(section, "VdopAboveTrackMax", vdopAboveTrackMax);
                om.SetValue(section, "SivAboveTrackMin", sivAboveTrackMin);
                om.SetValue(section, "SivAboveTrackMax", sivAboveTrackMax);
                om.SetValue(section, "SiuAboveTrackMin", siuAboveTrackMin);
                om.SetValue(section, "SiuAboveTrackMax", siuAboveTrackMax);
                om.SetValue(section, "HeartRateAboveTrackMin", heartRateAboveTrackMin);
                om.SetValue(section, "HeartRateAboveTrackMax", heartRateAboveTrackMax);
                om.SetValue(section, "AltAboveTrackMeters", altAboveTrackMeters);
                om.SetValue(section, "SpeedAboveTrackMeters", speedAboveTrackMeters);
                om.SetValue(section, "PdopAboveTrackMeters", pdopAboveTrackMeters);
                om.SetValue(section, "HdopAboveTrackMeters", hdopAboveTrackMeters);
                om.SetValue(section, "VdopAboveTrackMeters", vdopAboveTrackMeters);
                om.SetValue(section, "SivAboveTrackMeters", sivAboveTrackMeters);
                om.SetValue(section, "SiuAboveTrackMeters", siuAboveTrackMeters);
                om.SetValue(section, "HeartRateAboveTrackMeters", heartRateAboveTrackMeters);
                om.SetValue(section, "TimePostsMinutes", timePostMinutes);
                om.SetValue(section, "KmPostsKilometers", kmPostsKilometers);
                om.SetValue(section, "MiPostsMiles", miPostsMiles);

                // List values are flattened to semicolon-separated strings. The separator is added
                // only once the builder already holds text, so no leading or trailing ';' appears.
                StringBuilder sb = new StringBuilder();

                foreach (double val in sptrLimits)
                {
                    // Invariant culture with one decimal keeps a point as the decimal separator,
                    // matching the invariant parse in FromOptions; the defaults store
                    // 20.0;40.0;60.0;80.0;100.0;120.0.
                    sb.AppendFormat("{0}{1}",
                        (sb.Length > 0) ? ";" : "",
                        val.ToString("0.0", CultureInfo.InvariantCulture));
                }
                om.SetValue(section, "SpeedTrackLimits", sb.ToString());
                // Resets the builder so the colour list starts from empty text.
                sb.Length = 0;

                // Every colour except the last goes into SpeedTrackColors. The last one, used
                // above the highest limit, is saved as SpeedTrackDefColor. FromOptions appends it
                // back at the end, so order and length survive a save and load.
                for (int i = 0; i < sptrColors.Count-1; i++)
                {
                    sb.AppendFormat("{0}{1}",
                        (sb.Length > 0) ? ";" : "",
                        sptrColors[i]);
                }
                om.SetValue(section, "SpeedTrackColors", sb.ToString());
                // An empty colour list writes no default colour key, and FromOptions then falls
                // back to FF0000.
                if (sptrColors.Count > 0)
                    om.SetValue(section, "SpeedTrackDefColor", sptrColors[sptrColors.Count-1]);
                om.SetValue(section, "SpeedTrackLineWidth", sptrLineWidth);

                return om;
            }

            //-------------------------------------------------------------------------

            public bool ToFile(string path, string xmlName, string section)
            {
                // Returns what OptionManager.Save reports, so false means the settings were not
                // written.
                OptionManager om = ToOptions(xmlName, section);

                return om.Save(path);
            }

            //-------------------------------------------------------------------------

            public bool ToFile(string path)
            {
                // Saves with the default options name and the KML section.
                return ToFile(path, OmXmlName, OmSectionName);
            }

            //-------------------------------------------------------------------------

            public void FromOptions(OptionManager om)
            {
                // Loads from the KML section.
                FromOptions(om, OmSectionName);
            }

            //-------------------------------------------------------------------------

            public void FromOptions(OptionManager om, string section)
            {
                // Each missing key falls back to the same value SetDefaults uses, so an empty
                // section gives the default settings.
                pictureWidth = om.GetValue(section, "PictureWidth", 480);
                tilt = om.GetValue(section, "Tilt", 0);
                altitude = om.GetValue(section, "Altitude", 1000);
                resizePictures = om.GetValue(section, "ResizePictures", true);
                posFormat = CoordFormat.FromOptionName(om.GetValue(section, "PosFormat", CoordFormat.DegMinSec.ToOptionName()));
                simpleTrackpointTitles = om.GetValue(section, "SimpleTrackpointTitles", false);
                anonDescription = om.GetValue(section, "AnonymousDescription", false);
                trackLineWidth = om.GetValue(section, "TrackLineWidth", 5);
                trackColor= om.GetValue(section, "TrackColor", "cc3388");
                initialNormalTrack = om.GetValue(section, "InitialNormalTrack", true);
                incSpeedTrack = om.GetValue(section, "IncSpeedTrack", true);
                incKmPosts = om.GetValue(section, "IncKmPosts", true);
                incMiPosts = om.GetValue(section, "IncMiPosts", true);
                incTimePosts = om.GetValue(section, "IncTimePosts", true);
                incAltAboveTrack = om.GetValue(section, "IncAltAboveTrack", true);
                incSpeedAboveTrack = om.GetValue(section, "IncSpeedAboveTrack", true);
                incPdopAboveTrack = om.GetValue(section, "IncPdopAboveTrack", false);
                incHdopAboveTrack = om.GetValue(section, "IncHdopAboveTrack", false);
                incVdopAboveTrack = om.GetValue(section, "IncVdopAboveTrack", false);
                incSivAboveTrack = om.GetValue(section, "IncSivAboveTrack", false);
                incSiuAboveTrack = om.GetValue(section, "IncSiuAboveTrack", false);
                incHeartRateAboveTrack = om.GetValue(section, "IncHeartRateAboveTrack", false);
                pdopAboveTrackMin = om.GetValue(section, "PdopAboveTrackMin", 99);
                pdopAboveTrackMax = om.GetValue(section, "PdopAboveTrackMax", 0);
                hdopAboveTrackMin = om.GetValue(section, "HdopAboveTrackMin", 99);
                hdopAboveTrackMax = om.GetValue(section, "HdopAboveTrackMax", 0);
                vdopAboveTrackMin = om.GetValue(section, "VdopAboveTrackMin", 99);
                vdopAboveTrackMax = om.GetValue(section, "VdopAboveTrackMax", 0);
                sivAboveTrackMin = om.GetValue(section, "SivAboveTrackMin", 0);
                sivAboveTrackMax = om.GetValue(section, "SivAboveTrackMax", 12);
                siuAboveTrackMin = om.GetValue(section, "SiuAboveTrackMin", 0);
                siuAboveTrackMax = om.GetValue(section, "SiuAboveTrackMax", 12);
                heartRateAboveTrackMin = om.GetValue(section, "HeartRateAboveTrackMin", 0);
                heartRateAboveTrackMax = om.GetValue(section, "HeartRateAboveTrackMax", 200);
                altAboveTrackMeters = om.GetValue(section, "AltAboveTrackMeters", 100);
                speedAboveTrackMeters = om.GetValue(section, "SpeedAboveTrackMeters", 100);
                pdopAboveTrackMeters = om.GetValue(section, "PdopAboveTrackMeters", 100);
                hdopAboveTrackMeters = om.GetValue(section, "HdopAboveTrackMeters", 100);
                vdopAboveTrackMeters = om.GetValue(section, "VdopAboveTrackMeters", 100);
                sivAboveTrackMeters = om.GetValue(section, "SivAboveTrackMeters", 100);
                siuAboveTrackMeters = om.GetValue(section, "SiuAboveTrackMeters", 100);
                heartRateAboveTrackMeters = om.GetValue(section, "HeartRateAboveTrackMeters", 100);
                timePostMinutes = om.GetValue(section, "TimePostsMinutes", 10);
                kmPostsKilometers = om.GetValue(section, "KmPostsKilometers", 1);
                miPostsMiles = om.GetValue(section, "MiPostsMiles", 1);
                // An empty stored string counts as missing and brings back the default limits.
                // Each entry is parsed with the invariant culture, so a non-numeric entry throws
                // FormatException out of this method after the list has been cleared.
                string limstr = "20;40;60;80;100;120";
                string strLimits = om.GetValue(section, "SpeedTrackLimits", limstr);
                if (strLimits.Equals(string.Empty))
                    strLimits = limstr;
                sptrLimits.Clear();
                foreach (string s in strLimits.Split(';'))
                {
                    sptrLimits.Add(double.Parse(s, CultureInfo.InvariantCulture));
                }

                // The colour default lists six entries because the seventh is appended separately
                // from SpeedTrackDefColor below, giving the seven colours SetDefaults creates.
                string colorstr = "D400FF;0008FF;00D0FF;00FF00;FFE100;FF5900";
                string strColors = om.GetValue(section, "SpeedTrackColors", colorstr);
                if (strColors.Equals(string.Empty))
                    strColors = colorstr;
                sptrColors.Clear();
                foreach (string s in strColors.Split(';'))
                {
                    sptrColors.Add(s);
                }

                // Appended after the split list so the default colour always ends up last, the
                // slot used for speeds above every limit.
                string defcolor = om.GetValue(section, "SpeedTrackDefColor", "FF0000");
                sptrColors.Add(defcolor);
                sptrLineWidth = om.GetValue(section, "SpeedTrackLineWidth", 5);
            }

            //-------------------------------------------------------------------------

            public bool FromFile(string path, string section)
            {
                // Returns false and leaves all fields unchanged when Read fails; otherwise every
                // field is overwritten from the section.
                OptionManager om = new OptionManager(OmXmlName);

                if (false == om.Read(path))
                    return false;

                FromOptions(om, section);

                return true;
            }

            //-------------------------------------------------------------------------

            public bool FromFile(string path)
            {
                return FromFile(path, OmSectionName);
            }
        }

        //-------------------------------------------------------------------------

        #endregion

        #region Attributes

        delegate double PropVal(Track track, TrackPoint tp);
        /// <summary>
        /// Height in metres added to every wall coordinate. It is also returned alone for points
        /// whose property is invalid, so such points sit at the base of the wall.
        /// </summary>
        static double groundOffset;
        #endregion

        #region Methodqs

        //-------------------------------------------------------------------------

        // Parses an RRGGBB color string.
        static Color ParseColorString(string colStr)
        {
            // Reads three two-digit hex pairs as red, green and blue, so D400FF gives (212, 0,
            // 255). A string shorter than six characters or with non-hex digits throws inside the
            // try and yields black.
            try
            {
                int r = int.Parse(colStr.Substring(0, 2), NumberStyles.HexNumber);
                int g = int.Parse(colStr.Substring(2, 2), NumberStyles.HexNumber);
                int b = int.Parse(colStr.Substring(4, 2), NumberStyles.HexNumber);
                return Color.FromArgb(r, g, b);
            }
            catch
            { 
                return Color.Black;
            }
        }

        //-------------------------------------------------------------------------

        // Google expects AABBGGRR color format.
        static string GoogleColor(string rgbColor)
        {
            // Prefixes a fully opaque alpha FF and reverses the colour pairs, so cc3388 becomes
            // FF8833cc. There is no catch here, so input shorter than six characters makes
            // Substring throw.
            return string.Format("FF{0}{1}{2}",
                rgbColor.Substring(4, 2),
                rgbColor.Substring(2, 2),
                rgbColor.Substring(0, 2));
        }

        //-------------------------------------------------------------------------

        // We dynamically create a graphical rendering of the speed interval legend.
        static string SpeedTrackBitmap(KmlSettings settings, string tmpDir)
        {
            // Write file containing the legend.
            string legendSrcPath = System.IO.Path.Combine(tmpDir, "SpeedTrack.png");

            // Each legend row is a w by h colour square with its label drawn to its right.
            int w = 16;
            int h = 16;

            // Figure out the bounding rectangle.
            // Create a scratch image to measure the space.
            int maxWidth=0;
            int maxHeight=0;

            // The first pass draws nothing. It measures every label on a scratch bitmap so the
            // final image is just wide enough for the longest one.
            using (Font font = new Font("Courier", 8))
            {
                using (Bitmap bmp = new Bitmap(200, 200))
                {
                    using (Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        for (int i = 0; i < settings.sptrColors.Count; i++)
                        {
                            string ls;

                            // Every row but the last shows the upper limit of its band. The last
                            // row shows the highest limit it exceeds, so it reads limits[i-1] and
                            // needs colours to outnumber limits by one. With the defaults the rows
                            // read <= 20 km/h up to <= 120 km/h and then > 120km/h.
                            if (i < settings.sptrColors.Count-1)
                            {
                                ls = "<= " + settings.sptrLimits[i].ToString("0", CultureInfo.InvariantCulture) + " km/h";
                            }
                            else
                            {
                                ls = "> " + settings.sptrLimits[i-1] + "km/h";
                            }

                            Size size = g.MeasureString(ls, font).ToSize();
                            maxWidth = Math.Max(maxWidth, size.Width);
                            maxHeight = Math.Max(maxHeight, size.Height);
                        }
                    }
                }

                // legendHeight is the total row height, count times 16, and legendWidth is the
                // width, square plus longest label. Bitmap takes width first, so seven colours and
                // a 90-pixel label give an image 106 wide and 112 high.
                int legendHeight = settings.sptrColors.Count * w;
                int legendWidth = h + maxWidth;

                using (Bitmap bmp = new Bitmap(legendWidth, legendHeight))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // A white background keeps the black labels readable when the image is
                        // overlaid on the map.
                        g.FillRectangle(System.Drawing.Brushes.White, 0, 0, bmp.Width, bmp.Height);

                        for (int i = 0; i < settings.sptrColors.Count; i++)
                        {
                            // Row i is filled with colour i from the top, so the slowest band is
                            // listed first.
                            using (Brush brush = new SolidBrush(ParseColorString(settings.sptrColors[i])))
                            {
                                g.FillRectangle(brush, 0, i * h, w, h);

                                string s;

                                // Labels must match the measurement pass text exactly, or the
                                // image can be narrower than the longest drawn label.
                                if (i < settings.sptrColors.Count-1)
                                {
                                    s = "<= " + settings.sptrLimits[i].ToString("0", CultureInfo.InvariantCulture) + " km/h";
                                }
                                else
                                {
                                    s = "> " + settings.sptrLimits[i-1] + "km/h";
                                }

                                g.DrawString(s, font, System.Drawing.Brushes.Black, w, i*h);
                            }
                        }

                        // Saved as SpeedTrack.png in tmpDir; the returned path is later zipped by
                        // file name and removed with the directory.
                        bmp.Save(legendSrcPath, System.Drawing.Imaging.ImageFormat.Png);
                        bmp.Dispose();
                    }
                }
            }

            return legendSrcPath;
        }

        //-------------------------------------------------------------------------

        static void WritePhotoDescription(
            StreamWriter sw, 
            KmlSettings settings)
        {
        }

        /// <summary>
        /// Writes an HTML table wrapped in CDATA, so its markup stays text inside the KML
        /// description instead of becoming XML elements.
        /// </summary>
        static void WriteTrackDescription(
            StreamWriter sw, 
            KmlSettings settings,
            Track track)
        {
            sw.WriteLine("            <description><![CDATA[");
            sw.WriteLine("                <description>");
            sw.WriteLine("                <table border=1>");
            sw.WriteLine("                    <tbody>");

            // Counts come straight from the track. The distance rows convert metres, so 12345 m
            // shows as 12.35 km and as 7.67 mi.
            sw.WriteLine("                    <tr><td>{0}<td>{1}</tr>", "Trackpoints", track.Count);
            sw.WriteLine("                    <tr><td>{0}<td>{1}</tr>", "Waypoints", track.WaypointCount);

            // Only when not anon-mode.
            if (false == settings.anonDescription)
            {
                sw.WriteLine("                    <tr><td>{0}<td>{1}</tr>", "Track Time", track.Duration.ToString());
            }

            // Measurements in kilometers (two decimal precision).
            sw.WriteLine("                    <tr><td>{0}<td>{1} km</tr>", "Track Distance [km]", (track.Distance / 1000.0).ToString("f2", CultureInfo.InvariantCulture));

            // Measurements in miles (two decimal precision).
            sw.WriteLine("                    <tr><td>{0}<td>{1} mi</tr>", "Track Distance [mi]", (track.Distance * 0.000621371192).ToString("f2", CultureInfo.InvariantCulture));

            // Only when not anon-mode.
            if (false == settings.anonDescription)
            {
                sw.WriteLine("                    <tr><td>{0}<td>{1} km/h</tr>", "Track Speed", track.SpeedBrutto.ToString("f2"));
            }

            sw.WriteLine("                    </tbody>");
            sw.WriteLine("                </table>");
            sw.WriteLine("                </description>");
            sw.WriteLine("            ]]></description>");
        }

        /// <summary>
        /// Shared by point placemarks and by the distance and time posts. indent prefixes every line
        /// to match the caller's nesting, and titleLab and titleVal fill the first row, such as
        /// TrackPoint and its index or KM Point and its number.
        /// </summary>
        static void WriteTrackPointDescription(
            StreamWriter sw, 
            KmlSettings settings,
            Track track,
            TrackPoint tp,
            string indent,
            string titleLab,
            string titleVal)
        {
            sw.WriteLine(indent + "    <description><![CDATA[");
            sw.WriteLine(indent + "            <table border=1>");
            sw.WriteLine(indent + "                <tbody>");
            sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", titleLab, titleVal);

            // Only when not anon-mode.
            if (false == settings.anonDescription)
            {
                // The stored time is shifted by the track's TimeZoneOffset before formatting.
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", 
                    "Date",
                    tp.DateTime.Add(track.TimeZoneOffset).ToString("yyyy-MM-dd HH:mm:ss"));
            }

            // Latitude and longitude follow posFormat with HTML characters, while altitude is
            // always metres with two decimals and a point separator.
            sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "Lat.", tp.Pos.LatString(settings.posFormat, CoordFormatOpts.HtmlChars));
            sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "Lon.", tp.Pos.LngString(settings.posFormat, CoordFormatOpts.HtmlChars));
            sw.WriteLine(indent + "                    <tr><td>{0}<td>{1} m</tr>", "Alt.", tp.Altitude.ToString("f2", CultureInfo.InvariantCulture));

            // Only when not anon-mode.
            if (false == settings.anonDescription)
            {
                // Speed is shown in km/h, course in whole degrees, and DistAbs is divided by 1000
                // to show kilometres.
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1} km/h</tr>", "Speed", tp.SpeedRel.ToString("f2", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1} °</tr>", "Course", tp.Course.ToString("f0", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "Elapsed time", tp.TimeDeltaAbs.ToString());
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1} km</tr>", "Abs. distance", (tp.DistAbs / 1000.0).ToString("f2", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "PDOP", tp.Pdop.ToString("f2", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "HDOP", tp.Hdop.ToString("f2", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "VDOP", tp.Vdop.ToString("f2", CultureInfo.InvariantCulture));
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "SatsInView", tp.SatsInView.ToString());
                sw.WriteLine(indent + "                    <tr><td>{0}<td>{1}</tr>", "SatsInUse", tp.SatsInUse.ToString());
            }

            sw.WriteLine(indent + "                </tbody>");
            sw.WriteLine(indent + "            </table>");
            sw.WriteLine(indent + "    ]]></description>");
        }

        //-------------------------------------------------------------------------

        // This function adds all photo placemarks to the stream.
        // Returns: List of temporary resized picture files that must be deleted after kmz creation.
        static List<string> KmlAddPhotoElements(
            StreamWriter sw, 
            KmlSettings settings,
            string tmpDir,
            SortedDictionary<string, FileProp> dict)
        {
            // Google require US-format (usually 7 decimals).
            FileProp tmpfp = null;

            foreach (string path in dict.Keys)
            {
                tmpfp = dict[path];
                break;
            }

            string lat = tmpfp.latitude.ToString("f6", CultureInfo.InvariantCulture);
            string lon = tmpfp.longitude.ToString("f6", CultureInfo.InvariantCulture);

            string micon = "http://maps.google.com/mapfiles/kml/shapes/camera.png";

            sw.WriteLine("    <Style id=\"style_id_highlight\">");
            sw.WriteLine("        <IconStyle><Icon><href>{0}</href></Icon><scale>1.2</scale></IconStyle>", micon);
            sw.WriteLine("    </Style>");
            sw.WriteLine("    <Style id=\"style_id_camera\">");
            sw.WriteLine("        <IconStyle><Icon><href>{0}</href></Icon><scale>0.9</scale></IconStyle>", micon);
            sw.WriteLine("    </Style>");
            sw.WriteLine("    <StyleMap id=\"StyleMap_Photo\">");
            sw.WriteLine("        <Pair><key>normal</key><styleUrl>#style_id_camera</styleUrl></Pair>");
            sw.WriteLine("        <Pair><key>highlight</key><styleUrl>#style_id_highlight</styleUrl></Pair>");
            sw.WriteLine("    </StyleMap>");
            sw.WriteLine("    <open>0</open>");
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Photos</name>");
            sw.WriteLine("        <open>0</open>");

            // pictures collects every temporary image path in the order written, so CreateKMZ can
            // add each one to the archive.
            List<string> pictures = new List<string>(dict.Keys.Count);

            int i = 0;

            foreach (string photofilepath in dict.Keys)
            {
                FileProp fp = dict[photofilepath];

                // Figure out aspect.
                float aspect = (float)fp.height / fp.width;
                // The height follows the photo's own aspect ratio. A 4000 by 3000 photo with
                // pictureWidth 480 has aspect 0.75 and is shown at 480 by 360; the height is used
                // only for the img attributes.
                int w = settings.pictureWidth;
                int h = (int)(settings.pictureWidth * aspect);

                // Resize image.
                string pictureSrcPath = tmpDir + System.IO.Path.DirectorySeparatorChar + string.Format("{0}.jpg", i++);
                // Temporary images are named 0.jpg, 1.jpg and so on in dictionary key order, which
                // keeps names unique within tmpDir whatever the original file names are.
                pictures.Add(pictureSrcPath);

                // With resizing on, Utils.ResizeImage gets pictureWidth as width and int.MaxValue
                // as height. Otherwise File.Copy copies the photo unchanged and throws if the
                // target already exists.
                if (settings.resizePictures)
                {
                    Utils.ResizeImage(photofilepath, pictureSrcPath, settings.pictureWidth, int.MaxValue, false);
                }
                else
                {
                    File.Copy(photofilepath, pictureSrcPath);
                }

                // The img src uses only the file name because the picture is zipped next to the
                // KML at the archive root.
                string img = System.IO.Path.GetFileName(pictureSrcPath);
                string name = System.IO.Path.GetFileName(fp.filename);
                // A readable position in posFormat for the table; the Point element below uses
                // plain decimal degrees with seven decimals instead.
                string lonText = new Coord(fp.longitude).ToString(settings.posFormat, CoordFormatOpts.HtmlChars);
                string latText = new Coord(fp.latitude).ToString(settings.posFormat, CoordFormatOpts.HtmlChars);
                string altText = fp.altitude.ToString("f0");

                sw.WriteLine("        <Placemark>");
                sw.WriteLine("            <description>");
                sw.WriteLine("                <![CDATA[");
                sw.WriteLine("                    <table border=1>");
                sw.WriteLine("                        <tbody>");

                // Only when not anon-mode.
                if (false == settings.anonDescription)
                {
                    // The photo time is written as stored, without the track's TimeZoneOffset.
                    sw.WriteLine("                            <tr><td>{0}<td>{1}</tr>", "Date", fp.dateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                }

                sw.WriteLine("                            <tr><td>{0}<td>{1}</tr>", "Latitude", latText);
                sw.WriteLine("                            <tr><td>{0}<td>{1}</tr>", "Longitude", lonText);
                sw.WriteLine("                            <tr><td>{0}<td>{1} m</tr>", "Altitude", altText);
                sw.WriteLine("                        </tbody>");
                sw.WriteLine("                    </table>");
                sw.WriteLine("                    <br><img src='{0}' height='{1}' width='{2}'><br>", img, h, w);
                sw.WriteLine("                ]]>");
                sw.WriteLine("            </description>");
                sw.WriteLine("            <name>{0}</name>", System.Security.SecurityElement.Escape(name));
                sw.WriteLine("            <styleUrl>#StyleMap_Photo</styleUrl>");
                // KML coordinates run longitude, latitude, altitude, separated by commas without
                // spaces.
                sw.WriteLine("            <Point><coordinates>{0},{1},{2}</coordinates></Point>",
                    fp.longitude.ToString("f7", CultureInfo.InvariantCulture),
                    fp.latitude.ToString("f7", CultureInfo.InvariantCulture),
                    altText);
                sw.WriteLine("        </Placemark>");
            }

            sw.WriteLine("    </Folder>");

            return pictures;
        }

        //-------------------------------------------------------------------------

        static void AddPlacemark(
            Track track,
            string indent,
            StreamWriter sw,
            string namePrfx,
            TrackPoint tp,
            string styleMap,
            KmlSettings settings)
        {
            // Emits one point placemark. The caller chooses the name prefix, the style map id and
            // the indent.
            sw.WriteLine(indent + "<Placemark>");
            sw.WriteLine(indent + "    <name>");

            // A non-empty stored name wins. Otherwise the name is built from prefix and index,
            // such as TP-42 or WP-7, followed by the time shifted by TimeZoneOffset unless
            // simpleTrackpointTitles is set.
            if (tp.Valid(TrackPoint.TpAttributes.Name) && tp.Name.Length > 0)
            {
                sw.WriteLine(indent + "        {0}", System.Security.SecurityElement.Escape(tp.Name));
            }
            else
            {
                if (settings.simpleTrackpointTitles)
                    sw.WriteLine(indent + "        {0}-{1}", namePrfx, tp.Index);
                else
                    sw.WriteLine(indent + "        {0}-{1} {2}", 
                        namePrfx,
                        tp.Index,
                        tp.DateTime.Add(track.TimeZoneOffset).ToString("yyyy-MM-dd HH:mm:ss"));
            }

            sw.WriteLine(indent + "    </name>");

            // The title row says WayPoint or TrackPoint from the point's own flag, whichever
            // folder it is written into.
            WriteTrackPointDescription(sw, settings, track, tp, indent, 
                tp.IsWaypoint ? "WayPoint" : "TrackPoint", 
                tp.Index.ToString());

            sw.WriteLine(indent + "    <visibility>1</visibility>");
            sw.WriteLine(indent + "    <styleUrl>");
            // The id must match one written by AddStyleMap in AddTrack; the leading '#' makes it a
            // reference within this document.
            sw.WriteLine(indent + "        #{0}", styleMap);
            sw.WriteLine(indent + "    </styleUrl>");

            // Demonstrate that label-color can be overridden.
            sw.WriteLine(indent + "    <Style><LabelStyle><color>");
            // A fixed AABBGGRR label colour is applied to every point placemark on top of its
            // style map.
            sw.WriteLine(indent + "        ffd355ba");
            sw.WriteLine(indent + "    </color></LabelStyle>");
            sw.WriteLine(indent + "    </Style>");

            sw.WriteLine(indent + "    <Point>");
            sw.WriteLine(indent + "        <coordinates>");
            // LngString(7) and LatString(7) give the decimal values, longitude first as KML
            // requires.
            sw.WriteLine(indent + "            {0},{1},{2}", 
                tp.Pos.LngString(7),
                tp.Pos.LatString(7),
                tp.Altitude.ToString("f2", CultureInfo.InvariantCulture));
            sw.WriteLine(indent + "        </coordinates>");
            sw.WriteLine(indent + "    </Point>");

            // Only when not anon-mode.
            if (false == settings.anonDescription)
            {
                // Unlike the name, the timestamp is converted with ToLocalTime and written with an
                // explicit UTC offset through zzz; anonymous mode leaves it out.
                sw.WriteLine(indent + "    <TimeStamp><when>{0}</when></TimeStamp>",
                    tp.DateTime.ToLocalTime().ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture));
            }
            sw.WriteLine(indent + "</Placemark>");
        }

        // This function adds the track points to the stream.
        static void AddFolderTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Writes the whole route as one LineString placemark whose description carries the
            // track statistics.
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Track</name>");
            sw.WriteLine("        <visibility>{0}</visibility>", 
                settings.initialNormalTrack ? "1" : "0");

            // Include track information.
            sw.WriteLine("        <Placemark>");
            sw.WriteLine("            <name>");
            sw.WriteLine("                Track statistics:");
            sw.WriteLine("            </name>");
            sw.WriteLine("            <visibility>{0}</visibility>", settings.initialNormalTrack ? "1" : "0");
            sw.WriteLine("            <Style>");
            sw.WriteLine("                <Icon>");
            sw.WriteLine("                    <href>root://icons/palette-2.png</href>");
            sw.WriteLine("                    <y>128</y><w>32</w><h>32</h>");
            sw.WriteLine("                </Icon>");
            sw.WriteLine("                <LineStyle>");
            sw.WriteLine("                    <color>");
            // trackColor passes through GoogleColor, so the line always gets alpha FF.
            sw.WriteLine("                        {0}", GoogleColor(settings.trackColor));
            sw.WriteLine("                    </color>");
            sw.WriteLine("                    <width>{0}</width>", settings.trackLineWidth);
            sw.WriteLine("                </LineStyle>");
            sw.WriteLine("            </Style>");
            sw.WriteLine("            <LineString>");
            // tessellate 1 lets the line follow the terrain between points.
            sw.WriteLine("                <tessellate>1</tessellate>");
            sw.WriteLine("                <coordinates>");

            // Add points.
            foreach (TrackPoint tp in track)
            {
                // One coordinate line per point in track order, with altitude to two decimals; an
                // empty track gives an empty coordinates element.
                sw.WriteLine("                    {0},{1},{2}", 
                    tp.Pos.LngString(7),
                    tp.Pos.LatString(7),
                    tp.Altitude.ToString("f2", CultureInfo.InvariantCulture));
            }

            sw.WriteLine("                </coordinates>");
            sw.WriteLine("            </LineString>");

            WriteTrackDescription(sw, settings, track);

            sw.WriteLine("        </Placemark>");

            sw.WriteLine("    </Folder>");
        }

        /// <summary>
        /// Writes only the points flagged as waypoints, with prefix WP and the push-to-log style,
        /// so each waypoint also appears in the Trackpoints folder.
        /// </summary>
        static void AddFolderWaypoints(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Waypoints</name>");
            sw.WriteLine("        <visibility>1</visibility>");

            foreach (TrackPoint tp in track)
            {
                if (tp.IsWaypoint)
                {
                    AddPlacemark(track, "        ", sw,
                        "WP",
                        tp,
                        "StyleMap_PushToLogPoint",
                        settings
                        );
                }
            }

            sw.WriteLine("    </Folder>");
        }

        static void AddFolderTrackpoints(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Trackpoints</name>");
            sw.WriteLine("        <visibility>1</visibility>");

            foreach (TrackPoint tp in track)
            {
                // Style priority: index 0 gets the start paddle, the last index the end paddle,
                // then waypoints, then ordinary points. A waypoint at either end therefore takes
                // the start or end style, and a one-point track takes the start style.
                AddPlacemark(track, "        ", sw,
                    "TP",
                    tp,
                    (
                    (tp.Index == 0) ? "StyleMap_StartTrackPoint" 
                    : ((tp.Index == (track.Count - 1)) ? "StyleMap_EndTrackPoint"
                    : ((tp.IsWaypoint) ? "StyleMap_PushToLogPoint" : "StyleMap_TrackPoint"))),
                    settings
                    );
            }

            sw.WriteLine("    </Folder>");
        }

        //-------------------------------------------------------------------------

        static void AddFolderSpeedTrackKMH(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Visibility is the reverse of the plain track folder, so exactly one of the two route
            // views shows when the file opens.
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Speed Track (km/h)</name>");
            sw.WriteLine("        <visibility>{0}</visibility>", settings.initialNormalTrack ? "0" : "1");
            sw.WriteLine("        <open>0</open>");

            // lastSpeedIndex starts at -1 so the first iteration always opens a segment. segNmbr
            // counts segments and tells whether one must be closed first.
            int lastSpeedIndex = -1;
            int segNmbr = 0;

            // Starts at 1 because each step draws the line ending at point i; a track with fewer
            // than two points writes an empty folder.
            for (int i = 1; i < track.Count; i++)
            {
                // Figure out what speed they had at this point.
                int sptrIndex;

                // Finds the first limit the speed at point i does not exceed. With the defaults,
                // 55 km/h stops at index 2 (limit 60), 130 km/h runs past every limit to index 6
                // and takes the last colour, and a point without a valid speed stops at index 0.
                for(sptrIndex=0; sptrIndex<settings.sptrLimits.Count; sptrIndex++)
                {
                    if (sptrIndex >= settings.sptrLimits.Count
                        || track[i].Invalid(TrackPoint.TpAttributes.SpeedRel) 
                        || track[i].SpeedRel <= settings.sptrLimits[sptrIndex])
                            break;
                };

                // Just output placemark if not in same speed-segment.
                // We utilize the fact that the compiler does short-circuit checking on the logical expression.
                if (lastSpeedIndex != sptrIndex)
                {
                    // Close up previous placemark (when not first line).
                    lastSpeedIndex = sptrIndex;

                    // Consecutive points in the same band extend the current LineString; a change
                    // of band closes it and opens a new placemark.
                    if (segNmbr>0)
                    {
                        sw.WriteLine("            </coordinates></LineString>");
                        sw.WriteLine("        </Placemark>");
                    }

                    // Start new placemark.
                    sw.WriteLine("        <Placemark>");
                    sw.WriteLine("            <name>");
                    sw.WriteLine("                Segment {0}", ++segNmbr);
                    sw.WriteLine("            </name>");
                    sw.WriteLine("            <visibility>{0}</visibility>", settings.initialNormalTrack ? "0" : "1");
                    sw.WriteLine("            <Style><LineStyle><color>");
                    // The colour is looked up by band index, so sptrColors needs one more entry
                    // than sptrLimits to cover speeds above the highest limit.
                    sw.WriteLine("                {0}", GoogleColor(settings.sptrColors[lastSpeedIndex]));
                    sw.WriteLine("            </color><colorMode>normal</colorMode><width>{0}</width></LineStyle></Style>", 
                        settings.sptrLineWidth);
                    sw.WriteLine("            <LineString><tessellate>1</tessellate><coordinates>");
                    // Each new segment begins with the previous point, so neighbouring segments
                    // join without a gap.
                    sw.WriteLine("                {0},{1}", track[i - 1].Pos.LngString(7), track[i - 1].Pos.LatString(7));
                }

                // These coordinates have no altitude value, unlike the plain track.
                sw.WriteLine("                {0},{1}", track[i].Pos.LngString(7), track[i].Pos.LatString(7));

                // Write end of placemark when we reach the end of the track.
                if (i >= track.Count - 1)
                {
                    // The last point closes whichever segment is open, so the folder ends well
                    // formed.
                    sw.WriteLine("            </coordinates></LineString>");
                    sw.WriteLine("        </Placemark>");
                }
            }

            sw.WriteLine("    </Folder>");
        }

        /// <summary>
        /// Draws one wall for a per-point property. propVal maps each point to a height in metres,
        /// and the extruded, ground-relative LineString hangs that line above the terrain with a
        /// face filled down to the ground.
        /// </summary>
        static void AddFolderPropAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track,
            string name,
            PropVal propVal)
        {
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>{0}</name>", name);
            sw.WriteLine("        <visibility>0</visibility>");
            sw.WriteLine("        <open>0</open>");
            sw.WriteLine("        <Placemark>");
            sw.WriteLine("            <visibility>0</visibility>");
            sw.WriteLine("            <open>0</open>");

            // Yellow lines, Cyan Walls
            sw.WriteLine("            <Style>");
            sw.WriteLine("                <LineStyle>");
            // Colours are AABBGGRR: ff00ffff is an opaque top line, and 5f00ff00 gives the wall
            // face a partly transparent fill.
            sw.WriteLine("                    <color>ff00ffff</color>");
            sw.WriteLine("                </LineStyle>");
            sw.WriteLine("                <PolyStyle>");
            sw.WriteLine("                    <color>5f00ff00</color>");
            sw.WriteLine("                </PolyStyle>");
            sw.WriteLine("            </Style>");

            sw.WriteLine("            <LineString>");
            sw.WriteLine("                <extrude>1</extrude>");
            sw.WriteLine("                <tessellate>1</tessellate>");
            sw.WriteLine("                <altitudeMode>relativeToGround</altitudeMode>");
            sw.WriteLine("                <coordinates>");

            foreach(TrackPoint tp in track)
            {
                // Height is written with one decimal in invariant culture. Every point gets a
                // coordinate, so a point with an invalid property sits at groundOffset.
                sw.WriteLine("                {0},{1},{2}", tp.Pos.LngString(7), tp.Pos.LatString(7), propVal(track, tp).ToString("0.0", CultureInfo.InvariantCulture));
            }

            sw.WriteLine("                </coordinates>");
            sw.WriteLine("            </LineString>");
            sw.WriteLine("        </Placemark>");
            sw.WriteLine("    </Folder>");
        }

        //-------------------------------------------------------------------------

        static void AddFolderAltAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Scales altitude within the track's range. With AltMin 200, AltMax 600 and 100
            // metres, a point at 500 gets a ratio of 0.75 and stands 75 m above groundOffset;
            // points without altitude stay at groundOffset.
            AddFolderPropAboveTrack(sw, settings, track, "Height Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.Altitude))
                        return groundOffset;

                    double alt = (tp.Altitude - track.AltMin) / (tr.AltMax - tr.AltMin);

                    return groundOffset +  alt * settings.altAboveTrackMeters;
                }
            );
        }

        static void AddFolderSpeedAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Speed above the track's minimum is divided by SpeedMax and scaled by
            // speedAboveTrackMeters. With SpeedMin 0, SpeedMax 80 and 100 metres, 60 km/h stands
            // 75 m above groundOffset.
            AddFolderPropAboveTrack(sw, settings, track, "Speed Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.SpeedRel))
                        return groundOffset;

                    double var = (tp.SpeedRel - tr.SpeedMin) / (tr.SpeedMax - 0);

                    return groundOffset + var * settings.speedAboveTrackMeters;
                }
            );
        }

        static void AddFolderPdopAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Negative PDOP is replaced by the Min setting. When Min is below Max, the ratio runs
            // from 0 at Min to 1 at Max; otherwise it is inverted. With defaults 99 and 0, PDOP
            // 1.5 gives 1 - 1.5/99 ≈ 0.985, about 98.5 m, and a negative value gives 0. Values
            // outside the range give ratios below 0 or above 1 unclamped.
            AddFolderPropAboveTrack(sw, settings, track, "PDOP Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.PDOP))
                        return groundOffset;

                    double pdop = (tp.Pdop < 0) ? settings.pdopAboveTrackMin : tp.Pdop;

                    double ratio;
                    if (settings.pdopAboveTrackMin < settings.pdopAboveTrackMax)
                    {
                        ratio = (pdop - settings.pdopAboveTrackMin) / ((double)settings.pdopAboveTrackMax - settings.pdopAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (pdop - settings.pdopAboveTrackMax) / ((double)settings.pdopAboveTrackMin - settings.pdopAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.pdopAboveTrackMeters;
                }
            );
        }

        static void AddFolderHdopAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Same mapping as PDOP with the HDOP settings. With the default range, HDOP 2 gives 1
            // - 2/99 ≈ 0.98, and a negative HDOP becomes 99 and sits at groundOffset.
            AddFolderPropAboveTrack(sw, settings, track, "HDOP Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.HDOP))
                        return groundOffset;

                    double hdop = (tp.Hdop < 0) ? settings.hdopAboveTrackMin : tp.Hdop;

                    double ratio;
                    if (settings.hdopAboveTrackMin < settings.hdopAboveTrackMax)
                    {
                        ratio = (hdop - settings.hdopAboveTrackMin) / ((double)settings.hdopAboveTrackMax - settings.hdopAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (hdop - settings.hdopAboveTrackMax) / ((double)settings.hdopAboveTrackMin - settings.hdopAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.hdopAboveTrackMeters;
                }
                );
        }

        static void AddFolderVdopAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Same mapping with the VDOP settings. With defaults 99 and 0, VDOP 9.9 gives 0.9,
            // which is 90 m at the default height.
            AddFolderPropAboveTrack(sw, settings, track, "VDOP Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.VDOP))
                        return groundOffset;

                    double vdop = (tp.Vdop < 0) ? settings.vdopAboveTrackMin : tp.Vdop;

                    double ratio;
                    if (settings.vdopAboveTrackMin < settings.vdopAboveTrackMax)
                    {
                        ratio = (vdop - settings.vdopAboveTrackMin) / ((double)settings.vdopAboveTrackMax - settings.vdopAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (vdop - settings.vdopAboveTrackMax) / ((double)settings.vdopAboveTrackMin - settings.vdopAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.vdopAboveTrackMeters;
                }
            );
        }

        static void AddFolderSivAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Satellites in view take the normal branch with defaults 0 and 12. Eight satellites
            // give 8/12 of 100 m, about 66.7 m; negative counts become 0 and stay at groundOffset.
            AddFolderPropAboveTrack(sw, settings, track, "Satellites In View Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.SatsInView))
                        return groundOffset;

                    double siv = (tp.SatsInView < 0) ? settings.sivAboveTrackMin : tp.SatsInView;

                    double ratio;
                    if (settings.sivAboveTrackMin < settings.sivAboveTrackMax)
                    {
                        ratio = (siv - settings.sivAboveTrackMin) / ((double)settings.sivAboveTrackMax - settings.sivAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (siv - settings.sivAboveTrackMax) / ((double)settings.sivAboveTrackMin - settings.sivAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.sivAboveTrackMeters;
                }
                );
        }

        static void AddFolderSiuAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // Satellites in use follow the same mapping. With defaults 0 and 12, six satellites
            // give a ratio of 0.5, which is 50 m at the default height.
            AddFolderPropAboveTrack(sw, settings, track, "Satellites In Use Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.SatsInUse))
                        return groundOffset;

                    double siu = (tp.SatsInUse < 0) ? settings.siuAboveTrackMin : tp.SatsInUse;

                    double ratio;
                    if (settings.siuAboveTrackMin < settings.siuAboveTrackMax)
                    {
                        ratio = (siu - settings.siuAboveTrackMin) / ((double)settings.siuAboveTrackMax - settings.siuAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (siu - settings.siuAboveTrackMax) / ((double)settings.siuAboveTrackMin - settings.siuAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.siuAboveTrackMeters;
                }
                );
        }

        static void AddFolderHeartRateAboveTrack(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // With the default range 0 to 200, 150 beats give 0.75, which is 75 m above
            // groundOffset; rates above 200 rise past the configured height.
            AddFolderPropAboveTrack(sw, settings, track, "Heart Rate Above Track",
                delegate(Track tr, TrackPoint tp)
                {
                    if (tp.Invalid(TrackPoint.TpAttributes.HeartRate))
                        return groundOffset;

                    double hr = (tp.HeartRate < 0) ? settings.heartRateAboveTrackMin : tp.HeartRate;

                    double ratio;
                    if (settings.heartRateAboveTrackMin < settings.heartRateAboveTrackMax)
                    {
                        ratio = (hr - settings.heartRateAboveTrackMin) / ((double)settings.heartRateAboveTrackMax - settings.heartRateAboveTrackMin);
                    }
                    else
                    {
                        ratio = 1 - (hr - settings.heartRateAboveTrackMax) / ((double)settings.heartRateAboveTrackMin - settings.heartRateAboveTrackMax);
                    }

                    return groundOffset + ratio * settings.heartRateAboveTrackMeters;
                }
            );
        }

        static void AddFolderPostMarksKM(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Distance Posts (every {0} kilometer(s))</name>", settings.kmPostsKilometers);
            sw.WriteLine("        <visibility>0</visibility>");
            sw.WriteLine("        <open>0</open>");

            // Go through track.
            List<TrackPoint> postLst = track.TrackPointListByDistance(settings.kmPostsKilometers * 1000);
            // Labels start at one interval and grow by it for each returned point, so with 2 km
            // they read KM-2, KM-4 and so on. The label counts returned points; it does not read a
            // distance from the point.
            int km = settings.kmPostsKilometers;

            foreach (TrackPoint tp in postLst)
            {
                sw.WriteLine("    <Placemark>");
                sw.WriteLine("        <name>");
                sw.WriteLine("            KM-{0}", km);
                sw.WriteLine("        </name>");

                // The indent is empty here, so description lines carry only the fixed spaces from
                // WriteTrackPointDescription.
                WriteTrackPointDescription(sw, settings, track, tp, "", "KM Point", km.ToString());

                sw.WriteLine("        <visibility>0</visibility>");
                sw.WriteLine("        <styleUrl>");
                sw.WriteLine("            #{0}", "StyleMap_KMPostPoint");
                sw.WriteLine("        </styleUrl>");
                sw.WriteLine("        <Point>");
                sw.WriteLine("            <coordinates>");
                sw.WriteLine("                {0},{1}", tp.Pos.LngString(7), tp.Pos.LatString(7));
                sw.WriteLine("            </coordinates>");
                sw.WriteLine("        </Point>");
                sw.WriteLine("    </Placemark>");

                km += settings.kmPostsKilometers;
            }

            sw.WriteLine("    </Folder>");
        }

        static void AddFolderPostMarksMI(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            sw.WriteLine("    <Folder>");
            sw.WriteLine("        <name>Distance Posts (every {0} mile(s))</name>", settings.miPostsMiles);
            sw.WriteLine("        <visibility>0</visibility>");
            sw.WriteLine("        <open>0</open>");

            // Go through track.
            List<TrackPoint> postLst = track.TrackPointListByDistance(settings.miPostsMiles * 1609.344);
            // Miles are converted to metres with 1609.344 before querying the track, so 1 mile
            // asks for points every 1609.344 m; labels run MI-1, MI-2 and so on.
            int mi = settings.miPostsMiles;

            foreach (TrackPoint tp in postLst)
            {
                sw.WriteLine("    <Placemark>");
                sw.WriteLine("        <name>");
                sw.WriteLine("            MI-{0}", mi);
                sw.WriteLine("        </name>");

                WriteTrackPointDescription(sw, settings, track, tp, "", "Mile Point", mi.ToString());

                sw.WriteLine("        <visibility>0</visibility>");
                sw.WriteLine("        <styleUrl>");
                sw.WriteLine("            #{0}", "StyleMap_MIPostPoint");
                sw.WriteLine("        </styleUrl>");
                sw.WriteLine("        <Point>");
                sw.WriteLine("            <coordinates>");
                sw.WriteLine("                {0},{1}", tp.Pos.LngString(7), tp.Pos.LatString(7));
                sw.WriteLine("            </coordinates>");
                sw.WriteLine("        </Point>");
                sw.WriteLine("    </Placemark>");

                mi += settings.miPostsMiles;
            }

            sw.WriteLine("    </Folder>");
        }

        static void AddFolderPostMarksTime(
            StreamWriter sw,
            KmlSettings settings,
            Track track)
        {
            // The minute interval becomes whole seconds for TrackPointListByTime, so 10 minutes
            // give 600.
            TimeSpan span = TimeSpan.FromMinutes(settings.timePostMinutes);

            sw.WriteLine("    <Folder>");
            sw.WriteLine(
                "        <name>Time Posts ({0} min)</name>", settings.timePostMinutes);
            sw.WriteLine("        <visibility>0</visibility>");
            sw.WriteLine("        <open>0</open>");

            // Go through track.
            List<TrackPoint> postLst = track.TrackPointListByTime((ulong)span.TotalSeconds);

            foreach(TrackPoint tp in postLst)
            {
                sw.WriteLine("    <Placemark>");
                sw.WriteLine("        <name>");
                // Unlike distance posts, each time post is labelled with the point's own
                // TimeDeltaAbs instead of a running count.
                sw.WriteLine("            T-{0}", tp.TimeDeltaAbs.ToString());
                sw.WriteLine("        </name>");

                WriteTrackPointDescription(sw, settings, track, tp, "", "Time Point", tp.TimeDeltaAbs.ToString());

                sw.WriteLine("        <visibility>0</visibility>");
                sw.WriteLine("        <styleUrl>");
                sw.WriteLine("            #{0}", "StyleMap_TimePostPoint");
                sw.WriteLine("        </styleUrl>");
                sw.WriteLine("        <Point>");
                sw.WriteLine("            <coordinates>");
                sw.WriteLine("                {0},{1}", tp.Pos.LngString(7), tp.Pos.LatString(7));
                sw.WriteLine("            </coordinates>");
                sw.WriteLine("        </Point>");
                sw.WriteLine("    </Placemark>");
            }

            sw.WriteLine("    </Folder>");
        }

        //-------------------------------------------------------------------------

        // This function adds the speed track legend to stream.
        // Returns: Path to temporary Speed Track Legend picture that must be deleted after kmz creation.
        static string AddSpeedTrackLegend(
            StreamWriter sw,
            KmlSettings settings,
            string tmpDir,
            Track track)
        {
            // The legend PNG is written first so the overlay can refer to it by file name; its
            // path is returned so CreateKMZ can zip it.
            string legendSrcPath = SpeedTrackBitmap(settings, tmpDir);

            sw.WriteLine("    <ScreenOverlay>");
            sw.WriteLine("        <name>Speed Track Legend</name>");
            sw.WriteLine("        <visibility>1</visibility> ");
            sw.WriteLine("        <Icon><href>{0}</href></Icon>", Path.GetFileName(legendSrcPath));
            // overlayXY and screenXY both sit at the left edge, a tenth of the way up, so that
            // point of the image is pinned to the same point of the screen.
            sw.WriteLine("        <overlayXY x=\"0\" y=\"0.1\" xunits=\"fraction\" yunits=\"fraction\"/>");
            sw.WriteLine("        <screenXY x=\"0\" y=\"0.1\" xunits=\"fraction\" yunits=\"fraction\"/>");
            sw.WriteLine("    </ScreenOverlay>");

            return legendSrcPath;
        }

        //-------------------------------------------------------------------------

        static void AddStyleMap(
            StreamWriter sw,
            string styleName,
            string normScale,
            string normIcon,
            string highScale,
            string highIcon)
        {
            // Each map pairs a normal and a highlight IconStyle. Placemarks refer to it by id with
            // a leading '#', so styleName must be unique in the document.
            sw.WriteLine("    <StyleMap id=\"{0}\">", styleName);
            sw.WriteLine("        <Pair>");
            sw.WriteLine("            <key>normal</key>");
            sw.WriteLine("            <Style><IconStyle>");
            sw.WriteLine("                <scale>{0}</scale>", normScale);
            sw.WriteLine("                <Icon><href>{0}</href></Icon>", normIcon);
            sw.WriteLine("            </IconStyle></Style>");
            sw.WriteLine("        </Pair>");
            sw.WriteLine("        <Pair>");
            sw.WriteLine("            <key>highlight</key>");
            sw.WriteLine("            <Style><IconStyle>");
            sw.WriteLine("                <scale>{0}</scale>", highScale);
            sw.WriteLine("                <Icon><href>{0}</href></Icon>", highIcon);
            sw.WriteLine("            </IconStyle></Style>");
            sw.WriteLine("        </Pair>");
            sw.WriteLine("    </StyleMap>");
        }

        //-------------------------------------------------------------------------

        // This function adds the track points to the stream.
        // Returns: List of temporary track picture files that must be deleted after kmz creation.
        static List<string> AddTrack(
            StreamWriter sw,
            KmlSettings settings,
            string tmpDir,
            Track track)
        {
            // res holds temporary files to be zipped. Only the speed legend is ever added, and
            // only when the speed track is on.
            List<string> res = new List<string>();

            // All point style maps are written before any folder, so every styleUrl in the
            // placemarks below has its target in the same document.
            AddStyleMap(
                sw,
                "StyleMap_PushToLogPoint",
                "0.7", "http://gps.example/img/push_to_log.png",
                "1.0", "http://gps.example/img/push_to_log.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_StartTrackPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/paddle/A.png",
                "1.0", "http://maps.google.com/mapfiles/kml/paddle/A.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_TrackPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/shapes/placemark_circle.png",
                "1.0", "http://maps.google.com/mapfiles/kml/shapes/placemark_circle.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_EndTrackPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/paddle/Z.png",
                "1.0", "http://maps.google.com/mapfiles/kml/paddle/Z.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_KMPostPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/pushpin/blue-pushpin.png",
                "1.0", "http://maps.google.com/mapfiles/kml/pushpin/blue-pushpin.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_MIPostPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/pushpin/grn-pushpin.png",
                "1.0", "http://maps.google.com/mapfiles/kml/pushpin/grn-pushpin.png"
                );

            AddStyleMap(
                sw,
                "StyleMap_TimePostPoint",
                "0.7", "http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png",
                "1.0", "http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png"
                );

            // The plain track, all trackpoints and the waypoints are always written. The other
            // folders follow their include flags and appear in the output in this order.
            AddFolderTrack(sw, settings, track);
            AddFolderTrackpoints(sw, settings, track);
            AddFolderWaypoints(sw, settings, track);

            if (settings.incSpeedTrack)
            {
                // The legend overlay is written just before its speed track folder, and its image
                // path is kept for the archive.
                string legendPath = AddSpeedTrackLegend(sw, settings, tmpDir, track);
                res.Add(legendPath);

                AddFolderSpeedTrackKMH(sw, settings, track);
            }

            if (settings.incKmPosts)
            {
                AddFolderPostMarksKM(sw, settings, track);
            }

            if (settings.incMiPosts)
            {
                AddFolderPostMarksMI(sw, settings, track);
            }

            if (settings.incTimePosts)
            {
                AddFolderPostMarksTime(sw, settings, track);
            }

            if (settings.incAltAboveTrack)
            {
                AddFolderAltAboveTrack(sw, settings, track);
            }

            if (settings.incSpeedAboveTrack)
            {
                AddFolderSpeedAboveTrack(sw, settings, track);
            }

            if (settings.incPdopAboveTrack)
            {
                AddFolderPdopAboveTrack(sw, settings, track);
            }

            if (settings.incHdopAboveTrack)
            {
                AddFolderHdopAboveTrack(sw, settings, track);
            }

            if (settings.incVdopAboveTrack)
            {
                AddFolderVdopAboveTrack(sw, settings, track);
            }

            if (settings.incSivAboveTrack)
            {
                AddFolderSivAboveTrack(sw, settings, track);
            }

            if (settings.incSiuAboveTrack)
            {
                AddFolderSiuAboveTrack(sw, settings, track);
            }

            if (settings.incHeartRateAboveTrack)
            {
                AddFolderHeartRateAboveTrack(sw, settings, track);
            }

            return res;
        }

        //-------------------------------------------------------------------------

        // Creates a KMZ-file from tracks.
        // dstFileName=path of the kmz file.
        // track=instance to track.
        // dict: photo file paths and their properties.
        // Returns true: Success.
        //         false: Failure.
        public static bool CreateKMZ(
            string dstFileName,
            Track track,
            SortedDictionary<string, FileProp> dict,
            KmlSettings settings
        )
        {
            // Create temporary directory where we will store a .kml and a .jpg (AND possibly .png) file.
            string tmpDir = Path.GetTempFileName();
            // GetTempFileName creates an empty file with a unique name. It is deleted and the same
            // path reused as a directory, giving a unique working folder with avwgs.kml inside.
            string kmlPath = Path.Combine(tmpDir, "avwgs.kml");

            File.Delete(tmpDir);

            // A null result from CreateDirectory ends the export with false before anything is
            // written.
            if (null == System.IO.Directory.CreateDirectory(tmpDir))
                return false;

            // Provide a reasonably sane default name of title.
            if (null == settings.trackName)
                settings.trackName = Path.GetFileNameWithoutExtension(dstFileName);

            // Get rid of # in name because of load failure
            settings.trackName = settings.trackName.Replace("#", "");

            // We get these lists from tracks and photos.
            // We need to store them for later temp-file removal.
            List<string> tempTrackPicLst = null;
            // Both lists stay null when track or dict is null, or dict is empty, and the zip step
            // then skips them.
            List<string> tempPicLst = null;

            // The writer is closed at the end of this block, so the KML is fully flushed before it
            // is zipped.
            using (StreamWriter sw = File.CreateText(kmlPath))
            {
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sw.WriteLine("<kml xmlns=\"http://earth.google.com/kml/2.2\">");
                sw.WriteLine("<Document>");
                sw.WriteLine("    <name>{0:s}</name>", System.Security.SecurityElement.Escape(settings.trackName));
                sw.WriteLine("    <visibility>1</visibility>");

                // A null track or a null or empty dict just leaves that part out; with neither
                // the document holds only its name and visibility.
                if (null != track)
                {
                    tempTrackPicLst = AddTrack(sw, settings, tmpDir, track);
                }

                if (null != dict && dict.Count > 0)
                {
                    tempPicLst = KmlAddPhotoElements(sw, settings, tmpDir, dict);
                }

                sw.WriteLine("</Document>");
                sw.WriteLine("</kml>");
            }

            // The current directory is saved so it can be restored after zipping.
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();

            // Switch to new directory so we don't get our zip'd file to look convoluted.
            System.IO.Directory.SetCurrentDirectory(tmpDir);

            // With tmpDir as current directory, AddFile with bare file names stores each entry at
            // the archive root, where the KML's relative image references expect them.
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(dstFileName))
            {
                // The KML is added first, then the photos, then the legend image.
                zip.AddFile(Path.GetFileName(kmlPath));

                if (null != tempPicLst)
                {
                    foreach (string path in tempPicLst)
                    {
                        zip.AddFile(Path.GetFileName(path));
                    }
                }

                if (null != tempTrackPicLst)
                {
                    foreach (string path in tempTrackPicLst)
                    {
                        zip.AddFile(Path.GetFileName(path));
                    }
                }

                // Save writes the archive to dstFileName.
                zip.Save();
            }

            // Now switch back so we don't bug the end user.
            System.IO.Directory.SetCurrentDirectory(currentDirectory);

            // Remove temporary directory.
            Directory.Delete(tmpDir, true);

            // Failures in the file, image or zip steps surface as exceptions; false is returned
            // only when the directory cannot be created.
            return true;
        }

        //-------------------------------------------------------------------------

        public static bool TryGetWaypoint(XmlNode node, out TKPoi poi, XmlNamespaceManager nsmgr)
        {
            // poi is created first so the out parameter is always assigned, even when false is
            // returned.
            poi = new TKPoi();

            // Read coordinate.
            XmlNode tmp; 

            // Matching on name() finds Point and coordinates whatever default namespace the file
            // declares, as long as the elements carry no prefix.
            if (null != (tmp = node.SelectSingleNode("*[name() = 'Point']/*[name() = 'coordinates']", nsmgr)))
            {
                // The coordinate text must hold longitude, latitude and altitude separated by
                // commas. A missing altitude makes arr[2] throw, and an unreadable number makes
                // XmlConvert throw; both are caught and return false.
                string[] arr = tmp.InnerText.Split(new Char[] { ',' });

                try
                {
                    double lon = XmlConvert.ToDouble(arr[0]);
                    double lat = XmlConvert.ToDouble(arr[1]);
                    double alt = XmlConvert.ToDouble(arr[2]);

                    poi.pos = new Position(lat, lon);
                    poi.altitude = alt;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // Extract name-node.
            if (null != (tmp = node.SelectSingleNode("*[name() = 'name']", nsmgr)))
            {
                // The name is trimmed because placemarks written by AddPlacemark put it on its own
                // indented line.
                poi.name = tmp.InnerText.Trim();
            }
            else
            {
                poi.name = "";
            }

            // The symbol is always 0; no KML style is read.
            poi.symbol = 0;

            return true;
        }

        //-------------------------------------------------------------------------

        // Parses a KML file for waypoints.
        public static List<TKPoi> GetWaypoints(Stream stream)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.Load(stream);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                nsmgr.AddNamespace("kml21", "http://earth.google.com/kml/2.1");
                nsmgr.AddNamespace("kml22", "http://earth.google.com/kml/2.2");

                // Only Placemarks that are direct children of a Folder directly under Document are
                // read, so placemarks at Document level or in nested folders are skipped. The
                // track statistics placemark matches this path too, but it has no Point and
                // TryGetWaypoint rejects it.
                XmlNodeList nodes = doc.SelectNodes("/*[name() = 'kml']/*[name() = 'Document']/*[name() = 'Folder']/*[name() = 'Placemark']", nsmgr);

                List<TKPoi> poiLst = new List<TKPoi>();

                TKPoi tmppoi;

                foreach (XmlNode node in nodes)
                {
                    if (TryGetWaypoint(node, out tmppoi, nsmgr))
                    {
                        // Unnamed points are numbered by how many were accepted before them, so
                        // the first accepted one gets Waypoint 0.
                        if (tmppoi.name.Length <= 0)
                        {
                            tmppoi.name = "Waypoint " + poiLst.Count.ToString();
                        }

                        poiLst.Add(tmppoi);
                    }
                }

                return poiLst;
            }
            catch
            {
            }

            // Any failure while loading or reading returns null, which callers can tell apart from
            // the empty list returned for a file with no matching placemarks.
            return null;
        }

        #endregion
    }
}
