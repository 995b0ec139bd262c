/*
 * Parses one $GPGSA sentence into an NMEA_GSA. After the prefix and checksum checks and a split on
 * ',' and '*', it reads the fix mode from field 2, up to twelve satellite numbers from fields 3 to
 * 14, and PDOP, HDOP and VDOP from fields 15 to 17. Field 1 is not read. Each value is optional
 * and has its own Valid flag. Any present but malformed field returns null, with the reason in a
 * static message shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IXRIMEX
{
    /// <summary>
    /// NMEA $GPGSA - GPS DOP and active satellites.
    /// </summary>
    /// <remarks>
    /// Format:&lt;tag,F1,F2,H1,H2,H3,H4,H5,H6,H7,H8,H9,H10,H11,H12,PDOP,HDOP,VDOP&gt;<para/>
    /// Example:<para/>
    /// $GPGSA 2 20 17 30 22 19 09 28 11 03 15 26 27 28 4.6 2.7 9.4*2E<para/>
    ///  meaning: H1..H12 are the active satellites.
    /// </remarks>
    internal class NMEA_GSA
    {
        #region Fields (11)

        private int fixMode;
        private bool fixModeValid;

        private double hdop;
        private bool hdopValid;

        private double pdop;
        private bool pdopValid;

        /// <summary>
        /// Null until a parse finds at least one satellite number; after that it holds distinct
        /// numbers in the order they first appeared.
        /// </summary>
        private int[] satsInUse;
        private bool satsInUseValid;

        private double vdop;
        private bool vdopValid;

        /// <summary>
        /// Written only on failure and never reset, so it describes the most recent failed call.
        /// </summary>
        private static string errorMessage = "";

        #endregion Fields

        #region Properties (11)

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

        public double Pdop
        {
            get { return pdop; }
            set { pdop = value; }
        }

        public bool PdopValid
        {
            get { return pdopValid; }
            set { pdopValid = value; }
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

        public double Vdop
        {
            get { return vdop; }
            set { vdop = value; }
        }

        public bool VdopValid
        {
            get { return vdopValid; }
            set { vdopValid = value; }
        }

        public int[] SatsInUse
        {
            get { return satsInUse; }
            set { satsInUse = value; }
        }

        public bool SatsInUseValid
        {
            get { return satsInUseValid; }
            set { satsInUseValid = value; }
        }

        public static string ErrorMessage
        {
            get { return errorMessage; }
        }

        #endregion Properties

        #region Constructors (1)

        public NMEA_GSA()
        {
            fixModeValid = false;
            pdopValid = false;
            hdopValid = false;
            vdopValid = false;
            satsInUseValid = false;
        }

        #endregion Constructors

        #region Methods (1)

        // Public Methods (1) 

        /// <summary>
        /// Parse NMEA $GPGSA sentence.
        /// </summary>
        /// <param name="gsaString">string containing the NMEA $GPGSA sentence</param>
        /// <returns>NMEA_GSA NMEA sentence</returns>
        public static NMEA_GSA FromString(string gsaString)
        {
            // correct string starts with $GPGSA
            if (!gsaString.StartsWith("$GPGSA", StringComparison.InvariantCultureIgnoreCase))
            {
                errorMessage = "line doesn't start with $GPGSA";
                return null;
            }

            // correct string contains a valid checksum
            if (!NMEA.IsValidPacket(gsaString))
            {
                errorMessage = "NMEA sentence with incorrect NMEA checksum";
                return null;
            }

            // split string at , and *
            string[] fields = gsaString.Split(new char[] { ',', '*' });

            // minimum of 1 fields are required
            if (fields.Length < 1)
            {
                errorMessage = "no comma separated fields";
                return null;
            }

            // minimum of 18 fields are required
            if (fields.Length < 18)
            {
                // The tag, two mode fields, twelve satellite slots and three DOP values make 18
                // items, and the checksum after '*' makes 19 for a complete sentence. 18 is the
                // minimum that still lets index 17 be read.
                errorMessage = "$GPGSA has < 18 fields";
                return null;
            }

            // create sentence
            NMEA_GSA gsa = new NMEA_GSA();

            //
            // field 2: Fix mode: 1 = none; 2 = 2D; 3 = 3D
            //
            if (!fields[2].Equals(string.Empty))
            {
                int fixMode;
                // "3" gives 3; the value is stored without a range check.
                if (!int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out fixMode))
                {
                    errorMessage = "$GPGSA parsing error field 2: fix status";
                    return null;
                }
                gsa.fixMode = fixMode;
                gsa.fixModeValid = true;
            }

            // list of satellies in  use. Each item seperated by a comma.
            List<int> satsInUse = new List<int>();
            // Indices 3 to 14 are the twelve satellite slots. Empty slots are skipped, so
            // "04,05,,09" yields 4, 5, 9.
            for (int i = 3; i < 15; i++)
            {
                if (!fields[i].Equals(string.Empty))
                {
                    int sat;
                    if (!int.TryParse(fields[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out sat))
                    {
                        errorMessage = "$GPGSA parsing error field 2-13: sat in use";
                        return null;
                    }
                    // A repeated number is kept once, at its first position.
                    if (!satsInUse.Contains(sat))
                    {
                        satsInUse.Add(sat);
                    }
                }
            }

            // With every slot empty, SatsInUse stays null and SatsInUseValid stays false, rather
            // than holding an empty array.
            if (satsInUse.Count > 0)
            {
                gsa.satsInUse = satsInUse.ToArray();
                gsa.satsInUseValid = true;
            }

            //
            // field 15: PDOP
            //
            if (!fields[15].Equals(string.Empty))
            {
                double pdop;
                // "2.5" gives 2.5. Each of the three DOP fields is independent, so an empty PDOP
                // does not prevent HDOP or VDOP from being read.
                if (!double.TryParse(fields[15], NumberStyles.Float, CultureInfo.InvariantCulture, out pdop))
                {
                    errorMessage = "$GPGSA parsing error field 15: PDOP";
                    return null;
                }
                gsa.pdop = pdop;
                gsa.pdopValid = true;
            }

            //
            // field 16: HDOP
            //
            if (!fields[16].Equals(string.Empty))
            {
                double hdop;
                if (!double.TryParse(fields[16], NumberStyles.Float, CultureInfo.InvariantCulture, out hdop))
                {
                    errorMessage = "$GPGSA parsing error field 16: HDOP";
                    return null;
                }
                gsa.hdop = hdop;
                gsa.hdopValid = true;
            }

            //
            // field 17: VDOP
            //
            if (!fields[17].Equals(string.Empty))
            {
                double vdop;
                if (!double.TryParse(fields[17], NumberStyles.Float, CultureInfo.InvariantCulture, out vdop))
                {
                    errorMessage = "$GPGSA parsing error field 17: VDOP";
                    return null;
                }
                gsa.vdop = vdop;
                gsa.vdopValid = true;
            }

            // Reached only when every present field parsed; errorMessage keeps whatever an earlier
            // failed call wrote.
            return gsa;
        }

        #endregion Methods
    }
}
