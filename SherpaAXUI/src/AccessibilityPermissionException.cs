/*
 * An InvalidOperationException with a fixed message reporting missing macOS Accessibility
 * permission.
 */
namespace SherpaAXUI;

public sealed class AccessibilityPermissionException : InvalidOperationException
{
    public AccessibilityPermissionException()
        : base("macOS Accessibility permission is not granted for this process.")
    {
    }
}
