/*
 * Drives a GPS logger over a serial link in two protocols: line-based "@AL,..." text commands for
 * the logger itself and binary UBX frames for its satellite receiver. A stack of device modes
 * records whether the logger is in command mode. Every public logger operation enters the mode it
 * needs through EnterDeviceMode and restores the previous one through LeaveDeviceMode in a finally
 * block, so nested operations such as ReadLog calling ReadDeviceInfo switch the device only once.
 * Text replies are matched by their echoed command prefix, while UBX commands count as done only
 * when an acknowledgement frame names the class and id that were sent. Progress and completion
 * reach the UI through events, and a handler can abort a log download.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;

namespace IXRIMEX
{
	/// <summary>
	/// Handler class for al communications with the BT and USB device. The communication is packet based, where packets are split in 128 byte blocks containing one or more packets for the communication with UBX devices. The EvmeTix devices use a simpler text only communication.
	/// Another reference is here for: "UBX-13002294 - R9, UBX Messages Reference for Protocol versions 3.X and 4.0.pdf"
	/// </summary>
	public class EvmeTixDevice
	{
		/// <summary>Default timeout on all <see cref="UbxGetAnswer"/> response calls.</summary>
		private TimeSpan defaultTimeout = TimeSpan.FromSeconds(1);

		/// <summary>Device access modes</summary>
		public enum DeviceMode {Normal, Command};

		/// <summary>Size of a compressed track point in the device log.</summary>
		private const int trackPointBytes = 16;

		/// <summary>These are the maximum number of bytes which are read from the device in one single read command.</summary>
		private const int LogBlockSize = 4*1024;

		/// <summary>
		/// Port wrapper that carries all traffic; its handler push and pop calls are paired around
		/// every exchange in this class.
		/// </summary>
		private SerialDevice serDev;

		/// <summary>
		/// Changing this affects every UbxGetAnswer call and each line read while capturing the
		/// screen.
		/// </summary>
		public TimeSpan DefaultTimeout { get { return defaultTimeout; } set { defaultTimeout = value; } }


		/// <summary>
		/// Mode history. The bottom entry is always the Normal pushed by the constructor or Open,
		/// and the top entry is the mode the logger is currently believed to be in. Each successful
		/// EnterDeviceMode pushes one entry, and LeaveDeviceMode pops it.
		/// </summary>
		private Stack<DeviceMode> deviceModeStack;

		/// <summary>
		/// Event for call back functions, which can decode the received data stream.
		/// </summary>
		public event EventHandler openDeviceCallback;

		/// <summary>
		/// Event for call back functions, which can decode the received data stream.
		/// </summary>
		public event EventHandler closeDeviceCallback;

		/// <summary>
		/// Constructor.
		/// </summary>
		public EvmeTixDevice()
		{
			serDev = new SerialDevice();
			deviceModeStack = new Stack<DeviceMode>();
			// Starts in Normal so that InCommandMode reads false and the first
			// EnterDeviceMode(Command) actually logs in.
			deviceModeStack.Push(DeviceMode.Normal);
		}

		/// <summary>
		/// Open the device driver.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool Open()
		{
			// Calling Open on a port that is already open returns true without resetting the mode
			// stack or raising the open event.
			if (serDev.IsOpen)
				return(true);

			if(!serDev.Open())
				return(false);

			// A freshly opened port gets a fresh mode stack, which drops any entries left over
			// from an earlier connection.
			deviceModeStack = new Stack<DeviceMode>();
			deviceModeStack.Push(DeviceMode.Normal);


			// Exceptions thrown by event subscribers are swallowed, so a failing handler cannot
			// turn a successful open into a failure.
			try
			{
				if(openDeviceCallback != null)
					openDeviceCallback(this, new EventArgs());
			}
			catch {}

			return(true);
		}

		/// <summary>
		/// Close (disconnect) the device driver.
		/// </summary>
		/// <returns>The previous connection state.</returns>
		public bool Close()
		{
			// Sends the exit command while the port is still usable, so the logger is not left in
			// command mode once the port is gone; on a closed port ExitCommandMode does nothing
			// and returns false.
			ExitCommandMode(true);

			serDev.Close();

			try
			{
				if(closeDeviceCallback != null)
					closeDeviceCallback(this, new EventArgs());
			}
			catch {}


			// Returns true whether or not the exit command or the close succeeded.
			return(true);
		}

		/// <summary>
		/// Push a new data handler for received data.
		/// </summary>
		/// <remarks>
		/// Implicite starts or restarts the threaded listener.
		/// </remarks>
		/// <param name="handler">Data callback handler.</param>
		public void PushDataHandler(SerialDevice.DataReceivedHandler handler)
		{
			// Forwards to the port wrapper. Every PushDataHandler needs a matching PopDataHandler,
			// because the mode and UBX methods push and pop on the same port.
			serDev.PushDataReceivedHandler(handler);
		}

		/// <summary>
		/// Remove a data handler or activate a previous one.
		/// </summary>
		public void PopDataHandler()
		{
			serDev.PopDataReceivedHandler();
		}

		/// <summary>
		/// Get the associated <see cref="SerialDevice"/> object.
		/// </summary>
		public SerialDevice SerDevice
		{
			get
			{
				return(serDev);
			}
		}

		/// <summary>
		/// Test, if the serial port is open.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return serDev.IsOpen;
			}
		}

		/// <summary>
		/// Test, if we are in command mode.
		/// </summary>
		public bool InCommandMode
		{
			get
			{
				// Reflects only the top of the mode stack and sends no query to the device, so it
				// is only as accurate as the last successful switch.
				return deviceModeStack.Peek() == DeviceMode.Command;
			}
		}

		/// <summary>
		/// Switches the device driver between normal and command mode.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool EnterDeviceMode(DeviceMode devMode)
		{
			// Only a change between Normal and Command sends anything to the device; asking for
			// the mode already on top just records it. Example: ReadLog enters Command, which
			// sends the login and leaves the stack as Normal,Command. Its ReadDeviceInfo call
			// enters Command again, which sends nothing and leaves Normal,Command,Command. The two
			// LeaveDeviceMode calls then pop back, and only the last one sends the exit.
			DeviceMode currentMode = deviceModeStack.Peek();

			if (devMode == DeviceMode.Command && currentMode == DeviceMode.Normal)
			{
				if (!EnterCommandMode())
					return(false);
			}
			else if (devMode == DeviceMode.Normal && currentMode == DeviceMode.Command)
			{
				if (!ExitCommandMode())
					return(false);
			}

			// Pushed only after a successful switch, so a failed call leaves the stack and the
			// handlers untouched and must not be followed by LeaveDeviceMode. LeaveDeviceMode pops
			// the internal handler pushed here.
			deviceModeStack.Push(devMode);
			serDev.PushDataReceivedHandlerInternal();

			return(true);
		}

		/// <summary>
		/// Restore the previous devie mode.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool LeaveDeviceMode()
		{
			// Must pair with a successful EnterDeviceMode, because popping the base Normal entry
			// would leave Peek with an empty stack. The device is switched back only when the
			// popped mode differs from the mode now on top.
			DeviceMode oldMode = deviceModeStack.Pop();
			DeviceMode currentMode = deviceModeStack.Peek();

			if (oldMode == DeviceMode.Command && currentMode == DeviceMode.Normal)
			{
				ExitCommandMode();
			}
			else if (oldMode == DeviceMode.Normal && currentMode == DeviceMode.Command)
			{
				EnterCommandMode();
			}

			// Removes the handler that the matching EnterDeviceMode pushed.
			serDev.PopDataReceivedHandler();

			return(true);
		}

		/// <summary>
		/// Switch the device to command mode.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool EnterCommandMode()
		{
			// Needs an open port. The login replies below are read synchronously, so an internal
			// data handler is pushed for the whole exchange and popped before every return past
			// this check.
			if(!serDev.IsOpen)
				return(false);

			serDev.PushDataReceivedHandlerInternal();

			// 1. Try password
			string password = "0000";
			// The first attempt sends the plain enter command. After a PasswordError reply, later
			// attempts append the password.
			bool passwordError = false;
			bool success = false;
			bool loginOK = false;
			// Allows up to five login attempts, each waiting for at most ten reads of 200 ms, so a
			// silent device is given up on after about ten seconds.
			int leaveCount = 5;

			while (!success && leaveCount-- > 0)
			{
				// Stale input is dropped so that a late reply from an earlier attempt is not taken
				// as the answer to this one.
				serDev.DiscardInBuffer();

				// a. Enter CmdMode
				serDev.WriteLine("@AL{0}", passwordError ? ",1" + password : "");

				// b. Activate mask
				serDev.WriteLine("@AL,2,2");

				int maxWait = 10;
				while (!success && maxWait-- > 0)
				{
					string rsp = serDev.ReadLine(TimeSpan.FromMilliseconds(200));
					if (rsp != null)
					{
						// LoginOK alone completes the login. The mask acknowledgement counts as
						// success only once LoginOK has been seen, so if it arrives before the
						// login reply the wait goes on.
						if (rsp.Equals("@AL,LoginOK", StringComparison.InvariantCultureIgnoreCase))
						{
							loginOK = true;
							success = true;
						}
						else if (rsp.Equals("@AL,PasswordError", StringComparison.InvariantCultureIgnoreCase))
						{
							// Leaves the read loop early so the next attempt can resend the enter
							// command with the password.
							passwordError = true;
							break;
						}
						else if (rsp.Equals("@AL,2,3,OK", StringComparison.InvariantCultureIgnoreCase)
							|| rsp.Equals("@AL,2,3", StringComparison.InvariantCultureIgnoreCase))
						{
							success = loginOK;
						}
					}
				}
			}

			if (success)
			{
				// After a login, waits briefly and drains every queued line, so later commands
				// that match replies by prefix do not pick up leftovers of the login exchange.
				serDev.DiscardInBuffer();
				Thread.Sleep(100);

				// Clear possible waiting input data
				do { } while (serDev.ReadLineNoWait() != null);
			}

			serDev.PopDataReceivedHandler();

			return(success);
		}

		/// <summary>
		/// Switch the device to normal - measuring mode.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool ExitCommandMode()
		{
			return ExitCommandMode(false);
		}

		/// <summary>
		/// Switch the device to normal - measuring mode.
		/// </summary>
		/// <param name="force">If true and the device is in another state ignores this state and tries to switch to normal mode.</param>
		/// <returns>True on success.</returns>
		public bool ExitCommandMode(bool force)
		{
			// Sends the exit command and waits for a reply with the same prefix. The reply is not
			// checked, so a true result only means the port was open.
			if(!serDev.IsOpen)
				return(false);

			serDev.PushDataReceivedHandlerInternal();

			// Send command to exit logging mode
			serDev.SendAndWaitForPrefix("@AL,2,2");

			serDev.PopDataReceivedHandler();

			return(true);
		}

		private bool GetLogString(string prefix, out string result)
		{
			do
			{
				if ((result = serDev.ReadLine()) == null)
					return(false);
			}
			while (prefix != null && prefix.Length > 0 && !result.Contains(prefix));

			string[] words = result.Split(',');
			string str = words.GetValue(words.GetUpperBound(0)).ToString().Trim();
			result = str;
			return(true);
		}

		/// <summary>
		/// Clears old input before sending, so the reply GetLogString matches belongs to this
		/// command. The command text itself serves as the prefix, because the reply is expected to
		/// contain it.
		/// </summary>
		private bool SendGetLogString(string cmd, out string result)
		{
			result = "";

			serDev.DiscardInBuffer();

			if (!serDev.WriteLine(cmd))
				return(false);

			return(GetLogString(cmd, out result));
		}

		/// <summary>
		/// Works like GetLogString but parses the last field as an int. A non-numeric field fails
		/// and leaves value at 0, as set by TryParse.
		/// </summary>
		private bool GetLogValue(string prefix, out int value)
		{
			value = 0;

			string result;
			if (!GetLogString(prefix, out result))
				return(false);

			if (!int.TryParse(result, out value))
				return(false);

			return(true);
		}

		/// <summary>
		/// Sends a command and reads back an integer; used for every numeric register in the device
		/// info and the log settings.
		/// </summary>
		private bool SendGetLogValue(string cmd, out int val)
		{
			val = 0;

			serDev.DiscardInBuffer();

			if (!serDev.WriteLine(cmd))
				return(false);

			return(GetLogValue(cmd, out val));
		}

		#region Public Commands

		/// <summary>
		/// Read <see cref="DeviceInfo"/> 
		/// </summary>
		/// <returns>Device info or null on error.</returns>
		public DeviceInfo ReadDeviceInfo()
		{
			// Each query runs inside command mode. Any failed query returns null while the finally
			// block still restores the mode, so callers never receive a partly filled info object.
			if (!EnterDeviceMode(DeviceMode.Command))
				return(null);

			DeviceInfo info = new DeviceInfo();

			try
			{
				if (!SendGetLogString("@AL,4,1", out info.flashID))
					return(null);

				// BUGFIX: result for USBdevice was in HEX format, but for BT device it was DEC format!
				// -> cover both cases HACK: if it is not possible to interpret as DEC we release it as HEX
				UInt16 tmpVal;
				// Example: a reply of "4660" parses as decimal and is stored as "1234", while a
				// reply such as "12AB" does not parse and is kept as received.
				if (UInt16.TryParse(info.flashID, out tmpVal))
				{
					info.flashID = tmpVal.ToString("X4");
				}

				// logStart and logEnd are byte addresses of the recorded data, and logAreaStart
				// and logAreaEnd bound the ring buffer that holds it. ReadLog relies on all four
				// values.
				if (!SendGetLogValue("@AL,5,1", out info.logStart))
					return(null);

				if (!SendGetLogValue("@AL,5,2", out info.logEnd))
					return(null);

				if (!SendGetLogValue("@AL,5,9", out info.logAreaStart))
					return(null);

				if (!SendGetLogValue("@AL,5,10", out info.logAreaEnd))
					return(null);

				if (!SendGetLogString("@AL,7,1", out info.name))
					return(null);

				if (!SendGetLogString("@AL,7,2", out info.info))
					return(null);

				if (!SendGetLogString("@AL,7,3", out info.serial))
					return(null);

				if (!SendGetLogString("@AL,8,1", out info.hwVersion))
					return(null);

				if (!SendGetLogString("@AL,8,2", out info.swVersion))
					return(null);

				if (!SendGetLogString("@AL,8,3", out info.logVersion))
					return(null);

				// Compute log capacity
				info.logCapacity = (info.logAreaEnd - info.logAreaStart) / trackPointBytes;

				// Compute log size
				if (info.logStart <= info.logEnd)
					info.logUsed = info.logEnd - info.logStart;
				else
					info.logUsed = (info.logAreaEnd - info.logStart) + (info.logEnd - info.logAreaStart);

				// Converts the used byte count into 16-byte track points. Example with a log area
				// of 0 to 1048576: the capacity is 65536 points. With logStart 1000000 and logEnd
				// 16000 the data has wrapped, so the used bytes are 48576 + 16000 = 64576, which
				// gives 4036 points. Equal start and end addresses count as an empty log.
				info.logUsed /= trackPointBytes;
			}
			finally
			{
				LeaveDeviceMode();
			}

			return(info);
		}

		/// <summary>
		/// The name is cut to 19 characters before it is written. The write counts only if the
		/// device echoes the value back in the form SetLogModeParam expects.
		/// </summary>
		public bool WriteDeviceName(string devName)
		{
			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				return(SetLogModeParam("@AL,7,1", devName.Length > 19 ? devName.Substring(0,19) : devName));
			}
			finally
			{
				LeaveDeviceMode();
			}
		}

		/// <summary>
		/// Written through the same echo-checked SetLogModeParam as the device name.
		/// </summary>
		public bool WriteDeviceInfo(string devInfo)
		{
			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				return(SetLogModeParam("@AL,7,2", devInfo.Length > 19 ? devInfo.Substring(0,19) : devInfo));
			}
			finally
			{
				LeaveDeviceMode();
			}
		}

		/// <summary>
		/// Read <see cref="DeviceInfo"/> 
		/// </summary>
		/// <param name="lp">Reference to <see cref="UserLogSettings"/>. Pass a new object on calling.</param>
		/// <returns>True on success.</returns>
		public bool ReadLogModeParams(out UserLogSettings lp)
		{
			// lp is created before the mode switch, so even a false return hands back a non-null
			// object, possibly with only some fields read. Register index 8 is neither read here
			// nor written by WriteLogModeParams.
			lp = new UserLogSettings();

			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				if (!SendGetLogValue("@AL,6,1", out lp.mode))
					return(false);

				if (!SendGetLogValue("@AL,6,2", out lp.speedMin))
					return(false);

				if (!SendGetLogValue("@AL,6,3", out lp.speedMax))
					return(false);

				if (!SendGetLogValue("@AL,6,4", out lp.degrees))
					return(false);

				if (!SendGetLogValue("@AL,6,5", out lp.speedLow))
					return(false);

				if (!SendGetLogValue("@AL,6,6", out lp.speedMid))
					return(false);

				if (!SendGetLogValue("@AL,6,7", out lp.speedHigh))
					return(false);

				if (!SendGetLogValue("@AL,6,9", out lp.timeMinLow))
					return(false);

				if (!SendGetLogValue("@AL,6,10", out lp.timeLowMid))
					return(false);

				if (!SendGetLogValue("@AL,6,11", out lp.timeMidHigh))
					return(false);

				if (!SendGetLogValue("@AL,6,12", out lp.timeHighMax))
					return(false);

				if (!SendGetLogValue("@AL,6,13", out lp.seconds))
					return(false);

				if (!SendGetLogValue("@AL,6,14", out lp.meters))
					return(false);
			}
			finally
			{
				LeaveDeviceMode();
			}

			return(true);
		}

		private bool SetLogModeParam(string cmd, int value)
		{
			return SetLogModeParam(cmd, value.ToString());
		}

		private bool SetLogModeParam(string cmd, string value)
		{
			string str = string.Format("{0},{1}", cmd, value);

			serDev.DiscardInBuffer();

			if (!serDev.WriteLine(str))
				return(false);

			string result;
			if ((result = serDev.ReadLine()) == null)
				return(false);


			if (result != str + "," + value)
				return(false);

			return(true);
		}

		/// <summary>
		/// Write  <see cref="UserLogSettings"/> 
		/// </summary>
		/// <param name="lp">Reference to <see cref="UserLogSettings"/>. Pass a new object on calling.</param>
		/// <returns>True on success.</returns>
		public bool WriteLogModeParams(UserLogSettings lp)
		{
			// Settings go out one at a time in register order, and the first rejected one stops
			// the sequence. Values written before it stay changed on the device.
			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				if (!SetLogModeParam("@AL,6,1", lp.mode))
					return(false);

				if (!SetLogModeParam("@AL,6,2", lp.speedMin))
					return(false);

				if (!SetLogModeParam("@AL,6,3", lp.speedMax))
					return(false);

				if (!SetLogModeParam("@AL,6,4", lp.degrees))
					return(false);

				if (!SetLogModeParam("@AL,6,5", lp.speedLow))
					return(false);

				if (!SetLogModeParam("@AL,6,6", lp.speedMid))
					return(false);

				if (!SetLogModeParam("@AL,6,7", lp.speedHigh))
					return(false);

				if (!SetLogModeParam("@AL,6,9", lp.timeMinLow))
					return(false);

				if (!SetLogModeParam("@AL,6,10", lp.timeLowMid))
					return(false);

				if (!SetLogModeParam("@AL,6,11", lp.timeMidHigh))
					return(false);

				if (!SetLogModeParam("@AL,6,12", lp.timeHighMax))
					return(false);

				if (!SetLogModeParam("@AL,6,13", lp.seconds))
					return(false);

				if (!SetLogModeParam("@AL,6,14", lp.meters))
					return(false);
			}
			finally
			{
				LeaveDeviceMode();
			}

			return(true);
		}

		/// <summary>
		/// Progress callback. It is called first with (-1, 128) to set up, then after each slot
		/// with the number of slots processed and the number of POIs found.
		/// </summary>
		public delegate void ReadPoisHandler(int current, int max);

		/// <summary>
		/// Read <see cref="TKPoi"/> 
		/// </summary>
		/// <param name="pois">(out) List of POIs.</param>
		/// <param name="handler">Callback delegate for progress event.</param>
		/// <returns>True on success.</returns>
		public bool ReadPois(out List<TKPoi> pois, ReadPoisHandler handler)
		{
			// pois is created before the mode switch, so callers always get a list, which may be
			// partial when false is returned.
			pois = new List<TKPoi>();

			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				if (handler != null)
					handler(-1, 128);

				// Receive 128 POI entries
				for (int i = 0; i < 128; i++)
				{
					// The device holds 128 POI slots, read one at a time. Each slot gets up to
					// three requests, each waiting 2 s for a reply that echoes "@AL,10,2,<index>".
					// A Valid decode adds the POI, and an Error decode skips the slot without
					// failing. Any other result, or no reply, triggers a retry, and three
					// unsuccessful tries fail the whole read.
					bool gotError = true;

					for (int retry = 0; retry < 3; retry ++)
					{
						serDev.DiscardInBuffer();

						string idx = string.Format("@AL,10,2,{0:d}", i);

						string answer = serDev.SendAndWaitForPrefix(idx, idx, TimeSpan.FromMilliseconds (2000), StringComparison.CurrentCultureIgnoreCase);

						if (answer != null)
						{
							TKPoi newPoi = new TKPoi();

							// Parse answer
							PoiDecodeResult result = newPoi.Decode(answer, i);

							if (result == PoiDecodeResult.Error)
							{
								gotError = false;
								break;
							}
							else if (result == PoiDecodeResult.Valid)
							{
								pois.Add(newPoi);
								gotError = false;
								break;
							}
						}
					}

					if (gotError)
						return(false);

					if (handler != null)
						handler(i + 1, pois.Count);
				}
			}
			finally
			{
				LeaveDeviceMode();
			}
			return(true);
		}

		public delegate void WritePoisHandler(int current, int max);

		public bool WritePois(List<TKPoi> pois, WritePoisHandler handler)
		{
			// Replaces the whole POI store. The store is cleared first, so a failure partway
			// through leaves only the POIs written so far.
			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			try
			{
				// Clear the POI store before writing the new data
				string answer = serDev.SendAndWaitForPrefix("@AL,10,3");

				// The clear command must be confirmed by exactly "@AL,10,3,OK" before any POI is
				// sent.
				if (answer == null || !answer.Equals("@AL,10,3,OK"))
					return(false);

				// Initializ progress bar
				if (handler != null)
					handler(-1, pois.Count);

				int count = 0;

				// Write POI data
				foreach (TKPoi p in pois)
				{
					// Each POI is written as its encoded command line and confirmed by a reply of
					// that line plus ",OK". Empty lines are skipped while waiting, and a timeout
					// or any other reply stops the write with false.
					string cmd = p.Encode(false);

					serDev.DiscardInBuffer();

					serDev.WriteLine(cmd + "\r\n");

					string response = string.Empty;

					while (response.Equals(string.Empty))
					{
						if ((response = serDev.ReadLine()) == null)
							return(false);
					}

					if (response != (cmd + ",OK"))
						return(false);

					// Update progress bar
					count++;

					if (handler != null)
						handler(count, pois.Count);
				}
			}
			finally
			{
				LeaveDeviceMode();
			}

			return(true);
		}

		#endregion

		/// <summary>
		/// Frames the payload slice as a UBX packet through UBX.CreatePacket and writes it in one
		/// call; no reply is awaited here.
		/// </summary>
		public bool UbxWrite(byte msgClass, byte msgId, byte[] payload, int offset, int count)
		{
			byte[] msg = UBX.CreatePacket(msgClass, msgId, payload, offset, count);

			if (msg == null)
				return (false);

			return(serDev.Write(msg, 0, msg.Length));
		}

		public bool UbxWrite(byte msgClass, byte msgId, byte[] payload)
		{
			return(UbxWrite(msgClass, msgId, payload, 0, payload.Length));
		}


		/// <summary>
		/// Reads one UBX frame. It scans byte by byte for the sync pair 0xB5 0x62 and collects the
		/// class, id and two length bytes. It then reads the payload and its two checksum bytes in
		/// one read and validates the whole frame with UBX.IsValidPacket. The internal handler
		/// stays pushed for the duration and is popped in finally.
		/// </summary>
		public bool UbxGetAnswer(out byte msgClass, out byte msgId, out byte[] payload)
		{
			// reconstructed message buffer
			List<byte> buffer = new List<byte>();

			TimeSpan localTimeout = defaultTimeout;

			bool found = false;

			payload = new byte[0];
			msgClass = 0;
			msgId = 0;

			serDev.PushDataReceivedHandlerInternal();

			try
			{
				// Seek for header (assume packet is of msg_head >> msg_class >> msg_id >> msg_len >> payload >> checksum )
				//                 (                  2 bytes   1 byte      1 byte       2 bytes              2 bytes  ) = 8 bytes
				byte[] data;
				DateTime start = DateTime.Now;

				for (;;)
				{
					// abort, if time has expired
					if (localTimeout <= TimeSpan.Zero)
						return(false);

					// Read next byte from stream
					if ((data = serDev.ReadBytes(1, localTimeout)) == null)
						return(false);

					// The remaining time shrinks after every byte, and the search stops once it
					// reaches zero or a read times out, so a stream of noise without a frame
					// cannot keep the loop running.
					localTimeout = defaultTimeout - (DateTime.Now - start);

					// detect header
					if (data[0] == 0xb5)
					{
						found = true;
					}

					// search for 2nd header byte and following bytes
					if (found)
					{
						buffer.Add(data[0]);

						// A 0xB5 that is not followed by 0x62 is discarded, and scanning starts
						// over.
						if (buffer.Count == 2)
						{
							// buffer contains non/single header (drop invalid packet and start over)
							if (buffer[1] != 0x62)
							{
								found = false;
								buffer.Clear();
							}
						}
						else if (buffer.Count == 6)
						{
							break;
						}
					}
				}

				// determine payload length
				int payload_length = (buffer[5] << 8) + buffer[4];

				// read payload and checksum
				if ((data = serDev.ReadBytes(payload_length + 2, localTimeout)) == null)
					return(false);

				// The length is little-endian in bytes 4 and 5: for example 0x28 0x00 means 40
				// payload bytes, so 42 bytes were read including the checksum.
				buffer.AddRange(data);

				// A frame that fails validation returns false, with an empty payload and zero
				// class and id.
				if (!UBX.IsValidPacket(buffer.ToArray()))
					return (false);

				// strip off checksum
				buffer.RemoveRange(buffer.Count - 2, 2);
			}
			finally
			{
				serDev.PopDataReceivedHandler();
			}

			// parse and store parameters
			msgClass	= (buffer.Count > 2) ? buffer[2] : (byte)0;
			msgId		= (buffer.Count > 3) ? buffer[3] : (byte)0;

			// With the checksum stripped, the payload is everything after the six header bytes; a
			// frame with zero payload length keeps the empty array.
			if (buffer.Count > 6)
			{
				payload = new byte[buffer.Count - 6];
				buffer.CopyTo(6, payload, 0, payload.Length);
			}

			// do we have at least a complete header
			return(buffer.Count >= 6);
		}

		/// <summary>
		/// This message requests the device to clear the indicated parameters and then Restart its processes. See the "Registers.xls" excel sheet 
		/// in Rev-No 12, for a list of what supervariables will be reset based on the parameter in this message.
		/// Full reset to reset all the parameters and flash file system.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool ColdStart()
		{
	
			// Sends a receiver reset through UbxSend, so true means the receiver acknowledged it.
			return(UbxSend(0x06, 0x04, new byte[4] {0xff, 0x07, 0x02, 0x00}));
		}

		/// <summary>
		/// This message requests the device to clear the indicated parameters and then Restart its processes. See the "Registers.xls" excel sheet 
		/// in Rev-No 12, for a list of what supervariables will be reset based on the parameter in this message.
		/// By clearing ephemeris and all clock data, the device is forced to do a re-aquisition of signals from all satellites in view.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool WarmStart()
		{
			// Same reset message as ColdStart with a different payload, confirmed through UbxSend.
			return(UbxSend(0x06, 0x04, new byte[4] {0x01, 0x00, 0x02, 0x00}));
		}

		/// <summary>
		/// This message requests the device to clear the indicated parameters and then Restart its processes. See the "Registers.xls" excel sheet 
		/// in Rev-No 12, for a list of what supervariables will be reset based on the parameter in this message.
		/// This results in fast start-up time. However, a hot restart uses all the data stored in the battery back up.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool HotStart()
		{
			// Same reset message as ColdStart with a different payload, confirmed through UbxSend.
			return(UbxSend(0x06, 0x04, new byte[4] {0x00, 0x00, 0x02, 0x00}));
		}


		/// <summary>
		/// This message updates the receiver to the required time resolution.
		/// </summary>
		/// <remarks>
		/// Not implemented
		/// </remarks>
		public void TimeInterval()
		{

		}

		/// <summary>
		/// Event for call back functions, which can decode the received data stream.
		/// </summary>
		public event EventHandler clearLogCallback;

		public bool ClearTrackLogData()
		{
			// Clears the recorded log in command mode; the reply must be exactly "@AL,5,4,OK".
			if (!EnterDeviceMode(DeviceMode.Command))
				return(false);

			bool success = false;

			try
			{
				string response = serDev.SendAndWaitForPrefix("@AL,5,4");

				success = response != null && response.Equals("@AL,5,4,OK");
			}
			finally
			{
				LeaveDeviceMode();
			}

			// The clear event fires only after command mode has been left, and only when the
			// device confirmed the clear.
			if (success && clearLogCallback != null)
				clearLogCallback(this, new EventArgs());

			return(success);
		}

		/// <summary>
		/// Stores settings permanently on device.  Is required for most setup messages.
		/// Best saving the status before shutting down the device.
		/// </summary>
		/// <returns>True on success.</returns>
		private bool UbxSavePermanent()
		{
			// Sent after a configuration message when permanent is requested; returns true only if
			// the receiver acknowledges it.
			return(UbxSend(0x06, 0x09, new byte[] {0x00, 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff, 0x00, 0x00, 0x00, 0x00}));
		}

		public void PollNMEA(string nmea)
		{
			// Wraps the sentence name into an NMEA query through NMEA.CreatePacket; no reply is
			// read here.
			string nmeaCmd = "EIGPQ," + nmea;

			string sentence = NMEA.CreatePacket(nmeaCmd);

			serDev.WriteLine(sentence);
		}

		public bool EnableDisableNMEA(string nmea, bool enable, bool permanent)
		{
			byte id;

			// Names are matched case-sensitively to ids 0x00 through 0x0A. An unknown name returns
			// false before anything is sent.
			if (nmea.Equals("GGA"))
				id = 0x00;
			else if (nmea.Equals("GLL"))
				id = 0x01;
			else if (nmea.Equals("GSA"))
				id = 0x02;
			else if (nmea.Equals("GSV"))
				id = 0x03;
			else if (nmea.Equals("RMC"))
				id = 0x04;
			else if (nmea.Equals("VTG"))
				id = 0x05;
			else if (nmea.Equals("GRS"))
				id = 0x06;
			else if (nmea.Equals("GST"))
				id = 0x07;
			else if (nmea.Equals("ZDA"))
				id = 0x08;
			else if (nmea.Equals("GBS"))
				id = 0x09;
			else if (nmea.Equals("DTM"))
				id = 0x0a;
			else
				return (false);

			// Enable sets the output rate on the used ports, disable clears all rates
			if (enable)
			{
				if (!UbxSend(0x06, 0x01, new byte[] {0xf0, id, 0x00, 0x01, 0x00, 0x01}))
					return(false);
			}
			else
			{
				if (!UbxSend(0x06, 0x01, new byte[] {0xf0, id, 0x00, 0x00, 0x00, 0x00}))
					return(false);
			}

			// Saving happens only after the rate change was acknowledged, and the save's own
			// acknowledgement becomes the result.
			if(permanent)
				return(UbxSavePermanent());

			return(true);
		}

		/// <summary>
		/// Sets SBAS configuration parameters.
		/// </summary>
		/// <param name="cfg">SBAS_Config settings to use.</param>
		/// <returns>True on success.</returns>
		public bool WriteSBAS(SBAS_Config cfg, bool permanent)
		{
			// Builds the 8-byte SBAS payload: mode flags, usage flags, channel count, a zero byte
			// and the 32-bit scan mode. BitConverter uses the host byte order, which is
			// little-endian on usual Windows hardware, as UBX fields require.
			var buffer = new List<byte>();

			buffer.Add((byte)((cfg.sbasEnabled ? 0x01:0x00) | (cfg.useDataInTestMode ? 0x02:0x00)));
			buffer.Add((byte)((cfg.useGEOs ? 0x01:0x00) | (cfg.useDifferentialCorrections ? 0x02:0x00) | (cfg.useIntegrityInformation ? 0x04:0x00)));
			buffer.Add((byte)cfg.sbasChannels);
			buffer.Add(0x00);

			// scanmode
			buffer.AddRange(BitConverter.GetBytes(Convert.ToUInt32(cfg.scanmode)));

			// Checks the fixed payload length, so a changed field size is refused instead of being
			// sent.
			if (buffer.Count != 8)
				return(false);

			if (!UbxSend(0x06, 0x16, buffer.ToArray()))
				return(false);

			if (permanent)
				return(UbxSavePermanent());

			return(true);
		}

		/// <summary>
		/// This message polls a new message from the device
		/// </summary>
		/// <returns></returns>
		public bool UbxPoll(byte msgClass, byte msgId, out byte[] answer)
		{
			// Polls a UBX message by sending it with an empty payload. The first frame back must
			// be the data itself, with the same class and id. The second must be an
			// acknowledgement (class 0x05, id 0x01) that names the polled message. answer holds
			// the data frame's payload.
			answer = new byte[0];

			serDev.DiscardInBuffer();

			if (!UbxWrite(msgClass, msgId, new byte[0]))
				return false;

			// answer
			byte rsp_class, rsp_id;
			if (!UbxGetAnswer(out rsp_class, out rsp_id, out answer))
				return false;

			if (rsp_class != msgClass || rsp_id != msgId)
				return false;

			// check ack/nack
			byte ack_class, ack_id;
			byte[] ack_msg;
			if (!UbxGetAnswer(out ack_class, out ack_id, out ack_msg))
				return false;

			if (ack_class != 0x05 || ack_id != 0x01 || ack_msg.Length != 2)
				return false;

			if (ack_msg[0] != msgClass || ack_msg[1] != msgId)
				return false;

			return(true);
		}

		/// <summary>
		/// This message requests a single message from the device
		/// </summary>
		/// <returns></returns>
		public bool UbxRequest(byte msgClass, byte msgId, byte[] payload, out byte[] answer)
		{
			// Sends a message and returns the payload of the first reply, which must carry the
			// same class and id; no acknowledgement frame is read. The handler is pushed here and
			// again inside UbxGetAnswer, and both are popped before returning.
			answer = new byte[0];

			serDev.PushDataReceivedHandlerInternal();

			try
			{
				serDev.DiscardInBuffer();

				if (!UbxWrite(msgClass, msgId, payload))
					return false;

				byte ack_class;
				byte ack_id;
				if (!UbxGetAnswer(out ack_class, out ack_id, out answer))
					return false;

				if (ack_class != msgClass || ack_id != msgId)
					return false;

			}
			finally
			{
				serDev.PopDataReceivedHandler();
			}

			return true;
		}

		/// <summary>
		/// This message requests a single message from the device
		/// </summary>
		/// <returns></returns>
		public bool UbxRequest(byte msgClass, byte msgId, byte[] payload, int answers, out List<byte[]> answerList)
		{
			// Collects exactly the requested number of reply frames, all with the same class and
			// id. A timeout or mismatch returns false, with the frames gathered so far left in
			// answerList. With answers set to 0, only the send is done.
			answerList = new List<byte[]>();

			serDev.PushDataReceivedHandlerInternal();

			try
			{
				serDev.DiscardInBuffer();

				if (!UbxWrite(msgClass, msgId, payload))
					return false;

				for (int i = 0; i < answers; i++)
				{
					byte ack_class;
					byte ack_id;
					byte[] answer;
					if (!UbxGetAnswer(out ack_class, out ack_id, out answer))
						return false;

					if (ack_class != msgClass || ack_id != msgId)
						return false;

					answerList.Add(answer);
				}
			}
			finally
			{
				serDev.PopDataReceivedHandler();
			}

			return(true);
		}

		/// <summary>
		/// This message sends a command to the receiver.
		/// </summary>
		/// <returns>True on success.</returns>
		public bool UbxSend(byte msgClass, byte msgId, byte[] msg)
		{
			// Drops stale input, sends the command and requires an acknowledgement frame whose two
			// payload bytes name the sent class and id. Any other frame, including a negative
			// acknowledgement, gives false.
			serDev.DiscardInBuffer();

			if (!UbxWrite(msgClass, msgId, msg))
				return(false);


			byte ack_class;
			byte ack_id;
			byte[] answer;
			if (!UbxGetAnswer(out ack_class, out ack_id, out answer))
				return (false);

			if (ack_class != 0x05 || ack_id != 0x01)
				return (false);

			if (answer.Length != 2 || answer[0] != msgClass || answer[1] != msgId)
				return (false);

			return true;
		}

		/// <summary>
		/// Read SBAS configuration from GPS device.
		/// </summary>
		/// <param name="cfg">Reference to write <see cref="SBAS_Config"/> into.</param>
		/// <returns>True on success.</returns>
		public bool ReadSBAS(out SBAS_Config cfg)
		{
			// cfg is created before polling, so it is never null. The 8-byte answer is decoded
			// with the same layout WriteSBAS builds, and a channel count above 3 rejects the read.
			cfg = new SBAS_Config();

			byte[] answer;
			if (!UbxPoll(0x06, 0x16, out answer))
				return false;

			if (answer.Length != 8)
				return false;

			cfg.sbasEnabled			= !((answer[0] & 0x01) == 0);
			cfg.useDataInTestMode	= !((answer[0] & 0x02) == 0);
			cfg.useGEOs				= !((answer[1] & 0x01) == 0);
			cfg.useDifferentialCorrections = !((answer[1] & 0x02) == 0);
			cfg.useIntegrityInformation = !((answer[1] & 0x04) == 0);
			if ((cfg.sbasChannels = answer[2]) > 3)
				return false;
			cfg.scanmode = (SBAS_Prn)BitConverter.ToUInt32(answer, 4);

			return true;
		}

		/// <summary>
		/// Write NAV2 settings to device.
		/// </summary>
		/// <param name="cfg">NAV2_Config settings.</param>
		/// <returns>True on success.</returns>
		public bool WriteNAV2(NAV2_Config cfg, bool permanent)
		{
			// Builds the 40-byte NAV2 payload in field order. Platform and fix mode are stored one
			// higher than the config values, the altitude is scaled by 100 (150 becomes 15000),
			// the dop values by 10 (25 becomes 250), and reserved slots are zero. The byte count
			// is checked before sending.
			var buffer = new List<byte>();

			buffer.Add((byte)(cfg.platform + 1));
			buffer.Add(0x00);
			buffer.AddRange(BitConverter.GetBytes((ushort)0));

			buffer.Add((byte)cfg.minSVInitial);
			buffer.Add((byte)cfg.minSVs);
			buffer.Add((byte)cfg.maxSVs);
			buffer.Add((byte)(cfg.fixMode + 1));

			buffer.AddRange(BitConverter.GetBytes(Convert.ToInt32(cfg.fixedAltitude * 100)));

			buffer.Add((byte)cfg.minCN0Initial);
			buffer.Add((byte)cfg.minCN0After);
			buffer.Add((byte)cfg.minELE);
			buffer.Add((byte)cfg.dgpsto);
			buffer.Add((byte)cfg.maxDR);
			buffer.Add((byte)((cfg.raimCheck ? 0x01 : 0x00) | (cfg.almanachNav ? 0x02 : 0x00)));

			buffer.AddRange(BitConverter.GetBytes((ushort)0));
			buffer.AddRange(BitConverter.GetBytes(Convert.ToUInt16(cfg.pdop * 10)));
			buffer.AddRange(BitConverter.GetBytes(Convert.ToUInt16(cfg.tdop * 10)));
			buffer.AddRange(BitConverter.GetBytes(Convert.ToUInt16(cfg.pacc)));
			buffer.AddRange(BitConverter.GetBytes(Convert.ToUInt16(cfg.tacc)));
			buffer.Add((byte)(cfg.staticThres));
			buffer.Add((byte)0);

			buffer.AddRange(BitConverter.GetBytes((ushort)0));
			buffer.AddRange(BitConverter.GetBytes((uint)0));
			buffer.AddRange(BitConverter.GetBytes((uint)0));

			if (buffer.Count != 40)
				return(false);

			if (!UbxSend(0x06, 0x1a, buffer.ToArray()))
				return false;

			if (permanent)
				return(UbxSavePermanent());

			return true;
		}

		/// <summary>
		/// Read NAV2 settings from device.
		/// </summary>
		/// <param name="cfg">Reference to store read <see cref="NAV2_Config"/> settings.</param>
		/// <returns>True on success.</returns>
		public bool ReadNAV2(out NAV2_Config cfg)
		{
			// Decodes the 40-byte poll answer with the layout WriteNAV2 builds, undoing the +1
			// offsets and dividing back by 100 and 10. A satellite count outside 3..6 for the
			// initial minimum, or outside 3..16 for the others, rejects the read and leaves cfg
			// partly filled.
			cfg = new NAV2_Config();

			byte[] answer;
			if (!UbxPoll(0x06, 0x1a, out answer))
				return false;

			if (answer.Length != 40)
				return false;

			if ((cfg.platform = answer[0] - 1) == 0 || cfg.platform > 7)
				return false;

			if ((cfg.minSVInitial = answer[4]) < 3 || cfg.minSVInitial > 6)
				return false;

			if ((cfg.minSVs = answer[5]) < 3 || cfg.minSVs > 16)
				return false;

			if ((cfg.maxSVs = answer[6]) < 3 || cfg.maxSVs > 16)
				return false;

			if ((cfg.fixMode = answer[7] - 1) == 0 || cfg.fixMode > 3)
				return false;

			cfg.fixedAltitude = BitConverter.ToInt32(answer, 8) / 100;

			cfg.minCN0Initial = answer[12];
			cfg.minCN0After = answer[13];
			cfg.minELE = answer[14];
			cfg.dgpsto = answer[15];
			cfg.maxDR = answer[16];
			cfg.raimCheck =	!((answer[17] & 0x01) == 0);
			cfg.almanachNav = !((answer[17] & 0x02) == 0);

			cfg.pdop = BitConverter.ToUInt16(answer, 20) / 10;
			cfg.tdop = BitConverter.ToUInt16(answer, 22) / 10;
			cfg.pacc = BitConverter.ToUInt16(answer, 24);
			cfg.tacc = BitConverter.ToUInt16(answer, 26);

			cfg.staticThres = answer[28];

			return true;
		}

		/// <summary>
		/// Arguments for readLogCallback. curItem is the number of track points read so far, or -1
		/// at the start; totalItems is the expected total; a handler sets abort to stop the
		/// download.
		/// </summary>
		public class ReadLogEventArg : EventArgs
		{
			public int curItem;
			public int totalItems;
			public bool abort;

			public ReadLogEventArg(int curItem, int totalItems, bool abort)
			{
				this.curItem = curItem;
				this.totalItems = totalItems;
				this.abort = abort;
			}
		}

		public delegate void ReadLogDelegate(object obj, ReadLogEventArg e);

		/// <summary>
		/// Event for call back functions, which can decode the received data stream.
		/// </summary>
		public event EventHandler<ReadLogEventArg> readLogCallback;

		/// <summary>
		/// Invoke the <see cref="readLogCallback"/> delegate.
		/// </summary>
		/// <param name="curItem"></param>
		/// <param name="totalItems"></param>
		/// <returns>True to continue receiving data.</returns>
		private bool CallReadLogCallback(int curItem, int totalItems)
		{
			// Returns false, which stops the download, when a handler throws or sets abort. With
			// no subscribers, reading continues.
			if (readLogCallback != null)
			{
				ReadLogEventArg eArg = new ReadLogEventArg(curItem, totalItems, false);

				try
				{
					readLogCallback(this, eArg);
				}
				catch
				{
					return(false);
				}

				return(!eArg.abort);
			}

			return(true);
		}

		/// <summary>
		/// Read the track log data from device.
		/// </summary>
		/// <param name="data">(out) Reference to data buffer.</param>
		/// <param name="timeoutSec">Timeout in seconds to wait for response.</param>
		/// <returns>Track log data packet of type TrackSet or null.</returns>
		public TrackSet ReadLog(out byte[] data, int timeoutSec)
		{
			// Downloads the used part of the log ring buffer in blocks of at most 4096 bytes. Each
			// block is requested by address with "@AL,5,3,<address>" and arrives as raw bytes. A
			// line "@AL,CS,<hex xor>,<address>" follows, and it must match both the data and the
			// address. Example: 10000 used points are 160000 bytes, read as 39 full blocks and one
			// block of 256 bytes.
			data = null;

			if (!EnterDeviceMode(DeviceMode.Command))
				return(null);

			DeviceInfo info;
			long offset = 0;
			int toBeRead = -1;

			try
			{
				// First read the device info
				DeviceInfo devInfo = ReadDeviceInfo();

				// ReadDeviceInfo enters command mode again, which only pushes another stack entry.
				// An empty log returns null.
				info = devInfo;
				if (devInfo == null || info.logUsed <= 0)
					return(null);

				int byteCount = info.logUsed * trackPointBytes;
				toBeRead = byteCount;

				int address = info.logStart;

				// retryCount counts consecutive failures for the current block and is reset after
				// each good block. Five failures in a row end the loop with data still missing,
				// and the method then returns null.
				int retryCount = 0;
				const int maxRetryCount = 5;

				if (!CallReadLogCallback(-1, byteCount / trackPointBytes))
					return (null);

				data = new byte[byteCount];

				while (toBeRead > 0 && retryCount++ < maxRetryCount )
				{
					int curLen = Math.Min(toBeRead, LogBlockSize);

					serDev.DiscardInBuffer();

					FormConsole.WriteLine("");
					FormConsole.WriteLine("EvmeTixReadLog(): read {0} bytes @ {1}", curLen, address);

					serDev.WriteLine("@AL,5,3,{0:d}", address);

					if (!serDev.ReadBytes(data, (int)offset, curLen, TimeSpan.FromSeconds(timeoutSec)))
					{
						FormConsole.WriteLine("EvmeTixReadLog(): ERROR({0}): reading {1} bytes @ {2}", retryCount, curLen, address);
						continue;
					}
					
					FormConsole.WriteLine("EvmeTixReadLog(): SUCCESS: reading {0} bytes @ {1}", curLen, address);

					string result;
					if ((result = serDev.ReadLine(TimeSpan.FromSeconds(timeoutSec))) == null)
					{
						FormConsole.WriteLine("EvmeTixReadLog(): ERROR({0}): reading checksum TIMEOUT", retryCount);
						continue;
					}

					// Clear queue from possible other waiting input data
					int maxClear = 10;
					// Drains at most ten extra queued lines so that leftovers do not disturb the
					// next block request.
					do {} while (maxClear-- > 0 && serDev.ReadLineNoWait() != null);

					string[] words = result.Split(',');
					// The checksum line must split into exactly four fields: "@AL", "CS", the
					// checksum and the block's start address.
					if (words.Length != 4 || !words[0].Equals("@AL") || !words[1].Equals("CS"))
					{
						FormConsole.WriteLine("EvmeTixReadLog(): ERROR({0}): wrong checksum format: '{1}'", retryCount, result);
						continue;
					}

					if (!CheckChecksum(data, (int)offset, curLen, words[2]))
					{
						FormConsole.WriteLine("EvmeTixReadLog(): ERROR({0}): checksum mismatch: '{1}'", retryCount, result);
						continue;
					}

					if (!words[3].Equals(address.ToString()))
					{
						FormConsole.WriteLine("EvmeTixReadLog(): ERROR({0}): checksum for wrong address: '{1}'", retryCount, result);
						continue;
					}

					FormConsole.WriteLine("EvmeTixReadLog(): SUCCESS({0}): checksum for block @ {1} is CORRECT!", retryCount, address);

					retryCount = 0;

					offset += curLen;
					toBeRead -= curLen;
					// Moving past the end of the log area wraps to its start, so reading follows
					// the ring buffer from logStart round to logEnd.
					address = (address + curLen) >= info.logAreaEnd ? info.logAreaStart : address + curLen;

					// Progress is reported in 16-byte points. A stop request sends a bare "@AL"
					// and returns null, and the mode is still restored in finally.
					if (!CallReadLogCallback((int)(offset / trackPointBytes), byteCount / trackPointBytes))
					{
						serDev.DiscardInBuffer();
						serDev.WriteLine("@AL");
						toBeRead = -1;
						return (null);
					}
				}
			}
			finally
			{
				LeaveDeviceMode();
			}

			// A final (0, 0) call signals the end of the download. An abort at that point, or any
			// bytes still missing, discards the data.
			if (!CallReadLogCallback(0, 0))
				return (null);

			if (toBeRead != 0)
				return (null);

			// Decodes the raw bytes together with the device info, marks the set as TK1 format and
			// leaves its file name empty.
			TrackSet result1 = FileTK.TrackDecode(data, 0, data.Length, info, false);
			if (result1 != null)
			{
				result1.Format = TrackFormat.TK1;
				result1.Filename = "";
			}

			return(result1);
		}

		/// <summary>
		/// The checksum is the XOR of every byte in the block, compared with the hex byte sent by
		/// the device. For example, bytes 0x12 and 0x34 give 0x26, which matches "26". A string
		/// that does not parse fails the check.
		/// </summary>
		private static bool CheckChecksum(byte[] buffer, int offset, int count, string checksumStr)
		{
			byte targetChecksum;

			if (!byte.TryParse(checksumStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out targetChecksum))
				return (false);

			byte checksum = 0;
			for (int i = offset; i < offset + count; i++)
				checksum ^= buffer[i];

			return(checksum == targetChecksum);
		}

		/// <summary>
		/// Progress for screenDumpCallback. A curItem of -1 announces the start along with the
		/// total line count; later calls give the number of lines received so far.
		/// </summary>
		public class ScreenDumpEventArg : EventArgs
		{
			public int curItem;
			public int totalItems;

			public ScreenDumpEventArg(int curItem, int totalItems)
			{
				this.curItem = curItem;
				this.totalItems = totalItems;
			}
		}

		public delegate void ScreenDumpDelegate(object obj, ScreenDumpEventArg e);

		/// <summary>
		/// Event for call back functions, which can decode the received data stream.
		/// </summary>
		public event EventHandler<ScreenDumpEventArg> screenDumpCallback;

		/// <summary>
		/// Retrieve screendump from GPS device.
		/// </summary>
		/// <returns><see cref="Bitmap"/> containing the screenshot image or null on error.</returns>
		public Bitmap GetScreen()
		{
			// Screen capture runs in normal mode. If the logger was in command mode it is switched
			// out first and logged back in when LeaveDeviceMode runs in finally.
			if(!EnterDeviceMode(DeviceMode.Normal))
				return(null);

			try
			{
				// Screen buffer: 128x160 pixel --> Image: 120x160
				// 32 bpp ARGB: libgdiplus (Mono) frees a shown 24 bpp bitmap twice when it is rotated,
				// as Utils.ResizeImage does for zooming.
				Bitmap img = new Bitmap(120, 160, PixelFormat.Format32bppArgb);

				// 1. Send idle request to device
				if (screenDumpCallback != null)
					screenDumpCallback(this, new ScreenDumpEventArg(-1, 120*160/4));

				// Drops stale input, sends the receiver configuration sentences and the capture
				// request, then reads the pixel lines.
				serDev.DiscardInBuffer();

				serDev.WriteLine(NMEA.CreatePacket("PUBX,41,1,0007,0000,57600,0"));
				serDev.WriteLine(NMEA.CreatePacket("PUBX,41,1,0007,0000,57600,0"));
			
				serDev.WriteLine(NMEA.CreatePacket("PUBX,41,1,0007,0002,57600,0"));
			
				serDev.WriteLine("[CatchScreen]");

				// 2. Read Landscpaed RGB screenshot
				int maxRows = 120 * 160 / 4;
	
				// Expects 120*160/4 = 4800 pixel lines of 8 pixels each. The image is painted in
				// two passes, so 4800 * 8 = 38400 covers its 19200 pixels twice. noCnt counts
				// lines that are not pixel data over the whole capture; the twelfth such line
				// aborts the capture, as does any line timeout.
				int noCnt = 0;

				while (maxRows > 0)
				{
					string line;

					if ((line = serDev.ReadLine(defaultTimeout)) == null)
					{
						img.Dispose();
						return(null);
					}

					// A pixel line is exactly 8 characters: "#", the pass number, a 2-digit hex x
					// group, a 2-digit hex y row and a 2-digit hex bit map.
					if (!line.StartsWith("#") || line.Length != 8)
					{
						if(noCnt++ > 10)
						{
							img.Dispose();
							return(null);
						}

						continue;
					}

					// Decode next 8 pixels
					int pass = Convert.ToInt32(line.Substring(1, 1));
					// x counts groups of 8 pixels, so x 3 with y 0x0A covers pixels 24 to 31 of
					// row 10. The most significant bit of the map is the leftmost pixel.
					int x = Convert.ToInt32(line.Substring(2, 2), 16);
					int y = Convert.ToInt32(line.Substring(4, 2), 16);
					byte map = Convert.ToByte(line.Substring(6, 2), 16);

					Color lightGray = Color.FromArgb(170, 170, 170);
					Color darkGray= Color.FromArgb(85, 85, 85);

					// Put 8 pixel into image
					for (int i = 0; i < 8; i++)
					{
						int imgX = x*8 + i;
						int imgY = y;

						bool isLight = (map & (1 << (7-i))) != 0;

						// Pass 1 paints set bits light gray and the others white. Pass 2 combines
						// with that result: a bit set in both passes gives black, set only in pass
						// 1 light gray, set only in pass 2 dark gray, and set in neither white.
						// Example: map 0x80 at x 3, y 0x0A in both passes turns pixel (24,10)
						// black.
						if (pass == 1)
						{
							Color col = isLight ? lightGray : Color.White;
							img.SetPixel(imgX, imgY, col);
						}
						else if (pass == 2)
						{
							bool isLightGray = img.GetPixel(imgX, imgY).ToArgb() == lightGray.ToArgb();
							Color col = isLightGray ? isLight ? Color.Black : lightGray : isLight ? darkGray : Color.White;
							img.SetPixel(imgX, imgY, col);
						}
					}

					// Update progress bar
					maxRows--;

					// Progress is reported every 10 lines, as the number of lines received out of
					// 4800.
					if (maxRows % 10 == 0 && screenDumpCallback != null)
						screenDumpCallback(this, new ScreenDumpEventArg(120 * 160 / 4 - maxRows, 120 * 160 / 4));
				}

				return(img);
			}
			finally
			{
				LeaveDeviceMode();
			}
		}
	}
}
