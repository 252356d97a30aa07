using System;
using System.IO;
/// <summary>
///   A Stream decorator that compresses as data is written to the target
///   stream.
/// </summary>
public sealed class DeflateWriter : Stream
{
	/// <summary>
	/// With 0 as the default, Write passes this mode; FinishCompression always passes 4 (zlib's
	/// finish).
	/// </summary>
	protected internal int pendingMode;
	protected internal byte[] outputBuffer;
	protected internal bool useGzip;
	private Stream outputStream;
	protected internal ZStreamState zState = new ZStreamState();
	/// <summary>
	/// Each pass of Write or FinishCompression writes at most this many bytes to outputStream.
	/// </summary>
	protected internal int outputSize = 4096;
	protected internal byte[] singleByte = new byte[1];

	public DeflateWriter(Stream stream)
	{
		AllocateOutputBuffer();
		this.outputStream = stream;
		zState.InitInflate();
		this.useGzip = false;
	}

	public DeflateWriter(Stream stream, int level)
	{
		AllocateOutputBuffer();
		this.outputStream = stream;
		zState.InitInflateStream(level);
		this.useGzip = true;
	}

	private void AllocateOutputBuffer()
	{
		pendingMode = 0;
		outputBuffer = new byte[outputSize];
	}

	public int GetPendingMode()
	{
		return pendingMode;
	}

	public void SetPendingMode(int value)
	{
		pendingMode = value;
	}

	public long GetTotalIn()
	{
		return zState.totalIn;
	}

	public long GetTotalOut()
	{
		return zState.totalOut;
	}

	public void WriteByteValue(int value)
	{
		singleByte[0] = (byte)value;
		Write(singleByte, 0, 1);
	}

	/// <summary>
	///   Write a single byte to the stream, compressing as it goes.
	/// </summary>
	/// <param name="value">the byte to write to the stream.</param>
	public override void WriteByte(byte value)
	{
		WriteByteValue(value);
	}

	/// <summary>
	///   Write data to the stream.
	/// </summary>
	/// <param name="buffer">The buffer holding data to write to the stream.</param>
	///
	/// <param name="offset">
	///   the offset within that data array to find the first byte to write.
	/// </param>
	///
	/// <param name="count">the number of bytes to write.</param>
	public override void Write(byte[] buffer, int offset, int count)
	{
		if (buffer == null)
			throw new ArgumentNullException(ResourceKeyDecoder.ath(-287574350));

		// An empty write returns before zState is touched.
		if (count == 0)
			return;

		int result;
		// The whole caller buffer is copied, so later changes to the caller's array cannot alter
		// the input during the loop.
		byte[] data = new byte[buffer.Length];
		Array.Copy(buffer, 0, data, 0, buffer.Length);

		zState.nextIn = data;
		zState.nextInIndex = offset;
		zState.availIn = count;
		// Loops until all input is used and a pass leaves room in the buffer; a full buffer
		// (availOut 0) may mean more output is still pending.
		do {
			zState.nextOut = this.outputBuffer;
			zState.nextOutIndex = 0;
			zState.availOut = outputSize;
			result = useGzip
				? zState.Deflate(pendingMode)
				: zState.Inflate(pendingMode);

			// Any code other than 0 (OK) or 1 (stream end) raises ZlibException carrying
			// zState.message.
			if (result != 0 && result != 1)
				throw new ZlibException((useGzip ? ResourceKeyDecoder.ath(-287574183) : ResourceKeyDecoder.ath(-287574208))
					  + ResourceKeyDecoder.ath(-287574354) + zState.message);

			// Example: with 96 bytes of availOut left, 4096 - 96 = 4000 bytes are written.
			outputStream.Write(this.outputBuffer, 0, outputSize - zState.availOut);
		} while (zState.availIn > 0 || zState.availOut == 0);
	}

	/// <summary>
	///   Writes out the remaining compressed data and flushes the stream.
	/// </summary>
	public void FinishCompression()
	{
		// Repeats the finish call until a pass no longer fills the 4096-byte buffer, so every
		// pending byte reaches outputStream.
		do {
			zState.nextOut = outputBuffer;
			zState.nextOutIndex = 0;
			zState.availOut = outputSize;
			int result;
			result = useGzip
				? zState.Deflate(4)
				: zState.Inflate(4);

			if (result != 1 && result != 0)
				throw new ZlibException((useGzip ? ResourceKeyDecoder.ath(-287574183) : ResourceKeyDecoder.ath(-287574208))
					  + ResourceKeyDecoder.ath(-287574354) + zState.message);

			if (outputSize - zState.availOut > 0)
			{
				outputStream.Write(outputBuffer, 0, outputSize - zState.availOut);
			}
		} while (zState.availIn > 0 || zState.availOut == 0);
		// Errors from Flush are swallowed, so FinishCompression never fails because of the flush.
		try {
			Flush();
		} catch (Exception)
		{
		}
	}

	/// <summary>
	///   Ends the compression state and releases it.
	/// </summary>
	public void ReleaseState()
	{
		// Ends whichever state useGzip selected, then clears buffers; zState is null afterwards,
		// so this must run only once.
		if (useGzip)
			zState.EndDeflate();
		else
			zState.EndInflate();
		zState.Release();
		zState = null;
	}

	/// <summary>
	///   Close the stream.
	/// </summary>
	/// <remarks>
	///   You must call Close on the stream to guarantee that all of the data
	///   written in has been compressed, and the compressed data has been
	///   written out.
	/// </remarks>
	public override void Close()
	{
		// Closing again (Dispose after Close) does nothing.
		if (zState == null)
			return;
		// Compression errors reach the caller, but the finally block always releases the state and
		// closes outputStream. After Close, neither field is usable.
		try {
			FinishCompression();
		} finally {
			ReleaseState();
			outputStream.Close();
			outputStream = null;
		}
	}

	/// <summary>
	///   Flush the stream.
	/// </summary>
	public override void Flush()
	{
		outputStream.Flush();
	}

	/// <summary>No-op.</summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		return 0;
	}

	/// <summary>No-op.</summary>
	public override void SetLength(long length)
	{
	}

	/// <summary>No-op.</summary>
	public override long Seek(long offset, SeekOrigin origin)
	{
		return 0;
	}

	/// <summary>Always returns false.</summary>
	public override bool CanRead
	{
		get {
			return false;
		}
	}

	/// <summary>Always returns false.</summary>
	public override bool CanSeek
	{
		get {
			return false;
		}
	}

	/// <summary>Always returns true.</summary>
	public override bool CanWrite
	{
		get {
			return true;
		}
	}

	/// <summary>Always returns 0.</summary>
	public override long Length
	{
		get {
			return 0;
		}
	}

	/// <summary>
	///   The position in the stream. No-op.
	/// </summary>
	public override long Position
	{
		get {
			return 0;
		}
		set {
		}
	}
}
