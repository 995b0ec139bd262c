using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;

public class ResourceTests
{
	static readonly Assembly asm = typeof(Track).Assembly;

	[Fact]
	public void FormsWithResxAreCreatedFromTheirResources()
	{
		var dev = new EvmeTixDevice();
		TrackSet ts = CoreTests.MakeSet(3);
		var make = new Dictionary<string, Func<Control>> {
			{ "MainForm", () => new MainForm() },
			{ "PhotoTag", () => new PhotoTag(ts[0], "t.gpx", null, true) },
			{ "SaveTracksAsFiles", () => new SaveTracksAsFiles(ts) },
			{ "InfoDiaOpts", () => new InfoDiaOpts() },
			{ "FilterForm", () => new FilterForm(null) },
			{ "OptionsFileCsvRead", () => new OptionsFileCsvRead() },
			{ "PhotoTagExifOption", () => new PhotoTagExifOption() },
			{ "AvGMControl", () => new AvGMControl() },
			{ "AutoSplitForm", () => new AutoSplitForm() },
			{ "ChangeAltitude", () => new ChangeAltitude() },
			{ "CreateKMZ", () => new CreateKMZ(null, null, null, false) },
			{ "ScreenDumpTool", () => new ScreenDumpTool(dev) },
			{ "TrackOpenFileDialog", () => new TrackOpenFileDialog() },
			{ "TsCorrectForm", () => new TsCorrectForm() },
			{ "FormAssistNow", () => new FormAssistNow(dev) },
		};
		var failed = new List<string>();
		// MainForm sets the UI culture from the saved language.
		CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
		foreach (var kv in make) {
			try {
				using (Control c = kv.Value()) {
					// The layout comes only from the resources: the window (or its first child) has
					// the caption and size given there.
					Control shown = c is Form ? c : c.Controls[0];
					if (shown.Text.Length == 0 || c.Width < 200) failed.Add(kv.Key + ": no layout");
				}
			} catch (Exception e) {
				failed.Add(kv.Key + ": " + e.GetType().Name + " " + e.Message);
			}
		}
		Thread.CurrentThread.CurrentUICulture = saved;
		Assert.Empty(failed);
	}

	[Fact]
	public void LangLoadsItsTable()
	{
		MethodInfo locStr = asm.GetType("IXRIMEX.Lang").GetMethod("LocStr");
		CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
		try {
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			Assert.Equal("Konsole", locStr.Invoke(null, new object[] { typeof(Track), "Console", "Console" }));
			Assert.Equal("Not in the table", locStr.Invoke(null, new object[] { typeof(Track), "x", "Not in the table" }));
		} finally {
			Thread.CurrentThread.CurrentUICulture = saved;
		}
	}

	[Fact]
	public void GoogleMapsPageHoldsTheTrack()
	{
		TrackSet ts = CoreTests.MakeSet(3);
		MemoryStream ms = new MemoryStream();
		MethodInfo encode = asm.GetType("IXRIMEX.FileHTML_GM").GetMethod("Encode");
		Assert.True((bool)encode.Invoke(null, new object[] { ms, ts, 0 }));
		string html = Encoding.UTF8.GetString(ms.ToArray());
		Assert.DoesNotContain("@", html);
		for (int i = 0; i < 3; i++)
			Assert.Contains(string.Format(CultureInfo.InvariantCulture, "new GLatLng({0:0.0000000},8.0000000)", 47.0 + i * 0.001), html);
		Assert.Contains("var initialLat = 47.0000000;", html);
		Assert.Contains("function LatLngToUTM(", html);
		Assert.Contains("<td class=\"col2\">3</td>", html);
		Assert.Contains("function SetCoordFormat(", html);
	}
}
