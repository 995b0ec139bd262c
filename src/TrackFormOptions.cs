/*
 * Options of the track tool.
 */
using System;
using System.Windows.Forms;

namespace IXRIMEX
{
	public class TrackFormOptions : System.Windows.Forms.Form
	{
		public TrackFormOpts TrackFormOpts()
		{
			TrackStatOpts o = new TrackStatOpts(true);
			o.FromOptions(OptionManager.Opts());
			return new TrackFormOpts(o);
		}
	}
}
