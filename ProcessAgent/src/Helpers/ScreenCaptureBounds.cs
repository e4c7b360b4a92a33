/*
 * Clips a requested capture rectangle to a screen of the given size, throwing on non-positive
 * sizes and returning Rectangle.Empty when nothing overlaps.
 */
using System;
using System.Drawing;

namespace ProcessAgent.Helpers;

internal static class ScreenCaptureBounds
{
    internal static Rectangle Clip(Rectangle requested, int screenWidth, int screenHeight)
    {
        if (screenWidth <= 0 || screenHeight <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(screenWidth), "Screenshot dimensions must be positive.");
        }
        if (requested.Width <= 0 || requested.Height <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(requested), "Capture dimensions must be positive.");
        }

        // Edges are computed in long so X + Width cannot overflow; requested (-10, 5, 50, 20) on a
        // 30x30 screen gives (0, 5, 30, 20).
        long left = Math.Max(0L, requested.X);
        long top = Math.Max(0L, requested.Y);
        long right = Math.Min((long)screenWidth, (long)requested.X + requested.Width);
        long bottom = Math.Min((long)screenHeight, (long)requested.Y + requested.Height);
        if (right <= left || bottom <= top)
        {
            return Rectangle.Empty;
        }
        return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
    }
}
