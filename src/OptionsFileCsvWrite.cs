/*
 * Options of the CSV writer.
 */
using System;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class OptionsFileCsvWrite : System.Windows.Forms.Form
	{
		private FileCSVOptions options = FileCSVOptions.GetOptions();

		public FileCSVOptions Options {
			get { return options; }
			set { options = value; }
		}
	}
}
