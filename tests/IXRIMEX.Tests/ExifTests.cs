using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IXRIMEX;
using Xunit;
using static Reflect;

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

	static readonly BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Runs a handler of the photo tool; act is done on the modal dialog of type T it opens and
	/// must close it.
	/// </summary>
	static void Dialog<T>(PhotoTag form, string handler, Action<T> act) where T : Form
	{
		Exception err = null;
		using (Timer timer = new Timer { Interval = 50 }) {
			timer.Tick += (s, e) => {
				foreach (Form f in Application.OpenForms) {
					if (f is T d) {
						timer.Stop();
						try { act(d); } catch (Exception ex) { err = ex; d.Close(); }
						return;
					}
				}
			};
			timer.Start();
			Call(form, handler, null, EventArgs.Empty);
		}
		if (err != null) throw err;
	}

	/// <summary>
	/// The photo tool for the track (KMZ output p.kmz) with the photos loaded as Add pictures does.
	/// </summary>
	PhotoTag Tool(Track track, out SortedDictionary<string, FileProp> dict, params string[] photos)
	{
		PhotoTag form = new PhotoTag(track, "t.gpx", Path.Combine(dir, "p.kmz"), false);
		dict = (SortedDictionary<string, FileProp>)Field(form, "photoDict");
		Call(form, "GetFileInfo", photos, true);
		return form;
	}

	/// <summary>
	/// The photo tool matches photos to the track by capture time plus shift, writes the GPS tags
	/// (Update GPS EXIF tags, built-in writer) and removes them (Remove GPS EXIF tags), in both
	/// EXIF byte orders, leaving the image and the other tags as they were.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PhotoToolMatchesPhotosToTrackWritesAndRemovesTags(bool big)
	{
		byte[] orig = ExifJpeg(big), plain = PlainJpeg();
		string a = Write("a.jpg", orig), b = Write("b.jpg", plain);
		Track track = CoreTests.MakeTrack(5, -33.857, -151.2152);
		track[1].Altitude = -12.5;
		PhotoTag form = Tool(track, out var dict, a, b);
		Action resolve = () => Call(form, "BtnResolve_Click", null, EventArgs.Empty);
		Action<string> tags = h => Dialog<PhotoTagExifOption>(form, h, d => { d.UseExifExternalTool = false; d.DialogResult = DialogResult.OK; });
		Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15), dict[a].dateTime);
		Assert.Equal(16, dict[a].width);
		Assert.Equal(8, dict[a].height);
		Assert.False(dict[a].latitudeValid);
		Assert.False(dict[b].dateTimeValid);
		Call(form, "GetFileInfo", new[] { a }, true);      // added again: read again, listed once
		Assert.Equal(2, dict.Count);

		// shift the photo (10:00:15 local) back onto track point 1 (10:00:10 UTC)
		typeof(PhotoTag).GetField("shiftTime", bf).SetValue(form, track[1].DateTime - dict[a].dateTime.ToUniversalTime());
		resolve();
		Assert.Equal(1, dict[a].tp1);
		Assert.False(dict[b].newValid);
		tags("BtnWriteInfo_Click");
		Assert.Equal(-33.856, dict[a].latitude, 6);
		Assert.Equal(-151.2152, dict[a].longitude, 6);
		Assert.Equal(-12.5, dict[a].altitude, 3);
		Assert.Equal("WGS-84", dict[a].datum);
		Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15), dict[a].dateTime);
		Assert.Equal(plain, File.ReadAllBytes(b));
		// same image bytes, byte order and old TIFF content (Make, Exif IFD) in place
		byte[] rest0 = Split(orig, out byte[] tiff0);
		Assert.Equal(rest0, Split(File.ReadAllBytes(a), out byte[] tiff1));
		Assert.Equal(tiff0[0], tiff1[0]);
		Assert.Equal(new ArraySegment<byte>(tiff0, 8, tiff0.Length - 8), new ArraySegment<byte>(tiff1, 8, tiff0.Length - 8));
		Assert.False(File.Exists(a + ".tmp"));
		long written = new FileInfo(a).Length;

		tags("BtnRemoveGpsTags_Click");
		Assert.False(dict[a].latitudeValid || dict[a].datumValid);
		Assert.True(dict[a].dateTimeValid);
		Assert.Equal(rest0, Split(File.ReadAllBytes(a), out tiff1));
		Assert.Equal(plain, File.ReadAllBytes(b));

		// a photo without EXIF, given a capture time, gets an APP1; rewriting does not grow
		dict[b].dateTime = dict[a].dateTime;
		dict[b].dateTimeValid = true;
		resolve();
		tags("BtnWriteInfo_Click");
		resolve();
		tags("BtnWriteInfo_Click");
		Assert.Equal(written, new FileInfo(a).Length);
		Assert.Equal(plain, Split(File.ReadAllBytes(b), out byte[] tiff));
		Assert.NotNull(tiff);
		Assert.Equal(-151.2152, dict[b].longitude, 6);
		form.Dispose();
	}

	/// <summary>
	/// Interpolate mode places a photo between two track points at its UTC time (with the local
	/// zone Europe/Berlin, UTC+2 in May), and Create KMZ puts it in the archive as a placemark in
	/// the photo style.
	/// </summary>
	[Fact]
	public void PhotoToolInterpolatesInUtcAndCreatesKmz()
	{
		string a = Write("a.jpg", ExifJpeg(false));
		string tz = Environment.GetEnvironmentVariable("TZ");
		try {
			Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
			TimeZoneInfo.ClearCachedData();
			PhotoTag form = Tool(CoreTests.MakeTrack(5), out var dict, a);
			// 10:00:15 local is 08:00:15 UTC; 2 h later lies between points 1 and 2 (10:00:10, 10:00:20 UTC)
			typeof(PhotoTag).GetField("shiftTime", bf).SetValue(form, TimeSpan.FromHours(2));
			((ComboBox)Field(form, "cbResolveMode")).SelectedIndex = 1;
			Call(form, "BtnResolve_Click", null, EventArgs.Empty);
			Assert.Equal(2, dict[a].tp2);
			Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 15), dict[a].newDateTime);
			Dialog<CreateKMZ>(form, "BtnCreateKMZ_Click", d => Call(d, "BtnCreateKmzFile_Click", null, EventArgs.Empty));
			form.Dispose();
		} finally {
			Environment.SetEnvironmentVariable("TZ", tz);
			TimeZoneInfo.ClearCachedData();
		}
		using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(Path.Combine(dir, "p.kmz"))) {
			MemoryStream ms = new MemoryStream();
			zip["avwgs.kml"].Extract(ms);
			string kml = Regex.Replace(Encoding.UTF8.GetString(ms.ToArray()), @"\s+", "");
			Assert.Contains("<name>a.jpg</name><styleUrl>#StyleMap_Photo</styleUrl><Point><coordinates>8.0000000,47.0015000,415</coordinates></Point>", kml);
			Assert.True(zip.ContainsEntry("0.jpg"));
		}
	}
}
