/*
 * Reads the binary log memory of MTK chipset loggers (*.bin, as BT747 saves it) into a TrackSet of
 * one track. The memory is split into 64 KiB sectors; each starts with a 0x200-byte header whose
 * bytes 2-5 hold the format bitmask that selects the fields of every record, in bit order. A
 * record ends with '*' and the XOR of its field bytes. 16-byte separators (AA x7, type, four data
 * bytes, BB x4) can change the bitmask mid-sector, and 0xFF marks the unused rest of a sector.
 * The Holux M-241 variant is known by its "HOLUXGR241LOGGER" marker: it stores latitude and
 * longitude as floats and the altitude in three bytes, and has no '*' before the checksum.
 * Records with a wrong checksum become warnings; the points are sorted by time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IXRIMEX
{
	public class FileMTK
	{
		private static readonly Type cls = typeof(FileMTK);

		const int SectorSize = 0x10000;
		const int HeaderSize = 0x200;

		// field bits of the format bitmask
		const int UTC = 0, VALID = 1, LAT = 2, LON = 3, HEIGHT = 4, SPEED = 5, PDOP = 9, HDOP = 10, VDOP = 11,
			NSAT = 12, SID = 13, ELEVATION = 14, AZIMUTH = 15, SNR = 16, RCR = 17, MILLISECOND = 18;

		// field sizes in bit order: UTC, VALID, LAT, LON, HEIGHT, SPEED, HEADING, DSTA, DAGE, PDOP,
		// HDOP, VDOP, NSAT, SID, ELEVATION, AZIMUTH, SNR, RCR, MILLISECOND, DISTANCE
		static readonly int[] fieldSize = { 4, 2, 8, 8, 4, 4, 4, 2, 4, 2, 2, 2, 2, 4, 2, 2, 2, 2, 2, 8 };

		public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
		{
			TrackSet ts = null;
			try
			{
				using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
				{
					ts = Decode(stream, out errors, out warnings);
				}
			}
			catch (Exception ex)
			{
				errors = new List<string>();
				warnings = new List<string>();
				errors.Add(String.Format("ERROR: {0}", ex.Message));
				ts = null;
			}
			return ts;
		}

		private static int FieldSize(int bit, bool holux)
		{
			if (holux && (bit == LAT || bit == LON))
				return 4;
			if (holux && bit == HEIGHT)
				return 3;
			return bit < fieldSize.Length ? fieldSize[bit] : 0;
		}

		/// <summary>
		/// Length of the record at pos including the checksum, or -1 if it runs past end. The SID
		/// field repeats (with ELEVATION, AZIMUTH and SNR) once per satellite; bytes 2-3 of the
		/// first entry give the count, and with no satellites one bare SID entry is stored.
		/// </summary>
		private static int RecordLength(byte[] data, int pos, int end, uint bitmask, bool holux)
		{
			int p = pos;
			for (int bit = 0; bit < 32; bit++)
			{
				if ((bitmask & (1u << bit)) == 0 || (bit >= ELEVATION && bit <= SNR))
					continue;
				if (bit == SID)
				{
					if (p + 4 > end)
						return -1;
					int n = BitConverter.ToUInt16(data, p + 2);
					int one = 4;
					for (int b = ELEVATION; b <= SNR; b++)
						if ((bitmask & (1u << b)) != 0)
							one += 2;
					p += (n == 0) ? 4 : n * one;
				}
				else
					p += FieldSize(bit, holux);
			}
			p += holux ? 1 : 2;
			return (p > end) ? -1 : p - pos;
		}

		/// <summary>
		/// Returns null when the checksum is wrong, the point without position or time otherwise.
		/// </summary>
		private static TrackPoint ReadRecord(byte[] data, int pos, int len, uint bitmask, bool holux)
		{
			int body = len - (holux ? 1 : 2);
			byte cs = 0;
			for (int k = pos; k < pos + body; k++)
				cs ^= data[k];
			if ((!holux && data[pos + body] != '*') || data[pos + len - 1] != cs)
				return null;

			TrackPoint tp = new TrackPoint();
			double lat = double.NaN, lng = double.NaN;
			int p = pos;
			for (int bit = 0; bit < 32; bit++)
			{
				if ((bitmask & (1u << bit)) == 0 || (bit >= ELEVATION && bit <= SNR))
					continue;
				int size = FieldSize(bit, holux);
				switch (bit)
				{
					case UTC:
						tp.DateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(BitConverter.ToUInt32(data, p));
						break;
					case VALID:
						// 1 no fix, 2 SPS, 4 DGPS, 8 PPS; RTK, estimated, manual and simulated stay unset
						switch (BitConverter.ToUInt16(data, p))
						{
							case 1: tp.FixMode = TrackPoint.TpFixMode.NoFix; break;
							case 2: tp.FixMode = TrackPoint.TpFixMode.ThreeD; break;
							case 4: tp.FixMode = TrackPoint.TpFixMode.DGPS; break;
							case 8: tp.FixMode = TrackPoint.TpFixMode.PPS; break;
						}
						break;
					case LAT:
						lat = holux ? BitConverter.ToSingle(data, p) : BitConverter.ToDouble(data, p);
						break;
					case LON:
						lng = holux ? BitConverter.ToSingle(data, p) : BitConverter.ToDouble(data, p);
						break;
					case HEIGHT:
						// the M-241 stores the upper three bytes of the float
						tp.Altitude = holux ? BitConverter.ToSingle(new byte[] { 0, data[p], data[p + 1], data[p + 2] }, 0) : BitConverter.ToSingle(data, p);
						break;
					case SPEED:
						tp.SpeedOrig = BitConverter.ToSingle(data, p);	// km/h
						break;
					case PDOP:
						tp.Pdop = BitConverter.ToUInt16(data, p) * 0.01;
						break;
					case HDOP:
						tp.Hdop = BitConverter.ToUInt16(data, p) * 0.01;
						break;
					case VDOP:
						tp.Vdop = BitConverter.ToUInt16(data, p) * 0.01;
						break;
					case NSAT:
						tp.SatsInView = data[p];
						tp.SatsInUse = data[p + 1];
						break;
					case SID:
						{
							// per satellite: PRN, in-use flag, count, then elevation, azimuth, SNR if logged
							int n = BitConverter.ToUInt16(data, p + 2);
							List<int> used = new List<int>();
							size = 0;
							for (int s = 0; s < Math.Max(n, 1); s++)
							{
								if (n > 0 && data[p + size + 1] != 0)
									used.Add(data[p + size]);
								size += 4;
								for (int b = ELEVATION; b <= SNR && n > 0; b++)
									if ((bitmask & (1u << b)) != 0)
										size += 2;
							}
							if (used.Count > 0)
								tp.SatsUsed = used.ToArray();
							break;
						}
					case RCR:
						// recording reason: 1 time, 2 speed, 4 distance, 8 button (a waypoint)
						if ((BitConverter.ToUInt16(data, p) & 8) != 0)
							tp.IsWaypoint = true;
						break;
					case MILLISECOND:
						tp.DateTime = tp.DateTime.AddMilliseconds(BitConverter.ToUInt16(data, p));
						break;
				}
				p += size;
			}
			if (!double.IsNaN(lat) && !double.IsNaN(lng))
				tp.Pos = new Position(lat, lng);
			tp.ModifiedReset();
			return tp;
		}

		private static bool IsSeparator(byte[] data, int pos)
		{
			for (int k = 0; k < 7; k++)
				if (data[pos + k] != 0xAA)
					return false;
			for (int k = 12; k < 16; k++)
				if (data[pos + k] != 0xBB)
					return false;
			return true;
		}

		public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
		{
			errors = new List<string>();
			warnings = new List<string>();

			MemoryStream ms = new MemoryStream();
			stream.CopyTo(ms);
			byte[] data = ms.ToArray();
			bool holux = Encoding.ASCII.GetString(data).Contains("HOLUXGR241LOGGER");

			List<TrackPoint> points = new List<TrackPoint>();
			for (int sector = 0; sector + HeaderSize <= data.Length; sector += SectorSize)
			{
				uint bitmask = BitConverter.ToUInt32(data, sector + 2);
				if (bitmask == 0xFFFFFFFF)
					continue;	// unused sector
				bitmask &= 0x7FFFFFFF;
				int end = Math.Min(sector + SectorSize, data.Length);
				int i = sector + HeaderSize;
				while (i < end)
				{
					if (i + 16 <= end && IsSeparator(data, i))
					{
						if (data[i + 7] == 2)	// format change
							bitmask = BitConverter.ToUInt32(data, i + 8) & 0x7FFFFFFF;
						i += 16;
						continue;
					}
					if (i + 16 <= end && Encoding.ASCII.GetString(data, i, 5) == "HOLUX")
					{
						i += 16;
						continue;
					}
					bool empty = true;
					for (int k = i; k < Math.Min(i + 16, end) && empty; k++)
						empty = data[k] == 0xFF;
					int len = RecordLength(data, i, end, bitmask, holux);
					if (empty || len <= 0)
						break;
					TrackPoint tp = ReadRecord(data, i, len, bitmask, holux);
					if (tp == null)
						warnings.Add(String.Format(Lang.LocStr(cls, "Record at 0x{0:X6}: wrong checksum", "Record at 0x{0:X6}: wrong checksum"), i));
					else if (tp.Valid(TrackPoint.TpAttributes.DateTime | TrackPoint.TpAttributes.Latitude))
						points.Add(tp);
					i += len;
				}
			}
			if (points.Count <= 0)
				return null;

			Track track = new Track();
			foreach (TrackPoint tp in points.OrderBy(tp => tp.DateTime))
				track.AddPoint(tp);
			TrackSet ts = new TrackSet();
			ts.Format = TrackFormat.MTK;
			ts.AddTrack(track);
			return ts;
		}
	}
}
