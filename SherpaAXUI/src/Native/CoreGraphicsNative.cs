namespace SherpaAXUI.Native;

using System.Runtime.InteropServices;

internal static partial class CoreGraphicsNative
{
    /// <summary>
    /// Frameworks are loaded by absolute system path, so these imports only resolve on macOS.
    /// </summary>
    private const string ApplicationServices = "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";
    private const string CoreFoundation = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    /// <summary>
    /// Checks input-monitoring permission without prompting; U1 marshals the one-byte C bool so the
    /// result is not misread.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CGPreflightListenEventAccess();

    /// <summary>
    /// May show the system permission prompt; the result reflects the state at call time, not the
    /// user's later choice.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CGRequestListenEventAccess();

    /// <summary>
    /// Checks screen-capture permission without prompting the user.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CGPreflightScreenCaptureAccess();

    [LibraryImport(ApplicationServices)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static partial bool CGRequestScreenCaptureAccess();

    /// <summary>
    /// Returns an owned event reference that the caller must release; pass zero as source for the
    /// default.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventCreate(nint source);

    [LibraryImport(ApplicationServices)]
    public static partial uint CGMainDisplayID();

    /// <summary>
    /// Width and height are in pixels and return a size-width integer.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint CGDisplayPixelsWide(uint display);

    [LibraryImport(ApplicationServices)]
    public static partial nint CGDisplayPixelsHigh(uint display);

    /// <summary>
    /// Returns an owned image reference, or zero on failure, for example without capture
    /// permission.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint CGDisplayCreateImage(uint display);

    [LibraryImport(ApplicationServices)]
    public static partial CGPoint CGEventGetLocation(nint eventRef);

    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventSourceCreate(CGEventSourceStateID stateID);

    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventCreateKeyboardEvent(
        nint source,
        ushort virtualKey,
        [MarshalAs(UnmanagedType.U1)] bool keyDown);

    [LibraryImport(ApplicationServices)]
    public static partial long CGEventGetIntegerValueField(nint eventRef, CGEventField field);

    [LibraryImport(ApplicationServices)]
    public static partial void CGEventSetIntegerValueField(nint eventRef, CGEventField field, long value);

    [LibraryImport(ApplicationServices)]
    public static partial CGEventFlags CGEventGetFlags(nint eventRef);

    [LibraryImport(ApplicationServices)]
    public static partial void CGWarpMouseCursorPosition(CGPoint newCursorPosition);

    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventCreateMouseEvent(
        nint source,
        CGEventType mouseType,
        CGPoint mouseCursorPosition,
        CGMouseButton mouseButton);

    /// <summary>
    /// Length counts UTF-16 code units, not bytes; the buffer must stay pinned for the call.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static unsafe partial void CGEventKeyboardSetUnicodeString(
        nint eventRef,
        nint stringLength,
        char* unicodeString);

    /// <summary>
    /// Declares only one wheel, so wheelCount should be 1 to match the single wheel1 argument.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventCreateScrollWheelEvent(
        nint source,
        CGScrollEventUnit units,
        uint wheelCount,
        int wheel1);

    [LibraryImport(ApplicationServices)]
    public static partial void CGEventPost(
        CGEventTapLocation tap,
        nint eventRef);

    [LibraryImport(ApplicationServices)]
    public static partial void CGEventPostToPid(int pid, nint eventRef);

    /// <summary>
    /// eventsOfInterest is a bit mask with one bit per event type; returns zero when the tap cannot
    /// be created.
    /// </summary>
    [LibraryImport(ApplicationServices)]
    public static partial nint CGEventTapCreate(
        CGEventTapLocation tap,
        CGEventTapPlacement place,
        CGEventTapOptions options,
        ulong eventsOfInterest,
        CGEventTapCallBack? callback,
        nint userInfo);

    [LibraryImport(ApplicationServices)]
    public static partial void CGEventTapEnable(
        nint tap,
        [MarshalAs(UnmanagedType.U1)] bool enable);

    /// <summary>
    /// The returned source must be added to a run loop before the tap delivers events.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial nint CFMachPortCreateRunLoopSource(
        nint allocator,
        nint port,
        nint order);

    [LibraryImport(CoreFoundation)]
    public static partial nint CFRunLoopGetCurrent();

    [LibraryImport(CoreFoundation)]
    public static partial void CFRunLoopAddSource(
        nint rl,
        nint source,
        nint mode);

    [LibraryImport(CoreFoundation)]
    public static partial void CFRunLoopRemoveSource(
        nint rl,
        nint source,
        nint mode);

    /// <summary>
    /// Runs the current thread's loop for up to the given seconds; the return value reports why it
    /// stopped.
    /// </summary>
    [LibraryImport(CoreFoundation)]
    public static partial int CFRunLoopRunInMode(
        nint mode,
        double seconds,
        [MarshalAs(UnmanagedType.U1)] bool returnAfterSourceHandled);
}
