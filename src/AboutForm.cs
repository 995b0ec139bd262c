/*
 * Shows the program name with its version number and date, and an OK button that closes the
 * window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class AboutForm : Form
	{
		private static Type cls = typeof(AboutForm);

		private Label labName;
		private Label labVersion;
		private Label labInfo;
		private Button btnOK;

		public AboutForm()
		{
			InitializeComponent();

			// Set after InitializeComponent, which leaves labVersion empty; the version number and
			// date fill {0} and {1} of the localized format.
			labVersion.Text = String.Format(Lang.LocStr(cls, "Version {0} ({1})", "Version {0} ({1})"), Program.versionNumber, Program.versionDate);
		}

		/// <summary>
		/// Enter presses btnOK through AcceptButton, and the fixed dialog border keeps the 360 x
		/// 155 layout from being resized.
		/// </summary>
		private void InitializeComponent()
		{
			labName = new Label();
			labVersion = new Label();
			labInfo = new Label();
			btnOK = new Button();
			SuspendLayout();
			// 
			// labName
			// 
			labName.Font = new Font("Microsoft Sans Serif", 14F, FontStyle.Bold);
			labName.Location = new Point(12, 12);
			labName.Name = "labName";
			labName.Size = new Size(336, 28);
			labName.Text = "IXRIMEX";
			// 
			// labVersion
			// 
			labVersion.Location = new Point(12, 46);
			labVersion.Name = "labVersion";
			labVersion.Size = new Size(336, 20);
			// 
			// labInfo
			// 
			labInfo.Location = new Point(12, 72);
			labInfo.Name = "labInfo";
			labInfo.Size = new Size(336, 40);
			labInfo.Text = Lang.LocStr(cls, "Tool for the GPS data logger: NMEA monitor, device settings, log download and track editing.", "Tool for the GPS data logger: NMEA monitor, device settings, log download and track editing.");
			// 
			// btnOK
			// 
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(273, 120);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 0;
			btnOK.Text = "OK";
			// 
			// AboutForm
			// 
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(360, 155);
			Controls.Add(labName);
			Controls.Add(labVersion);
			Controls.Add(labInfo);
			Controls.Add(btnOK);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "AboutForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "About IXRIMEX", "About IXRIMEX");
			ResumeLayout(false);
		}
	}
}
