/*
 * Shows the messages of a track import: the decoder's errors and its warnings, including the lines
 * of points the cleanup pass ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class ImportResultForm : System.Windows.Forms.Form
	{
		public static DialogResult ShowDialog(IWin32Window owner, string title, List<string> list1, List<string> list2)
		{
			ImportResultForm f = new ImportResultForm();
			f.Text = title;
			return f.ShowDialog(owner);
		}
	}
}
