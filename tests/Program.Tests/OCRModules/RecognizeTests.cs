using System.Collections;
using System.Data;
using OCRModules;
using SkiaSharp;
using Xunit;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// Documents read by a recognition pattern (MainRecognizePattern), and the passport reader.
/// </summary>
public class RecognizeTests : IDisposable
{
    private readonly OcrSamples samples = new();

    public void Dispose() => samples.Dispose();

    [Fact]
    public void ReadsADocumentByAPattern()
    {
        using var page = OcrSamples.TextPage(1400, 800, 40, "Invoice 12345", "", "Customer Acme");
        OcrSamples.DrawTable(page, [100, 500, 900], [350, 440, 530, 620], new[,] { { "Item", "Qty" }, { "Apples", "12" }, { "Pears", "30" } });
        string file = samples.Save(page, "invoice.png");
        string pattern = Path.Combine(samples.Dir, "invoice.json");
        File.WriteAllText(pattern, """
            {"Version": 2, "Setting": {"OCRModule": "Tesseract OCR", "OCRLanguages": "Eng"},
             "Anchors": [{"ID": 1, "Value": ["Invoice"], "Places": []}, {"ID": 2, "Value": ["Customer"], "Places": []}],
             "Attributes": [{"Name": "Number", "DataType": "Int", "Places": [{"ID": 1, "Binding": "Right"}]},
                            {"Name": "Customer", "DataType": "Chars", "Places": [{"ID": 2, "Binding": "Right"}]}],
             "Tables": [{"TableName": "Items", "ColumnCount": 2, "HeaderRows": 1, "CaptionRows": 1,
                         "Columns": [{"Index": 0, "Caption": "Column1", "DataType": "Regex"}, {"Index": 1, "Caption": "Column2", "DataType": "Int"}]}],
             "DrawingTables": []}
            """);
        using var recognize = new MainRecognizePattern();

        var result = recognize.ProcessedPattern(file, 1, pattern);

        Assert.False(result.IsError, result.ErrorMessage);
        var values = (Hashtable)result.RawResult;
        Assert.Equal("12345", values["Number"]);
        Assert.Equal("Acme", values["Customer"]);
        var table = Assert.Single((List<DataTable>)result.RawResult2);
        Assert.Equal("Items", table.TableName);
        // a column named by its number takes its caption from the header row
        Assert.Equal("Item", table.Columns[0].ColumnName);
        Assert.Equal([["Apples", "12"], ["Pears", "30"]], table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => $"{v}").ToArray()));
    }

    [Fact]
    public void ReadsATableWithoutColumnsByItsColumnCount()
    {
        using var page = OcrSamples.TextPage(1400, 800, 40, "Invoice 12345");
        OcrSamples.DrawTable(page, [100, 500, 900], [350, 440, 530, 620], new[,] { { "Item", "Qty" }, { "Apples", "12" }, { "Pears", "30" } });
        string file = samples.Save(page, "items.png");
        string pattern = Path.Combine(samples.Dir, "items.json");
        File.WriteAllText(pattern, """
            {"Version": 2, "Setting": {"OCRModule": "Tesseract OCR", "OCRLanguages": "Eng"},
             "Anchors": [{"ID": 1, "Value": ["Invoice"], "Places": []}], "Attributes": [],
             "Tables": [{"TableName": "Items", "ColumnCount": 2, "HeaderRows": 1}], "DrawingTables": []}
            """);
        using var recognize = new MainRecognizePattern();

        var result = recognize.ProcessedPattern(file, 1, pattern);

        Assert.False(result.IsError, result.ErrorMessage);
        var table = Assert.Single((List<DataTable>)result.RawResult2);
        Assert.Equal([["Apples", "12"], ["Pears", "30"]], table.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(v => $"{v}").ToArray()));
    }

    [Fact]
    public void ReadsAPassport()
    {
        // the photo page spread, drawn 2.5 times the reader's layout units
        const float k = 2.5f;
        using var page = new SKBitmap(1400, 1650);
        using (var canvas = new SKCanvas(page))
        using (var font = OcrSamples.Font(30))
        using (var small = OcrSamples.Font(16))
        using (var big = OcrSamples.Font(44))
        using (var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true })
        {
            canvas.Clear(SKColors.White);
            void Value(string t, float x, float y) => canvas.DrawText(t, x * k, y * k + 30, SKTextAlign.Left, font, ink);
            void Label(string t, float x, float y) => canvas.DrawText(t, x * k, y * k + 14, SKTextAlign.Left, small, ink);
            Label("Паспорт выдан", 38, 86); Value("ОВД ГОРОДА МОСКВЫ", 110, 72);
            Label("Дата выдачи", 38, 169); Value("01.02.2003", 100, 155);
            Label("Код подразделения", 204, 169); Value("770-001", 293, 155);
            Label("Фамилия", 176, 419); Value("ИВАНОВ", 222, 404);
            Label("Имя", 176, 475); Value("ПЕТР", 206, 460);
            Label("Отчество", 176, 502); Value("СЕРГЕЕВИЧ", 221, 488);
            Value("МУЖ.", 200, 517); Value("01.01.1980", 305, 517);
            Label("Место", 176, 547); Value("ГОР. ТВЕРЬ", 224, 544);
            // series and number run down the right edge
            canvas.Translate(1300, 500);
            canvas.RotateDegrees(90);
            canvas.DrawText("45 06 123456", 0, 0, SKTextAlign.Left, big, ink);
        }
        string file = samples.Save(page, "passport.png");
        using var passport = new ClassPassportRecognize();

        var values = passport.Processed(file, 1, "en", "Tesseract OCR");

        Assert.True(values != null, passport.ErrorMessage);
        Assert.Equal("4506", values["Series"]);
        Assert.Equal("123456", values["Number"]);
        Assert.Equal("ОВД ГОРОДА МОСКВЫ", values["GivenBy"]);
        Assert.Equal("770-001", values["SubdivisionCode"]);
        Assert.Equal("01.01.1980", values["BirthDate"]);
        Assert.Equal("Иванов Петр Сергеевич", values["FullName"]);
        Assert.Equal("Иванов П. С.", values["ShortName"]);
    }

    [Fact]
    public void FindsTheLabelOfAnInnAsAWholeWord()
    {
        Assert.Equal(13, "ООО Ромашка, ИНН 7707083893".FindValue("инн"));
        Assert.Equal(-1, "ООО Иннова".FindValue("инн"));
    }
}
