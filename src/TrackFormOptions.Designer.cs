using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	partial class TrackFormOptions
	{
		private System.ComponentModel.IContainer components;
		private TabControl tabControl1;
		private TabPage tpStatistics;
		private GroupBox gbAltitude;
		private RadioButton rbEachPoint;
		private RadioButton rbTimeGrid;
		private NumericUpDown nudTimeGrid;
		private Label labTimeGridUnit;
		private RadioButton rbDistGrid;
		private NumericUpDown nudDistGrid;
		private Label labDistGridUnit;
		private Label labAltThreshold;
		private NumericUpDown nudAltThreshold;
		private Label labAltThresholdUnit;
		private CheckBox cbUseEachPoint;
		private GroupBox gbPause;
		private Label labPauseSpeed;
		private NumericUpDown nudPauseSpeed;
		private Label labPauseSpeedUnit;
		private Label labPauseMinutes;
		private NumericUpDown nudPauseMinutes;
		private Label labPauseMinutesUnit;
		private TabPage tpSlope;
		private CheckBox cbSlopeEnabled;
		private Label labAvgRange;
		private NumericUpDown nudAvgRange;
		private Label labRangeDistribution;
		private NumericUpDown nudRangeDistribution;
		private Label labEndPointMode;
		private ComboBox cbEndPointMode;
		private Label labAvgMode;
		private ComboBox cbAvgMode;
		private TabPage tpDevice;
		private Label labReadTimeout;
		private NumericUpDown nudReadTimeout;
		private CheckBox cbAutoSave;
		private Label labGpsBabelPath;
		private TextBox tbGpsBabelPath;
		private Button btnGpsBabelPath;
		private Label labGpsBabelDefs;
		private TextBox tbGpsBabelDefs;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			tabControl1 = new TabControl();
			tpStatistics = new TabPage();
			gbAltitude = new GroupBox();
			rbEachPoint = new RadioButton();
			rbTimeGrid = new RadioButton();
			nudTimeGrid = new NumericUpDown();
			labTimeGridUnit = new Label();
			rbDistGrid = new RadioButton();
			nudDistGrid = new NumericUpDown();
			labDistGridUnit = new Label();
			labAltThreshold = new Label();
			nudAltThreshold = new NumericUpDown();
			labAltThresholdUnit = new Label();
			cbUseEachPoint = new CheckBox();
			gbPause = new GroupBox();
			labPauseSpeed = new Label();
			nudPauseSpeed = new NumericUpDown();
			labPauseSpeedUnit = new Label();
			labPauseMinutes = new Label();
			nudPauseMinutes = new NumericUpDown();
			labPauseMinutesUnit = new Label();
			tpSlope = new TabPage();
			cbSlopeEnabled = new CheckBox();
			labAvgRange = new Label();
			nudAvgRange = new NumericUpDown();
			labRangeDistribution = new Label();
			nudRangeDistribution = new NumericUpDown();
			labEndPointMode = new Label();
			cbEndPointMode = new ComboBox();
			labAvgMode = new Label();
			cbAvgMode = new ComboBox();
			tpDevice = new TabPage();
			labReadTimeout = new Label();
			nudReadTimeout = new NumericUpDown();
			cbAutoSave = new CheckBox();
			labGpsBabelPath = new Label();
			tbGpsBabelPath = new TextBox();
			btnGpsBabelPath = new Button();
			labGpsBabelDefs = new Label();
			tbGpsBabelDefs = new TextBox();
			btnOK = new Button();
			btnCancel = new Button();
			tabControl1.SuspendLayout();
			tpStatistics.SuspendLayout();
			gbAltitude.SuspendLayout();
			gbPause.SuspendLayout();
			tpSlope.SuspendLayout();
			tpDevice.SuspendLayout();
			SuspendLayout();
			// 
			// tabControl1
			// 
			tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControl1.Controls.Add(tpStatistics);
			tabControl1.Controls.Add(tpSlope);
			tabControl1.Controls.Add(tpDevice);
			tabControl1.Location = new Point(12, 12);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new Size(456, 300);
			tabControl1.TabIndex = 0;
			// 
			// tpStatistics
			// 
			tpStatistics.Controls.Add(gbAltitude);
			tpStatistics.Controls.Add(gbPause);
			tpStatistics.Location = new Point(4, 22);
			tpStatistics.Name = "tpStatistics";
			tpStatistics.Size = new Size(448, 274);
			tpStatistics.Padding = new Padding(3);
			tpStatistics.TabIndex = 0;
			tpStatistics.Text = Lang.LocStr(cls, "Statistics", "Statistics");
			tpStatistics.UseVisualStyleBackColor = true;
			// 
			// gbAltitude
			// 
			gbAltitude.Controls.Add(rbEachPoint);
			gbAltitude.Controls.Add(rbTimeGrid);
			gbAltitude.Controls.Add(nudTimeGrid);
			gbAltitude.Controls.Add(labTimeGridUnit);
			gbAltitude.Controls.Add(rbDistGrid);
			gbAltitude.Controls.Add(nudDistGrid);
			gbAltitude.Controls.Add(labDistGridUnit);
			gbAltitude.Controls.Add(labAltThreshold);
			gbAltitude.Controls.Add(nudAltThreshold);
			gbAltitude.Controls.Add(labAltThresholdUnit);
			gbAltitude.Controls.Add(cbUseEachPoint);
			gbAltitude.Location = new Point(6, 6);
			gbAltitude.Name = "gbAltitude";
			gbAltitude.Size = new Size(436, 160);
			gbAltitude.TabIndex = 0;
			gbAltitude.TabStop = false;
			gbAltitude.Text = Lang.LocStr(cls, "Altitude gain and loss", "Altitude gain and loss");
			// 
			// rbEachPoint
			// 
			rbEachPoint.AutoSize = true;
			rbEachPoint.Location = new Point(10, 20);
			rbEachPoint.Name = "rbEachPoint";
			rbEachPoint.TabIndex = 0;
			rbEachPoint.Text = Lang.LocStr(cls, "Each point", "Each point");
			// 
			// rbTimeGrid
			// 
			rbTimeGrid.AutoSize = true;
			rbTimeGrid.Location = new Point(10, 46);
			rbTimeGrid.Name = "rbTimeGrid";
			rbTimeGrid.TabIndex = 1;
			rbTimeGrid.Text = Lang.LocStr(cls, "Time grid", "Time grid");
			// 
			// nudTimeGrid
			// 
			nudTimeGrid.Location = new Point(170, 45);
			nudTimeGrid.Maximum = new decimal(86400);
			nudTimeGrid.Minimum = new decimal(1);
			nudTimeGrid.Name = "nudTimeGrid";
			nudTimeGrid.Size = new Size(70, 20);
			nudTimeGrid.TabIndex = 2;
			// 
			// labTimeGridUnit
			// 
			labTimeGridUnit.AutoSize = true;
			labTimeGridUnit.Location = new Point(246, 48);
			labTimeGridUnit.Name = "labTimeGridUnit";
			labTimeGridUnit.Text = "s";
			// 
			// rbDistGrid
			// 
			rbDistGrid.AutoSize = true;
			rbDistGrid.Location = new Point(10, 72);
			rbDistGrid.Name = "rbDistGrid";
			rbDistGrid.TabIndex = 3;
			rbDistGrid.Text = Lang.LocStr(cls, "Distance grid", "Distance grid");
			// 
			// nudDistGrid
			// 
			nudDistGrid.Location = new Point(170, 71);
			nudDistGrid.Maximum = new decimal(100000);
			nudDistGrid.Minimum = new decimal(1);
			nudDistGrid.Name = "nudDistGrid";
			nudDistGrid.Size = new Size(70, 20);
			nudDistGrid.TabIndex = 4;
			// 
			// labDistGridUnit
			// 
			labDistGridUnit.AutoSize = true;
			labDistGridUnit.Location = new Point(246, 74);
			labDistGridUnit.Name = "labDistGridUnit";
			labDistGridUnit.Text = "m";
			// 
			// labAltThreshold
			// 
			labAltThreshold.AutoSize = true;
			labAltThreshold.Location = new Point(10, 104);
			labAltThreshold.Name = "labAltThreshold";
			labAltThreshold.Text = Lang.LocStr(cls, "Least change counted", "Least change counted");
			// 
			// nudAltThreshold
			// 
			nudAltThreshold.Location = new Point(170, 101);
			nudAltThreshold.Maximum = new decimal(1000);
			nudAltThreshold.Name = "nudAltThreshold";
			nudAltThreshold.Size = new Size(70, 20);
			nudAltThreshold.TabIndex = 5;
			// 
			// labAltThresholdUnit
			// 
			labAltThresholdUnit.AutoSize = true;
			labAltThresholdUnit.Location = new Point(246, 104);
			labAltThresholdUnit.Name = "labAltThresholdUnit";
			labAltThresholdUnit.Text = "m";
			// 
			// cbUseEachPoint
			// 
			cbUseEachPoint.AutoSize = true;
			cbUseEachPoint.Location = new Point(10, 130);
			cbUseEachPoint.Name = "cbUseEachPoint";
			cbUseEachPoint.TabIndex = 6;
			cbUseEachPoint.Text = Lang.LocStr(cls, "Smaller changes move the reference altitude", "Smaller changes move the reference altitude");
			// 
			// gbPause
			// 
			gbPause.Controls.Add(labPauseSpeed);
			gbPause.Controls.Add(nudPauseSpeed);
			gbPause.Controls.Add(labPauseSpeedUnit);
			gbPause.Controls.Add(labPauseMinutes);
			gbPause.Controls.Add(nudPauseMinutes);
			gbPause.Controls.Add(labPauseMinutesUnit);
			gbPause.Location = new Point(6, 174);
			gbPause.Name = "gbPause";
			gbPause.Size = new Size(436, 80);
			gbPause.TabIndex = 1;
			gbPause.TabStop = false;
			gbPause.Text = Lang.LocStr(cls, "Pause", "Pause");
			// 
			// labPauseSpeed
			// 
			labPauseSpeed.AutoSize = true;
			labPauseSpeed.Location = new Point(10, 24);
			labPauseSpeed.Name = "labPauseSpeed";
			labPauseSpeed.Text = Lang.LocStr(cls, "Speed at most", "Speed at most");
			// 
			// nudPauseSpeed
			// 
			nudPauseSpeed.DecimalPlaces = 1;
			nudPauseSpeed.Increment = new decimal(0.5);
			nudPauseSpeed.Location = new Point(170, 21);
			nudPauseSpeed.Maximum = new decimal(100);
			nudPauseSpeed.Name = "nudPauseSpeed";
			nudPauseSpeed.Size = new Size(70, 20);
			nudPauseSpeed.TabIndex = 0;
			// 
			// labPauseSpeedUnit
			// 
			labPauseSpeedUnit.AutoSize = true;
			labPauseSpeedUnit.Location = new Point(246, 24);
			labPauseSpeedUnit.Name = "labPauseSpeedUnit";
			labPauseSpeedUnit.Text = "km/h";
			// 
			// labPauseMinutes
			// 
			labPauseMinutes.AutoSize = true;
			labPauseMinutes.Location = new Point(10, 50);
			labPauseMinutes.Name = "labPauseMinutes";
			labPauseMinutes.Text = Lang.LocStr(cls, "For at least", "For at least");
			// 
			// nudPauseMinutes
			// 
			nudPauseMinutes.DecimalPlaces = 1;
			nudPauseMinutes.Increment = new decimal(0.5);
			nudPauseMinutes.Location = new Point(170, 47);
			nudPauseMinutes.Maximum = new decimal(1440);
			nudPauseMinutes.Name = "nudPauseMinutes";
			nudPauseMinutes.Size = new Size(70, 20);
			nudPauseMinutes.TabIndex = 1;
			// 
			// labPauseMinutesUnit
			// 
			labPauseMinutesUnit.AutoSize = true;
			labPauseMinutesUnit.Location = new Point(246, 50);
			labPauseMinutesUnit.Name = "labPauseMinutesUnit";
			labPauseMinutesUnit.Text = "min";
			// 
			// tpSlope
			// 
			tpSlope.Controls.Add(cbSlopeEnabled);
			tpSlope.Controls.Add(labAvgRange);
			tpSlope.Controls.Add(nudAvgRange);
			tpSlope.Controls.Add(labRangeDistribution);
			tpSlope.Controls.Add(nudRangeDistribution);
			tpSlope.Controls.Add(labEndPointMode);
			tpSlope.Controls.Add(cbEndPointMode);
			tpSlope.Controls.Add(labAvgMode);
			tpSlope.Controls.Add(cbAvgMode);
			tpSlope.Location = new Point(4, 22);
			tpSlope.Name = "tpSlope";
			tpSlope.Size = new Size(448, 274);
			tpSlope.Padding = new Padding(3);
			tpSlope.TabIndex = 1;
			tpSlope.Text = Lang.LocStr(cls, "Slope", "Slope");
			tpSlope.UseVisualStyleBackColor = true;
			// 
			// cbSlopeEnabled
			// 
			cbSlopeEnabled.AutoSize = true;
			cbSlopeEnabled.Location = new Point(12, 14);
			cbSlopeEnabled.Name = "cbSlopeEnabled";
			cbSlopeEnabled.TabIndex = 0;
			cbSlopeEnabled.Text = Lang.LocStr(cls, "Calculate the slope", "Calculate the slope");
			// 
			// labAvgRange
			// 
			labAvgRange.AutoSize = true;
			labAvgRange.Location = new Point(12, 48);
			labAvgRange.Name = "labAvgRange";
			labAvgRange.Text = Lang.LocStr(cls, "Averaging range (m)", "Averaging range (m)");
			// 
			// nudAvgRange
			// 
			nudAvgRange.DecimalPlaces = 1;
			nudAvgRange.Location = new Point(230, 45);
			nudAvgRange.Maximum = new decimal(10000);
			nudAvgRange.Name = "nudAvgRange";
			nudAvgRange.Size = new Size(80, 20);
			nudAvgRange.TabIndex = 1;
			// 
			// labRangeDistribution
			// 
			labRangeDistribution.AutoSize = true;
			labRangeDistribution.Location = new Point(12, 78);
			labRangeDistribution.Name = "labRangeDistribution";
			labRangeDistribution.Text = Lang.LocStr(cls, "Part of the range before the point (0-1)", "Part of the range before the point (0-1)");
			// 
			// nudRangeDistribution
			// 
			nudRangeDistribution.DecimalPlaces = 2;
			nudRangeDistribution.Increment = new decimal(0.1);
			nudRangeDistribution.Location = new Point(230, 75);
			nudRangeDistribution.Maximum = new decimal(1);
			nudRangeDistribution.Name = "nudRangeDistribution";
			nudRangeDistribution.Size = new Size(80, 20);
			nudRangeDistribution.TabIndex = 2;
			// 
			// labEndPointMode
			// 
			labEndPointMode.AutoSize = true;
			labEndPointMode.Location = new Point(12, 108);
			labEndPointMode.Name = "labEndPointMode";
			labEndPointMode.Text = Lang.LocStr(cls, "Range ends", "Range ends");
			// 
			// cbEndPointMode
			// 
			cbEndPointMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cbEndPointMode.Items.AddRange(new object[] {
				Lang.LocStr(cls, "Interpolated", "Interpolated"),
				Lang.LocStr(cls, "Nearest point", "Nearest point")});
			cbEndPointMode.Location = new Point(230, 105);
			cbEndPointMode.Name = "cbEndPointMode";
			cbEndPointMode.Size = new Size(190, 21);
			cbEndPointMode.TabIndex = 3;
			// 
			// labAvgMode
			// 
			labAvgMode.AutoSize = true;
			labAvgMode.Location = new Point(12, 138);
			labAvgMode.Name = "labAvgMode";
			labAvgMode.Text = Lang.LocStr(cls, "Average", "Average");
			// 
			// cbAvgMode
			// 
			cbAvgMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cbAvgMode.Items.AddRange(new object[] {
				Lang.LocStr(cls, "Weighted by distance", "Weighted by distance"),
				Lang.LocStr(cls, "Arithmetic", "Arithmetic")});
			cbAvgMode.Location = new Point(230, 135);
			cbAvgMode.Name = "cbAvgMode";
			cbAvgMode.Size = new Size(190, 21);
			cbAvgMode.TabIndex = 4;
			// 
			// tpDevice
			// 
			tpDevice.Controls.Add(labReadTimeout);
			tpDevice.Controls.Add(nudReadTimeout);
			tpDevice.Controls.Add(cbAutoSave);
			tpDevice.Controls.Add(labGpsBabelPath);
			tpDevice.Controls.Add(tbGpsBabelPath);
			tpDevice.Controls.Add(btnGpsBabelPath);
			tpDevice.Controls.Add(labGpsBabelDefs);
			tpDevice.Controls.Add(tbGpsBabelDefs);
			tpDevice.Location = new Point(4, 22);
			tpDevice.Name = "tpDevice";
			tpDevice.Size = new Size(448, 274);
			tpDevice.Padding = new Padding(3);
			tpDevice.TabIndex = 2;
			tpDevice.Text = Lang.LocStr(cls, "Device and GPSBabel", "Device and GPSBabel");
			tpDevice.UseVisualStyleBackColor = true;
			// 
			// labReadTimeout
			// 
			labReadTimeout.AutoSize = true;
			labReadTimeout.Location = new Point(12, 14);
			labReadTimeout.Name = "labReadTimeout";
			labReadTimeout.Text = Lang.LocStr(cls, "Device read timeout (s)", "Device read timeout (s)");
			// 
			// nudReadTimeout
			// 
			nudReadTimeout.Location = new Point(230, 11);
			nudReadTimeout.Maximum = new decimal(600);
			nudReadTimeout.Minimum = new decimal(1);
			nudReadTimeout.Name = "nudReadTimeout";
			nudReadTimeout.Size = new Size(70, 20);
			nudReadTimeout.TabIndex = 0;
			// 
			// cbAutoSave
			// 
			cbAutoSave.AutoSize = true;
			cbAutoSave.Location = new Point(12, 40);
			cbAutoSave.Name = "cbAutoSave";
			cbAutoSave.TabIndex = 1;
			cbAutoSave.Text = Lang.LocStr(cls, "Save data read from the device as TK1 file", "Save data read from the device as TK1 file");
			// 
			// labGpsBabelPath
			// 
			labGpsBabelPath.AutoSize = true;
			labGpsBabelPath.Location = new Point(12, 72);
			labGpsBabelPath.Name = "labGpsBabelPath";
			labGpsBabelPath.Text = Lang.LocStr(cls, "GPSBabel program", "GPSBabel program");
			// 
			// tbGpsBabelPath
			// 
			tbGpsBabelPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbGpsBabelPath.Location = new Point(12, 90);
			tbGpsBabelPath.Name = "tbGpsBabelPath";
			tbGpsBabelPath.Size = new Size(384, 20);
			tbGpsBabelPath.TabIndex = 2;
			// 
			// btnGpsBabelPath
			// 
			btnGpsBabelPath.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnGpsBabelPath.Location = new Point(402, 88);
			btnGpsBabelPath.Name = "btnGpsBabelPath";
			btnGpsBabelPath.Size = new Size(32, 24);
			btnGpsBabelPath.TabIndex = 3;
			btnGpsBabelPath.Text = "...";
			btnGpsBabelPath.UseVisualStyleBackColor = true;
			btnGpsBabelPath.Click += new EventHandler(btnGpsBabelPath_Click);
			// 
			// labGpsBabelDefs
			// 
			labGpsBabelDefs.AutoSize = true;
			labGpsBabelDefs.Location = new Point(12, 122);
			labGpsBabelDefs.Name = "labGpsBabelDefs";
			labGpsBabelDefs.Text = Lang.LocStr(cls, "GPSBabel formats, one per line: name|.ext|arguments ({0} input, {1} GPX output)", "GPSBabel formats, one per line: name|.ext|arguments ({0} input, {1} GPX output)");
			// 
			// tbGpsBabelDefs
			// 
			tbGpsBabelDefs.AcceptsReturn = true;
			tbGpsBabelDefs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbGpsBabelDefs.Location = new Point(12, 140);
			tbGpsBabelDefs.Multiline = true;
			tbGpsBabelDefs.Name = "tbGpsBabelDefs";
			tbGpsBabelDefs.ScrollBars = ScrollBars.Both;
			tbGpsBabelDefs.Size = new Size(422, 126);
			tbGpsBabelDefs.TabIndex = 4;
			tbGpsBabelDefs.WordWrap = false;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Location = new Point(312, 322);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 25);
			btnOK.TabIndex = 1;
			btnOK.Text = Lang.LocStr(cls, "OK", "OK");
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(393, 322);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 25);
			btnCancel.TabIndex = 2;
			btnCancel.Text = Lang.LocStr(cls, "Cancel", "Cancel");
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// TrackFormOptions
			// 
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(480, 359);
			Controls.Add(tabControl1);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "TrackFormOptions";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "Track Options", "Track Options");
			tabControl1.ResumeLayout(false);
			tpStatistics.ResumeLayout(false);
			gbAltitude.ResumeLayout(false);
			gbAltitude.PerformLayout();
			gbPause.ResumeLayout(false);
			gbPause.PerformLayout();
			tpSlope.ResumeLayout(false);
			tpSlope.PerformLayout();
			tpDevice.ResumeLayout(false);
			tpDevice.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
	}
}
