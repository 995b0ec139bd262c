/*
 * Loads JPEG files into a path-keyed sorted dictionary and reads each one's EXIF capture time, GPS
 * position, altitude, datum and pixel size. Each photo is shown as two list rows: the values
 * stored in the file, then the values computed from the track. A position is computed by adding
 * the time shift to the photo's capture time and asking the track for the point at that moment.
 * The shift is derived from one selected photo and a chosen track point. The computed values can
 * be written as GPS tags, built-in or through an exiftool executable, or the GPS tags can be
 * stripped, after which all files are reread. The same data can be handed to the KMZ export
 * dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Fraction2;

namespace IXRIMEX {
    public partial class PhotoTag : Form {
       /// <summary>
       /// Passed as the first argument of every Lang.LocStr call in this form.
       /// </summary>
       private static Type cls = typeof(PhotoTag);

        /// <summary>
        /// Added to every photo's EXIF capture time before the track lookup in GetNewValues. It
        /// starts at zero and only BtnSynchronise_Click changes it.
        /// </summary>
        private TimeSpan shiftTime = TimeSpan.FromSeconds(0);
        private CoordFormat posFormat = CoordFormat.DegMinSec;
        private Track curTrack;
        /// <summary>
        /// Keyed by the full path given to GetFileInfo. Because the dictionary is sorted,
        /// ShowFileList emits the row pairs in key order, and the file row's first column is later
        /// used to look the entry up again.
        /// </summary>
        private SortedDictionary<string, FileProp> photoDict;
        /// <summary>
        /// Neither this nor askForFilename is used here; both are only passed on unchanged to
        /// CreateKMZ.
        /// </summary>
        private string outFilename;
        private bool askForFilename;
        /// <summary>
        /// Re-entrancy guard: deselecting rows inside lvFiles_SelectedIndexChanged raises that same
        /// event again.
        /// </summary>
        private bool inUpdate;

        public PhotoTag (Track curTrack, string filename, string outFilename, bool askForFilename) {
            InitializeComponent();

            this.outFilename = outFilename;
            this.curTrack = curTrack;
            this.photoDict = new SortedDictionary<string, FileProp>();
            this.askForFilename = askForFilename;

            cbPosFormat.Items.Add(CoordFormat.DegMinSec);
            cbPosFormat.Items.Add(CoordFormat.DegMin);
            cbPosFormat.Items.Add(CoordFormat.Deg);
            // Selecting an item fires cbPosFormat_SelectedIndexChanged, which sets posFormat and
            // redraws the still empty list.
            cbPosFormat.SelectedItem = CoordFormat.DegMinSec;
            // Index 0 makes BtnResolve_Click call the track lookup with interpolate false; any
            // other index passes true.
            cbResolveMode.SelectedIndex = 0;

            nupSyncPoint.Minimum = 0;
            // The sync point is a track point index, so its range is 0 to Count - 1. Without a
            // track the range collapses to 0.
            nupSyncPoint.Maximum = curTrack != null ? curTrack.Count - 1 : 0;

            btnCalcTimeShift.Enabled = lvFiles.SelectedIndices.Count == 1;
            btnCalcPhotoPositions.Enabled = curTrack != null && lvFiles.Items.Count > 0;

            // Same enabling rules that ShowFileList applies after each redraw; with no photos
            // loaded yet, only a track enables the KMZ export.
            btnCreateKMZFile.Enabled = curTrack != null || photoDict.Count > 0;
            removeGPSEXIFTagsToolStripMenuItem.Enabled = photoDict.Count > 0;
            updateGPSEXIFTagsToolStripMenuItem.Enabled = photoDict.Count > 0;

            tbTrackFileName.Text = filename != null ? filename : "";
            tbTrackComment.Text = curTrack != null ? curTrack.Comment : "";
            tbStartDate.Text = curTrack != null ? curTrack.DateTimeUtcToLocalStr(curTrack.StartTime, false) : "";
            tbEndDate.Text = curTrack != null ? curTrack.DateTimeUtcToLocalStr(curTrack.EndTime, false) : "";
            tbNumTrackPoints.Text = curTrack != null ? curTrack.Count.ToString() : "";
            tbNumWaypoints.Text = curTrack != null ? curTrack.WaypointCount.ToString() : "";
        }

        private void BtnAddPictures_Click(object sender, EventArgs e) {
            using (OpenFileDialog dlg = new OpenFileDialog()) {
                // setup dialog with proper dir and flags
                string dirName = OptionManager.GetVal("PhotoTagForm", "OpenFileDir", "");
                // An empty stored directory falls back to the user's Documents folder.
                if (dirName == "") {
                    dirName = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                dlg.InitialDirectory = dirName;
                dlg.Filter = Lang.LocStr(cls, "JPEG Files", "JPEG Files") + " (*.jpg)|*.jpg|" + Lang.LocStr(cls, "All files", "All files") + " (*.*)|*.*";
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                dlg.CheckFileExists = true;
                dlg.CheckPathExists = true;
                dlg.Multiselect = true;

                // select file to open
                if (dlg.ShowDialog() == DialogResult.OK) {
                    // addMode true keeps the photos already in the dictionary and adds the new
                    // ones.
                    GetFileInfo(dlg.FileNames, true);
                    ShowFileList();

                    // save file position and directory
                    OptionManager.AddVal("PhotoTagForm", "OpenFileDir", Path.GetDirectoryName(dlg.FileName), 10);
                }
            }
        }

        /// <summary>
        /// Recomputes the track-based values for every loaded photo using the current shiftTime and
        /// resolve mode. DoEvents runs after each file so the window keeps painting during long
        /// lists.
        /// </summary>
        private void BtnResolve_Click(object sender, EventArgs e) {
            try {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                bool interpolate = (cbResolveMode.SelectedIndex != 0);

                foreach (string filename in photoDict.Keys) {
                    FileProp fp = photoDict[filename];
                    GetNewValues(fp, interpolate);
                    Application.DoEvents();
                }

                ShowFileList();
            }
            finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds the files to the file-listing of the current PhotoTag window.
        /// Puts the picture's name in the first column of the PhotoTag-window,
        /// and then puts its properties in the remaining columns.
        /// These properties are those of the JPEG-file (actual: resolution in pixels),
        /// but if there is EXIF-GPS data available, then satellite latitude, longitude,
        /// and also the GPS-Timestamp of the picture are shown.
        /// 
        /// Furthermore, a special row is shown which displays - if available -
        /// the corresponding trackpoint of the picture's timestamp.
        /// </summary>
        private void ShowFileList() {
            // The list is rebuilt from scratch with exactly two rows per photo: even index for the
            // file row, odd index for the computed row. lvFiles_SelectedIndexChanged and
            // BtnSynchronise_Click rely on this parity.
            lvFiles.Items.Clear();
            foreach (string filename in photoDict.Keys) {
                FileProp fp = photoDict[filename];
                string noValue = "--";
                // Built from width and height, but only displayed in the ratio column when both
                // sizes are valid.
                Fraction2.Fraction photoFr = new Fraction2.Fraction(fp.width, fp.height);

                // File row: each value read from the file, or "--" when the tag was missing.
                lvFiles.Items.Add(new ListViewItem(new string[] {
                    fp.filename,
                    fp.dateTimeValid ? fp.dateTime.ToString("yyyy-MM-dd HH:mm:ss") : noValue,
                    "", // column TP1 empty
                    "", // TP2
                    fp.latitudeValid ? new Coord(fp.latitude).ToString(posFormat) : noValue,
                    fp.longitudeValid ? new Coord(fp.longitude).ToString(posFormat) : noValue,
                    fp.altitudeValid ? fp.altitude.ToString("f2") : noValue,
                    fp.datumValid ? fp.datum : noValue,
                    fp.widthValid ? fp.width.ToString() : noValue,
                    fp.heightValid ? fp.height.ToString() : noValue,
                    fp.widthValid && fp.heightValid ? photoFr.ToString() : noValue,
                }));

                // Computed row: it has no filename, so its first column is empty. Every cell shows
                // "--" unless GetNewValues found a track point; width and height are repeated from
                // the file.
                lvFiles.Items.Add(new ListViewItem(new string[] {
                    "", // filename empty
                    fp.newValid ? fp.newDateTime.ToString("yyyy-MM-dd HH:mm:ss") : noValue,
                    fp.newValid ? fp.tp1.ToString() : noValue,
                    fp.newValid ? fp.tp2.ToString() : noValue,
                    fp.newValid ? new Coord(fp.newLatitude).ToString(posFormat) : noValue,
                    fp.newValid ? new Coord(fp.newLongitude).ToString(posFormat) : noValue,
                    fp.newValid ? fp.newAltitude.ToString("f2") : noValue,
                    fp.newValid ? fp.newDatum : noValue,
                    fp.newValid ? fp.width.ToString() : noValue,
                    fp.newValid ? fp.height.ToString() : noValue,
                    fp.newValid && fp.newValid ? photoFr.ToString() : noValue,
                }));
            }

            // Refreshed after every redraw. KMZ export needs a track or at least one photo, the
            // tag menus need a photo, the shift calculation needs exactly one selected row, and
            // position calculation needs a track and a non-empty list.
            btnCreateKMZFile.Enabled = curTrack != null || photoDict.Count > 0;
            removeGPSEXIFTagsToolStripMenuItem.Enabled = photoDict.Count > 0;
            updateGPSEXIFTagsToolStripMenuItem.Enabled = photoDict.Count > 0;

            btnCalcTimeShift.Enabled = lvFiles.SelectedIndices.Count == 1;
            btnCalcPhotoPositions.Enabled = curTrack != null && lvFiles.Items.Count > 0;
        }

        /// <summary>
        /// Queries the track at capture time plus shift. For example, an EXIF time of 10:00:00 with
        /// a shift of +00:05:30 queries 10:05:30. On success it stores the indices of the two
        /// points reported by PointAtTime plus the returned point's position and altitude;
        /// otherwise, or without a track or capture time, newValid becomes false.
        /// </summary>
        private void GetNewValues(FileProp fp, bool interpolate) {
            if (curTrack != null && fp.dateTimeValid) {
                TrackPoint tp1, tp2, tpNew;
                if ((tpNew = curTrack.PointAtTime(fp.dateTime + shiftTime, out tp1, out tp2, interpolate)) != null) {
                    fp.tp1 = tp1.Index;
                    fp.tp2 = tp2.Index;

                    fp.newLatitude = tpNew.Pos.LatDeg();
                    fp.newLongitude = tpNew.Pos.LngDeg();
                    fp.newAltitude = tpNew.Altitude;
                    // The datum is always set to this constant, whatever the file held.
                    fp.newDatum = "WGS-84";
                    // The track's TimeZoneOffset is added here. WriteFileInfo subtracts it again
                    // to produce the GPS date and time stamps, so the two steps must stay paired.
                    fp.newDateTime = tpNew.DateTime + curTrack.TimeZoneOffset;
                    fp.newValid = true;
                    return;
                }
            }

            fp.newValid = false;
        }

        /// <summary>
        /// Gets the info from both the JPEG-Header and the EXIF section,
        /// which is then used to generate the output in the PhotoTag-window
        /// </summary>
        private void GetFileInfo(string[] filenames, bool addMode) {
            try {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                // addMode false replaces every entry; the write and remove paths use this to
                // reread the files they just changed.
                if (!addMode) {
                    photoDict.Clear();
                }

                tsProgressBar.Minimum = 0;
                tsProgressBar.Maximum = filenames.Length;
                tsProgressBar.Value = 0;
                tsStatusLabel.Text = Lang.LocStr(cls, "Loading picture files...", "Loading picture files...");
                Application.DoEvents();

                foreach (string filename in filenames) {
                    FileProp fp = new FileProp(filename);

                    EXIF exif = new EXIF(filename);

                    // The validity flag is whatever the EXIF read reports, so a photo without an
                    // original date/time shows "--" and cannot be matched meaningfully.
                    fp.dateTimeValid = exif.GetPropDateTime(EXIF.ExifTag.ExifDTOrig, out fp.dateTime);

                    // Latitude counts as valid only when both the value and its reference tag are
                    // read. A reference of "S" negates it, so 48.5 with "S" becomes -48.5.
                    fp.latitudeValid = exif.GetPropLatLon(EXIF.ExifTag.GpsLatitude, out fp.latitude);
                    if (exif.GetPropString(EXIF.ExifTag.GpsLatitudeRef, out string latRef)) {
                        if (latRef.Equals("S")) {
                            fp.latitude *= -1;
                        }
                    }
                    else {
                        fp.latitudeValid = false;
                    }

                    // Same rule for longitude, with "W" giving the negative sign.
                    fp.longitudeValid = exif.GetPropLatLon(EXIF.ExifTag.GpsLongitude, out fp.longitude);
                    if (exif.GetPropString(EXIF.ExifTag.GpsLongitudeRef, out string lonRef)) {
                        if (lonRef.Equals("W")) {
                            fp.longitude *= -1;
                        }
                    }
                    else {
                        fp.longitudeValid = false;
                    }

                    // A missing altitude reference counts as 0. Reference 1 negates the altitude,
                    // so 12.5 with reference 1 becomes -12.5.
                    byte sign = exif.GetPropByte(EXIF.ExifTag.GpsAltitudeRef, out sign) ? sign : (byte)0;
                    fp.altitudeValid = exif.GetPropURational(EXIF.ExifTag.GpsAltitude, out fp.altitude);
                    fp.altitude *= (sign == 1 ? -1 : 1);

                    fp.datumValid = exif.GetPropString(EXIF.ExifTag.GpsMapDatum, out fp.datum);

                    // The pixel sizes are cast to UInt16 and always flagged valid.
                    fp.width = (UInt16)exif.JpgImageWidth();
                    fp.widthValid = true;
                    fp.height = (UInt16)exif.JpgImageHeight();
                    fp.heightValid = true;
                    // Each EXIF reader is disposed before the next file is opened.
                    exif.Dispose();

                    photoDict[filename] = fp; // add file to dictionary

                    tsProgressBar.Value++;
                    tsStatusLabel.Text = string.Format(Lang.LocStr(cls, "Loaded picture file {0} of {1}...", "Loaded picture file {0} of {1}..."), tsProgressBar.Value, tsProgressBar.Maximum);
                    Application.DoEvents();
                }
            }
            finally {
                Cursor = Cursors.Default;
            }

            // Reached only when the loop finished without an exception; the finally block resets
            // just the cursor.
            tsProgressBar.Value = 0;
            tsStatusLabel.Text = "";
        }

        /// <summary>
        /// Writes the information of the EXIF-header withint the JPEG-files.
        /// </summary>        
        private void WriteFileInfoAll() {
            // get exiftool program path
            PhotoTagExifOption exifOption = new PhotoTagExifOption();
            // The dialog is prefilled with the options stored under this form's Name. Cancelling
            // returns before anything is stored or written.
            exifOption.ExePath = OptionManager.GetVal(Name, "ExifToolPath", "");
            exifOption.UseExifExternalTool = OptionManager.GetVal(Name, "UseExifTool", false);
            DialogResult result = exifOption.ShowDialog();
            if (result != DialogResult.OK) {
                exifOption.Dispose();
                return;
            }

            // set proper values
            bool externalExif = exifOption.UseExifExternalTool;
            string exePath = exifOption.ExePath;
            exifOption.Dispose();

            // save values in option file
            OptionManager.SetVal(Name, "UseExifTool", externalExif);
            OptionManager.SetVal(Name, "ExifToolPath", exePath);

            try {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                tsProgressBar.Minimum = 0;
                tsProgressBar.Maximum = photoDict.Keys.Count;
                tsProgressBar.Value = 0;
                tsStatusLabel.Text = Lang.LocStr(cls, "Writing EXIF GPS tags...", "Writing EXIF GPS tags...");
                Application.DoEvents();

                foreach (string filename in photoDict.Keys) {
                    FileProp fp = photoDict[filename];
                    // write new info in file
                    if (!WriteFileInfo(fp, externalExif ? exePath : null)) {
                        break;
                    }

                    // update progress bar
                    tsProgressBar.Value++;
                    tsStatusLabel.Text = string.Format(Lang.LocStr(cls, "Writing({0}) EXIF GPS tags {1} of {2}...", "Writing({0}) EXIF GPS tags {1} of {2}..."), externalExif ? "exiftool" : "internal", tsProgressBar.Value, tsProgressBar.Maximum);
                    Application.DoEvents();
                }

                // The keys are copied first because GetFileInfo with addMode false clears
                // photoDict. The reread replaces every entry with a freshly read FileProp, so the
                // list then shows the tags actually in the files.
                List<string> filenames = new List<string>(photoDict.Keys);
                GetFileInfo(filenames.ToArray(), false);
                ShowFileList();
            }
            finally {
                Cursor = Cursors.Default;
                tsProgressBar.Value = 0;
                tsStatusLabel.Text = "";
            }
        }

        /// <summary>
        /// Removes the info from the EXIF-header from the JPEG-files.
        /// </summary>
        private void RemoveFileInfoAll() {
            // get exiftool program path
            PhotoTagExifOption exifOption = new PhotoTagExifOption();
            exifOption.ExePath = OptionManager.GetVal(Name, "ExifToolPath", "");
            exifOption.UseExifExternalTool = OptionManager.GetVal(Name, "UseExifTool", false);
            DialogResult result = exifOption.ShowDialog();
            if (result != DialogResult.OK) {
                exifOption.Dispose();
                return;
            }

            // set proper values
            bool externalExif = exifOption.UseExifExternalTool;
            string exePath = exifOption.ExePath;
            exifOption.Dispose();

            // save values in option file
            OptionManager.SetVal(Name, "UseExifTool", externalExif);
            OptionManager.SetVal(Name, "ExifToolPath", exePath);

            try {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                tsProgressBar.Minimum = 0;
                tsProgressBar.Maximum = photoDict.Keys.Count;
                tsProgressBar.Value = 0;
                tsStatusLabel.Text = Lang.LocStr(cls, "Deleting EXIF GPS tags...", "Deleting EXIF GPS tags...");
                Application.DoEvents();

                foreach (string filename in photoDict.Keys) {
                    FileProp fp = photoDict[filename];
                    // remove GPS info in file
                    if (externalExif) {
                        // chek if exe path ok
                        if (File.Exists(exePath) == false) {
                            MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: cannot find exiftool exe: '{0}'\n", "ERROR: cannot find exiftool exe: '{0}'\n"), exePath), Lang.LocStr(cls, "Cannot find exiftool!", "Cannot find exiftool!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        // build command arguments
                        StringBuilder args = new StringBuilder();
                        // -P keeps the file's modification time and -overwrite_original writes in
                        // place without a backup copy. "-gps:all=" assigns an empty value to every
                        // GPS tag, which deletes them.
                        args.Append("-P -overwrite_original");
                        args.Append(" -gps:all= ");
                        // The path is quoted so paths containing spaces reach exiftool as one
                        // argument.
                        args.AppendFormat(" \"{0}\"", fp.filename);

                        // exec exiftool
                        string output;
                        int errorCode = Utils.ExecuteCommand(exePath, args.ToString(), 10000, out output);

                        // chek errors
                        if (errorCode != 0) {
                            MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: exiftool returned error code '{0}'\n", "ERROR: exiftool returned error code '{0}'\n"), errorCode), Lang.LocStr(cls, "Exiftool returned ERROR!", "Exiftool returned ERROR!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    else {
                        // The built-in path needs SaveFile after the removal, otherwise the change
                        // stays in memory only.
                        EXIF exif = new EXIF(fp.filename);
                        exif.RemoveGpsTagsFromFile();
                        exif.SaveFile();
                        exif.Dispose();
                    }

                    // update progress bar
                    tsProgressBar.Value++;
                    tsStatusLabel.Text = string.Format(Lang.LocStr(cls, "Deleting({0}) EXIF GPS tags {1} of {2}...", "Deleting({0}) EXIF GPS tags {1} of {2}..."), externalExif ? "exiftool" : "internal", tsProgressBar.Value, tsProgressBar.Maximum);
                    Application.DoEvents();
                }

                List<string> filenames = new List<string>(photoDict.Keys);
                GetFileInfo(filenames.ToArray(), false);
                ShowFileList();
            }
            finally {
                Cursor = Cursors.Default;
                tsProgressBar.Value = 0;
                tsStatusLabel.Text = "";
            }
        }

        /// <summary>
        /// Writes one photo's computed values. It returns true to let the batch continue and false,
        /// after showing a message, to stop it. Files for which NothingNew is true are skipped and
        /// count as success.
        /// </summary>
        private bool WriteFileInfo(FileProp fp, string exifToolPath) {
            if (fp.NothingNew()) {
                return true;
            }

            if (exifToolPath != null) {
                // chek if exe path ok
                if (File.Exists(exifToolPath) == false) {
                    MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: cannot find exiftool exe: '{0}'\n", "ERROR: cannot find exiftool exe: '{0}'\n"), exifToolPath), Lang.LocStr(cls, "Cannot find exiftool!", "Cannot find exiftool!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }


                // build command argments
                StringBuilder args = new StringBuilder();
                args.Append("-P -overwrite_original");
                // On this path both date tags are replaced with the track-derived local time, and
                // ModifyDate gets the current local time.
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:DateTimeOriginal=\"{0}\"", fp.newDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:CreateDate=\"{0}\"", fp.newDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:ModifyDate=\"{0}\"", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Subtracting TimeZoneOffset undoes the addition made in GetNewValues, giving the
                // track point's own time. For example, a track point at 08:15:00 with an offset of
                // +2h gives newDateTime 10:15:00 and GPSTimeStamp 08:15:00.
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSDateStamp=\"{0}\"", (fp.newDateTime - curTrack.TimeZoneOffset).ToString("yyyy-MM-dd"));
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSTimeStamp=\"{0}\"", (fp.newDateTime - curTrack.TimeZoneOffset).ToString("HH:mm:ss"));

                // Invariant culture keeps a '.' decimal separator. The sign moves into the
                // reference tag, so -33.9 is written as "33.9" with "S".
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSLatitude=\"{0}\"", Math.Abs(fp.newLatitude));
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSLatitudeRef=\"{0}\"", fp.newLatitude < 0 ? "S" : "N");
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSLongitude=\"{0}\"", Math.Abs(fp.newLongitude));
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSLongitudeRef=\"{0}\"", fp.newLongitude < 0 ? "W" : "E");

                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSAltitude=\"{0}\"", Math.Abs(fp.newAltitude));
                // Uses the same sign convention as the byte value 1 or 0 written by the built-in
                // path below.
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSAltitudeRef=\"{0}\"", fp.newAltitude < 0 ? "below sea level" : "above sea level");

                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSVersionID=\"{0}\"", "2.2.0.0");
                args.AppendFormat(CultureInfo.InvariantCulture, " -exif:GPSMapDatum=\"{0}\"", "WGS-84");

                args.AppendFormat(" \"{0}\"", fp.filename);

                // exec exiftool
                int errorCode = Utils.ExecuteCommand(exifToolPath, args.ToString(), 10000, out string output);

                // chek errors
                if (errorCode != 0) {
                    MessageBox.Show(string.Format(Lang.LocStr(cls, "ERROR: exiftool returned error code '{0}'\n", "ERROR: exiftool returned error code '{0}'\n"), errorCode), Lang.LocStr(cls, "Exiftool returned ERROR!", "Exiftool returned ERROR!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else {
                EXIF exif = new EXIF(fp.filename);
                exif.SetProperty(EXIF.ExifTag.GpsVersionID, new byte[] { 2, 2, 0, 0 }, EXIF.TagType.UByte);
                exif.SetPropGpsPos(EXIF.ExifTag.GpsLatitude, Math.Abs(fp.newLatitude));
                exif.SetPropString(EXIF.ExifTag.GpsLatitudeRef, fp.newLatitude < 0 ? "S" : "N");
                exif.SetPropGpsPos(EXIF.ExifTag.GpsLongitude, Math.Abs(fp.newLongitude));
                exif.SetPropString(EXIF.ExifTag.GpsLongitudeRef, fp.newLongitude < 0 ? "W" : "E");
                // Byte 1 marks a negative altitude, the same convention GetFileInfo uses when it
                // reads the tag back.
                exif.SetProperty(EXIF.ExifTag.GpsAltitudeRef, new byte[] { (byte)(fp.newAltitude < 0 ? 1 : 0) }, EXIF.TagType.UByte);
                exif.SetPropURational(EXIF.ExifTag.GpsAltitude, Math.Abs(fp.newAltitude));
                exif.SetPropString(EXIF.ExifTag.GpsMapDatum, "WGS-84");
                // SaveFile must come after all Set calls, because only the saved state reaches the
                // file.
                exif.SaveFile();
                exif.Dispose();
            }

            return true;
        }

        private void BtnWriteInfo_Click(object sender, EventArgs e) {
            WriteFileInfoAll();
        }

        private void BtnRemoveGpsTags_Click(object sender, EventArgs e) {
            RemoveFileInfoAll();
        }

        /// <summary>
        /// Sets shiftTime so that the selected photo's capture time lands on the chosen track
        /// point. The EXIF time is converted with this machine's time zone. For example, with
        /// UTC+2, a photo at 10:58:30 becomes 08:58:30, and a track point at 09:00:00 gives a shift
        /// of +00:01:30.
        /// </summary>
        private void BtnSynchronise_Click(object sender, EventArgs e) {
            if (curTrack == null) {
                return;
            }

            int tpIdx = (int)nupSyncPoint.Value;
            if (tpIdx < 0 || tpIdx >= curTrack.Count) {
                return;
            }

            // check that TP value is set
            if (lvFiles.SelectedIndices.Count != 1) {
                return;
            }
            int selectedIdx = lvFiles.SelectedIndices[0];
            // Odd rows are computed rows with an empty first column; only a file row can supply
            // the dictionary key.
            if (selectedIdx % 2 != 0) {
                return;
            }

            // The first column holds fp.filename, which must equal a dictionary key for the lookup
            // to succeed.
            string key = lvFiles.Items[selectedIdx].SubItems[0].Text;
            if (!photoDict.ContainsKey(key)) {
                return;
            }

            FileProp fp = photoDict[key];
            TrackPoint tp = curTrack[tpIdx];
            shiftTime = tp.DateTime - fp.dateTime.ToUniversalTime();
            // The text box is display only; shown code never parses it back into shiftTime.
            tbDateTimeShift.Text = shiftTime.ToString();
        }

        /// <summary>
        /// Points the picture box at the path in the first column of the single selected row; an
        /// empty path or unchecked box clears it. The selection handler deselects odd rows, so only
        /// file rows reach here in normal use.
        /// </summary>
        private void ShowPicture() {
            try {
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();

                if (cbShowPicture.Checked && lvFiles.SelectedIndices.Count == 1) {
                    ListViewItem lvItem = lvFiles.SelectedItems[0];
                    pbSelectedPicture.ImageLocation = lvItem.SubItems[0].Text;
                }
                else {
                    pbSelectedPicture.ImageLocation = null;
                }
            }
            finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Span the picture over two ListView-Items (lines).
        /// The first line contains the filename, and continues on to the right side with the properties,
        /// which were read from the JPEG-header. The second line contains the values of the EXIF-GPS data,
        /// and a virtual trackpoint calculated from it.
        /// Because of the two lines per picture, a normal selection would only select one of the lines;
        /// by "lvFiles.SelectedIndexChanged" it is checked if the line is even, otherwise it is deselected.
        /// </summary>
        /// <param name="sender">ignored</param>
        /// <param name="e">ignored</param>
        private void lvFiles_SelectedIndexChanged(object sender, EventArgs e) {
            // Ignores the events raised by its own deselection below.
            if (inUpdate) {
                return;
            }

            inUpdate = true;
            foreach (int idx in lvFiles.SelectedIndices) {
                if (idx % 2 != 0) {
                    lvFiles.Focus();
                    if (lvFiles.Items[idx].Selected) {
                        lvFiles.Items[idx].Selected = false;
                    }
                }
            }

            ShowPicture();

            btnCalcTimeShift.Enabled = lvFiles.SelectedIndices.Count == 1;

            inUpdate = false;
        }

        /// <summary>
        /// The list and the dictionary are cleared together so the row pairs and keys stay matched.
        /// </summary>
        private void BtnClearPicList_Click(object sender, EventArgs e) {
            lvFiles.Items.Clear();
            photoDict.Clear();
        }

        private void closeToolToolStripMenuItem_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Hands the export a copy of every photo without changing photoDict. Each value comes from
        /// the computed result when newValid, otherwise from the file value when valid, otherwise a
        /// default: 0, DateTime.MinValue or "WGS-84". For example, a photo with no track match but
        /// an EXIF latitude of 47.1 is exported at 47.1, while one with neither is exported at 0.
        /// </summary>
        private void BtnCreateKMZ_Click(object sender, EventArgs e) {
            // calc new position
            SortedDictionary<string, FileProp> newPhotoDict = new SortedDictionary<string, FileProp>();
            foreach (string filename in photoDict.Keys) {
                FileProp fp = photoDict[filename];
                FileProp newFp = new FileProp(filename);
                newFp.altitude = fp.newValid ? fp.newAltitude : fp.altitudeValid ? fp.altitude : 0;
                newFp.latitude = fp.newValid ? fp.newLatitude : fp.latitudeValid ? fp.latitude : 0;
                newFp.longitude = fp.newValid ? fp.newLongitude : fp.longitudeValid ? fp.longitude : 0;
                newFp.dateTime = fp.newValid ? fp.newDateTime : fp.dateTimeValid ? fp.dateTime : DateTime.MinValue;
                newFp.datum = fp.newValid ? fp.newDatum : fp.datumValid ? fp.datum : "WGS-84";
                newFp.height = fp.height;
                newFp.width = fp.width;
                newFp.tp1 = fp.tp1;
                newFp.tp2 = fp.tp2;
                newPhotoDict.Add(filename, newFp);
            }

            // do KMZ export
            CreateKMZ dlg = new CreateKMZ(curTrack, newPhotoDict, outFilename, askForFilename);
            dlg.ShowDialog();
            dlg.Dispose();
        }

        private void cbShowPicture_CheckedChanged(object sender, EventArgs e) {
            ShowPicture();
        }

        private void cbPosFormat_SelectedIndexChanged(object sender, EventArgs e) {
            // The stored format takes effect only through the redraw that follows.
            posFormat = (CoordFormat)cbPosFormat.SelectedItem;
            ShowFileList();
        }
    }
}
