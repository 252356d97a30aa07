/*
 * Reads one pixel from the stream. When alf is 0x10 it reads a 16-bit word; otherwise it reads a
 * byte. Each channel is shifted and masked by the fields of BitDepthInfo.daf(), then scaled to
 * 0–255 and passed to PixelReaderBase.alg. If bfn is false, the raw byte goes to the instance alg
 * instead.
 */
using System.IO;

internal sealed class PixelReader16 : PixelReaderBase
{
    internal PixelReader16(BinaryReader reader, ItemHost host, RenderOptions options, int depth) : base(reader, host, options, depth)
    {
    }

    public override int ReadPixel()
    {
        if (this.alf == 0x10)
        {
            int num = (int) this.alc.ReadUInt16();
            // Integer scaling truncates: with a mask of 31, a value of 31 gives 255 and a value of
            // 16 gives 4080/31 = 131.
            byte blue = (byte) ((((num >> BitDepthInfo.daf().bfr) & BitDepthInfo.daf().bfo) * 0xff) / BitDepthInfo.daf().bfo);
            byte green = (byte) ((((num >> BitDepthInfo.daf().bfs) & BitDepthInfo.daf().bfp) * 0xff) / BitDepthInfo.daf().bfp);
            byte red = (byte) ((((num >> BitDepthInfo.daf().bft) & BitDepthInfo.daf().bfq) * 0xff) / BitDepthInfo.daf().bfq);
            return PixelReaderBase.alg(blue, green, red);
        }
        int flags = (int) this.alc.ReadByte();
        if (BitDepthInfo.daf().bfn)
        {
            byte num5 = (byte) ((((flags >> BitDepthInfo.daf().bfr) & BitDepthInfo.daf().bfo) * 0xff) / BitDepthInfo.daf().bfo);
            byte num6 = (byte) ((((flags >> BitDepthInfo.daf().bfs) & BitDepthInfo.daf().bfp) * 0xff) / BitDepthInfo.daf().bfp);
            byte num7 = (byte) ((((flags >> BitDepthInfo.daf().bft) & BitDepthInfo.daf().bfq) * 0xff) / BitDepthInfo.daf().bfq);
            return PixelReaderBase.alg(num5, num6, num7);
        }
        return this.alg(flags);
    }
}
