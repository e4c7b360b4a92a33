namespace SherpaAXUI;

/// <summary>
/// Holds a shared lock object for logging.
/// </summary>
internal static class AutomationLog
{
    private static readonly object SyncRoot = new();
}
