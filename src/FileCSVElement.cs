/*
 * Holds one export column as a header text and format string, and converts to and from a two-item
 * string list.
 */
using System.Collections.Generic;

namespace IXRIMEX
{
	///
	/// Header+format element pair type
	///
	
	public struct FileCSVElement
	{
		public string header;
		public string format;		
				
		public FileCSVElement(string header, string format)
		{
			this.header = header;
			this.format = format;
		}
		
		/// <summary>
		/// Missing items become empty strings, so a one-item list gives an empty format. Extra
		/// items are ignored.
		/// </summary>
		public FileCSVElement (List<string> strList)
		{
			this.header = strList.Count > 0 ? strList[0] : "";
			this.format = strList.Count > 1 ? strList[1] : "";
		}
		
		/// <summary>
		/// Puts the header first, matching the list constructor so a round trip keeps both values.
		/// </summary>
		public List<string> ToStringList()
		{
			return new List<string>(new string[] { this.header, this.format } );
		}
	}
}
