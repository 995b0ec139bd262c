/*
 * Reads the logger's track log into the form, can auto-save it as a TK1 file, and makes the last
 * track current. It also selects, thins and splits trackpoints, edits the current track's comment
 * and time zone, and imports other formats through the external gpsbabel converter. The handlers
 * share the form's track set ts, the current track curTrack and the grid dgvTrack, whose row index
 * equals the trackpoint index of curTrack. Every handler that changes data sets fileSaveNeeded,
 * and the close button checks that flag before closing. Long steps run on the UI thread and call
 * Application.DoEvents so that status text and the progress bar repaint.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using PublicDomain;

namespace IXRIMEX {
	public partial class TrackForm : Form {

		#region "Button Click: Device"
		private void BtnReadFromDevice_Click(object sender, EventArgs e) {
			// The progress handler is attached only for this read and removed right after it, so
			// repeated reads don't stack handlers. Removing it with a new delegate works because
			// delegates with the same target and method compare equal.
			evmetix.readLogCallback += new System.EventHandler<EvmeTixDevice.ReadLogEventArg>(DeviceReadCallback);
			byte[] buf;
			int devReadTimeout = OptionManager.GetVal("TrackForm", "DeviceReadTimeout", 5);
			ts = evmetix.ReadLog(out buf, devReadTimeout);

			evmetix.readLogCallback -= new System.EventHandler<EvmeTixDevice.ReadLogEventArg>(DeviceReadCallback);

			// The track list and file fields are cleared before the result is checked, so a failed
			// or empty read leaves no track to choose.
			cbTrackNo.Items.Clear();
			cbTrackNo.SelectedIndex = -1;
			tbTrackFilename.Text = "";
			tbTrackFormat.Text = "";

			if (ts == null || ts.Count <= 0) {
				MessageBox.Show(Lang.LocStr(cls, "No log data available on device!", "No log data available on device!"));
				return;
			}

			if (OptionManager.GetVal("TrackForm", "AutoSaveDeviceData", true)) {
				// The file goes into the DirTK1 option folder, or My Documents if that option is
				// unset, named from the track set's default base name plus ".tk1".
				string fn = ts.DefaultFileBaseName() + ".tk1";
				fn = OptionManager.GetVal("Main", "DirTK1", Environment.GetFolderPath(Environment.SpecialFolder.Personal)) +
					Path.DirectorySeparatorChar + fn;

				DialogResult fileSaveRes;
				// Button2 (No) is the default, so pressing Enter does not overwrite an existing
				// file; a new file is written without asking.
				if (File.Exists(fn)) {
					fileSaveRes = MessageBox.Show(
						string.Format(Lang.LocStr(cls, "Do you want to overwrite the file\n\n{0}\n\n", "Do you want to overwrite the file\n\n{0}\n\n"), fn),
						Lang.LocStr(cls, "Overwrite file?", "Overwrite file?"),
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button2);
				} else {
					fileSaveRes = DialogResult.Yes;
				}

				if (fileSaveRes == DialogResult.Yes) {
					using (FileStream f = new FileStream(fn, FileMode.Create)) {
						try {
							byte[] fileContent = null;
							fileContent = FileTK1.Encode(ts, buf, -1);
							f.Write(fileContent, 0, fileContent.Length);
							MessageBox.Show(string.Format(Lang.LocStr(cls, "Success: saved device data to TK1 file\n\n{0}\n\n", "Success: saved device data to TK1 file\n\n{0}\n\n"), fn),
								Lang.LocStr(cls, "Success saving device data to file!", "Success saving device data to file!"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
						} catch {
							MessageBox.Show(string.Format(Lang.LocStr(cls, "Error: couldn't save device data to TK1 file\n\n{0}\n\n", "Error: couldn't save device data to TK1 file\n\n{0}\n\n"), fn),
								Lang.LocStr(cls, "Error saving TK1 file!", "Error saving TK1 file!"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
						}
					}
				}
			}

			// Track numbers in the combo box are 1-based, so selecting ts.Count makes the last
			// track current, and the -1 maps it back to ts. For example, with 3 tracks item 3
			// picks ts[2].
			for (int i = 1; i <= ts.Count; i++) cbTrackNo.Items.Add(i);

			cbTrackNo.SelectedItem = ts.Count;
			curTrack = ts[(int)cbTrackNo.SelectedItem - 1];
			// This is set even after a successful auto-save, so closing still asks to save.
			fileSaveNeeded = true;

			// Statistic options are copied from the current settings before ReLoadTrack, which
			// shows the track using them.
			curTrack.TrackStatOpts.FromOptions(OptionManager.Opts());
			ReLoadTrack(curTrack);
			UpdateGoogle();
			dgvTrack.ClearSelection();
			DgvSelectionChanged();
		}

		/// <summary>
		/// Receives read progress from the device with three cases: a negative curItem starts the
		/// read, curItem at or above totalItems ends it, and anything else is an intermediate step.
		/// </summary>
		private void DeviceReadCallback(object sender, EvmeTixDevice.ReadLogEventArg e) {
			if (e.curItem < 0) {
				// initialization
				tsProgressBar.Minimum = 0;
				tsProgressBar.Maximum = e.totalItems;
				tsProgressBar.Value = 0;
				float p = (float)0;
				tsStatusText.Text = string.Format(Lang.LocStr(cls, "Read {0} of {1} trackpoints: {2:0} %", "Read {0} of {1} trackpoints: {2:0} %"), 0, e.totalItems, p);
			} else if (e.curItem >= e.totalItems) {
				// finished (successfully)
				tsProgressBar.Value = 0;
				tsStatusText.Text = "";
			} else {
				// print status
				tsProgressBar.Value = e.curItem;
				// The percentage is computed in float to avoid integer division. For example, 250
				// of 1000 trackpoints shows 25 %.
				float p = ((float)e.curItem / (float)e.totalItems) * 100f;
				tsStatusText.Text = string.Format(Lang.LocStr(cls, "Read {0} of {1} trackpoints: {2:0} %", "Read {0} of {1} trackpoints: {2:0} %"), e.curItem, e.totalItems, p);
			}
			// The read runs on the UI thread, so without DoEvents the progress bar and status text
			// would not repaint until the read ends.
			Application.DoEvents();
		}
		#endregion

		#region "Button Click: Track"
		/// <summary>
		/// Each attribute group adds one entry to andList that is true if any of its selected
		/// conditions hold. A min condition matches values at or below distMin etc., a max
		/// condition matches values at or above the max, and NA matches points where the attribute
		/// is invalid. For example, with only distMinSel and distMin = 2, a point with DistRel 1.5
		/// matches and one with 3 does not.
		/// </summary>
		private bool FilterMatches(FilterForm.FilterArgs filter, TrackPoint tp) {
			List<bool> andList = new List<bool>();

			if (filter.distMinSel || filter.distMaxSel || filter.distNA) {
				andList.Add(
						(filter.distMinSel && tp.Valid(TrackPoint.TpAttributes.DistRel) && tp.DistRel <= filter.distMin) ||
						(filter.distMaxSel && tp.Valid(TrackPoint.TpAttributes.DistRel) && tp.DistRel >= filter.distMax) ||
						(filter.distNA && tp.Invalid(TrackPoint.TpAttributes.DistRel))
					);
			}

			if (filter.speedMinSel || filter.speedMaxSel || filter.speedNA) {
				andList.Add(
						(filter.speedMinSel && tp.Valid(TrackPoint.TpAttributes.SpeedRel) && tp.SpeedRel <= filter.speedMin) ||
						(filter.speedMaxSel && tp.Valid(TrackPoint.TpAttributes.SpeedRel) && tp.SpeedRel >= filter.speedMax) ||
						(filter.speedNA && tp.Invalid(TrackPoint.TpAttributes.SpeedRel))
					);
			}

			if (filter.altMinSel || filter.altMaxSel || filter.altNA) {
				andList.Add(
						(filter.altMinSel && tp.Valid(TrackPoint.TpAttributes.Altitude) && tp.Altitude <= filter.altMin) ||
						(filter.altMaxSel && tp.Valid(TrackPoint.TpAttributes.Altitude) && tp.Altitude >= filter.altMax) ||
						(filter.altNA && tp.Invalid(TrackPoint.TpAttributes.Altitude))
					);
			}

			if (filter.pdopMinSel || filter.pdopMaxSel || filter.pdopNA) {
				andList.Add(
						(filter.pdopMinSel && tp.Valid(TrackPoint.TpAttributes.PDOP) && tp.Pdop <= filter.pdopMin) ||
						(filter.pdopMaxSel && tp.Valid(TrackPoint.TpAttributes.PDOP) && tp.Pdop >= filter.pdopMax) ||
						(filter.pdopNA && tp.Invalid(TrackPoint.TpAttributes.PDOP))
					);
			}

			if (filter.hdopMinSel || filter.hdopMaxSel || filter.hdopNA) {
				andList.Add(
						(filter.hdopMinSel && tp.Valid(TrackPoint.TpAttributes.HDOP) && tp.Hdop <= filter.hdopMin) ||
						(filter.hdopMaxSel && tp.Valid(TrackPoint.TpAttributes.HDOP) && tp.Hdop >= filter.hdopMax) ||
						(filter.hdopNA && tp.Invalid(TrackPoint.TpAttributes.HDOP))
					);
			}

			if (filter.vdopMinSel || filter.vdopMaxSel || filter.vdopNA) {
				andList.Add(
						(filter.vdopMinSel && tp.Valid(TrackPoint.TpAttributes.VDOP) && tp.Vdop <= filter.vdopMin) ||
						(filter.vdopMaxSel && tp.Valid(TrackPoint.TpAttributes.VDOP) && tp.Vdop >= filter.vdopMax) ||
						(filter.vdopNA && tp.Invalid(TrackPoint.TpAttributes.VDOP))
					);
			}

			if (filter.sivMinSel || filter.sivMaxSel || filter.sivNA) {
				andList.Add(
						(filter.sivMinSel && tp.Valid(TrackPoint.TpAttributes.SatsInView) && tp.SatsInView <= filter.sivMin) ||
						(filter.sivMaxSel && tp.Valid(TrackPoint.TpAttributes.SatsInView) && tp.SatsInView >= filter.sivMax) ||
						(filter.sivNA && tp.Invalid(TrackPoint.TpAttributes.SatsInView))
					);
			}

			if (filter.siuMinSel || filter.siuMaxSel || filter.siuNA) {
				andList.Add(
						(filter.siuMinSel && tp.Valid(TrackPoint.TpAttributes.SatsInUse) && tp.SatsInUse <= filter.siuMin) ||
						(filter.siuMaxSel && tp.Valid(TrackPoint.TpAttributes.SatsInUse) && tp.SatsInUse >= filter.siuMax) ||
						(filter.siuNA && tp.Invalid(TrackPoint.TpAttributes.SatsInUse))
					);
			}

			if (filter.heartRateMinSel || filter.heartRateMaxSel || filter.heartRateNA) {
				andList.Add(
						(filter.heartRateMinSel && tp.Valid(TrackPoint.TpAttributes.HeartRate) && tp.HeartRate <= filter.heartRateMin) ||
						(filter.heartRateMaxSel && tp.Valid(TrackPoint.TpAttributes.HeartRate) && tp.HeartRate >= filter.heartRateMax) ||
						(filter.heartRateNA && tp.Invalid(TrackPoint.TpAttributes.HeartRate))
					);
			}

			if (filter.speedOrigMinSel || filter.speedOrigMaxSel || filter.speedOrigNA) {
				andList.Add(
						(filter.speedOrigMinSel && tp.Valid(TrackPoint.TpAttributes.SpeedOrig) && tp.SpeedOrig <= filter.speedOrigMin) ||
						(filter.speedOrigMaxSel && tp.Valid(TrackPoint.TpAttributes.SpeedOrig) && tp.SpeedOrig >= filter.speedOrigMax) ||
						(filter.speedOrigNA && tp.Invalid(TrackPoint.TpAttributes.SpeedOrig))
					);
			}

			// Each fix mode flag adds its own entry, so in AND mode, choosing two fix modes can
			// never match one point, since a point has one fix mode.
			if (filter.fixModeNoFix) andList.Add(tp.Valid(TrackPoint.TpAttributes.FixMode) && tp.FixMode == TrackPoint.TpFixMode.NoFix);
			if (filter.fixMode2D) andList.Add(tp.Valid(TrackPoint.TpAttributes.FixMode) && tp.FixMode == TrackPoint.TpFixMode.TwoD);
			if (filter.fixMode3D) andList.Add(tp.Valid(TrackPoint.TpAttributes.FixMode) && tp.FixMode == TrackPoint.TpFixMode.ThreeD);
			if (filter.fixModeDGPS) andList.Add(tp.Valid(TrackPoint.TpAttributes.FixMode) && tp.FixMode == TrackPoint.TpFixMode.DGPS);
			if (filter.fixModePPS) andList.Add(tp.Valid(TrackPoint.TpAttributes.FixMode) && tp.FixMode == TrackPoint.TpFixMode.PPS);
			if (filter.fixModeNA) andList.Add(tp.Invalid(TrackPoint.TpAttributes.FixMode));

			if (filter.isWaypoint) andList.Add(tp.IsWaypoint);

			// check filters
			if (andList.Count <= 0) return false;

			// With no condition selected the point never matches. Otherwise andMode requires every
			// entry to be true, and the other mode requires at least one.
			if (filter.andMode) {
				// check for all true
				foreach (bool b in andList) if (!b) return false;
				return true;
			} else {
				// check for at least one true
				foreach (bool b in andList) if (b) return true;
				return false;
			}
		}

		/// <summary>
		/// Applies the filter dialog's result by turning it into a list of row indexes and
		/// selecting those rows in the grid. This relies on grid rows and curTrack.TrackPoints
		/// sharing the same indexes.
		/// </summary>
		private void CallbackFilter(FilterForm.FilterArgs args) {
			List<int> selIndexes = new List<int>();

			// do nothing
			if (curTrack == null) return;

			try {
				this.Cursor = Cursors.WaitCursor;
				Application.DoEvents();

				if (args.filterType == FilterForm.FilterType.Select) {
					tsStatusText.Text = Lang.LocStr(cls, "Selecting trackpoints by filter...", "Selecting trackpoints by filter...");
					Application.DoEvents();

					// The scan starts at index 0, so every trackpoint is tested by the standard
					// filter.
					for (int idx = 0; idx < curTrack.Count; idx++) {
						TrackPoint tp = curTrack.TrackPoints[idx];

						if (FilterMatches(args, tp)) selIndexes.Add(idx);
					}
				} else if (args.filterType == FilterForm.FilterType.DouglasPeucker) {
					tsStatusText.Text = Lang.LocStr(cls, "Started trackpoint reduction using Douglas-Peucker...", "Started trackpoint reduction using Douglas-Peucker...");
					Application.DoEvents();

					// The returned indexes are only selected here; points are removed only when
					// the user deletes the selection.
					selIndexes = curTrack.TrackIdxDelListByDouglasPeucker(args.dpTolerance, args.dpMode3D);
				} else if (args.filterType == FilterForm.FilterType.FindNext) {
					tsStatusText.Text = Lang.LocStr(cls, "Searching next trackpoint...", "Searching next trackpoint...");
					Application.DoEvents();

					// The search starts after the selected row, or at 1 when nothing is selected,
					// and wraps with modulo. For example, with 10 points and row 7 selected, it
					// tests 8, 9, 0, 1 … 7, so the selected row itself is tested last.
					int start = dgvTrack.SelectedRows.Count <= 0 ? 1 : dgvTrack.SelectedRows[0].Index + 1;
					for (int idx = start; idx < start + curTrack.Count; idx++) {
						int idx2 = idx % curTrack.Count;
						TrackPoint tp = curTrack.TrackPoints[idx2];

						if (FilterMatches(args, tp)) {
							selIndexes.Add(idx2);
							break;
						}
					}
				}

				// Selection is changed inside DgvBeginUpdate/DgvEndUpdate, and the view then moves
				// to the first selected point.
				DgvBeginUpdate();

				dgvTrack.ClearSelection();
				int firstIndex = -1;
				foreach (int idx in selIndexes) {
					dgvTrack.Rows[idx].Selected = true;
					if (firstIndex < 0) firstIndex = idx;
				}

				DgvEndUpdate();

				if (firstIndex >= 0) SetPositionToTP(firstIndex);
			} finally {
				// Runs even after an exception. Because the curTrack null check returns before the
				// try, no status text is added in that case.
				if (selIndexes.Count > 0) tsStatusText.Text += " " + Lang.LocStr(cls, "Ready.", "Ready.");
				else tsStatusText.Text += " " + Lang.LocStr(cls, "Nothing found/selected!", "Nothing found/selected!");

				this.Cursor = Cursors.Default;
			}
		}

		private void BtnDeselectAll_Click(object sender, EventArgs e) {
			try {
				this.Cursor = Cursors.WaitCursor;

				Application.DoEvents();
				DgvBeginUpdate();

				dgvTrack.ClearSelection();

				DgvEndUpdate();
			} finally {
				this.Cursor = Cursors.Default;
			}
		}

		private void BtnDeleteSelectedPoints_Click(object sender, EventArgs e) {
			DgvDeleteSelectedTP();
		}

		private void BtnAutoSplitTrack_Click(object sender, EventArgs e) {
			if (ts == null || curTrack == null) return;

			AutoSplitForm dlg = new AutoSplitForm();

			// The split gap is stored as text and falls back to 4 hours if it can't be parsed. The
			// dialog's values are saved back before the split runs.
			string strDeltaTime = OptionManager.GetVal("TrackForm", "AutoSplitDeltaTime", "04:00:00");
			TimeSpan deltaTime;
			if (!TimeSpan.TryParse(strDeltaTime, out deltaTime)) deltaTime = TimeSpan.FromHours(4);
			dlg.DeltaTime = deltaTime;
			dlg.AllTracks = OptionManager.GetVal("TrackForm", "AutoSplitAllTracks", false);

			if (dlg.ShowDialog(this) != DialogResult.OK) return;

			OptionManager.SetVal("TrackForm", "AutoSplitDeltaTime", dlg.DeltaTime.ToString());
			OptionManager.SetVal("TrackForm", "AutoSplitAllTracks", dlg.AllTracks);

			try {
				this.Cursor = Cursors.WaitCursor;
				Application.DoEvents();

				dgvTrack.ClearSelection();
				if (dlg.AllTracks) {
					tsStatusText.Text = string.Format(Lang.LocStr(cls, "Auto-splitting all tracks (delta time: {0})...", "Auto-splitting all tracks (delta time: {0})..."), dlg.DeltaTime);
					Application.DoEvents();
					ts.AutoSplit(dlg.DeltaTime);
				} else {
					tsStatusText.Text = string.Format(Lang.LocStr(cls, "Auto-splitting current track (delta time: {0})...", "Auto-splitting current track (delta time: {0})..."), dlg.DeltaTime);
					Application.DoEvents();
					ts.AutoSplit(curTrack, dlg.DeltaTime);
				}

				Application.DoEvents();
				ReLoadTrack(curTrack);
				UpdateGoogle();
				fileSaveNeeded = true;
			} finally {
				tsStatusText.Text += " " + Lang.LocStr(cls, "Ready.", "Ready.");
				this.Cursor = Cursors.Default;
			}
		}

		private void BtnSplitTrack_Click(object sender, EventArgs e) {
			if (curTrack == null) return;
			// Splitting needs exactly one selected row past the first, so both the current track
			// and the new track get at least one point.
			if (dgvTrack.SelectedRows.Count != 1) return;

			int selIndex = dgvTrack.SelectedRows[0].Index;
			if (selIndex <= 0) return;

			try {
				this.Cursor = Cursors.WaitCursor;
				tsStatusText.Text = string.Format(Lang.LocStr(cls, "Splitting current track at trackpoint {0}...", "Splitting current track at trackpoint {0}..."), selIndex);
				Application.DoEvents();

				dgvTrack.ClearSelection();

				Application.DoEvents();
				// The track returned by Split is added to the set and the set is sorted. The
				// current track is then reloaded to show its shortened point list.
				Track t = curTrack.Split(selIndex);
				// The return happens inside the try, so the finally block still adds "Ready." and
				// resets the cursor.
				if (t == null || t.Count <= 0) return; // shouldn't happen
				ts.AddTrack(t);

				ts.Sort();

				Application.DoEvents();
				ReLoadTrack(curTrack);
				UpdateGoogle();
				fileSaveNeeded = true;
			} finally {
				tsStatusText.Text += " " + Lang.LocStr(cls, "Ready.", "Ready.");
				this.Cursor = Cursors.Default;
			}
		}
		#endregion

		#region "Close Button"
		private void BtnCloseForm_Click(object sender, EventArgs e) {
			if (fileSaveNeeded) {
				DialogResult res = MessageBox.Show(
						Lang.LocStr(cls, "Warning: current data is not saved to file yet!\n\nSave data to file now?\n", "Warning: current data is not saved to file yet!\n\nSave data to file now?\n"),
						Lang.LocStr(cls, "Warning: data need to be saved", "Warning: data need to be saved"),
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question);

				if (res == DialogResult.Cancel)
					return; // nothing

				if (res == DialogResult.Yes) {
					// Saving reuses the save-as handler with the all-tracks button as sender. The
					// form closes only if fileSaveNeeded is false after that call, while answering
					// No clears the flag and closes without saving.
					BtnFileSaveAs_Click(btnFileSaveAsAllTracks, null);
				} else {
					fileSaveNeeded = false;
				}
			}

			if (!fileSaveNeeded)
				Close();

			return;
		}
		#endregion

		#region "tbTrackComment"
		private void tbComment_Leave(object sender, EventArgs e) {
		}

		/// <summary>
		/// Every edit is written straight into curTrack.Comment. The remaining count is measured in
		/// UTF-16LE bytes against a 300-byte limit, so 140 characters use 280 bytes and leave 20.
		/// </summary>
		private void tbComment_TextChanged(object sender, EventArgs e) {
			curTrack.Comment = tbTrackComment.Text;

			UnicodeEncoding utf16le = new UnicodeEncoding();

			int byteCount = utf16le.GetByteCount(tbTrackComment.Text);
			tbTrackCommentRemaining.Text = (300 - byteCount).ToString();

			this.fileSaveNeeded = true;
			UpdateFields();
		}

		private void tbComment_KeyDown(object sender, KeyEventArgs e) {
			// The key is stored because KeyPress cannot tell Backspace apart by itself; KeyPress
			// uses it to let deletions through at the limit.
			keyCode = e.KeyCode;
		}

		private void tbComment_KeyPress(object sender, KeyPressEventArgs e) {
			UnicodeEncoding utf16le = new UnicodeEncoding();
			// The +1 stands for the character being typed. A character is refused once the text
			// already has 300 bytes, which is 150 UTF-16 code units.
			int byteCount = utf16le.GetByteCount(tbTrackComment.Text) + 1; // +1 char

			if (byteCount > 300 && keyCode != Keys.Back) {
				e.Handled = true;

				this.fileSaveNeeded = true;
				UpdateFields();
			}
		}
		#endregion

		#region "tbTZ"
		private void tbTZ_KeyDown(object sender, KeyEventArgs e) {
			// Only Enter applies the offset. Plus signs are trimmed from both ends so "+01:30"
			// parses as 01:30, while a minus sign is left for TryParse.
			if (e.KeyCode == Keys.Return) {
				string tz = tbTrackTZ.Text.Trim('+');

				TimeSpan offset;
				if (TimeSpan.TryParse(tz, out offset)) {
					curTrack.TimeZoneOffset = offset;
					ReLoadTrack(curTrack);
				}

				// The box is always rewritten from the track's offset, so invalid input reverts to
				// the current value.
				tbTrackTZ.Text = TzOffsetStr(curTrack.TimeZoneOffset);
				e.Handled = true;
			}
		}
		#endregion

		#region "FileBabelGpx"
		/// <summary>
		/// Converts a file to GPX with gpsbabel into a temporary file, decodes that file, then
		/// deletes it. It returns null after showing a message if gpsbabel or its arguments are
		/// missing, or if no output file appears. The local ts hides the form's ts field, so the
		/// caller decides what to do with the result.
		/// </summary>
		private TrackSet LoadFileBabelGPX(string filename, string gpsBabelCmdArgs) {
			TrackSet ts = null;

			string gpsbabel = OptionManager.GetVal("TrackForm", "GpsBabelPath", "");
			if (!File.Exists(gpsbabel)) {
				MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: cannot find gpsbabel exe: '{0}'\n", "ERROR: cannot find gpsbabel exe: '{0}'\n"), gpsbabel),
					Lang.LocStr(cls, "Cannot find gpsbabel!", "Cannot find gpsbabel!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			string tmppath = OptionManager.GetVal("Main", "DirTEMP", "");
			// If the DirTEMP option is not an existing folder, the temporary file goes into My
			// Documents.
			if (!Directory.Exists(tmppath)) tmppath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			string tmpout = tmppath + Path.DirectorySeparatorChar + "tmp-gpsbabel.gpx";

			if (gpsBabelCmdArgs.Equals(String.Empty)) {
				MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: no command line args configured for gpsbabel!\n", "ERROR: no command line args configured for gpsbabel!\n"), ""), Lang.LocStr(cls, "ERROR: no command line args for gpsbabel!", "ERROR: no command line args for gpsbabel!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			// The configured arguments are a format string where {0} receives the input file name
			// and {1} the temporary GPX path.
			string cmd = string.Format(gpsBabelCmdArgs, filename, tmpout);
			string stderr;

			Utils.ExecuteCommand(gpsbabel, cmd, 1000000, out stderr);

			// Success is judged only by the output file existing, not by gpsbabel's exit status.
			// stderr is shown only when the file is missing.
			if (File.Exists(tmpout)) {
				// load this file
				using (Stream s = File.Open(tmpout, FileMode.Open, FileAccess.Read)) {
					List<string> errmsg;
					List<string> warnings;
					// Decode errors and warnings are collected but not shown, and the decoded set
					// is returned as it is.
					ts = FileGPX.Decode(s, out errmsg, out warnings);
					s.Close();
				}

				File.Delete(tmpout);
			} else {
				MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: gpsbabel returned error: {0}\n\n\n", "ERROR: gpsbabel returned error: {0}\n\n\n"), stderr),
					Lang.LocStr(cls, "ERROR calling gpsbabel!", "ERROR calling gpsbabel!"), MessageBoxButtons.OK, MessageBoxIcon.Error);

				return null;
			}

			return ts;
		}
		#endregion

	}
}
