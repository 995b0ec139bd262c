/*
 * Uploads a firmware file to the logger's bootloader. The form opens its own serial port, because
 * the main window's connection is closed while an update is offered. Connect opens the chosen port
 * with a new EvmetixFirmwareUpdate for this attempt; the port only opens when the bootloader is
 * already sending its 'C' handshake. Every received byte goes to FwUpdateCharReceived on the serial
 * thread; once the state machine reports NotStarted and a file is chosen, Start hands it the file
 * and a callback that writes to the port. A timer shows the state and the confirmed progress. After
 * a finished or failed attempt, Connect starts a new one. Closing during an update asks first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class FirmwareUpdateForm : Form
	{
		private static Type cls = typeof(FirmwareUpdateForm);

		private SerialDevice ser;
		/// <summary>
		/// Created anew by every Connect before the port opens, so it is null until the first
		/// Connect; every read of it sits behind a check that ser is not null, and ser is only set
		/// after fw.
		/// </summary>
		private EvmetixFirmwareUpdate fw;

		private Label labHelp;
		private Label labPort;
		private ComboBox cbPort;
		private Label labSpeed;
		private ComboBox cbSpeed;
		private Button btnConnect;
		private Label labFile;
		private TextBox tbFile;
		private Button btnBrowse;
		private Button btnStart;
		private ProgressBar pbProgress;
		private Label labState;
		private Button btnClose;
		private Timer timer;

		public FirmwareUpdateForm()
		{
			InitializeComponent();

			foreach (Tuple<string, string> port in Utils.GetComPorts())
				cbPort.Items.Add(port.Value1);
			// Preselects the saved port; if it is not in the list, the first port is taken, and
			// with no ports the selection stays null, which Connect reports as an error.
			cbPort.SelectedItem = OptionManager.GetVal("Main", "ComPort", "");
			if (cbPort.SelectedIndex < 0 && cbPort.Items.Count > 0)
				cbPort.SelectedIndex = 0;
			cbSpeed.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200", "230400" });
			// A saved speed missing from the list falls back to 57600.
			cbSpeed.SelectedItem = OptionManager.GetVal("Main", "ComSpeed", "57600");
			if (cbSpeed.SelectedIndex < 0)
				cbSpeed.SelectedItem = "57600";

			FormClosing += new FormClosingEventHandler(FirmwareUpdateForm_FormClosing);
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				// The timer is stopped first so that no later tick runs UpdateState on the closed
				// form; Disconnect then closes this form's own port.
				timer.Stop();
				Disconnect();
			};
			timer.Start();
			// With ser still null, this shows "Not connected." and leaves Start disabled.
			UpdateState();
		}

		private void InitializeComponent()
		{
			labHelp = new Label();
			labPort = new Label();
			cbPort = new ComboBox();
			labSpeed = new Label();
			cbSpeed = new ComboBox();
			btnConnect = new Button();
			labFile = new Label();
			tbFile = new TextBox();
			btnBrowse = new Button();
			btnStart = new Button();
			pbProgress = new ProgressBar();
			labState = new Label();
			btnClose = new Button();
			timer = new Timer();
			SuspendLayout();
			// 
			// labHelp
			// 
			labHelp.Location = new Point(12, 9);
			labHelp.Name = "labHelp";
			labHelp.Size = new Size(456, 30);
			labHelp.Text = Lang.LocStr(cls, "Switch the device into update mode, choose its port and connect. Then choose the firmware file and start.", "Switch the device into update mode, choose its port and connect. Then choose the firmware file and start.");
			// 
			// labPort
			// 
			labPort.Location = new Point(12, 48);
			labPort.Name = "labPort";
			labPort.Size = new Size(60, 20);
			labPort.Text = Lang.LocStr(cls, "Port", "Port");
			// 
			// cbPort
			// 
			cbPort.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPort.Location = new Point(76, 45);
			cbPort.Name = "cbPort";
			cbPort.Size = new Size(120, 21);
			cbPort.TabIndex = 0;
			// 
			// labSpeed
			// 
			labSpeed.Location = new Point(206, 48);
			labSpeed.Name = "labSpeed";
			labSpeed.Size = new Size(50, 20);
			labSpeed.Text = Lang.LocStr(cls, "Speed", "Speed");
			// 
			// cbSpeed
			// 
			cbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
			cbSpeed.Location = new Point(260, 45);
			cbSpeed.Name = "cbSpeed";
			cbSpeed.Size = new Size(90, 21);
			cbSpeed.TabIndex = 1;
			// 
			// btnConnect
			// 
			btnConnect.Location = new Point(368, 44);
			btnConnect.Name = "btnConnect";
			btnConnect.Size = new Size(100, 23);
			btnConnect.TabIndex = 2;
			btnConnect.Text = Lang.LocStr(cls, "Connect", "Connect");
			btnConnect.Click += new EventHandler(BtnConnect_Click);
			// 
			// labFile
			// 
			labFile.Location = new Point(12, 82);
			labFile.Name = "labFile";
			labFile.Size = new Size(60, 20);
			labFile.Text = Lang.LocStr(cls, "Firmware", "Firmware");
			// 
			// tbFile
			// 
			tbFile.Location = new Point(76, 79);
			tbFile.Name = "tbFile";
			tbFile.Size = new Size(356, 20);
			tbFile.TabIndex = 3;
			// 
			// btnBrowse
			// 
			btnBrowse.Location = new Point(438, 77);
			btnBrowse.Name = "btnBrowse";
			btnBrowse.Size = new Size(30, 23);
			btnBrowse.TabIndex = 4;
			btnBrowse.Text = "...";
			btnBrowse.Click += new EventHandler(BtnBrowse_Click);
			// 
			// btnStart
			// 
			btnStart.Location = new Point(12, 112);
			btnStart.Name = "btnStart";
			btnStart.Size = new Size(100, 23);
			btnStart.TabIndex = 5;
			btnStart.Text = Lang.LocStr(cls, "Start update", "Start update");
			btnStart.Click += new EventHandler(BtnStart_Click);
			// 
			// pbProgress
			// 
			pbProgress.Location = new Point(120, 113);
			pbProgress.Name = "pbProgress";
			pbProgress.Size = new Size(348, 21);
			// 
			// labState
			// 
			labState.Location = new Point(12, 145);
			labState.Name = "labState";
			labState.Size = new Size(456, 32);
			// 
			// btnClose
			// 
			btnClose.Location = new Point(368, 180);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(100, 23);
			btnClose.TabIndex = 6;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			btnClose.Click += (object sender, EventArgs e) => Close();
			// 
			// timer
			// 
			timer.Interval = 250;
			timer.Tick += (object sender, EventArgs e) => UpdateState();
			// 
			// FirmwareUpdateForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(480, 212);
			Controls.Add(labHelp);
			Controls.Add(labPort);
			Controls.Add(cbPort);
			Controls.Add(labSpeed);
			Controls.Add(cbSpeed);
			Controls.Add(btnConnect);
			Controls.Add(labFile);
			Controls.Add(tbFile);
			Controls.Add(btnBrowse);
			Controls.Add(btnStart);
			Controls.Add(pbProgress);
			Controls.Add(labState);
			Controls.Add(btnClose);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FirmwareUpdateForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "Firmware Update", "Firmware Update");
			ResumeLayout(false);
			PerformLayout();
		}

		private bool Running
		{
			// ser is tested first because fw is null before the first Connect.
			get { return ser != null && fw.curState == EvmetixFirmwareUpdate.State.InProgress; }
		}

		/// <summary>
		/// Runs on the serial thread and passes every received byte to the state machine until the
		/// attempt has ended; later bytes (e.g. the restarted device's output) are dropped, because
		/// the state machine would take them for a new handshake and overwrite the result.
		/// </summary>
		private void DataHandler()
		{
			// Local copies, because Connect and Disconnect replace ser and fw on the UI thread;
			// the loop keeps working on the pair it began with. While ser is still null during
			// Open, the handler returns and leaves the bytes unread.
			SerialDevice s = ser;
			EvmetixFirmwareUpdate f = fw;
			if (s == null)
				return;
			byte[] b;
			// With a zero timeout the loop takes the bytes already waiting and stops when
			// ReadBytes returns null.
			while ((b = s.ReadBytes(1, TimeSpan.Zero)) != null)
				if (f.curState <= EvmetixFirmwareUpdate.State.InProgress)
					f.FwUpdateCharReceived((char)b[0]);
		}

		private void Disconnect()
		{
			if (ser != null)
				ser.Close();
			// ser being null is the form's "not connected" state, which Running, Start and
			// UpdateState all test.
			ser = null;
		}

		private void BtnConnect_Click(object sender, EventArgs e)
		{
			// Any earlier connection is closed first, so a retry on the same port starts from a
			// new port and a new state machine.
			Disconnect();
			pbProgress.Value = 0;
			if (cbPort.SelectedItem == null)
			{
				ShowState(Lang.LocStr(cls, "ERROR: no serial port found!", "ERROR: no serial port found!"), true);
				return;
			}

			fw = new EvmetixFirmwareUpdate();
			SerialDevice s = new SerialDevice();
			bool ok;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowState(Lang.LocStr(cls, "Connecting...", "Connecting..."), false);
				Application.DoEvents();
				// A speed or port the device rejects throws here and ends in the catch below.
				s.SetComPort((string)cbPort.SelectedItem, Convert.ToInt32(cbSpeed.SelectedItem));
				s.PushDataReceivedHandler(DataHandler);
				ok = s.Open();
			}
			catch (Exception exc)
			{
				// ser stays null, so UpdateState keeps this red text instead of replacing it with
				// "Not connected.".
				ShowState(exc.Message, true);
				return;
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			if (!ok)
			{
				ShowState(String.Format(Lang.LocStr(cls, "ERROR: no device in update mode answers on {0}!", "ERROR: no device in update mode answers on {0}!"), cbPort.SelectedItem), true);
				return;
			}
			// The connection is published only after a successful Open.
			ser = s;
			UpdateState();
		}

		private void BtnBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = Lang.LocStr(cls, "Firmware files", "Firmware files") + " (*.bin)|*.bin|" + Lang.LocStr(cls, "All files", "All files") + " (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
					tbFile.Text = dlg.FileName;
			}
			// Refreshes Start, which depends on File.Exists of the chosen path.
			UpdateState();
		}

		private void BtnStart_Click(object sender, EventArgs e)
		{
			if (ser == null)
				return;
			// The write callback captures this port, so it keeps writing to the port of this
			// attempt even if ser changes later.
			SerialDevice s = ser;
			// A non-null result is the error text; on null the state machine has taken over the
			// sending.
			string err = fw.StartUpgrade(tbFile.Text, buf => s.Write(buf, 0, buf.Length));
			if (err != null)
				ShowState(err, true);
			else
				UpdateState();
		}

		private void ShowState(string text, bool error)
		{
			labState.ForeColor = error ? Color.Red : Color.Black;
			labState.Text = text;
		}

		/// <summary>
		/// Shows the state of the current attempt and enables the controls that fit it.
		/// </summary>
		private void UpdateState()
		{
			bool running = Running;
			cbPort.Enabled = !running;
			cbSpeed.Enabled = !running;
			btnConnect.Enabled = !running;
			tbFile.Enabled = !running;
			btnBrowse.Enabled = !running;
			// Start needs the bootloader handshake (NotStarted), an open port and an existing
			// file; during an update or after it ends the button stays off.
			btnStart.Enabled = ser != null && fw.curState == EvmetixFirmwareUpdate.State.NotStarted && File.Exists(tbFile.Text);
			if (ser == null)
			{
				// Keeps a red error from Connect visible.
				if (labState.ForeColor != Color.Red)
					ShowState(Lang.LocStr(cls, "Not connected.", "Not connected."), false);
				return;
			}

			if (fw.totalBytes > 0)
			{
				// Maximum is set before Value, and Value is capped, because a Value above Maximum
				// throws; with totalBytes 1024 and bytesSent 1100, the bar shows 1024 of 1024.
				pbProgress.Maximum = fw.totalBytes;
				pbProgress.Value = Math.Min(fw.bytesSent, fw.totalBytes);
			}
			switch (fw.curState)
			{
				case EvmetixFirmwareUpdate.State.WaitingForDevice:
					ShowState(Lang.LocStr(cls, "Connected; waiting for the device...", "Connected; waiting for the device..."), false);
					break;
				case EvmetixFirmwareUpdate.State.NotStarted:
					ShowState(Lang.LocStr(cls, "The device is ready for the update.", "The device is ready for the update."), false);
					break;
				case EvmetixFirmwareUpdate.State.InProgress:
					ShowState(String.Format(Lang.LocStr(cls, "Updating: {0} of {1} bytes sent.", "Updating: {0} of {1} bytes sent."), fw.bytesSent, fw.totalBytes), false);
					break;
				case EvmetixFirmwareUpdate.State.Finished:
					ShowState(Lang.LocStr(cls, "The update is finished.", "The update is finished."), false);
					break;
				case EvmetixFirmwareUpdate.State.ErrorNotUpdateMode:
					ShowState(Lang.LocStr(cls, "ERROR: the device is not in update mode!", "ERROR: the device is not in update mode!"), true);
					break;
				// Every other state is treated as a failed update.
				default:
					ShowState(Lang.LocStr(cls, "ERROR: the update failed! Connect again to retry.", "ERROR: the update failed! Connect again to retry."), true);
					break;
			}
		}

		private void FirmwareUpdateForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The question is only asked while an update runs; any answer but Yes keeps the form
			// open.
			if (Running && MessageBox.Show(this, Lang.LocStr(cls, "An update is running; stopping it can leave the device without firmware. Close anyway?", "An update is running; stopping it can leave the device without firmware. Close anyway?"),
				Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				e.Cancel = true;
		}
	}
}
