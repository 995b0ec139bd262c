using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using IXRIMEX;
using Xunit;

/// <summary>
/// The logger stand-in (stubs/device/start.sh: socat pty pair + LoggerStandIn.exe) on its own
/// links in /tmp; its log lines are collected. The test process needs the pty shim in LD_PRELOAD
/// (test.sh sets it).
/// </summary>
public sealed class DeviceFixture : IDisposable
{
	public readonly string Port;
	readonly Process proc;
	readonly List<string> output = new List<string>();

	public DeviceFixture() : this("", "") { }

	/// <summary>A stand-in of its own (links named after tag) with start.sh options.</summary>
	internal DeviceFixture(string tag, string options)
	{
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs/device/start.sh")))
			dir = Path.GetDirectoryName(dir);
		string name = "/tmp/ixrimex-test-" + Process.GetCurrentProcess().Id + tag;
		Port = name + "-port";
		string args = string.Format("{0} --port {1} --dev {2}-dev {3}", Path.Combine(dir, "stubs/device/start.sh"), Port, name, options);
		proc = new Process { StartInfo = new ProcessStartInfo("bash", args) { UseShellExecute = false, RedirectStandardOutput = true } };
		proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
		proc.Start();
		proc.BeginOutputReadLine();
		Assert.True(WaitFor("logger stand-in on", 120) != null, "logger stand-in did not start");
	}

	/// <summary>The last log line containing text, waiting up to seconds for one.</summary>
	public string WaitFor(string text, int seconds)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); ; Thread.Sleep(50)) {
			lock (output)
				for (int i = output.Count - 1; i >= 0; i--)
					if (output[i].Contains(text))
						return output[i];
			if (DateTime.Now > end)
				return null;
		}
	}

	public void Dispose()
	{
		Process.Start("kill", "-TERM " + proc.Id).WaitForExit();
		proc.WaitForExit(5000);
	}
}

public class DeviceTests : IClassFixture<DeviceFixture>
{
	readonly DeviceFixture fx;

	public DeviceTests(DeviceFixture fx)
	{
		this.fx = fx;
	}

	EvmeTixDevice Open()
	{
		EvmeTixDevice dev = new EvmeTixDevice();
		dev.SerDevice.SetComPort(fx.Port, 57600);
		Assert.True(dev.Open(), "open " + fx.Port);
		return dev;
	}

	[Fact]
	public void ConnectReadsDeviceInfo()
	{
		EvmeTixDevice dev = Open();
		try {
			DeviceInfo info = dev.ReadDeviceInfo();
			Assert.NotNull(info);
			Assert.Equal("C116", info.flashID);            // 49430 sent in decimal
			Assert.Equal((4194304 - 65536) / 16, info.logCapacity);
			Assert.Equal("1.1", info.logVersion);
			Assert.False(dev.InCommandMode);
		}
		finally {
			dev.Close();
		}
		Assert.False(dev.IsOpen);
	}

	[Fact]
	public void OpenFailsWhenNothingAnswers()
	{
		string a = "/tmp/ixrimex-test-silent-" + Process.GetCurrentProcess().Id;
		Process socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={0}-dev", a));
		try {
			for (int i = 0; i < 50 && !File.Exists(a); i++)
				Thread.Sleep(100);
			EvmeTixDevice dev = new EvmeTixDevice();
			dev.SerDevice.SetComPort(a, 57600);
			Assert.False(dev.Open());
			Assert.False(dev.IsOpen);
		}
		finally {
			Process.Start("kill", "-TERM " + socat.Id).WaitForExit();
			socat.WaitForExit(2000);
		}
	}

	[Fact]
	public void LoginRetriesWithPasswordAfterPasswordError()
	{
		using (DeviceFixture locked = new DeviceFixture("-pw", "--password")) {
			EvmeTixDevice dev = new EvmeTixDevice();
			dev.SerDevice.SetComPort(locked.Port, 57600);
			Assert.True(dev.Open());
			try {
				Assert.NotNull(dev.ReadDeviceInfo());
				Assert.NotNull(locked.WaitFor("login refused: password", 0));
			}
			finally {
				dev.Close();
			}
		}
	}

	[Fact]
	public void DeviceNameAndInfoWrittenAndReadBack()
	{
		EvmeTixDevice dev = Open();
		try {
			string stamp = DateTime.Now.ToString("HHmmssfff");
			Assert.True(dev.WriteDeviceName("Logger " + stamp + " with a long name"));
			Assert.True(dev.WriteDeviceInfo("Info " + stamp));
			DeviceInfo info = dev.ReadDeviceInfo();
			Assert.Equal(("Logger " + stamp + " with a long name").Substring(0, 19), info.name);
			Assert.Equal("Info " + stamp, info.info);
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void LogSettingsWrittenAndReadBack()
	{
		EvmeTixDevice dev = Open();
		try {
			Assert.True(dev.ReadLogModeParams(out UserLogSettings lp));
			lp.seconds += 1;
			lp.meters = 75;
			lp.timeHighMax = 3;
			Assert.True(dev.WriteLogModeParams(lp));
			Assert.True(dev.ReadLogModeParams(out UserLogSettings back));
			Assert.Equal(lp.seconds, back.seconds);
			Assert.Equal(75, back.meters);
			Assert.Equal(3, back.timeHighMax);
			Assert.Equal(lp.speedMax, back.speedMax);
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void PoisWrittenAndReadBack()
	{
		EvmeTixDevice dev = Open();
		try {
			List<TKPoi> pois = new List<TKPoi> {
				new TKPoi { symbol = 3, pos = new Position(47.5, -8.25), altitude = 523.4, name = "Summit Observatory" },
				new TKPoi { symbol = 7, pos = new Position(-33.875, 151.2), altitude = 12, name = "Harbour" },
			};
			int written = 0;
			Assert.True(dev.WritePois(pois, (cur, max) => written = cur));
			Assert.Equal(2, written);
			int slots = 0;
			Assert.True(dev.ReadPois(out List<TKPoi> back, (cur, found) => slots = cur));
			Assert.Equal(128, slots);
			Assert.Equal(2, back.Count);
			Assert.Equal("Summit Obser", back[0].name);
			Assert.Equal(523, back[0].altitude);
			Assert.Equal(-8.25, back[0].pos.LngDeg(), 6);
			Assert.Equal(-33.875, back[1].pos.LatDeg(), 6);
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void ScreenDumpGivesTheDrawnScreen()
	{
		EvmeTixDevice dev = Open();
		try {
			int lines = 0;
			dev.screenDumpCallback += (s, e) => lines = e.curItem;
			Bitmap img = dev.GetScreen();
			Assert.NotNull(img);
			Assert.Equal(4800, lines);
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(0, 100).ToArgb());    // frame
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(100, 120).ToArgb());  // screen
		}
		finally {
			dev.Close();
		}
	}

	static string NextLine(SerialDevice ser, string prefix, int seconds)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; ) {
			string line = ser.ReadLine(TimeSpan.FromSeconds(1));
			if (line != null && line.StartsWith(prefix))
				return line;
		}
		return null;
	}

	[Fact]
	public void NmeaPolledEnabledAndDisabled()
	{
		EvmeTixDevice dev = Open();
		try {
			dev.PollNMEA("GST");
			Assert.NotNull(NextLine(dev.SerDevice, "$GPGST,", 2));
			Assert.True(dev.EnableDisableNMEA("ZDA", true, false));
			Assert.NotNull(NextLine(dev.SerDevice, "$GPZDA,", 3));
			Assert.True(dev.EnableDisableNMEA("ZDA", false, true));
			dev.SerDevice.DiscardInBuffer();
			Assert.Null(NextLine(dev.SerDevice, "$GPZDA,", 3));
			Assert.False(dev.EnableDisableNMEA("XYZ", true, false));
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void SbasWrittenAndReadBack()
	{
		EvmeTixDevice dev = Open();
		try {
			Assert.True(dev.ReadSBAS(out SBAS_Config cfg));
			cfg.sbasChannels = 2;
			cfg.useIntegrityInformation = !cfg.useIntegrityInformation;
			cfg.scanmode = (SBAS_Prn)0x80000011u;     // PRN 120, 124, 151
			Assert.True(dev.WriteSBAS(cfg, false));
			Assert.True(dev.ReadSBAS(out SBAS_Config back));
			Assert.Equal(2, back.sbasChannels);
			Assert.Equal(cfg.useIntegrityInformation, back.useIntegrityInformation);
			Assert.Equal(cfg.scanmode, back.scanmode);
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void Nav2WrittenAndReadBack()
	{
		EvmeTixDevice dev = Open();
		try {
			Assert.True(dev.ReadNAV2(out NAV2_Config cfg));
			cfg.platform = 4;
			cfg.minSVs = 5;
			cfg.fixedAltitude = 350;
			cfg.pdop = 20;
			cfg.almanachNav = true;
			Assert.True(dev.WriteNAV2(cfg, true));
			Assert.True(dev.ReadNAV2(out NAV2_Config back));
			Assert.Equal(4, back.platform);
			Assert.Equal(5, back.minSVs);
			Assert.Equal(350, back.fixedAltitude);
			Assert.Equal(20, back.pdop);
			Assert.True(back.almanachNav);
			Assert.Equal(cfg.tacc, back.tacc);
		}
		finally {
			dev.Close();
		}
	}

	[Fact]
	public void AssistNowFramesReachTheReceiver()
	{
		EvmeTixDevice dev = Open();
		try {
			Assert.True(dev.HotStart());
			string before = fx.WaitFor("AssistNow:", 0);
			int count = before == null ? 0 : int.Parse(before.Split(' ')[2]);
			byte[] eph = new byte[104];
			eph[0] = 5;
			Assert.True(dev.UbxWrite(0x0B, 0x01, new byte[48]));
			Assert.True(dev.UbxWrite(0x0B, 0x31, eph));
			Assert.True(dev.UbxWrite(0x0B, 0x30, new byte[40]));
			Assert.NotNull(fx.WaitFor("AssistNow: " + (count + 3) + " frames", 5));
		}
		finally {
			dev.Close();
		}
	}

	static bool SendToBootloader(SerialDevice ser, byte[] buf)
	{
		return ser.Write(buf, 0, buf.Length);
	}

	[Fact]
	public void FirmwareUploadedToBootloader()
	{
		string file = Path.GetTempFileName(), image = file + ".received";
		byte[] fw = new byte[1000];
		new Random(7).NextBytes(fw);
		fw[fw.Length - 1] = 0x5A;
		File.WriteAllBytes(file, fw);
		using (DeviceFixture boot = new DeviceFixture("-boot", "--boot --image " + image)) {
			Type t = typeof(EvmeTixDevice).Assembly.GetType("IXRIMEX.EvmetixFirmwareUpdate");
			object upd = Activator.CreateInstance(t, true);
			MethodInfo charReceived = t.GetMethod("FwUpdateCharReceived");
			Func<string> state = () => t.GetField("curState").GetValue(upd).ToString();

			SerialDevice ser = new SerialDevice();
			ser.SetComPort(boot.Port, 57600);
			Assert.True(ser.Open());
			try {
				ser.PushDataReceivedHandler(() => {
					byte[] b;
					while ((b = ser.ReadBytes(1, TimeSpan.Zero)) != null)
						charReceived.Invoke(upd, new object[] { (char)b[0] });
				});
				for (int i = 0; i < 50 && state() != "NotStarted"; i++)
					Thread.Sleep(100);
				Assert.Equal("NotStarted", state());
				Type handlerType = t.GetNestedType("SendToDeviceHandler", BindingFlags.Public | BindingFlags.NonPublic);
				Delegate send = Delegate.CreateDelegate(handlerType, ser, typeof(DeviceTests).GetMethod("SendToBootloader", BindingFlags.NonPublic | BindingFlags.Static));
				Assert.Null(t.GetMethod("StartUpgrade").Invoke(upd, new object[] { file, send }));
				for (int i = 0; i < 150 && state() == "InProgress"; i++)
					Thread.Sleep(100);
				Assert.Equal("Finished", state());
				Assert.Equal(1000, (int)t.GetField("bytesSent").GetValue(upd));
				Assert.NotNull(boot.WaitFor("firmware image OK: 1000 bytes in 8 packets", 5));
				Assert.Equal(fw, File.ReadAllBytes(image));
			}
			finally {
				ser.Close();
				File.Delete(file);
				File.Delete(image);
			}
		}
	}
}
