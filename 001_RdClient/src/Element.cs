using System;
using System.Drawing;
using System.IO;

#region Element

/// <summary>
/// One rectangle of a framebuffer update: Decode reads its data from the server (through the
/// host) and writes the pixels into the framebuffer.
/// </summary>
internal abstract class Element
{
	protected ItemHost host;
	protected RenderOptions options;
	protected Rectangle bounds;

	protected Element(ItemHost host, RenderOptions options, Rectangle bounds)
	{
		this.host = host;
		this.options = options;
		this.bounds = bounds;
	}

	/// <summary>Reads the rectangle from the server and writes it into the framebuffer.</summary>
	public abstract void Decode();

	/// <summary>A reader for pixels of the given bits per pixel.</summary>
	protected PixelReaderBase GetPixelReader(BinaryReader reader, int bits)
	{
		if (bits > 16)
			return new PixelReader32(reader, host, options, bits);
		return new PixelReader16(reader, host, options, bits);
	}

	/// <summary>Fills the given part (relative to the rectangle) with one colour.</summary>
	protected void Fill(int x, int y, int width, int height, int colour)
	{
		int stride = host.daf().bfi;
		for (int row = bounds.Y + y; row < bounds.Y + y + height; row++)
			for (int i = row * stride + bounds.X + x, end = i + width; i < end; i++)
				options.pixels[i] = colour;
	}

	/// <summary>Reads the pixels of the given part (relative to the rectangle), row by row.</summary>
	protected void ReadPixels(PixelReaderBase reader, int x, int y, int width, int height)
	{
		for (int row = y; row < y + height; row++)
			for (int column = x; column < x + width; column++)
				Fill(column, row, 1, 1, reader.ReadPixel());
	}
}

#endregion

#region Encodings

/// <summary>Raw (encoding 0).</summary>
internal sealed class TextElement : Element
{
	internal TextElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	public override void Decode()
	{
		ReadPixels(GetPixelReader(host.GetReader(), host.daf().bfk), 0, 0, bounds.Width, bounds.Height);
	}
}

/// <summary>CopyRect (encoding 1): copies another part of the framebuffer.</summary>
internal sealed class ImageElement : Element
{
	internal ImageElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	public override void Decode()
	{
		int x = host.ReadUInt16(), y = host.ReadUInt16(), stride = host.daf().bfi;
		// Rows are copied in the order that never overwrites a source row before it is read.
		for (int i = 0; i < bounds.Height; i++)
		{
			int row = (y < bounds.Y) ? bounds.Height - 1 - i : i;
			Array.Copy(options.pixels, (y + row) * stride + x, options.pixels, (bounds.Y + row) * stride + bounds.X, bounds.Width);
		}
	}
}

/// <summary>RRE (encoding 2): a background and coloured subrectangles.</summary>
internal class ShapeElement : Element
{
	internal ShapeElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	public override void Decode()
	{
		int count = host.ReadInt32();
		PixelReaderBase reader = GetPixelReader(host.GetReader(), host.daf().bfk);
		Fill(0, 0, bounds.Width, bounds.Height, reader.ReadPixel());
		for (int i = 0; i < count; i++)
		{
			int colour = reader.ReadPixel();
			Fill(ReadValue(), ReadValue(), ReadValue(), ReadValue(), colour);
		}
	}

	/// <summary>One subrectangle coordinate (16 bits).</summary>
	protected virtual int ReadValue()
	{
		return host.ReadUInt16();
	}
}

/// <summary>CoRRE (encoding 4): RRE with 8-bit subrectangle coordinates.</summary>
internal sealed class LineElement : ShapeElement
{
	internal LineElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	protected override int ReadValue()
	{
		return host.GetReader().ReadByte();
	}
}

/// <summary>Hextile (encoding 5): 16x16 tiles.</summary>
internal sealed class GroupElement : Element
{
	internal GroupElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	public override void Decode()
	{
		BinaryReader data = host.GetReader();
		PixelReaderBase reader = GetPixelReader(data, host.daf().bfk);
		int background = 0, foreground = 0;
		for (int y = 0; y < bounds.Height; y += 16)
			for (int x = 0; x < bounds.Width; x += 16)
			{
				int width = Math.Min(16, bounds.Width - x), height = Math.Min(16, bounds.Height - y);
				int mask = data.ReadByte();
				// 1 raw, 2 background given, 4 foreground given, 8 subrectangles, 16 coloured ones.
				if ((mask & 1) != 0)
				{
					ReadPixels(reader, x, y, width, height);
					continue;
				}
				if ((mask & 2) != 0)
					background = reader.ReadPixel();
				Fill(x, y, width, height, background);
				if ((mask & 4) != 0)
					foreground = reader.ReadPixel();
				int count = ((mask & 8) != 0) ? data.ReadByte() : 0;
				for (int i = 0; i < count; i++)
				{
					int colour = ((mask & 16) != 0) ? reader.ReadPixel() : foreground;
					int position = data.ReadByte(), size = data.ReadByte();
					Fill(x + (position >> 4), y + (position & 15), (size >> 4) + 1, (size & 15) + 1, colour);
				}
			}
	}
}

/// <summary>ZRLE (encoding 16): zlib-compressed 64x64 tiles, inflated by the connection's one stream.</summary>
internal sealed class TableElement : Element
{
	internal TableElement(ItemHost host, RenderOptions options, Rectangle bounds) : base(host, options, bounds)
	{
	}

	public override void Decode()
	{
		int length = host.ReadInt32();
		options.zrleOutput.SetLength(0);
		options.zrle.Write(host.GetReader().ReadBytes(length), 0, length);
		options.zrleOutput.Position = 0;
		BinaryReader data = new BinaryReader(options.zrleOutput);
		BitDepthInfo format = host.daf();
		// Compact pixels: 3 bytes where 32-bit true colour has a depth of at most 24.
		PixelReaderBase reader = GetPixelReader(data, (format.bfk == 32 && format.bfl <= 24 && format.bfn) ? 24 : format.bfk);
		int[] palette = new int[128];
		for (int y = 0; y < bounds.Height; y += 64)
			for (int x = 0; x < bounds.Width; x += 64)
			{
				int width = Math.Min(64, bounds.Width - x), height = Math.Min(64, bounds.Height - y);
				int type = data.ReadByte();
				// 0 raw, 1 solid, 2-16 packed palette, 128 plain runs, 130-255 palette runs.
				if (type == 0)
				{
					ReadPixels(reader, x, y, width, height);
					continue;
				}
				for (int i = 0; i < (type & 127); i++)
					palette[i] = reader.ReadPixel();
				if (type == 1)
					Fill(x, y, width, height, palette[0]);
				else if (type < 128)
				{
					int bits = (type == 2) ? 1 : (type <= 4) ? 2 : 4;
					for (int row = 0; row < height; row++)
					{
						int left = 0, value = 0;
						for (int column = 0; column < width; column++)
						{
							if (left == 0)
							{
								value = data.ReadByte();
								left = 8;
							}
							left -= bits;
							Fill(x + column, y + row, 1, 1, palette[(value >> left) & ((1 << bits) - 1)]);
						}
					}
				}
				else
				{
					for (int done = 0; done < width * height;)
					{
						int colour, run = 1;
						if (type == 128)
						{
							colour = reader.ReadPixel();
							run = ReadRun(data);
						}
						else
						{
							int index = data.ReadByte();
							colour = palette[index & 127];
							if (index > 127)
								run = ReadRun(data);
						}
						for (; run > 0; run--, done++)
							Fill(x + done % width, y + done / width, 1, 1, colour);
					}
				}
			}
	}

	private static int ReadRun(BinaryReader data)
	{
		int run = 1, value;
		do {
			value = data.ReadByte();
			run += value;
		} while (value == 255);
		return run;
	}
}

#endregion
