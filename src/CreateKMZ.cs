/*
 * Shows a settings dialog that writes a track, a photo set or both to a KMZ file, moving every
 * choice between a FileKML.KmlSettings object and the controls. UpdateFromSettings pushes a
 * settings object into the controls, and GetSettings builds a new one from them. The constructor,
 * preset, reset and load actions all go through the first; create, close and save go through the
 * second. The speed-band list keeps limit rows tagged true and one default row tagged false, and
 * every list handler branches on that split. Closing always writes the current settings to the
 * option store, and the constructor reads them back on the next open.
 */
namespace IXRIMEX
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;

    /// <summary>
    /// Holds the track and photo dictionary passed in by the caller and never changes them; it only
    /// decides which of the two reach FileKML.CreateKMZ and with what settings.
    /// </summary>
    public class CreateKMZ : Form
    {
        // Fields
        private SortedDictionary<string, FileProp> dict;
        /// <summary>
        /// Track to export; it may be null, which disables the create button and the track modes.
        /// </summary>
        private Track track;
        /// <summary>
        /// Target KMZ path from the caller; null or empty forces the save dialog, and its base name
        /// seeds the default track name.
        /// </summary>
        private string outFilename;
        /// <summary>
        /// When true, the save dialog is shown even though outFilename is set.
        /// </summary>
        private bool askForFilename;
        private Button BtnClose;
        private Button BtnCreateKmzFile;
        private Button btnAdd;
        private Button btnDel;
        private Button btnPresetSet;
        private Button btnSetTrackColor;
        private Button btnSort;
        private CheckBox cbAnonDescription;
        private CheckBox cbIncAltAboveTrack;
        private CheckBox cbIncHdopAboveTrack;
        private CheckBox cbIncHeartRateAboveTrack;
        private CheckBox cbIncKmPosts;
        private CheckBox cbIncMiPosts;
        private CheckBox cbIncPdopAboveTrack;
        private CheckBox cbIncSiuAboveTrack;
        private CheckBox cbIncSivAboveTrack;
        private CheckBox cbIncSpeedAboveTrack;
        private CheckBox cbIncSpeedTrack;
        private CheckBox cbIncTimePosts;
        private CheckBox cbIncVdopAboveTrack;
        private CheckBox cbUseSimpleTrackpointName;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader3;
        private ComboBox cbPosFormat;
        private ComboBox cbPreset;
        private IContainer components;
        private GroupBox groupBox1;
        private HScrollBar sbTilt;
        private Label label1;
        private Label label10;
        private Label label11;
        private Label label12;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label17;
        private Label label18;
        private Label label19;
        private Label label2;
        private Label label20;
        private Label label21;
        private Label label22;
        private Label label23;
        private Label label24;
        private Label label25;
        private Label label26;
        private Label label27;
        private Label label28;
        private Label label29;
        private Label label3;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private Label label34;
        private Label label35;
        private Label label36;
        private Label label37;
        private Label label38;
        private Label label39;
        private Label label4;
        private Label label40;
        private Label label41;
        private Label label42;
        private Label label43;
        private Label label44;
        private Label label45;
        private Label label46;
        private Label label47;
        private Label label48;
        private Label label49;
        private Label label5;
        private Label label50;
        private Label label51;
        private Label label52;
        private Label label53;
        private Label label57;
        private Label label58;
        private Label label59;
        private Label label6;
        private Label label60;
        private Label label7;
        private Label label8;
        private Label label9;
        /// <summary>
        /// Speed bands: column 0 holds a limit as text and column 1 a colour cell; Tag is true for
        /// limit rows and false for the single default row.
        /// </summary>
        private ListView lvSpeed;
        /// <summary>
        /// Row hit on mouse down, selected again on mouse up; null when the press missed every row
        /// or was not a left click.
        /// </summary>
        private ListViewItem selLvi;
        /// <summary>
        /// Type passed to Lang.LocStr as the lookup scope for this dialog's strings.
        /// </summary>
        private static Type cls = typeof(CreateKMZ);
        private MaskedTextBox tbAltitude;
        private MaskedTextBox tbWidthManual;
        private NumericUpDown nudAltAboveTrackMeters;
        private NumericUpDown nudHdopAboveTrackMax;
        private NumericUpDown nudHdopAboveTrackMeters;
        private NumericUpDown nudHdopAboveTrackMin;
        private NumericUpDown nudHeartRateAboveTrackMax;
        private NumericUpDown nudHeartRateAboveTrackMeters;
        private NumericUpDown nudHeartRateAboveTrackMin;
        private NumericUpDown nudKmPostKilometers;
        private NumericUpDown nudMiPostMiles;
        private NumericUpDown nudPdopAboveTrackMax;
        private NumericUpDown nudPdopAboveTrackMeters;
        private NumericUpDown nudPdopAboveTrackMin;
        private NumericUpDown nudSiuAboveTrackMax;
        private NumericUpDown nudSiuAboveTrackMeters;
        private NumericUpDown nudSiuAboveTrackMin;
        private NumericUpDown nudSivAboveTrackMax;
        private NumericUpDown nudSivAboveTrackMeters;
        private NumericUpDown nudSivAboveTrackMin;
        private NumericUpDown nudSpeedAboveTrackMeters;
        private NumericUpDown nudTimePostMinutes;
        private NumericUpDown nudTrackLineWidth;
        private NumericUpDown nudVdopAboveTrackMax;
        private NumericUpDown nudVdopAboveTrackMeters;
        private NumericUpDown nudVdopAboveTrackMin;
        private NumericUpDown nudSpeedTrackLineWidth;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        /// <summary>
        /// Set on mouse down over column 0 of a row that was already selected, so that mouse up
        /// starts a label edit instead of only selecting.
        /// </summary>
        private bool startEdit;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        private TextBox tbPhotos;
        private TextBox tbTilt;
        private TextBox tbTrackColor;
        private TextBox tbTrackName;
        private TextBox tbTrackpoints;
        private TextBox tbWaypoints;
        private RadioButton rbCreatePhotoOnly;
        private RadioButton rbCreateTrackOnly;
        private RadioButton rbCreateTrackPhoto;
        private RadioButton rbInitialNormalTrack;
        private RadioButton rbInitialSpeedTrack;
        private RadioButton rbPhotoModeKeep;
        private RadioButton rbPhotoModeResize;
        private RadioButton rbWidth180;
        private RadioButton rbWidth240;
        private RadioButton rbWidth320;
        private RadioButton rbWidth400;
        private RadioButton rbWidth480;
        private RadioButton rbWidth560;
        private RadioButton rbWidth640;
        private RadioButton rbWidth720;
        private RadioButton rbWidthManual;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem btnLoadConfig;
        private ToolStripMenuItem btnSaveConfig;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem btnSetDefaults;

        // Methods
        public CreateKMZ(Track track, SortedDictionary<string, FileProp> dict, string outFilename,
                         bool askForFilename)
        {
            // The controls must exist before any field or item below is touched.
            this.InitializeComponent();
            this.dict = dict;
            this.track = track;
            this.outFilename = outFilename;
            this.askForFilename = askForFilename;
            // The three formats are added before SelectedItem is set, so the stored format has an
            // item it can match.
            this.cbPosFormat.Items.Add(CoordFormat.DegMinSec);
            this.cbPosFormat.Items.Add(CoordFormat.DegMin);
            this.cbPosFormat.Items.Add(CoordFormat.Deg);
            this.cbPosFormat.SelectedItem =
                CoordFormat.FromOptionName(OptionManager.GetVal("Main", "posFormat", ""));
            // These counts are shown read-only; a missing track leaves the boxes empty, while a
            // missing dictionary shows 0 photos.
            this.tbTrackpoints.Text = (track != null) ? track.Count.ToString() : "";
            this.tbWaypoints.Text = (track != null) ? track.WaypointCount.ToString() : "";
            this.tbPhotos.Text = (dict != null) ? dict.Count.ToString() : "0";
            // Starts from the settings that BtnClose_Click last persisted, so the dialog reopens
            // the way it was closed.
            FileKML.KmlSettings settings = new FileKML.KmlSettings();
            settings.FromOptions(OptionManager.Opts());
            // The track name always comes from the output file name with '#' removed, e.g.
            // C:\x\Trip#1.kmz gives Trip1; without a file name it starts empty.
            settings.trackName = (outFilename == null)
                                     ? ""
                                     : Path.GetFileNameWithoutExtension(outFilename).Replace("#", "");
            this.UpdateFromSettings(settings);
            // No row is selected right after loading, so this normally disables Delete; the Tag
            // check keeps the default row from ever enabling it.
            this.btnDel.Enabled =
                (this.lvSpeed.SelectedItems.Count > 0) &&
                (bool) this.lvSpeed.Items[this.lvSpeed.SelectedIndices[0]].Tag;
            // Enabled only when a track was passed, whatever the photo count.
            this.BtnCreateKmzFile.Enabled = track != null;
            // Preset names are added last; their order must match the index checks in
            // btnPresetSet_Click.
            this.PopulatePresets();
        }

        /// <summary>
        /// Turns a six-digit RRGGBB hex string into an opaque colour, e.g. "FF8000" gives R 255, G
        /// 128, B 0. Characters after the sixth are ignored, and short, null or non-hex input falls
        /// back to black instead of throwing.
        /// </summary>
        private Color ParseColorString(string colStr)
        {
            try
            {
                int red, green, blue;
                red = int.Parse(colStr.Substring(0, 2), NumberStyles.HexNumber);
                green = int.Parse(colStr.Substring(2, 2), NumberStyles.HexNumber);
                blue = int.Parse(colStr.Substring(4, 2), NumberStyles.HexNumber);
                return Color.FromArgb(red, green, blue);
            }
            catch
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Inverse of ParseColorString: two upper-case hex digits per channel with alpha dropped,
        /// e.g. R 255, G 128, B 0 gives FF8000.
        /// </summary>
        private string ColorToString(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }

        /// <summary>
        /// Copies every settings field into the controls; open, reset, load and preset all use it,
        /// so it must accept any settings object those paths produce.
        /// </summary>
        private void UpdateFromSettings(FileKML.KmlSettings settings)
        {
            this.tbTrackName.Text = settings.trackName;
            this.tbAltitude.Text = settings.altitude.ToString();
            // The range is set before Value because a value outside Minimum..Maximum makes the
            // scrollbar throw; a stored tilt outside 0..90 still throws here.
            this.sbTilt.Minimum = 0;
            this.sbTilt.Maximum = 90;
            this.sbTilt.Value = settings.tilt;
            // Setting Value in code raises no Scroll event, so the text box is synced by hand.
            this.tbTilt.Text = this.sbTilt.Value.ToString();
            this.cbPosFormat.SelectedItem = settings.posFormat;
            // Only the eight listed widths map to their buttons; any other width selects the
            // manual button. The text box below always gets the value, so switching to manual
            // shows it.
            if (settings.pictureWidth == 180) this.rbWidth180.Checked = true;
            else
            if (settings.pictureWidth == 240) this.rbWidth240.Checked = true;
            else
            if (settings.pictureWidth == 320) this.rbWidth320.Checked = true;
            else
            if (settings.pictureWidth == 400) this.rbWidth400.Checked = true;
            else
            if (settings.pictureWidth == 480) this.rbWidth480.Checked = true;
            else
            if (settings.pictureWidth == 560) this.rbWidth560.Checked = true;
            else
            if (settings.pictureWidth == 640) this.rbWidth640.Checked = true;
            else
            if (settings.pictureWidth == 720) this.rbWidth720.Checked = true;
            else this.rbWidthManual.Checked = true;
            this.tbWidthManual.Text = settings.pictureWidth.ToString();
            this.cbUseSimpleTrackpointName.Checked = settings.simpleTrackpointTitles;
            if (settings.resizePictures) this.rbPhotoModeResize.Checked = true;
            else this.rbPhotoModeKeep.Checked = true;
            this.cbAnonDescription.Checked = settings.anonDescription;
            if (settings.initialNormalTrack)
            {
                this.rbInitialNormalTrack.Checked = true;
            }
            else
            {
                this.rbInitialSpeedTrack.Checked = true;
            }
            // Each mode is enabled only when the data it needs is present and non-empty.
            this.rbCreateTrackPhoto.Enabled = (track != null && track.Count > 0 && this.dict != null && this.dict.Count > 0);
            this.rbCreateTrackOnly.Enabled = (track != null && track.Count > 0);
            this.rbCreatePhotoOnly.Enabled = (this.dict != null && this.dict.Count > 0);
            // Picks the first available mode, preferring track plus photos; with no track points
            // and no photos, none is enabled and the earlier check stays.
            if (this.rbCreateTrackPhoto.Enabled) { this.rbCreateTrackPhoto.Checked = true; }
            else
            if (this.rbCreateTrackOnly.Enabled) { this.rbCreateTrackOnly.Checked = true; }
            else
            if (this.rbCreatePhotoOnly.Enabled) { this.rbCreatePhotoOnly.Checked = true; }

            this.cbIncSpeedTrack.Checked = settings.incSpeedTrack;
            this.cbIncKmPosts.Checked = settings.incKmPosts;
            this.cbIncMiPosts.Checked = settings.incMiPosts;
            this.cbIncTimePosts.Checked = settings.incTimePosts;
            this.cbIncAltAboveTrack.Checked = settings.incAltAboveTrack;
            this.cbIncSpeedAboveTrack.Checked = settings.incSpeedAboveTrack;
            this.cbIncPdopAboveTrack.Checked = settings.incPdopAboveTrack;
            this.cbIncHdopAboveTrack.Checked = settings.incHdopAboveTrack;
            this.cbIncVdopAboveTrack.Checked = settings.incVdopAboveTrack;
            this.cbIncSivAboveTrack.Checked = settings.incSivAboveTrack;
            this.cbIncSiuAboveTrack.Checked = settings.incSiuAboveTrack;
            this.cbIncHeartRateAboveTrack.Checked = settings.incHeartRateAboveTrack;

            // NumericUpDown throws when a value lies outside its designer range, e.g. a height
            // below 10 or a km interval of 0, so stored settings must stay inside those ranges.
            this.nudAltAboveTrackMeters.Value = settings.altAboveTrackMeters;
            this.nudSpeedAboveTrackMeters.Value = settings.speedAboveTrackMeters;
            this.nudPdopAboveTrackMeters.Value = settings.pdopAboveTrackMeters;
            this.nudHdopAboveTrackMeters.Value = settings.hdopAboveTrackMeters;
            this.nudVdopAboveTrackMeters.Value = settings.vdopAboveTrackMeters;
            this.nudSivAboveTrackMeters.Value = settings.sivAboveTrackMeters;
            this.nudSiuAboveTrackMeters.Value = settings.siuAboveTrackMeters;
            this.nudHeartRateAboveTrackMeters.Value = settings.heartRateAboveTrackMeters;
            this.nudPdopAboveTrackMin.Value = settings.pdopAboveTrackMin;
            this.nudPdopAboveTrackMax.Value = settings.pdopAboveTrackMax;
            this.nudHdopAboveTrackMin.Value = settings.hdopAboveTrackMin;
            this.nudHdopAboveTrackMax.Value = settings.hdopAboveTrackMax;
            this.nudVdopAboveTrackMin.Value = settings.vdopAboveTrackMin;
            this.nudVdopAboveTrackMax.Value = settings.vdopAboveTrackMax;
            this.nudSivAboveTrackMin.Value = settings.sivAboveTrackMin;
            this.nudSivAboveTrackMax.Value = settings.sivAboveTrackMax;
            this.nudSiuAboveTrackMin.Value = settings.siuAboveTrackMin;
            this.nudSiuAboveTrackMax.Value = settings.siuAboveTrackMax;
            this.nudHeartRateAboveTrackMin.Value = settings.heartRateAboveTrackMin;
            this.nudHeartRateAboveTrackMax.Value = settings.heartRateAboveTrackMax;
            this.nudTimePostMinutes.Value = settings.timePostMinutes;
            this.nudKmPostKilometers.Value = settings.kmPostsKilometers;
            this.nudMiPostMiles.Value = settings.miPostsMiles;
            this.nudTrackLineWidth.Value = settings.trackLineWidth;
            this.nudSpeedTrackLineWidth.Value = settings.sptrLineWidth;
            // Rebuilds the band list from scratch: row i shows sptrLimits[i] with sptrColors[i],
            // and the last colour goes to the default row, so sptrColors is expected to hold one
            // entry more than sptrLimits.
            this.lvSpeed.Items.Clear();
            for (int i = 0; i < settings.sptrLimits.Count; i++)
            {
                // Limits are doubles printed with no decimals, so 12.6 shows as 13; the other list
                // handlers parse this text as an int.
                ListViewItem lvi =
                    new ListViewItem(settings.sptrLimits[i].ToString("0", CultureInfo.InvariantCulture));
                // Lets the colour cell keep its own BackColor; a ForeColor equal to it hides the
                // COLOR text, so the cell reads as a swatch.
                lvi.UseItemStyleForSubItems = false;
                // True marks a limit row; GetSettings, the sort, the delete logic and
                // UpdateDefault all branch on this flag.
                lvi.Tag = true;
                Color color = this.ParseColorString(settings.sptrColors[i]);
                lvi.SubItems.Add("COLOR", color, color, lvi.Font);
                this.lvSpeed.Items.Add(lvi);
            }
            // Needs at least one colour: the last entry becomes the default row's colour.
            Color defaultColor = ParseColorString(settings.sptrColors[settings.sptrColors.Count - 1]);
            ListViewItem lviDefault = new ListViewItem("Default");
            lviDefault.UseItemStyleForSubItems = false;
            lviDefault.Tag = false;
            lviDefault.SubItems.Add("COLOR", defaultColor, defaultColor, lviDefault.Font);
            this.lvSpeed.Items.Add(lviDefault);
            // Refreshes the default row's label from the new highest limit.
            this.UpdateDefault();
            // The variable is reused for the plain track colour shown in tbTrackColor.
            defaultColor = ParseColorString(settings.trackColor);

            this.tbTrackColor.BackColor = defaultColor;
            this.tbTrackColor.ForeColor = defaultColor;
        }

        /// <summary>
        /// Exports with the current settings and then closes; if the user cancels the file dialog,
        /// nothing is written and the dialog stays open.
        /// </summary>
        private void BtnCreateKmzFile_Click(object sender, EventArgs e)
        {
            // Passes null for whichever part the chosen mode excludes.
            Track t = (this.rbCreateTrackOnly.Checked || this.rbCreateTrackPhoto.Checked)
                          ? this.track
                          : null;
            SortedDictionary<string, FileProp> p =
                (this.rbCreatePhotoOnly.Checked || this.rbCreateTrackPhoto.Checked) ? this.dict : null;

            string file = this.outFilename;

            // The save dialog appears when there is no target or the caller asked for a prompt;
            // exports that include photos start in the DirPKMZ folder and track-only ones in
            // DirKMZ.
            if ((file == null) || file.Equals(string.Empty) || this.askForFilename)
            {
                SaveFileDialog saveFileDlg = new SaveFileDialog();
                if (p != null)
                {
                    saveFileDlg.InitialDirectory = OptionManager.GetVal("Main", "DirPKMZ", "");
                }
                else
                {
                    saveFileDlg.InitialDirectory = OptionManager.GetVal("Main", "DirKMZ", "");
                }
                saveFileDlg.Filter = Lang.LocStr(CreateKMZ.cls, "KMZ Files", "KMZ Files") + " (*.kmz)|*.kmz";
                saveFileDlg.FilterIndex = 1;
                saveFileDlg.RestoreDirectory = true;
                // Pre-fills the caller's name, which may be null or empty.
                saveFileDlg.FileName = file;
                // Cancel yields null, which skips the export below.
                file = (saveFileDlg.ShowDialog() == DialogResult.OK) ? saveFileDlg.FileName : null;
            }

            if ((file != null) && !file.Equals(string.Empty))
            {
                // A file already at the path is deleted before FileKML.CreateKMZ runs.
                if (File.Exists(file)) File.Delete(file);
                FileKML.KmlSettings settings = this.GetSettings();
                FileKML.CreateKMZ(file, t, p, settings);
                // Reuses the close handler, so the settings used for this export are persisted
                // before the form closes.
                this.BtnClose_Click(null, null);
            }
        }

        /// <summary>
        /// Persists the current control state into the option store, where the constructor reads it
        /// next time, then closes; this runs both on a plain close and after an export.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            FileKML.KmlSettings settings = this.GetSettings();
            OptionManager.AddOptions(settings.ToOptions());
            this.Close();
        }

        /// <summary>
        /// Builds a new settings object from the controls and fills in fallbacks where a text box
        /// holds no usable number.
        /// </summary>
        private FileKML.KmlSettings GetSettings()
        {
            FileKML.KmlSettings settings = new FileKML.KmlSettings();
            if (this.rbWidth180.Checked) settings.pictureWidth = 180;
            else
            if (this.rbWidth240.Checked) settings.pictureWidth = 240;
            else
            if (this.rbWidth320.Checked) settings.pictureWidth = 320;
            else
            if (this.rbWidth400.Checked) settings.pictureWidth = 400;
            else
            if (this.rbWidth480.Checked) settings.pictureWidth = 480;
            else
            if (this.rbWidth560.Checked) settings.pictureWidth = 560;
            else
            if (this.rbWidth640.Checked) settings.pictureWidth = 640;
            else
            if (this.rbWidth720.Checked) settings.pictureWidth = 720;
            else
            {
                // A manual width that is empty or not a number becomes 200.
                if (!int.TryParse(this.tbWidthManual.Text, out settings.pictureWidth))
                {
                    settings.pictureWidth = 200;
                }
            }
            settings.resizePictures = this.rbPhotoModeResize.Checked;
            settings.simpleTrackpointTitles = this.cbUseSimpleTrackpointName.Checked;
            settings.anonDescription = this.cbAnonDescription.Checked;
            settings.initialNormalTrack = this.rbInitialNormalTrack.Checked;
            // An altitude that cannot be parsed falls back to 1000.
            if (!int.TryParse(this.tbAltitude.Text, out settings.altitude))
            {
                settings.altitude = 1000;
            }
            // An empty name box falls back to the output file's base name, and this time '#' is
            // not stripped.
            settings.trackName = (this.tbTrackName.Text.Length > 0)
                                     ? this.tbTrackName.Text
                                     : Path.GetFileNameWithoutExtension(this.outFilename);
            settings.tilt = this.sbTilt.Value;
            settings.posFormat = (CoordFormat) this.cbPosFormat.SelectedItem;

            settings.incSpeedTrack = this.cbIncSpeedTrack.Checked;
            settings.incKmPosts = this.cbIncKmPosts.Checked;
            settings.incMiPosts = this.cbIncMiPosts.Checked;
            settings.incTimePosts = this.cbIncTimePosts.Checked;
            settings.incAltAboveTrack = this.cbIncAltAboveTrack.Checked;
            settings.incSpeedAboveTrack = this.cbIncSpeedAboveTrack.Checked;
            settings.incPdopAboveTrack = this.cbIncPdopAboveTrack.Checked;
            settings.incHdopAboveTrack = this.cbIncHdopAboveTrack.Checked;
            settings.incVdopAboveTrack = this.cbIncVdopAboveTrack.Checked;
            settings.incSivAboveTrack = this.cbIncSivAboveTrack.Checked;
            settings.incSiuAboveTrack = this.cbIncSiuAboveTrack.Checked;
            settings.incHeartRateAboveTrack = this.cbIncHeartRateAboveTrack.Checked;

            settings.altAboveTrackMeters = (int) this.nudAltAboveTrackMeters.Value;
            settings.speedAboveTrackMeters = (int) this.nudSpeedAboveTrackMeters.Value;
            settings.pdopAboveTrackMeters = (int) this.nudPdopAboveTrackMeters.Value;
            settings.hdopAboveTrackMeters = (int) this.nudHdopAboveTrackMeters.Value;
            settings.vdopAboveTrackMeters = (int) this.nudVdopAboveTrackMeters.Value;
            settings.sivAboveTrackMeters = (int) this.nudSivAboveTrackMeters.Value;
            settings.siuAboveTrackMeters = (int) this.nudSiuAboveTrackMeters.Value;
            settings.heartRateAboveTrackMeters = (int) this.nudHeartRateAboveTrackMeters.Value;
            settings.pdopAboveTrackMin = (int) this.nudPdopAboveTrackMin.Value;
            settings.pdopAboveTrackMax = (int) this.nudPdopAboveTrackMax.Value;
            settings.hdopAboveTrackMin = (int) this.nudHdopAboveTrackMin.Value;
            settings.hdopAboveTrackMax = (int) this.nudHdopAboveTrackMax.Value;
            settings.vdopAboveTrackMin = (int) this.nudVdopAboveTrackMin.Value;
            settings.vdopAboveTrackMax = (int) this.nudVdopAboveTrackMax.Value;
            settings.sivAboveTrackMin = (int) this.nudSivAboveTrackMin.Value;
            settings.sivAboveTrackMax = (int) this.nudSivAboveTrackMax.Value;
            settings.siuAboveTrackMin = (int) this.nudSiuAboveTrackMin.Value;
            settings.siuAboveTrackMax = (int) this.nudSiuAboveTrackMax.Value;
            settings.heartRateAboveTrackMin = (int) this.nudHeartRateAboveTrackMin.Value;
            settings.heartRateAboveTrackMax = (int) this.nudHeartRateAboveTrackMax.Value;
            settings.timePostMinutes = (int) this.nudTimePostMinutes.Value;
            settings.kmPostsKilometers = (int) this.nudKmPostKilometers.Value;
            settings.miPostsMiles = (int) this.nudMiPostMiles.Value;
            settings.sptrLineWidth = (int) this.nudSpeedTrackLineWidth.Value;
            settings.trackLineWidth = (int) this.nudTrackLineWidth.Value;
            // The track colour is read back from the swatch's BackColor, which
            // btnSetTrackColor_Click and UpdateFromSettings keep current.
            settings.trackColor = ColorToString(tbTrackColor.BackColor);

            // A map keyed by limit yields the bands in ascending order whatever the row order,
            // e.g. rows 40, 20, Default give limits 20, 40 and the colours for 20, 40, then the
            // default's.
            SortedDictionary<double, string> limits = new SortedDictionary<double, string>();
            string defcol = "";
            foreach (ListViewItem lvi in this.lvSpeed.Items)
            {
                if ((bool) lvi.Tag)
                {
                    // Parsed as an invariant double, matching the invariant format
                    // UpdateFromSettings uses when it writes rows.
                    limits.Add(
                        double.Parse(lvi.SubItems[0].Text, CultureInfo.InvariantCulture),
                        ColorToString(lvi.SubItems[1].BackColor));
                }
                else
                {
                    // The Tag-false row supplies the fallback colour; with no such row it stays
                    // empty.
                    defcol = ColorToString(lvi.SubItems[1].BackColor);
                }
            }

            // Cleared before refilling, so the band lists hold only what the list rows give.
            settings.sptrColors.Clear();
            settings.sptrLimits.Clear();
            foreach (double lim in limits.Keys)
            {
                settings.sptrLimits.Add(lim);
                settings.sptrColors.Add(limits[lim]);
            }
            // The default colour is appended after all the limit colours, giving sptrColors one
            // entry more than sptrLimits, which is the layout UpdateFromSettings reads.
            settings.sptrColors.Add(defcol);
            return settings;
        }

        /// <summary>
        /// Mirrors user scrolling into the text box; that assignment triggers tbTilt_TextChanged,
        /// which finds the value already in range.
        /// </summary>
        private void sbTilt_Scroll(object sender, ScrollEventArgs e)
        {
            this.tbTilt.Text = this.sbTilt.Value.ToString();
        }

        /// <summary>
        /// Parses the typed tilt, clamps it to 0..90 and pushes it to both controls, e.g. 120
        /// becomes 90 and text that is not a number becomes 0. Writing the clamped text back can
        /// re-enter this handler, which then finds an in-range value and settles.
        /// </summary>
        private void tbTilt_TextChanged(object sender, EventArgs e)
        {
            int i;
            int.TryParse(this.tbTilt.Text, out i);
            i = Math.Min(Math.Max(i, 0), 90);
            this.sbTilt.Value = i;
            this.tbTilt.Text = i.ToString();
        }

        /// <summary>
        /// Relabels the default row from the current limits.
        /// </summary>
        private void UpdateDefault()
        {
            this.UpdateDefault(null, 0);
        }

        /// <summary>
        /// Finds the largest limit among Tag-true rows and writes it into the default row's label,
        /// e.g. limits 20 and 40 give "Default: &gt; 40"; with no limit rows the maximum stays 0.
        /// When chLvi is given, its pending chVal replaces its text, because during AfterLabelEdit
        /// the row still shows the old text.
        /// </summary>
        private void UpdateDefault(ListViewItem chLvi, int chVal)
        {
            int max = 0;
            ListViewItem defLvi = null;
            foreach (ListViewItem lvi in this.lvSpeed.Items)
            {
                if ((bool) lvi.Tag)
                {
                    if ((chLvi != null) && (lvi == chLvi))
                    {
                        max = Math.Max(chVal, max);
                    }
                    else
                    {
                        // Limit row text is expected to be a whole number; UpdateFromSettings,
                        // btnAdd_Click and accepted label edits only write integers.
                        max = Math.Max(int.Parse(lvi.Text), max);
                    }
                }
                else
                {
                    defLvi = lvi;
                }
            }

            if (defLvi != null)
            {
                defLvi.Text = string.Format(Lang.LocStr(CreateKMZ.cls, "Default: > {0}", "Default: > {0}"), max);
            }
        }

        /// <summary>
        /// Appends a grey band 20 above the highest limit, e.g. limits 20 and 40 give a new row of
        /// 60, and an empty list gives 20. The row goes at the end, after the default row, until
        /// Sort is pressed.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            int max = 0;
            foreach (ListViewItem lvi in this.lvSpeed.Items)
            {
                if ((bool) lvi.Tag)
                {
                    max = Math.Max(int.Parse(lvi.Text), max);
                }
            }
            ListViewItem newlvi = new ListViewItem((max + 20).ToString());
            newlvi.UseItemStyleForSubItems = false;
            newlvi.Tag = true;
            newlvi.SubItems.Add("COLOR", Color.Gray, Color.Gray, newlvi.Font);
            this.lvSpeed.Items.Add(newlvi);
            this.UpdateDefault();
        }

        /// <summary>
        /// Removes the selected limit row and selects a neighbour; the default row is never
        /// removed.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            this.lvSpeed.Focus();
            if (this.lvSpeed.SelectedItems.Count <= 0)
            {
                return;
            }
            ListViewItem lvi = this.lvSpeed.SelectedItems[0];
            if ((bool) lvi.Tag)
            {
                int index = this.lvSpeed.SelectedIndices[0];
                this.lvSpeed.Items.Remove(lvi);
                if (this.lvSpeed.Items.Count > 0)
                {
                    // Keeps the same position, or takes the last row if the removed row was last.
                    int newindex = 0;
                    if (index >= this.lvSpeed.Items.Count)
                    {
                        newindex = this.lvSpeed.Items.Count - 1;
                    }
                    else
                    {
                        newindex = index;
                    }
                    // Steps off the default row onto the row before it, e.g. rows 20, 40, Default:
                    // deleting 40 leaves 20, Default; index 1 lands on Default and moves to 0.
                    if (!(bool) this.lvSpeed.Items[newindex].Tag && (newindex > 0))
                    {
                        newindex--;
                    }
                    // If the default row is still chosen, which happens only at index 0, the
                    // selection moves forward when at least two rows follow it.
                    if (!(bool) this.lvSpeed.Items[newindex].Tag && (newindex < (this.lvSpeed.Items.Count - 2)))
                    {
                        newindex++;
                    }
                    this.lvSpeed.Items[newindex].Selected = true;
                    this.UpdateDefault();
                }
            }
        }

        /// <summary>
        /// Delete is offered only for a selected limit row, never for the default row.
        /// </summary>
        private void lvSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnDel.Enabled =
                (this.lvSpeed.SelectedItems.Count > 0) &&
                (bool) this.lvSpeed.Items[this.lvSpeed.SelectedIndices[0]].Tag;
        }

        /// <summary>
        /// A new settings object carries the built-in values, so this resets every control to them;
        /// nothing is persisted until the dialog closes.
        /// </summary>
        private void btnSetDefaults_Click(object sender, EventArgs e)
        {
            FileKML.KmlSettings settings = new FileKML.KmlSettings();
            this.UpdateFromSettings(settings);
        }

        /// <summary>
        /// Loads a settings file into the controls only; the option store is updated from them when
        /// the dialog closes.
        /// </summary>
        private void btnLoadConfig_Click(object sender, EventArgs e)
        {
            // The start folder falls back from the last load folder to the main base folder and
            // then to the user's documents folder.
            string opendir = OptionManager.GetVal("KMZForm", "OpenFileDir", "");
            if ((opendir == "") && ((opendir = OptionManager.GetVal("Main", "BaseDir", "")) == ""))
            {
                opendir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = opendir;
            dialog.Filter =
                Lang.LocStr(CreateKMZ.cls, "KMZ Settings Files", "KMZ Settings Files") +
                " (*.kmzcfg)|*.kmzcfg|" + Lang.LocStr(CreateKMZ.cls, "All files", "All files") + " (*.*)|*.*";
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                FileKML.KmlSettings settings = new FileKML.KmlSettings();
                // The controls and the remembered folder change only if the file could be read.
                if (settings.FromFile(dialog.FileName))
                {
                    this.UpdateFromSettings(settings);
                    OptionManager.AddVal("KMZForm", "OpenFileDir", Path.GetDirectoryName(dialog.FileName), 10);
                }
            }
        }

        private void btnSaveConfig_Click(object sender, EventArgs e)
        {
            // Same fallback chain as loading, but it reads and stores the save folder separately.
            string savedir = OptionManager.GetVal("KMZForm", "SaveFileDir", "");
            if ((savedir == "") && ((savedir = OptionManager.GetVal("Main", "BaseDir", "")) == ""))
            {
                savedir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = savedir;
            dialog.Filter = Lang.LocStr(CreateKMZ.cls, "KMZ Settings Files", "KMZ Settings Files") +
                            " (*.kmzcfg)|*.kmzcfg";
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;
            dialog.CheckPathExists = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Saves the current control state, not the state last loaded or persisted.
                FileKML.KmlSettings settings = this.GetSettings();
                if (settings.ToFile(dialog.FileName))
                {
                    OptionManager.AddVal("KMZForm", "SaveFileDir", Path.GetDirectoryName(dialog.FileName), 10);
                }
            }
        }

        /// <summary>
        /// The colour lives only in the swatch's BackColor; ForeColor is set to match, so the box
        /// shows one solid colour.
        /// </summary>
        private void btnSetTrackColor_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.Color = tbTrackColor.BackColor;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                tbTrackColor.BackColor = dialog.Color;
                tbTrackColor.ForeColor = dialog.Color;
            }
        }

        /// <summary>
        /// Clears the pending state on every press, so a row from an earlier click never acts on
        /// mouse up.
        /// </summary>
        private void lvSpeed_MouseDown(object sender, MouseEventArgs e)
        {
            this.startEdit = false;
            this.selLvi = null;
            if (e.Button != MouseButtons.Left) return;
            // Finds the row under the pointer; only a press on a row that was already selected
            // edits it, and a first press just selects it.
            foreach (ListViewItem lvi in this.lvSpeed.Items)
            {
                if (lvi.Bounds.Contains(e.Location))
                {
                    if (lvi.Selected)
                    {
                        // Searches from the last sub-item down because sub-item 0's bounds cover
                        // the whole row, so the colour cell must be tested before column 0.
                        for (int i = lvi.SubItems.Count - 1; i >= 0; i--)
                        {
                            if (lvi.SubItems[i].Bounds.Contains(e.Location))
                            {
                                if (i == 0)
                                {
                                    this.startEdit = true;
                                    break;
                                }
                                else
                                {
                                    if (i == 1)
                                    {
                                        // A press on the colour cell opens the picker at once,
                                        // owned by the list, and sets both BackColor and ForeColor
                                        // to keep the swatch solid.
                                        ColorDialog dialog = new ColorDialog();
                                        dialog.Color = lvi.SubItems[i].BackColor;
                                        if (dialog.ShowDialog(this.lvSpeed) == DialogResult.OK)
                                        {
                                            lvi.SubItems[i].BackColor = dialog.Color;
                                            lvi.SubItems[i].ForeColor = dialog.Color;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Remembered for mouse up, which selects the row and starts any pending edit.
                    this.selLvi = lvi;
                    break;
                }
            }
        }

        /// <summary>
        /// Completes the press: selects the row, begins the label edit if one was set up, then
        /// clears both fields so the next click starts fresh.
        /// </summary>
        private void lvSpeed_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.selLvi != null)
            {
                this.selLvi.Selected = true;
                if (this.startEdit) this.selLvi.BeginEdit();
                this.selLvi = null;
                this.startEdit = false;
            }
        }

        private void lvSpeed_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Rejected by default, so every early return keeps the old text; only a valid edit
            // reaches the line that accepts it.
            e.CancelEdit = true;
            // The default row's label is computed by UpdateDefault and cannot be edited.
            if (!(bool) this.lvSpeed.Items[e.Item].Tag)
            {
                return;
            }
            int i;
            // Text that is not a whole number is refused, and that includes the null label of a
            // cancelled edit.
            if (int.TryParse(e.Label, out i))
            {
                // Negative limits are refused; 0 is allowed.
                if (i < 0)
                {
                    return;
                }
                // A limit equal to another row's text is refused, e.g. typing 20 when a 20 row
                // exists; GetSettings and Sort key their maps by limit.
                foreach (ListViewItem tmplvi in this.lvSpeed.Items)
                {
                    if ((tmplvi != this.lvSpeed.Items[e.Item]) && tmplvi.Text.Equals(e.Label))
                    {
                        return;
                    }
                }
                // The row still shows its old text here, so the new value is passed in to compute
                // the maximum.
                this.UpdateDefault(this.lvSpeed.Items[e.Item], i);
                e.CancelEdit = false;
            }
        }

        /// <summary>
        /// Reorders rows by ascending limit with the default row last, because it is keyed
        /// int.MaxValue, above any limit. The same row objects are added back, so colours and tags
        /// survive, and BeginUpdate/EndUpdate avoid a repaint for each row.
        /// </summary>
        private void btnSort_Click(object sender, EventArgs e)
        {
            SortedDictionary<int, ListViewItem> dict = new SortedDictionary<int, ListViewItem>();
            foreach (ListViewItem lvi in this.lvSpeed.Items)
            {
                dict.Add((bool) lvi.Tag ? int.Parse(lvi.Text) : int.MaxValue, lvi);
            }
            this.lvSpeed.BeginUpdate();
            this.lvSpeed.Items.Clear();
            foreach (int speed in dict.Keys)
            {
                this.lvSpeed.Items.Add(dict[speed]);
            }
            this.lvSpeed.EndUpdate();
        }

        /// <summary>
        /// Fills the preset list in a fixed order; btnPresetSet_Click identifies presets by index,
        /// so entries must be added or reordered in both places.
        /// </summary>
        private void PopulatePresets()
        {
            this.cbPreset.Items.Add(Lang.LocStr(
                CreateKMZ.cls,
                "Default Speed Bar [0-120]",
                "Default Speed Bar [0-120]"));
            this.cbPreset.Items.Add(Lang.LocStr(
                CreateKMZ.cls,
                "Walking, Jogging, Biking, Inliners [0-35]",
                "Walking, Jogging, Biking, Inliners [0-35]"));
            this.cbPreset.Items.Add(Lang.LocStr(
                CreateKMZ.cls,
                "Car [0-200]",
                "Car [0-200]"));
            this.cbPreset.Items.Add(Lang.LocStr(
                CreateKMZ.cls,
                "Flight [0-1000]",
                "Flight [0-1000]"));
            this.cbPreset.SelectedIndex = 0;
        }

        /// <summary>
        /// Replaces only the speed bands with the chosen preset; it starts from GetSettings, so
        /// every other control keeps its current value when the settings are pushed back.
        /// </summary>
        private void btnPresetSet_Click(object sender, EventArgs e)
        {
            SortedDictionary<int, Color> limits = new SortedDictionary<int, Color>();
            // Each preset maps band limits to colours; the int.MaxValue entry is the colour for
            // speeds above the last limit.
            if (this.cbPreset.SelectedIndex == 0)
            {
                limits.Add(20, Color.FromArgb(212, 0, 255));
                limits.Add(40, Color.FromArgb(0, 8, 255));
                limits.Add(60, Color.FromArgb(0, 208, 255));
                limits.Add(80, Color.FromArgb(0, 255, 0));
                limits.Add(100, Color.FromArgb(255, 225, 0));
                limits.Add(120, Color.FromArgb(255, 89, 0));
                limits.Add(int.MaxValue, Color.FromArgb(255, 0, 0));
            }
            else
            if (this.cbPreset.SelectedIndex == 1)
            {
                limits.Add(3, Color.FromArgb(0, 0, 127));
                limits.Add(5, Color.FromArgb(0, 0, 255));
                limits.Add(8, Color.FromArgb(0, 255, 255));
                limits.Add(10, Color.FromArgb(0, 255, 0));
                limits.Add(13, Color.FromArgb(190, 255, 0));
                limits.Add(15, Color.FromArgb(255, 255, 0));
                limits.Add(18, Color.FromArgb(255, 190, 0));
                limits.Add(20, Color.FromArgb(255, 127, 0));
                limits.Add(25, Color.FromArgb(255, 0, 0));
                limits.Add(30, Color.FromArgb(180, 0, 0));
                limits.Add(35, Color.FromArgb(127, 0, 0));
                limits.Add(int.MaxValue, Color.FromArgb(0, 0, 0));
            }
            else
            if (this.cbPreset.SelectedIndex == 2)
            {
                limits.Add(7, Color.FromArgb(0, 0, 127));
                limits.Add(30, Color.FromArgb(0, 0, 255));
                limits.Add(50, Color.FromArgb(0, 255, 255));
                limits.Add(70, Color.FromArgb(0, 255, 0));
                limits.Add(90, Color.FromArgb(190, 255, 0));
                limits.Add(110, Color.FromArgb(255, 255, 0));
                limits.Add(120, Color.FromArgb(255, 190, 0));
                limits.Add(140, Color.FromArgb(255, 127, 0));
                limits.Add(160, Color.FromArgb(255, 0, 0));
                limits.Add(180, Color.FromArgb(180, 0, 0));
                limits.Add(200, Color.FromArgb(127, 0, 0));
                limits.Add(int.MaxValue, Color.FromArgb(0, 0, 0));
            }
            else
            if (this.cbPreset.SelectedIndex == 3)
            {
                limits.Add(20, Color.FromArgb(0, 255, 255));
                limits.Add(600, Color.FromArgb(255, 255, 0));
                limits.Add(700, Color.FromArgb(255, 190, 0));
                limits.Add(800, Color.FromArgb(255, 127, 0));
                limits.Add(900, Color.FromArgb(255, 0, 0));
                limits.Add(1000, Color.FromArgb(180, 0, 0));
                limits.Add(int.MaxValue, Color.FromArgb(0, 0, 0));
            }
            // An index outside 0..3 leaves the map empty and changes nothing.
            if (limits.Keys.Count > 0)
            {
                FileKML.KmlSettings settings = this.GetSettings();
                settings.sptrColors.Clear();
                settings.sptrLimits.Clear();
                foreach (int limit in limits.Keys)
                {
                    // The int.MaxValue key adds no limit, but its colour comes last in key order
                    // and becomes the default row's colour, e.g. the first preset gives six limits
                    // from 20 to 120 and seven colours.
                    if (limit < int.MaxValue)
                    {
                        settings.sptrLimits.Add(limit);
                    }
                    settings.sptrColors.Add(ColorToString(limits[limit]));
                    // Each pass rebuilds the controls from the lists built so far; the pass for
                    // int.MaxValue, which is last in key order, leaves the full preset shown.
                    this.UpdateFromSettings(settings);
                }
            }
        }

        /// <summary>
        /// Releases the designer components along with the form when disposing explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control, pulls text, sizes and positions from the form's
        /// localized resources, and wires the event handlers above. The band list uses Details view
        /// with label editing on and single selection, which the handlers' use of SelectedItems[0]
        /// and BeginEdit depends on. Designer values such as tilt 30 or width 480 are replaced by
        /// UpdateFromSettings during construction.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (CreateKMZ));
            this.BtnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTrackpoints = new System.Windows.Forms.TextBox();
            this.tbWaypoints = new System.Windows.Forms.TextBox();
            this.tbPhotos = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.BtnCreateKmzFile = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbAnonDescription = new System.Windows.Forms.CheckBox();
            this.tbTrackName = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.rbInitialSpeedTrack = new System.Windows.Forms.RadioButton();
            this.rbInitialNormalTrack = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.btnSetTrackColor = new System.Windows.Forms.Button();
            this.tbTrackColor = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.nudTrackLineWidth = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbTilt = new System.Windows.Forms.TextBox();
            this.cbUseSimpleTrackpointName = new System.Windows.Forms.CheckBox();
            this.sbTilt = new System.Windows.Forms.HScrollBar();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbPosFormat = new System.Windows.Forms.ComboBox();
            this.tbAltitude = new System.Windows.Forms.MaskedTextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.rbCreateTrackPhoto = new System.Windows.Forms.RadioButton();
            this.rbCreatePhotoOnly = new System.Windows.Forms.RadioButton();
            this.rbCreateTrackOnly = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label57 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.nudSiuAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.label59 = new System.Windows.Forms.Label();
            this.nudSiuAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label60 = new System.Windows.Forms.Label();
            this.nudSiuAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.cbIncSiuAboveTrack = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.nudHeartRateAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.label52 = new System.Windows.Forms.Label();
            this.nudHeartRateAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label53 = new System.Windows.Forms.Label();
            this.nudHeartRateAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.cbIncHeartRateAboveTrack = new System.Windows.Forms.CheckBox();
            this.label49 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.nudMiPostMiles = new System.Windows.Forms.NumericUpDown();
            this.label47 = new System.Windows.Forms.Label();
            this.label48 = new System.Windows.Forms.Label();
            this.nudKmPostKilometers = new System.Windows.Forms.NumericUpDown();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.nudTimePostMinutes = new System.Windows.Forms.NumericUpDown();
            this.label46 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.nudSpeedAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.label45 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.nudAltAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.label41 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.label39 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.nudSivAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.nudVdopAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.nudHdopAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.nudPdopAboveTrackMeters = new System.Windows.Forms.NumericUpDown();
            this.label31 = new System.Windows.Forms.Label();
            this.nudSivAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label32 = new System.Windows.Forms.Label();
            this.nudSivAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.nudVdopAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.nudVdopAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.nudHdopAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.nudHdopAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.nudPdopAboveTrackMax = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nudPdopAboveTrackMin = new System.Windows.Forms.NumericUpDown();
            this.cbIncSivAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncVdopAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncHdopAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncPdopAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncSpeedAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncAltAboveTrack = new System.Windows.Forms.CheckBox();
            this.cbIncTimePosts = new System.Windows.Forms.CheckBox();
            this.cbIncMiPosts = new System.Windows.Forms.CheckBox();
            this.cbIncKmPosts = new System.Windows.Forms.CheckBox();
            this.cbIncSpeedTrack = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.rbWidth180 = new System.Windows.Forms.RadioButton();
            this.rbWidth240 = new System.Windows.Forms.RadioButton();
            this.rbWidth320 = new System.Windows.Forms.RadioButton();
            this.rbWidth400 = new System.Windows.Forms.RadioButton();
            this.rbWidth720 = new System.Windows.Forms.RadioButton();
            this.rbWidth480 = new System.Windows.Forms.RadioButton();
            this.rbWidth640 = new System.Windows.Forms.RadioButton();
            this.rbWidth560 = new System.Windows.Forms.RadioButton();
            this.tbWidthManual = new System.Windows.Forms.MaskedTextBox();
            this.rbWidthManual = new System.Windows.Forms.RadioButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rbPhotoModeKeep = new System.Windows.Forms.RadioButton();
            this.rbPhotoModeResize = new System.Windows.Forms.RadioButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.btnPresetSet = new System.Windows.Forms.Button();
            this.cbPreset = new System.Windows.Forms.ComboBox();
            this.btnSort = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.nudSpeedTrackLineWidth = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lvSpeed = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnLoadConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSaveConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSetDefaults = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudTrackLineWidth)).BeginInit();
            this.panel3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudMiPostMiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudKmPostKilometers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudTimePostMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSpeedAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudAltAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMeters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMin)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudSpeedTrackLineWidth)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnClose
            // 
            this.BtnClose.AccessibleDescription = null;
            this.BtnClose.AccessibleName = null;
            resources.ApplyResources(this.BtnClose, "BtnClose");
            this.BtnClose.BackgroundImage = null;
            this.BtnClose.Font = null;
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.UseVisualStyleBackColor = true;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // tbTrackpoints
            // 
            this.tbTrackpoints.AccessibleDescription = null;
            this.tbTrackpoints.AccessibleName = null;
            resources.ApplyResources(this.tbTrackpoints, "tbTrackpoints");
            this.tbTrackpoints.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbTrackpoints.BackgroundImage = null;
            this.tbTrackpoints.Font = null;
            this.tbTrackpoints.Name = "tbTrackpoints";
            this.tbTrackpoints.ReadOnly = true;
            // 
            // tbWaypoints
            // 
            this.tbWaypoints.AccessibleDescription = null;
            this.tbWaypoints.AccessibleName = null;
            resources.ApplyResources(this.tbWaypoints, "tbWaypoints");
            this.tbWaypoints.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbWaypoints.BackgroundImage = null;
            this.tbWaypoints.Font = null;
            this.tbWaypoints.Name = "tbWaypoints";
            this.tbWaypoints.ReadOnly = true;
            // 
            // tbPhotos
            // 
            this.tbPhotos.AccessibleDescription = null;
            this.tbPhotos.AccessibleName = null;
            resources.ApplyResources(this.tbPhotos, "tbPhotos");
            this.tbPhotos.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tbPhotos.BackgroundImage = null;
            this.tbPhotos.Font = null;
            this.tbPhotos.Name = "tbPhotos";
            this.tbPhotos.ReadOnly = true;
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.tbTrackpoints);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbPhotos);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.tbWaypoints);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // BtnCreateKmzFile
            // 
            this.BtnCreateKmzFile.AccessibleDescription = null;
            this.BtnCreateKmzFile.AccessibleName = null;
            resources.ApplyResources(this.BtnCreateKmzFile, "BtnCreateKmzFile");
            this.BtnCreateKmzFile.BackgroundImage = null;
            this.BtnCreateKmzFile.Font = null;
            this.BtnCreateKmzFile.Name = "BtnCreateKmzFile";
            this.BtnCreateKmzFile.UseVisualStyleBackColor = true;
            this.BtnCreateKmzFile.Click += new System.EventHandler(this.BtnCreateKmzFile_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.AccessibleDescription = null;
            this.tabControl1.AccessibleName = null;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.BackgroundImage = null;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Font = null;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.AccessibleDescription = null;
            this.tabPage1.AccessibleName = null;
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.BackgroundImage = null;
            this.tabPage1.Controls.Add(this.cbAnonDescription);
            this.tabPage1.Controls.Add(this.tbTrackName);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.panel4);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.label21);
            this.tabPage1.Controls.Add(this.btnSetTrackColor);
            this.tabPage1.Controls.Add(this.tbTrackColor);
            this.tabPage1.Controls.Add(this.label19);
            this.tabPage1.Controls.Add(this.nudTrackLineWidth);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.tbTilt);
            this.tabPage1.Controls.Add(this.cbUseSimpleTrackpointName);
            this.tabPage1.Controls.Add(this.sbTilt);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.cbPosFormat);
            this.tabPage1.Controls.Add(this.tbAltitude);
            this.tabPage1.Controls.Add(this.panel3);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Font = null;
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cbAnonDescription
            // 
            this.cbAnonDescription.AccessibleDescription = null;
            this.cbAnonDescription.AccessibleName = null;
            resources.ApplyResources(this.cbAnonDescription, "cbAnonDescription");
            this.cbAnonDescription.BackgroundImage = null;
            this.cbAnonDescription.Font = null;
            this.cbAnonDescription.Name = "cbAnonDescription";
            this.cbAnonDescription.UseVisualStyleBackColor = true;
            // 
            // tbTrackName
            // 
            this.tbTrackName.AccessibleDescription = null;
            this.tbTrackName.AccessibleName = null;
            resources.ApplyResources(this.tbTrackName, "tbTrackName");
            this.tbTrackName.BackgroundImage = null;
            this.tbTrackName.Font = null;
            this.tbTrackName.Name = "tbTrackName";
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Font = null;
            this.label15.Name = "label15";
            // 
            // panel4
            // 
            this.panel4.AccessibleDescription = null;
            this.panel4.AccessibleName = null;
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.BackgroundImage = null;
            this.panel4.Controls.Add(this.rbInitialSpeedTrack);
            this.panel4.Controls.Add(this.rbInitialNormalTrack);
            this.panel4.Font = null;
            this.panel4.Name = "panel4";
            // 
            // rbInitialSpeedTrack
            // 
            this.rbInitialSpeedTrack.AccessibleDescription = null;
            this.rbInitialSpeedTrack.AccessibleName = null;
            resources.ApplyResources(this.rbInitialSpeedTrack, "rbInitialSpeedTrack");
            this.rbInitialSpeedTrack.BackgroundImage = null;
            this.rbInitialSpeedTrack.Font = null;
            this.rbInitialSpeedTrack.Name = "rbInitialSpeedTrack";
            this.rbInitialSpeedTrack.UseVisualStyleBackColor = true;
            // 
            // rbInitialNormalTrack
            // 
            this.rbInitialNormalTrack.AccessibleDescription = null;
            this.rbInitialNormalTrack.AccessibleName = null;
            resources.ApplyResources(this.rbInitialNormalTrack, "rbInitialNormalTrack");
            this.rbInitialNormalTrack.BackgroundImage = null;
            this.rbInitialNormalTrack.Checked = true;
            this.rbInitialNormalTrack.Font = null;
            this.rbInitialNormalTrack.Name = "rbInitialNormalTrack";
            this.rbInitialNormalTrack.TabStop = true;
            this.rbInitialNormalTrack.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AccessibleDescription = null;
            this.label14.AccessibleName = null;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Font = null;
            this.label14.Name = "label14";
            // 
            // label21
            // 
            this.label21.AccessibleDescription = null;
            this.label21.AccessibleName = null;
            resources.ApplyResources(this.label21, "label21");
            this.label21.Font = null;
            this.label21.Name = "label21";
            // 
            // btnSetTrackColor
            // 
            this.btnSetTrackColor.AccessibleDescription = null;
            this.btnSetTrackColor.AccessibleName = null;
            resources.ApplyResources(this.btnSetTrackColor, "btnSetTrackColor");
            this.btnSetTrackColor.BackgroundImage = null;
            this.btnSetTrackColor.Font = null;
            this.btnSetTrackColor.Name = "btnSetTrackColor";
            this.btnSetTrackColor.UseVisualStyleBackColor = true;
            this.btnSetTrackColor.Click += new System.EventHandler(this.btnSetTrackColor_Click);
            // 
            // tbTrackColor
            // 
            this.tbTrackColor.AccessibleDescription = null;
            this.tbTrackColor.AccessibleName = null;
            resources.ApplyResources(this.tbTrackColor, "tbTrackColor");
            this.tbTrackColor.BackgroundImage = null;
            this.tbTrackColor.Font = null;
            this.tbTrackColor.Name = "tbTrackColor";
            // 
            // label19
            // 
            this.label19.AccessibleDescription = null;
            this.label19.AccessibleName = null;
            resources.ApplyResources(this.label19, "label19");
            this.label19.Font = null;
            this.label19.Name = "label19";
            // 
            // nudTrackLineWidth
            // 
            this.nudTrackLineWidth.AccessibleDescription = null;
            this.nudTrackLineWidth.AccessibleName = null;
            resources.ApplyResources(this.nudTrackLineWidth, "nudTrackLineWidth");
            this.nudTrackLineWidth.Font = null;
            this.nudTrackLineWidth.Maximum = new decimal(new int[]
                {
                    20,
                    0,
                    0,
                    0
                });
            this.nudTrackLineWidth.Minimum = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            this.nudTrackLineWidth.Name = "nudTrackLineWidth";
            this.nudTrackLineWidth.Value = new decimal(new int[]
                {
                    5,
                    0,
                    0,
                    0
                });
            // 
            // label20
            // 
            this.label20.AccessibleDescription = null;
            this.label20.AccessibleName = null;
            resources.ApplyResources(this.label20, "label20");
            this.label20.Font = null;
            this.label20.Name = "label20";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Font = null;
            this.label12.Name = "label12";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // tbTilt
            // 
            this.tbTilt.AccessibleDescription = null;
            this.tbTilt.AccessibleName = null;
            resources.ApplyResources(this.tbTilt, "tbTilt");
            this.tbTilt.BackColor = System.Drawing.SystemColors.Window;
            this.tbTilt.BackgroundImage = null;
            this.tbTilt.Font = null;
            this.tbTilt.Name = "tbTilt";
            this.tbTilt.TextChanged += new System.EventHandler(this.tbTilt_TextChanged);
            // 
            // cbUseSimpleTrackpointName
            // 
            this.cbUseSimpleTrackpointName.AccessibleDescription = null;
            this.cbUseSimpleTrackpointName.AccessibleName = null;
            resources.ApplyResources(this.cbUseSimpleTrackpointName, "cbUseSimpleTrackpointName");
            this.cbUseSimpleTrackpointName.BackgroundImage = null;
            this.cbUseSimpleTrackpointName.Font = null;
            this.cbUseSimpleTrackpointName.Name = "cbUseSimpleTrackpointName";
            this.cbUseSimpleTrackpointName.UseVisualStyleBackColor = true;
            // 
            // sbTilt
            // 
            this.sbTilt.AccessibleDescription = null;
            this.sbTilt.AccessibleName = null;
            resources.ApplyResources(this.sbTilt, "sbTilt");
            this.sbTilt.BackgroundImage = null;
            this.sbTilt.Font = null;
            this.sbTilt.Maximum = 90;
            this.sbTilt.Name = "sbTilt";
            this.sbTilt.Value = 30;
            this.sbTilt.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbTilt_Scroll);
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // cbPosFormat
            // 
            this.cbPosFormat.AccessibleDescription = null;
            this.cbPosFormat.AccessibleName = null;
            resources.ApplyResources(this.cbPosFormat, "cbPositionFormat");
            this.cbPosFormat.BackgroundImage = null;
            this.cbPosFormat.Font = null;
            this.cbPosFormat.FormattingEnabled = true;
            this.cbPosFormat.Name = "cbPositionFormat";
            // 
            // tbAltitude
            // 
            this.tbAltitude.AccessibleDescription = null;
            this.tbAltitude.AccessibleName = null;
            resources.ApplyResources(this.tbAltitude, "tbAltitude");
            this.tbAltitude.BackgroundImage = null;
            this.tbAltitude.Font = null;
            this.tbAltitude.Name = "tbAltitude";
            // 
            // panel3
            // 
            this.panel3.AccessibleDescription = null;
            this.panel3.AccessibleName = null;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.BackgroundImage = null;
            this.panel3.Controls.Add(this.rbCreateTrackPhoto);
            this.panel3.Controls.Add(this.rbCreatePhotoOnly);
            this.panel3.Controls.Add(this.rbCreateTrackOnly);
            this.panel3.Font = null;
            this.panel3.Name = "panel3";
            // 
            // rbCreateTrackPhoto
            // 
            this.rbCreateTrackPhoto.AccessibleDescription = null;
            this.rbCreateTrackPhoto.AccessibleName = null;
            resources.ApplyResources(this.rbCreateTrackPhoto, "rbCreateTrackPhoto");
            this.rbCreateTrackPhoto.BackgroundImage = null;
            this.rbCreateTrackPhoto.Font = null;
            this.rbCreateTrackPhoto.Name = "rbCreateTrackPhoto";
            this.rbCreateTrackPhoto.TabStop = true;
            this.rbCreateTrackPhoto.UseVisualStyleBackColor = true;
            // 
            // rbCreatePhotoOnly
            // 
            this.rbCreatePhotoOnly.AccessibleDescription = null;
            this.rbCreatePhotoOnly.AccessibleName = null;
            resources.ApplyResources(this.rbCreatePhotoOnly, "rbCreatePhotoOnly");
            this.rbCreatePhotoOnly.BackgroundImage = null;
            this.rbCreatePhotoOnly.Font = null;
            this.rbCreatePhotoOnly.Name = "rbCreatePhotoOnly";
            this.rbCreatePhotoOnly.TabStop = true;
            this.rbCreatePhotoOnly.UseVisualStyleBackColor = true;
            // 
            // rbCreateTrackOnly
            // 
            this.rbCreateTrackOnly.AccessibleDescription = null;
            this.rbCreateTrackOnly.AccessibleName = null;
            resources.ApplyResources(this.rbCreateTrackOnly, "rbCreateTrackOnly");
            this.rbCreateTrackOnly.BackgroundImage = null;
            this.rbCreateTrackOnly.Font = null;
            this.rbCreateTrackOnly.Name = "rbCreateTrackOnly";
            this.rbCreateTrackOnly.TabStop = true;
            this.rbCreateTrackOnly.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            // 
            // tabPage4
            // 
            this.tabPage4.AccessibleDescription = null;
            this.tabPage4.AccessibleName = null;
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.BackgroundImage = null;
            this.tabPage4.Controls.Add(this.label57);
            this.tabPage4.Controls.Add(this.label58);
            this.tabPage4.Controls.Add(this.nudSiuAboveTrackMeters);
            this.tabPage4.Controls.Add(this.label59);
            this.tabPage4.Controls.Add(this.nudSiuAboveTrackMax);
            this.tabPage4.Controls.Add(this.label60);
            this.tabPage4.Controls.Add(this.nudSiuAboveTrackMin);
            this.tabPage4.Controls.Add(this.cbIncSiuAboveTrack);
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.label51);
            this.tabPage4.Controls.Add(this.nudHeartRateAboveTrackMeters);
            this.tabPage4.Controls.Add(this.label52);
            this.tabPage4.Controls.Add(this.nudHeartRateAboveTrackMax);
            this.tabPage4.Controls.Add(this.label53);
            this.tabPage4.Controls.Add(this.nudHeartRateAboveTrackMin);
            this.tabPage4.Controls.Add(this.cbIncHeartRateAboveTrack);
            this.tabPage4.Controls.Add(this.label49);
            this.tabPage4.Controls.Add(this.label50);
            this.tabPage4.Controls.Add(this.nudMiPostMiles);
            this.tabPage4.Controls.Add(this.label47);
            this.tabPage4.Controls.Add(this.label48);
            this.tabPage4.Controls.Add(this.nudKmPostKilometers);
            this.tabPage4.Controls.Add(this.label23);
            this.tabPage4.Controls.Add(this.label22);
            this.tabPage4.Controls.Add(this.nudTimePostMinutes);
            this.tabPage4.Controls.Add(this.label46);
            this.tabPage4.Controls.Add(this.label44);
            this.tabPage4.Controls.Add(this.nudSpeedAboveTrackMeters);
            this.tabPage4.Controls.Add(this.label45);
            this.tabPage4.Controls.Add(this.label43);
            this.tabPage4.Controls.Add(this.label42);
            this.tabPage4.Controls.Add(this.nudAltAboveTrackMeters);
            this.tabPage4.Controls.Add(this.label41);
            this.tabPage4.Controls.Add(this.label40);
            this.tabPage4.Controls.Add(this.label39);
            this.tabPage4.Controls.Add(this.label38);
            this.tabPage4.Controls.Add(this.label37);
            this.tabPage4.Controls.Add(this.label36);
            this.tabPage4.Controls.Add(this.label35);
            this.tabPage4.Controls.Add(this.label34);
            this.tabPage4.Controls.Add(this.label33);
            this.tabPage4.Controls.Add(this.nudSivAboveTrackMeters);
            this.tabPage4.Controls.Add(this.nudVdopAboveTrackMeters);
            this.tabPage4.Controls.Add(this.nudHdopAboveTrackMeters);
            this.tabPage4.Controls.Add(this.nudPdopAboveTrackMeters);
            this.tabPage4.Controls.Add(this.label31);
            this.tabPage4.Controls.Add(this.nudSivAboveTrackMax);
            this.tabPage4.Controls.Add(this.label32);
            this.tabPage4.Controls.Add(this.nudSivAboveTrackMin);
            this.tabPage4.Controls.Add(this.label29);
            this.tabPage4.Controls.Add(this.nudVdopAboveTrackMax);
            this.tabPage4.Controls.Add(this.label30);
            this.tabPage4.Controls.Add(this.nudVdopAboveTrackMin);
            this.tabPage4.Controls.Add(this.label27);
            this.tabPage4.Controls.Add(this.nudHdopAboveTrackMax);
            this.tabPage4.Controls.Add(this.label28);
            this.tabPage4.Controls.Add(this.nudHdopAboveTrackMin);
            this.tabPage4.Controls.Add(this.label26);
            this.tabPage4.Controls.Add(this.label25);
            this.tabPage4.Controls.Add(this.nudPdopAboveTrackMax);
            this.tabPage4.Controls.Add(this.label24);
            this.tabPage4.Controls.Add(this.nudPdopAboveTrackMin);
            this.tabPage4.Controls.Add(this.cbIncSivAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncVdopAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncHdopAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncPdopAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncSpeedAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncAltAboveTrack);
            this.tabPage4.Controls.Add(this.cbIncTimePosts);
            this.tabPage4.Controls.Add(this.cbIncMiPosts);
            this.tabPage4.Controls.Add(this.cbIncKmPosts);
            this.tabPage4.Controls.Add(this.cbIncSpeedTrack);
            this.tabPage4.Font = null;
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label57
            // 
            this.label57.AccessibleDescription = null;
            this.label57.AccessibleName = null;
            resources.ApplyResources(this.label57, "label57");
            this.label57.Font = null;
            this.label57.Name = "label57";
            // 
            // label58
            // 
            this.label58.AccessibleDescription = null;
            this.label58.AccessibleName = null;
            resources.ApplyResources(this.label58, "label58");
            this.label58.Font = null;
            this.label58.Name = "label58";
            // 
            // nudSiuAboveTrackMeters
            // 
            this.nudSiuAboveTrackMeters.AccessibleDescription = null;
            this.nudSiuAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudSiuAboveTrackMeters, "nudSiuAboveTrackMeters");
            this.nudSiuAboveTrackMeters.Font = null;
            this.nudSiuAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudSiuAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudSiuAboveTrackMeters.Name = "nudSiuAboveTrackMeters";
            this.nudSiuAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // label59
            // 
            this.label59.AccessibleDescription = null;
            this.label59.AccessibleName = null;
            resources.ApplyResources(this.label59, "label59");
            this.label59.Font = null;
            this.label59.Name = "label59";
            // 
            // nudSiuAboveTrackMax
            // 
            this.nudSiuAboveTrackMax.AccessibleDescription = null;
            this.nudSiuAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudSiuAboveTrackMax, "nudSiuAboveTrackMax");
            this.nudSiuAboveTrackMax.Font = null;
            this.nudSiuAboveTrackMax.Name = "nudSiuAboveTrackMax";
            this.nudSiuAboveTrackMax.Value = new decimal(new int[]
                {
                    12,
                    0,
                    0,
                    0
                });
            // 
            // label60
            // 
            this.label60.AccessibleDescription = null;
            this.label60.AccessibleName = null;
            resources.ApplyResources(this.label60, "label60");
            this.label60.Font = null;
            this.label60.Name = "label60";
            // 
            // nudSiuAboveTrackMin
            // 
            this.nudSiuAboveTrackMin.AccessibleDescription = null;
            this.nudSiuAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudSiuAboveTrackMin, "nudSiuAboveTrackMin");
            this.nudSiuAboveTrackMin.Font = null;
            this.nudSiuAboveTrackMin.Name = "nudSiuAboveTrackMin";
            // 
            // cbIncSiuAboveTrack
            // 
            this.cbIncSiuAboveTrack.AccessibleDescription = null;
            this.cbIncSiuAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncSiuAboveTrack, "cbIncSiuAboveTrack");
            this.cbIncSiuAboveTrack.BackgroundImage = null;
            this.cbIncSiuAboveTrack.Font = null;
            this.cbIncSiuAboveTrack.Name = "cbIncSiuAboveTrack";
            this.cbIncSiuAboveTrack.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AccessibleDescription = null;
            this.label16.AccessibleName = null;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Font = null;
            this.label16.Name = "label16";
            // 
            // label51
            // 
            this.label51.AccessibleDescription = null;
            this.label51.AccessibleName = null;
            resources.ApplyResources(this.label51, "label51");
            this.label51.Font = null;
            this.label51.Name = "label51";
            // 
            // nudHeartRateAboveTrackMeters
            // 
            this.nudHeartRateAboveTrackMeters.AccessibleDescription = null;
            this.nudHeartRateAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudHeartRateAboveTrackMeters, "nudHeartRateAboveTrackMeters");
            this.nudHeartRateAboveTrackMeters.Font = null;
            this.nudHeartRateAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudHeartRateAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudHeartRateAboveTrackMeters.Name = "nudHeartRateAboveTrackMeters";
            this.nudHeartRateAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // label52
            // 
            this.label52.AccessibleDescription = null;
            this.label52.AccessibleName = null;
            resources.ApplyResources(this.label52, "label52");
            this.label52.Font = null;
            this.label52.Name = "label52";
            // 
            // nudHeartRateAboveTrackMax
            // 
            this.nudHeartRateAboveTrackMax.AccessibleDescription = null;
            this.nudHeartRateAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudHeartRateAboveTrackMax, "nudHeartRateAboveTrackMax");
            this.nudHeartRateAboveTrackMax.Font = null;
            this.nudHeartRateAboveTrackMax.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudHeartRateAboveTrackMax.Name = "nudHeartRateAboveTrackMax";
            this.nudHeartRateAboveTrackMax.Value = new decimal(new int[]
                {
                    200,
                    0,
                    0,
                    0
                });
            // 
            // label53
            // 
            this.label53.AccessibleDescription = null;
            this.label53.AccessibleName = null;
            resources.ApplyResources(this.label53, "label53");
            this.label53.Font = null;
            this.label53.Name = "label53";
            // 
            // nudHeartRateAboveTrackMin
            // 
            this.nudHeartRateAboveTrackMin.AccessibleDescription = null;
            this.nudHeartRateAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudHeartRateAboveTrackMin, "nudHeartRateAboveTrackMin");
            this.nudHeartRateAboveTrackMin.Font = null;
            this.nudHeartRateAboveTrackMin.Name = "nudHeartRateAboveTrackMin";
            // 
            // cbIncHeartRateAboveTrack
            // 
            this.cbIncHeartRateAboveTrack.AccessibleDescription = null;
            this.cbIncHeartRateAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncHeartRateAboveTrack, "cbIncHeartRateAboveTrack");
            this.cbIncHeartRateAboveTrack.BackgroundImage = null;
            this.cbIncHeartRateAboveTrack.Font = null;
            this.cbIncHeartRateAboveTrack.Name = "cbIncHeartRateAboveTrack";
            this.cbIncHeartRateAboveTrack.UseVisualStyleBackColor = true;
            // 
            // label49
            // 
            this.label49.AccessibleDescription = null;
            this.label49.AccessibleName = null;
            resources.ApplyResources(this.label49, "label49");
            this.label49.Font = null;
            this.label49.Name = "label49";
            // 
            // label50
            // 
            this.label50.AccessibleDescription = null;
            this.label50.AccessibleName = null;
            resources.ApplyResources(this.label50, "label50");
            this.label50.Font = null;
            this.label50.Name = "label50";
            // 
            // nudMiPostMiles
            // 
            this.nudMiPostMiles.AccessibleDescription = null;
            this.nudMiPostMiles.AccessibleName = null;
            resources.ApplyResources(this.nudMiPostMiles, "nudMiPostMiles");
            this.nudMiPostMiles.Font = null;
            this.nudMiPostMiles.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudMiPostMiles.Minimum = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            this.nudMiPostMiles.Name = "nudMiPostMiles";
            this.nudMiPostMiles.Value = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            // 
            // label47
            // 
            this.label47.AccessibleDescription = null;
            this.label47.AccessibleName = null;
            resources.ApplyResources(this.label47, "label47");
            this.label47.Font = null;
            this.label47.Name = "label47";
            // 
            // label48
            // 
            this.label48.AccessibleDescription = null;
            this.label48.AccessibleName = null;
            resources.ApplyResources(this.label48, "label48");
            this.label48.Font = null;
            this.label48.Name = "label48";
            // 
            // nudKmPostKilometers
            // 
            this.nudKmPostKilometers.AccessibleDescription = null;
            this.nudKmPostKilometers.AccessibleName = null;
            resources.ApplyResources(this.nudKmPostKilometers, "nudKmPostKilometers");
            this.nudKmPostKilometers.Font = null;
            this.nudKmPostKilometers.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudKmPostKilometers.Minimum = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            this.nudKmPostKilometers.Name = "nudKmPostKilometers";
            this.nudKmPostKilometers.Value = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            // 
            // label23
            // 
            this.label23.AccessibleDescription = null;
            this.label23.AccessibleName = null;
            resources.ApplyResources(this.label23, "label23");
            this.label23.Font = null;
            this.label23.Name = "label23";
            // 
            // label22
            // 
            this.label22.AccessibleDescription = null;
            this.label22.AccessibleName = null;
            resources.ApplyResources(this.label22, "label22");
            this.label22.Font = null;
            this.label22.Name = "label22";
            // 
            // nudTimePostMinutes
            // 
            this.nudTimePostMinutes.AccessibleDescription = null;
            this.nudTimePostMinutes.AccessibleName = null;
            resources.ApplyResources(this.nudTimePostMinutes, "nudTimePostMinutes");
            this.nudTimePostMinutes.Font = null;
            this.nudTimePostMinutes.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudTimePostMinutes.Minimum = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            this.nudTimePostMinutes.Name = "nudTimePostMinutes";
            this.nudTimePostMinutes.Value = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            // 
            // label46
            // 
            this.label46.AccessibleDescription = null;
            this.label46.AccessibleName = null;
            resources.ApplyResources(this.label46, "label46");
            this.label46.Font = null;
            this.label46.Name = "label46";
            // 
            // label44
            // 
            this.label44.AccessibleDescription = null;
            this.label44.AccessibleName = null;
            resources.ApplyResources(this.label44, "label44");
            this.label44.Font = null;
            this.label44.Name = "label44";
            // 
            // nudSpeedAboveTrackMeters
            // 
            this.nudSpeedAboveTrackMeters.AccessibleDescription = null;
            this.nudSpeedAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudSpeedAboveTrackMeters, "nudSpeedAboveTrackMeters");
            this.nudSpeedAboveTrackMeters.Font = null;
            this.nudSpeedAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudSpeedAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudSpeedAboveTrackMeters.Name = "nudSpeedAboveTrackMeters";
            this.nudSpeedAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // label45
            // 
            this.label45.AccessibleDescription = null;
            this.label45.AccessibleName = null;
            resources.ApplyResources(this.label45, "label45");
            this.label45.Font = null;
            this.label45.Name = "label45";
            // 
            // label43
            // 
            this.label43.AccessibleDescription = null;
            this.label43.AccessibleName = null;
            resources.ApplyResources(this.label43, "label43");
            this.label43.Font = null;
            this.label43.Name = "label43";
            // 
            // label42
            // 
            this.label42.AccessibleDescription = null;
            this.label42.AccessibleName = null;
            resources.ApplyResources(this.label42, "label42");
            this.label42.Font = null;
            this.label42.Name = "label42";
            // 
            // nudAltAboveTrackMeters
            // 
            this.nudAltAboveTrackMeters.AccessibleDescription = null;
            this.nudAltAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudAltAboveTrackMeters, "nudAltAboveTrackMeters");
            this.nudAltAboveTrackMeters.Font = null;
            this.nudAltAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudAltAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudAltAboveTrackMeters.Name = "nudAltAboveTrackMeters";
            this.nudAltAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // label41
            // 
            this.label41.AccessibleDescription = null;
            this.label41.AccessibleName = null;
            resources.ApplyResources(this.label41, "label41");
            this.label41.Font = null;
            this.label41.Name = "label41";
            // 
            // label40
            // 
            this.label40.AccessibleDescription = null;
            this.label40.AccessibleName = null;
            resources.ApplyResources(this.label40, "label40");
            this.label40.Font = null;
            this.label40.Name = "label40";
            // 
            // label39
            // 
            this.label39.AccessibleDescription = null;
            this.label39.AccessibleName = null;
            resources.ApplyResources(this.label39, "label39");
            this.label39.Font = null;
            this.label39.Name = "label39";
            // 
            // label38
            // 
            this.label38.AccessibleDescription = null;
            this.label38.AccessibleName = null;
            resources.ApplyResources(this.label38, "label38");
            this.label38.Font = null;
            this.label38.Name = "label38";
            // 
            // label37
            // 
            this.label37.AccessibleDescription = null;
            this.label37.AccessibleName = null;
            resources.ApplyResources(this.label37, "label37");
            this.label37.Font = null;
            this.label37.Name = "label37";
            // 
            // label36
            // 
            this.label36.AccessibleDescription = null;
            this.label36.AccessibleName = null;
            resources.ApplyResources(this.label36, "label36");
            this.label36.Font = null;
            this.label36.Name = "label36";
            // 
            // label35
            // 
            this.label35.AccessibleDescription = null;
            this.label35.AccessibleName = null;
            resources.ApplyResources(this.label35, "label35");
            this.label35.Font = null;
            this.label35.Name = "label35";
            // 
            // label34
            // 
            this.label34.AccessibleDescription = null;
            this.label34.AccessibleName = null;
            resources.ApplyResources(this.label34, "label34");
            this.label34.Font = null;
            this.label34.Name = "label34";
            // 
            // label33
            // 
            this.label33.AccessibleDescription = null;
            this.label33.AccessibleName = null;
            resources.ApplyResources(this.label33, "label33");
            this.label33.Font = null;
            this.label33.Name = "label33";
            // 
            // nudSivAboveTrackMeters
            // 
            this.nudSivAboveTrackMeters.AccessibleDescription = null;
            this.nudSivAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudSivAboveTrackMeters, "nudSivAboveTrackMeters");
            this.nudSivAboveTrackMeters.Font = null;
            this.nudSivAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudSivAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudSivAboveTrackMeters.Name = "nudSivAboveTrackMeters";
            this.nudSivAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // nudVdopAboveTrackMeters
            // 
            this.nudVdopAboveTrackMeters.AccessibleDescription = null;
            this.nudVdopAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudVdopAboveTrackMeters, "nudVdopAboveTrackMeters");
            this.nudVdopAboveTrackMeters.Font = null;
            this.nudVdopAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudVdopAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudVdopAboveTrackMeters.Name = "nudVdopAboveTrackMeters";
            this.nudVdopAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // nudHdopAboveTrackMeters
            // 
            this.nudHdopAboveTrackMeters.AccessibleDescription = null;
            this.nudHdopAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudHdopAboveTrackMeters, "nudHdopAboveTrackMeters");
            this.nudHdopAboveTrackMeters.Font = null;
            this.nudHdopAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudHdopAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudHdopAboveTrackMeters.Name = "nudHdopAboveTrackMeters";
            this.nudHdopAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // nudPdopAboveTrackMeters
            // 
            this.nudPdopAboveTrackMeters.AccessibleDescription = null;
            this.nudPdopAboveTrackMeters.AccessibleName = null;
            resources.ApplyResources(this.nudPdopAboveTrackMeters, "nudPdopAboveTrackMeters");
            this.nudPdopAboveTrackMeters.Font = null;
            this.nudPdopAboveTrackMeters.Maximum = new decimal(new int[]
                {
                    9999,
                    0,
                    0,
                    0
                });
            this.nudPdopAboveTrackMeters.Minimum = new decimal(new int[]
                {
                    10,
                    0,
                    0,
                    0
                });
            this.nudPdopAboveTrackMeters.Name = "nudPdopAboveTrackMeters";
            this.nudPdopAboveTrackMeters.Value = new decimal(new int[]
                {
                    100,
                    0,
                    0,
                    0
                });
            // 
            // label31
            // 
            this.label31.AccessibleDescription = null;
            this.label31.AccessibleName = null;
            resources.ApplyResources(this.label31, "label31");
            this.label31.Font = null;
            this.label31.Name = "label31";
            // 
            // nudSivAboveTrackMax
            // 
            this.nudSivAboveTrackMax.AccessibleDescription = null;
            this.nudSivAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudSivAboveTrackMax, "nudSivAboveTrackMax");
            this.nudSivAboveTrackMax.Font = null;
            this.nudSivAboveTrackMax.Name = "nudSivAboveTrackMax";
            this.nudSivAboveTrackMax.Value = new decimal(new int[]
                {
                    12,
                    0,
                    0,
                    0
                });
            // 
            // label32
            // 
            this.label32.AccessibleDescription = null;
            this.label32.AccessibleName = null;
            resources.ApplyResources(this.label32, "label32");
            this.label32.Font = null;
            this.label32.Name = "label32";
            // 
            // nudSivAboveTrackMin
            // 
            this.nudSivAboveTrackMin.AccessibleDescription = null;
            this.nudSivAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudSivAboveTrackMin, "nudSivAboveTrackMin");
            this.nudSivAboveTrackMin.Font = null;
            this.nudSivAboveTrackMin.Name = "nudSivAboveTrackMin";
            // 
            // label29
            // 
            this.label29.AccessibleDescription = null;
            this.label29.AccessibleName = null;
            resources.ApplyResources(this.label29, "label29");
            this.label29.Font = null;
            this.label29.Name = "label29";
            // 
            // nudVdopAboveTrackMax
            // 
            this.nudVdopAboveTrackMax.AccessibleDescription = null;
            this.nudVdopAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudVdopAboveTrackMax, "nudVdopAboveTrackMax");
            this.nudVdopAboveTrackMax.Font = null;
            this.nudVdopAboveTrackMax.Name = "nudVdopAboveTrackMax";
            // 
            // label30
            // 
            this.label30.AccessibleDescription = null;
            this.label30.AccessibleName = null;
            resources.ApplyResources(this.label30, "label30");
            this.label30.Font = null;
            this.label30.Name = "label30";
            // 
            // nudVdopAboveTrackMin
            // 
            this.nudVdopAboveTrackMin.AccessibleDescription = null;
            this.nudVdopAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudVdopAboveTrackMin, "nudVdopAboveTrackMin");
            this.nudVdopAboveTrackMin.Font = null;
            this.nudVdopAboveTrackMin.Name = "nudVdopAboveTrackMin";
            this.nudVdopAboveTrackMin.Value = new decimal(new int[]
                {
                    99,
                    0,
                    0,
                    0
                });
            // 
            // label27
            // 
            this.label27.AccessibleDescription = null;
            this.label27.AccessibleName = null;
            resources.ApplyResources(this.label27, "label27");
            this.label27.Font = null;
            this.label27.Name = "label27";
            // 
            // nudHdopAboveTrackMax
            // 
            this.nudHdopAboveTrackMax.AccessibleDescription = null;
            this.nudHdopAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudHdopAboveTrackMax, "nudHdopAboveTrackMax");
            this.nudHdopAboveTrackMax.Font = null;
            this.nudHdopAboveTrackMax.Name = "nudHdopAboveTrackMax";
            // 
            // label28
            // 
            this.label28.AccessibleDescription = null;
            this.label28.AccessibleName = null;
            resources.ApplyResources(this.label28, "label28");
            this.label28.Font = null;
            this.label28.Name = "label28";
            // 
            // nudHdopAboveTrackMin
            // 
            this.nudHdopAboveTrackMin.AccessibleDescription = null;
            this.nudHdopAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudHdopAboveTrackMin, "nudHdopAboveTrackMin");
            this.nudHdopAboveTrackMin.Font = null;
            this.nudHdopAboveTrackMin.Name = "nudHdopAboveTrackMin";
            this.nudHdopAboveTrackMin.Value = new decimal(new int[]
                {
                    99,
                    0,
                    0,
                    0
                });
            // 
            // label26
            // 
            this.label26.AccessibleDescription = null;
            this.label26.AccessibleName = null;
            resources.ApplyResources(this.label26, "label26");
            this.label26.Font = null;
            this.label26.Name = "label26";
            // 
            // label25
            // 
            this.label25.AccessibleDescription = null;
            this.label25.AccessibleName = null;
            resources.ApplyResources(this.label25, "label25");
            this.label25.Font = null;
            this.label25.Name = "label25";
            // 
            // nudPdopAboveTrackMax
            // 
            this.nudPdopAboveTrackMax.AccessibleDescription = null;
            this.nudPdopAboveTrackMax.AccessibleName = null;
            resources.ApplyResources(this.nudPdopAboveTrackMax, "nudPdopAboveTrackMax");
            this.nudPdopAboveTrackMax.Font = null;
            this.nudPdopAboveTrackMax.Name = "nudPdopAboveTrackMax";
            // 
            // label24
            // 
            this.label24.AccessibleDescription = null;
            this.label24.AccessibleName = null;
            resources.ApplyResources(this.label24, "label24");
            this.label24.Font = null;
            this.label24.Name = "label24";
            // 
            // nudPdopAboveTrackMin
            // 
            this.nudPdopAboveTrackMin.AccessibleDescription = null;
            this.nudPdopAboveTrackMin.AccessibleName = null;
            resources.ApplyResources(this.nudPdopAboveTrackMin, "nudPdopAboveTrackMin");
            this.nudPdopAboveTrackMin.Font = null;
            this.nudPdopAboveTrackMin.Name = "nudPdopAboveTrackMin";
            this.nudPdopAboveTrackMin.Value = new decimal(new int[]
                {
                    99,
                    0,
                    0,
                    0
                });
            // 
            // cbIncSivAboveTrack
            // 
            this.cbIncSivAboveTrack.AccessibleDescription = null;
            this.cbIncSivAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncSivAboveTrack, "cbIncSivAboveTrack");
            this.cbIncSivAboveTrack.BackgroundImage = null;
            this.cbIncSivAboveTrack.Font = null;
            this.cbIncSivAboveTrack.Name = "cbIncSivAboveTrack";
            this.cbIncSivAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncVdopAboveTrack
            // 
            this.cbIncVdopAboveTrack.AccessibleDescription = null;
            this.cbIncVdopAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncVdopAboveTrack, "cbIncVdopAboveTrack");
            this.cbIncVdopAboveTrack.BackgroundImage = null;
            this.cbIncVdopAboveTrack.Font = null;
            this.cbIncVdopAboveTrack.Name = "cbIncVdopAboveTrack";
            this.cbIncVdopAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncHdopAboveTrack
            // 
            this.cbIncHdopAboveTrack.AccessibleDescription = null;
            this.cbIncHdopAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncHdopAboveTrack, "cbIncHdopAboveTrack");
            this.cbIncHdopAboveTrack.BackgroundImage = null;
            this.cbIncHdopAboveTrack.Font = null;
            this.cbIncHdopAboveTrack.Name = "cbIncHdopAboveTrack";
            this.cbIncHdopAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncPdopAboveTrack
            // 
            this.cbIncPdopAboveTrack.AccessibleDescription = null;
            this.cbIncPdopAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncPdopAboveTrack, "cbIncPdopAboveTrack");
            this.cbIncPdopAboveTrack.BackgroundImage = null;
            this.cbIncPdopAboveTrack.Font = null;
            this.cbIncPdopAboveTrack.Name = "cbIncPdopAboveTrack";
            this.cbIncPdopAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncSpeedAboveTrack
            // 
            this.cbIncSpeedAboveTrack.AccessibleDescription = null;
            this.cbIncSpeedAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncSpeedAboveTrack, "cbIncSpeedAboveTrack");
            this.cbIncSpeedAboveTrack.BackgroundImage = null;
            this.cbIncSpeedAboveTrack.Checked = true;
            this.cbIncSpeedAboveTrack.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncSpeedAboveTrack.Font = null;
            this.cbIncSpeedAboveTrack.Name = "cbIncSpeedAboveTrack";
            this.cbIncSpeedAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncAltAboveTrack
            // 
            this.cbIncAltAboveTrack.AccessibleDescription = null;
            this.cbIncAltAboveTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncAltAboveTrack, "cbIncAltAboveTrack");
            this.cbIncAltAboveTrack.BackgroundImage = null;
            this.cbIncAltAboveTrack.Checked = true;
            this.cbIncAltAboveTrack.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncAltAboveTrack.Font = null;
            this.cbIncAltAboveTrack.Name = "cbIncAltAboveTrack";
            this.cbIncAltAboveTrack.UseVisualStyleBackColor = true;
            // 
            // cbIncTimePosts
            // 
            this.cbIncTimePosts.AccessibleDescription = null;
            this.cbIncTimePosts.AccessibleName = null;
            resources.ApplyResources(this.cbIncTimePosts, "cbIncTimePosts");
            this.cbIncTimePosts.BackgroundImage = null;
            this.cbIncTimePosts.Checked = true;
            this.cbIncTimePosts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncTimePosts.Font = null;
            this.cbIncTimePosts.Name = "cbIncTimePosts";
            this.cbIncTimePosts.UseVisualStyleBackColor = true;
            // 
            // cbIncMiPosts
            // 
            this.cbIncMiPosts.AccessibleDescription = null;
            this.cbIncMiPosts.AccessibleName = null;
            resources.ApplyResources(this.cbIncMiPosts, "cbIncMiPosts");
            this.cbIncMiPosts.BackgroundImage = null;
            this.cbIncMiPosts.Checked = true;
            this.cbIncMiPosts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncMiPosts.Font = null;
            this.cbIncMiPosts.Name = "cbIncMiPosts";
            this.cbIncMiPosts.UseVisualStyleBackColor = true;
            // 
            // cbIncKmPosts
            // 
            this.cbIncKmPosts.AccessibleDescription = null;
            this.cbIncKmPosts.AccessibleName = null;
            resources.ApplyResources(this.cbIncKmPosts, "cbIncKmPosts");
            this.cbIncKmPosts.BackgroundImage = null;
            this.cbIncKmPosts.Checked = true;
            this.cbIncKmPosts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncKmPosts.Font = null;
            this.cbIncKmPosts.Name = "cbIncKmPosts";
            this.cbIncKmPosts.UseVisualStyleBackColor = true;
            // 
            // cbIncSpeedTrack
            // 
            this.cbIncSpeedTrack.AccessibleDescription = null;
            this.cbIncSpeedTrack.AccessibleName = null;
            resources.ApplyResources(this.cbIncSpeedTrack, "cbIncSpeedTrack");
            this.cbIncSpeedTrack.BackgroundImage = null;
            this.cbIncSpeedTrack.Checked = true;
            this.cbIncSpeedTrack.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbIncSpeedTrack.Font = null;
            this.cbIncSpeedTrack.Name = "cbIncSpeedTrack";
            this.cbIncSpeedTrack.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.AccessibleDescription = null;
            this.tabPage2.AccessibleName = null;
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.BackgroundImage = null;
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Controls.Add(this.panel2);
            this.tabPage2.Font = null;
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackgroundImage = null;
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.rbWidth180);
            this.panel1.Controls.Add(this.rbWidth240);
            this.panel1.Controls.Add(this.rbWidth320);
            this.panel1.Controls.Add(this.rbWidth400);
            this.panel1.Controls.Add(this.rbWidth720);
            this.panel1.Controls.Add(this.rbWidth480);
            this.panel1.Controls.Add(this.rbWidth640);
            this.panel1.Controls.Add(this.rbWidth560);
            this.panel1.Controls.Add(this.tbWidthManual);
            this.panel1.Controls.Add(this.rbWidthManual);
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Font = null;
            this.label8.Name = "label8";
            // 
            // rbWidth180
            // 
            this.rbWidth180.AccessibleDescription = null;
            this.rbWidth180.AccessibleName = null;
            resources.ApplyResources(this.rbWidth180, "rbWidth180");
            this.rbWidth180.BackgroundImage = null;
            this.rbWidth180.Font = null;
            this.rbWidth180.Name = "rbWidth180";
            this.rbWidth180.UseVisualStyleBackColor = true;
            // 
            // rbWidth240
            // 
            this.rbWidth240.AccessibleDescription = null;
            this.rbWidth240.AccessibleName = null;
            resources.ApplyResources(this.rbWidth240, "rbWidth240");
            this.rbWidth240.BackgroundImage = null;
            this.rbWidth240.Font = null;
            this.rbWidth240.Name = "rbWidth240";
            this.rbWidth240.UseVisualStyleBackColor = true;
            // 
            // rbWidth320
            // 
            this.rbWidth320.AccessibleDescription = null;
            this.rbWidth320.AccessibleName = null;
            resources.ApplyResources(this.rbWidth320, "rbWidth320");
            this.rbWidth320.BackgroundImage = null;
            this.rbWidth320.Font = null;
            this.rbWidth320.Name = "rbWidth320";
            this.rbWidth320.UseVisualStyleBackColor = true;
            // 
            // rbWidth400
            // 
            this.rbWidth400.AccessibleDescription = null;
            this.rbWidth400.AccessibleName = null;
            resources.ApplyResources(this.rbWidth400, "rbWidth400");
            this.rbWidth400.BackgroundImage = null;
            this.rbWidth400.Font = null;
            this.rbWidth400.Name = "rbWidth400";
            this.rbWidth400.UseVisualStyleBackColor = true;
            // 
            // rbWidth720
            // 
            this.rbWidth720.AccessibleDescription = null;
            this.rbWidth720.AccessibleName = null;
            resources.ApplyResources(this.rbWidth720, "rbWidth720");
            this.rbWidth720.BackgroundImage = null;
            this.rbWidth720.Font = null;
            this.rbWidth720.Name = "rbWidth720";
            this.rbWidth720.UseVisualStyleBackColor = true;
            // 
            // rbWidth480
            // 
            this.rbWidth480.AccessibleDescription = null;
            this.rbWidth480.AccessibleName = null;
            resources.ApplyResources(this.rbWidth480, "rbWidth480");
            this.rbWidth480.BackgroundImage = null;
            this.rbWidth480.Checked = true;
            this.rbWidth480.Font = null;
            this.rbWidth480.Name = "rbWidth480";
            this.rbWidth480.TabStop = true;
            this.rbWidth480.UseVisualStyleBackColor = true;
            // 
            // rbWidth640
            // 
            this.rbWidth640.AccessibleDescription = null;
            this.rbWidth640.AccessibleName = null;
            resources.ApplyResources(this.rbWidth640, "rbWidth640");
            this.rbWidth640.BackgroundImage = null;
            this.rbWidth640.Font = null;
            this.rbWidth640.Name = "rbWidth640";
            this.rbWidth640.UseVisualStyleBackColor = true;
            // 
            // rbWidth560
            // 
            this.rbWidth560.AccessibleDescription = null;
            this.rbWidth560.AccessibleName = null;
            resources.ApplyResources(this.rbWidth560, "rbWidth560");
            this.rbWidth560.BackgroundImage = null;
            this.rbWidth560.Font = null;
            this.rbWidth560.Name = "rbWidth560";
            this.rbWidth560.UseVisualStyleBackColor = true;
            // 
            // tbWidthManual
            // 
            this.tbWidthManual.AccessibleDescription = null;
            this.tbWidthManual.AccessibleName = null;
            resources.ApplyResources(this.tbWidthManual, "tbWidthManual");
            this.tbWidthManual.BackgroundImage = null;
            this.tbWidthManual.Font = null;
            this.tbWidthManual.Name = "tbWidthManual";
            // 
            // rbWidthManual
            // 
            this.rbWidthManual.AccessibleDescription = null;
            this.rbWidthManual.AccessibleName = null;
            resources.ApplyResources(this.rbWidthManual, "rbWidthManual");
            this.rbWidthManual.BackgroundImage = null;
            this.rbWidthManual.Font = null;
            this.rbWidthManual.Name = "rbWidthManual";
            this.rbWidthManual.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.rbPhotoModeKeep);
            this.panel2.Controls.Add(this.rbPhotoModeResize);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // rbPhotoModeKeep
            // 
            this.rbPhotoModeKeep.AccessibleDescription = null;
            this.rbPhotoModeKeep.AccessibleName = null;
            resources.ApplyResources(this.rbPhotoModeKeep, "rbPhotoModeKeep");
            this.rbPhotoModeKeep.BackgroundImage = null;
            this.rbPhotoModeKeep.Font = null;
            this.rbPhotoModeKeep.Name = "rbPhotoModeKeep";
            this.rbPhotoModeKeep.UseVisualStyleBackColor = true;
            // 
            // rbPhotoModeResize
            // 
            this.rbPhotoModeResize.AccessibleDescription = null;
            this.rbPhotoModeResize.AccessibleName = null;
            resources.ApplyResources(this.rbPhotoModeResize, "rbPhotoModeResize");
            this.rbPhotoModeResize.BackgroundImage = null;
            this.rbPhotoModeResize.Checked = true;
            this.rbPhotoModeResize.Font = null;
            this.rbPhotoModeResize.Name = "rbPhotoModeResize";
            this.rbPhotoModeResize.TabStop = true;
            this.rbPhotoModeResize.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.AccessibleDescription = null;
            this.tabPage3.AccessibleName = null;
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.BackgroundImage = null;
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.btnPresetSet);
            this.tabPage3.Controls.Add(this.cbPreset);
            this.tabPage3.Controls.Add(this.btnSort);
            this.tabPage3.Controls.Add(this.label18);
            this.tabPage3.Controls.Add(this.nudSpeedTrackLineWidth);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.btnDel);
            this.tabPage3.Controls.Add(this.btnAdd);
            this.tabPage3.Controls.Add(this.lvSpeed);
            this.tabPage3.Font = null;
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Font = null;
            this.label13.Name = "label13";
            // 
            // btnPresetSet
            // 
            this.btnPresetSet.AccessibleDescription = null;
            this.btnPresetSet.AccessibleName = null;
            resources.ApplyResources(this.btnPresetSet, "btnPresetSet");
            this.btnPresetSet.BackgroundImage = null;
            this.btnPresetSet.Font = null;
            this.btnPresetSet.Name = "btnPresetSet";
            this.btnPresetSet.UseVisualStyleBackColor = true;
            this.btnPresetSet.Click += new System.EventHandler(this.btnPresetSet_Click);
            // 
            // cbPreset
            // 
            this.cbPreset.AccessibleDescription = null;
            this.cbPreset.AccessibleName = null;
            resources.ApplyResources(this.cbPreset, "cbPreset");
            this.cbPreset.BackgroundImage = null;
            this.cbPreset.Font = null;
            this.cbPreset.FormattingEnabled = true;
            this.cbPreset.Name = "cbPreset";
            // 
            // btnSort
            // 
            this.btnSort.AccessibleDescription = null;
            this.btnSort.AccessibleName = null;
            resources.ApplyResources(this.btnSort, "btnSort");
            this.btnSort.BackgroundImage = null;
            this.btnSort.Font = null;
            this.btnSort.Name = "btnSort";
            this.btnSort.UseVisualStyleBackColor = true;
            this.btnSort.Click += new System.EventHandler(this.btnSort_Click);
            // 
            // label18
            // 
            this.label18.AccessibleDescription = null;
            this.label18.AccessibleName = null;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Font = null;
            this.label18.Name = "label18";
            // 
            // nudSpeedTrackLineWidth
            // 
            this.nudSpeedTrackLineWidth.AccessibleDescription = null;
            this.nudSpeedTrackLineWidth.AccessibleName = null;
            resources.ApplyResources(this.nudSpeedTrackLineWidth, "nudSpeedTrackLineWidth");
            this.nudSpeedTrackLineWidth.Font = null;
            this.nudSpeedTrackLineWidth.Maximum = new decimal(new int[]
                {
                    20,
                    0,
                    0,
                    0
                });
            this.nudSpeedTrackLineWidth.Minimum = new decimal(new int[]
                {
                    1,
                    0,
                    0,
                    0
                });
            this.nudSpeedTrackLineWidth.Name = "nudSpeedTrackLineWidth";
            this.nudSpeedTrackLineWidth.Value = new decimal(new int[]
                {
                    5,
                    0,
                    0,
                    0
                });
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Font = null;
            this.label17.Name = "label17";
            // 
            // btnDel
            // 
            this.btnDel.AccessibleDescription = null;
            this.btnDel.AccessibleName = null;
            resources.ApplyResources(this.btnDel, "btnDel");
            this.btnDel.BackgroundImage = null;
            this.btnDel.Font = null;
            this.btnDel.Name = "btnDel";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AccessibleDescription = null;
            this.btnAdd.AccessibleName = null;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.BackgroundImage = null;
            this.btnAdd.Font = null;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lvSpeed
            // 
            this.lvSpeed.AccessibleDescription = null;
            this.lvSpeed.AccessibleName = null;
            resources.ApplyResources(this.lvSpeed, "lvSpeed");
            this.lvSpeed.BackgroundImage = null;
            this.lvSpeed.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
                {
                    this.columnHeader1,
                    this.columnHeader3
                });
            this.lvSpeed.Font = null;
            this.lvSpeed.GridLines = true;
            this.lvSpeed.HideSelection = false;
            this.lvSpeed.LabelEdit = true;
            this.lvSpeed.MultiSelect = false;
            this.lvSpeed.Name = "lvSpeed";
            this.lvSpeed.UseCompatibleStateImageBehavior = false;
            this.lvSpeed.View = System.Windows.Forms.View.Details;
            this.lvSpeed.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvSpeed_AfterLabelEdit);
            this.lvSpeed.SelectedIndexChanged += new System.EventHandler(this.lvSpeed_SelectedIndexChanged);
            this.lvSpeed.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvSpeed_MouseUp);
            this.lvSpeed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvSpeed_MouseDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Font = null;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.fileToolStripMenuItem
                });
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AccessibleDescription = null;
            this.fileToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.BackgroundImage = null;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
                {
                    this.btnLoadConfig,
                    this.btnSaveConfig,
                    this.toolStripSeparator1,
                    this.btnSetDefaults
                });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // btnLoadConfig
            // 
            this.btnLoadConfig.AccessibleDescription = null;
            this.btnLoadConfig.AccessibleName = null;
            resources.ApplyResources(this.btnLoadConfig, "btnLoadConfig");
            this.btnLoadConfig.BackgroundImage = null;
            this.btnLoadConfig.Name = "btnLoadConfig";
            this.btnLoadConfig.ShortcutKeyDisplayString = null;
            this.btnLoadConfig.Click += new System.EventHandler(this.btnLoadConfig_Click);
            // 
            // btnSaveConfig
            // 
            this.btnSaveConfig.AccessibleDescription = null;
            this.btnSaveConfig.AccessibleName = null;
            resources.ApplyResources(this.btnSaveConfig, "btnSaveConfig");
            this.btnSaveConfig.BackgroundImage = null;
            this.btnSaveConfig.Name = "btnSaveConfig";
            this.btnSaveConfig.ShortcutKeyDisplayString = null;
            this.btnSaveConfig.Click += new System.EventHandler(this.btnSaveConfig_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnSetDefaults
            // 
            this.btnSetDefaults.AccessibleDescription = null;
            this.btnSetDefaults.AccessibleName = null;
            resources.ApplyResources(this.btnSetDefaults, "btnSetDefaults");
            this.btnSetDefaults.BackgroundImage = null;
            this.btnSetDefaults.Name = "btnSetDefaults";
            this.btnSetDefaults.ShortcutKeyDisplayString = null;
            this.btnSetDefaults.Click += new System.EventHandler(this.btnSetDefaults_Click);
            // 
            // CreateKMZ
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.BtnClose);
            this.Controls.Add(this.BtnCreateKmzFile);
            this.Controls.Add(this.menuStrip1);
            this.Font = null;
            this.Icon = null;
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateKMZ";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudTrackLineWidth)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSiuAboveTrackMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHeartRateAboveTrackMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudMiPostMiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudKmPostKilometers)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudTimePostMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSpeedAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudAltAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMeters)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudSivAboveTrackMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudVdopAboveTrackMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudHdopAboveTrackMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.nudPdopAboveTrackMin)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.nudSpeedTrackLineWidth)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
