/*
 * A console for raw device commands. The command type chooses how the text is sent: "Text" writes
 * the line (e.g. an @AL command) and waits for the reply that echoes it, "NMEA" wraps the text
 * into a checksummed $...*hh sentence and writes it, "UBX send" sends class, id and a hex payload
 * and waits for the acknowledgement, and "UBX poll" sends them and shows the payload of the first
 * answer with the same class and id (a configuration poll also reads its acknowledgement). Every
 * command and reply goes to the output box. Lines the device sends on its own are shown too: the
 * tool pushes its own data handler while it is open, and every exchange runs with the port's
 * internal handler pushed on top, so the replies reach the waiting call. Command mode can be
 * entered and left by hand; a command mode entered here is left when the tool closes. Without an
 * open device every control but Close is disabled.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class CommandTool : Form
	{
		private static Type cls = typeof(CommandTool);

		private EvmeTixDevice evmetix;
		/// <summary>
		/// True while a command mode entered with the Enter button is active.
		/// </summary>
		private bool manualCommandMode;

		private ComboBox cbType;
		private TextBox tbCommand;
		private Label labClassId;
		private TextBox tbClass;
		private TextBox tbId;
		private Button btnSend;
		private TextBox tbOutput;
		private Button btnEnterCmd;
		private Button btnExitCmd;
		private Label labMode;
		private Button btnClear;
		private Button btnClose;

		public CommandTool(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			this.evmetix = evmetix;
			cbType.Items.AddRange(new object[] { "Text (@AL...)", "NMEA ($...*hh)", "UBX send (ACK)", "UBX poll" });
			cbType.SelectedIndex = 0;

			evmetix.PushDataHandler(DataHandler);
			evmetix.openDeviceCallback += DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += DeviceOpenCloseHandler;
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				evmetix.openDeviceCallback -= DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= DeviceOpenCloseHandler;
				if (manualCommandMode)
					evmetix.LeaveDeviceMode();
				evmetix.PopDataHandler();
			};
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			cbType = new ComboBox();
			tbCommand = new TextBox();
			labClassId = new Label();
			tbClass = new TextBox();
			tbId = new TextBox();
			btnSend = new Button();
			tbOutput = new TextBox();
			btnEnterCmd = new Button();
			btnExitCmd = new Button();
			labMode = new Label();
			btnClear = new Button();
			btnClose = new Button();
			SuspendLayout();
			// 
			// cbType
			// 
			cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbType.Location = new Point(12, 12);
			cbType.Name = "cbType";
			cbType.Size = new Size(130, 21);
			cbType.TabIndex = 0;
			cbType.SelectedIndexChanged += (object sender, EventArgs e) => DeviceOpenCloseHandler(sender, e);
			// 
			// labClassId
			// 
			labClassId.Location = new Point(150, 15);
			labClassId.Name = "labClassId";
			labClassId.Size = new Size(110, 20);
			labClassId.Text = Lang.LocStr(cls, "UBX class / id (hex)", "UBX class / id (hex)");
			// 
			// tbClass
			// 
			tbClass.Location = new Point(264, 12);
			tbClass.Name = "tbClass";
			tbClass.Size = new Size(30, 20);
			tbClass.TabIndex = 1;
			tbClass.Text = "06";
			// 
			// tbId
			// 
			tbId.Location = new Point(298, 12);
			tbId.Name = "tbId";
			tbId.Size = new Size(30, 20);
			tbId.TabIndex = 2;
			tbId.Text = "16";
			// 
			// tbCommand
			// 
			tbCommand.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbCommand.Font = new Font(FontFamily.GenericMonospace, 9F);
			tbCommand.Location = new Point(12, 40);
			tbCommand.Name = "tbCommand";
			tbCommand.Size = new Size(514, 20);
			tbCommand.TabIndex = 3;
			// 
			// btnSend
			// 
			btnSend.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnSend.Location = new Point(532, 38);
			btnSend.Name = "btnSend";
			btnSend.Size = new Size(90, 23);
			btnSend.TabIndex = 4;
			btnSend.Text = Lang.LocStr(cls, "Send", "Send");
			btnSend.Click += new EventHandler(BtnSend_Click);
			// 
			// tbOutput
			// 
			tbOutput.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbOutput.BackColor = Color.WhiteSmoke;
			tbOutput.Font = new Font(FontFamily.GenericMonospace, 9F);
			tbOutput.Location = new Point(12, 68);
			tbOutput.Multiline = true;
			tbOutput.Name = "tbOutput";
			tbOutput.ReadOnly = true;
			tbOutput.ScrollBars = ScrollBars.Both;
			tbOutput.Size = new Size(610, 300);
			tbOutput.TabIndex = 5;
			tbOutput.WordWrap = false;
			// 
			// btnEnterCmd
			// 
			btnEnterCmd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnEnterCmd.Location = new Point(12, 376);
			btnEnterCmd.Name = "btnEnterCmd";
			btnEnterCmd.Size = new Size(140, 23);
			btnEnterCmd.TabIndex = 6;
			btnEnterCmd.Text = Lang.LocStr(cls, "Enter command mode", "Enter command mode");
			btnEnterCmd.Click += new EventHandler(BtnEnterCmd_Click);
			// 
			// btnExitCmd
			// 
			btnExitCmd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnExitCmd.Location = new Point(158, 376);
			btnExitCmd.Name = "btnExitCmd";
			btnExitCmd.Size = new Size(140, 23);
			btnExitCmd.TabIndex = 7;
			btnExitCmd.Text = Lang.LocStr(cls, "Exit command mode", "Exit command mode");
			btnExitCmd.Click += new EventHandler(BtnExitCmd_Click);
			// 
			// labMode
			// 
			labMode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			labMode.Location = new Point(12, 406);
			labMode.Name = "labMode";
			labMode.Size = new Size(420, 20);
			// 
			// btnClear
			// 
			btnClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnClear.Location = new Point(436, 376);
			btnClear.Name = "btnClear";
			btnClear.Size = new Size(90, 23);
			btnClear.TabIndex = 8;
			btnClear.Text = Lang.LocStr(cls, "Clear", "Clear");
			btnClear.Click += (object sender, EventArgs e) => tbOutput.Clear();
			// 
			// btnClose
			// 
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Location = new Point(532, 376);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(90, 23);
			btnClose.TabIndex = 9;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			// 
			// CommandTool
			// 
			AcceptButton = btnSend;
			CancelButton = btnClose;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(634, 432);
			Controls.Add(cbType);
			Controls.Add(labClassId);
			Controls.Add(tbClass);
			Controls.Add(tbId);
			Controls.Add(tbCommand);
			Controls.Add(btnSend);
			Controls.Add(tbOutput);
			Controls.Add(btnEnterCmd);
			Controls.Add(btnExitCmd);
			Controls.Add(labMode);
			Controls.Add(btnClear);
			Controls.Add(btnClose);
			MinimumSize = new Size(500, 300);
			Name = "CommandTool";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = Lang.LocStr(cls, "Command Tool", "Command Tool");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Runs on the serial thread for data nobody waits for; each complete line is shown.
		/// </summary>
		private void DataHandler()
		{
			string line;
			while ((line = evmetix.SerDevice.ReadLineNoWait()) != null)
			{
				string l = line;
				if (IsHandleCreated && !IsDisposed)
					BeginInvoke((MethodInvoker)delegate { Output("  " + l); });
			}
		}

		private void Output(string text)
		{
			tbOutput.AppendText(text + Environment.NewLine);
		}

		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			bool open = evmetix.IsOpen;
			bool ubx = cbType.SelectedIndex >= 2;
			cbType.Enabled = open;
			tbCommand.Enabled = open;
			tbClass.Enabled = open && ubx;
			tbId.Enabled = open && ubx;
			btnSend.Enabled = open;
			btnEnterCmd.Enabled = open && !evmetix.InCommandMode;
			btnExitCmd.Enabled = open && manualCommandMode;
			if (!open)
			{
				labMode.ForeColor = Color.Red;
				labMode.Text = Lang.LocStr(cls, "No device connected. Open the device in the main window.", "No device connected. Open the device in the main window.");
			}
			else
			{
				labMode.ForeColor = Color.Black;
				labMode.Text = evmetix.InCommandMode ? Lang.LocStr(cls, "Command mode", "Command mode") : Lang.LocStr(cls, "Normal mode", "Normal mode");
			}
		}

		private static byte[] ParseHex(string text)
		{
			text = text.Replace(" ", "").Replace("-", "");
			if (text.Length % 2 != 0)
				return null;
			byte[] ba = new byte[text.Length / 2];
			for (int i = 0; i < ba.Length; i++)
				if (!byte.TryParse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ba[i]))
					return null;
			return ba;
		}

		private static string ToHex(byte[] ba)
		{
			return BitConverter.ToString(ba).Replace("-", " ");
		}

		private void BtnSend_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			string cmd = tbCommand.Text.Trim();
			byte[] clsId = ParseHex(tbClass.Text.Trim() + tbId.Text.Trim());
			byte[] payload = ParseHex(cmd);
			if (cbType.SelectedIndex >= 2 && (clsId == null || clsId.Length != 2 || payload == null))
			{
				Output(Lang.LocStr(cls, "ERROR: class, id and payload must be hex bytes!", "ERROR: class, id and payload must be hex bytes!"));
				return;
			}
			if (cbType.SelectedIndex < 2 && cmd.Length == 0)
				return;

			evmetix.SerDevice.PushDataReceivedHandlerInternal();
			try
			{
				Cursor = Cursors.WaitCursor;
				Application.DoEvents();
				switch (cbType.SelectedIndex)
				{
					case 0:
						Output("> " + cmd);
						string answer = evmetix.SerDevice.SendAndWaitForPrefix(cmd, cmd, evmetix.DefaultTimeout, StringComparison.CurrentCultureIgnoreCase);
						Output("< " + (answer != null ? answer : Lang.LocStr(cls, "(no answer)", "(no answer)")));
						break;
					case 1:
						string packet = NMEA.CreatePacket(cmd.TrimStart('$'));
						Output("> " + packet);
						evmetix.SerDevice.WriteLine(packet);
						break;
					case 2:
						Output(String.Format("> UBX {0:X2} {1:X2} [{2}]", clsId[0], clsId[1], ToHex(payload)));
						Output(evmetix.UbxSend(clsId[0], clsId[1], payload) ? "< ACK" : Lang.LocStr(cls, "< no ACK", "< no ACK"));
						break;
					default:
						Output(String.Format("> UBX {0:X2} {1:X2} [{2}]", clsId[0], clsId[1], ToHex(payload)));
						// A configuration message (class 06) polled without payload is acknowledged
						// after its data; UbxPoll reads that acknowledgement too.
						byte[] reply;
						bool ok = clsId[0] == 0x06 && payload.Length == 0 ? evmetix.UbxPoll(clsId[0], clsId[1], out reply) : evmetix.UbxRequest(clsId[0], clsId[1], payload, out reply);
						if (ok)
							Output(String.Format("< UBX {0:X2} {1:X2} [{2}]", clsId[0], clsId[1], ToHex(reply)));
						else
							Output(Lang.LocStr(cls, "< (no answer)", "< (no answer)"));
						break;
				}
			}
			finally
			{
				evmetix.SerDevice.PopDataReceivedHandler();
				Cursor = Cursors.Default;
			}
		}

		private void BtnEnterCmd_Click(object sender, EventArgs e)
		{
			Cursor = Cursors.WaitCursor;
			Application.DoEvents();
			manualCommandMode = evmetix.EnterDeviceMode(EvmeTixDevice.DeviceMode.Command);
			Cursor = Cursors.Default;
			Output(manualCommandMode ? Lang.LocStr(cls, "Command mode entered.", "Command mode entered.") : Lang.LocStr(cls, "ERROR: the device did not enter command mode!", "ERROR: the device did not enter command mode!"));
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void BtnExitCmd_Click(object sender, EventArgs e)
		{
			if (manualCommandMode)
				evmetix.LeaveDeviceMode();
			manualCommandMode = false;
			Output(Lang.LocStr(cls, "Command mode left.", "Command mode left."));
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}
	}
}
