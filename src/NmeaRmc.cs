/*
 * Renders one received positioning message as a table of name, value, unit and description, with
 * the raw sentence below and an age label above. Display is the single entry point. It colors the
 * age label, dispatches on the entry's name to a per-type method that splits the sentence into
 * fields and writes rows through AddLine, then blanks rows left over from a longer earlier
 * message. AddLine reuses existing ListView rows and marks changed cells red, but only once the
 * same entry has already been shown; Display records that by setting the entry's displayed flag
 * after the first render. SetHeader remembers the current column layout so columns are rebuilt
 * only when the layout changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using PublicDomain;

namespace IXRIMEX
{
	public partial class NmeaRMC : UserControl
	{
		/// <summary>
		/// Passed as the first argument to every Lang.LocStr call in this class.
		/// </summary>
		private static Type cls = typeof(NmeaRMC);

		/// <summary>
		/// Colors for the age label and the title: active when the entry was updated within 1.5
		/// seconds, old when it is older, never when nothing has arrived.
		/// </summary>
		Color colorActive = Color.Green;
		Color colorOld = Color.Red;
		Color colorNever = Color.Black;
		/// <summary>
		/// Cell text colors: changed marks a value that differs from the previous render of the
		/// same entry, and unchanged is also the color a highlight falls back to.
		/// </summary>
		Color colorChanged = Color.Red;
		Color colorUnchanged = Color.Black;

		/// <summary>
		/// Column layouts: GpDEFAULT is name/value/unit/description, GpGSV is a satellite table and
		/// GpTXT is date/message. None only exists so that the first SetHeader call always builds
		/// the columns.
		/// </summary>
		private enum HeaderStyle { None, GpDEFAULT, GpTXT, GpGSV }
		private HeaderStyle curHeaderStyle;
		/// <summary>
		/// Entry of the last Display call; AddLine reads its displayed flag to decide whether
		/// highlighting applies.
		/// </summary>
		private MainForm.TvNmeaEntry curEntry;

		public NmeaRMC()
		{
			InitializeComponent();
			// Clears the placeholder texts set by the designer.
			tbDetails.Text = "";
			labTitle.Text = "";
			labTime.Text = "";
			// Starting from None makes the first SetHeader request differ from the current style,
			// so the columns get built.
			curHeaderStyle = HeaderStyle.None;
			curEntry = null;
		}

		/// <summary>
		/// Blanks every cell but keeps the rows and columns, so later renders can update them in
		/// place; the header falls back to the default layout.
		/// </summary>
		public void Clear()
		{
			int i;
			foreach (ListViewItem item in lvDetails.Items)
			{
				for (i = 0; i < item.SubItems.Count; i++)
				{
					item.SubItems[i].Text = "";
				}
			}

			SetHeader(HeaderStyle.GpDEFAULT);
			tbDetails.Text = "";
			labTitle.Text = "";
			labTime.Text = "";
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Forces a full repaint of the control after the base resize handling.
			this.Refresh();
		}

		/// <summary>
		/// Writes the values into row 'row', one per column, either by updating an existing
		/// ListView item or by appending a new one. Callers pass consecutive row numbers starting
		/// at 0, so row equals Items.Count whenever a new item is needed.
		/// </summary>
		private void AddLine(int row, params string[] values)
		{
			bool allEmpty = true;
			foreach (string val in values) { if (val.Length > 0) { allEmpty = false; break; } }
			// When every value is empty, the row is left untouched.
			if (allEmpty) { return; }

			// Column indexes that may be highlighted under the current layout: only the Value
			// column 1 for GpDEFAULT, all four for GpGSV, both for GpTXT, and none otherwise.
			int[] highlightColumns;
			switch (curHeaderStyle)
			{
				case HeaderStyle.GpDEFAULT: highlightColumns = new int[] { 1 }; break;
				case HeaderStyle.GpGSV: highlightColumns = new int[] { 0, 1, 2, 3 }; break;
				case HeaderStyle.GpTXT: highlightColumns = new int[] { 0, 1 }; break;
				default: highlightColumns = new int[] { }; break;
			}

			// There is no highlighting on an entry's first render, while displayed is still false,
			// because no earlier rendering of it exists. Later renders compare against whatever
			// text the row currently holds.
			bool isNew = (curEntry == null) || (curEntry.displayed == false);

			if (row < lvDetails.Items.Count)
			{
				for (int i = 0; i < values.Length; i++)
				{
					ListViewItem.ListViewSubItem si;
					// A row created under a narrower layout can have fewer subitems than there are
					// values, so missing subitems are added empty and then filled below.
					if (i >= lvDetails.Items[row].SubItems.Count)
					{
						si = new ListViewItem.ListViewSubItem(lvDetails.Items[row], "");
						lvDetails.Items[row].SubItems.Add(si);
					}
					else { si = lvDetails.Items[row].SubItems[i]; }

					// Only differing text is written. For example, a value going from "1.2" to
					// "1.3" on a later render of the same entry turns red under GpDEFAULT. On the
					// next render with the same text it is reset to the unchanged color, so a
					// highlight lasts one refresh.
					if (si.Text != values[i])
					{
						if ((isNew == false) && (Array.IndexOf<int>(highlightColumns, i) >= 0)) { si.ForeColor = colorChanged; }
						else { si.ForeColor = colorUnchanged; }
						si.Text = values[i];
					}
					else if (si.ForeColor != colorUnchanged)
					{
						si.ForeColor = colorUnchanged;
					}
				}
				// Subitems beyond the supplied values are blanked rather than removed, e.g.
				// columns 2 and 3 when a two-value text row reuses a four-column row.
				for (int i = values.Length; i < lvDetails.Items[row].SubItems.Count; i++)
				{
					if (lvDetails.Items[row].SubItems[i].Text != "") { lvDetails.Items[row].SubItems[i].Text = ""; }
				}
			}
			else
			{
				ListViewItem lvi = new ListViewItem(values[0]);
				// Needed so that the per-subitem ForeColor set below takes effect instead of the
				// item's own style.
				lvi.UseItemStyleForSubItems = false;
				// Column 0 is the item text from the constructor and keeps the default color; only
				// columns 1 onward are colored here.
				for (int i = 1; i < values.Length; i++)
				{
					if (i > 0) { lvi.SubItems.Add(values[i]); }
					if ((isNew == false) && (Array.IndexOf<int>(highlightColumns, i) >= 0)) { lvi.SubItems[i].ForeColor = colorChanged; }
					else { lvi.SubItems[i].ForeColor = colorUnchanged; }
				}
				lvDetails.Items.Add(lvi);
			}
		}

		/// <summary>
		/// Returns field idx, or "" when the sentence has fewer fields, so short or unparsed
		/// sentences yield blank values instead of an index exception.
		/// </summary>
		private string Item(string[] args, int idx)
		{
			if (idx >= args.Length) { return ""; }
			return args[idx];
		}

		/// <summary>
		/// Splits the sentence into fields and writes one row per field in sentence order, so field
		/// i lands on row i. Returns the row count, which Display uses to blank any rows beyond it.
		/// The other fixed-layout Display methods follow the same pattern.
		/// </summary>
		private int DisplayRMC(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			// Title text is fixed per message type; its color was already set by Display.
			labTitle.Text = "NMEA - GPRMC (Recommended Minimum Specific GNSS Data)";
			SetHeader(HeaderStyle.GpDEFAULT);

			// Raw sentence shown in the text box below the table.
			tbDetails.Text = entry.msg;

			int row = 0;
			int i = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, i++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Status", Item(args, i++), "", "A=Valid, V=Invalid" });
			AddLine(row++, new string[] { "Lat", Item(args, i++), "ddmm.mmmm", "Latitude" });
			AddLine(row++, new string[] { "Northing", Item(args, i++), "", "N=North, S=South" });
			AddLine(row++, new string[] { "Lon", Item(args, i++), "dddmm.mmmm", "Longitude" });
			AddLine(row++, new string[] { "Easting", Item(args, i++), "", "E=East, W=West" });
			AddLine(row++, new string[] { "SOG", Item(args, i++), "knots", "Speed Over Ground" });
			AddLine(row++, new string[] { "COG (true)", Item(args, i++), "°", "Course Over Ground (true)" });
			AddLine(row++, new string[] { "UTC Date", Item(args, i++), "ddmmyy", "UTC Date" });
			AddLine(row++, new string[] { "Magnetic Variation", Item(args, i++), "°", "Magnetic Variation" });
			AddLine(row++, new string[] { "Magnetic Easting", Item(args, i++), "", "E=East, W=West" });
			AddLine(row++, new string[] { "Mode Indicator", Item(args, i++), "", "A=Autonomous, D=Differential, E=Dead Reckoning, N=None" });

			return row;
		}

		/// <summary>
		/// Same pattern as DisplayRMC, with twelve fields running from the time through the geoid
		/// separation unit.
		/// </summary>
		private int DisplayGGA(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGGA (Global Positioning System Fix Data)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int i = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, i++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Lat", Item(args, i++), "ddmm.mmmm", "Latitude" });
			AddLine(row++, new string[] { "Northing", Item(args, i++), "", "N=North, S=South" });
			AddLine(row++, new string[] { "Lon", Item(args, i++), "dddmm.mmmm", "Lonitude" });
			AddLine(row++, new string[] { "Easting", Item(args, i++), "", "E=East, W=West" });
			AddLine(row++, new string[] { "Status", Item(args, i++), "", "0=Invalid, 1=2D/3D, 2=DGPS, 6=Dead Reckoning" });
			AddLine(row++, new string[] { "SVs Used", Item(args, i++), "", "Number of SVs used for Navigation" });
			AddLine(row++, new string[] { "HDOP", Item(args, i++), "", "Horizontal Dilution of Precision" });
			AddLine(row++, new string[] { "Alt (MSL)", Item(args, i++), "", "Altitude (above Mean Sea Level)" });
			AddLine(row++, new string[] { "Alt Unit", Item(args, i++), "", "M=Meters" });
			AddLine(row++, new string[] { "Geoid Sep.", Item(args, i++), "", "Geoid Separation = Alt(HAE) - Alt(MSL)" });
			AddLine(row++, new string[] { "Geoid Unit", Item(args, i++), "", "M=Meters" });

			return row;
		}

		/// <summary>
		/// Fields 0 and 1 are the two modes, fields 2 through 13 are twelve satellite ID slots, and
		/// fields 14 to 16 are the three DOP values.
		/// </summary>
		private int DisplayGSA(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGSA (GNSS DOP and Active Satellites)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "Op. Mode", Item(args, idx++), "", "M=Manual, A=Automatic 2D/3D" });
			AddLine(row++, new string[] { "Nav. Mode", Item(args, idx++), "", "1=No, 2=2D, 3=3D" });

			StringBuilder sb = new StringBuilder();
			// Starts at -1 so the count shows as empty, not 0, when no slot holds an ID.
			int cnt = -1;
			// Collects the non-empty slots into a comma-separated list; for example, slots "05"
			// and "12" with ten empty slots give "05,12" and cnt 2.
			for (; idx < 14; idx++)
			{
				if (Item(args, idx).Length > 0)
				{
					sb.AppendFormat("{0}{1}", (sb.Length > 0) ? "," : "", Item(args, idx));
					cnt = (cnt < 0) ? 1 : (cnt + 1);
				}
			}

			AddLine(row++, new string[] { "SVs Used", (cnt < 0) ? "" : cnt.ToString(), "", "Number of SVs used for Navigation" });
			AddLine(row++, new string[] { "Used SVs", sb.ToString(), "", "IDs of SVs used for Navigation" });

			// idx is 14 here no matter how many slots were filled, so the DOP rows always read
			// fields 14 to 16.
			AddLine(row++, new string[] { "PDOP", Item(args, idx++), "", "Positional Dilution of Precision" });
			AddLine(row++, new string[] { "HDOP", Item(args, idx++), "", "Horizontal Dilution of Precision" });
			AddLine(row++, new string[] { "VDOP", Item(args, idx++), "", "Vertical Dilution of Precision" });

			return row;
		}

		/// <summary>
		/// Merges up to four stored GSV pages into one table with one row per satellite. Each
		/// page's fields from index 3 onward come in blocks of four: ID, elevation, azimuth and
		/// signal/noise. Returns the number of satellites, which is also the row count.
		/// </summary>
		private int DisplayGSV(MainForm.TvNmeaEntry entry)
		{
			SetHeader(HeaderStyle.GpGSV);

			// Keyed by the satellite ID string, so rows come out in string order: IDs "3", "05"
			// and "12" are listed as "05", "12", "3".
			SortedDictionary<string, string[]> details = new SortedDictionary<string, string[]>();

			int nPages = 0;
			for (int i = 0; i < 4; i++)
			{
				// Pages are read in order; the first null or empty page ends the loop, and nPages
				// counts only the pages before it.
				if ((entry.gsvMsgs[i] == null) || (entry.gsvMsgs[i].Equals(String.Empty))) { break; }
				nPages++;
				string[] args = GetNmeaValues(entry.gsvMsgs[i]);
				int idx = 3;
				// C# evaluates arguments left to right, so the key is field idx, the next three
				// fields become its values, and idx ends at the next block. A block whose ID is
				// empty or already present leaves idx unchanged, so the remaining checks on that
				// page test the same field and add nothing more.
				if ((Item(args, idx).Length > 0) && (!details.ContainsKey(Item(args, idx)))) { details.Add(Item(args, idx++), new string[] { Item(args, idx++), Item(args, idx++), Item(args, idx++) }); }
				if ((Item(args, idx).Length > 0) && (!details.ContainsKey(Item(args, idx)))) { details.Add(Item(args, idx++), new string[] { Item(args, idx++), Item(args, idx++), Item(args, idx++) }); }
				if ((Item(args, idx).Length > 0) && (!details.ContainsKey(Item(args, idx)))) { details.Add(Item(args, idx++), new string[] { Item(args, idx++), Item(args, idx++), Item(args, idx++) }); }
				if ((Item(args, idx).Length > 0) && (!details.ContainsKey(Item(args, idx)))) { details.Add(Item(args, idx++), new string[] { Item(args, idx++), Item(args, idx++), Item(args, idx++) }); }
			}

			int row = 0;

			foreach (string key in details.Keys)
			{
				AddLine(row++, new string[] { key, details[key][0], details[key][1], details[key][2] });
			}

			int cnt = details.Keys.Count;
			labTitle.Text = "NMEA - GPGSV (GNSS Satellites in View): " + cnt.ToString() + " Sats, " + nPages.ToString() + " Pages";
			// The merged view has no single raw sentence, so the text box is cleared.
			tbDetails.Text = "";
			return cnt;
		}

		/// <summary>
		/// Shows one GSV sentence as three page-header fields followed by four satellite blocks
		/// separated by dashed rows. The page argument only feeds the title.
		/// </summary>
		private int DisplayGSVi(MainForm.TvNmeaEntry entry, int page)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGSV (GNSS Satellites in View) - Page " + page;
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "Num. of Pages", Item(args, idx++), "", "Number of GSV pages" });
			AddLine(row++, new string[] { "Page ID", Item(args, idx++), "", "GSV page ID" });
			AddLine(row++, new string[] { "SVs tracked", Item(args, idx++), "", "Number of SVs tracked" });

			// Separator rows count as rows, so this method always returns 23 (three header rows
			// plus four blocks of five).
			AddLine(row++, new string[] { "-------------", "------", "------", "------------------------" });
			AddLine(row++, new string[] { "SV ID", Item(args, idx++), "", "Satellite ID" });
			AddLine(row++, new string[] { "Elevation", Item(args, idx++), "°", "Elevation" });
			AddLine(row++, new string[] { "Azimuth", Item(args, idx++), "°", "Azimuth" });
			AddLine(row++, new string[] { "Singal/Noise", Item(args, idx++), "dBHz", "Signal to Noise Ratio" });

			AddLine(row++, new string[] { "-------------", "------", "------", "------------------------" });
			AddLine(row++, new string[] { "SVID", Item(args, idx++), "", "Satellite ID" });
			AddLine(row++, new string[] { "Elevation", Item(args, idx++), "°", "Elevation" });
			AddLine(row++, new string[] { "Azimuth", Item(args, idx++), "°", "Azimuth" });
			AddLine(row++, new string[] { "Singal/Noise", Item(args, idx++), "dBHz", "Signal to Noise Ratio" });

			AddLine(row++, new string[] { "-------------", "------", "------", "------------------------" });
			AddLine(row++, new string[] { "SV ID", Item(args, idx++), "", "Satellite ID" });
			AddLine(row++, new string[] { "Elevation", Item(args, idx++), "°", "Elevation" });
			AddLine(row++, new string[] { "Azimuth", Item(args, idx++), "°", "Azimuth" });
			AddLine(row++, new string[] { "Singal/Noise", Item(args, idx++), "dBHz", "Signal to Noise Ratio" });

			AddLine(row++, new string[] { "-------------", "------", "------", "------------------------" });
			AddLine(row++, new string[] { "SV ID", Item(args, idx++), "", "Satellite ID" });
			AddLine(row++, new string[] { "Elevation", Item(args, idx++), "°", "Elevation" });
			AddLine(row++, new string[] { "Azimuth", Item(args, idx++), "°", "Azimuth" });
			AddLine(row++, new string[] { "Singal/Noise", Item(args, idx++), "dBHz", "Signal to Noise Ratio" });
			return row;
		}

		/// <summary>
		/// Same pattern, with eight fields in sentence order.
		/// </summary>
		private int DisplayDTM(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPDTM (Datum Reference)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "Local Datum Code", Item(args, idx++), "", "W84=WGS84, 999=User Defined" });
			AddLine(row++, new string[] { "Local Datum Subcode", Item(args, idx++), "", "Subdivision Code, according to UBX Datum Table" });
			AddLine(row++, new string[] { "Latitude Offset", Item(args, idx++), "minutes", "Latitude offset in minutes" });
			AddLine(row++, new string[] { "Latitude Northing", Item(args, idx++), "N/S", "N=North, S=South" });
			AddLine(row++, new string[] { "Longitude Offset", Item(args, idx++), "minutes", "Longitude Offset in minutes" });
			AddLine(row++, new string[] { "Longitude Easting", Item(args, idx++), "E/W", "E=East, W=West" });
			AddLine(row++, new string[] { "Altitude Offset", Item(args, idx++), "m", "Altitude Offset in meters" });
			AddLine(row++, new string[] { "Reference Code", Item(args, idx++), "", "W84=WGS84" });
			return row;
		}

		/// <summary>
		/// Nine fields: course true and magnetic with their unit letters, speed in knots and in
		/// km/h with their unit letters, then the mode.
		/// </summary>
		private int DisplayVTG(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPVTG (Course Over Ground and Ground Speed)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "COG (true)", Item(args, idx++), "°", "Course Over Ground (true)" });
			AddLine(row++, new string[] { "COG Unit", Item(args, idx++), "", "T=True course" });
			AddLine(row++, new string[] { "COG (magnetic)", Item(args, idx++), "°", "Course Over Ground (magnetic)" });
			AddLine(row++, new string[] { "COG Unit", Item(args, idx++), "", "M=Magnetic course" });
			AddLine(row++, new string[] { "SOG", Item(args, idx++), "knots", "Speed Over Ground" });
			AddLine(row++, new string[] { "SOG Unit", Item(args, idx++), "", "N=knots" });
			AddLine(row++, new string[] { "SOG", Item(args, idx++), "km/h", "Speed Over Ground" });
			AddLine(row++, new string[] { "SOG Unit", Item(args, idx++), "", "K=km/h" });
			AddLine(row++, new string[] { "Mode Indicator", Item(args, idx++), "", "A=Autonomous, D=Differential, E=Dead Reckoning, N=None" });
			return row;
		}

		/// <summary>
		/// Same pattern, with eight fields from the time through the bias standard deviation.
		/// </summary>
		private int DisplayGBS(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGBS (GNSS Satellite Fault Detection)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, idx++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Error Latitude", Item(args, idx++), "m", "Expected error in latitude (north) direction" });
			AddLine(row++, new string[] { "Error Longitude", Item(args, idx++), "m", "Expected error in longitude (east) direction" });
			AddLine(row++, new string[] { "Error Altitude", Item(args, idx++), "m", "Expected error in altitude" });
			AddLine(row++, new string[] { "Failed SV", Item(args, idx++), "", "SV ID of most probably failed SV" });
			AddLine(row++, new string[] { "Missed Det.", Item(args, idx++), "%", "Probability of missed detection" });
			AddLine(row++, new string[] { "Bias Estimation", Item(args, idx++), "m", "Estimated Bias on most likely failed satellite" });
			AddLine(row++, new string[] { "Bias StdDev", Item(args, idx++), "", "Standard deviation of Bias Estimation" });
			return row;
		}

		/// <summary>
		/// Same pattern, with seven fields; here the position comes before the time.
		/// </summary>
		private int DisplayGLL(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGLL (Geagraphic Position- Latitude/Longitude)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "Lat", Item(args, idx++), "ddmm.mmmm", "Latitude" });
			AddLine(row++, new string[] { "Northing", Item(args, idx++), "", "N=North, S=South" });
			AddLine(row++, new string[] { "Lon", Item(args, idx++), "dddmm.mmmm", "Lonitude" });
			AddLine(row++, new string[] { "Easting", Item(args, idx++), "", "E=East, W=West" });
			AddLine(row++, new string[] { "UTC Time", Item(args, idx++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Status", Item(args, idx++), "", "A=Valid, V=Invalid" });
			AddLine(row++, new string[] { "Mode Indicator", Item(args, idx++), "", "A=Autonomous, D=Differential, E=Dead Reckoning, N=None" });
			return row;
		}

		/// <summary>
		/// Two fields, then twelve residual rows that read fields 2 through 13.
		/// </summary>
		private int DisplayGRS(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGRS (GNSS Range Residuals)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, idx++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Mode", Item(args, idx++), "", "0=residuals were used to calc position 1=residuals were recomputed after nav" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			AddLine(row++, new string[] { "Range residual", Item(args, idx++), "m", "Range residual used in navigation solution" });
			return row;
		}

		/// <summary>
		/// Same pattern, with eight fields.
		/// </summary>
		private int DisplayGST(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPGST (GNSS Pseudorange Error Statistics)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, idx++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "RMS", Item(args, idx++), "", "RMS value of the standard deviation of the range inputs to the navigation process" });
			AddLine(row++, new string[] { "StdDev Major", Item(args, idx++), "m", "Standard deviation of semi-major axis of error ellipse" });
			AddLine(row++, new string[] { "StdDev Minor", Item(args, idx++), "m", "Standard deviation of semi-minor axis of error ellipse" });
			AddLine(row++, new string[] { "Orientation", Item(args, idx++), "°", "Orientation of semi-major axis of error ellipse" });
			AddLine(row++, new string[] { "StdDev Latitude", Item(args, idx++), "m", "Standard deviation of latitude error" });
			AddLine(row++, new string[] { "StdDev Longitude", Item(args, idx++), "m", "Standard deviation of longitude error" });
			AddLine(row++, new string[] { "StdDev Altitude", Item(args, idx++), "m", "Standard deviation of altitude error" });
			return row;
		}

		/// <summary>
		/// Same pattern, with six fields from the time through the zone minutes.
		/// </summary>
		private int DisplayZDA(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - GPZDA (Date & TIme)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "UTC Time", Item(args, idx++), "hhmmss.sss", "UTC Time" });
			AddLine(row++, new string[] { "Day", Item(args, idx++), "", "UTC day" });
			AddLine(row++, new string[] { "Month", Item(args, idx++), "", "UTC month" });
			AddLine(row++, new string[] { "Year", Item(args, idx++), "", "UTC year" });
			AddLine(row++, new string[] { "Local zone hours", Item(args, idx++), "", "Local time zone hours [-13...+13]" });
			AddLine(row++, new string[] { "Local zone minutes", Item(args, idx++), "", "Local zone minutes [00..59]" });
			return row;
		}

		/// <summary>
		/// Same pattern, with four fields.
		/// </summary>
		private int DisplayIISMD(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "EvmeTix - IISMD (EvmeTix WSG1000 specific infos)";
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			int row = 0;
			int idx = 0;
			AddLine(row++, new string[] { "Course (mag)", Item(args, idx++), "°", "Course over ground (magnetic)" });
			AddLine(row++, new string[] { "Air Pressure", Item(args, idx++), "hPa", "Barometric Air Pressure" });
			AddLine(row++, new string[] { "Altitude", Item(args, idx++), "m", "Barometric Altitude" });
			AddLine(row++, new string[] { "Temperature", Item(args, idx++), "°C", "Temperature" });
			return row;
		}

		/// <summary>
		/// Writes one row per message held in entry.messages, with the time in column 0 and the
		/// text in column 1; entry.msg is not used. Returns the message count.
		/// </summary>
		private int DisplayTXT(MainForm.TvNmeaEntry entry)
		{
			labTitle.Text = "NMEA - GPTXT (Text Message)";
			SetHeader(HeaderStyle.GpTXT);

			// The messages are shown in the table, so the raw text box is cleared.
			tbDetails.Text = "";

			for (int i = 0; i < entry.messages.Count; i++)
			{
				AddLine(i, new string[] { entry.messages[i].date.ToString(), entry.messages[i].msg });
			}

			return entry.messages.Count;
		}

		/// <summary>
		/// Same two-column listing as DisplayTXT, used for error messages.
		/// </summary>
		private int DisplayERROR(MainForm.TvNmeaEntry entry)
		{
			labTitle.Text = "ERROR - ERROR (Erroneous Messages received from Device)";
			SetHeader(HeaderStyle.GpTXT);

			tbDetails.Text = "";

			for (int i = 0; i < entry.messages.Count; i++)
			{
				// Replace removes every occurrence of "$ERROR," in the text, not only a leading
				// one.
				AddLine(i, new string[] { entry.messages[i].date.ToString(), entry.messages[i].msg.Replace("$ERROR,", "") });
			}

			return entry.messages.Count;
		}

		/// <summary>
		/// Fallback for sentence names without a dedicated layout: one "Arg n" row per field,
		/// titled with the sentence name.
		/// </summary>
		private int DisplayUnknown(MainForm.TvNmeaEntry entry)
		{
			string[] args = GetNmeaValues(entry.msg);

			labTitle.Text = "NMEA - " + GetNmeaName(entry.msg);
			SetHeader(HeaderStyle.GpDEFAULT);

			tbDetails.Text = entry.msg;

			for (int i = 0; i < args.Length; i++)
			{
				AddLine(i, new string[] { "Arg " + i.ToString(), args[i] });
			}

			return args.Length;
		}

		/// <summary>
		/// Adds placeholder columns up to cols and removes surplus ones from the end; callers set
		/// the header texts right after.
		/// </summary>
		private void CheckColumns(ListView lv, int cols)
		{
			for (int i = lv.Columns.Count; i < cols; i++)
			{
				lv.Columns.Add("Column");
			}
			while (lv.Columns.Count > cols)
			{
				lv.Columns.RemoveAt(lv.Columns.Count - 1);
			}
		}

		/// <summary>
		/// Rebuilds the columns only when style differs from curHeaderStyle, so repeated renders
		/// with the same layout leave the headers and widths alone. A request for None changes
		/// nothing.
		/// </summary>
		private void SetHeader(HeaderStyle style)
		{
			if ((style == HeaderStyle.GpDEFAULT) && (curHeaderStyle != style))
			{
				CheckColumns(lvDetails, 4);
				lvDetails.Columns[0].Text = Lang.LocStr(cls, "Name", "Name");
				lvDetails.Columns[1].Text = Lang.LocStr(cls, "Value", "Value");
				lvDetails.Columns[2].Text = Lang.LocStr(cls, "Unit", "Unit");
				lvDetails.Columns[3].Text = Lang.LocStr(cls, "Description", "Description");

				curHeaderStyle = HeaderStyle.GpDEFAULT;
			}
			else if ((style == HeaderStyle.GpGSV) && (curHeaderStyle != style))
			{
				CheckColumns(lvDetails, 4);
				lvDetails.Columns[0].Text = Lang.LocStr(cls, "Satellite", "Satellite");
				lvDetails.Columns[1].Text = Lang.LocStr(cls, "Elevation [°]", "Elevation [°]");
				lvDetails.Columns[2].Text = Lang.LocStr(cls, "Azimuth [°]", "Azimuth [°]");
				lvDetails.Columns[3].Text = Lang.LocStr(cls, "Signal/Noise [dBHz]", "Signal/Noise [dBHz]");
				curHeaderStyle = HeaderStyle.GpGSV;
			}
			else if ((style == HeaderStyle.GpTXT) && (curHeaderStyle != style))
			{
				CheckColumns(lvDetails, 2);
				lvDetails.Columns[0].Text = Lang.LocStr(cls, "Date", "Date");
				lvDetails.Columns[1].Text = Lang.LocStr(cls, "Message", "Message");
				curHeaderStyle = HeaderStyle.GpTXT;
			}
		}

		/// <summary>
		/// For a packet accepted by NMEA.IsValidPacket, e.g. "$GPXYZ,1,2*hh", returns the first
		/// field "GPXYZ"; returns "" otherwise.
		/// </summary>
		private string GetNmeaName(string nmeaStr)
		{
			string name = "";
			if (NMEA.IsValidPacket(nmeaStr))
			{
				string tmpstr = nmeaStr.Substring(1, nmeaStr.Length - 1); // Skip initial '$'
				string[] args = tmpstr.Split(',', '*');
				name = args[0];
			}
			return name;
		}

		/// <summary>
		/// Returns only the data fields, dropping the name and the part after '*'. For example,
		/// "$GPZDA,a,b,c*hh" without its '$' splits on ',' and '*' into GPZDA, a, b, c, hh; five
		/// parts give the three values a, b, c. A string rejected by NMEA.IsValidPacket gives an
		/// empty array.
		/// </summary>
		private string[] GetNmeaValues(string nmeaStr)
		{
			string[] values = new string[0];
			if (NMEA.IsValidPacket(nmeaStr))
			{
				string tmpstr = nmeaStr.Substring(1, nmeaStr.Length - 1); // Skip initial '$'
				string[] args = tmpstr.Split(',', '*');

				values = new string[args.Length - 2];
				Array.Copy(args, 1, values, 0, args.Length - 2);
			}
			return values;
		}

		/// <summary>
		/// Sizes each column by comparing the header's character count with the longest cell text
		/// in that column, counted in characters, not pixels.
		/// </summary>
		public void ResizeColumns()
		{
			for (int c = 0; c < lvDetails.Columns.Count; c++)
			{
				int w = 0;
				foreach (ListViewItem item in lvDetails.Items)
				{
					if (c < item.SubItems.Count)
					{
						w = Math.Max(w, item.SubItems[c].Text.Length);
					}
				}
				// An empty column fits its header. Otherwise content sizing is used only when the
				// longest cell exceeds the header length by more than three characters. For header
				// "Value" (5), a 9-character cell gives 5 < 6, so content sizing; an 8-character
				// cell fails 5 < 5, so header sizing.
				if (w == 0) { lvDetails.Columns[c].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize); }
				else if (lvDetails.Columns[c].Text.Length < (w - 3)) { lvDetails.Columns[c].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent); }
				else { lvDetails.Columns[c].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize); }
			}
		}

		/// <summary>
		/// Sets the age label, renders the entry according to its name and blanks leftover rows.
		/// The entry is marked displayed only after its first render, which enables change
		/// highlighting from the second call on.
		/// </summary>
		public void Display(MainForm.TvNmeaEntry entry)
		{
			int rowsUsed;
			curEntry = entry;

			// DateTime.MinValue marks an entry that has never been received.
			if (entry.updated == DateTime.MinValue)
			{
				labTime.Text = Lang.LocStr(cls, "Never received!", "Never received!");
				labTime.ForeColor = colorNever;
				labTitle.ForeColor = colorNever;
			}
			else
			{
				TimeSpan age = DateTime.Now - entry.updated;
				// Up to 1.5 seconds counts as current; for example, an age of 0.9 s gives the
				// green "<= 1 sec" label.
				if (age.TotalSeconds <= 1.5)
				{
					labTime.Text = Lang.LocStr(cls, "Age: <= 1 sec", "Age: <= 1 sec");
					labTime.ForeColor = colorActive;
					labTitle.ForeColor = colorActive;
				}
				else
				{
					// Whole seconds only: an age of 75.8 s is truncated to 75 and printed by
					// TimeSpan as 00:01:15.
					labTime.Text = Lang.LocStr(cls, "Age: ", "Age: ") + TimeSpan.FromSeconds(Math.Truncate(age.TotalSeconds)).ToString();
					labTime.ForeColor = colorOld;
					labTitle.ForeColor = colorOld;
				}
			}
			// rowsUsed receives the number of rows the chosen renderer used.
			switch (entry.name)
			{
				case "ERROR": rowsUsed = DisplayERROR(entry); break;
				case "GPTXT": rowsUsed = DisplayTXT(entry); break;
				case "GPDTM": rowsUsed = DisplayDTM(entry); break;
				case "GPGBS": rowsUsed = DisplayGBS(entry); break;
				case "GPGGA": rowsUsed = DisplayGGA(entry); break;
				case "GPGLL": rowsUsed = DisplayGLL(entry); break;
				case "GPGRS": rowsUsed = DisplayGRS(entry); break;
				case "GPGSA": rowsUsed = DisplayGSA(entry); break;
				case "GPGST": rowsUsed = DisplayGST(entry); break;
				case "GPGSV": rowsUsed = DisplayGSV(entry); break;
				case "GPGSV1": rowsUsed = DisplayGSVi(entry, 1); break;
				case "GPGSV2": rowsUsed = DisplayGSVi(entry, 2); break;
				case "GPGSV3": rowsUsed = DisplayGSVi(entry, 3); break;
				case "GPGSV4": rowsUsed = DisplayGSVi(entry, 4); break;
				case "GPRMC": rowsUsed = DisplayRMC(entry); break;
				case "GPVTG": rowsUsed = DisplayVTG(entry); break;
				case "GPZDA": rowsUsed = DisplayZDA(entry); break;
				case "IISMD": rowsUsed = DisplayIISMD(entry); break;
				default:
					// A name without a layout still shows its fields when the string passes
					// NMEA.IsValidPacket. Otherwise the panel shows only the age label, an empty
					// title and blanked rows.
					if (NMEA.IsValidPacket(entry.msg))
					{
						rowsUsed = DisplayUnknown(entry);
					}
					else
					{
						labTitle.Text = "";

						SetHeader(HeaderStyle.GpDEFAULT);
						tbDetails.Text = "";

						rowsUsed = 0;
					}
					break;
			}
			// clean up remaining rows
			for (int i = rowsUsed; i < lvDetails.Items.Count; i++)
			{
				// Rows from rowsUsed onward are kept and only blanked so later renders can reuse them;
				// cells that are already empty are not rewritten.
				for (int j = 0; j < lvDetails.Items[i].SubItems.Count; j++)
				{
					if (lvDetails.Items[i].SubItems[j].Text != "")
					{
						lvDetails.Items[i].SubItems[j].Text = "";
					}
				}
			}
			// Column widths are fitted once per entry, on its first render, not on every refresh.
			if (entry.displayed == false)
			{
				ResizeColumns();
				entry.displayed = true;
			}
		}
	}
}
