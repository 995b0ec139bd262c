/*
 * Edits the program options that other screens read and no other screen sets: the interface
 * language, the base data folder (its subfolders are rebuilt from it at the next start) and the
 * map view of the track tool (the track tool's own options hold the rest). OK writes them into the OptionManager, which
 * the program saves on exit; language and data folder take effect after a restart.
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
		}

		private void InitializeComponent()
		{
			labLanguage = new Label();
			cbLanguage = new ComboBox();
			labBaseDir = new Label();
			tbBaseDir = new TextBox();
			btnBaseDir = new Button();
			cbUseGoogleMaps = new CheckBox();
			labRestart = new Label();
			btnOK = new Button();
			btnCancel = new Button();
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
			// labRestart
			// 
			labRestart.ForeColor = Color.Blue;
			labRestart.Location = new Point(12, 107);
			labRestart.Name = "labRestart";
			labRestart.Size = new Size(350, 30);
			labRestart.Text = Lang.LocStr(cls, "Language and data folder take effect after a restart.", "Language and data folder take effect after a restart.");
			// 
			// btnOK
			// 
			btnOK.Location = new Point(368, 110);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 4;
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(BtnOK_Click);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(449, 110);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new Size(75, 23);
			btnCancel.TabIndex = 5;
			btnCancel.Text = Lang.LocStr(cls, "Cancel", "Cancel");
			// 
			// OptionsForm
			// 
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(536, 145);
			Controls.Add(labLanguage);
			Controls.Add(cbLanguage);
			Controls.Add(labBaseDir);
			Controls.Add(tbBaseDir);
			Controls.Add(btnBaseDir);
			Controls.Add(cbUseGoogleMaps);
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

		/// <summary>
		/// Stores every option and closes. An empty data folder keeps the stored one.
		/// </summary>
		private void BtnOK_Click(object sender, EventArgs e)
		{
			OptionManager.SetVal("Main", "Language", languages[Math.Max(cbLanguage.SelectedIndex, 0)]);
			if (tbBaseDir.Text.Trim().Length > 0)
				OptionManager.SetVal("Main", "BaseDir", tbBaseDir.Text.Trim());
			OptionManager.SetVal("Main", "UseGoogleMaps", cbUseGoogleMaps.Checked);

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
