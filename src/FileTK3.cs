/*
 * Reads and writes the third header variant, whose body holds only waypoint records. Encode writes
 * a 1024-byte header of fixed-offset fields and then the track's waypoints through the base class.
 * GetHeader reads the same offsets back, and Decode turns the body into a single track with
 * TrackDecode. Decode then attaches the header's comment, time zone, export time and device
 * fields. GetWaypoints and GetInfo build on Decode and GetHeader and return null on any failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace IXRIMEX {
	public class FileTK3 : FileTK {

		// ASCII string "EvmetixLogTk3"
		public const string MagicString = "EvmetixLogTk3";
		/// <summary>
		/// Header layout: the magic occupies 0-15; log, sw and hw version floats sit at 16, 20 and
		/// 24; the flash ID is at 28; the name at 30, maker at 50 and serial at 70. The export time
		/// is at 110, the UTF-16 comment at 130-429 and the time zone at 430-432. The first and
		/// last waypoint times are at 433 and 463, the waypoint count at 493, and zero padding runs
		/// from 497 to 1023.
		/// </summary>
		public const int HeaderLength = 1024;

		// Parse the cookie bytes
		public static bool MagicOK(byte[] buf) {
			// Reads at most 16 bytes up to the first zero, so the buffer needs 16 bytes unless a
			// zero comes earlier; shorter input throws.
			string s = GetAsciiString(buf, 0, 16);
			return MagicString.Equals(s);
		}

		// Encode an entire file
		public static byte[] Encode(TrackSet ts, int idx) {

			// Invalid index
			if (ts.Count <= 0 || idx >= ts.Count)
				return null;

			Track track = ts[idx];

			// A track without waypoints yields null rather than a header-only file.
			if (track.WaypointCount <= 0)
				return null;
							
			// Sized for the header plus WaypointCount records. If more points carry IsWaypoint
			// than WaypointCount, TrackEncodePoi runs past the end and CopyFromTo throws.
			byte[] fileData = new byte[HeaderLength + track.WaypointCount * trackPointBytes];	// Save a followup realloc
			long p = 0;

			// Header

			// Cookie
			CopyFromTo(CopyFillBytes(MagicString, (byte)0, 16), fileData, ref p);
			// Log ver, this is set to 2.0 when version is blank
			CopyFromTo(BitConverter.GetBytes(
				Convert.ToSingle(track.LogVersion == "" ? "2.0" : track.LogVersion, CultureInfo.InvariantCulture)), fileData, ref p);

			// sw and hw versions are obsolete in TK3
			CopyFromTo(BitConverter.GetBytes(Convert.ToSingle(0)), fileData, ref p);
			CopyFromTo(BitConverter.GetBytes(Convert.ToSingle(0)), fileData, ref p);
			// FlashID: FFFF if it is none
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt16(
				track.FlashID == "" ? "FFFF" : track.FlashID, 16)), fileData, ref p);
			// Name
			CopyFromTo(CopyFillBytes(track.DeviceName, (byte)0, 20), fileData, ref p);
			// Manufacturer
			CopyFromTo(CopyFillBytes(track.DeviceInfo, (byte)0, 20), fileData, ref p);
			// Serial
			CopyFromTo(CopyFillBytes(track.DeviceSerial, (byte)0, 40), fileData, ref p);
			// Export time
			CopyFromTo(CopyFillBytes(track.ExportTime.ToString("yyyy_MM_dd_HH:mm:ss", CultureInfo.InvariantCulture), (byte)0, 20), fileData, ref p);
			// Comment
			CopyFromTo(CopyFillBytes(UnicodeEncode(track.Comment, 300), (byte)0, 300), fileData, ref p);

			// Time zone
			fileData[p++] = (byte)(track.TimeZoneOffset.TotalHours < 0 ? 255 : 1);
			// The sign byte is 1 for zero or positive offsets and 255 for negative ones; a +5:30
			// offset is written as bytes 1, 5, 30.
			fileData[p++] = (byte)Math.Abs(track.TimeZoneOffset.Hours);
			fileData[p++] = (byte)Math.Abs(track.TimeZoneOffset.Minutes);

			// First waypoint time
			CopyFromTo(CopyFillBytes(LocalTimeString(track.FirstWaypointTime, track.TimeZoneOffset), (byte)0, 30), fileData, ref p);

			// Last waypoint time
			CopyFromTo(CopyFillBytes(LocalTimeString(track.LastWaypointTime, track.TimeZoneOffset), (byte)0, 30), fileData, ref p);

			// Number of waypoints
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt32(track.WaypointCount)), fileData, ref p);

			// Padding
			CopyFromTo(FillBytes(0, 527), fileData, ref p);

			// Write only waypoints to the data buffer
			TrackEncodePoi(track, fileData, ref p);
			
			return fileData;
		}

		// This function encodes one track into TK3
		public static bool Encode(Stream fs, TrackSet ts, int trIdx) {

			// Null from the buffer encoder covers an index past the end or a track without
			// waypoints; nothing is written in either case.
			byte[] buf = Encode(ts, trIdx);
			if (buf == null)
				return false;

			// Writes the whole file in one call; stream errors propagate to the caller.
			fs.Write(buf, 0, buf.Length);
			return true;
		}

		// Decode the header
		private static bool GetHeader(byte[] buf, out TK3_Header header) {

			header = new TK3_Header();

			string cookie = GetAsciiString(buf, 0, 16);

			if (!MagicString.Equals(cookie))
				return false;

			// The length is checked after the magic, so a short buffer is rejected before any
			// fixed offset up to 496 is read.
			if (buf.Length < HeaderLength)
				return false;

			// Versions are stored as floats and shown with one decimal in invariant culture, so 2
			// reads back as "2.0". The flash ID becomes four uppercase hex digits, the form Encode
			// parses back with base 16.
			header.logVersion = BitConverter.ToSingle(buf, 16).ToString("0.0", CultureInfo.InvariantCulture);
			header.swVersion = BitConverter.ToSingle(buf, 20).ToString("0.0", CultureInfo.InvariantCulture);
			header.hwVersion = BitConverter.ToSingle(buf, 24).ToString("0.0", CultureInfo.InvariantCulture);
			header.flashID = BitConverter.ToUInt16(buf, 28).ToString("X4", CultureInfo.InvariantCulture);
			header.deviceName = GetAsciiString(buf, 30, 20);
			header.deviceInfo = GetAsciiString(buf, 50, 20);
			header.deviceSerial = GetAsciiString(buf, 70, 40);

			// Export time
			string exportTimeStr = GetAsciiString(buf, 110, 20);
			// The 19-character export time is parsed as local time. A malformed string throws, and
			// only the stream and file entry points catch it.
			header.exportTime = DateTime.ParseExact(exportTimeStr, "yyyy'_'MM'_'dd_HH':'mm':'ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);

			// Comment
			header.comment = UnicodeDecode(buf, 130, 300);

			// Time zone offset and its signum: S nn mm
			//							        | |  |
			//							   sign | min

			// Sign
			byte tzSigNum = buf[430];
			// Hour
			byte tzHour = buf[431];
			byte tzMin = buf[432];

			// Any sign byte other than 1 gives a negative hour count; bytes 1, 5, 30 give +5:30.
			header.timeZoneOffset = new TimeSpan(0,
				(tzSigNum == 1 ? 1 : -1) * tzHour, (tzSigNum == 1 ? 1 : -1) * (int)tzMin, 0);

			// First waypoint time
			string firstWaypointTimeStr = GetAsciiString(buf, 433, 30);
			// Underscores are turned into dashes before parsing, so either date separator is
			// accepted, and AdjustToUniversal applies the trailing offset to give UTC. The text is
			// 26 characters: 20 for the timestamp with Z and 6 for an offset such as +05:30,
			// within the 30-byte field.
			firstWaypointTimeStr = firstWaypointTimeStr.Replace('_', '-');
			header.firstWaypointTime = DateTime.ParseExact(firstWaypointTimeStr,
				"yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'zzz", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// Last waypoint time
			string lastWaypointTimeStr = GetAsciiString(buf, 463, 30);
			lastWaypointTimeStr = lastWaypointTimeStr.Replace('_', '-');
			header.lastWaypointTime = DateTime.ParseExact(lastWaypointTimeStr,
				"yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'zzz", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// Number of waypoints
			header.waypointCount = BitConverter.ToUInt32(buf, 493);

			return true;
		}


		// Full file decode routine

		// Decode a file buffer, set pressure and temperature values
		public static TrackSet Decode(byte[] buf) {

			TK3_Header header;
			if (!GetHeader(buf, out header))
				return null;

			// Create a DeviceInfo struct
			DeviceInfo devInfo = new DeviceInfo();

			devInfo.logVersion = header.logVersion;
			devInfo.swVersion = header.swVersion;
			devInfo.hwVersion = header.hwVersion;
			devInfo.flashID = header.flashID;

			devInfo.name = header.deviceName;
			devInfo.info = header.deviceInfo;
			devInfo.serial = header.deviceSerial;

			// Decode points (routine in base class)
			TrackSet trackSet = TrackDecode(buf, HeaderLength, buf.Length - HeaderLength, devInfo, true);

			if (trackSet == null)
				return null;

            // Every track gets the header's comment and time zone; with onlyOneTrack set there is
            // at most one.
            for (int i = 0; i < trackSet.Count; ++i) {
                trackSet[i].Comment = header.comment;
                trackSet[i].TimeZoneOffset = header.timeZoneOffset;
            }

			// Use some extra data from the header that TrackDecode may not decode
			trackSet.Format = TrackFormat.TK3;
			// Save export time. This is ususally the epoch that all time in the file is measured against
			trackSet.ExportTime = header.exportTime;
			// Save a copy of DeviceInfo struct
			trackSet.DeviceInfo = devInfo;
			return trackSet;
		}

		// Decode a stream into a TrackSet
		public static TrackSet Decode(Stream stream) {

			try {
				// Needs a seekable stream; any read or header-parse exception yields null.
				long fileLength = stream.Length;
				byte[] buf = new byte[fileLength];

				// Read whole file into memory buffer
				Utils.ReadWholeArray(stream, buf);

				return Decode(buf);

			} catch {}

			return null;
		}

		// Get a list of TKPois from the TK3 file
		public static List<TKPoi> GetWaypoints(Stream stream) {

			List<TKPoi> wpts = new List<TKPoi>();

			try {
				TrackSet trackSet = Decode(stream);
				// A header-only file decodes to an empty TrackSet, so this returns null rather
				// than an empty list.
				if (trackSet == null || trackSet.Count == 0)
					return null;

				// Should have only one track
				foreach (TrackPoint tp in trackSet[0]) {

					// Every point becomes a waypoint without checking IsWaypoint, since the body
					// Encode writes holds only flagged records. Names count from zero: Waypoint 0,
					// Waypoint 1, and so on.
					TKPoi wpt = new TKPoi();
					wpt.pos = tp.Pos;
					wpt.altitude = tp.Altitude;
					wpt.name = "Waypoint " + wpts.Count.ToString();
					wpt.symbol = 0;

					wpts.Add(wpt);
				}

				return wpts;

			} catch {}
			return null;
		}

		// Get info of the entire TK file
        public static TrackFileInfo GetInfo(string filename) {

            TrackFileInfo tfi = new TrackFileInfo();
			TK3_Header header;

			try {

				using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read)) {
					long len = fs.Length;
					byte[] buf = new byte[len];

					Utils.ReadWholeArray(fs, buf);

					// A wrong magic or a file shorter than the header returns null; parse
					// exceptions go to the catch.
					if (!GetHeader(buf, out header))
						return null;
				}

				tfi.trackCount = 1;
				tfi.fileType = "EvmeTix TK3 File";
				// The waypoint totals come from the header count, not from the records, and the
				// first waypoint time serves as the track start.
				tfi.waypoints = (int)header.waypointCount;

				TrackInfo track = new TrackInfo();
				track.startTime = header.firstWaypointTime;
				track.comment = header.comment;
				track.waypoints = (int)header.waypointCount;

				tfi.trackInfo.Add(track);
			}
			catch {

				return null;
			}

			return tfi;
		}

		/// <summary>
		/// Holds the header fields GetHeader parses, with versions and flash ID kept as text.
		/// </summary>
		public struct TK3_Header {
			public string logVersion;
			public string swVersion;
			public string hwVersion;
			public string flashID;
			public UInt16 dataLength;

			public string deviceName;
			public string deviceInfo;
			public string deviceSerial;

			public DateTime exportTime;
			public string comment;

			public TimeSpan timeZoneOffset;

			// Local times in UTC
			public DateTime firstWaypointTime;
			public DateTime lastWaypointTime;

			// Number of waypoints
			public UInt32 waypointCount;
		}
	}
}
