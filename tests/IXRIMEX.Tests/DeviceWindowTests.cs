using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

/// <summary>
/// The device jobs through the program's windows as MainForm joins them: MainForm connects to the
/// logger stand-in with its Open button (the stand-in's port picked in its port list) and opens
/// the tools on its device. Modal boxes are answered by a timer as a user would: a message box
/// with its first button (Yes, OK), a file dialog with the file saveAs.
/// </summary>
public class DeviceWindowTests : IClassFixture<DeviceFixture>, IDisposable
{
	readonly DeviceFixture fx;
	readonly string dir = Path.Combine(Path.GetTempPath(), "ixrimex-windows-" + Guid.NewGuid().ToString("N"));
	readonly List<string> boxes = new List<string>();      // texts of the message boxes answered
	string saveAs;
	MainForm main;
	System.Windows.Forms.Timer answer;

	public DeviceWindowTests(DeviceFixture fx)
	{
		this.fx = fx;
	}

	void Answer(object sender, EventArgs e)
	{
		foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			if (f.GetType().Name == "MessageBoxForm" && f.Visible) {
				boxes.Add((string)Field(f, "msgbox_text"));
				((Button[])Field(f, "buttons"))[0].PerformClick();
			} else if (f.GetType().Name == "DialogForm" && f.Visible) {
				FileDialog d = (FileDialog)Field(f, "owner");               // Mono's file dialog: name typed, Save clicked
				((ComboBox)Field(d, "fileNameComboBox", typeof(FileDialog))).Text = saveAs;
				((Button)Field(d, "openSaveButton", typeof(FileDialog))).PerformClick();
			}
	}

	/// <summary>MainForm on a data folder of its own, connected through its Open button.</summary>
	MainForm Connect()
	{
		OptionManager.SetVal("Main", "BaseDir", dir);
		answer = new System.Windows.Forms.Timer { Interval = 100 };
		answer.Tick += Answer;
		answer.Start();
		main = new MainForm();
		main.Show();
		ComboBox cb = (ComboBox)Field(main, "cbComPort");
		((DataTable)cb.DataSource).Rows.Add(fx.Port, fx.Port, "");
		cb.SelectedValue = fx.Port;
		Click(main, "BtnOpen_Click");
		Assert.True(((Button)Field(main, "btnClose")).Enabled, "open " + fx.Port + ": " + string.Join("; ", boxes));
		return main;
	}

	public void Dispose()
	{
		foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			if (f is TrackForm || f is ScreenDumpTool)
				f.Close();
		if (main != null) {
			Click(main, "BtnClose_Click");
			main.Close();
			main.Dispose();
		}
		answer?.Dispose();
		OptionManager.SetVal("Main", "BaseDir", null);
		if (Directory.Exists(dir))
			Directory.Delete(dir, true);
	}

	[Fact]
	public void NmeaStreamShownInTreeAndDetailsAndLoggedToFile()
	{
		MainForm m = Connect();
		TreeView tv = (TreeView)Field(m, "tvNmea");
		Func<string, string> msg = key => tv.Nodes.ContainsKey(key) ? ((MainForm.TvNmeaEntry)tv.Nodes[key].Tag).msg : "";
		Until(() => msg("GPRMC") != "" && msg("IISMD") != "", 5);
		Assert.StartsWith("$GPRMC,", msg("GPRMC"));
		Assert.StartsWith("$IISMD,", msg("IISMD"));
		Assert.Equal(Color.Green, tv.Nodes["GPRMC"].ForeColor);
		Assert.Equal(Color.Gray, tv.Nodes["GPZDA"].ForeColor);     // not in the stand-in's stream
		Assert.NotEmpty(tv.Nodes["GPGSV"].Nodes);                   // its pages
		Assert.InRange(CurrentValues.Pos.LatDeg(), 47.3, 47.5);     // the stand-in's walk near Zurich
		Assert.InRange(CurrentValues.Pos.LngDeg(), 8.4, 8.7);

		tv.SelectedNode = tv.Nodes["GPRMC"];
		object panel = Field(m, "nmeaRMC1");
		TextBox raw = (TextBox)Field(panel, "tbDetails");
		ListView lv = (ListView)Field(panel, "lvDetails");
		Assert.StartsWith("$GPRMC,", raw.Text);
		Assert.Equal("A", lv.Items[1].SubItems[1].Text);
		Assert.Equal(raw.Text.Split(',')[1], lv.Items[0].SubItems[1].Text);
		string first = raw.Text;
		Until(() => raw.Text != first, 4);                          // the timer follows the stream
		Assert.StartsWith("$GPRMC,", raw.Text);
		Assert.NotEqual(first, raw.Text);

		string file = saveAs = Path.Combine(dir, "log.nmea");
		Label lines = (Label)Field(m, "labNmeaLogLines");
		Click(m, "btnNmeaLog_Click");
		Until(() => int.Parse(lines.Text) >= 10, 5);
		int logged = int.Parse(lines.Text);
		Assert.True(logged >= 10, "lines logged: " + logged);
		Click(m, "btnNmeaLog_Click");                              // stops: the counters go back to 0
		Assert.Equal("0", lines.Text);
		string[] back = File.ReadAllLines(file);
		Assert.Equal(logged, back.Length);
		Assert.All(back, l => Assert.Matches(@"^\$(GP|II)[A-Z]{3},.*\*[0-9A-F]{2}$", l));
		Assert.Contains(back, l => l.StartsWith("$GPRMC,"));
		Assert.Empty(boxes);
	}

	[Fact]
	public void TrackToolReadsLogIntoTracksSavesTk1ThenClearsDevice()
	{
		MainForm m = Connect();
		Click(m, "BtnCmdMode_Click");
		TrackForm f = Application.OpenForms.OfType<TrackForm>().Single();
		Click(f, "BtnReadFromDevice_Click");
		TrackSet ts = (TrackSet)Field(f, "ts");
		Assert.True(ts.Count >= 3);                  // three recorded tracks, then the live one
		Assert.Equal(500, ts[0].Count);
		Assert.Equal(500, ts[2].Count);
		Assert.True(ts[0][0].DateTime < ts[1][0].DateTime);
		Assert.Equal(ts.Count, ((ComboBox)Field(f, "cbTrackNo")).Items.Count);
		Assert.Equal(ts[ts.Count - 1].Count, ((DataGridView)Field(f, "dgvTrack")).RowCount);
		string tk1 = Directory.GetFiles(Path.Combine(dir, "TK1"), "*.tk1").Single();
		Assert.Equal(new[] { "Success: saved device data to TK1 file\n\n" + tk1 + "\n\n" }, boxes);
		TrackSet saved = FileTK.Decode(tk1);
		Assert.Equal(ts.Count, saved.Count);
		Assert.Equal(500, saved[1].Count);

		boxes.Clear();
		Click(f, "BtnClearDataOnDevice_Click");
		Assert.Equal(new[] { "Really clear all tracks on GPS device?", "Log memory on device cleared!" }, boxes);
		Assert.Matches("^[01]$", ((TextBox)Field(m, "tbInfoUsed")).Text);    // MainForm read the info again
	}

	[Fact]
	public void ScreenDumpReadAndSavedAsImageOfTheScreen()
	{
		OptionManager.SetVal("ScreenDumpForm", "PictureWidth", 120);
		MainForm m = Connect();
		Click(m, "screenDumpToolToolStripMenuItem_Click");
		ScreenDumpTool f = Application.OpenForms.OfType<ScreenDumpTool>().Single();
		Click(f, "BtnScreenDump_Click");
		saveAs = Path.Combine(dir, "screen.bmp");
		Click(f, "BtnScreenDumpSave_Click");
		Assert.Empty(boxes);
		using (Bitmap img = new Bitmap(saveAs)) {
			Assert.Equal(ImageFormat.Bmp, img.RawFormat);
			Assert.Equal(new Size(120, 160), img.Size);
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(0, 100).ToArgb());    // frame
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(100, 120).ToArgb());  // screen
		}
	}
}
