/*
 * RGBA colour, opaque by default; FromArgb truncates ints to bytes, and ToSkColor converts for
 * SkiaSharp.
 */
using SkiaSharp;

namespace TableDetector;

internal readonly record struct Color(byte R, byte G, byte B, byte A = 255)
{
    public static Color FromArgb(int alpha, int red, int green, int blue) =>
        new((byte)red, (byte)green, (byte)blue, (byte)alpha);

    public SKColor ToSkColor() => new(R, G, B, A);
}
