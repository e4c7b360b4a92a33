using System.Collections;
using OCRModules;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// PDF jobs: pages rendered through the Patagames.Pdf stand-in (PDFium), words and form fields
/// read with PdfPig, slanted watermark text removed.
/// </summary>
public class PdfTests : IDisposable
{
    private readonly OcrSamples samples = new();
    private readonly string pdf;

    public PdfTests()
    {
        OCRModules.Program.Initialize();
        pdf = samples.Pdf("invoice.pdf",
            "BT /F1 24 Tf 72 700 Td (Invoice 12345) Tj ET\n" +
            // a watermark at 45 degrees
            "BT /F1 60 Tf 0.7071 0.7071 -0.7071 0.7071 150 250 Tm (DRAFT COPY) Tj ET\n",
            "<< /Type /Annot /Subtype /Widget /FT /Tx /T (Customer) /TU (Customer name) /V (Acme Ltd) /Rect [72 600 300 624] >>");
    }

    public void Dispose() => samples.Dispose();

    [Fact]
    public void RendersAPageAndItsThumbnail()
    {
        var source = new ClassFileSource();
        source.SetNameSource(pdf, 1);

        string image = source.GetFileImage(false);

        Assert.Equal(1, source.PagesCount);
        using (var page = MainHelpers.ImageExtensions.Load(image))
        {
            // 300 dpi
            Assert.Equal(2550, page.Width);
            Assert.Equal(3300, page.Height);
            // the text's baseline is 92 pt from the top: ink there, paper above the text
            Assert.True(Enumerable.Range(300, 600).Any(x => page.GetPixel(x, 92 * 300 / 72 - 10).Red < 100));
            Assert.Equal(255, page.GetPixel(1200, 150).Red);
        }
        File.Delete(image);

        var thumbnail = Assert.Single(source.GetThumbnails());
        Assert.Equal(320, thumbnail.Width);
        Assert.Equal(414, thumbnail.Height);
    }

    [Fact]
    public void ThumbnailsOfPicturesAreScaledWhole()
    {
        // a wide and a narrow picture, each black on its left half and white on its right
        string Picture(string name, int width, int height)
        {
            using var bitmap = new SkiaSharp.SKBitmap(width, height);
            using (var canvas = new SkiaSharp.SKCanvas(bitmap))
            using (var ink = new SkiaSharp.SKPaint { Color = SkiaSharp.SKColors.Black })
            {
                canvas.Clear(SkiaSharp.SKColors.White);
                canvas.DrawRect(0, 0, width / 2, height, ink);
            }
            return samples.Save(bitmap, name);
        }
        var source = new ClassFileSource();
        source.SetNameSource([Picture("wide.png", 640, 200), Picture("narrow.png", 160, 80)], "1");

        var thumbnails = source.GetThumbnails()!;

        Assert.Equal([(320, 100), (320, 160)], thumbnails.Select(t => (t.Width, t.Height)));
        foreach (var thumbnail in thumbnails)
        {
            Assert.True(thumbnail.GetPixel(20, thumbnail.Height / 2).Red < 50);
            Assert.True(thumbnail.GetPixel(300, thumbnail.Height / 2).Red > 200);
        }
    }

    [Fact]
    public void ReadsTheTextLayerAndTheFormFieldsByAPattern()
    {
        string pattern = Path.Combine(samples.Dir, "pdf.json");
        File.WriteAllText(pattern, """
            {"Version": 2, "Setting": {"OCRModule": "Tesseract OCR", "OCRLanguages": "Eng", "OCRGetText": "Yes", "AutoRotatedPage": false, "AutoAlignmentPage": false},
             "Anchors": [{"ID": 1, "Value": ["Invoice"], "Places": []}],
             "Attributes": [{"Name": "Number", "DataType": "Int", "Places": [{"ID": 1, "Binding": "Right"}]},
                            {"Name": "Customer", "DataType": "FormField", "Description": "Customer|||1", "Places": []}],
             "Tables": [], "DrawingTables": []}
            """);
        using var recognize = new MainRecognizePattern();

        var result = recognize.ProcessedPattern(pdf, 1, pattern);

        Assert.False(result.IsError, result.ErrorMessage);
        var values = (Hashtable)result.RawResult;
        Assert.Equal("12345", values["Number"]);
        Assert.Equal("Acme Ltd", values["Customer"]);
        // the field's box, in pixels of the page rendered at 300 dpi
        var info = (InfoAttribute)((Hashtable)result.RawResult4)["Customer"];
        Assert.Equal(new System.Drawing.Rectangle(300, 700, 950, 100), info.Rect);
    }

    [Fact]
    public void RemovesSlantedWatermarkText()
    {
        string clean = Path.Combine(samples.Dir, "clean.pdf");

        var result = new ClassWatermarkProcessing().RemoveWatermark(pdf, "AngleWords", clean);

        Assert.False(result.IsError, result.ErrorMessage);
        Assert.Equal(["Invoice", "12345"], Words(clean));
        Assert.Contains("D", Words(pdf));
    }

    private static string[] Words(string file)
    {
        using var document = UglyToad.PdfPig.PdfDocument.Open(file);
        return document.GetPage(1).GetWords().Select(w => w.Text).ToArray();
    }
}
