/*
 * Loads the shared CSV import options into the form's controls, lets the user edit them, and
 * writes them back only when OK is pressed. Separator, time zone and column mode map to radio
 * buttons. The ordered column list is edited by moving TcItem entries between an available and a
 * selected list box. Header patterns are edited in a virtual-mode grid that reads and writes the
 * pattern dictionary held in the grid's Tag, so grid edits change that dictionary directly as they
 * are made.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IXRIMEX
{
	/// <summary>
	/// Optionen für Import/Export von CSV-Dateien
	/// </summary>
	public partial class OptionsFileCsvRead : System.Windows.Forms.Form
	{
		/// <summary>
		/// Wraps a TrackCol so a ListBox can hold it and show its text; entries of type UNDEF are
		/// shown as a localized placeholder meaning the file column is skipped.
		/// </summary>
		struct TcItem {
			public TrackCol tc;
			public TcItem(TrackCol tc) { this.tc = tc; }

			public override string ToString()
			{
				if (tc.Type != TrackColType.UNDEF) {
					return tc.ToString();
				}
				return Lang.LocStr(cls, "<Ignore colName>", "<Ignore colName>");
			}
		}
		/// <summary>
		/// Localization context for Lang.LocStr; it is static so the nested struct can use it as
		/// well.
		/// </summary>
		static Type cls = typeof(TrackCol);

		private string dgvColumnHeaderText = Lang.LocStr(cls, "Column pattern", "Column pattern");

		public OptionsFileCsvRead()
		{
			//
			// Required for support of the Windows Forms Designer
			//
			InitializeComponent();
			// In virtual mode the grid keeps no cell values: CellValueNeeded reads each cell from
			// the dictionary in Tag, and CellValidating writes edited cells back into it.
			dgvColPats.VirtualMode = true;
			dgvColPats.CellValueNeeded += new DataGridViewCellValueEventHandler(dgvColPats_CellValueNeeded);
			dgvColPats.CellValidating  += new DataGridViewCellValidatingEventHandler(dgvColPats_CellValidating);
			dgvColPats.AllowUserToAddRows = false;
			dgvColPats.AllowUserToDeleteRows = false;
			dgvColPats.AutoGenerateColumns = false;
			dgvColPats.AllowUserToOrderColumns = false;
			dgvColPats.AllowUserToResizeColumns = true;
			dgvColPats.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			dgvColPats.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			dgvColPats.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			dgvColPats.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dgvColPats.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
			dgvColPats.RowHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

			FileCSVOptions o = FileCSVOptions.GetOptions();

			// Read-Page initialisieren
			tbSepStr.Text = "";
			// Automatic detection takes precedence; otherwise a known separator selects its
			// preset, and any other string selects manual entry and is shown in the text box.
			if (o.readAutoCsvSep) {
				rbSepAutomatic.Checked = true;
			} else if (o.csvSep.Equals(",")) {
				rbSepComma.Checked = true;
			} else if (o.csvSep.Equals(";")) {
				rbSepSemicolon.Checked = true;
			} else if (o.csvSep.Equals("\t")) {
				rbSepTAB.Checked = true;
			} else {
				rbSepManual.Checked = true;
				tbSepStr.Text = o.csvSep;
			}
			if (o.useTimeUTC) {
				rbTzUTC.Checked = true;
			} else {
				rbTzManual.Checked = true;
			}
			// The stored offset is split into its hours and minutes parts, one per up-down
			// control.
			nudTzHours.Value = o.useTimeOffset.Hours;
			nudTzMinutes.Value = o.useTimeOffset.Minutes;
			if (o.colMode == FileCSVColMode.AsDefined) {
				rbColumnAsDefined.Checked = true;
			} else {
				rbColumnAll.Checked = true;
			}
			// Both tabs are filled from the same options object that the radio buttons were set
			// from.
			SetTcList(o.readTrackColList);
			SetPatDict(o.readCsvDict);

		}


		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Einstellungen ablegen
			FileCSVOptions o = FileCSVOptions.GetOptions();
			// Cleared first so that only the automatic choice sets it; when automatic is chosen,
			// csvSep keeps its previous value.
			o.readAutoCsvSep = false;
			if (rbSepAutomatic.Checked) {
				o.readAutoCsvSep = true;
			} else if (rbSepComma.Checked) {
				o.csvSep = ",";
			} else if (rbSepSemicolon.Checked) {
				o.csvSep = ";";
			} else if (rbSepTAB.Checked) {
				o.csvSep = "\t";
			} else if (rbSepManual.Checked) {
				o.csvSep = tbSepStr.Text;
			}
			o.useTimeUTC = rbTzUTC.Checked;
			// The offset is stored even when UTC is selected, e.g. 2 hours and 30 minutes gives
			// 02:30:00.
			o.useTimeOffset = new TimeSpan((int)nudTzHours.Value, (int)nudTzMinutes.Value, 0);
			if (rbColumnAll.Checked) {
				o.colMode = FileCSVColMode.AllColumns;
			} else {
				o.colMode = FileCSVColMode.AsDefined;
			}
			// Only the selected list is saved, and its order becomes the column order.
			o.readTrackColList = GetTcList();
			o.readCsvDict = GetPatDict();

			FileCSVOptions.SetOptions(o);

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region TrackCol-Pattern Tab

		/// <summary>
		/// Builds one row per column type and as many pattern columns as the longest pattern list;
		/// e.g. lists of 2 and 3 patterns give columns "Column pattern 1" to "Column pattern 3".
		/// Rows follow the dictionary's key order, and each row's Tag holds its key.
		/// </summary>
		private void SetPatDict(Dictionary<TrackColType, List<string>> patDict)
		{
			// The dictionary itself, not a copy, is kept here and later returned by GetPatDict.
			dgvColPats.Tag = patDict;
			dgvColPats.Rows.Clear();
			dgvColPats.Columns.Clear();

			// Umbruchbreite (maximaler Zählindex der ColKlassenAuswahl)
			int wrapCount = 0;
			foreach (TrackColType k in patDict.Keys) {
				wrapCount = Math.Max(wrapCount, patDict[k].Count);
			}
			// Spalten anlegen
			for (int i = 0; i < wrapCount; i++) {
				DataGridViewColumn col = new DataGridViewTextBoxColumn();
				col.HeaderText = String.Format("{0} {1}", dgvColumnHeaderText, i + 1);
				col.Name = col.HeaderText;
				col.Tag = i;
				dgvColPats.Columns.Add(col);
			}
			// Zeilen für Spaltentypen anlegen
			int rowCount = 0;
			foreach (TrackColType k in patDict.Keys) {
				DataGridViewRow row = new DataGridViewRow();
				row.HeaderCell.Value = TrackCol.TcName(k);
				row.Tag = k;
				dgvColPats.Rows.Add(row);
				rowCount++;
			}
			// Sets the virtual-mode row count to match the rows just added.
			dgvColPats.RowCount = rowCount;
			dgvColPats.Invalidate();
			dgvColPats.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
			dgvColPats.AutoResizeRows(DataGridViewAutoSizeRowsMode.DisplayedCells);
			dgvColPats.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
		}

		/// <summary>
		/// Runs whenever a cell is left, even unchanged, and stores the cell's formatted text at
		/// the matching index of that row's pattern list.
		/// </summary>
		private void dgvColPats_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			// function executed when the content of a grid cell is changed

			// protection for bad initialization
			if (dgvColPats.Tag               == null) { return; }
			// Guards against events that arrive before SetPatDict has built the matching rows and
			// columns.
			if (e.RowIndex    >= dgvColPats.Rows.Count   ) { return; }
			if (e.ColumnIndex >= dgvColPats.Columns.Count) { return; }

			// look, if the target row has a valid tag
			if (dgvColPats.Rows[e.RowIndex].Tag == null) { return; }

			//	Zuweisung des Wertes in der Grid zur Liste
			Dictionary<TrackColType, List<string>> patDict = (Dictionary<TrackColType, List<string>>)dgvColPats.Tag;
			TrackColType colType = (TrackColType)dgvColPats.Rows[e.RowIndex].Tag;

			List<string> colList = patDict[colType];
			// Liste falls notwendig verlängern
			for (int i = colList.Count; i < e.ColumnIndex + 1; i++) { colList.Add(""); }
			colList[e.ColumnIndex] = (string)e.FormattedValue;
			patDict[colType] = colList;

			e.Cancel = false;
		}

		/// <summary>
		/// Supplies each cell's text from the pattern list of its row; positions past the end of
		/// the list show as empty.
		/// </summary>
		private void dgvColPats_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			// Falls irgendetwas nicht so ist, wie es sein soll, liefere leeren Text
			e.Value = "";

			// protection for bad initialization
			if (dgvColPats.Tag               == null) { return; }
			if (e.RowIndex    >= dgvColPats.Rows.Count   ) { return; }
			if (e.ColumnIndex >= dgvColPats.Columns.Count) { return; }
			if (dgvColPats.Rows[e.RowIndex].IsNewRow     ) { return; }

			// look, if the target row has a valid tag
			if (dgvColPats.Rows[e.RowIndex].Tag == null) { return; }

			Dictionary<TrackColType, List<string>> patDict = (Dictionary<TrackColType, List<string>>)dgvColPats.Tag;
			TrackColType colType = (TrackColType)dgvColPats.Rows[e.RowIndex].Tag;

			List<string> colList = patDict[colType];

			// Filling the Grid
			e.Value = (e.ColumnIndex < colList.Count) ? colList[e.ColumnIndex] : "";
		}

		/// <summary>
		/// Appends one more empty pattern column numbered after the existing ones; the row lists
		/// are only extended once a cell in it is validated.
		/// </summary>
		private void btnNewPattern_Click(object sender, EventArgs e)
		{
			// add a new colum with a new column pattern to the datagrid
			if (dgvColPats.Tag == null) { return; }
			DataGridViewColumn col = new DataGridViewTextBoxColumn();
			int index = dgvColPats.Columns.Count;
			col.HeaderText = String.Format("{0} {1}", dgvColumnHeaderText, index + 1);
			col.Name = col.HeaderText;
			col.Tag = index;
			dgvColPats.Columns.Add(col);
		}

		/// <summary>
		/// Returns the dictionary that the grid edits updated in place.
		/// </summary>
		private Dictionary<TrackColType, List<string>> GetPatDict()
		{
			return (Dictionary<TrackColType, List<string>>)dgvColPats.Tag;
		}
		#endregion


		#region TrackCol Ordinal number tab
		/// <summary>
		/// A null list leaves both boxes as they are. Stored columns whose type the import does not
		/// offer are dropped. Checked ones go to the selected box in their stored order, unchecked
		/// ones to the available box, which sorts itself.
		/// </summary>
		private void SetTcList(TrackColList tcList)
		{
			if (tcList == null) { return; }

			lbColAvail.Items.Clear();
			lbColSel.Items.Clear();

			// TrackColList der Auswahl entsprechend füllen
			// tcList zeigt was ausgewählt ist, AllTc zeigt was generell möglich ist
			TrackColList AllTc = FileCSVOptions.GetImportTcTypeList();
			foreach (TrackCol col in tcList) {
				// only when available in the current profile
				if (AllTc.Contains(col.Type)) {
					// If Checked, display in the left ListBox
					// If unchecked, add to the right ListBox
					if (col.IsChecked) {
						lbColSel.Items.Add(new TcItem(col));
					} else {
						lbColAvail.Items.Add(new TcItem(col));
					}
				}
			}
			// Die noch fehlenden TrackGols aus der Liste aller TrackCol entnehmen.
			bool undefAvail = false;
			foreach (object o in lbColAvail.Items) {
				if (((TcItem)o).tc.Type == TrackColType.UNDEF) { undefAvail = true; }
			}
			foreach (TrackCol col in AllTc) {
				// Types offered for import but absent from the stored list are added to the
				// available box; the placeholder is added whenever the available box lacks one.
				if (!tcList.Contains(col.Type) || (col.Type == TrackColType.UNDEF && !undefAvail)) {
					lbColAvail.Items.Add(new TcItem(col));
				}
			}
		}

		/// <summary>
		/// Every selected entry, including repeated UNDEF placeholders, is added as checked in list
		/// order.
		/// </summary>
		private TrackColList GetTcList()
		{
			// Liste der ausgewählten TrackCol 
			TrackColList l = new TrackColList();
			for (int i = 0; i < lbColSel.Items.Count; i++) {
				TcItem item = (TcItem)lbColSel.Items[i];
				l.Add(item.tc.Type, true);
			}
			return l;
		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Works only on a single selection; the item is removed and reinserted one place up, then
		/// selected again so repeated clicks keep moving it.
		/// </summary>
		private void btnUP_Click(object sender, EventArgs e)
		{
			// nothing selected => return
			if (lbColSel.SelectedItems.Count != 1) { return;	}
			// First item => return
			if (lbColSel.SelectedIndex <= 0) { return; }

			object saveItem = lbColSel.SelectedItem;
			int saveIndex = lbColSel.SelectedIndex;
			lbColSel.Items.RemoveAt(saveIndex);
			int newIndex = saveIndex - 1;
			lbColSel.Items.Insert(newIndex, saveItem);
			lbColSel.SetSelected(newIndex, true);
		}

		/// <summary>
		/// Same as moving up but one place down, stopping at the last entry.
		/// </summary>
		private void btnDown_Click(object sender, EventArgs e)
		{
			// nichts selektiert => return
			if (lbColSel.SelectedItems.Count != 1) { return; }
			// letztes Element => return
			if (lbColSel.SelectedIndex >= lbColSel.Items.Count - 1) { return; }

			object saveItem = lbColSel.SelectedItem;
			int saveIndex = lbColSel.SelectedIndex;
			lbColSel.Items.RemoveAt(saveIndex);
			int newIndex = saveIndex + 1;
			lbColSel.Items.Insert(newIndex, saveItem);
			lbColSel.SetSelected(newIndex, true);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			// what is in the left box should be transferred to the right Listbox
			if (lbColAvail.SelectedItems.Count <= 0) { return; }

			// Workaround: struct und f (Zeiger unsicher) }
			List<object> l = new List<object>();
			// The selection is copied first because removing items from the list box changes its
			// SelectedItems collection while it would be enumerated.
			foreach (object o in lbColAvail.SelectedItems) { l.Add(o); }

			TcItem tcItem;
			foreach (object o in l) {
				tcItem = (TcItem)o;
				// Do not delete TrackCol.Type.UNDEF => remains in the list
				if (tcItem.tc.Type != TrackColType.UNDEF) {
					lbColAvail.Items.Remove(tcItem);
				}
				lbColSel.Items.Add(tcItem);
			}
		}

		private void btnDel_Click(object sender, EventArgs e)
		{
			// what is in the right box should be transferred to the Listbox on the left
			if (lbColSel.SelectedItems.Count <= 0) { return; }

			// Workaround: struct und f (Zeiger unsicher) }
			List<int> l = new List<int>();
			foreach (int i in lbColSel.SelectedIndices) { l.Add(i); }

			TcItem tcItem;
			int removed = 0;
			foreach (int i in l) {
				tcItem = (TcItem)lbColSel.Items[i - removed];
				// Removed UNDEF entries are not returned because a copy always remains in the
				// available box.
				lbColSel.Items.RemoveAt(i - removed++);
				// Do not delete TrackCol.Type.UNDEF
				if (tcItem.tc.Type != TrackColType.UNDEF) {
					lbColAvail.Items.Add(tcItem);
				}
			}
		}

		/// <summary>
		/// Double-clicking a selected entry moves it back, like the delete button.
		/// </summary>
		private void lbColSel_DoubleClick(object sender, EventArgs e)
		{
			btnDel_Click(sender, e);
		}

		/// <summary>
		/// Double-clicking an available entry adds it, like the add button.
		/// </summary>
		private void lbColAvail_DoubleClick(object sender, EventArgs e)
		{
			btnAdd_Click(sender, e);
		}
	}
}
