/*
 * The receiver's latest position, altitude and dilutions of precision, as the main window last
 * read them from the NMEA stream.
 */
namespace IXRIMEX
{
	public static class CurrentValues
	{
		public static Position Pos = new Position(0.0, 0.0);
		public static double Altitude;
		public static double Hdop;
		public static double Pdop;
		public static double Vdop;
	}
}
