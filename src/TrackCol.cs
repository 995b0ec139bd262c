/*
 * Maps each column type to a caption that is built once in the static constructor, and keeps an
 * ordered list of columns, each with an on/off display state. TrackColList round-trips through a
 * text form of entries joined by '|', where each entry holds the enum name and the state separated
 * by '&'. ToString writes this text and the string constructor reads it back. A null or empty text
 * gives every enum value switched on, as Default() does, except that Default() leaves out UNDEF.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX {
	/// <summary>
	/// describes tracks column
	/// </summary>
	public class TrackCol {
		// the declaring type, passed to the localization
		static private Type cls = typeof(TrackCol);

		// list of testual names of the column types
		static private Dictionary<TrackColType, string> tcNames = new Dictionary<TrackColType, string>();

		/// <summary>
		/// init static fields
		/// </summary>
		static TrackCol() {
			// Each type may be added only once, because Dictionary.Add throws on a duplicate key
			// and that would fail the static constructor, leaving TrackCol unusable. A type that
			// is not added here makes Name and TcName throw KeyNotFoundException. UNDEF gets a
			// caption too, so the columns made by the string constructor's all-values fallback can
			// still be named.
			tcNames.Add(TrackColType.Index, Lang.LocStr(cls, "Index", "Index"));
			tcNames.Add(TrackColType.Waypoint, Lang.LocStr(cls, "WP?", "WP?"));
			tcNames.Add(TrackColType.Pause, Lang.LocStr(cls, "Pause?", "Pause?"));
			tcNames.Add(TrackColType.DateTime, Lang.LocStr(cls, "Date/Time", "Date/Time"));
			tcNames.Add(TrackColType.Date, Lang.LocStr(cls, "Date", "Date"));
			tcNames.Add(TrackColType.Time, Lang.LocStr(cls, "Time", "Time"));
			tcNames.Add(TrackColType.Latitude, Lang.LocStr(cls, "Latitude", "Latitude"));
			tcNames.Add(TrackColType.N_S, Lang.LocStr(cls, "N/S", "N/S"));
			tcNames.Add(TrackColType.Longitude, Lang.LocStr(cls, "Longitude", "Longitude"));
			tcNames.Add(TrackColType.E_W, Lang.LocStr(cls, "E/W", "E/W"));
			tcNames.Add(TrackColType.Altitude, Lang.LocStr(cls, "Alt [m (MSL)]", "Alt [m (MSL)]"));
			tcNames.Add(TrackColType.BaroAlt, Lang.LocStr(cls, "BaroAlt [m]", "BaroAlt [m]"));
			tcNames.Add(TrackColType.TimeDeltaRel, Lang.LocStr(cls, "TimeDeltaRel [s]", "TimeDeltaRel [s]"));
			tcNames.Add(TrackColType.DistRel, Lang.LocStr(cls, "DistRel [m]", "DistRel [m]"));
			tcNames.Add(TrackColType.DistAbs, Lang.LocStr(cls, "DistAbs [m]", "DistAbs [m]"));
			tcNames.Add(TrackColType.SpeedRel, Lang.LocStr(cls, "SpeedRel [km/h]", "SpeedRel [km/h]"));
			tcNames.Add(TrackColType.SpeedOrig, Lang.LocStr(cls, "Orig. Speed [km/h]", "Orig. Speed [km/h]"));
			tcNames.Add(TrackColType.AccRel, Lang.LocStr(cls, "Accel [m/s2]", "Accel [m/s2]"));
			tcNames.Add(TrackColType.DistVert, Lang.LocStr(cls, "DistVert [m]", "DistVert [m]"));
			tcNames.Add(TrackColType.SpeedVert, Lang.LocStr(cls, "SpeedVert [km/h]", "SpeedVert [km/h]"));
			tcNames.Add(TrackColType.AccVert, Lang.LocStr(cls, "AccVert [m/s2]", "AccVert [m/s2]"));
			tcNames.Add(TrackColType.Course, Lang.LocStr(cls, "Course [°]", "Course [°]"));
			tcNames.Add(TrackColType.Slope, Lang.LocStr(cls, "Slope [%]", "Slope [%]"));
			tcNames.Add(TrackColType.Temperature, Lang.LocStr(cls, "Temp [°C]", "Temp [°C]"));
			tcNames.Add(TrackColType.Pressure, Lang.LocStr(cls, "Press [hPa]", "Press [hPa]"));
			tcNames.Add(TrackColType.HeartRate, Lang.LocStr(cls, "HeartRate [bpm]", "HeartRate [bpm]"));
			tcNames.Add(TrackColType.Name, Lang.LocStr(cls, "Name", "Name"));
			tcNames.Add(TrackColType.FixMode, Lang.LocStr(cls, "FIX", "FIX"));
			tcNames.Add(TrackColType.SatsInView, Lang.LocStr(cls, "SatsInView", "SatsInView"));
			tcNames.Add(TrackColType.SatsInUse, Lang.LocStr(cls, "SatsInUse", "SatsInUse"));
			tcNames.Add(TrackColType.SatsUsed, Lang.LocStr(cls, "SatsUsed", "SatsUsed"));
			tcNames.Add(TrackColType.PDOP, Lang.LocStr(cls, "PDOP", "PDOP"));
			tcNames.Add(TrackColType.HDOP, Lang.LocStr(cls, "HDOP", "HDOP"));
			tcNames.Add(TrackColType.VDOP, Lang.LocStr(cls, "VDOP", "VDOP"));
			tcNames.Add(TrackColType.Geoid, Lang.LocStr(cls, "Geoid Sep. [m]", "Geoid Sep. [m]"));
			tcNames.Add(TrackColType.UNDEF, Lang.LocStr(cls, "Undefined Column", "Undefined Column"));
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="tcType">type of track column</param>
		/// <param name="tcChecked">state of track column</param>
		public TrackCol(TrackColType tcType, bool tcChecked) {
			type = tcType;
			isChecked = tcChecked;
		}

		/// <summary>
		/// type of track column
		/// </summary>
		public TrackColType Type {
			get { return type; }
		}
		/// <summary>
		/// Set only by the constructor, so a column's type never changes; IsChecked is the only
		/// state that can change.
		/// </summary>
		private TrackColType type;

		/// <summary>
		/// state of the track column
		/// </summary>
		public bool IsChecked {
			get { return isChecked; }
			set { isChecked = value; }
		}
		private bool isChecked;

		/// <summary>
		/// testual name of column type
		/// </summary>
		public string Name {
			get { return tcNames[type]; }
		}
		/// <summary>
		/// Static lookup of the same caption without needing an instance; it throws
		/// KeyNotFoundException for a type the static constructor did not add.
		/// </summary>
		public static string TcName(TrackColType tcType) {
			return tcNames[tcType];
		}

		/// <summary>
		/// string representation of an instance
		/// </summary>
		/// <returns>name of track column type</returns>
		public override string ToString() {
			// Returning the caption lets list controls show the column by its caption rather than
			// by its enum name.
			return Name;
		}

		/// <summary>
		/// array with all column types from the dictionary
		/// </summary>
		public static TrackColType[] Types {
			get {
				// Copies the dictionary keys into a fresh array, so callers may change the result
				// without touching tcNames. The order follows the dictionary's key enumeration.
				TrackColType[] colTypes = new TrackColType[tcNames.Count];
				int i = 0;
				foreach (TrackColType colType in tcNames.Keys)
					colTypes[i++] = colType;
				return colTypes;
			}
		}
	}

	/// <summary>
	/// this class contains a list of track column types to be displayed
	/// </summary>
	public class TrackColList {
		private List<TrackCol> tcList;	// the list of track column types

		/// <summary>
		/// default construtor
		/// </summary>
		public TrackColList() {
			tcList = new List<TrackCol>();
		}

		/// <summary>
		/// constructor, samples all columns to be displayed
		/// </summary>
		public TrackColList(IEnumerable<TrackColType> ienum)
			: this() {
			tcList.Clear();
			// Each type from ienum becomes a column switched on, in the order given, and duplicate
			// types are kept.
			foreach (TrackColType tct in ienum)
				tcList.Add(new TrackCol(tct, true));
		}

		/// <summary>
		/// string constructor
		/// </summary>
		/// <param name="str">string representation of an instance</param>
		public TrackColList(string str)
			: this() {
			// A null or empty text falls back to every TrackColType value switched on, in enum
			// value order, and unlike Default() this includes UNDEF.
			if (str == null || str.Equals(string.Empty)) {
				TrackColType[] colTypes = (TrackColType[])Enum.GetValues(typeof(TrackColType));
				foreach (TrackColType colType in colTypes)
					tcList.Add(new TrackCol(colType, true));
				return;
			}
			// For example, "Index&True|Latitude&False" splits into two entries and yields Index
			// switched on and Latitude switched off.
			string[] colStrs = str.Split('|');
			foreach (string colStr in colStrs) {
				string[] colVals = colStr.Split('&');
				// An entry with an unknown enum name, with no '&' part (so colVals[1] is out of
				// range), or with a state that bool.Parse rejects throws and is skipped by the
				// empty catch. The remaining entries still load, and a text where every entry is
				// bad yields an empty list.
				try {
					TrackColType tct = (TrackColType)Enum.Parse(typeof(TrackColType), colVals[0]);
					bool isChecked = bool.Parse(colVals[1]);
					tcList.Add(new TrackCol(tct, isChecked));
				}
				catch { }
			}
		}

		/// <summary>
		/// the number of elements in the list
		/// </summary>
		public int Count {
			get { return tcList.Count; }
		}

		/// <summary>
		/// return an element by index
		/// </summary>
		/// <param name="idx">index of element</param>
		/// <returns>the requested element</returns>
		public TrackCol this[int idx] {
			get { return tcList[idx]; }
		}

		/// <summary>
		/// returns an element by column type
		/// </summary>
		/// <param name="tcType">the column type</param>
		/// <returns>the corresponding element or null, if it does not exist</returns>
		public TrackCol this[TrackColType tcType] {
			// Find returns the first column of that type, or null when none matches. The list may
			// hold the same type more than once.
			get { return tcList.Find(delegate(TrackCol tc) { return tc.Type == tcType; }); }
		}

		/// <summary>
		/// method which returns an enumeration of this list (used by foreach
		/// </summary>
		/// <returns></returns>
		public IEnumerator<TrackCol> GetEnumerator() {
			return tcList.GetEnumerator();
		}

		/// <summary>
		/// string representation of this instance
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			string str = "";
			foreach (TrackCol tc in tcList)
				str += string.Format("{0}{1}&{2}", str == "" ? "" : "|", tc.Type.ToString(), tc.IsChecked.ToString());
			return str;
		}

		/// <summary>
		/// checks if the list contains a column type
		/// </summary>
		/// <param name="tcType">the column type to check</param>
		/// <returns>true if contained, else false</returns>
		public bool Contains(TrackColType tcType) {
			// Linear scan, giving the same answer as this[tcType] != null.
			foreach (TrackCol tc in tcList)
				if (tc.Type == tcType)
					return true;
			return false;
		}

		/// <summary>
		/// removes a column type from the list
		/// </summary>
		/// <param name="tcType">column type to remove</param>
		public void Remove(TrackColType tcType) {
			// Only the first matching column is removed, so a duplicate of that type stays in the
			// list.
			TrackCol tc = this[tcType];
			if (tc != null)
				tcList.Remove(tc);
		}

		/// <summary>
		/// adds a column type to the list
		/// </summary>
		/// <param name="tc">the track column to add</param>
		public void Add(TrackCol tc) {
			// No duplicate check is made, so the same type can be added twice.
			tcList.Add(tc);
		}
		/// <param name="tcType">column type to add</param>
		/// <param name="tcChecked">true, if the column type is to be displayed</param>
		public void Add(TrackColType tcType, bool tcChecked) {
			tcList.Add(new TrackCol(tcType, tcChecked));
		}

		/// <summary>
		/// returns a default track column list
		/// the default track column list contains all defined column types
		/// </summary>
		/// <returns>a default track column list</returns>
		public static TrackColList Default() {
			// Builds the list from the enum's values in value order, all switched on, skipping
			// UNDEF.
			TrackColList tcList = new TrackColList();
			TrackColType[] colTypes = (TrackColType[])Enum.GetValues(typeof(TrackColType));
			foreach (TrackColType colType in colTypes) {
				if (colType != TrackColType.UNDEF)
					tcList.Add(colType, true);
			}
			return tcList;
		}
	}
}
