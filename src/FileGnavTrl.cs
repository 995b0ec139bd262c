/*
 * Reads a binary point log made of fixed 16-byte records into a TrackSet holding a single track.
 * The path-based Decode opens the file and passes the stream to the stream-based Decode. Any
 * exception during opening or reading becomes one error line and a null result. Each record
 * becomes one TrackPoint, holding a Unix-second timestamp, latitude, longitude and altitude, and
 * points are added in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace IXRIMEX
{
    class FileGnavTrl
    {
        /// <summary>
        /// Adds the seconds to the Unix epoch tagged as UTC, with no time-zone conversion. So
        /// 3600 gives 01:00 on the epoch day, labelled UTC, and negative values land before the
        /// epoch.
        /// </summary>
        private static DateTime DateTimeFromUnix(int unixSeconds)
        {
            DateTime res = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Utc);
            res = res.AddSeconds(unixSeconds);
            return res;
        }

        public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet res = null;
            try
            {
                using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    res = Decode(stream, out errors, out warnings);
                }
            }
            catch (Exception ex)
            {
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(string.Format("ERROR: {0}", ex.Message));
                res = null;
            }
            return res;
        }

        public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
        {
            errors = new List<string>();
            warnings = new List<string>();
            Track track = new Track();
            byte[] buff = new byte[16];
            byte[] altBuff = new byte[4];
            int timestamp;
            double lat, lon;
            double alt;

            // The loop stops at the first read that returns fewer than 16 bytes, so a trailing
            // partial record is dropped. Bytes 0-3 hold the timestamp and bytes 4-7 and 8-11 hold
            // latitude and longitude, all read in the machine's byte order.
            while (stream.Read(buff, 0, buff.Length) == buff.Length)
            {
                timestamp = BitConverter.ToInt32(buff, 0);
                lat = BitConverter.ToSingle(buff, 4);
                lon = BitConverter.ToSingle(buff, 8);
                // The altitude bytes 12-15 are rotated so that byte 15 comes first, and the float
                // is read from that reordered buffer.
                altBuff[0] = buff[15];
                altBuff[1] = buff[12];
                altBuff[2] = buff[13];
                altBuff[3] = buff[14];
                alt = BitConverter.ToSingle(altBuff, 0);
                TrackPoint tp = new TrackPoint();
                tp.DateTime = DateTimeFromUnix(timestamp);
                tp.Pos = new Position(lat, lon);
                tp.Altitude = alt;
                tp.ModifiedReset();
                track.AddPoint(tp);
            }
            // A stream with no complete record returns null with both lists empty, not with an
            // error.
            if (track.Count <= 0)
                return null;
            TrackSet res = new TrackSet();
            res.Format = TrackFormat.GNAVTRL;
            res.AddTrack(track);
            return res;
        }
    }
}
