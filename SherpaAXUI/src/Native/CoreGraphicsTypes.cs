using System.Runtime.InteropServices;

namespace SherpaAXUI.Native;

// The CoreGraphics structs, enums and callback that CoreGraphicsNative's imports take, with the
// values of Apple's public SDK headers (CGGeometry.h, CGEventTypes.h, CGRemoteOperation.h).

[StructLayout(LayoutKind.Sequential)]
public struct CGPoint
{
    public double X;
    public double Y;

    public CGPoint(double x, double y)
    {
        X = x;
        Y = y;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct CGSize
{
    public double Width;
    public double Height;

    public CGSize(double width, double height)
    {
        Width = width;
        Height = height;
    }
}

[StructLayout(LayoutKind.Sequential)]
public struct CGRect
{
    public CGPoint Origin;
    public CGSize Size;
}

public enum CGEventType : uint
{
    Null = 0,
    LeftMouseDown = 1,
    LeftMouseUp = 2,
    RightMouseDown = 3,
    RightMouseUp = 4,
    MouseMoved = 5,
    LeftMouseDragged = 6,
    RightMouseDragged = 7,
    KeyDown = 10,
    KeyUp = 11,
    FlagsChanged = 12,
    ScrollWheel = 22,
    TabletPointer = 23,
    TabletProximity = 24,
    OtherMouseDown = 25,
    OtherMouseUp = 26,
    OtherMouseDragged = 27,
    TapDisabledByTimeout = 0xFFFFFFFE,
    TapDisabledByUserInput = 0xFFFFFFFF,
}

public enum CGMouseButton : uint
{
    Left = 0,
    Right = 1,
    Center = 2,
}

public enum CGScrollEventUnit : uint
{
    Pixel = 0,
    Line = 1,
}

public enum CGEventTapLocation : uint
{
    HIDEventTap = 0,
    SessionEventTap = 1,
    AnnotatedSessionEventTap = 2,
}

public enum CGEventTapPlacement : uint
{
    HeadInsertEventTap = 0,
    TailAppendEventTap = 1,
}

public enum CGEventTapOptions : uint
{
    Default = 0,
    ListenOnly = 1,
}

public enum CGEventSourceStateID : int
{
    Private = -1,
    CombinedSessionState = 0,
    HIDSystemState = 1,
}

public enum CGEventField : uint
{
    MouseEventNumber = 0,
    MouseEventClickState = 1,
    MouseEventPressure = 2,
    MouseEventButtonNumber = 3,
    MouseEventDeltaX = 4,
    MouseEventDeltaY = 5,
    KeyboardEventAutorepeat = 8,
    KeyboardEventKeycode = 9,
    KeyboardEventKeyboardType = 10,
    ScrollWheelEventDeltaAxis1 = 11,
    ScrollWheelEventDeltaAxis2 = 12,
    EventSourceUserData = 42,
    EventSourceUnixProcessID = 41,
}

[Flags]
public enum CGEventFlags : ulong
{
    None = 0,
    MaskAlphaShift = 0x00010000,
    MaskShift = 0x00020000,
    MaskControl = 0x00040000,
    MaskAlternate = 0x00080000,
    MaskCommand = 0x00100000,
    MaskHelp = 0x00400000,
    MaskSecondaryFn = 0x00800000,
    MaskNumericPad = 0x00200000,
    MaskNonCoalesced = 0x00000100,
}

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate nint CGEventTapCallBack(nint proxy, CGEventType type, nint eventRef, nint userInfo);
