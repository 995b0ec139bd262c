/*
 * Decodes a binary GPS logger dump into a TrackSet holding one track. The stream is scanned byte
 * by byte for record markers. A long record carries an absolute GPS time and full ECEF
 * coordinates, while a short record carries elapsed seconds and coordinate differences added onto
 * the previous record. Time and x, y, z therefore persist across loop iterations, and every record
 * is converted to latitude, longitude and altitude through Utils.ECEFtoLLH. The points are sorted
 * by time before they are added to the track.
 */
using System;
using System.Collections.Generic;

namespace IXRIMEX
{
    class FileSkyTraq
    {
        /// <summary>
        /// Each gpsEpoch adds 1024 weeks of week-number rollover. E.g. epoch 1, week 500 and
        /// timeOfWeek 3600 give (1024+500)*7 = 10668 days plus one hour after the base date, with
        /// Utc kind.
        /// </summary>
        public static DateTime gps_time_to_timestamp(int gpsEpoch, int week, int timeOfWeek)
        {
            // GPS epoch is 1980 Jan 06 00:00:00
            DateTime basedate = new DateTime(1980, 1, 6, 0, 0, 0, DateTimeKind.Utc);

            // add weeks from rollovers and current week + timeOfWeek
            TimeSpan ts = new TimeSpan((gpsEpoch * 1024 + week) * 7, 0, 0, timeOfWeek);
            return basedate + ts;
        }

        private static void decode_long_entry(byte[] buf, out int speed, out DateTime time,
            ref int ecef_x, ref int ecef_y, ref int ecef_z)
        {
            speed = buf[0];

            // The week is 12 bits, with the low nibble of buf[1] above buf[2]; the time of week is
            // 20 bits, with buf[3] and buf[4] above the high nibble of buf[1].
            int week = buf[2] + ((buf[1] & 0xf) << 8);
            int timeOfWeek = (buf[3] << 12) + (buf[4] << 4) + ((buf[1] >> 4) & 0xf);
            // Each coordinate is built from two big-endian 16-bit halves, low half first: bytes
            // 5,6 = 0x12,0x34 and 7,8 = 0xAB,0xCD give 0xABCD1234. A top byte of 0x80 or more
            // reaches the sign bit, so the result can be negative.
            ecef_x = (buf[6]) + (buf[5] << 8) + (buf[8] << 16) + (buf[7] << 24);
            ecef_y = (buf[10]) + (buf[9] << 8) + (buf[12] << 16) + (buf[11] << 24);
            ecef_z = (buf[14]) + (buf[13] << 8) + (buf[16] << 16) + (buf[15] << 24);

            // Epoch 1 is fixed, so every long record is dated within the second 1024-week period.
            time = gps_time_to_timestamp(1, week, timeOfWeek);
        }


        /// <summary>
        /// The time and position passed in are those left by the previous record, and the decoded
        /// offsets are added to them in place.
        /// </summary>
        private static void decode_short_entry(byte[] buf, out int speed, ref DateTime time,
                                               ref int ecef_x, ref int ecef_y, ref int ecef_z)
        {
            speed = buf[0];

            // 16-bit elapse_time, 10-bit diff_x, 10-bit diff_y, 10-bit diff_z
            int elapse_time = (buf[1] << 8) + (buf[2]);
            int diff_x = ((buf[3]) << 2) + ((buf[4] >> 6) & 0x3);
            // diff_y takes its low 6 bits from buf[4] and its high 4 bits from the top nibble of
            // buf[5]; a difference above 511 is a negative one, 512 standing for -1 and 1023 for
            // -512.
            int diff_y = (buf[4] & 0x3f) + (((buf[5] >> 4) & 0xf) << 6);
            int diff_z = ((buf[5] & 0x3) << 8) + (buf[6]);
            if (diff_x > 511) diff_x = 511 - diff_x;
            if (diff_y > 511) diff_y = 511 - diff_y;
            if (diff_z > 511) diff_z = 511 - diff_z;
            // Elapsed seconds accumulate: a time of 10:00:00 with elapse_time 5 gives 10:00:05.
            time = time.AddSeconds(elapse_time);
            ecef_x = ecef_x + diff_x;
            ecef_y = ecef_y + diff_y;
            ecef_z = ecef_z + diff_z;
        }

        public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet ts = null;

            try
            {
                using (System.IO.Stream s = System.IO.File.Open(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    ts = FileSkyTraq.Decode(s, out errors, out warnings);
                }
            }
            catch (Exception ee)
            {
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(string.Format("ERROR: {0}", ee.Message));
                ts = null;
            }

            return ts;
        }

        public static TrackSet Decode(System.IO.Stream stream, out List<string> errors, out List<string> warnings)
        {
            TrackSet ts = new TrackSet();
            ts.Format = TrackFormat.SKYTRAQ;

            errors = new List<string>();
            warnings = new List<string>();

            Track cur = new Track();
            List<TrackPoint> allPoints = new List<TrackPoint>();

            // These carry the last decoded time and ECEF position into the next record; a short
            // record before any long one starts from zero and DateTime.MinValue.
            DateTime timestamp = DateTime.MinValue;
            int x = 0;
            int y = 0;
            int z = 0;
            int speed = 0;

            double lat = 0;
            double lon = 0;
            double alt = 0;

            byte[] recType = new byte[1];
            // Long and short payload buffers are reused for every record.
            byte[] bLong = new byte[18];
            byte[] bShort = new byte[8];

            while (stream.Read(recType, 0, recType.Length) == recType.Length)
            {
                // Any other byte is skipped on its own, so decoding picks up again at the next
                // marker byte.
                if (recType[0] == 0x40 || recType[0] == 0x80)
                {
                    if (recType[0] == 0x40)
                    {
                        // A record cut short at the end of the stream stops decoding, and the
                        // points read so far are kept.
                        if (stream.Read(bLong, 0, bLong.Length) != bLong.Length) 
                            break;

                        decode_long_entry(bLong, out speed, out timestamp, ref x, ref y, ref z);
                        Utils.ECEFtoLLH(x, y, z, out lat, out lon, out alt);
                    }
                    else if (recType[0] == 0x80)
                    {
                        if (stream.Read(bShort, 0, bShort.Length) != bShort.Length) 
                            break;

                        decode_short_entry(bShort, out speed, ref timestamp, ref x, ref y, ref z);
                        Utils.ECEFtoLLH(x, y, z, out lat, out lon, out alt);
                    }

                    TrackPoint tp = new TrackPoint();
                    tp.DateTime = timestamp;
                    tp.Pos = new Position(lat, lon);
                    tp.Altitude = alt;
                    tp.SpeedOrig = speed;
                    tp.ModifiedReset();

                    allPoints.Add(tp);
                }
            }

            // Sort by timestamp
            allPoints.Sort(delegate(TrackPoint a, TrackPoint b)
            {
                // List.Sort is not stable, so points sharing a timestamp may change their relative
                // order.
                return a.DateTime.CompareTo(b.DateTime);
            }
            );

            foreach (TrackPoint tp in allPoints)
            {
                cur.AddPoint(tp);
            }

            // With no records the TrackSet is returned without any track, not as null.
            if (cur != null && cur.Count > 0)
                ts.AddTrack(cur);

            return ts;
        }
    }
}
