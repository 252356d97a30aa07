using System;
/// <summary>
///   Encapsulates the state for compression and decompression.
/// </summary>
public sealed class ZStreamState
{
	public byte[] nextIn;
	public int nextInIndex;
	public int availIn;
	public long totalIn;
	public byte[] nextOut;
	public int nextOutIndex;
	public int availOut;
	public long totalOut;
	public string message;
	internal DeflateState deflateState;
	internal InflateState inflateState;
	internal int reserved;
	public long adler;
	internal ChecksumCalculator checksum = new ChecksumCalculator();
	/// <summary>
	/// 15 bits gives a 2^15 = 32768-byte window.
	/// </summary>
	private static readonly int defaultWindowBits = 15;

	public ZStreamState()
	{
	}

	/// <summary>Create a decompression stream.</summary>
	public int InitInflate()
	{
		return InitInflateBits(defaultWindowBits);
	}

	/// <summary>
	///   Create a decompression stream, using the specified window bits.
	/// </summary>
	/// <param name="windowBits">The window size for the decompressor.</param>
	public int InitInflateBits(int windowBits)
	{
		inflateState = new InflateState();
		return inflateState.rw(this, windowBits);
	}

	public int Inflate(int flush)
	{
		// -2 (zlib's stream error) means no inflate state exists, either never created or already
		// ended.
		if (inflateState == null)
			return -2;

		return inflateState.rx(this, flush);
	}

	public int EndInflate()
	{
		if (inflateState == null)
			return -2;

		int result = inflateState.rx(this);
		// Cleared after ending, so a second EndInflate returns -2 instead of ending twice.
		inflateState = null;
		return result;
	}

	public int SyncInflate()
	{
		if (inflateState == null)
			return -2;

		return inflateState.ry(this);
	}

	public int SetInflateDictionary(byte[] dictionary, int length)
	{
		if (inflateState == null)
			return -2;

		return inflateState.rw(this, dictionary, length);
	}

	/// <summary>
	/// Create a deflation stream with the given compression level.
	/// </summary>
	public int InitInflateStream(int level)
	{
		return InitDeflate(level, defaultWindowBits);
	}

	/// <summary>
	/// Create a deflation stream with the given compression level and number of
	/// window bits.
	/// </summary>
	public int InitDeflate(int level, int bits)
	{
		deflateState = new DeflateState();
		return deflateState.pt(this, level, bits);
	}

	/// <summary>Deflate one batch of data.</summary>
	public int Deflate(int flush)
	{
		if (deflateState == null)
			return -2;
		return deflateState.pu(this, flush);
	}

	/// <summary>
	///   End deflation.
	/// </summary>
	public int EndDeflate()
	{
		if (deflateState == null)
			return -2;

		int result = deflateState.csx();
		// Cleared after ending, so Deflate and later calls return -2 from then on.
		deflateState = null;
		return result;
	}

	/// <summary>
	///   Deflate one batch of data.
	/// </summary>
	public int DeflateWithFlush(int level, int strategy)
	{
		if (deflateState == null)
			return -2;
		return deflateState.pu(this, level, strategy);
	}

	/// <summary>
	///   Sets the dictionary of the deflation stream.
	/// </summary>
	public int SetDeflateDictionary(byte[] dictionary, int length)
	{
		if (deflateState == null)
			return -2;
		return deflateState.pt(this, dictionary, length);
	}

	/// <summary>
	/// Copies the lesser of the pending count nr and availOut. Example: nr 10 with availOut 4
	/// copies 4, leaves nr at 6 and moves nq forward 4.
	/// </summary>
	internal void CopyPendingOutput()
	{
		int length = deflateState.nr;
		if (length > availOut)
			length = availOut;
		if (length == 0)
			return;

		Array.Copy(deflateState.no, deflateState.nq, nextOut, nextOutIndex, length);
		nextOutIndex += length;
		deflateState.nq += length;
		totalOut += length;
		availOut -= length;
		deflateState.nr -= length;
		// Once all pending bytes are drained, the read position goes back to the start of the
		// pending buffer.
		if (deflateState.nr == 0)
			deflateState.nq = 0;
	}

	/// <summary>
	/// Takes the lesser of availIn and size from nextIn and returns 0 when no input is left. It
	/// reads deflateState, so deflate must be initialised first.
	/// </summary>
	internal int CopyInflateOutput(byte[] buffer, int start, int size)
	{
		int length = availIn;
		if (length > size)
			length = size;
		if (length == 0)
			return 0;

		availIn -= length;

		// The checksum is updated only when deflateState.ns is 0.
		if (deflateState.ns == 0)
			adler = checksum.ng(adler, nextIn, nextInIndex, length);

		Array.Copy(nextIn, nextInIndex, buffer, start, length);

		nextInIndex += length;
		totalIn += length;

		return length;
	}

	/// <summary>
	/// Nulls the buffers and the checksum, so the copy helpers cannot run after this.
	/// </summary>
	public void Release()
	{
		nextIn = null;
		nextOut = null;
		message = null;
		checksum = null;
	}
}
