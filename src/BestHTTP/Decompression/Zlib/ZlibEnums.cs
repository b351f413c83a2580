/*
 * Enums for the zlib code: block progress states, compression levels, direction, strategy, the
 * internal deflate flavor and flush kinds. CompressionLevel gives some values more than one name,
 * so None equals Level0, Default equals Level6 and BestCompression equals Level9.
 */
namespace BestHTTP.Decompression.Zlib
{
    internal enum BlockState
    {
        NeedMore,
        BlockDone,
        FinishStarted,
        FinishDone
    }

    public enum CompressionLevel
    {
        None = 0,
        Level0 = 0,
        BestSpeed = 1,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Default = 6,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        BestCompression = 9,
        Level9 = 9
    }

    public enum CompressionMode
    {
        Compress,
        Decompress
    }

    public enum CompressionStrategy
    {
        Default,
        Filtered,
        HuffmanOnly
    }

    internal enum DeflateFlavor
    {
        Store,
        Fast,
        Slow
    }

    public enum FlushType
    {
        None,
        Partial,
        Sync,
        Full,
        Finish
    }
}
