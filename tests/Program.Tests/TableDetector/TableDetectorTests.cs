using System.Reflection;
using System.Text.Json;
using SkiaSharp;
using Xunit;

namespace Program.Tests.TableDetectorTests;

/// <summary>
/// Runs TableDetector's Main, as ProcessAgent does with "TableDetector img out.json", on a ruled table the
/// test draws: 6 rows of 50 px and 4 columns of 150 px, whose outer lines start at (100, 80).
/// </summary>
public class TableDetectorTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("tabledetector").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    private static int RunMain(params string[] args) =>
        (int)Assembly.Load("TableDetector").EntryPoint!.Invoke(null, new object[] { args })!;

    private string DrawRuledTable(string name)
    {
        using var bitmap = new SKBitmap(900, 500);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.White);
        using var line = new SKPaint { Color = SKColors.Black, StrokeWidth = 2, IsAntialias = false };
        using var text = new SKPaint { Color = new SKColor(40, 40, 40) };
        for (var i = 0; i <= 6; i++) canvas.DrawLine(100, 80 + i * 50, 700, 80 + i * 50, line);
        for (var j = 0; j <= 4; j++) canvas.DrawLine(100 + j * 150, 80, 100 + j * 150, 380, line);
        // dark dashes stand for the text in each cell
        for (var i = 0; i < 6; i++)
            for (var j = 0; j < 4; j++)
                for (var k = 0; k < 4; k++)
                    canvas.DrawRect(SKRect.Create(115 + j * 150 + k * 12, 100 + i * 50, 8, 10), text);
        var path = Path.Combine(dir, name);
        using (var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
            File.WriteAllBytes(path, data.ToArray());
        return path;
    }

    private static void AssertRuledTable(string resultPath)
    {
        using var json = JsonDocument.Parse(File.ReadAllText(resultPath));
        var table = Assert.Single(json.RootElement.GetProperty("Tables").EnumerateArray());
        Assert.InRange(table.GetProperty("X").GetInt32(), 97, 103);
        Assert.InRange(table.GetProperty("Y").GetInt32(), 77, 83);
        Assert.InRange(table.GetProperty("Width").GetInt32(), 596, 604);
        Assert.InRange(table.GetProperty("Height").GetInt32(), 296, 304);

        var rows = table.GetProperty("Rows").EnumerateArray().ToList();
        Assert.Equal(6, rows.Count);
        Assert.All(rows, row => Assert.InRange(row.GetProperty("Height").GetInt32(), 48, 52));
        var columns = table.GetProperty("Columns").EnumerateArray().ToList();
        Assert.Equal(4, columns.Count);
        Assert.All(columns, column => Assert.InRange(column.GetProperty("Width").GetInt32(), 147, 153));
        Assert.All(rows, row => Assert.Equal(4, row.GetProperty("Cells").GetArrayLength()));
    }

    [Fact]
    public void FindsRuledTableInImageAloneAndWritesDebugImage()
    {
        var image = DrawRuledTable("table.png");
        var result = Path.Combine(dir, "table.json");
        var debug = Path.Combine(dir, "debug.png");

        Assert.Equal(0, RunMain(image, result, "--debug-image", debug));

        AssertRuledTable(result);
        using var drawn = SKBitmap.Decode(debug);
        Assert.Equal(900, drawn.Width);
        // cells are tinted blue; the white outside the table stays white
        var cell = drawn.GetPixel(200, 240);
        Assert.True(cell.Blue > cell.Red + 40, cell.ToString());
        Assert.Equal(SKColors.White, drawn.GetPixel(800, 450));
    }

    [Fact]
    public void FindsRuledTableWithBoxesJson()
    {
        var image = DrawRuledTable("table.png");
        var boxes = Path.Combine(dir, "boxes.json");
        // one box per cell, plus a repeat and a tiny box that the loader drops
        var list = Enumerable.Range(0, 24)
            .Select(n => new { X = 104 + n % 4 * 150, Y = 84 + n / 4 * 50, Width = 142, Height = 42, Type = 1 })
            .Append(new { X = 104, Y = 84, Width = 142, Height = 42, Type = 1 })
            .Append(new { X = 20, Y = 20, Width = 3, Height = 3, Type = 1 });
        File.WriteAllText(boxes, JsonSerializer.Serialize(list));
        var result = Path.Combine(dir, "table.json");

        Assert.Equal(0, RunMain(image, boxes, result));

        AssertRuledTable(result);
        using var json = JsonDocument.Parse(File.ReadAllText(result));
        Assert.Equal(boxes, json.RootElement.GetProperty("BoxesPath").GetString());
    }

    [Fact]
    public void BatchModeWritesCellsJsonForEachImage()
    {
        DrawRuledTable("a.png");
        DrawRuledTable("b.png");

        Assert.Equal(0, RunMain("--batch", dir));

        AssertRuledTable(Path.Combine(dir, "a.cells.json"));
        AssertRuledTable(Path.Combine(dir, "b.cells.json"));

        // a second run finds the earlier results and keeps the image-only one, which is as good,
        // and does not take its own *.cells.png previews as inputs
        File.Copy(Path.Combine(dir, "a.png"), Path.Combine(dir, "a.cells.png"));
        Assert.Equal(0, RunMain(dir));
        AssertRuledTable(Path.Combine(dir, "a.cells.json"));
        Assert.False(File.Exists(Path.Combine(dir, "a.cells.cells.json")));
        Assert.False(File.Exists(Path.Combine(dir, "a.cells.json.tmp")));

        // a folder given first also runs the batch when options follow it
        File.Delete(Path.Combine(dir, "b.cells.json"));
        Assert.Equal(0, RunMain(dir, "--min-rows", "3"));
        AssertRuledTable(Path.Combine(dir, "b.cells.json"));
    }

    [Fact]
    public void BadArgumentsReturnTwo()
    {
        Assert.Equal(2, RunMain());
        Assert.Equal(2, RunMain(Path.Combine(dir, "only-one-argument.png")));
        Assert.Equal(2, RunMain("--batch", Path.Combine(dir, "no-such-folder")));
    }
}
