/*
 * Reads and writes the receiver's SBAS settings (UBX CFG-SBAS, see SBAS_Config): SBAS on/off, use
 * of data in test mode, ranging with the SBAS satellites (GEOs), differential corrections and
 * integrity information, the number of SBAS channels (0..3) and the satellites to search, one box
 * per PRN 120..151 (none checked = search all). The values can be saved permanently in the
 * receiver. Each UBX exchange runs inside EnterDeviceMode(Normal) and LeaveDeviceMode, which keeps
 * the main window's line reader off the port while the answer comes in. The form follows the
 * device's open and close events and says so while no device is connected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	/// <summary>
	/// The controls mirror one SBAS_Config. Read fills them from the receiver and Write builds a
	/// new config from them; no config is kept between the two.
	/// </summary>
	public class SbasForm : Form
	{
		private static Type cls = typeof(SbasForm);

		private EvmeTixDevice evmetix;

		private CheckBox cbEnabled;
		private CheckBox cbTestMode;
		private CheckBox cbGEOs;
		private CheckBox cbDiffCorr;
		private CheckBox cbIntegrity;
		private Label labChannels;
		private NumericUpDown nudChannels;
		private Label labPrn;
		private CheckedListBox clbPrn;
		private CheckBox cbPermanent;
		private Button btnRead;
		private Button btnWrite;
		private Button btnClose;
		private Label labStatus;

		public SbasForm(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			// Item n is PRN 120+n and bit n of the scan mode.
			for (int n = 0; n < 32; n++)
				clbPrn.Items.Add("PRN " + (120 + n));

			this.evmetix = evmetix;
			evmetix.openDeviceCallback += DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += DeviceOpenCloseHandler;
			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				evmetix.openDeviceCallback -= DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= DeviceOpenCloseHandler;
			};
			DeviceOpenCloseHandler(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			labChannels = new Label();
			nudChannels = new NumericUpDown();
			labPrn = new Label();
			clbPrn = new CheckedListBox();
			btnRead = new Button();
			btnWrite = new Button();
			btnClose = new Button();
			labStatus = new Label();
			((System.ComponentModel.ISupportInitialize)nudChannels).BeginInit();
			SuspendLayout();
			// 
			// check boxes
			// 
			cbEnabled = AddCheckBox(0, Lang.LocStr(cls, "SBAS enabled", "SBAS enabled"));
			cbTestMode = AddCheckBox(1, Lang.LocStr(cls, "Use data in test mode", "Use data in test mode"));
			cbGEOs = AddCheckBox(2, Lang.LocStr(cls, "Ranging (use GEOs for navigation)", "Ranging (use GEOs for navigation)"));
			cbDiffCorr = AddCheckBox(3, Lang.LocStr(cls, "Differential corrections", "Differential corrections"));
			cbIntegrity = AddCheckBox(4, Lang.LocStr(cls, "Integrity information", "Integrity information"));
			cbPermanent = AddCheckBox(7, Lang.LocStr(cls, "Save permanently", "Save permanently"));
			// 
			// labChannels
			// 
			labChannels.Location = new Point(12, 150);
			labChannels.Name = "labChannels";
			labChannels.Size = new Size(150, 20);
			labChannels.Text = Lang.LocStr(cls, "SBAS channels", "SBAS channels");
			// 
			// nudChannels
			// 
			nudChannels.Location = new Point(168, 148);
			nudChannels.Maximum = new decimal(3);
			nudChannels.Name = "nudChannels";
			nudChannels.Size = new Size(50, 20);
			nudChannels.TabIndex = 5;
			// 
			// labPrn
			// 
			labPrn.Location = new Point(260, 12);
			labPrn.Name = "labPrn";
			labPrn.Size = new Size(150, 30);
			labPrn.Text = Lang.LocStr(cls, "Satellites to search (none = all)", "Satellites to search (none = all)");
			// 
			// clbPrn
			// 
			clbPrn.CheckOnClick = true;
			clbPrn.Location = new Point(260, 45);
			clbPrn.Name = "clbPrn";
			clbPrn.Size = new Size(150, 164);
			clbPrn.TabIndex = 6;
			// 
			// btnRead
			// 
			btnRead.Location = new Point(12, 222);
			btnRead.Name = "btnRead";
			btnRead.Size = new Size(100, 23);
			btnRead.TabIndex = 8;
			btnRead.Text = Lang.LocStr(cls, "Read", "Read");
			btnRead.Click += new EventHandler(BtnRead_Click);
			// 
			// btnWrite
			// 
			btnWrite.Location = new Point(118, 222);
			btnWrite.Name = "btnWrite";
			btnWrite.Size = new Size(100, 23);
			btnWrite.TabIndex = 9;
			btnWrite.Text = Lang.LocStr(cls, "Write", "Write");
			btnWrite.Click += new EventHandler(BtnWrite_Click);
			// 
			// btnClose
			// 
			btnClose.Location = new Point(310, 222);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(100, 23);
			btnClose.TabIndex = 10;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			btnClose.Click += (object sender, EventArgs e) => Close();
			// 
			// labStatus
			// 
			labStatus.Location = new Point(12, 252);
			labStatus.Name = "labStatus";
			labStatus.Size = new Size(398, 32);
			// 
			// SbasForm
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(422, 290);
			Controls.Add(labChannels);
			Controls.Add(nudChannels);
			Controls.Add(labPrn);
			Controls.Add(clbPrn);
			Controls.Add(btnRead);
			Controls.Add(btnWrite);
			Controls.Add(btnClose);
			Controls.Add(labStatus);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			Name = "SbasForm";
			ShowIcon = false;
			Text = Lang.LocStr(cls, "SBAS Settings", "SBAS Settings");
			((System.ComponentModel.ISupportInitialize)nudChannels).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Places a check box at y = 12 + row·26 and uses the row as its TabIndex. Save permanently
		/// (row 7) lands at y = 194, and the channel box (5) and PRN list (6) take the tab stops
		/// between Integrity (4) and it. These boxes are added to Controls here rather than in
		/// InitializeComponent's list.
		/// </summary>
		private CheckBox AddCheckBox(int row, string text)
		{
			CheckBox cb = new CheckBox();
			cb.Location = new Point(12, 12 + row * 26);
			cb.Size = new Size(240, 20);
			cb.TabIndex = row;
			cb.Text = text;
			Controls.Add(cb);
			return cb;
		}

		/// <summary>
		/// Handles both the open and the close event by reading IsOpen, and is also called directly
		/// to refresh the form.
		/// </summary>
		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			btnRead.Enabled = evmetix.IsOpen;
			btnWrite.Enabled = evmetix.IsOpen;
			ShowStatus(evmetix.IsOpen ? "" : Lang.LocStr(cls, "No device connected. Open the device in the main window.", "No device connected. Open the device in the main window."), !evmetix.IsOpen);
		}

		private void ShowStatus(string text, bool error)
		{
			labStatus.ForeColor = error ? Color.Red : Color.Black;
			labStatus.Text = text;
		}

		private void BtnRead_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			// cfg stays null unless ReadSBAS succeeds, and it is only read after ok is confirmed
			// true.
			SBAS_Config cfg = null;
			bool ok = false;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Reading SBAS settings...", "Reading SBAS settings..."), false);
				Application.DoEvents();
				// If the device mode cannot be entered, ReadSBAS is not called and ok stays false,
				// which gives the same read error.
				if (evmetix.EnterDeviceMode(EvmeTixDevice.DeviceMode.Normal))
				{
					// LeaveDeviceMode runs only after a successful EnterDeviceMode, and runs even
					// when ReadSBAS throws.
					try { ok = evmetix.ReadSBAS(out cfg); }
					finally { evmetix.LeaveDeviceMode(); }
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			if (!ok)
			{
				ShowStatus(Lang.LocStr(cls, "ERROR: reading the SBAS settings failed!", "ERROR: reading the SBAS settings failed!"), true);
				return;
			}

			cbEnabled.Checked = cfg.sbasEnabled;
			cbTestMode.Checked = cfg.useDataInTestMode;
			cbGEOs.Checked = cfg.useGEOs;
			cbDiffCorr.Checked = cfg.useDifferentialCorrections;
			cbIntegrity.Checked = cfg.useIntegrityInformation;
			nudChannels.Value = cfg.sbasChannels;
			// Bit n sets item n. For example, a scan mode of 0x9 checks PRN 120 and PRN 123.
			for (int n = 0; n < 32; n++)
				clbPrn.SetItemChecked(n, ((uint)cfg.scanmode & (1u << n)) != 0);
			ShowStatus(Lang.LocStr(cls, "SBAS settings read.", "SBAS settings read."), false);
		}

		private void BtnWrite_Click(object sender, EventArgs e)
		{
			if (!evmetix.IsOpen)
			{
				DeviceOpenCloseHandler(this, EventArgs.Empty);
				return;
			}

			SBAS_Config cfg = new SBAS_Config();
			cfg.sbasEnabled = cbEnabled.Checked;
			cfg.useDataInTestMode = cbTestMode.Checked;
			cfg.useGEOs = cbGEOs.Checked;
			cfg.useDifferentialCorrections = cbDiffCorr.Checked;
			cfg.useIntegrityInformation = cbIntegrity.Checked;
			cfg.sbasChannels = (int)nudChannels.Value;
			// Built from the checked items. Checking PRN 124 and 126 gives 0x10 | 0x40 = 0x50;
			// with none checked the mask is 0.
			uint mask = 0;
			foreach (int n in clbPrn.CheckedIndices)
				mask |= 1u << n;
			cfg.scanmode = (SBAS_Prn)mask;

			bool ok = false;
			try
			{
				Cursor = Cursors.WaitCursor;
				ShowStatus(Lang.LocStr(cls, "Writing SBAS settings...", "Writing SBAS settings..."), false);
				Application.DoEvents();
				// The same pairing as in BtnRead_Click: failing to enter the device mode leaves ok
				// false and shows the write error.
				if (evmetix.EnterDeviceMode(EvmeTixDevice.DeviceMode.Normal))
				{
					// The Save permanently box is sent along with the config.
					try { ok = evmetix.WriteSBAS(cfg, cbPermanent.Checked); }
					finally { evmetix.LeaveDeviceMode(); }
				}
			}
			finally
			{
				Cursor = Cursors.Default;
			}

			if (ok)
				ShowStatus(Lang.LocStr(cls, "SBAS settings written.", "SBAS settings written."), false);
			else
				ShowStatus(Lang.LocStr(cls, "ERROR: the receiver did not accept the SBAS settings!", "ERROR: the receiver did not accept the SBAS settings!"), true);
		}
	}
}
