/*
 * Wraps a SkiaSharp bitmap so callers can load an image file, read pixels as Color values, copy
 * it, turn it a quarter turn in place and save it as PNG. Rotate270 swaps out the wrapped bitmap,
 * so Native and Width/Height reflect the rotated image afterwards.
 */
using SkiaSharp;

namespace TableDetector;

internal sealed class Bitmap : IDisposable
{
    private SKBitmap bitmap;

    private Bitmap(SKBitmap bitmap)
    {
        this.bitmap = bitmap;
    }

    public int Width => bitmap.Width;

    public int Height => bitmap.Height;

    public SKBitmap Native => bitmap;

    public static Bitmap Load(string path)
    {
        using var stream = File.OpenRead(path);
        // Decode returns null for data it cannot read, and that null becomes an exception that
        // names the path.
        var source = SKBitmap.Decode(stream)
            ?? throw new InvalidOperationException("Unable to decode image: " + path);
        return new Bitmap(source);
    }

    public Color GetPixel(int x, int y)
    {
        var pixel = bitmap.GetPixel(x, y);
        return new Color(pixel.Red, pixel.Green, pixel.Blue, pixel.Alpha);
    }

    public Bitmap Clone()
    {
        return new Bitmap(bitmap.Copy());
    }

    public void Rotate270()
    {
        // Width and height are swapped because the image turns a quarter turn.
        var rotated = new SKBitmap(bitmap.Height, bitmap.Width, bitmap.ColorType, bitmap.AlphaType);
        using (var canvas = new SKCanvas(rotated))
        {
            canvas.Clear(SKColors.Transparent);
            // With this translate-then-rotate, the source point (x, y) lands at (y, Width − x): a
            // quarter turn counterclockwise, so the source's right edge becomes the top.
            canvas.Translate(0, bitmap.Width);
            canvas.RotateDegrees(-90);
            canvas.DrawBitmap(bitmap, 0, 0);
        }

        // Any SKBitmap taken from Native before this call refers to the instance disposed here.
        bitmap.Dispose();
        bitmap = rotated;
    }

    public void SavePng(string outputPath)
    {
        using var image = SKImage.FromBitmap(bitmap);
        using var data = image.Encode(SKEncodedImageFormat.Png, 100);
        File.WriteAllBytes(outputPath, data.ToArray());
    }

    public void Dispose()
    {
        bitmap.Dispose();
    }
}
