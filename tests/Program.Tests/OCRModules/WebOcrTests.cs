using System.Net;
using System.Net.Sockets;
using BasicClasses;
using Helpers;
using OCRModules;
using Program.Tests.MainHelpersTests;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// OCR through the web services, here the stand-in server on 127.0.0.1 that the robot settings
/// YandexUrl and OCRSpaceUrl point at (with the keys the settings hold). The settings live in a
/// data folder of the test's own.
/// </summary>
[Collection("MainHelpers.Paths")]
public class WebOcrTests : IDisposable
{
    private readonly DataRoot root = new();
    private readonly OcrSamples samples = new();
    private readonly WebOcrServer.OcrServer server;
    private readonly string page;

    public WebOcrTests()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = new WebOcrServer.OcrServer(port);
        server.Start();

        var setting = new ClassSetting();
        setting.LoadRobotSetting();
        setting.SetString("YandexUrl", $"http://127.0.0.1:{port}");
        setting.SetString("OCRSpaceUrl", $"http://127.0.0.1:{port}");
        setting.SetString64("YandexFolderId", "b1g-folder");
        setting.SetString64("YandexApiKey", "yandex-key");
        setting.SetString64("OCRSpaceKey", "space-key");
        setting.SaveRobotSetting();

        using var bitmap = OcrSamples.TextPage(1200, 400, 40, "Invoice number 12345", "Total amount 678.90");
        page = samples.Save(bitmap, "text.png");
    }

    public void Dispose()
    {
        server.Dispose();
        samples.Dispose();
        root.Dispose();
    }

    [Theory]
    [InlineData("Yandex Vision")]
    [InlineData("YandexHandwriting")]
    [InlineData("OCRSpace")]
    public void ReadsAPageThroughTheService(string module)
    {
        using var ocr = ClassOCRBase.GetOCR(module);
        ocr.SetLanguages("Eng");

        Assert.True(ocr.ParseText(page), ocr.Result.ErrorValue);

        Assert.Contains("Invoice number 12345", ocr.Result.GetFullText());
        var number = Assert.Single(ocr.Result.Items, i => i.Text.Trim() == "12345");
        Assert.InRange(number.Rect.X, 370, 410);
        // each request is counted
        var setting = new ClassSetting();
        setting.LoadRobotSetting();
        Assert.Equal(1, setting.GetInt32("Usage", module == "OCRSpace" ? "OCR.space" : "Yandex Vision", 0));
    }

    [Fact]
    public void ReadsADocumentThroughYandexOcr()
    {
        var result = new ClassYandexVisionOCR("page").Processed(page, "1", "Eng", "page");

        Assert.False(result.IsError, result.ErrorMessage);
        var text = ((JsonYandexVisionOCR.Result)result.RawResult).textAnnotation.fullText;
        Assert.Contains("Total amount 678.90", text);
    }

    [Fact]
    public void QuadSplitMeasuresTheGapBetweenUprightWords()
    {
        // two words set top to bottom, 90 px long, 10 px apart: less than a character between them
        var result = new OCRResult();
        var parse = typeof(OCRResult).GetMethod("ParseJsonOCRSpace", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)!;
        string json = """
            {"ParsedResults": [{"TextOverlay": {"Lines": [{"Words": [
                {"WordText": "ABC", "Left": 100, "Top": 100, "Width": 30, "Height": 90},
                {"WordText": "DEF", "Left": 100, "Top": 200, "Width": 30, "Height": 90}]}]}}]}
            """;

        Assert.True((bool)parse.Invoke(result, [json, "2", 2, " "])!, result.ErrorValue);

        Assert.Equal("ABC", result.Items[0].Text);
    }

    [Fact]
    public void WithoutAKeyNothingIsSent()
    {
        var setting = new ClassSetting();
        setting.LoadRobotSetting();
        setting.SetString64("YandexApiKey", "");
        setting.SaveRobotSetting();
        using var ocr = ClassOCRBase.GetOCR("Yandex Vision");
        ocr.SetLanguages("Eng");

        Assert.False(ocr.ParseText(page));
        Assert.Contains("The Yandex API key is not set", ocr.Result.ErrorValue);
    }
}
