using System;
using System.Diagnostics;

namespace PiSoLib.Windows
{
	/// <summary>
	/// Writes the program's entries to its event log, under the log and source that the log pad
	/// (EventLogViewer) reads. A failure to write is dropped: logging never throws.
	/// </summary>
	public static class Log
	{
		#region Public Methods

		/// <summary>Writes an information entry</summary>
		/// <param name="message">The entry's text</param>
		public static void Info(string message)
		{
			Write(message, EventLogEntryType.Information);
		}

		/// <summary>Writes a warning entry</summary>
		/// <param name="message">The entry's text</param>
		public static void Warn(string message)
		{
			Write(message, EventLogEntryType.Warning);
		}

		/// <summary>Writes an error entry</summary>
		/// <param name="message">The entry's text</param>
		public static void Error(string message)
		{
			Write(message, EventLogEntryType.Error);
		}

		/// <summary>Writes an error entry for an exception, with its type, message and stack</summary>
		/// <param name="ex">The exception</param>
		public static void AuditError(Exception ex)
		{
			Write(Convert.ToString(ex), EventLogEntryType.Error);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The source is registered on first use, in a log of the same name (the one EventLogViewer
		/// opens).
		/// </summary>
		private static void Write(string message, EventLogEntryType type)
		{
			try
			{
				string source = ResourceKeyDecoder.DecodeString(-287578326);
				if (!EventLog.SourceExists(source))
				{
					EventLog.CreateEventSource(source, source);
				}
				EventLog.WriteEntry(source, message, type);
			}
			catch
			{
			}
		}

		#endregion
	}
}
