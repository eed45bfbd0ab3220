/*
 * Declares the stream direction setting and the three Deflate block kinds, numbered 0 to 2.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress
    }

    internal enum BlockType
    {
        Uncompressed,
        Static,
        Dynamic
    }
}
