using System.IO;
/// <summary>
/// Reads bytes through zState from innerStream, refilling a 512-byte input buffer whenever zState
/// has used up its input.
/// </summary>
public sealed class InflateReader : BinaryReader
{
	protected int pendingMode;
	protected byte[] inputBuffer;
	protected bool isWrapped;
	internal Stream innerStream;
	internal bool streamEnded;
	protected ZStreamState zState = new ZStreamState();
	protected int bufferSize = 512;
	protected byte[] singleByte = new byte[1];

	public InflateReader(Stream stream) : base(stream)
	{
		AllocateInputBuffer();
		this.innerStream = stream;
		zState.InitInflate();
		// isWrapped selects which zState call ReadBlock makes; it is false here and true in the
		// level constructor.
		this.isWrapped = false;
		zState.nextIn = inputBuffer;
		zState.nextInIndex = 0;
		zState.availIn = 0;
	}

	public InflateReader(Stream stream, int level) : base(stream)
	{
		AllocateInputBuffer();
		this.innerStream = stream;
		zState.InitInflateStream(level);
		this.isWrapped = true;
		zState.nextIn = inputBuffer;
		zState.nextInIndex = 0;
		zState.availIn = 0;
	}

	internal void AllocateInputBuffer()
	{
		// Resets the flush mode to 0, which every later zState call uses until SetPending changes
		// it.
		pendingMode = 0;
		inputBuffer = new byte[bufferSize];
	}

	public int GetPending()
	{
		return pendingMode;
	}

	public void SetPending(int value)
	{
		pendingMode = value;
	}

	public long GetBytesRead()
	{
		return zState.totalIn;
	}

	public long GetBytesWritten()
	{
		return zState.totalOut;
	}

	/// <summary>
	///   Read a single byte from the stream.
	/// </summary>
	public override int Read()
	{
		// ReadBlock returns -1 at end of stream and otherwise 1 here.
		if (ReadBlock(singleByte, 0, 1) == -1)
			return -1;
		// Masking gives 0..255, so a 0xFF byte can never be mistaken for the -1 end marker.
		return (singleByte[0] & 0xFF);
	}

	/// <summary>
	///   Reads a sequence of bytes from the current stream and advances the
	///   position within the stream by the number of bytes read.
	/// </summary>
	/// <param name="buffer">
	///   The buffer into which the read data should be placed.</param>
	///
	/// <param name="offset">
	///   the offset within that data array to put the first byte read.</param>
	///
	/// <param name="count">the number of bytes to read.</param>
	///
	/// <returns>
	///   the number of bytes read, or -1 at the end of the stream.</returns>
	public int ReadBlock(byte[] buffer, int offset, int count)
	{
		// Returns before zState is pointed at the caller's buffer.
		if (count == 0)
			return 0;
		zState.nextOut = buffer;
		zState.nextOutIndex = offset;
		zState.availOut = count;
		int result;
		do {
			// Refills only once all input is used, and never again after end of stream.
			if ((zState.availIn == 0) && (!streamEnded))
			{
				zState.nextInIndex = 0;
				zState.availIn = StreamUtil.su(innerStream, inputBuffer, 0, bufferSize);
				// The helper signals end with -1; availIn is reset to 0 so zState is never handed
				// a negative count.
				if (zState.availIn == -1)
				{
					zState.availIn = 0;
					streamEnded = true;
				}
			}
			result = isWrapped
				? zState.Deflate(pendingMode)
				: zState.Inflate(pendingMode);

			// -5 (zlib's buffer error) after the source has ended means no further progress is
			// possible, which is reported as end of stream.
			if (streamEnded && result == -5)
				return -1;

			// Only 0 (OK) and 1 (stream end) count as success; any other code raises ZlibException
			// carrying zState.message.
			if (result != 0 && result != 1)
				throw new ZlibException((isWrapped ? ResourceKeyDecoder.ath(-287574183) : ResourceKeyDecoder.ath(-287574208))
					  + ResourceKeyDecoder.ath(-287574354) + zState.message);

			// The source or the compressed stream (1) has ended and this call has produced
			// nothing, so it reports end of stream.
			if ((streamEnded || result == 1) && (zState.availOut == count))
				return -1;
		} while (zState.availOut == count && result == 0);
		// Example: count 100 with availOut 40 left returns 60.
		return (count - zState.availOut);
	}

	public long Skip(long count)
	{
		int size = 512;
		if (count < size) size = (int)count;
		byte[] buffer = new byte[size];
		int read = ReadBlock(buffer, 0, buffer.Length);
		return read;
	}

	public override void Close()
	{
		this.innerStream.Close();
	}
}
