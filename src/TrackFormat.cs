/*
 * The file or device format a track set was read from, and the ways a track's equal timestamps
 * can be corrected.
 */
namespace IXRIMEX
{
	/// <summary>
	/// Format a TrackSet came from; Unset until a decoder sets it. The names are shown to the user.
	/// </summary>
	public enum TrackFormat
	{
		Unset = 0,
		TK1,
		TK2,
		TK3,
		GPX,
		NMEA,
		CSV,
		MTK,
		ITM,
		GARMIN_ADM,
		GNAVTRL,
		IKT,
		SBN,
		SBP,
		SKYTRAQ
	}

	/// <summary>
	/// Correction of equal timestamps: False leaves them, True spreads each group over its second,
	/// First keeps the first point of each group and deletes the others.
	/// </summary>
	public enum TrackTsCorrection
	{
		False,
		True,
		First
	}
}
