/*
 * Lets the user write every track of a TrackSet to its own file in one folder, in one of four
 * formats chosen by radio button. The constructor fills the folder box from stored options, and
 * the browse button changes the folder and stores it. The save handler loops over the tracks,
 * building each file name from the track's default base name plus the format extension. An
 * existing file needs a Yes/No/Cancel answer, a failed write deletes the partial file and asks
 * whether to go on, and the form closes when the loop ends or is stopped.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace IXRIMEX
{
    public class SaveTracksAsFiles : System.Windows.Forms.Form
    {
        private static readonly Type cls = typeof(SaveTracksAsFiles);
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the controls from the form's resources; rbTK2 starts checked, so the TK2 format
        /// is chosen unless the user picks another.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveTracksAsFiles));
			this.tbDestDir = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSetDestDir = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rbNMEA = new System.Windows.Forms.RadioButton();
			this.rbGPX = new System.Windows.Forms.RadioButton();
			this.rbTK2 = new System.Windows.Forms.RadioButton();
			this.rbTK1 = new System.Windows.Forms.RadioButton();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbDestDir
			// 
			this.tbDestDir.AccessibleDescription = null;
			this.tbDestDir.AccessibleName = null;
			resources.ApplyResources(this.tbDestDir, "tbDestDir");
			this.tbDestDir.BackgroundImage = null;
			this.tbDestDir.Font = null;
			this.tbDestDir.Name = "tbDestDir";
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = null;
			this.groupBox1.AccessibleName = null;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.BackgroundImage = null;
			this.groupBox1.Controls.Add(this.btnSetDestDir);
			this.groupBox1.Controls.Add(this.tbDestDir);
			this.groupBox1.Font = null;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btnSetDestDir
			// 
			this.btnSetDestDir.AccessibleDescription = null;
			this.btnSetDestDir.AccessibleName = null;
			resources.ApplyResources(this.btnSetDestDir, "btnSetDestDir");
			this.btnSetDestDir.BackgroundImage = null;
			this.btnSetDestDir.Name = "btnSetDestDir";
			this.btnSetDestDir.UseVisualStyleBackColor = true;
			this.btnSetDestDir.Click += new System.EventHandler(this.btnSetDestDir_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.AccessibleDescription = null;
			this.groupBox2.AccessibleName = null;
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.BackgroundImage = null;
			this.groupBox2.Controls.Add(this.rbNMEA);
			this.groupBox2.Controls.Add(this.rbGPX);
			this.groupBox2.Controls.Add(this.rbTK2);
			this.groupBox2.Controls.Add(this.rbTK1);
			this.groupBox2.Font = null;
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// rbNMEA
			// 
			this.rbNMEA.AccessibleDescription = null;
			this.rbNMEA.AccessibleName = null;
			resources.ApplyResources(this.rbNMEA, "rbNMEA");
			this.rbNMEA.BackgroundImage = null;
			this.rbNMEA.Font = null;
			this.rbNMEA.Name = "rbNMEA";
			this.rbNMEA.UseVisualStyleBackColor = true;
			// 
			// rbGPX
			// 
			this.rbGPX.AccessibleDescription = null;
			this.rbGPX.AccessibleName = null;
			resources.ApplyResources(this.rbGPX, "rbGPX");
			this.rbGPX.BackgroundImage = null;
			this.rbGPX.Font = null;
			this.rbGPX.Name = "rbGPX";
			this.rbGPX.UseVisualStyleBackColor = true;
			// 
			// rbTK2
			// 
			this.rbTK2.AccessibleDescription = null;
			this.rbTK2.AccessibleName = null;
			resources.ApplyResources(this.rbTK2, "rbTK2");
			this.rbTK2.BackgroundImage = null;
			this.rbTK2.Checked = true;
			this.rbTK2.Font = null;
			this.rbTK2.Name = "rbTK2";
			this.rbTK2.TabStop = true;
			this.rbTK2.UseVisualStyleBackColor = true;
			// 
			// rbTK1
			// 
			this.rbTK1.AccessibleDescription = null;
			this.rbTK1.AccessibleName = null;
			resources.ApplyResources(this.rbTK1, "rbTK1");
			this.rbTK1.BackgroundImage = null;
			this.rbTK1.Font = null;
			this.rbTK1.Name = "rbTK1";
			this.rbTK1.UseVisualStyleBackColor = true;
			// 
			// btnSave
			// 
			this.btnSave.AccessibleDescription = null;
			this.btnSave.AccessibleName = null;
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.BackgroundImage = null;
			this.btnSave.Font = null;
			this.btnSave.Name = "btnSave";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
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
			// SaveTracksAsFiles
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Font = null;
			this.Icon = null;
			this.Name = "SaveTracksAsFiles";
			this.ShowIcon = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);

        }
        private System.Windows.Forms.TextBox tbDestDir;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSetDestDir;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rbNMEA;
        private System.Windows.Forms.RadioButton rbGPX;
        private System.Windows.Forms.RadioButton rbTK2;
        private System.Windows.Forms.RadioButton rbTK1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Tracks to save; set once by the constructor and indexed by position in the save loop.
        /// </summary>
        private TrackSet ts;

        public SaveTracksAsFiles(TrackSet ts)
        {
            InitializeComponent();
            this.ts = ts;
            
            // The start folder falls back in order: the folder last chosen here, then the main
            // base folder, then the user's documents folder; an empty stored value counts as
            // unset.
            string dir = OptionManager.GetVal("TrackForm", "SaveTrackFilesDir", "");
            if (dir == "")
            {
                dir = OptionManager.GetVal("Main", "BaseDir", "");
                if(dir == "")
                {
                    dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
            }
            tbDestDir.Text = dir;
        }

        private void btnSetDestDir_Click(object sender, EventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog dlgFolder = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlgFolder.SelectedPath = tbDestDir.Text;
                if (dlgFolder.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    tbDestDir.Text = dlgFolder.SelectedPath;
                    // Only a folder picked through the browser is stored for next time; text typed
                    // into the box is used for this save but not remembered.
                    OptionManager.SetVal("TrackForm", "SaveTrackFilesDir", dlgFolder.SelectedPath);
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Checked once before the loop, so no track is written when the folder is missing.
            if (!Directory.Exists(tbDestDir.Text))
            {
                MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: directory {0} doesn't exist!",
                    "ERROR: directory {0} doesn't exist!"), tbDestDir.Text),
                    Lang.LocStr(cls, "ERROR!", "ERROR!"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            for (int i = 0; i < ts.Count; i++)
            {
                string fileBaseName = ts[i].DefaultFileBaseName();
                
                // The four radio buttons share groupBox2, so one of them is checked and every
                // track gets the same extension; with GPX chosen, a track whose
                // DefaultFileBaseName is "walk" becomes "walk.gpx".
                if (rbTK1.Checked)
                {
                    fileBaseName += ".tk1";
                }
                else if (rbTK2.Checked)
                {
                    fileBaseName += ".tk2";
                }
                else if (rbGPX.Checked)
                {
                    fileBaseName += ".gpx";
                }
                else if (rbNMEA.Checked)
                {
                    fileBaseName += ".nmea";
                }

                string path = Path.Combine(tbDestDir.Text, fileBaseName);
                
                bool success = false;
                if (File.Exists(path))
                {
                    DialogResult ask = MessageBox.Show(string.Format(Lang.LocStr(cls, "File {0} already exists! Overwrite it?",
                        "File {0} already exists! Overwrite it?"), path),
                        Lang.LocStr(cls, "File already exists!", "File already exists!"),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3);
                    // No skips only this track, while Cancel ends the loop and closes the form
                    // with the remaining tracks unsaved; Cancel is the default button, so pressing
                    // Enter stops.
                    if (ask == DialogResult.No)
                    {
                        continue;
                    }
                    else if (ask == DialogResult.Cancel)
                    {
                        break;
                    }
                    // otherwise delete file
                    try
                    {
                        File.Delete(path);
                    }
                    catch
                    {
                        // no error handling here...
                    }
                }                

                // save file
                try
                {
                    // FileMode.Create creates the file or truncates it, and the using block closes
                    // it before the cleanup below tries to delete it.
                    using (Stream stream = File.Open(path, FileMode.Create))
                    {
                        if (rbTK1.Checked)
                        {
                            // Each encoder receives the whole set plus index i and reports success
                            // as a bool; an exception from opening or encoding also counts as
                            // failure.
                            success = FileTK1.Encode(stream, ts, i);
                        }
                        else if (rbTK2.Checked)
                        {
                            success = FileTK2.Encode(stream, ts, i);
                        }
                        else if (rbGPX.Checked)
                        {
                            success = FileGPX.Encode(stream, ts, i);
                        }
                        else if (rbNMEA.Checked)
                        {
                            success = FileNMEA.Encode(stream, ts, i);
                        }
                    }
                }
                catch
                {
                    success = false;
                }

                // On failure the file just opened is deleted so no empty or partial file stays
                // behind, then the user chooses whether to continue with the next track.
                if (!success)
                {
                    // try to delete file (otherwise file is 0 Byte large)
                    if( File.Exists(path))
                    {
                        try
                        {
                            File.Delete(path);
                        }
                        catch
                        {
                            // no error handling here...
                        }
                    }

                    DialogResult ask = MessageBox.Show(string.Format(Lang.LocStr(cls, "Cannot write file {0}! Continue with next track?",
                        "Cannot write file {0}! Continue with next track?"), path),
                        Lang.LocStr(cls, "Error saving track file!", "Error saving track file!"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    if (ask == DialogResult.No)
                    {
                        break;
                    }
                }                
            }

            // Reached after the last track or after any break, so the dialog closes once saving
            // stops.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
