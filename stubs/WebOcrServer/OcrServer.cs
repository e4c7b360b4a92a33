// Stands in for the web OCR services that OCRModules calls, which can't be had here: Yandex
// Cloud's IAM token exchange, Vision batchAnalyze and OCR recognizeText, and OCR.space's
// parse/image. It serves them on 127.0.0.1, does the OCR with tesseract and answers in each
// service's JSON shape. A request without a key (an Authorization header, or the apikey field) is
// refused as the services do; any key is taken, as the key belongs to the service's customer.
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace WebOcrServer;

public class OcrServer : IDisposable
{
    private readonly WebApplication _app;
    private readonly Tesseract _tesseract;

    public int Port { get; }

    /// <param name="port">port on 127.0.0.1</param>
    /// <param name="tesseract">the tesseract program</param>
    public OcrServer(int port, string tesseract = "tesseract")
    {
        Port = port;
        _tesseract = new Tesseract(tesseract);
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        _app = builder.Build();
        _app.MapPost("/iam/v1/tokens", IamToken);
        _app.MapPost("/vision/v1/batchAnalyze", BatchAnalyze);
        _app.MapPost("/ocr/v1/recognizeText", RecognizeText);
        _app.MapPost("/parse/image", ParseImage);
    }

    public void Start() => _app.StartAsync().GetAwaiter().GetResult();

    /// <summary>
    /// Ends when the process is asked to stop (Ctrl+C, SIGTERM).
    /// </summary>
    public Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

    public void Dispose() => _app.StopAsync().GetAwaiter().GetResult();

    // ---- Yandex Cloud ----

    private static async Task<IResult> IamToken(HttpRequest request)
    {
        var body = await JsonNode.ParseAsync(request.Body);
        if (string.IsNullOrEmpty((string)body?["jwt"]))
            return Results.Json(new { code = 3, message = "jwt is required" }, statusCode: 400);
        return Results.Json(new { iamToken = "t1.standin." + Guid.NewGuid().ToString("N"), expiresAt = DateTime.UtcNow.AddHours(12).ToString("o") });
    }

    private static bool HasYandexKey(HttpRequest request)
    {
        string auth = request.Headers.Authorization.ToString();
        return (auth.StartsWith("Api-Key ") || auth.StartsWith("Bearer ")) && auth.Split(' ', 2)[1].Trim().Length > 0;
    }

    private static IResult Unauthenticated() => Results.Json(new { code = 16, message = "Unauthenticated" }, statusCode: 401);

    private static IEnumerable<string> YandexLanguages(JsonNode codes) =>
        (codes as JsonArray ?? new JsonArray()).Select(c => (string)c switch { "ru" => "rus", "en" => "eng", var x => x });

    private async Task<IResult> BatchAnalyze(HttpRequest request)
    {
        if (!HasYandexKey(request))
            return Unauthenticated();
        var body = await JsonNode.ParseAsync(request.Body);
        var results = new JsonArray();
        foreach (var spec in body?["analyzeSpecs"] as JsonArray ?? new JsonArray())
        {
            var config = spec["features"]?[0]?["textDetectionConfig"];
            var langs = YandexLanguages(config?["languageCodes"]).ToList();
            var page = _tesseract.Recognize(Convert.FromBase64String((string)spec["content"]), langs);
            string language = langs.FirstOrDefault() == "rus" ? "ru" : "en";
            var blocks = new JsonArray();
            foreach (var block in page.Words.GroupBy(w => w.Block))
            {
                var lines = new JsonArray();
                foreach (var line in block.GroupBy(w => w.Line))
                {
                    var words = new JsonArray();
                    foreach (var w in line)
                        words.Add(new JsonObject
                        {
                            ["boundingBox"] = Box(w.Left, w.Top, w.Width, w.Height),
                            ["languages"] = new JsonArray(new JsonObject { ["languageCode"] = language, ["confidence"] = 1 }),
                            ["text"] = w.Text,
                            ["confidence"] = w.Confidence,
                        });
                    lines.Add(new JsonObject { ["boundingBox"] = Box(line), ["words"] = words, ["confidence"] = line.Average(w => w.Confidence) });
                }
                blocks.Add(new JsonObject { ["boundingBox"] = Box(block), ["lines"] = lines });
            }
            var pages = new JsonArray(new JsonObject { ["blocks"] = blocks, ["width"] = $"{page.Width}", ["height"] = $"{page.Height}" });
            results.Add(new JsonObject { ["results"] = new JsonArray(new JsonObject { ["textDetection"] = new JsonObject { ["pages"] = pages } }) });
        }
        return Results.Text(new JsonObject { ["results"] = results }.ToJsonString(), "application/json");
    }

    private async Task<IResult> RecognizeText(HttpRequest request)
    {
        if (!HasYandexKey(request))
            return Unauthenticated();
        var body = await JsonNode.ParseAsync(request.Body);
        var langs = YandexLanguages(body?["languageCodes"]).ToList();
        var page = _tesseract.Recognize(Convert.FromBase64String((string)body?["content"] ?? ""), langs);
        var full = new StringBuilder();
        var blocks = new JsonArray();
        foreach (var block in page.Words.GroupBy(w => w.Block))
        {
            int blockStart = full.Length;
            var lines = new JsonArray();
            foreach (var line in block.GroupBy(w => w.Line))
            {
                int lineStart = full.Length;
                var words = new JsonArray();
                foreach (var w in line)
                {
                    if (full.Length > lineStart)
                        full.Append(' ');
                    words.Add(new JsonObject
                    {
                        ["boundingBox"] = Box(w.Left, w.Top, w.Width, w.Height),
                        ["text"] = w.Text,
                        ["entityIndex"] = "-1",
                        ["textSegments"] = Segment(full.Length, w.Text.Length),
                    });
                    full.Append(w.Text);
                }
                lines.Add(new JsonObject
                {
                    ["boundingBox"] = Box(line),
                    ["text"] = full.ToString(lineStart, full.Length - lineStart),
                    ["words"] = words,
                    ["textSegments"] = Segment(lineStart, full.Length - lineStart),
                    ["orientation"] = "ANGLE_0",
                });
                full.Append('\n');
            }
            blocks.Add(new JsonObject
            {
                ["boundingBox"] = Box(block),
                ["lines"] = lines,
                ["languages"] = new JsonArray(new JsonObject { ["languageCode"] = langs.FirstOrDefault() == "rus" ? "ru" : "en" }),
                ["textSegments"] = Segment(blockStart, full.Length - blockStart),
            });
        }
        var annotation = new JsonObject
        {
            ["width"] = $"{page.Width}",
            ["height"] = $"{page.Height}",
            ["blocks"] = blocks,
            ["entities"] = new JsonArray(),
            ["tables"] = new JsonArray(),
            ["fullText"] = full.ToString(),
            ["rotate"] = "ANGLE_0",
        };
        var result = new JsonObject { ["result"] = new JsonObject { ["textAnnotation"] = annotation, ["page"] = "0" } };
        return Results.Text(result.ToJsonString(), "application/json");
    }

    private static JsonArray Segment(int start, int length) =>
        new JsonArray(new JsonObject { ["startIndex"] = $"{start}", ["length"] = $"{length}" });

    private static JsonObject Box(IEnumerable<OcrWord> words)
    {
        int left = words.Min(w => w.Left), top = words.Min(w => w.Top);
        return Box(left, top, words.Max(w => w.Left + w.Width) - left, words.Max(w => w.Top + w.Height) - top);
    }

    /// <summary>
    /// The four corners, clockwise from the top left, with the numbers as strings.
    /// </summary>
    private static JsonObject Box(int left, int top, int width, int height)
    {
        JsonObject V(int x, int y) => new JsonObject { ["x"] = $"{x}", ["y"] = $"{y}" };
        return new JsonObject
        {
            ["vertices"] = new JsonArray(V(left, top), V(left, top + height), V(left + width, top + height), V(left + width, top)),
        };
    }

    // ---- OCR.space ----

    private async Task<IResult> ParseImage(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        if (string.IsNullOrEmpty(form["apikey"]))
            return Results.Json(new { OCRExitCode = 99, IsErroredOnProcessing = true, ErrorMessage = new[] { "No API key provided" } }, statusCode: 401);
        var file = form.Files["file"];
        if (file == null)
            return Results.Json(new { OCRExitCode = 99, IsErroredOnProcessing = true, ErrorMessage = new[] { "No file provided" } });
        using var data = new MemoryStream();
        await file.CopyToAsync(data);
        var page = _tesseract.Recognize(data.ToArray(), new[] { (string)form["language"] ?? "eng" });
        var lines = page.Words.GroupBy(w => (w.Block, w.Line)).Select(line => new
        {
            LineText = string.Join(" ", line.Select(w => w.Text)),
            Words = line.Select(w => new { WordText = w.Text, Left = w.Left, Top = w.Top, Height = w.Height, Width = w.Width }).ToList(),
            MaxHeight = line.Max(w => w.Height),
            MinTop = line.Min(w => w.Top),
        }).ToList();
        return Results.Json(new
        {
            ParsedResults = new[]
            {
                new
                {
                    TextOverlay = new { Lines = lines, HasOverlay = true, Message = "" },
                    TextOrientation = "0",
                    FileParseExitCode = 1,
                    ParsedText = string.Join("\r\n", lines.Select(l => l.LineText)),
                    ErrorMessage = "",
                    ErrorDetails = "",
                },
            },
            OCRExitCode = 1,
            IsErroredOnProcessing = false,
            ProcessingTimeInMilliseconds = "0",
        }, new JsonSerializerOptions());
    }
}
