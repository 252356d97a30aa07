/*
 * Checks three library pieces: that a warning written through the library's Log reaches the
 * Windows event log the viewer opens, that the viewer's copy command leaves out success-audit
 * entries, and that bytes put through cbj come back unchanged from cbk.
 */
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
			// Single matches on the fresh GUID in the text, so entries left by earlier runs cannot
			// satisfy or break the lookup.
			EventLogEntry entry = log.Entries.Cast<EventLogEntry>().Single(e => e.Message == text);
			Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
		}
	}

	[Fact]
	public void LogPadCopiesItsEntriesAndLeavesOutEntriesOfOtherTypes()
	{
		string log = ResourceKeyDecoder.DecodeString(-287578326);
		using (EventLog read = new EventLog(log))
		using (System.Windows.Forms.Form form = new System.Windows.Forms.Form())
		{
			EventLogViewer viewer = new EventLogViewer();
			form.Controls.Add(viewer);
			form.Show();
			EventLog.WriteEntry(log, "audit", EventLogEntryType.SuccessAudit);
			Assert.True(PaneTests.LogReaches(viewer, "copy test " + Guid.NewGuid()));
			// Entries of type SuccessAudit, like the one written above, are not counted. The
			// clipboard must hold one repetition of the expected text per counted entry.
			int shown = read.Entries.Cast<EventLogEntry>().Count(e => e.EntryType != EventLogEntryType.SuccessAudit);
			viewer.CopyMenuItem.PerformClick();
			Assert.Equal(string.Concat(Enumerable.Repeat(ResourceKeyDecoder.DecodeString(-287578119), shown)), System.Windows.Forms.Clipboard.GetText());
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
