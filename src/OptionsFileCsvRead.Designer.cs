using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IXRIMEX
{
    partial class OptionsFileCsvRead
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbSepAutomatic;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton rbColumnAsDefined;
        private System.Windows.Forms.RadioButton rbColumnAll;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUP;
        private System.Windows.Forms.TextBox tbSepStr;
        private System.Windows.Forms.RadioButton rbSepManual;
        private System.Windows.Forms.RadioButton rbSepComma;
        private System.Windows.Forms.RadioButton rbSepSemicolon;
        private System.Windows.Forms.RadioButton rbSepTAB;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.DataGridView dgvColPats;
        private System.Windows.Forms.Button btnNewPattern;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox lbColSel;
        private System.Windows.Forms.ListBox lbColAvail;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudTzHours;
        private System.Windows.Forms.RadioButton rbTzManual;
        private System.Windows.Forms.RadioButton rbTzUTC;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudTzMinutes;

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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsFileCsvRead));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.nudTzMinutes = new System.Windows.Forms.NumericUpDown();
			this.nudTzHours = new System.Windows.Forms.NumericUpDown();
			this.rbTzManual = new System.Windows.Forms.RadioButton();
			this.rbTzUTC = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tbSepStr = new System.Windows.Forms.TextBox();
			this.rbSepManual = new System.Windows.Forms.RadioButton();
			this.rbSepComma = new System.Windows.Forms.RadioButton();
			this.rbSepSemicolon = new System.Windows.Forms.RadioButton();
			this.rbSepTAB = new System.Windows.Forms.RadioButton();
			this.rbSepAutomatic = new System.Windows.Forms.RadioButton();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.rbColumnAsDefined = new System.Windows.Forms.RadioButton();
			this.rbColumnAll = new System.Windows.Forms.RadioButton();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbColSel = new System.Windows.Forms.ListBox();
			this.lbColAvail = new System.Windows.Forms.ListBox();
			this.btnDel = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.btnUP = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.btnNewPattern = new System.Windows.Forms.Button();
			this.dgvColPats = new System.Windows.Forms.DataGridView();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTzMinutes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTzHours)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvColPats)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Font = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Font = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.AccessibleDescription = null;
			this.tabControl1.AccessibleName = null;
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.BackgroundImage = null;
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Font = null;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.AccessibleDescription = null;
			this.tabPage1.AccessibleName = null;
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.BackgroundImage = null;
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox5);
			this.tabPage1.Font = null;
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.nudTzMinutes);
			this.groupBox1.Controls.Add(this.nudTzHours);
			this.groupBox1.Controls.Add(this.rbTzManual);
			this.groupBox1.Controls.Add(this.rbTzUTC);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label4
			// 
			this.label4.AccessibleDescription = null;
			this.label4.AccessibleName = null;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Font = null;
			this.label4.Name = "label4";
			// 
			// label3
			// 
			this.label3.AccessibleDescription = null;
			this.label3.AccessibleName = null;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Font = null;
			this.label3.Name = "label3";
			// 
			// nudTzMinutes
			// 
			this.nudTzMinutes.AccessibleDescription = null;
			this.nudTzMinutes.AccessibleName = null;
			resources.ApplyResources(this.nudTzMinutes, "nudTzMinutes");
			this.nudTzMinutes.Font = null;
			this.nudTzMinutes.Maximum = new decimal(new int[] {
			59,
			0,
			0,
			0});
			this.nudTzMinutes.Name = "nudTzMinutes";
			// 
			// nudTzHours
			// 
			this.nudTzHours.AccessibleDescription = null;
			this.nudTzHours.AccessibleName = null;
			resources.ApplyResources(this.nudTzHours, "nudTzHours");
			this.nudTzHours.Font = null;
			this.nudTzHours.Maximum = new decimal(new int[] {
			13,
			0,
			0,
			0});
			this.nudTzHours.Minimum = new decimal(new int[] {
			13,
			0,
			0,
			-2147483648});
			this.nudTzHours.Name = "nudTzHours";
			// 
			// rbTzManual
			// 
			this.rbTzManual.AccessibleDescription = null;
			this.rbTzManual.AccessibleName = null;
			resources.ApplyResources(this.rbTzManual, "rbTzManual");
			this.rbTzManual.BackgroundImage = null;
			this.rbTzManual.Font = null;
			this.rbTzManual.Name = "rbTzManual";
			this.rbTzManual.UseVisualStyleBackColor = true;
			// 
			// rbTzUTC
			// 
			this.rbTzUTC.AccessibleDescription = null;
			this.rbTzUTC.AccessibleName = null;
			resources.ApplyResources(this.rbTzUTC, "rbTzUTC");
			this.rbTzUTC.BackgroundImage = null;
			this.rbTzUTC.Checked = true;
			this.rbTzUTC.Font = null;
			this.rbTzUTC.Name = "rbTzUTC";
			this.rbTzUTC.TabStop = true;
			this.rbTzUTC.UseVisualStyleBackColor = true;
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this.tbSepStr);
			this.groupBox2.Controls.Add(this.rbSepManual);
			this.groupBox2.Controls.Add(this.rbSepComma);
			this.groupBox2.Controls.Add(this.rbSepSemicolon);
			this.groupBox2.Controls.Add(this.rbSepTAB);
			this.groupBox2.Controls.Add(this.rbSepAutomatic);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// tbSepStr
			// 
			this.tbSepStr.AccessibleDescription = null;
			this.tbSepStr.AccessibleName = null;
			resources.ApplyResources(this.tbSepStr, "tbSepStr");
			this.tbSepStr.BackgroundImage = null;
			this.tbSepStr.Font = null;
			this.tbSepStr.Name = "tbSepStr";
			// 
			// rbSepManual
			// 
			this.rbSepManual.AccessibleDescription = null;
			this.rbSepManual.AccessibleName = null;
			resources.ApplyResources(this.rbSepManual, "rbSepManual");
			this.rbSepManual.BackgroundImage = null;
			this.rbSepManual.Font = null;
			this.rbSepManual.Name = "rbSepManual";
			this.rbSepManual.TabStop = true;
			this.rbSepManual.UseVisualStyleBackColor = true;
			// 
			// rbSepComma
			// 
			this.rbSepComma.AccessibleDescription = null;
			this.rbSepComma.AccessibleName = null;
			resources.ApplyResources(this.rbSepComma, "rbSepComma");
			this.rbSepComma.BackgroundImage = null;
			this.rbSepComma.Font = null;
			this.rbSepComma.Name = "rbSepComma";
			this.rbSepComma.UseVisualStyleBackColor = true;
			// 
			// rbSepSemicolon
			// 
			this.rbSepSemicolon.AccessibleDescription = null;
			this.rbSepSemicolon.AccessibleName = null;
			resources.ApplyResources(this.rbSepSemicolon, "rbSepSemicolon");
			this.rbSepSemicolon.BackgroundImage = null;
			this.rbSepSemicolon.Font = null;
			this.rbSepSemicolon.Name = "rbSepSemicolon";
			this.rbSepSemicolon.UseVisualStyleBackColor = true;
			// 
			// rbSepTAB
			// 
			this.rbSepTAB.AccessibleDescription = null;
			this.rbSepTAB.AccessibleName = null;
			resources.ApplyResources(this.rbSepTAB, "rbSepTAB");
			this.rbSepTAB.BackgroundImage = null;
			this.rbSepTAB.Checked = true;
			this.rbSepTAB.Font = null;
			this.rbSepTAB.Name = "rbSepTAB";
			this.rbSepTAB.TabStop = true;
			this.rbSepTAB.UseVisualStyleBackColor = true;
			// 
			// rbSepAutomatic
			// 
			this.rbSepAutomatic.AccessibleDescription = null;
			this.rbSepAutomatic.AccessibleName = null;
			resources.ApplyResources(this.rbSepAutomatic, "rbSepAutomatic");
			this.rbSepAutomatic.BackgroundImage = null;
			this.rbSepAutomatic.Font = null;
			this.rbSepAutomatic.Name = "rbSepAutomatic";
			this.rbSepAutomatic.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.AccessibleDescription = null;
			this.groupBox5.AccessibleName = null;
			resources.ApplyResources(this.groupBox5, "groupBox5");
			this.groupBox5.BackgroundImage = null;
			this.groupBox5.Controls.Add(this.rbColumnAsDefined);
			this.groupBox5.Controls.Add(this.rbColumnAll);
			this.groupBox5.Font = null;
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.TabStop = false;
			// 
			// rbColumnAsDefined
			// 
			this.rbColumnAsDefined.AccessibleDescription = null;
			this.rbColumnAsDefined.AccessibleName = null;
			resources.ApplyResources(this.rbColumnAsDefined, "rbColumnAsDefined");
			this.rbColumnAsDefined.BackgroundImage = null;
			this.rbColumnAsDefined.Font = null;
			this.rbColumnAsDefined.Name = "rbColumnAsDefined";
			this.rbColumnAsDefined.UseVisualStyleBackColor = true;
			// 
			// rbColumnAll
			// 
			this.rbColumnAll.AccessibleDescription = null;
			this.rbColumnAll.AccessibleName = null;
			resources.ApplyResources(this.rbColumnAll, "rbColumnAll");
			this.rbColumnAll.BackgroundImage = null;
			this.rbColumnAll.Checked = true;
			this.rbColumnAll.Font = null;
			this.rbColumnAll.Name = "rbColumnAll";
			this.rbColumnAll.TabStop = true;
			this.rbColumnAll.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.AccessibleDescription = null;
			this.tabPage2.AccessibleName = null;
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.BackgroundImage = null;
			this.tabPage2.Controls.Add(this.label2);
			this.tabPage2.Controls.Add(this.label1);
			this.tabPage2.Controls.Add(this.lbColSel);
			this.tabPage2.Controls.Add(this.lbColAvail);
			this.tabPage2.Controls.Add(this.btnDel);
			this.tabPage2.Controls.Add(this.btnAdd);
			this.tabPage2.Controls.Add(this.btnDown);
			this.tabPage2.Controls.Add(this.btnUP);
			this.tabPage2.Font = null;
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AccessibleDescription = null;
			this.label2.AccessibleName = null;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Font = null;
			this.label2.Name = "label2";
			// 
			// label1
			// 
			this.label1.AccessibleDescription = null;
			this.label1.AccessibleName = null;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Font = null;
			this.label1.Name = "label1";
			// 
			// lbColSel
			// 
			this.lbColSel.AccessibleDescription = null;
			this.lbColSel.AccessibleName = null;
			resources.ApplyResources(this.lbColSel, "lbColSel");
			this.lbColSel.BackgroundImage = null;
			this.lbColSel.Font = null;
			this.lbColSel.FormattingEnabled = true;
			this.lbColSel.Name = "lbColSel";
			this.lbColSel.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbColSel.DoubleClick += new System.EventHandler(this.lbColSel_DoubleClick);
			// 
			// lbColAvail
			// 
			this.lbColAvail.AccessibleDescription = null;
			this.lbColAvail.AccessibleName = null;
			resources.ApplyResources(this.lbColAvail, "lbColAvail");
			this.lbColAvail.BackgroundImage = null;
			this.lbColAvail.Font = null;
			this.lbColAvail.FormattingEnabled = true;
			this.lbColAvail.Name = "lbColAvail";
			this.lbColAvail.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbColAvail.Sorted = true;
			this.lbColAvail.DoubleClick += new System.EventHandler(this.lbColAvail_DoubleClick);
			// 
			// btnDel
			// 
			this.btnDel.AccessibleDescription = null;
			this.btnDel.AccessibleName = null;
			resources.ApplyResources(this.btnDel, "btnDel");
			this.btnDel.BackgroundImage = null;
			this.btnDel.Font = null;
			this.btnDel.Name = "btnDel";
			this.btnDel.UseVisualStyleBackColor = true;
			this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.AccessibleDescription = null;
			this.btnAdd.AccessibleName = null;
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.BackgroundImage = null;
			this.btnAdd.Font = null;
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDown
			// 
			this.btnDown.AccessibleDescription = null;
			this.btnDown.AccessibleName = null;
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.BackgroundImage = null;
			this.btnDown.Font = null;
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnUP
			// 
			this.btnUP.AccessibleDescription = null;
			this.btnUP.AccessibleName = null;
			resources.ApplyResources(this.btnUP, "btnUP");
			this.btnUP.BackgroundImage = null;
			this.btnUP.Font = null;
			this.btnUP.Name = "btnUP";
			this.btnUP.UseVisualStyleBackColor = true;
			this.btnUP.Click += new System.EventHandler(this.btnUP_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.AccessibleDescription = null;
			this.tabPage3.AccessibleName = null;
			resources.ApplyResources(this.tabPage3, "tabPage3");
			this.tabPage3.BackgroundImage = null;
			this.tabPage3.Controls.Add(this.btnNewPattern);
			this.tabPage3.Controls.Add(this.dgvColPats);
			this.tabPage3.Font = null;
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// btnNewPattern
			// 
			this.btnNewPattern.AccessibleDescription = null;
			this.btnNewPattern.AccessibleName = null;
			resources.ApplyResources(this.btnNewPattern, "btnNewPattern");
			this.btnNewPattern.BackgroundImage = null;
			this.btnNewPattern.Font = null;
			this.btnNewPattern.Name = "btnNewPattern";
			this.btnNewPattern.UseVisualStyleBackColor = true;
			this.btnNewPattern.Click += new System.EventHandler(this.btnNewPattern_Click);
			// 
			// dgvColPats
			// 
			this.dgvColPats.AccessibleDescription = null;
			this.dgvColPats.AccessibleName = null;
			resources.ApplyResources(this.dgvColPats, "dgvColPats");
			this.dgvColPats.BackgroundImage = null;
			this.dgvColPats.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvColPats.Font = null;
			this.dgvColPats.Name = "dgvColPats";
			// 
			// OptionsFileCsvRead
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Font = null;
			this.Icon = null;
			this.MinimizeBox = false;
			this.Name = "OptionsFileCsvRead";
			this.ShowIcon = false;
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTzMinutes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudTzHours)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvColPats)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
    }
}
