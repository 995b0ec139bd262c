/*
 * The debug console: WriteLine may be called from any thread, also from the serial thread while it
 * holds a lock, so it only queues the line and never waits. A timer of the open console window
 * moves the queued lines into its text box. The last maxLines lines are kept.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class FormConsole : Form
	{
		private const int maxLines = 5000;
		private static readonly object lockObj = new object();
		private static readonly Queue<string> lines = new Queue<string>();
		private static int newLines;
		private static FormConsole console;

		private TextBox tbText;
		private Timer timer;

		private FormConsole()
		{
			tbText = new TextBox();
			tbText.Multiline = true;
			tbText.ReadOnly = true;
			tbText.ScrollBars = ScrollBars.Both;
			tbText.WordWrap = false;
			tbText.Dock = DockStyle.Fill;
			tbText.Font = new Font(FontFamily.GenericMonospace, 9);
			Controls.Add(tbText);
			Text = Lang.LocStr(typeof(FormConsole), "Console", "Console");
			ClientSize = new Size(700, 400);
			timer = new Timer();
			timer.Interval = 250;
			timer.Tick += (s, e) => ShowLines(false);
			timer.Start();
			FormClosed += (s, e) => { timer.Stop(); console = null; };
			ShowLines(true);
		}

		/// <summary>
		/// Queues one line; it returns at once.
		/// </summary>
		public static void WriteLine(string format, params object[] args)
		{
			string line = DateTime.Now.ToString("HH:mm:ss.fff ") + (args.Length > 0 ? string.Format(format, args) : format);
			lock (lockObj) {
				lines.Enqueue(line);
				if (lines.Count > maxLines)
					lines.Dequeue();
				newLines++;
			}
		}

		/// <summary>
		/// Shows the console window with the lines written so far, or brings it to the front.
		/// </summary>
		public static void ShowConsole()
		{
			if (console == null)
				console = new FormConsole();
			console.Show();
			console.Activate();
		}

		private void ShowLines(bool all)
		{
			string[] text;
			lock (lockObj) {
				if (!all && newLines == 0)
					return;
				int n = all ? lines.Count : Math.Min(newLines, lines.Count);
				text = new List<string>(lines).GetRange(lines.Count - n, n).ToArray();
				newLines = 0;
			}
			if (tbText.TextLength > 1000000)
				tbText.Clear();
			tbText.AppendText(string.Join(Environment.NewLine, text) + Environment.NewLine);
		}
	}
}
