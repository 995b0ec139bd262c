/*
 * Parses one $GPGGA sentence into an NMEA_GGA with the same steps as the RMC parser. It checks the
 * prefix and checksum, splits on ',' and '*', then reads fields by fixed index. The time is
 * mandatory; every other field read is optional and has its own Valid flag. Only fields 1 and 6 to
 * 12 are read, and the position fields 2 to 5 are skipped. Any malformed present field returns
 * null and leaves the reason in a shared static message.
 */
using System;
using System.Globalization;

namespace IXRIMEX
{
    /// <summary>
    /// GPGGA NMEA sentence
    /// </summary>
    /// <remarks>
    /// Format:<br/>
    /// <![CDATA[<tag,UTC,latitude,<N|S>,longitude,<E|W>,fix,sat's tracked,HDOP,altitude,M,height,M,last update time]]>
    /// <para/>
    /// $GPGGA 083901.969 5231.0312 N 01313.8937 E 1 04 2.8 4.5 M -46.7 M 0.0 0000*63 <CR><LF><br/>
    /// which reads: time=08:39:01.969, latitude=52.510520, longitude=13.231561,
    /// GPS Fix=superior, tracking 04 Satellites, horizontal diluation of precision=2.8,
    /// altitude=4.5m, The height of geoid (mean sea level) above WGS84 ellipsoid = -46.7m, last update 0.0s
    /// There is no DGPS for last update, and Checksum =0x63
    /// </remarks>
    internal class NMEA_GGA
    {
        #region Fields (13)

        private double altitude;
        private bool altitudeValid;

        /// <summary>
        /// Shared by all parses and written only on failure, so read it right after FromString has
        /// returned null.
        /// </summary>
        private static string errorMessage = "";

        private int fixMode;
        private bool fixModeValid;

        private double geoid;
        private bool geoidValid;

        private double hdop;
        private bool hdopValid;

        private int satsInView;
        private bool satsInViewValid;
        private DateTime timestamp;

        private bool timestampValid;

        #endregion Fields

        #region Properties (13)

        public double Altitude
        {
            get { return altitude; }
            set { altitude = value; }
        }

        public bool AltitudeValid
        {
            get { return altitudeValid; }
            set { altitudeValid = value; }
        }

        public static string ErrorMessage
        {
            get { return errorMessage; }
        }

        public int FixMode
        {
            get { return fixMode; }
            set { fixMode = value; }
        }

        public bool FixModeValid
        {
            get { return fixModeValid; }
            set { fixModeValid = value; }
        }

        public double Geoid
        {
            get { return geoid; }
            set { geoid = value; }
        }

        public bool GeoidValid
        {
            get { return geoidValid; }
            set { geoidValid = value; }
        }

        public double Hdop
        {
            get { return hdop; }
            set { hdop = value; }
        }

        public bool HdopValid
        {
            get { return hdopValid; }
            set { hdopValid = value; }
        }

        public int SatsInView
        {
            get { return satsInView; }
            set { satsInView = value; }
        }

        public bool SatsInViewValid
        {
            get { return satsInViewValid; }
            set { satsInViewValid = value; }
        }

        public DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        public bool TimestampValid
        {
            get { return timestampValid; }
            set { timestampValid = value; }
        }

        #endregion Properties

        #region Constructors (1)

        /// <summary>
        /// All flags start false, so empty optional fields read as absent.
        /// </summary>
        public NMEA_GGA()
        {
            timestampValid = false;
            fixModeValid = false;
            satsInViewValid = false;
            hdopValid = false;
            altitudeValid = false;
            geoidValid = false;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Parse a NMEA $GPGGA sentence.
        /// </summary>
        /// <remarks>
        /// $GPGGA,123840.084,4851.8644,N,01248.5080,E,1,09,0.9,22.3,M,44.7,M,,0000*66
        /// <para/>
        /// $GPGGA sentence:
        /// <code>
        /// $GPGGA,hhmmss.ff,DDmm.mmmm,<N|S>,DDDmm.mmmm,<E|W>,i,sc,h,a,x,g,s
        ///   |       |         |   |        |   |    |  |  | | |  |  |  |_:Data age
        ///   |	     |	       |   |        |   |    |  |  | | |  |  |____:Reference station ID
        ///   |	     |	       |   |        |   |    |  |  | | |  |_______:M altitude geoid above WGS84
        ///   |	     |         |   |        |   |    |  |  | | |__________:Geoid height altitude above WGS84
        ///   |	     |         |   |        |   |    |  |  | |____________:Meters
        ///   |	     |         |   |        |   |    |  |  |______________:Antenna altitude above mean sea level
        ///   |	     |         |   |	      |	  |	   |  |_________________:Horizontal Dilution Of Precision (DOP)
        ///   |	     |         |   |	      |	  |	   |____________________:Number of satellites tracked
        ///   |	     |         |   |	      |	  |________________________:FIX MODE meaning
        ///   |	     |         |   |	      |___________________________:DDDmm.mmmm = Longitude
        ///   |	     |         |   |___:Latitude hemisphere
        ///   |	     |         |________:Format: DDmm.mmmm 
        ///   |	     |__________________:UTC time since midnight  hhmmss = time; .ff = decimal of second
        ///   |________________________:NMEA sentence
        /// </code>
        /// </remarks>
        /// <param name="ggaString">string containing the NMEA_GGA NMEA sentence</param>
        /// <returns>NMEA_GGA NMEA sentence</returns>
        public static NMEA_GGA FromString(string ggaString)
        {
            // correct string starts with $GPGGA
            if (!ggaString.StartsWith("$GPGGA", StringComparison.InvariantCultureIgnoreCase))
            {
                errorMessage = "line doesn't start with $GPGGA";
                return null;
            }

            // correct string contains a valid checksum
            if (!NMEA.IsValidPacket(ggaString))
            {
                errorMessage = "NMEA sentence with incorrect NMEA checksum";
                return null;
            }

            // split string at , and *
            string[] fields = ggaString.Split(new char[] { ',', '*' });

            // minimum of 1 fields are required
            if (fields.Length < 1)
            {
                errorMessage = "no comma separated fields";
                return null;
            }

            // minimum of 15 fields are required
            if (fields.Length < 15)
            {
                // Splitting on '*' makes the checksum its own item, so the documented example
                // yields 16 items; at least 15 guarantees that indices up to 12, used below,
                // exist.
                errorMessage = "$GPGGA has < 15 fields";
                return null;
            }

            // create sentence
            NMEA_GGA gga = new NMEA_GGA();

            //
            // field 1: UTC time
            //
            DateTime utcTime;
            if (!NMEA.TryParseTime(fields[1], out utcTime))
            {
                errorMessage = "$GPGGA parsing error field 1: time";
                return null;
            }
            // This holds only the time of day. NoCurrentDateDefault gives it the date part of
            // DateTime.MinValue, so it cannot be compared with a dated RMC timestamp unless a date
            // is added. Unlike RMC, the milliseconds are kept exactly as parsed.
            gga.timestamp = utcTime;
            gga.timestampValid = true;

            // 
            // field 6: Fix mode
            //
            if (!fields[6].Equals(string.Empty))
            {
                int fixMode;
                // The fix quality is stored as the raw integer, so "1" gives 1; no range check is
                // made.
                if (!int.TryParse(fields[6], NumberStyles.Integer, CultureInfo.InvariantCulture, out fixMode))
                {
                    errorMessage = "$GPGGA parsing error field 6: FIX mode";
                    return null;
                }
                gga.fixMode = fixMode;
                gga.fixModeValid = true;
            }

            // 
            // field 7: Satleites in view of receiver
            //
            if (!fields[7].Equals(string.Empty))
            {
                int satsInView;
                // Leading zeros are accepted, so "09" gives 9.
                if (!int.TryParse(fields[7], NumberStyles.Integer, CultureInfo.InvariantCulture, out satsInView))
                {
                    errorMessage = "$GPGGA parsing error field 7: SATs in view";
                    return null;
                }
                gga.satsInView = satsInView;
                gga.satsInViewValid = true;
            }

            // 
            // field 8: HDOP
            //
            if (!fields[8].Equals(string.Empty))
            {
                double hdop;
                if (!double.TryParse(fields[8], NumberStyles.Float, CultureInfo.InvariantCulture, out hdop))
                {
                    errorMessage = "$GPGGA parsing error field 8: HDOP";
                    return null;
                }
                gga.hdop = hdop;
                gga.hdopValid = true;
            }

            // 
            // field 9: Antenna altitude above/below mean sea level (geoid)
            //
            if (!fields[9].Equals(string.Empty))
            {
                // Altitude is taken as given, so "22.3" gives 22.3. Its unit in field 10 is not
                // checked, unlike the geoid unit below.
                double altitude = double.MinValue;
                if (!double.TryParse(fields[9], NumberStyles.Float, CultureInfo.InvariantCulture, out altitude))
                {
                    errorMessage = "$GPGGA parsing error field 9: altitude";
                    return null;
                }
                gga.altitude = altitude;
                gga.altitudeValid = true;
            }

            // 
            // field 11 &12: Geoid correction
            // Geoid correction speciefies the altitude above WGS-84 ellipsiod.
            //
            if (!fields[11].Equals(string.Empty))
            {
                // "44.7" gives 44.7. A negative value such as "-46.7" parses the same way, because
                // NumberStyles.Float allows a leading sign.
                double geoid = double.MinValue;
                if (!double.TryParse(fields[11], NumberStyles.Float, CultureInfo.InvariantCulture, out geoid))
                {
                    errorMessage = "$GPGGA parsing error field 11: geoid correction";
                    return null;
                }
                // an empty unit is taken as meters
                string geoidUnit = (fields[12].Equals(string.Empty)) ? "M" : fields[12];
                // Any unit other than M, compared case-insensitively, rejects the whole sentence
                // rather than just this field.
                if (!geoidUnit.Equals("M", StringComparison.InvariantCultureIgnoreCase))
                {
                    errorMessage = "$GPGGA parsing error field 12: geoid correction unit";
                    return null;
                }
                gga.geoid = geoid;
                gga.geoidValid = true;
            }

            return gga;
        }

        #endregion Methods
    }
}
