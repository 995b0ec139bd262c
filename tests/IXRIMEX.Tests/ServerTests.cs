using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

// The jobs that reach outside the program: the track tool's time zone guess against the stand-in
// stubs/servers/servers.py (started per test on free ports), AssistNow, and the track tool's
// GPSBabel import with the Debian gpsbabel.
public class ServerTests : IDisposable
{
	readonly Process server;
	readonly int tzPort, agpsPort;

	public ServerTests()
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs/servers/servers.py")))
			dir = Path.GetDirectoryName(dir.TrimEnd('/'));
		ProcessStartInfo psi = new ProcessStartInfo("python3", "-u stubs/servers/servers.py --tz 0 --agps 0");
		psi.WorkingDirectory = dir;
		psi.UseShellExecute = false;
		psi.RedirectStandardOutput = true;
		psi.RedirectStandardError = true;   // its request log
		server = Process.Start(psi);
		tzPort = int.Parse(server.StandardOutput.ReadLine().Split(' ')[1]);
		agpsPort = int.Parse(server.StandardOutput.ReadLine().Split(' ')[1]);
		// What http_proxy=http://127.0.0.1:PORT does at the program's start (Mono reads it once).
		WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", tzPort);
	}

	public void Dispose()
	{
		if (!server.HasExited)
			server.Kill();
		server.WaitForExit();
	}

	/// <summary>
	/// Runs a handler and answers each message box it shows with `answer`, as the user would, from
	/// a timer ticking in the box's modal loop; returns the buttons each box offered.
	/// </summary>
	internal static List<string> Answering(DialogResult answer, Action handler)
	{
		List<string> boxes = new List<string>();
		using (Timer timer = new Timer { Interval = 100 }) {
			timer.Tick += (s, e) => {
				foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
					if (box.GetType().Name == "MessageBoxForm" && box.Visible && box.DialogResult == DialogResult.None) {
						string buttons = "";
						foreach (Control c in box.Controls) if (c is Button) buttons += "[" + c.Text + "]";
						boxes.Add(buttons);
						box.DialogResult = answer;
					}
			};
			timer.Start();
			handler();
		}
		return boxes;
	}

	/// <summary>
	/// "Guess time zone": the first point's position goes to the time zone server, and a Yes to
	/// the question sets the server's offset on the track.
	/// </summary>
	[Fact]
	public void GuessTimeZoneSetsTheServersOffsetOnTheTrack()
	{
		TrackSet ts = new TrackSet();
		ts.AddTrack(CoreTests.MakeTrack(3, 40.7, -74.0));   // New York: the stand-in's zone 5 hours west
		using (TrackForm f = new TrackForm(new EvmeTixDevice(), ts)) {
			f.Show();
			Assert.Equal(new[] { "[Yes][No]" }, Answering(DialogResult.Yes, () => Call(f, "BtnGuessTimezoneForTrack_Click", null, EventArgs.Empty)));
			Assert.Equal(TimeSpan.FromHours(-5), ts[0].TimeZoneOffset);
			f.Close();
		}
	}

	/// <summary>With the server gone the handler says so and leaves the track's offset as it was.</summary>
	[Fact]
	public void GuessTimeZoneWithServerStoppedKeepsTheOffset()
	{
		server.Kill();
		server.WaitForExit();
		TrackSet ts = CoreTests.MakeSet(3);
		ts[0].TimeZoneOffset = TimeSpan.FromHours(2);
		using (TrackForm f = new TrackForm(new EvmeTixDevice(), ts)) {
			f.Show();
			Assert.Equal(new[] { "[OK]" }, Answering(DialogResult.OK, () => Call(f, "BtnGuessTimezoneForTrack_Click", null, EventArgs.Empty)));
			Assert.Equal(TimeSpan.FromHours(2), ts[0].TimeZoneOffset);
			f.Close();
		}
	}

	[Fact]
	public void AssistNowWrongServerNameGivesNull()
	{
		MethodInfo agps = typeof(Track).Assembly.GetType("IXRIMEX.Utils").GetMethod("AGPS");
		Assert.Null(agps.Invoke(null, new object[] { "no-such-host.invalid", agpsPort, "u", "p", 47.0, 8.0, double.NaN, double.NaN }));
	}

	/// <summary>
	/// Opening a file through one of the GPSBabel definitions the track tool seeds (GNAV TRL), with
	/// the gpsbabel program set in the "TrackForm" options as its options dialog stores it.
	/// </summary>
	[Fact]
	public void GpsBabelDefinitionImportsTrl()
	{
		string dir = Path.Combine(Path.GetTempPath(), "ixrimex-gpsbabel");
		Directory.CreateDirectory(dir);
		string gpx = Path.Combine(dir, "in.gpx"), trl = Path.Combine(dir, "in.trl");
		using (FileStream fs = File.Create(gpx))
			FileGPX.Encode(fs, CoreTests.MakeSet(5), 0);
		Process.Start("/usr/bin/gpsbabel", "-t -i gpx -f \"" + gpx + "\" -o gnav_trl -F \"" + trl + "\"").WaitForExit();
		string path = OptionManager.GetVal("TrackForm", "GpsBabelPath", "");
		List<string> defs = OptionManager.GetVal("TrackForm", "GPSbabelDefinitions", new List<string>());
		try {
			OptionManager.SetVal("TrackForm", "GpsBabelPath", "/usr/bin/gpsbabel");
			OptionManager.SetVal("TrackForm", "GPSbabelDefinitions", new List<string>());
			using (TrackForm f = new TrackForm(new EvmeTixDevice())) {
				string args = OptionManager.GetVal("TrackForm", "GPSbabelDefinitions", new List<string>())
					.Find(d => d.StartsWith("GNAV TRL")).Split('|')[2];
				TrackSet ts = null;
				Assert.Empty(Answering(DialogResult.OK, () => ts = (TrackSet)Call(f, "LoadFileBabelGPX", trl, args)));
				Assert.Equal(5, ts[0].Count);
				Assert.Equal(47.004, ts[0][4].Pos.Lat().TotalDegrees, 4);
				Assert.Equal(420, ts[0][2].Altitude, 3);
			}
		} finally {
			OptionManager.SetVal("TrackForm", "GpsBabelPath", path);
			OptionManager.SetVal("TrackForm", "GPSbabelDefinitions", defs);
			Directory.Delete(dir, true);
		}
	}
}
