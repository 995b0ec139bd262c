/*
 * Options of the CSV reader and writer. The reader splits lines with csvSep (or detects it from the
 * header), pairs the fields with readTrackColList or, when colMode is not AsDefined, with the
 * columns found in the header by the patterns of readCsvDict, and shifts local times by
 * useTimeOffset unless useTimeUTC. The writer writes the columns chosen by colMode with the header
 * and .NET format string of writeCsvDict, numbers in culture and positions in posFormat. The
 * options are kept in the section "CSV"; GetOptions always returns a fresh copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace IXRIMEX
{
	/// <summary>
	/// Which columns are read (AsDefined, AllColumns from the header) or written (ColumnsWithData,
	/// GarminCSV, ShownColumns; any other mode writes writeTrackColList).
	/// </summary>
	public enum FileCSVColMode
	{
		AsDefined,
		AllColumns,
		ColumnsWithData,
		GarminCSV,
		ShownColumns
	}

	public class FileCSVOptions
	{
		private const string section = "CSV";

		public string csvSep;
		public bool readAutoCsvSep;
		public Dictionary<TrackColType, List<string>> readCsvDict;
		public TrackColList readTrackColList;
		public FileCSVColMode colMode;
		public bool useTimeUTC;
		public TimeSpan useTimeOffset;
		public CultureInfo culture;
		public TrackColList writeTrackColList;
		public bool withHeader;
		public Dictionary<TrackColType, FileCSVElement> writeCsvDict;
		public string naString;
		public CoordFormat posFormat;

		/// <summary>
		/// Creates the default options.
		/// </summary>
		public FileCSVOptions()
		{
			csvSep = ",";
			readAutoCsvSep = true;
			colMode = FileCSVColMode.AllColumns;
			useTimeUTC = true;
			useTimeOffset = TimeSpan.Zero;
			culture = CultureInfo.InvariantCulture;
			withHeader = true;
			naString = "";
			posFormat = CoordFormat.Decimal;
			readTrackColList = GetImportTcTypeList();
			writeTrackColList = TrackColList.Default();

			readCsvDict = new Dictionary<TrackColType, List<string>>();
			foreach (TrackCol tc in GetImportTcTypeList()) {
				readCsvDict[tc.Type] = new List<string>();
			}
			// The first type in this order whose pattern matches takes the field, so the more
			// specific patterns come first.
			readCsvDict[TrackColType.N_S].AddRange(new string[] { "^N/S$", "^NS$" });
			readCsvDict[TrackColType.E_W].AddRange(new string[] { "^E/W$", "^EW$" });
			readCsvDict[TrackColType.DateTime].AddRange(new string[] { "date.*time", "timestamp" });
			readCsvDict[TrackColType.Date].Add("date");
			readCsvDict[TrackColType.Time].Add("time");
			readCsvDict[TrackColType.Latitude].AddRange(new string[] { "^lat" });
			readCsvDict[TrackColType.Longitude].AddRange(new string[] { "^lon", "^lng" });
			readCsvDict[TrackColType.Altitude].AddRange(new string[] { "(?<!baro)alt", "height", "ele" });
			readCsvDict[TrackColType.Name].AddRange(new string[] { "name", "^tag$" });
			readCsvDict[TrackColType.Waypoint].AddRange(new string[] { "waypoint", "^wp" });
			readCsvDict[TrackColType.HeartRate].AddRange(new string[] { "heart", "^hr$" });
			readCsvDict[TrackColType.Temperature].Add("temp");
			readCsvDict[TrackColType.Pressure].AddRange(new string[] { "press", "baro(?!alt)" });
			readCsvDict[TrackColType.FixMode].Add("fix");
			readCsvDict[TrackColType.SatsInView].AddRange(new string[] { "in.?view" });
			readCsvDict[TrackColType.SatsInUse].AddRange(new string[] { "in.?use" });
			readCsvDict[TrackColType.SatsUsed].AddRange(new string[] { "sats.?used" });
			readCsvDict[TrackColType.PDOP].Add("pdop");
			readCsvDict[TrackColType.HDOP].Add("hdop");
			readCsvDict[TrackColType.VDOP].Add("vdop");
			readCsvDict[TrackColType.Geoid].Add("geoid");

			writeCsvDict = new Dictionary<TrackColType, FileCSVElement>();
			foreach (TrackColType t in Enum.GetValues(typeof(TrackColType))) {
				writeCsvDict[t] = new FileCSVElement(TrackCol.TcName(t), "0.##");
			}
			writeCsvDict[TrackColType.Index] = new FileCSVElement("Index", "0");
			writeCsvDict[TrackColType.DateTime] = new FileCSVElement("Date/Time", "yyyy-MM-dd HH:mm:ss");
			writeCsvDict[TrackColType.Date] = new FileCSVElement("Date", "yyyy-MM-dd");
			writeCsvDict[TrackColType.Time] = new FileCSVElement("Time", "HH:mm:ss");
			writeCsvDict[TrackColType.Latitude] = new FileCSVElement("Latitude", "");
			writeCsvDict[TrackColType.Longitude] = new FileCSVElement("Longitude", "");
			writeCsvDict[TrackColType.TimeDeltaRel] = new FileCSVElement(TrackCol.TcName(TrackColType.TimeDeltaRel), "0.###");
			writeCsvDict[TrackColType.PDOP] = new FileCSVElement("PDOP", "0.0#");
			writeCsvDict[TrackColType.HDOP] = new FileCSVElement("HDOP", "0.0#");
			writeCsvDict[TrackColType.VDOP] = new FileCSVElement("VDOP", "0.0#");
		}

		/// <summary>
		/// Every column type the reader can parse, plus UNDEF for a column that is skipped.
		/// </summary>
		public static TrackColList GetImportTcTypeList()
		{
			return new TrackColList(new TrackColType[] {
				TrackColType.DateTime, TrackColType.Date, TrackColType.Time, TrackColType.Latitude,
				TrackColType.N_S, TrackColType.Longitude, TrackColType.E_W, TrackColType.Altitude,
				TrackColType.Name, TrackColType.Waypoint, TrackColType.HeartRate, TrackColType.Temperature,
				TrackColType.Pressure, TrackColType.FixMode, TrackColType.SatsInView, TrackColType.SatsInUse,
				TrackColType.SatsUsed, TrackColType.PDOP, TrackColType.HDOP, TrackColType.VDOP,
				TrackColType.Geoid, TrackColType.UNDEF });
		}

		/// <summary>
		/// The fixed columns of a Garmin CSV export.
		/// </summary>
		public static TrackColList GetExportTcTypeList()
		{
			return new TrackColList(new TrackColType[] {
				TrackColType.Latitude, TrackColType.Longitude, TrackColType.Altitude,
				TrackColType.DateTime, TrackColType.Name });
		}

		/// <summary>
		/// Reads the stored options over the defaults into a new object.
		/// </summary>
		public static FileCSVOptions GetOptions()
		{
			FileCSVOptions o = new FileCSVOptions();
			o.csvSep = OptionManager.GetVal(section, "CsvSep", o.csvSep);
			o.readAutoCsvSep = OptionManager.GetVal(section, "ReadAutoCsvSep", o.readAutoCsvSep);
			o.colMode = (FileCSVColMode)OptionManager.GetValEnum(section, "ColMode", typeof(FileCSVColMode), o.colMode);
			o.useTimeUTC = OptionManager.GetVal(section, "UseTimeUTC", o.useTimeUTC);
			o.useTimeOffset = TimeSpan.FromMinutes(OptionManager.GetVal(section, "UseTimeOffset", 0));
			o.culture = CultureInfo.GetCultureInfo(OptionManager.GetVal(section, "Culture", o.culture.Name));
			o.withHeader = OptionManager.GetVal(section, "WithHeader", o.withHeader);
			o.naString = OptionManager.GetVal(section, "NaString", o.naString);
			o.posFormat = CoordFormat.FromOptionName(OptionManager.GetVal(section, "PosFormat", o.posFormat.ToOptionName()));
			string s = OptionManager.GetVal(section, "ReadColumns", "");
			if (s != "")
				o.readTrackColList = new TrackColList(s);
			s = OptionManager.GetVal(section, "WriteColumns", "");
			if (s != "")
				o.writeTrackColList = new TrackColList(s);
			foreach (TrackColType t in new List<TrackColType>(o.readCsvDict.Keys)) {
				o.readCsvDict[t] = OptionManager.GetVal(section, "Read" + t, o.readCsvDict[t]);
			}
			foreach (TrackColType t in new List<TrackColType>(o.writeCsvDict.Keys)) {
				o.writeCsvDict[t] = new FileCSVElement(OptionManager.GetVal(section, "Write" + t, o.writeCsvDict[t].ToStringList()));
			}
			return o;
		}

		/// <summary>
		/// Stores the options.
		/// </summary>
		public static void SetOptions(FileCSVOptions o)
		{
			OptionManager.SetVal(section, "CsvSep", o.csvSep);
			OptionManager.SetVal(section, "ReadAutoCsvSep", o.readAutoCsvSep);
			OptionManager.SetVal(section, "ColMode", o.colMode.ToString());
			OptionManager.SetVal(section, "UseTimeUTC", o.useTimeUTC);
			OptionManager.SetVal(section, "UseTimeOffset", (int)o.useTimeOffset.TotalMinutes);
			OptionManager.SetVal(section, "Culture", o.culture.Name);
			OptionManager.SetVal(section, "WithHeader", o.withHeader);
			OptionManager.SetVal(section, "NaString", o.naString);
			OptionManager.SetVal(section, "PosFormat", o.posFormat.ToOptionName());
			OptionManager.SetVal(section, "ReadColumns", o.readTrackColList.ToString());
			OptionManager.SetVal(section, "WriteColumns", o.writeTrackColList.ToString());
			foreach (KeyValuePair<TrackColType, List<string>> kv in o.readCsvDict) {
				OptionManager.SetVal(section, "Read" + kv.Key, kv.Value);
			}
			foreach (KeyValuePair<TrackColType, FileCSVElement> kv in o.writeCsvDict) {
				OptionManager.SetVal(section, "Write" + kv.Key, kv.Value.ToStringList());
			}
		}
	}
}
