using System;
using System.IO;

#region Pixel format

/// <summary>
/// A remote framebuffer's size and pixel format, in ServerInit order.
/// </summary>
internal sealed class BitDepthInfo
{
	/// <summary>The format the current thread decodes with (each session's worker sets its own).</summary>
	[ThreadStatic]
	private static BitDepthInfo current;
	/// <summary>Width.</summary>
	internal int bfi;
	/// <summary>Height.</summary>
	internal int bfj;
	/// <summary>Bits per pixel.</summary>
	internal int bfk;
	/// <summary>Depth.</summary>
	internal int bfl;
	/// <summary>Big-endian pixels.</summary>
	internal bool bfm;
	/// <summary>True colour (else colour map).</summary>
	internal bool bfn;
	/// <summary>Red, green and blue maximum.</summary>
	internal int bfo, bfp, bfq;
	/// <summary>Red, green and blue shift.</summary>
	internal int bfr, bfs, bft;

	internal static BitDepthInfo daf()
	{
		return current;
	}

	internal static void SetCurrent(BitDepthInfo info)
	{
		current = info;
	}
}

/// <summary>
/// The decode context of one connection: the framebuffer (ARGB, row by row), the colour map and
/// the ZRLE inflate stream, which lives as long as the connection.
/// </summary>
internal sealed class RenderOptions
{
	internal int[] pixels;
	internal int[] colours = new int[256];
	/// <summary>Receives what zrle inflates.</summary>
	internal MemoryStream zrleOutput = new MemoryStream();
	/// <summary>Inflates (DeflateWriter without a level decompresses) into zrleOutput.</summary>
	internal DeflateWriter zrle;

	internal RenderOptions(BitDepthInfo info)
	{
		pixels = new int[info.bfi * info.bfj];
		zrle = new DeflateWriter(zrleOutput);
	}
}

#endregion

#region Pixel readers

/// <summary>
/// Reads pixels in the current pixel format and gives them as ARGB.
/// </summary>
internal abstract class PixelReaderBase
{
	protected BinaryReader alc;
	protected ItemHost host;
	protected RenderOptions options;
	/// <summary>Bits per pixel read.</summary>
	protected int alf;

	protected PixelReaderBase(BinaryReader reader, ItemHost host, RenderOptions options, int depth)
	{
		this.alc = reader;
		this.host = host;
		this.options = options;
		this.alf = depth;
	}

	public abstract int ReadPixel();

	/// <summary>Packs red, green and blue into an opaque ARGB value.</summary>
	internal static int alg(byte red, byte green, byte blue)
	{
		return unchecked((int)0xff000000) | (red << 16) | (green << 8) | blue;
	}

	/// <summary>The colour-map entry for index.</summary>
	protected int alg(int index)
	{
		return options.colours[index];
	}
}

/// <summary>
/// Reads 32-bit pixels, or 24-bit ones (3 bytes, ZRLE's compact pixels) when the depth is 24.
/// </summary>
internal sealed class PixelReader32 : PixelReaderBase
{
	internal PixelReader32(BinaryReader reader, ItemHost host, RenderOptions options, int depth) : base(reader, host, options, depth)
	{
	}

	public override int ReadPixel()
	{
		int num = (this.alf == 24) ? (this.alc.ReadUInt16() | (this.alc.ReadByte() << 16)) : this.alc.ReadInt32();
		BitDepthInfo format = BitDepthInfo.daf();
		return PixelReaderBase.alg((byte)((((num >> format.bfr) & format.bfo) * 0xff) / format.bfo),
			(byte)((((num >> format.bfs) & format.bfp) * 0xff) / format.bfp),
			(byte)((((num >> format.bft) & format.bfq) * 0xff) / format.bfq));
	}
}

#endregion
