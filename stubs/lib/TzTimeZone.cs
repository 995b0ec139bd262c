/*
 * Stands in for PublicDomain.TzTimeZone, the time zone class of the PublicDomain library, which
 * no package serves. Only what Utils.cs calls is here: GetTimeZone(ianaId) and ToLocalTime(utc).
 * Both hand on to TimeZoneInfo, which resolves IANA ids (e.g. "Europe/Zurich") from the system
 * zoneinfo under Mono; an unknown id throws, as the caller expects.
 */
using System;

namespace PublicDomain
{
	public class TzTimeZone
	{
		private readonly TimeZoneInfo zone;

		private TzTimeZone(TimeZoneInfo zone)
		{
			this.zone = zone;
		}

		public static TzTimeZone GetTimeZone(string ianaId)
		{
			return new TzTimeZone(TimeZoneInfo.FindSystemTimeZoneById(ianaId));
		}

		/// <summary>
		/// Local time of the zone at the given UTC time, daylight saving included. The Kind of the
		/// argument is ignored (ConvertTimeFromUtc refuses Kind Local).
		/// </summary>
		public DateTime ToLocalTime(DateTime utc)
		{
			return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), zone);
		}
	}
}
