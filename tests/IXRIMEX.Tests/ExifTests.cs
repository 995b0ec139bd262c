using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using IXRIMEX;
using Xunit;

public class ExifTests : IDisposable
{
	private readonly string dir = Path.Combine(Path.GetTempPath(), "exiftests" + Guid.NewGuid().ToString("N"));

	public ExifTests()
	{
		Directory.CreateDirectory(dir);
	}

	public void Dispose()
	{
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// A 16x8 JPEG as System.Drawing writes it (no EXIF).
	/// </summary>
	private static byte[] PlainJpeg()
	{
		using (Bitmap bmp = new Bitmap(16, 8))
		using (MemoryStream ms = new MemoryStream()) {
			using (Graphics g = Graphics.FromImage(bmp)) {
				g.Clear(Color.SteelBlue);
			}
			bmp.Save(ms, ImageFormat.Jpeg);
			return ms.ToArray();
		}
	}

	/// <summary>
	/// The plain JPEG with an APP1 right after SOI: IFD0 with Make "Cam" and the Exif pointer, and
	/// an Exif IFD with DateTimeOriginal, in the given byte order.
	/// </summary>
	private static byte[] ExifJpeg(bool big)
	{
		List<byte> t = new List<byte>();
		Action<int> p16 = v => t.AddRange(big ? new[] { (byte)(v >> 8), (byte)v } : new[] { (byte)v, (byte)(v >> 8) });
		Action<int> p32 = v => { if (big) { p16(v >> 16); p16(v & 0xFFFF); } else { p16(v & 0xFFFF); p16(v >> 16); } };
		t.AddRange(big ? new byte[] { 77, 77 } : new byte[] { 73, 73 });
		p16(42); p32(8);
		p16(2);
		p16(0x010F); p16(2); p32(4); t.AddRange(new byte[] { 67, 97, 109, 0 });
		p16(0x8769); p16(4); p32(1); p32(38);
		p32(0);
		p16(1);
		p16(0x9003); p16(2); p32(20); p32(56);
		p32(0);
		t.AddRange(System.Text.Encoding.ASCII.GetBytes("2024:05:01 10:00:15\0"));
		byte[] jpg = PlainJpeg();
		List<byte> f = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE1, (byte)((t.Count + 8) >> 8), (byte)(t.Count + 8) };
		f.AddRange(System.Text.Encoding.ASCII.GetBytes("Exif\0\0"));
		f.AddRange(t);
		f.AddRange(new ArraySegment<byte>(jpg, 2, jpg.Length - 2));
		return f.ToArray();
	}

	/// <summary>
	/// Splits a JPEG into the TIFF block of its Exif APP1 (null if none) and all other bytes.
	/// </summary>
	private static byte[] Split(byte[] d, out byte[] tiff)
	{
		tiff = null;
		List<byte> rest = new List<byte> { d[0], d[1] };
		int p = 2;
		while (d[p + 1] != 0xDA) {
			int len = (d[p + 2] << 8) | d[p + 3];
			if (d[p + 1] == 0xE1 && d[p + 4] == 'E') {
				tiff = new byte[len - 8];
				Array.Copy(d, p + 10, tiff, 0, len - 8);
			}
			else {
				rest.AddRange(new ArraySegment<byte>(d, p, len + 2));
			}
			p += len + 2;
		}
		rest.AddRange(new ArraySegment<byte>(d, p, d.Length - p));
		return rest.ToArray();
	}

	private string Write(string name, byte[] data)
	{
		string f = Path.Combine(dir, name);
		File.WriteAllBytes(f, data);
		return f;
	}

	/// <summary>
	/// The GPS tags the way PhotoTag.WriteFileInfo sets them.
	/// </summary>
	private static void SetGps(string f, double lat, double lng, double alt)
	{
		EXIF exif = new EXIF(f);
		exif.SetProperty(EXIF.ExifTag.GpsVersionID, new byte[] { 2, 2, 0, 0 }, EXIF.TagType.UByte);
		exif.SetPropGpsPos(EXIF.ExifTag.GpsLatitude, Math.Abs(lat));
		exif.SetPropString(EXIF.ExifTag.GpsLatitudeRef, lat < 0 ? "S" : "N");
		exif.SetPropGpsPos(EXIF.ExifTag.GpsLongitude, Math.Abs(lng));
		exif.SetPropString(EXIF.ExifTag.GpsLongitudeRef, lng < 0 ? "W" : "E");
		exif.SetProperty(EXIF.ExifTag.GpsAltitudeRef, new byte[] { (byte)(alt < 0 ? 1 : 0) }, EXIF.TagType.UByte);
		exif.SetPropURational(EXIF.ExifTag.GpsAltitude, Math.Abs(alt));
		exif.SetPropString(EXIF.ExifTag.GpsMapDatum, "WGS-84");
		Assert.True(exif.SaveFile());
		exif.Dispose();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ReadsCaptureTimeAndPixelSize(bool big)
	{
		EXIF exif = new EXIF(Write("a.jpg", ExifJpeg(big)));
		Assert.True(exif.GetPropDateTime(EXIF.ExifTag.ExifDTOrig, out DateTime dt));
		Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15), dt);
		Assert.Equal(16, exif.JpgImageWidth());
		Assert.Equal(8, exif.JpgImageHeight());
		Assert.False(exif.GetPropLatLon(EXIF.ExifTag.GpsLatitude, out double lat));
		exif.Dispose();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void GpsTagsWrittenAndReadBackKeepImageAndOtherTags(bool big)
	{
		byte[] orig = ExifJpeg(big);
		string f = Write("a.jpg", orig);
		SetGps(f, -33.8571234, 151.2152, -12.5);

		EXIF exif = new EXIF(f);
		Assert.True(exif.GetPropLatLon(EXIF.ExifTag.GpsLatitude, out double lat));
		Assert.Equal(33.8571234, lat, 6);
		Assert.True(exif.GetPropString(EXIF.ExifTag.GpsLatitudeRef, out string latRef));
		Assert.Equal("S", latRef);
		Assert.True(exif.GetPropLatLon(EXIF.ExifTag.GpsLongitude, out double lng));
		Assert.Equal(151.2152, lng, 6);
		Assert.True(exif.GetPropURational(EXIF.ExifTag.GpsAltitude, out double alt));
		Assert.Equal(12.5, alt, 3);
		Assert.True(exif.GetPropByte(EXIF.ExifTag.GpsAltitudeRef, out byte altRef));
		Assert.Equal(1, altRef);
		Assert.True(exif.GetPropString(EXIF.ExifTag.GpsMapDatum, out string datum));
		Assert.Equal("WGS-84", datum);
		Assert.True(exif.GetPropDateTime(EXIF.ExifTag.ExifDTOrig, out DateTime dt));
		Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15), dt);
		exif.Dispose();

		// same image bytes, byte order and old TIFF content (Make, Exif IFD) in place
		byte[] rest0 = Split(orig, out byte[] tiff0);
		byte[] rest1 = Split(File.ReadAllBytes(f), out byte[] tiff1);
		Assert.Equal(rest0, rest1);
		Assert.Equal(tiff0[0], tiff1[0]);
		Assert.Equal(new ArraySegment<byte>(tiff0, 8, tiff0.Length - 8), new ArraySegment<byte>(tiff1, 8, tiff0.Length - 8));
		Assert.False(File.Exists(f + ".tmp"));
	}

	[Fact]
	public void PhotoWithoutExifGetsApp1()
	{
		byte[] orig = PlainJpeg();
		string f = Write("plain.jpg", orig);
		Assert.False(new EXIF(f).GetPropDateTime(EXIF.ExifTag.ExifDTOrig, out DateTime dt));
		SetGps(f, 47.5, -8.25, 400);

		byte[] back = File.ReadAllBytes(f);
		Assert.Equal(orig, Split(back, out byte[] tiff));
		Assert.NotNull(tiff);
		EXIF exif = new EXIF(f);
		Assert.True(exif.GetPropLatLon(EXIF.ExifTag.GpsLongitude, out double lng));
		Assert.Equal(8.25, lng, 6);
		Assert.True(exif.GetPropString(EXIF.ExifTag.GpsLongitudeRef, out string lngRef));
		Assert.Equal("W", lngRef);
		exif.Dispose();
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RemovedGpsTagsLeaveTheRestAndRewritingDoesNotGrow(bool big)
	{
		string f = Write("a.jpg", ExifJpeg(big));
		SetGps(f, 47.1, 8.2, 500);
		long written = new FileInfo(f).Length;

		EXIF exif = new EXIF(f);
		exif.RemoveGpsTagsFromFile();
		exif.SaveFile();
		exif.Dispose();
		exif = new EXIF(f);
		Assert.False(exif.GetPropLatLon(EXIF.ExifTag.GpsLatitude, out double lat));
		Assert.False(exif.GetPropString(EXIF.ExifTag.GpsMapDatum, out string datum));
		Assert.True(exif.GetPropDateTime(EXIF.ExifTag.ExifDTOrig, out DateTime dt));
		exif.Dispose();
		Assert.Equal(Split(ExifJpeg(big), out byte[] t0), Split(File.ReadAllBytes(f), out byte[] t1));

		SetGps(f, 47.1, 8.2, 500);
		SetGps(f, 47.1, 8.2, 500);
		Assert.Equal(written, new FileInfo(f).Length);
	}

	[Fact]
	public void PhotoToolMatchesPhotosToTrackAndWritesTags()
	{
		string a = Write("a.jpg", ExifJpeg(false));
		string b = Write("b.jpg", PlainJpeg());
		Track track = CoreTests.MakeTrack(5);
		PhotoTag form = new PhotoTag(track, "t.gpx", null, false);
		BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
		Type pt = typeof(PhotoTag);
		var dict = (SortedDictionary<string, FileProp>)pt.GetField("photoDict", bf).GetValue(form);

		pt.GetMethod("GetFileInfo", bf).Invoke(form, new object[] { new[] { a, b }, false });
		// shift the photo (10:00:15 local) back onto track point 1 (10:00:10 UTC)
		pt.GetField("shiftTime", bf).SetValue(form, track[1].DateTime - dict[a].dateTime.ToUniversalTime());
		pt.GetMethod("BtnResolve_Click", bf).Invoke(form, new object[] { null, EventArgs.Empty });
		Assert.True(dict[a].newValid);
		Assert.Equal(1, dict[a].tp1);
		Assert.False(dict[b].newValid);

		foreach (FileProp fp in dict.Values) {
			Assert.True((bool)pt.GetMethod("WriteFileInfo", bf).Invoke(form, new object[] { fp, null }));
		}
		pt.GetMethod("GetFileInfo", bf).Invoke(form, new object[] { new[] { a, b }, false });
		Assert.True(dict[a].latitudeValid && dict[a].longitudeValid && dict[a].altitudeValid);
		Assert.Equal(47.001, dict[a].latitude, 6);
		Assert.Equal(8.0, dict[a].longitude, 6);
		Assert.Equal(410, dict[a].altitude, 3);
		Assert.Equal("WGS-84", dict[a].datum);
		Assert.False(dict[b].latitudeValid);
		Assert.Equal(16, dict[b].width);
		form.Dispose();
	}
}
