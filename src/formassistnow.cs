/*
 * Fetches satellite assistance data for a typed, current or last-used position and writes it to
 * the connected device, optionally after restarting the device. Pressing the start button checks
 * the inputs, downloads one byte block through Utils.AGPS, saves the dialog settings, and splits
 * the block into messages with UBX.Split. The messages are then scanned twice: first to tick what
 * was received, then while each one is written, to tick what reached the device. The coordFormat
 * field is shared by the coordinate handlers, which rewrite both position boxes in that format and
 * re-evaluate the start button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Ionic.Zip;

namespace IXRIMEX
{
    public class FormAssistNow : Form
    {
        /// <summary>
        /// Pairs a display name with a CoordFormat; ToString returns the name so a list control
        /// would show it instead of the enum value.
        /// </summary>
        private struct CoordFmt
        {
            public string name;
            public CoordFormat coordFormat;

            public CoordFmt(string name, CoordFormat fmt)
            {
                this.name = name;
                this.coordFormat = fmt;
            }

            public override string ToString() { return this.name; }
        }

        /// <summary>
        /// Device the data is written to; its IsOpen state gates the start button, the restart and
        /// every single write.
        /// </summary>
        private EvmeTixDevice wsg1000;
        /// <summary>
        /// Format the position boxes are rewritten in; set from the combo box and read by every
        /// coordinate handler.
        /// </summary>
        private CoordFormat coordFormat;
        /// <summary>
        /// True from the download until the last message is written; the start button stays
        /// disabled meanwhile, so clicks that the pumped UI delivers start no second run.
        /// </summary>
        private bool busy;

        private System.ComponentModel.IContainer components;
        private TextBox tbLatitude;
        private Label label1;
        private Label label2;
        private TextBox tbLongitude;
        private Label label3;
        private TextBox tbAltitude;
        private Label label4;
        private TextBox tbAccuracy;
        private CheckedListBox clbDownAlmanach;
        private CheckedListBox clbWriteAlmanach;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private Button btnStartAGPS;
        private Button btnClose;
        private CheckBox cbDownGpsInitial;
        private CheckedListBox clbDownEphemeris;
        private Label label6;
        private Label label5;
        private Label label7;
        private Label label8;
        private CheckBox cbWriteGpsInitial;
        private CheckedListBox clbWriteEphemeris;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private ComboBox cbCoordFormat;
        private Button btnPosLast;
        private Button btnPosActual;
        private Label label9;
        private RadioButton rbAltitudeValue;
        private RadioButton rbAltitudeNA;
        private Panel panel2;
        private RadioButton rbAccuracyNA;
        private RadioButton rbAccuracyValue;
        private Panel panel1;
        private Label label11;
        private Label label10;
        private Label label12;
        private Panel panel3;
        private RadioButton rbRestartHot;
        private RadioButton rbRestartWarm;
        private RadioButton rbRestartCold;
        private RadioButton rbRestartNone;
        private GroupBox groupBox5;
        private TextBox tbAssistNowPassword;
        private TextBox tbAssistNowServer;
        private Label label16;
        private Label label13;
        private TextBox tbAssistNowUsername;
        private Label label14;
        private Label label15;
        private TextBox tbAssistNowPort;

        /// <summary>
        /// Release all resources used by this designer.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources; both coordinate boxes share one Leave handler, and the
        /// close button is the AcceptButton, so Enter closes the dialog rather than starting the
        /// download.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAssistNow));
            this.tbLatitude = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLongitude = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbAltitude = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbAccuracy = new System.Windows.Forms.TextBox();
            this.clbDownAlmanach = new System.Windows.Forms.CheckedListBox();
            this.clbWriteAlmanach = new System.Windows.Forms.CheckedListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDownGpsInitial = new System.Windows.Forms.CheckBox();
            this.clbDownEphemeris = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbWriteGpsInitial = new System.Windows.Forms.CheckBox();
            this.clbWriteEphemeris = new System.Windows.Forms.CheckedListBox();
            this.btnStartAGPS = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbRestartHot = new System.Windows.Forms.RadioButton();
            this.rbRestartWarm = new System.Windows.Forms.RadioButton();
            this.rbRestartCold = new System.Windows.Forms.RadioButton();
            this.rbRestartNone = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.rbAccuracyNA = new System.Windows.Forms.RadioButton();
            this.rbAccuracyValue = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.rbAltitudeNA = new System.Windows.Forms.RadioButton();
            this.rbAltitudeValue = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.btnPosLast = new System.Windows.Forms.Button();
            this.cbCoordFormat = new System.Windows.Forms.ComboBox();
            this.btnPosActual = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tbAssistNowPassword = new System.Windows.Forms.TextBox();
            this.tbAssistNowServer = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbAssistNowUsername = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tbAssistNowPort = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbLatitude
            // 
            resources.ApplyResources(this.tbLatitude, "tbLatitude");
            this.tbLatitude.Name = "tbLatitude";
            this.tbLatitude.Leave += new System.EventHandler(this.tbLatLon_Leave);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Name = "label2";
            // 
            // tbLongitude
            // 
            resources.ApplyResources(this.tbLongitude, "tbLongitude");
            this.tbLongitude.Name = "tbLongitude";
            this.tbLongitude.Leave += new System.EventHandler(this.tbLatLon_Leave);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.SeaGreen;
            this.label3.Name = "label3";
            // 
            // tbAltitude
            // 
            resources.ApplyResources(this.tbAltitude, "tbAltitude");
            this.tbAltitude.Name = "tbAltitude";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.ForeColor = System.Drawing.Color.SeaGreen;
            this.label4.Name = "label4";
            // 
            // tbAccuracy
            // 
            resources.ApplyResources(this.tbAccuracy, "tbAccuracy");
            this.tbAccuracy.Name = "tbAccuracy";
            // 
            // clbDownAlmanach
            // 
            resources.ApplyResources(this.clbDownAlmanach, "clbDownAlmanach");
            this.clbDownAlmanach.FormattingEnabled = true;
            this.clbDownAlmanach.MultiColumn = true;
            this.clbDownAlmanach.Name = "clbDownAlmanach";
            // 
            // clbWriteAlmanach
            // 
            resources.ApplyResources(this.clbWriteAlmanach, "clbWriteAlmanach");
            this.clbWriteAlmanach.FormattingEnabled = true;
            this.clbWriteAlmanach.MultiColumn = true;
            this.clbWriteAlmanach.Name = "clbWriteAlmanach";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.cbDownGpsInitial);
            this.groupBox1.Controls.Add(this.clbDownEphemeris);
            this.groupBox1.Controls.Add(this.clbDownAlmanach);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbDownGpsInitial
            // 
            resources.ApplyResources(this.cbDownGpsInitial, "cbDownGpsInitial");
            this.cbDownGpsInitial.Name = "cbDownGpsInitial";
            this.cbDownGpsInitial.UseVisualStyleBackColor = true;
            // 
            // clbDownEphemeris
            // 
            resources.ApplyResources(this.clbDownEphemeris, "clbDownEphemeris");
            this.clbDownEphemeris.FormattingEnabled = true;
            this.clbDownEphemeris.MultiColumn = true;
            this.clbDownEphemeris.Name = "clbDownEphemeris";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.cbWriteGpsInitial);
            this.groupBox2.Controls.Add(this.clbWriteEphemeris);
            this.groupBox2.Controls.Add(this.clbWriteAlmanach);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbWriteGpsInitial
            // 
            resources.ApplyResources(this.cbWriteGpsInitial, "cbWriteGpsInitial");
            this.cbWriteGpsInitial.Name = "cbWriteGpsInitial";
            this.cbWriteGpsInitial.UseVisualStyleBackColor = true;
            // 
            // clbWriteEphemeris
            // 
            resources.ApplyResources(this.clbWriteEphemeris, "clbWriteEphemeris");
            this.clbWriteEphemeris.FormattingEnabled = true;
            this.clbWriteEphemeris.MultiColumn = true;
            this.clbWriteEphemeris.Name = "clbWriteEphemeris";
            // 
            // btnStartAGPS
            // 
            this.btnStartAGPS.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.btnStartAGPS, "btnStartAGPS");
            this.btnStartAGPS.Name = "btnStartAGPS";
            this.btnStartAGPS.UseVisualStyleBackColor = true;
            this.btnStartAGPS.Click += new System.EventHandler(this.btnStartAGPS_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.panel3);
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.btnPosLast);
            this.groupBox3.Controls.Add(this.cbCoordFormat);
            this.groupBox3.Controls.Add(this.btnPosActual);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.tbLatitude);
            this.groupBox3.Controls.Add(this.tbLongitude);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.rbRestartHot);
            this.panel3.Controls.Add(this.rbRestartWarm);
            this.panel3.Controls.Add(this.rbRestartCold);
            this.panel3.Controls.Add(this.rbRestartNone);
            this.panel3.Name = "panel3";
            // 
            // rbRestartHot
            // 
            resources.ApplyResources(this.rbRestartHot, "rbRestartHot");
            this.rbRestartHot.Name = "rbRestartHot";
            this.rbRestartHot.UseVisualStyleBackColor = true;
            // 
            // rbRestartWarm
            // 
            resources.ApplyResources(this.rbRestartWarm, "rbRestartWarm");
            this.rbRestartWarm.Name = "rbRestartWarm";
            this.rbRestartWarm.UseVisualStyleBackColor = true;
            // 
            // rbRestartCold
            // 
            resources.ApplyResources(this.rbRestartCold, "rbRestartCold");
            this.rbRestartCold.Checked = true;
            this.rbRestartCold.Name = "rbRestartCold";
            this.rbRestartCold.TabStop = true;
            this.rbRestartCold.UseVisualStyleBackColor = true;
            // 
            // rbRestartNone
            // 
            resources.ApplyResources(this.rbRestartNone, "rbRestartNone");
            this.rbRestartNone.Name = "rbRestartNone";
            this.rbRestartNone.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.rbAccuracyNA);
            this.panel2.Controls.Add(this.rbAccuracyValue);
            this.panel2.Controls.Add(this.tbAccuracy);
            this.panel2.Name = "panel2";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // rbAccuracyNA
            // 
            resources.ApplyResources(this.rbAccuracyNA, "rbAccuracyNA");
            this.rbAccuracyNA.Checked = true;
            this.rbAccuracyNA.Name = "rbAccuracyNA";
            this.rbAccuracyNA.TabStop = true;
            this.rbAccuracyNA.UseVisualStyleBackColor = true;
            // 
            // rbAccuracyValue
            // 
            resources.ApplyResources(this.rbAccuracyValue, "rbAccuracyValue");
            this.rbAccuracyValue.Name = "rbAccuracyValue";
            this.rbAccuracyValue.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.rbAltitudeNA);
            this.panel1.Controls.Add(this.rbAltitudeValue);
            this.panel1.Controls.Add(this.tbAltitude);
            this.panel1.Name = "panel1";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // rbAltitudeNA
            // 
            resources.ApplyResources(this.rbAltitudeNA, "rbAltitudeNA");
            this.rbAltitudeNA.Checked = true;
            this.rbAltitudeNA.Name = "rbAltitudeNA";
            this.rbAltitudeNA.TabStop = true;
            this.rbAltitudeNA.UseVisualStyleBackColor = true;
            // 
            // rbAltitudeValue
            // 
            resources.ApplyResources(this.rbAltitudeValue, "rbAltitudeValue");
            this.rbAltitudeValue.Name = "rbAltitudeValue";
            this.rbAltitudeValue.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // btnPosLast
            // 
            resources.ApplyResources(this.btnPosLast, "btnPosLast");
            this.btnPosLast.Name = "btnPosLast";
            this.btnPosLast.UseVisualStyleBackColor = true;
            this.btnPosLast.Click += new System.EventHandler(this.btnPosLast_Click);
            // 
            // cbCoordFormat
            // 
            resources.ApplyResources(this.cbCoordFormat, "cbCoordFormat");
            this.cbCoordFormat.FormattingEnabled = true;
            this.cbCoordFormat.Name = "cbCoordFormat";
            this.cbCoordFormat.SelectedIndexChanged += new System.EventHandler(this.cbCoordFormat_SelectedIndexChanged);
            // 
            // btnPosActual
            // 
            resources.ApplyResources(this.btnPosActual, "btnPosActual");
            this.btnPosActual.Name = "btnPosActual";
            this.btnPosActual.UseVisualStyleBackColor = true;
            this.btnPosActual.Click += new System.EventHandler(this.btnPosActual_Click);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.groupBox1);
            this.groupBox4.Controls.Add(this.groupBox2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.tbAssistNowPassword);
            this.groupBox5.Controls.Add(this.tbAssistNowServer);
            this.groupBox5.Controls.Add(this.label16);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.tbAssistNowUsername);
            this.groupBox5.Controls.Add(this.label14);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.tbAssistNowPort);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // tbAssistNowPassword
            // 
            resources.ApplyResources(this.tbAssistNowPassword, "tbAssistNowPassword");
            this.tbAssistNowPassword.Name = "tbAssistNowPassword";
            this.tbAssistNowPassword.UseSystemPasswordChar = true;
            // 
            // tbAssistNowServer
            // 
            resources.ApplyResources(this.tbAssistNowServer, "tbAssistNowServer");
            this.tbAssistNowServer.Name = "tbAssistNowServer";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbAssistNowUsername
            // 
            resources.ApplyResources(this.tbAssistNowUsername, "tbAssistNowUsername");
            this.tbAssistNowUsername.Name = "tbAssistNowUsername";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tbAssistNowPort
            // 
            resources.ApplyResources(this.tbAssistNowPort, "tbAssistNowPort");
            this.tbAssistNowPort.Name = "tbAssistNowPort";
            // 
            // FormAssistNow
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnStartAGPS);
            this.Name = "FormAssistNow";
            this.ShowIcon = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Loads saved server settings and the restart choice, fills the satellite lists and leaves
        /// all result lists disabled, so they only display what was received and written.
        /// </summary>
        public FormAssistNow(EvmeTixDevice wsg1000)
        {
            InitializeComponent();

            this.wsg1000 = wsg1000;
            this.coordFormat = CoordFormat.DegMinSec;

            // pre-fill values from option manager
            this.tbLatitude.Text = "";
            this.tbLongitude.Text = "";
            this.rbAltitudeNA.Checked = true;
            this.tbAltitude.Text = "";
            this.rbAccuracyNA.Checked = true;
            this.tbAccuracy.Text = "";

            // Server, port and account are loaded from saved options, but the position is not; it
            // is restored only on request by btnPosLast_Click.
            this.tbAssistNowServer.Text = OptionManager.GetVal("AssistNow", "ServerName", "agps.u-blox.com");
            this.tbAssistNowPort.Text = OptionManager.GetVal("AssistNow", "ServerPort", "46434");
            this.tbAssistNowUsername.Text = OptionManager.GetVal("AssistNow", "Username", "");
            this.tbAssistNowPassword.Text = OptionManager.GetVal("AssistNow", "Password", "");

            // Any stored value other than Cold, Warm or Hot, including a missing one, selects no
            // restart.
            string restart = OptionManager.GetVal("AssistNow", "DeviceRestart", "None");
            if (restart.Equals("Cold"))
                this.rbRestartCold.Checked = true;
            else if (restart.Equals("Warm"))
                this.rbRestartWarm.Checked = true;
            else if (restart.Equals("Hot"))
                this.rbRestartHot.Checked = true;
            else
                this.rbRestartNone.Checked = true;

            // add fix SVs
            for (int n = 1; n <= 32; n++)
            {
                this.clbDownAlmanach.Items.Add(n);
                this.clbDownEphemeris.Items.Add(n);
                this.clbWriteAlmanach.Items.Add(n);
                this.clbWriteEphemeris.Items.Add(n);
            }

            // add egnos SVs
            foreach (int n in new int[] { 51, 56, 63 })
            {
                this.clbDownAlmanach.Items.Add(n);
                this.clbWriteAlmanach.Items.Add(n);
            }

            // Result controls are never enabled; only code ticks them, and the user cannot change
            // them.
            this.cbDownGpsInitial.Enabled = false;
            this.cbWriteGpsInitial.Enabled = false;
            this.clbDownAlmanach.Enabled = false;
            this.clbDownEphemeris.Enabled = false;
            this.clbWriteAlmanach.Enabled = false;
            this.clbWriteEphemeris.Enabled = false;

            this.cbCoordFormat.Items.Add(CoordFormat.DegMinSec);
            this.cbCoordFormat.Items.Add(CoordFormat.DegMin);
            this.cbCoordFormat.Items.Add(CoordFormat.Deg);
            this.cbCoordFormat.Items.Add(CoordFormat.UTM);
            this.cbCoordFormat.Items.Add(CoordFormat.MGRS);
            // Selecting Deg raises SelectedIndexChanged, whose handler replaces the DegMinSec
            // value set above and normalises the still-empty boxes.
            this.cbCoordFormat.SelectedItem = CoordFormat.Deg;

            this.UpdateEnabled();
        } // FormAssistNow()

        /// <summary>
        /// Enables the start button only while no run is busy, the device is open and the two boxes,
        /// joined with a semicolon, parse as a Position. It is re-evaluated only when this method
        /// runs, so opening the device later has no effect until the next coordinate change.
        /// </summary>
        private void UpdateEnabled()
        {
            bool valid = false;
            Position pos;

            valid = Position.TryParse(this.tbLatitude.Text + ";" + this.tbLongitude.Text, out pos);

            this.btnStartAGPS.Enabled = !this.busy && this.wsg1000.IsOpen && valid;
        }

        /// <summary>
        /// Validates inputs, downloads, saves settings, splits and shows the received items,
        /// optionally restarts the device, then writes every message in order. Each failure shows a
        /// message and stops; nothing later in the sequence runs.
        /// </summary>
        private void btnStartAGPS_Click(object sender, EventArgs e)
        {
            Position pos;
            double altitude = double.NaN;
            double accuracy = double.NaN;

            if (!Position.TryParse(this.tbLatitude.Text + ";" + this.tbLongitude.Text, out pos))
            {
                MessageBox.Show("Invalid lat/lon position!", "AssistNow parameter error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // A ticked N/A button leaves the value as NaN, which is passed on as is; otherwise the
            // box must parse as a double under the current culture.
            if (this.rbAltitudeNA.Checked)
                altitude = double.NaN;
            else if (!double.TryParse(this.tbAltitude.Text, out altitude))
            {
                MessageBox.Show("Invalid altitude value!", "AssistNow parameter error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (this.rbAccuracyNA.Checked)
                accuracy = double.NaN;
            else if (!double.TryParse(this.tbAccuracy.Text, out accuracy))
            {
                MessageBox.Show("Invalid position accuracy value!", "AssistNow parameter error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // An empty username or password box is replaced by a fixed built-in value for this
            // request only; the empty box text is what gets saved.
            string username = (this.tbAssistNowUsername.Text.Equals(string.Empty)) ? "agps.user@mail.example" : this.tbAssistNowUsername.Text;
            string password = (this.tbAssistNowPassword.Text.Equals(string.Empty)) ? "<ASSISTNOW_PASSWORD>" : this.tbAssistNowPassword.Text;
            // The port is checked last, so an invalid port is reported only after the position,
            // altitude and accuracy passed.
            int serverport;
            if (!int.TryParse(this.tbAssistNowPort.Text, out serverport))
            {
                MessageBox.Show("Invalid AssistNow server port!", "AssistNow parameter error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.busy = true;
            this.UpdateEnabled();
            // get AGPS data
            byte[] agpsData = Utils.AGPS(tbAssistNowServer.Text, serverport, username, password, 
                                                                        pos.LatDeg(), pos.LngDeg(), altitude, accuracy);

            // A null or empty result counts as a failed download; the settings are not saved in
            // that case.
            if (agpsData == null || agpsData.Length <= 0)
            {
                MessageBox.Show("Downloading data from AssistNow server failed!", "AssistNow download error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.busy = false;
                this.UpdateEnabled();
                return;
            }
            
            
            // Lets the window repaint after the blocking download before more work runs on the UI
            // thread.
            Application.DoEvents();

            // save pre-filled values for next usage
            OptionManager.SetVal("AssistNow", "ServerName", this.tbAssistNowServer.Text);
            OptionManager.SetVal("AssistNow", "ServerPort", this.tbAssistNowPort.Text);
            OptionManager.SetVal("AssistNow", "Username", this.tbAssistNowUsername.Text);
            OptionManager.SetVal("AssistNow", "Password", this.tbAssistNowPassword.Text);
            OptionManager.SetVal("AssistNow", "Latitude", this.tbLatitude.Text);
            OptionManager.SetVal("AssistNow", "Longitude", this.tbLongitude.Text);
            OptionManager.SetVal("AssistNow", "Altitude", (this.rbAltitudeNA.Checked ? "N/A" : this.tbAltitude.Text));
            OptionManager.SetVal("AssistNow", "Accuracy", (this.rbAccuracyNA.Checked ? "N/A" : this.tbAccuracy.Text));
            // The restart choice is saved as the same words the constructor reads back.
            string restart;
            if (this.rbRestartCold.Checked)
                restart = "Cold";
            else if (this.rbRestartWarm.Checked)
                restart = "Warm";
            else if (this.rbRestartHot.Checked)
                restart = "Hot";
            else
                restart = "None";
            OptionManager.SetVal("AssistNow", "DeviceRestart", restart);


            // split AGPS data into single messages

            List<byte[]> messages = new List<byte[]>();
            // Each split message is copied out and start advances by its length, so the messages
            // tile the whole block; one undecodable message discards the whole download and
            // nothing is written.
            int start = 0;
            while (start < agpsData.Length)
            {
                byte[] msg;

                msg = UBX.Split(agpsData, start);
                if (msg == null)
                {
                    MessageBox.Show("Error while decoding downloaded AssistNow data!", "AssistNow data decode error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.busy = false;
                    this.UpdateEnabled();
                    return;
                }
                messages.Add(msg);

                start += msg.Length;
            }

            // parse the messages for infos and present them to the user

            this.cbDownGpsInitial.Checked = false;
            // All result ticks are cleared first, so a second run shows only the items of this
            // download.
            for (int n = 0; n < this.clbDownAlmanach.Items.Count; n++)
                this.clbDownAlmanach.SetItemChecked(n, false);
            for (int n = 0; n < this.clbDownEphemeris.Items.Count; n++)
                this.clbDownEphemeris.SetItemChecked(n, false);
            this.cbWriteGpsInitial.Checked = false;
            for (int n = 0; n < this.clbWriteAlmanach.Items.Count; n++)
                this.clbWriteAlmanach.SetItemChecked(n, false);
            for (int n = 0; n < this.clbWriteEphemeris.Items.Count; n++)
                this.clbWriteEphemeris.SetItemChecked(n, false);

            foreach (byte[] msg in messages)
            {
                byte c, id;
                // Byte 2 and byte 3 are compared as the message class and id; byte 6 is taken as
                // the satellite number. Class 0xB with id 0x1 ticks the initial-position box, 0x30
                // the almanac list and 0x31 the ephemeris list.
                c = msg[2];
                id = msg[3];

                if (c == 0xB && id == 0x1)
                {
                    this.cbDownGpsInitial.Checked = true;
                }
                else if (c == 0xB && id == 0x30)
                {
                    byte svId = msg[6];

                    // The byte is cast to int because the list holds boxed ints and IndexOf
                    // compares with Equals, which never matches a boxed byte; numbers not in the
                    // list, such as 51 in the ephemeris list, tick nothing.
                    int index = this.clbDownAlmanach.Items.IndexOf((int)svId);
                    if (index >= 0)
                        this.clbDownAlmanach.SetItemChecked(index, true);
                }
                else if (c == 0xB && id == 0x31)
                {
                    byte svId = msg[6];

                    int index = this.clbDownEphemeris.Items.IndexOf((int)svId);
                    if (index >= 0)
                        this.clbDownEphemeris.SetItemChecked(index, true);
                }
            }


            // The restart happens after the download and before any write. A failed restart stops
            // here, leaving the received ticks shown and the write ticks empty.
            if (this.wsg1000.IsOpen && (!this.rbRestartNone.Checked) )
            {
                bool result = false;

                if (this.rbRestartCold.Checked)
                    result = this.wsg1000.ColdStart();
                else if (this.rbRestartWarm.Checked)
                    result = this.wsg1000.WarmStart();
                else if (this.rbRestartHot.Checked)
                    result = this.wsg1000.HotStart();

                if (!result)
                {
                    MessageBox.Show("Cannot restart device!", "AssistNow restart device error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.busy = false;
                    this.UpdateEnabled();
                    return;
                }
            }


            // Messages are written in the order they were received, with the UI pumped before each
            // one.
            foreach (byte[] msg in messages)
            {
                Application.DoEvents();

                // If the device closes during the loop, the remaining messages are skipped without
                // a message; a failed write shows an error and stops writing.
                if (this.wsg1000.IsOpen)
                {
                    // A write tick is set only after its message was written, so the write lists
                    // end up a subset of the received lists.
                    if (!this.wsg1000.SerDevice.Write(msg, 0, msg.Length))
                    {
                        MessageBox.Show("Cannot write AssistNow data to device!", "AssistNow write to device error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                    }
                    else
                    {
                        byte c, id;
                        c = msg[2];
                        id = msg[3];

                        if (c == 0xB && id == 0x1)
                        {
                            this.cbWriteGpsInitial.Checked = true;
                        }
                        else if (c == 0xB && id == 0x30)
                        {
                            byte svId = msg[6];

                            int index = this.clbWriteAlmanach.Items.IndexOf((int)svId);
                            if (index >= 0)
                                this.clbWriteAlmanach.SetItemChecked(index, true);
                        }
                        else if (c == 0xB && id == 0x31)
                        {
                            byte svId = msg[6];

                            int index = this.clbWriteEphemeris.Items.IndexOf((int)svId);
                            if (index >= 0)
                                this.clbWriteEphemeris.SetItemChecked(index, true);
                        }
                    }
                }
            }
            this.busy = false;
            this.UpdateEnabled();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rewrites the position boxes in the chosen format and re-checks the start button. If only
        /// one box has text, that box is parsed alone as a single Coord; the joined text of both
        /// boxes is then parsed as a Position, and a success overrides the single-box result. For
        /// UTM and MGRS the whole position sits in the latitude box, and the longitude box is
        /// emptied and disabled.
        /// </summary>
        private void tbLatLon_Leave(object sender, EventArgs e)
        {
            string latStr = "";
            string lonStr = "";

            // special case where lon is empty and lat holds lat/lon :-)
            if ( (this.coordFormat != CoordFormat.UTM) &&
                 (this.coordFormat != CoordFormat.MGRS) )
            {
                // For example, with the latitude box filled and the longitude box empty, latStr
                // gets the reformatted single value and lonStr stays empty.
                if (!this.tbLatitude.Text.Equals(String.Empty) && this.tbLongitude.Text.Equals(String.Empty))
                {
                    Coord c;
                    if (Coord.TryParse(this.tbLatitude.Text, out c))
                        latStr = c.ToString(this.coordFormat);
                }
                // backwards ...
                else if (this.tbLatitude.Text.Equals(String.Empty) && (!this.tbLongitude.Text.Equals(String.Empty)) )
                {
                    Coord c;
                    if (Coord.TryParse(this.tbLongitude.Text, out c))
                        lonStr = c.ToString(this.coordFormat);
                }
            }

            // either empty ...
            if (latStr.Equals(String.Empty) || lonStr.Equals(String.Empty))
            {
                // At most one of the two strings was set above, so this parse always runs. When
                // neither this parse nor a single-value parse succeeds, both strings stay empty
                // and both boxes are blanked.
                Position pos;
                if (Position.TryParse(this.tbLatitude.Text + ";" + this.tbLongitude.Text, out pos))
                {
                    // A grid format produces one string for the whole position; it is copied into
                    // lonStr only so the check below sees a value, and the longitude box is
                    // cleared anyway.
                    if ((this.coordFormat == CoordFormat.UTM) || (this.coordFormat == CoordFormat.MGRS))
                    {
                        latStr = pos.ToString(this.coordFormat);
                        lonStr = latStr;
                    }
                    else
                    {
                        latStr = pos.LatString(this.coordFormat);
                        lonStr = pos.LngString(this.coordFormat);
                    }
                }
            }

            if ((this.coordFormat == CoordFormat.UTM) || (this.coordFormat == CoordFormat.MGRS))
            {
                this.tbLatitude.Text = latStr;
                this.tbLongitude.Text = "";
                this.tbLongitude.Enabled = false;
            }
            else
            {
                this.tbLatitude.Text = latStr;
                this.tbLongitude.Text = lonStr;
                this.tbLongitude.Enabled = true;
            }

            this.UpdateEnabled();
        }

        private void btnPosActual_Click(object sender, EventArgs e)
        {
            // The current position is written in the current format, then passed through the same
            // normalisation as typed input, so UTM and MGRS collapse into one box.
            this.tbLatitude.Text = CurrentValues.Pos.LatString(this.coordFormat);
            this.tbLongitude.Text = CurrentValues.Pos.LngString(this.coordFormat);
            this.tbLatLon_Leave(this.tbLatitude, null);
            this.tbLatLon_Leave(this.tbLongitude, null);
            this.rbAltitudeValue.Checked = true;
            // The "0" format rounds to a whole number, so an altitude of 123.6 shows as 124.
            this.tbAltitude.Text = CurrentValues.Altitude.ToString("0");
            this.rbAccuracyValue.Checked = true;
            // The accuracy is always set to this fixed value, independent of the current position.
            this.tbAccuracy.Text = "1000";
        }

        private void btnPosLast_Click(object sender, EventArgs e)
        {
            // Restores what btnStartAGPS_Click saved after its last successful download; with
            // nothing saved, both boxes end empty.
            this.tbLatitude.Text = OptionManager.GetVal("AssistNow", "Latitude", "");
            this.tbLongitude.Text = OptionManager.GetVal("AssistNow", "Longitude", "");
            this.tbLatLon_Leave(this.tbLatitude, null);
            this.tbLatLon_Leave(this.tbLongitude, null);

            string val = OptionManager.GetVal("AssistNow", "Altitude", "");
            // "N/A" is the marker btnStartAGPS_Click saves when the N/A button was ticked; it and
            // a missing value both select N/A with an empty box.
            if (val.Equals(String.Empty) || val.Equals("N/A"))
            {
                this.tbAltitude.Text = "";
                this.rbAltitudeNA.Checked = true;
            }
            else
            {
                this.tbAltitude.Text = val;
                this.rbAltitudeValue.Checked = true;
            }

            val = OptionManager.GetVal("AssistNow", "Accuracy", "");
            if (val.Equals(String.Empty) || val.Equals("N/A"))
            {
                this.tbAccuracy.Text = "";
                this.rbAccuracyNA.Checked = true;
            }
            else
            {
                this.tbAccuracy.Text = val;
                this.rbAccuracyValue.Checked = true;
            }
        }

        private void cbCoordFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The stored format changes first, so the two normalisation calls rewrite the existing
            // text in the new format.
            this.coordFormat = (CoordFormat)((ComboBox)sender).SelectedItem;
            // update current input
            this.tbLatLon_Leave(this.tbLatitude, null);
            this.tbLatLon_Leave(this.tbLongitude, null);
        }
    }
}
