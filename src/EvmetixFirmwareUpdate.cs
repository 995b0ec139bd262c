/*
 * Drives a firmware upload to a logger as a state machine fed one received character at a time
 * through FwUpdateCharReceived, which advances curStep and replies through the callback given to
 * StartUpgrade. The calls must come in this order: construction or Reset, then device characters
 * until curState becomes NotStarted, then StartUpgrade, then more characters until Finished or
 * Error. The file is read in 128-byte chunks that the XModem object frames. bytesSent only grows
 * when the device acknowledges a packet, so bytesSent against totalBytes gives confirmed progress.
 */
using System.IO;
using System.Windows.Forms;

namespace IXRIMEX
{
	class EvmetixFirmwareUpdate
	{
		const byte SOH = 0x01;	// = start of 128 byte data packet
		const byte EOT = 0x04;	// = end of transmission
		const byte ACK = 0x06;	// = receive OK
		const byte NAK = 0x15;	// = receive error or nothing to do (timeout or file not found)

		// this must be 128, because all firmware files are handled as 128-byte packets
		const int bufferLength = 128;

		public enum State { WaitingForDevice, NotStarted, InProgress, Finished, Error, ErrorNotUpdateMode }

		public State curState;	// current update state

		public delegate bool SendToDeviceHandler(byte[] buffer);
		SendToDeviceHandler sendToDeviceFunc;

		public int totalBytes;		// total bytes to send
		public int bytesSent;		// total bytes already sent

		FileStream	inStream;	// firmware file stream
		XModem		xmodem;		// error handling layer
		byte[]		inBuf;		// firmware read buffer
		int			curReadLen;	// number of bytes read from file for current packet
		int			curStep;	// current step of update procedure
		int			invCharCount;	// number of invalid characters received from device

		// create a firmware update handler for a device
		public EvmetixFirmwareUpdate()
		{
			inBuf = new byte[bufferLength];
			xmodem = new XModem(bufferLength);
			Reset();
		}

		public void Reset()
		{
			CloseInputStream();
			// -1 marks an unknown size until StartUpgrade reads the file length.
			totalBytes = -1;
			bytesSent = 0;
			inStream = null;
			curStep = 0;
			invCharCount = 0;
			curState = State.WaitingForDevice;
		}

		/// <summary>
		/// Inverts the callback's result: the callback returns true on success, and this returns
		/// true on failure. A null packet also counts as failure.
		/// </summary>
		bool SendOutToDevice(byte[] buf)
		{
			if(buf != null)
				return sendToDeviceFunc(buf) == false;	// return true if an error occurs

			return true;	// return true if buffer = null
		}

		/// <summary>
		/// Accepted only after step 0 has set NotStarted. Returns null on success or a message
		/// string otherwise. After this call, two more 'C' characters must arrive (steps 1 and 2)
		/// before the first packet goes out.
		/// </summary>
		public string StartUpgrade(string filename, SendToDeviceHandler callback)
		{
			if(this.curState != State.NotStarted)
				return "PROGRAMMING ERROR: illegal device state!";

			try {
				inStream = File.Open(filename, FileMode.Open, FileAccess.Read);	// buffered io
			}
			catch {
				return "ERROR: cannot open firmware file!";
			}

			totalBytes = (int)inStream.Length;
			bytesSent = 0;
			curReadLen = 0;
			invCharCount = 0;
			sendToDeviceFunc = callback;

			curState = State.InProgress;
			curStep = 1;
			
			return null;
		}

		void CloseInputStream()
		{
			try {
				if(inStream != null) {
					inStream.Close();
					inStream.Dispose();
				}
			}
			catch {}
			finally {
				inStream = null;
			}
		}

		public void FwUpdateCharReceived(char rxChar)
		{
			bool err = false;

			try {
				switch(curStep) {
				case 0:	// skip remaining invalid characters (if device is not in update mode)
					// With the post-increment, the fourth non-'C' character (counter already 3)
					// sets ErrorNotUpdateMode, and earlier ones fall back to WaitingForDevice.
					// This branch runs whatever curState is, so it also replaces Finished or
					// Error.
					if(rxChar != (char)0x43) {
						// tolerate characters that are not "C" up to three times, then the device is not in update mode
						curState = invCharCount++ >= 3 ? State.ErrorNotUpdateMode : State.WaitingForDevice;
					}
					else if(curState == State.WaitingForDevice) {
						// set state to "ready" when we get the very first "C" back from the device
						curState = State.NotStarted;
					}

					break;

				case 1:		// wait for first handshake from device
					if(rxChar != (char)0x43)
						err = true;
					else
						curStep = 2;

					break;

				case 2:		// send first packet
					if(rxChar != 0x43)
						err = true;
					else if((curReadLen = inStream.Read(inBuf, 0, inBuf.Length)) <= 0)
						err = true;
					else {
						err = SendOutToDevice(xmodem.EncodePacket(inBuf, curReadLen));
						// Step 3 means more packets follow, and step 4 means this packet is the
						// last. For a 300-byte file the packets are 128 bytes (0+128<300, step 3),
						// 128 (128+128<300, step 3) and 44 (a short read, step 4). A 256-byte file
						// ends on a full packet because 128+128 is not below 256.
						curStep = curReadLen == bufferLength && bytesSent + curReadLen < totalBytes ? 3 : 4;
					}

					break;

				case 3:		// wait for reception confirmation from device
					if(rxChar == ACK) {
						// send next packet
						bytesSent += curReadLen;

						if((curReadLen = inStream.Read(inBuf, 0, inBuf.Length)) <= 0)
							err = true;
						else {
							err = SendOutToDevice(xmodem.EncodePacket(inBuf, curReadLen));
							curStep = curReadLen == bufferLength && bytesSent + curReadLen < totalBytes ? 3 : 4;
						}
					}
					else if(rxChar == NAK) {	// checksum error: resend last packet
						// curReadLen, bytesSent and curStep stay unchanged, so repeated NAKs keep
						// resending without skewing the byte count.
						err = SendOutToDevice(xmodem.GetCurPacket());
					}
					else
						err = true;

					break;

				case 4:		// wait for reception confirmation from device
					if(rxChar == ACK) {
						bytesSent += curReadLen;
						err = SendOutToDevice(new byte[] { EOT });
						curStep = 5;
					}
					else if(rxChar == NAK) {	// checksum error: resend last packet
						err = SendOutToDevice(xmodem.GetCurPacket());
					}
					else
						err = true;

					break;

				case 5:	// wait for end of transmission confirmation from device
					if(rxChar == ACK) {
						CloseInputStream();
						curState = State.Finished;
						curStep = 0;
					}
					else if(rxChar == NAK) {
						err = SendOutToDevice(new byte[] { EOT });
					}
					else
						err = true;

					break;

				default:
					err = true;
					break;
				}
			}
			catch {
				// Any exception, for example from the stream or the callback, is treated like a
				// protocol error.
				err = true;
			}

			if(err) {
				CloseInputStream();
				curState = State.Error;
				curStep = 0;
			}
		}
	}
}
