/*
 * Lets the user build an ordered list of chart curves, each a measurement with a pane number, a
 * left or right axis and a colour. The constructor maps translated labels to TrackColType values
 * and fills the combo box, and Add turns the current selections into a TrackForm.ZgOption. The
 * options list and the list view rows are kept at the same indices by every add, remove and move,
 * so row n shows options[n]. Callers hand a list in and read it back through Options, and OK or
 * Cancel sets DialogResult before closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace IXRIMEX
{
    public class InfoDiaOpts : System.Windows.Forms.Form
    {
		static private Type cls = typeof(InfoDiaOpts);

        /// <summary>
        /// Keyed by the translated label shown in cbInfoItem, so btnAdd can look up the measurement
        /// from the selected text; dict.Add throws if two labels translate to the same string.
        /// </summary>
        private Dictionary<string, TrackColType> dict = new Dictionary<string, TrackColType>();

        public InfoDiaOpts()
        {
            InitializeComponent();
            dict.Add(Lang.LocStr(cls, "Altitude (m)", "Altitude (m)"), TrackColType.Altitude);
            dict.Add(Lang.LocStr(cls, "Pressure (hPa)", "Pressure (hPa)"), TrackColType.Pressure);
            dict.Add(Lang.LocStr(cls, "Speed (km/h)", "Speed (km/h)"), TrackColType.SpeedRel);
            dict.Add(Lang.LocStr(cls, "AccRel (m/s2)", "AccRel (m/s2)"), TrackColType.AccRel);
            dict.Add(Lang.LocStr(cls, "Satellites in View", "Satellites in View"), TrackColType.SatsInView);
            dict.Add(Lang.LocStr(cls, "Satellites in Use", "Satellites in Use"), TrackColType.SatsInUse);
            dict.Add(Lang.LocStr(cls, "PDOP", "PDOP"), TrackColType.PDOP);
            dict.Add(Lang.LocStr(cls, "HDOP", "HDOP"), TrackColType.HDOP);
            dict.Add(Lang.LocStr(cls, "VDOP", "VDOP"), TrackColType.VDOP);
            dict.Add(Lang.LocStr(cls, "HeartRate", "HeartRate"), TrackColType.HeartRate);
            dict.Add(Lang.LocStr(cls, "Slope [%]", "Slope [%]"), TrackColType.Slope);
            dict.Add(Lang.LocStr(cls, "Speed Orig. (km/h)", "Speed Orig. (km/h)"), TrackColType.SpeedOrig);

            // Combo entries come from the dictionary's keys, and index 0 is selected so Add has a
            // label selected from the start.
            foreach (string key in dict.Keys)
            {
                cbInfoItem.Items.Add(key);
            }
            cbInfoItem.SelectedIndex = 0;

            colorDialog = new ColorDialog();
            colorDialog.AllowFullOpen = true;
            colorDialog.AnyColor = true;
            colorDialog.FullOpen = true;
            // The starting colour, red, is shown as text in that colour on a white read-only box,
            // and Add uses it until another colour is confirmed.
            colorDialog.Color = Color.Red;
            tbColor.BackColor = Color.White;
            tbColor.ForeColor = colorDialog.Color;
            tbColor.Text = colorDialog.Color.ToString();

            options = new List<TrackForm.ZgOption>();
            UpdateBtnStatus();
        }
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDiaOpts));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.nudPaneID = new System.Windows.Forms.NumericUpDown();
			this.tbColor = new System.Windows.Forms.TextBox();
			this.rbAxisRight = new System.Windows.Forms.RadioButton();
			this.rbAxisLeft = new System.Windows.Forms.RadioButton();
			this.btnColor = new System.Windows.Forms.Button();
			this.cbInfoItem = new System.Windows.Forms.ComboBox();
			this.lvInfos = new System.Windows.Forms.ListView();
			this.colPane = new System.Windows.Forms.ColumnHeader();
			this.colAttrName = new System.Windows.Forms.ColumnHeader();
			this.colAxisSide = new System.Windows.Forms.ColumnHeader();
			this.colColor = new System.Windows.Forms.ColumnHeader();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPaneID)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.nudPaneID);
			this.groupBox1.Controls.Add(this.tbColor);
			this.groupBox1.Controls.Add(this.rbAxisRight);
			this.groupBox1.Controls.Add(this.rbAxisLeft);
			this.groupBox1.Controls.Add(this.btnColor);
			this.groupBox1.Controls.Add(this.cbInfoItem);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// nudPaneID
			// 
			resources.ApplyResources(this.nudPaneID, "nudPaneID");
			this.nudPaneID.Name = "nudPaneID";
			// 
			// tbColor
			// 
			resources.ApplyResources(this.tbColor, "tbColor");
			this.tbColor.Name = "tbColor";
			this.tbColor.ReadOnly = true;
			// 
			// rbAxisRight
			// 
			resources.ApplyResources(this.rbAxisRight, "rbAxisRight");
			this.rbAxisRight.Name = "rbAxisRight";
			this.rbAxisRight.UseVisualStyleBackColor = true;
			// 
			// rbAxisLeft
			// 
			resources.ApplyResources(this.rbAxisLeft, "rbAxisLeft");
			this.rbAxisLeft.Checked = true;
			this.rbAxisLeft.Name = "rbAxisLeft";
			this.rbAxisLeft.TabStop = true;
			this.rbAxisLeft.UseVisualStyleBackColor = true;
			// 
			// btnColor
			// 
			resources.ApplyResources(this.btnColor, "btnColor");
			this.btnColor.Name = "btnColor";
			this.btnColor.UseVisualStyleBackColor = true;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// cbInfoItem
			// 
			this.cbInfoItem.FormattingEnabled = true;
			resources.ApplyResources(this.cbInfoItem, "cbInfoItem");
			this.cbInfoItem.Name = "cbInfoItem";
			// 
			// lvInfos
			// 
			resources.ApplyResources(this.lvInfos, "lvInfos");
			this.lvInfos.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPane,
            this.colAttrName,
            this.colAxisSide,
            this.colColor});
			this.lvInfos.FullRowSelect = true;
			this.lvInfos.HideSelection = false;
			this.lvInfos.MultiSelect = false;
			this.lvInfos.Name = "lvInfos";
			this.lvInfos.UseCompatibleStateImageBehavior = false;
			this.lvInfos.View = System.Windows.Forms.View.Details;
			this.lvInfos.SelectedIndexChanged += new System.EventHandler(this.lvInfos_SelectedIndexChanged);
			// 
			// colPane
			// 
			resources.ApplyResources(this.colPane, "colPane");
			// 
			// colAttrName
			// 
			resources.ApplyResources(this.colAttrName, "colAttrName");
			// 
			// colAxisSide
			// 
			resources.ApplyResources(this.colAxisSide, "colAxisSide");
			// 
			// colColor
			// 
			resources.ApplyResources(this.colColor, "colColor");
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnUp
			// 
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// InfoDiaOpts
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.lvInfos);
			this.Controls.Add(this.groupBox1);
			this.Name = "InfoDiaOpts";
			this.ShowIcon = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudPaneID)).EndInit();
			this.ResumeLayout(false);

        }
        private List<TrackForm.ZgOption> options;
        private ColorDialog colorDialog;
        private GroupBox groupBox1;
        private ComboBox cbInfoItem;
        private RadioButton rbAxisRight;
        private RadioButton rbAxisLeft;
        private Button btnColor;
        private TextBox tbColor;
        private ListView lvInfos;
        private ColumnHeader colAttrName;
        private ColumnHeader colAxisSide;
        private ColumnHeader colColor;
        private Button btnAdd;
        private Button btnRemove;
        private Label label2;
        private Label label1;
        private NumericUpDown nudPaneID;
        private ColumnHeader colPane;
        private Button btnOK;
        private Button btnCancel;
        private Button btnUp;
        private Button btnDown;

        /// <summary>
        /// Builds one row: the pane number in the first column, then label, axis side and the
        /// colour name; UseItemStyleForSubItems is turned off so only the colour cell is drawn in
        /// its own colour.
        /// </summary>
        private ListViewItem NewItem(TrackForm.ZgOption opt)
        {
            ListViewItem item = new ListViewItem(opt.paneID.ToString());
            item.UseItemStyleForSubItems = false;
            ListViewItem.ListViewSubItem subItem;
            subItem = new ListViewItem.ListViewSubItem(item, opt.label);
            item.SubItems.Add(subItem);
            subItem = new ListViewItem.ListViewSubItem(item, opt.isY2Axis ? Lang.LocStr(cls, "Right", "Right") : Lang.LocStr(cls, "Left", "Left"));
            item.SubItems.Add(subItem);
            subItem = new ListViewItem.ListViewSubItem(item, opt.color.ToString());
            item.SubItems.Add(subItem);
            subItem.ForeColor = opt.color;
            return item;
        }

        private void ShowOptions()
        {
            lvInfos.Items.Clear();
            foreach (TrackForm.ZgOption opt in options)
            {
                lvInfos.Items.Add(NewItem(opt));
            }
        }

        internal List<TrackForm.ZgOption> Options
        {
            get { return options; }
            // The setter copies the given list, so edits in this dialog do not change the caller's
            // list; the getter returns the working list itself.
            set { options = new List<TrackForm.ZgOption>(value); ShowOptions(); }
        }
        
        private void UpdateBtnStatus()
        {
            btnAdd.Enabled = true;
            // Remove is enabled only while a row is selected.
            btnRemove.Enabled = lvInfos.SelectedItems.Count > 0;
        }
        
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = cbInfoItem.SelectedItem as string;
            
            // A checked right-axis button becomes isY2Axis, and the pane number is truncated from
            // the up-down value to int.
            TrackForm.ZgOption opt = new TrackForm.ZgOption(name, dict[name], colorDialog.Color,rbAxisRight.Checked, (int)nudPaneID.Value, -1);            
            lvInfos.Items.Add(NewItem(opt));
            options.Add(opt);
            UpdateBtnStatus();
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // The previous colour is put back if the picker is cancelled, so Add keeps using the
            // last confirmed colour.
            Color saveColor = colorDialog.Color;
            if(colorDialog.ShowDialog() == DialogResult.OK)
            {
                tbColor.Text = colorDialog.Color.ToString();
                tbColor.BackColor = Color.White;
                tbColor.ForeColor = colorDialog.Color;
            }
            else
            {
                colorDialog.Color = saveColor;
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Each pass removes the first selected index from options before the row goes, keeping
            // both lists aligned; MultiSelect is off, so this normally runs once.
            while (lvInfos.SelectedIndices.Count > 0)
            {
                options.RemoveAt(lvInfos.SelectedIndices[0]);
                lvInfos.Items.RemoveAt(lvInfos.SelectedIndices[0]);                                
            }
            UpdateBtnStatus();
        }

        private void lvInfos_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateBtnStatus();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvInfos.SelectedItems.Count != 1)
                {
                    return;
                }

                // The top row cannot move up; like every exit here, returning still runs the
                // finally block that focuses the list.
                if (lvInfos.SelectedIndices[0] <= 0)
                {
                    return;
                }

                // change list order
                int i = lvInfos.SelectedIndices[0];
                // Moving row 2 up: the item is taken out and put back at 1, options[2] is moved to
                // index 1 the same way, and the moved row is selected again so repeated clicks
                // keep moving it.
                ListViewItem item = lvInfos.SelectedItems[0];
                lvInfos.Items.Remove(item);                
                lvInfos.Items.Insert(i - 1, item);
                TrackForm.ZgOption opt = options[i];
                options.RemoveAt(i);
                options.Insert(i - 1, opt);
                lvInfos.SelectedItems.Clear();
                lvInfos.Items[i - 1].Selected = true;
            }
            finally
            {
                lvInfos.Focus();
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvInfos.SelectedItems.Count != 1)
                {
                    return;
                }

                // The last row, at index Items.Count-1, cannot move down.
                if (lvInfos.SelectedIndices[0] >= lvInfos.Items.Count-1)
                {
                    return;
                }

                // change list order
                int i = lvInfos.SelectedIndices[0];
                ListViewItem item = lvInfos.SelectedItems[0];
                lvInfos.Items.Remove(item);                
                lvInfos.Items.Insert(i + 1, item);
                TrackForm.ZgOption opt = options[i];
                options.RemoveAt(i);
                options.Insert(i + 1, opt);
                lvInfos.SelectedItems.Clear();
                lvInfos.Items[i + 1].Selected = true;
            }
            finally
            {
                lvInfos.Focus();
            }
        }
    }
}
