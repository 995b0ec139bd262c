using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using IXRIMEX;
using Xunit;

public class NmeaSaveTests
{
	// A track opened and saved again as NMEA keeps its minutes and its fix mode.
	[Fact]
	public void TrackSavedAsNmeaKeepsMinutesAndFixModeWithoutDops()
	{
		TrackSet ts = new TrackSet();
		ts.AddTrack(CoreTests.MakeTrack(3, 47.3, 8.5));
		TrackPoint.TpFixMode[] modes = { TrackPoint.TpFixMode.PPS, TrackPoint.TpFixMode.ThreeD, TrackPoint.TpFixMode.TwoD };
		for (int i = 0; i < 3; i++)
			ts[0][i].FixMode = modes[i];
		MemoryStream ms = new MemoryStream();
		Assert.True(FileNMEA.Encode(ms, ts, 0));
		Assert.Contains("4718.0000,N,00830.0000,E", Encoding.ASCII.GetString(ms.ToArray()));

		TrackSet back = FileNMEA.Decode(new MemoryStream(ms.ToArray()), out List<string> errors, out List<string> warnings);
		Assert.Empty(warnings);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(ts[0][i].Pos.Lat().TotalDegrees, back[0][i].Pos.Lat().TotalDegrees, 9);
			Assert.Equal(modes[i], back[0][i].FixMode);
		}
	}
}
