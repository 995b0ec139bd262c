/*
 * The track file formats the open dialog of the track tool offers, in the order of its filter list;
 * GPSBABEL stands for every entry converted by an external GPSBabel definition.
 */
namespace IXRIMEX
{
	public enum TrackFileFormat
	{
		TK,
		GPX,
		NMEA,
		CSV,
		MTK,
		GNAV_TRL,
		ITRAVEL_ITM,
		MAGICMAPS_IK3D,
		NAVILINK_SBN,
		NAVILINK_SBP,
		SKYTRAQ,
		GARMIN_ADM,
		GPSBABEL
	}
}
