/*
 * Options of the CSV writer, the writing counterpart of OptionsFileCsvRead: separator, header line,
 * time base, text for missing values, number culture, position format, which columns are written
 * (the defined list, the defined columns that hold data, the columns shown in the track table, or
 * the fixed Garmin CSV columns), the order and choice of the defined columns, and the header text
 * and .NET format string of each column. The form starts with the stored options; Options can be
 * replaced before the form is shown (the track tool puts the shown columns in) and refreshes the
 * controls. OK takes the controls into Options and stores them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace IXRIMEX
{
	public partial class OptionsFileCsvWrite : System.Windows.Forms.Form
	{
		private static Type cls = typeof(OptionsFileCsvWrite);

		private FileCSVOptions options;

		public OptionsFileCsvWrite()
		{
			InitializeComponent();

			cbPosFormat.Items.AddRange(new object[] { CoordFormat.DegMinSec, CoordFormat.DegMin, CoordFormat.Deg,
				CoordFormat.Decimal, CoordFormat.UTM, CoordFormat.MGRS });
			List<CultureInfo> cultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
			cultures.Sort(delegate(CultureInfo a, CultureInfo b) { return string.Compare(a.DisplayName, b.DisplayName); });
			cbCulture.Items.Add(CultureInfo.InvariantCulture);
			cbCulture.Items.AddRange(cultures.ToArray());

			Options = FileCSVOptions.GetOptions();
		}

		/// <summary>
		/// The options the form shows; after OK the edited and stored options.
		/// </summary>
		public FileCSVOptions Options {
			get { return options; }
			set {
				options = value;
				SetControls(value);
			}
		}

		private void SetControls(FileCSVOptions o)
		{
			tbSepStr.Text = "";
			if (o.csvSep.Equals(",")) {
				rbSepComma.Checked = true;
			} else if (o.csvSep.Equals(";")) {
				rbSepSemicolon.Checked = true;
			} else if (o.csvSep.Equals("\t")) {
				rbSepTAB.Checked = true;
			} else {
				rbSepManual.Checked = true;
				tbSepStr.Text = o.csvSep;
			}
			cbWithHeader.Checked = o.withHeader;
			cbTimeUTC.Checked = o.useTimeUTC;
			tbNaString.Text = o.naString;

			int idx = -1;
			for (int i = 0; i < cbCulture.Items.Count; i++) {
				if (((CultureInfo)cbCulture.Items[i]).Name == o.culture.Name) { idx = i; }
			}
			if (idx < 0) {
				idx = cbCulture.Items.Add(o.culture);
			}
			cbCulture.SelectedIndex = idx;
			cbPosFormat.SelectedItem = cbPosFormat.Items.Contains(o.posFormat) ? o.posFormat : CoordFormat.Decimal;

			// AllColumns is a reading mode; for writing it means the defined list, like AsDefined.
			rbColWithData.Checked = o.colMode == FileCSVColMode.ColumnsWithData;
			rbColGarmin.Checked = o.colMode == FileCSVColMode.GarminCSV;
			rbColShown.Checked = o.colMode == FileCSVColMode.ShownColumns;
			rbColAsDefined.Checked = o.colMode == FileCSVColMode.AsDefined || o.colMode == FileCSVColMode.AllColumns;

			// The listed columns in their order, then the other types unchecked.
			clbColumns.Items.Clear();
			foreach (TrackCol tc in o.writeTrackColList) {
				if (tc.Type != TrackColType.UNDEF) {
					clbColumns.Items.Add(new TrackCol(tc.Type, tc.IsChecked), tc.IsChecked);
				}
			}
			foreach (TrackColType t in Enum.GetValues(typeof(TrackColType))) {
				if (t != TrackColType.UNDEF && !o.writeTrackColList.Contains(t)) {
					clbColumns.Items.Add(new TrackCol(t, false), false);
				}
			}

			dgvFormats.Rows.Clear();
			foreach (TrackColType t in Enum.GetValues(typeof(TrackColType))) {
				if (t != TrackColType.UNDEF && o.writeCsvDict.ContainsKey(t)) {
					int r = dgvFormats.Rows.Add(TrackCol.TcName(t), o.writeCsvDict[t].header, o.writeCsvDict[t].format);
					dgvFormats.Rows[r].Tag = t;
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			FileCSVOptions o = options;
			if (rbSepComma.Checked) {
				o.csvSep = ",";
			} else if (rbSepSemicolon.Checked) {
				o.csvSep = ";";
			} else if (rbSepTAB.Checked) {
				o.csvSep = "\t";
			} else {
				o.csvSep = tbSepStr.Text;
			}
			o.withHeader = cbWithHeader.Checked;
			o.useTimeUTC = cbTimeUTC.Checked;
			o.naString = tbNaString.Text;
			o.culture = (CultureInfo)cbCulture.SelectedItem;
			o.posFormat = (CoordFormat)cbPosFormat.SelectedItem;

			// colMode is shared with the reader: a reading mode (AsDefined, AllColumns) is kept
			// when the defined list is chosen, as both write that list.
			if (rbColWithData.Checked) {
				o.colMode = FileCSVColMode.ColumnsWithData;
			} else if (rbColGarmin.Checked) {
				o.colMode = FileCSVColMode.GarminCSV;
			} else if (rbColShown.Checked) {
				o.colMode = FileCSVColMode.ShownColumns;
			} else if (o.colMode != FileCSVColMode.AllColumns) {
				o.colMode = FileCSVColMode.AsDefined;
			}

			TrackColList l = new TrackColList();
			for (int i = 0; i < clbColumns.Items.Count; i++) {
				l.Add(((TrackCol)clbColumns.Items[i]).Type, clbColumns.GetItemChecked(i));
			}
			o.writeTrackColList = l;

			dgvFormats.EndEdit();
			foreach (DataGridViewRow row in dgvFormats.Rows) {
				o.writeCsvDict[(TrackColType)row.Tag] = new FileCSVElement((string)row.Cells[1].Value ?? "", (string)row.Cells[2].Value ?? "");
			}

			FileCSVOptions.SetOptions(o);

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Moves the selected column one place up (-1) or down (+1), keeping its check and the
		/// selection.
		/// </summary>
		private void MoveColumn(int step)
		{
			int i = clbColumns.SelectedIndex;
			if (i < 0 || i + step < 0 || i + step >= clbColumns.Items.Count) { return; }
			object item = clbColumns.Items[i];
			bool isChecked = clbColumns.GetItemChecked(i);
			clbColumns.Items.RemoveAt(i);
			clbColumns.Items.Insert(i + step, item);
			clbColumns.SetItemChecked(i + step, isChecked);
			clbColumns.SelectedIndex = i + step;
		}

		private void btnUp_Click(object sender, EventArgs e)
		{
			MoveColumn(-1);
		}

		private void btnDown_Click(object sender, EventArgs e)
		{
			MoveColumn(1);
		}
	}
}
