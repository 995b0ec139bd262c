/*
 * Opens, saves and exports GPS tracks for the track form, and handles a few device and display
 * actions. Opening goes from a file dialog built from fixed formats plus GPSBabel definitions, to
 * a format-specific decoder, then through a cleanup pass that drops out-of-order and duplicate
 * points. The result is then merged into the current set or replaces it. The shared state is `ts`
 * (the loaded track set), `curTrack` (the displayed track), `cbTrackNo` (whose items are 1-based
 * track numbers) and `fileSaveNeeded`. Save and Save As read the selected track from `cbTrackNo`
 * and pick an encoder from the set's format or the chosen filter position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;

namespace IXRIMEX
{
    public partial class TrackForm : Form
    {
        #region Open & save

        private void BtnOpenFile_Click(object sender, EventArgs e)
        {            
            // One handler serves both the open button and the add button. The sender decides
            // whether the decoded tracks replace the set or are added to it.
            bool addToSet = (sender == btnAddTrackFile);

            // The start folder falls back in order: the last folder used for opening, then the
            // program's base folder, then the user's Documents folder.
            string dir = OptionManager.GetVal("TrackForm", "OpenFileDir", "");
            if (dir == "")
            {
                dir = OptionManager.GetVal("Main", "BaseDir", "");
                if (dir == "")
                {
                    dir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
            }
            
            // Each entry holds the format, the dialog filter text and an extra number. The number
            // is 0 for built-in formats and an index into `gpsbabelDefinitions` for GPSBabel
            // entries. The order of this list must match the dialog's filter order, because the
            // chosen filter position is used below to look the entry up.
            List<Tuple<TrackFileFormat, string, int>> filterList = new List<Tuple<TrackFileFormat, string, int>>();
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.TK, Lang.LocStr(cls, "EvmeTix TK1/2/3 Files", "EvmeTix TK1/2/3 Files") + " (*.tk?)|*.tk1;*.tk2;*.tk3", 0));
            filterList.Add(new Tuple<TrackFileFormat,string, int>(TrackFileFormat.GPX, Lang.LocStr(cls, "GPX Files", "GPX Files") + " (*.gpx)|*.gpx", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.NMEA, Lang.LocStr(cls, "NMEA Files", "NMEA Files") + " (*.{nmea,txt,ubx})|*.nmea;*.txt;*.ubx", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.CSV, Lang.LocStr(cls, "CSV Files", "CSV Files") + " (*.{csv,txt})|*.csv;*.txt", 0));            
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.MTK, Lang.LocStr(cls, "BT747 MTK Files", "BT747 MTK Files") + " (*.bin)|*.bin", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.GNAV_TRL, Lang.LocStr(cls, "GnavTRL Files", "GnavTRL Files") + " (*.trl)|*.trl", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.ITRAVEL_ITM, Lang.LocStr(cls, "ITravel ITM Files", "ITravel ITM Files") + " (*.itm)|*.itm", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.MAGICMAPS_IK3D, Lang.LocStr(cls, "MagicMaps IK3D Files", "MagicMaps IK3D Files") + " (*.ikt)|*.ikt", 0));            
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.NAVILINK_SBN, Lang.LocStr(cls, "NaviLink SBN Files", "NaviLink SBN Files") + " (*.sbn)|*.sbn", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.NAVILINK_SBP, Lang.LocStr(cls, "NaviLink SBP Files", "NaviLink SBP Files") + " (*.sbp)|*.sbp", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.SKYTRAQ, Lang.LocStr(cls, "SkyTraq Files", "SkyTraq Files") + " (*.log)|*.log", 0));
            filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.GARMIN_ADM, Lang.LocStr(cls, "Garmin ADM Files", "Garmin ADM Files") + " (*.adm)|*.adm", 0));

            // Each definition is a '|'-separated string. The first field is the display name and
            // the second is the extension pattern. The third field is passed to `LoadFileBabelGPX`
            // when that entry is chosen.
            List<string> gpsbabelDefinitions = OptionManager.GetVal("TrackForm", "GPSbabelDefinitions", new List<string>());
            for (int i = 0; i < gpsbabelDefinitions.Count; i++)
            {
                string[] parts = gpsbabelDefinitions[i].Split('|');
                // Definitions with an empty name are skipped, so their list index can differ from
                // their filter position. Storing `i` in the tuple keeps the link to the right
                // definition. For example, "Foo|.abc|x" gives the filter "# Foo (*.abc)|*.abc".
                if (parts[0].Length > 0)
                    filterList.Add(new Tuple<TrackFileFormat, string, int>(TrackFileFormat.GPSBABEL, string.Format("# {0} (*{1})|*{1}", parts[0], parts[1]), i));
            }
            
            // Joins the entries into the single '|'-separated string the dialog expects, with no
            // leading separator.
            string filter = "";
            foreach (Tuple<TrackFileFormat, string, int> t in filterList)
                filter += (filter == "" ? "" : "|") + t.Value2;

            String file = null;
            // `FilterIndex` is 1-based, so the default of 1 selects the first filter, TK.
            int filterIndex = OptionManager.GetVal("TrackForm", "OpenTrackFileFilterIdx", 1);

            // On Linux the standard `OpenFileDialog` is used. Elsewhere the custom
            // `TrackOpenFileDialog` wraps the Windows dialog. Both report back the filter the user
            // ended on.
            if (IsLinux == false)
            {
                TrackOpenFileDialog dlg = new TrackOpenFileDialog();
                dlg.FileDlgInitialDirectory = dir;
                dlg.FileDlgFilter = filter;
                dlg.FileDlgFilterIndex = filterIndex;
                dlg.FileDlgCheckFileExists = true;
                dlg.FileDlgCaption = Lang.LocStr(cls, "Open Track File...", "Open Track File...");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    file = dlg.MSDialog.FileName;
                filterIndex = dlg.FileDlgFilterIndex;
            }
            else
            {
                System.Windows.Forms.OpenFileDialog dlg = new OpenFileDialog();                
                dlg.InitialDirectory = dir;
                dlg.Filter = filter;
                dlg.FilterIndex = filterIndex;
                dlg.RestoreDirectory = true;
                dlg.Title = Lang.LocStr(cls, "Open Track File...", "Open Track File...");                
                if (dlg.ShowDialog() == DialogResult.OK)
                {                    
                    file = dlg.FileName;
                }
                filterIndex = dlg.FilterIndex;
            }

            // Cancelling leaves `file` null, so nothing is stored or decoded.
            if (file == null || File.Exists(file) == false)
                return;

            // The filter and folder are remembered only after a real file was chosen.
            OptionManager.SetVal("TrackForm", "OpenTrackFileFilterIdx", filterIndex);
            OptionManager.AddVal("TrackForm", "OpenFileDir", Path.GetDirectoryName(file), 10);

            TrackSet newTs = null;

            List<string> errors = new List<string>();
            List<string> warnings = new List<string>();

            // The filter index is converted from 1-based to the 0-based list position. For
            // example, index 3 selects the NMEA entry.
            Tuple<TrackFileFormat, string, int> selected = filterList[filterIndex - 1];
            TrackFileFormat format = selected.Value1;
            switch (format)
            {
                case TrackFileFormat.GPSBABEL:
                    // Takes the definition index from the tuple rather than the filter position,
                    // because skipped definitions would otherwise shift the lookup.
                    int idx = filterList[filterIndex - 1].Value3;
                    string[] parts = gpsbabelDefinitions[idx].Split('|');
                    newTs = LoadFileBabelGPX(file, parts[2]);
                    break;
                case TrackFileFormat.GARMIN_ADM:
                    newTs = FileGarminADM.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.SKYTRAQ:
                    newTs = FileSkyTraq.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.NAVILINK_SBN:
                    newTs = FileSBN.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.NAVILINK_SBP:
                    newTs = FileSBP.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.MAGICMAPS_IK3D:
                    newTs = FileIKT.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.ITRAVEL_ITM:
                    newTs = FileITM.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.GNAV_TRL:
                    newTs = FileGnavTrl.Decode(file, out errors, out warnings);
                    break;                    
                case TrackFileFormat.MTK:
                    newTs = FileMTK.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.NMEA:                        
                    newTs = FileNMEA.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.CSV:
                    // CSV needs its column settings before decoding. Cancelling the options dialog
                    // aborts the whole open. `FileCSV.Decode` then reads the settings through
                    // `FileCSVOptions.GetOptions()`, not from the dialog instance.
                    OptionsFileCsvRead opts = new OptionsFileCsvRead();                        
                    if (opts.ShowDialog(this) != DialogResult.OK)
                        return;
                    newTs = FileCSV.Decode(file, out errors, out warnings, FileCSVOptions.GetOptions());                        
                    break;
                case TrackFileFormat.GPX:                        
                    newTs = FileGPX.Decode(file, out errors, out warnings);
                    break;
                case TrackFileFormat.TK:
                    // The TK decoder fills neither the error list nor the warning list, so both
                    // stay empty unless the cleanup pass below adds ignored points.
                    newTs = FileTK.Decode(file);
                    break;

            }

            if (newTs != null)
            {
                foreach (Track ct in newTs)
                {
                    // Barometric altitude is computed per track before the cleanup pass.
                    ct.CalcBaroAlt();

                    List<int> ignoreList = new List<int>();
                    // Each point is compared with the last point that was kept, not simply with
                    // the previous point. `lastTp` only advances when a point survives. For
                    // example, with times 10, 12, 11, 12 (the last at the same position as the
                    // second), point 2 is dropped as earlier than 12 and point 3 is dropped as a
                    // duplicate of point 1.
                    TrackPoint lastTp = ct[0];
                    for (int n = 1; n < ct.Count; n++)
                    {
                        TrackPoint tp = ct[n];
                        if (tp.DateTime < lastTp.DateTime)
                        {
                            ignoreList.Add(n);
                            warnings.Add(string.Format(Lang.LocStr(cls, "IGNORE: TP-{0}: timestamp {1} earlier than TP-{2}: {3}", "IGNORE: TP-{0}: timestamp {1} earlier than TP-{2}: {3}"), n, tp.DateTime.ToString(), lastTp.Index, lastTp.DateTime.ToString()));
                        }
                        else if (tp.DateTime == lastTp.DateTime && tp.Pos.Equals(lastTp.Pos))
                        {
                            ignoreList.Add(n);
                            warnings.Add(string.Format(Lang.LocStr(cls, "IGNORE: TP-{0}: is same as trackpoint TP-{1}", "IGNORE: TP-{0}: is same as trackpoint TP-{1}"), n, lastTp.Index));
                        }
                        else
                        {
                            lastTp = tp;
                        }
                    }
                    // Indices are deleted from highest to lowest so that each removal does not
                    // shift the positions of the indices still to be deleted.
                    for (int n = ignoreList.Count - 1; n >= 0; n--)
                    {
                        ct.DelPoint(ignoreList[n]);
                    }
                }
            }

            // When the decoder or the cleanup produced any messages, the result dialog is shown
            // instead of the generic error box. The open stops only if nothing usable was decoded.
            if (errors.Count > 0 || warnings.Count > 0)
            {
                ImportResultForm.ShowDialog(this, String.Format(Lang.LocStr(cls, "Import result for {0}", "Import result for {0}"), file), errors, warnings);
                if (newTs == null || newTs.Count <= 0)
                    return;
            }
            else
            {
                if (newTs == null || newTs.Count <= 0)
                {
                    MessageBox.Show(this, string.Format(Lang.LocStr(cls, "ERROR: cannot import file:\n\n{0}\n", "ERROR: cannot import file:\n\n{0}\n"), file), Lang.LocStr(cls, "File decoding error!", "File decoding error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The track selector and file info are cleared before they are rebuilt from the
            // updated set.
            cbTrackNo.Items.Clear();
            tbTrackFilename.Text = "";
            tbTrackFormat.Text = "";


            // Adding only asks about merging when a track is already shown. Without one, execution
            // takes the replace branch even for the add button.
            if (addToSet && curTrack != null)
            {
                DialogResult dlgResult = MessageBox.Show(this, Lang.LocStr(cls, "The track(s) in the file to be added can be added to the current track\nor as separate track(s).\n\nAdd the the track(s) to the current track?\n\n", "The track(s) in the file to be added can be added to the current track\nor as separate track(s).\n\nAdd the the track(s) to the current track?\n\n"), Lang.LocStr(cls, "Specify adding endPointMode for track(s)", "Specify adding endPointMode for track(s)"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                bool merge = (dlgResult == DialogResult.Yes);

                // Merging pours the points of every new track into the current track. `Sort` then
                // puts the combined points back in order. Keeping the tracks separate appends them
                // to the set instead.
                if (merge)
                {                                        
                    foreach (Track newTrack in newTs)
                    {
                        foreach (TrackPoint tp in newTrack)
                            curTrack.AddPoint(tp);
                    }
                    curTrack.Sort();
                }
                else
                {
                    foreach (Track newTrack in newTs)
                        ts.AddTrack(newTrack);
                }

                // The file is marked unsaved because the in-memory set now differs from any file
                // it came from.
                fileSaveNeeded = true;
            }
            else
            {
                ts = newTs;
            }

            // A set with several tracks keeps its format only for TK1 and GPX. Any other format is
            // reset to Unset, which makes the plain Save button return without writing.
            if (ts.Count > 1 && ts.Format != TrackFormat.TK1 && ts.Format != TrackFormat.GPX)
                ts.Format = TrackFormat.Unset;

            // When adding, the set keeps its previous file name. When opening, the name becomes
            // the opened file.
            if (!addToSet)
                ts.Filename = file;

            // The selector lists 1-based track numbers. The save handlers subtract 1 to get the
            // index into `ts`.
            for (int i = 1; i <= ts.Count; i++)
                cbTrackNo.Items.Add(i);

            // The last track in the set becomes current. The selector index set below matches it.
            curTrack = ts[ts.Count - 1];
            UpdateGoogle();
            ReLoadTrack(curTrack);

            dgvTrack.ClearSelection();
            this.DgvSelectionChanged();
            cbTrackNo.SelectedIndex = ts.Count - 1;
        }

        // save tracks to the current filename
        private void BtnFileSave_Click(object sender, EventArgs e)
        {
            // An empty selector gives -1, which the range check below rejects along with an
            // out-of-range number.
            int track = cbTrackNo.SelectedItem != null ? (int)cbTrackNo.SelectedItem - 1 : -1;
            if (ts == null || track < 0 || track >= ts.Count)
            {
                MessageBox.Show(Lang.LocStr(cls, "ERROR: no track selected!", "ERROR: no track selected!"));
                return;
            }

            // A set with no file name, or one whose format was reset to Unset, is not saved here.
            // The method returns silently in that case.
            if (ts.Filename.Length <= 0 || ts.Format == TrackFormat.Unset)
                return;

            if (ts.Format != TrackFormat.TK1 && ts.Format != TrackFormat.TK2 && ts.Format != TrackFormat.TK3 && ts.Format != TrackFormat.GPX && ts.Format != TrackFormat.NMEA)
            {
                MessageBox.Show(String.Format(Lang.LocStr(cls, "Cannot save file with format {0}!", "Cannot save file with format {0}!"), ts.Format.ToString()), Lang.LocStr(cls, "File save error!", "File save error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The track is encoded into memory and the file is written only after encoding
            // succeeds, so a failed encode leaves the file as it was.
            using (MemoryStream ms = new MemoryStream())
            {
                bool ok = false;
                // TK1 is always written with -1, which writes every track in the set. The other
                // encoders receive only the selected track index.
                if (ts.Format == TrackFormat.TK1)
                    ok = FileTK1.Encode(ms, ts, -1);
                else if (ts.Format == TrackFormat.TK2)
                    ok = FileTK2.Encode(ms, ts, track);
                else if (ts.Format == TrackFormat.TK3)
                    ok = FileTK3.Encode(ms, ts, track);
                else if (ts.Format == TrackFormat.GPX)
                    ok = FileGPX.Encode(ms, ts, track);
                else if (ts.Format == TrackFormat.NMEA)
                    ok = FileNMEA.Encode(ms, ts, track);
                else
                    ok = false;

                if (ok == false)
                {
                    MessageBox.Show(String.Format(Lang.LocStr(cls, "Cannot save file with format {0}!", "Cannot save file with format {0}!"), ts.Format.ToString()), Lang.LocStr(cls, "File save error!", "File save error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                File.WriteAllBytes(ts.Filename, ms.ToArray());
                // The unsaved flag is cleared only after the encoder reports success.
                fileSaveNeeded = false;
            }
        }

        // save all tracks to new separate files
        private void BtnSaveAllTracksAsFiles(object sender, EventArgs e)
        {
            SaveTracksAsFiles dlg = new SaveTracksAsFiles(ts);
            dlg.ShowDialog(this);
        }

        // save current track or all tracks to a new file
        private void BtnFileSaveAs_Click(object sender, EventArgs e)
        {
            // One handler serves both Save As buttons. The "all tracks" button switches the
            // default filter to GPX and the indices passed to the encoders to -1.
            bool saveAllTracks = (sender == btnFileSaveAsAllTracks);

            int track = cbTrackNo.SelectedItem != null ? (int)cbTrackNo.SelectedItem - 1 : -1;
            if (ts == null || track < 0 || track >= ts.Count)
            {
                MessageBox.Show(Lang.LocStr(cls, "ERROR: no track selected!", "ERROR: no track selected!"));
                return;
            }

            string dir = OptionManager.GetVal("TrackForm", "SaveFileDir", "");
            if (dir == "")
            {
                dir = OptionManager.GetVal("Main", "BaseDir", "");
                if (dir == "")
                {
                    dir = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
            }

            // The filter positions are fixed and are tested by number below: 1 TK1, 2 TK2, 3 TK3,
            // 4 NMEA, 5 GPX, 6 KMZ track only, 7 KMZ with photos, 8 CSV, 9 Google Maps HTML.
            // Reordering the list requires changing those tests.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.InitialDirectory = dir;
            dlg.Filter = Lang.LocStr(cls, "TK1 Files", "TK1 Files") + " (*.tk1)|*.tk1|" +
                         Lang.LocStr(cls, "TK2 Files", "TK2 Files") + " (*.tk2)|*.tk2|" +
                         Lang.LocStr(cls, "TK3 Files", "TK3 Files") + " (*.tk3)|*.tk3|" +
                         Lang.LocStr(cls, "NMEA Files", "NMEA Files") + " (*.nmea)|*.nmea|" +
                         Lang.LocStr(cls, "GPX Files", "GPX Files") + " (*.gpx)|*.gpx|" +
                         Lang.LocStr(cls, "KMZ (Track only)", "KMZ (Track only)") + " (*.kmz)|*.kmz|" +
                         Lang.LocStr(cls, "KMZ (Track & Photos)", "KMZ (Track & Photos)") + " (*.kmz)|*.kmz|" +
                         Lang.LocStr(cls, "CSV Files", "CSV Files") + " (*.csv)|*.csv|" +
                         Lang.LocStr(cls, "Google Maps HTML Files", "Google Maps HTML Files") + " (*.html)|*.html";
            dlg.RestoreDirectory = true;
            dlg.FilterIndex = OptionManager.GetVal("TrackForm", "SaveTrackFileFilterIdx", 1);
            if (saveAllTracks)
            {
                dlg.FilterIndex = 5;
                // For all tracks, the suggested name is the loaded file's name without extension,
                // or the set's default name when no file was loaded.
                dlg.FileName = ts.Filename.Equals(string.Empty) ? ts.DefaultFileBaseName() : Path.GetFileNameWithoutExtension(ts.Filename);
            }
            else
            {
                dlg.FileName = ts[track].DefaultFileBaseName();
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                OptionManager.SetVal("TrackForm", "SaveTrackFileFilterIdx", dlg.FilterIndex);
                OptionManager.AddVal("TrackForm", "SaveFileDir", Path.GetDirectoryName(dlg.FileName), 10);

                // this is an exception because the tag will be saved with a special dialog
                if (dlg.FilterIndex == 6)
                {
                    CreateKMZ frmKmz = new CreateKMZ(curTrack, null, dlg.FileName, false);
                    frmKmz.ShowDialog();
                    frmKmz.Dispose();
                    return;
                }
                else if (dlg.FilterIndex == 7)
                {
                    PhotoTag frmPt = new PhotoTag(curTrack, ts.Filename, dlg.FileName, false);                    
                    frmPt.ShowDialog();
                    return;
                }
                
                bool ok = false;
                Stream s = null;
                try
                {
                    // The output is encoded into memory and written to the file only after
                    // encoding succeeds.
                    if ((s = new MemoryStream()) != null)
                    {
                        if (dlg.FilterIndex == 1)
                        {
                            // Some sanity check for TK1 since comments are not supported in this file format
                            bool hasComments = false;
                            // Comments are checked across every track in the set, even when only
                            // one track will be written.
                            foreach (Track t in ts)
                                if (t.Comment.Length > 0)
                                {
                                    hasComments = true;
                                    break;
                                }

                            if (hasComments)
                            {
                                DialogResult dr = MessageBox.Show(Lang.LocStr(cls, "WARNING: track(s) contains comments but TK1 file format doesn't support them!\n\nSave anyway (and discard comments)?\n", "WARNING: track(s) contains comments but TK1 file format doesn't support them!\n\nSave anyway (and discard comments)?\n"), Lang.LocStr(cls, "Warning: cannot save comments!", "Warning: cannot save comments!"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (dr != DialogResult.Yes)
                                    return;
                            }

                            // TK1 writes all tracks when saving all and only the selected track
                            // otherwise. TK2, TK3, NMEA and CSV always take the selected track
                            // only.
                            ok = FileTK1.Encode(s, ts, (saveAllTracks ? -1 : track));
                        }
                        else if (dlg.FilterIndex == 2)
                            ok = FileTK2.Encode(s, ts, track);
                        else if (dlg.FilterIndex == 3)
                            ok = FileTK3.Encode(s, ts, track);
                        else if (dlg.FilterIndex == 4)
                            ok = FileNMEA.Encode(s, ts, track);
                        else if (dlg.FilterIndex == 5)
                            ok = FileGPX.Encode(s, ts, (saveAllTracks ? -1 : track));
                        else if (dlg.FilterIndex == 8)
                        {
                            OptionsFileCsvWrite opts = new OptionsFileCsvWrite();
                            FileCSVOptions fileOptions = opts.Options;
                            // In "shown columns" mode the column list follows the grid's on-screen
                            // order. The outer loop walks display positions from 0 upward, and the
                            // inner loop finds the column at each position. For example, columns
                            // with display indices 2, 0, 1 are added in the order 0, 1, 2.
                            if (fileOptions.colMode == FileCSVColMode.ShownColumns)
                            {
                                fileOptions.writeTrackColList = new TrackColList();
                                for (int i = 0; i < dgvTrack.Columns.Count; i++)
                                {
                                    foreach (DataGridViewColumn c in dgvTrack.Columns)
                                    {
                                        if (c.DisplayIndex == i)
                                            fileOptions.writeTrackColList.Add(new TrackCol((TrackColType)c.Tag, true));
                                    }
                                }
                                opts.Options = fileOptions;
                            }
                            // Cancelling the CSV options dialog leaves without an error message.
                            // The finally block still closes the stream.
                            if (opts.ShowDialog(this) == DialogResult.OK)
                                ok = FileCSV.Encode(s, ts, track, opts.Options);
                            else
                                return;
                        }
                        else if (dlg.FilterIndex == 9)
                            ok = FileHTML_GM.Encode(s, ts, (saveAllTracks ? -1 : track));
                        else
                            ok = false;

                        if (ok)
                        {
                            ok = false;
                            File.WriteAllBytes(dlg.FileName, ((MemoryStream)s).ToArray());
                            ok = true;
                        }

                    }
                }
                catch { }
                finally
                {
                    if (s != null)
                        s.Close();
                }

                // A failed encode writes nothing, so a file already under that name keeps its
                // contents.
                if (ok == false)
                {
                    MessageBox.Show(String.Format(Lang.LocStr(cls, "Cannot save file to file\n\n{0}\n", "Cannot save file to file\n\n{0}\n"), dlg.FileName), Lang.LocStr(cls, "File save error!", "File save error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                fileSaveNeeded = false;
            }
        }

        private void BtnPhotoTool_Click(object sender, EventArgs e)
        {
            // This button passes the full path of the loaded file. The menu item below passes only
            // the name without extension.
            PhotoTag frmPt = new PhotoTag(curTrack, ts.Filename, null, true);            
            frmPt.ShowDialog();
        }

        #endregion

        #region Device operations

        private void BtnClearDataOnDevice_Click(object sender, EventArgs e)
        {
            // The default button is No, so pressing Enter does not clear the device.
            DialogResult dlgResult = MessageBox.Show(Lang.LocStr(cls, "Really clear all tracks on GPS device?", "Really clear all tracks on GPS device?"), Lang.LocStr(cls, "Are you sure?", "Are you sure?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dlgResult != DialogResult.Yes)
                return;

            bool ret;
            try
            {
                // The wait cursor is set and `DoEvents` lets it repaint before the blocking device
                // call. The finally block restores the cursor even if the call throws.
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                ret = evmetix.ClearTrackLogData();
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            if (ret != true)
            {
                MessageBox.Show(Lang.LocStr(cls, "Unable to clear log memory on device!", "Unable to clear log memory on device!"), Lang.LocStr(cls, "Error!", "Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return;
            }

            MessageBox.Show(Lang.LocStr(cls, "Log memory on device cleared!", "Log memory on device cleared!"), Lang.LocStr(cls, "Success!", "Success!"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        #endregion

        #region Menu item selections

        private void cbPosFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen format is stored by its option name so it persists between sessions.
            posFormat = (CoordFormat)cbPosFormat.SelectedItem;
            OptionManager.SetVal("Main", "posFormat", posFormat.ToOptionName());

            // The map page is told the format by name. Any value other than DegMinSec or DegMin is
            // sent as "Deg".
            if (googleMaps != null && googleMaps.Document != null)
                googleMaps.Document.InvokeScript("SetCoordFormat", new String[] { (posFormat == CoordFormat.DegMinSec ? "DegMinSec" : (posFormat == CoordFormat.DegMin ? "DegMin" : "Deg")) });

            // Only the latitude and longitude columns are invalidated, forcing those cells to
            // redraw in the new format. The columns are then resized to fit the new text widths.
            foreach (DataGridViewColumn col in dgvTrack.Columns)
            {
                if ((TrackColType)col.Tag == TrackColType.Latitude || (TrackColType)col.Tag == TrackColType.Longitude)
                {                    
                    dgvTrack.InvalidateColumn(col.Index);
                }
            }                
            dgvTrack.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);

            // The track display is updated last. Any failure there is swallowed so the format
            // change above still stands.
            try
            {
                trDisplay.SetPosFormat(posFormat);
            }
            catch { }
        }

        #endregion

        #region Other UI stuff

        private void photoToolToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Passes the loaded file's name without extension, or null when no set is loaded.
            PhotoTag frmPt = new PhotoTag(curTrack, ts != null ? Path.GetFileNameWithoutExtension(ts.Filename) : null, null, true);            
            frmPt.ShowDialog();
        }

        private void createKMZFileToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CreateKMZ frmKmz = new CreateKMZ(curTrack, null, ts != null ? Path.GetFileNameWithoutExtension(ts.Filename) : null, true);
            frmKmz.ShowDialog();
            frmKmz.Dispose();
        }

        private void BtnGuessTimezoneForTrack_Click(object sender, EventArgs e)
        {
            if (curTrack == null)
                return;
            
            TimeSpan timeSpan;
            string isoCode, isoCountry;

            bool serverError = false;
            // The lookup uses the first point's position together with the track's start time.
            TrackPoint tp = curTrack[0];
            try
            {                                
                // A false return and an exception are treated the same. Both end in the single
                // "unable to guess" message.
                if (Utils.UtcOffsetForPosAndTime(tp.Pos.Lat().TotalDegrees, tp.Pos.Lng().TotalDegrees, curTrack.StartTime, out isoCode, out isoCountry, out timeSpan))
                {
                    string msg = "Result for guessing timezone information:\nLat: {0}\nLng: {1}\n\nResult:\n    Country: {2} ({3})\n    UTC time offset: {4}\n\nUse this UTC time offset?\n";
                    DialogResult dlgResult = MessageBox.Show(string.Format(msg, tp.Pos.LatString(posFormat), tp.Pos.LngString(posFormat), isoCountry, isoCode, timeSpan), Lang.LocStr(cls, "UTC offset query result", "UTC offset query result"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dlgResult == DialogResult.Yes)
                    {
                        // The offset is applied only after the user confirms. The track is then
                        // reloaded so displayed times reflect the new offset.
                        curTrack.TimeZoneOffset = timeSpan;
                        ReLoadTrack(curTrack);
                    }
                }
                else
                {
                    serverError = true;
                }
            }
            catch
            {
                serverError = true;
            }

            if (serverError)
            {
                MessageBox.Show(Lang.LocStr(cls, "Unable to guess the timezone offset for this track, sorry!", "Unable to guess the timezone offset for this track, sorry!"), Lang.LocStr(cls, "UTC offset query result", "UTC offset query result"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }                        
        }

        private void BtnOptions_Click(object sender, EventArgs e)
        {
            TrackFormOptions frmOpts = new TrackFormOptions();
            if (frmOpts.ShowDialog() == DialogResult.OK)
            {
                // The new statistics options apply only to the current track, not to the other
                // tracks in the set.
                TrackFormOpts opts = frmOpts.TrackFormOpts();
                if (curTrack != null)
                {
                    curTrack.TrackStatOpts = opts.trackStatOpts;
                    ReLoadTrack(curTrack);
                }
            }
        }
      
        private void BtnAddItpAfter_Click(object sender, EventArgs e)
        {
            // The argument selects placement: false inserts the interpolated point after the
            // selected row, and true inserts it before.
            DgvAddInterpolatedTrackPoint(false);
        }

        private void BtnAddItpBefore_Click(object sender, EventArgs e)
        {
            DgvAddInterpolatedTrackPoint(true);
        }

        #endregion

        #region Event handlers
        private void dgvTrack_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a cell edit as soon as the cell becomes dirty, so the new value reaches the
            // grid immediately instead of when the cell loses focus.
            if (dgvTrack.IsCurrentCellDirty)
                dgvTrack.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dgvTrack_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion
    }
}
