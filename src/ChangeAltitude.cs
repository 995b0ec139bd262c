/*
 * Modal dialog that collects one altitude change: shift by a delta, set an absolute value, or
 * convert between ellipsoid and sea-level heights, plus which points it applies to and whether
 * geoid values are computed. The caller first seeds it with SetRefAltitude and
 * SetSelectedPointsCount, which enable options and preselect defaults; whichever of the two runs
 * last decides whether the delta option stays enabled. After ShowDialog returns OK, the caller
 * reads AdjustMode, AdjustType, AbsAltitude and CalcGeoidMode, which are worked out from the
 * controls' state at that moment.
 */
using System;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class ChangeAltitude : Form
	{
		private System.ComponentModel.IContainer components;
		private Label label1;
		private TextBox tbCurrentAltitude;
		private Label label2;
		private RadioButton rbAdjustWholeTrack;
		private RadioButton rbAdjustOnlyThis;
		private Button btnChange;
		private Button btnCancel;
		private NumericUpDown nudAltitude;
		private RadioButton rbAdjustSelected;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private Label label4;
		private Label label3;
		private RadioButton rbChangeToWGS84;
		private RadioButton rbChangeToMSL;
		private RadioButton rbChangeDelta;
		private CheckBox cbCalcGeoid;
		private RadioButton rbChangeAbsolute;
		private TextBox tbSelectedPoints;
		private Label label5;
		private TextBox tbRefAltIdx;
		/// <summary>
		/// Key passed to Lang.LocStr so the "n/a" texts are looked up under this dialog.
		/// </summary>
		private static Type cls = typeof(ChangeAltitude); // For Lang

		public ChangeAltitude()
		{
			InitializeComponent();		
		}
		
		/// <summary>
		/// Returns whatever the numeric box holds in every mode; SetRefAltitude preloads it with
		/// the reference altitude, or 0 when there is none.
		/// </summary>
		public double AbsAltitude {
			get => (double) nudAltitude.Value;
		}

	
		public void SetRefAltitude(int refAltIdx, double refAlt)
		{
			// NaN means no reference point, so delta mode is disabled and absolute mode is forced.
			if (Double.IsNaN(refAlt)) {
				tbRefAltIdx.Text = Lang.LocStr(cls, "n/a", "n/a");
				tbCurrentAltitude.Text = Lang.LocStr(cls, "n/a", "n/a");
				nudAltitude.Value = 0;
				rbChangeDelta.Enabled = false;
				rbChangeAbsolute.Checked = true;
			} else {
				tbRefAltIdx.Text = refAltIdx.ToString();
				tbCurrentAltitude.Text = refAlt.ToString("0.00");
				// The box allows -100000 to 100000 with two decimals; a reference altitude outside
				// that range makes the Value setter throw.
				nudAltitude.Value = (decimal)refAlt;
				rbChangeDelta.Enabled = true;
				rbChangeDelta.Checked = true;
			}
		}

		/// <summary>
		/// Chooses which scopes make sense for the selection size. For example, a count of 3
		/// enables whole-track and selection, disables single-point and checks selection with delta
		/// mode.
		/// </summary>
		public void SetSelectedPointsCount(int count)
		{
			tbSelectedPoints.Text = count.ToString();
			if (count <= 0) {
				rbChangeDelta.Enabled = false;
				rbChangeAbsolute.Checked = true;
				rbAdjustWholeTrack.Enabled = true;
				rbAdjustOnlyThis.Enabled = false;
				rbAdjustSelected.Enabled = false;
				rbAdjustWholeTrack.Checked = true;
			} else if (count == 1) {
				rbChangeDelta.Enabled = true;
				rbChangeDelta.Checked = true;
				rbAdjustWholeTrack.Enabled = true;
				rbAdjustOnlyThis.Enabled = true;
				rbAdjustSelected.Enabled = false;
				rbAdjustOnlyThis.Checked = true;
			} else {
				rbChangeDelta.Enabled = true;
				rbChangeDelta.Checked = true;
				rbAdjustWholeTrack.Enabled = true;
				rbAdjustOnlyThis.Enabled = false;
				rbAdjustSelected.Enabled = true;
				rbAdjustSelected.Checked = true;
			}
		}
		
		public bool CalcGeoidMode {
			get => cbCalcGeoid.Checked;
			set => cbCalcGeoid.Checked = value;
		}

		public AltAdjustMode AdjustMode {
			// Checks the options in a fixed order, and delta is the fallback when nothing else is
			// checked.
			get {
				if (rbChangeToMSL.Checked) {
					return AltAdjustMode.WGS84ToMSL;
				} else if (rbChangeToWGS84.Checked) {
					return AltAdjustMode.MSLToWGS84;
				} else if (rbChangeAbsolute.Checked) {
					return AltAdjustMode.Absolute;
				} else {
					return AltAdjustMode.Delta;
				}
			}
			// The two conversions and absolute mode have their own branch; any other value checks
			// the delta option.
			set {
				if (value == AltAdjustMode.MSLToWGS84) {
					rbChangeToWGS84.Checked = true;
				} else if (value == AltAdjustMode.WGS84ToMSL) {
					rbChangeToMSL.Checked = true;
				} else if (value == AltAdjustMode.Absolute) {
					rbChangeAbsolute.Checked = true;
				} else {
					rbChangeDelta.Checked = true;
				}
			}
		}

		public AltAdjustType AdjustType {
			get {
				if (rbAdjustWholeTrack.Checked) {
					return AltAdjustType.Track;
				} else if (rbAdjustOnlyThis.Checked) {
					return AltAdjustType.Single;
				} else {
					return AltAdjustType.Selection;
				}
			}
			set {
				if (value == AltAdjustType.Track) {
					rbAdjustWholeTrack.Checked = true;
				} else if (value == AltAdjustType.Single) {
					rbAdjustOnlyThis.Checked = true;
				} else {
					rbAdjustSelected.Checked = true;
				}
			}
		}
		
		/// <summary>
		/// Setting DialogResult on a modally shown form closes it and makes ShowDialog return this
		/// value.
		/// </summary>
		private void btnChange_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeAltitude));
			this.label1 = new Label();
			this.tbCurrentAltitude = new TextBox();
			this.label2 = new Label();
			this.rbAdjustWholeTrack = new RadioButton();
			this.rbAdjustOnlyThis = new RadioButton();
			this.btnChange = new Button();
			this.btnCancel = new Button();
			this.nudAltitude = new NumericUpDown();
			this.rbAdjustSelected = new RadioButton();
			this.groupBox1 = new GroupBox();
			this.groupBox2 = new GroupBox();
			this.rbChangeAbsolute = new RadioButton();
			this.tbSelectedPoints = new TextBox();
			this.label5 = new Label();
			this.cbCalcGeoid = new CheckBox();
			this.rbChangeToWGS84 = new RadioButton();
			this.rbChangeToMSL = new RadioButton();
			this.rbChangeDelta = new RadioButton();
			this.label4 = new Label();
			this.label3 = new Label();
			this.tbRefAltIdx = new TextBox();
			((System.ComponentModel.ISupportInitialize)(this.nudAltitude)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbCurrentAltitude
			// 
			this.tbCurrentAltitude.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.tbCurrentAltitude, "tbCurrentAltitude");
			this.tbCurrentAltitude.Name = "tbCurrentAltitude";
			this.tbCurrentAltitude.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// rbAdjustWholeTrack
			// 
			resources.ApplyResources(this.rbAdjustWholeTrack, "rbAdjustWholeTrack");
			this.rbAdjustWholeTrack.Checked = true;
			this.rbAdjustWholeTrack.Name = "rbAdjustWholeTrack";
			this.rbAdjustWholeTrack.TabStop = true;
			this.rbAdjustWholeTrack.UseVisualStyleBackColor = true;
			// 
			// rbAdjustOnlyThis
			// 
			resources.ApplyResources(this.rbAdjustOnlyThis, "rbAdjustOnlyThis");
			this.rbAdjustOnlyThis.Name = "rbAdjustOnlyThis";
			this.rbAdjustOnlyThis.UseVisualStyleBackColor = true;
			// 
			// btnChange
			// 
			resources.ApplyResources(this.btnChange, "btnChange");
			this.btnChange.Name = "btnChange";
			this.btnChange.UseVisualStyleBackColor = true;
			this.btnChange.Click += new EventHandler(this.btnChange_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// nudAltitude
			// 
			this.nudAltitude.DecimalPlaces = 2;
			resources.ApplyResources(this.nudAltitude, "nudAltitude");
			this.nudAltitude.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			this.nudAltitude.Minimum = new decimal(new int[] { 100000, 0, 0, -2147483648 });
			this.nudAltitude.Name = "nudAltitude";
			// 
			// rbAdjustSelected
			// 
			resources.ApplyResources(this.rbAdjustSelected, "rbAdjustSelected");
			this.rbAdjustSelected.Name = "rbAdjustSelected";
			this.rbAdjustSelected.TabStop = true;
			this.rbAdjustSelected.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.rbAdjustWholeTrack);
			this.groupBox1.Controls.Add(this.rbAdjustSelected);
			this.groupBox1.Controls.Add(this.rbAdjustOnlyThis);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Controls.Add(this.tbRefAltIdx);
			this.groupBox2.Controls.Add(this.rbChangeAbsolute);
			this.groupBox2.Controls.Add(this.tbSelectedPoints);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.cbCalcGeoid);
			this.groupBox2.Controls.Add(this.rbChangeToWGS84);
			this.groupBox2.Controls.Add(this.rbChangeToMSL);
			this.groupBox2.Controls.Add(this.rbChangeDelta);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.tbCurrentAltitude);
			this.groupBox2.Controls.Add(this.nudAltitude);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// rbChangeAbsolute
			// 
			resources.ApplyResources(this.rbChangeAbsolute, "rbChangeAbsolute");
			this.rbChangeAbsolute.Name = "rbChangeAbsolute";
			this.rbChangeAbsolute.UseVisualStyleBackColor = true;
			// 
			// tbSelectedPoints
			// 
			this.tbSelectedPoints.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.tbSelectedPoints, "tbSelectedPoints");
			this.tbSelectedPoints.Name = "tbSelectedPoints";
			this.tbSelectedPoints.ReadOnly = true;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// cbCalcGeoid
			// 
			resources.ApplyResources(this.cbCalcGeoid, "cbCalcGeoid");
			this.cbCalcGeoid.Name = "cbCalcGeoid";
			this.cbCalcGeoid.UseVisualStyleBackColor = true;
			// 
			// rbChangeToWGS84
			// 
			resources.ApplyResources(this.rbChangeToWGS84, "rbChangeToWGS84");
			this.rbChangeToWGS84.Name = "rbChangeToWGS84";
			this.rbChangeToWGS84.UseVisualStyleBackColor = true;
			// 
			// rbChangeToMSL
			// 
			resources.ApplyResources(this.rbChangeToMSL, "rbChangeToMSL");
			this.rbChangeToMSL.Name = "rbChangeToMSL";
			this.rbChangeToMSL.UseVisualStyleBackColor = true;
			// 
			// rbChangeDelta
			// 
			resources.ApplyResources(this.rbChangeDelta, "rbChangeDelta");
			this.rbChangeDelta.Checked = true;
			this.rbChangeDelta.Name = "rbChangeDelta";
			this.rbChangeDelta.TabStop = true;
			this.rbChangeDelta.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbRefAltIdx
			// 
			this.tbRefAltIdx.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.tbRefAltIdx, "tbRefAltIdx");
			this.tbRefAltIdx.Name = "tbRefAltIdx";
			this.tbRefAltIdx.ReadOnly = true;
			// 
			// ChangeAltitude
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnChange);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "ChangeAltitude";
			((System.ComponentModel.ISupportInitialize)(this.nudAltitude)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
	}

	/// <summary>Points whose altitude is changed: the whole track, one point, or the selection.</summary>
	public enum AltAdjustType { Track, Single, Selection }

	/// <summary>Change of the altitude: WGS84 to MSL, MSL to WGS84, an absolute value, or a delta.</summary>
	public enum AltAdjustMode { WGS84ToMSL, MSLToWGS84, Absolute, Delta }
}
