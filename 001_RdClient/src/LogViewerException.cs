/*
 * Serializable exception that EventLogViewer throws when its source is unset or a log name is too
 * long. Its constructors pass their arguments to Exception.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class LogViewerException : Exception
{
    // Methods
    public LogViewerException()
    {
    }

    public LogViewerException(string message) : base(message)
    {
    }

    private LogViewerException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    public LogViewerException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
