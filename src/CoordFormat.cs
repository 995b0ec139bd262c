/*
 * Names the formats a coordinate can be shown in. Each format is one shared instance, so combo
 * boxes find a selected item by reference and a cast from object gives back the same instance.
 * The option name is the stable text stored in the options; the display text is what combo boxes
 * show.
 */
using System;

namespace IXRIMEX
{
	/// <summary>
	/// Format of a coordinate: degrees/minutes/seconds, degrees/minutes, degrees, a plain decimal
	/// number without degree sign, UTM or MGRS.
	/// </summary>
	public sealed class CoordFormat
	{
		public static readonly CoordFormat DegMinSec = new CoordFormat("DegMinSec", "DD°MM'SS.s\"");
		public static readonly CoordFormat DegMin = new CoordFormat("DegMin", "DD°MM.mmm'");
		public static readonly CoordFormat Deg = new CoordFormat("Deg", "DD.ddddd°");
		public static readonly CoordFormat Decimal = new CoordFormat("Decimal", "DD.ddddd");
		public static readonly CoordFormat UTM = new CoordFormat("UTM", "UTM");
		public static readonly CoordFormat MGRS = new CoordFormat("MGRS", "MGRS");

		private static readonly CoordFormat[] all = { DegMinSec, DegMin, Deg, Decimal, UTM, MGRS };

		private readonly string optionName;
		private readonly string text;

		private CoordFormat(string optionName, string text)
		{
			this.optionName = optionName;
			this.text = text;
		}

		/// <summary>
		/// Finds the format stored under the given option name, ignoring case. An empty or unknown
		/// name gives Deg.
		/// </summary>
		public static CoordFormat FromOptionName(string name)
		{
			foreach (CoordFormat f in all) {
				if (string.Equals(f.optionName, name, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return Deg;
		}

		public string ToOptionName()
		{
			return optionName;
		}

		public override string ToString()
		{
			return text;
		}
	}

	/// <summary>
	/// Options for formatting a coordinate; HtmlChars writes the degree, minute and second marks
	/// as HTML entities.
	/// </summary>
	[Flags]
	public enum CoordFormatOpts
	{
		None = 0,
		HtmlChars = 1
	}

	/// <summary>
	/// The form in which a Coord was given, and so the parts it keeps exactly.
	/// </summary>
	public enum CoordSource
	{
		Deg = 0,
		DegMin,
		DegMinSec
	}

	/// <summary>
	/// The form in which a Position was given: latitude/longitude (the default) or UTM.
	/// </summary>
	public enum PositionSource
	{
		LatLng = 0,
		UTM
	}
}
