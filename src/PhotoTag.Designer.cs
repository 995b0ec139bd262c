using System.ComponentModel;
using System.Windows.Forms;

namespace IXRIMEX {
    partial class PhotoTag {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PhotoTag));
            this.lvFiles = new System.Windows.Forms.ListView();
            this.filename = new System.Windows.Forms.ColumnHeader();
            this.dateTime = new System.Windows.Forms.ColumnHeader();
            this.tp1 = new System.Windows.Forms.ColumnHeader();
            this.tp2 = new System.Windows.Forms.ColumnHeader();
            this.latitude = new System.Windows.Forms.ColumnHeader();
            this.longitude = new System.Windows.Forms.ColumnHeader();
            this.altitude = new System.Windows.Forms.ColumnHeader();
            this.datum = new System.Windows.Forms.ColumnHeader();
            this.width = new System.Windows.Forms.ColumnHeader();
            this.height = new System.Windows.Forms.ColumnHeader();
            this.ratio = new System.Windows.Forms.ColumnHeader();
            this.btnCalcPhotoPositions = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbDateTimeShift = new System.Windows.Forms.TextBox();
            this.btnCalcTimeShift = new System.Windows.Forms.Button();
            this.nupSyncPoint = new System.Windows.Forms.NumericUpDown();
            this.cbResolveMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTrackFileName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTrackComment = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbStartDate = new System.Windows.Forms.TextBox();
            this.tbEndDate = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbNumTrackPoints = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbNumWaypoints = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCreateKMZFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.closeToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateGPSEXIFTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeGPSEXIFTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cbPosFormat = new System.Windows.Forms.ToolStripComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pbSelectedPicture = new System.Windows.Forms.PictureBox();
            this.cbShowPicture = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupSyncPoint)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedPicture)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvFiles
            // 
            this.lvFiles.AllowColumnReorder = true;
            resources.ApplyResources(this.lvFiles, "lvFiles");
            this.lvFiles.Columns.AddRange(new ColumnHeader[] {
            this.filename,
            this.dateTime,
            this.tp1,
            this.tp2,
            this.latitude,
            this.longitude,
            this.altitude,
            this.datum,
            this.width,
            this.height,
            this.ratio});
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.GridLines = true;
            this.lvFiles.HideSelection = false;
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.UseCompatibleStateImageBehavior = false;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
            // 
            // filename
            // 
            resources.ApplyResources(this.filename, "filename");
            // 
            // dateTime
            // 
            resources.ApplyResources(this.dateTime, "dateTime");
            // 
            // tp1
            // 
            resources.ApplyResources(this.tp1, "tp1");
            // 
            // tp2
            // 
            resources.ApplyResources(this.tp2, "tp2");
            // 
            // latitude
            // 
            resources.ApplyResources(this.latitude, "latitude");
            // 
            // longitude
            // 
            resources.ApplyResources(this.longitude, "longitude");
            // 
            // altitude
            // 
            resources.ApplyResources(this.altitude, "altitude");
            // 
            // datum
            // 
            resources.ApplyResources(this.datum, "datum");
            // 
            // width
            // 
            resources.ApplyResources(this.width, "width");
            // 
            // height
            // 
            resources.ApplyResources(this.height, "height");
            // 
            // ratio
            // 
            resources.ApplyResources(this.ratio, "ratio");
            // 
            // btnCalcPhotoPositions
            // 
            resources.ApplyResources(this.btnCalcPhotoPositions, "btnCalcPhotoPositions");
            this.btnCalcPhotoPositions.Name = "btnCalcPhotoPositions";
            this.btnCalcPhotoPositions.UseVisualStyleBackColor = true;
            this.btnCalcPhotoPositions.Click += new System.EventHandler(this.BtnResolve_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tsProgressBar,
            this.tsStatusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tsProgressBar
            // 
            this.tsProgressBar.Name = "tsProgressBar";
            resources.ApplyResources(this.tsProgressBar, "tsProgressBar");
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.tsStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStatusLabel.Name = "tsStatusLabel";
            resources.ApplyResources(this.tsStatusLabel, "tsStatusLabel");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbDateTimeShift
            // 
            resources.ApplyResources(this.tbDateTimeShift, "tbDateTimeShift");
            this.tbDateTimeShift.Name = "tbDateTimeShift";
            // 
            // btnCalcTimeShift
            // 
            resources.ApplyResources(this.btnCalcTimeShift, "btnCalcTimeShift");
            this.btnCalcTimeShift.Name = "btnCalcTimeShift";
            this.btnCalcTimeShift.UseVisualStyleBackColor = true;
            this.btnCalcTimeShift.Click += new System.EventHandler(this.BtnSynchronise_Click);
            // 
            // nupSyncPoint
            // 
            resources.ApplyResources(this.nupSyncPoint, "nupSyncPoint");
            this.nupSyncPoint.Name = "nupSyncPoint";
            // 
            // cbResolveMode
            // 
            this.cbResolveMode.FormattingEnabled = true;
            this.cbResolveMode.Items.AddRange(new object[] {
            resources.GetString("cbResolveMode.Items"),
            resources.GetString("cbResolveMode.Items1")});
            resources.ApplyResources(this.cbResolveMode, "cbResolveMode");
            this.cbResolveMode.Name = "cbResolveMode";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbTrackFileName
            // 
            this.tbTrackFileName.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbTrackFileName, "tbTrackFileName");
            this.tbTrackFileName.Name = "tbTrackFileName";
            this.tbTrackFileName.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbTrackComment
            // 
            this.tbTrackComment.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbTrackComment, "tbTrackComment");
            this.tbTrackComment.Name = "tbTrackComment";
            this.tbTrackComment.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbStartDate
            // 
            this.tbStartDate.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbStartDate, "tbStartDate");
            this.tbStartDate.Name = "tbStartDate";
            this.tbStartDate.ReadOnly = true;
            // 
            // tbEndDate
            // 
            this.tbEndDate.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbEndDate, "tbEndDate");
            this.tbEndDate.Name = "tbEndDate";
            this.tbEndDate.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // tbNumTrackPoints
            // 
            this.tbNumTrackPoints.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbNumTrackPoints, "tbNumTrackPoints");
            this.tbNumTrackPoints.Name = "tbNumTrackPoints";
            this.tbNumTrackPoints.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbNumWaypoints
            // 
            this.tbNumWaypoints.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbNumWaypoints, "tbNumWaypoints");
            this.tbNumWaypoints.Name = "tbNumWaypoints";
            this.tbNumWaypoints.ReadOnly = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.actionsToolStripMenuItem,
            this.cbPosFormat});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.btnCreateKMZFile,
            this.toolStripSeparator3,
            this.closeToolToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // btnCreateKMZFile
            // 
            this.btnCreateKMZFile.Name = "btnCreateKMZFile";
            resources.ApplyResources(this.btnCreateKMZFile, "btnCreateKMZFile");
            this.btnCreateKMZFile.Click += new System.EventHandler(this.BtnCreateKMZ_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // closeToolToolStripMenuItem
            // 
            this.closeToolToolStripMenuItem.Name = "closeToolToolStripMenuItem";
            resources.ApplyResources(this.closeToolToolStripMenuItem, "closeToolToolStripMenuItem");
            this.closeToolToolStripMenuItem.Click += new System.EventHandler(this.closeToolToolStripMenuItem_Click);
            // 
            // actionsToolStripMenuItem
            // 
            this.actionsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.updateGPSEXIFTagsToolStripMenuItem,
            this.removeGPSEXIFTagsToolStripMenuItem});
            this.actionsToolStripMenuItem.Name = "actionsToolStripMenuItem";
            resources.ApplyResources(this.actionsToolStripMenuItem, "actionsToolStripMenuItem");
            // 
            // updateGPSEXIFTagsToolStripMenuItem
            // 
            this.updateGPSEXIFTagsToolStripMenuItem.Name = "updateGPSEXIFTagsToolStripMenuItem";
            resources.ApplyResources(this.updateGPSEXIFTagsToolStripMenuItem, "updateGPSEXIFTagsToolStripMenuItem");
            this.updateGPSEXIFTagsToolStripMenuItem.Click += new System.EventHandler(this.BtnWriteInfo_Click);
            // 
            // removeGPSEXIFTagsToolStripMenuItem
            // 
            this.removeGPSEXIFTagsToolStripMenuItem.Name = "removeGPSEXIFTagsToolStripMenuItem";
            resources.ApplyResources(this.removeGPSEXIFTagsToolStripMenuItem, "removeGPSEXIFTagsToolStripMenuItem");
            this.removeGPSEXIFTagsToolStripMenuItem.Click += new System.EventHandler(this.BtnRemoveGpsTags_Click);
            // 
            // cbPosFormat
            // 
            this.cbPosFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbPosFormat, "cbPosFormat");
            this.cbPosFormat.Name = "cbPosFormat";
            this.cbPosFormat.SelectedIndexChanged += new System.EventHandler(this.cbPosFormat_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbTrackFileName);
            this.groupBox1.Controls.Add(this.tbNumWaypoints);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbNumTrackPoints);
            this.groupBox1.Controls.Add(this.tbTrackComment);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbStartDate);
            this.groupBox1.Controls.Add(this.tbEndDate);
            this.groupBox1.Controls.Add(this.label5);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // pbSelectedPicture
            // 
            resources.ApplyResources(this.pbSelectedPicture, "pbSelectedPicture");
            this.pbSelectedPicture.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbSelectedPicture.Name = "pbSelectedPicture";
            this.pbSelectedPicture.TabStop = false;
            // 
            // cbShowPicture
            // 
            resources.ApplyResources(this.cbShowPicture, "cbShowPicture");
            this.cbShowPicture.Checked = true;
            this.cbShowPicture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowPicture.Name = "cbShowPicture";
            this.cbShowPicture.UseVisualStyleBackColor = true;
            this.cbShowPicture.CheckedChanged += new System.EventHandler(this.cbShowPicture_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.btnCalcTimeShift);
            this.groupBox2.Controls.Add(this.nupSyncPoint);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.BtnAddPictures_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.BtnClearPicList_Click);
            // 
            // PhotoTag
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCalcPhotoPositions);
            this.Controls.Add(this.tbDateTimeShift);
            this.Controls.Add(this.cbResolveMode);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbShowPicture);
            this.Controls.Add(this.pbSelectedPicture);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.lvFiles);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PhotoTag";
            this.ShowIcon = false;
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nupSyncPoint)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSelectedPicture)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ListView lvFiles;
        private ColumnHeader filename;
        private ColumnHeader dateTime;
        private ColumnHeader latitude;
        private ColumnHeader longitude;
        private ColumnHeader altitude;
        private ColumnHeader width;
        private ColumnHeader height;
        private ColumnHeader datum;
        private ColumnHeader tp1;
        private ColumnHeader tp2;
        private System.Windows.Forms.Button btnCalcPhotoPositions;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar tsProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbDateTimeShift;
        private System.Windows.Forms.Button btnCalcTimeShift;
        private System.Windows.Forms.NumericUpDown nupSyncPoint;
        private System.Windows.Forms.ComboBox cbResolveMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTrackFileName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbTrackComment;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbStartDate;
        private System.Windows.Forms.TextBox tbEndDate;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbNumTrackPoints;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbNumWaypoints;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeGPSEXIFTagsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateGPSEXIFTagsToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pbSelectedPicture;
        private System.Windows.Forms.CheckBox cbShowPicture;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ToolStripComboBox cbPosFormat;
        private System.Windows.Forms.ToolStripMenuItem btnCreateKMZFile;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ColumnHeader ratio;
    }
}
