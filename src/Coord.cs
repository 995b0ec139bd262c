/*
 * Holds a single angle, such as a latitude or longitude, in whichever of three notations it was
 * given: degrees-minutes-seconds, degrees-minutes or decimal degrees. It also keeps the sign apart
 * from the magnitudes. Readers such as GetDegMinSec, GetDegMin, GetDeg and ToString look at
 * ivSource and pass the stored group to one of the static converters, so the value is converted
 * only when it is read. Comparison, equality, hashing, arithmetic and the numeric casts all work
 * on TotalDegrees, the signed decimal-degree value. TryParse turns free text into one of the three
 * notations by counting its numeric tokens.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IXRIMEX
{
    /// <summary>
    /// A value type: every copy carries its own fields, and only the field group named by ivSource
    /// is meaningful, while the others stay zero.
    /// </summary>
    public struct Coord : IComparable, IConvertible, IFormattable
    {
        /// <summary>
        /// The sign is kept here rather than in the magnitudes, so that a value below one degree,
        /// such as -0° 30', can still be negative when its degree part is zero.
        /// </summary>
        private Boolean ivNeg;
        /// <summary>
        /// Magnitudes for the DegMinSec notation, always stored as absolute values by the
        /// constructor.
        /// </summary>
        private int ivDegMinSec_Deg;
        private int ivDegMinSec_Min;
        private Double ivDegMinSec_Sec;
        /// <summary>
        /// Magnitudes for the DegMin notation, stored as absolute values; minutes may carry a
        /// fraction.
        /// </summary>
        private int ivDegMin_Deg;
        private Double ivDegMin_Min;
        /// <summary>
        /// Magnitude for the Deg notation, stored as an absolute value.
        /// </summary>
        private Double ivDeg_Deg;
        /// <summary>
        /// Selects which field group holds the value; every reader branches on it.
        /// </summary>
        private CoordSource ivSource;

        ///<overloads>
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees, minutes and seconds.
        ///</summary>
        ///<param name="deg">Degree value. Should use same positive/negative sign as minutes and seconds.</param>
        ///<param name="min">Minutes value. Should use same positive/negative sign as degrees and seconds. </param>
        ///<param name="sec">Seconds value. Should use same positive/negative sign as degrees and minutes.</param>
        ///<param name="neg">If true, value will be treated as negative. Should not be used with negative values.</param>
        ///</overloads>
        public Coord(int deg, int min, Double sec, Boolean neg)
        {
            // Signs on deg, min and sec are dropped with Math.Abs, so only neg sets the sign. For
            // example, Coord(-5, 30, 0, false) stores the positive value 5° 30' 0".
            ivSource = CoordSource.DegMinSec;
            ivNeg = neg;
            ivDegMinSec_Deg = Math.Abs(deg);
            ivDegMinSec_Min = Math.Abs(min);
            ivDegMinSec_Sec = Math.Abs(sec);
            ivDegMin_Deg = 0;
            ivDegMin_Min = 0;
            ivDeg_Deg = 0;
        }
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees, minutes, seconds and sign.
        ///</summary>
        ///<param name="deg">Degree value</param>
        ///<param name="min">Minutes value</param>
        ///<param name="sec">Seconds value</param>
        public Coord(int deg, int min, Double sec)
            : this(deg, min, sec, (((deg != 0 ? deg : min != 0 ? min : sec) < 0) ? true : false))
        { }
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees, minutes and sign.
        ///</summary>
        ///<param name="deg">Degree value</param>
        ///<param name="min">Minutes value</param>
        ///<param name="neg">If true, value will be treated as negative. Should not be used with negative values.</param>
        public Coord(int deg, Double min, Boolean neg)
        {
            // Same pattern as the seconds form: only this group is filled, and the magnitudes are
            // made absolute, so neg alone sets the sign.
            ivSource = CoordSource.DegMin;
            ivNeg = neg;
            ivDegMinSec_Deg = 0;
            ivDegMinSec_Min = 0;
            ivDegMinSec_Sec = 0;
            ivDegMin_Deg = Math.Abs(deg);
            ivDegMin_Min = Math.Abs(min);
            ivDeg_Deg = 0;
        }
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees, minutes and sign.
        ///</summary>
        ///<param name="deg">Degree value</param>
        ///<param name="min">Minutes value</param>
        public Coord(int deg, Double min)
            : this(deg, min, (deg != 0 ? deg : min) < 0 ? true : false)
        { }
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees and sign.
        ///</summary>
        ///<param name="deg">Degree value</param>
        ///<param name="neg">If true, value will be treated as negative. Should not be used with negative values.</param>
        public Coord(Double deg, Boolean neg)
        {
            // Only ivDeg_Deg is filled; Coord(-47.5, true) and Coord(47.5, true) store the same
            // value.
            ivSource = CoordSource.Deg;
            ivNeg = neg;
            ivDegMinSec_Deg = 0;
            ivDegMinSec_Min = 0;
            ivDegMinSec_Sec = 0;
            ivDegMin_Deg = 0;
            ivDegMin_Min = 0;
            ivDeg_Deg = Math.Abs(deg);
        }
        ///<summary>
        ///Initializes a new instance of the Coord class using the specified degrees.
        ///</summary>
        ///<param name="deg">Degree value</param>
        public Coord(Double deg)
            : this(deg, deg < 0 ? true : false)
        { }

        ///<summary>
        ///Initializes a new instance of the Coord class using the specified Coord.
        ///</summary>
        ///<param name="coord">A pre-existing instance of the Coord class</param>
        public Coord(Coord coord)
        {
            // Copies the field groups and the source unchanged, so the copy keeps the notation of
            // the original.
            this.ivSource = coord.ivSource;
            this.ivNeg = coord.ivNeg;
            this.ivDegMinSec_Deg = coord.ivDegMinSec_Deg;
            this.ivDegMinSec_Min = coord.ivDegMinSec_Min;
            this.ivDegMinSec_Sec = coord.ivDegMinSec_Sec;
            this.ivDegMin_Deg = coord.ivDegMin_Deg;
            this.ivDegMin_Min = coord.ivDegMin_Min;
            this.ivDeg_Deg = coord.ivDeg_Deg;
        }

        ///<summary>
        ///Converts a coordinate in Degree, Minute, Second format to another coordinate in Degree, Minute, Second, Sign format.
        ///</summary>
        public static void DegMinSecToDegMinSec(int dmsDeg, int dmsMin, Double dmsSec, Boolean dmsNeg, out int deg, out int min, out Double sec, out Boolean neg)
        {
            neg = dmsNeg;
            deg = dmsDeg;
            min = dmsMin;
            sec = dmsSec;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Minute, Second format to another coordinate in Degree, Minute, Sign format.
        ///</summary>
        public static void DegMinSecToDegMin(int dmsDeg, int dmsMin, Double dmsSec, Boolean dmsNeg, out int deg, out Double min, out Boolean neg)
        {
            neg = dmsNeg;
            deg = dmsDeg;
            // Folds seconds into fractional minutes; for example 30' 45" gives 30 + 45/60 = 30.75
            // minutes.
            min = dmsMin + dmsSec / 60;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Minute, Second format to another coordinate in Degree, Sign format.
        ///</summary>
        public static void DegMinSecToDeg(int dmsDeg, int dmsMin, Double dmsSec, Boolean dmsNeg, out Double deg, out Boolean neg)
        {
            neg = dmsNeg;
            // For example 47° 30' 45" gives 47 + (30 + 0.75)/60 = 47.5125 degrees; the sign stays
            // in neg.
            deg = dmsDeg + (dmsMin + dmsSec / 60) / 60;
        }

        ///<summary>
        ///Converts a coordinate in Degree, Minute, Sign format to another coordinate in Degree, Minute, Second, Sign format.
        ///</summary>
        public static void DegMinToDegMinSec(int dmDeg, Double dmMin, Boolean dmNeg, out int deg, out int min, out Double sec, out Boolean neg)
        {
            neg = dmNeg;
            deg = dmDeg;
            // Splits fractional minutes into whole minutes and seconds; for example 30.75 gives
            // min 30 and sec 0.75 × 60 = 45.
            min = (int)Math.Truncate(dmMin);
            sec = (dmMin - min) * 60;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Minute, Sign format to another coordinate in Degree, Minute, Sign format.
        ///</summary>
        public static void DegMinToDegMin(int dmDeg, Double dmMin, Boolean dmNeg, out int deg, out Double min, out Boolean neg)
        {
            neg = dmNeg;
            deg = dmDeg;
            min = dmMin;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Minute, Sign format to another coordinate in Degree, Sign format.
        ///</summary>
        public static void DegMinToDeg(int dmDeg, Double dmMin, Boolean dmNeg, out Double deg, out Boolean neg)
        {
            neg = dmNeg;
            deg = dmDeg + dmMin / 60;
        }

        ///<summary>
        ///Converts a coordinate in Degree, Sign format to another coordinate in Degree, Minute, Second, Sign format.
        ///</summary>
        public static void DegToDegMinSec(double dDeg, Boolean dNeg, out int deg, out int min, out Double sec, out Boolean neg)
        {
            neg = dNeg;

            // The magnitude is taken here, so a negative input still yields non-negative parts,
            // and the sign comes only from dNeg.
            dDeg = Math.Abs(dDeg);

            // Worked example: 47.5125 gives deg 47, then 0.5125 × 60 = 30.75 gives min 30, then
            // 0.75 × 60 = 45 gives sec. Rounding in the binary fractions can leave sec a hair
            // below or above an exact value.
            deg = (int)Math.Truncate(dDeg);
            Double tmp = (dDeg - deg) * 60;
            min = (int)Math.Truncate(tmp);
            tmp = (tmp - min) * 60;
            sec = tmp;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Sign format to another coordinate in Degree, Minute, Sign format.
        ///</summary>
        public static void DegToDegMin(double dDeg, Boolean dNeg, out int deg, out Double min, out Boolean neg)
        {
            neg = dNeg;

            dDeg = Math.Abs(dDeg);
            deg = (int)Math.Truncate(dDeg);
            // For example 47.5125 gives deg 47 and min 0.5125 × 60 = 30.75.
            min = (dDeg - deg) * 60;
        }
        ///<summary>
        ///Converts a coordinate in Degree, Sign format to another coordinate in Degree, Sign format.
        ///</summary>
        public static void DegToDeg(double dDeg, Boolean dNeg, out double deg, out Boolean neg)
        {
            neg = dNeg;
            deg = dDeg;
        }

        ///<summary>
        ///Converts coordinates stored in any format to Degree, Minute, Second, Sign format.
        ///</summary>
        public void GetDegMinSec(out int deg, out int min, out Double sec, out Boolean neg)
        {
            // Picks the converter that matches the stored notation. Any source other than
            // DegMinSec or DegMin falls through to the decimal-degree group.
            if (ivSource == CoordSource.DegMinSec)
            {
                DegMinSecToDegMinSec(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out min, out sec, out neg);
            }
            else if (ivSource == CoordSource.DegMin)
            {
                DegMinToDegMinSec(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out min, out sec, out neg);
            }
            else
            {
                DegToDegMinSec(ivDeg_Deg, ivNeg, out deg, out min, out sec, out neg);
            }
        }
        ///<summary>
        ///Converts coordinates stored in any format to Degree, Minute, Sign format.
        ///</summary>
        public void GetDegMin(out int deg, out Double min, out Boolean neg)
        {
            if (ivSource == CoordSource.DegMinSec)
            {
                DegMinSecToDegMin(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out min, out neg);
            }
            else if (ivSource == CoordSource.DegMin)
            {
                DegMinToDegMin(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out min, out neg);
            }
            else
            {
                DegToDegMin(ivDeg_Deg, ivNeg, out deg, out min, out neg);
            }
        }
        ///<summary>
        ///Converts coordinates stored in any format to Degree, Sign format.
        ///</summary>
        public void GetDeg(out Double deg, out Boolean neg)
        {
            if (ivSource == CoordSource.DegMinSec)
            {
                DegMinSecToDeg(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out neg);
            }
            else if (ivSource == CoordSource.DegMin)
            {
                DegMinToDeg(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out neg);
            }
            else
            {
                DegToDeg(ivDeg_Deg, ivNeg, out deg, out neg);
            }
        }

        /// <summary>
        /// The sign can be flipped on its own without touching the stored magnitudes; Deg, Min and
        /// Sec stay non-negative.
        /// </summary>
        public Boolean Neg
        {
            get { return ivNeg; }
            set
            {
                ivNeg = value;
            }
        }
        /// <summary>
        /// Deg, Min and Sec return the unsigned degrees-minutes-seconds parts of the value in any
        /// notation; read Neg for the sign. Each getter runs the full conversion again.
        /// </summary>
        public int Deg
        {
            get
            {
                int deg;
                int min;
                Double sec;
                Boolean neg;
                GetDegMinSec(out deg, out min, out sec, out neg);
                return deg;

            }
            // Assignments are ignored; the value can only be changed through a constructor or Neg.
            set
            {
                // NOOP
            }
        }
        public int Min
        {
            get
            {
                int deg;
                int min;
                Double sec;
                Boolean neg;
                GetDegMinSec(out deg, out min, out sec, out neg);
                return min;
            }
            set
            {
                // NOOP
            }
        }
        public Double Sec
        {
            get
            {
                int deg;
                int min;
                Double sec;
                Boolean neg;
                GetDegMinSec(out deg, out min, out sec, out neg);
                return sec;
            }
            set
            {
                // NOOP
            }
        }

        /// <summary>
        /// Reading this property applies the sign; comparison, hashing, arithmetic and every
        /// numeric cast depend on it.
        /// </summary>
        public Double TotalDegrees
        {
            get
            {
                Double deg;
                Boolean neg;
                GetDeg(out deg, out neg);
                // For example ivNeg true with 47.5125 returns -47.5125. A zero magnitude with the
                // sign set gives -0.0, which compares equal to 0.0.
                return deg * (neg ? -1 : 1);
            }
            set
            {
                // NOOP
            }
        }
        public Double TotalMinutes
        {
            get
            {
                int deg;
                Double min;
                Boolean neg;
                GetDegMin(out deg, out min, out neg);
                // For example 47° 30.5' negative gives -(47 × 60 + 30.5) = -2850.5.
                return (deg * 60 + min) * (neg ? -1 : 1);
            }
            set
            {
                // NOOP
            }
        }
        public Double TotalSeconds
        {
            get
            {
                int deg;
                int min;
                Double sec;
                Boolean neg;
                GetDegMinSec(out deg, out min, out sec, out neg);
                // For example 47° 30' 45" gives 47 × 3600 + 30 × 60 + 45 = 171045 seconds, negated
                // when the sign is set.
                return (deg * 3600 + min * 60 + sec) * (neg ? -1 : 1);
            }
            set
            {
                // NOOP
            }
        }

        ///<summary>Format as a string based on the invariant culture.</summary>
        public override string ToString()
        {
            // With no arguments the output is decimal degrees with seven fraction digits and a
            // degree sign, in invariant culture.
            return ToString(CoordFormat.Deg, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        ///<summary>Format as a string based on the invariant culture.</summary>
        public string ToString(CoordFormat posFormat)
        {
            return ToString(posFormat, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        ///<summary>Format as a string based on the invariant culture.</summary>
        public string ToString(CoordFormat posFormat, CoordFormatOpts fmtOpts)
        {
            return ToString(posFormat, fmtOpts, CultureInfo.InvariantCulture, -1);
        }

        ///<summary>Format as a string based on the specified culture.</summary>
        public string ToString(CoordFormat posFormat, CoordFormatOpts fmtOpts, CultureInfo cultureInfo, int fractionLength)
        {
            // The output is built on the notation requested, not the one stored; a negative
            // fractionLength selects the default for that notation.
            String tmpO;
            if (posFormat == CoordFormat.DegMinSec)
            {
                // Two fraction digits on seconds by default.
                if (fractionLength < 0)
                    fractionLength = 2;

                int deg;
                int min;
                Double sec;
                Boolean neg;
                if (ivSource == CoordSource.DegMinSec)
                {
                    DegMinSecToDegMinSec(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out min, out sec, out neg);
                }
                else if (ivSource == CoordSource.DegMin)
                {
                    DegMinToDegMinSec(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out min, out sec, out neg);
                }
                else
                {
                    DegToDegMinSec(ivDeg_Deg, ivNeg, out deg, out min, out sec, out neg);
                }
                // Seconds rounded to fractionLength carry into the minutes and degrees, so
                // 8.2499992 gives 8° 15' 00.00" rather than 8° 14' 60.00".
                sec = Math.Round(sec, fractionLength, MidpointRounding.AwayFromZero);
                if (sec >= 60) { sec -= 60; min++; }
                if (min >= 60) { min -= 60; deg++; }
                // A custom numeric format string is built from fractionLength. For example
                // negative 47° 5' 3.456" with length 2 gives "-47° 05' 03.46\"": minutes are
                // padded to two digits by d02, seconds by "00." followed by the zeros. The culture
                // decides the decimal separator.
                tmpO = String.Format(cultureInfo, "{0}{1}° {2:d02}' {3:00." + (new String('0', fractionLength)) + "}\"", neg ? "-" : "", deg, min, sec);
            }
            else if (posFormat == CoordFormat.DegMin)
            {
                // Five fraction digits on minutes by default.
                if (fractionLength < 0)
                    fractionLength = 5;

                int deg;
                Double min;
                Boolean neg;
                if (ivSource == CoordSource.DegMinSec)
                {
                    DegMinSecToDegMin(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out min, out neg);
                }
                else if (ivSource == CoordSource.DegMin)
                {
                    DegMinToDegMin(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out min, out neg);
                }
                else
                {
                    DegToDegMin(ivDeg_Deg, ivNeg, out deg, out min, out neg);
                }
                // Minutes use the pattern "00." plus fractionLength zeros, so 5.25 minutes renders
                // as "05.25000" with the default length.
                tmpO = String.Format(cultureInfo, "{0}{1}° {2:00." + (new String('0', fractionLength)) + "}\"", neg ? "-" : "", deg, min);
            }
            else if (posFormat == CoordFormat.Deg)
            {
                // Seven fraction digits on decimal degrees by default.
                if (fractionLength < 0)
                    fractionLength = 7;

                Double deg;
                Boolean neg;
                if (ivSource == CoordSource.DegMinSec)
                {
                    DegMinSecToDeg(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out neg);
                }
                else if (ivSource == CoordSource.DegMin)
                {
                    DegMinToDeg(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out neg);
                }
                else
                {
                    DegToDeg(ivDeg_Deg, ivNeg, out deg, out neg);
                }
                // For example 47.5125 negative with the default length gives "-47.5125000°".
                tmpO = String.Format(cultureInfo, "{0}{1:0." + (new String('0', fractionLength)) + "}°", neg ? "-" : "", deg);
            }
            else
            {
                // Any format other than the three above falls here: decimal degrees with no degree
                // sign, such as "-47.5125000".
                if (fractionLength < 0)
                    fractionLength = 7;

                Double deg;
                Boolean neg;
                if (ivSource == CoordSource.DegMinSec)
                {
                    DegMinSecToDeg(ivDegMinSec_Deg, ivDegMinSec_Min, ivDegMinSec_Sec, ivNeg, out deg, out neg);
                }
                else if (ivSource == CoordSource.DegMin)
                {
                    DegMinToDeg(ivDegMin_Deg, ivDegMin_Min, ivNeg, out deg, out neg);
                }
                else
                {
                    DegToDeg(ivDeg_Deg, ivNeg, out deg, out neg);
                }
                tmpO = String.Format(cultureInfo, "{0}{1:0." + (new String('0', fractionLength)) + "}", neg ? "-" : "", deg);
            }

            // The HtmlChars flag swaps the degree sign, apostrophe and double quote for HTML
            // entities after formatting, so it works with any notation.
            if ((fmtOpts & CoordFormatOpts.HtmlChars) != 0)
            {
                tmpO = tmpO.Replace("°", "&deg;");
                tmpO = tmpO.Replace("'", "&#39;");
                tmpO = tmpO.Replace("\"", "&quot;");
            }

            return tmpO;
        }

        /// <summary>
        /// Returns false on text it cannot read, leaving pos as zero in decimal degrees. str must
        /// not be null, because Contains is called on it at once.
        /// </summary>
        public static bool TryParse(String str, out Coord pos)
        {
            // Set first, so every early return hands back a defined zero.
            pos = new Coord(0);

            // A minus sign or the letters W or S anywhere mark the value negative. All hemisphere
            // letters and minus signs are then stripped, so "S 33 52.5" and "-33 52.5" read alike.
            bool neg = str.Contains("-") || str.Contains("W") || str.Contains("S");
            str = str.Replace("-", "");
            str = str.Replace("E", "");
            str = str.Replace("W", "");
            str = str.Replace("N", "");
            str = str.Replace("S", "");
            str = str.Trim();

            // Collects the sign, decimal and group separator characters and the native digits of
            // both the invariant and the current culture, so either culture's numbers survive the
            // filter below.
            String allowed = "";
            foreach (NumberFormatInfo nfi2 in new NumberFormatInfo[] { CultureInfo.InvariantCulture.NumberFormat, CultureInfo.CurrentCulture.NumberFormat })
            {
                String[] test = new String[] {nfi2.PositiveSign,
                nfi2.NegativeSign,
                nfi2.NumberDecimalSeparator,
                nfi2.NumberGroupSeparator};
                foreach (String t in test)
                    if (!allowed.Contains(t))
                        allowed += t;
                foreach (string t in nfi2.NativeDigits)
                    if (!allowed.Contains(t))
                        allowed += t;

            }

            // Every character outside that set and the space becomes a space. Degree, minute and
            // second marks therefore act as separators: "47° 30' 15.5\"" becomes the tokens 47, 30
            // and 15.5.
            str = Regex.Replace(str, "[^" + allowed + " ]", " ");
            // Empty entries are dropped, so runs of spaces count as one separator.
            String[] toks = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            {
                // The token count decides the notation: three tokens give degrees-minutes-seconds,
                // two give degrees-minutes, one gives decimal degrees, and any other count fails.
                if (toks.Length == 3)
                {
                    int deg, min;
                    Double sec;

                    // Each token is tried in invariant culture first, then in the current culture.
                    // Degrees and whole minutes must be integers, so "47.5 30 0" fails.
                    if (!Int32.TryParse(toks[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out deg)
                    && !Int32.TryParse(toks[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out deg))
                        return false;
                    if (!Int32.TryParse(toks[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out min)
                        && !Int32.TryParse(toks[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out min))
                        return false;
                    if (!Double.TryParse(toks[2], NumberStyles.Float, CultureInfo.InvariantCulture, out sec)
                        && !Double.TryParse(toks[2], NumberStyles.Float, CultureInfo.CurrentCulture, out sec))
                        return false;

                    // The sign found earlier is passed explicitly. A '+' or '-' left in a token
                    // would parse, but Math.Abs in the constructor discards its sign.
                    pos = new Coord(deg, min, sec, neg);
                }
                else if (toks.Length == 2)
                {
                    int deg;
                    Double min;
                    if (!Int32.TryParse(toks[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out deg)
                        && !Int32.TryParse(toks[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out deg))
                        return false;
                    if (!Double.TryParse(toks[1], NumberStyles.Float, CultureInfo.InvariantCulture, out min)
                        && !Double.TryParse(toks[1], NumberStyles.Float, CultureInfo.CurrentCulture, out min))
                        return false;

                    pos = new Coord(deg, min, neg);
                }
                else if (toks.Length == 1)
                {
                    Double deg;
                    if (!Double.TryParse(toks[0], NumberStyles.Float, CultureInfo.InvariantCulture, out deg)
                        && !Double.TryParse(toks[0], NumberStyles.Float, CultureInfo.CurrentCulture, out deg))
                        return false;

                    pos = new Coord(deg, neg);
                }
                else
                    return false;
            }
            // Reached only after one of the three branches has assigned pos.
            return true;
        }

        /// <summary>
        /// Unlike most Parse methods this does not throw: text that cannot be read becomes zero in
        /// decimal degrees.
        /// </summary>
        public static Coord Parse(String str)
        {
            Coord pos;

            if (!TryParse(str, out pos))
                return new Coord(0);

            return pos;
        }

        /// <summary>
        /// Every explicit cast starts from the signed TotalDegrees.
        /// </summary>
        public static explicit operator decimal(Coord pos)
        {
            return (decimal)pos.TotalDegrees;
        }

        public static explicit operator Double(Coord pos)
        {
            return pos.TotalDegrees;
        }
        /// <summary>
        /// The integer casts go through Int64, which truncates toward zero, so -47.9 becomes -47.
        /// </summary>
        public static explicit operator Int64(Coord pos)
        {
            return (Int64)pos.TotalDegrees;
        }
        public static explicit operator UInt64(Coord pos)
        {
            return (UInt64)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator Int32(Coord pos)
        {
            return (Int32)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator UInt32(Coord pos)
        {
            return (UInt32)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator Int16(Coord pos)
        {
            return (Int16)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator UInt16(Coord pos)
        {
            return (UInt16)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator byte(Coord pos)
        {
            return (byte)((Int64)(pos.TotalDegrees));
        }
        public static explicit operator float(Coord pos)
        {
            return (float)((Int64)(pos.TotalDegrees));
        }
        /// <summary>
        /// Plain numbers convert implicitly into a decimal-degree Coord, with the sign taken from
        /// the number.
        /// </summary>
        public static implicit operator Coord(double number)
        {
            return new Coord(number);
        }
        /// <summary>
        /// Any string converts implicitly through Parse, so text that cannot be read silently
        /// becomes zero.
        /// </summary>
        public static implicit operator Coord(string numberString)
        {
            return Parse(numberString);
        }
        public static implicit operator Coord(decimal number)
        {
            return new Coord((Double)number);
        }

        #region IConvertible Members

        /// <summary>
        /// The IConvertible members cast TotalDegrees directly, truncating toward zero for integer
        /// targets, for example 47.9 gives 47.
        /// </summary>
        public UInt64 ToUInt64(IFormatProvider provider)
        {
            return (UInt64)TotalDegrees;
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            return (sbyte)TotalDegrees;
        }

        public double ToDouble(IFormatProvider provider)
        {
            return TotalDegrees;
        }

        /// <summary>
        /// There is no date meaning, so this always throws.
        /// </summary>
        public DateTime ToDateTime(IFormatProvider provider)
        {
            throw new InvalidCastException("Cannot convert fraction value to DateTime");
        }

        public float ToSingle(IFormatProvider provider)
        {
            return (float)TotalDegrees;
        }

        public bool ToBoolean(IFormatProvider provider)
        {
            return (TotalDegrees == 0 ? false : true);
        }

        public int ToInt32(IFormatProvider provider)
        {
            return (Int32)TotalDegrees;
        }

        public UInt16 ToUInt16(IFormatProvider provider)
        {
            return (UInt16)TotalDegrees;
        }

        public Int16 ToInt16(IFormatProvider provider)
        {
            return (Int16)TotalDegrees;
        }

        /// <summary>
        /// This always throws; use the ToString overloads with a CoordFormat to get text.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            throw new InvalidCastException("Cannot convert fraction value to String");
        }

        public byte ToByte(IFormatProvider provider)
        {
            return (byte)TotalDegrees;
        }

        public char ToChar(IFormatProvider provider)
        {
            return (char)TotalDegrees;
        }

        public Int64 ToInt64(IFormatProvider provider)
        {
            return (Int64)TotalDegrees;
        }

        /// <summary>
        /// Reports Decimal, matching ToType and ToDecimal, which convert through decimal.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            return TypeCode.Decimal;
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            return (decimal)TotalDegrees;
        }

        /// <summary>
        /// Converts TotalDegrees to decimal first, then lets Convert.ChangeType produce the
        /// requested type under the given provider.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider provider)
        {
            return Convert.ChangeType((decimal)TotalDegrees, conversionType, provider);
        }

        public UInt32 ToUInt32(IFormatProvider provider)
        {
            return (UInt32)TotalDegrees;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// obj must be a boxed Coord; anything else fails at the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            Coord pos = (Coord)obj;
            // Shortcut for two values stored in the same notation with identical fields and sign.
            if (ivSource == pos.ivSource)
            {
                if (ivSource == CoordSource.DegMinSec && ivNeg == pos.ivNeg && ivDegMinSec_Deg == pos.ivDegMinSec_Deg && ivDegMinSec_Min == pos.ivDegMinSec_Min && ivDegMinSec_Sec == pos.ivDegMinSec_Sec)
                    return 0;
                else if (ivSource == CoordSource.DegMin && ivNeg == pos.ivNeg && ivDegMin_Deg == pos.ivDegMin_Deg && ivDegMin_Min == pos.ivDegMin_Min)
                    return 0;
                else if (ivSource == CoordSource.Deg && ivNeg == pos.ivNeg && ivDeg_Deg == pos.ivDeg_Deg)
                    return 0;
            }
            // Otherwise the signed decimal degrees are compared as doubles. So 47° 30' 0" and 47.5
            // compare equal, while values that differ only by floating rounding after conversion
            // do not.
            return this.TotalDegrees.CompareTo(pos.TotalDegrees);
        }

        #endregion

        #region IFormattable Members

        /// <summary>
        /// Formats the signed decimal degrees as a plain double, so a format such as F2 on 47.5125
        /// gives "47.51" with no degree sign.
        /// </summary>
        string IFormattable.ToString(string format, IFormatProvider formatProvider)
        {
            return this.TotalDegrees.ToString(format, formatProvider);
        }

        #endregion

        public static bool operator <(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) < 0;
        }

        public static bool operator >(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) > 0;
        }

        /// <summary>
        /// The relational and equality operators all go through CompareTo, so equality means equal
        /// TotalDegrees, not the same notation.
        /// </summary>
        public static bool operator ==(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) == 0;
        }

        public static bool operator !=(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) != 0;
        }

        /// <summary>
        /// The argument must be a Coord, since it is cast without a check.
        /// </summary>
        public override bool Equals(object pos1)
        {
            return CompareTo((Coord)pos1) == 0;
        }

        /// <summary>
        /// Truncated decimal degrees: every value within the same whole degree shares a hash, which
        /// agrees with Equals because equal TotalDegrees give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)TotalDegrees;
        }

        public static bool operator <=(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) <= 0;
        }

        public static bool operator >=(Coord pos1, Coord pos2)
        {
            return pos1.CompareTo(pos2) >= 0;
        }

        /// <summary>
        /// Arithmetic works on signed decimal degrees and always returns a Deg-notation value. For
        /// example 10° 30' + 0.5 gives 11.0. Division by a zero Coord follows double rules.
        /// </summary>
        public static Coord operator +(Coord pos1, Coord pos2)
        {
            return new Coord(pos1.TotalDegrees + pos2.TotalDegrees);
        }
        public static Coord operator -(Coord pos1, Coord pos2)
        {
            return new Coord(pos1.TotalDegrees - pos2.TotalDegrees);
        }
        public static Coord operator /(Coord pos1, Coord pos2)
        {
            return new Coord(pos1.TotalDegrees / pos2.TotalDegrees);
        }
        public static Coord operator *(Coord pos1, Coord pos2)
        {
            return new Coord(pos1.TotalDegrees * pos2.TotalDegrees);
        }
        public static Coord operator %(Coord pos1, Coord pos2)
        {
            return new Coord(pos1.TotalDegrees % pos2.TotalDegrees);
        }
        public static Coord Add(Coord pos1, Coord pos2)
        {
            return pos1 + pos2;
        }
        public static Coord Subtract(Coord pos1, Coord pos2)
        {
            return pos1 - pos2;
        }
        public static Coord Multiply(Coord pos1, Coord pos2)
        {
            return pos1 * pos2;
        }
        public static Coord Divide(Coord pos1, Coord pos2)
        {
            return pos1 / pos2;
        }
        public static Coord Modulus(Coord pos1, Coord pos2)
        {
            return pos1 % pos2;
        }
    }

}
