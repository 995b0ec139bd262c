using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using IXRIMEX;
using Xunit;

// The jobs that reach outside the program: time zone lookup and AssistNow against the stand-in
// stubs/servers/servers.py (started per test on free ports), GPSBabel import with the Debian
// gpsbabel. Utils and UBX are internal, so they are called by name.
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

	static object Call(string type, string method, object[] args)
	{
		MethodInfo mi = typeof(FileGPX).Assembly.GetType("IXRIMEX." + type).GetMethod(method, BindingFlags.Public | BindingFlags.Static);
		return mi.Invoke(null, args);
	}

	static object[] GuessTimeZone(double lat, double lng)
	{
		object[] args = { lat, lng, new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc), null, null, null };
		args[3] = Call("Utils", "UtcOffsetForPosAndTime", args);
		return args;
	}

	[Fact]
	public void TimeZoneWestAndEastOfGreenwichDiffer()
	{
		object[] west = GuessTimeZone(40.7, -74.0), east = GuessTimeZone(55.75, 37.6);
		Assert.Equal(true, west[3]);
		Assert.Equal(true, east[3]);
		Assert.Equal(TimeSpan.FromHours(-5), west[5]);
		Assert.Equal(TimeSpan.FromHours(3), east[5]);
	}

	[Fact]
	public void TimeZoneGuessFailsWhenServerStopped()
	{
		server.Kill();
		server.WaitForExit();
		object[] r = GuessTimeZone(40.7, -74.0);
		Assert.Equal(false, r[3]);
		Assert.Equal(TimeSpan.Zero, r[5]);
	}

	[Fact]
	public void AssistNowDataSplitsIntoAidingFrames()
	{
		byte[] data = (byte[])Call("Utils", "AGPS", new object[] { "127.0.0.1", agpsPort, "u", "p", 47.1234567, -8.5, 523.0, 100.0 });
		Assert.NotNull(data);
		// as FormAssistNow cuts the block before writing it to the device
		List<byte[]> frames = new List<byte[]>();
		for (int start = 0; start < data.Length; start += frames[frames.Count - 1].Length) {
			byte[] msg = (byte[])Call("UBX", "Split", new object[] { data, start });
			Assert.NotNull(msg);
			frames.Add(msg);
		}
		Assert.Equal(2, frames.Count);
		byte[] ini = frames[0];
		Assert.Equal(new byte[] { 0x0B, 0x01 }, new[] { ini[2], ini[3] });   // AID-INI
		Assert.Equal(471234567, BitConverter.ToInt32(ini, 6));
		Assert.Equal(-85000000, BitConverter.ToInt32(ini, 10));
		Assert.Equal(52300, BitConverter.ToInt32(ini, 14));                // cm
		Assert.Equal(10000, BitConverter.ToInt32(ini, 18));
	}

	[Fact]
	public void AssistNowWrongServerNameGivesNull()
	{
		Assert.Null(Call("Utils", "AGPS", new object[] { "no-such-host.invalid", agpsPort, "u", "p", 47.0, 8.0, double.NaN, double.NaN }));
	}

	[Fact]
	public void GpsBabelDefinitionsImportKmlAndTrl()
	{
		const string gpsbabel = "/usr/bin/gpsbabel";
		string dir = Path.Combine(Path.GetTempPath(), "ixrimex-gpsbabel");
		Directory.CreateDirectory(dir);
		string gpx = Path.Combine(dir, "in.gpx"), tmpout = Path.Combine(dir, "tmp-gpsbabel.gpx");
		using (FileStream fs = File.Create(gpx))
			FileGPX.Encode(fs, CoreTests.MakeSet(5), 0);
		string[] definitions = {
			"Google Earth KML|.kml|-t -i kml -f \"{0}\" -o gpx -F \"{1}\"",      // one a user adds to TrackForm/GPSbabelDefinitions
			"GNAV TRL M-241|.trl|-t -i gnav_trl -f \"{0}\" -o gpx -F \"{1}\"" };  // a default of TrackForm
		foreach (string def in definitions) {
			// the input file is written by gpsbabel from a GPX track, then read the way LoadFileBabelGPX does
			string[] parts = def.Split('|');
			string input = Path.Combine(dir, "in" + parts[1]);
			Call("Utils", "ExecuteCommand", new object[] { gpsbabel, "-t -i gpx -f \"" + gpx + "\" -o " + parts[2].Split(' ')[2] + " -F \"" + input + "\"", 10000, null });
			Assert.Equal(0, Call("Utils", "ExecuteCommand", new object[] { gpsbabel, string.Format(parts[2], input, tmpout), 1000000, null }));
			TrackSet ts = FileGPX.Decode(tmpout, out List<string> errors, out List<string> warnings);
			File.Delete(tmpout);
			Assert.Empty(errors);
			Assert.Equal(5, ts[0].Count);
			Assert.Equal(47.004, ts[0][4].Pos.Lat().TotalDegrees, 4);
			Assert.Equal(420, ts[0][2].Altitude, 3);
		}
	}
}
