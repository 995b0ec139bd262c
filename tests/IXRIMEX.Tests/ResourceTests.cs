/*
 * Starts the whole program through its non-public Main and checks the start-up and error-dialog
 * behaviour. Also checks that localized strings are looked up for a German UI culture and that the
 * HTML map export writes the track's points. Tests that change the global options or the thread's
 * UI culture save both first and restore them in finally blocks.
 */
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
	/// <summary>
	/// The program's assembly, reached through a public type so its non-public types can be looked
	/// up by name.
	/// </summary>
	static readonly Assembly asm = typeof(Track).Assembly;

	/// <summary>
	/// The start: Program.Main runs MainForm, laid out from its resources. An exception escaping
	/// an event handler shows the framework's dialog, and Ignore goes on; closing the main window
	/// ends Main.
	/// </summary>
	[Fact]
	public void StartShowsMainFormAndSurvivesAnExceptionInAHandler()
	{
		string backup = Path.GetTempFileName();
		OptionManager.SetVal("ResourceTests", "Backup", true);
		Assert.True(OptionManager.SaveTo(backup));
		CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
		var seen = new List<string>();
		int step = 0, ticks = 0;
		// A Windows Forms timer ticks on the UI thread inside Main's message loop. This lets each
		// tick move a small state machine forward (step 0 to 3) while Main is blocked.
		System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
		timer.Tick += (s, e) => {
			Form main = Application.OpenForms["MainForm"];
			ThreadExceptionDialog dlg = null;
			foreach (Form f in Application.OpenForms) dlg = dlg ?? f as ThreadExceptionDialog;
			if (step == 0 && main != null) {
				// A non-empty title and a width over 400 are taken as the sign that the layout
				// from the resources was applied.
				seen.Add(main.Text.Length > 0 && main.Width > 400 ? "main" : "main without layout");
				bool thrown = false;
				// The handler throws on the first paint only, so later repaints do not open the
				// dialog again.
				main.Paint += (s2, e2) => { if (!thrown) { thrown = true; throw new InvalidOperationException("in a handler"); } };
				main.Invalidate();
				step = 1;
			} else if (step == 1 && dlg != null) {
				seen.Add("dialog");
				dlg.DialogResult = DialogResult.Ignore;
				step = 2;
			} else if (step == 2 && dlg == null && main != null) {
				seen.Add("main still open");
				main.Close();
				step = 3;
			} else if (++ticks > 100) {
				seen.Add("give up");
				Application.Exit();
			}
		};
		timer.Start();
		try {
			// Blocks until the main window closes or Application.Exit is called from the timer.
			typeof(Track).Assembly.GetType("IXRIMEX.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		} finally {
			timer.Dispose();
			Thread.CurrentThread.CurrentUICulture = saved;
			OptionManager.ConfigFile = null;
			OptionManager.ReadFrom(backup);
			OptionManager.SetVal("ResourceTests", "Backup", null);
			File.Delete(backup);
		}
		// "give up" or a missing step makes the sequence differ, so any stall fails the test.
		Assert.Equal(new[] { "main", "dialog", "main still open" }, seen);
	}

	[Fact]
	public void LangLoadsItsTable()
	{
		MethodInfo locStr = asm.GetType("IXRIMEX.Lang").GetMethod("LocStr");
		CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
		try {
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			Assert.Equal("Konsole", locStr.Invoke(null, new object[] { typeof(Track), "Console", "Console" }));
			// A key missing from the table returns the default text passed as the third argument.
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
