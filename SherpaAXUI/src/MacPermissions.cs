using SherpaAXUI.Native;

namespace SherpaAXUI;

/// <summary>Raised when macOS denies an operation required by automation.</summary>
public sealed class MacPermissionException : InvalidOperationException
{
    /// <summary>Initializes a permission exception for the named macOS permission.</summary>
    /// <param name="permission">The macOS permission name.</param>
    public MacPermissionException(string permission)
        : base($"macOS permission '{permission}' is required. Grant access in System Settings -> Privacy & Security -> {permission}, then restart the application if required.")
    {
        Permission = permission;
    }

    /// <summary>
    /// Gets the macOS permission that is required.
    /// </summary>
    public string Permission { get; }
}

/// <summary>Provides macOS permission checks and request helpers.</summary>
internal static class MacPermissions
{
    /// <summary>
    /// Returns whether Input Monitoring permission is already granted.
    /// </summary>
    internal static bool IsInputMonitoringAllowed()
    {
        EnsureMacOS();
        // Before macOS 10.15 there is no Input Monitoring consent, so older systems always report
        // the permission as granted without calling CoreGraphics.
        return !OperatingSystem.IsMacOSVersionAtLeast(10, 15) || CoreGraphicsNative.CGPreflightListenEventAccess();
    }

    /// <summary>
    /// Requests Input Monitoring permission if it is not already granted.
    /// </summary>
    internal static bool RequestInputMonitoringPermission()
    {
        EnsureMacOS();
        // The preflight check comes first so that an already granted permission never triggers the
        // system request prompt.
        var granted = IsInputMonitoringAllowed();
        if (!granted)
        {
            AutomationLog.Write("INFO", "Requesting Input Monitoring permission.");
            // The request call returns the current answer; a grant made in System Settings may
            // only take effect after the application restarts.
            granted = CoreGraphicsNative.CGRequestListenEventAccess();
        }

        AutomationLog.Write("INFO", $"Input Monitoring permission granted: {granted}.");
        return granted;
    }

    /// <summary>
    /// Returns whether Screen Recording permission is already granted.
    /// </summary>
    internal static bool IsScreenCaptureAllowed()
    {
        EnsureMacOS();
        // Screen Recording consent also only exists from macOS 10.15, so earlier versions are
        // treated as allowed.
        return !OperatingSystem.IsMacOSVersionAtLeast(10, 15) || CoreGraphicsNative.CGPreflightScreenCaptureAccess();
    }

    /// <summary>
    /// Requests Screen Recording permission if it is not already granted.
    /// </summary>
    internal static bool RequestScreenCapturePermission()
    {
        EnsureMacOS();
        // Checking first avoids calling the request API when access is already present.
        var granted = IsScreenCaptureAllowed();
        if (!granted)
        {
            AutomationLog.Write("INFO", "Requesting Screen Recording permission.");
            granted = CoreGraphicsNative.CGRequestScreenCaptureAccess();
        }

        AutomationLog.Write("INFO", $"Screen Recording permission granted: {granted}.");
        return granted;
    }

    /// <summary>
    /// Ensures Input Monitoring permission has been granted.
    /// </summary>
    internal static void EnsureInputMonitoringPermission()
    {
        // This may show the system prompt; when it returns false the failure is logged and then
        // thrown, so callers see the exception and the log gets the same instance.
        if (!RequestInputMonitoringPermission())
        {
            var exception = new MacPermissionException("Input Monitoring");
            AutomationLog.Write("WARN", "Input monitoring is unavailable: permission has not been granted.", exception);
            throw exception;
        }
    }

    /// <summary>
    /// Ensures Screen Recording permission has been granted.
    /// </summary>
    internal static void EnsureScreenCapturePermission()
    {
        if (!RequestScreenCapturePermission())
        {
            var exception = new MacPermissionException("Screen Recording");
            AutomationLog.Write("WARN", "Screen capture is unavailable: permission has not been granted.", exception);
            throw exception;
        }
    }

    /// <summary>
    /// Every public entry point calls this first so that the CoreGraphics imports are never reached
    /// on another platform.
    /// </summary>
    private static void EnsureMacOS()
    {
        if (!OperatingSystem.IsMacOS())
        {
            throw new PlatformNotSupportedException("macOS permissions are available only on macOS.");
        }
    }
}
