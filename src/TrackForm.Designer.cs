namespace IXRIMEX
{
	partial class TrackForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem photoToolToolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem createKMZFileToolStripMenuItem1;
		private System.Windows.Forms.ToolStripComboBox cbPosFormat;
		private System.Windows.Forms.FlowLayoutPanel flpButtons;
		private System.Windows.Forms.Button btnReadFromDevice;
		private System.Windows.Forms.Button btnClearDataOnDevice;
		private System.Windows.Forms.Button btnOpenFile;
		private System.Windows.Forms.Button btnAddTrackFile;
		private System.Windows.Forms.Button btnFileSave;
		private System.Windows.Forms.Button btnFileSaveAs;
		private System.Windows.Forms.Button btnFileSaveAsAllTracks;
		private System.Windows.Forms.Button btnSaveAllTracksAsFiles;
		private System.Windows.Forms.Button btnFilter;
		private System.Windows.Forms.Button btnDeselectAll;
		private System.Windows.Forms.Button btnDeleteSelectedPoints;
		private System.Windows.Forms.Button btnAddItpBefore;
		private System.Windows.Forms.Button btnAddItpAfter;
		private System.Windows.Forms.Button btnSplitTrack;
		private System.Windows.Forms.Button btnAutoSplitTrack;
		private System.Windows.Forms.Button btnChangeAltitude;
		private System.Windows.Forms.Button btnCorrectTimestamps;
		private System.Windows.Forms.Button btnGuessTimezoneForTrack;
		private System.Windows.Forms.Button btnPhotoTool;
		private System.Windows.Forms.Button btnOptions;
		private System.Windows.Forms.Button btnCloseForm;
		private System.Windows.Forms.FlowLayoutPanel flpTrackInfo;
		private System.Windows.Forms.Label labTrackNo;
		private System.Windows.Forms.ComboBox cbTrackNo;
		private System.Windows.Forms.Label labTrackFilename;
		private System.Windows.Forms.TextBox tbTrackFilename;
		private System.Windows.Forms.TextBox tbTrackFormat;
		private System.Windows.Forms.Label labTrackComment;
		private System.Windows.Forms.TextBox tbTrackComment;
		private System.Windows.Forms.TextBox tbTrackCommentRemaining;
		private System.Windows.Forms.Label labTrackTZ;
		private System.Windows.Forms.TextBox tbTrackTZ;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.DataGridView dgvTrack;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private IXRIMEX.TrDisplay trDisplay;
		private IXRIMEX.AvZedGraphControl zg1;
		private IXRIMEX.AvGMControl avGMControl1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel tsStatusText;
		private System.Windows.Forms.ToolStripProgressBar tsProgressBar;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.photoToolToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.createKMZFileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.cbPosFormat = new System.Windows.Forms.ToolStripComboBox();
			this.flpButtons = new System.Windows.Forms.FlowLayoutPanel();
			this.btnReadFromDevice = new System.Windows.Forms.Button();
			this.btnClearDataOnDevice = new System.Windows.Forms.Button();
			this.btnOpenFile = new System.Windows.Forms.Button();
			this.btnAddTrackFile = new System.Windows.Forms.Button();
			this.btnFileSave = new System.Windows.Forms.Button();
			this.btnFileSaveAs = new System.Windows.Forms.Button();
			this.btnFileSaveAsAllTracks = new System.Windows.Forms.Button();
			this.btnSaveAllTracksAsFiles = new System.Windows.Forms.Button();
			this.btnFilter = new System.Windows.Forms.Button();
			this.btnDeselectAll = new System.Windows.Forms.Button();
			this.btnDeleteSelectedPoints = new System.Windows.Forms.Button();
			this.btnAddItpBefore = new System.Windows.Forms.Button();
			this.btnAddItpAfter = new System.Windows.Forms.Button();
			this.btnSplitTrack = new System.Windows.Forms.Button();
			this.btnAutoSplitTrack = new System.Windows.Forms.Button();
			this.btnChangeAltitude = new System.Windows.Forms.Button();
			this.btnCorrectTimestamps = new System.Windows.Forms.Button();
			this.btnGuessTimezoneForTrack = new System.Windows.Forms.Button();
			this.btnPhotoTool = new System.Windows.Forms.Button();
			this.btnOptions = new System.Windows.Forms.Button();
			this.btnCloseForm = new System.Windows.Forms.Button();
			this.flpTrackInfo = new System.Windows.Forms.FlowLayoutPanel();
			this.labTrackNo = new System.Windows.Forms.Label();
			this.cbTrackNo = new System.Windows.Forms.ComboBox();
			this.labTrackFilename = new System.Windows.Forms.Label();
			this.tbTrackFilename = new System.Windows.Forms.TextBox();
			this.tbTrackFormat = new System.Windows.Forms.TextBox();
			this.labTrackComment = new System.Windows.Forms.Label();
			this.tbTrackComment = new System.Windows.Forms.TextBox();
			this.tbTrackCommentRemaining = new System.Windows.Forms.TextBox();
			this.labTrackTZ = new System.Windows.Forms.Label();
			this.tbTrackTZ = new System.Windows.Forms.TextBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.dgvTrack = new System.Windows.Forms.DataGridView();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.trDisplay = new IXRIMEX.TrDisplay();
			this.zg1 = new IXRIMEX.AvZedGraphControl();
			this.avGMControl1 = new IXRIMEX.AvGMControl();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tsStatusText = new System.Windows.Forms.ToolStripStatusLabel();
			this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.menuStrip1.SuspendLayout();
			this.flpButtons.SuspendLayout();
			this.flpTrackInfo.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvTrack)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolsToolStripMenuItem,
			this.cbPosFormat});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1100, 27);
			this.menuStrip1.TabIndex = 0;
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.photoToolToolStripMenuItem1,
			this.createKMZFileToolStripMenuItem1});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Text = "Tools";
			// 
			// photoToolToolStripMenuItem1
			// 
			this.photoToolToolStripMenuItem1.Name = "photoToolToolStripMenuItem1";
			this.photoToolToolStripMenuItem1.Text = "Photo tool...";
			this.photoToolToolStripMenuItem1.Click += new System.EventHandler(this.photoToolToolStripMenuItem1_Click);
			// 
			// createKMZFileToolStripMenuItem1
			// 
			this.createKMZFileToolStripMenuItem1.Name = "createKMZFileToolStripMenuItem1";
			this.createKMZFileToolStripMenuItem1.Text = "Create KMZ file...";
			this.createKMZFileToolStripMenuItem1.Click += new System.EventHandler(this.createKMZFileToolStripMenuItem1_Click);
			// 
			// cbPosFormat
			// 
			this.cbPosFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPosFormat.Name = "cbPosFormat";
			this.cbPosFormat.Size = new System.Drawing.Size(140, 23);
			this.cbPosFormat.SelectedIndexChanged += new System.EventHandler(this.cbPosFormat_SelectedIndexChanged);
			// 
			// flpButtons
			// 
			this.flpButtons.AutoSize = true;
			this.flpButtons.Controls.Add(this.btnReadFromDevice);
			this.flpButtons.Controls.Add(this.btnClearDataOnDevice);
			this.flpButtons.Controls.Add(this.btnOpenFile);
			this.flpButtons.Controls.Add(this.btnAddTrackFile);
			this.flpButtons.Controls.Add(this.btnFileSave);
			this.flpButtons.Controls.Add(this.btnFileSaveAs);
			this.flpButtons.Controls.Add(this.btnFileSaveAsAllTracks);
			this.flpButtons.Controls.Add(this.btnSaveAllTracksAsFiles);
			this.flpButtons.Controls.Add(this.btnFilter);
			this.flpButtons.Controls.Add(this.btnDeselectAll);
			this.flpButtons.Controls.Add(this.btnDeleteSelectedPoints);
			this.flpButtons.Controls.Add(this.btnAddItpBefore);
			this.flpButtons.Controls.Add(this.btnAddItpAfter);
			this.flpButtons.Controls.Add(this.btnSplitTrack);
			this.flpButtons.Controls.Add(this.btnAutoSplitTrack);
			this.flpButtons.Controls.Add(this.btnChangeAltitude);
			this.flpButtons.Controls.Add(this.btnCorrectTimestamps);
			this.flpButtons.Controls.Add(this.btnGuessTimezoneForTrack);
			this.flpButtons.Controls.Add(this.btnPhotoTool);
			this.flpButtons.Controls.Add(this.btnOptions);
			this.flpButtons.Controls.Add(this.btnCloseForm);
			this.flpButtons.Dock = System.Windows.Forms.DockStyle.Top;
			this.flpButtons.Name = "flpButtons";
			this.flpButtons.TabIndex = 1;
			// 
			// btnReadFromDevice
			// 
			this.btnReadFromDevice.AutoSize = true;
			this.btnReadFromDevice.Name = "btnReadFromDevice";
			this.btnReadFromDevice.TabIndex = 0;
			this.btnReadFromDevice.Text = "Read from device";
			this.btnReadFromDevice.UseVisualStyleBackColor = true;
			this.btnReadFromDevice.Click += new System.EventHandler(this.BtnReadFromDevice_Click);
			// 
			// btnClearDataOnDevice
			// 
			this.btnClearDataOnDevice.AutoSize = true;
			this.btnClearDataOnDevice.Name = "btnClearDataOnDevice";
			this.btnClearDataOnDevice.TabIndex = 1;
			this.btnClearDataOnDevice.Text = "Clear device";
			this.btnClearDataOnDevice.UseVisualStyleBackColor = true;
			this.btnClearDataOnDevice.Click += new System.EventHandler(this.BtnClearDataOnDevice_Click);
			// 
			// btnOpenFile
			// 
			this.btnOpenFile.AutoSize = true;
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.TabIndex = 2;
			this.btnOpenFile.Text = "Open...";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new System.EventHandler(this.BtnOpenFile_Click);
			// 
			// btnAddTrackFile
			// 
			this.btnAddTrackFile.AutoSize = true;
			this.btnAddTrackFile.Name = "btnAddTrackFile";
			this.btnAddTrackFile.TabIndex = 3;
			this.btnAddTrackFile.Text = "Add...";
			this.btnAddTrackFile.UseVisualStyleBackColor = true;
			this.btnAddTrackFile.Click += new System.EventHandler(this.BtnOpenFile_Click);
			// 
			// btnFileSave
			// 
			this.btnFileSave.AutoSize = true;
			this.btnFileSave.Name = "btnFileSave";
			this.btnFileSave.TabIndex = 4;
			this.btnFileSave.Text = "Save";
			this.btnFileSave.UseVisualStyleBackColor = true;
			this.btnFileSave.Click += new System.EventHandler(this.BtnFileSave_Click);
			// 
			// btnFileSaveAs
			// 
			this.btnFileSaveAs.AutoSize = true;
			this.btnFileSaveAs.Name = "btnFileSaveAs";
			this.btnFileSaveAs.TabIndex = 5;
			this.btnFileSaveAs.Text = "Save as...";
			this.btnFileSaveAs.UseVisualStyleBackColor = true;
			this.btnFileSaveAs.Click += new System.EventHandler(this.BtnFileSaveAs_Click);
			// 
			// btnFileSaveAsAllTracks
			// 
			this.btnFileSaveAsAllTracks.AutoSize = true;
			this.btnFileSaveAsAllTracks.Name = "btnFileSaveAsAllTracks";
			this.btnFileSaveAsAllTracks.TabIndex = 6;
			this.btnFileSaveAsAllTracks.Text = "Save all tracks as...";
			this.btnFileSaveAsAllTracks.UseVisualStyleBackColor = true;
			this.btnFileSaveAsAllTracks.Click += new System.EventHandler(this.BtnFileSaveAs_Click);
			// 
			// btnSaveAllTracksAsFiles
			// 
			this.btnSaveAllTracksAsFiles.AutoSize = true;
			this.btnSaveAllTracksAsFiles.Name = "btnSaveAllTracksAsFiles";
			this.btnSaveAllTracksAsFiles.TabIndex = 7;
			this.btnSaveAllTracksAsFiles.Text = "Save tracks as files...";
			this.btnSaveAllTracksAsFiles.UseVisualStyleBackColor = true;
			this.btnSaveAllTracksAsFiles.Click += new System.EventHandler(this.BtnSaveAllTracksAsFiles);
			// 
			// btnFilter
			// 
			this.btnFilter.AutoSize = true;
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.TabIndex = 8;
			this.btnFilter.Text = "Filter/select...";
			this.btnFilter.UseVisualStyleBackColor = true;
			this.btnFilter.Click += new System.EventHandler(this.BtnFilter_Click);
			// 
			// btnDeselectAll
			// 
			this.btnDeselectAll.AutoSize = true;
			this.btnDeselectAll.Name = "btnDeselectAll";
			this.btnDeselectAll.TabIndex = 9;
			this.btnDeselectAll.Text = "Deselect all";
			this.btnDeselectAll.UseVisualStyleBackColor = true;
			this.btnDeselectAll.Click += new System.EventHandler(this.BtnDeselectAll_Click);
			// 
			// btnDeleteSelectedPoints
			// 
			this.btnDeleteSelectedPoints.AutoSize = true;
			this.btnDeleteSelectedPoints.Name = "btnDeleteSelectedPoints";
			this.btnDeleteSelectedPoints.TabIndex = 10;
			this.btnDeleteSelectedPoints.Text = "Delete selected";
			this.btnDeleteSelectedPoints.UseVisualStyleBackColor = true;
			this.btnDeleteSelectedPoints.Click += new System.EventHandler(this.BtnDeleteSelectedPoints_Click);
			// 
			// btnAddItpBefore
			// 
			this.btnAddItpBefore.AutoSize = true;
			this.btnAddItpBefore.Name = "btnAddItpBefore";
			this.btnAddItpBefore.TabIndex = 11;
			this.btnAddItpBefore.Text = "Insert before";
			this.btnAddItpBefore.UseVisualStyleBackColor = true;
			this.btnAddItpBefore.Click += new System.EventHandler(this.BtnAddItpBefore_Click);
			// 
			// btnAddItpAfter
			// 
			this.btnAddItpAfter.AutoSize = true;
			this.btnAddItpAfter.Name = "btnAddItpAfter";
			this.btnAddItpAfter.TabIndex = 12;
			this.btnAddItpAfter.Text = "Insert after";
			this.btnAddItpAfter.UseVisualStyleBackColor = true;
			this.btnAddItpAfter.Click += new System.EventHandler(this.BtnAddItpAfter_Click);
			// 
			// btnSplitTrack
			// 
			this.btnSplitTrack.AutoSize = true;
			this.btnSplitTrack.Name = "btnSplitTrack";
			this.btnSplitTrack.TabIndex = 13;
			this.btnSplitTrack.Text = "Split";
			this.btnSplitTrack.UseVisualStyleBackColor = true;
			this.btnSplitTrack.Click += new System.EventHandler(this.BtnSplitTrack_Click);
			// 
			// btnAutoSplitTrack
			// 
			this.btnAutoSplitTrack.AutoSize = true;
			this.btnAutoSplitTrack.Name = "btnAutoSplitTrack";
			this.btnAutoSplitTrack.TabIndex = 14;
			this.btnAutoSplitTrack.Text = "Auto-split...";
			this.btnAutoSplitTrack.UseVisualStyleBackColor = true;
			this.btnAutoSplitTrack.Click += new System.EventHandler(this.BtnAutoSplitTrack_Click);
			// 
			// btnChangeAltitude
			// 
			this.btnChangeAltitude.AutoSize = true;
			this.btnChangeAltitude.Name = "btnChangeAltitude";
			this.btnChangeAltitude.TabIndex = 15;
			this.btnChangeAltitude.Text = "Change altitude...";
			this.btnChangeAltitude.UseVisualStyleBackColor = true;
			this.btnChangeAltitude.Click += new System.EventHandler(this.BtnChangeAltitude_Click);
			// 
			// btnCorrectTimestamps
			// 
			this.btnCorrectTimestamps.AutoSize = true;
			this.btnCorrectTimestamps.Name = "btnCorrectTimestamps";
			this.btnCorrectTimestamps.TabIndex = 16;
			this.btnCorrectTimestamps.Text = "Correct timestamps...";
			this.btnCorrectTimestamps.UseVisualStyleBackColor = true;
			this.btnCorrectTimestamps.Click += new System.EventHandler(this.BtnCorrectTimestamps_Click);
			// 
			// btnGuessTimezoneForTrack
			// 
			this.btnGuessTimezoneForTrack.AutoSize = true;
			this.btnGuessTimezoneForTrack.Name = "btnGuessTimezoneForTrack";
			this.btnGuessTimezoneForTrack.TabIndex = 17;
			this.btnGuessTimezoneForTrack.Text = "Guess time zone";
			this.btnGuessTimezoneForTrack.UseVisualStyleBackColor = true;
			this.btnGuessTimezoneForTrack.Click += new System.EventHandler(this.BtnGuessTimezoneForTrack_Click);
			// 
			// btnPhotoTool
			// 
			this.btnPhotoTool.AutoSize = true;
			this.btnPhotoTool.Name = "btnPhotoTool";
			this.btnPhotoTool.TabIndex = 18;
			this.btnPhotoTool.Text = "Photo tool...";
			this.btnPhotoTool.UseVisualStyleBackColor = true;
			this.btnPhotoTool.Click += new System.EventHandler(this.BtnPhotoTool_Click);
			// 
			// btnOptions
			// 
			this.btnOptions.AutoSize = true;
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.TabIndex = 19;
			this.btnOptions.Text = "Options...";
			this.btnOptions.UseVisualStyleBackColor = true;
			this.btnOptions.Click += new System.EventHandler(this.BtnOptions_Click);
			// 
			// btnCloseForm
			// 
			this.btnCloseForm.AutoSize = true;
			this.btnCloseForm.Name = "btnCloseForm";
			this.btnCloseForm.TabIndex = 20;
			this.btnCloseForm.Text = "Close";
			this.btnCloseForm.UseVisualStyleBackColor = true;
			this.btnCloseForm.Click += new System.EventHandler(this.BtnCloseForm_Click);
			// 
			// flpTrackInfo
			// 
			this.flpTrackInfo.AutoSize = true;
			this.flpTrackInfo.Controls.Add(this.labTrackNo);
			this.flpTrackInfo.Controls.Add(this.cbTrackNo);
			this.flpTrackInfo.Controls.Add(this.labTrackFilename);
			this.flpTrackInfo.Controls.Add(this.tbTrackFilename);
			this.flpTrackInfo.Controls.Add(this.tbTrackFormat);
			this.flpTrackInfo.Controls.Add(this.labTrackComment);
			this.flpTrackInfo.Controls.Add(this.tbTrackComment);
			this.flpTrackInfo.Controls.Add(this.tbTrackCommentRemaining);
			this.flpTrackInfo.Controls.Add(this.labTrackTZ);
			this.flpTrackInfo.Controls.Add(this.tbTrackTZ);
			this.flpTrackInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.flpTrackInfo.Name = "flpTrackInfo";
			this.flpTrackInfo.TabIndex = 2;
			// 
			// labTrackNo
			// 
			this.labTrackNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labTrackNo.AutoSize = true;
			this.labTrackNo.Name = "labTrackNo";
			this.labTrackNo.Text = "Track:";
			// 
			// cbTrackNo
			// 
			this.cbTrackNo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTrackNo.Name = "cbTrackNo";
			this.cbTrackNo.Size = new System.Drawing.Size(60, 21);
			this.cbTrackNo.TabIndex = 0;
			this.cbTrackNo.SelectedIndexChanged += new System.EventHandler(this.cbTrackNo_SelectedIndexChanged);
			// 
			// labTrackFilename
			// 
			this.labTrackFilename.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labTrackFilename.AutoSize = true;
			this.labTrackFilename.Name = "labTrackFilename";
			this.labTrackFilename.Text = "File:";
			// 
			// tbTrackFilename
			// 
			this.tbTrackFilename.Name = "tbTrackFilename";
			this.tbTrackFilename.ReadOnly = true;
			this.tbTrackFilename.Size = new System.Drawing.Size(300, 20);
			this.tbTrackFilename.TabIndex = 1;
			// 
			// tbTrackFormat
			// 
			this.tbTrackFormat.Name = "tbTrackFormat";
			this.tbTrackFormat.ReadOnly = true;
			this.tbTrackFormat.Size = new System.Drawing.Size(60, 20);
			this.tbTrackFormat.TabIndex = 2;
			// 
			// labTrackComment
			// 
			this.labTrackComment.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labTrackComment.AutoSize = true;
			this.labTrackComment.Name = "labTrackComment";
			this.labTrackComment.Text = "Comment:";
			// 
			// tbTrackComment
			// 
			this.tbTrackComment.Name = "tbTrackComment";
			this.tbTrackComment.Size = new System.Drawing.Size(300, 20);
			this.tbTrackComment.TabIndex = 3;
			this.tbTrackComment.Leave += new System.EventHandler(this.tbComment_Leave);
			this.tbTrackComment.TextChanged += new System.EventHandler(this.tbComment_TextChanged);
			this.tbTrackComment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbComment_KeyDown);
			this.tbTrackComment.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbComment_KeyPress);
			// 
			// tbTrackCommentRemaining
			// 
			this.tbTrackCommentRemaining.Name = "tbTrackCommentRemaining";
			this.tbTrackCommentRemaining.ReadOnly = true;
			this.tbTrackCommentRemaining.Size = new System.Drawing.Size(40, 20);
			this.tbTrackCommentRemaining.TabIndex = 4;
			this.tbTrackCommentRemaining.TabStop = false;
			// 
			// labTrackTZ
			// 
			this.labTrackTZ.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labTrackTZ.AutoSize = true;
			this.labTrackTZ.Name = "labTrackTZ";
			this.labTrackTZ.Text = "UTC offset:";
			// 
			// tbTrackTZ
			// 
			this.tbTrackTZ.Name = "tbTrackTZ";
			this.tbTrackTZ.Size = new System.Drawing.Size(60, 20);
			this.tbTrackTZ.TabIndex = 5;
			this.tbTrackTZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbTZ_KeyDown);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.dgvTrack);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(1100, 560);
			this.splitContainer1.SplitterDistance = 500;
			this.splitContainer1.TabIndex = 3;
			// 
			// dgvTrack
			// 
			this.dgvTrack.AllowUserToAddRows = false;
			this.dgvTrack.AllowUserToDeleteRows = false;
			this.dgvTrack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvTrack.MultiSelect = true;
			this.dgvTrack.Name = "dgvTrack";
			this.dgvTrack.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvTrack.TabIndex = 0;
			this.dgvTrack.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvTrack_CellValuePushed);
			this.dgvTrack.SelectionChanged += new System.EventHandler(this.dgvTrack_SelectionChanged);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.avGMControl1);
			this.splitContainer2.Size = new System.Drawing.Size(596, 560);
			this.splitContainer2.SplitterDistance = 350;
			this.splitContainer2.TabIndex = 0;
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.trDisplay);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.zg1);
			this.splitContainer3.Size = new System.Drawing.Size(350, 560);
			this.splitContainer3.SplitterDistance = 300;
			this.splitContainer3.TabIndex = 0;
			// 
			// trDisplay
			// 
			this.trDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trDisplay.Name = "trDisplay";
			this.trDisplay.TabIndex = 0;
			// 
			// zg1
			// 
			this.zg1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zg1.Name = "zg1";
			this.zg1.TabIndex = 0;
			this.zg1.DoubleClick += new System.EventHandler(this.zg1_DoubleClick);
			// 
			// avGMControl1
			// 
			this.avGMControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.avGMControl1.Name = "avGMControl1";
			this.avGMControl1.TabIndex = 0;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsStatusText,
			this.tsProgressBar});
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.TabIndex = 4;
			// 
			// tsStatusText
			// 
			this.tsStatusText.Name = "tsStatusText";
			this.tsStatusText.Spring = true;
			this.tsStatusText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tsProgressBar
			// 
			this.tsProgressBar.Name = "tsProgressBar";
			this.tsProgressBar.Size = new System.Drawing.Size(150, 16);
			// 
			// TrackForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1100, 720);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.flpTrackInfo);
			this.Controls.Add(this.flpButtons);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "TrackForm";
			this.Text = "Track Tool";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TrackForm_FormClosed);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.flpButtons.ResumeLayout(false);
			this.flpButtons.PerformLayout();
			this.flpTrackInfo.ResumeLayout(false);
			this.flpTrackInfo.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvTrack)).EndInit();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
