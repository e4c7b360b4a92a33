using System.Drawing;
using MainHelpers;
using Newtonsoft.Json.Linq;
using ProcessAgent;
using Program.Tests.Agent;
using Program.Tests.Desktop;
using SkiaSharp;
using Xunit;
using static Program.Tests.DesktopBlocks.DesktopBlocksTests;

namespace Program.Tests.DesktopBlocks;

/// <summary>
/// The image, OCR and computer-vision blocks as a robot runs them, on a window the test opens
/// showing a form it draws: labels, an icon twice, check boxes, a word to click, a list.
/// </summary>
[Collection("process-agent")]
public class CVBlocksTests : IDisposable
{
    private const int Left = 200, Top = 150;
    private readonly XTestWindow window;
    private readonly SKBitmap form = DrawForm();

    public CVBlocksTests(AgentFixture agent)
    {
        XDisplay.Require();
        App.cData.ThisCommand = new Command();
        App.cCache.Clear();
        window = new XTestWindow("Form", Left, Top, form.Width, form.Height, picture: form);
    }

    public void Dispose()
    {
        window.Dispose();
        form.Dispose();
    }

    private static SKBitmap DrawForm()
    {
        var bmp = new SKBitmap(640, 360);
        using var canvas = new SKCanvas(bmp);
        using var font = new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), 22);
        using var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true };
        using var frame = new SKPaint { Color = SKColors.DimGray, Style = SKPaintStyle.Stroke, StrokeWidth = 1 };
        canvas.Clear(SKColors.White);
        canvas.DrawText("Name:", 20, 45, font, ink);
        canvas.DrawRect(120.5f, 20.5f, 250, 36, frame);
        DrawIcon(canvas, 420, 20);
        DrawIcon(canvas, 540, 20);
        canvas.DrawRect(20.5f, 100.5f, 18, 18, frame);                 // checked box, label right of it
        canvas.DrawLine(24, 110, 28, 115, ink);
        canvas.DrawLine(28, 115, 35, 104, ink);
        canvas.DrawText("Subscribe", 50, 118, font, ink);
        canvas.DrawRect(20.5f, 140.5f, 18, 18, frame);                 // empty box
        canvas.DrawText("Newsletter", 50, 158, font, ink);
        canvas.DrawText("Open Settings", 300, 118, font, ink);
        canvas.DrawRect(300.5f, 180.5f, 200, 130, frame);              // a list
        canvas.DrawText("Apple", 310, 210, font, ink);
        canvas.DrawText("Banana", 310, 250, font, ink);
        canvas.DrawText("Cherry", 310, 290, font, ink);
        canvas.DrawRect(20.5f, 200.5f, 180, 30, frame);               // a combo box, its list open below
        canvas.DrawText("Fruit", 28, 223, font, ink);
        canvas.DrawRect(20.5f, 232.5f, 180, 100, frame);
        canvas.DrawText("Red", 28, 256, font, ink);
        canvas.DrawText("Green", 28, 286, font, ink);
        canvas.DrawText("Blue", 28, 316, font, ink);
        return bmp;
    }

    private static void DrawIcon(SKCanvas canvas, int x, int y)
    {
        using var red = new SKPaint { Color = new SKColor(200, 40, 40) };
        using var blue = new SKPaint { Color = new SKColor(40, 60, 200), StrokeWidth = 4 };
        canvas.DrawRect(x, y, 40, 40, red);
        canvas.DrawLine(x + 4, y + 4, x + 36, y + 36, blue);
        canvas.DrawLine(x + 36, y + 4, x + 4, y + 36, blue);
    }

    /// <summary>Saves a part of the form where the agent keeps its block images; its name back.</summary>
    private string SaveImage(SKRectI part)
    {
        using var cut = new SKBitmap(part.Width, part.Height);
        form.ExtractSubset(cut, part);
        string name = Guid.NewGuid().ToString();
        Directory.CreateDirectory(App.cSetting.Paths.PathImages);
        using (var data = SKImage.FromBitmap(cut).Encode(SKEncodedImageFormat.Png, 100))
            File.WriteAllBytes(Path.Combine(App.cSetting.Paths.PathImages, name + ".png"), data.ToArray());
        return name;
    }

    /// <summary>
    /// The window's selector made a computer-vision one, as the capture dialog makes it: the
    /// label's picture and place in the window, and the element's place beside it (none when the
    /// element is its own label).
    /// </summary>
    private BlockSelector CVSelector(SKRectI label, string labelText, Rectangle element)
    {
        using var cut = new SKBitmap(label.Width, label.Height);
        form.ExtractSubset(cut, label);
        var json = new JObject
        {
            ["controlRect"] = $"{form.Width},{form.Height}",
            ["labelRect"] = $"{label.Left - 50};{label.Top - 50};{label.Width + 100};{label.Height + 100}",
            ["labelText"] = labelText,
            ["labelImage"] = Convert.ToBase64String(SKImage.FromBitmap(cut).Encode(SKEncodedImageFormat.Png, 100).ToArray()),
            ["elementRect"] = element.IsEmpty ? "" : $"{element.X - label.Left};{element.Y - label.Top};{element.Width};{element.Height}",
        };
        var selector = SelectorOf(window);
        selector.Process.Mode = "CV";
        selector.Process.CVData = Helpers.ClassSystem.ToBase64(json.ToString(Newtonsoft.Json.Formatting.None));
        return selector;
    }

    private static void Ok(PSResult result) => Assert.False(result.IsError, result.ErrorMessage);

    [Fact]
    public void ClickImageScreen_ClicksTheFirstPlaceTheImageStands()
    {
        string icon = SaveImage(new SKRectI(420, 20, 460, 60));
        Ok(Run(new BaseUIBlock { InternalName = "ClickImageScreen", ImageName = icon, ImagePointX = 0, ImagePointY = 0, WaitTime = 2, Action = "Click" }));
        Assert.Equal("click 1 at 440,40", window.Next());
    }

    [Fact]
    public void ClickImageControl_ClicksThePointPickedInTheImage()
    {
        string icon = SaveImage(new SKRectI(420, 20, 460, 60));
        Ok(Run(new BaseUIBlock { InternalName = "ClickImageControl", Selector = SelectorOf(window), ImageName = icon, ImagePointX = 5, ImagePointY = 30, WaitTime = 2, Action = "Click" }));
        Assert.Equal("click 1 at 425,50", window.Next());
    }

    [Fact]
    public void FindImage_CountsWhereTheImageStandsOnTheScreenInTheWindowAndInAFile()
    {
        string icon = SaveImage(new SKRectI(420, 20, 460, 60));
        var screen = Run(new BaseUIBlock { InternalName = "FindImageScreen", ImageName = icon, WaitTime = 1 });
        Ok(screen);
        Assert.Equal("2", screen.Result);
        var control = Run(new BaseUIBlock { InternalName = "FindImageControl", Selector = SelectorOf(window), ImageName = icon, WaitTime = 1 });
        Ok(control);
        Assert.Equal("2", control.Result);

        string dir = Directory.CreateTempSubdirectory("findimage").FullName;
        try
        {
            string big = Path.Combine(dir, "form.png");
            using (var data = SKImage.FromBitmap(form).Encode(SKEncodedImageFormat.Png, 100))
                File.WriteAllBytes(big, data.ToArray());
            string small = Path.Combine(App.cSetting.Paths.PathImages, icon + ".png");
            var files = Run(new BaseUIBlock { InternalName = "FindImageFiles", FileBigImage = big, FileSmallImage = small });
            Ok(files);
            Assert.Equal("2", files.Result);
            // an image that is nowhere: none found, which is no error
            string name = SaveImage(new SKRectI(20, 20, 100, 50));
            var none = Run(new BaseUIBlock { InternalName = "FindImageFiles", FileBigImage = small, FileSmallImage = Path.Combine(App.cSetting.Paths.PathImages, name + ".png") });
            Ok(none);
            Assert.Equal("0", none.Result);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ClickOCRText_ClicksTheWordFoundInTheRegion()
    {
        Ok(Run(new BaseUIBlock
        {
            InternalName = "ClickOCRText", Action = "Click",
            OCRTextX = Left + 290, OCRTextY = Top + 90, OCRTextWidth = 250, OCRTextHeight = 40,
            OCRTextModule = "Tesseract OCR", OCRTextLanguages = "eng", OCRTextScale = 2,
            OCRTextFindText = "Settings", OCRTextOccurence = 1, OCRTextFindPercent = 80,
            OCRTextPointX = 10, OCRTextPointY = 5,
        }));
        var click = window.Next();
        Assert.StartsWith("click 1 at ", click);
        var at = click.Substring("click 1 at ".Length).Split(',').Select(int.Parse).ToArray();
        Assert.InRange(at[0], 365, 380);
        Assert.InRange(at[1], 100, 110);
    }

    [Fact]
    public void GetOCRText_ReadsTheRegionOfTheProcesssWindow()
    {
        var result = Run(new BaseUIBlock
        {
            InternalName = "GetOCRText", ProcessID = ProcessID.CreatePID(Environment.ProcessId),
            OCRTextX = 300, OCRTextY = 185, OCRTextWidth = 190, OCRTextHeight = 120,
            OCRTextModule = "Tesseract OCR", OCRTextLanguages = "eng", OCRTextScale = 2,
        });
        Ok(result);
        Assert.Equal(new[] { "Apple", "Banana", "Cherry" }, result.Result.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
    }

    [Fact]
    public void CheckboxControlCV_ReadsAndSetsTheBoxBesideItsLabel()
    {
        var subscribe = CVSelector(new SKRectI(50, 100, 160, 122), "Subscribe", new Rectangle(20, 100, 19, 19));
        var verify = Run(new BaseUIBlock { InternalName = "CheckboxControlCV", Selector = subscribe, Action = "Verify" });
        Ok(verify);
        Assert.Equal("true", verify.Result);

        var newsletter = CVSelector(new SKRectI(50, 140, 170, 162), "Newsletter", new Rectangle(20, 140, 19, 19));
        var check = Run(new BaseUIBlock { InternalName = "CheckboxControlCV", Selector = newsletter, Action = "Check" });
        Ok(check);
        Assert.Equal("true", check.Result);
        Assert.Equal("click 1 at 29,149", window.Next());
        Assert.StartsWith("release 1", window.Next());
        // already checked: nothing to click
        Ok(Run(new BaseUIBlock { InternalName = "CheckboxControlCV", Selector = subscribe, Action = "Check" }));
        Assert.Null(window.Next(1000));
    }

    [Fact]
    public void SelectListItemCV_ClicksTheItemWithTheText()
    {
        var list = CVSelector(new SKRectI(310, 190, 375, 215), "Apple", new Rectangle(300, 180, 201, 131));
        Ok(Run(new BaseUIBlock { InternalName = "SelectListItemCV", Selector = list, SelectText = "Ban*", WaitTime = 1 }));
        var click = window.Next();
        Assert.StartsWith("click 1 at ", click);
        var at = click.Substring("click 1 at ".Length).Split(',').Select(int.Parse).ToArray();
        Assert.InRange(at[0], 310, 400);
        Assert.InRange(at[1], 230, 255);
    }

    [Fact]
    public void ComboBoxControlCV_OpensTheBoxAndClicksTheItem()
    {
        var combo = CVSelector(new SKRectI(20, 200, 201, 231), "", Rectangle.Empty);
        Ok(Run(new BaseUIBlock { InternalName = "ComboBoxControlCV", Selector = combo, SelectText = "Green", WaitTime = 1 }));
        Assert.Equal("click 1 at 110,215", window.Next());
        Assert.StartsWith("release 1", window.Next());
        var click = window.Next();
        Assert.StartsWith("click 1 at ", click);
        var at = click.Substring("click 1 at ".Length).Split(',').Select(int.Parse).ToArray();
        Assert.InRange(at[0], 28, 100);
        Assert.InRange(at[1], 266, 290);

        Assert.Equal("The specified text was not found", Run(new BaseUIBlock { InternalName = "ComboBoxControlCV", Selector = combo, SelectText = "Purple", WaitTime = 1 }).ErrorMessage);
    }

    [Fact]
    public void CollectDataCV_ReadsTheTableAroundItsLabel()
    {
        using var table = new SKBitmap(560, 200);
        using (var canvas = new SKCanvas(table))
        using (var font = new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), 20))
        using (var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true })
        using (var line = new SKPaint { Color = SKColors.Black, StrokeWidth = 2 })
        {
            canvas.Clear(SKColors.White);
            string[,] cells = { { "Item", "Qty", "Price" }, { "Pens", "12", "340" }, { "Paper", "5", "910" } };
            for (int i = 0; i <= 3; i++) canvas.DrawLine(20, 20 + i * 50, 500, 20 + i * 50, line);
            for (int j = 0; j <= 3; j++) canvas.DrawLine(20 + j * 160, 20, 20 + j * 160, 170, line);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    canvas.DrawText(cells[i, j], 35 + j * 160, 52 + i * 50, font, ink);
        }
        using var tableWindow = new XTestWindow("Orders", 100, 560, table.Width, table.Height, picture: table);
        var selector = SelectorOf(tableWindow);
        using var label = new SKBitmap(100, 30);
        table.ExtractSubset(label, new SKRectI(30, 28, 130, 58));
        var json = new JObject
        {
            ["controlRect"] = $"{table.Width},{table.Height}",
            ["labelRect"] = "-20;-22;200;130",
            ["labelText"] = "Item",
            ["labelImage"] = Convert.ToBase64String(SKImage.FromBitmap(label).Encode(SKEncodedImageFormat.Png, 100).ToArray()),
            ["elementRect"] = "",
        };
        selector.Process.Mode = "CV";
        selector.Process.CVData = Helpers.ClassSystem.ToBase64(json.ToString(Newtonsoft.Json.Formatting.None));

        var result = Run(new BaseUIBlock { InternalName = "CollectDataCV", Selector = selector, WaitTime = 1 });
        Ok(result);
        var data = (System.Data.DataTable)Serializer.Binary.Deserialize(result.Result);
        Assert.Equal(3, data.Rows.Count);
        Assert.Equal(new object[] { "Item", "Qty", "Price" }, data.Rows[0].ItemArray);
        Assert.Equal(new object[] { "Paper", "5", "910" }, data.Rows[2].ItemArray);
    }
}
