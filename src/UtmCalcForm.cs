/*
 * A test calculator for coordinate conversions. The input is a latitude/longitude pair (e.g.
 * "47.5:8.25" or "N47 30.0 E8 15.0") or a UTM or MGRS text, read through Position.TryParse. Convert
 * shows the position in every degree format and as UTM and MGRS, and converts the UTM text back to
 * latitude/longitude as a round-trip check. Text that does not parse is reported in the status
 * line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class UtmCalcForm : Form
	{
		private static Type cls = typeof(UtmCalcForm);

		private Label labInput;
		private TextBox tbInput;
		private Button btnConvert;
		private TextBox tbDegMinSec;
		private TextBox tbDegMin;
		private TextBox tbDeg;
		private TextBox tbDecimal;
		private TextBox tbUtm;
		private TextBox tbMgrs;
		private TextBox tbBack;
		private Label labStatus;
		private Button btnClose;

		public UtmCalcForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the input row, the status line and the close button here, while the seven result
		/// rows are added by AddResultRow, which puts its own label and box into Controls. With
		/// AcceptButton set to btnConvert, Enter runs a conversion, and Escape closes the form with
		/// DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			labInput = new Label();
			tbInput = new TextBox();
			btnConvert = new Button();
			labStatus = new Label();
			btnClose = new Button();
			SuspendLayout();
			// 
			// labInput
			// 
			labInput.Location = new Point(12, 8);
			labInput.Name = "labInput";
			labInput.Size = new Size(130, 30);
			labInput.Text = Lang.LocStr(cls, "Position (Lat:Lng, UTM, MGRS)", "Position (Lat:Lng, UTM, MGRS)");
			// 
			// tbInput
			// 
			tbInput.Location = new Point(148, 12);
			tbInput.Name = "tbInput";
			tbInput.Size = new Size(240, 20);
			tbInput.TabIndex = 0;
			// 
			// btnConvert
			// 
			btnConvert.Location = new Point(394, 10);
			btnConvert.Name = "btnConvert";
			btnConvert.Size = new Size(75, 23);
			btnConvert.TabIndex = 1;
			btnConvert.Text = Lang.LocStr(cls, "Convert", "Convert");
			btnConvert.Click += new EventHandler(BtnConvert_Click);
			// 
			// result rows
			// 
			tbDegMinSec = AddResultRow(0, Lang.LocStr(cls, "Deg Min Sec", "Deg Min Sec"));
			tbDegMin = AddResultRow(1, Lang.LocStr(cls, "Deg Min", "Deg Min"));
			tbDeg = AddResultRow(2, Lang.LocStr(cls, "Degrees", "Degrees"));
			tbDecimal = AddResultRow(3, Lang.LocStr(cls, "Decimal", "Decimal"));
			tbUtm = AddResultRow(4, "UTM");
			tbMgrs = AddResultRow(5, "MGRS");
			tbBack = AddResultRow(6, Lang.LocStr(cls, "UTM back to Lat:Lng", "UTM back to Lat:Lng"));
			// 
			// labStatus
			// 
			labStatus.Location = new Point(12, 245);
			labStatus.Name = "labStatus";
			labStatus.Size = new Size(376, 20);
			// 
			// btnClose
			// 
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.Location = new Point(394, 240);
			btnClose.Name = "btnClose";
			btnClose.Size = new Size(75, 23);
			btnClose.TabIndex = 2;
			btnClose.Text = Lang.LocStr(cls, "Close", "Close");
			// 
			// UtmCalcForm
			// 
			AcceptButton = btnConvert;
			CancelButton = btnClose;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(481, 275);
			Controls.Add(labInput);
			Controls.Add(tbInput);
			Controls.Add(btnConvert);
			Controls.Add(labStatus);
			Controls.Add(btnClose);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "UtmCalcForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "UTM Calculator", "UTM Calculator");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Adds a label and a read-only text box as result row 'row' below the input line.
		/// </summary>
		private TextBox AddResultRow(int row, string text)
		{
			Label lab = new Label();
			// Rows are spaced 27 pixels apart and each box sits 3 pixels above its label. The last
			// row (row 6) therefore has its box at y = 45 + 162 = 207, and the box ends at 227,
			// above the status line at 245.
			lab.Location = new Point(12, 48 + row * 27);
			lab.Size = new Size(130, 20);
			lab.Text = text;
			TextBox tb = new TextBox();
			tb.Location = new Point(148, 45 + row * 27);
			tb.ReadOnly = true;
			tb.Size = new Size(321, 20);
			tb.TabStop = false;
			Controls.Add(lab);
			Controls.Add(tb);
			return tb;
		}

		private void BtnConvert_Click(object sender, EventArgs e)
		{
			// Every result is cleared first, so a failed parse never leaves outputs from an
			// earlier conversion on screen.
			foreach (TextBox tb in new TextBox[] { tbDegMinSec, tbDegMin, tbDeg, tbDecimal, tbUtm, tbMgrs, tbBack })
				tb.Text = "";

			Position pos;
			if (!Position.TryParse(tbInput.Text.Trim(), out pos))
			{
				labStatus.ForeColor = Color.Red;
				labStatus.Text = Lang.LocStr(cls, "Invalid position!", "Invalid position!");
				return;
			}

			tbDegMinSec.Text = pos.ToString(CoordFormat.DegMinSec);
			tbDegMin.Text = pos.ToString(CoordFormat.DegMin);
			tbDeg.Text = pos.ToString(CoordFormat.Deg);
			tbDecimal.Text = pos.ToString(CoordFormat.Decimal);
			UTM utm = pos.Utm();
			tbUtm.Text = utm.ToString(UTM.UtmFormat.UTM);
			tbMgrs.Text = utm.ToString(UTM.UtmFormat.MGRS_Spacy, 5);

			// The reverse check parses the UTM text as shown, so it includes the rounding of that
			// text form. If the text does not parse, tbBack stays empty while the status still
			// reads as converted.
			UTM back;
			if (UTM.TryParse(tbUtm.Text, out back))
				tbBack.Text = new Position(back.Lat(), back.Lng()).ToString(CoordFormat.Decimal);

			// The colour is reset because an earlier failed parse left it red.
			labStatus.ForeColor = Color.Black;
			labStatus.Text = Lang.LocStr(cls, "Converted.", "Converted.");
		}
	}
}
