/*
 * Converts positions among WGS84 latitude/longitude, UTM zone/band/easting/northing and MGRS
 * square letters with in-square offsets, and formats and parses both grid notations. Each UTM
 * instance holds both grid forms at once. The constructors fill whichever form is given and derive
 * the other through LatLonToUtmWGS84, UtmToMgrs or MgrsToUtm, so the two sets of fields describe
 * the same point. Latitude and longitude are not stored: Lat and Lng recompute them from the UTM
 * fields on every call through the inverse series in UtmToLatLon. All formatting and parsing use
 * the invariant culture, so the decimal point is always '.'.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace IXRIMEX
{
  /// <summary>
  /// Holds one position in two equivalent grid forms, full UTM metres and MGRS letters with
  /// offsets; only the constructors and TryParse write the fields.
  /// </summary>
  public class UTM
  {
    /// <summary>
    /// Zone is expected in 1–60 and band is a latitude letter; '*' marks an undefined band, as set
    /// by the default constructor or by LatLonToUtm outside 80°S–84°N.
    /// </summary>
    private int ivZone;
    private char ivBand;
    private double ivEasting;
    private double ivNorthing;
    /// <summary>
    /// MGRS column and row letters of the 100 km square; ivMgrsEasting and ivMgrsNorthing are the
    /// metre offsets inside it (0–99999), i.e. the UTM values without their hundred-kilometre and
    /// higher digits.
    /// </summary>
    private char ivMgrsEastChar;
    private char ivMgrsNorthChar;
    private double ivMgrsEasting;
    private double ivMgrsNorthing;

    /// <summary>
    /// Empty state used by TryParse before a match; '*' letters and zero coordinates mean nothing
    /// has been filled in.
    /// </summary>
    public UTM()
    {
      ivZone = 0;
      ivBand = '*';
      ivEasting = 0;
      ivNorthing = 0;
      ivMgrsEastChar = '*';
      ivMgrsEasting = 0;
      ivMgrsNorthChar = '*';
      ivMgrsNorthing = 0;
    }
    /// <summary>
    /// Takes full UTM metres and derives the MGRS letters and five-digit offsets; the band is
    /// stored as given and plays no part in that derivation.
    /// </summary>
    public UTM( int zone, char band, double easting, double northing )
    {
      ivZone = zone;
      ivBand = band;
      ivEasting = easting;
      ivNorthing = northing;
      UtmToMgrs( ivZone, ivEasting, ivNorthing,
        out ivMgrsEasting, out ivMgrsNorthing,
        out ivMgrsEastChar, out ivMgrsNorthChar );
    }
    /// <summary>
    /// The band is needed here because MgrsToUtm uses its median latitude to choose which 2,000 km
    /// cycle of row letters applies; if MgrsToUtm rejects the zone or a letter, easting and
    /// northing stay 0.
    /// </summary>
    public UTM( int zone, char band,
      char mgrsEastChar, char mgrsNorthChar,
      double mgrsEasting, double mgrsNorthing )
    {
      ivZone = zone;
      ivBand = band;
      ivMgrsEastChar = mgrsEastChar;
      ivMgrsNorthChar = mgrsNorthChar;
      ivMgrsEasting = mgrsEasting;
      ivMgrsNorthing = mgrsNorthing;
      MgrsToUtm( ivZone, ivBand,
        ivMgrsEastChar, ivMgrsNorthChar,
        ivMgrsEasting, ivMgrsNorthing,
        out ivEasting, out ivNorthing );
    }

    public UTM( double lat, double lng )
    {
      // Forward projection must come first, because UtmToMgrs reads the easting and northing this
      // call produces.
      LatLonToUtmWGS84(
        out ivZone, out ivBand,
        out ivEasting, out ivNorthing,
        lat, lng );

      UtmToMgrs( ivZone, ivEasting + 0.5, ivNorthing + 0.5,
        out ivMgrsEasting, out ivMgrsNorthing,
        out ivMgrsEastChar, out ivMgrsNorthChar );
    }
    public UTM( Coord lat, Coord lng )
      : this( lat.TotalDegrees, lng.TotalDegrees )
    {
    }
    public UTM( Position pos )
      : this( pos.Lat(), pos.Lng() )
    {
    }

    /// <summary>
    /// Copies all eight fields, so no conversion is repeated.
    /// </summary>
    public UTM( UTM pos )
    {
      ivZone = pos.ivZone;
      ivBand = pos.ivBand;
      ivEasting = pos.ivEasting;
      ivNorthing = pos.ivNorthing;
      ivMgrsEastChar = pos.ivMgrsEastChar;
      ivMgrsEasting = pos.ivMgrsEasting;
      ivMgrsNorthChar = pos.ivMgrsNorthChar;
      ivMgrsNorthing = pos.ivMgrsNorthing;
    }


    public int Zone
    { // UTM Zone
      get { return ivZone; }
      set { }
    }
    public char Band
    { // UTM Band (C-Z)
      get { return ivBand; }
      set { }
    }
    public double Easting
    { // UTM Easting
      get { return ivEasting; }
      set { }
    }
    public double Northing
    { // UTM Northing
      get { return ivNorthing; }
      set { }
    }
    public char MgrsEastChar
    { // MGRS Easting Grid Designator
      get { return ivMgrsEastChar; }
      set { }
    }
    public char MgrsNorthChar
    { // MGRS Northing Grid Designator
      get { return ivMgrsNorthChar; }
      set { }
    }
    public double MgrsEasting
    { // MGRS Easting
      get { return ivMgrsEasting; }
      set { }
    }
    public double MgrsNorthing
    { // MGRS Northing
      get { return ivMgrsNorthing; }
      set { }
    }

    /// <summary>
    /// Runs the full inverse projection and keeps only the latitude; Lng repeats the same work for
    /// the longitude.
    /// </summary>
    public Coord Lat()
    {
      double lat, lng;
      UtmToLatLonWGS84( ivZone, ivBand, ivEasting, ivNorthing, out lat, out lng );
      return new Coord( lat );
    }
    public Coord Lng()
    {
      double lat, lng;
      UtmToLatLonWGS84( ivZone, ivBand, ivEasting, ivNorthing, out lat, out lng );
      return new Coord( lng );
    }


    /// <summary>
    /// Only MGRS_Spacy changes the layout; UTM and UTM_Spacy take the same branch and give the same
    /// string.
    /// </summary>
    public enum UtmFormat
    {
      UTM = 0,
      UTM_Spacy = 1,
      MGRS = 2,
      MGRS_Spacy = 3
    }
    public override string ToString()
    {
      return ToString( UtmFormat.UTM, 7 );
    }
    public string ToString( UtmFormat format )
    {
      return ToString( format, 7 );
    }
    /// <summary>
    /// Precision is the digit count of easting and northing. MGRS caps it at 5, while UTM turns
    /// digits beyond 7 into decimals.
    /// </summary>
    public string ToString( UtmFormat format, int precision )
    {
      if ( format == UtmFormat.MGRS || format == UtmFormat.MGRS_Spacy )
      {
        // Example for 51S, square WU, offsets 9944/53065 at precision 5: the spaced form is "51S
        // WU 09944 53065" and the compact form is "51SWU0994453065". Smaller precision only lowers
        // the zero padding of the spaced form and never cuts digits.
        precision = Math.Min( precision, 5 );
        string eastPrec;
        eastPrec = new string( '0', precision );
        if ( format == UtmFormat.MGRS_Spacy )
          return string.Format( CultureInfo.InvariantCulture,
            "{0}{1} {2}{3} {4:"+eastPrec+"} {5:"+eastPrec+"}",
            ivZone, ivBand, ivMgrsEastChar, ivMgrsNorthChar,
            ivMgrsEasting, ivMgrsNorthing );
        else
          return string.Format( CultureInfo.InvariantCulture,
            "{0}{1}{2}{3}{4:00000}{5:00000}",
            ivZone, ivBand, ivMgrsEastChar, ivMgrsNorthChar,
            ivMgrsEasting, ivMgrsNorthing );
      }
      else
      {
        string eastPrec;
        // Up to 7 the precision is a zero-padded integer width. Above 7 the extra digits become
        // decimals: precision 9 gives the format 0000000.00, so easting 509944 prints as
        // 0509944.00 and the default of 7 prints 0509944.
        if ( precision <= 7 )      // SimRad S25Pro : 7 digit
          eastPrec = new string( '0', precision );
        else                       // SimRad NSS evo2 : 9 digit
          eastPrec = new string( '0', 7 ) + "." + new string( '0', precision-7 );
        return string.Format( CultureInfo.InvariantCulture,
          "{0}{1} {2:" + eastPrec + "} {3:" + eastPrec + "}",
          ivZone, ivBand, ivEasting, ivNorthing );
      }
    }

    /// <summary>
    /// Plain UTM is tried before MGRS. Both patterns are anchored only at the start, so text after
    /// the northing is ignored. When neither matches, the result is false with the empty default
    /// instance. The zone range 1–60 is checked only on the MGRS path, inside MgrsToUtm.
    /// </summary>
    public static bool TryParse( string str, out UTM utm )
    {
      utm = new UTM();

      string patBand = "CDEFGHJKLMNPQRSTUVWX";
      string patGrid = "ABCDEFGHJKLMNPQRSTUVWXYZ";
      string patGridOdd = "ABCDEFGHJKLMNPQRSTUV";

      /* 51S 509944 3853065 */
      string refUTM = @"^\s*" +
        @"(?<zone>\d+)" + @"\s*" +       /* zone: 1-60 */
        @"(?<band>[" + patBand + @"])" + @"\s*" +
        @"(?<easting>\d{1,7}(\.\d*)?)" + @"\s*" +
        @"(?<northing>\d{1,7}(\.\d*)?)";
      /* 51S WE 09944 53065 */
      string refMGRS1 = @"^\s*" +
        @"(?<zone>\d+)" + @"\s*" +       /* zone: 1-60 */
        @"(?<band>[" + patBand + @"])" + @"\s*" +
        @"(?<mgrsEast>[" + patGrid + @"])" +
        @"(?<mgrsNorth>[" + patGridOdd + @"])" + @"\s*" +
        @"(?<easting>\d{1,5})" + @"\s*" +
        @"(?<northing>\d{1,5})";

      Match m;
      // An MGRS string fails this pattern because a letter, not a digit, follows the band; that
      // lets the order of the two tries decide the notation.
      m = Regex.Match( str, refUTM );
      if ( m.Success )
      {
        int zone = int.Parse( m.Groups ["zone"].Value );
        char band = m.Groups ["band"].Value [0];
        double easting = double.Parse(
          m.Groups ["easting"].Value, CultureInfo.InvariantCulture );
        double northing = double.Parse(
          m.Groups ["northing"].Value, CultureInfo.InvariantCulture );
        utm = new UTM( zone, band, easting, northing );
        return true;
      }

      m = Regex.Match( str, refMGRS1 );
      if ( m.Success )
      {
        // The MGRS values are kept exactly as parsed, and MgrsToUtm then writes the UTM metres
        // straight into the same instance through its out arguments.
        utm.ivZone = int.Parse( m.Groups ["zone"].Value );
        utm.ivBand = m.Groups ["band"].Value [0];
        utm.ivMgrsEastChar = m.Groups ["mgrsEast"].Value [0];
        utm.ivMgrsNorthChar = m.Groups ["mgrsNorth"].Value [0];
        utm.ivMgrsEasting = double.Parse(
          m.Groups ["easting"].Value, CultureInfo.InvariantCulture );
        utm.ivMgrsNorthing = double.Parse(
          m.Groups ["northing"].Value, CultureInfo.InvariantCulture );
        return MgrsToUtm( utm.ivZone, utm.ivBand,
          utm.ivMgrsEastChar, utm.ivMgrsNorthChar,
          utm.ivMgrsEasting, utm.ivMgrsNorthing,
          out utm.ivEasting, out utm.ivNorthing );
      }

      return false;
    }

    /// <summary>
    /// UTM false easting in metres and the central meridian scale factor.
    /// </summary>
    private const double fe = 500000;
    private const double ok = 0.9996;
    private const double deg2rad = Math.PI / 180;
    private const double rad2deg = 180 / Math.PI;

    /// <summary>
    /// First eccentricity squared, (a²−b²)/a², from semi-major axis a and semi-minor axis b;
    /// CalculateE2Squared below gives the second, (a²−b²)/b².
    /// </summary>
    private static double CalculateESquared( double a, double b )
    {
      return ( a * a - b * b ) / ( a * a );
    }

    private static double CalculateE2Squared( double a, double b )
    {
      return ( a * a - b * b ) / ( b * b );
    }

    /// <summary>
    /// sqrt(1 − e²·sin²φ), the common denominator of both curvature radii.
    /// </summary>
    private static double denom( double es, double sphi )
    {
      double sin = Math.Sin( sphi );
      return Math.Sqrt( 1 - es * sin * sin );
    }

    /// <summary>
    /// Radius of curvature in the meridian, a(1−e²)/denom³; used as the slope of arc length per
    /// radian of latitude.
    /// </summary>
    private static double sphsr( double a, double es, double sphi )
    {
      double d = denom( es, sphi );
      return ( a * ( 1 - es ) / ( d * d * d ) );
    }

    /// <summary>
    /// Radius of curvature in the prime vertical, a/denom.
    /// </summary>
    private static double sphsn( double a, double es, double sphi )
    {
      return ( a / Math.Sqrt( 1 - es * Math.Pow( Math.Sin( sphi ), 2 ) ) );
    }

    /// <summary>
    /// Meridian arc length from the equator to latitude sphi, as a sine series whose coefficients
    /// the callers compute from the third flattening.
    /// </summary>
    private static double sphtmd( double ap, double bp, double cp, double dp, double ep, double sphi )
    {
      return ( ap * sphi - bp * Math.Sin( 2 * sphi ) + cp * Math.Sin( 4 * sphi ) - dp * Math.Sin( 6 * sphi )
        + ep * Math.Sin( 8 * sphi ) );
    }

    /// <summary>
    /// Inverse transverse Mercator for an ellipsoid with semi-major axis a and flattening f. It
    /// removes the false northing, turns northing into meridian distance, and finds the footpoint
    /// latitude by iteration. It then applies series corrections in the offset from the 500000 m
    /// false easting.
    /// </summary>
    private static void UtmToLatLon( double a, double f,
        int utmXZone, char utmYZone, double easting, double northing,
        out double lat, out double lon )
    {
      // The next line gives b = a·(1/f − 1)/(1/f) = a(1 − f), the semi-minor axis.
      double invf = 1 / f;

      // some needed constants and variables
      double b = a * ( invf - 1 ) / invf;
      double e2 = UTM.CalculateESquared( a, b );
      double e2cuadrada = UTM.CalculateE2Squared( a, b );
      // Third flattening; the five values below are the arc-series coefficients in the order
      // sphtmd expects.
      double c = ( a - b ) / ( a + b );

      double n = a * ( 1 - c + ( 5 * ( c * c - c * c * c ) / 4 ) + ( 81 * ( c * c * c * c - c * c * c * c * c ) / 64 ) );
      double nn = 3 * a * ( c - c * c + ( 7 * ( c * c * c - c * c * c * c ) / 8 ) + ( 55 * ( c * c * c * c * c ) / 64 ) ) / 2;
      double nnn = 15 * a * ( c * c - c * c * c + 3 * ( c * c * c * c - c * c * c * c * c ) / 4 ) / 16;
      double nnnn = 35 * a * ( c * c * c - c * c * c * c + 11 * ( c * c * c * c * c ) / 16 ) / 48;
      double nnnnn = 315 * a * ( c * c * c * c - c * c * c * c * c ) / 512;

      double y, x;
      // Bands C–M, in either case, lie south of the equator and carry the 10,000,000 m false
      // northing. Any other letter, including '*', is treated as northern.
      if ( utmYZone >= 'C' && utmYZone <= 'M' || utmYZone >= 'c' && utmYZone <= 'm' )
      {   // southern hemisphere bands
        y = 10000000.0;
      }
      else
      {
        y = 0;
      }

      // Meridian distance on the ellipsoid, after undoing the 0.9996 scale.
      x = (northing - y) / ok;

      // First guess treats the meridian as a circle whose radius is the meridian radius at the
      // equator.
      double sphi = x / sphsr( a, e2, 0 );
      double dif;

      // Newton-Raphson
      for ( int i = 0; i < 5; i++ )
      {
        // Each pass divides the remaining arc-length error by the meridian radius at the current
        // latitude. There are always five passes and no convergence test.
        dif = sphtmd( n, nn, nnn, nnnn, nnnnn, sphi );
        sphi += ( x - dif ) / sphsr( a, e2, sphi );
      }

      double sn = sphsn( a, e2, sphi );
      double sr = sphsr( a, e2, sphi );

      double cs = Math.Sin( sphi );
      double cc = Math.Cos( sphi );
      double cs2 = cs / cc;
      double cc2 = e2cuadrada * Math.Pow( cc, 2 ), cc4 = Math.Pow( cc2, 2 );
      // Offset from the central meridian, e.g. easting 509944 gives der = 9944 m.
      double der = easting - fe, derpot = der * der, derpot4 = derpot * der * der, nr = der / ( sn * ok );

      double r22 = 2 * sr * sn * ok * ok, r24 = 24 * sr * Math.Pow( sn, 3 ) * Math.Pow( ok, 4 );

      double ta4 = cs2 * ( 5 + 3 * Math.Pow( cs2, 2 ) + cc2 - 4 * cc4 - 9 * Math.Pow( cs2, 2 ) * cc2 ) / r24;

      double dlam = nr / cc - derpot * nr * ( 1 + 2 * Math.Pow( cs2, 2 ) + cc2 ) / ( 6 * Math.Pow( sn, 2 ) * cc * Math.Pow( ok, 2 ) );

      // Convert results to coordinates
      lat = ( sphi - derpot * cs2 / r22 + derpot4 * ta4 ) * rad2deg;
      // Central meridian in degrees is zone·6 − 183: zone 51 gives 123°, zone 1 gives −177°.
      double lo0 = (double)( utmXZone * 6 - 183 ) * deg2rad;
      lon = ( lo0 + dlam ) * rad2deg;
    }

    public static void UtmToLatLonWGS84( int utmXZone, char utmYZone,
      double easting, double northing, out double lat, out double lon )
    {
      const double Equatorial_radius = 6378137.0;
      const double Flattening = 1 / 298.257223563;
      UtmToLatLon( Equatorial_radius, Flattening,
        utmXZone, utmYZone, easting, northing, out lat, out lon );
    }


    /// <summary>
    /// Band letters from C at 80°S upward, each covering 8°; index 19 is X.
    /// </summary>
    private static char [] bandLetters = { 'C', 'D', 'E', 'F', 'G', 'H', 'J', 'K', 'L', 'M',
                      'N', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X' };

    /// <summary>
    /// Forward transverse Mercator; it picks the zone from the longitude and the band from the
    /// latitude before projecting.
    /// </summary>
    private static void LatLonToUtm(
      double a, double f,
      out int utmXZone, out char utmYZone,
      out double easting, out double northing,
      double lat, double lon )
    {
      // Examples: longitude 139.7 gives 31 + 23 = zone 54, and longitude −177 gives 30 + (−29) =
      // zone 1.
      utmXZone = lon > 0 ? 31 + (int)( lon / 6 ) : 30 + (int)( lon / 6 );
      // Outside 80°S–84°N no band letter is assigned, but the projection below still runs.
      if ( lat >= 84 || lat < -80 )
      {
        utmYZone = '*';
      }
      else if ( lat < 84 && lat >= 72 )
      {
        utmYZone = bandLetters [19];
      }
      else
      {
        // Example: latitude 35 gives (35+80)/8 = 14.375, index 14, band S.
        utmYZone = bandLetters [(int)( ( lat + 80 ) / 8 )];
      }

      double la = lat * deg2rad;
      double lo = lon * deg2rad;

      double invf = 1 / f;

      // some needed constants and variables
      double b = a * ( invf - 1 ) / invf;
      double e2 = UTM.CalculateESquared( a, b );
      double e2cuadrada = UTM.CalculateE2Squared( a, b );
      double c = ( a - b ) / ( a + b );

      double n = a * ( 1 - c + ( 5 * ( c * c - c * c * c ) / 4 ) + ( 81 * ( c * c * c * c - c * c * c * c * c ) / 64 ) );
      double nn = 3 * a * ( c - c * c + ( 7 * ( c * c * c - c * c * c * c ) / 8 ) + ( 55 * ( c * c * c * c * c ) / 64 ) ) / 2;
      double nnn = 15 * a * ( c * c - c * c * c + 3 * ( c * c * c * c - c * c * c * c * c ) / 4 ) / 16;
      double nnnn = 35 * a * ( c * c * c - c * c * c * c + 11 * ( c * c * c * c * c ) / 16 ) / 48;
      double nnnnn = 315 * a * ( c * c * c * c - c * c * c * c * c ) / 512;

      double lo0 = (double)( utmXZone * 6 - 183 ) * deg2rad;
      // Longitude difference from the zone's central meridian, e.g. 123.1° in zone 51 gives 0.1°
      // in radians.
      double dlam = lo - lo0;

      double cs = Math.Sin( la );
      double cc = Math.Cos( la );
      double cs2 = cs / cc;

      double cc2 = e2cuadrada * Math.Pow( cc, 2 );

      double sr = sphsn( a, e2, la );
      double dif = sphtmd( n, nn, nnn, nnnn, nnnnn, la );

      double cksp = ok * dif;
      double ki2 = ok * sr * cs * cc / 2;
      double ki4 = ok * sr * cs * Math.Pow( cc, 3 ) * ( 5 - Math.Pow( cs2, 2 ) + 9 * cc2 + 4 * Math.Pow( cc2, 2 ) ) / 24;
      // Southern latitudes add the 10,000,000 m false northing.
      double y0 = ( la < 0.0 ) ? 10000000.0f : 0, xx = dlam * dlam;
      // The constructor adds 0.5 to both values before UtmToMgrs, so its truncation rounds to the
      // nearest metre.
      northing = y0 + cksp + xx * ki2 + xx * xx * ki4 + xx * xx * xx;

      double cki1 = ok * sr * cc;
      double cki3 = sr * Math.Pow( cc, 3 ) * ( 1 - Math.Pow( cs2, 2 ) + cc2 ) / 6;
      easting = fe + dlam * cki1 + xx * dlam * cki3;
      // Keeps the northing within seven digits, which UtmToMgrs relies on when it reads single
      // characters of a seven-character zero-padded string.
      if ( northing >= 9999999.0 )
        northing = 9999999.0;
      return;
    }

    public static void LatLonToUtmWGS84(
      out int utmXZone, out char utmYZone,
      out double easting, out double northing,
      double lat, double lon )
    {
      const double Equatorial_radius = 6378137.0;
      const double Flattening = 1 / 298.257223563;

      LatLonToUtm( Equatorial_radius, Flattening,
        out utmXZone, out utmYZone, out easting, out northing, lat, lon );
    }


    #region MGRS
    /// <summary>
    /// The row is chosen by zone % 3 (zone 51 gives S–Z, 52 gives A–H, 53 gives J–R). The column is
    /// the hundred-kilometre digit of the easting, 1–8. Index 0 holds '*' for eastings below
    /// 100000.
    /// </summary>
    private static char [] [] mgrsEastTab =
    {
      new char [] { '*', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' },
      new char [] { '*', 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H' },
      new char [] { '*', 'J', 'K', 'L', 'M', 'N', 'P', 'Q', 'R' },
    };
    /// <summary>
    /// Indexed by [parity of the millions digit][hundred-kilometre digit][zone parity]. In each
    /// pair the even-zone letter is five letters after the odd-zone one, and the two halves
    /// together cycle through the 20 letters A–V every 2,000 km.
    /// </summary>
    private static char [] [] [] mgrsNorthTab =
    {
      new char [] []
      {
        new char [] { 'A', 'F' }, new char [] { 'B', 'G' }, new char [] { 'C', 'H' }, new char [] { 'D', 'J' },
        new char [] { 'E', 'K' }, new char [] { 'F', 'L' }, new char [] { 'G', 'M' }, new char [] { 'H', 'N', }, 
        new char [] { 'J', 'P' }, new char [] { 'K', 'Q' },
      },
      new char [] []
      {
        new char [] { 'L', 'R' }, new char [] { 'M', 'S' }, new char [] { 'N', 'T' }, new char [] { 'P', 'U' },
        new char [] { 'Q', 'V' }, new char [] { 'R', 'A' }, new char [] { 'S', 'B' }, new char [] { 'T', 'C' },
        new char [] { 'U', 'D' }, new char [] { 'V', 'E' },
      },
    };

    /// <summary>
    /// Median latitude of a band: index·8 − 76, so S (index 14) gives 36. X returns 78, the middle
    /// of its 72°–84° span. An unknown letter gets index −1 and gives −84.
    /// </summary>
    private static double zdlMedianLat( char band )
    {
      string patBand = "CDEFGHJKLMNPQRSTUVWXX";
      if ( band == 'X' )
        return 78.0;
      int index = patBand.IndexOf( band );
      return 8 * index - 76;
    }
    #endregion

    /// <summary>
    /// https://resources.arcgis.com/en/help/coordinate-notation/index.html#/MGRS/009z00000000
    /// </summary>
    public static bool MgrsToUtm( int zone, char band,
      char mgrsEast, char mgrsNorth, double easting, double northing,
      out double outEasting, out double outNorthing )
    {
      // Both letters are looked up in the full 24-letter alphabet. On any rejection the outputs
      // stay 0 and the result is false.
      string patGrid = "ABCDEFGHJKLMNPQRSTUVWXYZ";
      outEasting = 0;
      outNorthing = 0;
      if ( zone < 1 || zone > 60 )
        return false;
      int eastIdx = patGrid.IndexOf( mgrsEast );
      int northIdx = patGrid.IndexOf( mgrsNorth );
      if ( eastIdx < 0 || northIdx < 0 )
        return false;

      // Column sets repeat every 8 letters of the alphabet, so this gives the hundred-kilometre
      // easting digit 1–8: W is index 20, and 20 % 8 + 1 = 5.
      int outMgrsEastIdx = eastIdx % 8 + 1;
      // Even zones shift the row letters by 5, and this removes the shift to give a row 0–19
      // within a 2,000 km cycle; U (index 18) in odd zone 51 stays 18.
      int outMgrsNorthIdx = (20 + northIdx - (zone%2!=0 ? 0 : 5)) % 20;
      // Scales the band's median latitude to hundred-kilometre rows, taking 90° as 100 rows: band
      // S, 36°, gives 40.
      double northGridLat = zdlMedianLat( band ) * 100 / 90;
      // Southern bands carry the 10,000,000 m false northing, i.e. 100 more rows.
      if ( band >= 'C' && band <= 'M' )
        northGridLat += 100;
      // Adds the whole number of 2,000 km cycles nearest that estimate: round((40 − 18)/20) = 1,
      // so the row becomes 38.
      outMgrsNorthIdx += (int)Math.Round( (northGridLat - outMgrsNorthIdx) / (double)20 ) * 20;

      // Example: 5·100000 + 9944 = 509944 and 38·100000 + 53065 = 3853065.
      outEasting  = outMgrsEastIdx * 100000 + easting;
      outNorthing = outMgrsNorthIdx * 100000 + northing;
      return true;
    }

    /// <summary>
    /// Splits UTM metres into MGRS letters and five-digit offsets by reading digits of the
    /// truncated values zero-padded to seven characters. Eastings and northings are expected below
    /// 10,000,000.
    /// </summary>
    public static void UtmToMgrs( int zone,
      double easting, double northing,
      out double newEasting, out double newNorthing,
      out char mgrsEast, out char mgrsNorth )
    {
      string sEast = string.Format( CultureInfo.InvariantCulture,
        "{0:0000000}", Math.Truncate( easting ) );
      string sNorth = string.Format( CultureInfo.InvariantCulture,
        "{0:0000000}", Math.Truncate( northing ) );
      int tabIndex0 = zone % 3;
      int tabIndex1, tabIndex2, tabIndex3;
      // Example: easting 509944 becomes "0509944"; digit 5 in row 0 (zone 51) gives 'W', and the
      // rest "09944" gives 9944.
      tabIndex1 = int.Parse( sEast [1] + "" );
      mgrsEast = mgrsEastTab [tabIndex0] [tabIndex1];
      newEasting = double.Parse( sEast.Substring( 2 ) );

      // Example: northing 3853065 has an odd first digit 3, so the second half is used. Digit 8
      // picks the pair (U, D), odd zone 51 picks 'U', and the offset is 53065.
      tabIndex1 = ( int.Parse( sNorth [0] + "" ) % 2 ) == 0 ? 0 : 1;
      tabIndex2 = int.Parse( sNorth [1] + "" );
      tabIndex3 = zone % 2 != 0 ? 0 : 1;
      mgrsNorth = mgrsNorthTab [tabIndex1] [tabIndex2] [tabIndex3];
      newNorthing = double.Parse( sNorth.Substring( 2 ) );
    }
  }
}
