/*
 * One heart rate sample of a heart rate log: its time and the rate in beats per minute.
 */
using System;

namespace IXRIMEX
{
	public class HeartRateElem
	{
		public DateTime time;
		public int heartRate;

		public HeartRateElem(DateTime time, int heartRate)
		{
			this.time = time;
			this.heartRate = heartRate;
		}
	}
}
