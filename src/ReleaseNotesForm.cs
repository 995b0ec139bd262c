/*
 * Shows the release notes in a read-only scrolling text box, with an OK button that closes the
 * form. The notes are read from a text file embedded in the assembly.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class ReleaseNotesForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private TextBox tbReleaseNotes;
        private Button btnOK;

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
        private void InitializeComponent()
        {
            tbReleaseNotes = new TextBox();
            btnOK = new Button();
            SuspendLayout();
            // 
            // tbReleaseNotes
            // 
            tbReleaseNotes.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            tbReleaseNotes.BackColor = Color.WhiteSmoke;
            tbReleaseNotes.Font = new Font("Courier New", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            tbReleaseNotes.Location = new Point(12, 12);
            tbReleaseNotes.Multiline = true;
            tbReleaseNotes.Name = "tbReleaseNotes";
            tbReleaseNotes.ReadOnly = true;
            tbReleaseNotes.ScrollBars = ScrollBars.Vertical;
            tbReleaseNotes.Size = new Size(608, 393);
            tbReleaseNotes.TabIndex = 0;
            // 
            // btnOK
            // 
            btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            btnOK.Location = new Point(12, 411);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // ReleaseNotesForm
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(632, 446);
            Controls.Add(btnOK);
            Controls.Add(tbReleaseNotes);
            Name = "ReleaseNotesForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "IXRIMEX Release Notes";
            Load += new EventHandler(ReleaseNotesForm_Load);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
        public ReleaseNotesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // If the resource name doesn't match, this stream is null and the StreamReader
            // constructor throws ArgumentNullException. ISO-8859-1 maps each byte to one
            // character.
            Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("IXRIMEX.Resources.ReleaseNotes.txt");

            using (StreamReader reader = new StreamReader(s, Encoding.GetEncoding("iso-8859-1")))
            {
                tbReleaseNotes.Text = reader.ReadToEnd();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ReleaseNotesForm_Load(object sender, EventArgs e)
        {
            // Putting the caret at the start on load keeps the whole text from showing as selected
            // when the box takes focus.
            tbReleaseNotes.Focus();
            tbReleaseNotes.DeselectAll();
            tbReleaseNotes.Select(0, 0);
        }
    }
}
