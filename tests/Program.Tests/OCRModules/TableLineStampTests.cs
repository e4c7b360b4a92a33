using System.Drawing;
using OCRModules;
using SkiaSharp;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// Tables, lines and stamps found by the native libOCRhelpers, through ClassTableDetectOCR and
/// ClassStampDetect.
/// </summary>
public class TableLineStampTests : IDisposable
{
    private readonly OcrSamples samples = new();

    public void Dispose() => samples.Dispose();

    [Fact]
    public void FindsTheCellsOfARuledTable()
    {
        using var page = OcrSamples.TextPage(1000, 600, 30, "Items");
        OcrSamples.DrawTable(page, [100, 400, 700], [150, 240, 330, 420], new[,] { { "Item", "Qty" }, { "Apples", "12" }, { "Pears", "30" } });
        string file = samples.Save(page, "table.png");
        using var detector = new ClassTableDetectOCR();
        detector.Initialize();

        Assert.True(detector.TableDetect(file, 10, 5, null));
        var table = Assert.Single(detector.Tables);
        Assert.Equal(3, table.Rows.Count);
        Assert.All(table.Rows, r => Assert.Equal(2, r.Cells.Count));
        var cell = table.Rows[1].Cells[1];
        Assert.InRange(cell.TopLeft.X, 398, 402);
        Assert.InRange(cell.TopLeft.Y, 238, 242);
        Assert.InRange(cell.BottomRight.X, 698, 702);
        Assert.InRange(cell.BottomRight.Y, 328, 332);

        // with areas to look in, a table outside them does not count
        Assert.False(detector.TableDetect(file, 10, 5, [new TableDetectAreaItem { Rect = new Rectangle(0, 450, 1000, 150) }]));
    }

    [Fact]
    public void StraightensAPageByItsLongestRule()
    {
        using var page = OcrSamples.TextPage(1400, 800, 40, "Heading of the page", "", "Some text under the rule");
        using (var canvas = new SKCanvas(page))
        using (var pen = new SKPaint { Color = SKColors.Black, StrokeWidth = 5 })
            canvas.DrawLine(60, 200, 1300, 200, pen);
        using var ocr = (ClassTesseract)ClassOCRBase.GetOCR("Tesseract OCR");
        string skewed = ocr.RotateBitmap(samples.Save(page, "page.png"), 3);

        Assert.InRange(LongestLineAngle(skewed), 2.5, 3.5);
        string straight = ocr.AutoAlignmentPage(skewed, 40, 10);
        Assert.InRange(LongestLineAngle(straight), -0.5, 0.5);
    }

    private static double LongestLineAngle(string file)
    {
        using var detector = new ClassTableDetectOCR();
        detector.Initialize();
        Assert.True(detector.HorizLinesDetect(file, 40));
        var line = detector.GetLargeHorizLine(10);
        Assert.NotNull(line);
        return Math.Atan2(line.E.Y - line.S.Y, line.E.X - line.S.X) * 180 / Math.PI;
    }

    [Fact]
    public void FindsARoundStamp()
    {
        using var page = OcrSamples.TextPage(1000, 700, 30, "Signed and stamped");
        using (var canvas = new SKCanvas(page))
        using (var ink = new SKPaint { Color = new SKColor(40, 60, 200), StrokeWidth = 6, Style = SKPaintStyle.Stroke, IsAntialias = true })
        {
            canvas.DrawCircle(800, 500, 80, ink);
            canvas.DrawCircle(800, 500, 55, ink);
        }

        var result = ClassStampDetect.Processed(samples.Save(page, "stamp.png"), "Circle", "Auto");

        Assert.False(result.IsError, result.ErrorMessage);
        var rect = Assert.Single((Rectangle[])result.RawResult);
        Assert.InRange(rect.X, 713, 721);
        Assert.InRange(rect.Width, 160, 172);
        Assert.Equal($"{rect.X}|{rect.Y}|1", result.Result);

        // black text alone is no stamp
        using var plain = OcrSamples.TextPage(1000, 700, 30, "Not stamped");
        var none = ClassStampDetect.Processed(samples.Save(plain, "plain.png"), "Circle", "Auto");
        Assert.True(none.IsError);
        Assert.Equal("ERRORCONST_STAMPNOTFOUND", none.ErrorMessage);
    }
}
