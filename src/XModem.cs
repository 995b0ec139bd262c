/*
 * Builds fixed-size packets from a 0x01 start byte, a sequence number and its complement, the
 * payload padded with 0xFF, and a 16-bit CRC sent high byte first. The first EncodePacket after
 * construction or Reset numbers its packet 1, and each later call adds one. Every call overwrites
 * and returns the same array, which GetCurPacket also returns.
 */
using System;

namespace IXRIMEX
{
	/// <summary>
	/// Builds XModem-CRC packets for transfer to the device.
	/// </summary>
	internal class XModem
	{
		private Byte curSeqNo;
		private Byte[] curPacket;
		private int packetLength;
		private bool inTransmission;

		public XModem(int bufferLength)
		{
			// Five bytes cover the three-byte header and the two CRC bytes, so a 128-byte payload
			// gives a 133-byte packet.
			packetLength = bufferLength + 5;
			curPacket = new byte[packetLength];
			inTransmission = false;
		}
	
		/// <summary>
		/// Works most-significant bit first with polynomial 0x1021 and initial value 0. Encode runs
		/// it over the padded payload only, not over the header.
		/// </summary>
		static UInt16 CalcCRC(Byte[] buffer, int start, int length)
		{
			UInt16 crc = 0;
			for(int i = start; i < start + length; i++)
			{
				crc ^= (UInt16)((UInt16)buffer[i] << 8);
				for(int j = 0; j < 8; j++)
				{
					if((crc & 0x8000) > 0)
					{
						crc = (UInt16)((crc << 1) ^ 0x1021);
					}
					else
					{
						crc <<= 1;
					}
				}
			}
			return crc;
		}

		bool Encode(Byte[] buf, int bufferLength, Byte seqno)
		{
			if(bufferLength > (packetLength - 5))
			{
				return false;
			}
			
			curPacket[0] = 0x01;
			curPacket[1] = seqno;
			curPacket[2] = (Byte)~seqno;
			int i;
			for(i = 0; i < bufferLength; i++)
			{
				curPacket[3 + i] = buf[i];
			}
			for(i = 3 + bufferLength; i < curPacket.Length - 2; i++)
			{
				curPacket[i] = 0xFF;
			}
			UInt16 crc = CalcCRC(curPacket, 3, packetLength - 5);
			curPacket[curPacket.Length - 2] = (Byte)(crc >> 8);
			curPacket[curPacket.Length - 1] = (Byte)(crc & 0xFF);
			return true;
		}

		public void Reset()
		{
			inTransmission = false;
		}

		public Byte[] EncodePacket(Byte[] buffer, int bufferLength)
		{
			if(buffer == null || bufferLength > (packetLength - 5))
			{
				return null;
			}

			if(!inTransmission)
			{
				// The Byte counter wraps from 255 to 0.
				curSeqNo = 0;
				inTransmission = true;
			}
	
			if(!Encode(buffer, bufferLength, ++curSeqNo))
			{
				inTransmission = false;
				return null;
			}
			return curPacket;
		}

		public Byte[] GetCurPacket()
		{
			if(!inTransmission)
			{
				return null;
			}
			return curPacket;
		}
	}
}
