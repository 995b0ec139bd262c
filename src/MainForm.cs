/*
 * Drives the main window of the logger tool: it picks a UI language, lists serial ports, opens and
 * closes the device connection, and shows the device's identity and log-memory layout. While
 * connected, each received line goes from DataReadyHandler through ShowText, which moves it onto
 * the UI thread, into UpdateNMEA. UpdateNMEA may append the line to a log file, updates shared
 * position values and records it in the tvNmea tree, keyed by sentence name. A one-second timer
 * recolors tree nodes by age and refreshes the detail panel and any detail windows, which all read
 * the same TvNmeaEntry objects. lockObject keeps message handling and the poll and enable/disable
 * commands sent to the device from overlapping. Child tool windows open through a static registry
 * keyed by form type, so only one of each non-modal tool is open at a time.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Resources;
using System.Collections.Generic;
using PublicDomain;
using System.Data;

namespace IXRIMEX
	{
	public partial class MainForm : Form
		{
        /// <summary>
        /// Device connection shared with every tool window opened from here; it is created once in
        /// the constructor and reused across open/close cycles.
        /// </summary>
        private EvmeTixDevice evmetix;
        /// <summary>
        /// Held by UpdateNMEA and by the poll and enable/disable handlers, so a device command and
        /// the processing of a received line never overlap.
        /// </summary>
        private object lockObject;
        /// <summary>
        /// Ticks every second to age node colors and refresh the detail views; it is started in
        /// MainForm_Load.
        /// </summary>
        private System.Windows.Forms.Timer tvNmeaTimer;
        /// <summary>
        /// The last info drawn by PbLogPaint, kept so the memory bar can be redrawn when pbLog is
        /// resized; it is null until the first read.
        /// </summary>
        private DeviceInfo savedDeviceInfo;
        /// <summary>
        /// Type key passed to Lang.LocStr for every localized string in this form.
        /// </summary>
        private static Type cls = typeof(MainForm);

        /// <summary>
        /// One timestamped line, kept for sentences whose history is listed (GPTXT and ERROR); the
        /// time is taken when the value is built.
        /// </summary>
        public struct TvNmeaMessage
            {
            public DateTime date;
            public string msg;
            public TvNmeaMessage(string msg)
                {
                this.date = DateTime.Now;
                this.msg = msg;
                }
            }

        /// <summary>
        /// Per-sentence state stored in a tree node's Tag and read by the detail panel and
        /// NmeaDetailForm windows. Because it is a class, all of them see the same instance that
        /// TvNmeaUpdateNode updates.
        /// </summary>
        public class TvNmeaEntry
            {
            public string name;
            /// <summary>
            /// DateTime.MinValue means no sentence of this kind has arrived since creation or the
            /// last reset; the timer then paints the node gray.
            /// </summary>
            public DateTime updated;
            public string msg;
            public List<TvNmeaMessage> messages;
            /// <summary>
            /// Set to false whenever the detail view must redraw the entry, for example on
            /// selection or on first arrival.
            /// </summary>
            public bool displayed;
            /// <summary>
            /// One slot per GSV page, holding the raw sentence of page n at index n-1; there are
            /// four slots, so pages beyond four are not stored.
            /// </summary>
            public string[] gsvMsgs;
            /// <summary>
            /// Passed to the device poll and enable/disable commands; an empty value disables those
            /// context-menu items for this node.
            /// </summary>
            public string nmeaPollStr;

            public TvNmeaEntry()
                {
                // The default name is the creation time; the other constructors overwrite it.
                this.name = DateTime.Now.ToString();
                this.updated = DateTime.MinValue;
                this.messages = new List<TvNmeaMessage>();
                this.msg = "";
                this.displayed = false;
                this.gsvMsgs = new string[4];
                this.nmeaPollStr = "";
                }
            public TvNmeaEntry(string name, string msg)
                : this()
                {
                this.name = name;
                this.msg = msg;
                // An entry built with an empty message counts as never received, so seeded nodes
                // start gray.
                this.updated = msg.Length > 0 ? DateTime.Now : DateTime.MinValue;
                }
            public TvNmeaEntry(string name,string msg, string pollStr) : this(name,msg)
                {
                this.nmeaPollStr = pollStr;
                }
            }

        /// <summary>
        /// Detail windows opened from the context menu; the timer refreshes the open ones and drops
        /// the disposed ones.
        /// </summary>
        private List<NmeaDetailForm> nmeaForms = new List<NmeaDetailForm>();

        /// <summary>
        /// Gray means never received, green is set on each arrival, and blue means no update came
        /// for more than two seconds.
        /// </summary>
        private Color tvNmeaColorNever = Color.Gray;
        private Color tvNmeaColorActive = Color.Green;
        private Color tvNmeaColorOld = Color.Blue;

        public MainForm()
			{
            // start: language settings
            String defLang = OptionManager.GetVal("Main", "Language", "Default");
            CultureInfo ci;
            if (defLang.Equals("Default",StringComparison.CurrentCultureIgnoreCase))
                {
                ci = CultureInfo.InstalledUICulture;
                }
            else
                {
                // If CreateSpecificCulture rejects the saved name, the current UI culture is used
                // instead.
                try
                    {
                    ci = CultureInfo.CreateSpecificCulture(defLang);
                    }
                catch
                    {
                    ci = CultureInfo.CurrentUICulture;
                    }
                }
            // Only German and English are kept, so any other culture becomes the specific culture
            // for en. For example, fr-FR becomes English, while de-AT stays as it is.
            if (!(ci.Name.StartsWith("de") || ci.Name.StartsWith("en")))
                {
                ci = CultureInfo.CreateSpecificCulture("en"); // def.-language
                }
            // Set before InitializeComponent because the layout code loads texts and sizes through
            // ComponentResourceManager for the current UI culture.
            Thread.CurrentThread.CurrentUICulture = ci;
            // end: language settings

            InitializeComponent();

            // show the current program version number
            this.Text += String.Format(" V{0} ({1})", Program.versionNumber,Program.versionDate);

            // create and initialize the GPS receiver object
            evmetix = new EvmeTixDevice();
            lockObject = new object();

            // When the device reports a cleared log, the info fields and memory bar are read again
            // so they show the emptied log.
            evmetix.clearLogCallback +=
                delegate (object sender, EventArgs e)
                    {
                    ReadAndUpdateDeviceInfo();
                    };
            }

        /// <summary>
        /// Runs once the controls exist: it fills the port and speed choices from saved options,
        /// puts the log controls into their idle state, creates the data folders and starts the
        /// refresh timer.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
            {
            // initialize the COM port list
            LoadComPortList();

            // load saved COM port speed
            string savedSpeed = OptionManager.GetVal("Main", "ComSpeed", "57600");
            // An unknown saved speed falls back to index 5. The speed actually shown is then
            // written back, so the stored option matches the list entry in use.
            int i = cbComSpeed.FindStringExact(savedSpeed);

            if (i < 0)
                {
                cbComSpeed.SelectedIndex = 5; // 57600
                }
            else
                {
                cbComSpeed.SelectedIndex = i;
                }

            OptionManager.SetVal("Main", "ComSpeed", cbComSpeed.Text);

            // No log is open yet, so passing true only sets the log button text, color and
            // counters to their idle state.
            NmeaLogToFile(true);
            btnNmeaLog.Enabled = false;

            btnSetDeviceName.Enabled = false;
            btnSetDeviceInfo.Enabled = false;
            this.labLogOverflow.Text = Lang.LocStr(cls,"No LOG Overflow","No LOG Overflow");
            this.labLogOverflow.ForeColor = Color.Green;

            // initialize directories to save received files like tracks, waypoints etc.
            CreateDirectories();

            // A Windows Forms timer raises Tick on the UI thread, so the callback can touch
            // controls directly.
            tvNmeaTimer = new System.Windows.Forms.Timer();
            tvNmeaTimer.Interval = 1000;
            tvNmeaTimer.Tick += new System.EventHandler(TvNmeaTimerCallback);
            tvNmeaTimer.Start();
			}

        #region COM Port Setup
        /// <summary>
        /// Rebuilds the port combobox from Utils.GetComPorts. Each row shows "port (device)" but
        /// binds the port name as SelectedValue, and the current choice is kept when possible.
        /// Called on load and by the refresh and guess buttons.
        /// </summary>
        private void LoadComPortList()
            {
            // create a data source for the combobox
            DataTable tblPorts = new DataTable("DtComPorts");

            tblPorts.Columns.Add(new DataColumn("ComDisplay", typeof(String)));
            tblPorts.Columns.Add(new DataColumn("ComValue", typeof(String)));
            tblPorts.Columns.Add(new DataColumn("ComDevName", typeof(String)));

            DataRow dr;
            foreach (Tuple<string, string> entry in Utils.GetComPorts())
                {
                dr = tblPorts.NewRow();
                dr["ComValue"] = entry.Value1;
                dr["ComDevName"] = entry.Value2;
                dr["ComDisplay"] = String.Format("{0} ({1})", entry.Value1, entry.Value2);
                tblPorts.Rows.Add(dr);
                }

            // save the current combobox value
            string selValue = (string)(cbComPort.SelectedValue);

            // load the table into the combobox
            cbComPort.DataSource = tblPorts;
            cbComPort.DisplayMember = "ComDisplay";
            cbComPort.ValueMember = "ComValue";

            // set the value to the previously saved value if it
            // is available.  Otherwise use the saved value from the
            // options
            if (selValue == null)
                {
                selValue = OptionManager.GetVal("Main", "ComPort", "COM9");
                }

            if (selValue != null)
                {
                cbComPort.SelectedValue = selValue;
                }
            else
                {
                cbComPort.SelectedIndex = 0;
                }

            // The choice in effect is stored right away, so the next start preselects it.
            OptionManager.SetVal("Main", "ComPort", (String)cbComPort.SelectedValue);
            }
        #endregion

        #region Create Directory structures if they do not exist
        /// <summary>
        /// Makes sure the base data folder and its fixed set of subfolders exist and records their
        /// paths in the options. The base defaults to a TMX folder under My Documents, and the GPX
        /// entry, for example, becomes &lt;base&gt;\GPX.
        /// </summary>
        private static void CreateDirectories()
            {
            // system-specific file location
            String baseDir = OptionManager.GetVal("Main", "BaseDir", System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + Path.DirectorySeparatorChar + "TMX");
            String[] dirIds = { "CSV", "GMP", "GPX", "HTM", "KMZ", "MARKER", "NMEA", "PKMZ", "PLT", "REPORT", "TEMP", "TK1", "TK2", "TK3", "TK4", "TXT" };

            // ensure directory exists
            if (!Directory.Exists(baseDir))
                {
                Directory.CreateDirectory(baseDir);
                }
            OptionManager.SetVal("Main", "BaseDir", baseDir); // save the base dir

            foreach (String dirId in dirIds)
                {
                // The stored value is read but then replaced, so every Dir option is rewritten to
                // a subfolder of the current base, and changing BaseDir moves them all.
                string dirName = OptionManager.GetVal("Main", "Dir" + dirId, baseDir + Path.DirectorySeparatorChar + dirId);

                // always use the sub-directory of the base dir
                dirName = baseDir + Path.DirectorySeparatorChar + dirId;

                // ensure directory exists
                if (!Directory.Exists(dirName))
                    {
                    Directory.CreateDirectory(dirName);
                    }
                OptionManager.SetVal("Main", "Dir" + dirId, dirName);
                }
            }
        #endregion

        #region GPS Functions
        /// <summary>
        /// Sets up and opens the port. The choices are saved and the data handler attached only
        /// after a successful open; a failed open or an exception returns before that. The device
        /// info is then read, the tree history cleared, and firmware upgrade disabled while
        /// connected.
        /// </summary>
        private void BtnOpen_Click(object sender, EventArgs e)
            {
            try
                {
                evmetix.SerDevice.SetComPort((String)cbComPort.SelectedValue, Convert.ToInt32(cbComSpeed.Text));
                if (evmetix.Open())
                    {
                    this.btnOpen.Enabled = false;
                    this.btnClose.Enabled = true;
                    OptionManager.SetVal("Main", "ComPort", (String)cbComPort.SelectedValue);
                    OptionManager.SetVal("Main", "ComSpeed", cbComSpeed.Text);
                    }
                else
                    {
                    MessageBox.Show(String.Format(Lang.LocStr(cls,"ERROR: cannot open device {0}!","ERROR: cannot open device {0}!"), (String)cbComPort.SelectedValue), Lang.LocStr(cls, "ERROR opening COM port", "ERROR opening COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                    }
                }
            catch (Exception exc)
                {
                MessageBox.Show(exc.Message);
                return;
                }

            // CloseEvmetixConnection pops this handler again, so the push and the pop must stay
            // paired.
            evmetix.PushDataHandler(DataReadyHandler);
            ReadAndUpdateDeviceInfo();
            TvNmeaReset();

            btnSetDeviceName.Enabled = true;
            btnSetDeviceInfo.Enabled = true;
            btnFirmwareUpgrade.Enabled = false; // disable firmware upgrade
            btnNmeaLog.Enabled = true;
            }

        /// <summary>
        /// Drains every line already available without blocking. Each line goes through ShowText,
        /// which moves processing onto the UI thread when this runs on another thread.
        /// </summary>
        private void DataReadyHandler()
            {
            String txt;

            while ((txt = evmetix.SerDevice.ReadLineNoWait()) != null)
                {
                ShowText(txt);
                }
            }

        private void ReadAndUpdateDeviceInfo()
            {
            try
                {
                // DoEvents lets the wait cursor appear before the blocking read, and finally
                // restores the cursor even if the read throws.
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                DeviceInfo devInfo = evmetix.ReadDeviceInfo();
                UpdateDeviceInfo(devInfo);
                }
            finally
                {
                this.Cursor = Cursors.Default;
                }
            }

        /// <summary>
        /// Undoes BtnOpen_Click in reverse order: it stops file logging, removes the data handler,
        /// closes the port and then restores the button states. Errors are only shown in a message
        /// box.
        /// </summary>
        private void CloseEvmetixConnection()
            {
            try
                {
                NmeaLogToFile(true);
                evmetix.PopDataHandler();
                evmetix.Close();
                btnNmeaLog.Enabled = false;
                btnSetDeviceName.Enabled = false;
                btnSetDeviceInfo.Enabled = false;
                btnOpen.Enabled = true;
                btnClose.Enabled = false;
                btnFirmwareUpgrade.Enabled = true;  // enable firmware upgrade
                }
            catch (Exception exc)
                {
                MessageBox.Show(exc.Message);
                }
            }

        private void BtnClose_Click(object sender, EventArgs e)
            {
            CloseEvmetixConnection();
            }
        #endregion

        #region Graphics/Icon/Symbol Extraction
        /// <summary>
        /// Draws the log memory as a bar scaled to pbLog's width, where a position p maps to x = (p
        /// - logAreaStart) / (logAreaEnd - logAreaStart) * width. For example, area 0..1000 with
        /// start 200, end 700 and width 100 gives start 20 and end 70. A null info leaves the
        /// current picture unchanged.
        /// </summary>
        private void PbLogPaint(DeviceInfo devInfo)
            {
            if (devInfo == null)
                {
                return;
                }
            savedDeviceInfo = devInfo;

            // Each redraw creates a new bitmap, so the previous one is disposed before it is
            // replaced.
            if (pbLog.Image != null)
                {
                pbLog.Image.Dispose();
                }

            pbLog.Image = new Bitmap(pbLog.Width, pbLog.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            using (Graphics g = Graphics.FromImage(pbLog.Image))
                {
                Rectangle pbRect = pbLog.ClientRectangle;
                g.FillRectangle(Brushes.White, pbRect);

                float start = ((float)(devInfo.logStart - devInfo.logAreaStart) / (float)(devInfo.logAreaEnd - devInfo.logAreaStart)) * pbRect.Width;
                float end = ((float)(devInfo.logEnd - devInfo.logAreaStart) / (float)(devInfo.logAreaEnd - devInfo.logAreaStart)) * pbRect.Width;

                // Green is painted after blue, so it covers everything from the end mark to the
                // right edge. When end lies before start (a wrapped log), the part left of start
                // is red instead.
                if (devInfo.logEnd >= devInfo.logStart)
                    {
                    g.FillRectangle(Brushes.Blue, pbRect.X + start, pbRect.Y, end, pbRect.Height);
                    g.FillRectangle(Brushes.Green, pbRect.X + end, pbRect.Y, pbRect.Width - end, pbRect.Height);
                    }
                else
                    {
                    g.FillRectangle(Brushes.Blue, pbRect.X + start, pbRect.Y, pbRect.Width - start, pbRect.Height);
                    g.FillRectangle(Brushes.Red, pbRect.X, pbRect.Y, start, pbRect.Height);
                    }
                }
            }

        /// <summary>
        /// Redraws at the new size from the last info; before any read that info is null and
        /// nothing is drawn.
        /// </summary>
        private void pbLog_SizeChanged(object sender, EventArgs e)
            {
            PbLogPaint(savedDeviceInfo);
            }

        /// <summary>
        /// Copies each DeviceInfo field to its text box and derives usage, overflow and remaining
        /// time. Called after opening, after writes and when the device reports a cleared log; null
        /// input is ignored.
        /// </summary>
        public void UpdateDeviceInfo(DeviceInfo devInfo)
            {
            if (devInfo == null)
                {
                return;
                }

            // device tab
            this.tbInfoDevice.Text = devInfo.name;
            this.tbInfoInfo.Text = devInfo.info;

            // version tab
            this.tbInfoSerial.Text = devInfo.serial;
            // "#,0" groups thousands by the current culture, so 1234567 shows as 1,234,567 in
            // English and as 1.234.567 in German.
            this.tbInfoLogStart.Text = devInfo.logStart.ToString("#,0");
            this.tbInfoLogEnd.Text = devInfo.logEnd.ToString("#,0");
            this.tbInfoAreaStart.Text = devInfo.logAreaStart.ToString("#,0");
            this.tbInfoAreaEnd.Text = devInfo.logAreaEnd.ToString("#,0");
            this.tbInfoCapacity.Text = devInfo.logCapacity.ToString("#,0");
            this.tbInfoUsed.Text = devInfo.logUsed.ToString("#,0");
            this.tbInfoHwVersion.Text = devInfo.hwVersion;
            this.tbInfoSwVersion.Text = devInfo.swVersion;
            this.tbInfoLogVersion.Text = devInfo.logVersion;
            this.tbInfoMemoryID.Text = devInfo.flashID;

            // The free percentage comes from the capacity and used counts; for example, capacity
            // 200000 and used 50000 give 75.00 free and 25.00 used.
            double freePct = (100d * (devInfo.logCapacity - devInfo.logUsed)) / devInfo.logCapacity;
            this.tbInfoTrackpointsUsed.Text = (100 - freePct).ToString("0.00");
            this.tbInfoTrackpointsUsed.ForeColor = Color.Blue;
            this.tbInfoTrackpointsFree.Text = freePct.ToString("0.00");
            this.tbInfoTrackpointsFree.ForeColor = Color.Green;

            // An end below the start means the log has wrapped around its area; this turns the
            // label and both position boxes red.
            bool logOverflow = devInfo.logEnd < devInfo.logStart;
            this.labLogOverflow.Text = logOverflow ? Lang.LocStr(cls, "LOG OVERFLOW", "LOG OVERFLOW") : Lang.LocStr(cls, "No LOG Overflow", "No LOG Overflow");
            this.labLogOverflow.ForeColor = logOverflow ? Color.Red : Color.Green;
            this.tbInfoLogStart.ForeColor = logOverflow ? Color.Red : Color.Black;
            this.tbInfoLogEnd.ForeColor = logOverflow ? Color.Red : Color.Black;
            // Each free entry counts as one second of logging, and whole days are folded into the
            // hours. For example, 90061 free entries give 1 day 1:01:01, shown as 25:01:01.
            TimeSpan freespan = TimeSpan.FromSeconds(devInfo.logCapacity - devInfo.logUsed);
            this.tbFreeTime.Text = String.Format("{0:00}:{1:00}:{2:00}", freespan.Days * 24 + freespan.Hours, freespan.Minutes, freespan.Seconds);
            this.PbLogPaint(devInfo);
            }

        #endregion

        /// <summary>
        /// Opens the track tool without blocking; if one is already open, it is brought forward
        /// instead of opening a second.
        /// </summary>
        private void BtnCmdMode_Click(object sender, EventArgs e)
            {
            if (MainForm.DialogActive(typeof(TrackForm)))
                {
                MainForm.DialogActivate(typeof(TrackForm));
                return;
                }

            TrackForm trackForm = new TrackForm(evmetix);
            MainForm.DialogShow(this, trackForm, false, typeof(TrackForm));
            }

        private void BtnLogForm_Click(object sender, EventArgs e)
            {
            if (MainForm.DialogActive(typeof(LogForm)))
                {
                MainForm.DialogActivate(typeof(LogForm));
                return;
                }

            LogForm logForm = new LogForm(evmetix);
            MainForm.DialogShow(this, logForm, false, typeof(LogForm));
            }

        #region tvNmea Support

        /// <summary>
        /// Seeds the tree with the known sentence names, each paired with its poll string. Names
        /// paired with an empty string (ERROR, IISMD, GPTXT) cannot be polled or switched. Existing
        /// nodes are kept, so a repeated call adds only the missing names.
        /// </summary>
        void TvNmeaInit()
            {
            Dictionary<string, string> names = new Dictionary<string, string>();
            names.Add("ERROR", "");
            names.Add("IISMD", "");
            names.Add("GPRMC", "RMC");
            names.Add("GPGGA", "GGA");
            names.Add("GPGSA", "GSA");
            names.Add("GPGSV", "GSV");
            names.Add("GPTXT", "");
            names.Add("GPVTG", "VTG");
            names.Add("GPGLL", "GLL");
            names.Add("GPZDA", "ZDA");
            names.Add("GPGRS", "GRS");
            names.Add("GPGST", "GST");
            names.Add("GPDTM", "DTM");
            names.Add("GPGBS", "GBS");

            foreach (String key in names.Keys)
                {
                if (!tvNmea.Nodes.ContainsKey(key))
                    {
                    TreeNode tNode = new TreeNode(key);
                    tNode.Name = key;
                    TvNmeaEntry tvNmeaEntry = new TvNmeaEntry(tNode.Name, "", names[key]);
                    tNode.Tag = tvNmeaEntry;
                    tNode.ForeColor = tvNmeaColorNever;
                    tvNmea.Nodes.Add(tNode);
                    }
                }
            }

        /// <summary>
        /// Shows the node's entry in the embedded detail panel, or clears the panel when the node
        /// has no entry.
        /// </summary>
        void TvNmeaShowDetails(TreeNode tNode)
            {
            if (tNode == null || tNode.Tag == null || !(tNode.Tag is TvNmeaEntry))
                {
                this.nmeaRMC1.Clear();
                return;
                }
            TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
            this.nmeaRMC1.Display(tvNmeaEntry);
            }


        private void TvNmea_AfterSelect(Object sender, TreeViewEventArgs e)
            {
            TreeNode tNode = this.tvNmea.SelectedNode;

            // mark the selected node as not yet displayed
            // so that its details get refreshed
            if (tNode != null && tNode.Tag != null && tNode.Tag is TvNmeaEntry)
                {
                TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                tvNmeaEntry.displayed = false;
                }

            this.TvNmeaShowDetails(tNode);
            }

        /// <summary>
        /// On a right-click, the node under the pointer becomes the selection first, because the
        /// menu handlers read tvNmea.SelectedNode. Items are looked up by name, so the menu items
        /// must stay named Poll, EnableTemporary, DisableTemporary, EnablePermanent and
        /// DisablePermanent.
        /// </summary>
        private void TvNmea_MouseDown(object sender, MouseEventArgs e)
            {
            TreeView tv = (TreeView)sender;
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right)
                {
                TreeNode tNode = tv.GetNodeAt(e.X, e.Y);
                tv.SelectedNode = tNode;

                if ((tNode == null) || (tNode.Tag == null) || !(tNode.Tag is TvNmeaEntry))
                    {
                    return;
                    }

                TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;

                // A node without a poll string gets the menu with only the own-window item usable.
                if (tvNmeaEntry.nmeaPollStr.Length <= 0)
                    {
                    this.cmNMEA.Items["Poll"].Enabled = false;
                    this.cmNMEA.Items["EnableTemporary"].Enabled = false;
                    this.cmNMEA.Items["DisableTemporary"].Enabled = false;
                    this.cmNMEA.Items["EnablePermanent"].Enabled = false;
                    this.cmNMEA.Items["DisablePermanent"].Enabled = false;
                    }
                else
                    {
                    this.cmNMEA.Items["Poll"].Enabled = true;
                    this.cmNMEA.Items["EnableTemporary"].Enabled = true;
                    this.cmNMEA.Items["DisableTemporary"].Enabled = true;
                    this.cmNMEA.Items["EnablePermanent"].Enabled = true;
                    this.cmNMEA.Items["DisablePermanent"].Enabled = true;
                    }

                this.cmNMEA.Show(tv, e.Location);
                }
            }

        /// <summary>
        /// Walks the whole tree once per tick and recolors each node by age; green is never set
        /// here, only by incoming sentences. With the two-second limit, an entry updated at time t
        /// turns blue on the first tick later than t + 2 s.
        /// </summary>
        void TvNmeaTimerRecursive(TreeNodeCollection tNodes,DateTime date)
            {
            int refreshDelta = 2;
            List<TreeNode> removeNodes = new List<TreeNode>();

            foreach (TreeNode tNode in tNodes)
                {
                if (tNode.Tag != null && tNode.Tag is TvNmeaEntry)
                    {
                    TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                    if (tvNmeaEntry.updated == DateTime.MinValue)
                        {
                        tNode.ForeColor = tvNmeaColorNever;
                        }
                    else if (date > tvNmeaEntry.updated.AddSeconds(refreshDelta))
                        {
                        tNode.ForeColor = tvNmeaColorOld;
                        }
                    if (tNode.Nodes.Count > 0)
                        {
                        TvNmeaTimerRecursive(tNode.Nodes,date);
                        }
                    }
                }

            foreach (TreeNode tNode in removeNodes)
                {
                tNodes.Remove(tNode);
                }
            }

        /// <summary>
        /// Each tick refreshes the colors, the embedded panel for the selected node and every open
        /// detail window.
        /// </summary>
        private void TvNmeaTimerCallback(Object sender, EventArgs e)
            {
            DateTime date = DateTime.Now;
            this.TvNmeaTimerRecursive(this.tvNmea.Nodes, date);
            if (tvNmea.SelectedNode != null)
                {
                TvNmeaShowDetails(tvNmea.SelectedNode);
                }

            // Disposed windows are collected first and removed after the loop, because a List
            // cannot be changed while foreach runs over it.
            List<NmeaDetailForm> removedForms = new List<NmeaDetailForm>();

            foreach (NmeaDetailForm form in this.nmeaForms)
                {
                if (!form.IsDisposed)
                    {
                    form.Display();
                    }
                else
                    {
                    removedForms.Add(form);
                    }
                }

            foreach (NmeaDetailForm form in removedForms)
                {
                nmeaForms.Remove(form);
                }
            }

        /// <summary>
        /// recursively search Tree nodes collection for a specific node with the key attribute set to key
        /// </summary>
        TreeNode TvFindNode(TreeNodeCollection tNodes, String key)
            {
            // Depth-first search: each node is checked before its children, and the first match
            // wins; null means no node has that name.
            foreach (TreeNode tNode in tNodes)
                {
                if (tNode.Name.Equals(key))
                    {
                    return tNode;
                    }
                TreeNode tResult = TvFindNode(tNode.Nodes, key);
                if (tResult != null)
                    {
                    return tResult;
                    }
                }
            return null;
            }

        /// <summary>
        /// find NMEA node (and create one if necessary)
        /// then update its data
        /// </summary>
        TreeNode TvNmeaUpdateNode(string key, String s,string[] fields)
            {
            // Three cases: an existing node is updated in place, a numbered GSV page such as
            // GPGSV2 gets a new child under GPGSV, and any other unknown name becomes a new
            // top-level node.
            TreeNode tNode = this.TvFindNode(this.tvNmea.Nodes, key);
            if (tNode != null)
                {
                if (tNode.Tag == null)
                    {
                    tNode.Tag = new TvNmeaEntry(key, s);
                    }
                else
                    {
                    TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                    // The first arrival after creation or a reset forces the detail view to redraw
                    // this entry.
                    if (tvNmeaEntry.updated == DateTime.MinValue)
                        {
                        tvNmeaEntry.displayed = false; // record has been updated so re-display it
                        }
                    tvNmeaEntry.updated = DateTime.Now;
                    tvNmeaEntry.msg = s;
                    }
                }
            else if (key.StartsWith("GPGSV") && (!key.Equals("GPGSV")))
                {
                // handle GPGSV pages - named GPGSV1, GPGSV2, ...
                // the GPGSV node is the parent node, the children are the different pages
                String strPageNo = key.Replace("GPGSV", "");
                int iPageNo;
                if (int.TryParse(strPageNo, out iPageNo))
                    {
                    TreeNode tParent = this.TvFindNode(this.tvNmea.Nodes, "GPGSV");
                    if (tParent != null)
                        {
                        tNode = new TreeNode(key);
                        tNode.Text = Lang.LocStr(cls, "GPGSV Page ","GPGSV Page ") + strPageNo;
                        tNode.Name = key;
                        tNode.Tag = new TvNmeaEntry(key, s);
                        // Page n is inserted at index n-1, limited to the child count. For
                        // example, page 3 arriving when only page 1 exists goes to index 1, right
                        // after page 1.
                        int iInsertNode = Math.Max(0, iPageNo - 1);
                        if (iInsertNode > tParent.Nodes.Count)
                            {
                            iInsertNode = tParent.Nodes.Count;
                            }
                        tParent.Nodes.Insert(iInsertNode, tNode);
                        }
                    }
                }
            else
                {
                tNode = new TreeNode(key);
                tNode.Text = key;
                tNode.Name = key;
                tNode.Tag = new TvNmeaEntry(key, s);
                this.tvNmea.Nodes.Add(tNode);
                }

            // Marked green here; the timer turns it blue later if no newer update arrives.
            tNode.ForeColor = tvNmeaColorActive;


            // GPTXT and ERROR keep every message with its time, in addition to the latest one in
            // msg.
            if (key.Equals("GPTXT") || key.Equals("ERROR"))
                {
                TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                tvNmeaEntry.messages.Add(new TvNmeaMessage(s));
                }
            else if (key.Equals("GPGSV") && tNode.Name.Equals("GPGSV"))
                {
                // fields[1] is the page count and fields[2] the page number. For example,
                // $GPGSV,3,2,... stores the sentence in slot 1 and clears slot 3, so pages left from
                // a longer earlier cycle disappear. A count outside 1..4 becomes 0, which clears
                // every slot.
                TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                int totalMsgs;
                if (!int.TryParse(fields[1], out totalMsgs))
                    {
                    totalMsgs = 0;
                    }
                else
                    {
                    totalMsgs = ((totalMsgs >= 1) && (totalMsgs <= tvNmeaEntry.gsvMsgs.Length)) ? totalMsgs : 0;
                    }

                int msgID;
                if (!int.TryParse(fields[2], out msgID))  // 1..4
                    {
                    msgID = -1;
                    }
                if ((msgID >= 1) && (msgID <= tvNmeaEntry.gsvMsgs.Length))
                    {
                    tvNmeaEntry.gsvMsgs[msgID - 1] = s;
                    }
                for (int i = totalMsgs; i < tvNmeaEntry.gsvMsgs.Length; i++)
                    {
                    tvNmeaEntry.gsvMsgs[i] = "";
                    }
                }

            return tNode;
            }

        /// <summary>
        /// update entry in TreeView with name (if doesnt exist - create it)
        /// every NMEA msg is kept in a seperate node's Tag attribute record 'msg'
        /// every 'time' message will update this node's 'updated' node (and update correspondig, different, sub-entries in short time)
        /// some messages will also update the 'messeges' sub-entries
        /// every detailed entry is only updated ('displayed') once
        /// text coloring tells wether message is hasnt been updated ever, or is current or old
        /// </summary>
        void TvNmeaUpdate(String s)
            {
            // The tree is seeded lazily on the first sentence, so the known names appear only once
            // data flows.
            if (this.tvNmea.Nodes.Count <= 0)
                {
                TvNmeaInit();
                }

            // remove '$' char and the final 3 chars (checksum '*hh')
            string payload = s.Substring(1, s.Length - 4);
            // For example, $GPGSV,3,2,11,...*hh becomes the fields GPGSV, 3, 2, 11, ...; the first
            // field is the node key.
            string[] fields = payload.Split(new char[] { ',' });
            String key = fields[0];

            // update the node
            TvNmeaUpdateNode(key, s, fields);

            // A GSV sentence updates both the GPGSV parent, which holds all pages, and the child
            // for its own page, keyed GPGSV plus the page number.
            if (key.Equals("GPGSV"))
                {
                // update the corresponding 'page'
                TvNmeaUpdateNode(key + fields[2], s, fields);
                }

            }

        /// <summary>
        /// Clears the history and marks every entry as never received but keeps the nodes, so the
        /// tree layout survives a reset. Recursion only goes below nodes that carry an entry.
        /// </summary>
        private void TvNmeaReset(TreeNodeCollection tNodes)
            {
            foreach (TreeNode tNode in tNodes)
                {
                if (tNode.Tag != null && tNode.Tag is TvNmeaEntry)
                    {
                    TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
                    tvNmeaEntry.updated = System.DateTime.MinValue;
                    tvNmeaEntry.displayed = false;
                    tvNmeaEntry.gsvMsgs = new string[4];
                    tvNmeaEntry.messages.Clear();
                    tvNmeaEntry.msg = "";
                    TvNmeaReset(tNode.Nodes);
                    }
                }
            }

        void TvNmeaReset()
            {
            TvNmeaReset(this.tvNmea.Nodes);
            }

        /// <summary>
        /// Handles one received line on the UI thread. It ignores blank lines, logs valid sentences
        /// to the file, feeds position and precision values into CurrentValues, and then records
        /// the line in the tree.
        /// </summary>
        private void UpdateNMEA(String s)
            {
            // lockObject is used to avoid failures when multiple
            // threads are updating the NMEA data
            lock (lockObject)
                {

                NMEA_RMC nmeaRMC;
                NMEA_GGA nmeaGGA;
                NMEA_GSA nmeaGSA;

                s = s.Trim();

                if (s.Length <= 0)
                    {
                    return;
                    }

                // An invalid line is wrapped into a new packet starting with ERROR, so it lands
                // under the ERROR node with its text kept; such lines are never written to the log
                // file.
                if (!NMEA.IsValidPacket(s))
                    {
                    s = NMEA.CreatePacket("ERROR," + s);
                    }
                else
                    {
                    if (this.nmeaLogStreamWriter != null)
                        {
                        NmeaLogUpdate(s);
                        }

                    if (s.StartsWith("$GPRMC", StringComparison.InvariantCultureIgnoreCase))
                        {
                        nmeaRMC = NMEA_RMC.FromString(s);

                        // The position changes only when both coordinates parse as valid.
                        if ((nmeaRMC != null) && nmeaRMC.LatValid && nmeaRMC.LonValid)
                            {
                            CurrentValues.Pos = new Position(nmeaRMC.Lat, nmeaRMC.Lon);
                            }
                        }
                    else if (s.StartsWith("$GPGGA", StringComparison.InvariantCultureIgnoreCase))
                        {
                        nmeaGGA = NMEA_GGA.FromString(s);
                        if (nmeaGGA != null)
                            {
                            if (nmeaGGA.AltitudeValid)
                                {
                                CurrentValues.Altitude = nmeaGGA.Altitude;
                                }
                            // HDOP is written by both GGA and GSA, so the value from whichever
                            // sentence arrived last is kept.
                            if (nmeaGGA.HdopValid)
                                {
                                CurrentValues.Hdop = nmeaGGA.Hdop;
                                }
                            }
                        }
                    else if (s.StartsWith("$GPGSA", StringComparison.InvariantCultureIgnoreCase))
                        {
                        nmeaGSA = NMEA_GSA.FromString(s);
                        if (nmeaGSA != null)
                            {
                            if (nmeaGSA.PdopValid)
                                {
                                CurrentValues.Pdop = nmeaGSA.Pdop;
                                }
                            if (nmeaGSA.HdopValid)
                                {
                                CurrentValues.Hdop = nmeaGSA.Hdop;
                                }
                            if (nmeaGSA.VdopValid)
                                {
                                CurrentValues.Vdop = nmeaGSA.Vdop;
                                }

                            }
                        }
                    }

                this.TvNmeaUpdate(s);
                }
            }

        /// <summary>
        /// Entry point for received lines from any thread; Invoke blocks the caller until
        /// UpdateNMEA has run on the UI thread.
        /// </summary>
        public void ShowText(String s)
            {
            if (this.InvokeRequired)
                {
                this.Invoke((MethodInvoker)delegate () { UpdateNMEA(s); });
                }
            else
                {
                UpdateNMEA(s);
                }
            }
        #endregion

        #region POI sub Form
        /// <summary>
        /// Same single-instance pattern as the track tool, keyed by PoiForm's type.
        /// </summary>
        private void BtnPoiForm_Click(object sender, EventArgs e)
            {
            if (DialogActive(typeof(PoiForm)))
                {
                DialogActivate(typeof(PoiForm));
                return;
                }

            PoiForm poiForm = new PoiForm(evmetix);
            DialogShow(this, poiForm, false, typeof(PoiForm));
            }

        /// <summary>
        /// Returns the selected entry's poll string, or an empty string when the sender is not a
        /// tree view or the selection has no entry; callers treat an empty string as nothing to
        /// send.
        /// </summary>
        private string GetPollStr(object sender)
            {
            if (!(sender is TreeView))
                {
                return "";
                }
            TreeView tv = (TreeView)sender;
            TreeNode tNode = tv.SelectedNode;
            if ((tNode == null) || (tNode.Tag == null) || !(tNode.Tag is TvNmeaEntry))
                {
                return "";
                }
            TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)tNode.Tag;
            return tvNmeaEntry.nmeaPollStr;
            }

        /// <summary>
        /// Double-clicking a node polls it, just like the Poll menu item.
        /// </summary>
        private void tvNmea_DoubleClick(object sender, EventArgs e)
            {
            PollNMEA_Click(sender, e);
            }

        /// <summary>
        /// The new window gets the same entry object as the tree node, so it shows live data each
        /// time the timer calls its Display. It is not registered as exclusive, so several can be
        /// open at once.
        /// </summary>
        private void OwnWindow_Click(object sender, EventArgs e)
            {
            if ((this.tvNmea.SelectedNode == null) || (this.tvNmea.SelectedNode.Tag == null) || !(this.tvNmea.SelectedNode.Tag is TvNmeaEntry))
                {
                return;
                }

            TvNmeaEntry tvNmeaEntry = (TvNmeaEntry)this.tvNmea.SelectedNode.Tag;
            NmeaDetailForm form = new NmeaDetailForm(tvNmeaEntry);
            this.nmeaForms.Add(form);
            form.Show();
            }

        /// <summary>
        /// Sends only when the port is open and the node has a poll string.
        /// </summary>
        private void PollNMEA_Click(object sender, EventArgs e)
            {
            // lock on the lockObject so that the command does not
            // interfere with UpdateNMEA, which uses the same lock
            lock (lockObject)
                {
                String pollStr = GetPollStr(this.tvNmea);
                if (evmetix.IsOpen && (pollStr.Length > 0))
                    {
                    evmetix.PollNMEA(pollStr);
                    }
                }
            }
        /// <summary>
        /// The first flag is true in both Enable handlers and the second flag is true in both
        /// Permanent handlers.
        /// </summary>
        private void EnableTemporary_Click(object sender, EventArgs e)
            {
            // lock on the lockObject so that the command does not
            // interfere with UpdateNMEA, which uses the same lock
            lock (lockObject)
                {
                String pollStr = GetPollStr(this.tvNmea);
                if (evmetix.IsOpen && (pollStr.Length > 0))
                    {
                    evmetix.EnableDisableNMEA(pollStr, true, false);
                    }
                }
            }
        private void EnablePermanent_Click(object sender, EventArgs e)
            {
            // lock on the lockObject so that the command does not
            // interfere with UpdateNMEA, which uses the same lock
            lock (lockObject)
                {
                String pollStr = GetPollStr(this.tvNmea);
                if (evmetix.IsOpen && (pollStr.Length > 0))
                    {
                    evmetix.EnableDisableNMEA(pollStr, true, true);
                    }
                }
            }
        private void DisableTemporary_Click(object sender, EventArgs e)
            {
            // lock on the lockObject so that the command does not
            // interfere with UpdateNMEA, which uses the same lock
            lock (lockObject)
                {
                String pollStr = GetPollStr(this.tvNmea);
                if (evmetix.IsOpen && (pollStr.Length > 0))
                    {
                    evmetix.EnableDisableNMEA(pollStr, false, false);
                    }
                }
            }
        private void DisablePermanent_Click(object sender, EventArgs e)
            {
            // lock on the lockObject so that the command does not
            // interfere with UpdateNMEA, which uses the same lock
            lock (lockObject)
                {
                String pollStr = GetPollStr(this.tvNmea);
                if (evmetix.IsOpen && (pollStr.Length > 0))
                    {
                    evmetix.EnableDisableNMEA(pollStr, false, true);
                    }
                }
            }
        #endregion

        /// <summary>
        /// Single-instance tool window, keyed by ScreenDumpTool's type.
        /// </summary>
        private void screenDumpToolToolStripMenuItem_Click(object sender, EventArgs e)
            {
            if (DialogActive(typeof(ScreenDumpTool)))
                {
                DialogActivate(typeof(ScreenDumpTool));
                return;
                }

            ScreenDumpTool screenDumpTool = new ScreenDumpTool(evmetix);
            DialogShow(this, screenDumpTool, false, typeof(ScreenDumpTool));
            }

        #region Child Forms support
        /// <summary>
        /// Static, so all forms that call these helpers share it. It maps a key, usually a form
        /// type, to the open non-modal form, and the entry is removed when that form closes.
        /// </summary>
        static Dictionary<Object, Form> dialogExclusive = new Dictionary<object, Form>();

        /// <summary>
        /// A null key is never registered, so this always returns false for it.
        /// </summary>
        public static bool DialogActive(Object exclusiveObject)
            {
            if (exclusiveObject == null)
                {
                return false;
                }
            return dialogExclusive.ContainsKey(exclusiveObject);
            }

        /// <summary>
        /// Brings the registered form forward and sets TopMost, which keeps it above other windows
        /// from then on.
        /// </summary>
        public static void DialogActivate(Object exclusiveObject)
            {
            if (exclusiveObject == null)
                {
                return;
                }
            if (dialogExclusive.ContainsKey(exclusiveObject))
                {
                Form f = dialogExclusive[exclusiveObject];
                f.Focus();
                f.TopMost = true;
                }
            }

        /// <summary>
        /// Centers the form over its parent, with coordinates kept at 0 or above; for example, a
        /// parent at x 100 with width 800 and a 400-wide form gives x 300. Modal forms are shown
        /// with ShowDialog and never registered; non-modal forms with a key stay registered until
        /// FormClosed.
        /// </summary>
        public static void DialogShow(Form parent, Form form, bool modal, Object exclusiveObject)
            {
            if (DialogActive(exclusiveObject))
                {
                DialogActivate(exclusiveObject);
                return;
                }

            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(Math.Max(parent.Location.X + ((parent.Width - form.Width) / 2), 0), Math.Max(parent.Location.Y + ((parent.Height - form.Height) / 2), 0));

            if (modal)
                {
                form.ShowDialog();
                return;
                }

            if (exclusiveObject != null)
                {
                // The handler is attached before Show, so the key is released on any kind of close
                // and the tool can be opened again.
                form.FormClosed += delegate (object s, FormClosedEventArgs ea)
                    {
                    dialogExclusive.Remove(exclusiveObject);
                    };
                dialogExclusive.Add(exclusiveObject, form);
                }
            form.Show();
            }

        /// <summary>
        /// Keyed by the form's runtime type, allowing one instance per form class.
        /// </summary>
        public static void DialogShow(Form parent, Form form)
            {
            DialogShow(parent, form, false, form.GetType());
            }

        /// <summary>
        /// Modal with no key: each call blocks until the form closes, and nothing is tracked.
        /// </summary>
        private void DialogShow(Form form)
            {
            DialogShow(this, form, true, null);
            }
        #endregion

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
            {
            Close();
            }

        /// <summary>
        /// Opened modally and untracked through the private DialogShow overload.
        /// </summary>
        private void commandToolToolStripMenuItem_Click(object sender, EventArgs e)
            {
            CommandTool mCmdTool = new CommandTool(evmetix);
            this.DialogShow(mCmdTool);
            }

        /// <summary>
        /// The status text is built step by step, with DoEvents after each step so the label
        /// repaints during the blocking device calls. After a successful write, the info is read
        /// again so the fields show what the device now holds.
        /// </summary>
        private void BtnSetDeviceInfo_Click(object sender, EventArgs e)
            {
            labStatus.Text = "";
            Application.DoEvents();

            labStatus.Text = Lang.LocStr(cls, "Writing device info...", "Writing device info...");
            Application.DoEvents();

            if (evmetix.WriteDeviceInfo(tbInfoInfo.Text))
                {
                labStatus.Text += " " + Lang.LocStr(cls, "Re-reading device info...", "Re-reading device info...");
                Application.DoEvents();

                ReadAndUpdateDeviceInfo();
                labStatus.Text += " " + Lang.LocStr(cls, "Ready.", "Ready.");
                }
            else
                {
                labStatus.Text += " " + Lang.LocStr(cls, "ERROR!", "ERROR!");
                }
            }

        /// <summary>
        /// Same sequence as BtnSetDeviceInfo_Click, but it writes the device name box.
        /// </summary>
        private void BtnSetDeviceName_Click(object sender, EventArgs e)
            {
            labStatus.Text = "";
            Application.DoEvents();

            labStatus.Text = Lang.LocStr(cls, "Writing device name...", "Writing device name...");
            Application.DoEvents();

            if (evmetix.WriteDeviceName(tbInfoDevice.Text))
                {
                labStatus.Text += " " + Lang.LocStr(cls, "Re-reading device name...", "Re-reading device name...");
                Application.DoEvents();

                ReadAndUpdateDeviceInfo();
                labStatus.Text += " " + Lang.LocStr(cls, "Ready.", "Ready.");
                }
            else
                {
                labStatus.Text += " " + Lang.LocStr(cls, "ERROR!", "ERROR!");
                }
            }

        /// <summary>
        /// Loads a fixed image and, for each 59-pixel row step, copies the 14x14 block at the left
        /// edge to its own file numbered with three digits, starting at WPICON_000.
        /// </summary>
        private void BtnExtractPictures_Click(Object sender, EventArgs e)
            {
            using (Bitmap orgBmp = new Bitmap("O:\\EvmeTix\\WGS1000-WaypointSymbols.bmp"))
                {
                int iconNo = 0;
                for (int rectTop = 0; rectTop < orgBmp.Height; rectTop += 59)
                    {
                    System.Drawing.Imaging.BitmapData bmpData = orgBmp.LockBits(new Rectangle(0, rectTop, 14, 14), System.Drawing.Imaging.ImageLockMode.ReadOnly, orgBmp.PixelFormat);
                    try
                        {
                        using (Bitmap smallBmp = new Bitmap(14, 14, bmpData.Stride, bmpData.PixelFormat, bmpData.Scan0))
                            {
                            // The small bitmap uses the locked pixel memory directly, so it is saved before
                            // UnlockBits releases that memory.
                            smallBmp.Save(String.Format("O:\\EvmeTix\\Icons\\WPICON_{0:d3}.bmp", iconNo));
                            }
                        }
                    finally
                        {
                        orgBmp.UnlockBits(bmpData);
                        }
                    iconNo++;
                    }
                }
            }

        private void TsBtnAbout_Click(object sender, EventArgs e)
            {
            AboutForm frm = new AboutForm();
            frm.ShowDialog();
            }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
            {
            OptionsForm frm = new OptionsForm();
            frm.ShowDialog();
            }

        private void UTMTest_Click(object sender, EventArgs e)
            {
            UtmCalcForm frm = new UtmCalcForm();
            frm.ShowDialog();
            }

        private void navigationSettingsToolStripMenuItem_Click(object sender, EventArgs e)
            {
            if (DialogActive(typeof(NavSetForm)))
                {
                DialogActivate(typeof(NavSetForm));
                return;
                }

            NavSetForm navSetForm = new NavSetForm(evmetix);
            DialogShow(this, navSetForm, false, typeof(NavSetForm));
            }

        private void sBASSettingsToolStripMenuItem_Click(object sender, EventArgs e)
            {
            if (DialogActive(typeof(SbasForm)))
                {
                DialogActivate(typeof(SbasForm));
                return;
                }

            SbasForm sbasForm = new SbasForm(evmetix);
            DialogShow(this, sbasForm, false, typeof(SbasForm));
            }

        private void btnReleaseNotes_Click(object sender, EventArgs e)
            {
            ReleaseNotesForm frmRN = new ReleaseNotesForm();
            frmRN.ShowDialog();
            }

        /// <summary>
        /// Enabled only while disconnected: BtnOpen_Click disables it and CloseEvmetixConnection
        /// enables it again.
        /// </summary>
        private void btnFirmwareUpgrade_Click(object sender, EventArgs e)
            {
            FirmwareUpdateForm frmFw = new FirmwareUpdateForm();
            frmFw.ShowDialog();
            }

        private void cbComPort_SelectedIndexChanged(object sender, EventArgs e)
            {

            }

        private void btnRefreshComPorts_Click(object sender, EventArgs e)
            {
            LoadComPortList();
            }

        /// <summary>
        /// Reloads the list and selects the first port whose device name starts with slabser or
        /// silabser, ignoring case; if nothing matches, the reloaded selection stays.
        /// </summary>
        private void btnGuessComPort_Click(object sender, EventArgs e)
            {
            LoadComPortList();

            foreach (DataRow row in ((DataTable)cbComPort.DataSource).Rows)
                {
                if (((string)row["ComDevName"]).StartsWith("slabser",StringComparison.InvariantCultureIgnoreCase)
                    || ((string)row["ComDevName"]).StartsWith("silabser", StringComparison.InvariantCultureIgnoreCase))
                    {
                    cbComPort.SelectedValue = row["ComValue"];
                    break;
                    }
                }
            }

        private void mbCredits_Click(object sender, EventArgs e)
            {
            CreditsForm frmCs = new CreditsForm();
            frmCs.ShowDialog(this);
            }

        // 2025-01-11 - Added the ability to do a NMEA log to a file

        void NmeaLogUpdate(String s)
            {
            // A null line or a closed writer resets the counters. Otherwise the line is written
            // and flushed at once, so the file is current after every line. The byte count adds
            // the text plus the newline, which matches the file size because the writer uses
            // ASCII.
            if (s == null || this.nmeaLogStreamWriter == null)
                {
                nmeaLogLines = 0;
                nmeaLogBytes = 0;
                }
            else
                {
                this.nmeaLogStreamWriter.WriteLine(s);
                this.nmeaLogStreamWriter.Flush();
                nmeaLogLines++;
                nmeaLogBytes += s.Length + Environment.NewLine.Length;
                }

            this.labNmeaLogLines.ForeColor = this.nmeaLogLines > 0 ? Color.Red : Color.Black;
            this.labNmeaLogLines.Text =this.nmeaLogLines.ToString();

            this.labNmeaLogSize.ForeColor = this.nmeaLogBytes > 0 ? Color.Red : Color.Black;
            // Sizes below 1 MiB are shown in KB and larger ones in MB; for example, 524288 bytes
            // show as 512.00 KB and 2097152 bytes as 2.00 MB.
            this.labNmeaLogSize.Text = this.nmeaLogBytes < (1024 * 1024) ? 
                (this.nmeaLogBytes / 1024.0).ToString("0.00") + " KB" : (this.nmeaLogBytes / (1024.0 * 1024.0)).ToString("0.00") + " MB";

            }

        /// <summary>
        /// Toggles file logging: true always closes, while false closes an open log or otherwise
        /// asks for a new file. Closing resets the button and the counters.
        /// </summary>
        void NmeaLogToFile(bool initOrClose)
            {
            // if initOrClose is true - close any existing log file
            if (initOrClose || this.nmeaLogStreamWriter != null)
                {
                if (this.nmeaLogStreamWriter != null)
                    {
                    this.nmeaLogStreamWriter.Close();
                    this.nmeaLogStreamWriter.Dispose();
                    }

                this.nmeaLogStreamWriter = null;
                this.btnNmeaLog.Text = Lang.LocStr(cls, "Start Log to file...","Start Log to file...");
                this.btnNmeaLog.ForeColor = Color.Green;
                NmeaLogUpdate(null);
                return;
                }

            // get the name of the file to store the NMEA entries in
            SaveFileDialog saveNmeaDlg = new SaveFileDialog();

            // get the previous directory where the NMEA log was saved and display it
            string saveDir = OptionManager.GetVal("TrackForm", "SaveNmeaDir", "");
            // The dialog starts in the last folder used for NMEA saves, then falls back to the
            // configured NMEA folder, then to My Documents.
            if (saveDir == "")
                {
                saveDir = OptionManager.GetVal("Main", "DirNMEA", "");
                if (saveDir == "")
                    {
                    saveDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                    }
                }
            saveNmeaDlg.Filter = Lang.LocStr(cls, "NMEA Files", "NMEA Files") + " (*.nmea)|*.nmea|" + Lang.LocStr(cls, "All files", "All files") + " (*.*)|*.*";
            saveNmeaDlg.InitialDirectory = saveDir;
            saveNmeaDlg.RestoreDirectory = true;
            saveNmeaDlg.FilterIndex = 1;
            saveNmeaDlg.AddExtension = true;
            saveNmeaDlg.DefaultExt = ".nmea";
            // The default name is the current time in yyyyMMdd_HHmmss form, so names sort by time;
            // AddExtension appends .nmea.
            saveNmeaDlg.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss");
            // Cancelling leaves logging off.
            if (saveNmeaDlg.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                {
                return;
                }

            // save the directory that the user used.
            OptionManager.SetVal("TrackForm", "SaveNmeaDir", Path.GetDirectoryName(saveNmeaDlg.FileName));

            // An existing file is overwritten; once the writer is set, UpdateNMEA writes to it
            // starting with the next valid line.
            this.nmeaLogStreamWriter = new StreamWriter(saveNmeaDlg.FileName, false, Encoding.ASCII);
            if (this.nmeaLogStreamWriter == null)
                {
                return;
                }

            this.btnNmeaLog.Text = Lang.LocStr(cls, "Stop Log to file!", "Stop Log to file!");
            this.btnNmeaLog.ForeColor = Color.Red;
            NmeaLogUpdate(null);
            }


        private void btnNmeaLog_Click(object sender, EventArgs e)
            {
            // Passing false makes the button toggle between starting and stopping.
            NmeaLogToFile(false);
            }


        // 2025-02-04: added a reset button to reset the NMEA history areas
        private void btnNmeaReset_Click(object sender, EventArgs e)
            {
            this.TvNmeaReset();
            }

        // 2025-02-28: added AssistNow capabilities
        private void mbAssistNow_Click(object sender, EventArgs e)
            {
            // Shown modally with this form as owner, using the same device connection.
            FormAssistNow formAssist = new FormAssistNow(evmetix);
            formAssist.ShowDialog(this);
            }

        /// <summary>
        /// Non-null exactly while file logging is active; UpdateNMEA checks it to decide whether to
        /// log a line.
        /// </summary>
        private StreamWriter nmeaLogStreamWriter;
        /// <summary>
        /// Counters shown in the log labels; they are reset on each start and stop.
        /// </summary>
        private long nmeaLogLines;
        private long nmeaLogBytes;

        private void mbButtonConsole_Click(object sender, EventArgs e)
            {
            FormConsole.ShowConsole();
            }
        } // end of MainForm class
	} // end of IXRIMEX namespace
