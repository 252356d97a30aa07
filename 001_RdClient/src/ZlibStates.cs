using System;
using System.IO;
using System.IO.Compression;

#region Inflate

/// <summary>
/// The inflate side of a ZStreamState (zlib's inflate, RFC 1950/1951). The framework's
/// DeflateStream does the decoding: each call hands all of the input on to it and takes back as
/// much output as there is room for. The stream stays open between calls, so one state decodes a
/// whole connection's data.
/// </summary>
internal sealed class InflateState
{
	private MemoryStream input = new MemoryStream();
	private DeflateStream inflater;
	/// <summary>Bytes of the zlib header (RFC 1950) still to skip; none for a raw stream.</summary>
	private int header;

	/// <summary>inflateInit2: a negative windowBits means a raw stream without the zlib header.</summary>
	internal int rw(ZStreamState z, int windowBits)
	{
		header = windowBits < 0 ? 0 : 2;
		inflater = new DeflateStream(input, CompressionMode.Decompress, true);
		return 0;
	}

	/// <summary>
	/// inflate: takes all of availIn and writes at most availOut bytes. Returns 0, or -5 when
	/// finishing (flush 4) makes no progress, or -3 for bad data.
	/// </summary>
	internal int rx(ZStreamState z, int flush)
	{
		int used = z.availIn;
		if (used > 0)
		{
			int skip = Math.Min(header, used);
			header -= skip;
			long position = input.Position;
			if (position == input.Length)
			{
				input.SetLength(0);
				position = 0;
			}
			input.Seek(0, SeekOrigin.End);
			input.Write(z.nextIn, z.nextInIndex + skip, used - skip);
			input.Position = position;
			z.nextInIndex += used;
			z.totalIn += used;
			z.availIn = 0;
		}
		int count = 0;
		try {
			if (z.availOut > 0)
				count = inflater.Read(z.nextOut, z.nextOutIndex, z.availOut);
		} catch (Exception e) {
			z.message = e.Message;
			return -3;
		}
		z.nextOutIndex += count;
		z.totalOut += count;
		z.availOut -= count;
		return (used + count > 0 || flush != 4) ? 0 : -5;
	}

	/// <summary>inflateEnd.</summary>
	internal int rx(ZStreamState z)
	{
		inflater.Dispose();
		return 0;
	}

	/// <summary>inflateSync: not supported, returns -2 (zlib's stream error).</summary>
	internal int ry(ZStreamState z)
	{
		return -2;
	}

	/// <summary>inflateSetDictionary: not supported, returns -2 (zlib's stream error).</summary>
	internal int rw(ZStreamState z, byte[] dictionary, int length)
	{
		return -2;
	}
}

#endregion

#region Deflate

/// <summary>
/// The deflate side of a ZStreamState (zlib's deflate). The framework's DeflateStream compresses;
/// this state adds the zlib header and Adler-32 trailer and keeps the output that did not fit
/// into availOut as pending bytes.
/// </summary>
internal sealed class DeflateState
{
	/// <summary>Pending output.</summary>
	internal byte[] no = new byte[0];
	/// <summary>Offset of the first pending byte in no.</summary>
	internal int nq;
	/// <summary>Count of pending bytes.</summary>
	internal int nr;
	/// <summary>1 for a raw stream (no zlib header, no checksum), else 0.</summary>
	internal int ns;
	private MemoryStream sink = new MemoryStream();
	private DeflateStream deflater;
	private bool finished;

	/// <summary>deflateInit2: level 0 stores, 1 to 5 is fast, others compress best.</summary>
	internal int pt(ZStreamState z, int level, int bits)
	{
		ns = bits < 0 ? 1 : 0;
		z.adler = z.checksum.ng(0, null, 0, 0);
		if (ns == 0)
			sink.Write(new byte[] { 0x78, 0x9c }, 0, 2);
		deflater = new DeflateStream(sink, level == 0 ? CompressionLevel.NoCompression
			: (level > 0 && level < 6) ? CompressionLevel.Fastest : CompressionLevel.Optimal, true);
		return 0;
	}

	/// <summary>
	/// deflate: compresses all of availIn; flush 4 ends the stream. Returns 1 once the stream is
	/// ended and all its output taken, else 0.
	/// </summary>
	internal int pu(ZStreamState z, int flush)
	{
		if (!finished)
		{
			byte[] input = new byte[z.availIn];
			int count = z.CopyInflateOutput(input, 0, input.Length);
			if (count > 0)
				deflater.Write(input, 0, count);
			if (flush == 4)
			{
				deflater.Dispose();
				finished = true;
				if (ns == 0)
					for (int shift = 24; shift >= 0; shift -= 8)
						sink.WriteByte((byte)(z.adler >> shift));
			}
			else if (flush != 0)
				deflater.Flush();
		}
		byte[] output = sink.ToArray();
		sink.SetLength(0);
		byte[] pending = new byte[nr + output.Length];
		Array.Copy(no, nq, pending, 0, nr);
		Array.Copy(output, 0, pending, nr, output.Length);
		no = pending;
		nq = 0;
		nr = pending.Length;
		z.CopyPendingOutput();
		return (finished && nr == 0) ? 1 : 0;
	}

	/// <summary>deflateEnd.</summary>
	internal int csx()
	{
		if (!finished)
			deflater.Dispose();
		return 0;
	}

	/// <summary>deflateParams: not supported, returns -2 (zlib's stream error).</summary>
	internal int pu(ZStreamState z, int level, int strategy)
	{
		return -2;
	}

	/// <summary>deflateSetDictionary: not supported, returns -2 (zlib's stream error).</summary>
	internal int pt(ZStreamState z, byte[] dictionary, int length)
	{
		return -2;
	}
}

#endregion

#region Helpers

/// <summary>Adler-32 (RFC 1950).</summary>
internal sealed class ChecksumCalculator
{
	/// <summary>Continues the checksum adler over len bytes of buffer from index; 1 for a null buffer.</summary>
	internal long ng(long adler, byte[] buffer, int index, int len)
	{
		if (buffer == null)
			return 1;
		long a = adler & 0xffff, b = (adler >> 16) & 0xffff;
		for (int end = index + len; index < end; index++)
		{
			a = (a + buffer[index]) % 65521;
			b = (b + a) % 65521;
		}
		return (b << 16) | a;
	}
}

internal static class StreamUtil
{
	/// <summary>Reads up to count bytes into target; returns how many, or -1 at the end of the stream.</summary>
	internal static int su(Stream stream, byte[] target, int start, int count)
	{
		int read = stream.Read(target, start, count);
		return read == 0 ? -1 : read;
	}
}

/// <summary>A compression or decompression failure.</summary>
public sealed class ZlibException : IOException
{
	public ZlibException(string message) : base(message)
	{
	}
}

#endregion
