/*
 * Reads a screenshot from the connected device, shows it at a chosen width, and saves it to an
 * image file or copies it to the clipboard. The unscaled capture is kept in curImage, and the
 * picture box shows either that same object or a resized copy built by SetImage. The chosen width
 * lives in OptionManager under ScreenDumpForm/PictureWidth: RbCheck writes it and SetImage reads
 * it back on each redraw. Save and clipboard act on the displayed image, which may be scaled.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;

namespace IXRIMEX
{
	/// <summary>
	/// Dialog for screen dump tool.
	/// </summary>
	public class ScreenDumpTool : Form
	{
		private System.ComponentModel.IContainer components;
		private PictureBox pbScreenDump;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem closeToolToolStripMenuItem;
		private StatusStrip statusStrip1;
		private ToolStripProgressBar tsProgressBar;
		private ToolStripMenuItem readFromWGS1000ToolStripMenuItem;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ToolStripMenuItem pasteToClipboardToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private RadioButton rbOriginalSize;
		private RadioButton rbManualSize;
		private MaskedTextBox tbManualWidth;
		private Panel panel1;
		private RadioButton rbSize180x240;
		private RadioButton rbSize240x320;
		private RadioButton rbSize480x640;
		private Label labPicInfo;

		/// <summary>
		/// Type key passed to Lang.LocStr so strings are looked up for this form.
		/// </summary>
		private static Type cls = typeof(ScreenDumpTool);

		private EvmeTixDevice evmetix;
		/// <summary>
		/// Unscaled capture from GetScreen, or null before the first read; SetImage derives the
		/// displayed image from it.
		/// </summary>
		private Image curImage;

		public ScreenDumpTool(EvmeTixDevice evmetix)
		{
			InitializeComponent();

			// The read item is enabled only while the device is open. The FormClosed lambda
			// removes these handlers, and the progress handler of a running read, so the device
			// stops calling into a closed form.
			evmetix.openDeviceCallback += this.DeviceOpenCloseHandler;
			evmetix.closeDeviceCallback += this.DeviceOpenCloseHandler;

			FormClosed += (object sender, FormClosedEventArgs e) =>
			{
				evmetix.openDeviceCallback -= this.DeviceOpenCloseHandler;
				evmetix.closeDeviceCallback -= this.DeviceOpenCloseHandler;
				evmetix.screenDumpCallback -= this.evmetix_screenDumpCallback;
			};

			this.evmetix = evmetix;
			this.curImage = null;

			// A maximum of 0 keeps the bar empty until the capture callback supplies a total.
			tsProgressBar.Minimum = 0;
			tsProgressBar.Maximum = 0;
			tsProgressBar.Value = 0;

			// enable picture width selection
			int picWidth = OptionManager.GetVal("ScreenDumpForm", "PictureWidth", 120);
			// A stored width with no preset, for example 300, selects manual mode, and the text
			// box below then shows 300.
			if (picWidth == 120) rbOriginalSize.Checked = true;
			else if (picWidth == 180) rbSize180x240.Checked = true;
			else if (picWidth == 240) rbSize240x320.Checked = true;
			else if (picWidth == 480) rbSize480x640.Checked = true;
			else rbManualSize.Checked = true;
			tbManualWidth.Text = picWidth.ToString();

			readFromWGS1000ToolStripMenuItem.Enabled = evmetix.IsOpen;
			saveAsToolStripMenuItem.Enabled = (pbScreenDump.Image != null);
			pasteToClipboardToolStripMenuItem.Enabled = (pbScreenDump.Image != null);

			SetImage();
		}

		private void DeviceOpenCloseHandler(object sender, EventArgs e)
		{
			readFromWGS1000ToolStripMenuItem.Enabled = evmetix.IsOpen;
		}

		/// <summary>
		/// The device reports progress here while GetScreen runs. A curItem below zero starts a run
		/// of totalItems steps, a curItem at or past the total resets the bar, and any other value
		/// is the current step. DoEvents lets the form repaint while the click handler is blocked.
		/// </summary>
		void evmetix_screenDumpCallback(object sender, EvmeTixDevice.ScreenDumpEventArg e)
		{
			// progress bar
			if (e.curItem < 0)
			{
				tsProgressBar.Minimum = 0;
				tsProgressBar.Maximum = e.totalItems;
				tsProgressBar.Value = 0;
			}
			else if (e.curItem >= e.totalItems)
			{
				tsProgressBar.Value = 0;
			}
			else
			{
				tsProgressBar.Value = e.curItem;
			}
			Application.DoEvents();
		}

		private void closeToolToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (curImage != null)
				curImage.Dispose();

			Close();
		}

		/// <summary>
		/// Clears the shown image and the old capture before reading. A read that returns null
		/// therefore leaves the form empty, with save and clipboard disabled.
		/// </summary>
		private void BtnScreenDump_Click(object sender, EventArgs e)
		{

			if (pbScreenDump.Image != null && pbScreenDump.Image != curImage)
			{
				pbScreenDump.Image.Dispose();
			}
			pbScreenDump.Image = null;
			if (curImage != null)
				curImage.Dispose();
			curImage = null;

			evmetix.screenDumpCallback += evmetix_screenDumpCallback;
			try
			{
				curImage = evmetix.GetScreen();
			}
			finally
			{
				evmetix.screenDumpCallback -= evmetix_screenDumpCallback;
			}

			if (curImage != null)
			{
				SetImage();
			}

			saveAsToolStripMenuItem.Enabled = (pbScreenDump.Image != null);
			pasteToClipboardToolStripMenuItem.Enabled = (pbScreenDump.Image != null);
		}

		private void SetImage()
		{
			// A resized copy belongs to the picture box and is disposed here. When the box shows
			// curImage itself, that image is kept.
			if (pbScreenDump.Image != null && pbScreenDump.Image != curImage)
			{
				pbScreenDump.Image.Dispose();
			}
			pbScreenDump.Image = null;

			if (curImage != null)
			{
				int picWidth = OptionManager.GetVal("ScreenDumpForm", "PictureWidth", 120);
				// A width of 120 shows the capture unscaled. Any other width, for example 240,
				// shows a new image from Utils.ResizeImage.
				if (picWidth == 120)
				{
					pbScreenDump.Image = curImage;
				}
				else
				{
					pbScreenDump.Image = Utils.ResizeImage(curImage, picWidth, int.MaxValue, false);
				}
			}

			if (pbScreenDump.Image != null)
				labPicInfo.Text = String.Format(Lang.LocStr(cls, "Dimension: {0}x{1}", "Dimension: {0}x{1}"), pbScreenDump.Image.Width, pbScreenDump.Image.Height);
			else
				labPicInfo.Text = Lang.LocStr(cls, "No screen dump image!", "No screen dump image!");
		}

		private void BtnScreenDumpSave_Click(object sender, EventArgs e)
		{
			if (pbScreenDump.Image == null)
			{
				MessageBox.Show(Lang.LocStr(cls, "ERROR: no screen dump image available!", "ERROR: no screen dump image available!"));
				return;
			}

			// The start folder falls back from the last save folder to the Main BaseDir option,
			// then to the user's Personal folder.
			string initialDir = OptionManager.GetVal("ScreenDumpForm", "SaveFileDir", "");
			if ( initialDir == "" )	if ( (initialDir = OptionManager.GetVal("Main", "BaseDir", "")) == "" ) initialDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			Stream s;
			SaveFileDialog saveFileDialog;
			saveFileDialog = new SaveFileDialog();
			saveFileDialog.InitialDirectory = initialDir;
			saveFileDialog.Filter = Lang.LocStr(cls, "BMP Files", "BMP Files") + " (*.bmp)|*.bmp|" + Lang.LocStr(cls, "JPG Files", "JPG Files") + " (*.jpg)|*.jpg|" + Lang.LocStr(cls, "PNG Files", "PNG Files") + " (*.png)|*.png|" + Lang.LocStr(cls, "TIFF Files", "TIFF Files") + " (*.tiff)|*.tiff|" + Lang.LocStr(cls, "GIF Files", "GIF Files") + " (*.gif)|*.gif";
			saveFileDialog.FilterIndex = 1;
			saveFileDialog.RestoreDirectory = true;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// FilterIndex is 1-based and follows the filter order, so 3 picks PNG; Jpeg covers
				// any other index.
				System.Drawing.Imaging.ImageFormat format = System.Drawing.Imaging.ImageFormat.Jpeg;
				if (saveFileDialog.FilterIndex == 1)
					format = System.Drawing.Imaging.ImageFormat.Bmp;
				else if (saveFileDialog.FilterIndex == 2)
					format = System.Drawing.Imaging.ImageFormat.Jpeg;
				else if (saveFileDialog.FilterIndex == 3)
					format = System.Drawing.Imaging.ImageFormat.Png;
				else if (saveFileDialog.FilterIndex == 4)
					format = System.Drawing.Imaging.ImageFormat.Tiff;
				else if (saveFileDialog.FilterIndex == 5)
					format = System.Drawing.Imaging.ImageFormat.Gif;

				if ((s = saveFileDialog.OpenFile()) != null)
				{
					pbScreenDump.Image.Save(s, format);
					s.Close();
					OptionManager.AddVal("ScreenDumpForm", "SaveFileDir", Path.GetDirectoryName(saveFileDialog.FileName), 10);
				}
			}
		}

		private void BtnScreenDumpToClipboard_Click(object sender, EventArgs e)
		{
			if (pbScreenDump.Image == null)
			{
				MessageBox.Show(Lang.LocStr(cls, "ERROR: no screen dump image available!", "ERROR: no screen dump image available!"));
				return;
			}
			Clipboard.SetImage(pbScreenDump.Image);
		}

		private void tbManualWidth_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is Enter. It applies the typed width and is marked handled, which stops
			// default key processing.
			if (e.KeyChar == 13)
			{
				RbCheck(sender, EventArgs.Empty);
				e.Handled = true;
			}
		}

		/// <summary>
		/// All size buttons share this CheckedChanged handler, and Enter in the text box calls it
		/// too. It also runs for the button that loses its check, but it always reads the current
		/// state. Manual text that is not an integer leaves the stored width unchanged.
		/// </summary>
		private void RbCheck(object sender, EventArgs e)
		{
			int picWidth;
			if (rbManualSize.Checked)
			{
				if (!int.TryParse(tbManualWidth.Text, out picWidth))
					return;
			}
			else if (rbSize180x240.Checked)
				picWidth = 180;
			else if (rbSize240x320.Checked)
				picWidth = 240;
			else if (rbSize480x640.Checked)
				picWidth = 480;
			else
				picWidth = 120;

			// This must happen before SetImage, which reads the width from OptionManager.
			OptionManager.SetVal("ScreenDumpForm", "PictureWidth", picWidth);
			SetImage();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenDumpTool));
			this.pbScreenDump = new System.Windows.Forms.PictureBox();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.readFromWGS1000ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.closeToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.rbOriginalSize = new System.Windows.Forms.RadioButton();
			this.rbManualSize = new System.Windows.Forms.RadioButton();
			this.tbManualWidth = new System.Windows.Forms.MaskedTextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbSize180x240 = new System.Windows.Forms.RadioButton();
			this.rbSize240x320 = new System.Windows.Forms.RadioButton();
			this.rbSize480x640 = new System.Windows.Forms.RadioButton();
			this.labPicInfo = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pbScreenDump)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbScreenDump
			// 
			this.pbScreenDump.AccessibleDescription = null;
			this.pbScreenDump.AccessibleName = null;
			resources.ApplyResources(this.pbScreenDump, "pbScreenDump");
			this.pbScreenDump.BackgroundImage = null;
			this.pbScreenDump.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pbScreenDump.Font = null;
			this.pbScreenDump.ImageLocation = null;
			this.pbScreenDump.MaximumSize = new System.Drawing.Size(1000, 1000);
			this.pbScreenDump.MinimumSize = new System.Drawing.Size(123, 163);
			this.pbScreenDump.Name = "pbScreenDump";
			this.pbScreenDump.TabStop = false;
			// 
			// menuStrip1
			// 
			this.menuStrip1.AccessibleDescription = null;
			this.menuStrip1.AccessibleName = null;
			resources.ApplyResources(this.menuStrip1, "menuStrip1");
			this.menuStrip1.BackgroundImage = null;
			this.menuStrip1.Font = null;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.AccessibleDescription = null;
			this.fileToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			this.fileToolStripMenuItem.BackgroundImage = null;
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.readFromWGS1000ToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.pasteToClipboardToolStripMenuItem,
            this.toolStripSeparator1,
            this.closeToolToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
			// 
			// readFromWGS1000ToolStripMenuItem
			// 
			this.readFromWGS1000ToolStripMenuItem.AccessibleDescription = null;
			this.readFromWGS1000ToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.readFromWGS1000ToolStripMenuItem, "readFromWGS1000ToolStripMenuItem");
			this.readFromWGS1000ToolStripMenuItem.BackgroundImage = null;
			this.readFromWGS1000ToolStripMenuItem.Name = "readFromWGS1000ToolStripMenuItem";
			this.readFromWGS1000ToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.readFromWGS1000ToolStripMenuItem.Click += new System.EventHandler(this.BtnScreenDump_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.AccessibleDescription = null;
			this.saveAsToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
			this.saveAsToolStripMenuItem.BackgroundImage = null;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.BtnScreenDumpSave_Click);
			// 
			// pasteToClipboardToolStripMenuItem
			// 
			this.pasteToClipboardToolStripMenuItem.AccessibleDescription = null;
			this.pasteToClipboardToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.pasteToClipboardToolStripMenuItem, "pasteToClipboardToolStripMenuItem");
			this.pasteToClipboardToolStripMenuItem.BackgroundImage = null;
			this.pasteToClipboardToolStripMenuItem.Name = "pasteToClipboardToolStripMenuItem";
			this.pasteToClipboardToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.pasteToClipboardToolStripMenuItem.Click += new System.EventHandler(this.BtnScreenDumpToClipboard_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AccessibleDescription = null;
			this.toolStripSeparator1.AccessibleName = null;
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// closeToolToolStripMenuItem
			// 
			this.closeToolToolStripMenuItem.AccessibleDescription = null;
			this.closeToolToolStripMenuItem.AccessibleName = null;
			resources.ApplyResources(this.closeToolToolStripMenuItem, "closeToolToolStripMenuItem");
			this.closeToolToolStripMenuItem.BackgroundImage = null;
			this.closeToolToolStripMenuItem.Name = "closeToolToolStripMenuItem";
			this.closeToolToolStripMenuItem.ShortcutKeyDisplayString = null;
			this.closeToolToolStripMenuItem.Click += new System.EventHandler(this.closeToolToolStripMenuItem_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.AccessibleDescription = null;
			this.statusStrip1.AccessibleName = null;
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.BackgroundImage = null;
			this.statusStrip1.Font = null;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProgressBar});
			this.statusStrip1.Name = "statusStrip1";
			// 
			// tsProgressBar
			// 
			this.tsProgressBar.AccessibleDescription = null;
			this.tsProgressBar.AccessibleName = null;
			resources.ApplyResources(this.tsProgressBar, "tsProgressBar");
			this.tsProgressBar.Name = "tsProgressBar";
			// 
			// rbOriginalSize
			// 
			this.rbOriginalSize.AccessibleDescription = null;
			this.rbOriginalSize.AccessibleName = null;
			resources.ApplyResources(this.rbOriginalSize, "rbOriginalSize");
			this.rbOriginalSize.BackgroundImage = null;
			this.rbOriginalSize.Checked = true;
			this.rbOriginalSize.Font = null;
			this.rbOriginalSize.Name = "rbOriginalSize";
			this.rbOriginalSize.TabStop = true;
			this.rbOriginalSize.UseVisualStyleBackColor = true;
			this.rbOriginalSize.CheckedChanged += new System.EventHandler(this.RbCheck);
			// 
			// rbManualSize
			// 
			this.rbManualSize.AccessibleDescription = null;
			this.rbManualSize.AccessibleName = null;
			resources.ApplyResources(this.rbManualSize, "rbManualSize");
			this.rbManualSize.BackgroundImage = null;
			this.rbManualSize.Font = null;
			this.rbManualSize.Name = "rbManualSize";
			this.rbManualSize.UseVisualStyleBackColor = true;
			this.rbManualSize.CheckedChanged += new System.EventHandler(this.RbCheck);
			// 
			// tbManualWidth
			// 
			this.tbManualWidth.AccessibleDescription = null;
			this.tbManualWidth.AccessibleName = null;
			resources.ApplyResources(this.tbManualWidth, "tbManualWidth");
			this.tbManualWidth.BackgroundImage = null;
			this.tbManualWidth.Font = null;
			this.tbManualWidth.Name = "tbManualWidth";
			this.tbManualWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbManualWidth_KeyPress);
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackgroundImage = null;
			this.panel1.Controls.Add(this.pbScreenDump);
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// rbSize180x240
			// 
			this.rbSize180x240.AccessibleDescription = null;
			this.rbSize180x240.AccessibleName = null;
			resources.ApplyResources(this.rbSize180x240, "rbSize180x240");
			this.rbSize180x240.BackgroundImage = null;
			this.rbSize180x240.Font = null;
			this.rbSize180x240.Name = "rbSize180x240";
			this.rbSize180x240.TabStop = true;
			this.rbSize180x240.UseVisualStyleBackColor = true;
			this.rbSize180x240.CheckedChanged += new System.EventHandler(this.RbCheck);
			// 
			// rbSize240x320
			// 
			this.rbSize240x320.AccessibleDescription = null;
			this.rbSize240x320.AccessibleName = null;
			resources.ApplyResources(this.rbSize240x320, "rbSize240x320");
			this.rbSize240x320.BackgroundImage = null;
			this.rbSize240x320.Font = null;
			this.rbSize240x320.Name = "rbSize240x320";
			this.rbSize240x320.TabStop = true;
			this.rbSize240x320.UseVisualStyleBackColor = true;
			this.rbSize240x320.CheckedChanged += new System.EventHandler(this.RbCheck);
			// 
			// rbSize480x640
			// 
			this.rbSize480x640.AccessibleDescription = null;
			this.rbSize480x640.AccessibleName = null;
			resources.ApplyResources(this.rbSize480x640, "rbSize480x640");
			this.rbSize480x640.BackgroundImage = null;
			this.rbSize480x640.Font = null;
			this.rbSize480x640.Name = "rbSize480x640";
			this.rbSize480x640.TabStop = true;
			this.rbSize480x640.UseVisualStyleBackColor = true;
			this.rbSize480x640.CheckedChanged += new System.EventHandler(this.RbCheck);
			// 
			// labPicInfo
			// 
			this.labPicInfo.AccessibleDescription = null;
			this.labPicInfo.AccessibleName = null;
			resources.ApplyResources(this.labPicInfo, "labPicInfo");
			this.labPicInfo.Font = null;
			this.labPicInfo.Name = "labPicInfo";
			// 
			// ScreenDumpTool
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.labPicInfo);
			this.Controls.Add(this.rbSize480x640);
			this.Controls.Add(this.rbSize240x320);
			this.Controls.Add(this.rbSize180x240);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.tbManualWidth);
			this.Controls.Add(this.rbManualSize);
			this.Controls.Add(this.rbOriginalSize);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Font = null;
			this.Icon = null;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "ScreenDumpTool";
			this.ShowIcon = false;
			((System.ComponentModel.ISupportInitialize)(this.pbScreenDump)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
