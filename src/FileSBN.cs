/*
 * Decodes a binary logger recording into a single time-ordered track. Decode reads framed packets
 * one after another through ReadPacket, which checks the start marker, length, checksum and end
 * marker. The first packet must carry message ID 0xFD. Every later packet with ID 0x29 becomes a
 * TrackPoint through ReadPoint, ParseFixMode and ParseDateTime. The points are sorted by time
 * before they go into the track, and the file-name overload turns any exception into an error
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace IXRIMEX
{
    // http://www.sparkfun.com/datasheets/GPS/SiRF/GSD4t_NL-V2.3.3-Sirf-Binary.pdf
    class FileSBN
    {
        /// <summary>
        /// Holds one payload whose first byte is the message ID, so payload offsets used by callers
        /// count that ID byte as index 0.
        /// </summary>
        private class SBNPacket
        {
            byte[] payload;
            public SBNPacket(byte[] payload)
            {
                this.payload = payload;
            }

            public byte Data(int idx)
            {
                return payload[idx];
            }

            public int MessageID
            {
                get { return Data(0); }
            }

            public int GetInt32(int startIdx)
            {
                return FileSBN.GetInt32(payload, startIdx);
            }
            public uint GetUInt32(int startIdx)
            {
                return FileSBN.GetUInt32(payload, startIdx);
            }
            public int GetInt16(int startIdx)
            {
                return FileSBN.GetInt16(payload, startIdx);
            }
            public uint GetUInt16(int startIdx)
            {
                return FileSBN.GetUInt16(payload, startIdx);
            }
        }

        /// <summary>
        /// These helpers read the most significant byte first: they reverse the bytes because
        /// BitConverter uses machine order, so bytes 0x00 0x00 0x01 0x02 give 258 on a
        /// little-endian host.
        /// </summary>
        private static int GetInt32(byte[] ba, int idx)
        {
            byte[] rb = new byte[] { ba[idx + 3], ba[idx + 2], ba[idx + 1], ba[idx] };
            return System.BitConverter.ToInt32(rb, 0);
        }

        private static uint GetUInt32(byte[] ba, int idx)
        {
            byte[] rb = new byte[] { ba[idx + 3], ba[idx + 2], ba[idx + 1], ba[idx] };
            return System.BitConverter.ToUInt32(rb, 0);
        }

        private static int GetInt16(byte[] ba, int idx)
        {
            byte[] rb = new byte[] { ba[idx + 1], ba[idx] };
            return System.BitConverter.ToInt16(rb, 0);
        }

        private static uint GetUInt16(byte[] ba, int idx)
        {
            byte[] rb = new byte[] { ba[idx + 1], ba[idx] };
            return System.BitConverter.ToUInt16(rb, 0);
        }

        /// <summary>
        /// Returns null for a short read, a wrong marker or a checksum mismatch, and Decode's loop
        /// treats every null as the end of data.
        /// </summary>
        private static SBNPacket ReadPacket(Stream s)
        {
            byte[] buff = new byte[4];
            if (s.Read(buff, 0, buff.Length) != buff.Length) return null;
            if (!(buff[0] == 0xA0 && buff[1] == 0xA2)) return null; // start of sequence

            // The two length bytes are high-order first, so 0x00 0x5B gives a 91-byte payload.
            uint payloadlen = buff[2]*((uint) 0x100) + buff[3];
            byte[] payload = new byte[payloadlen];
            if (s.Read(payload, 0, payload.Length) != payload.Length) return null;

            uint calcCksum = 0;
            foreach (byte b in payload) calcCksum += b;
            // The checksum is the byte sum kept to 15 bits, so a payload of 0x29 and 0x01 must be
            // followed by 0x00 0x2A.
            calcCksum &= 0x7FFF;

            byte[] chkbuff = new byte[2];
            if (s.Read(chkbuff, 0, chkbuff.Length) != chkbuff.Length) return null;

            uint cksum = chkbuff[0] * ((uint)0x100) + chkbuff[1];
            if (calcCksum != cksum) return null;

            byte[] endseqbuff = new byte[2];
            if (s.Read(endseqbuff, 0, endseqbuff.Length) != endseqbuff.Length) return null;
            if (! (endseqbuff[0]==0xB0 && endseqbuff[1]==0xB3)) return null; // end of sequence

            return new SBNPacket(payload);
        }

        /// <summary>
        /// Consumes the first packet, so Decode's loop starts on the packet after it.
        /// </summary>
        private static bool ReadHeader(Stream s)
        {
            int MID_Header = 0xFD;  // the log's header packet
            SBNPacket pkt = ReadPacket(s);
            if (pkt == null || pkt.MessageID != MID_Header) return false;
            return true;
        }

        private static TrackPoint.TpFixMode ParseFixMode(SBNPacket pkt)
        {
            // If bytes 1 and 2 are both zero, the point is NoFix and byte 4 is never read.
            if (pkt.Data(1) == 0 && pkt.Data(2) == 0) return TrackPoint.TpFixMode.NoFix;


            TrackPoint.TpFixMode[] lut = new TrackPoint.TpFixMode[] {
                TrackPoint.TpFixMode.NoFix,
                TrackPoint.TpFixMode.NoFix,
                TrackPoint.TpFixMode.NoFix,
                TrackPoint.TpFixMode.TwoD,
                TrackPoint.TpFixMode.ThreeD,
                TrackPoint.TpFixMode.TwoD,
                TrackPoint.TpFixMode.ThreeD,
                TrackPoint.TpFixMode.NoFix,
            };

            // Only the low three bits index the table, so the index stays within its eight
            // entries: 0x04 gives ThreeD and 0x0B gives TwoD.
            int xused = pkt.Data(4) & 7;

            return lut[xused];
        }

        private static DateTime ParseDateTime(SBNPacket pkt)
        {
            int payloadidx = 11;
            int Year = (int)pkt.GetUInt16(payloadidx);
            int Month = (int)pkt.Data(payloadidx + 2);
            int Day = (int)pkt.Data(payloadidx + 3);
            int Hour = (int)pkt.Data(payloadidx + 4);
            int Minute = (int)pkt.Data(payloadidx + 5);
            // This two-byte field also carries the seconds, so 30500 adds 30.5 s. Out-of-range
            // values such as month 0 make the DateTime constructor throw, and the file overload
            // reports that as an error.
            int MilliSeconds = (int)pkt.GetUInt16(payloadidx + 6);

            return new DateTime(Year, Month, Day, Hour, Minute, 0, DateTimeKind.Utc).AddMilliseconds(MilliSeconds);
        }

        private static TrackPoint ReadPoint(SBNPacket pkt)
        {
            TrackPoint tp = new TrackPoint();
            tp.FixMode = ParseFixMode(pkt);
            tp.DateTime = ParseDateTime(pkt);
            // Each position is the raw signed integer times 1e-7, so 473000000 gives 47.3.
            tp.Pos = new Position(1e-7 * pkt.GetInt32(23), 1e-7 * pkt.GetInt32(27));
            tp.Altitude = 1e-2 * (pkt.GetInt32(35));
            // The raw value is scaled by 0.01 and then by 3.6, so 1000 gives 36.
            tp.SpeedOrig = (1e-2 * pkt.GetUInt16(40))*3.6;
            tp.SatsInView = pkt.Data(88);
            // A raw value of 5 gives an Hdop of 1.0.
            tp.Hdop = 2e-1 * pkt.Data(89);
            tp.ModifiedReset();
            return tp;
        }

        public static TrackSet Decode(string filename, out List<string> errors, out List<string> warnings)
        {
            TrackSet trackset = null;
            try
            {
                // Exceptions from opening the file or from decoding it fall into the catch below.
                // The caller then gets null and a single error line.
                using (Stream s = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    trackset = Decode(s, out errors, out warnings);
                }
            }
            catch (Exception ex)
            {
                errors = new List<string>();
                warnings = new List<string>();
                errors.Add(String.Format("ERROR: {0}", ex.Message));
                trackset = null;
            }
            return trackset;
        }

        public static TrackSet Decode(Stream stream, out List<string> errors, out List<string> warnings)
        {
            TrackSet trackset = new TrackSet();
            trackset.Format = TrackFormat.SBN;
            errors = new List<string>();
            warnings = new List<string>();

            int MID_MeasureNavigationData = 0x29; // measured navigation data out

            // When the first packet is missing or has another ID, this returns null and leaves
            // both lists empty.
            if (!ReadHeader(stream)) return null;

            Track track = new Track();

            List<TrackPoint> tpts = new List<TrackPoint>();
            SBNPacket pkt;
            // Decoding stops at the first packet that fails framing or its checksum, so no later
            // packets are read. A short read from the stream also ends decoding here.
            while ((pkt = ReadPacket(stream)) != null)
            {
                if (pkt.MessageID == MID_MeasureNavigationData)
                {
                    TrackPoint tp = ReadPoint(pkt);
                    if (tp != null)
                    {
                        tpts.Add(tp);
                    }
                }
            }

            // Sorting before AddPoint puts the points in time order whatever the order of the
            // packets.
            tpts.Sort(delegate (TrackPoint a, TrackPoint b) { return a.DateTime.CompareTo(b.DateTime); });
            foreach (TrackPoint tp in tpts) track.AddPoint(tp);
            // A recording with no usable points gives a TrackSet that holds no tracks, not null.
            if (track != null && track.Count > 0) trackset.AddTrack(track);

            return trackset;
        }
    }
}
