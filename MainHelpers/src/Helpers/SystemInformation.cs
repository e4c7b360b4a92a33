using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using SkiaSharp;

namespace Helpers
{
    /// <summary>
    /// The screen and the processes of this machine: the X display (DISPLAY) for the screen's
    /// bounds and its capture, /proc and the process's session for process queries.
    /// </summary>
    public static class SystemInformation
    {
        /// <summary>
        /// The bounds of the whole screen (all monitors); empty while no display can be opened.
        /// </summary>
        public static Rectangle VirtualScreen
        {
            get
            {
                if (_virtualScreen.IsEmpty)
                    Initialize();
                return _virtualScreen;
            }
        }
        private static Rectangle _virtualScreen = Rectangle.Empty;

        /// <summary>
        /// Reads the screen's bounds again (after a change of resolution or monitors).
        /// </summary>
        public static void Initialize()
        {
            IntPtr display = IntPtr.Zero;
            try
            {
                display = X11.XOpenDisplay(null);
                if (display == IntPtr.Zero) return;
                int screen = X11.XDefaultScreen(display);
                _virtualScreen = new Rectangle(0, 0, X11.XDisplayWidth(display, screen), X11.XDisplayHeight(display, screen));
            }
            catch
            {
            }
            finally
            {
                if (display != IntPtr.Zero) X11.XCloseDisplay(display);
            }
        }

        /// <summary>
        /// A picture of the whole screen, or null when the display can't be read.
        /// </summary>
        public static SKBitmap CaptureScreen()
        {
            return CaptureScreen(null);
        }

        /// <summary>
        /// A picture of the whole screen, or null; each step is told to <paramref name="log"/>.
        /// </summary>
        public static SKBitmap CaptureScreen(Action<string> log)
        {
            IntPtr display = IntPtr.Zero;
            try
            {
                display = X11.XOpenDisplay(null);
                if (display == IntPtr.Zero)
                {
                    log?.Invoke($"Can't open the display '{Environment.GetEnvironmentVariable("DISPLAY")}'");
                    return null;
                }
                int screen = X11.XDefaultScreen(display);
                int width = X11.XDisplayWidth(display, screen);
                int height = X11.XDisplayHeight(display, screen);
                _virtualScreen = new Rectangle(0, 0, width, height);
                log?.Invoke($"Capture {width}x{height}");
                IntPtr root = X11.XRootWindow(display, screen);
                IntPtr pimage = X11.XGetImage(display, root, 0, 0, (uint)width, (uint)height, ~0UL, 2 /* ZPixmap */);
                if (pimage == IntPtr.Zero)
                {
                    log?.Invoke("XGetImage failed");
                    return null;
                }
                try
                {
                    var image = Marshal.PtrToStructure<X11.XImage>(pimage);
                    if (image.bits_per_pixel != 32)
                    {
                        log?.Invoke($"Unsupported depth: {image.bits_per_pixel} bits per pixel");
                        return null;
                    }
                    var bmp = new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Opaque));
                    IntPtr dst = bmp.GetPixels();
                    var row = new byte[width * 4];
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(image.data + y * image.bytes_per_line, row, 0, row.Length);
                        for (int i = 3; i < row.Length; i += 4) row[i] = 255;
                        Marshal.Copy(row, 0, dst + y * bmp.RowBytes, row.Length);
                    }
                    log?.Invoke("Capture done");
                    return bmp;
                }
                finally
                {
                    X11.XDestroyImage(pimage);
                }
            }
            catch (Exception ex)
            {
                log?.Invoke(ex.Message);
                return null;
            }
            finally
            {
                if (display != IntPtr.Zero) X11.XCloseDisplay(display);
            }
        }

        /// <summary>The session of this process.</summary>
        public static int GetProcSessionId()
        {
            return GetProcSID(Environment.ProcessId);
        }

        /// <summary>The session of process <paramref name="processId"/> (-1 when it is gone).</summary>
        public static int GetProcSID(int processId)
        {
            try
            {
                return OperatingSystem.IsWindows() ? Process.GetProcessById(processId).SessionId : getsid(processId);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// The user's session: on Windows its id, elsewhere the hash of the user name that the
        /// Designer and request-constructor put in their pipe names.
        /// </summary>
        public static int GetUserSessionId()
        {
            try
            {
                if (OperatingSystem.IsWindows()) return Process.GetCurrentProcess().SessionId;
                int hash = 23;
                foreach (char c in Environment.UserName) hash = hash * 31 + c;
                return hash;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The processes of a program by its name; "Google Chrome" also finds this machine's
        /// Chromium.
        /// </summary>
        public static Process[] GetProcessesByName(string name)
        {
            var names = Aliases(name);
            return Process.GetProcesses().Where(p =>
            {
                try { return names.Contains(p.ProcessName, StringComparer.OrdinalIgnoreCase); }
                catch { return false; }
            }).ToArray();
        }

        /// <summary>
        /// The id of the first process of the program <paramref name="name"/>, or 0.
        /// </summary>
        public static int ProcessId2ProcessName(string name)
        {
            var processes = GetProcessesByName(name);
            return processes.Length > 0 ? processes.OrderBy(p => p.Id).First().Id : 0;
        }

        /// <summary>The name of process <paramref name="processId"/>, or ""; this machine's
        /// Chromium is named "Google Chrome", as <see cref="GetProcessesByName"/> finds it.</summary>
        public static string GetProcessName(int processId)
        {
            try
            {
                string name = Process.GetProcessById(processId).ProcessName;
                return Aliases("Google Chrome").Contains(name, StringComparer.OrdinalIgnoreCase) ? "Google Chrome" : name;
            }
            catch
            {
                return "";
            }
        }

        private static string[] Aliases(string name)
        {
            if (string.Equals(name, "Google Chrome", StringComparison.OrdinalIgnoreCase))
                return new[] { name, "chrome", "chromium" };
            return new[] { name };
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int getsid(int pid);

        private static class X11
        {
            private const string Lib = "libX11.so.6";

            [StructLayout(LayoutKind.Sequential)]
            public struct XImage
            {
                public int width, height, xoffset, format;
                public IntPtr data;
                public int byte_order, bitmap_unit, bitmap_bit_order, bitmap_pad;
                public int depth, bytes_per_line, bits_per_pixel;
                public ulong red_mask, green_mask, blue_mask;
            }

            [DllImport(Lib)] public static extern IntPtr XOpenDisplay(string name);
            [DllImport(Lib)] public static extern int XCloseDisplay(IntPtr display);
            [DllImport(Lib)] public static extern int XDefaultScreen(IntPtr display);
            [DllImport(Lib)] public static extern int XDisplayWidth(IntPtr display, int screen);
            [DllImport(Lib)] public static extern int XDisplayHeight(IntPtr display, int screen);
            [DllImport(Lib)] public static extern IntPtr XRootWindow(IntPtr display, int screen);
            [DllImport(Lib)] public static extern IntPtr XGetImage(IntPtr display, IntPtr drawable, int x, int y, uint width, uint height, ulong planeMask, int format);
            [DllImport(Lib)] public static extern int XDestroyImage(IntPtr image);
        }
    }
}
