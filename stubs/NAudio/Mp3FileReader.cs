// Stands in for NAudio's Windows-only Mp3FileReader: MP3 frames are decoded with the managed NLayer decoder instead of the ACM codec.
using System;
using System.IO;
using NLayer;

namespace NAudio.Wave
{
    public class Mp3FileReader : Mp3FileReaderBase
    {
        /// <summary>
        /// Output is 32-bit IEEE float samples here, unlike NAudio's default ACM decompressor,
        /// which gives 16-bit PCM.
        /// </summary>
        public Mp3FileReader(Stream inputStream) : base(inputStream, format => new NLayerFrameDecompressor(format)) { }
    }

    /// <summary>Decodes NAudio MP3 frames to IEEE float samples at the stream's rate and channel count.</summary>
    public class NLayerFrameDecompressor : IMp3FrameDecompressor
    {
        readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
        readonly FrameAdapter adapter = new FrameAdapter();
        float[] samples = new float[1152 * 2];

        public NLayerFrameDecompressor(WaveFormat mp3Format)
        {
            OutputFormat = WaveFormat.CreateIeeeFloatWaveFormat(mp3Format.SampleRate, mp3Format.Channels);
        }

        public WaveFormat OutputFormat { get; }

        public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset)
        {
            adapter.Frame = frame;
            int count = decoder.DecodeFrame(adapter, samples, 0);
            Buffer.BlockCopy(samples, 0, dest, destOffset, count * 4);
            return count * 4;
        }

        public void Reset() => decoder.Reset();
        public void Dispose() { }

        /// <summary>Shows an NAudio Mp3Frame to NLayer: bits are read from RawData after the header (and CRC).</summary>
        class FrameAdapter : IMpegFrame
        {
            Mp3Frame frame;
            int offset, bitsRead;
            ulong bucket;

            public Mp3Frame Frame { set { frame = value; Reset(); } }
            public int SampleRate => frame.SampleRate;
            public int SampleRateIndex => (frame.RawData[2] >> 2) & 3;
            public int FrameLength => frame.FrameLength;
            public int BitRate => frame.BitRate;
            public NLayer.MpegVersion Version => frame.MpegVersion == Wave.MpegVersion.Version1 ? NLayer.MpegVersion.Version1
                : frame.MpegVersion == Wave.MpegVersion.Version2 ? NLayer.MpegVersion.Version2 : NLayer.MpegVersion.Version25;
            public NLayer.MpegLayer Layer => frame.MpegLayer == Wave.MpegLayer.Layer1 ? NLayer.MpegLayer.LayerI
                : frame.MpegLayer == Wave.MpegLayer.Layer2 ? NLayer.MpegLayer.LayerII : NLayer.MpegLayer.LayerIII;
            public MpegChannelMode ChannelMode => (MpegChannelMode)(int)frame.ChannelMode;
            public int ChannelModeExtension => frame.ChannelExtension;
            public int SampleCount => frame.SampleCount;
            public int BitRateIndex => frame.BitRateIndex;
            public bool IsCopyrighted => frame.Copyright;
            public bool HasCrc => frame.CrcPresent;
            public bool IsCorrupted => false;

            public void Reset()
            {
                offset = HasCrc ? 6 : 4;
                bucket = 0;
                bitsRead = 0;
            }

            public int ReadBits(int bitCount)
            {
                if (bitCount < 1 || bitCount > 32) throw new ArgumentOutOfRangeException(nameof(bitCount));
                while (bitsRead < bitCount)
                {
                    if (offset >= frame.RawData.Length) throw new EndOfStreamException();
                    bucket = (bucket << 8) | frame.RawData[offset++];
                    bitsRead += 8;
                }
                bitsRead -= bitCount;
                return (int)((bucket >> bitsRead) & ((1UL << bitCount) - 1));
            }
        }
    }
}
