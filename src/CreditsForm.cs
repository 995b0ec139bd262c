/*
 * Lists the third-party parts the program uses or talks to, each with what it is used for, in a
 * read-only text box with an OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class CreditsForm : Form
	{
		private static Type cls = typeof(CreditsForm);

		private TextBox tbCredits;
		private Button btnOK;

		public CreditsForm()
		{
			InitializeComponent();

			// Lines is set after InitializeComponent, so each of the eleven entries pairs a fixed
			// name with a localized purpose; the read-only box scrolls vertically when the list is
			// taller than it.
			tbCredits.Lines = new string[] {
				"ZedGraph - " + Lang.LocStr(cls, "charts of the track tool", "charts of the track tool"),
				"DotNetZip (Ionic.Zip) - " + Lang.LocStr(cls, "KMZ archives", "KMZ archives"),
				"PublicDomain TzTimeZone - " + Lang.LocStr(cls, "time zones", "time zones"),
				"Fraction - " + Lang.LocStr(cls, "aspect ratios of photos", "aspect ratios of photos"),
				"FileDialogExtenders - " + Lang.LocStr(cls, "open dialog with file preview", "open dialog with file preview"),
				"NatSort - " + Lang.LocStr(cls, "natural sort order of port names", "natural sort order of port names"),
				"SoftWx UWxUtils - " + Lang.LocStr(cls, "air pressure formulas", "air pressure formulas"),
				"u-blox AssistNow - " + Lang.LocStr(cls, "assisted GPS data", "assisted GPS data"),
				"Google Maps - " + Lang.LocStr(cls, "map view of tracks", "map view of tracks"),
				"GPSBabel - " + Lang.LocStr(cls, "import of further track formats", "import of further track formats"),
				"ExifTool - " + Lang.LocStr(cls, "geotagging of photos", "geotagging of photos")
			};
		}

		/// <summary>
		/// The box is anchored to all four sides and the OK button to the bottom right, so the list
		/// grows with the form while the button stays in its corner; only MinimizeBox is switched
		/// off, so the form can still be maximized.
		/// </summary>
		private void InitializeComponent()
		{
			tbCredits = new TextBox();
			btnOK = new Button();
			SuspendLayout();
			// 
			// tbCredits
			// 
			tbCredits.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbCredits.BackColor = Color.WhiteSmoke;
			tbCredits.Location = new Point(12, 12);
			tbCredits.Multiline = true;
			tbCredits.Name = "tbCredits";
			tbCredits.ReadOnly = true;
			tbCredits.ScrollBars = ScrollBars.Vertical;
			tbCredits.Size = new Size(436, 200);
			tbCredits.TabIndex = 1;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(373, 220);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 23);
			btnOK.TabIndex = 0;
			btnOK.Text = "OK";
			// 
			// CreditsForm
			// 
			AcceptButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(460, 255);
			Controls.Add(tbCredits);
			Controls.Add(btnOK);
			MinimizeBox = false;
			Name = "CreditsForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Lang.LocStr(cls, "Credits", "Credits");
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
