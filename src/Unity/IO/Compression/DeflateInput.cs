namespace Unity.IO.Compression
{
    /// <summary>
    /// The part of a caller's array that a deflate writer has still to encode: Count bytes from
    /// StartIndex.
    /// </summary>
    internal class DeflateInput
    {
        public byte[] Buffer { get; set; }
        public int Count { get; set; }
        public int StartIndex { get; set; }

        public void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
