/*
 * Shows one received sentence in its own window. The window holds the same entry object as the
 * tree node it was opened from, so each Display call, made by the main window's one-second timer,
 * shows the latest data of that sentence.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class NmeaDetailForm : Form
	{
		private NmeaRMC nmeaRMC;
		private MainForm.TvNmeaEntry entry;

		public NmeaDetailForm(MainForm.TvNmeaEntry entry)
		{
			InitializeComponent();

			this.entry = entry;
			Text = entry.name;
			// A new window has not shown the entry yet, so the first render fits the columns.
			entry.displayed = false;
			Display();
		}

		private void InitializeComponent()
		{
			nmeaRMC = new NmeaRMC();
			SuspendLayout();
			// 
			// nmeaRMC
			// 
			nmeaRMC.Dock = DockStyle.Fill;
			nmeaRMC.Name = "nmeaRMC";
			// 
			// NmeaDetailForm
			// 
			ClientSize = new Size(520, 360);
			Controls.Add(nmeaRMC);
			Name = "NmeaDetailForm";
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		/// <summary>
		/// Renders the entry as it is now.
		/// </summary>
		public void Display()
		{
			nmeaRMC.Display(entry);
		}
	}
}
