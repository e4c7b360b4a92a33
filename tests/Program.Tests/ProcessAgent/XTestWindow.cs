using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Text;

namespace Program.Tests.Desktop;

/// <summary>
/// A plain X window that a desktop test opens on the display, as an application's window lies
/// there: a title, a place, a colour and this process's id (_NET_WM_PID). It records the clicks and
/// the typed text it receives, so a test sees what real input reached it.
/// </summary>
public sealed class XTestWindow : IDisposable
{
    public readonly BlockingCollection<string> Input = new();
    public readonly int X, Y, Width, Height;
    public nint Window { get; private set; }
    private readonly ManualResetEventSlim mapped = new();
    private volatile bool run = true;
    private readonly Thread thread;

    /// <summary>
    /// Opens the window, filled with the colour or showing the picture (as big as the window),
    /// and returns once it is on the screen.
    /// </summary>
    public XTestWindow(string title, int x, int y, int width, int height, uint rgb = 0x3060C0, SkiaSharp.SKBitmap picture = null)
    {
        (X, Y, Width, Height) = (x, y, width, height);
        thread = new Thread(() => Loop(title, rgb, picture)) { IsBackground = true };
        thread.Start();
        if (!mapped.Wait(10000)) throw new TimeoutException("the test window did not appear");
    }

    /// <summary>
    /// Waits for the next input: "click B at X,Y" (window coordinates), "release B at screen X,Y"
    /// or "key TEXT".
    /// </summary>
    public string Next(int timeoutMs = 5000) => Input.TryTake(out var s, timeoutMs) ? s : null;

    private void Loop(string title, uint rgb, SkiaSharp.SKBitmap picture)
    {
        nint d = XOpenDisplay(null);
        nint root = XDefaultRootWindow(d);
        // override-redirect: the window lies exactly where it is put, with or without a window manager
        var attributes = new XSetWindowAttributes { background_pixel = rgb, override_redirect = 1 };
        Window = XCreateWindow(d, root, X, Y, (uint)Width, (uint)Height, 0, 0, 1, 0, 2 | 512, ref attributes);
        XStoreName(d, Window, title);
        long pid = Environment.ProcessId;
        XChangeProperty(d, Window, XInternAtom(d, "_NET_WM_PID", false), 6, 32, 0, ref pid, 1);
        if (picture != null) ShowPicture(d, picture);
        XSelectInput(d, Window, 1 | 4 | 8 | (1 << 17));
        XMapRaised(d, Window);
        XSync(d, false);
        var ev = new byte[192];
        var text = new byte[16];
        while (run)
        {
            if (XPending(d) == 0) { Thread.Sleep(10); continue; }
            XNextEvent(d, ev);
            int type = BitConverter.ToInt32(ev, 0);
            if (type == 19) mapped.Set();
            if (type == 4)
                Input.Add($"click {BitConverter.ToUInt32(ev, 84)} at {BitConverter.ToInt32(ev, 64)},{BitConverter.ToInt32(ev, 68)}");
            if (type == 5)
                Input.Add($"release {BitConverter.ToUInt32(ev, 84)} at screen {BitConverter.ToInt32(ev, 72)},{BitConverter.ToInt32(ev, 76)}");
            if (type == 2)
            {
                int n = XLookupString(ev, text, text.Length, 0, 0);
                if (n > 0) Input.Add("key " + Encoding.UTF8.GetString(text, 0, n));
            }
        }
        XDestroyWindow(d, Window);
        XSync(d, false);
        XCloseDisplay(d);
    }

    /// <summary>The picture as the window's background (32-bit pixels, as Xvfb's 24-bit depth keeps them).</summary>
    private void ShowPicture(nint d, SkiaSharp.SKBitmap picture)
    {
        using var bgra = picture.Copy(SkiaSharp.SKColorType.Bgra8888);
        int screen = XDefaultScreen(d);
        nint pixmap = XCreatePixmap(d, Window, (uint)bgra.Width, (uint)bgra.Height, 24);
        nint data = Marshal.AllocHGlobal(bgra.ByteCount);
        Marshal.Copy(bgra.Bytes, 0, data, bgra.ByteCount);
        nint image = XCreateImage(d, XDefaultVisual(d, screen), 24, 2, 0, data, (uint)bgra.Width, (uint)bgra.Height, 32, bgra.RowBytes);
        XPutImage(d, pixmap, XDefaultGC(d, screen), image, 0, 0, 0, 0, (uint)bgra.Width, (uint)bgra.Height);
        XFree(image);
        Marshal.FreeHGlobal(data);
        XSetWindowBackgroundPixmap(d, Window, pixmap);
        XClearWindow(d, Window);
    }

    public void Dispose()
    {
        run = false;
        thread.Join(5000);
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct XSetWindowAttributes
    {
        public nint background_pixmap;
        public nuint background_pixel;
        public nint border_pixmap;
        public nuint border_pixel;
        public int bit_gravity, win_gravity, backing_store;
        public nuint backing_planes, backing_pixel;
        public int save_under;
        public nint event_mask, do_not_propagate_mask;
        public int override_redirect;
        public nint colormap, cursor;
    }

    private const string Lib = "libX11.so.6";
    [DllImport(Lib)] private static extern nint XOpenDisplay(string name);
    [DllImport(Lib)] private static extern int XCloseDisplay(nint d);
    [DllImport(Lib)] private static extern nint XDefaultRootWindow(nint d);
    [DllImport(Lib)] private static extern nint XCreateWindow(nint d, nint parent, int x, int y, uint w, uint h, uint border, int depth, uint cls, nint visual, nuint mask, ref XSetWindowAttributes a);
    [DllImport(Lib)] private static extern int XStoreName(nint d, nint w, string name);
    [DllImport(Lib)] private static extern nint XInternAtom(nint d, string name, bool onlyIfExists);
    [DllImport(Lib)] private static extern int XChangeProperty(nint d, nint w, nint property, nint type, int format, int mode, ref long data, int n);
    [DllImport(Lib)] private static extern int XSelectInput(nint d, nint w, nint mask);
    [DllImport(Lib)] private static extern int XMapRaised(nint d, nint w);
    [DllImport(Lib)] private static extern int XDestroyWindow(nint d, nint w);
    [DllImport(Lib)] private static extern int XSync(nint d, bool discard);
    [DllImport(Lib)] private static extern int XPending(nint d);
    [DllImport(Lib)] private static extern int XNextEvent(nint d, byte[] ev);
    [DllImport(Lib)] private static extern int XDefaultScreen(nint d);
    [DllImport(Lib)] private static extern nint XDefaultVisual(nint d, int screen);
    [DllImport(Lib)] private static extern nint XDefaultGC(nint d, int screen);
    [DllImport(Lib)] private static extern nint XCreatePixmap(nint d, nint drawable, uint w, uint h, uint depth);
    [DllImport(Lib)] private static extern nint XCreateImage(nint d, nint visual, uint depth, int format, int offset, nint data, uint w, uint h, int pad, int bytesPerLine);
    [DllImport(Lib)] private static extern int XPutImage(nint d, nint drawable, nint gc, nint image, int sx, int sy, int dx, int dy, uint w, uint h);
    [DllImport(Lib)] private static extern int XFree(nint data);
    [DllImport(Lib)] private static extern int XSetWindowBackgroundPixmap(nint d, nint w, nint pixmap);
    [DllImport(Lib)] private static extern int XClearWindow(nint d, nint w);
    [DllImport(Lib)] private static extern int XLookupString(byte[] ev, byte[] buffer, int length, nint keysym, nint status);
}
