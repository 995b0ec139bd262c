using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

/// <summary>
/// The logger stand-in (stubs/device/start.sh: socat pty pair + LoggerStandIn.exe) on its own
/// links in /tmp; its log lines are collected. The test process needs the pty shim in LD_PRELOAD
/// (test.sh sets it).
/// </summary>
public sealed class DeviceFixture : IDisposable
{
	/// <summary>
	/// A link path in /tmp built from the process id and the tag, so fixtures of one run and of
	/// parallel runs get distinct ports.
	/// </summary>
	public readonly string Port;
	readonly Process proc;
	readonly List<string> output = new List<string>();

	public DeviceFixture() : this("", "") { }

	/// <summary>A stand-in of its own (links named after tag) with start.sh options.</summary>
	internal DeviceFixture(string tag, string options)
	{
		// Walks up from the test binary's directory until one holds stubs/device/start.sh, so the
		// tests find the script wherever they are built.
		string dir = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "stubs/device/start.sh")))
			dir = Path.GetDirectoryName(dir);
		string name = "/tmp/ixrimex-test-" + Process.GetCurrentProcess().Id + tag;
		Port = name + "-port";
		string args = string.Format("{0} --port {1} --dev {2}-dev {3}", Path.Combine(dir, "stubs/device/start.sh"), Port, name, options);
		proc = new Process { StartInfo = new ProcessStartInfo("bash", args) { UseShellExecute = false, RedirectStandardOutput = true } };
		// The handler runs on another thread while WaitFor reads the list, hence the lock; a null
		// Data marks the end of the stream.
		proc.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
		proc.Start();
		proc.BeginOutputReadLine();
		Assert.True(WaitFor("logger stand-in on", 120) != null, "logger stand-in did not start");
	}

	/// <summary>The last log line containing text, waiting up to seconds for one.</summary>
	public string WaitFor(string text, int seconds)
	{
		// Scans newest first, so the latest matching line wins; with seconds = 0 the list is
		// checked once, which tests use to ask whether a line has already been logged.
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
		// Signals the bash process by its id, then waits up to 5 s for it to exit.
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

	/// <summary>
	/// Opens at 57600 baud and asserts success; every caller closes the device in a finally block.
	/// </summary>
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
			// (4194304 - 65536) / 16 = 258048.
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
		// A socat pty pair with nothing on its -dev end, so Open must fail for lack of an answer
		// rather than a missing port.
		string a = "/tmp/ixrimex-test-silent-" + Process.GetCurrentProcess().Id;
		Process socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={0}-dev", a));
		try {
			// Waits up to 5 s (50 × 100 ms) for socat to create the link.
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
				// The refused login must already be in the log, so ReadDeviceInfo succeeding means
				// a second login with a password followed.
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
			// The time stamp makes the written values differ from run to run, so a leftover value
			// from an earlier test cannot pass the read-back.
			string stamp = DateTime.Now.ToString("HHmmssfff");
			Assert.True(dev.WriteDeviceName("Logger " + stamp + " with a long name"));
			Assert.True(dev.WriteDeviceInfo("Info " + stamp));
			DeviceInfo info = dev.ReadDeviceInfo();
			// Only the first 19 characters of the long name come back.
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
			// Adding one makes the written value differ from the one read.
			lp.seconds += 1;
			lp.meters = 75;
			lp.timeHighMax = 3;
			Assert.True(dev.WriteLogModeParams(lp));
			Assert.True(dev.ReadLogModeParams(out UserLogSettings back));
			Assert.Equal(lp.seconds, back.seconds);
			Assert.Equal(75, back.meters);
			Assert.Equal(3, back.timeHighMax);
			// speedMax is left as read and must survive the write unchanged.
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
			// The last progress call reports 2, one per POI written.
			Assert.Equal(2, written);
			int slots = 0;
			Assert.True(dev.ReadPois(out List<TKPoi> back, (cur, found) => slots = cur));
			// Reading visits 128 slots whatever the number of POIs found.
			Assert.Equal(128, slots);
			Assert.Equal(2, back.Count);
			// Names come back cut to 12 characters and altitudes as whole metres (523.4 becomes
			// 523).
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
			// The progress callback's last curItem must reach 4800.
			Assert.Equal(4800, lines);
			Assert.Equal(Color.Black.ToArgb(), img.GetPixel(0, 100).ToArgb());    // frame
			Assert.Equal(Color.White.ToArgb(), img.GetPixel(100, 120).ToArgb());  // screen
		}
		finally {
			dev.Close();
		}
	}

	/// <summary>
	/// Reads lines with 1 s timeouts until one starts with prefix, and returns null once the
	/// deadline passes without one.
	/// </summary>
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
			// Drops ZDA lines already buffered before the disable, so only lines sent afterwards
			// are counted.
			dev.SerDevice.DiscardInBuffer();
			Assert.Null(NextLine(dev.SerDevice, "$GPZDA,", 3));
			// An unknown sentence name must be refused.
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
			// tacc is not changed here and must come back as read.
			Assert.Equal(cfg.tacc, back.tacc);
		}
		finally {
			dev.Close();
		}
	}

	/// <summary>
	/// FormAssistNow as the main window opens it on the connected device: the data comes from the
	/// AssistNow stand-in (ServerTests starts it), the device is restarted, then gets the frames.
	/// A message box (any failure) is closed by a timer and fails the test instead of blocking it.
	/// </summary>
	[Fact]
	public void AssistNowFramesReachTheReceiver()
	{
		EvmeTixDevice dev = Open();
		string box = null;
		using (ServerTests server = new ServerTests())
		using (FormAssistNow form = new FormAssistNow(dev))
		using (System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 500 }) {
			try {
				// Every 500 ms any modal form is closed and its title kept in box, so an error box
				// fails the test instead of blocking it.
				guard.Tick += (s, e) => { foreach (Form f in Application.OpenForms) if (f.Modal) { box = f.Text; f.Close(); return; } };
				guard.Start();
				string before = fx.WaitFor("AssistNow:", 0);
				int count = before == null ? 0 : int.Parse(before.Split(' ')[2]);
				((TextBox)Field(form, "tbAssistNowServer")).Text = "127.0.0.1";
				((TextBox)Field(form, "tbAssistNowPort")).Text = Field(server, "agpsPort").ToString();
				((TextBox)Field(form, "tbLatitude")).Text = "47.5";
				((TextBox)Field(form, "tbLongitude")).Text = "8.25";
				((RadioButton)Field(form, "rbRestartHot")).Checked = true;
				// The button handler is invoked directly; the guard closes any box it raises.
				Call(form, "btnStartAGPS_Click", null, EventArgs.Empty);
				Assert.Null(box);
				Assert.NotNull(fx.WaitFor("CFG-RST: hot start", 0));
				Assert.NotNull(fx.WaitFor("AssistNow: " + (count + 2) + " frames", 5));   // AID-INI, AID-HUI
				Assert.True(((CheckBox)Field(form, "cbWriteGpsInitial")).Checked);
			}
			finally {
				dev.Close();
			}
		}
	}

	/// <summary>
	/// The update window against the stand-in in bootloader mode: port chosen and file set where
	/// the form reads them (the file as its browse button sets it), then Connect and Start.
	/// </summary>
	[Fact]
	public void FirmwareUploadedToBootloader()
	{
		string file = Path.GetTempFileName(), image = file + ".received";
		byte[] fw = new byte[1000];
		// A fixed seed gives the same 1000 bytes every run; the last byte is set to a known
		// nonzero value.
		new Random(7).NextBytes(fw);
		fw[fw.Length - 1] = 0x5A;
		File.WriteAllBytes(file, fw);
		using (DeviceFixture boot = new DeviceFixture("-boot", "--boot --image " + image))
		using (FirmwareUpdateForm form = new FirmwareUpdateForm()) {
			form.Show();
			try {
				ComboBox port = (ComboBox)Field(form, "cbPort");
				// The fixture's port is added to the list and selected, as a user picking it
				// would.
				port.SelectedIndex = port.Items.Add(boot.Port);
				((TextBox)Field(form, "tbFile")).Text = file;
				Call(form, "BtnConnect_Click", null, EventArgs.Empty);
				Button start = (Button)Field(form, "btnStart");
				// Until waits up to 5 s for the connect to enable Start; on failure the state
				// label's text is the message.
				Until(() => start.Enabled, 5);
				Assert.True(start.Enabled, ((Label)Field(form, "labState")).Text);
				Call(form, "BtnStart_Click", null, EventArgs.Empty);
				// Polls the form's fw object for up to 15 s until its state leaves InProgress.
				Until(() => Field(Field(form, "fw"), "curState").ToString() != "InProgress", 15);
				Assert.Equal("Finished", Field(Field(form, "fw"), "curState").ToString());
				Assert.NotNull(boot.WaitFor("firmware image OK: 1000 bytes in 8 packets", 5));
				Assert.Equal(fw, File.ReadAllBytes(image));
			}
			finally {
				Call(form, "Disconnect");     // so that closing during an update asks nothing
				form.Close();
				File.Delete(file);
				File.Delete(image);
			}
		}
	}

	/// <summary>
	/// Find device on the main window picks the port the logger's USB driver registered (slabser),
	/// as start.sh registers its port while it runs (the later --port wins over the fixture's).
	/// ttyACM sorts before a stand-in on the default /dev/ttyUSB0, which registers as slabser0.
	/// </summary>
	[Fact]
	public void FindDeviceSelectsTheDriversPort()
	{
		// Saves the UI culture so it can be put back after MainForm's constructor changes it.
		CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
		using (new DeviceFixture("-usb", "--port /dev/ttyACM57"))
		using (MainForm main = new MainForm()) {
			Thread.CurrentThread.CurrentUICulture = ui;    // the window sets the program's language
			Call(main, "btnGuessComPort_Click", null, EventArgs.Empty);
			Assert.Equal("/dev/ttyACM57", ((ComboBox)Field(main, "cbComPort")).SelectedValue);
		}
	}
}
