/*
 * Stands for the iTravel track files (*.itm) in the open dialog. Neither the program nor any
 * public description tells their layout, so Decode reports that the format is not supported and
 * returns null instead of guessing one.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX
{
	public class FileITM
	{
		private static readonly Type cls = typeof(FileITM);

		public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
		{
			errors = new List<string>();
			warnings = new List<string>();
			errors.Add(Lang.LocStr(cls, "ITM format not supported", "ITM format not supported"));
			return null;
		}
	}
}
