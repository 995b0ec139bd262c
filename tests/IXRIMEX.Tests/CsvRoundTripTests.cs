using System.Collections.Generic;
using System.IO;
using IXRIMEX;
using Xunit;

public class CsvRoundTripTests
{
	[Fact]
	public void CsvWrittenAndReadBackKeepsAltitudeAndPressure()
	{
		Track t = CoreTests.MakeTrack(3);
		foreach (TrackPoint tp in t)
			tp.Pressure = 950 + tp.Index;
		t.CalcBaroAlt();
		TrackSet ts = new TrackSet();
		ts.AddTrack(t);
		MemoryStream ms = new MemoryStream();
		Assert.True(FileCSV.Encode(ms, ts, 0, new FileCSVOptions()));
		TrackSet back = FileCSV.Decode(new MemoryStream(ms.ToArray()), out List<string> errors, out List<string> warnings, new FileCSVOptions());
		Assert.Empty(errors);
		for (int i = 0; i < 3; i++) {
			Assert.Equal(t[i].Altitude, back[0][i].Altitude, 2);
			Assert.Equal(t[i].Pressure, back[0][i].Pressure, 2);
		}
	}
}
