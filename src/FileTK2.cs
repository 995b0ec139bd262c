/*
 * Reads and writes the second header variant, which stores one full track behind a 1024-byte
 * header carrying track totals. Encode lays out the header at fixed offsets and appends every
 * point with TrackEncode. GetHeader reads those offsets back, and Decode turns the body into one
 * track and copies the header's comment, time zone, export time and device fields onto it.
 * GetWaypoints filters the decoded points by their waypoint flag, and GetInfo reports header data
 * only.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;

namespace IXRIMEX {
	public class FileTK2 : FileTK {

		// ASCII string "EvmetixLogTk2"
		public const string MagicString = "EvmetixLogTk2";
		/// <summary>
		/// Up to byte 432 the layout matches the third variant. After that come the start time at
		/// 433-459, the point count at 460, the duration at 464, the distance at 468, the waypoint
		/// count at 472, and zero padding at 476-1023. Duration and distance go through Convert,
		/// which rounds to nearest, so 3599.6 seconds is stored as 3600.
		/// </summary>
		public const int HeaderLength = 1024;

		// Parse the cookie bytes
		public static bool MagicOK(byte[] buf) {
			string s = GetAsciiString(buf, 0, 16);
			return MagicString.Equals(s);
		}

		// Encode an entire file
		public static byte[] Encode(TrackSet ts, int idx) {

			// Invalid index
			if (ts.Count <= 0 || idx >= ts.Count)
				return null;

			Track track = ts[idx];

			// Holds exactly the header plus one 16-byte record per point, so TrackEncode fills it
			// to the end; 100 points give 1024 + 1600 = 2624 bytes.
			byte[] fileData = new byte[HeaderLength + track.Count * trackPointBytes];	// Save a followup realloc
			long p = 0;

			// Header

			// Cookie
			CopyFromTo(CopyFillBytes(MagicString, (byte)0, 16), fileData, ref p);

			// Log ver, this is set to 2.0 when version is blank
			CopyFromTo(BitConverter.GetBytes(
				Convert.ToSingle(track.LogVersion == "" ? "2.0" : track.LogVersion, CultureInfo.InvariantCulture)), fileData, ref p);

			// sw and hw versions are obsolete in TK2
			CopyFromTo(BitConverter.GetBytes(Convert.ToSingle(0)), fileData, ref p);
			CopyFromTo(BitConverter.GetBytes(Convert.ToSingle(0)), fileData, ref p);	// HW
			// FlashID: FFFF if it is ""
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt16(
				track.FlashID == "" ? "FFFF" : track.FlashID, 16)), fileData, ref p);

			// Namez
			CopyFromTo(CopyFillBytes(track.DeviceName, (byte)0, 20), fileData, ref p);
			CopyFromTo(CopyFillBytes(track.DeviceInfo, (byte)0, 20), fileData, ref p);	// Manufacturer
			CopyFromTo(CopyFillBytes(track.DeviceSerial, (byte)0, 40), fileData, ref p);

			// Export time
			CopyFromTo(CopyFillBytes(track.ExportTime.ToString("yyyy_MM_dd_HH:mm:ss", CultureInfo.InvariantCulture), (byte)0, 20), fileData, ref p);

			// Comment
			CopyFromTo(CopyFillBytes(UnicodeEncode(track.Comment, 300), (byte)0, 300), fileData, ref p);

			// Time zone
			fileData[p++] = (byte)(track.TimeZoneOffset.TotalHours < 0 ? 255 : 1);
			// The sign byte is 1 for zero or positive offsets and 255 for negative ones; a +2:00
			// offset writes 1, 2, 0.
			fileData[p++] = (byte)(Math.Abs(track.TimeZoneOffset.Hours));
			fileData[p++] = (byte)(Math.Abs(track.TimeZoneOffset.Minutes));

			// Start time in local time, with the track's offset. The 26-character text fits the
			// 27-byte field with one zero byte left.
			CopyFromTo(CopyFillBytes(LocalTimeString(track.StartTime, track.TimeZoneOffset), (byte)0, 27), fileData, ref p);

			// NumPoints
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt32(track.Count)), fileData, ref p);

			// Duration
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt32(track.Duration.TotalSeconds)), fileData, ref p);

			// Distance
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt32(Math.Round(track.Distance))), fileData, ref p);

			// Number of waypoints
			CopyFromTo(BitConverter.GetBytes(Convert.ToUInt32(track.WaypointCount)), fileData, ref p);

			// Padding
			CopyFromTo(FillBytes(0, 548), fileData, ref p);

			// Track
			TrackEncode(track, fileData, ref p);
			
			// By here p equals the buffer length: 476 header bytes, 548 padding bytes, then 16 per
			// point.
			return fileData;
		}

		// This function encodes one track into TK2 
		public static bool Encode(Stream fs, TrackSet ts, int trIdx) {

			// Null means the index was past the end or the set was empty; the stream is left
			// untouched.
			byte[] buf = Encode(ts, trIdx);
			if (buf == null)
				return false;

			fs.Write(buf, 0, buf.Length);
			return true;
		}

		// Decode the header
		private static bool GetHeader(byte[] buf, out TK2_Header header) {

			header = new TK2_Header();

			string cookie = GetAsciiString(buf, 0, 16);

			if (!MagicString.Equals(cookie))
				return false;

			// The length check follows the magic check, so every fixed offset up to 475 read below
			// lies inside the buffer.
			if (buf.Length < HeaderLength)
				return false;

			// Versions are stored as floats and shown with one decimal in invariant culture. The
			// flash ID becomes four uppercase hex digits, which Encode parses back with base 16.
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

			// Any sign byte other than 1 is treated as negative; bytes 1, 2, 0 give +2:00.
			header.timeZoneOffset = new TimeSpan(0,
				(tzSigNum == 1 ? 1 : -1) * tzHour, (tzSigNum == 1 ? 1 : -1) * tzMin, 0);

			// First point time
			string firstPointTimeStr = GetAsciiString(buf, 433, 27);
			// Underscores become dashes so either date separator parses; the trailing offset is
			// then applied and the result is UTC.
			firstPointTimeStr = firstPointTimeStr.Replace('_', '-');
			header.firstPointTime = DateTime.ParseExact(firstPointTimeStr, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'zzz", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

			// Number of points
			header.numPoints = BitConverter.ToUInt32(buf, 460);

			// Duration
			header.duration = BitConverter.ToUInt32(buf, 464);

			// Distance
			header.distance = BitConverter.ToUInt32(buf, 468);

			// Number of waypoints
			header.numWaypoints = BitConverter.ToUInt32(buf, 472);

			return true;
		}


		// Full file decode routine

		// Decode a file buffer, set pressure and temperature values
		public static TrackSet Decode(byte[] buf) {

			TK2_Header header;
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

			// TK2 file only has one track

			// Use some extra data from the header that TrackDecode may not decode
			trackSet[0].Comment = header.comment;
			// Only the first track is updated, since onlyOneTrack puts every record in
			// trackSet[0].
			trackSet[0].TimeZoneOffset = header.timeZoneOffset;
			trackSet.Format = TrackFormat.TK2;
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

		// Get a list of TKPois from the TK2 file
		public static List<TKPoi> GetWaypoints(Stream stream) {

			List<TKPoi> wpts = new List<TKPoi>();

			try {
				TrackSet trackSet =  Decode(stream);
				// A header-only file decodes to an empty set, so this returns null.
				if (trackSet == null || trackSet.Count == 0)
					return null;

				// Should have only one track
				foreach (TrackPoint tp in trackSet[0]) {

					// Only flagged points are kept, because this body holds every track point;
					// names number the kept waypoints from 0.
					if (!tp.IsWaypoint) continue;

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
			TK2_Header header;

			try {

				using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read)) {
					long len = fs.Length;
					byte[] buf = new byte[len];

					Utils.ReadWholeArray(fs, buf);

					// Returns null for a wrong magic or a file shorter than 1024 bytes; parse
					// errors reach the catch.
					if (!GetHeader(buf, out header))
						return null;
				}

				tfi.trackCount = 1;
				tfi.fileType = "EvmeTix TK2 File";
				// Both waypoint totals are set to -1 here, while the start time comes from the
				// header's first point time.
				tfi.waypoints = -1;

				TrackInfo track = new TrackInfo();
				track.startTime = header.firstPointTime;
				track.comment = header.comment;
				track.waypoints = -1;

				tfi.trackInfo.Add(track);
			}
			catch {

				return null;
			}

			return tfi;
		}

		/// <summary>
		/// Holds the parsed header fields; the counts, duration and distance are kept as raw header
		/// values.
		/// </summary>
		public struct TK2_Header {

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
			public DateTime firstPointTime;

			public UInt32 numPoints;

			public UInt32 duration;
			public UInt32 distance;
			public UInt32 numWaypoints;
		}
	}
}
