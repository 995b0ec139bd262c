/*
 * Options dialog whose whole state lives in its controls. ExePath reads and writes the path text
 * box, and UseExifExternalTool maps onto the pair of radio buttons. A caller can therefore preset
 * both, show the form modally and read them back once DialogResult is OK. The browse button only
 * refills the text box, and nothing is checked when OK is pressed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IXRIMEX
{
    public partial class PhotoTagExifOption : Form
    {
        public PhotoTagExifOption()
        {
            InitializeComponent();

            // Makes the internal writer the starting choice, matching the designer default; a
            // caller can override it through the property after construction.
            UseExifExternalTool = false;
        }

        public string ExePath
        {
            get { return tbExePath.Text; }
            set { tbExePath.Text = value; }
        }

        public bool UseExifExternalTool
        {
            get { return rbUseExifExternal.Checked; }
            set
            {
                // Both buttons are set explicitly, so exactly one of them ends up checked
                // whichever value is assigned.
                rbUseExifInternal.Checked = !value;
                rbUseExifExternal.Checked = value;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Passed as the first argument to every Lang.LocStr call in this form.
        /// </summary>
        private static System.Type cls = typeof(PhotoTagExifOption);

        private void btnGetExePath_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            string initDir = null;
            // Opens the browse in the folder of the current path only when that path names an
            // existing file. An empty or stale entry falls back to the user's Start Menu Programs
            // folder.
            if (File.Exists(tbExePath.Text))
            {
                initDir = Path.GetDirectoryName(tbExePath.Text);
            }
            if ((initDir == null) || (!Directory.Exists(initDir)))
            {
                initDir = Environment.GetFolderPath(Environment.SpecialFolder.Programs);
            }
            openDialog.InitialDirectory = initDir;
            openDialog.Filter = Lang.LocStr(cls, "ExifTool executable", "ExifTool executable") +
                " (exiftool.exe)|exiftool.exe|" +
                Lang.LocStr(cls, "All files", "All files") +
                " (*.*)|*.*";
            // Filter indexes start at 1, so this preselects the exiftool.exe filter.
            openDialog.FilterIndex = 1;
            openDialog.RestoreDirectory = true;
            openDialog.Title = Lang.LocStr(cls, "Select exiftool command line executable...", "Select exiftool command line executable...");

            // Cancelling the file dialog leaves the existing path untouched.
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                tbExePath.Text = openDialog.FileName;
            }
            openDialog.Dispose();
        }
    }
}
