using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;
using IXRIMEX;
using Xunit;
using static Reflect;

public class TrackDialogTests
{
	static T Ctl<T>(object f, string name, Type declaredIn = null)
	{
		return (T)Field(f, name, declaredIn);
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

	/// <summary>
	/// The track tool's Save As to CSV: the save dialog opens on CSV (its stored filter index) and
	/// gets a file name, the CSV options dialog opens in "shown columns" mode (stored) with the
	/// grid's columns (stored: altitude, latitude) put in by the tool, and OK writes them. A timer
	/// answers both modal dialogs as a user would (name typed, Save; OK), and cancels them if stuck.
	/// </summary>
	[Fact]
	public void CsvWriteOptionsSetBeforeShowingDriveTheEncoder()
	{
		string fn = Path.Combine(Path.GetTempPath(), "trackdialog-shown.csv");
		File.Delete(fn);
		FileCSVOptions.SetOptions(new FileCSVOptions { colMode = FileCSVColMode.ShownColumns, csvSep = ";" });
		OptionManager.SetVal("TrackForm", "TrackListColumns", new TrackColList(new[] { TrackColType.Altitude, TrackColType.Latitude }).ToString());
		OptionManager.SetVal("TrackForm", "SaveTrackFileFilterIdx", 8);
		OptionManager.SetVal("TrackForm", "SaveFileDir", Path.GetTempPath());
		bool shownMode = false;
		int ticks = 0;
		List<string> boxes = new List<string>();
		Timer timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) => {
			ticks++;
			foreach (Form d in new List<Form>(Application.OpenForms.Cast<Form>())) {
				FieldInfo owner = d.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
				if (ticks > 100 && d.Modal) {
					d.DialogResult = DialogResult.Cancel;
				} else if (d.GetType().Name == "MessageBoxForm" && d.Visible) {
					boxes.Add(Ctl<string>(d, "msgbox_text"));
					d.DialogResult = DialogResult.Yes;
				} else if (owner != null && owner.GetValue(d) is SaveFileDialog sfd && d.Visible) {     // Mono's own dialog form
					Ctl<ComboBox>(sfd, "fileNameComboBox", typeof(FileDialog)).Text = fn;
					Button save = Ctl<Button>(sfd, "openSaveButton", typeof(FileDialog));
					d.BeginInvoke(new MethodInvoker(save.PerformClick));     // out of the tick: a box it shows gets answered
				} else if (d is OptionsFileCsvWrite o) {
					shownMode = Ctl<RadioButton>(o, "rbColShown").Checked;
					ClickOK(o);
				}
			}
		};
		timer.Start();
		try {
			using (TrackForm f = new TrackForm(new EvmeTixDevice(), CoreTests.MakeSet(2))) {
				f.Show();
				f.GetType().GetMethod("BtnFileSaveAs_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
				f.Close();
			}
			Assert.True(shownMode, string.Join("; ", boxes));
			string[] lines = File.ReadAllLines(fn);
			Assert.Equal(TrackCol.TcName(TrackColType.Altitude) + ";Latitude", lines[0]);
			Assert.StartsWith("400;47.0", lines[1]);
			Assert.Equal(3, lines.Length);
			FileCSVOptions stored = FileCSVOptions.GetOptions();
			Assert.Equal(FileCSVColMode.ShownColumns, stored.colMode);
			Assert.Equal(";", stored.csvSep);
		} finally {
			timer.Dispose();
			File.Delete(fn);
			FileCSVOptions.SetOptions(new FileCSVOptions());
			foreach (string e in new[] { "TrackListColumns", "SaveTrackFileFilterIdx", "SaveFileDir" })
				OptionManager.SetVal("TrackForm", e, null);
		}
	}

	/// <summary>
	/// The KMZ dialog reopens with the photo mode it was closed with (keep the originals), and
	/// closing stores that mode again.
	/// </summary>
	[Fact]
	public void KmzDialogKeepsStoredPhotoMode()
	{
		OptionManager.SetVal("KML", "ResizePictures", false);
		try {
			using (CreateKMZ f = new CreateKMZ(CoreTests.MakeTrack(3), null, "trackdialog.kmz", false)) {
				f.Show();
				Assert.True(Ctl<RadioButton>(f, "rbPhotoModeKeep").Checked);
				f.GetType().GetMethod("BtnClose_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
			}
			Assert.False(OptionManager.GetVal("KML", "ResizePictures", true));
		} finally {
			OptionManager.SetVal("KML", "ResizePictures", true);
		}
	}

	/// <summary>
	/// The track tool's Save As to KMZ (track only): the save dialog's file name goes to the KMZ
	/// dialog, whose Create writes the archive. KML coordinates run longitude, latitude, altitude;
	/// names taken from the file and the points are escaped.
	/// </summary>
	[Fact]
	public void KmzOfTrackHoldsLongitudeBeforeLatitude()
	{
		string fn = Path.Combine(Path.GetTempPath(), "trackdialog-track&lake.kmz");
		Track t = CoreTests.MakeTrack(3, 47.0, -8.25);
		t[0].Name = "<Tom & Jerry>";
		using (CreateKMZ f = new CreateKMZ(t, null, fn, false)) {
			f.Show();
			f.GetType().GetMethod("BtnCreateKmzFile_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
		}
		XmlDocument doc = new XmlDocument();
		using (ZipFile zip = ZipFile.Read(fn))
			doc.Load(zip["avwgs.kml"].OpenReader());
		File.Delete(fn);
		XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
		ns.AddNamespace("k", "http://earth.google.com/kml/2.2");
		Assert.Equal("trackdialog-track&lake", doc.SelectSingleNode("/k:kml/k:Document/k:name", ns).InnerText);
		Assert.Contains(doc.SelectNodes("//k:Placemark/k:name", ns).Cast<XmlNode>(), n => n.InnerText.Trim() == "<Tom & Jerry>");
		string p1 = "-8.2500000,47.0010000,410.00";
		string[] line = doc.SelectSingleNode("//k:LineString/k:coordinates", ns).InnerText.Split(new char[0], StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(3, line.Length);
		Assert.Equal(p1, line[1]);
		Assert.Contains(doc.SelectNodes("//k:Placemark/k:Point/k:coordinates", ns).Cast<XmlNode>(), n => n.InnerText.Trim() == p1);
		// an empty photo list is left out as a missing one is
		Type kml = typeof(CreateKMZ).Assembly.GetType("IXRIMEX.FileKML");
		object settings = Activator.CreateInstance(kml.GetNestedType("KmlSettings"));
		Assert.True((bool)kml.GetMethod("CreateKMZ").Invoke(null, new[] { fn, t, new SortedDictionary<string, FileProp>(), settings }));
		File.Delete(fn);
	}
}
