/*
 * Stores bytes in a circular array: readPos marks the oldest unread byte, writePos marks the next
 * free slot, and both wrap modulo bufferSize. Producers append with Write. Consumers drain with
 * Read, the block Read, ReadLine or Discard, so the two positions chase each other around the
 * array. Methods that touch the array or move a position take lockObject, while Count and Free
 * read the positions without it. One more slot than the capacity is allocated so that equal
 * positions can stand for an empty buffer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using Ionic.Zip;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using PublicDomain;

namespace IXRIMEX
{
    public sealed class RingBuffer
    {
        /// <summary>
        /// Array length, one more than the requested capacity; all index arithmetic wraps modulo
        /// this value.
        /// </summary>
        private int bufferSize;
        private byte[] buffer;
        /// <summary>
        /// Index of the next byte to consume; equal to writePos when nothing is stored.
        /// </summary>
        private int readPos;
        /// <summary>
        /// Index where the next Write stores; moved only by Write and Clear.
        /// </summary>
        private int writePos;
        /// <summary>
        /// Guards the array and both positions; C# lock is reentrant, so the block Read can call
        /// Read() while already holding it.
        /// </summary>
        object lockObject = new object();
        /// <summary>
        /// Constructs the Ringbuffer with the specified buffer size.
        /// </summary>
        /// <param name="capacity">Capacity of the buffer.</param>
        public RingBuffer(int capacity)
        {
            // With capacity 4 the array has 5 slots, and the fifth Write throws, so at most 4
            // bytes are held.
            bufferSize = capacity + 1;    // Remember one byte free to determine overflow/underflow
            buffer = new byte[bufferSize];
            readPos = 0;
            writePos = 0;
        }     

        /// <summary>
        /// Checks wheter no data is left in the buffer.
        /// </summary>
        /// <returns>False if there is still data in the buffer.</returns>
        public bool IsEmpty()
        {
            return readPos == writePos;
        }     

        /// <summary>
        /// Gets the number of bytes that are in the buffer.
        /// </summary>
        public int Count
        {
            get
            {
                // A negative difference means writePos has wrapped past the end: bufferSize 5,
                // readPos 3, writePos 1 gives -2 + 5 = 3 bytes (slots 3, 4, 0).
                int delta = writePos - readPos;
                if (delta < 0)
                {
                    delta += bufferSize;
                }
                return delta;
            }
        }     

        /// <summary>
        /// Gets the number of bytes that can additionally be stored in the buffer.
        /// </summary>
        public int Free
        {
            get
            {
                // Subtracts the reserved slot: with bufferSize 5 and Count 3, one more byte fits.
                return bufferSize - Count - 1;
            }
        }    

        /// <summary>
        /// Discards all information in the buffer.
        /// </summary>
        public void Clear()
        {
            lock (lockObject)
            {
                // Only the positions reset; old bytes stay in the array but can no longer be
                // reached by Read.
                readPos = writePos = 0;
            }
        }     

        /// <summary>
        /// Exposes the buffer as an array. Either the read or the write position may be changed
        /// to access old or new data manually.
        /// </summary>
        /// <param name="index">Index that is added to the current read/write position.</param>
        /// <returns>Byte value at the specified position.</returns>
        public byte this[int index]
        {
            get
            {
                byte result;
                lock (lockObject)
                {
                    // Index is relative to the oldest unread byte, and neither accessor moves a
                    // position, so this looks ahead without consuming.
                    result = buffer[(readPos + index) % bufferSize];
                }
                return result;
            }
            set
            {
                lock (lockObject)
                {
                    // Stores ahead of writePos without making the byte readable; only Write
                    // advances writePos.
                    buffer[(writePos + index) % bufferSize] = value;
                }
            }
        }     

        /// <summary>
        /// Writes one byte to the buffer, moving the insertion point.
        /// </summary>
        public void Write(byte data)
        {
            lock (lockObject)
            {
                // Checks first, then stores and advances; the exception is raised when the advanced
                // writePos would land on readPos.
                int next = (writePos + 1) % bufferSize;
                if (next == readPos)
                {
                    throw new Exception("Overflow in ringbuffer");
                }
                buffer[writePos] = data;
                writePos = next;
            }
        }     

        /// <summary>
        /// Reads the next byte without consuming it.
        /// </summary>
        public byte Peek()
        {
            byte result;
            lock (lockObject)
            {
                // This is the slot Read would return next, but readPos is left unchanged.
                result = buffer[readPos];
            }
            return result;
        }     

        /// <summary>
        /// Reads the next byte from the buffer, consuming it.
        /// </summary>
        /// <returns>Next byte from the buffer.</returns>
        public byte Read()
        {
            byte result;
            int pos;
            lock (lockObject)
            {
                pos = readPos;
                // Advancing and fetching happen under one lock, so two readers never get the same
                // slot.
                readPos = (readPos + 1) % bufferSize;
                result = buffer[pos];
            }
            return result;
        }     

        /// <summary>
        /// Reads at most the specified amount of bytes from the buffer, consuming them.
        /// </summary>
        /// <param name="buffer">Destination buffer. Must be able to store at least the number of bytes specified.</param>
        /// <param name="offset">Offset into the destination buffer specifying where to store the first byte that was read.</param>
        /// <param name="len">Maximum length of bytes to read.</param>
        /// <returns>Actual number of bytes that could be read.</returns>
        public int Read(byte[] buffer, int offset, int len)
        {
            int result;
            lock (lockObject)
            {
                int i = 0;
                // Stops at len bytes or when the buffer drains, so the result may be below len,
                // and 0 on an empty buffer.
                while (i < len && Count > 0)
                {
                    buffer[offset + i] = Read();
                    i++;
                }
                result = i;
            }
            return result;
        }     

        /// <summary>
        /// Reads characters terminated from the given character set.
        /// </summary>
        /// <param name="eol">String containing all valid EOL characters.</param>
        /// <returns>Returns a string or null if no EOL was found in this character sequence
        /// without consuming the buffer.
        /// The EOL character(s) will not be returned with the string.</returns>
        public string ReadLine(string eol)
        {
            List<char> chars = new List<char>(128);
            int pos;
            bool foundEol = false;
            string result = null;
            lock (lockObject)
            {
                // Check if there is an end of line character
                pos = readPos;
                // Scans from the oldest byte up to writePos without consuming anything yet.
                while (pos != writePos && !foundEol)
                {
                    // Each byte becomes the char with the same code, one byte per character.
                    char c = (char)buffer[pos];
                    // Any character in eol ends the line and is left out of the result.
                    if (eol.IndexOf(c) >= 0)
                    {
                        foundEol = true;
                    }
                    else
                    {
                        chars.Add(c);
                    }
                    pos = (pos + 1) % bufferSize;
                }
                if (foundEol)
                {
                    // Data ready to read. Extract it from the buffer
                    readPos = pos;
                    char[] resultChars = new char[chars.Count];
                    chars.CopyTo(resultChars);
                    result = new String(resultChars);
                }
                else
                {
                    // Nothing is consumed, so a partial line stays buffered until its EOL arrives.
                    result = null;
                }
            }
            return result;
        }      
        public string ReadLine()
        {
            // Only \n ends a line, so a preceding \r stays in the returned string.
            return ReadLine("\n");
        }        

        /// <summary>
        /// Discards the specified amount of bytes from the input buffer.
        /// </summary>
        /// <param name="bytes">Bytes to discard.</param>
        public void Discard(int bytes)
        {
            lock (lockObject)
            {
                // Clamps to the stored amount so readPos never passes writePos: Discard(10) with 3
                // bytes stored moves readPos by 3.
                if (Count < bytes)
                {
                    bytes = Count;
                }
                readPos = (readPos + bytes) % bufferSize;
            }
        }
        /// <summary>
        /// Walks Length bytes from readPos in rows of 16 through the indexer, without consuming
        /// them.
        /// </summary>
        public void displayBuffer(int Length)
        {

            for (int row = 0; row < Length; row = row + 16)
            {
                for (int i = row; i < row + 16; i++)
                {
                }
                for (int i = row; i < row + 16; i++)
                {
                    char c;
                    if (i < Length)
                    {
                        c = (char)this[i];
                    }
                    else
                        c = ' ';
                    // Characters outside the printable ASCII range from space to tilde become '.'.
                    if (c < ' ' || c > '~')
                        c = '.';
                }
            }
        }    

    }
}
