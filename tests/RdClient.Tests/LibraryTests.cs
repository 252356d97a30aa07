using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Xunit;

public class LibraryTests
{
	[Fact]
	public void LogEntry_AppearsInTheLogTheViewerReads_WithItsTypeAndText()
	{
		string text = "library test " + Guid.NewGuid().ToString("N");
		PiSoLib.Windows.Log.Warn(text);

		// EventLogViewer opens the log under this key (its InitializeComponent).
		using (EventLog log = new EventLog(ResourceKeyDecoder.DecodeString(-287578326)))
		{
			EventLogEntry entry = log.Entries.Cast<EventLogEntry>().Single(e => e.Message == text);
			Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
		}
	}

	[Fact]
	public void LicenceCipher_RoundTripsLicenceBytes()
	{
		byte[] licence = Encoding.UTF8.GetBytes("licence record, serialized: key, version 2, MAC 0A1B2C3D4E5F");
		using (hz cipher = new hz(new byte[8]))
		{
			byte[] encrypted = cipher.cbj(licence);
			Assert.NotEqual(licence, encrypted.Take(licence.Length).ToArray());
			Assert.Equal(licence, cipher.cbk(encrypted));
		}
	}
}
