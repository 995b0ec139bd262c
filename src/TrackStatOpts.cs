/*
 * Options of a track statistic: how altitude gain and loss are sampled (per point, on a time grid
 * or on a distance grid, counting only changes of at least altThreshold metres) and when slow
 * points count as a pause. They are kept in the options under the section "TrackStat".
 */
using System;

namespace IXRIMEX
{
	/// <summary>
	/// Sampling of the altitude for gain and loss: each point, a time grid or a distance grid.
	/// </summary>
	public enum TrackStatGridMode
	{
		EachPoint,
		TimeGrid,
		DistGrid
	}

	public class TrackStatOpts
	{
		private const string section = "TrackStat";

		public TrackStatGridMode gridMode;
		public bool useEachPoint;
		/// <summary>altitude change in m that counts</summary>
		public double altThreshold;
		/// <summary>time grid in s</summary>
		public double timeGrid;
		/// <summary>distance grid in m</summary>
		public double distGrid;
		/// <summary>speed in km/h at or below which a point does not move</summary>
		public double pauseSpeed;
		/// <summary>minutes without moving that make a pause</summary>
		public double pauseMinutes;

		/// <summary>
		/// Creates the options; with setDefaults the default values are set.
		/// </summary>
		public TrackStatOpts(bool setDefaults)
		{
			if (setDefaults) {
				gridMode = TrackStatGridMode.EachPoint;
				useEachPoint = false;
				altThreshold = 5;
				timeGrid = 30;
				distGrid = 50;
				pauseSpeed = 1.0;
				pauseMinutes = 2.0;
			}
		}

		/// <summary>
		/// Reads the options; missing entries keep the current values.
		/// </summary>
		public void FromOptions(OptionManager om)
		{
			gridMode = (TrackStatGridMode)om.GetValueEnum(section, "GridMode", typeof(TrackStatGridMode), gridMode);
			useEachPoint = om.GetValue(section, "UseEachPoint", useEachPoint);
			altThreshold = om.GetValue(section, "AltThreshold", altThreshold);
			timeGrid = om.GetValue(section, "TimeGrid", timeGrid);
			distGrid = om.GetValue(section, "DistGrid", distGrid);
			pauseSpeed = om.GetValue(section, "PauseSpeed", pauseSpeed);
			pauseMinutes = om.GetValue(section, "PauseMinutes", pauseMinutes);
		}

		/// <summary>
		/// Stores the options.
		/// </summary>
		public void ToOptions(OptionManager om)
		{
			om.SetValue(section, "GridMode", gridMode.ToString());
			om.SetValue(section, "UseEachPoint", useEachPoint);
			om.SetValue(section, "AltThreshold", altThreshold);
			om.SetValue(section, "TimeGrid", timeGrid);
			om.SetValue(section, "DistGrid", distGrid);
			om.SetValue(section, "PauseSpeed", pauseSpeed);
			om.SetValue(section, "PauseMinutes", pauseMinutes);
		}
	}
}
