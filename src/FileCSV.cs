/*
 * Reads and writes a GPS track as delimited text. Decode takes the first line as a header, unless
 * columns are fixed by the options, and maps each header field to a column type with regular
 * expressions. Each later line becomes a TrackPoint through ParseLine and the Get* helpers, which
 * try invariant then current culture. Points are kept in time order and one Track is built. Encode
 * goes the other way: it picks columns from the options, formats each point's valid values, and
 * writes the not-available string for the rest. Both directions share one FileCSVOptions, and
 * header parsing may change its separator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IXRIMEX {
  /// <summary>
  /// Static-only class: all state passes through the FileCSVOptions argument, and no instance is
  /// ever created here.
  /// </summary>
  public class FileCSV {

    /// <summary>
    /// Type handed to Lang.LocStr as the context for every localized error text built below.
    /// </summary>
    private static System.Type cls = typeof(FileCSV);

    #region decode

    #region decode sub

    //
    // from an input string, try interpreting it as a Double,Integer,Boolean,DateTime,Position,...
    // 
    // returns true, if it succeeds
    // 

    private static bool GetDouble(string s, out double dVal) {
      // Invariant is tried first. Example: "2.5" parses as 2.5 at once. "1,5" fails invariant,
      // because NumberStyles.Float has no thousands separator, so under a culture with a ','
      // decimal separator it becomes 1.5 on the second try.
      foreach (CultureInfo ci in new CultureInfo[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture }) {
        // CultureInfo.InvariantCulture is first -> else problems when NumberDecimalSeparator of CultureInfo.CurrentCulture is eg. ','
        // CultureInfo.CurrentCulture is last -> so that ci.NumberFormat.CurrencyDecimalSeparator is only used as last instance
        if (Double.TryParse(s, NumberStyles.Float, ci, out dVal))
          return true;
      }
      // Callers read dVal only when true is returned; the MinValue here is just a defined value
      // for the failure case.
      dVal = Double.MinValue;
      return false;
    }

    /// <summary>
    /// Same culture order as GetDouble. NumberStyles.Integer allows surrounding white space and a
    /// leading sign, so " -3 " gives -3, while "2.5" fails in both cultures and returns false with
    /// Int32.MinValue.
    /// </summary>
    private static bool GetInt(string s, out int iVal) {
      foreach (CultureInfo ci in new CultureInfo[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture }) {
        // CultureInfo.InvariantCulture is first -> else problems when NumberDecimalSeparator of CultureInfo.CurrentCulture is eg. ','
        // CultureInfo.CurrentCulture is last -> so that ci.NumberFormat.CurrencyDecimalSeparator is only used as last instance
        if (Int32.TryParse(s, NumberStyles.Integer, ci, out iVal))
          return true;
      }
      iVal = Int32.MinValue;
      return false;
    }

    /// <summary>
    /// Accepts "true"/"false" in any letter case through Boolean.TryParse, plus "1" and "0". This
    /// matches the "1"/"0" that Encode writes for the Waypoint column.
    /// </summary>
    private static bool GetBool(string s, out bool bVal) {
      if (Boolean.TryParse(s, out bVal))
        return true;
      // The literals are compared exactly, so " 1" or "01" are rejected even though
      // Boolean.TryParse would not have taken them either.
      if (s.Equals("1")) { bVal = true; return true; }
      if (s.Equals("0")) { bVal = false; return true; }
      return false;
    }

    //
    // returns a Date as DateTime
    //

    private static bool GetDate(string s, out DateTime dtVal) {
      // For each culture, a free-form parse comes first and the fixed compact patterns second, so
      // the patterns are tried under invariant before the current culture gets its free-form
      // attempt. SpecifyKind only relabels the value: a parsed 05:57 stays 05:57 and is merely
      // marked Utc.
      foreach (CultureInfo ci in new CultureInfo[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture }) {
        if (DateTime.TryParse(s, ci, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtVal)) {
          dtVal = DateTime.SpecifyKind(dtVal, DateTimeKind.Utc); // better not to mix UTC and local DateTimes
          return true;
        }

        string[] dp;

        // TryParseExact tests the patterns against the whole string, so length decides most cases.
        // "090204" is six digits, cannot fit "yyyyMMdd", and matches "yyMMdd" as year 09, month
        // 02, day 04. "ddMMyy" is never reached for a six-digit string that "yyMMdd" already
        // accepted.
        dp = new string[] { "yyyyMMdd", "yyMMdd", "ddMMyy", "ddMMyyyy" };
        if (DateTime.TryParseExact(s, dp, ci, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeLocal, out dtVal)) {
          dtVal = DateTime.SpecifyKind(dtVal, DateTimeKind.Utc);
          return true;
        }
        // year could be "wrong"
      }
      // Reached only when no culture and no pattern matched; callers must check the return value
      // before using dtVal.
      dtVal = DateTime.MinValue;
      return false;
    }

    //
    // returns a Time as TimeSpan
    //

    private static bool GetTime(string s, out TimeSpan tVal) {
      // The 24-hour bound rejects compact times that TimeSpan reads as a day count. "055722"
      // parses as 55722 days, fails the bound and falls through to the exact patterns. "13:45"
      // passes directly.
      if (TimeSpan.TryParse(s, out tVal) &&(tVal.TotalHours <= 24.0)) { return true; } // e.g. "13:45"

      DateTime dtVal;
      // The fractional patterns are built from each culture's own decimal separator. Under
      // invariant, "055722.25" matches "HHmmss.ff" and gives 05:57:22.250; "055722" alone matches
      // "HHmmss".
      foreach (CultureInfo cic in new CultureInfo[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture }) {
        if (DateTime.TryParseExact(s, new string[] {"HHmmss","HHmmss"+cic.NumberFormat.NumberDecimalSeparator+"f","HHmmss"+cic.NumberFormat.NumberDecimalSeparator+"ff",
         "HHmmss"+cic.NumberFormat.NumberDecimalSeparator+"fff","HHmmss"+cic.NumberFormat.NumberDecimalSeparator+"ffff"}, cic, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AssumeLocal, out dtVal)) {
          // Only the clock part of the parsed DateTime is kept, with days fixed at 0, so the
          // result is always below 24 hours. ParseLine later adds it to a date.
          tVal = new TimeSpan(0, dtVal.Hour, dtVal.Minute, dtVal.Second, dtVal.Millisecond);
          return true;
        }
      }
      return false;
    }

    //
    // returns a DateTime
    //

    private static bool GetDateTime(string s, out DateTime dtVal) {
      // Only the free-form parse is used here, with no compact patterns, so a DateTime column
      // needs both parts in a form the culture understands. As in GetDate, the result is
      // relabelled Utc without shifting the clock.
      foreach (CultureInfo ci in new CultureInfo[] { CultureInfo.InvariantCulture, CultureInfo.CurrentCulture }) {
        if (DateTime.TryParse(s, ci, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out dtVal)) {
          dtVal = DateTime.SpecifyKind(dtVal, DateTimeKind.Utc); // better not to mix UTC and local DateTimes
          return true;
        }
      }
      dtVal = DateTime.MinValue;
      return false;
    }

    //
    // stores Fix Mode 
    //
    private static bool GetFixMode(string s, out TrackPoint.TpFixMode fixMode) {
      // Set before the comparisons so the out value is defined even when the text is not
      // recognised and false is returned.
      fixMode = TrackPoint.TpFixMode.Unknown;
      if (s.Equals("No Fix", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.NoFix;
      else if (s.Equals("NoFix", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.NoFix;
      else if (s.Equals("2d", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.TwoD;
      else if (s.Equals("3d", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.ThreeD;
      else if (s.Equals("sps", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.ThreeD;
      else if (s.Equals("dgps", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.DGPS;
      else if (s.Equals("pps", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.PPS;
      else if (s.Equals("Unknown", StringComparison.CurrentCultureIgnoreCase))
        fixMode = TrackPoint.TpFixMode.Unknown;
      else
        return false;
      // Each name Encode writes for FixMode ("No Fix", "2D", "3D", "DGPS", "PPS", "Unknown") is
      // accepted here, case-insensitively, so written files read back to the same mode. "sps" is
      // an extra input-only spelling that maps to ThreeD.
      return true;
    }
    #endregion

    // Get TrackColList from CSV Header Line

    private static TrackColList GetTrackColList(string line, FileCSVOptions opts) {
      

      // The first character that is neither letter nor digit becomes the separator and is stored
      // back into opts. ParseLine and later lines therefore split with it. For "INDEX,TAG,DATE"
      // this gives ",". A header made only of letters and digits leaves opts.csvSep unchanged.
      if (opts.readAutoCsvSep) {
        // auto detect separator
        foreach (char c in line) {
          if (!Char.IsLetterOrDigit(c)) {
            opts.csvSep = c.ToString();
            break;
          }
        }
      }

      // parse units:

      TrackColList tcList = new TrackColList();
      // StringSplitOptions.None keeps empty fields, so the column list has exactly one entry per
      // field and stays aligned with the data lines split the same way.
      string[] items = line.Split(new string[] { opts.csvSep }, StringSplitOptions.None);
      foreach (string item in items) {
        // read header
        bool found = false;
        // An empty header field never takes part in matching and ends up as UNDEF below.
        if (item.Length > 0) {
          foreach (TrackColType tColType in opts.readCsvDict.Keys) {
            List<string> headerItems = opts.readCsvDict[tColType];
            foreach (string headerItem in headerItems) {
              // Patterns are tried in dictionary order, and the first one found anywhere in the
              // field wins, since IsMatch is not anchored. "LATITUDE N/S" can therefore be claimed
              // by whichever type's pattern is met first. Empty patterns are skipped because they
              // would match every field.
              if (!(headerItem.Equals(String.Empty)) && Regex.IsMatch(item, headerItem, RegexOptions.IgnoreCase | RegexOptions.Singleline)) {
                tcList.Add(tColType, true);
                found = true;
                break;
              }
            }

            if (found) break;
          }
        }

        // Unmatched fields are still added, as UNDEF, so that every later field keeps its
        // position. ParseLine has no case for UNDEF and ignores those values.
        if (!found) {
          tcList.Add(TrackColType.UNDEF, true);
        }
      }

      return tcList;
    }

    //
    // parses a single line!
    //
    private static TrackPoint ParseLine(string line, TrackColList trackColList, ref List<string> errors, ref List<string> warnings, FileCSVOptions opts ) {
      // Builds one point from one data line. Fields are assigned by position, and values that fail
      // to parse are silently left unset on the point. Position and date/time are assembled only
      // after all fields are seen, so the order of the hemisphere and coordinate columns in the
      // file does not matter.
      TrackPoint tp = new TrackPoint();

      bool hasDateTime = false;
      bool hasDate = false; DateTime date = DateTime.MinValue;
      bool hasTime = false; TimeSpan time = TimeSpan.Zero;
      bool hasLat = false; Coord lat = new Coord(), lng = new Coord(); bool isSouth = false, isWest = false;
      bool hasLng = false;

      // A plain split with no quote handling: a separator inside a quoted field still starts a new
      // field.
      string[] items = line.Split(new string[] { opts.csvSep }, StringSplitOptions.None);


      // Only checked columns take part, so the i-th field pairs with the i-th checked column and
      // an unchecked entry does not use up a field.
      List<TrackColType> trackItemTypes = new List<TrackColType>();
      foreach (TrackCol tCol in trackColList) {
        if (tCol.IsChecked)
          trackItemTypes.Add(tCol.Type);
      }
      // Extra fields beyond the known columns, or columns beyond the fields present, are ignored.
      // A short line simply yields a point with fewer values.
      for (int i = 0; i < Math.Min(items.Length, trackItemTypes.Count); i++) {
        TrackColType tColType = trackItemTypes[i];
        string item = items[i];

        switch (tColType) {
          case TrackColType.Altitude:
            {
              double h;
              // A non-numeric value such as "n/a" leaves Altitude unset rather than raising an
              // error.
              if (GetDouble(item, out h)) {
                tp.Altitude = h;
              }
              break;
            }
          case TrackColType.Date:
            {
              // A Date/Time column read before keeps its full value.
              if (!hasDateTime) { hasDate = GetDate(item, out date); }
              break;
            }
          case TrackColType.DateTime:
            {
              // When times are not UTC the configured offset is subtracted. Example: offset +2h
              // and "2009-02-04 07:57:22" are stored as 05:57:22. Encode adds the track's
              // TimeZoneOffset back on output.
              if (GetDateTime(item, out date)) {
                // apply time offset
                if (!opts.useTimeUTC) { date = date.Subtract(opts.useTimeOffset); }

                hasDateTime = true;
              }
              break;
            }
          case TrackColType.FixMode:
            {
              TrackPoint.TpFixMode fixMode;
              if (GetFixMode(item, out fixMode)) {
                tp.FixMode = fixMode;
              }
              break;
            }
          case TrackColType.HDOP:
            {
              double hdop;
              if (GetDouble(item, out hdop)) {
                tp.Hdop = hdop;
              }
              break;
            }
          case TrackColType.HeartRate:
            {
              int iVal;
              if (GetInt(item, out iVal)) {
                tp.HeartRate = iVal;
              }
              break;
            }
          case TrackColType.Latitude:
            {
              if (Coord.TryParse(item, out lat)) {
                hasLat = true;
              }
              break;
            }
          case TrackColType.Longitude:
            {
              if (Coord.TryParse(item, out lng)) {
                hasLng = true;
              }
              break;
            }
          case TrackColType.N_S:
            {
              // Any value other than "S", in any letter case, means north. The flag is applied to
              // the latitude only after the loop.
              isSouth = item.Equals("S", StringComparison.CurrentCultureIgnoreCase);
              break;
            }
          case TrackColType.E_W:
            {
              isWest = item.Equals("W", StringComparison.CurrentCultureIgnoreCase);
              break;
            }
          case TrackColType.Name:
            {
              tp.Name = item;
              break;
            }
          case TrackColType.PDOP:
            {
              double dVal;
              if (GetDouble(item, out dVal)) {
                tp.Pdop = dVal;
              }
              break;
            }
          case TrackColType.Pressure:
            {
              double dVal;
              if (GetDouble(item, out dVal)) {
                tp.Pressure = dVal;
              }
              break;
            }
          case TrackColType.SatsInView:
            {
              int iVal;
              if (GetInt(item, out iVal)) {
                tp.SatsInView = iVal;
              }
              break;
            }
          case TrackColType.SatsInUse:
            {
              int iVal;
              if (GetInt(item, out iVal)) {
                tp.SatsInUse = iVal;
              }
              break;
            }
          case TrackColType.SatsUsed:
            {
              // Satellite numbers are ':'-joined. "12:3:x:7" yields 12, 3 and 7, and parts that
              // are not integers are dropped.
              string[] strings = item.Split(new char[] { ':' });
              List<int> iList = new List<int>();
              foreach (string str in strings) {
                int iVal;
                if (GetInt(str, out iVal)) {
                  iList.Add(iVal);
                }
              }
              // Sorting makes the stored array independent of the file's order: the example above
              // becomes [3, 7, 12].
              iList.Sort();
              tp.SatsUsed = iList.ToArray();
              break;
            }
          case TrackColType.Temperature:
            {
              double dVal;
              if (GetDouble(item, out dVal)) {
                tp.Temperature = dVal;
              }
              break;
            }
          case TrackColType.Time:
            {
              TimeSpan ts;
              if (GetTime(item, out ts)) {
                // apply time offset
                if(!opts.useTimeUTC) { ts = ts.Subtract(opts.useTimeOffset); }
                // The time of day is held until after the loop, where it is added to the date if
                // no full DateTime column was read.
                time = ts;
                hasTime = true;
              }
              break;
            }
          case TrackColType.VDOP:
            {
              double dVal;
              if (GetDouble(item, out dVal)) {
                tp.Vdop = dVal;
              }
              break;
            }
          case TrackColType.Geoid:
            {
              double dVal;
              if (GetDouble(item, out dVal)) {
                tp.Geoid = dVal;
              }
              break;
            }
          case TrackColType.Waypoint:
            {
              bool bVal;
              // Only text GetBool accepts changes the flag; other values leave IsWaypoint as the
              // TrackPoint default.
              if (GetBool(item, out bVal)) {
                tp.IsWaypoint = bVal;
              }
            }
            break;
        }
      }

      // A position is created only when both coordinates parsed. Otherwise Pos stays unset, and
      // Decode checks this with Invalid on Latitude and Longitude.
      if (hasLat && hasLng) {
        lat.Neg = isSouth;
        lng.Neg = isWest;
        tp.Pos = new Position(lat, lng);
      }

      // A DateTime column takes precedence. Without it, a Date column leads to a date, extended by
      // the time of day only when a Time column also parsed.
      if (hasDateTime || hasDate) {
        if (!hasDateTime && hasDate && hasTime) { // combine date/time for DateTime
          date = date.Add(time);
        }
        tp.DateTime = date;
      }

      tp.ModifiedReset();

      return tp;
    }
    #endregion

    #region Test Store
    //
    // V900 test data
    //
    private static Stream V900TestCsv() {
      // Sample lines in which '*' marks padding. The padding is turned into NUL characters below,
      // as in the device files Decode is built to clean.
      string[] testLines = {
        "INDEX,TAG,DATE,TIME,LATITUDE N/S,LONGITUDE E/W,HEIGHT,SPEED,HEADING,FIX MODE,VALID,PDOP,HDOP,VDOP,VOX",
        "1*****,T,090204,055722,31.768380N,035.209656E,149**,0***,0**,3D,SPS,2.6**,2.4**,1.0**,*********",
        "2*****,T,090204,055723,31.768380N,035.209656E,149**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "3*****,T,090204,055724,31.768378N,035.209658E,149**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "4*****,T,090204,055725,31.768378N,035.209658E,149**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "5*****,T,090204,055728,31.768376N,035.209660E,150**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "6*****,T,090204,055729,31.768376N,035.209660E,150**,0***,0**,3D,SPS,4.0**,2.8**,2.9**,*********",
        "7*****,T,090204,055730,31.768376N,035.209661E,150**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "8*****,T,090204,055731,31.768376N,035.209661E,150**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "9*****,T,090204,055737,31.768326N,035.209993E,150**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "10****,T,090204,055738,31.768339N,035.209976E,153**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********",
        "11****,T,090204,055739,31.768338N,035.209991E,155**,0***,0**,3D,SPS,2.5**,2.3**,0.9**,*********"
      };

      // AppendLine adds the platform line break, so the reader in Decode sees one line per entry.
      StringBuilder sb = new StringBuilder();
      foreach (string l in testLines)
        sb.AppendLine(l.Replace("*", "\0"));

      // These bytes are ASCII, and Decode reads them as ISO-8859-1, which maps ASCII bytes to the
      // same characters.
      MemoryStream testStream = new MemoryStream(Encoding.ASCII.GetBytes(sb.ToString()));
      return testStream;
    }
    #endregion

    #region Decode
    /// <summary>
    /// File wrapper around the stream overload. Any exception, from opening or from decoding, is
    /// turned into a single error message and a null result.
    /// </summary>
    public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings, FileCSVOptions opts) {
      TrackSet ts = null;
      try {
        // Opened read-only. The using block closes the file even when decoding throws.
        using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read)) {
          ts = Decode(stream, out errors, out warnings, opts);
        }
      }
      catch (Exception ex1) {
        // Fresh lists replace any the stream overload had already filled, so after an exception
        // the caller sees only this one message.
        errors = new List<string>();
        warnings = new List<string>();
        errors.Add(String.Format(Lang.LocStr(cls, "ERROR: {0}","ERROR: {0}"), ex1.Message));
        ts = null;
      }
      return ts;
    }

    /// <summary>
    /// Returns null when no line yields an accepted point; errors still lists the reasons per line.
    /// Disposing the reader also closes the passed stream.
    /// </summary>
    public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings, FileCSVOptions opts) {

      TrackSet ts = new TrackSet();

      ts.Format = TrackFormat.CSV;

      Track track = new Track();

      errors = new List<string>();
      warnings = new List<string>();

      
      // Keyed by DateTime ticks so the points come out in time order whatever their order in the
      // file, and a repeated timestamp can be found.
      SortedDictionary<long, TrackPoint> trackpoints = new SortedDictionary<long, TrackPoint>();

      // ISO-8859-1 maps each byte to one character, so no byte sequence in the file can fail to
      // decode.
      using (TextReader sr = new StreamReader(stream, Encoding.GetEncoding("iso-8859-1"))) {
        int lc = 0;
        string line;

        // Used as it is when colMode is AsDefined. Otherwise it is replaced by the columns found
        // in the header line.
        TrackColList readTrackList = opts.readTrackColList; // default - use parameters from GUI

        while ((line = sr.ReadLine()) != null) {
          lc++;

          // V900 chars
          line = line.Replace("\0", "");

          // parse infos/header
          if (lc == 1) { // parse header
            // parse units:
            if (opts.colMode != FileCSVColMode.AsDefined) {
              readTrackList = GetTrackColList(line, opts);
            }
          }
          else { // parse data
            // lc counts every line from 1, including the header, so the numbers in the messages
            // match the file's own line numbers.
            TrackPoint tp = ParseLine(line, readTrackList, ref errors, ref warnings, opts);
            if (tp != null) {
              // Points without a usable position are reported and dropped, and so is a blank data
              // line, because it yields no coordinates.
              if (tp.Invalid(TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude, TrackPoint.TpAttribsOption.AtLeastOne)) {
                errors.Add(String.Format("{0} {1}: {2}", Lang.LocStr(cls, "Line", "Line"), lc, Lang.LocStr(cls, "No Lat/Long for trackpoint found","No Lat/Long for trackpoint found")));
              }
              else if (trackpoints.ContainsKey(tp.DateTime.Ticks)) {
                // Only the first point with a given timestamp is kept; each later one is reported
                // with its line number.
                errors.Add(String.Format("{0} {1}: {2}", Lang.LocStr(cls, "Line","Line"), lc, Lang.LocStr(cls, "trackpoint with same date already exists", "trackpoint with same date already exists") ));
              }
              else
                trackpoints.Add(tp.DateTime.Ticks, tp);
            }
          }
        }
      }

      // Keys enumerate in ascending tick order, so the track is built oldest first.
      foreach (long key in trackpoints.Keys) {
        track.AddPoint(trackpoints[key]);        
      }

      // The TrackSet created above is discarded in this case, and callers get null, not an empty
      // set.
      if (track.Count <= 0) {
        return null;
      }

      ts.AddTrack(track);

      return ts;
    }
    #endregion

    #region Encode + sub

    // get Position as string in current pos format
    private static void GetPosString(Position pos, CoordFormat posFormat, CultureInfo ci, out string latStr, out string lngStr) {      
      // UTM and MGRS express the whole position in one string, which goes into latStr.
      if (posFormat == CoordFormat.UTM || posFormat == CoordFormat.MGRS) {
        if (posFormat == CoordFormat.UTM)
          latStr = new UTM(pos).ToString(UTM.UtmFormat.UTM_Spacy);
        else
          latStr = new UTM(pos).ToString(UTM.UtmFormat.MGRS_Spacy);
        // Left empty, so a Longitude column written in UTM or MGRS format is an empty field.
        lngStr = "";
      }
      else {
        // Geographic formats give separate latitude and longitude strings in the chosen culture.
        latStr = pos.LatString(posFormat, CoordFormatOpts.None, ci, 7);
        lngStr = pos.LngString(posFormat, CoordFormatOpts.None, ci, 7);
      }
    }

    /// <summary>
    /// Writes track trIdx of the set and returns false without writing anything when that index is
    /// past the end or the set is empty. Disposing the writer also closes fs.
    /// </summary>
    public static bool Encode(Stream fs, TrackSet ts, int trIdx, FileCSVOptions opts) {
      if (ts.Count <= 0 || trIdx >= ts.Count) {
        return false;
      }

      Track t = ts[trIdx];

      // The same culture formats every number, date and coordinate written below, so the reading
      // side must use a compatible separator.
      CultureInfo ci = opts.culture;


      // No quoting is added, so a value such as a Name containing this separator reads back as
      // extra fields.
      string csvSep = opts.csvSep;

      TrackColList tcList;
      // ColumnsWithData keeps the configured order but drops columns with no valid value anywhere
      // in the track. Each TrackCol keeps its own IsChecked state.
      if (opts.colMode == FileCSVColMode.ColumnsWithData) {
        tcList = new TrackColList();
        foreach (TrackCol tcol in opts.writeTrackColList) {
          if (t.ColWithValidData(tcol.Type))
            tcList.Add(tcol);
        }
      }
      else if (opts.colMode == FileCSVColMode.GarminCSV) {
        // Garmin mode ignores the user's column list and uses the fixed list from FileCSVOptions.
        tcList = FileCSVOptions.GetExportTcTypeList();
      }
      else {
        tcList = opts.writeTrackColList;
      }

      // Same ISO-8859-1 encoding that Decode reads with, so written files read back byte for byte.
      using (StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("iso-8859-1"))) {
        StringBuilder sb = new StringBuilder();

        // The header walks the same list with the same IsChecked filter as the rows, so header
        // names line up with the fields below.
        if (opts.withHeader) {
          foreach (TrackCol tCol in tcList) { // headers
            if (tCol.IsChecked)
              sb.Append((sb.Length <= 0 ? "" : csvSep) + opts.writeCsvDict[tCol.Type].header);
          }
          if (sb.Length > 0)
            sw.WriteLine(sb.ToString());
        }


        // allocate only once and clear later
        List<string> items = new List<string>(); 


        // write track points:
        foreach (TrackPoint tp in t) {
          // use List instead of StringBuilder to push data into columns

          items.Clear();
          // Each checked column adds one item. Missing values become opts.naString, which keeps
          // later fields in their columns.
          foreach (TrackCol tCol in tcList) {
            if (tCol.IsChecked) {
              // The per-type format string comes from the options and is passed to ToString with
              // the chosen culture.
              String format = opts.writeCsvDict[tCol.Type].format;

              switch (tCol.Type) {
                case TrackColType.Index:
                  items.Add(tp.Index.ToString(ci));
                  break;
                case TrackColType.DateTime:
                  if (tp.Valid(TrackPoint.TpAttributes.DateTime)) {
                    // The inverse of the offset subtracted in ParseLine: stored UTC times are
                    // shifted by the track's offset unless UTC output is requested.
                    DateTime dt = !opts.useTimeUTC ? tp.DateTime.Add(t.TimeZoneOffset) : tp.DateTime;
                    
                    // ".fff" is rewritten with the culture's decimal separator. With a ','
                    // separator, "HH:mm:ss.fff" becomes "HH:mm:ss,fff" and prints "07:57:22,000".
                    items.Add(dt.ToString(format.Replace(".fff", ci.NumberFormat.NumberDecimalSeparator + "fff"), ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Date:
                  if (tp.Valid(TrackPoint.TpAttributes.DateTime)) {
                    items.Add(tp.DateTime.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Time:
                  if (tp.Valid(TrackPoint.TpAttributes.DateTime)) {
                    DateTime dt = !opts.useTimeUTC ? tp.DateTime.Add(t.TimeZoneOffset) : tp.DateTime;
                    items.Add(dt.ToString(format.Replace(".fff", ci.NumberFormat.NumberDecimalSeparator + "fff"), ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Latitude:
                  if (tp.Valid(TrackPoint.TpAttributes.Latitude)) {                    
                    string latStr, lngStr;
                    // Both strings are built, but only the latitude part is used for this column.
                    GetPosString(tp.Pos, opts.posFormat, ci, out latStr, out lngStr);
                    items.Add(latStr);
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.N_S:
                  if (tp.Valid(TrackPoint.TpAttributes.Latitude)) {
                    // The hemisphere comes from the Neg flag that ParseLine set from the N_S
                    // column, so a latitude and an "S" value round-trip.
                    items.Add(tp.Pos.Lat().Neg ? "S" : "N");
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Longitude:
                  if (tp.Valid(TrackPoint.TpAttributes.Longitude)) {
                    string latStr, lngStr;
                    GetPosString(tp.Pos, opts.posFormat, ci, out latStr, out lngStr);
                    items.Add(lngStr);
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.E_W:
                  if (tp.Valid(TrackPoint.TpAttributes.Latitude)) {
                    items.Add(tp.Pos.Lng().Neg ? "W" : "E");
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Altitude:
                  if (tp.Valid(TrackPoint.TpAttributes.Altitude)) {
                    items.Add(tp.Altitude.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SpeedRel:
                  if (tp.Valid(TrackPoint.TpAttributes.SpeedRel)) {
                    items.Add(tp.SpeedRel.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Course:
                  if (tp.Valid(TrackPoint.TpAttributes.Course)) {
                    items.Add(tp.Course.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Slope:
                  if (tp.Valid(TrackPoint.TpAttributes.Slope)) {
                    items.Add(tp.Slope.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.DistAbs:
                  if (tp.Valid(TrackPoint.TpAttributes.DistAbs)) {
                    items.Add(tp.DistAbs.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.BaroAlt:
                  if (tp.Valid(TrackPoint.TpAttributes.BaroAlt)) {
                    items.Add(tp.AltBaro.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.HeartRate:
                  if (tp.Valid(TrackPoint.TpAttributes.HeartRate)) {
                    items.Add(tp.HeartRate.ToString(ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Name:
                  if (tp.Valid(TrackPoint.TpAttributes.Name)) {
                    items.Add(tp.Name);
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Pause:
                  // Pause states map to text: None to empty, Begin to "begin", True to "yes", End
                  // to "end", and any other state to "begin/end".
                  items.Add(tp.Pause == TrackPoint.TpPause.None ? "" : (tp.Pause == TrackPoint.TpPause.Begin ? "begin" : (tp.Pause == TrackPoint.TpPause.True ? "yes" : (tp.Pause == TrackPoint.TpPause.End ? "end" : "begin/end"))));
                  break;
                case TrackColType.Pressure:
                  if (tp.Valid(TrackPoint.TpAttributes.Pressure)) {
                    items.Add(tp.Pressure.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.DistRel:
                  if (tp.Valid(TrackPoint.TpAttributes.DistRel)) {
                    items.Add(tp.DistRel.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.TimeDeltaRel:
                  if (tp.Valid(TrackPoint.TpAttributes.TimeDeltaRel)) {
                    // Written as total seconds, for example a 1.5-second gap formatted with "0.0"
                    // gives "1.5".
                    items.Add(tp.TimeDeltaRel.TotalSeconds.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Temperature:
                  if (tp.Valid(TrackPoint.TpAttributes.Temperature)) {
                    items.Add(tp.Temperature.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.AccRel:
                  if (tp.Valid(TrackPoint.TpAttributes.AccRel)) {
                    items.Add(tp.AccRel.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Waypoint:
                  if (tp.Valid(TrackPoint.TpAttributes.Waypoint)) {
                    // "1"/"0" rather than True/False, which GetBool reads back.
                    items.Add(tp.IsWaypoint ? "1" : "0");
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.DistVert:
                  if (tp.Valid(TrackPoint.TpAttributes.DistVert)) {
                    items.Add(tp.DistVert.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SpeedVert:
                  if (tp.Valid(TrackPoint.TpAttributes.SpeedVert)) {
                    items.Add(tp.SpeedVert.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.AccVert:
                  if (tp.Valid(TrackPoint.TpAttributes.AccVert)) {
                    items.Add(tp.AccVert.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.FixMode:
                  if (tp.Valid(TrackPoint.TpAttributes.FixMode)) {
                    // Uses the spellings GetFixMode recognises. Only the final "n/a", for a value
                    // outside the listed modes, would not read back.
                    items.Add(tp.FixMode == TrackPoint.TpFixMode.NoFix ? "No Fix" : (tp.FixMode == TrackPoint.TpFixMode.TwoD ? "2D" : (tp.FixMode == TrackPoint.TpFixMode.ThreeD ? "3D" : (tp.FixMode == TrackPoint.TpFixMode.DGPS ? "DGPS" : (tp.FixMode == TrackPoint.TpFixMode.PPS ? "PPS" : (tp.FixMode == TrackPoint.TpFixMode.Unknown ? "Unknown" : "n/a"))))));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.PDOP:
                  if (tp.Valid(TrackPoint.TpAttributes.PDOP)) {
                    items.Add(tp.Pdop.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.HDOP:
                  if (tp.Valid(TrackPoint.TpAttributes.HDOP)) {
                    items.Add(tp.Hdop.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.VDOP:
                  if (tp.Valid(TrackPoint.TpAttributes.VDOP)) {
                    items.Add(tp.Vdop.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.Geoid:
                  if (tp.Valid(TrackPoint.TpAttributes.Geoid)) {
                    items.Add(tp.Geoid.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SatsInView:
                  if (tp.Valid(TrackPoint.TpAttributes.SatsInView)) {
                    items.Add(tp.SatsInView.ToString(ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SatsInUse:
                  if (tp.Valid(TrackPoint.TpAttributes.SatsInUse)) {
                    items.Add(tp.SatsInUse.ToString(ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SatsUsed:
                  if (tp.Valid(TrackPoint.TpAttributes.SatsUsed)) {
                    // Joins with ':' as ParseLine expects: [3, 7, 12] gives "3:7:12".
                    string str = "";
                    foreach (int x in tp.SatsUsed) {
                      str = String.Format("{0}{1}{2}", str, (str.Equals(String.Empty) ? "" : ":"), x);
                    }
                    items.Add(str);
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
                case TrackColType.SpeedOrig:
                  if (tp.Valid(TrackPoint.TpAttributes.SpeedOrig)) {
                    items.Add(tp.SpeedOrig.ToString(format, ci));
                  }
                  else {
                    items.Add(opts.naString);
                  }
                  break;
              }
            }
          }



          // cleanup, create csv-strings
          sb.Length = 0;
          // Items are joined with csvSep. The builder is cleared first because it also held the
          // header.
          foreach (String item in items) {
            sb.Append((sb.Length <= 0 ? "" : csvSep) + item);
          }

          // A row that produced no text, for example when no column is checked, is not written, so
          // no blank lines appear.
          if (sb.Length > 0) {
            sw.WriteLine(sb.ToString());
          }

        }
      }

      // True after all points are written, including a track with no points, which yields at most
      // the header line.
      return true;
    }
    #endregion
  }
}
