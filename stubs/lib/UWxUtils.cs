/*
 * Stands in for UAV.UWxUtils, a weather formula library (station to sea level pressure) that no
 * package serves. Only StationToSeaLevelPressure, called by Track.cs, is here. It is the inverse
 * of the barometric formula of Track.CalcBaroAlt, h = (1 - (p / p0)^0.19) / 2.2558e-5, so the
 * reference point gets a barometric altitude equal to its GPS altitude. The temperature and
 * humidity arguments are not used by that formula.
 */
using System;

namespace UAV
{
	public static class UWxUtils
	{
		/// <summary>
		/// Sea level pressure in the unit of pressureHPa, e.g. 900 hPa at 1000 m gives about
		/// 1014.8 hPa.
		/// </summary>
		public static double StationToSeaLevelPressure(double pressureHPa, double elevationM, double currentTempC, double meanTempC, double humidity)
		{
			return pressureHPa * Math.Pow(1.0 - 2.2558e-05 * elevationM, -1.0 / 0.19);
		}
	}
}
