/*
 * Reads a logger's binary track file into a TrackSet holding at most one track. After a 64-byte
 * header, the file is read as fixed 32-byte records, and ReadPoint turns each into a TrackPoint.
 * ReadPoint takes fields at fixed offsets through SBPPacket's typed getters and unpacks the
 * timestamp with ParseDateTimePacked. Points are gathered, sorted by time and only then added to
 * the track, so the track follows timestamp order rather than file order.
 */
using System;
using System.IO;
using System.Collections.Generic;

using PublicDomain;

namespace IXRIMEX
{
    /// <summary>Class that encapsulates reading of trackpoints from an SBP data file.</summary>
    ///
    class FileSBP
    {
        /// <summary>
        /// Opens the file read-only and delegates to the stream overload. Any exception while
        /// opening or decoding, including one thrown for a malformed record, yields null with a
        /// single "ERROR:" line in errors and an empty warnings list.
        /// </summary>
        public static TrackSet Decode(String filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet result;

            try
            {
                using (var s = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    result = Decode(s, out errors, out warnings);
                }
            }
            catch (Exception e)
            {
                errors = new List<string>();
                warnings = new List<string>();

                errors.Add(String.Format("ERROR: {0}", e.Message));
                result = null;
            }
            return result;
        }

        private class SBPPacket
        {
            byte[] payload;

            public SBPPacket(byte[] payload)
            {
                this.payload = payload;
            }

            public byte Data(int idx)
            {
                return payload[idx];
            }

            public int GetInt32(int startIdx)
            {
                return FileSBP.GetInt32(payload, startIdx);
            }

            public UInt32 GetUInt32(int startIdx)
            {
                return FileSBP.GetUInt32(payload, startIdx);
            }

            public Int32 GetInt16(int startIdx)
            {
                return FileSBP.GetInt16(payload, startIdx);
            }

            public UInt32 GetUInt16(int startIdx)
            {
                return FileSBP.GetUInt16(payload, startIdx);
            }
        }

        /// <summary>
        /// Indexing the last byte throws IndexOutOfRangeException when fewer than four bytes remain
        /// at idx. BitConverter then reads the value in the machine's byte order.
        /// </summary>
        static Int32 GetInt32(Byte[] ba, int idx)
        {
            // Ensure enough data!
            Byte check = ba[idx + 3];

            return BitConverter.ToInt32(ba, idx);
        }

        static UInt32 GetUInt32(Byte[] ba, int idx)
        {
            // Ensure enough data!
            Byte check = ba[idx + 3];

            return BitConverter.ToUInt32(ba, idx);
        }

        static Int32 GetInt16(Byte[] ba, int idx)
        {
            // Ensure enough data!
            Byte check = ba[idx + 1];

            return BitConverter.ToInt16(ba, idx);
        }

        static UInt32 GetUInt16(Byte[] ba, int idx)
        {
            // Ensure enough data!
            Byte check = ba[idx + 1];

            return BitConverter.ToUInt16(ba, idx);
        }

        /// <summary>
        /// Reads the 64-byte header and discards it. A short read, such as from a file under 64
        /// bytes, returns false.
        /// </summary>
        static bool ReadHeader(Stream s)
        {
            byte[] headerBuf = new byte[64];
            if (s.Read(headerBuf, 0, headerBuf.Length) != headerBuf.Length)
            {
                return false;
            }

            return true;
        }

        static TrackPoint.TpFixMode ParseFixMode(SBPPacket pkt)
        {
            if (pkt.Data(1) == 0 && pkt.Data(2) == 0)
            {
                return TrackPoint.TpFixMode.NoFix;
            }

            TrackPoint.TpFixMode[] fixModeMap = {
                        TrackPoint.TpFixMode.NoFix, TrackPoint.TpFixMode.NoFix, TrackPoint.TpFixMode.NoFix,
                        TrackPoint.TpFixMode.TwoD, TrackPoint.TpFixMode.ThreeD, TrackPoint.TpFixMode.TwoD,
                        TrackPoint.TpFixMode.ThreeD, TrackPoint.TpFixMode.NoFix
                    };
            Byte fm = pkt.Data(4);
            // Only the low three bits pick the entry, so the index always stays inside the
            // eight-entry table; a byte of 0x0C gives mode 4, which maps to ThreeD.
            Byte mode = (byte)(fm & 0x7);

            return fixModeMap[mode];
        }

        /// <summary>
        /// DateTime's constructor throws ArgumentOutOfRangeException for fields these bit widths
        /// allow but it rejects, such as a day of 0 or minutes above 59.
        /// </summary>
        static DateTime ParseDateTimePacked(SBPPacket pkt, int idx)
        {
            int seconds, minutes, hours, day, month, year;

            // Internal date-time format in SBP file is:
            //
            // seconds :  0 ~ 59  : 6 bits
            // minutes :  0 ~ 59  : 6 bits
            // hours   :  0 ~ 23  : 5 bits
            // day     :  1 ~ 31  : 5 bits
            // month and year packed as (year - 2000) * 12 + month (0 ~ 11)
            //
            // Total bytes used: 4 (32 bits)

            seconds = pkt.Data(idx) & 0x3f;
            // Minutes take the first byte's top two bits as their low bits and the second byte's
            // low nibble as their high bits. Hours likewise join the second byte's top nibble with
            // one bit of the third byte.
            minutes = ((pkt.Data(idx) & 0xc0) >> 6) | (((pkt.Data(idx + 1) & 0x0f) << 2));
            hours = ((pkt.Data(idx + 1) & 0xf0) >> 4) | ((pkt.Data(idx + 2) & 0x01) << 4);
            day = (pkt.Data(idx + 2) & 0x3e) >> 1;
            // The month-year count spans the third byte's top two bits and all of the fourth byte.
            // A count of 25 gives month index 1, so month 2, and adds 2 to the base year.
            int md = (pkt.Data(idx + 2) & 0xC0) >> 6 | (pkt.Data(idx + 3) << 2);
            month = md % 12 + 1;
            year = 2000 + md / 12;

            // The track files are recorded in local time.
            return new DateTime(year, month, day, hours, minutes, seconds, DateTimeKind.Local);
        }

        static TrackPoint ReadPoint(SBPPacket pkt)
        {
            var p = new TrackPoint();

            // HDOP is stored in fifths, so a byte of 7 gives 1.4.
            p.Hdop = (double)pkt.Data(0) / 5.0;
            p.SatsInView = (int)pkt.Data(1);		// This is what TrackPoint considers satellite count

            int miliSeconds = (int)pkt.GetUInt16(2);
            // Only the remainder below 1000 is added to the whole-second time, so a field of 1250
            // adds 250 ms.
            double fractionOfSecond = (double)(miliSeconds % 1000);
            p.DateTime = ParseDateTimePacked(pkt, 4).AddMilliseconds(fractionOfSecond);

            // Not used: Walked distance
            //
            UInt32 totalDist = pkt.GetUInt32(8);
            UInt32 totalSpeed = pkt.GetUInt16(8);
            UInt32 deltaDist = pkt.GetUInt16(10);

            // Position
            double lat = (double)pkt.GetInt32(12) / 1e7;
            // Coordinates are signed integers scaled by 1e7, so 123456789 gives 12.3456789.
            double lon = (double)pkt.GetInt32(16) / 1e7;
            p.Pos = new Position(lat, lon);

            // Altitude
            double alt = (double)pkt.GetInt32(20) / 100.0;
            p.Altitude = alt;

            // Speed
            double spd = (double)pkt.GetUInt16(24) / 100.0;
            // Speeds are stored in hundredths; a raw 1000 gives 10.0, which becomes 36 for
            // SpeedOrig.
            double twoDSpeed = (double)pkt.GetUInt16(26) / 100.0;
            p.SpeedOrig = spd * 3.6;	// Speed is in mps but SpeedOrig is always in kph

            // Not used: Walked distance
            //
            pkt.GetUInt32(28);
            pkt.GetUInt16(28);
            pkt.GetUInt16(30);
            p.ModifiedReset();

            return p;
        }

        static SBPPacket ReadPacket(Stream s)
        {
            // A partial record at the end of the stream returns null, which ends decoding.
            byte[] packetBuf = new byte[32];
            if (s.Read(packetBuf, 0, packetBuf.Length) != packetBuf.Length)
            {
                return null;
            }
            return new SBPPacket(packetBuf);
        }

        public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
        {
            var ts = new TrackSet();
            ts.Format = TrackFormat.SBP;

            errors = new List<string>();
            warnings = new List<string>();

            // Without a full header the result is null and errors stays empty.
            if (!ReadHeader(stream))
            {
                return null;
            }

            // Decode one SBP-track
            Track t = new Track();
            // Points are collected here first so they can be sorted. List.Sort is not stable, so
            // points with equal timestamps may come out in any order.
            List<TrackPoint> trackPointList = new List<TrackPoint>();
            SBPPacket pkt;
            while (null != (pkt = ReadPacket(stream)))
            {
                TrackPoint p;
                if (null != (p = ReadPoint(pkt)))
                {
                    // Add to temporary track points list
                    trackPointList.Add(p);
                }

                // The check runs after the add, so reading stops once the list holds 5501 points.
                if (trackPointList.Count > 5500)
                {
                    break;
                }
            }

            // Sort the track points in to ascending date order
            trackPointList.Sort((TrackPoint a, TrackPoint b) => a.DateTime.CompareTo(b.DateTime));

            // Add all Trackpoints to list
            foreach (TrackPoint tmpP in trackPointList)
            {
                t.AddPoint(tmpP);
            }

            if (t != null)
            {
                // A file with a header but no full records gives a TrackSet with no tracks rather
                // than null.
                if (t.Count > 0)
                {
                    ts.AddTrack(t);
                }
            }

            return ts;
        }
    }
}
