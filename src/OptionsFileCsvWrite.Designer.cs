using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	partial class OptionsFileCsvWrite
	{
		private System.ComponentModel.IContainer components;
		private GroupBox gbSep;
		private RadioButton rbSepComma;
		private RadioButton rbSepSemicolon;
		private RadioButton rbSepTAB;
		private RadioButton rbSepManual;
		private TextBox tbSepStr;
		private GroupBox gbFormat;
		private CheckBox cbWithHeader;
		private CheckBox cbTimeUTC;
		private Label labNaString;
		private TextBox tbNaString;
		private Label labCulture;
		private ComboBox cbCulture;
		private Label labPosFormat;
		private ComboBox cbPosFormat;
		private GroupBox gbColMode;
		private RadioButton rbColAsDefined;
		private RadioButton rbColWithData;
		private RadioButton rbColShown;
		private RadioButton rbColGarmin;
		private TabControl tabControl1;
		private TabPage tpColumns;
		private CheckedListBox clbColumns;
		private Button btnUp;
		private Button btnDown;
		private TabPage tpFormats;
		private DataGridView dgvFormats;
		private DataGridViewTextBoxColumn colType;
		private DataGridViewTextBoxColumn colHeader;
		private DataGridViewTextBoxColumn colFormat;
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
			gbSep = new GroupBox();
			rbSepComma = new RadioButton();
			rbSepSemicolon = new RadioButton();
			rbSepTAB = new RadioButton();
			rbSepManual = new RadioButton();
			tbSepStr = new TextBox();
			gbFormat = new GroupBox();
			cbWithHeader = new CheckBox();
			cbTimeUTC = new CheckBox();
			labNaString = new Label();
			tbNaString = new TextBox();
			labCulture = new Label();
			cbCulture = new ComboBox();
			labPosFormat = new Label();
			cbPosFormat = new ComboBox();
			gbColMode = new GroupBox();
			rbColAsDefined = new RadioButton();
			rbColWithData = new RadioButton();
			rbColShown = new RadioButton();
			rbColGarmin = new RadioButton();
			tabControl1 = new TabControl();
			tpColumns = new TabPage();
			clbColumns = new CheckedListBox();
			btnUp = new Button();
			btnDown = new Button();
			tpFormats = new TabPage();
			dgvFormats = new DataGridView();
			colType = new DataGridViewTextBoxColumn();
			colHeader = new DataGridViewTextBoxColumn();
			colFormat = new DataGridViewTextBoxColumn();
			btnOK = new Button();
			btnCancel = new Button();
			gbSep.SuspendLayout();
			gbFormat.SuspendLayout();
			gbColMode.SuspendLayout();
			tabControl1.SuspendLayout();
			tpColumns.SuspendLayout();
			tpFormats.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(dgvFormats)).BeginInit();
			SuspendLayout();
			// 
			// gbSep
			// 
			gbSep.Controls.Add(rbSepComma);
			gbSep.Controls.Add(rbSepSemicolon);
			gbSep.Controls.Add(rbSepTAB);
			gbSep.Controls.Add(rbSepManual);
			gbSep.Controls.Add(tbSepStr);
			gbSep.Location = new Point(12, 12);
			gbSep.Name = "gbSep";
			gbSep.Size = new Size(290, 78);
			gbSep.TabIndex = 0;
			gbSep.TabStop = false;
			gbSep.Text = Lang.LocStr(cls, "Separator", "Separator");
			// 
			// rbSepComma
			// 
			rbSepComma.AutoSize = true;
			rbSepComma.Location = new Point(10, 22);
			rbSepComma.Name = "rbSepComma";
			rbSepComma.TabIndex = 0;
			rbSepComma.Text = Lang.LocStr(cls, "Comma", "Comma");
			// 
			// rbSepSemicolon
			// 
			rbSepSemicolon.AutoSize = true;
			rbSepSemicolon.Location = new Point(130, 22);
			rbSepSemicolon.Name = "rbSepSemicolon";
			rbSepSemicolon.TabIndex = 1;
			rbSepSemicolon.Text = Lang.LocStr(cls, "Semicolon", "Semicolon");
			// 
			// rbSepTAB
			// 
			rbSepTAB.AutoSize = true;
			rbSepTAB.Location = new Point(10, 48);
			rbSepTAB.Name = "rbSepTAB";
			rbSepTAB.TabIndex = 2;
			rbSepTAB.Text = Lang.LocStr(cls, "Tab", "Tab");
			// 
			// rbSepManual
			// 
			rbSepManual.Location = new Point(130, 48);
			rbSepManual.Name = "rbSepManual";
			rbSepManual.Size = new Size(70, 20);
			rbSepManual.TabIndex = 3;
			rbSepManual.Text = Lang.LocStr(cls, "Other", "Other");
			// 
			// tbSepStr
			// 
			tbSepStr.Location = new Point(205, 46);
			tbSepStr.Name = "tbSepStr";
			tbSepStr.Size = new Size(60, 20);
			tbSepStr.TabIndex = 4;
			// 
			// gbFormat
			// 
			gbFormat.Controls.Add(cbWithHeader);
			gbFormat.Controls.Add(cbTimeUTC);
			gbFormat.Controls.Add(labNaString);
			gbFormat.Controls.Add(tbNaString);
			gbFormat.Controls.Add(labCulture);
			gbFormat.Controls.Add(cbCulture);
			gbFormat.Controls.Add(labPosFormat);
			gbFormat.Controls.Add(cbPosFormat);
			gbFormat.Location = new Point(12, 96);
			gbFormat.Name = "gbFormat";
			gbFormat.Size = new Size(290, 160);
			gbFormat.TabIndex = 1;
			gbFormat.TabStop = false;
			gbFormat.Text = Lang.LocStr(cls, "Format", "Format");
			// 
			// cbWithHeader
			// 
			cbWithHeader.AutoSize = true;
			cbWithHeader.Location = new Point(10, 20);
			cbWithHeader.Name = "cbWithHeader";
			cbWithHeader.TabIndex = 0;
			cbWithHeader.Text = Lang.LocStr(cls, "Header line", "Header line");
			// 
			// cbTimeUTC
			// 
			cbTimeUTC.AutoSize = true;
			cbTimeUTC.Location = new Point(10, 44);
			cbTimeUTC.Name = "cbTimeUTC";
			cbTimeUTC.TabIndex = 1;
			cbTimeUTC.Text = Lang.LocStr(cls, "Times in UTC (else track time zone)", "Times in UTC (else track time zone)");
			// 
			// labNaString
			// 
			labNaString.AutoSize = true;
			labNaString.Location = new Point(10, 74);
			labNaString.Name = "labNaString";
			labNaString.Text = Lang.LocStr(cls, "Missing value", "Missing value");
			// 
			// tbNaString
			// 
			tbNaString.Location = new Point(110, 71);
			tbNaString.Name = "tbNaString";
			tbNaString.Size = new Size(168, 20);
			tbNaString.TabIndex = 2;
			// 
			// labCulture
			// 
			labCulture.AutoSize = true;
			labCulture.Location = new Point(10, 102);
			labCulture.Name = "labCulture";
			labCulture.Text = Lang.LocStr(cls, "Numbers", "Numbers");
			// 
			// cbCulture
			// 
			cbCulture.DisplayMember = "DisplayName";
			cbCulture.DropDownStyle = ComboBoxStyle.DropDownList;
			cbCulture.Location = new Point(110, 99);
			cbCulture.Name = "cbCulture";
			cbCulture.Size = new Size(168, 21);
			cbCulture.TabIndex = 3;
			// 
			// labPosFormat
			// 
			labPosFormat.AutoSize = true;
			labPosFormat.Location = new Point(10, 130);
			labPosFormat.Name = "labPosFormat";
			labPosFormat.Text = Lang.LocStr(cls, "Position format", "Position format");
			// 
			// cbPosFormat
			// 
			cbPosFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			cbPosFormat.Location = new Point(110, 127);
			cbPosFormat.Name = "cbPosFormat";
			cbPosFormat.Size = new Size(168, 21);
			cbPosFormat.TabIndex = 4;
			// 
			// gbColMode
			// 
			gbColMode.Controls.Add(rbColAsDefined);
			gbColMode.Controls.Add(rbColWithData);
			gbColMode.Controls.Add(rbColShown);
			gbColMode.Controls.Add(rbColGarmin);
			gbColMode.Location = new Point(12, 262);
			gbColMode.Name = "gbColMode";
			gbColMode.Size = new Size(290, 124);
			gbColMode.TabIndex = 2;
			gbColMode.TabStop = false;
			gbColMode.Text = Lang.LocStr(cls, "Columns written", "Columns written");
			// 
			// rbColAsDefined
			// 
			rbColAsDefined.AutoSize = true;
			rbColAsDefined.Location = new Point(10, 20);
			rbColAsDefined.Name = "rbColAsDefined";
			rbColAsDefined.TabIndex = 0;
			rbColAsDefined.Text = Lang.LocStr(cls, "Checked columns", "Checked columns");
			// 
			// rbColWithData
			// 
			rbColWithData.AutoSize = true;
			rbColWithData.Location = new Point(10, 44);
			rbColWithData.Name = "rbColWithData";
			rbColWithData.TabIndex = 1;
			rbColWithData.Text = Lang.LocStr(cls, "Checked columns holding data", "Checked columns holding data");
			// 
			// rbColShown
			// 
			rbColShown.AutoSize = true;
			rbColShown.Location = new Point(10, 68);
			rbColShown.Name = "rbColShown";
			rbColShown.TabIndex = 2;
			rbColShown.Text = Lang.LocStr(cls, "Columns shown in the track table", "Columns shown in the track table");
			// 
			// rbColGarmin
			// 
			rbColGarmin.AutoSize = true;
			rbColGarmin.Location = new Point(10, 92);
			rbColGarmin.Name = "rbColGarmin";
			rbColGarmin.TabIndex = 3;
			rbColGarmin.Text = Lang.LocStr(cls, "Garmin CSV", "Garmin CSV");
			// 
			// tabControl1
			// 
			tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tabControl1.Controls.Add(tpColumns);
			tabControl1.Controls.Add(tpFormats);
			tabControl1.Location = new Point(314, 12);
			tabControl1.Name = "tabControl1";
			tabControl1.SelectedIndex = 0;
			tabControl1.Size = new Size(374, 412);
			tabControl1.TabIndex = 3;
			// 
			// tpColumns
			// 
			tpColumns.Controls.Add(clbColumns);
			tpColumns.Controls.Add(btnUp);
			tpColumns.Controls.Add(btnDown);
			tpColumns.Location = new Point(4, 22);
			tpColumns.Name = "tpColumns";
			tpColumns.Size = new Size(366, 386);
			tpColumns.Padding = new Padding(3);
			tpColumns.TabIndex = 0;
			tpColumns.Text = Lang.LocStr(cls, "Column order", "Column order");
			tpColumns.UseVisualStyleBackColor = true;
			// 
			// clbColumns
			// 
			clbColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			clbColumns.CheckOnClick = true;
			clbColumns.IntegralHeight = false;
			clbColumns.Location = new Point(6, 6);
			clbColumns.Name = "clbColumns";
			clbColumns.Size = new Size(260, 370);
			clbColumns.TabIndex = 0;
			// 
			// btnUp
			// 
			btnUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnUp.Location = new Point(278, 6);
			btnUp.Name = "btnUp";
			btnUp.Size = new Size(80, 25);
			btnUp.TabIndex = 1;
			btnUp.Text = Lang.LocStr(cls, "Up", "Up");
			btnUp.UseVisualStyleBackColor = true;
			btnUp.Click += new EventHandler(btnUp_Click);
			// 
			// btnDown
			// 
			btnDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnDown.Location = new Point(278, 37);
			btnDown.Name = "btnDown";
			btnDown.Size = new Size(80, 25);
			btnDown.TabIndex = 2;
			btnDown.Text = Lang.LocStr(cls, "Down", "Down");
			btnDown.UseVisualStyleBackColor = true;
			btnDown.Click += new EventHandler(btnDown_Click);
			// 
			// tpFormats
			// 
			tpFormats.Controls.Add(dgvFormats);
			tpFormats.Location = new Point(4, 22);
			tpFormats.Name = "tpFormats";
			tpFormats.Size = new Size(366, 386);
			tpFormats.Padding = new Padding(3);
			tpFormats.TabIndex = 1;
			tpFormats.Text = Lang.LocStr(cls, "Header and format", "Header and format");
			tpFormats.UseVisualStyleBackColor = true;
			// 
			// dgvFormats
			// 
			dgvFormats.AllowUserToAddRows = false;
			dgvFormats.AllowUserToDeleteRows = false;
			dgvFormats.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dgvFormats.Columns.AddRange(new DataGridViewColumn[] { colType, colHeader, colFormat });
			dgvFormats.Dock = DockStyle.Fill;
			dgvFormats.Name = "dgvFormats";
			dgvFormats.RowHeadersVisible = false;
			dgvFormats.TabIndex = 0;
			// 
			// colType
			// 
			colType.HeaderText = Lang.LocStr(cls, "Column", "Column");
			colType.Name = "colType";
			colType.ReadOnly = true;
			colType.FillWeight = 40F;
			// 
			// colHeader
			// 
			colHeader.HeaderText = Lang.LocStr(cls, "Header", "Header");
			colHeader.Name = "colHeader";
			colHeader.FillWeight = 35F;
			// 
			// colFormat
			// 
			colFormat.HeaderText = Lang.LocStr(cls, "Format", "Format");
			colFormat.Name = "colFormat";
			colFormat.FillWeight = 25F;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Location = new Point(532, 433);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 25);
			btnOK.TabIndex = 4;
			btnOK.Text = Lang.LocStr(cls, "OK", "OK");
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += new EventHandler(btnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(613, 433);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 25);
			btnCancel.TabIndex = 5;
			btnCancel.Text = Lang.LocStr(cls, "Cancel", "Cancel");
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// OptionsFileCsvWrite
			// 
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(700, 470);
			Controls.Add(gbSep);
			Controls.Add(gbFormat);
			Controls.Add(gbColMode);
			Controls.Add(tabControl1);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			MinimizeBox = false;
			MinimumSize = new Size(620, 480);
			Name = "OptionsFileCsvWrite";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "CSV Export Options", "CSV Export Options");
			gbSep.ResumeLayout(false);
			gbSep.PerformLayout();
			gbFormat.ResumeLayout(false);
			gbFormat.PerformLayout();
			gbColMode.ResumeLayout(false);
			gbColMode.PerformLayout();
			tabControl1.ResumeLayout(false);
			tpColumns.ResumeLayout(false);
			tpFormats.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(dgvFormats)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
