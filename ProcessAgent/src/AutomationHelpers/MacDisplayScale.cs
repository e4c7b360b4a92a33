/*
 * Finds the macOS backing scale of the display a browser window mostly covers; other systems get
 * 1. GetBackingScaleFactor lists the active displays through CoreGraphics, asking for the count
 * first and then the ids. It converts their bounds to RectangleF and lets SelectDisplay pick one
 * by overlap area, with the nearer center breaking ties. That display's mode is copied, its pixel
 * width is divided by its point width, and the mode is released in finally; each checked failure
 * throws InvalidOperationException.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Resolves the native macOS display scale for the display containing a browser.
    /// </summary>
    internal static class MacDisplayScale
    {
        private const string CoreGraphics =
            "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";

        [DllImport(CoreGraphics)]
        private static extern int CGGetActiveDisplayList(
            uint maxDisplays,
            [Out] uint[] displays,
            out uint count);

        [DllImport(CoreGraphics)]
        private static extern NativeRect CGDisplayBounds(uint display);

        /// <summary>
        /// This is a Copy function, so the returned mode is owned by the caller and must be passed
        /// to CGDisplayModeRelease; zero means no mode was returned.
        /// </summary>
        [DllImport(CoreGraphics)]
        private static extern nint CGDisplayCopyDisplayMode(uint display);

        [DllImport(CoreGraphics)]
        private static extern nuint CGDisplayModeGetWidth(nint mode);

        [DllImport(CoreGraphics)]
        private static extern nuint CGDisplayModeGetPixelWidth(nint mode);

        [DllImport(CoreGraphics)]
        private static extern void CGDisplayModeRelease(nint mode);

        /// <summary>
        /// Uses pixels per logical width as the horizontal display scale.
        /// </summary>
        internal static double GetBackingScaleFactor(System.Drawing.RectangleF browserBounds)
        {
            // Other desktops (X11 here) place windows in device pixels: no backing scale.
            if (!OperatingSystem.IsMacOS())
                return 1;
            // A zero maximum and a null array ask only for the count; a nonzero result is a
            // CoreGraphics error code.
            if (CGGetActiveDisplayList(0, null, out uint count) != 0 || count == 0)
            {
                throw new System.InvalidOperationException("Cannot enumerate active macOS displays.");
            }

            var displays = new uint[(int)count];
            // The second call rewrites count with how many ids it actually wrote, and frames below
            // is sized from that value, so only filled entries are read.
            if (CGGetActiveDisplayList(count, displays, out count) != 0 || count == 0)
            {
                throw new System.InvalidOperationException("Cannot enumerate active macOS displays.");
            }

            var frames = new RectangleF[(int)count];
            for (var i = 0; i < frames.Length; i++)
            {
                var bounds = CGDisplayBounds(displays[i]);
                frames[i] = new RectangleF((float)bounds.X, (float)bounds.Y,
                    (float)bounds.Width, (float)bounds.Height);
            }

            var displayIndex = SelectDisplay(browserBounds, frames);
            var mode = CGDisplayCopyDisplayMode(displays[displayIndex]);
            if (mode == System.IntPtr.Zero)
            {
                throw new System.InvalidOperationException("Cannot read the browser display mode.");
            }

            try
            {
                // Width is in logical points and pixel width is in device pixels; both arrive as
                // nuint and pass through ulong to reach double.
                var width = (double)CGDisplayModeGetWidth(mode).ToUInt64();
                var pixelWidth = (double)CGDisplayModeGetPixelWidth(mode).ToUInt64();
                if (width <= 0 || pixelWidth <= 0)
                {
                    throw new System.InvalidOperationException("Invalid browser display dimensions.");
                }

                // Example: a mode 1440 points wide with 2880 pixels gives 2.0, and 1920 over 1920
                // gives 1.0.
                return pixelWidth / width;
            }
            finally
            {
                CGDisplayModeRelease(mode);
            }
        }

        /// <summary>
        /// Selects the display with the greatest browser overlap; ties use browser center distance.
        /// </summary>
        internal static int SelectDisplay(System.Drawing.RectangleF browserBounds, System.Drawing.RectangleF[] displays)
        {
            if (displays == null || displays.Length == 0)
            {
                throw new System.ArgumentException("At least one display is required.", nameof(displays));
            }

            var bestIndex = 0;
            // Starting below zero lets the first display win even when no display overlaps the
            // browser, so a result always exists.
            var bestOverlap = -1d;
            var bestDistance = double.PositiveInfinity;
            var centerX = browserBounds.X + browserBounds.Width / 2d;
            var centerY = browserBounds.Y + browserBounds.Height / 2d;
            for (var i = 0; i < displays.Length; i++)
            {
                var display = displays[i];
                double overlapWidth = System.Math.Max(0,
                    System.Math.Min(browserBounds.Right, display.Right) -
                    System.Math.Max(browserBounds.Left, display.Left));
                double overlapHeight = System.Math.Max(0,
                    System.Math.Min(browserBounds.Bottom, display.Bottom) -
                    System.Math.Max(browserBounds.Top, display.Top));
                var overlap = overlapWidth * overlapHeight;
                // This is the horizontal gap from the browser center to the nearer display edge,
                // or 0 when the center lies within the display's x range; deltaY does the same
                // vertically, and the squared sum is only compared, never rooted.
                var deltaX = System.Math.Max(display.Left - centerX,
                    System.Math.Max(0, centerX - display.Right));
                var deltaY = System.Math.Max(display.Top - centerY,
                    System.Math.Max(0, centerY - display.Bottom));
                var distance = deltaX * deltaX + deltaY * deltaY;

                // Example: a browser spanning x 4000 to 4100 overlaps neither a display at 0 to
                // 1920 nor one at 1920 to 3840. Its center at 4050 is 2130 from the first and 210
                // from the second, so the second wins; exact ties keep the earlier index.
                if (overlap > bestOverlap || (overlap == bestOverlap && distance < bestDistance))
                {
                    bestIndex = i;
                    bestOverlap = overlap;
                    bestDistance = distance;
                }
            }

            return bestIndex;
        }

        /// <summary>
        /// Field order is the marshaled layout: origin x and y, then width and height. Reordering
        /// the fields would scramble the results of CGDisplayBounds.
        /// </summary>
        private struct NativeRect
        {
            public double X;
            public double Y;
            public double Width;
            public double Height;
        }
    }
}
