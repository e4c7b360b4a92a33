using OCRModules;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// OCR with Debian's tesseract, found where ClassTesseract looks (tesseract/bin and
/// tesseract/tessdata beside the program, linked by .ci/run).
/// </summary>
public class TesseractTests : IDisposable
{
    private readonly OcrSamples samples = new();

    public void Dispose() => samples.Dispose();

    private static ClassTesseract Tesseract()
    {
        var ocr = (ClassTesseract)ClassOCRBase.GetOCR("Tesseract OCR");
        ocr.SetLanguages("Eng");
        return ocr;
    }

    [Fact]
    public void ReadsTheTextAndTheWordsOfAPage()
    {
        using var page = OcrSamples.TextPage(1200, 400, 40, "Invoice number 12345", "Total amount 678.90");
        string file = samples.Save(page, "text.png");
        using var ocr = Tesseract();

        Assert.True(ocr.ParseText(file), ocr.Result.ErrorValue);
        Assert.Contains("Invoice number 12345", ocr.Result.GetFullText());
        Assert.Contains("Total amount 678.90", ocr.Result.GetFullText());

        // the TSV gives each word with its box on the page
        Assert.True(ocr.ParseTsv(file), ocr.Result.ErrorValue);
        Assert.Equal(6, ocr.Result.Items.Count);
        var number = Assert.Single(ocr.Result.Items, i => i.Text == "12345");
        Assert.InRange(number.Rect.X, 370, 410);
        Assert.InRange(number.Rect.Y, 60, 80);
    }

    [Fact]
    public void TurnsAPageLyingOnItsSideUpright()
    {
        using var page = OcrSamples.TextPage(1200, 500, 40, "The quick brown fox jumps over the lazy dog",
            "Pack my box with five dozen liquor jugs", "How vexingly quick daft zebras jump");
        page.RotateFlip(RotateType.Rotate90FlipNone);
        string file = samples.Save(page, "side.png");
        using var ocr = Tesseract();

        Assert.Equal(270, ocr.DetectAngle(file, "Eng"));
        string upright = ocr.AutoRotateImage(file, "Eng", out int angle);
        Assert.Equal(270, angle);
        Assert.NotEqual(file, upright);
        Assert.True(ocr.ParseText(upright), ocr.Result.ErrorValue);
        Assert.Contains("quick brown fox", ocr.Result.GetFullText());
    }
}
