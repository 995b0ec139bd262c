/*
 * Stands in for the GPS data logger that EvmeTixDevice, SerialDevice, UBX and EvmetixFirmwareUpdate
 * talk to over a serial port (the real device can't be had here). It plays the logger on a serial
 * line given as a file path, normally the device end of a socat pty pair (see start.sh):
 * - normal mode: streams NMEA once a second (RMC, VTG, GGA, GSA, GSV, GLL, ... and the logger's
 *   $IISMD) from a position and time it moves along, logs a point every @AL,6,13 seconds; answers
 *   NMEA polls ($EIGPQ), UBX CFG frames (MSG, CFG, RST, SBAS, NAV2) with data and ACK/NAK, the
 *   screen-dump request ([CatchScreen]) with a screen it draws, and counts AssistNow (UBX AID)
 *   frames written to it;
 * - command mode (@AL login, @AL,2,2 mask/exit): device-info registers, name/info writes, user log
 *   settings (@AL,6,n), log memory of 16-byte records (tracks it generates; block reads with XOR
 *   checksum line; clear) and 128 POI slots; silent except for replies, back to normal after 30 s
 *   without commands;
 * - bootloader mode (-boot): sends 'C' until an XModem-CRC upload starts, checks every packet,
 *   saves the image (-image FILE) and restarts in normal mode.
 * It keeps its state (name, settings, POIs, log, receiver config) while it runs.
 * Usage: mono LoggerStandIn.exe DEVICE-END [-boot] [-image FILE] [-password]
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace IXRIMEX.StandIn
{
	/// <summary>A position moving along a winding route, with the weather the logger measures.</summary>
	class Mover
	{
		public double Lat, Lon, Alt, Heading, Speed;
		double t, alt0;

		public Mover(double lat, double lon, double alt, double t0)
		{
			Lat = lat; Lon = lon; alt0 = Alt = alt; t = t0; Heading = (t0 * 7) % 360;
		}

		public void Step(double dt)
		{
			t += dt;
			Heading = (Heading + dt * 2.0 * Math.Sin(t / 97.0) + 360) % 360;
			Speed = 8 + 4 * Math.Sin(t / 53.0);
			double d = Speed * dt, h = Heading * Math.PI / 180;
			Lat += d * Math.Cos(h) / 111320.0;
			Lon += d * Math.Sin(h) / (111320.0 * Math.Cos(Lat * Math.PI / 180));
			Alt = alt0 + 25 * Math.Sin(t / 120.0) + 10 * Math.Sin(t / 31.0);
		}

		public double TempC { get { return 16 + 4 * Math.Sin(t / 600.0); } }
		public double Pressure { get { return 1013.25 * Math.Pow(1 - 2.25577e-5 * Alt, 5.25588); } }
		public double Time { get { return t; } }
	}

	class Logger
	{
		enum Mode { Normal, Command, Boot }

		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static readonly string[] NmeaIds = { "GGA", "GLL", "GSA", "GSV", "RMC", "VTG", "GRS", "GST", "ZDA", "GBS", "DTM" };
		static readonly string[] StreamOrder = { "RMC", "VTG", "GGA", "GSA", "GSV", "GLL", "ZDA", "GST", "GRS", "GBS", "DTM" };
		static readonly int[] Prns = { 2, 5, 7, 9, 13, 15, 18, 21, 24, 26, 29, 30 };
		const int LogAreaStart = 65536, LogAreaEnd = 4194304, BlockSize = 4096;
		const byte SOH = 0x01, EOT = 0x04, ACK = 0x06, NAK = 0x15;

		readonly FileStream rx, tx;
		readonly object txLock = new object(), stateLock = new object();
		readonly string imagePath;
		readonly bool askPassword;
		Mode mode;
		bool maskPending;
		DateTime lastCommand, noFixUntil, nextLogPoint, nextTxt;
		List<byte> line = new List<byte>(), ubx;

		// logger registers
		string flashId = "49430", name = "IXR Logger", info = "Stand-in", serial = "SIM0004711", hwVersion = "2.1", swVersion = "1.14", logVersion = "1.1";
		// @AL,6,n: mode, speedMin, speedMax, degrees, speedLow, speedMid, speedHigh, (8 unused), timeMinLow, timeLowMid, timeMidHigh, timeHighMax, seconds, meters
		int[] logSettings = { 0, 0, 1, 200, 15, 5, 30, 80, 0, 30, 10, 5, 2, 5, 50 };
		string[] pois = new string[128];
		byte[] mem = new byte[LogAreaEnd];
		int logStart = LogAreaStart, logEnd = LogAreaStart;
		bool newTrack = true;

		// receiver (UBX) configuration, with the copy CFG-CFG saves
		bool[] nmeaOn = { true, true, true, true, true, true, false, false, false, false, false };
		byte[] sbas = { 0x01, 0x03, 3, 0, 0x51, 0, 0, 0 };
		byte[] nav2 = new byte[40];
		bool[] savedNmea; byte[] savedSbas, savedNav2;
		int aidFrames, aidIni, aidAlm, aidEph, saves;

		// bootloader
		List<byte> packet, image = new List<byte>();
		int expectSeq = 1, badPackets;
		bool uploadStarted;
		DateTime lastRx;

		readonly Mover gps = new Mover(47.3769, 8.5417, 420, 0);

		[DllImport("libc")]
		static extern int ioctl(int fd, ulong request, out int value);

		Logger(string port, bool boot, string imagePath, bool askPassword)
		{
			rx = new FileStream(port, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			tx = new FileStream(port, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
			this.imagePath = imagePath;
			this.askPassword = askPassword;
			mode = boot ? Mode.Boot : Mode.Normal;
			// NAV2: automotive (3+1), 3/3/16 SVs, auto 2D/3D (2+1), C/N0 20/7, 5 deg, 60 s DGPS, 3 s DR, RAIM, PDOP/TDOP 25, 100 m, 300 m
			byte[] n = { 4, 0, 0, 0, 3, 3, 16, 3, 0, 0, 0, 0, 20, 7, 5, 60, 3, 1, 0, 0, 250, 0, 250, 0, 100, 0, 0x2C, 0x01 };
			Array.Copy(n, nav2, n.Length);
			GenerateTracks();
		}

		static void Log(string fmt, params object[] args)
		{
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ", Inv) + string.Format(Inv, fmt, args));
		}

		static string F(string fmt, params object[] args)
		{
			return string.Format(Inv, fmt, args);
		}

		static int Main(string[] args)
		{
			string port = null, image = Path.Combine(Path.GetTempPath(), "logger-firmware.bin");
			bool boot = false, password = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "-boot") boot = true;
				else if (args[i] == "-password") password = true;
				else if (args[i] == "-image" && i + 1 < args.Length) image = args[++i];
				else port = args[i];
			}
			if (port == null)
			{
				Console.Error.WriteLine("usage: LoggerStandIn DEVICE-END [-boot] [-image FILE] [-password]");
				return 2;
			}
			Logger dev = new Logger(port, boot, image, password);
			Log("logger stand-in on {0}, {1} mode, log {2} points", port, dev.mode, (dev.logEnd - dev.logStart) / 16);
			new Thread(dev.Stream) { IsBackground = true }.Start();
			dev.Receive();
			return 1;
		}

		#region Serial line

		void Send(string s)
		{
			SendBytes(Encoding.ASCII.GetBytes(s + "\r\n"));
		}

		void SendBytes(params byte[] data)
		{
			lock (txLock)
			{
				tx.Write(data, 0, data.Length);
				tx.Flush();
			}
		}

		/// <summary>False while the output queue backs up, i.e. nobody reads the other end.</summary>
		bool Listening()
		{
			int queued;
			try
			{
				if (ioctl(tx.SafeFileHandle.DangerousGetHandle().ToInt32(), 0x5411 /* TIOCOUTQ */, out queued) == 0)
					return queued < 2048;
			}
			catch { }
			return true;
		}

		void Receive()
		{
			byte[] buf = new byte[4096];
			for (;;)
			{
				int n;
				try
				{
					n = rx.Read(buf, 0, buf.Length);
				}
				catch (IOException e)
				{
					Log("serial line closed: {0}", e.Message);
					return;
				}
				if (n <= 0)
				{
					Thread.Sleep(50);
					continue;
				}
				lock (stateLock)
				{
					for (int i = 0; i < n; i++)
						Feed(buf[i]);
				}
			}
		}

		/// <summary>Splits the input into text lines and UBX frames (or XModem packets in boot mode).</summary>
		void Feed(byte b)
		{
			if (mode == Mode.Boot)
			{
				BootFeed(b);
				return;
			}
			if (ubx != null)
			{
				ubx.Add(b);
				if (ubx.Count == 2 && b != 0x62)
					ubx = null;
				else if (ubx.Count >= 6 && (ubx[4] | ubx[5] << 8) > 4096)
					ubx = null;
				else if (ubx.Count >= 6 && ubx.Count == 8 + (ubx[4] | ubx[5] << 8))
				{
					HandleUbx(ubx.ToArray());
					ubx = null;
				}
				return;
			}
			if (b == 0xB5)
				ubx = new List<byte> { b };
			else if (b == '\n')
			{
				HandleLine(Encoding.ASCII.GetString(line.ToArray()).Replace("\r", ""));
				line.Clear();
			}
			else if (line.Count < 1024)
				line.Add(b);
		}

		#endregion

		#region Normal mode: NMEA stream, polls, screen dump

		void Stream()
		{
			DateTime last = DateTime.UtcNow;
			nextTxt = last;
			for (;;)
			{
				Thread.Sleep(1000 - DateTime.UtcNow.Millisecond);
				DateTime now = DateTime.UtcNow;
				StringBuilder sb = new StringBuilder();
				lock (stateLock)
				{
					gps.Step((now - last).TotalSeconds);
					last = now;
					if (mode == Mode.Command && now - lastCommand > TimeSpan.FromSeconds(30))
					{
						mode = Mode.Normal;
						Log("no command for 30 s, back to normal mode");
					}
					if (mode == Mode.Boot)
					{
						BootTick(now);
						continue;
					}
					if (mode != Mode.Normal)
						continue;
					bool fix = now >= noFixUntil;
					if (fix && now >= nextLogPoint)
					{
						AppendPoint(gps, now, newTrack, false);
						newTrack = false;
						nextLogPoint = now.AddSeconds(Math.Max(1, logSettings[13]));
					}
					if (!Listening())
						continue;
					if (now >= nextTxt)
					{
						sb.Append(Nmea("GPTXT,01,01,02,ANTSTATUS=OK")).Append("\r\n");
						nextTxt = now.AddMinutes(1);
					}
					foreach (string id in StreamOrder)
						if (nmeaOn[Array.IndexOf(NmeaIds, id)])
							sb.Append(Sentence(id, now));
					sb.Append(Nmea(F("IISMD,{0:0.0},{1:0.0},{2:0.0},{3:0.0}", (gps.Heading + 357.5) % 360, gps.Pressure, BaroAltitude(gps.Pressure), gps.TempC))).Append("\r\n");
				}
				if (sb.Length > 0)
					SendBytes(Encoding.ASCII.GetBytes(sb.ToString()));
			}
		}

		static double BaroAltitude(double hPa)
		{
			return (1 - Math.Pow(hPa / 1013.25, 1 / 5.25588)) / 2.25577e-5;
		}

		static string Nmea(string body)
		{
			byte cs = 0;
			foreach (char c in body)
				cs ^= (byte)c;
			return F("${0}*{1:X2}", body, cs);
		}

		static string NmeaCoord(double v, bool lat)
		{
			double a = Math.Abs(v);
			int deg = (int)a;
			return F(lat ? "{0:00}{1:00.0000},{2}" : "{0:000}{1:00.0000},{2}", deg, Math.Min((a - deg) * 60, 59.9999), lat ? (v < 0 ? "S" : "N") : (v < 0 ? "W" : "E"));
		}

		/// <summary>Satellites in view: PRN, elevation, azimuth, SNR, moving slowly with time.</summary>
		List<int[]> Satellites(DateTime now)
		{
			List<int[]> sats = new List<int[]>();
			double t = (now - new DateTime(2000, 1, 1)).TotalSeconds;
			for (int i = 0; i < Prns.Length; i++)
			{
				int el = (int)(90 * Math.Sin(i * 1.7 + t / 1800.0));
				if (el < 3)
					continue;
				int az = (int)((i * 57 + t / 20.0) % 360);
				sats.Add(new int[] { Prns[i], el, az, 18 + el / 3 + (int)(3 * Math.Sin(t / 7.0 + i)) });
			}
			return sats;
		}

		/// <summary>One NMEA sentence (with CR LF, GSV all pages) of the current position.</summary>
		string Sentence(string id, DateTime now)
		{
			bool fix = now >= noFixUntil;
			string time = now.ToString("HHmmss.00", Inv);
			string pos = fix ? NmeaCoord(gps.Lat, true) + "," + NmeaCoord(gps.Lon, false) : ",,,";
			List<int[]> sats = Satellites(now);
			List<int[]> used = sats.FindAll(s => fix && s[1] >= 10);
			double hdop = used.Count > 0 ? 0.8 + 4.0 / used.Count : 99.99, vdop = used.Count > 0 ? 1.1 + 5.0 / used.Count : 99.99;
			double kn = gps.Speed * 3600 / 1852, err = hdop * 2.5;
			string body;
			switch (id)
			{
			case "RMC":
				body = fix ? F("GPRMC,{0},A,{1},{2:0.000},{3:0.00},{4:ddMMyy},,,A", time, pos, kn, gps.Heading, now)
					: F("GPRMC,{0},V,,,,,,,{1:ddMMyy},,,N", time, now);
				break;
			case "VTG":
				body = fix ? F("GPVTG,{0:0.00},T,,M,{1:0.000},N,{2:0.000},K,A", gps.Heading, kn, gps.Speed * 3.6) : "GPVTG,,T,,M,,N,,K,N";
				break;
			case "GGA":
				body = F("GPGGA,{0},{1},{2},{3:00},{4:0.00},{5},M,47.3,M,,", time, pos, fix ? 1 : 0, used.Count, hdop, fix ? gps.Alt.ToString("0.0", Inv) : "");
				break;
			case "GSA":
				StringBuilder prns = new StringBuilder();
				for (int i = 0; i < 12; i++)
					prns.Append(i < used.Count ? F("{0:00},", used[i][0]) : ",");
				body = F("GPGSA,A,{0},{1}{2:0.00},{3:0.00},{4:0.00}", fix ? 3 : 1, prns, Math.Sqrt(hdop * hdop + vdop * vdop), hdop, vdop);
				break;
			case "GSV":
				StringBuilder sb = new StringBuilder();
				int pages = Math.Max(1, (sats.Count + 3) / 4);
				for (int p = 0; p < pages; p++)
				{
					StringBuilder s = new StringBuilder(F("GPGSV,{0},{1},{2:00}", pages, p + 1, sats.Count));
					for (int i = p * 4; i < Math.Min(sats.Count, p * 4 + 4); i++)
						s.Append(F(",{0:00},{1:00},{2:000},{3}", sats[i][0], sats[i][1], sats[i][2], fix || i % 2 == 0 ? sats[i][3].ToString("00", Inv) : ""));
					sb.Append(Nmea(s.ToString())).Append("\r\n");
				}
				return sb.ToString();
			case "GLL":
				body = F("GPGLL,{0},{1},{2}", fix ? pos : ",,,", time, fix ? "A,A" : "V,N");
				break;
			case "ZDA":
				body = F("GPZDA,{0},{1:dd},{1:MM},{1:yyyy},00,00", time, now);
				break;
			case "GST":
				body = F("GPGST,{0},{1:0.0},{2:0.0},{3:0.0},{4:0.0},{2:0.0},{3:0.0},{5:0.0}", time, err * 0.8, err, err * 0.7, gps.Heading, err * 1.6);
				break;
			case "GRS":
				StringBuilder res = new StringBuilder();
				for (int i = 0; i < 12; i++)
					res.Append(i < used.Count ? F(",{0:0.0}", Math.Sin(i + now.Second) * 2) : ",");
				body = F("GPGRS,{0},1{1}", time, res);
				break;
			case "GBS":
				body = F("GPGBS,{0},{1:0.0},{1:0.0},{2:0.0},,,,", time, err, err * 1.6);
				break;
			default: // DTM
				body = "GPDTM,W84,,0.0,N,0.0,E,0.0,W84";
				break;
			}
			return Nmea(body) + "\r\n";
		}

		void HandleLine(string s)
		{
			if (s.Length == 0)
				return;
			if (s.StartsWith("@AL"))
			{
				Command(s);
				return;
			}
			if (mode != Mode.Normal)
				return;
			if (s == "[CatchScreen]")
			{
				ScreenDump();
				return;
			}
			int star = s.IndexOf('*');
			if (!s.StartsWith("$") || star < 0 || Nmea(s.Substring(1, star - 1)) != s.ToUpperInvariant())
			{
				Log("ignored: {0}", s);
				return;
			}
			string[] f = s.Substring(1, star - 1).Split(',');
			if (f[0] == "EIGPQ" && f.Length > 1 && Array.IndexOf(NmeaIds, f[1]) >= 0)
			{
				Log("NMEA poll {0}", f[1]);
				SendBytes(Encoding.ASCII.GetBytes(Sentence(f[1], DateTime.UtcNow)));
			}
			else
				Log("accepted: {0}", s);
		}

		#endregion

		#region Screen dump

		// 3x5 font, five rows of three bits (octal digit per row)
		static readonly Dictionary<char, string> Font = new Dictionary<char, string> {
			{'0',"75557"},{'1',"26227"},{'2',"71747"},{'3',"71717"},{'4',"55711"},{'5',"74717"},{'6',"74757"},
			{'7',"71111"},{'8',"75757"},{'9',"75717"},{'.',"00002"},{':',"02020"},{'-',"00700"},{' ',"00000"},
			{'/',"11244"},{'A',"25755"},{'C',"74447"},{'D',"65556"},{'E',"74647"},{'G',"74557"},{'H',"55755"},
			{'I',"72227"},{'K',"56465"},{'L',"44447"},{'M',"57555"},{'N',"57755"},{'O',"75557"},{'P',"75744"},
			{'R',"75655"},{'S',"74717"},{'T',"72222"},{'V',"55552"},{'W',"55575"},{'X',"55255"}
		};

		/// <summary>Draws the logger's 120x160 screen in four grey levels (0 white .. 3 black).</summary>
		byte[,] DrawScreen(DateTime now)
		{
			byte[,] px = new byte[160, 120];
			Action<int, int, int, int, byte> box = (x0, y0, w, h, c) => {
				for (int y = y0; y < y0 + h; y++)
					for (int x = x0; x < x0 + w; x++)
						px[y, x] = c;
			};
			Action<int, int, string, byte> text = (x0, y0, s, c) => {
				foreach (char ch in s)
				{
					string g;
					if (Font.TryGetValue(char.ToUpperInvariant(ch), out g))
						for (int r = 0; r < 5; r++)
							for (int b = 0; b < 3; b++)
								if (((g[r] - '0') & (4 >> b)) != 0)
									box(x0 + b * 2, y0 + r * 2, 2, 2, c);
					x0 += 8;
				}
			};
			bool fix = now >= noFixUntil;
			List<int[]> sats = Satellites(now);
			box(0, 0, 120, 160, 3);
			box(2, 16, 116, 142, 0);
			text(4, 3, now.ToString("HH:mm:ss", Inv), 0);
			text(84, 3, fix ? "3D" : "--", 1);
			text(4, 20, fix ? F("{0}{1:00.0000}", gps.Lat < 0 ? "S" : "N", Math.Abs(gps.Lat)) : "NO FIX", 3);
			text(4, 34, fix ? F("{0}{1:000.0000}", gps.Lon < 0 ? "W" : "E", Math.Abs(gps.Lon)) : "", 3);
			text(4, 48, F("ALT {0:0}M", gps.Alt), 2);
			text(4, 62, F("{0:0.0}KM/H", gps.Speed * 3.6), 2);
			text(4, 76, F("{0:0}C {1:0}HPA", gps.TempC, gps.Pressure), 2);
			text(4, 90, F("LOG {0}", (logEnd >= logStart ? logEnd - logStart : LogAreaEnd - logStart + logEnd - LogAreaStart) / 16), 3);
			for (int i = 0; i < sats.Count; i++)
			{
				int h = Math.Min(40, sats[i][3] - 10);
				box(6 + i * 9, 152 - h, 7, h, (byte)(fix && sats[i][1] >= 10 ? 3 : 1));
				box(6 + i * 9, 153, 7, 2, 2);
			}
			return px;
		}

		/// <summary>Sends the screen as 4800 lines "#PXXYYMM": pass 1 and 2 bits of 8 pixels each.</summary>
		void ScreenDump()
		{
			byte[,] px = DrawScreen(DateTime.UtcNow);
			StringBuilder sb = new StringBuilder();
			for (int pass = 1; pass <= 2; pass++)
				for (int y = 0; y < 160; y++)
					for (int x = 0; x < 15; x++)
					{
						int map = 0;
						for (int i = 0; i < 8; i++)
						{
							byte c = px[y, x * 8 + i];
							if (pass == 1 ? (c == 1 || c == 3) : (c >= 2))
								map |= 0x80 >> i;
						}
						sb.Append(F("#{0}{1:X2}{2:X2}{3:X2}\r\n", pass, x, y, map));
					}
			Log("screen dump: 4800 lines");
			SendBytes(Encoding.ASCII.GetBytes(sb.ToString()));
		}

		#endregion

		#region UBX

		void SendUbx(byte cls, byte id, byte[] payload)
		{
			byte[] f = new byte[8 + payload.Length];
			f[0] = 0xB5; f[1] = 0x62; f[2] = cls; f[3] = id;
			f[4] = (byte)payload.Length; f[5] = (byte)(payload.Length >> 8);
			Array.Copy(payload, 0, f, 6, payload.Length);
			byte a = 0, b = 0;
			for (int i = 2; i < f.Length - 2; i++)
			{
				a += f[i];
				b += a;
			}
			f[f.Length - 2] = a;
			f[f.Length - 1] = b;
			SendBytes(f);
		}

		void Ack(byte cls, byte id, bool ok)
		{
			SendUbx(0x05, (byte)(ok ? 0x01 : 0x00), new byte[] { cls, id });
		}

		void HandleUbx(byte[] f)
		{
			byte cls = f[2], id = f[3], a = 0, b = 0;
			for (int i = 2; i < f.Length - 2; i++)
			{
				a += f[i];
				b += a;
			}
			if (a != f[f.Length - 2] || b != f[f.Length - 1])
			{
				Log("UBX {0:X2} {1:X2}: bad checksum, ignored", cls, id);
				return;
			}
			byte[] p = new byte[f.Length - 8];
			Array.Copy(f, 6, p, 0, p.Length);
			if (cls == 0x0B)
			{
				aidFrames++;
				if (id == 0x01) aidIni++;
				else if (id == 0x30) aidAlm++;
				else if (id == 0x31) aidEph++;
				Log("AssistNow: {0} frames (INI {1}, ALM {2}, EPH {3})", aidFrames, aidIni, aidAlm, aidEph);
				return;
			}
			if (cls != 0x06)
			{
				Log("UBX {0:X2} {1:X2}: ignored", cls, id);
				return;
			}
			switch (id)
			{
			case 0x01: // CFG-MSG: poll (2 bytes) or rates (3 or 6 bytes) of an NMEA message
				if (p.Length < 2 || p[0] != 0xF0 || p[1] >= NmeaIds.Length || p.Length > 8)
					break;
				if (p.Length == 2)
				{
					byte r = (byte)(nmeaOn[p[1]] ? 1 : 0);
					SendUbx(0x06, 0x01, new byte[] { 0xF0, p[1], 0, r, 0, r });
				}
				else
				{
					nmeaOn[p[1]] = Array.FindIndex(p, 2, x => x != 0) >= 0;
					Log("CFG-MSG: {0} {1}", NmeaIds[p[1]], nmeaOn[p[1]] ? "on" : "off");
				}
				Ack(cls, id, true);
				return;
			case 0x09: // CFG-CFG: clear, save, load masks
				if (p.Length < 12)
					break;
				if (BitConverter.ToUInt32(p, 4) != 0)
				{
					savedNmea = (bool[])nmeaOn.Clone(); savedSbas = (byte[])sbas.Clone(); savedNav2 = (byte[])nav2.Clone();
					Log("CFG-CFG: configuration saved ({0})", ++saves);
				}
				if (BitConverter.ToUInt32(p, 8) != 0 && savedNmea != null)
				{
					nmeaOn = (bool[])savedNmea.Clone(); sbas = (byte[])savedSbas.Clone(); nav2 = (byte[])savedNav2.Clone();
					Log("CFG-CFG: configuration loaded");
				}
				Ack(cls, id, true);
				return;
			case 0x04: // CFG-RST: navBbrMask 0xFFFF/0x07FF cold, other non-zero warm, 0 hot
				if (p.Length != 4)
					break;
				Ack(cls, id, true);
				int mask = p[0] | p[1] << 8;
				string kind = mask >= 0x07FF ? "cold" : mask != 0 ? "warm" : "hot";
				noFixUntil = DateTime.UtcNow.AddSeconds(kind == "cold" ? 12 : kind == "warm" ? 6 : 2);
				nextTxt = DateTime.UtcNow;
				Log("CFG-RST: {0} start", kind);
				return;
			case 0x16: // CFG-SBAS
			case 0x1A: // CFG-NAV2
				int size = id == 0x16 ? 8 : 40;
				if (p.Length == 0)
				{
					SendUbx(cls, id, id == 0x16 ? sbas : nav2);
					Log("{0} read", id == 0x16 ? "CFG-SBAS" : "CFG-NAV2");
				}
				else if (p.Length == size)
				{
					if (id == 0x16) sbas = p; else nav2 = p;
					Log("{0} written: {1}", id == 0x16 ? "CFG-SBAS" : "CFG-NAV2", BitConverter.ToString(p));
				}
				else
					break;
				Ack(cls, id, true);
				return;
			}
			Log("UBX 06 {0:X2}: not supported, NAK", id);
			Ack(cls, id, false);
		}

		#endregion

		#region Command mode

		void Command(string s)
		{
			DateTime now = DateTime.UtcNow;
			string[] f = s.Split(',');
			if (s == "@AL" || (f.Length == 2 && f[1].StartsWith("1")))
			{
				if (askPassword && (f.Length == 2 ? f[1] != "10000" : mode != Mode.Command))
				{
					Send("@AL,PasswordError");
					return;
				}
				// A login from normal mode expects the mask (@AL,2,2) next; in command mode @AL only aborts.
				maskPending = mode == Mode.Normal;
				mode = Mode.Command;
				lastCommand = now;
				Log("login");
				Send("@AL,LoginOK");
				return;
			}
			if (mode != Mode.Command)
			{
				if (s == "@AL,2,2")
					Send("@AL,2,2,OK");
				return;
			}
			lastCommand = now;
			Log("command: {0}", s.Length > 60 ? s.Substring(0, 60) + "..." : s);
			if (f.Length < 3)
			{
				Send(s + ",err_cmd");
				return;
			}
			string reg = f[1] + "," + f[2];
			string arg = f.Length > 3 ? s.Substring(f[0].Length + f[1].Length + f[2].Length + 3) : null;
			int n;
			switch (reg)
			{
			case "2,2":
				if (maskPending)
				{
					maskPending = false;
					Send("@AL,2,3,OK");
				}
				else
				{
					mode = Mode.Normal;
					Log("back to normal mode");
					Send("@AL,2,2,OK");
				}
				return;
			case "4,1": Send(s + "," + flashId); return;
			case "5,1": Send(s + "," + logStart); return;
			case "5,2": Send(s + "," + logEnd); return;
			case "5,9": Send(s + "," + LogAreaStart); return;
			case "5,10": Send(s + "," + LogAreaEnd); return;
			case "5,3":
				if (int.TryParse(arg, NumberStyles.Integer, Inv, out n))
					SendBlock(n, s);
				else
					Send(s + ",err_arg");
				return;
			case "5,4":
				logStart = logEnd = LogAreaStart;
				newTrack = true;
				Log("log cleared");
				Send("@AL,5,4,OK");
				return;
			case "7,1":
			case "7,2":
				if (arg == null)
					Send(s + "," + (reg == "7,1" ? name : info));
				else
				{
					if (reg == "7,1") name = arg; else info = arg;
					Send(s + "," + arg);
				}
				return;
			case "7,3": Send(s + "," + serial); return;
			case "8,1": Send(s + "," + hwVersion); return;
			case "8,2": Send(s + "," + swVersion); return;
			case "8,3": Send(s + "," + logVersion); return;
			case "10,1": PoiWrite(s, f); return;
			case "10,2":
				if (int.TryParse(arg, NumberStyles.Integer, Inv, out n) && n >= 0 && n < 128 && pois[n] != null)
					Send(F("{0},{1},{2}", s, n, pois[n]));
				else
					Send(s + ",err_arg");
				return;
			case "10,3":
				pois = new string[128];
				Log("POIs cleared");
				Send("@AL,10,3,OK");
				return;
			}
			int v;
			if (f[1] == "6" && int.TryParse(f[2], out n) && n >= 1 && n <= 14 && n != 8 && (arg == null || int.TryParse(arg, NumberStyles.Integer, Inv, out v)))
			{
				if (arg == null)
					Send(s + "," + logSettings[n]);
				else
				{
					logSettings[n] = int.Parse(arg, Inv);
					Send(s + "," + arg);
				}
				return;
			}
			Send(s + ",err_cmd");
		}

		/// <summary>@AL,10,1,symbol,lat,lon,alt,name: stored in the next free slot (alt may be "523,4").</summary>
		void PoiWrite(string s, string[] f)
		{
			int slot = Array.IndexOf(pois, null), sym;
			double lat, lon, alt;
			string altText = f.Length >= 8 ? string.Join(".", f, 6, f.Length - 7) : "";
			if (slot < 0 || f.Length < 8 || !int.TryParse(f[3], out sym)
				|| !double.TryParse(f[4], NumberStyles.Float, Inv, out lat) || !double.TryParse(f[5], NumberStyles.Float, Inv, out lon)
				|| !double.TryParse(altText, NumberStyles.Float, Inv, out alt))
			{
				Send(s + (slot < 0 ? ",err_full" : ",err_arg"));
				return;
			}
			pois[slot] = F("{0},{1:0.0000000},{2:0.0000000},{3},{4}", sym, lat, lon, (int)Math.Round(alt), f[f.Length - 1]);
			Log("POI {0}: {1}", slot, pois[slot]);
			Send(s + ",OK");
		}

		/// <summary>@AL,5,3,addr: up to 4096 raw bytes of the log from addr, then @AL,CS,xx,addr.</summary>
		void SendBlock(int addr, string cmd)
		{
			bool used = logStart <= logEnd ? addr >= logStart && addr < logEnd : addr >= logStart || addr < logEnd;
			if (!used || addr < LogAreaStart || addr >= LogAreaEnd || addr % 16 != 0)
			{
				Send(cmd + ",err_arg");
				return;
			}
			int count = Math.Min(BlockSize, (addr < logEnd ? logEnd : LogAreaEnd) - addr);
			byte cs = 0;
			for (int i = addr; i < addr + count; i++)
				cs ^= mem[i];
			byte[] block = new byte[count];
			Array.Copy(mem, addr, block, 0, count);
			lock (txLock)
			{
				SendBytes(block);
				Send(F("@AL,CS,{0:X2},{1}", cs, addr));
			}
		}

		/// <summary>Writes one 16-byte record at logEnd (see FileTK.TrackDecode), dropping the oldest when full.</summary>
		void AppendPoint(Mover m, DateTime t, bool start, bool waypoint)
		{
			int temp = Math.Max(0, Math.Min(31, (int)Math.Round((m.TempC + 10) / 2)));
			int pres = Math.Max(0, Math.Min(511, (int)Math.Round(m.Pressure - 589)));
			ushort flags = (ushort)((start ? 1 : 0) | (waypoint ? 2 : 0) | temp << 2 | pres << 7);
			uint time = (uint)((t.Year - 2000) << 26 | t.Month << 22 | t.Day << 17 | t.Hour << 12 | t.Minute << 6 | t.Second);
			BitConverter.GetBytes(flags).CopyTo(mem, logEnd);
			BitConverter.GetBytes(time).CopyTo(mem, logEnd + 2);
			BitConverter.GetBytes((int)Math.Round(m.Lat * 1e7)).CopyTo(mem, logEnd + 6);
			BitConverter.GetBytes((int)Math.Round(m.Lon * 1e7)).CopyTo(mem, logEnd + 10);
			BitConverter.GetBytes((short)Math.Round(m.Alt)).CopyTo(mem, logEnd + 14);
			logEnd = logEnd + 16 >= LogAreaEnd ? LogAreaStart : logEnd + 16;
			if (logEnd == logStart)
				logStart = logStart + 16 >= LogAreaEnd ? LogAreaStart : logStart + 16;
		}

		/// <summary>Three recorded tracks of 500 points (5 s apart) on the last three days.</summary>
		void GenerateTracks()
		{
			DateTime day = DateTime.UtcNow.Date;
			for (int k = 3; k >= 1; k--)
			{
				Mover m = new Mover(47.3769 + 0.02 * k, 8.5417 - 0.03 * k, 400 + 60 * k, 1000 * k);
				DateTime t = day.AddDays(-k).AddHours(7 + k);
				for (int i = 0; i < 500; i++, t = t.AddSeconds(5))
				{
					m.Step(5);
					AppendPoint(m, t, i == 0, i % 125 == 124);
				}
			}
		}

		#endregion

		#region Bootloader (XModem-CRC receiver)

		static ushort Crc16(byte[] buf, int start, int count)
		{
			ushort crc = 0;
			for (int i = start; i < start + count; i++)
			{
				crc ^= (ushort)(buf[i] << 8);
				for (int j = 0; j < 8; j++)
					crc = (crc & 0x8000) != 0 ? (ushort)(crc << 1 ^ 0x1021) : (ushort)(crc << 1);
			}
			return crc;
		}

		void BootFeed(byte b)
		{
			lastRx = DateTime.UtcNow;
			if (packet == null)
			{
				if (b == SOH)
				{
					uploadStarted = true;
					packet = new List<byte> { b };
				}
				else if (b == EOT && uploadStarted)
				{
					SendBytes(ACK);
					BootFinish();
				}
				return;
			}
			packet.Add(b);
			if (packet.Count < 133)
				return;
			byte[] p = packet.ToArray();
			packet = null;
			if (p[2] != (byte)~p[1] || Crc16(p, 3, 128) != (p[131] << 8 | p[132]))
			{
				badPackets++;
				Log("XModem: packet {0} damaged, NAK", p[1]);
				SendBytes(NAK);
			}
			else if (p[1] == (byte)(expectSeq - 1) && expectSeq > 1)
				SendBytes(ACK);
			else if (p[1] != (byte)expectSeq)
			{
				Log("XModem: packet {0} out of sequence (expected {1}), NAK", p[1], (byte)expectSeq);
				SendBytes(NAK);
			}
			else
			{
				image.AddRange(new ArraySegment<byte>(p, 3, 128));
				expectSeq++;
				SendBytes(ACK);
			}
		}

		void BootTick(DateTime now)
		{
			if (!uploadStarted)
				SendBytes((byte)'C');
			else if (packet != null && now - lastRx > TimeSpan.FromSeconds(1))
			{
				packet = null;
				SendBytes(NAK);
			}
			else if (now - lastRx > TimeSpan.FromSeconds(10))
			{
				Log("XModem: upload timed out after {0} packets, waiting again", expectSeq - 1);
				BootReset();
			}
		}

		void BootReset()
		{
			packet = null;
			image.Clear();
			expectSeq = 1;
			badPackets = 0;
			uploadStarted = false;
		}

		/// <summary>Checks the upload, saves the image without the last packet's 0xFF padding and restarts in normal mode.</summary>
		void BootFinish()
		{
			int packets = expectSeq - 1, len = image.Count;
			while (len > 0 && len > image.Count - 128 && image[len - 1] == 0xFF)
				len--;
			if (packets == 0 || len == 0)
			{
				Log("firmware upload rejected: no data");
				BootReset();
				return;
			}
			byte[] data = image.GetRange(0, len).ToArray();
			File.WriteAllBytes(imagePath, data);
			Log("firmware image OK: {0} bytes in {1} packets ({2} resent), CRC-16 {3:X4}, saved to {4}", len, packets, badPackets, Crc16(data, 0, len), imagePath);
			BootReset();
			mode = Mode.Normal;
			nextTxt = DateTime.UtcNow;
			Log("restarted in normal mode");
		}

		#endregion
	}
}
