/*
 * EXIF data of one JPEG file, read and written at byte level. The constructor reads the whole file
 * into memory, so the file is free again at once. It finds the APP1 "Exif" segment and the frame
 * header (SOFn, for the pixel size), and reads IFD0, the Exif IFD and the GPS IFD of the TIFF block
 * in either byte order. Set calls change only the GPS IFD in memory; SaveFile writes it back: the
 * TIFF block is kept byte for byte, the new GPS IFD is appended at its end and the pointer in IFD0
 * is patched (where IFD0 has no GPS pointer, a copy of IFD0 with one is appended), so offsets into
 * the old block, such as maker notes and the thumbnail, stay valid. All other segments and the
 * image data are copied unchanged; a photo without EXIF gets a new APP1 segment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace IXRIMEX
{
	public class EXIF : IDisposable
	{
		/// <summary>
		/// Tag ids; the ones below 0x100 live in the GPS IFD, the others in the Exif IFD.
		/// </summary>
		public enum ExifTag
		{
			GpsVersionID = 0x00,
			GpsLatitudeRef = 0x01,
			GpsLatitude = 0x02,
			GpsLongitudeRef = 0x03,
			GpsLongitude = 0x04,
			GpsAltitudeRef = 0x05,
			GpsAltitude = 0x06,
			GpsMapDatum = 0x12,
			ExifDTOrig = 0x9003,
		}

		public enum TagType
		{
			UByte = 1,
			Ascii = 2,
			UShort = 3,
			ULong = 4,
			URational = 5,
			Undefined = 7,
			SLong = 9,
			SRational = 10,
		}

		private class Entry
		{
			public ushort type;
			public uint count;
			public byte[] raw;		// value bytes in the file's byte order
		}

		private const int TagExifIfd = 0x8769;
		private const int TagGpsIfd = 0x8825;
		private const int MaxApp1Data = 65533;
		// Bytes per value for the TIFF types 1..13.
		private static readonly int[] typeSize = { 0, 1, 1, 2, 4, 8, 1, 1, 2, 4, 8, 4, 8, 4 };

		private string filename;
		private byte[] data;
		private bool isJpeg;
		private int app1Pos;		// start of the Exif APP1 segment (at its FF E1), or -1
		private int app1Len;		// whole segment length, marker included
		private int insertPos;		// where a new APP1 goes: after SOI and a leading APP0
		private int width, height;
		private byte[] tiff;
		private bool bigEndian;
		private int ifd0;
		private Dictionary<int, Entry> ifd0Tags, exifTags;
		private SortedDictionary<int, Entry> gpsTags;
		private int gpsOffset, gpsSize;
		private bool changed;

		public EXIF(string filename)
		{
			this.filename = filename;
			Parse(File.ReadAllBytes(filename));
		}

		public void Dispose()
		{
			data = null;
			tiff = null;
		}

		private void Parse(byte[] bytes)
		{
			data = bytes;
			isJpeg = false;
			app1Pos = -1;
			app1Len = 0;
			insertPos = 2;
			width = height = 0;
			tiff = null;
			bigEndian = false;
			ifd0 = 0;
			ifd0Tags = new Dictionary<int, Entry>();
			exifTags = new Dictionary<int, Entry>();
			gpsTags = new SortedDictionary<int, Entry>();
			gpsOffset = gpsSize = 0;
			changed = false;

			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) {
				return;
			}
			isJpeg = true;

			int p = 2;
			while (p + 4 <= data.Length && data[p] == 0xFF) {
				byte m = data[p + 1];
				if (m == 0xFF) {
					p++;
					continue;
				}
				// start of scan or end of image: no more header segments
				if (m == 0xDA || m == 0xD9) {
					break;
				}
				int len = (data[p + 2] << 8) | data[p + 3];
				if (p + 2 + len > data.Length) {
					break;
				}
				if (m == 0xE0 && p == insertPos) {
					insertPos = p + 2 + len;
				}
				if (m == 0xE1 && app1Pos < 0 && len >= 16 && Encoding.ASCII.GetString(data, p + 4, 6) == "Exif\0\0") {
					app1Pos = p;
					app1Len = len + 2;
					tiff = new byte[len - 8];
					Array.Copy(data, p + 10, tiff, 0, tiff.Length);
				}
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC && len >= 7) {
					height = (data[p + 5] << 8) | data[p + 6];
					width = (data[p + 7] << 8) | data[p + 8];
				}
				p += 2 + len;
			}

			if (tiff == null || tiff.Length < 8 || (tiff[0] != 'I' && tiff[0] != 'M') || tiff[0] != tiff[1]) {
				tiff = null;
				return;
			}
			bigEndian = tiff[0] == 'M';
			ifd0 = (int)U32(tiff, 4);
			ifd0Tags = ReadIfd(ifd0, out int dummy);
			if (ifd0Tags.TryGetValue(TagExifIfd, out Entry e)) {
				exifTags = ReadIfd((int)U32(e.raw, 0), out dummy);
			}
			if (ifd0Tags.TryGetValue(TagGpsIfd, out e)) {
				gpsOffset = (int)U32(e.raw, 0);
				gpsTags = new SortedDictionary<int, Entry>(ReadIfd(gpsOffset, out gpsSize));
			}
		}

		/// <summary>
		/// Reads the entries of the IFD at offset; size gives the bytes of the IFD and its values
		/// when all values follow the IFD, else 0.
		/// </summary>
		private Dictionary<int, Entry> ReadIfd(int offset, out int size)
		{
			Dictionary<int, Entry> tags = new Dictionary<int, Entry>();
			size = 0;
			if (offset < 8 || offset + 2 > tiff.Length) {
				return tags;
			}
			int n = U16(tiff, offset);
			if (offset + 6 + 12 * n > tiff.Length) {
				return tags;
			}
			size = 6 + 12 * n;
			for (int i = 0; i < n; i++) {
				int pos = offset + 2 + 12 * i;
				Entry e = new Entry();
				e.type = U16(tiff, pos + 2);
				e.count = U32(tiff, pos + 4);
				long len = e.type < typeSize.Length ? typeSize[e.type] * (long)e.count : 0;
				if (len == 0 || len > tiff.Length) {
					continue;
				}
				int src = len > 4 ? (int)U32(tiff, pos + 8) : pos + 8;
				if (src < 0 || src + len > tiff.Length) {
					continue;
				}
				e.raw = new byte[len];
				Array.Copy(tiff, src, e.raw, 0, len);
				if (len > 4) {
					size = src < offset || size < 0 ? -1 : size + (int)((len + 1) & ~1);
				}
				tags[U16(tiff, pos)] = e;
			}
			if (size < 0) {
				size = 0;
			}
			return tags;
		}

		#region read

		private Entry Find(ExifTag tag)
		{
			Entry e;
			if ((int)tag < 0x100 ? gpsTags.TryGetValue((int)tag, out e) : exifTags.TryGetValue((int)tag, out e)) {
				return e;
			}
			return null;
		}

		public bool GetPropString(ExifTag tag, out string value)
		{
			Entry e = Find(tag);
			value = e != null && e.type == (int)TagType.Ascii ? Encoding.ASCII.GetString(e.raw).TrimEnd('\0') : "";
			return e != null && e.type == (int)TagType.Ascii;
		}

		public bool GetPropDateTime(ExifTag tag, out DateTime value)
		{
			value = DateTime.MinValue;
			return GetPropString(tag, out string s) &&
				DateTime.TryParseExact(s.Trim(), "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
		}

		public bool GetPropByte(ExifTag tag, out byte value)
		{
			Entry e = Find(tag);
			value = e != null ? e.raw[0] : (byte)0;
			return e != null && (e.type == (int)TagType.UByte || e.type == (int)TagType.Undefined);
		}

		private double Rational(Entry e, int idx)
		{
			uint den = U32(e.raw, 8 * idx + 4);
			return den == 0 ? 0 : (double)U32(e.raw, 8 * idx) / den;
		}

		public bool GetPropURational(ExifTag tag, out double value)
		{
			Entry e = Find(tag);
			bool ok = e != null && e.type == (int)TagType.URational;
			value = ok ? Rational(e, 0) : 0;
			return ok;
		}

		/// <summary>
		/// Degrees from the three rationals degrees, minutes and seconds.
		/// </summary>
		public bool GetPropLatLon(ExifTag tag, out double value)
		{
			Entry e = Find(tag);
			bool ok = e != null && e.type == (int)TagType.URational && e.count >= 3;
			value = ok ? Rational(e, 0) + Rational(e, 1) / 60 + Rational(e, 2) / 3600 : 0;
			return ok;
		}

		public int JpgImageWidth()
		{
			return width;
		}

		public int JpgImageHeight()
		{
			return height;
		}

		#endregion

		#region write

		/// <summary>
		/// Sets a GPS tag; value holds the bytes in the file's byte order.
		/// </summary>
		public void SetProperty(ExifTag tag, byte[] value, TagType type)
		{
			Entry e = new Entry();
			e.type = (ushort)type;
			e.count = (uint)(value.Length / typeSize[(int)type]);
			e.raw = value;
			gpsTags[(int)tag] = e;
			changed = true;
		}

		public void SetPropString(ExifTag tag, string value)
		{
			SetProperty(tag, Encoding.ASCII.GetBytes(value + "\0"), TagType.Ascii);
		}

		private void PutRational(List<byte> b, long num, long den)
		{
			Add32(b, (uint)num);
			Add32(b, (uint)den);
		}

		public void SetPropURational(ExifTag tag, double value)
		{
			List<byte> b = new List<byte>();
			PutRational(b, (long)Math.Round(value * 1000), 1000);
			SetProperty(tag, b.ToArray(), TagType.URational);
		}

		/// <summary>
		/// Writes degrees as whole degrees, whole minutes and seconds in 1/10000.
		/// </summary>
		public void SetPropGpsPos(ExifTag tag, double degrees)
		{
			long t = (long)Math.Round(degrees * 36000000);
			List<byte> b = new List<byte>();
			PutRational(b, t / 36000000, 1);
			PutRational(b, t / 600000 % 60, 1);
			PutRational(b, t % 600000, 10000);
			SetProperty(tag, b.ToArray(), TagType.URational);
		}

		public void RemoveGpsTagsFromFile()
		{
			gpsTags.Clear();
			changed = true;
		}

		/// <summary>
		/// Writes the changed GPS IFD into the file (through a temporary file) and rereads it.
		/// </summary>
		public bool SaveFile()
		{
			if (!isJpeg) {
				return false;
			}
			if (!changed || (tiff == null && gpsTags.Count == 0)) {
				return true;
			}

			List<byte> t;
			if (tiff == null) {
				// new little-endian TIFF block with an empty IFD0
				t = new List<byte>(new byte[] { (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0, 0, 0, 0, 0, 0, 0 });
				ifd0 = 8;
				bigEndian = false;
			}
			else {
				t = new List<byte>(tiff);
			}

			// an old GPS IFD at the end of the block (as this class writes it) is cut off
			if (gpsSize > 0 && gpsOffset + gpsSize >= t.Count) {
				t.RemoveRange(gpsOffset, t.Count - gpsOffset);
			}

			if (ifd0 < 8 || ifd0 + 6 > t.Count) {
				return false;
			}
			int n = Get16(t, ifd0);
			int ptrPos = -1;
			for (int i = 0; i < n; i++) {
				if (Get16(t, ifd0 + 2 + 12 * i) == TagGpsIfd) {
					ptrPos = ifd0 + 2 + 12 * i;
				}
			}

			// IFD0 at the end of the block (as written here) changes size in place
			bool ifd0AtEnd = ifd0 + 6 + 12 * n >= t.Count;
			if (gpsTags.Count == 0) {
				if (ptrPos >= 0) {
					// drop the pointer entry from IFD0 in place
					t.RemoveRange(ptrPos, 12);
					if (!ifd0AtEnd) {
						t.InsertRange(ifd0 + 6 + 12 * (n - 1), new byte[12]);
					}
					Set16(t, ifd0, n - 1);
				}
			}
			else {
				if (ptrPos < 0) {
					if (!ifd0AtEnd) {
						// append a copy of IFD0 that can take the new entry
						Align(t);
						int copy = t.Count;
						t.AddRange(t.GetRange(ifd0, 6 + 12 * n));
						Set32(t, 4, (uint)copy);
						ifd0 = copy;
					}
					int i = 0;
					while (i < n && Get16(t, ifd0 + 2 + 12 * i) < TagGpsIfd) {
						i++;
					}
					ptrPos = ifd0 + 2 + 12 * i;
					t.InsertRange(ptrPos, new byte[12]);
					Set16(t, ptrPos, TagGpsIfd);
					Set16(t, ptrPos + 2, (int)TagType.ULong);
					Set32(t, ptrPos + 4, 1);
					Set16(t, ifd0, n + 1);
				}
				Align(t);
				Set32(t, ptrPos + 8, (uint)t.Count);
				WriteGpsIfd(t);
			}

			if (t.Count + 6 > MaxApp1Data) {
				return false;
			}

			MemoryStream ms = new MemoryStream();
			int keepTo = app1Pos >= 0 ? app1Pos : insertPos;
			int keepFrom = app1Pos >= 0 ? app1Pos + app1Len : insertPos;
			ms.Write(data, 0, keepTo);
			int len = t.Count + 8;
			ms.Write(new byte[] { 0xFF, 0xE1, (byte)(len >> 8), (byte)len }, 0, 4);
			ms.Write(Encoding.ASCII.GetBytes("Exif\0\0"), 0, 6);
			ms.Write(t.ToArray(), 0, t.Count);
			ms.Write(data, keepFrom, data.Length - keepFrom);

			string tmp = filename + ".tmp";
			File.WriteAllBytes(tmp, ms.ToArray());
			File.Delete(filename);
			File.Move(tmp, filename);
			Parse(ms.ToArray());
			return true;
		}

		private void WriteGpsIfd(List<byte> t)
		{
			int dataPos = t.Count + 2 + 12 * gpsTags.Count + 4;
			List<byte> values = new List<byte>();
			Add16(t, gpsTags.Count);
			foreach (KeyValuePair<int, Entry> kv in gpsTags) {
				Entry e = kv.Value;
				Add16(t, kv.Key);
				Add16(t, e.type);
				Add32(t, e.count);
				if (e.raw.Length <= 4) {
					byte[] v = new byte[4];
					Array.Copy(e.raw, v, e.raw.Length);
					t.AddRange(v);
				}
				else {
					Add32(t, (uint)(dataPos + values.Count));
					values.AddRange(e.raw);
					Align(values);
				}
			}
			Add32(t, 0);
			t.AddRange(values);
		}

		#endregion

		#region byte order

		private ushort U16(byte[] b, int o)
		{
			return (ushort)(bigEndian ? (b[o] << 8) | b[o + 1] : b[o] | (b[o + 1] << 8));
		}

		private uint U32(byte[] b, int o)
		{
			return bigEndian ? ((uint)U16(b, o) << 16) | U16(b, o + 2) : U16(b, o) | ((uint)U16(b, o + 2) << 16);
		}

		private int Get16(List<byte> b, int o)
		{
			return bigEndian ? (b[o] << 8) | b[o + 1] : b[o] | (b[o + 1] << 8);
		}

		private void Set16(List<byte> b, int o, int v)
		{
			b[o + (bigEndian ? 1 : 0)] = (byte)v;
			b[o + (bigEndian ? 0 : 1)] = (byte)(v >> 8);
		}

		private void Set32(List<byte> b, int o, uint v)
		{
			Set16(b, o + (bigEndian ? 2 : 0), (int)(v & 0xFFFF));
			Set16(b, o + (bigEndian ? 0 : 2), (int)(v >> 16));
		}

		private void Add16(List<byte> b, int v)
		{
			b.AddRange(new byte[2]);
			Set16(b, b.Count - 2, v);
		}

		private void Add32(List<byte> b, uint v)
		{
			b.AddRange(new byte[4]);
			Set32(b, b.Count - 4, v);
		}

		private static void Align(List<byte> b)
		{
			if ((b.Count & 1) != 0) {
				b.Add(0);
			}
		}

		#endregion
	}
}
