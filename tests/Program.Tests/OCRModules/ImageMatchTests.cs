using System.Drawing;
using OCRModules;
using SkiaSharp;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// Finding a small image in a screenshot, as ProcessAgent's SearchImage does: compareType 10 is
/// ClassBitmapDetector, 1, 3 and 5 (OpenCV's normed squared difference, cross correlation and
/// correlation coefficient) are libOCRhelpers through ClassTableDetectOCR.
/// </summary>
public class ImageMatchTests
{
    // three copies of one icon, in reading order
    private static readonly Point[] Places = [new Point(100, 100), new Point(500, 100), new Point(300, 400)];

    private static SKBitmap Screen()
    {
        var screen = new SKBitmap(800, 600);
        using var canvas = new SKCanvas(screen);
        canvas.Clear(new SKColor(240, 240, 240));
        using var fill = new SKPaint { Color = new SKColor(30, 120, 200) };
        using var ink = new SKPaint { Color = SKColors.White, IsAntialias = true };
        using var font = OcrSamples.Font(32);
        foreach (var p in Places)
        {
            canvas.DrawRect(p.X, p.Y, 60, 60, fill);
            canvas.DrawText("Ok", p.X + 8, p.Y + 42, SKTextAlign.Left, font, ink);
        }
        using var text = new SKPaint { Color = SKColors.Black, IsAntialias = true };
        canvas.DrawText("Save changes?", 300, 300, SKTextAlign.Left, font, text);
        return screen;
    }

    private static SKBitmap Icon(SKBitmap screen)
    {
        var icon = new SKBitmap();
        screen.ExtractSubset(icon, SKRectI.Create(Places[0].X, Places[0].Y, 60, 60));
        return icon.Copy();
    }

    [Theory]
    [InlineData(1)]
    [InlineData(3)]
    [InlineData(5)]
    public void FindsEveryCopyOfAnIcon(int compareType)
    {
        using var screen = Screen();
        using var icon = Icon(screen);
        using var detector = new ClassTableDetectOCR();
        detector.Initialize();

        var second = detector.MatchImages(screen, icon, compareType, 95, 1, 10);

        Assert.NotNull(second);
        Assert.Equal(3, second.CountMatches);
        Assert.Equal(new Rectangle(Places[1], new Size(60, 60)), second.Rect);
        Assert.Equal(Places, second.Rects.Select(r => r.Location));
        Assert.Null(detector.MatchImages(screen, icon, compareType, 95, 3, 10));
    }

    [Fact]
    public void TheBitmapDetectorFindsTheIconToo()
    {
        using var screen = Screen();
        using var icon = Icon(screen);
        using var detector = new ClassBitmapDetector();

        var second = detector.Processed(screen, icon, 95, 1, false, 10);

        Assert.NotNull(second);
        Assert.Equal(new Rectangle(Places[1], new Size(60, 60)), second.Rect);
    }

    [Fact]
    public void TheCorrelationSearchFindsTheFirstIcon()
    {
        using var screen = Screen();
        using var icon = Icon(screen);
        using var detector = new ClassBitmapDetector();

        Assert.Equal(new Rectangle(Places[0], new Size(60, 60)), detector.ProcessedCorrelation(icon, screen));
    }
}
