/*
 * Frames, verifies and extracts binary protocol packets laid out as the sync bytes 0xB5 0x62, a
 * class byte, an id byte, a little-endian 16-bit payload length, the payload and a two-byte
 * checksum. CreatePacket and Split both rely on Checksum, which runs over the class byte through
 * the end of the payload. IsValidPacket takes the trailing two bytes as the expected checksum and
 * hands the rest to Valid, which skips the sync bytes before recomputing.
 */
using System;

namespace IXRIMEX
{
	class UBX
	{

		/// <summary>
		/// Two running byte sums that wrap modulo 256: chka adds each byte and chkb adds each new
		/// chka, so byte order matters. For input 0x01, 0x02: after the first byte chka=1, chkb=1;
		/// after the second byte chka=3, chkb=4.
		/// </summary>
		public static byte[] Checksum(byte[] payload, int offset, int count)
		{
			byte chka = 0x00;
			byte chkb = 0x00;
			for (int i = offset; i < offset+count; i++)
			{
				chka += payload[i];
				chkb += chka;
			}
			return new byte[] { chka, chkb};
		}

		public static byte[] Checksum(byte[] payload)
		{
			return Checksum(payload, 0, payload.Length );
		}

		public static byte[] CreatePacket(byte msgClass, byte msgId, byte[] payload, int offset, int count)
		{
			byte[] packet = new byte[6 + count + 2];

			packet[0] = 0xb5;
			packet[1] = 0x62;
			packet[2] = msgClass;
			packet[3] = msgId;
			// A payload length of 300 (0x012C) is stored as 0x2C, then 0x01.
			packet[4] = (byte)((count >> 0) & 0xff);
			packet[5] = (byte)((count >> 8) & 0xff);

			for (int i = 0; i < count; i++)
				packet[6+i] = payload[offset+i];

			// Start at index 2 so the sync bytes are excluded.
			byte[] chk = Checksum(packet, 2, 4 + count);

			for (int i = 0; i < chk.Length; i++)
				packet[6+count+i] = chk[i];

			return packet;
		}

		public static byte[] CreatePacket(byte msgClass, byte msgId, byte[] payload)
		{
			return CreatePacket(msgClass, msgId, payload, 0, payload.Length);
		}

		public static bool IsValidPacket(byte[] ba, int offset, int count)
		{
			byte[] chk = new byte[2];
			chk[0] = ba[offset+count-2];
			chk[1] = ba[offset+count-1];
			return Valid(ba, offset, count-2, chk);
		}

		public static bool IsValidPacket(byte[] ba)
		{
			return IsValidPacket(ba, 0, ba.Length);
		}

		public static bool Valid(byte[] ba, int offset, int count, byte[] checksum1)
		{
			// Offset+2 drops the sync bytes, so the sum covers only the class, id, length and
			// payload bytes.
			byte[] checksum2 = Checksum(ba, offset+2, count-2);
			return ((checksum1[0] == checksum2[0]) && (checksum1[1] == checksum2[1]));
		}

		public static bool Valid(byte[] ba, byte[] checksum)
		{
			return Valid(ba, 0, ba.Length, checksum);
		}

		public static byte[] Split(byte[] ba, int offset)
		{
			if ((offset + 8) > ba.Length)
				return null;

			if (ba[offset] != 0xb5)
				return null;

			if (ba[offset+1] != 0x62)
				return null;

			byte[] packet;

			// Rebuilds the little-endian length; bytes 0x2C, 0x01 give 300, so the frame copied
			// out is 308 bytes long.
			int count = unchecked( ( (ba[offset + 5] << 8) | ba[offset + 4]));

			if ((offset + 8 + count) > ba.Length)
				return null;

			packet = new byte[8+count];

			Array.Copy(ba, offset, packet, 0, 8+count);

			if (!IsValidPacket(packet))
				return null;

			return packet;
		}



	}
}
