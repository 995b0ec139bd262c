/*
 * Settings read from and written to the logger: the user log settings (registers @AL,6,n), the
 * receiver's SBAS configuration (UBX CFG-SBAS) and navigation engine settings (UBX CFG-NAV2), and
 * the result of decoding a POI slot.
 */
using System;

namespace IXRIMEX
{
	/// <summary>
	/// User log settings, one field per register @AL,6,n: mode (1), speedMin (2), speedMax (3),
	/// degrees of heading change (4), the speed bands speedLow/Mid/High (5-7), the interval per band
	/// timeMinLow/LowMid/MidHigh/HighMax (9-12), the fixed interval in seconds (13) and in meters (14).
	/// </summary>
	public class UserLogSettings
	{
		public int mode;
		public int speedMin;
		public int speedMax;
		public int degrees;
		public int speedLow;
		public int speedMid;
		public int speedHigh;
		public int timeMinLow;
		public int timeLowMid;
		public int timeMidHigh;
		public int timeHighMax;
		public int seconds;
		public int meters;
	}

	/// <summary>
	/// SBAS satellites to search, one bit per PRN 120..151 (bit n = PRN 120+n); none set = all.
	/// </summary>
	[Flags]
	public enum SBAS_Prn : uint
	{
		Auto = 0
	}

	/// <summary>
	/// SBAS configuration (UBX CFG-SBAS).
	/// </summary>
	public class SBAS_Config
	{
		public bool sbasEnabled;
		public bool useDataInTestMode;
		public bool useGEOs;
		public bool useDifferentialCorrections;
		public bool useIntegrityInformation;
		public int sbasChannels;
		public SBAS_Prn scanmode;
	}

	/// <summary>
	/// Navigation engine settings (UBX CFG-NAV2). platform and fixMode are the values one below
	/// those on the wire.
	/// </summary>
	public class NAV2_Config
	{
		public int platform;
		public int minSVInitial;
		public int minSVs;
		public int maxSVs;
		public int fixMode;
		/// <summary>m</summary>
		public double fixedAltitude;
		public int minCN0Initial;
		public int minCN0After;
		public int minELE;
		public int dgpsto;
		public int maxDR;
		public bool raimCheck;
		public bool almanachNav;
		public double pdop;
		public double tdop;
		public int pacc;
		public int tacc;
		public int staticThres;
	}

	/// <summary>
	/// Result of decoding a POI line: a valid POI, a line to ignore, or an error.
	/// </summary>
	public enum PoiDecodeResult
	{
		Valid,
		Ignore,
		Error
	}
}
