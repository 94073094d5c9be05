using System;

namespace Unity.IO.Compression
{
    /// <summary>
    /// Bit output of a deflate writer into a caller's array, as RFC 1951 lays it out: bits fill each
    /// byte from the least significant end and 16-bit values go little-endian.
    /// </summary>
    internal class OutputBuffer
    {
        private byte[] byteBuffer;
        private int pos;
        private uint bitBuf;
        private int bitCount;

        public void UpdateBuffer(byte[] output)
        {
            byteBuffer = output;
            pos = 0;
        }

        public int BytesWritten => pos;

        public int FreeBytes => byteBuffer.Length - pos;

        // The number of bytes the pending bits still need. Example: 3 pending bits need 1 byte.
        public int BitsInBuffer => (bitCount + 7) / 8;

        public void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            while (bitCount >= 8)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount -= 8;
            }
        }

        // Pads the pending bits with zeros out to a whole byte.
        public void FlushBits()
        {
            if (bitCount > 0)
            {
                WriteBits(8 - bitCount, 0);
            }
        }

        public void WriteUInt16(ushort value)
        {
            WriteBits(16, value);
        }

        public void WriteBytes(byte[] byteArray, int offset, int count)
        {
            if (bitCount == 0)
            {
                Array.Copy(byteArray, offset, byteBuffer, pos, count);
                pos += count;
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    WriteBits(8, byteArray[offset + i]);
                }
            }
        }
    }
}
