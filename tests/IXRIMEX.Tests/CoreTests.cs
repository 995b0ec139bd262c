/*
 * Unit tests of the core model: coordinate text formats and UTM and MGRS round trips, track
 * statistics and slopes, the split of a time range into moving and resting time, and CSV column
 * mapping. MakeTrack builds the small synthetic track that most of these checks, and the photo
 * tests in ExifTests, are worked out from.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using IXRIMEX;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// Builds n points 10 s apart from 10:00 UTC, each 0.001° of latitude (about 111 m) north of
	/// the last, with altitudes cycling 400, 410, 420; e.g. n = 4 spans 30 s.
	/// </summary>
	internal static Track MakeTrack(int n, double lat0 = 47.0, double lng0 = 8.0)
	{
		Track t = new Track();
		DateTime start = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc);
		for (int i = 0; i < n; i++) {
			TrackPoint tp = new TrackPoint();
			tp.DateTime = start.AddSeconds(10 * i);
			tp.Pos = new Position(lat0 + i * 0.001, lng0);
			// i % 3 repeats the cycle, so point 3 is back at 400 m.
			tp.Altitude = 400 + 10 * (i % 3);
			tp.ModifiedReset();
			t.AddPoint(tp);
		}
		return t;
	}

	internal static TrackSet MakeSet(int n)
	{
		TrackSet ts = new TrackSet();
		ts.AddTrack(MakeTrack(n));
		return ts;
	}

	[Fact]
	public void CoordFormatsAndUtmRoundTrip()
	{
		Position p = new Position(47.5, -8.25);
		Assert.Equal("47.5000000", p.LatString(CoordFormat.Decimal, CoordFormatOpts.None, CultureInfo.InvariantCulture, 7));
		Assert.Contains("°", p.LatString(CoordFormat.Deg));
		Assert.Contains("30", p.LatString(CoordFormat.DegMin));
		Assert.DoesNotContain("°", p.LatString(CoordFormat.Decimal));
		// seconds that round to 60 carry into the minutes
		Assert.Equal("64° 06' 00.00\":-21° 54' 00.00\"", new Position(64.1, -21.9).ToString(CoordFormat.DegMinSec));
		// 0.2499992° is 14.999952', i.e. 14' 59.997", which rounds to 60.00" at two decimals and
		// so carries to 15' 00.00".
		Assert.Equal("8° 15' 00.00\"", new Coord(8.2499992).ToString(CoordFormat.DegMinSec));

		UTM utm = new UTM(p);
		// The UTM text with 3 decimals must parse back to within 0.0001° of the start position.
		Assert.True(UTM.TryParse(utm.ToString(UTM.UtmFormat.UTM, 3), out UTM back));
		Assert.Equal(47.5, back.Lat().TotalDegrees, 4);
		Assert.Equal(-8.25, back.Lng().TotalDegrees, 4);
		Assert.True(Position.TryParse(p.ToString(CoordFormat.MGRS), out Position fromMgrs));
		Assert.Equal(47.5, fromMgrs.Lat().TotalDegrees, 3);
		// southern bands carry the 10,000 km false northing
		Assert.True(Position.TryParse(new Position(-33.9, 18.4).ToString(CoordFormat.MGRS), out Position south));
		Assert.Equal(-33.9, south.Lat().TotalDegrees, 3);
	}

	[Fact]
	public void TrackStatOfSmallTrack()
	{
		Track t = MakeTrack(4);
		TrackStat st = t.GetStat();
		Assert.Equal(TimeSpan.FromSeconds(30), st.Duration);
		Assert.InRange(st.Distance, 330, 337);  // three steps of 0.001° latitude, about 111 m each
		Assert.Equal(20, st.AltUp, 3);          // 400, 410, 420, 400 with a 5 m threshold
		// points with times only: neither altitude nor distance to count
		Track bare = new Track();
		foreach (TrackPoint tp in t) {
			TrackPoint b = new TrackPoint();
			b.DateTime = tp.DateTime;
			bare.AddPoint(b);
		}
		// Without altitude the climb is zero, while the duration still comes from the times alone.
		Assert.Equal(0, bare.GetStat().AltUp);
		Assert.Equal(TimeSpan.FromSeconds(30), bare.GetStat().Duration);
		// simple slope: a point without altitude, and the step out of it, get none
		Track gap = new Track();
		foreach (TrackPoint tp in MakeTrack(5)) {
			// Marks the third point's altitude invalid before it joins the new track.
			if (tp.Index == 2) tp.InvalidSet(TrackPoint.TpAttributes.Altitude);
			gap.AddPoint(tp);
		}
		gap.SlopeCalc(new SlopeOptions { method = SlopeMode.Simple });
		Assert.True(gap[2].Invalid(TrackPoint.TpAttributes.Slope) && gap[3].Invalid(TrackPoint.TpAttributes.Slope));
		// Point 3 is at 400 m and point 4 at 410 m, so the slope is a 10 m rise over the step's
		// distance, in percent.
		Assert.Equal(10 / gap[4].DistRel * 100, gap[4].Slope, 6);
	}

	[Fact]
	public void MovingAndRestingTimeFillTheRange()
	{
		// 12 points one minute apart; points 4 to 7 stand on one spot, a 3-minute stop
		Track t = new Track();
		for (int i = 0; i < 12; i++) {
			TrackPoint tp = new TrackPoint();
			tp.DateTime = new DateTime(2024, 5, 1, 10, i, 0, DateTimeKind.Utc);
			// Latitude rises by 0.001° up to i = 4, stays at 47.004 for i = 4 to 7 (10:04 to
			// 10:07, the 3-minute stop), then rises again from i = 8.
			tp.Pos = new Position(47.0 + Math.Min(i, 4) * 0.001 + Math.Max(i - 7, 0) * 0.001, 8.0);
			t.AddPoint(tp);
		}
		TrackStatOpts o = new TrackStatOpts(true);
		TrackStat st = t.GetStat(0, 11, o);
		Assert.Equal(TimeSpan.FromMinutes(3), st.RestingTime);
		Assert.Equal(TimeSpan.FromMinutes(8), st.MovingTime);
		o.pauseMinutes = 5;      // the stop is shorter than a pause: all of it counts as moving
		Assert.Equal(TimeSpan.FromMinutes(11), t.GetStat(0, 11, o).MovingTime);
		// Points 2 to 9 span 7 minutes and hold the whole stop, which with the 5-minute pause
		// still counts as moving.
		st = t.GetStat(2, 9, o);
		Assert.Equal(st.Duration, st.MovingTime + st.RestingTime);
		Assert.Equal(TimeSpan.FromMinutes(7), st.MovingTime);
	}

	[Fact]
	public void CsvReaderMapsHeaderColumns()
	{
		string csv = "INDEX,LATITUDE,LONGITUDE,HEIGHT,DATETIME\n1,47.1,8.2,450,2024-05-01 10:00:00\n2,47.2,8.3,460,2024-05-01 10:00:10\n";
		FileCSVOptions o = new FileCSVOptions();
		TrackSet ts = FileCSV.Decode(new MemoryStream(Encoding.ASCII.GetBytes(csv)), out List<string> errors, out List<string> warnings, o);
		Assert.Equal(2, ts[0].Count);
		Assert.Equal(47.2, ts[0][1].Pos.Lat().TotalDegrees, 6);
		Assert.Equal(460, ts[0][1].Altitude, 3);
		// The expected value has Kind Unspecified; DateTime equality compares ticks only, so the
		// Kind the reader sets does not matter.
		Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 10), ts[0][1].DateTime);
	}
}
