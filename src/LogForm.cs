/*
 * Reads and writes the logger's user log settings (registers @AL,6,n, see UserLogSettings): the
 * log mode, the fixed time and distance intervals, the heading change that forces a point, the
 * speed window and the speed bands with the interval used in each band. The device calls block, so
 * they run with a wait cursor. Read and Write are enabled only while the device is open; the form
 * follows the device's open and close events and says so while no device is connected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class LogForm : Form
	{
		private static Type cls = typeof(LogForm);

		/// <summary>
		/// Device shared with the main window; the form only reads its open state and calls it from
		/// the buttons.
		/// </summary>
		private EvmeTixDevice evmetix;

		private NumericUpDown nudMode;
		private NumericUpDown nudSeconds;
		private NumericUpDown nudMeters;
		private NumericUpDown nudDegrees;
		private NumericUpDown nudSpeedMin;
		private NumericUpDown nudSpeedMax;
		private NumericUpDown nudSpeedLow;
		private NumericUpDown nudSpeedMid;
		private NumericUpDown nudSpeedHigh;
		private NumericUpDown nudTimeMinLow;
		private NumericUpDown nudTimeLowMid;
		private NumericUpDown nudTimeMidHigh;
		private NumericUpDown nudTimeHighMax;
		private Button btnRead;
		private Button btnWrite;
		private Button btnClose;
		private Label labStatus;

		public LogForm(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			this.evmetix = evmetix;
			evmetix.openDeviceCallback += DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += DeviceOpenCloseHandler;
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				// Unsubscribing stops the device from calling into the closed form.
				evmetix.openDeviceCallback -= DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= DeviceOpenCloseHandler;
			};
			// Sets the buttons and the status for the device's state at the time the form opens.
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			btnRead = new Button();
			btnWrite = new Button();
			btnClose = new Button();
			labStatus = new Label();
			SuspendLayout();
			// 
			// fields
			// 
			nudMode = AddField(0, 0, Lang.LocStr(cls, "Log mode", "Log mode"));
			nudSeconds = AddField(0, 1, Lang.LocStr(cls, "Fixed interval [s]", "Fixed interval [s]"));
			nudMeters = AddField(0, 2, Lang.LocStr(cls, "Fixed distance [m]", "Fixed distance [m]"));
			nudDegrees = AddField(0, 3, Lang.LocStr(cls, "Heading change [°]", "Heading change [°]"));
			nudSpeedMin = AddField(0, 4, Lang.LocStr(cls, "Minimum speed", "Minimum speed"));
			nudSpeedMax = AddField(0, 5, Lang.LocStr(cls, "Maximum speed", "Maximum speed"));
			nudSpeedLow = AddField(1, 0, Lang.LocStr(cls, "Speed low", "Speed low"));
			nudSpeedMid = AddField(1, 1, Lang.LocStr(cls, "Speed mid", "Speed mid"));
			nudSpeedHigh = AddField(1, 2, Lang.LocStr(cls, "Speed high", "Speed high"));
			nudTimeMinLow = AddField(1, 3, Lang.LocStr(cls, "Interval min-low [s]", "Interval min-low [s]"));
			nudTimeLowMid = AddField(1, 4, Lang.LocStr(cls, "Interval low-mid [s]", "Interval low-mid [s]"));
			nudTimeMidHigh = AddField(1, 5, Lang.LocStr(cls, "Interval mid-high [s]", "Interval mid-high [s]"));
			nudTimeHighMax = AddField(1, 6, Lang.LocStr(cls, "Interval high-max [s]", "Interval high-max [s]"));
			// 
			// btnRead
			// 
			btnRead.Location = new Point(12, 200);
			btnRead.Name = "btnRead";
			btnRead.Size = new Size(100, 23);
			btnRead.TabIndex = 20;
			btnRead.Text = Lang.LocStr(cls, "Read", "Read");
			btnRead.Click += new EventHandler(BtnRead_Click);
			// 
			// btnWrite
			// 
			btnWrite.Location = new Point(118, 200);
			btnWrite.Name = "btnWrite";
			btnWrite.Size = new Size(100, 23);
			btnWrite.TabIndex = 21;
			btnWrite.Text = Lang.LocStr(cls, "Write", "Write");
			btnWrite.Click += new EventHandler(BtnWrite_Click);
			// 
			// btnClose
			// 
			btnClose.Location = new Point(452, 200);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(100, 23);
			btnClose.TabIndex = 22;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			btnClose.Click += (object sender, EventArgs e) => Close();
			// 
			// labStatus
			// 
			labStatus.Location = new Point(12, 232);
			labStatus.Name = "labStatus";
			labStatus.Size = new Size(540, 20);
			// 
			// LogForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(564, 260);
			Controls.Add(btnRead);
			Controls.Add(btnWrite);
			Controls.Add(btnClose);
			Controls.Add(labStatus);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "LogForm";
			ShowIcon = false;
			Text = Lang.LocStr(cls, "User Log Settings", "User Log Settings");
			ResumeLayout(false);
		}

		/// <summary>
		/// Adds a label and a number box (0..65535) in column col (0 or 1), row row.
		/// </summary>
		private NumericUpDown AddField(int col, int row, string text)
		{
			Label lab = new Label();
			// Columns are 280 px apart and rows 26 px apart, with the label 3 px below its box;
			// column 1, row 6 puts the label at (292, 171) and the box at (466, 168).
			lab.Location = new Point(12 + col * 280, 15 + row * 26);
			lab.Size = new Size(170, 20);
			lab.Text = text;
			NumericUpDown nud = new NumericUpDown();
			nud.Location = new Point(186 + col * 280, 12 + row * 26);
			nud.Maximum = new decimal(65535);
			nud.Size = new Size(80, 20);
			// Column 0 takes tab stops 0 to 5 and column 1 takes 7 to 13, all before the buttons
			// at 20 to 22.
			nud.TabIndex = col * 7 + row;
			Controls.Add(lab);
			Controls.Add(nud);
			return nud;
		}

		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			btnRead.Enabled = evmetix.IsOpen;
			btnWrite.Enabled = evmetix.IsOpen;
			// While the device is open, the status is cleared; otherwise it shows in red why Read
			// and Write are off.
			ShowStatus(evmetix.IsOpen ? "" : Lang.LocStr(cls, "No device connected. Open the device in the main window.", "No device connected. Open the device in the main window."), !evmetix.IsOpen);
		}

		private void ShowStatus(string text, bool error)
		{
			labStatus.ForeColor = error ? Color.Red : Color.Black;
			labStatus.Text = text;
		}

		private static void SetValue(NumericUpDown nud, int value)
		{
			// Setting Value outside Minimum..Maximum throws, so device values are clamped first;
			// 70000 shows as 65535 and -1 as 0.
			nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, value));
		}

		private void BtnRead_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				// The device may have closed since the buttons were last set; this refreshes them
				// instead of calling the device.
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			UserLogSettings settings;
			bool ok;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Reading log settings...", "Reading log settings..."), false);
				// Lets the status text and the wait cursor paint before the blocking device call.
				Application.DoEvents();
				ok = evmetix.ReadLogModeParams(out settings);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// On failure the boxes keep their previous values.
			if (!ok)
			{
				ShowStatus(Lang.LocStr(cls, "ERROR: reading the log settings failed!", "ERROR: reading the log settings failed!"), true);
				return;
			}

			SetValue(nudMode, settings.mode);
			SetValue(nudSeconds, settings.seconds);
			SetValue(nudMeters, settings.meters);
			SetValue(nudDegrees, settings.degrees);
			SetValue(nudSpeedMin, settings.speedMin);
			SetValue(nudSpeedMax, settings.speedMax);
			SetValue(nudSpeedLow, settings.speedLow);
			SetValue(nudSpeedMid, settings.speedMid);
			SetValue(nudSpeedHigh, settings.speedHigh);
			SetValue(nudTimeMinLow, settings.timeMinLow);
			SetValue(nudTimeLowMid, settings.timeLowMid);
			SetValue(nudTimeMidHigh, settings.timeMidHigh);
			SetValue(nudTimeHighMax, settings.timeHighMax);
			ShowStatus(Lang.LocStr(cls, "Log settings read.", "Log settings read."), false);
		}

		/// <summary>
		/// The device takes the settings one register at a time and stops at the first it does not
		/// confirm, so after a failure the registers before it are already changed.
		/// </summary>
		private void BtnWrite_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			// The boxes hold whole numbers from 0 to 65535, so each cast to int keeps the value
			// unchanged.
			UserLogSettings settings = new UserLogSettings();
			settings.mode = (int)nudMode.Value;
			settings.seconds = (int)nudSeconds.Value;
			settings.meters = (int)nudMeters.Value;
			settings.degrees = (int)nudDegrees.Value;
			settings.speedMin = (int)nudSpeedMin.Value;
			settings.speedMax = (int)nudSpeedMax.Value;
			settings.speedLow = (int)nudSpeedLow.Value;
			settings.speedMid = (int)nudSpeedMid.Value;
			settings.speedHigh = (int)nudSpeedHigh.Value;
			settings.timeMinLow = (int)nudTimeMinLow.Value;
			settings.timeLowMid = (int)nudTimeLowMid.Value;
			settings.timeMidHigh = (int)nudTimeMidHigh.Value;
			settings.timeHighMax = (int)nudTimeHighMax.Value;

			bool ok;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Writing log settings...", "Writing log settings..."), false);
				Application.DoEvents();
				ok = evmetix.WriteLogModeParams(settings);
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			// The status text tells the user that a failed write can leave the device partly
			// changed.
			if (ok)
				ShowStatus(Lang.LocStr(cls, "Log settings written.", "Log settings written."), false);
			else
				ShowStatus(Lang.LocStr(cls, "ERROR: writing stopped; the settings before the failing one are changed!", "ERROR: writing stopped; the settings before the failing one are changed!"), true);
		}
	}
}
