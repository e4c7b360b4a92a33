// Stand-in for the macOS host (CoreGraphics events, accessibility, AppKit) that MacAutomationService
// drives: the X11 calls of libX11 and the XTEST extension (libXtst) that the X display stand-in uses.
using System.Runtime.InteropServices;

namespace SherpaAXUI.X11Host;

internal static class X11
{
    private const string LibX11 = "libX11.so.6";
    private const string LibXtst = "libXtst.so.6";

    [StructLayout(LayoutKind.Sequential)]
    public struct XWindowAttributes
    {
        public int x, y, width, height, border_width, depth;
        public nint visual;
        public nint root;
        public int c_class, bit_gravity, win_gravity, backing_store;
        public nuint backing_planes, backing_pixel;
        public int save_under;
        public nint colormap;
        public int map_installed, map_state;
        public nint all_event_masks, your_event_mask, do_not_propagate_mask;
        public int override_redirect;
        public nint screen;
    }

    public const int IsViewable = 2;
    public const int RevertToParent = 2;
    public const int ShiftMask = 1;

    [DllImport(LibX11)] public static extern int XInitThreads();
    [DllImport(LibX11)] public static extern nint XOpenDisplay(string name);
    [DllImport(LibX11)] public static extern int XCloseDisplay(nint display);
    [DllImport(LibX11)] public static extern nint XDefaultRootWindow(nint display);
    [DllImport(LibX11)] public static extern int XFlush(nint display);
    [DllImport(LibX11)] public static extern int XSync(nint display, bool discard);
    [DllImport(LibX11)] public static extern int XFree(nint data);

    [DllImport(LibX11)]
    public static extern bool XQueryPointer(nint display, nint window, out nint root, out nint child,
        out int rootX, out int rootY, out int winX, out int winY, out uint mask);

    [DllImport(LibX11)] public static extern int XQueryKeymap(nint display, byte[] keys);
    [DllImport(LibX11)] public static extern byte XKeysymToKeycode(nint display, nuint keysym);
    [DllImport(LibX11)] public static extern nuint XKeycodeToKeysym(nint display, byte keycode, int index);

    [DllImport(LibX11)]
    public static extern int XQueryTree(nint display, nint window, out nint root, out nint parent, out nint children, out uint count);

    [DllImport(LibX11)] public static extern int XGetWindowAttributes(nint display, nint window, out XWindowAttributes attributes);
    [DllImport(LibX11)] public static extern int XFetchName(nint display, nint window, out nint name);

    [DllImport(LibX11)]
    public static extern bool XTranslateCoordinates(nint display, nint src, nint dest, int srcX, int srcY, out int destX, out int destY, out nint child);

    [DllImport(LibX11)] public static extern nint XInternAtom(nint display, string name, bool onlyIfExists);

    [DllImport(LibX11)]
    public static extern int XGetWindowProperty(nint display, nint window, nint property, nint offset, nint length, bool delete,
        nint reqType, out nint actualType, out int actualFormat, out nuint items, out nuint bytesAfter, out nint prop);

    [DllImport(LibX11)] public static extern int XRaiseWindow(nint display, nint window);
    [DllImport(LibX11)] public static extern int XMapRaised(nint display, nint window);
    [DllImport(LibX11)] public static extern int XSetInputFocus(nint display, nint window, int revertTo, nint time);

    [DllImport(LibXtst)] public static extern int XTestFakeMotionEvent(nint display, int screen, int x, int y, nint delay);
    [DllImport(LibXtst)] public static extern int XTestFakeButtonEvent(nint display, uint button, bool isPress, nint delay);
    [DllImport(LibXtst)] public static extern int XTestFakeKeyEvent(nint display, uint keycode, bool isPress, nint delay);

    private static int _threadsInitialized;

    /// <summary>Opens the display named by DISPLAY; zero when there is none.</summary>
    public static nint Open()
    {
        try
        {
            if (Interlocked.Exchange(ref _threadsInitialized, 1) == 0) XInitThreads();
            return XOpenDisplay(null);
        }
        catch (DllNotFoundException)
        {
            return 0;
        }
    }
}
