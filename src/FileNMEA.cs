/*
 * Reads NMEA 0183 logs into a TrackSet of one track and writes tracks as NMEA sentences. Decode
 * splits the input at LF, drops the binary UBX frames that u-center logs mix in and keeps each
 * line from its '$'. A line with a wrong checksum or a sentence that does not parse becomes a
 * warning. Sentences are grouped by fix: RMC and GGA carry the time of day and start a new fix
 * when it changes, while GSA and GSV belong to the fix they follow. An RMC with status A gives
 * the point's time, position and speed; GGA, GSA and GSV add altitude, geoid, DOPs, satellites
 * and the fix mode. Encode writes GGA, GSA when a DOP or the fix mode is known, GSV when the
 * satellites in view are known, and RMC, one group per point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace IXRIMEX
{
	public class FileNMEA
	{
		private static readonly Type cls = typeof(FileNMEA);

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

		/// <summary>
		/// Returns null when no RMC with a valid fix was found.
		/// </summary>
		public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
		{
			errors = new List<string>();
			warnings = new List<string>();

			MemoryStream ms = new MemoryStream();
			stream.CopyTo(ms);
			byte[] data = ms.ToArray();

			Track track = new Track();
			TrackPoint tp = null;
			TimeSpan tod = TimeSpan.MinValue;
			int quality = -1, fix = -1;
			int lc = 1;
			StringBuilder sb = new StringBuilder();

			// An RMC or GGA of another time of day ends the fix gathered so far and starts the next.
			void NextFix(TimeSpan t)
			{
				if (t == tod)
					return;
				AddFix(track, tp, quality, fix);
				tp = new TrackPoint();
				tod = t;
				quality = fix = -1;
			}

			for (int i = 0; i <= data.Length; i++)
			{
				// a UBX frame (sync 0xB5 0x62, class, id, length, payload, checksum) is skipped whole
				if (i + 8 <= data.Length && data[i] == 0xB5 && data[i + 1] == 0x62)
				{
					int len = data[i + 4] | (data[i + 5] << 8);
					if (i + 8 + len <= data.Length && UBX.Split(data, i) != null)
					{
						i += 7 + len;
						continue;
					}
				}
				if (i < data.Length && data[i] != '\n')
				{
					sb.Append((char)data[i]);
					continue;
				}

				string line = sb.ToString().Trim();
				sb.Length = 0;
				int lineNo = lc++;
				int start = line.IndexOf('$');
				if (start < 0)
					continue;
				line = line.Substring(start);

				if (line.Length < 4 || !NMEA.IsValidPacket(line))
				{
					warnings.Add(String.Format("{0} {1}: {2}", Lang.LocStr(cls, "Line", "Line"), lineNo, Lang.LocStr(cls, "invalid NMEA checksum", "invalid NMEA checksum")));
					continue;
				}

				string msg = null;
				if (line.StartsWith("$GPRMC", StringComparison.InvariantCultureIgnoreCase))
				{
					NMEA_RMC rmc = NMEA_RMC.FromString(line);
					if (rmc == null)
						msg = NMEA_RMC.ErrorMessage;
					else
					{
						NextFix(rmc.Timestamp.TimeOfDay);
						if (rmc.StatusGood && rmc.LatValid && rmc.LonValid)
						{
							tp.DateTime = DateTime.SpecifyKind(rmc.Timestamp, DateTimeKind.Utc);
							tp.Pos = new Position(rmc.Lat, rmc.Lon);
							if (rmc.SpeedValid)
								tp.SpeedOrig = rmc.Speed * 1.852;
						}
					}
				}
				else if (line.StartsWith("$GPGGA", StringComparison.InvariantCultureIgnoreCase))
				{
					NMEA_GGA gga = NMEA_GGA.FromString(line);
					if (gga == null)
						msg = NMEA_GGA.ErrorMessage;
					else
					{
						NextFix(gga.Timestamp.TimeOfDay);
						if (gga.AltitudeValid)
							tp.Altitude = gga.Altitude;
						if (gga.GeoidValid)
							tp.Geoid = gga.Geoid;
						if (gga.HdopValid)
							tp.Hdop = gga.Hdop;
						// GGA's "in view" field holds the satellites used for the fix
						if (gga.SatsInViewValid)
							tp.SatsInUse = gga.SatsInView;
						if (gga.FixModeValid)
							quality = gga.FixMode;
					}
				}
				else if (line.StartsWith("$GPGSA", StringComparison.InvariantCultureIgnoreCase))
				{
					NMEA_GSA gsa = NMEA_GSA.FromString(line);
					if (gsa == null)
						msg = NMEA_GSA.ErrorMessage;
					else if (tp != null)
					{
						if (gsa.PdopValid)
							tp.Pdop = gsa.Pdop;
						if (gsa.HdopValid)
							tp.Hdop = gsa.Hdop;
						if (gsa.VdopValid)
							tp.Vdop = gsa.Vdop;
						if (gsa.SatsInUseValid)
							tp.SatsUsed = (int[])gsa.SatsInUse.Clone();
						if (gsa.FixModeValid)
							fix = gsa.FixMode;
					}
				}
				else if (line.StartsWith("$GPGSV", StringComparison.InvariantCultureIgnoreCase))
				{
					// $GPGSV,pages,page,sats in view,...
					string[] f = line.Split(new char[] { ',', '*' });
					int siv;
					if (f.Length < 4 || !int.TryParse(f[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out siv))
						msg = "$GPGSV parsing error field 3: SATs in view";
					else if (tp != null)
						tp.SatsInView = siv;
				}
				if (msg != null)
					warnings.Add(String.Format("{0} {1}: {2}", Lang.LocStr(cls, "Line", "Line"), lineNo, msg));
			}
			AddFix(track, tp, quality, fix);

			if (track.Count <= 0)
				return null;

			TrackSet ts = new TrackSet();
			ts.Format = TrackFormat.NMEA;
			ts.AddTrack(track);
			return ts;
		}

		/// <summary>
		/// Adds the point of a finished fix if an RMC gave it a position. GGA quality 2 means DGPS
		/// and 3 PPS; otherwise GSA's mode 1/2/3 maps to NoFix/TwoD/ThreeD, and quality 0 alone to
		/// NoFix.
		/// </summary>
		private static void AddFix(Track track, TrackPoint tp, int quality, int fix)
		{
			if (tp == null || tp.Invalid(TrackPoint.TpAttributes.DateTime | TrackPoint.TpAttributes.Latitude))
				return;
			if (quality == 2)
				tp.FixMode = TrackPoint.TpFixMode.DGPS;
			else if (quality == 3)
				tp.FixMode = TrackPoint.TpFixMode.PPS;
			else if (fix >= 1 && fix <= 3)
				tp.FixMode = (TrackPoint.TpFixMode)fix;
			else if (quality == 0)
				tp.FixMode = TrackPoint.TpFixMode.NoFix;
			tp.ModifiedReset();
			track.AddPoint(tp);
		}

		private static string Inv(string fmt, params object[] args)
		{
			return String.Format(CultureInfo.InvariantCulture, fmt, args);
		}

		/// <summary>
		/// Writes track trIdx, or every track for -1, and returns false when there is no such
		/// track. Points without time or position are skipped. The stream is left open.
		/// </summary>
		public static bool Encode(Stream stream, TrackSet ts, int trIdx)
		{
			if (ts.Count <= 0 || trIdx >= ts.Count)
				return false;

			StreamWriter sw = new StreamWriter(stream, Encoding.ASCII);
			sw.NewLine = "\r\n";
			for (int trackIdx = (trIdx < 0 ? 0 : trIdx); trackIdx <= (trIdx < 0 ? ts.Count - 1 : trIdx); trackIdx++)
			{
				foreach (TrackPoint tp in ts[trackIdx])
				{
					if (tp.Invalid(TrackPoint.TpAttributes.DateTime | TrackPoint.TpAttributes.Latitude | TrackPoint.TpAttributes.Longitude))
						continue;

					string time = tp.DateTime.ToString("HHmmss.fff", CultureInfo.InvariantCulture);
					double lat = tp.Pos.Lat().TotalDegrees;
					double lng = tp.Pos.Lng().TotalDegrees;
					string pos = Inv("{0},{1},{2},{3}", NMEA.LatStr(Math.Abs(lat)), lat < 0 ? "S" : "N", NMEA.LngStr(Math.Abs(lng)), lng < 0 ? "W" : "E");

					TrackPoint.TpFixMode fm = tp.Valid(TrackPoint.TpAttributes.FixMode) ? tp.FixMode : TrackPoint.TpFixMode.Unknown;
					int quality = (fm == TrackPoint.TpFixMode.NoFix) ? 0 : (fm == TrackPoint.TpFixMode.DGPS) ? 2 : (fm == TrackPoint.TpFixMode.PPS) ? 3 : 1;
					sw.WriteLine(NMEA.CreatePacket(Inv("GPGGA,{0},{1},{2},{3},{4},{5},M,{6},M,,", time, pos, quality,
						tp.Valid(TrackPoint.TpAttributes.SatsInUse) ? Inv("{0:00}", tp.SatsInUse) : "",
						tp.Valid(TrackPoint.TpAttributes.HDOP) ? Inv("{0:0.00}", tp.Hdop) : "",
						tp.Valid(TrackPoint.TpAttributes.Altitude) ? Inv("{0:0.0##}", tp.Altitude) : "",
						tp.Valid(TrackPoint.TpAttributes.Geoid) ? Inv("{0:0.0##}", tp.Geoid) : "")));

					if (fm != TrackPoint.TpFixMode.Unknown || tp.Valid(TrackPoint.TpAttributes.PDOP | TrackPoint.TpAttributes.HDOP | TrackPoint.TpAttributes.VDOP, TrackPoint.TpAttribsOption.AtLeastOne))
					{
						string[] sats = new string[12];
						for (int i = 0; i < 12; i++)
							sats[i] = (tp.Valid(TrackPoint.TpAttributes.SatsUsed) && i < tp.SatsUsed.Length) ? Inv("{0:00}", tp.SatsUsed[i]) : "";
						string mode = (fm == TrackPoint.TpFixMode.Unknown) ? "" : (fm == TrackPoint.TpFixMode.NoFix) ? "1" : (fm == TrackPoint.TpFixMode.TwoD) ? "2" : "3";
						sw.WriteLine(NMEA.CreatePacket(Inv("GPGSA,A,{0},{1},{2},{3},{4}", mode, String.Join(",", sats),
							tp.Valid(TrackPoint.TpAttributes.PDOP) ? Inv("{0:0.00}", tp.Pdop) : "",
							tp.Valid(TrackPoint.TpAttributes.HDOP) ? Inv("{0:0.00}", tp.Hdop) : "",
							tp.Valid(TrackPoint.TpAttributes.VDOP) ? Inv("{0:0.00}", tp.Vdop) : "")));
					}
					if (tp.Valid(TrackPoint.TpAttributes.SatsInView))
						sw.WriteLine(NMEA.CreatePacket(Inv("GPGSV,1,1,{0:00}", tp.SatsInView)));
					// RMC last, as receivers that start a fix with GGA send it
					sw.WriteLine(NMEA.CreatePacket(Inv("GPRMC,{0},A,{1},{2},{3},{4},,,A", time, pos,
						tp.Valid(TrackPoint.TpAttributes.SpeedOrig) ? Inv("{0:0.000}", tp.SpeedOrig / 1.852) : "",
						tp.Valid(TrackPoint.TpAttributes.Course) ? Inv("{0:0.00}", tp.Course) : "",
						tp.DateTime.ToString("ddMMyy", CultureInfo.InvariantCulture))));
				}
			}
			sw.Flush();
			return true;
		}
	}
}
