namespace IXRIMEX
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnNmeaReset = new System.Windows.Forms.Button();
            this.tvNmea = new System.Windows.Forms.TreeView();
            this.labNmeaLogSize = new System.Windows.Forms.Label();
            this.nmeaRMC1 = new IXRIMEX.NmeaRMC();
            this.btnNmeaLog = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.labNmeaLogLines = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbComSpeed = new System.Windows.Forms.ComboBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tbInfoDevice = new System.Windows.Forms.TextBox();
            this.tbInfoInfo = new System.Windows.Forms.TextBox();
            this.tbInfoSerial = new System.Windows.Forms.TextBox();
            this.tbInfoLogStart = new System.Windows.Forms.TextBox();
            this.tbInfoLogEnd = new System.Windows.Forms.TextBox();
            this.tbInfoAreaEnd = new System.Windows.Forms.TextBox();
            this.tbInfoAreaStart = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbInfoCapacity = new System.Windows.Forms.TextBox();
            this.tbInfoHwVersion = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbInfoSwVersion = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbInfoLogVersion = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tbInfoMemoryID = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.tbInfoUsed = new System.Windows.Forms.TextBox();
            this.cmNMEA = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OwnWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.Poll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.EnableTemporary = new System.Windows.Forms.ToolStripMenuItem();
            this.DisableTemporary = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.EnablePermanent = new System.Windows.Forms.ToolStripMenuItem();
            this.DisablePermanent = new System.Windows.Forms.ToolStripMenuItem();
            this.label16 = new System.Windows.Forms.Label();
            this.tbInfoTrackpointsFree = new System.Windows.Forms.TextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mbButtonConsole = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.trackToolToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.waypointToolToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.screenDumpTooToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userLogSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.navigationSettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.sBASSettingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFirmwareUpgrade = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.commandToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mbAGPS = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.internalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uTMTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnReleaseNotes = new System.Windows.Forms.ToolStripMenuItem();
            this.mbCredits = new System.Windows.Forms.ToolStripMenuItem();
            this.TsBtnAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbFreeTime = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.labLogOverflow = new System.Windows.Forms.Label();
            this.tbInfoTrackpointsUsed = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pbLog = new System.Windows.Forms.PictureBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnSetDeviceName = new System.Windows.Forms.Button();
            this.btnSetDeviceInfo = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnGuessComPort = new System.Windows.Forms.Button();
            this.btnRefreshComPorts = new System.Windows.Forms.Button();
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.cmNMEA.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.btnNmeaReset);
            this.splitContainer2.Panel1.Controls.Add(this.tvNmea);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.labNmeaLogSize);
            this.splitContainer2.Panel2.Controls.Add(this.nmeaRMC1);
            this.splitContainer2.Panel2.Controls.Add(this.btnNmeaLog);
            this.splitContainer2.Panel2.Controls.Add(this.label19);
            this.splitContainer2.Panel2.Controls.Add(this.label18);
            this.splitContainer2.Panel2.Controls.Add(this.labNmeaLogLines);
            // 
            // btnNmeaReset
            // 
            resources.ApplyResources(this.btnNmeaReset, "btnNmeaReset");
            this.btnNmeaReset.Name = "btnNmeaReset";
            this.btnNmeaReset.UseVisualStyleBackColor = true;
            this.btnNmeaReset.Click += new System.EventHandler(this.btnNmeaReset_Click);
            // 
            // tvNmea
            // 
            resources.ApplyResources(this.tvNmea, "tvNmea");
            this.tvNmea.FullRowSelect = true;
            this.tvNmea.HideSelection = false;
            this.tvNmea.Name = "tvNmea";
            this.tvNmea.DoubleClick += new System.EventHandler(this.tvNmea_DoubleClick);
            this.tvNmea.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TvNmea_AfterSelect);
            this.tvNmea.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TvNmea_MouseDown);
            // 
            // labNmeaLogSize
            // 
            resources.ApplyResources(this.labNmeaLogSize, "labNmeaLogSize");
            this.labNmeaLogSize.Name = "labNmeaLogSize";
            // 
            // nmeaRMC1
            // 
            resources.ApplyResources(this.nmeaRMC1, "nmeaRMC1");
            this.nmeaRMC1.Name = "nmeaRMC1";
            // 
            // btnNmeaLog
            // 
            resources.ApplyResources(this.btnNmeaLog, "btnNmeaLog");
            this.btnNmeaLog.Name = "btnNmeaLog";
            this.btnNmeaLog.UseVisualStyleBackColor = true;
            this.btnNmeaLog.Click += new System.EventHandler(this.btnNmeaLog_Click);
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // labNmeaLogLines
            // 
            resources.ApplyResources(this.labNmeaLogLines, "labNmeaLogLines");
            this.labNmeaLogLines.Name = "labNmeaLogLines";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbComSpeed
            // 
            this.cbComSpeed.FormattingEnabled = true;
            this.cbComSpeed.Items.AddRange(new object[] {
            resources.GetString("cbComSpeed.Items"),
            resources.GetString("cbComSpeed.Items1"),
            resources.GetString("cbComSpeed.Items2"),
            resources.GetString("cbComSpeed.Items3"),
            resources.GetString("cbComSpeed.Items4"),
            resources.GetString("cbComSpeed.Items5"),
            resources.GetString("cbComSpeed.Items6"),
            resources.GetString("cbComSpeed.Items7")});
            resources.ApplyResources(this.cbComSpeed, "cbComSpeed");
            this.cbComSpeed.Name = "cbComSpeed";
            // 
            // btnOpen
            // 
            this.btnOpen.ForeColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.btnOpen, "btnOpen");
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.BtnOpen_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.ForeColor = System.Drawing.Color.Red;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbInfoDevice
            // 
            this.tbInfoDevice.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.tbInfoDevice, "tbInfoDevice");
            this.tbInfoDevice.Name = "tbInfoDevice";
            // 
            // tbInfoInfo
            // 
            this.tbInfoInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.tbInfoInfo, "tbInfoInfo");
            this.tbInfoInfo.Name = "tbInfoInfo";
            // 
            // tbInfoSerial
            // 
            this.tbInfoSerial.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoSerial, "tbInfoSerial");
            this.tbInfoSerial.Name = "tbInfoSerial";
            this.tbInfoSerial.ReadOnly = true;
            // 
            // tbInfoLogStart
            // 
            this.tbInfoLogStart.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoLogStart, "tbInfoLogStart");
            this.tbInfoLogStart.Name = "tbInfoLogStart";
            this.tbInfoLogStart.ReadOnly = true;
            // 
            // tbInfoLogEnd
            // 
            this.tbInfoLogEnd.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoLogEnd, "tbInfoLogEnd");
            this.tbInfoLogEnd.Name = "tbInfoLogEnd";
            this.tbInfoLogEnd.ReadOnly = true;
            // 
            // tbInfoAreaEnd
            // 
            this.tbInfoAreaEnd.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoAreaEnd, "tbInfoAreaEnd");
            this.tbInfoAreaEnd.Name = "tbInfoAreaEnd";
            this.tbInfoAreaEnd.ReadOnly = true;
            // 
            // tbInfoAreaStart
            // 
            this.tbInfoAreaStart.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoAreaStart, "tbInfoAreaStart");
            this.tbInfoAreaStart.Name = "tbInfoAreaStart";
            this.tbInfoAreaStart.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbInfoCapacity
            // 
            this.tbInfoCapacity.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoCapacity, "tbInfoCapacity");
            this.tbInfoCapacity.Name = "tbInfoCapacity";
            this.tbInfoCapacity.ReadOnly = true;
            // 
            // tbInfoHwVersion
            // 
            this.tbInfoHwVersion.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoHwVersion, "tbInfoHwVersion");
            this.tbInfoHwVersion.Name = "tbInfoHwVersion";
            this.tbInfoHwVersion.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbInfoSwVersion
            // 
            this.tbInfoSwVersion.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoSwVersion, "tbInfoSwVersion");
            this.tbInfoSwVersion.Name = "tbInfoSwVersion";
            this.tbInfoSwVersion.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // tbInfoLogVersion
            // 
            this.tbInfoLogVersion.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoLogVersion, "tbInfoLogVersion");
            this.tbInfoLogVersion.Name = "tbInfoLogVersion";
            this.tbInfoLogVersion.ReadOnly = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbInfoMemoryID
            // 
            this.tbInfoMemoryID.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoMemoryID, "tbInfoMemoryID");
            this.tbInfoMemoryID.Name = "tbInfoMemoryID";
            this.tbInfoMemoryID.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // tbInfoUsed
            // 
            this.tbInfoUsed.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoUsed, "tbInfoUsed");
            this.tbInfoUsed.Name = "tbInfoUsed";
            this.tbInfoUsed.ReadOnly = true;
            // 
            // cmNMEA
            // 
            this.cmNMEA.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OwnWindow,
            this.toolStripSeparator6,
            this.Poll,
            this.toolStripSeparator5,
            this.EnableTemporary,
            this.DisableTemporary,
            this.toolStripSeparator1,
            this.EnablePermanent,
            this.DisablePermanent});
            this.cmNMEA.Name = "cmNMEA";
            this.cmNMEA.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.cmNMEA.ShowImageMargin = false;
            resources.ApplyResources(this.cmNMEA, "cmNMEA");
            // 
            // OwnWindow
            // 
            this.OwnWindow.Name = "OwnWindow";
            resources.ApplyResources(this.OwnWindow, "OwnWindow");
            this.OwnWindow.Click += new System.EventHandler(this.OwnWindow_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // Poll
            // 
            this.Poll.Name = "Poll";
            resources.ApplyResources(this.Poll, "Poll");
            this.Poll.Click += new System.EventHandler(this.PollNMEA_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // EnableTemporary
            // 
            this.EnableTemporary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.EnableTemporary.Name = "EnableTemporary";
            resources.ApplyResources(this.EnableTemporary, "EnableTemporary");
            this.EnableTemporary.Click += new System.EventHandler(this.EnableTemporary_Click);
            // 
            // DisableTemporary
            // 
            this.DisableTemporary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DisableTemporary.Name = "DisableTemporary";
            resources.ApplyResources(this.DisableTemporary, "DisableTemporary");
            this.DisableTemporary.Click += new System.EventHandler(this.DisableTemporary_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // EnablePermanent
            // 
            this.EnablePermanent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.EnablePermanent.Name = "EnablePermanent";
            resources.ApplyResources(this.EnablePermanent, "EnablePermanent");
            this.EnablePermanent.Click += new System.EventHandler(this.EnablePermanent_Click);
            // 
            // DisablePermanent
            // 
            this.DisablePermanent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.DisablePermanent.Name = "DisablePermanent";
            resources.ApplyResources(this.DisablePermanent, "DisablePermanent");
            this.DisablePermanent.Click += new System.EventHandler(this.DisablePermanent_Click);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label16.Name = "label16";
            // 
            // tbInfoTrackpointsFree
            // 
            this.tbInfoTrackpointsFree.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoTrackpointsFree, "tbInfoTrackpointsFree");
            this.tbInfoTrackpointsFree.Name = "tbInfoTrackpointsFree";
            this.tbInfoTrackpointsFree.ReadOnly = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.deviceToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.internalToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mbButtonConsole});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // mbButtonConsole
            // 
            this.mbButtonConsole.Name = "mbButtonConsole";
            resources.ApplyResources(this.mbButtonConsole, "mbButtonConsole");
            this.mbButtonConsole.Click += new System.EventHandler(this.mbButtonConsole_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trackToolToolStripMenuItem1,
            this.waypointToolToolStripMenuItem1,
            this.screenDumpTooToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
            // 
            // trackToolToolStripMenuItem1
            // 
            this.trackToolToolStripMenuItem1.Name = "trackToolToolStripMenuItem1";
            resources.ApplyResources(this.trackToolToolStripMenuItem1, "trackToolToolStripMenuItem1");
            this.trackToolToolStripMenuItem1.Click += new System.EventHandler(this.BtnCmdMode_Click);
            // 
            // waypointToolToolStripMenuItem1
            // 
            this.waypointToolToolStripMenuItem1.Name = "waypointToolToolStripMenuItem1";
            resources.ApplyResources(this.waypointToolToolStripMenuItem1, "waypointToolToolStripMenuItem1");
            this.waypointToolToolStripMenuItem1.Click += new System.EventHandler(this.BtnPoiForm_Click);
            // 
            // screenDumpTooToolStripMenuItem
            // 
            this.screenDumpTooToolStripMenuItem.Name = "screenDumpTooToolStripMenuItem";
            resources.ApplyResources(this.screenDumpTooToolStripMenuItem, "screenDumpTooToolStripMenuItem");
            this.screenDumpTooToolStripMenuItem.Click += new System.EventHandler(this.screenDumpToolToolStripMenuItem_Click);
            // 
            // deviceToolStripMenuItem
            // 
            this.deviceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.userLogSettingsToolStripMenuItem,
            this.navigationSettingsToolStripMenuItem1,
            this.sBASSettingsToolStripMenuItem1,
            this.toolStripSeparator2,
            this.btnFirmwareUpgrade,
            this.toolStripSeparator4,
            this.commandToolToolStripMenuItem,
            this.mbAGPS});
            this.deviceToolStripMenuItem.Name = "deviceToolStripMenuItem";
            resources.ApplyResources(this.deviceToolStripMenuItem, "deviceToolStripMenuItem");
            // 
            // userLogSettingsToolStripMenuItem
            // 
            this.userLogSettingsToolStripMenuItem.Name = "userLogSettingsToolStripMenuItem";
            resources.ApplyResources(this.userLogSettingsToolStripMenuItem, "userLogSettingsToolStripMenuItem");
            this.userLogSettingsToolStripMenuItem.Click += new System.EventHandler(this.BtnLogForm_Click);
            // 
            // navigationSettingsToolStripMenuItem1
            // 
            this.navigationSettingsToolStripMenuItem1.Name = "navigationSettingsToolStripMenuItem1";
            resources.ApplyResources(this.navigationSettingsToolStripMenuItem1, "navigationSettingsToolStripMenuItem1");
            this.navigationSettingsToolStripMenuItem1.Click += new System.EventHandler(this.navigationSettingsToolStripMenuItem_Click);
            // 
            // sBASSettingsToolStripMenuItem1
            // 
            this.sBASSettingsToolStripMenuItem1.Name = "sBASSettingsToolStripMenuItem1";
            resources.ApplyResources(this.sBASSettingsToolStripMenuItem1, "sBASSettingsToolStripMenuItem1");
            this.sBASSettingsToolStripMenuItem1.Click += new System.EventHandler(this.sBASSettingsToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnFirmwareUpgrade
            // 
            this.btnFirmwareUpgrade.Name = "btnFirmwareUpgrade";
            resources.ApplyResources(this.btnFirmwareUpgrade, "btnFirmwareUpgrade");
            this.btnFirmwareUpgrade.Click += new System.EventHandler(this.btnFirmwareUpgrade_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // commandToolToolStripMenuItem
            // 
            this.commandToolToolStripMenuItem.Name = "commandToolToolStripMenuItem";
            resources.ApplyResources(this.commandToolToolStripMenuItem, "commandToolToolStripMenuItem");
            this.commandToolToolStripMenuItem.Click += new System.EventHandler(this.commandToolToolStripMenuItem_Click);
            // 
            // mbAGPS
            // 
            this.mbAGPS.Name = "mbAGPS";
            resources.ApplyResources(this.mbAGPS, "mbAGPS");
            this.mbAGPS.Click += new System.EventHandler(this.mbAssistNow_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // internalToolStripMenuItem
            // 
            this.internalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uTMTestToolStripMenuItem});
            this.internalToolStripMenuItem.Name = "internalToolStripMenuItem";
            resources.ApplyResources(this.internalToolStripMenuItem, "internalToolStripMenuItem");
            // 
            // uTMTestToolStripMenuItem
            // 
            this.uTMTestToolStripMenuItem.Name = "uTMTestToolStripMenuItem";
            resources.ApplyResources(this.uTMTestToolStripMenuItem, "uTMTestToolStripMenuItem");
            this.uTMTestToolStripMenuItem.Click += new System.EventHandler(this.UTMTest_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnReleaseNotes,
            this.mbCredits,
            this.TsBtnAbout});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // btnReleaseNotes
            // 
            this.btnReleaseNotes.Name = "btnReleaseNotes";
            resources.ApplyResources(this.btnReleaseNotes, "btnReleaseNotes");
            this.btnReleaseNotes.Click += new System.EventHandler(this.btnReleaseNotes_Click);
            // 
            // mbCredits
            // 
            this.mbCredits.Name = "mbCredits";
            resources.ApplyResources(this.mbCredits, "mbCredits");
            this.mbCredits.Click += new System.EventHandler(this.mbCredits_Click);
            // 
            // TsBtnAbout
            // 
            this.TsBtnAbout.Name = "TsBtnAbout";
            resources.ApplyResources(this.TsBtnAbout, "TsBtnAbout");
            this.TsBtnAbout.Click += new System.EventHandler(this.TsBtnAbout_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbFreeTime);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.labLogOverflow);
            this.groupBox1.Controls.Add(this.tbInfoTrackpointsUsed);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.pbLog);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.tbInfoUsed);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbInfoLogEnd);
            this.groupBox1.Controls.Add(this.tbInfoLogStart);
            this.groupBox1.Controls.Add(this.tbInfoAreaStart);
            this.groupBox1.Controls.Add(this.tbInfoAreaEnd);
            this.groupBox1.Controls.Add(this.tbInfoCapacity);
            this.groupBox1.Controls.Add(this.tbInfoTrackpointsFree);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbFreeTime
            // 
            this.tbFreeTime.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbFreeTime, "tbFreeTime");
            this.tbFreeTime.Name = "tbFreeTime";
            this.tbFreeTime.ReadOnly = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // labLogOverflow
            // 
            resources.ApplyResources(this.labLogOverflow, "labLogOverflow");
            this.labLogOverflow.ForeColor = System.Drawing.Color.Red;
            this.labLogOverflow.Name = "labLogOverflow";
            // 
            // tbInfoTrackpointsUsed
            // 
            this.tbInfoTrackpointsUsed.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.tbInfoTrackpointsUsed, "tbInfoTrackpointsUsed");
            this.tbInfoTrackpointsUsed.Name = "tbInfoTrackpointsUsed";
            this.tbInfoTrackpointsUsed.ReadOnly = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label15.Name = "label15";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pbLog
            // 
            resources.ApplyResources(this.pbLog, "pbLog");
            this.pbLog.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbLog.Name = "pbLog";
            this.pbLog.TabStop = false;
            this.pbLog.SizeChanged += new System.EventHandler(this.pbLog_SizeChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.btnSetDeviceName);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.btnSetDeviceInfo);
            this.tabPage1.Controls.Add(this.tbInfoInfo);
            this.tabPage1.Controls.Add(this.tbInfoDevice);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSetDeviceName
            // 
            resources.ApplyResources(this.btnSetDeviceName, "btnSetDeviceName");
            this.btnSetDeviceName.Name = "btnSetDeviceName";
            this.btnSetDeviceName.UseVisualStyleBackColor = true;
            this.btnSetDeviceName.Click += new System.EventHandler(this.BtnSetDeviceName_Click);
            // 
            // btnSetDeviceInfo
            // 
            resources.ApplyResources(this.btnSetDeviceInfo, "btnSetDeviceInfo");
            this.btnSetDeviceInfo.Name = "btnSetDeviceInfo";
            this.btnSetDeviceInfo.UseVisualStyleBackColor = true;
            this.btnSetDeviceInfo.Click += new System.EventHandler(this.BtnSetDeviceInfo_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tbInfoSerial);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.tbInfoLogVersion);
            this.tabPage2.Controls.Add(this.tbInfoHwVersion);
            this.tabPage2.Controls.Add(this.tbInfoMemoryID);
            this.tabPage2.Controls.Add(this.label13);
            this.tabPage2.Controls.Add(this.label12);
            this.tabPage2.Controls.Add(this.tbInfoSwVersion);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnGuessComPort);
            this.groupBox4.Controls.Add(this.btnRefreshComPorts);
            this.groupBox4.Controls.Add(this.cbComPort);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.cbComSpeed);
            this.groupBox4.Controls.Add(this.btnOpen);
            this.groupBox4.Controls.Add(this.btnClose);
            this.groupBox4.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // btnGuessComPort
            // 
            resources.ApplyResources(this.btnGuessComPort, "btnGuessComPort");
            this.btnGuessComPort.Name = "btnGuessComPort";
            this.btnGuessComPort.UseVisualStyleBackColor = true;
            this.btnGuessComPort.Click += new System.EventHandler(this.btnGuessComPort_Click);
            // 
            // btnRefreshComPorts
            // 
            resources.ApplyResources(this.btnRefreshComPorts, "btnRefreshComPorts");
            this.btnRefreshComPorts.Name = "btnRefreshComPorts";
            this.btnRefreshComPorts.UseVisualStyleBackColor = true;
            this.btnRefreshComPorts.Click += new System.EventHandler(this.btnRefreshComPorts_Click);
            // 
            // cbComPort
            // 
            this.cbComPort.FormattingEnabled = true;
            resources.ApplyResources(this.cbComPort, "cbComPort");
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.SelectedIndexChanged += new System.EventHandler(this.cbComPort_SelectedIndexChanged);
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.splitContainer2);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labStatus});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // labStatus
            // 
            this.labStatus.Name = "labStatus";
            resources.ApplyResources(this.labStatus, "labStatus");
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.cmNMEA.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLog)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbComSpeed;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbInfoDevice;
        private System.Windows.Forms.TextBox tbInfoInfo;
        private System.Windows.Forms.TextBox tbInfoSerial;
        private System.Windows.Forms.TextBox tbInfoLogStart;
        private System.Windows.Forms.TextBox tbInfoLogEnd;
        private System.Windows.Forms.TextBox tbInfoAreaEnd;
        private System.Windows.Forms.TextBox tbInfoAreaStart;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbInfoCapacity;
        private System.Windows.Forms.TextBox tbInfoHwVersion;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbInfoSwVersion;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbInfoLogVersion;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbInfoMemoryID;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbInfoUsed;
        private System.Windows.Forms.ContextMenuStrip cmNMEA;
        private System.Windows.Forms.ToolStripMenuItem EnablePermanent;
        private System.Windows.Forms.ToolStripMenuItem EnableTemporary;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem DisablePermanent;
        private System.Windows.Forms.ToolStripMenuItem DisableTemporary;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox tbInfoTrackpointsFree;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem trackToolToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem waypointToolToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem screenDumpTooToolStripMenuItem;
        private System.Windows.Forms.Button btnSetDeviceInfo;
        private System.Windows.Forms.ToolStripMenuItem internalToolStripMenuItem;
        private System.Windows.Forms.Button btnSetDeviceName;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem TsBtnAbout;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userLogSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem navigationSettingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem sBASSettingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem commandToolToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uTMTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem btnReleaseNotes;
        private System.Windows.Forms.ToolStripStatusLabel labStatus;
        private System.Windows.Forms.ComboBox cbComPort;
        private System.Windows.Forms.ToolStripMenuItem btnFirmwareUpgrade;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Button btnRefreshComPorts;
        private System.Windows.Forms.Button btnGuessComPort;
        private System.Windows.Forms.ToolStripMenuItem Poll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView tvNmea;
        private NmeaRMC nmeaRMC1;
        private System.Windows.Forms.ToolStripMenuItem OwnWindow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.PictureBox pbLog;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbInfoTrackpointsUsed;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label labLogOverflow;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ToolStripMenuItem mbCredits;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbFreeTime;
        private System.Windows.Forms.Button btnNmeaLog;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label labNmeaLogSize;
        private System.Windows.Forms.Label labNmeaLogLines;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button btnNmeaReset;
        private System.Windows.Forms.ToolStripMenuItem mbAGPS;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mbButtonConsole;
    }
}
