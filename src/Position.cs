/*
 * Represents a geographic position stored either as a latitude and longitude Coord pair or as a
 * UTM object, with ivSource naming which one holds the value. Lat, Lng and Utm convert on demand
 * from whichever form is stored, and distance, course, perpendicular distance and formatting all
 * read through Lat and Lng. Distances and courses are delegated to Utils.VincentyDist using signed
 * decimal degrees. TryParse accepts either a UTM string or a latitude and longitude pair split by
 * ';', ':' or '|'.
 */
using System;

using System.Globalization;

namespace IXRIMEX
{
    public struct Position : IEquatable<Position>
    {
        /// <summary>
        /// Decides whether ivLat and ivLng or ivUtm is read; the unused side is never consulted.
        /// </summary>
        private PositionSource ivSource;
        private Coord ivLat;
        private Coord ivLng;
        /// <summary>
        /// A reference type inside the struct, so copies made by plain assignment share the same
        /// UTM object.
        /// </summary>
        private UTM ivUtm;

        public Position(Double latitude, Double longitude)
        {
            ivSource = PositionSource.LatLng;
            ivLat = new Coord(latitude);
            ivLng = new Coord(longitude);
            ivUtm = null;
        }
        public Position(Coord latitude, Coord longitude)
        {
            ivSource = PositionSource.LatLng;
            ivLat = latitude;
            ivLng = longitude;
            ivUtm = null;
        }
        public Position(UTM utm)
        {
            ivSource = PositionSource.UTM;
            // The coordinate fields are left at their defaults because Lat and Lng read from ivUtm
            // for this source.
            ivLat = new Coord();
            ivLng = new Coord();
            ivUtm = utm;
        }
        /// <summary>
        /// Fills all three fields whatever the source, by calling Lat, Lng and Utm on pos; a LatLng
        /// source thus builds a UTM, but ivSource still decides which fields are read.
        /// </summary>
        public Position(Position pos)
        {
            ivSource = pos.ivSource;
            ivLat = new Coord(pos.Lat());
            ivLng = new Coord(pos.Lng());
            ivUtm = new UTM(pos.Utm());
        }

        /// <summary>
        /// Compares only latitude and longitude through Coord equality, so a UTM-sourced and a
        /// LatLng-sourced position can be equal.
        /// </summary>
        public bool Equals(Position other)
        {
            return Lat() == other.Lat() && Lng() == other.Lng();
        }

        /// <summary>
        /// Both ends are passed as signed decimal degrees; the unit of the result is whatever
        /// Utils.VincentyDist returns.
        /// </summary>
        public Double Distance(Position another)
        {
            return Utils.VincentyDist(LatDeg(), LngDeg(), another.LatDeg(), another.LngDeg());
        }

        /// <summary>
        /// Calls the same routine as Distance and keeps only its heading output, discarding the
        /// distance it returns.
        /// </summary>
        public Double Course(Position another)
        {
            Double head;
            Utils.VincentyDist(LatDeg(), LngDeg(), another.LatDeg(), another.LngDeg(), out head);
            return head;
        }

        /// <summary>
        /// Treats longitude as x and latitude as y on a flat plane, projects this point onto the
        /// infinite line through pos1 and pos2, and then measures the distance from this point to
        /// that foot point with Distance.
        /// </summary>
        public Double PerpendicularDistance(Position pos1, Position pos2)
        {
            // The z value is zero, so the projection is purely two-dimensional.
            Vector3 pt = new Vector3(LngDeg(), LatDeg(), 0);
            Vector3 lineFrom = new Vector3(pos1.LngDeg(), pos1.LatDeg(), 0);
            Vector3 lineTo = new Vector3(pos2.LngDeg(), pos2.LatDeg(), 0);
            // Infinite projection means the foot point may lie beyond either end of the pos1 to
            // pos2 segment.
            Vector3 perpPt = pt.OrthogonalProjection(lineFrom, lineTo, Vector3.ProjectionType.Infinite);

            // The Vector3 is mapped back with Y as latitude and X as longitude, matching the order
            // used when it was built.
            return Math.Abs(Distance(new Position(perpPt.Y, perpPt.X)));
        }

        /// <summary>
        /// Returns the stored UTM object itself when that is the source, otherwise a new one built
        /// from this position on every call.
        /// </summary>
        public UTM Utm()
        {
            if (ivSource == PositionSource.UTM)
                return ivUtm;

            return new UTM(this);
        }

        /// <summary>
        /// For a UTM source every call converts again; Lng follows the same rule.
        /// </summary>
        public Coord Lat()
        {
            if (ivSource == PositionSource.UTM)
                return ivUtm.Lat();

            return ivLat;
        }
        public Double LatDeg()
        {
            return Lat().TotalDegrees;
        }
        /// <summary>
        /// The LatString and LngString overloads default to CoordFormat.Decimal, invariant culture
        /// and the notation's default fraction length.
        /// </summary>
        public String LatString()
        {
            return LatString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public String LatString(int fractionLength)
        {
            return LatString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, fractionLength);
        }
        public String LatString(CoordFormat coordFormat)
        {
            return LatString(coordFormat, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public String LatString(CoordFormat coordFormat, CoordFormatOpts fmtOpts)
        {
            return LatString(coordFormat, fmtOpts, CultureInfo.InvariantCulture, -1);
        }
        public String LatString(CoordFormat coordFormat, CoordFormatOpts fmtOpts, CultureInfo cultureInfo, int fractionLength)
        {
            return Lat().ToString(coordFormat, fmtOpts, cultureInfo, fractionLength);
        }

        public Coord Lng()
        {
            if (ivSource == PositionSource.UTM)
                return ivUtm.Lng();

            return ivLng;
        }
        public Double LngDeg()
        {
            return Lng().TotalDegrees;
        }
        public String LngString()
        {
            return LngString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public String LngString(int fractionLength)
        {
            return LngString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, fractionLength);
        }
        public String LngString(CoordFormat coordFormat)
        {
            return LngString(coordFormat, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public String LngString(CoordFormat coordFormat, CoordFormatOpts fmtOpts)
        {
            return LngString(coordFormat, fmtOpts, CultureInfo.InvariantCulture, -1);
        }
        public String LngString(CoordFormat coordFormat, CoordFormatOpts fmtOpts, CultureInfo cultureInfo, int fractionLength)
        {
            return Lng().ToString(coordFormat, fmtOpts, cultureInfo, fractionLength);
        }

        /// <summary>
        /// With no arguments, latitude and longitude are written as "lat:lng" in
        /// CoordFormat.Decimal and invariant culture.
        /// </summary>
        public override String ToString()
        {
            return ToString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public string ToString(CoordFormat coordFormat)
        {
            return ToString(coordFormat, CoordFormatOpts.None, CultureInfo.InvariantCulture, -1);
        }
        public string ToString(CoordFormat coordFormat, CoordFormatOpts fmtOpts)
        {
            return ToString(coordFormat, fmtOpts, CultureInfo.InvariantCulture, -1);
        }

        ///<summary>
        ///  Format as a string based on the specified culture.
        ///</summary>
        public string ToString(CoordFormat coordFormat, CoordFormatOpts fmtOpts, CultureInfo cultureInfo, int fractionLength)
        {
            // UTM and MGRS output comes from the UTM type, with its spaced layouts; fmtOpts,
            // cultureInfo and fractionLength are ignored on this path.
            if (coordFormat == CoordFormat.UTM || coordFormat == CoordFormat.MGRS)
            {
                UTM utm;

                // A latitude and longitude source is converted to UTM here just for formatting.
                if (ivSource == PositionSource.LatLng)
                    utm = new UTM(ivLat, ivLng);
                else // PositionSource.UTM
                    utm = ivUtm;

                if (coordFormat == CoordFormat.UTM)
                {
                    return utm.ToString(UTM.UtmFormat.UTM_Spacy);
                }

                return utm.ToString(UTM.UtmFormat.MGRS_Spacy);
            }

            // Every other format is passed on to Coord for each axis.
            string latStr = Lat().ToString(coordFormat, fmtOpts, cultureInfo, fractionLength);
            string lngStr = Lng().ToString(coordFormat, fmtOpts, cultureInfo, fractionLength);

            // The colon separator is one of those TryParse splits on, so this output can be read
            // back.
            return latStr + ":" + lngStr;
        }

        /// <summary>
        /// The UTM reading is tried first; only if it fails is the text taken as a latitude and
        /// longitude pair.
        /// </summary>
        public static bool TryParse(String str, out Position pos)
        {
            // Text without any of these separators stays whole in toks[0], which lets an unsplit
            // UTM string reach UTM.TryParse.
            String[] toks = str.Split(new char[] { ';', ':', '|' });

            UTM utm;
            if (toks.Length > 0 && UTM.TryParse(toks[0], out utm))
            {
                pos = new Position(utm);
                return true;
            }

            // Exactly two parts are needed for a pair, and both must parse through Coord.TryParse,
            // which also accepts hemisphere letters.
            if (toks.Length == 2)
            {
                Coord lat;
                Coord lng;
                if (Coord.TryParse(toks[0], out lat) && Coord.TryParse(toks[1], out lng))
                {
                    pos = new Position(lat, lng);
                    return true;
                }
            }

            // On failure pos is a default Position and false is returned.
            pos = new Position();
            return false;
        }
    }
}
