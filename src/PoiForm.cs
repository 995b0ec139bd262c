/*
 * The waypoint tool. It keeps a list of waypoints (TKPoi) that can be read from the device's 128
 * POI slots, edited, written back to the device, loaded from and saved to waypoint files. Files
 * are chosen by extension: TK4 text, GPX and Geocaching LOC are read and written, KML and the
 * TK1/TK2/TK3 logs are read only. Writing to the device clears its whole POI store first and cuts
 * names to 12 characters, so it asks before it starts. Device reads and writes block and report
 * their progress in the progress bar. The device buttons follow the device's open and close events,
 * and the status line says so while no device is connected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IXRIMEX
{
	/// <summary>
	/// Holds the working waypoint list in pois. Every edit, device read and file load changes pois
	/// and then calls RefreshList, so row n of the list view is always pois[n]; SelectedIndex
	/// relies on this to index pois.
	/// </summary>
	public class PoiForm : Form
	{
		private static Type cls = typeof(PoiForm);

		/// <summary>
		/// Number of POI slots in the device.
		/// </summary>
		private const int maxDevicePois = 128;

		/// <summary>
		/// The device passed in by the caller. This form only reads IsOpen and calls ReadPois and
		/// WritePois; it never opens or closes the device itself.
		/// </summary>
		private EvmeTixDevice evmetix;
		private List<TKPoi> pois = new List<TKPoi>();
		/// <summary>
		/// The coordinate format for the Latitude and Longitude columns and the position field. It
		/// follows whatever cbFormat shows.
		/// </summary>
		private CoordFormat posFormat;

		private Button btnRead;
		private Button btnWrite;
		private Button btnOpen;
		private Button btnAddFile;
		private Button btnSave;
		private Label labFormat;
		private ComboBox cbFormat;
		private ListView lvPois;
		private GroupBox gbEdit;
		private Label labName;
		private TextBox tbName;
		private Label labPos;
		private TextBox tbPos;
		private Label labAlt;
		private NumericUpDown nudAlt;
		private Label labSymbol;
		private NumericUpDown nudSymbol;
		private Button btnAdd;
		private Button btnUpdate;
		private Button btnDelete;
		private ProgressBar pbProgress;
		private Label labStatus;
		private Button btnClose;

		public PoiForm(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			cbFormat.Items.AddRange(new object[] { CoordFormat.DegMinSec, CoordFormat.DegMin, CoordFormat.Deg, CoordFormat.Decimal });
			posFormat = CoordFormat.FromOptionName(OptionManager.GetVal("Main", "posFormat", ""));
			// Setting SelectedItem raises SelectedIndexChanged, so posFormat ends up as the box's
			// item. That is Deg whenever the box does not contain the format read from the
			// Main/posFormat option.
			cbFormat.SelectedItem = cbFormat.Items.Contains(posFormat) ? posFormat : CoordFormat.Deg;

			this.evmetix = evmetix;
			evmetix.openDeviceCallback += DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += DeviceOpenCloseHandler;
			// Unhooking both handlers on close stops later open or close events of the device from
			// reaching a disposed form.
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				evmetix.openDeviceCallback -= DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= DeviceOpenCloseHandler;
			};
			// No event fires for a device that is already open, so the buttons and status line are
			// set once here for the current state.
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			btnRead = new Button();
			btnWrite = new Button();
			btnOpen = new Button();
			btnAddFile = new Button();
			btnSave = new Button();
			labFormat = new Label();
			cbFormat = new ComboBox();
			lvPois = new ListView();
			gbEdit = new GroupBox();
			labName = new Label();
			tbName = new TextBox();
			labPos = new Label();
			tbPos = new TextBox();
			labAlt = new Label();
			nudAlt = new NumericUpDown();
			labSymbol = new Label();
			nudSymbol = new NumericUpDown();
			btnAdd = new Button();
			btnUpdate = new Button();
			btnDelete = new Button();
			pbProgress = new ProgressBar();
			labStatus = new Label();
			btnClose = new Button();
			gbEdit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)nudAlt).BeginInit();
			((System.ComponentModel.ISupportInitialize)nudSymbol).BeginInit();
			SuspendLayout();
			// 
			// btnRead
			// 
			btnRead.Location = new Point(12, 12);
			btnRead.Name = "btnRead";
			btnRead.Size = new Size(110, 23);
			btnRead.TabIndex = 0;
			btnRead.Text = Lang.LocStr(cls, "Read device", "Read device");
			btnRead.Click += new EventHandler(BtnRead_Click);
			// 
			// btnWrite
			// 
			btnWrite.Location = new Point(128, 12);
			btnWrite.Name = "btnWrite";
			btnWrite.Size = new Size(110, 23);
			btnWrite.TabIndex = 1;
			btnWrite.Text = Lang.LocStr(cls, "Write device", "Write device");
			btnWrite.Click += new EventHandler(BtnWrite_Click);
			// 
			// btnOpen
			// 
			btnOpen.Location = new Point(256, 12);
			btnOpen.Name = "btnOpen";
			btnOpen.Size = new Size(90, 23);
			btnOpen.TabIndex = 2;
			btnOpen.Text = Lang.LocStr(cls, "Open...", "Open...");
			btnOpen.Click += (object sender, EventArgs e) => LoadFile(false);
			// 
			// btnAddFile
			// 
			btnAddFile.Location = new Point(352, 12);
			btnAddFile.Name = "btnAddFile";
			btnAddFile.Size = new Size(90, 23);
			btnAddFile.TabIndex = 3;
			btnAddFile.Text = Lang.LocStr(cls, "Add file...", "Add file...");
			btnAddFile.Click += (object sender, EventArgs e) => LoadFile(true);
			// 
			// btnSave
			// 
			btnSave.Location = new Point(448, 12);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(90, 23);
			btnSave.TabIndex = 4;
			btnSave.Text = Lang.LocStr(cls, "Save as...", "Save as...");
			btnSave.Click += new EventHandler(BtnSave_Click);
			// 
			// labFormat
			// 
			labFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			labFormat.Location = new Point(556, 16);
			labFormat.Name = "labFormat";
			labFormat.Size = new Size(80, 20);
			labFormat.Text = Lang.LocStr(cls, "Coordinates", "Coordinates");
			// 
			// cbFormat
			// 
			cbFormat.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cbFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			cbFormat.Location = new Point(640, 13);
			cbFormat.Name = "cbFormat";
			cbFormat.Size = new Size(120, 21);
			cbFormat.TabIndex = 5;
			cbFormat.SelectedIndexChanged += new EventHandler(CbFormat_SelectedIndexChanged);
			// 
			// lvPois
			// 
			lvPois.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lvPois.Columns.Add(Lang.LocStr(cls, "No", "No"), 40);
			lvPois.Columns.Add(Lang.LocStr(cls, "Name", "Name"), 180);
			lvPois.Columns.Add(Lang.LocStr(cls, "Latitude", "Latitude"), 160);
			lvPois.Columns.Add(Lang.LocStr(cls, "Longitude", "Longitude"), 160);
			lvPois.Columns.Add(Lang.LocStr(cls, "Altitude [m]", "Altitude [m]"), 90);
			lvPois.Columns.Add(Lang.LocStr(cls, "Symbol", "Symbol"), 60);
			lvPois.FullRowSelect = true;
			lvPois.HideSelection = false;
			lvPois.Location = new Point(12, 44);
			lvPois.MultiSelect = false;
			lvPois.Name = "lvPois";
			lvPois.Size = new Size(748, 250);
			lvPois.TabIndex = 6;
			lvPois.View = View.Details;
			lvPois.SelectedIndexChanged += new EventHandler(LvPois_SelectedIndexChanged);
			// 
			// gbEdit
			// 
			gbEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gbEdit.Controls.Add(labName);
			gbEdit.Controls.Add(tbName);
			gbEdit.Controls.Add(labPos);
			gbEdit.Controls.Add(tbPos);
			gbEdit.Controls.Add(labAlt);
			gbEdit.Controls.Add(nudAlt);
			gbEdit.Controls.Add(labSymbol);
			gbEdit.Controls.Add(nudSymbol);
			gbEdit.Controls.Add(btnAdd);
			gbEdit.Controls.Add(btnUpdate);
			gbEdit.Controls.Add(btnDelete);
			gbEdit.Location = new Point(12, 300);
			gbEdit.Name = "gbEdit";
			gbEdit.Size = new Size(748, 80);
			gbEdit.TabIndex = 7;
			gbEdit.TabStop = false;
			gbEdit.Text = Lang.LocStr(cls, "Waypoint", "Waypoint");
			// 
			// labName
			// 
			labName.Location = new Point(8, 22);
			labName.Name = "labName";
			labName.Size = new Size(50, 20);
			labName.Text = Lang.LocStr(cls, "Name", "Name");
			// 
			// tbName
			// 
			tbName.Location = new Point(60, 19);
			tbName.Name = "tbName";
			tbName.Size = new Size(140, 20);
			tbName.TabIndex = 0;
			// 
			// labPos
			// 
			labPos.Location = new Point(208, 22);
			labPos.Name = "labPos";
			labPos.Size = new Size(70, 20);
			labPos.Text = Lang.LocStr(cls, "Lat:Lng", "Lat:Lng");
			// 
			// tbPos
			// 
			tbPos.Location = new Point(280, 19);
			tbPos.Name = "tbPos";
			tbPos.Size = new Size(250, 20);
			tbPos.TabIndex = 1;
			// 
			// labAlt
			// 
			labAlt.Location = new Point(538, 22);
			labAlt.Name = "labAlt";
			labAlt.Size = new Size(70, 20);
			labAlt.Text = Lang.LocStr(cls, "Altitude [m]", "Altitude [m]");
			// 
			// nudAlt
			// 
			nudAlt.Location = new Point(610, 19);
			nudAlt.Maximum = new decimal(99999);
			nudAlt.Minimum = new decimal(-9999);
			nudAlt.Name = "nudAlt";
			nudAlt.Size = new Size(70, 20);
			nudAlt.TabIndex = 2;
			// 
			// labSymbol
			// 
			labSymbol.Location = new Point(8, 52);
			labSymbol.Name = "labSymbol";
			labSymbol.Size = new Size(50, 20);
			labSymbol.Text = Lang.LocStr(cls, "Symbol", "Symbol");
			// 
			// nudSymbol
			// 
			nudSymbol.Location = new Point(60, 49);
			nudSymbol.Maximum = new decimal(255);
			nudSymbol.Name = "nudSymbol";
			nudSymbol.Size = new Size(60, 20);
			nudSymbol.TabIndex = 3;
			// 
			// btnAdd, btnUpdate, btnDelete
			// 
			btnAdd.Location = new Point(208, 47);
			btnAdd.Name = "btnAdd";
			btnAdd.Size = new Size(80, 23);
			btnAdd.TabIndex = 4;
			btnAdd.Text = Lang.LocStr(cls, "Add", "Add");
			btnAdd.Click += (object sender, EventArgs e) => AddOrUpdate(false);
			btnUpdate.Location = new Point(294, 47);
			btnUpdate.Name = "btnUpdate";
			btnUpdate.Size = new Size(80, 23);
			btnUpdate.TabIndex = 5;
			btnUpdate.Text = Lang.LocStr(cls, "Update", "Update");
			btnUpdate.Click += (object sender, EventArgs e) => AddOrUpdate(true);
			btnDelete.Location = new Point(380, 47);
			btnDelete.Name = "btnDelete";
			btnDelete.Size = new Size(80, 23);
			btnDelete.TabIndex = 6;
			btnDelete.Text = Lang.LocStr(cls, "Delete", "Delete");
			btnDelete.Click += new EventHandler(BtnDelete_Click);
			// 
			// pbProgress
			// 
			pbProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			pbProgress.Location = new Point(12, 390);
			pbProgress.Name = "pbProgress";
			pbProgress.Size = new Size(160, 20);
			// 
			// labStatus
			// 
			labStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			labStatus.Location = new Point(180, 393);
			labStatus.Name = "labStatus";
			labStatus.Size = new Size(490, 20);
			// 
			// btnClose
			// 
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnClose.Location = new Point(680, 388);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(80, 23);
			btnClose.TabIndex = 8;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			btnClose.Click += (object sender, EventArgs e) => Close();
			// 
			// PoiForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(772, 420);
			Controls.Add(btnRead);
			Controls.Add(btnWrite);
			Controls.Add(btnOpen);
			Controls.Add(btnAddFile);
			Controls.Add(btnSave);
			Controls.Add(labFormat);
			Controls.Add(cbFormat);
			Controls.Add(lvPois);
			Controls.Add(gbEdit);
			Controls.Add(pbProgress);
			Controls.Add(labStatus);
			Controls.Add(btnClose);
			MinimumSize = new Size(788, 400);
			Name = "PoiForm";
			ShowIcon = false;
			Text = Lang.LocStr(cls, "Waypoint Tool", "Waypoint Tool");
			gbEdit.ResumeLayout(false);
			gbEdit.PerformLayout();
			((System.ComponentModel.ISupportInitialize)nudAlt).EndInit();
			((System.ComponentModel.ISupportInitialize)nudSymbol).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Serves both events. It reads IsOpen instead of looking at which event fired, so either
		/// event gives the same result.
		/// </summary>
		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			btnRead.Enabled = evmetix.IsOpen;
			btnWrite.Enabled = evmetix.IsOpen;
			ShowStatus(evmetix.IsOpen ? "" : Lang.LocStr(cls, "No device connected. Open the device in the main window to read or write waypoints.", "No device connected. Open the device in the main window to read or write waypoints."), !evmetix.IsOpen);
		}

		private void ShowStatus(string text, bool error)
		{
			labStatus.ForeColor = error ? Color.Red : Color.Black;
			labStatus.Text = text;
		}

		/// <summary>
		/// Rebuilds the list from pois, numbering the waypoints from 1, and selects row sel.
		/// </summary>
		private void RefreshList(int sel)
		{
			lvPois.BeginUpdate();
			lvPois.Items.Clear();
			for (int i = 0; i < pois.Count; i++)
			{
				TKPoi p = pois[i];
				// Keeps each waypoint's idx equal to its list position after adds, deletes and
				// loads.
				p.idx = i;
				// The "No" column is 1-based while idx is 0-based. The format "0" rounds altitude
				// to whole metres, so 123.6 shows as 124.
				lvPois.Items.Add(new ListViewItem(new string[] { (i + 1).ToString(), p.name, p.pos.LatString(posFormat), p.pos.LngString(posFormat), p.altitude.ToString("0"), p.symbol.ToString() }));
			}
			lvPois.EndUpdate();
			// A sel of -1 or one past the end selects nothing. For example, deleting the only
			// waypoint passes Min(0, -1) = -1.
			if (sel >= 0 && sel < pois.Count)
			{
				lvPois.Items[sel].Selected = true;
				lvPois.EnsureVisible(sel);
			}
		}

		private int SelectedIndex
		{
			// MultiSelect is off, so there is at most one selected index; the property returns -1
			// when nothing is selected.
			get { return lvPois.SelectedIndices.Count > 0 ? lvPois.SelectedIndices[0] : -1; }
		}

		private void CbFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			posFormat = (CoordFormat)cbFormat.SelectedItem;
			// Rebuilds the rows in the new format and keeps the same row selected. Reselecting the
			// row also refills the edit fields in the new format.
			RefreshList(SelectedIndex);
		}

		private void LvPois_SelectedIndexChanged(object sender, EventArgs e)
		{
			int i = SelectedIndex;
			// With no selection the edit fields keep their current text.
			if (i < 0)
				return;
			tbName.Text = pois[i].name;
			tbPos.Text = pois[i].pos.ToString(posFormat);
			// Setting NumericUpDown.Value outside Minimum..Maximum throws, so the altitude is
			// clamped to -9999..99999 first. For example, 120000 shows as 99999.
			nudAlt.Value = Math.Max(nudAlt.Minimum, Math.Min(nudAlt.Maximum, (decimal)pois[i].altitude));
			// The symbol is clamped to the 0..255 range of nudSymbol, so -1 shows as 0.
			nudSymbol.Value = Math.Max(0, Math.Min(255, pois[i].symbol));
		}

		/// <summary>
		/// Builds a waypoint from the edit fields and appends it, or replaces the selected one.
		/// </summary>
		private void AddOrUpdate(bool update)
		{
			int i = SelectedIndex;
			// Update needs a selected row. Add ignores the selection and always appends.
			if (update && i < 0)
				return;

			Position pos;
			// An unparsable position leaves the list unchanged and only reports the error.
			if (!Position.TryParse(tbPos.Text.Trim(), out pos))
			{
				ShowStatus(Lang.LocStr(cls, "ERROR: invalid position!", "ERROR: invalid position!"), true);
				return;
			}

			// A fresh object is built from the four fields and replaces the old entry, rather than
			// the old entry being edited in place.
			TKPoi p = new TKPoi();
			p.name = tbName.Text.Trim();
			p.pos = pos;
			p.altitude = (double)nudAlt.Value;
			p.symbol = (int)nudSymbol.Value;
			if (update)
				pois[i] = p;
			else
				pois.Add(p);
			// Selects the changed row: the same index after an update, or the new last row after
			// an add.
			RefreshList(update ? i : pois.Count - 1);
			ShowStatus("", false);
		}

		private void BtnDelete_Click(object sender, EventArgs e)
		{
			int i = SelectedIndex;
			if (i < 0)
				return;
			pois.RemoveAt(i);
			// Selects the row that moved into the freed slot, or the new last row. For example,
			// deleting i=4 of 5 waypoints selects i=3.
			RefreshList(Math.Min(i, pois.Count - 1));
		}

		/// <summary>
		/// The first call of a device transfer gives the total, later ones the progress.
		/// </summary>
		private void Progress(int current, int max)
		{
			if (current < 0)
			{
				// A negative current marks the opening call. Math.Max keeps Maximum at 1 or more
				// when the total is 0.
				pbProgress.Maximum = Math.Max(max, 1);
				pbProgress.Value = 0;
			}
			else
			{
				// Clamping keeps Value within Maximum, because a value above it would throw.
				pbProgress.Value = Math.Min(current, pbProgress.Maximum);
			}
			// Lets the bar repaint during the blocking transfer; it also processes any other
			// pending window messages.
			Application.DoEvents();
		}

		private void BtnRead_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				// A closed device only refreshes the buttons and status line; nothing is read.
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			List<TKPoi> read;
			bool ok;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Reading waypoints...", "Reading waypoints..."), false);
				// Lets the status text paint before the blocking call starts.
				Application.DoEvents();
				ok = evmetix.ReadPois(out read, Progress);
			}
			finally
			{
				Cursor = Cursors.Default;
				pbProgress.Value = 0;
			}

			if (!ok)
			{
				ShowStatus(Lang.LocStr(cls, "ERROR: reading the waypoints failed!", "ERROR: reading the waypoints failed!"), true);
				return;
			}
			// The device's list replaces pois completely, so any unsaved edits are dropped, and no
			// row is selected afterwards.
			pois = read;
			RefreshList(-1);
			ShowStatus(String.Format(Lang.LocStr(cls, "{0} waypoints read.", "{0} waypoints read."), pois.Count), false);
		}

		private void BtnWrite_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}
			// More than 128 waypoints are refused before the question is asked, and nothing is
			// sent to the device.
			if (pois.Count > maxDevicePois)
			{
				ShowStatus(String.Format(Lang.LocStr(cls, "ERROR: the device holds at most {0} waypoints!", "ERROR: the device holds at most {0} waypoints!"), maxDevicePois), true);
				return;
			}
			if (MessageBox.Show(this, Lang.LocStr(cls, "Writing replaces all waypoints in the device, and names are cut to 12 characters. Continue?", "Writing replaces all waypoints in the device, and names are cut to 12 characters. Continue?"),
				Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			bool ok;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Writing waypoints...", "Writing waypoints..."), false);
				Application.DoEvents();
				ok = evmetix.WritePois(pois, Progress);
			}
			finally
			{
				Cursor = Cursors.Default;
				pbProgress.Value = 0;
			}

			if (ok)
				ShowStatus(String.Format(Lang.LocStr(cls, "{0} waypoints written.", "{0} waypoints written."), pois.Count), false);
			else
				ShowStatus(Lang.LocStr(cls, "ERROR: writing the waypoints failed; the device may hold only part of them!", "ERROR: writing the waypoints failed; the device may hold only part of them!"), true);
		}

		private string FileDir()
		{
			// Uses the last folder chosen in this form, else the Main/DirTK4 option, else an empty
			// string.
			return OptionManager.GetVal("PoiForm", "FileDir", OptionManager.GetVal("Main", "DirTK4", ""));
		}

		/// <summary>
		/// Reads the waypoints of a file, choosing the reader by the extension; anything unknown is
		/// read as TK4 text. Returns null when the file cannot be read.
		/// </summary>
		private static List<TKPoi> ReadWaypoints(string fileName)
		{
			// Any exception from opening or parsing becomes null, so the caller shows a single
			// error message for every kind of failure.
			try
			{
				using (Stream s = File.OpenRead(fileName))
				{
					// The extension is lowercased, so ".GPX" matches ".gpx".
					switch (Path.GetExtension(fileName).ToLowerInvariant())
					{
						case ".gpx": return FileGPX.GetWaypoints(s);
						case ".loc": return FileGeoCacheLoc.GetWaypoints(s);
						case ".kml": return FileKML.GetWaypoints(s);
						case ".tk1": return FileTK1.GetWaypoints(s);
						case ".tk2": return FileTK2.GetWaypoints(s);
						case ".tk3": return FileTK3.GetWaypoints(s);
						// This default also covers .tk4 and any file picked under "All files".
						default: return FileTK4.Decode(s);
					}
				}
			}
			catch
			{
				return null;
			}
		}

		private void LoadFile(bool append)
		{
			string fileName;
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Lang.LocStr(cls, "Waypoint files", "Waypoint files") + " (*.tk4;*.gpx;*.loc;*.kml;*.tk1;*.tk2;*.tk3)|*.tk4;*.gpx;*.loc;*.kml;*.tk1;*.tk2;*.tk3|"
					+ Lang.LocStr(cls, "All files", "All files") + " (*.*)|*.*";
				dlg.InitialDirectory = FileDir();
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				fileName = dlg.FileName;
			}
			// The folder is stored before reading, so it is remembered even when reading then
			// fails.
			OptionManager.SetVal("PoiForm", "FileDir", Path.GetDirectoryName(fileName));

			List<TKPoi> read = ReadWaypoints(fileName);
			if (read == null)
			{
				ShowStatus(String.Format(Lang.LocStr(cls, "ERROR: cannot read waypoints from {0}!", "ERROR: cannot read waypoints from {0}!"), Path.GetFileName(fileName)), true);
				return;
			}
			// Appending keeps the existing waypoints and adds the file's after them. The status
			// message counts only the file's waypoints.
			if (append)
				pois.AddRange(read);
			else
				pois = read;
			RefreshList(-1);
			ShowStatus(String.Format(Lang.LocStr(cls, "{0} waypoints loaded from {1}.", "{0} waypoints loaded from {1}."), read.Count, Path.GetFileName(fileName)), false);
		}

		private void BtnSave_Click(object sender, EventArgs e)
		{
			string fileName;
			int filterIndex;
			using (SaveFileDialog dlg = new SaveFileDialog())
			{
				dlg.Filter = "TK4 (*.tk4)|*.tk4|GPX (*.gpx)|*.gpx|Geocaching LOC (*.loc)|*.loc";
				dlg.InitialDirectory = FileDir();
				dlg.AddExtension = true;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				fileName = dlg.FileName;
				filterIndex = dlg.FilterIndex;
			}
			OptionManager.SetVal("PoiForm", "FileDir", Path.GetDirectoryName(fileName));

			bool ok;
			try
			{
				// written only after encoding succeeds, so a failed save keeps the file as it was
				using (MemoryStream s = new MemoryStream())
				{
					// FilterIndex is 1-based: 1 is TK4, 2 is GPX, 3 is LOC. The format follows the
					// selected filter, not the typed name, so "a.gpx" saved with the TK4 filter is
					// written as TK4.
					if (filterIndex == 2)
						ok = FileGPX.SaveWaypoints(s, pois);
					else if (filterIndex == 3)
						ok = FileGeoCacheLoc.SaveWaypoints(s, pois);
					else
						ok = FileTK4.Encode(s, pois, true);
					if (ok)
						File.WriteAllBytes(fileName, s.ToArray());
				}
			}
			catch (Exception exc)
			{
				// The exception text goes to FormConsole; the status line shows only the general
				// error.
				FormConsole.WriteLine("PoiForm save: {0}", exc.Message);
				ok = false;
			}

			if (ok)
				ShowStatus(String.Format(Lang.LocStr(cls, "{0} waypoints saved to {1}.", "{0} waypoints saved to {1}."), pois.Count, Path.GetFileName(fileName)), false);
			else
				ShowStatus(String.Format(Lang.LocStr(cls, "ERROR: cannot save {0}!", "ERROR: cannot save {0}!"), Path.GetFileName(fileName)), true);
		}
	}
}
