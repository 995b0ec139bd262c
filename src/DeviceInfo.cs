/*
 * Plain container for a logger's identification strings and log memory figures, with no logic;
 * fields start null or zero.
 */
namespace IXRIMEX
{
	// info data
	public class DeviceInfo
	{
		public string name;
		public string info;
		public string serial;
		public string flashID;
		public string logVersion;
		public string hwVersion;
		public string swVersion;

		public int logStart;
		public int logEnd;
		public int logAreaStart;
		public int logAreaEnd;
		public int logCapacity;
		public int logUsed;

		public DeviceInfo()
		{
		}
	}
}
