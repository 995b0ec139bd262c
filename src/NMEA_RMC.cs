/*
 * Parses one $GPRMC sentence into an NMEA_RMC. It checks the prefix and checksum first, then
 * splits on ',' and '*' and reads fields by fixed index. Time, status and date are mandatory, and
 * any malformed present field aborts with null. Position, speed, course and magnetic variation are
 * optional, and each has a paired Valid flag that is set only when its field was present and
 * parsed. The failure reason goes to a static message shared by all calls.
 */
using System;
using System.Globalization;

namespace IXRIMEX
{
    /// <summary>
    /// The NMEA_RMC sentence include the minumum NMEA_RMC GPS data, and is
    /// refered to as the Recommended Minimum GPS/TRANSIT data RMC.
    /// </summary>
    /// <remarks>
    /// Format: $GPRMC,hhmmss.s,A,DDmm.mmmm,<N|S>,DDDmm.mmmm,<W|E>,s.ss,c.cc,ddmmyy,m.mm,<W|E>,<S|E>*hh
    /// where
    /// $GPRMC
    /// hhmmss.s 24h UTC (GMT) time
    ///          .s is rarely used so r option
    /// A        Status A=active or V=void
    /// DDmm.mmmm position in degrees decimal minutes format
    ///          where DD is the number of degrees, mm.mmmm is the number of minutes
    ///           example 0113.1138
    /// &lt;N|S&gt;   N for the northern hempisphere, S is for the southern hempisphere
    /// DDDmm.mmmm position in degrees decimal minutes format
    ///          where DDD is the number of degrees, mm.mmmm is the number of minutes
    ///           example 00123.4567
    /// &lt;W|E&gt;   W for the western hempisphere, E is for the eastern hempisphere
    /// s.ss     Speed in knots
    /// c.cc     Track angle in degrees
    /// ddmmyy   date
    /// *hh      Check sum
    /// </remarks>
    internal class NMEA_RMC
    {
        #region Fields (15)

        private double course;
        private bool courseValid;

        /// <summary>
        /// Static and shared by every FromString call. It is written only on failure and never
        /// cleared, so it is meaningful only right after FromString has returned null.
        /// </summary>
        private static string errorMessage = "";

        private double lat;
        private bool latValid;

        private double lon;
        private bool lonValid;

        private double magVariation;
        private bool magVariationValid;

        private double speed;
        private bool speedValid;

        /// <summary>
        /// StatusGood false together with StatusGoodValid true means a V (void) status was parsed.
        /// Such a sentence is still returned with its other fields, so callers must check this flag
        /// themselves.
        /// </summary>
        private bool statusGood;
        private bool statusGoodValid;
        private DateTime timestamp;

        private bool timestampValid;

        #endregion Fields

        #region Properties (15)

        public double Course
        {
            get { return course; }
            set { course = value; }
        }

        public bool CourseValid
        {
            get { return courseValid; }
            set { courseValid = value; }
        }

        public static string ErrorMessage
        {
            get { return errorMessage; }
        }

        public double Lat
        {
            get { return lat; }
            set { lat = value; }
        }

        public bool LatValid
        {
            get { return latValid; }
            set { latValid = value; }
        }

        public double Lon
        {
            get { return lon; }
            set { lon = value; }
        }

        public bool LonValid
        {
            get { return lonValid; }
            set { lonValid = value; }
        }

        public double MagVariation
        {
            get { return magVariation; }
            set { magVariation = value; }
        }

        public bool MagVariationValid
        {
            get { return magVariationValid; }
            set { magVariationValid = value; }
        }

        public double Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public bool SpeedValid
        {
            get { return speedValid; }
            set { speedValid = value; }
        }

        public bool StatusGood
        {
            get { return statusGood; }
            set { statusGood = value; }
        }

        public bool StatusGoodValid
        {
            get { return statusGoodValid; }
            set { statusGoodValid = value; }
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
        /// All flags start false, so an optional field left empty in the sentence reads as absent
        /// rather than as a zero value.
        /// </summary>
        public NMEA_RMC()
        {
            timestampValid = false;
            latValid = false;
            lonValid = false;
            speedValid = false;
            statusGoodValid = false;
            courseValid = false;
            magVariationValid = false;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Parse a NMEA $GPRMC sentence.
        /// </summary>
        /// <remarks>
        /// $GPRMC sentence:
        /// <para/>
        ///  $GPRMC,084807.029,A,5225.1859,N,01322.6688,E,0.068,,180808,,,A*61<CR><LF>
        ///  |      |          | |        | |         | |     | |    | ||    |<^^CSUM
        ///  |      |          | |        | |         | |     | |    | |+----+= M variation
        ///  |      |          | |        | |         | |     | |    +-+= c.cc course
        ///  |      |          | |        | |         | |     +-+= s.ss speed
        ///  |      |          | |        | |         +-+= W|E
        ///  |      |          | |        +-+= DDDmm.mmmm longitude
        ///  |      |          | +-+= N|S latitude
        ///  |      |          +-+= A|V A=active
        ///  |      +-+= hhmmss.s time
        ///  +-+= sentence
        /// </remarks>
        /// <param name="rmcStr">string containing the NMEA_RMC NMEA sentence</param>
        /// <returns>NMEA_RMC NMEA sentence</returns>
        public static NMEA_RMC FromString(string rmcStr)
        {
            // correct string starts with $GPRMC
            if (!rmcStr.StartsWith("$GPRMC", StringComparison.InvariantCultureIgnoreCase))
            {
                errorMessage = "line doesn't start with $GPRMC";
                return null;
            }

            // correct string contains a valid checksum
            if (!NMEA.IsValidPacket(rmcStr))
            {
                errorMessage = "NMEA sentence with incorrect NMEA checksum";
                return null;
            }

            // split string at , and *
            string[] fields = rmcStr.Split(new char[] { ',', '*' });

            // minimum of 1 fields are required
            if (fields.Length < 1)
            {
                errorMessage = "no comma separated fields";
                return null;
            }

            // minimum of 12 fields are required
            if (fields.Length < 12)
            {
                // Reached with fewer than 12 items. Splitting on '*' as well makes the checksum
                // its own item, so the documented example yields 14 items; at least 12 guarantees
                // that indices up to 11, used below, exist.
                errorMessage = "$GPRMC has < 12 fields";
                return null;
            }

            // create sentence
            NMEA_RMC rmc = new NMEA_RMC();

            //
            // field 1: UTC time
            //
            DateTime utcTime;
            // The time is parsed here but only combined with the date at field 9, so a bad time
            // rejects the sentence before any other field is read. "084807.029" matches the
            // three-fraction-digit pattern.
            if (!NMEA.TryParseTime(fields[1], out utcTime))
            {
                errorMessage = "$GPRMC parsing error field 1: time";
                return null;
            }

            //
            // field 2: Fix mode
            //
            if (fields[2].Equals("A", StringComparison.InvariantCultureIgnoreCase))
            {
                rmc.statusGood = true;
                rmc.statusGoodValid = true;
            }
            else if (fields[2].Equals("V", StringComparison.InvariantCultureIgnoreCase))
            {
                // V still counts as a parsed status; only letters other than A or V reject the
                // sentence.
                rmc.statusGood = false;
                rmc.statusGoodValid = true;
            }
            else
            {
                errorMessage = "$GPRMC parsing error field 2: != A | V";
                return null;
            }

            //
            // field 3-4: Latitude
            //
            double latDeg;
            // An empty latitude leaves Lat at 0 and LatValid false, and the hemisphere field is
            // then not checked at all.
            if (!fields[3].Equals(string.Empty))
            {
                if (!NMEA.TryPosToDeg(fields[3], out latDeg))
                {
                    errorMessage = "$GPRMC parsing error field 3: latitude";
                    return null;
                }

                if (fields[4].Equals("N", StringComparison.InvariantCultureIgnoreCase))
                {
                    latDeg = latDeg * 1;
                }
                else if (fields[4].Equals("S", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Southern latitudes become negative, so 5225.1859,S gives -52.419765.
                    latDeg = latDeg * -1;
                }
                else
                {
                    errorMessage = "$GPRMC parsing error field 4: != N | S";
                    return null;
                }

                rmc.lat = latDeg;
                rmc.latValid = true;
            }

            //
            // field 5-6: Longitude
            //
            double lonDeg;
            // Like latitude, an empty longitude skips the E/W check and leaves LonValid false.
            if (!fields[5].Equals(string.Empty))
            {
                if (!NMEA.TryPosToDeg(fields[5], out lonDeg))
                {
                    errorMessage = "$GPRMC parsing error field 5: longitude";
                    return null;
                }

                if (fields[6].Equals("E", StringComparison.InvariantCultureIgnoreCase))
                {
                    lonDeg = lonDeg * 1;
                }
                else if (fields[6].Equals("W", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Western longitudes become negative, so 01322.6688,W gives -13.377813.
                    lonDeg = lonDeg * -1;
                }
                else
                {
                    errorMessage = "$GPRMC parsing error field 6: != E | W";
                    return null;
                }

                rmc.lon = lonDeg;
                rmc.lonValid = true;
            }

            //
            // field 7: Speed over ground
            //
            double speed;
            if (!fields[7].Equals(string.Empty))
            {
                // Speed is stored as the text gives it, with no unit conversion, so "0.068" stays
                // 0.068.
                if (!double.TryParse(fields[7], NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                {
                    errorMessage = "$GPGGA parsing error field 7: current speed";
                    return null;
                }

                rmc.speed = speed;
                rmc.speedValid = true;
            }

            //
            // field 8: Course over ground
            //
            double course;
            // An empty course, as in the documented example, leaves CourseValid false without
            // failing the parse.
            if (!fields[8].Equals(string.Empty))
            {
                if (!double.TryParse(fields[8], NumberStyles.Float, CultureInfo.InvariantCulture, out course))
                {
                    errorMessage = "$GPGGA parsing error field 8: current course";
                    return null;
                }

                rmc.course = course;
                rmc.courseValid = true;
            }

            // 
            // field 9: UTC date
            //
            DateTime utcDate;
            // The date is mandatory even though the time was already read, because the timestamp
            // cannot be built without it.
            if (!NMEA.TryParseDate(fields[9], out utcDate))
            {
                errorMessage = "$GPRMC parsing error field 9: date";
                return null;
            }

            // Create timestamp and make it UTC DateTimeKind since the sentence carries UTC date and time
            rmc.timestamp = new DateTime(
                utcDate.Year, utcDate.Month, utcDate.Day, utcTime.Hour, utcTime.Minute, utcTime.Second, DateTimeKind.Utc);
            // The constructor call above takes whole seconds only, so the milliseconds are added
            // back: "084807.029" contributes 29 ms.
            rmc.timestamp = rmc.timestamp.AddMilliseconds(utcTime.Millisecond);
            rmc.timestampValid = true;

            //
            // field 10-11: Magnetic variation
            //
            if (!fields[10].Equals(string.Empty))
            {
                double magVariation;
                if (!double.TryParse(fields[10], NumberStyles.Float, CultureInfo.InvariantCulture, out magVariation))
                {
                    errorMessage = "$GPGGA parsing error field 10: current magnetic variation";
                    return null;
                }

                // A variation with no direction letter is kept positive, the same as E.
                if (fields[11].Equals(string.Empty))
                {
                    magVariation = magVariation * 1;
                }
                else if (fields[11].Equals("E", StringComparison.InvariantCultureIgnoreCase))
                {
                    magVariation = magVariation * 1;
                }
                else if (fields[11].Equals("W", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A westerly variation is stored as a negative value.
                    magVariation = magVariation * -1;
                }
                else
                {
                    errorMessage = "$GPRMC parsing error field 11: != E | W";
                    return null;
                }

                rmc.magVariation = magVariation;
                rmc.magVariationValid = true;
            }

            // Reached only when every present field parsed; errorMessage still holds whatever an
            // earlier failed call wrote.
            return rmc;
        }

        #endregion Methods
    }
}
