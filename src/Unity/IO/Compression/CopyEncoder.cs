/*
 * Writes one deflate stored (uncompressed) block: a 3-bit header, padding to a byte boundary, the
 * 16-bit length and its complement, then raw bytes copied from the input. The size is capped by
 * the input count, the output's free space and the 16-bit length field. A null input still yields
 * a valid empty block.
 */
using System;

namespace Unity.IO.Compression
{
    internal class CopyEncoder
    {
        private const int PaddingSize = 5;
        private const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder()
        {
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int uncompressedSize = 0;

            if (input != null)
            {
                // Space is kept back for the header byte plus the four LEN/NLEN bytes. For
                // example, 100000 input bytes with 70000 free bytes gives 69995, then the cap
                // below reduces it to 65531.
                uncompressedSize = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
                if (uncompressedSize > MaxUncompressedBlockSize - PaddingSize)
                {
                    uncompressedSize = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            // Value 1 sets BFINAL and leaves BTYPE 00 (stored); value 0 marks a non-final stored
            // block.
            if (isFinal)
            {
                output.WriteBits(3, 0x01);
            }
            else
            {
                output.WriteBits(3, 0x00);
            }
            // Stored-block length fields must start on a byte boundary, so pending header bits are
            // flushed first.
            output.FlushBits();

            WriteLenNLen((ushort)uncompressedSize, output);
                        
            if(input != null && uncompressedSize > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, uncompressedSize);
                input.ConsumeBytes(uncompressedSize);
            }
        }

        private void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);

            // NLEN is the one's complement of LEN, which lets a reader check the length, for
            // example 5 gives 65530.
            ushort complement = (ushort)~len;
            output.WriteUInt16(complement);
        }
    }
}
