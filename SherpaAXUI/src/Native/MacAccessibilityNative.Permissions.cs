/*
 * Declares the calls that report whether this process may use the Accessibility API, optionally
 * prompting through an options dictionary, and that read the process ID owning an element.
 */
using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

internal static partial class MacAccessibilityNative
{
    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool AXIsProcessTrusted();

    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool AXIsProcessTrustedWithOptions(nint options);

    [LibraryImport(ApplicationServices)]
    public static partial AXError AXUIElementGetPid(
        nint element,
        out int pid);
}
