/*
 * Static helpers shared by the NMEA sentence parsers. Several checksum overloads all funnel into
 * the XOR over a byte array, and packet wrapping and validation are built on that checksum. Other
 * helpers convert between NMEA ddmm.mmmm values and decimal degrees and parse exact time and date
 * formats. The parsers call IsValidPacket before splitting a sentence, then TryPosToDeg,
 * TryParseTime and TryParseDate on single fields.
 */
using System;
using System.Globalization;
using System.Text;

namespace IXRIMEX
{
    /// <summary>
    /// Handles the low level NMEA protocol.
    /// </summary>
    /// <remarks>
    /// The NMEA protocol consists of lines of sentences in the form:
    /// <example>
    /// NMEA sentence structure:
    /// <code>
    /// $GPRMC,084807.029,A,5225.1859,N,01322.6688,E,0.068,,180808,,,A*61<CR><LF>
    /// + 84 NMEA sentence
    /// +  5 talker (GP)
    /// +  3 format (RMC)
    /// + 15 fields
    /// +  1 checksum
    /// +  1 <CR><LF>
    /// </code>
    /// </example>
    /// <para/>
    /// NMEA time format:
    ///  HH    2 digits hour in range 00  - 23
    ///  mm    2 digits min  in range 00  - 59
    ///  ss    2 digits sec  in range 00  - 59
    ///  ss.f  x digits sec and msec in range 00-59 . 0-999
    /// NMEA date format:
    ///  dd    2 digits day
    ///  mm    2 digits month
    ///  yy    2 digits year (note for sentence GPRMC only)
    /// </remarks>
    internal class NMEA
    {
        /// <summary>
        /// The NMEA isValid checksum uses a simple bitwise Exclusive-OR on
        /// count bytes of the array starting at offset.
        /// </summary>
        /// <param name="ba">byte array to checksum</param>
        /// <param name="offset">offset to start at</param>
        /// <param name="count">number of bytes to checksum</param>
        /// <returns>checksum value</returns>
        public static byte Checksum(byte[] ba, int offset, int count)
        {
            // Starts at zero, so an empty range yields 0. Each byte is folded in with XOR, so byte
            // order does not matter; for example, 0x41 ^ 0x42 = 0x03.
            byte cs = 0;
            for (int i = offset; i < offset + count; i++)
            {
                cs ^= ba[i];
            }
            return cs;
        }

        /// <summary>
        /// The NMEA isValid checksum is simply the Exclusive-OR of all bytes
        /// of the array.
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
        public static byte Checksum(byte[] ba)
        {
            return Checksum(ba, 0, ba.Length);
        }

        /// <summary>
        /// The NMEA isValid checksum is created by doing a bitwise Exclusive-OR
        /// on count characters in s starting at offset.
        /// </summary>
        /// <param name="s">input string to calculate the checksum for</param>
        /// <param name="offset">offset to start at</param>
        /// <param name="count">number of bytes to checksum</param>
        /// <returns>byte checksum</returns>
        public static byte Checksum(string s, int offset, int count)
        {
            // extract bytes of payload from string
            ASCIIEncoding ascii = new ASCIIEncoding();
            // Characters outside ASCII are encoded as '?' before they are XORed.
            byte[] ba = ascii.GetBytes(s.ToCharArray(), offset, count);

            return Checksum(ba);
        }

        /// <summary>
        /// The NMEA isValid checksum is created by doing a bitwise Exclusive-OR
        /// on all characters in s without the leading '$' and the
        /// trailing '*' &lt;CSUM&gt;
        /// </summary>
        /// <param name="s">input string to calculate the checksum for</param>
        /// <returns>byte checksum</returns>
        public static byte Checksum(string s)
        {
            // Skips the leading '$' and the last three characters "*HH", so for "$AB*03" only "AB"
            // is checksummed. The string must end exactly in the two hex digits, with no CR/LF. It
            // must also be at least four characters long, or the count goes negative and the
            // encoding call throws.
            return Checksum(s, 1, s.Length - 4);
        }

        /// <summary>
        /// The NMEA packet is extended with a '$' at position 0, and with
        /// '*' &lt;CSUM&gt;
        /// </summary>
        /// <param name="s">input string data</param>
        /// <returns>string packet</returns>
        public static string CreatePacket(string s)
        {
            // Here the whole input is the payload, because the '$' is added afterwards. X2 gives
            // two uppercase hex digits, so a checksum of 10 becomes "*0A".
            return "$" + s + string.Format("*{0:X2}", Checksum(s, 0, s.Length));
        }

        /// <summary>
        /// The NMEA isValid packet is a string starting with '$' and terminating with
        /// '*' &lt;CSUM&gt;
        /// </summary>
        /// <param name="s">string to test</param>
        /// <returns>True if the string is a valid NMEA packet</returns>
        public static bool IsValidPacket(string s)
        {
            // Recomputes the checksum from the body and compares it with the trailing text
            // case-insensitively, so "*6a" and "*6A" both pass.
            return s.StartsWith("$") &&
                   s.Length >= 4 &&
                   s.EndsWith(
                       string.Format("*{0:X2}", Checksum(s)),
                       StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Convert NMEA double to degrees.
        /// </summary>
        /// <remarks>
        /// NMEA DDDmm.mmmm is converted to decimal degrees.<br/>
        /// </remarks>
        /// <param name="nmeaPosition">NMEA position in DDDmm.mmmm notation</param>
        /// <returns>degrees in decimal positions</returns>
        public static double PosToDeg(double nmeaPosition)
        {
            // convert tp DDD.ddddd notation at first
            double d = Math.Truncate(nmeaPosition / 100.0);
            // Example: 5225.1859 gives d = 52 and m = 25.1859, so the result is 52 + 25.1859 / 60
            // = 52.419765. Truncate rounds toward zero, so a negative input yields the same
            // magnitude with a minus sign.
            double m = nmeaPosition - (d * 100.0);
            return d + (m / 60.0);
        }

        /// <summary>
        /// Convert degrees to NMEA DDDmm.mmmm notation.
        /// </summary>
        /// <remarks>
        /// Comvert degrees to NMEA DDDmm.mmmm notation<br/>
        /// </remarks>
        /// <param name="degrees">position in degrees</param>
        /// <returns>position in NMEA position notation</returns>
        public static double DegToPos(double degrees)
        {
            double d = Math.Truncate(degrees);
            double m = (degrees - d) * 60.0;

            // Inverse of PosToDeg: 52.419765 splits into 52 and 0.419765 * 60 = 25.1859, giving
            // 5200 + 25.1859 = 5225.1859.
            return d * 100.0 + m;
        }

        /// <summary>
        /// Try to convert NMEA double to degrees.
        /// </summary>
        /// <remarks>
        /// Convert NMEA double DDDmm.mmmm to decimal degrees.<br/>
        /// </remarks>
        /// <param name="s">position as string</param>
        /// <param name="deg">position as decimal degrees</param>
        /// <returns>True if conversion is successful</returns>
        public static bool TryPosToDeg(string s, out double deg)
        {
            deg = 0;
            double pos;

            // The invariant culture keeps '.' as the decimal point whatever the user's locale is.
            // A string that does not parse leaves deg at 0 and returns false.
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out pos))
            {
                return false;
            }

            deg = PosToDeg(pos);

            return true;
        }

        public static string LatStr(double degrees)
        {
            // extract degree digits 
            double deg = Math.Truncate(degrees);

            // extract minutes and truncate to 4 decimal places
            double min = Utils.Truncate((degrees - deg) * 60.0, 4);

            // Degrees are padded to two digits and minutes to 00.0000, so 7.5 degrees gives
            // "0730.0000".
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0:00}{1:00.0000}",
                deg,
                min);
        }

        public static string LngStr(double degrees)
        {
            // extract degree digits 
            double deg = Math.Truncate(degrees);

            // extract minutes and truncate to 4 decimal places
            double min = Utils.Truncate((degrees - deg) * 60.0, 4);

            // Same as LatStr except that longitude degrees get three digits, so 13.5 gives
            // "01330.0000".
            return string.Format(
                CultureInfo.InvariantCulture,
                "{0:000}{1:00.0000}",
                deg,
                min);
        }

        /// <summary>
        /// Parse NMEA time format.
        /// </summary>
        /// <remarks>
        /// NMEA time format:
        ///  HHmmss for 1s resolution
        ///  HHmmss.f  zero or more decinmals seperated by . sign in milliseconds
        /// </remarks>
        /// <param name="timeStr"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static bool TryParseTime(string timeStr, out DateTime dateTime)
        {
            // support for NMEA time format HHmmss.f with optional f representing milliseconds
            return DateTime.TryParseExact(timeStr, new string[] { "HHmmss", "HHmmss.f", "HHmmss.ff", "HHmmss.fff", "HHmmss.ffff" }, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeLocal, out dateTime);
        }

        /// <summary>
        /// Parse NMEA date format ddmmyy
        /// </summary>
        /// <param name="dateStr"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static bool TryParseDate(string dateStr, out DateTime dateTime)
        {
            // Only the exact ddMMyy form is accepted. The two-digit year is expanded through the
            // invariant calendar's two-digit-year window. The time stays at midnight, and
            // AssumeLocal gives the result Local kind.
            return DateTime.TryParseExact(dateStr, new string[] { "ddMMyy" }, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeLocal, out dateTime);
        }
    }
}
