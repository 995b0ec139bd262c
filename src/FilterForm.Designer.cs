namespace IXRIMEX
{
	partial class FilterForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForm));
			this.cbDouglasPeucker3D = new System.Windows.Forms.CheckBox();
			this.label36 = new System.Windows.Forms.Label();
			this.nudDouglasPeucker = new System.Windows.Forms.NumericUpDown();
			this.btnDouglasPeucker = new System.Windows.Forms.Button();
			this.label23 = new System.Windows.Forms.Label();
			this.btnApplyFilter = new System.Windows.Forms.Button();
			this.label27 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.cbDistMin = new System.Windows.Forms.CheckBox();
			this.cbSpeedMin = new System.Windows.Forms.CheckBox();
			this.cbAltMax = new System.Windows.Forms.CheckBox();
			this.cbAltMin = new System.Windows.Forms.CheckBox();
			this.cbSpeedMax = new System.Windows.Forms.CheckBox();
			this.cbDistMax = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbPdopMax = new System.Windows.Forms.CheckBox();
			this.cbPdopMin = new System.Windows.Forms.CheckBox();
			this.nudPdopMin = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudPdopMax = new System.Windows.Forms.NumericUpDown();
			this.nudDistMin = new System.Windows.Forms.NumericUpDown();
			this.nudDistMax = new System.Windows.Forms.NumericUpDown();
			this.nudSpeedMin = new System.Windows.Forms.NumericUpDown();
			this.nudAltMin = new System.Windows.Forms.NumericUpDown();
			this.nudSpeedMax = new System.Windows.Forms.NumericUpDown();
			this.nudAltMax = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.nudHdopMax = new System.Windows.Forms.NumericUpDown();
			this.label14 = new System.Windows.Forms.Label();
			this.nudHdopMin = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.cbHdopMax = new System.Windows.Forms.CheckBox();
			this.cbHdopMin = new System.Windows.Forms.CheckBox();
			this.label16 = new System.Windows.Forms.Label();
			this.nudVdopMax = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.nudVdopMin = new System.Windows.Forms.NumericUpDown();
			this.label18 = new System.Windows.Forms.Label();
			this.cbVdopMax = new System.Windows.Forms.CheckBox();
			this.cbVdopMin = new System.Windows.Forms.CheckBox();
			this.label19 = new System.Windows.Forms.Label();
			this.nudSivMax = new System.Windows.Forms.NumericUpDown();
			this.nudSivMin = new System.Windows.Forms.NumericUpDown();
			this.label21 = new System.Windows.Forms.Label();
			this.cbSivMax = new System.Windows.Forms.CheckBox();
			this.cbSivMin = new System.Windows.Forms.CheckBox();
			this.label22 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.label25 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label29 = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.label31 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbSiuNA = new System.Windows.Forms.CheckBox();
			this.label35 = new System.Windows.Forms.Label();
			this.label37 = new System.Windows.Forms.Label();
			this.label34 = new System.Windows.Forms.Label();
			this.nudSiuMax = new System.Windows.Forms.NumericUpDown();
			this.cbFixPPS = new System.Windows.Forms.CheckBox();
			this.cbSiuMax = new System.Windows.Forms.CheckBox();
			this.cbFixNA = new System.Windows.Forms.CheckBox();
			this.cbSiuMin = new System.Windows.Forms.CheckBox();
			this.cbFixDGPS = new System.Windows.Forms.CheckBox();
			this.cbFix3D = new System.Windows.Forms.CheckBox();
			this.cbFix2D = new System.Windows.Forms.CheckBox();
			this.cbFixNoFix = new System.Windows.Forms.CheckBox();
			this.nudSiuMin = new System.Windows.Forms.NumericUpDown();
			this.label32 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.cbWaypoint = new System.Windows.Forms.CheckBox();
			this.cbDistNA = new System.Windows.Forms.CheckBox();
			this.cbSpeedNA = new System.Windows.Forms.CheckBox();
			this.cbAltNA = new System.Windows.Forms.CheckBox();
			this.cbHeartRateNA = new System.Windows.Forms.CheckBox();
			this.cbSivNA = new System.Windows.Forms.CheckBox();
			this.cbVdopNA = new System.Windows.Forms.CheckBox();
			this.cbHdopNA = new System.Windows.Forms.CheckBox();
			this.cbPdopNA = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.nudHeartRateMax = new System.Windows.Forms.NumericUpDown();
			this.nudHeartRateMin = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.cbHeartRateMax = new System.Windows.Forms.CheckBox();
			this.cbHeartRateMin = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.rbMatchModeAllRows = new System.Windows.Forms.RadioButton();
			this.rbMatchModeOneRow = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.btnFindNext = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudDouglasPeucker)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPdopMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPdopMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDistMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDistMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAltMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAltMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHdopMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHdopMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVdopMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVdopMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSivMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSivMin)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSiuMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSiuMin)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeartRateMax)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeartRateMin)).BeginInit();
			this.SuspendLayout();
			// 
			// cbDouglasPeucker3D
			// 
			resources.ApplyResources(this.cbDouglasPeucker3D, "cbDouglasPeucker3D");
			this.cbDouglasPeucker3D.Checked = true;
			this.cbDouglasPeucker3D.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbDouglasPeucker3D.Name = "cbDouglasPeucker3D";
			this.cbDouglasPeucker3D.UseVisualStyleBackColor = true;
			// 
			// label36
			// 
			resources.ApplyResources(this.label36, "label36");
			this.label36.Name = "label36";
			// 
			// nudDouglasPeucker
			// 
			this.nudDouglasPeucker.DecimalPlaces = 1;
			this.nudDouglasPeucker.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudDouglasPeucker, "nudDouglasPeucker");
			this.nudDouglasPeucker.Minimum = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			this.nudDouglasPeucker.Name = "nudDouglasPeucker";
			this.nudDouglasPeucker.Value = new decimal(new int[] {
			2,
			0,
			0,
			0});
			// 
			// btnDouglasPeucker
			// 
			resources.ApplyResources(this.btnDouglasPeucker, "btnDouglasPeucker");
			this.btnDouglasPeucker.Name = "btnDouglasPeucker";
			this.btnDouglasPeucker.UseVisualStyleBackColor = true;
			this.btnDouglasPeucker.Click += new System.EventHandler(this.btnDouglasPeucker_Click);
			// 
			// label23
			// 
			resources.ApplyResources(this.label23, "label23");
			this.label23.Name = "label23";
			// 
			// btnApplyFilter
			// 
			resources.ApplyResources(this.btnApplyFilter, "btnApplyFilter");
			this.btnApplyFilter.Name = "btnApplyFilter";
			this.btnApplyFilter.UseVisualStyleBackColor = true;
			this.btnApplyFilter.Click += new System.EventHandler(this.btnApplyFilter_Click);
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.Name = "label27";
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.label28.Name = "label28";
			// 
			// cbDistMin
			// 
			resources.ApplyResources(this.cbDistMin, "cbDistMin");
			this.cbDistMin.Name = "cbDistMin";
			this.cbDistMin.UseVisualStyleBackColor = true;
			// 
			// cbSpeedMin
			// 
			resources.ApplyResources(this.cbSpeedMin, "cbSpeedMin");
			this.cbSpeedMin.Name = "cbSpeedMin";
			this.cbSpeedMin.UseVisualStyleBackColor = true;
			// 
			// cbAltMax
			// 
			resources.ApplyResources(this.cbAltMax, "cbAltMax");
			this.cbAltMax.Name = "cbAltMax";
			this.cbAltMax.UseVisualStyleBackColor = true;
			// 
			// cbAltMin
			// 
			resources.ApplyResources(this.cbAltMin, "cbAltMin");
			this.cbAltMin.Name = "cbAltMin";
			this.cbAltMin.UseVisualStyleBackColor = true;
			// 
			// cbSpeedMax
			// 
			resources.ApplyResources(this.cbSpeedMax, "cbSpeedMax");
			this.cbSpeedMax.Name = "cbSpeedMax";
			this.cbSpeedMax.UseVisualStyleBackColor = true;
			// 
			// cbDistMax
			// 
			resources.ApplyResources(this.cbDistMax, "cbDistMax");
			this.cbDistMax.Name = "cbDistMax";
			this.cbDistMax.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cbPdopMax
			// 
			resources.ApplyResources(this.cbPdopMax, "cbPdopMax");
			this.cbPdopMax.Name = "cbPdopMax";
			this.cbPdopMax.UseVisualStyleBackColor = true;
			// 
			// cbPdopMin
			// 
			resources.ApplyResources(this.cbPdopMin, "cbPdopMin");
			this.cbPdopMin.Name = "cbPdopMin";
			this.cbPdopMin.UseVisualStyleBackColor = true;
			// 
			// nudPdopMin
			// 
			this.nudPdopMin.DecimalPlaces = 1;
			this.nudPdopMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudPdopMin, "nudPdopMin");
			this.nudPdopMin.Name = "nudPdopMin";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// nudPdopMax
			// 
			this.nudPdopMax.DecimalPlaces = 1;
			this.nudPdopMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudPdopMax, "nudPdopMax");
			this.nudPdopMax.Name = "nudPdopMax";
			// 
			// nudDistMin
			// 
			this.nudDistMin.DecimalPlaces = 1;
			this.nudDistMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudDistMin, "nudDistMin");
			this.nudDistMin.Maximum = new decimal(new int[] {
			99999999,
			0,
			0,
			0});
			this.nudDistMin.Name = "nudDistMin";
			// 
			// nudDistMax
			// 
			this.nudDistMax.DecimalPlaces = 1;
			this.nudDistMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudDistMax, "nudDistMax");
			this.nudDistMax.Maximum = new decimal(new int[] {
			99999999,
			0,
			0,
			0});
			this.nudDistMax.Name = "nudDistMax";
			// 
			// nudSpeedMin
			// 
			this.nudSpeedMin.DecimalPlaces = 1;
			this.nudSpeedMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudSpeedMin, "nudSpeedMin");
			this.nudSpeedMin.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.nudSpeedMin.Name = "nudSpeedMin";
			// 
			// nudAltMin
			// 
			this.nudAltMin.DecimalPlaces = 1;
			this.nudAltMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudAltMin, "nudAltMin");
			this.nudAltMin.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.nudAltMin.Minimum = new decimal(new int[] {
			9999,
			0,
			0,
			-2147483648});
			this.nudAltMin.Name = "nudAltMin";
			// 
			// nudSpeedMax
			// 
			this.nudSpeedMax.DecimalPlaces = 1;
			this.nudSpeedMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudSpeedMax, "nudSpeedMax");
			this.nudSpeedMax.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.nudSpeedMax.Name = "nudSpeedMax";
			// 
			// nudAltMax
			// 
			this.nudAltMax.DecimalPlaces = 1;
			this.nudAltMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudAltMax, "nudAltMax");
			this.nudAltMax.Maximum = new decimal(new int[] {
			9999,
			0,
			0,
			0});
			this.nudAltMax.Minimum = new decimal(new int[] {
			9999,
			0,
			0,
			-2147483648});
			this.nudAltMax.Name = "nudAltMax";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// nudHdopMax
			// 
			this.nudHdopMax.DecimalPlaces = 1;
			this.nudHdopMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudHdopMax, "nudHdopMax");
			this.nudHdopMax.Name = "nudHdopMax";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// nudHdopMin
			// 
			this.nudHdopMin.DecimalPlaces = 1;
			this.nudHdopMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudHdopMin, "nudHdopMin");
			this.nudHdopMin.Name = "nudHdopMin";
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			// 
			// cbHdopMax
			// 
			resources.ApplyResources(this.cbHdopMax, "cbHdopMax");
			this.cbHdopMax.Name = "cbHdopMax";
			this.cbHdopMax.UseVisualStyleBackColor = true;
			// 
			// cbHdopMin
			// 
			resources.ApplyResources(this.cbHdopMin, "cbHdopMin");
			this.cbHdopMin.Name = "cbHdopMin";
			this.cbHdopMin.UseVisualStyleBackColor = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// nudVdopMax
			// 
			this.nudVdopMax.DecimalPlaces = 1;
			this.nudVdopMax.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudVdopMax, "nudVdopMax");
			this.nudVdopMax.Name = "nudVdopMax";
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// nudVdopMin
			// 
			this.nudVdopMin.DecimalPlaces = 1;
			this.nudVdopMin.Increment = new decimal(new int[] {
			5,
			0,
			0,
			65536});
			resources.ApplyResources(this.nudVdopMin, "nudVdopMin");
			this.nudVdopMin.Name = "nudVdopMin";
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// cbVdopMax
			// 
			resources.ApplyResources(this.cbVdopMax, "cbVdopMax");
			this.cbVdopMax.Name = "cbVdopMax";
			this.cbVdopMax.UseVisualStyleBackColor = true;
			// 
			// cbVdopMin
			// 
			resources.ApplyResources(this.cbVdopMin, "cbVdopMin");
			this.cbVdopMin.Name = "cbVdopMin";
			this.cbVdopMin.UseVisualStyleBackColor = true;
			// 
			// label19
			// 
			resources.ApplyResources(this.label19, "label19");
			this.label19.Name = "label19";
			// 
			// nudSivMax
			// 
			resources.ApplyResources(this.nudSivMax, "nudSivMax");
			this.nudSivMax.Name = "nudSivMax";
			// 
			// nudSivMin
			// 
			resources.ApplyResources(this.nudSivMin, "nudSivMin");
			this.nudSivMin.Name = "nudSivMin";
			// 
			// label21
			// 
			resources.ApplyResources(this.label21, "label21");
			this.label21.Name = "label21";
			// 
			// cbSivMax
			// 
			resources.ApplyResources(this.cbSivMax, "cbSivMax");
			this.cbSivMax.Name = "cbSivMax";
			this.cbSivMax.UseVisualStyleBackColor = true;
			// 
			// cbSivMin
			// 
			resources.ApplyResources(this.cbSivMin, "cbSivMin");
			this.cbSivMin.Name = "cbSivMin";
			this.cbSivMin.UseVisualStyleBackColor = true;
			// 
			// label22
			// 
			resources.ApplyResources(this.label22, "label22");
			this.label22.Name = "label22";
			// 
			// label24
			// 
			resources.ApplyResources(this.label24, "label24");
			this.label24.Name = "label24";
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.Name = "label25";
			// 
			// label26
			// 
			resources.ApplyResources(this.label26, "label26");
			this.label26.Name = "label26";
			// 
			// label29
			// 
			resources.ApplyResources(this.label29, "label29");
			this.label29.Name = "label29";
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// label31
			// 
			resources.ApplyResources(this.label31, "label31");
			this.label31.Name = "label31";
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.nudDouglasPeucker);
			this.groupBox1.Controls.Add(this.label36);
			this.groupBox1.Controls.Add(this.cbDouglasPeucker3D);
			this.groupBox1.Controls.Add(this.btnDouglasPeucker);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.cbSiuNA);
			this.groupBox2.Controls.Add(this.label35);
			this.groupBox2.Controls.Add(this.label37);
			this.groupBox2.Controls.Add(this.label34);
			this.groupBox2.Controls.Add(this.nudSiuMax);
			this.groupBox2.Controls.Add(this.cbFixPPS);
			this.groupBox2.Controls.Add(this.cbSiuMax);
			this.groupBox2.Controls.Add(this.cbFixNA);
			this.groupBox2.Controls.Add(this.cbSiuMin);
			this.groupBox2.Controls.Add(this.cbFixDGPS);
			this.groupBox2.Controls.Add(this.cbFix3D);
			this.groupBox2.Controls.Add(this.cbFix2D);
			this.groupBox2.Controls.Add(this.cbFixNoFix);
			this.groupBox2.Controls.Add(this.nudSiuMin);
			this.groupBox2.Controls.Add(this.label32);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.cbWaypoint);
			this.groupBox2.Controls.Add(this.cbDistNA);
			this.groupBox2.Controls.Add(this.cbSpeedNA);
			this.groupBox2.Controls.Add(this.cbAltNA);
			this.groupBox2.Controls.Add(this.cbHeartRateNA);
			this.groupBox2.Controls.Add(this.cbSivNA);
			this.groupBox2.Controls.Add(this.cbVdopNA);
			this.groupBox2.Controls.Add(this.cbHdopNA);
			this.groupBox2.Controls.Add(this.cbPdopNA);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.nudHeartRateMax);
			this.groupBox2.Controls.Add(this.nudHeartRateMin);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.cbHeartRateMax);
			this.groupBox2.Controls.Add(this.cbHeartRateMin);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.rbMatchModeAllRows);
			this.groupBox2.Controls.Add(this.rbMatchModeOneRow);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.btnFindNext);
			this.groupBox2.Controls.Add(this.label23);
			this.groupBox2.Controls.Add(this.cbDistMax);
			this.groupBox2.Controls.Add(this.label31);
			this.groupBox2.Controls.Add(this.cbSpeedMax);
			this.groupBox2.Controls.Add(this.label30);
			this.groupBox2.Controls.Add(this.cbAltMin);
			this.groupBox2.Controls.Add(this.label29);
			this.groupBox2.Controls.Add(this.cbAltMax);
			this.groupBox2.Controls.Add(this.label26);
			this.groupBox2.Controls.Add(this.cbSpeedMin);
			this.groupBox2.Controls.Add(this.label25);
			this.groupBox2.Controls.Add(this.cbDistMin);
			this.groupBox2.Controls.Add(this.label24);
			this.groupBox2.Controls.Add(this.label28);
			this.groupBox2.Controls.Add(this.label22);
			this.groupBox2.Controls.Add(this.label27);
			this.groupBox2.Controls.Add(this.label19);
			this.groupBox2.Controls.Add(this.btnApplyFilter);
			this.groupBox2.Controls.Add(this.nudSivMax);
			this.groupBox2.Controls.Add(this.cbPdopMin);
			this.groupBox2.Controls.Add(this.cbPdopMax);
			this.groupBox2.Controls.Add(this.nudSivMin);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.label21);
			this.groupBox2.Controls.Add(this.nudPdopMin);
			this.groupBox2.Controls.Add(this.cbSivMax);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.cbSivMin);
			this.groupBox2.Controls.Add(this.nudPdopMax);
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.nudVdopMax);
			this.groupBox2.Controls.Add(this.label17);
			this.groupBox2.Controls.Add(this.nudVdopMin);
			this.groupBox2.Controls.Add(this.label18);
			this.groupBox2.Controls.Add(this.cbVdopMax);
			this.groupBox2.Controls.Add(this.cbVdopMin);
			this.groupBox2.Controls.Add(this.nudDistMin);
			this.groupBox2.Controls.Add(this.label13);
			this.groupBox2.Controls.Add(this.nudDistMax);
			this.groupBox2.Controls.Add(this.nudHdopMax);
			this.groupBox2.Controls.Add(this.nudSpeedMin);
			this.groupBox2.Controls.Add(this.label14);
			this.groupBox2.Controls.Add(this.nudAltMin);
			this.groupBox2.Controls.Add(this.nudHdopMin);
			this.groupBox2.Controls.Add(this.nudSpeedMax);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.nudAltMax);
			this.groupBox2.Controls.Add(this.cbHdopMax);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.cbHdopMin);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.label12);
			this.groupBox2.Controls.Add(this.label11);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// cbSiuNA
			// 
			resources.ApplyResources(this.cbSiuNA, "cbSiuNA");
			this.cbSiuNA.Name = "cbSiuNA";
			this.cbSiuNA.UseVisualStyleBackColor = true;
			// 
			// label35
			// 
			resources.ApplyResources(this.label35, "label35");
			this.label35.Name = "label35";
			// 
			// label37
			// 
			resources.ApplyResources(this.label37, "label37");
			this.label37.Name = "label37";
			// 
			// label34
			// 
			resources.ApplyResources(this.label34, "label34");
			this.label34.Name = "label34";
			// 
			// nudSiuMax
			// 
			resources.ApplyResources(this.nudSiuMax, "nudSiuMax");
			this.nudSiuMax.Name = "nudSiuMax";
			// 
			// cbFixPPS
			// 
			resources.ApplyResources(this.cbFixPPS, "cbFixPPS");
			this.cbFixPPS.Name = "cbFixPPS";
			this.cbFixPPS.UseVisualStyleBackColor = true;
			// 
			// cbSiuMax
			// 
			resources.ApplyResources(this.cbSiuMax, "cbSiuMax");
			this.cbSiuMax.Name = "cbSiuMax";
			this.cbSiuMax.UseVisualStyleBackColor = true;
			// 
			// cbFixNA
			// 
			resources.ApplyResources(this.cbFixNA, "cbFixNA");
			this.cbFixNA.Name = "cbFixNA";
			this.cbFixNA.UseVisualStyleBackColor = true;
			// 
			// cbSiuMin
			// 
			resources.ApplyResources(this.cbSiuMin, "cbSiuMin");
			this.cbSiuMin.Name = "cbSiuMin";
			this.cbSiuMin.UseVisualStyleBackColor = true;
			// 
			// cbFixDGPS
			// 
			resources.ApplyResources(this.cbFixDGPS, "cbFixDGPS");
			this.cbFixDGPS.Name = "cbFixDGPS";
			this.cbFixDGPS.UseVisualStyleBackColor = true;
			// 
			// cbFix3D
			// 
			resources.ApplyResources(this.cbFix3D, "cbFix3D");
			this.cbFix3D.Name = "cbFix3D";
			this.cbFix3D.UseVisualStyleBackColor = true;
			// 
			// cbFix2D
			// 
			resources.ApplyResources(this.cbFix2D, "cbFix2D");
			this.cbFix2D.Name = "cbFix2D";
			this.cbFix2D.UseVisualStyleBackColor = true;
			// 
			// cbFixNoFix
			// 
			resources.ApplyResources(this.cbFixNoFix, "cbFixNoFix");
			this.cbFixNoFix.Name = "cbFixNoFix";
			this.cbFixNoFix.UseVisualStyleBackColor = true;
			// 
			// nudSiuMin
			// 
			resources.ApplyResources(this.nudSiuMin, "nudSiuMin");
			this.nudSiuMin.Name = "nudSiuMin";
			// 
			// label32
			// 
			resources.ApplyResources(this.label32, "label32");
			this.label32.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label32.Name = "label32";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label8.Name = "label8";
			// 
			// cbWaypoint
			// 
			resources.ApplyResources(this.cbWaypoint, "cbWaypoint");
			this.cbWaypoint.Name = "cbWaypoint";
			this.cbWaypoint.UseVisualStyleBackColor = true;
			// 
			// cbDistNA
			// 
			resources.ApplyResources(this.cbDistNA, "cbDistNA");
			this.cbDistNA.Name = "cbDistNA";
			this.cbDistNA.UseVisualStyleBackColor = true;
			// 
			// cbSpeedNA
			// 
			resources.ApplyResources(this.cbSpeedNA, "cbSpeedNA");
			this.cbSpeedNA.Name = "cbSpeedNA";
			this.cbSpeedNA.UseVisualStyleBackColor = true;
			// 
			// cbAltNA
			// 
			resources.ApplyResources(this.cbAltNA, "cbAltNA");
			this.cbAltNA.Name = "cbAltNA";
			this.cbAltNA.UseVisualStyleBackColor = true;
			// 
			// cbHeartRateNA
			// 
			resources.ApplyResources(this.cbHeartRateNA, "cbHeartRateNA");
			this.cbHeartRateNA.Name = "cbHeartRateNA";
			this.cbHeartRateNA.UseVisualStyleBackColor = true;
			// 
			// cbSivNA
			// 
			resources.ApplyResources(this.cbSivNA, "cbSivNA");
			this.cbSivNA.Name = "cbSivNA";
			this.cbSivNA.UseVisualStyleBackColor = true;
			// 
			// cbVdopNA
			// 
			resources.ApplyResources(this.cbVdopNA, "cbVdopNA");
			this.cbVdopNA.Name = "cbVdopNA";
			this.cbVdopNA.UseVisualStyleBackColor = true;
			// 
			// cbHdopNA
			// 
			resources.ApplyResources(this.cbHdopNA, "cbHdopNA");
			this.cbHdopNA.Name = "cbHdopNA";
			this.cbHdopNA.UseVisualStyleBackColor = true;
			// 
			// cbPdopNA
			// 
			resources.ApplyResources(this.cbPdopNA, "cbPdopNA");
			this.cbPdopNA.Name = "cbPdopNA";
			this.cbPdopNA.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// nudHeartRateMax
			// 
			resources.ApplyResources(this.nudHeartRateMax, "nudHeartRateMax");
			this.nudHeartRateMax.Maximum = new decimal(new int[] {
			300,
			0,
			0,
			0});
			this.nudHeartRateMax.Name = "nudHeartRateMax";
			// 
			// nudHeartRateMin
			// 
			resources.ApplyResources(this.nudHeartRateMin, "nudHeartRateMin");
			this.nudHeartRateMin.Maximum = new decimal(new int[] {
			300,
			0,
			0,
			0});
			this.nudHeartRateMin.Name = "nudHeartRateMin";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label6.Name = "label6";
			// 
			// cbHeartRateMax
			// 
			resources.ApplyResources(this.cbHeartRateMax, "cbHeartRateMax");
			this.cbHeartRateMax.Name = "cbHeartRateMax";
			this.cbHeartRateMax.UseVisualStyleBackColor = true;
			// 
			// cbHeartRateMin
			// 
			resources.ApplyResources(this.cbHeartRateMin, "cbHeartRateMin");
			this.cbHeartRateMin.Name = "cbHeartRateMin";
			this.cbHeartRateMin.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// rbMatchModeAllRows
			// 
			resources.ApplyResources(this.rbMatchModeAllRows, "rbMatchModeAllRows");
			this.rbMatchModeAllRows.Name = "rbMatchModeAllRows";
			this.rbMatchModeAllRows.UseVisualStyleBackColor = true;
			// 
			// rbMatchModeOneRow
			// 
			resources.ApplyResources(this.rbMatchModeOneRow, "rbMatchModeOneRow");
			this.rbMatchModeOneRow.Checked = true;
			this.rbMatchModeOneRow.Name = "rbMatchModeOneRow";
			this.rbMatchModeOneRow.TabStop = true;
			this.rbMatchModeOneRow.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnFindNext
			// 
			resources.ApplyResources(this.btnFindNext, "btnFindNext");
			this.btnFindNext.Name = "btnFindNext";
			this.btnFindNext.UseVisualStyleBackColor = true;
			this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
			// 
			// FilterForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FilterForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FilterForm_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.nudDouglasPeucker)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPdopMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudPdopMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDistMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudDistMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAltMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSpeedMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAltMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHdopMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHdopMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVdopMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVdopMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSivMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSivMin)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudSiuMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSiuMin)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeartRateMax)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeartRateMin)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.CheckBox cbDouglasPeucker3D;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.NumericUpDown nudDouglasPeucker;
		private System.Windows.Forms.Button btnDouglasPeucker;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Button btnApplyFilter;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.CheckBox cbDistMin;
		private System.Windows.Forms.CheckBox cbSpeedMin;
		private System.Windows.Forms.CheckBox cbAltMax;
		private System.Windows.Forms.CheckBox cbAltMin;
		private System.Windows.Forms.CheckBox cbSpeedMax;
		private System.Windows.Forms.CheckBox cbDistMax;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbPdopMax;
		private System.Windows.Forms.CheckBox cbPdopMin;
		private System.Windows.Forms.NumericUpDown nudPdopMin;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown nudPdopMax;
		private System.Windows.Forms.NumericUpDown nudDistMin;
		private System.Windows.Forms.NumericUpDown nudDistMax;
		private System.Windows.Forms.NumericUpDown nudSpeedMin;
		private System.Windows.Forms.NumericUpDown nudAltMin;
		private System.Windows.Forms.NumericUpDown nudSpeedMax;
		private System.Windows.Forms.NumericUpDown nudAltMax;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.NumericUpDown nudHdopMax;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.NumericUpDown nudHdopMin;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.CheckBox cbHdopMax;
		private System.Windows.Forms.CheckBox cbHdopMin;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.NumericUpDown nudVdopMax;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown nudVdopMin;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.CheckBox cbVdopMax;
		private System.Windows.Forms.CheckBox cbVdopMin;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.NumericUpDown nudSivMax;
		private System.Windows.Forms.NumericUpDown nudSivMin;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.CheckBox cbSivMax;
		private System.Windows.Forms.CheckBox cbSivMin;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnFindNext;
		private System.Windows.Forms.RadioButton rbMatchModeAllRows;
		private System.Windows.Forms.RadioButton rbMatchModeOneRow;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown nudHeartRateMax;
		private System.Windows.Forms.NumericUpDown nudHeartRateMin;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox cbHeartRateMax;
		private System.Windows.Forms.CheckBox cbHeartRateMin;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox cbVdopNA;
		private System.Windows.Forms.CheckBox cbHdopNA;
		private System.Windows.Forms.CheckBox cbPdopNA;
		private System.Windows.Forms.CheckBox cbDistNA;
		private System.Windows.Forms.CheckBox cbSpeedNA;
		private System.Windows.Forms.CheckBox cbAltNA;
		private System.Windows.Forms.CheckBox cbHeartRateNA;
		private System.Windows.Forms.CheckBox cbSivNA;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox cbWaypoint;
		private System.Windows.Forms.CheckBox cbFixNA;
		private System.Windows.Forms.CheckBox cbFixDGPS;
		private System.Windows.Forms.CheckBox cbFix3D;
		private System.Windows.Forms.CheckBox cbFix2D;
		private System.Windows.Forms.CheckBox cbFixNoFix;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.CheckBox cbFixPPS;
		private System.Windows.Forms.CheckBox cbSiuNA;
		private System.Windows.Forms.Label label34;
		private System.Windows.Forms.Label label35;
		private System.Windows.Forms.NumericUpDown nudSiuMax;
		private System.Windows.Forms.NumericUpDown nudSiuMin;
		private System.Windows.Forms.Label label37;
		private System.Windows.Forms.CheckBox cbSiuMax;
		private System.Windows.Forms.CheckBox cbSiuMin;
	}
}
