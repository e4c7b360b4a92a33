using System.Runtime.InteropServices;
using OCRModules;
using SkiaSharp;
using Xunit;
using ZXing;

namespace Program.Tests.OCRModulesTests;

public class BarcodeTests : IDisposable
{
    private readonly OcrSamples samples = new();

    public void Dispose() => samples.Dispose();

    [Theory]
    [InlineData(BarcodeFormat.QR_CODE, "https://example.org/q")]
    [InlineData(BarcodeFormat.CODE_128, "ABC-12345")]
    [InlineData(BarcodeFormat.DATA_MATRIX, "DM 0042")]
    public void ReadsTheCodeOnAnImage(BarcodeFormat format, string text)
    {
        var writer = new BarcodeWriterPixelData
        {
            Format = format,
            Options = new ZXing.Common.EncodingOptions { Width = 300, Height = format == BarcodeFormat.CODE_128 ? 120 : 300, Margin = 10 },
        };
        var pixels = writer.Write(text);
        using var bitmap = new SKBitmap(new SKImageInfo(pixels.Width, pixels.Height, SKColorType.Bgra8888, SKAlphaType.Premul));
        Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
        string file = samples.Save(bitmap, "code.png");

        var reader = new ClassRecognizeBarcode();
        var result = reader.Processed(file);

        Assert.False(result.IsError, result.ErrorMessage);
        var code = Assert.Single(reader.Barcodes);
        Assert.Equal(format.ToString(), code.Type);
        Assert.Equal(text, code.Value);
    }

    [Fact]
    public void APageWithoutACodeIsAnError()
    {
        using var page = OcrSamples.TextPage(400, 200, 30, "no code here");
        var result = new ClassRecognizeBarcode().Processed(samples.Save(page, "plain.png"));

        Assert.True(result.IsError);
        Assert.Equal("ERRORCONST_BARCODENOTFOUND", result.ErrorMessage);
    }
}
