/*
 * Stands in for FileDialogExtenders.FileDialogControlBase (and its Win32Types.FolderViewMode), a
 * Windows-only library that hooks the common file-open dialog and docks a UserControl beside it.
 * No package serves it. Only the members TrackOpenFileDialog and TrackForm call are here.
 * ShowDialog shows its own window instead: a path box, a list of folders and of the files that
 * match the chosen filter, the filter combo, OK and Cancel, with this control docked at the
 * right. Entering a folder raises EventFolderNameChanged, picking a file EventFileNameChanged,
 * and OK raises EventClosingDialog (Cancel keeps the window open) before MSDialog.FileName is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Win32Types
{
	public enum FolderViewMode
	{
		Default = 0x7028,
		Details = Default + 6
	}
}

namespace FileDialogExtenders
{
	public class FileDialogControlBase : UserControl
	{
		public delegate void PathChangedEventHandler(IWin32Window sender, string filePath);

		public event PathChangedEventHandler EventFileNameChanged;
		public event PathChangedEventHandler EventFolderNameChanged;
		public event CancelEventHandler EventClosingDialog;

		private readonly OpenFileDialog msDialog = new OpenFileDialog();
		private bool enableOkBtn = true;
		private Button btnOk;

		public string FileDlgInitialDirectory { get; set; }
		public string FileDlgFilter { get; set; }
		/// <summary>1-based index of the filter, updated when the user picks another one.</summary>
		public int FileDlgFilterIndex { get; set; } = 1;
		public bool FileDlgCheckFileExists { get; set; }
		public string FileDlgCaption { get; set; }
		/// <summary>Details shows name, size and date columns, any other mode a plain list.</summary>
		public Win32Types.FolderViewMode FileDlgDefaultViewMode { get; set; } = Win32Types.FolderViewMode.Default;

		public bool FileDlgEnableOkBtn
		{
			get { return enableOkBtn; }
			set { enableOkBtn = value; if (btnOk != null) btnOk.Enabled = value; }
		}

		/// <summary>Never shown; holds the settings and, after OK, the chosen FileName.</summary>
		[Browsable(false)]
		public FileDialog MSDialog
		{
			get { return msDialog; }
		}

		/// <summary>
		/// Hands the FileDlg* settings to MSDialog before the window opens.
		/// </summary>
		protected virtual void OnPrepareMSDialog()
		{
			msDialog.InitialDirectory = FileDlgInitialDirectory;
			msDialog.Filter = FileDlgFilter;
			msDialog.FilterIndex = FileDlgFilterIndex;
			msDialog.CheckFileExists = FileDlgCheckFileExists;
			msDialog.Title = FileDlgCaption;
		}

		public DialogResult ShowDialog(IWin32Window owner)
		{
			OnPrepareMSDialog();

			Form form = new Form();
			TextBox tbPath = new TextBox();
			ListView lvFiles = new ListView();
			ComboBox cbFilter = new ComboBox();
			Panel pnlBottom = new Panel();
			btnOk = new Button();
			Button btnCancel = new Button();
			string curDir = FileDlgInitialDirectory;
			if (String.IsNullOrEmpty(curDir) || !Directory.Exists(curDir))
				curDir = Environment.CurrentDirectory;

			// Filter "Text|*.a;*.b|Text2|*.c": one combo entry per text, one regex per pattern list.
			List<Regex> patterns = new List<Regex>();
			string[] parts = (FileDlgFilter ?? "").Split('|');
			for (int i = 0; i + 1 < parts.Length; i += 2)
			{
				cbFilter.Items.Add(parts[i]);
				List<string> res = new List<string>();
				foreach (string p in parts[i + 1].Split(';'))
					res.Add(Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", "."));
				patterns.Add(new Regex("^(" + String.Join("|", res.ToArray()) + ")$", RegexOptions.IgnoreCase));
			}

			Action<string> fill = null;
			fill = delegate (string dir)
			{
				curDir = dir;
				tbPath.Text = dir;
				lvFiles.BeginUpdate();
				lvFiles.Items.Clear();
				try
				{
					DirectoryInfo di = new DirectoryInfo(dir);
					if (di.Parent != null)
						lvFiles.Items.Add(new ListViewItem(new string[] { "..", "", "" }) { Tag = di.Parent.FullName });
					List<DirectoryInfo> dirs = new List<DirectoryInfo>(di.GetDirectories());
					dirs.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
					foreach (DirectoryInfo d in dirs)
						lvFiles.Items.Add(new ListViewItem(new string[] { "[" + d.Name + "]", "", d.LastWriteTime.ToString() }) { Tag = d.FullName });
					List<FileInfo> files = new List<FileInfo>(di.GetFiles());
					files.Sort((a, b) => String.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
					Regex filter = cbFilter.SelectedIndex >= 0 ? patterns[cbFilter.SelectedIndex] : null;
					foreach (FileInfo f in files)
					{
						if (filter == null || filter.IsMatch(f.Name))
							lvFiles.Items.Add(new ListViewItem(new string[] { f.Name, ((f.Length + 1023) / 1024) + " KB", f.LastWriteTime.ToString() }) { Tag = f });
					}
				}
				catch (Exception)
				{
				}
				lvFiles.EndUpdate();
				if (EventFolderNameChanged != null)
					EventFolderNameChanged(form, dir);
			};

			// A folder is entered, a file (or typed path) accepted after the checks and the closing event.
			Action accept = delegate ()
			{
				string path = tbPath.Text.Trim();
				if (!Path.IsPathRooted(path))
					path = Path.Combine(curDir, path);
				if (Directory.Exists(path))
				{
					fill(Path.GetFullPath(path));
					return;
				}
				if (FileDlgCheckFileExists && !File.Exists(path))
				{
					MessageBox.Show(form, path + "\nFile not found.", FileDlgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				CancelEventArgs ce = new CancelEventArgs();
				if (EventClosingDialog != null)
					EventClosingDialog(this, ce);
				if (ce.Cancel)
					return;
				msDialog.FileName = path;
				form.DialogResult = DialogResult.OK;
			};

			lvFiles.View = FileDlgDefaultViewMode == Win32Types.FolderViewMode.Details ? View.Details : View.List;
			lvFiles.Columns.Add("Name", 250);
			lvFiles.Columns.Add("Size", 70, HorizontalAlignment.Right);
			lvFiles.Columns.Add("Modified", 140);
			lvFiles.Dock = DockStyle.Fill;
			lvFiles.FullRowSelect = true;
			lvFiles.MultiSelect = false;
			lvFiles.HideSelection = false;
			lvFiles.SelectedIndexChanged += delegate
			{
				if (lvFiles.SelectedItems.Count == 1 && lvFiles.SelectedItems[0].Tag is FileInfo)
				{
					string file = ((FileInfo)lvFiles.SelectedItems[0].Tag).FullName;
					tbPath.Text = file;
					if (EventFileNameChanged != null)
						EventFileNameChanged(form, file);
				}
			};
			lvFiles.ItemActivate += delegate
			{
				object tag = lvFiles.SelectedItems.Count == 1 ? lvFiles.SelectedItems[0].Tag : null;
				if (tag is string)
					fill((string)tag);
				else if (tag is FileInfo)
					accept();
			};

			tbPath.Dock = DockStyle.Top;
			tbPath.KeyDown += delegate (object s, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
				{
					e.SuppressKeyPress = true;
					accept();
				}
			};

			cbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			cbFilter.SetBounds(8, 8, 300, 21);
			if (cbFilter.Items.Count > 0)
				cbFilter.SelectedIndex = Math.Max(0, Math.Min(FileDlgFilterIndex - 1, cbFilter.Items.Count - 1));
			cbFilter.SelectedIndexChanged += delegate
			{
				FileDlgFilterIndex = cbFilter.SelectedIndex + 1;
				fill(curDir);
			};

			btnOk.Text = "OK";
			btnOk.Enabled = enableOkBtn;
			btnOk.SetBounds(320, 7, 80, 24);
			btnOk.Click += delegate { accept(); };
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(408, 7, 80, 24);
			pnlBottom.Height = 38;
			pnlBottom.Dock = DockStyle.Bottom;
			pnlBottom.Controls.AddRange(new Control[] { cbFilter, btnOk, btnCancel });

			// Docking goes in reverse order of adding: bottom row, this control, path box, list.
			this.Dock = DockStyle.Right;
			form.Controls.AddRange(new Control[] { lvFiles, tbPath, this, pnlBottom });
			form.Text = FileDlgCaption;
			form.ClientSize = new Size(500 + Width, Math.Max(380, Height + 64));
			form.StartPosition = FormStartPosition.CenterParent;
			form.CancelButton = btnCancel;
			form.MinimizeBox = false;
			form.ShowInTaskbar = false;
			form.Shown += delegate { fill(curDir); };

			DialogResult result = form.ShowDialog(owner);
			// Detached first, so disposing the window does not dispose this control.
			form.Controls.Remove(this);
			btnOk = null;
			form.Dispose();
			return result;
		}
	}
}
