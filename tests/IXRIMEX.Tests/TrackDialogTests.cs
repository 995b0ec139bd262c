using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;

public class TrackDialogTests
{
	static T Ctl<T>(Form f, string name)
	{
		return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
	}

	static void ClickOK(Form f)
	{
		f.GetType().GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
	}

	[Fact]
	public void TrackFormOptionsAreReadByTheNextLoad()
	{
		try {
			using (TrackFormOptions f = new TrackFormOptions()) {
				Ctl<RadioButton>(f, "rbDistGrid").Checked = true;
				Ctl<NumericUpDown>(f, "nudDistGrid").Value = 120;
				Ctl<NumericUpDown>(f, "nudPauseSpeed").Value = 3.5m;
				Ctl<CheckBox>(f, "cbSlopeEnabled").Checked = false;
				ClickOK(f);
				Assert.Equal(DialogResult.OK, f.DialogResult);
				Assert.Equal(TrackStatGridMode.DistGrid, f.TrackFormOpts().trackStatOpts.gridMode);
			}
			TrackStatOpts o = new TrackStatOpts(true);
			o.FromOptions(OptionManager.Opts());
			Assert.Equal(TrackStatGridMode.DistGrid, o.gridMode);
			Assert.Equal(120, o.distGrid);
			Assert.Equal(3.5, o.pauseSpeed);
			Assert.Equal(SlopeMode.Disabled, SlopeOptions.GetOptions().method);
		} finally {
			new TrackStatOpts(true).ToOptions(OptionManager.Opts());
			SlopeOptions.SetOptions(new SlopeOptions());
		}
	}

	[Fact]
	public void CsvWriteOptionsSetBeforeShowingDriveTheEncoder()
	{
		try {
			string csv;
			using (OptionsFileCsvWrite f = new OptionsFileCsvWrite()) {
				// as the track tool does for the shown columns
				FileCSVOptions o = f.Options;
				o.colMode = FileCSVColMode.ShownColumns;
				o.csvSep = ";";
				o.writeTrackColList = new TrackColList(new TrackColType[] { TrackColType.Altitude, TrackColType.Latitude });
				f.Options = o;
				ClickOK(f);
				MemoryStream ms = new MemoryStream();
				Assert.True(FileCSV.Encode(ms, CoreTests.MakeSet(2), 0, f.Options));
				csv = Encoding.ASCII.GetString(ms.ToArray());
			}
			string[] lines = csv.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(TrackCol.TcName(TrackColType.Altitude) + ";Latitude", lines[0]);
			Assert.StartsWith("400;47.0", lines[1]);
			Assert.Equal(3, lines.Length);
			FileCSVOptions stored = FileCSVOptions.GetOptions();
			Assert.Equal(FileCSVColMode.ShownColumns, stored.colMode);
			Assert.Equal(";", stored.csvSep);
		} finally {
			FileCSVOptions.SetOptions(new FileCSVOptions());
		}
	}
}
