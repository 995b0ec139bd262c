/*
 * Starts the program: it reads the settings from the user's application-data folder before the
 * main window is built (its constructor reads the language), runs the main window and saves the
 * settings on exit.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace IXRIMEX
{
	static class Program
	{
		public const string versionNumber = "1.0.0";
		public const string versionDate = "2025-02-28";

		[STAThread]
		static void Main()
		{
			string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "IXRIMEX");
			Directory.CreateDirectory(dir);
			OptionManager.ConfigFile = Path.Combine(dir, "IXRIMEX.xml");
			OptionManager.ReadFrom();

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// An exception escaping an event handler shows the framework's dialog, as .NET does
			// by default; Mono would end Application.Run instead.
			Application.ThreadException += (sender, e) =>
			{
				using (ThreadExceptionDialog dlg = new ThreadExceptionDialog(e.Exception))
					if (dlg.ShowDialog() == DialogResult.Abort)
						Application.Exit();
			};
			Application.Run(new MainForm());

			OptionManager.SaveTo();
		}
	}
}
