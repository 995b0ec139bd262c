/*
 * Reads and writes the receiver's navigation engine settings (UBX CFG-NAV2, see NAV2_Config): the
 * dynamic platform, the fix mode, satellite counts and signal limits, the fixed altitude for 2D
 * fixes, the DOP and accuracy masks, RAIM and almanac navigation. The values can be saved
 * permanently in the receiver. Each UBX exchange runs inside EnterDeviceMode(Normal) and
 * LeaveDeviceMode, which keeps the main window's line reader off the port while the answer comes
 * in. The form follows the device's open and close events and says so while no device is
 * connected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class NavSetForm : Form
	{
		private static Type cls = typeof(NavSetForm);

		/// <summary>
		/// Names of the raw platform and fix mode values on the wire (index = raw value). Only the
		/// values ReadNAV2 accepts are offered: raw platform 2..8 and raw fix mode 2..4, i.e.
		/// NAV2_Config values 1..7 and 1..3; the combo index is the config value minus 1.
		/// </summary>
		private static readonly string[] platformNames = { "", "Stationary", "Pedestrian", "Automotive", "Sea", "Airborne <1g", "Airborne <2g", "Airborne <4g", "" };
		/// <summary>
		/// The empty first and last entries keep each name's index equal to its raw value, as in
		/// platformNames.
		/// </summary>
		private static readonly string[] fixModeNames = { "", "2D only", "3D only", "Auto 2D/3D", "" };

		private EvmeTixDevice evmetix;

		private ComboBox cbPlatform;
		private ComboBox cbFixMode;
		private NumericUpDown nudMinSVInitial;
		private NumericUpDown nudMinSVs;
		private NumericUpDown nudMaxSVs;
		private NumericUpDown nudFixedAltitude;
		private NumericUpDown nudMinCN0Initial;
		private NumericUpDown nudMinCN0After;
		private NumericUpDown nudMinELE;
		private NumericUpDown nudDgpsTO;
		private NumericUpDown nudMaxDR;
		private NumericUpDown nudPdop;
		private NumericUpDown nudTdop;
		private NumericUpDown nudPacc;
		private NumericUpDown nudTacc;
		private NumericUpDown nudStaticThres;
		private CheckBox cbRaim;
		private CheckBox cbAlmanacNav;
		private CheckBox cbPermanent;
		private Button btnRead;
		private Button btnWrite;
		private Button btnClose;
		private Label labStatus;

		public NavSetForm(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			// Each item shows the raw value and then its name, for example "3 Pedestrian". Item 0
			// is raw value 2.
			for (int raw = 2; raw <= 8; raw++)
				cbPlatform.Items.Add(raw + " " + platformNames[raw]);
			for (int raw = 2; raw <= 4; raw++)
				cbFixMode.Items.Add(raw + " " + fixModeNames[raw]);
			// Index 1 preselects raw platform 3 ("Pedestrian") and raw fix mode 3 ("3D only")
			// until the first read.
			cbPlatform.SelectedIndex = 1;
			cbFixMode.SelectedIndex = 1;

			this.evmetix = evmetix;
			// One handler serves both events because it only reflects evmetix.IsOpen.
			evmetix.openDeviceCallback += DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += DeviceOpenCloseHandler;
			// The handlers are removed on close, so later open and close events no longer reach
			// this form's disposed controls.
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				evmetix.openDeviceCallback -= DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= DeviceOpenCloseHandler;
			};
			// Sets the buttons and the status for the device state at construction, before any
			// event arrives.
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			cbPlatform = new ComboBox();
			cbFixMode = new ComboBox();
			cbRaim = new CheckBox();
			cbAlmanacNav = new CheckBox();
			cbPermanent = new CheckBox();
			btnRead = new Button();
			btnWrite = new Button();
			btnClose = new Button();
			labStatus = new Label();
			SuspendLayout();
			// 
			// cbPlatform, cbFixMode
			// 
			AddLabel(0, 0, Lang.LocStr(cls, "Platform", "Platform"));
			cbPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPlatform.Location = new Point(176, 12);
			cbPlatform.Name = "cbPlatform";
			cbPlatform.Size = new Size(120, 21);
			cbPlatform.TabIndex = 0;
			AddLabel(0, 1, Lang.LocStr(cls, "Fix mode", "Fix mode"));
			cbFixMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cbFixMode.Location = new Point(176, 38);
			cbFixMode.Name = "cbFixMode";
			cbFixMode.Size = new Size(120, 21);
			cbFixMode.TabIndex = 1;
			// 
			// number fields
			// 
			nudMinSVInitial = AddField(0, 2, Lang.LocStr(cls, "Min. satellites initial fix", "Min. satellites initial fix"), 3, 6);
			nudMinSVs = AddField(0, 3, Lang.LocStr(cls, "Min. satellites", "Min. satellites"), 3, 16);
			nudMaxSVs = AddField(0, 4, Lang.LocStr(cls, "Max. satellites", "Max. satellites"), 3, 16);
			nudFixedAltitude = AddField(0, 5, Lang.LocStr(cls, "Fixed altitude 2D [m]", "Fixed altitude 2D [m]"), -10000, 100000);
			nudMinCN0Initial = AddField(0, 6, Lang.LocStr(cls, "Min. C/N0 initial fix [dBHz]", "Min. C/N0 initial fix [dBHz]"), 0, 255);
			nudMinCN0After = AddField(0, 7, Lang.LocStr(cls, "Min. C/N0 after fix [dBHz]", "Min. C/N0 after fix [dBHz]"), 0, 255);
			nudMinELE = AddField(1, 0, Lang.LocStr(cls, "Min. elevation [°]", "Min. elevation [°]"), 0, 90);
			nudDgpsTO = AddField(1, 1, Lang.LocStr(cls, "DGPS timeout [s]", "DGPS timeout [s]"), 0, 255);
			nudMaxDR = AddField(1, 2, Lang.LocStr(cls, "Max. dead reckoning [s]", "Max. dead reckoning [s]"), 0, 255);
			nudPdop = AddField(1, 3, Lang.LocStr(cls, "PDOP mask", "PDOP mask"), 0, 6553);
			nudTdop = AddField(1, 4, Lang.LocStr(cls, "TDOP mask", "TDOP mask"), 0, 6553);
			nudPacc = AddField(1, 5, Lang.LocStr(cls, "Position accuracy mask [m]", "Position accuracy mask [m]"), 0, 65535);
			nudTacc = AddField(1, 6, Lang.LocStr(cls, "Time accuracy mask [m]", "Time accuracy mask [m]"), 0, 65535);
			nudStaticThres = AddField(1, 7, Lang.LocStr(cls, "Static hold threshold", "Static hold threshold"), 0, 255);
			// 
			// cbRaim
			// 
			cbRaim.Location = new Point(12, 222);
			cbRaim.Name = "cbRaim";
			cbRaim.Size = new Size(160, 20);
			cbRaim.TabIndex = 20;
			cbRaim.Text = Lang.LocStr(cls, "RAIM", "RAIM");
			// 
			// cbAlmanacNav
			// 
			cbAlmanacNav.Location = new Point(176, 222);
			cbAlmanacNav.Name = "cbAlmanacNav";
			cbAlmanacNav.Size = new Size(200, 20);
			cbAlmanacNav.TabIndex = 21;
			cbAlmanacNav.Text = Lang.LocStr(cls, "Almanac navigation", "Almanac navigation");
			// 
			// cbPermanent
			// 
			cbPermanent.Location = new Point(382, 222);
			cbPermanent.Name = "cbPermanent";
			cbPermanent.Size = new Size(200, 20);
			cbPermanent.TabIndex = 22;
			cbPermanent.Text = Lang.LocStr(cls, "Save permanently", "Save permanently");
			// 
			// btnRead
			// 
			btnRead.Location = new Point(12, 252);
			btnRead.Name = "btnRead";
			btnRead.Size = new Size(100, 23);
			btnRead.TabIndex = 23;
			btnRead.Text = Lang.LocStr(cls, "Read", "Read");
			btnRead.Click += new EventHandler(BtnRead_Click);
			// 
			// btnWrite
			// 
			btnWrite.Location = new Point(118, 252);
			btnWrite.Name = "btnWrite";
			btnWrite.Size = new Size(100, 23);
			btnWrite.TabIndex = 24;
			btnWrite.Text = Lang.LocStr(cls, "Write", "Write");
			btnWrite.Click += new EventHandler(BtnWrite_Click);
			// 
			// btnClose
			// 
			btnClose.Location = new Point(502, 252);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(100, 23);
			btnClose.TabIndex = 25;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			btnClose.Click += (object sender, EventArgs e) => Close();
			// 
			// labStatus
			// 
			labStatus.Location = new Point(12, 284);
			labStatus.Name = "labStatus";
			labStatus.Size = new Size(590, 20);
			// 
			// NavSetForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(614, 312);
			Controls.Add(cbPlatform);
			Controls.Add(cbFixMode);
			Controls.Add(cbRaim);
			Controls.Add(cbAlmanacNav);
			Controls.Add(cbPermanent);
			Controls.Add(btnRead);
			Controls.Add(btnWrite);
			Controls.Add(btnClose);
			Controls.Add(labStatus);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "NavSetForm";
			ShowIcon = false;
			Text = Lang.LocStr(cls, "Navigation Settings", "Navigation Settings");
			ResumeLayout(false);
		}

		/// <summary>
		/// Columns are 310 px apart and rows 26 px apart. For example, column 1, row 3 puts the
		/// label at (322, 93).
		/// </summary>
		private void AddLabel(int col, int row, string text)
		{
			Label lab = new Label();
			lab.Location = new Point(12 + col * 310, 15 + row * 26);
			lab.Size = new Size(160, 20);
			lab.Text = text;
			Controls.Add(lab);
		}

		/// <summary>
		/// Adds a label and a number box with the given range in column col (0 or 1), row row.
		/// </summary>
		private NumericUpDown AddField(int col, int row, string text, int min, int max)
		{
			AddLabel(col, row, text);
			NumericUpDown nud = new NumericUpDown();
			// The box sits 176 px right of its label and 3 px higher. Column 1, row 3 gives (486,
			// 90).
			nud.Location = new Point(176 + col * 310, 12 + row * 26);
			nud.Minimum = new decimal(min);
			nud.Maximum = new decimal(max);
			nud.Size = new Size(80, 20);
			// Column 0 uses rows 2 to 7, which gives tab indexes 4 to 9. Column 1 uses rows 0 to
			// 7, which gives 10 to 17. That places the boxes after the two combos (0 and 1) and
			// before the check boxes (20 and up).
			nud.TabIndex = 2 + col * 8 + row;
			Controls.Add(nud);
			return nud;
		}

		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			btnRead.Enabled = evmetix.IsOpen;
			btnWrite.Enabled = evmetix.IsOpen;
			// An open device clears the status. A closed one shows the message in red.
			ShowStatus(evmetix.IsOpen ? "" : Lang.LocStr(cls, "No device connected. Open the device in the main window.", "No device connected. Open the device in the main window."), !evmetix.IsOpen);
		}

		private void ShowStatus(string text, bool error)
		{
			labStatus.ForeColor = error ? Color.Red : Color.Black;
			labStatus.Text = text;
		}

		private static void SetValue(NumericUpDown nud, double value)
		{
			// NumericUpDown rejects a Value outside Minimum..Maximum, so the value is clamped
			// first. A PDOP of 7000 shows as 6553. Writing back afterwards sends the clamped
			// value.
			nud.Value = Math.Max(nud.Minimum, Math.Min(nud.Maximum, (decimal)value));
		}

		private void BtnRead_Click(object sender, EventArgs e)
		{
			// If the device is closed at the time of the click, the buttons are disabled and the
			// message is shown instead of starting an exchange.
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			NAV2_Config cfg = null;
			bool ok = false;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Reading navigation settings...", "Reading navigation settings..."), false);
				// Processes pending messages so the wait cursor and status text are painted before
				// the exchange blocks the UI thread.
				Application.DoEvents();
				// If the mode cannot be entered, ok stays false and the error is shown.
				// LeaveDeviceMode runs only after a successful enter, even if ReadNAV2 throws.
				if (evmetix.EnterDeviceMode(EvmeTixDevice.DeviceMode.Normal))
				{
					try { ok = evmetix.ReadNAV2(out cfg); }
					finally { evmetix.LeaveDeviceMode(); }
				}
			}
			finally
			{
				// The cursor is restored even when the exchange throws.
				Cursor = Cursors.Default;
			}

			if (!ok)
			{
				ShowStatus(Lang.LocStr(cls, "ERROR: reading the navigation settings failed!", "ERROR: reading the navigation settings failed!"), true);
				return;
			}

			// The config value minus 1 is the combo index. For example, platform 3 gives index 2,
			// which is raw 4, "Automotive".
			cbPlatform.SelectedIndex = cfg.platform - 1;
			cbFixMode.SelectedIndex = cfg.fixMode - 1;
			SetValue(nudMinSVInitial, cfg.minSVInitial);
			SetValue(nudMinSVs, cfg.minSVs);
			SetValue(nudMaxSVs, cfg.maxSVs);
			SetValue(nudFixedAltitude, cfg.fixedAltitude);
			SetValue(nudMinCN0Initial, cfg.minCN0Initial);
			SetValue(nudMinCN0After, cfg.minCN0After);
			SetValue(nudMinELE, cfg.minELE);
			SetValue(nudDgpsTO, cfg.dgpsto);
			SetValue(nudMaxDR, cfg.maxDR);
			SetValue(nudPdop, cfg.pdop);
			SetValue(nudTdop, cfg.tdop);
			SetValue(nudPacc, cfg.pacc);
			SetValue(nudTacc, cfg.tacc);
			SetValue(nudStaticThres, cfg.staticThres);
			cbRaim.Checked = cfg.raimCheck;
			cbAlmanacNav.Checked = cfg.almanachNav;
			ShowStatus(Lang.LocStr(cls, "Navigation settings read.", "Navigation settings read."), false);
		}

		private void BtnWrite_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			// Every field is taken from the controls, the inverse of the mapping in BtnRead_Click.
			// The combo index plus 1 is the config value.
			NAV2_Config cfg = new NAV2_Config();
			cfg.platform = cbPlatform.SelectedIndex + 1;
			cfg.fixMode = cbFixMode.SelectedIndex + 1;
			// Casting a decimal to int drops any fraction. Fixed altitude, PDOP and TDOP are taken
			// as double instead.
			cfg.minSVInitial = (int)nudMinSVInitial.Value;
			cfg.minSVs = (int)nudMinSVs.Value;
			cfg.maxSVs = (int)nudMaxSVs.Value;
			cfg.fixedAltitude = (double)nudFixedAltitude.Value;
			cfg.minCN0Initial = (int)nudMinCN0Initial.Value;
			cfg.minCN0After = (int)nudMinCN0After.Value;
			cfg.minELE = (int)nudMinELE.Value;
			cfg.dgpsto = (int)nudDgpsTO.Value;
			cfg.maxDR = (int)nudMaxDR.Value;
			cfg.pdop = (double)nudPdop.Value;
			cfg.tdop = (double)nudTdop.Value;
			cfg.pacc = (int)nudPacc.Value;
			cfg.tacc = (int)nudTacc.Value;
			cfg.staticThres = (int)nudStaticThres.Value;
			cfg.raimCheck = cbRaim.Checked;
			cfg.almanachNav = cbAlmanacNav.Checked;

			bool ok = false;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Writing navigation settings...", "Writing navigation settings..."), false);
				Application.DoEvents();
				if (evmetix.EnterDeviceMode(EvmeTixDevice.DeviceMode.Normal))
				{
					// The permanent-save choice goes to WriteNAV2 with the settings, and its
					// result decides the message below.
					try { ok = evmetix.WriteNAV2(cfg, cbPermanent.Checked); }
					finally { evmetix.LeaveDeviceMode(); }
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			if (ok)
				ShowStatus(Lang.LocStr(cls, "Navigation settings written.", "Navigation settings written."), false);
			else
				ShowStatus(Lang.LocStr(cls, "ERROR: the receiver did not accept the navigation settings!", "ERROR: the receiver did not accept the navigation settings!"), true);
		}
	}
}
