using SkiaSharp;

namespace Helpers;

/// <summary>
/// A colour as hue (0..360), saturation and value (0..100), one end of an HSV range.
/// </summary>
public struct ColorState
{
    public float HSV_H;
    public float HSV_S;
    public float HSV_V;

    public static explicit operator ColorState(SKColor c)
    {
        c.ToHsv(out float h, out float s, out float v);
        return new ColorState { HSV_H = h, HSV_S = s, HSV_V = v };
    }
}
