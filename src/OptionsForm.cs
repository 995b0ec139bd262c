/*
 * Edits the program options that other screens read and no other screen sets: the interface
 * language, the base data folder (its subfolders are rebuilt from it at the next start), the map
 * view of the track tool, the GPSBabel program with its import definitions, and the device read
 * timeout and automatic saving of downloaded logs. OK writes them into the OptionManager, which the
 * program saves on exit; language and data folder take effect after a restart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class OptionsForm : Form
	{
		private static Type cls = typeof(OptionsForm);

		/// <summary>
		/// Stored values of Main/Language, in the order of the language combo box.
		/// </summary>
		private static readonly string[] languages = { "Default", "de", "en" };

		private Label labLanguage;
		private ComboBox cbLanguage;
		private Label labBaseDir;
		private TextBox tbBaseDir;
		private Button btnBaseDir;
		private CheckBox cbUseGoogleMaps;
		private Label labGpsBabel;
		private TextBox tbGpsBabelPath;
		private Button btnGpsBabel;
		private Label labDefinitions;
		private TextBox tbDefinitions;
		private Label labReadTimeout;
		private NumericUpDown nudReadTimeout;
		private CheckBox cbAutoSave;
		private Label labRestart;
		private Button btnOK;
		private Button btnCancel;

		public OptionsForm()
		{
			InitializeComponent();

			cbLanguage.Items.AddRange(new object[] { Lang.LocStr(cls, "System default", "System default"), "Deutsch", "English" });
			int i = Array.FindIndex(languages, l => l.Equals(OptionManager.GetVal("Main", "Language", "Default"), StringComparison.OrdinalIgnoreCase));
			cbLanguage.SelectedIndex = Math.Max(i, 0);
			tbBaseDir.Text = OptionManager.GetVal("Main", "BaseDir", "");
			cbUseGoogleMaps.Checked = OptionManager.GetVal("Main", "UseGoogleMaps", true);
			tbGpsBabelPath.Text = OptionManager.GetVal("TrackForm", "GpsBabelPath", "");
			tbDefinitions.Lines = OptionManager.GetVal("TrackForm", "GPSbabelDefinitions", new List<string>()).ToArray();
			nudReadTimeout.Value = Math.Max(nudReadTimeout.Minimum, Math.Min(nudReadTimeout.Maximum, OptionManager.GetVal("TrackForm", "DeviceReadTimeout", 5)));
			cbAutoSave.Checked = OptionManager.GetVal("TrackForm", "AutoSaveDeviceData", true);
		}

		private void InitializeComponent()
		{
			labLanguage = new Label();
			cbLanguage = new ComboBox();
			labBaseDir = new Label();
			tbBaseDir = new TextBox();
			btnBaseDir = new Button();
			cbUseGoogleMaps = new CheckBox();
			labGpsBabel = new Label();
			tbGpsBabelPath = new TextBox();
			btnGpsBabel = new Button();
			labDefinitions = new Label();
			tbDefinitions = new TextBox();
			labReadTimeout = new Label();
			nudReadTimeout = new NumericUpDown();
			cbAutoSave = new CheckBox();
			labRestart = new Label();
			btnOK = new Button();
			btnCancel = new Button();
			((System.ComponentModel.ISupportInitialize)nudReadTimeout).BeginInit();
			SuspendLayout();
			// 
			// labLanguage
			// 
			labLanguage.Location = new Point(12, 15);
			labLanguage.Name = "labLanguage";
			labLanguage.Size = new Size(140, 20);
			labLanguage.Text = Lang.LocStr(cls, "Language", "Language");
			// 
			// cbLanguage
			// 
			cbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
			cbLanguage.Location = new Point(158, 12);
			cbLanguage.Name = "cbLanguage";
			cbLanguage.Size = new Size(160, 21);
			cbLanguage.TabIndex = 0;
			// 
			// labBaseDir
			// 
			labBaseDir.Location = new Point(12, 45);
			labBaseDir.Name = "labBaseDir";
			labBaseDir.Size = new Size(140, 20);
			labBaseDir.Text = Lang.LocStr(cls, "Data folder", "Data folder");
			// 
			// tbBaseDir
			// 
			tbBaseDir.Location = new Point(158, 42);
			tbBaseDir.Name = "tbBaseDir";
			tbBaseDir.Size = new Size(330, 20);
			tbBaseDir.TabIndex = 1;
			// 
			// btnBaseDir
			// 
			btnBaseDir.Location = new Point(494, 40);
			btnBaseDir.Name = "btnBaseDir";
			btnBaseDir.Size = new Size(30, 23);
			btnBaseDir.TabIndex = 2;
			btnBaseDir.Text = "...";
			btnBaseDir.Click += new EventHandler(BtnBaseDir_Click);
			// 
			// cbUseGoogleMaps
			// 
			cbUseGoogleMaps.Location = new Point(158, 70);
			cbUseGoogleMaps.Name = "cbUseGoogleMaps";
			cbUseGoogleMaps.Size = new Size(330, 20);
			cbUseGoogleMaps.TabIndex = 3;
			cbUseGoogleMaps.Text = Lang.LocStr(cls, "Show tracks on Google Maps (Windows only)", "Show tracks on Google Maps (Windows only)");
			// 
			// labGpsBabel
			// 
			labGpsBabel.Location = new Point(12, 101);
			labGpsBabel.Name = "labGpsBabel";
			labGpsBabel.Size = new Size(140, 20);
			labGpsBabel.Text = Lang.LocStr(cls, "GPSBabel program", "GPSBabel program");
			// 
			// tbGpsBabelPath
			// 
			tbGpsBabelPath.Location = new Point(158, 98);
			tbGpsBabelPath.Name = "tbGpsBabelPath";
			tbGpsBabelPath.Size = new Size(330, 20);
			tbGpsBabelPath.TabIndex = 4;
			// 
			// btnGpsBabel
			// 
			btnGpsBabel.Location = new Point(494, 96);
			btnGpsBabel.Name = "btnGpsBabel";
			btnGpsBabel.Size = new Size(30, 23);
			btnGpsBabel.TabIndex = 5;
			btnGpsBabel.Text = "...";
			btnGpsBabel.Click += new EventHandler(BtnGpsBabel_Click);
			// 
			// labDefinitions
			// 
			labDefinitions.Location = new Point(12, 128);
			labDefinitions.Name = "labDefinitions";
			labDefinitions.Size = new Size(140, 45);
			labDefinitions.Text = Lang.LocStr(cls, "GPSBabel formats (name|.ext|arguments {0} {1})", "GPSBabel formats (name|.ext|arguments {0} {1})");
			// 
			// tbDefinitions
			// 
			tbDefinitions.Location = new Point(158, 126);
			tbDefinitions.Multiline = true;
			tbDefinitions.Name = "tbDefinitions";
			tbDefinitions.ScrollBars = ScrollBars.Both;
			tbDefinitions.Size = new Size(366, 110);
			tbDefinitions.TabIndex = 6;
			tbDefinitions.WordWrap = false;
			// 
			// labReadTimeout
			// 
			labReadTimeout.Location = new Point(12, 247);
			labReadTimeout.Name = "labReadTimeout";
			labReadTimeout.Size = new Size(140, 20);
			labReadTimeout.Text = Lang.LocStr(cls, "Log read timeout [s]", "Log read timeout [s]");
			// 
			// nudReadTimeout
			// 
			nudReadTimeout.Location = new Point(158, 245);
			nudReadTimeout.Maximum = new decimal(300);
			nudReadTimeout.Minimum = new decimal(1);
			nudReadTimeout.Name = "nudReadTimeout";
			nudReadTimeout.Size = new Size(60, 20);
			nudReadTimeout.TabIndex = 7;
			nudReadTimeout.Value = new decimal(5);
			// 
			// cbAutoSave
			// 
			cbAutoSave.Location = new Point(158, 272);
			cbAutoSave.Name = "cbAutoSave";
			cbAutoSave.Size = new Size(366, 20);
			cbAutoSave.TabIndex = 8;
			cbAutoSave.Text = Lang.LocStr(cls, "Save logs read from the device automatically", "Save logs read from the device automatically");
			// 
			// labRestart
			// 
			labRestart.ForeColor = Color.Blue;
			labRestart.Location = new Point(12, 302);
			labRestart.Name = "labRestart";
			labRestart.Size = new Size(350, 30);
			labRestart.Text = Lang.LocStr(cls, "Language and data folder take effect after a restart.", "Language and data folder take effect after a restart.");
			// 
			// btnOK
			// 
			btnOK.Location = new Point(368, 305);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 9;
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(BtnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(449, 305);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 10;
			btnCancel.Text = Lang.LocStr(cls, "Cancel", "Cancel");
			// 
			// OptionsForm
			// 
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(536, 340);
			Controls.Add(labLanguage);
			Controls.Add(cbLanguage);
			Controls.Add(labBaseDir);
			Controls.Add(tbBaseDir);
			Controls.Add(btnBaseDir);
			Controls.Add(cbUseGoogleMaps);
			Controls.Add(labGpsBabel);
			Controls.Add(tbGpsBabelPath);
			Controls.Add(btnGpsBabel);
			Controls.Add(labDefinitions);
			Controls.Add(tbDefinitions);
			Controls.Add(labReadTimeout);
			Controls.Add(nudReadTimeout);
			Controls.Add(cbAutoSave);
			Controls.Add(labRestart);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "OptionsForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "Options", "Options");
			((System.ComponentModel.ISupportInitialize)nudReadTimeout).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private void BtnBaseDir_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				dlg.SelectedPath = tbBaseDir.Text;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					tbBaseDir.Text = dlg.SelectedPath;
			}
		}

		private void BtnGpsBabel_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.FileName = tbGpsBabelPath.Text;
				dlg.Filter = Lang.LocStr(cls, "All files", "All files") + " (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
					tbGpsBabelPath.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// Stores every option and closes. An empty data folder keeps the stored one; empty
		/// definition lines are dropped, and an empty list lets the track tool seed its defaults
		/// again.
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			OptionManager.SetVal("Main", "Language", languages[Math.Max(cbLanguage.SelectedIndex, 0)]);
			if (tbBaseDir.Text.Trim().Length > 0)
				OptionManager.SetVal("Main", "BaseDir", tbBaseDir.Text.Trim());
			OptionManager.SetVal("Main", "UseGoogleMaps", cbUseGoogleMaps.Checked);
			OptionManager.SetVal("TrackForm", "GpsBabelPath", tbGpsBabelPath.Text.Trim());
			List<string> definitions = new List<string>();
			foreach (string line in tbDefinitions.Lines)
				if (line.Trim().Length > 0)
					definitions.Add(line.Trim());
			OptionManager.SetVal("TrackForm", "GPSbabelDefinitions", definitions);
			OptionManager.SetVal("TrackForm", "DeviceReadTimeout", (int)nudReadTimeout.Value);
			OptionManager.SetVal("TrackForm", "AutoSaveDeviceData", cbAutoSave.Checked);

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
