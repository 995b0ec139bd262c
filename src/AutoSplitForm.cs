/*
 * Provides a modal dialog that asks for a split gap as hours plus minutes, and whether splitting
 * applies to the current track or to all tracks. A caller can preset DeltaTime and AllTracks, show
 * the dialog, and read both properties back once DialogResult is OK. The OK and Cancel handlers
 * only set that result and close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX {
    /// <summary>
    /// This is the Auto Split Form class. It provides the GUI to obtain the delta time with which
    /// track should be split. It also provides if the auto split should be done to current track
    /// or all tracks
    /// </summary>
    public class AutoSplitForm : Form {
        private System.ComponentModel.IContainer components;	// Required for designer support
        private RadioButton rbAllTracks;
        private RadioButton rbCurrentTrack;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private NumericUpDown nudHours;
        private Label label2;
        private NumericUpDown nudMinutes;
        private Label label3;
        private GroupBox groupBox1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls and takes their text, positions and sizes from the form's resources.
        /// The hour box starts at 4 and the minutes at 0, so an untouched dialog gives a four-hour
        /// gap, and the current-track option starts checked.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoSplitForm));
            rbCurrentTrack = new RadioButton();
            rbAllTracks = new RadioButton();
            label1 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            nudHours = new NumericUpDown();
            label2 = new Label();
            nudMinutes = new NumericUpDown();
            label3 = new Label();
            groupBox1 = new GroupBox();
            ((ISupportInitialize)(nudHours)).BeginInit();
            ((ISupportInitialize)(nudMinutes)).BeginInit();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbCurrentTrack
            // 
            rbCurrentTrack.AccessibleDescription = null;
            rbCurrentTrack.AccessibleName = null;
            resources.ApplyResources(rbCurrentTrack, "rbCurrentTrack");
            rbCurrentTrack.BackgroundImage = null;
            rbCurrentTrack.Checked = true;
            rbCurrentTrack.Font = null;
            rbCurrentTrack.Name = "rbCurrentTrack";
            rbCurrentTrack.TabStop = true;
            rbCurrentTrack.UseVisualStyleBackColor = true;
            // 
            // rbAllTracks
            // 
            rbAllTracks.AccessibleDescription = null;
            rbAllTracks.AccessibleName = null;
            resources.ApplyResources(rbAllTracks, "rbAllTracks");
            rbAllTracks.BackgroundImage = null;
            rbAllTracks.Font = null;
            rbAllTracks.Name = "rbAllTracks";
            rbAllTracks.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AccessibleDescription = null;
            label1.AccessibleName = null;
            resources.ApplyResources(label1, "label1");
            label1.Font = null;
            label1.Name = "label1";
            // 
            // btnOK
            // 
            btnOK.AccessibleDescription = null;
            btnOK.AccessibleName = null;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.BackgroundImage = null;
            btnOK.Font = null;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.AccessibleDescription = null;
            btnCancel.AccessibleName = null;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.BackgroundImage = null;
            btnCancel.Font = null;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // nudHours
            // 
            nudHours.AccessibleDescription = null;
            nudHours.AccessibleName = null;
            resources.ApplyResources(nudHours, "nudHours");
            nudHours.Font = null;
            nudHours.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            nudHours.Name = "nudHours";
            nudHours.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // label2
            // 
            label2.AccessibleDescription = null;
            label2.AccessibleName = null;
            resources.ApplyResources(label2, "label2");
            label2.Font = null;
            label2.Name = "label2";
            // 
            // nudMinutes
            // 
            nudMinutes.AccessibleDescription = null;
            nudMinutes.AccessibleName = null;
            resources.ApplyResources(nudMinutes, "nudMinutes");
            nudMinutes.Font = null;
            nudMinutes.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            nudMinutes.Name = "nudMinutes";
            // 
            // label3
            // 
            label3.AccessibleDescription = null;
            label3.AccessibleName = null;
            resources.ApplyResources(label3, "label3");
            label3.Font = null;
            label3.Name = "label3";
            // 
            // groupBox1
            // 
            groupBox1.AccessibleDescription = null;
            groupBox1.AccessibleName = null;
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.BackgroundImage = null;
            groupBox1.Controls.Add(rbCurrentTrack);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(rbAllTracks);
            groupBox1.Controls.Add(nudMinutes);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(nudHours);
            groupBox1.Font = null;
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // AutoSplitForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = null;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = null;
            this.Name = "AutoSplitForm";
            ((ISupportInitialize)(nudHours)).EndInit();
            ((ISupportInitialize)(nudMinutes)).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Contructor for the form.
        /// </summary>
        public AutoSplitForm() => InitializeComponent();
        private void btnOK_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Gets and sets the delta time for auto splitting the track. The delta time is the
        /// time difference between successive track points
        /// </summary>
        public TimeSpan DeltaTime {
            // Combines both boxes into minutes, so 2 hours and 15 minutes give 135 minutes.
            get => 
                TimeSpan.FromMinutes((double)nudHours.Value * 60 + (double)nudMinutes.Value);
            set {
                // Writes back the whole hours (days included) and the minute component, so a span
                // of 90 minutes shows as 1 and 30.
                nudHours.Value = value.Days * 24 + value.Hours;
                nudMinutes.Value = value.Minutes;
            }
        }

        /// <summary>
        /// Gets and sets if the auto split should be applied to all tracks or not
        /// </summary>
        public bool AllTracks {
            get => rbAllTracks.Checked;
            set => rbAllTracks.Checked = value;
        }
    }
}
