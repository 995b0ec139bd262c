/*
 * Shared base for the three track file formats. It packs and unpacks the 16-byte point records,
 * provides padded ASCII and UTF-16 helpers for header fields, and picks a format decoder from the
 * magic string at the start of a file. Decoding reads the whole stream into memory and checks the
 * first 16 bytes against each subclass's magic in turn. The matching subclass parses its own
 * header and then calls TrackDecode on the bytes after it. Encoding runs the other way: a subclass
 * writes its header through CopyFromTo, which advances a shared position, and then TrackEncode or
 * TrackEncodePoi appends records at that position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;

namespace IXRIMEX {
	public class FileTK {

        /// <summary>
        /// Size of one point record: bytes 0-1 hold flags, 2-5 the packed time, 6-9 latitude, 10-13
        /// longitude and 14-15 altitude.
        /// </summary>
        internal const int trackPointBytes = 16;

		// Fill a byte array with a specified value
		internal static byte[] FillBytes(byte b, int len) {

			byte[] fb = new byte[len];

			for (int i = 0; i < len; ++i)
				fb[i] = b;

			return fb;
		}

		// Copy a string to a buffer, pad the rest with
		// specified value
		internal static byte[] CopyFillBytes(string s, byte b, int len) {

			byte[] fb = new byte[len];

			// Strings longer than len are cut, and a string of exactly len characters gets no zero
			// terminator.
			int minLen = s.Length > len ? len : s.Length;

			for (int i = 0; i < minLen; ++i) {
				// Each char is cast to a byte, so only its low 8 bits are kept.
				fb[i] = (byte)s[i];
			}

			for (int i = minLen; i < len; ++i) {
				fb[i] = b;
			}
			return fb;
		}

		// Copy an array to a buffer, pad the rest with
		// specified value
		internal static byte[] CopyFillBytes(byte[] bytes, byte b, int len) {

			byte[] fb = new byte[len];

			// Bytes past len are dropped; for example, a 320-byte array with len 300 keeps its
			// first 300 bytes.
			int minLen = bytes.Length > len ? len : bytes.Length;

			for (int i = 0; i < minLen; ++i) {
				fb[i] = bytes[i];
			}

			for (int i = minLen; i < len; ++i) {
				fb[i] = b;
			}
			return fb;
		}

		// Helper function to copy one byte array to another,
		// update the destination buffer position
		internal static long CopyFromTo(byte[] src, byte[] dst, ref long dstPos) {

			// This throws if dst has fewer than src.Length bytes left after dstPos, so callers
			// size the buffer up front. On success dstPos points just past the copied bytes, ready
			// for the next field.
			src.CopyTo(dst, dstPos);
			dstPos += src.LongLength;

			return src.LongLength;
		}

		// Read a string from a buffer up to maxBytes, stop when
		// encounter a '\0' character
		internal static string GetAsciiString(byte[] data, int offset, int maxBytes) {
			int len;
			// Stops at the first zero byte or after maxBytes, so a full-width field with no
			// terminator is still read. The buffer must hold offset+maxBytes bytes unless a zero
			// byte comes first.
			for (len = 0; len < maxBytes; len++)
				if (data[offset + len] == '\0')
					break;

			if (len == 0)
				return "";

			return Encoding.ASCII.GetString(data, offset, len);
		}

		// Decode a Unicode string in buffer
		internal static string UnicodeDecode(byte[] data, int offset, int maxBytes) {

			// Uses little-endian UTF-16 with no byte order mark, the same form UnicodeEncode
			// writes.
			UnicodeEncoding ue = new UnicodeEncoding(false, false);

			// Decode the string, may be padded by many '\0' byte (\0 u\0 \0...)
			string s = ue.GetString(data, offset, maxBytes);

			// Trim the trailing '\0' byte
			return s.TrimEnd(new char[] { '\0' });
		}

		/// <summary>
		/// A UTC time as local time of the given offset, followed by that offset: 10:00 UTC at
		/// -05:00 gives "2024-05-01T05:00:00Z-05:00", 26 characters. TK2's start time and TK3's
		/// waypoint times are stored in this form.
		/// </summary>
		internal static string LocalTimeString(DateTime utc, TimeSpan offset) {
			return new DateTimeOffset(DateTime.SpecifyKind(utc + offset, DateTimeKind.Unspecified), offset)
				.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'zzz", CultureInfo.InvariantCulture);
		}

		// Encode a Unicode string
		internal static byte[] UnicodeEncode(string s, int maxBytes) {

			UnicodeEncoding ue = new UnicodeEncoding(false, false, false);

			// Starts one past the length because the loop decrements before measuring, then drops
			// one character at a time until the encoding fits maxBytes. A 160-character comment
			// needs 320 bytes, so with maxBytes 300 it ends at 150 characters and 300 bytes. An
			// empty string gives an empty array.
			int strLen = s.Length + 1;
			int byteCount;

			do {
				strLen--;
				byteCount = ue.GetByteCount(s.ToCharArray(), 0, strLen);

			} while (byteCount > maxBytes && strLen > 0);

			byte[] encoded = new byte[byteCount];
			ue.GetBytes(s, 0, strLen, encoded, 0);

			return encoded;
		}

		// Decode all track points in buffer, use info from devInfo structure
		// Set onlyOneTrack to true to generate only one track
		internal static TrackSet TrackDecode(byte[] data, int offset, int length, DeviceInfo devInfo, bool onlyOneTrack) {

			TrackSet trackSet = new TrackSet();

			// Create the first track
			Track track = new Track(devInfo.logVersion, devInfo.name, devInfo.info,
                devInfo.serial, devInfo.swVersion, devInfo.hwVersion, devInfo.flashID);

			bool extendedData = false;

            // Walks whole 16-byte records only, so a trailing fragment shorter than a record is
            // ignored. A length under 16 yields an empty TrackSet rather than null.
            for (int pt = offset; pt + trackPointBytes <= offset + length; pt += trackPointBytes) {

                TrackPoint tp = new TrackPoint();

                // Start | POI | Temperature | Pressure
                ushort val
                    = (ushort)((data[pt + 1] << 8) | data[pt + 0]);

                // The flag word is little-endian: bit 0 marks a track start, bit 1 a waypoint,
                // bits 2-6 hold temperature and bits 7-15 pressure. For val 0x0A0D the start bit
                // is set, the waypoint bit is clear, the temperature field is 3 and the pressure
                // field is 20.
                bool startPoint = ((val & (ushort)0x01) != 0) || (pt == 0);
                tp.IsWaypoint = ((val & (ushort)0x02) != 0);

                int temperature = (val & (ushort)0x7C) >> 2;
                int pressure = (val & (ushort)0xFF80) >> 7;

                // Not the first point, but data is all zero? Pre 1.1 device
                if (!extendedData) {
                    // Once any record shows nonzero fields, extendedData stays true for the rest
                    // of the buffer. Records before that keep the TrackPoint default temperature
                    // and pressure, so a file whose fields are all zero never sets them.
                    if (((val & (ushort)0x7C) >> 2) != 0 || ((val & (ushort)0xFF80) >> 7) != 0) {
                        extendedData = true;
                    }
                }

                if (extendedData) {
                    // The temperature field 0..31 maps to -10..52 in steps of 2, and the pressure
                    // field 0..511 maps to 589..1100; the example above gives -4 and 609.
                    tp.Temperature = temperature * 2 - 10;
                    tp.Pressure = pressure + 589;
                }

                // Time
                uint utime = (uint)((data[pt + 5] << 24) | (data[pt + 4] << 16) | (data[pt + 3] << 8) | data[pt + 2]);
                // Packed time, little-endian: bits 0-5 are seconds, 6-11 minutes, 12-16 hours,
                // 17-21 day, 22-25 month and 26-31 years after 2000, so only 2000-2063 fit. A zero
                // month or day makes the DateTime constructor throw, and the stream-level Decode
                // turns that into null.
                int sec = (int)(utime & 0x0000003F);
                int min = (int)((utime & 0x00000FC0) >> 6);
                int hour = (int)((utime & 0x0001F000) >> 12);
                int day = (int)((utime & 0x003E0000) >> 17);
                int month = (int)((utime & 0x03C00000) >> 22);
                int year = (int)((utime & 0xFC000000) >> 26) + 2000;

                tp.DateTime = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);

                // Lat long
                double lat = BitConverter.ToInt32(data, pt + 6) / 10000000.0;
                // Coordinates are signed 32-bit counts of 1e-7 degree in the platform byte order;
                // a raw 475000000 gives 47.5.
                double lon = BitConverter.ToInt32(data, pt + 10) / 10000000.0;
                tp.Pos = new Position(lat, lon);

                // Alt
                tp.Altitude = (double)BitConverter.ToInt16(data, pt + 14);

                // Start a new track when flag is set and not asked to only generate a single track
                bool startNewTrack = false;
                // The first clause only holds while the current track is still empty, so it never
                // triggers a push. A split therefore happens only on a start flag when
                // onlyOneTrack is false; with onlyOneTrack true, every record lands in one Track.
                if (trackSet.Count == 0 && track.Count == 0)
                    startNewTrack = true;
                if (startPoint && !onlyOneTrack)
                    startNewTrack = true;

                if (startNewTrack && track.Count > 0) {
                    trackSet.AddTrack(track);
                    track = new Track(devInfo.logVersion, devInfo.name, devInfo.info,
                        devInfo.serial, devInfo.swVersion, devInfo.hwVersion, devInfo.flashID);
                }

                tp.ModifiedReset();

                track.AddPoint(tp);
            }

            // Stores the last open track; an empty buffer leaves the set with no tracks.
            if (track.Count > 0) {
                trackSet.AddTrack(track);
            }

			return trackSet;
		}

		// This function encodes a track point to the output buffer, advances pos pointer
		// accordingly
        internal static void TrackPointEncode(Track track, int tpIdx, bool isStartPoint,
			byte[] buf, ref long pos) {

            TrackPoint tp = track[tpIdx];

			uint temp = 0;
			uint pres = 0;

			// Logger v1.0 doesn't store temperature and pressure
			if (track.LogVersion != "1.0") {

				// Clamps to -10 and then halves: a temperature of 25 gives (25+10)/2 = 17.5,
				// truncated to 17, which decodes back as 24, and results above 31 wrap under the
				// 5-bit mask below. Pressure is offset by 589 and masked to 9 bits, so 609 is
				// stored as 20.
				temp = (uint)((Math.Round(Math.Max(tp.Temperature, -10)) + 10) / 2);
				pres = (uint)(Math.Round(Math.Max(tp.Pressure, 589)) - 589);
			}

			ushort val = (ushort)(
				(isStartPoint ? (ushort)1 : (ushort)0) |
				(tp.IsWaypoint ? (ushort)2 : (ushort)0) |
				((temp & 31) << 2) |
				((pres & 511) << 7));

			CopyFromTo(BitConverter.GetBytes(val), buf, ref pos);

			// Date time
			uint utime = (uint)((((tp.DateTime.Year - 2000) & 63) << 26)
				| ((tp.DateTime.Month & 15) << 22)
				| ((tp.DateTime.Day & 31) << 17)
				| ((tp.DateTime.Hour & 31) << 12)
				| ((tp.DateTime.Minute & 63) << 6)
				| (tp.DateTime.Second & 63));

			// Time uses the same bit layout TrackDecode reads. The year is masked to 6 bits, so
			// years outside 2000-2063 wrap, and the DateTime is packed as stored with no zone
			// conversion.
			CopyFromTo(BitConverter.GetBytes(utime), buf, ref pos);

			// Lat, long, alt

			int lat = (int)Math.Round(tp.Pos.LatDeg() * 1e7);
			// Degrees are scaled by 1e7 and rounded, the inverse of the decode division.
			CopyFromTo(BitConverter.GetBytes(lat), buf, ref pos);

			int lon = (int)Math.Round(tp.Pos.LngDeg() * 1e7);
			CopyFromTo(BitConverter.GetBytes(lon), buf, ref pos);

			// Altitude is rounded to whole units and stored in 16 bits, so it must lie within
			// Int16 range to round-trip.
			short alt = (short)Math.Round(tp.Altitude);
			CopyFromTo(BitConverter.GetBytes(alt), buf, ref pos);
		}

		// Encode an entire track in buffer
		internal static void TrackEncode(Track track, byte[] buf, ref long pos) {

			for (int tpIdx = 0; tpIdx < track.Count; tpIdx++) {
                // Only the first record carries the start flag, so a decode that splits on the
                // flag rebuilds this as one track.
                TrackPointEncode(track, tpIdx, tpIdx == 0, buf, ref pos);
			}
		}

		// Encode only POIs
		// The isStartPoint is always false, so no track will be split in two
		internal static void TrackEncodePoi(Track track, byte[] buf, ref long pos) {

			for (int tpIdx = 0; tpIdx < track.Count; tpIdx++) {
				// All records written here have the start flag clear, including the first one.
				if (track[tpIdx].IsWaypoint) {
                    TrackPointEncode(track, tpIdx, false, buf, ref pos);
				}
			}
		}



		// Decode a TK file into TrackSet
		public static TrackSet Decode(Stream stream) {

			try {
				// The stream must report its Length, so it has to be seekable. Magic checks run in
				// the order TK1, TK2, TK3, and the first match decodes.
				long fileLength = stream.Length;
				byte[] buf = new byte[fileLength];

				// Read whole file into memory buffer
				Utils.ReadWholeArray(stream, buf);

                // Check parser type
                // Try to decode as TK1
                if (FileTK1.MagicOK(buf)) {
                    return FileTK1.Decode(buf);
                }

                // Try to decode as TK2
                if (FileTK2.MagicOK(buf)) {
                    return FileTK2.Decode(buf);
                }

                // Try to decode as TK3
                if (FileTK3.MagicOK(buf)) {
                    return FileTK3.Decode(buf);
                }
			}
			catch {}

			// Reached for unknown magic or for any exception during reading or parsing.
			return null;
		}

		// Decode a TK1/TK2/TK3 file into TrackSet
		public static TrackSet Decode(string filename) {

			TrackSet dr = null;

			try {

				// Opened read-only; a missing or locked file ends in the catch and returns null.
				using (Stream fs = File.Open(filename, FileMode.Open, FileAccess.Read)) {
					dr = FileTK.Decode(fs);
				}

			} catch {
				dr = null;
			}

			return dr;
		}
	}
}
