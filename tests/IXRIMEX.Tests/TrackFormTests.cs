/*
 * Tests the track tool's jobs on TrackForm instances opened over sets from CoreTests. Each test
 * reaches private controls, fields and handlers through the Reflect helpers and reads results from
 * the grid, the chart, the current track or the stored options. Options written to OptionManager
 * outlive a test, so tests that change them reset defaults in finally blocks. Every opened form is
 * closed inside its using block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

/// <summary>
/// The jobs of the track tool. The form is opened on a track set as its second constructor does;
/// steps that sit behind a file or option dialog call the code the handler calls after it.
/// </summary>
public class TrackFormTests
{
	static TrackForm Open(TrackSet ts)
	{
		// The form is shown before it is returned, so tests see a form that has been shown.
		TrackForm f = new TrackForm(new EvmeTixDevice(), ts);
		f.Show();
		return f;
	}

	static DataGridView Grid(TrackForm f) { return (DataGridView)Field(f, "dgvTrack"); }

	static Track Cur(TrackForm f) { return (Track)Field(f, "curTrack"); }

	/// <summary>
	/// Clears the selection first, so only the listed rows end up selected.
	/// </summary>
	static void Select(TrackForm f, params int[] rows)
	{
		Grid(f).ClearSelection();
		foreach (int r in rows) Grid(f).Rows[r].Selected = true;
	}

	static string Cell(TrackForm f, int row, TrackColType type)
	{
		// Cells are looked up by the column name from TrackCol.TcName and are read as strings, so
		// tests compare formatted text such as "420.00".
		return (string)Grid(f).Rows[row].Cells[TrackCol.TcName(type)].Value;
	}

	[Theory]
	[InlineData("tk1")]
	[InlineData("tk2")]
	[InlineData("tk3")]
	[InlineData("gpx")]
	[InlineData("csv")]
	public void SavedTrackOpensInGridPlotAndChart(string fmt)
	{
		TrackSet ts = CoreTests.MakeSet(6);
		// A second track lets the test check whether a format writes every track in the set.
		ts.AddTrack(CoreTests.MakeTrack(4, 46.0));
		foreach (TrackPoint tp in ts[0]) {
			tp.IsWaypoint = true;     // TK3 holds waypoints only
			// Pressure values differ per point (950 plus the index), so a misread column shows up.
			tp.Pressure = 950 + tp.Index;
			tp.SpeedOrig = 12.5;
		}
		// A negative offset with minutes, -3:30, checks that TK2 and TK3 keep the offset's sign
		// and minutes.
		ts[0].TimeZoneOffset = new TimeSpan(-3, -30, 0);
		if (fmt == "csv") ts[0].CalcBaroAlt();      // its BaroAlt column must not be read as altitude or pressure
		bool all = fmt == "tk1" || fmt == "gpx";    // "save all tracks" writes TK1 and GPX only
		MemoryStream ms = new MemoryStream();
		TrackSet read;
		// written and read where times take a '.' between hours and minutes and numbers a decimal comma
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("fi-FI");
		try {
			switch (fmt) {
				case "tk1": Assert.True(FileTK1.Encode(ms, ts, -1)); break;
				case "tk2": Assert.True(FileTK2.Encode(ms, ts, 0)); break;
				case "tk3": Assert.True(FileTK3.Encode(ms, ts, 0)); break;
				case "gpx": Assert.True(FileGPX.Encode(ms, ts, -1)); break;
				case "csv": Assert.True(FileCSV.Encode(ms, ts, 0, new FileCSVOptions())); break;
			}
			// Decodes from a fresh stream over the written bytes, so the decoder starts at
			// position zero.
			MemoryStream back = new MemoryStream(ms.ToArray());
			List<string> err, warn;
			read = fmt == "gpx" ? FileGPX.Decode(back, out err, out warn)
				: fmt == "csv" ? FileCSV.Decode(back, out err, out warn, new FileCSVOptions())
				: FileTK.Decode(back);
		} finally {
			// The culture is restored even when an encoder or decoder throws, so later tests do
			// not run under fi-FI.
			Thread.CurrentThread.CurrentCulture = culture;
		}
		// With "save all", TK1 and GPX give back both tracks; the other formats give back only the
		// first.
		Assert.Equal(all ? 2 : 1, read.Count);
		if (fmt == "tk2" || fmt == "tk3") Assert.Equal(new TimeSpan(-3, -30, 0), read[0].TimeZoneOffset);
		for (int i = 0; i < 6; i++) {
			// Read times are compared in UTC, so a time-zone offset applied on read does not hide
			// a wrong instant.
			Assert.Equal(ts[0][i].DateTime, read[0][i].DateTime.ToUniversalTime());
			Assert.Equal(ts[0][i].Pos.Lat().TotalDegrees, read[0][i].Pos.Lat().TotalDegrees, 6);
			Assert.Equal(ts[0][i].Altitude, read[0][i].Altitude, 2);
			if (fmt == "csv") Assert.Equal(ts[0][i].Pressure, read[0][i].Pressure, 2);
		}

		using (TrackForm f = Open(read)) {
			Assert.Equal(6, Grid(f).RowCount);
			Assert.Equal(ts[0][5].Pos.LatString(CoordFormat.FromOptionName(OptionManager.GetVal("Main", "posFormat", ""))), Cell(f, 5, TrackColType.Latitude));
			// Altitudes run 400, 410, 420 and repeat, so row 5 holds 420.
			Assert.Equal("420.00", Cell(f, 5, TrackColType.Altitude));
			ZedGraph.ZedGraphControl zg = (ZedGraph.ZedGraphControl)Field(f, "zg1");
			Assert.Contains(zg.GraphPane.CurveList, c => c.Tag is TrackForm.ZgAdapter && c.Points.Count == 1);
			// The curve tagged "Line" must hold all six points, with the last one at 420.
			Assert.Contains(zg.GraphPane.CurveList, c => (c.Tag as string) == "Line" && c.Points.Count == 6 && c.Points[5].Y == 420);
			Assert.Equal(read.Count, ((ComboBox)Field(f, "cbTrackNo")).Items.Count);
			f.Close();
		}
	}

	[Fact]
	public void FailedSaveLeavesTheFileAsItWas()
	{
		// a set read from CSV (no encoder here), then a TK3 track without waypoints (nothing to write)
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "kept");
		foreach (TrackFormat fmt in new[] { TrackFormat.CSV, TrackFormat.TK3 }) {
			TrackSet ts = CoreTests.MakeSet(3);
			ts.Format = fmt;
			ts.Filename = file;
			using (TrackForm f = Open(ts)) {
				// Each of the two failing saves must be reported once while OK answers the dialog.
				// The file keeps its text "kept".
				Assert.Single(ServerTests.Answering(DialogResult.OK, () => Click(f, "BtnFileSave_Click")));
				f.Close();
			}
			Assert.Equal("kept", File.ReadAllText(file));
		}
		File.Delete(file);
	}

	[Fact]
	public void UtmAndMgrsGiveTheWholePositionInTheLatitudeColumn()
	{
		try {
			using (TrackForm f = Open(CoreTests.MakeSet(3))) {
				ToolStripComboBox cb = (ToolStripComboBox)Field(f, "cbPosFormat");
				cb.SelectedItem = CoordFormat.UTM;
				// In UTM and MGRS modes the whole position goes into the Latitude cell, and the
				// Longitude cell is left empty.
				Assert.Equal(new UTM(Cur(f)[1].Pos).ToString(UTM.UtmFormat.UTM_Spacy), Cell(f, 1, TrackColType.Latitude));
				Assert.Equal("", Cell(f, 1, TrackColType.Longitude));
				cb.SelectedItem = CoordFormat.MGRS;
				Assert.Equal(new UTM(Cur(f)[1].Pos).ToString(UTM.UtmFormat.MGRS_Spacy), Cell(f, 1, TrackColType.Latitude));
				f.Close();
			}
		} finally {
			// Selecting in the combo box stores the format, so the default is put back for the
			// other tests.
			OptionManager.SetVal("Main", "posFormat", "");
		}
	}

	[Fact]
	public void SaveWritesChangesToLoadedFile()
	{
		string fn = Path.Combine(Path.GetTempPath(), "trackform-save.tk1");
		TrackSet ts = CoreTests.MakeSet(5);
		ts.Filename = fn;
		ts.Format = TrackFormat.TK1;
		using (TrackForm f = Open(ts)) {
			Select(f, 2);
			// Deleting a point marks the set changed, which enables Save.
			Call(f, "DgvDeleteSelectedTP");
			Assert.True(((Button)Field(f, "btnFileSave")).Enabled);
			Call(f, "BtnFileSave_Click", null, EventArgs.Empty);
			Assert.False((bool)Field(f, "fileSaveNeeded"));
			f.Close();
		}
		// The file is decoded again from disk: five points minus the deleted one leaves four.
		Assert.Equal(4, FileTK.Decode(fn)[0].Count);
		File.Delete(fn);
	}

	[Fact]
	public void FilterFindNextAndDouglasPeuckerSelectRows()
	{
		// altitudes 400, 410, 420, 400, ...; a closed loop round a 222 m by 456 m rectangle: corners
		// at rows 0 and 8 (the same spot), 2, 4 and 6, a point halfway along each side between
		TrackSet ts = CoreTests.MakeSet(9);
		// One step north is 0.001° of latitude, about 111 m, so two steps give 222 m. One step
		// east at 47° is about 76 m, so six steps give about 456 m.
		int[] north = { 0, 1, 2, 2, 2, 1, 0, 0, 0 }, east = { 0, 0, 0, 3, 6, 6, 6, 3, 0 };
		for (int i = 0; i < 9; i++) ts[0][i].Pos = new Position(47.0 + north[i] * 0.001, 8.0 + east[i] * 0.001);
		using (TrackForm f = Open(ts)) {
			FilterForm.FilterArgs a = new FilterForm.FilterArgs { filterType = FilterForm.FilterType.Select, altMinSel = true, altMin = 410 };
			Call(f, "CallbackFilter", a);
			// Rows at 400 and 410 are selected. Rows 2, 5 and 8, at 420, are not.
			Assert.Equal(new[] { 0, 1, 3, 4, 6, 7 }, SelectedRows(f));

			Select(f, 4);
			a.filterType = FilterForm.FilterType.FindNext;
			Call(f, "CallbackFilter", a);
			// FindNext starts after the selected row 4. Row 5 is at 420, so row 6 is the next
			// match.
			Assert.Equal(new[] { 6 }, SelectedRows(f));

			a = new FilterForm.FilterArgs { filterType = FilterForm.FilterType.DouglasPeucker, dpTolerance = 1, dpMode3D = false };
			Call(f, "CallbackFilter", a);
			// With a 1 m tolerance in 2D, each midpoint lies on the straight side between two
			// corners. These are the rows the simplification drops.
			Assert.Equal(new[] { 1, 3, 5, 7 }, SelectedRows(f));      // the points halfway along the sides
			f.Close();
		}
	}

	static int[] SelectedRows(TrackForm f)
	{
		List<int> l = new List<int>();
		foreach (DataGridViewRow r in Grid(f).SelectedRows) l.Add(r.Index);
		l.Sort();
		return l.ToArray();
	}

	[Fact]
	public void DeleteSelectedThenInsertInterpolatedPoint()
	{
		using (TrackForm f = Open(CoreTests.MakeSet(6))) {
			Select(f, 1, 2);
			Call(f, "DgvDeleteSelectedTP");
			Assert.Equal(4, Cur(f).Count);
			Assert.Equal(4, Grid(f).RowCount);
			// The points are 10 s apart from 10:00:00 UTC, as row 2's 06:30:20 at -3:30 in the
			// time-zone test shows. The former point 3 is therefore at 10:00:30, and inserting
			// after row 0 gives the midpoint 10:00:15.
			Assert.Equal(400, Cur(f)[1].Altitude);      // the former point 3

			Select(f, 0);
			Call(f, "DgvAddInterpolatedTrackPoint", false);
			Assert.Equal(5, Grid(f).RowCount);
			TrackPoint tp = Cur(f)[1];
			Assert.True(tp.Synthetic);
			Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15, DateTimeKind.Utc), tp.DateTime);
			Assert.Equal(new[] { 1 }, SelectedRows(f));
			Assert.True((bool)Field(f, "fileSaveNeeded"));
			f.Close();
		}
	}

	[Fact]
	public void SplitAtSelectedPointAddsTrack()
	{
		TrackSet ts = CoreTests.MakeSet(6);
		using (TrackForm f = Open(ts)) {
			Select(f, 4);
			Call(f, "BtnSplitTrack_Click", null, EventArgs.Empty);
			Assert.Equal(2, ts.Count);
			// After the split the grid shows the first four points, and the new second track
			// appears in the track combo.
			Assert.Equal(4, Grid(f).RowCount);
			Assert.Equal(2, ((ComboBox)Field(f, "cbTrackNo")).Items.Count);
			f.Close();
		}
	}

	[Fact]
	public void AutoSplitAtTimeGap()
	{
		// gaps of 10 h and 31 h; the dialog opens on the stored 30 h and is answered OK
		TrackSet ts = CoreTests.MakeSet(6);
		// Points 2 and 3 move 10 h later and points 4 and 5 move 41 h later. Between rows 3 and 4
		// that leaves a 31 h gap, which is over the stored 30 h ("1.06:00:00"), while the 10 h gap
		// is under it. The split therefore keeps rows 0 to 3 in the first track.
		for (int i = 2; i < 6; i++) ts[0][i].DateTime = ts[0][i].DateTime.AddHours(i < 4 ? 10 : 41);
		ts[0].Sort();
		OptionManager.SetVal("TrackForm", "AutoSplitDeltaTime", "1.06:00:00");
		using (TrackForm f = Open(ts))
		using (System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 100 }) {
			// Runs while the modal AutoSplitForm is open and presses its OK. The loop stops after
			// the first match.
			ok.Tick += (s, e) => { foreach (Form d in Application.OpenForms) if (d is AutoSplitForm) { Click(d, "btnOK_Click"); break; } };
			ok.Start();
			Click(f, "BtnAutoSplitTrack_Click");
			f.Close();
		}
		Assert.Equal(2, ts.Count);
		Assert.Equal(4, ts[0].Count);
		// Answering OK stores the shown value again, so the option stays unchanged.
		Assert.Equal("1.06:00:00", OptionManager.GetVal("TrackForm", "AutoSplitDeltaTime", ""));
	}

	[Fact]
	public void CommentAndTimeZoneGoToTrack()
	{
		using (TrackForm f = Open(CoreTests.MakeSet(3))) {
			Assert.False((bool)Field(f, "fileSaveNeeded"));
			((TextBox)Field(f, "tbTrackComment")).Text = "Walk";
			Assert.Equal("Walk", Cur(f).Comment);
			Assert.Equal("292", ((TextBox)Field(f, "tbTrackCommentRemaining")).Text);

			TextBox tz = (TextBox)Field(f, "tbTrackTZ");
			tz.Text = "-03:30";
			// The time zone is applied only on Return, not while the text changes.
			Call(f, "tbTZ_KeyDown", tz, new KeyEventArgs(Keys.Return));
			Assert.Equal(new TimeSpan(-3, -30, 0), Cur(f).TimeZoneOffset);
			Assert.Equal("-03:30", tz.Text);
			// UTC 10:00:20 shifted by -3:30 is shown as 06:30:20.
			Assert.Equal("06:30:20.000", Cell(f, 2, TrackColType.Time));
			f.Close();
		}
	}

	[Fact]
	public void ChangeAltitudeBySelectionAndGeoid()
	{
		TrackSet ts = CoreTests.MakeSet(4);
		foreach (TrackPoint tp in ts[0]) tp.Geoid = 48;
		using (TrackForm f = Open(ts)) {
			Select(f, 1, 2);
			List<TrackPoint> sel = new List<TrackPoint> { Cur(f)[1], Cur(f)[2] };
			// The selected points are at 410 and 420. Moving the 410 reference to 500 adds 90,
			// giving 500 and 510, so point 1 rises 100 m above point 0.
			Call(f, "ChangeAltitudes", sel, AltAdjustMode.Delta, 500.0, 410.0);
			Assert.Equal(new[] { 400.0, 500, 510, 400 }, Cur(f).TrackPoints.ConvertAll(tp => tp.Altitude).ToArray());
			Assert.Equal(100, Cur(f)[1].DistVert, 6);

			// Subtracting the 48 m geoid height from every point turns 400 into 352.
			Call(f, "ChangeAltitudes", Cur(f).TrackPoints, AltAdjustMode.WGS84ToMSL, 0.0, 0.0);
			Assert.Equal(352, Cur(f)[0].Altitude);
			Assert.Equal("352.00", Cell(f, 0, TrackColType.Altitude));
			f.Close();
		}
	}

	[Fact]
	public void TimestampCorrectionSpreadsEqualTimes()
	{
		Track t = CoreTests.MakeTrack(4);
		t[2].DateTime = t[1].DateTime;
		Assert.True(t.HasSameTimeStamps());
		// The default correction value spreads the equal time at point 2 to 500 ms after point 1.
		t.CorrectTimestamps(new TsCorrectForm().Value());
		Assert.Equal(t[1].DateTime.AddMilliseconds(500), t[2].DateTime);
		Assert.False(t.HasSameTimeStamps());
	}

	[Fact]
	public void StoredStatisticsAndSlopeOptionsUsedOnLoad()
	{
		TrackStatOpts so = new TrackStatOpts(true);
		so.pauseSpeed = 3.5;
		so.ToOptions(OptionManager.Opts());
		SlopeOptions slope = new SlopeOptions();
		slope.avgRange = 1000;
		SlopeOptions.SetOptions(slope);
		Track expected = CoreTests.MakeTrack(5);
		expected.SlopeCalc(slope);
		try {
			using (TrackForm f = Open(CoreTests.MakeSet(5))) {
				Assert.Equal(3.5, Cur(f).TrackStatOpts.pauseSpeed);
				Assert.Equal(expected[2].Slope.ToString("0.00"), Cell(f, 2, TrackColType.Slope));
				// A default-option track must give a different slope here; otherwise the cell
				// check could not tell whether the stored avgRange was used.
				Assert.NotEqual(CoreTests.MakeTrack(5)[2].Slope, expected[2].Slope);
				f.Close();
			}
		} finally {
			// Writes the default statistics and slope options back, so later tests load with
			// defaults.
			new TrackStatOpts(true).ToOptions(OptionManager.Opts());
			SlopeOptions.SetOptions(new SlopeOptions());
		}
	}
}
