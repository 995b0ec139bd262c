/*
 * Shows the messages of a track import: in the upper box the decoder's errors, in the lower box its
 * warnings together with the points the cleanup pass ignored ("IGNORE: TP-n ..."), each with its
 * count. The static ShowDialog builds the form, fills both boxes and shows it modally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class ImportResultForm : System.Windows.Forms.Form
	{
		private static Type cls = typeof(ImportResultForm);

		private System.ComponentModel.IContainer components;
		private Label labErrors;
		private TextBox tbErrors;
		private Label labWarnings;
		private TextBox tbWarnings;
		private Button btnOK;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			labErrors = new Label();
			tbErrors = new TextBox();
			labWarnings = new Label();
			tbWarnings = new TextBox();
			btnOK = new Button();
			SuspendLayout();
			// 
			// labErrors
			// 
			labErrors.AutoSize = true;
			labErrors.Location = new Point(12, 9);
			labErrors.Name = "labErrors";
			labErrors.TabIndex = 0;
			// 
			// tbErrors
			// 
			tbErrors.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tbErrors.Font = new Font(FontFamily.GenericMonospace, 9F);
			tbErrors.Location = new Point(12, 27);
			tbErrors.Multiline = true;
			tbErrors.Name = "tbErrors";
			tbErrors.ReadOnly = true;
			tbErrors.ScrollBars = ScrollBars.Both;
			tbErrors.Size = new Size(616, 130);
			tbErrors.TabIndex = 1;
			tbErrors.WordWrap = false;
			// 
			// labWarnings
			// 
			labWarnings.AutoSize = true;
			labWarnings.Location = new Point(12, 166);
			labWarnings.Name = "labWarnings";
			labWarnings.TabIndex = 2;
			// 
			// tbWarnings
			// 
			tbWarnings.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			tbWarnings.Font = new Font(FontFamily.GenericMonospace, 9F);
			tbWarnings.Location = new Point(12, 184);
			tbWarnings.Multiline = true;
			tbWarnings.Name = "tbWarnings";
			tbWarnings.ReadOnly = true;
			tbWarnings.ScrollBars = ScrollBars.Both;
			tbWarnings.Size = new Size(616, 210);
			tbWarnings.TabIndex = 3;
			tbWarnings.WordWrap = false;
			// 
			// btnOK
			// 
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(553, 403);
			btnOK.Name = "btnOK";
			btnOK.Size = new Size(75, 25);
			btnOK.TabIndex = 4;
			btnOK.Text = "OK";
			btnOK.UseVisualStyleBackColor = true;
			// 
			// ImportResultForm
			// 
			AcceptButton = btnOK;
			CancelButton = btnOK;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(640, 440);
			Controls.Add(labErrors);
			Controls.Add(tbErrors);
			Controls.Add(labWarnings);
			Controls.Add(tbWarnings);
			Controls.Add(btnOK);
			MinimizeBox = false;
			Name = "ImportResultForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		public ImportResultForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the errors and the warnings of an import under the given title.
		/// </summary>
		public static DialogResult ShowDialog(IWin32Window owner, string title, List<string> errors, List<string> warnings)
		{
			using (ImportResultForm f = new ImportResultForm()) {
				f.Text = title;
				f.labErrors.Text = string.Format(Lang.LocStr(cls, "Errors: {0}", "Errors: {0}"), errors.Count);
				f.tbErrors.Lines = errors.ToArray();
				f.labWarnings.Text = string.Format(Lang.LocStr(cls, "Warnings and ignored points: {0}", "Warnings and ignored points: {0}"), warnings.Count);
				f.tbWarnings.Lines = warnings.ToArray();
				f.ActiveControl = f.btnOK;
				return f.ShowDialog(owner);
			}
		}
	}
}
