/*
 * Serializes diagnostic lines to System.Diagnostics.Trace under one lock, stamping each with local
 * time and the category SherpaAXUI.
 */
namespace SherpaAXUI;

internal static class AutomationLog
{
    private static readonly object SyncRoot = new();

    /// <summary>Writes one "LEVEL message" line to the trace listeners.</summary>
    internal static void Write(string level, string message)
    {
        lock (SyncRoot)
        {
            System.Diagnostics.Trace.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {message}", "SherpaAXUI");
        }
    }

    /// <summary>
    /// Only the exception's Message is appended after a space; type and stack trace are dropped.
    /// </summary>
    internal static void Write(string level, string message, Exception exception)
    {
        Write(level, $"{message} {exception.Message}");
    }
}
