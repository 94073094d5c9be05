/*
 * Checks that CopyEncoder writes stored deflate blocks which the standard library's DeflateStream
 * reads back, and that one block takes only as much input as fits in the output. Each case points
 * an OutputBuffer at a byte array with UpdateBuffer, has GetBlock write into it, then inflates the
 * written bytes and compares them.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Unity.IO.Compression;
using Xunit;

public class DeflateTests
{
    static byte[] Inflate(OutputBuffer output, byte[] buffer)
    {
        var result = new MemoryStream();
        // Only the first BytesWritten bytes go to the standard inflater, since the rest of the
        // array holds unset bytes or bytes from an earlier case.
        new DeflateStream(new MemoryStream(buffer, 0, output.BytesWritten), CompressionMode.Decompress).CopyTo(result);
        return result.ToArray();
    }

    static DeflateInput Input(string text)
    {
        var bytes = Encoding.ASCII.GetBytes(text);
        return new DeflateInput { Buffer = bytes, StartIndex = 0, Count = bytes.Length };
    }

    [Fact]
    public void StoredBlocksReadBackThroughAStandardInflater()
    {
        var encoder = new CopyEncoder();
        var buffer = new byte[100];
        var output = new OutputBuffer();

        output.UpdateBuffer(buffer);
        encoder.GetBlock(Input("stored bytes"), output, true);
        Assert.Equal("stored bytes", Encoding.ASCII.GetString(Inflate(output, buffer)));

        output.UpdateBuffer(buffer);
        // A non-final block followed by a final one in the same buffer inflates back as one joined
        // string.
        encoder.GetBlock(Input("first, "), output, false);
        encoder.GetBlock(Input("then last"), output, true);
        Assert.Equal("first, then last", Encoding.ASCII.GetString(Inflate(output, buffer)));

        output.UpdateBuffer(buffer);
        encoder.GetBlock(null, output, true);
        // Null input with the final flag set yields only an empty final stored block: header byte
        // 1 (final bit set, stored type), length 0, then its complement 0xFFFF, five bytes in all.
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, buffer.Take(output.BytesWritten));
        Assert.Empty(Inflate(output, buffer));
    }

    [Fact]
    public void BlockTakesOnlyWhatFitsInTheOutputAndLeavesTheRest()
    {
        var input = Input("twenty bytes of text");
        var buffer = new byte[12];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        new CopyEncoder().GetBlock(input, output, true);
        // The 12-byte buffer holds the 5-byte stored-block header plus 7 data bytes, so "twenty "
        // is taken and the input is left at start 7 with 13 of its 20 bytes.
        Assert.Equal((7, 13), (input.StartIndex, input.Count));
        Assert.Equal("twenty ", Encoding.ASCII.GetString(Inflate(output, buffer)));
    }
}
