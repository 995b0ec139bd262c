/*
 * Extends a file-open dialog with a read-only preview of the highlighted track file. When the
 * dialog reports a new file name, the handler clears the fields, shows the size, picks a reader by
 * extension (.gpx, .tk1 to .tk4) to get a TrackFileInfo, and fills in the waypoint count, file
 * type and track count from it. That info is kept in a field so the track combo box can later show
 * the comment and start time of whichever track the user picks. A folder change clears the text
 * fields, the track list and the stored info, and closing the dialog is never vetoed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace IXRIMEX
{
  public class TrackOpenFileDialog : FileDialogExtenders.FileDialogControlBase
  {
    /// <summary>
    /// Type passed as the first argument to every Lang.LocStr call for the Unknown text, shared by
    /// all instances.
    /// </summary>
    static Type cls = typeof (TrackOpenFileDialog);

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Result of the last GetInfo call, or null when the extension matched no reader; the combo
    /// handler reads it later, so it must be assigned before the combo is refilled.
    /// </summary>
    private TrackFileInfo info;

    /// <summary>
    /// Releases designer components on explicit disposal, then always lets the base class run its
    /// own cleanup.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    /// <summary>
    /// Builds two group boxes: file-level fields (size, type, waypoints) and per-track fields
    /// (combo, date, comment, track count); positions, sizes and texts come from the resource file
    /// through ApplyResources.
    /// </summary>
    private void InitializeComponent ()
    {
      var resources = new System.ComponentModel.ComponentResourceManager (typeof (TrackOpenFileDialog));
      this.groupBox1 = new System.Windows.Forms.GroupBox ();
      this.tbWaypoints = new System.Windows.Forms.TextBox ();
      this.label3 = new System.Windows.Forms.Label ();
      this.tbFileType = new System.Windows.Forms.TextBox ();
      this.label5 = new System.Windows.Forms.Label ();
      this.tbSize = new System.Windows.Forms.TextBox ();
      this.label4 = new System.Windows.Forms.Label ();
      this.tbTrackpoints = new System.Windows.Forms.TextBox ();
      this.tbComment = new System.Windows.Forms.TextBox ();
      this.label2 = new System.Windows.Forms.Label ();
      this.groupBox2 = new System.Windows.Forms.GroupBox ();
      this.label7 = new System.Windows.Forms.Label ();
      this.label6 = new System.Windows.Forms.Label ();
      this.cbTrackNumber = new System.Windows.Forms.ComboBox ();
      this.tbDate = new System.Windows.Forms.TextBox ();
      this.label1 = new System.Windows.Forms.Label ();
      // Layout is suspended while the child controls are added and resumed at the end, so
      // positions are computed once.
      this.groupBox1.SuspendLayout ();
      this.groupBox2.SuspendLayout ();
      this.SuspendLayout ();
      // 
      // groupBox1
      // 
      this.groupBox1.AccessibleDescription = null;
      this.groupBox1.AccessibleName = null;
      resources.ApplyResources (this.groupBox1, "groupBox1");
      this.groupBox1.BackgroundImage = null;
      this.groupBox1.Controls.Add (this.tbWaypoints);
      this.groupBox1.Controls.Add (this.label3);
      this.groupBox1.Controls.Add (this.tbFileType);
      this.groupBox1.Controls.Add (this.label5);
      this.groupBox1.Controls.Add (this.tbSize);
      this.groupBox1.Controls.Add (this.label4);
      this.groupBox1.Font = null;
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // tbWaypoints
      // 
      this.tbWaypoints.AccessibleDescription = null;
      this.tbWaypoints.AccessibleName = null;
      resources.ApplyResources (this.tbWaypoints, "tbWaypoints");
      this.tbWaypoints.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbWaypoints.BackgroundImage = null;
      this.tbWaypoints.Font = null;
      this.tbWaypoints.Name = "tbWaypoints";
      this.tbWaypoints.ReadOnly = true;
      // 
      // label3
      // 
      this.label3.AccessibleDescription = null;
      this.label3.AccessibleName = null;
      resources.ApplyResources (this.label3, "label3");
      this.label3.Font = null;
      this.label3.Name = "label3";
      // 
      // tbFileType
      // 
      this.tbFileType.AccessibleDescription = null;
      this.tbFileType.AccessibleName = null;
      resources.ApplyResources (this.tbFileType, "tbFileType");
      this.tbFileType.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbFileType.BackgroundImage = null;
      this.tbFileType.Font = null;
      this.tbFileType.Name = "tbFileType";
      this.tbFileType.ReadOnly = true;
      // 
      // label5
      // 
      this.label5.AccessibleDescription = null;
      this.label5.AccessibleName = null;
      resources.ApplyResources (this.label5, "label5");
      this.label5.Font = null;
      this.label5.Name = "label5";
      // 
      // tbSize
      // 
      this.tbSize.AccessibleDescription = null;
      this.tbSize.AccessibleName = null;
      resources.ApplyResources (this.tbSize, "tbSize");
      this.tbSize.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbSize.BackgroundImage = null;
      this.tbSize.Font = null;
      this.tbSize.Name = "tbSize";
      this.tbSize.ReadOnly = true;
      // 
      // label4
      // 
      this.label4.AccessibleDescription = null;
      this.label4.AccessibleName = null;
      resources.ApplyResources (this.label4, "label4");
      this.label4.Font = null;
      this.label4.Name = "label4";
      // 
      // tbTrackpoints
      // 
      this.tbTrackpoints.AccessibleDescription = null;
      this.tbTrackpoints.AccessibleName = null;
      resources.ApplyResources (this.tbTrackpoints, "tbTrackpoints");
      this.tbTrackpoints.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbTrackpoints.BackgroundImage = null;
      this.tbTrackpoints.Font = null;
      this.tbTrackpoints.Name = "tbTrackpoints";
      this.tbTrackpoints.ReadOnly = true;
      // 
      // tbComment
      // 
      this.tbComment.AccessibleDescription = null;
      this.tbComment.AccessibleName = null;
      resources.ApplyResources (this.tbComment, "tbComment");
      this.tbComment.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbComment.BackgroundImage = null;
      this.tbComment.Font = null;
      this.tbComment.Name = "tbComment";
      this.tbComment.ReadOnly = true;
      // 
      // label2
      // 
      this.label2.AccessibleDescription = null;
      this.label2.AccessibleName = null;
      resources.ApplyResources (this.label2, "label2");
      this.label2.Font = null;
      this.label2.Name = "label2";
      // 
      // groupBox2
      // 
      this.groupBox2.AccessibleDescription = null;
      this.groupBox2.AccessibleName = null;
      resources.ApplyResources (this.groupBox2, "groupBox2");
      this.groupBox2.BackgroundImage = null;
      this.groupBox2.Controls.Add (this.label7);
      this.groupBox2.Controls.Add (this.label6);
      this.groupBox2.Controls.Add (this.cbTrackNumber);
      this.groupBox2.Controls.Add (this.tbComment);
      this.groupBox2.Controls.Add (this.tbTrackpoints);
      this.groupBox2.Controls.Add (this.tbDate);
      this.groupBox2.Controls.Add (this.label2);
      this.groupBox2.Controls.Add (this.label1);
      this.groupBox2.Font = null;
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // label7
      // 
      this.label7.AccessibleDescription = null;
      this.label7.AccessibleName = null;
      resources.ApplyResources (this.label7, "label7");
      this.label7.Font = null;
      this.label7.Name = "label7";
      // 
      // label6
      // 
      this.label6.AccessibleDescription = null;
      this.label6.AccessibleName = null;
      resources.ApplyResources (this.label6, "label6");
      this.label6.Font = null;
      this.label6.Name = "label6";
      // 
      // cbTrackNumber
      // 
      this.cbTrackNumber.AccessibleDescription = null;
      this.cbTrackNumber.AccessibleName = null;
      resources.ApplyResources (this.cbTrackNumber, "cbTrackNumber");
      this.cbTrackNumber.BackgroundImage = null;
      this.cbTrackNumber.Font = null;
      this.cbTrackNumber.FormattingEnabled = true;
      this.cbTrackNumber.Name = "cbTrackNumber";
      // Picking another track refreshes the comment and date from the stored info.
      this.cbTrackNumber.SelectedIndexChanged += new System.EventHandler (this.cbTrackNumber_SelectedIndexChanged);
      // 
      // tbDate
      // 
      this.tbDate.AccessibleDescription = null;
      this.tbDate.AccessibleName = null;
      resources.ApplyResources (this.tbDate, "tbDate");
      this.tbDate.BackColor = System.Drawing.Color.WhiteSmoke;
      this.tbDate.BackgroundImage = null;
      this.tbDate.Font = null;
      this.tbDate.Name = "tbDate";
      this.tbDate.ReadOnly = true;
      // 
      // label1
      // 
      this.label1.AccessibleDescription = null;
      this.label1.AccessibleName = null;
      resources.ApplyResources (this.label1, "label1");
      this.label1.Font = null;
      this.label1.Name = "label1";
      // 
      // TrackOpenFileDialog
      // 
      this.AccessibleDescription = null;
      this.AccessibleName = null;
      resources.ApplyResources (this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImage = null;
      this.Controls.Add (this.groupBox2);
      this.Controls.Add (this.groupBox1);
      this.FileDlgDefaultViewMode = Win32Types.FolderViewMode.Details;
      this.Font = null;
      this.Name = "TrackOpenFileDialog";
      // These three dialog events drive the preview: file selection fills it, a folder change
      // clears it, and closing is always allowed.
      this.EventClosingDialog += new System.ComponentModel.CancelEventHandler (this.TrackOpenFileDialog_ClosingDialog);
      this.EventFolderNameChanged += new FileDialogExtenders.FileDialogControlBase.PathChangedEventHandler (this.TrackOpenFileDialog_FolderNameChanged);
      this.EventFileNameChanged += new FileDialogExtenders.FileDialogControlBase.PathChangedEventHandler (this.TrackOpenFileDialog_FileNameChanged);
      this.groupBox1.ResumeLayout (false);
      this.groupBox1.PerformLayout ();
      this.groupBox2.ResumeLayout (false);
      this.groupBox2.PerformLayout ();
      this.ResumeLayout (false);
    }
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox tbComment;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbTrackpoints;
    private System.Windows.Forms.TextBox tbSize;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox tbFileType;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.ComboBox cbTrackNumber;
    private System.Windows.Forms.TextBox tbDate;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.TextBox tbWaypoints;
    private System.Windows.Forms.Label label3;
    #region "Instance"

    public TrackOpenFileDialog ()
    {
      InitializeComponent ();
      // No file is selected yet, so the combo handler has nothing to show until a file is chosen.
      this.info = null;
    }
    #endregion

    /// <summary>
    /// Adds nothing to the base preparation of the native dialog.
    /// </summary>
    protected override void OnPrepareMSDialog ()
    {
      base.OnPrepareMSDialog ();
    }

    /// <summary>
    /// Puts every text field back to its empty-file state; it leaves the combo items and info
    /// untouched.
    /// </summary>
    private void ResetFields ()
    {
      this.tbSize.Text = "";
      this.tbWaypoints.Text = Lang.LocStr(cls, "Unknown", "Unknown");
      this.tbDate.Text = "";
      this.tbComment.Text = "";
      this.tbTrackpoints.Text = "0";
      this.tbFileType.Text = Lang.LocStr(cls, "Unknown", "Unknown");
    }

    private void TrackOpenFileDialog_FileNameChanged (System.Windows.Forms.IWin32Window sender, string filePath)
    {
      // Clearing first means a missing or unreadable file shows blank or Unknown values instead of
      // the previous file's values.
      ResetFields ();

      // Any exception while reading is swallowed, leaving whichever fields were already filled.
      // The size is shown as Length/1024 plus 0.5, rounded: 1500 bytes gives about 1.96, which is
      // shown as 2 KB.
      try {
        //is the file not existing? = return
        if ((filePath == null) || !File.Exists (filePath)) {
          this.info = null;
          cbTrackNumber.Items.Clear ();
          return;
        }

        //get file size
        var info = new FileInfo (filePath);
        //https://de.wikipedia.org/wiki/Byte#cite_note-16
        this.tbSize.Text = ( (long)Math.Round (info.Length / 1024d + 0.5) ).ToString () + " KB";

        // Cleared before the extension test so that an unmatched extension leaves info null rather
        // than holding the previous file's result; the local FileInfo named info shadows this
        // field, hence the explicit this.
        this.info = null;
        // The extension match ignores case, so .GPX or .Tk2 select the same readers as their
        // lower-case forms.
        if (Path.GetExtension (filePath).Equals (".gpx", StringComparison.InvariantCultureIgnoreCase)) {
          this.info = FileGPX.GetInfo (filePath);
        }
        else if (Path.GetExtension (filePath).Equals (".tk1", StringComparison.InvariantCultureIgnoreCase)) {
          this.info = FileTK1.GetInfo (filePath);
        }
        else if (Path.GetExtension (filePath).Equals (".tk2", StringComparison.InvariantCultureIgnoreCase)) {
          this.info = FileTK2.GetInfo (filePath);
        }
        else if (Path.GetExtension (filePath).Equals (".tk3", StringComparison.InvariantCultureIgnoreCase)) {
          this.info = FileTK3.GetInfo (filePath);
        }
        else if (Path.GetExtension (filePath).Equals (".tk4", StringComparison.InvariantCultureIgnoreCase)) {
          this.info = FileTK4.GetInfo (filePath);
        }
        // A null info or a negative waypoint count shows Unknown, and the track count falls back
        // to 0.
        this.tbWaypoints.Text = ( this.info == null || this.info.waypoints < 0 ? Lang.LocStr(cls, "Unknown", "Unknown") : this.info.waypoints.ToString () );
        this.tbFileType.Text = ( this.info == null ? Lang.LocStr(cls, "Unknown", "Unknown") : this.info.fileType );
        this.tbTrackpoints.Text = ( this.info == null ? "0" : this.info.trackCount.ToString () );

        // Cleared for every file so entries never carry over from a previously highlighted file.
        cbTrackNumber.Items.Clear ();
        if ((this.info != null) && (this.info.trackCount > 0)) {
          cbTrackNumber.Enabled = true;
          // Items are the 1-based numbers 1 to trackCount, stored as boxed ints that the selection
          // handler casts back and turns into a 0-based index.
          for (int i = 1; i <= this.info.trackCount; i++) {
            cbTrackNumber.Items.Add (i);
          }
          // Setting the index raises SelectedIndexChanged, which reads this.info, so info must
          // already be assigned; the first track's comment and date are then also written
          // directly.
          cbTrackNumber.SelectedIndex = 0;
          this.tbComment.Text = this.info.trackInfo [0].comment;
          this.tbDate.Text = this.info.trackInfo [0].startTime.ToString ();
          // The OK button is only ever enabled here, when the file has at least one track; this
          // handler never disables it.
          FileDlgEnableOkBtn = true;
        }
        else {
          // With no tracks, the combo is disabled and stays empty.
          cbTrackNumber.Enabled = false;
        }
      }
      catch (Exception) {
      }
    }

    private void TrackOpenFileDialog_ClosingDialog (object sender, CancelEventArgs e)
    {
      // Never cancels closing, whatever is selected.
      e.Cancel = false;
    }
    private void TrackOpenFileDialog_FolderNameChanged (System.Windows.Forms.IWin32Window sender, string filePath)
    {
      // Entering another folder clears the text fields so no stale preview remains visible.
      ResetFields ();
      this.info = null;
      cbTrackNumber.Items.Clear ();
    }

    private void cbTrackNumber_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Maps the chosen 1-based number back to an index (item 3 gives idx 2) and shows that track
      // only if the index falls inside trackInfo, which guards against trackCount and
      // trackInfo.Count disagreeing.
      int idx = (int)(cbTrackNumber.SelectedItem) - 1;
      if ((info != null) && (idx >= 0) && (idx < info.trackInfo.Count)) {
        this.tbComment.Text = info.trackInfo [idx].comment;
        this.tbDate.Text = info.trackInfo[idx].startTime.ToString();
      }
    }
  }
}
