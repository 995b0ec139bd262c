/*
 * The columns a track point can be shown or exported in. The declaration order is the default
 * column order, and the names are stored in the options, so both stay as they are.
 */
namespace IXRIMEX
{
	public enum TrackColType
	{
		Index,
		Waypoint,
		Pause,
		DateTime,
		Date,
		Time,
		Latitude,
		N_S,
		Longitude,
		E_W,
		Altitude,
		BaroAlt,
		TimeDeltaRel,
		DistRel,
		DistAbs,
		SpeedRel,
		SpeedOrig,
		AccRel,
		DistVert,
		SpeedVert,
		AccVert,
		Course,
		Slope,
		Temperature,
		Pressure,
		HeartRate,
		Name,
		FixMode,
		SatsInView,
		SatsInUse,
		SatsUsed,
		PDOP,
		HDOP,
		VDOP,
		Geoid,
		UNDEF
	}
}
