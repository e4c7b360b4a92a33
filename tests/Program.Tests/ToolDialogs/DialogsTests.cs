using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Program.Tests.Desktop;
using SkiaSharp;
using MainHelpers;
using ToolDialogs;
using Xunit;
using MouseButton = Avalonia.Input.MouseButton;

namespace Program.Tests.ToolDialogsTests;

/// <summary>
/// The dialogs as the agent opens them (ToolDialogs.Program.ShowWindow*), driven by a user's
/// input on the window once it is open. The rectangle dialog shows a capture of the X display.
/// </summary>
[Collection("X display")]
public class DialogsTests
{
    /// <summary>Runs <paramref name="user"/> on the next window of type T once it has opened.</summary>
    private static void OnOpened<T>(Action<T> user) where T : Window
    {
        IDisposable subscription = null;
        subscription = Window.WindowOpenedEvent.AddClassHandler<T>((window, _) =>
        {
            subscription?.Dispose();
            DispatcherTimer.RunOnce(() => user(window), TimeSpan.FromMilliseconds(50));
        });
    }

    /// <summary>Lets the window render, as the display does between the user's moves.</summary>
    private static void Frame(Window window) => window.CaptureRenderedFrame()?.Dispose();

    [AvaloniaFact]
    public async Task SelectRect_DragGivesTheRectangleAndItsPictureOfTheScreen_PointModeAndEscape()
    {
        XDisplay.Require();
        using var marker = new XTestWindow("select me", 200, 150, 120, 80, 0xC03030);

        OnOpened<WindowSelectRect>(w =>
        {
            w.MouseDown(new Point(190, 140), MouseButton.Left);
            w.MouseMove(new Point(260, 200));
            Frame(w);
            w.MouseMove(new Point(330, 240));
            Frame(w);
            w.MouseUp(new Point(330, 240), MouseButton.Left);
        });
        var result = await global::ToolDialogs.Program.ShowWindowSelectRect(null, SelectRectFunction.Select);

        Assert.Equal(MainHelpers.DialogResult.OK, result.dr);
        Assert.Equal(new System.Drawing.Rectangle(190, 140, 140, 100), result.ClipRect);
        Assert.NotNull(result.ClipImage);
        Assert.Equal((140, 100), (result.ClipImage.Width, result.ClipImage.Height));
        // the red window lies from (10,10) in the cut picture, the screen's black around it
        Assert.True(XDisplay.IsColor(result.ClipImage.GetPixel(60, 50), new SKColor(0xC0, 0x30, 0x30)));
        Assert.True(XDisplay.IsColor(result.ClipImage.GetPixel(5, 5), SKColors.Black));

        // Picking a region and then a point in it: the point comes back relative to the region.
        OnOpened<WindowSelectRect>(w =>
        {
            w.MouseDown(new Point(100, 100), MouseButton.Left);
            w.MouseMove(new Point(300, 200));
            Frame(w);
            w.MouseUp(new Point(300, 200), MouseButton.Left);
            w.MouseDown(new Point(130, 170), MouseButton.Left);
            w.MouseUp(new Point(130, 170), MouseButton.Left);
        });
        result = await global::ToolDialogs.Program.ShowWindowSelectRect(null, SelectRectFunction.SelectRegionImage);
        Assert.Equal(MainHelpers.DialogResult.OK, result.dr);
        Assert.Equal(new System.Drawing.Rectangle(100, 100, 200, 100), result.ClipRect);
        Assert.Equal(new System.Drawing.Point(30, 70), result.SelectPoint);

        OnOpened<WindowSelectRect>(w => w.KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null));
        result = await global::ToolDialogs.Program.ShowWindowSelectRect(null);
        Assert.Equal(MainHelpers.DialogResult.Cancel, result.dr);
        Assert.Null(result.ClipImage);
    }

    private static void Click(Window window, Control control, Point? at = null)
    {
        var p = control.TranslatePoint(at ?? new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window)!.Value;
        window.MouseDown(p, MouseButton.Left);
        window.MouseUp(p, MouseButton.Left);
    }

    private sealed class Element : IClassGetUIText, IClassEmpty
    {
        public readonly List<string> Calls = new();
        public string GetText(string uiTextType, string defaultText) { Calls.Add(uiTextType); return "text of " + uiTextType; }
        public string CaptureCVData;
        public MyShapes.MyPoint Offset;
        public SKBitmap Image;
        public bool Cancelled;
        public void CaptureCVSuccess(string captureCVData, MyShapes.MyPoint offsetCaptureCV, SKBitmap imageCaptureCV) =>
            (CaptureCVData, Offset, Image) = (captureCVData, offsetCaptureCV, imageCaptureCV);
        public void CaptureCVCancel() => Cancelled = true;
    }

    [AvaloniaFact]
    public async Task GetUIText_TestShowsTheElementsTextOfTheChosenTypeAndFinishHandsTheTypeBack()
    {
        var element = new Element();
        string shown = null;
        OnOpened<WindowGetUIText>(w =>
        {
            w.FindControl<ComboBox>("comboBox_type")!.SelectedIndex = 2;
            Click(w, w.FindControl<Button>("but_test")!);
            shown = w.FindControl<TextBox>("textBox")!.Text;
            Click(w, w.FindControl<Button>("but_finish")!);
        });
        var result = await global::ToolDialogs.Program.ShowWindowGetUIText(element);

        Assert.Equal("text of Value", shown);
        Assert.Equal(MainHelpers.DialogResult.OK, result.dr);
        Assert.Equal("Value", result.UITextType);

        OnOpened<WindowGetUIText>(w => Click(w, w.FindControl<Button>("but_cancel")!));
        Assert.Equal(MainHelpers.DialogResult.Cancel, (await global::ToolDialogs.Program.ShowWindowGetUIText(element)).dr);
    }

    [AvaloniaFact]
    public async Task OCRClickText_ClickOnARecognisedWordGivesTheTextToFindAndTheOffsetInIt()
    {
        using var picture = new SKBitmap(420, 90);
        using (var canvas = new SKCanvas(picture))
        using (var font = new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), 36))
        using (var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true })
        {
            canvas.Clear(SKColors.White);
            canvas.DrawText("Open Settings", 20, 60, font, ink);
        }
        OnOpened<WindowOCRClickText>(async w =>
        {
            // The picture is shown, then shown again with the words outlined once recognition
            // (in the default languages) has run.
            var shown = w.MainImage;
            for (int i = 0; i < 600 && ReferenceEquals(w.MainImage, shown); i++) await Task.Delay(50);
            // "Settings" starts at about x 120; the click lands 20 px into it
            Click(w, w.FindControl<Image>("picture_image")!, new Point(140, 45));
            Click(w, w.FindControl<Button>("but_finish")!);
        });
        var result = await global::ToolDialogs.Program.ShowWindowOCRClickText(null, picture, new System.Drawing.Rectangle(100, 200, 420, 90));

        Assert.Equal(MainHelpers.DialogResult.OK, result.dr);
        Assert.Equal("Settings", result.FindText);
        Assert.InRange(result.OffsetX, 5, 30);
        Assert.InRange(result.OffsetY, 0, 30);
        Assert.Equal(1, result.Occurence);
        Assert.Equal("Tesseract OCR", result.Module);
    }

    [AvaloniaFact]
    public void CaptureCV_HoveredElementIsPickedWithItsLabelAndEscapeCancels()
    {
        var dir = Directory.CreateTempSubdirectory("capturecv").FullName;
        try
        {
            // as the agent hands it on: the screen, the window's rectangle on it, and the
            // regions found in that window (relative to it): a label and, right of it, a field
            var file = Path.Combine(dir, "capturecv.json");
            File.WriteAllText(file, "[{\"X\":20,\"Y\":30,\"Width\":60,\"Height\":20,\"Text\":\"Name\",\"IsLabel\":true}," +
                "{\"X\":100,\"Y\":25,\"Width\":150,\"Height\":30,\"Type\":0}]");
            var screen = new SKBitmap(800, 600);
            using (var canvas = new SKCanvas(screen))
            {
                canvas.Clear(SKColors.LightGray);
                using var red = new SKPaint { Color = SKColors.Red };
                canvas.DrawRect(50 + 20, 40 + 30, 60, 20, red);
            }
            var element = new Element();
            OnOpened<WindowCaptureCV>(w =>
            {
                w.MouseMove(new Point(50 + 100 + 10, 40 + 25 + 10));
                w.MouseDown(new Point(50 + 100 + 10, 40 + 25 + 10), MouseButton.Left);
                w.MouseUp(new Point(50 + 100 + 10, 40 + 25 + 10), MouseButton.Left);
            });
            global::ToolDialogs.Program.ShowWindowCaptureCV(element, screen, new System.Drawing.Rectangle(50, 40, 400, 200), file);
            for (int i = 0; i < 200 && element.CaptureCVData == null; i++) Dispatcher.UIThread.RunJobs();

            var json = Newtonsoft.Json.Linq.JObject.Parse(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(element.CaptureCVData)));
            Assert.Equal("400,200", (string)json["controlRect"]);
            Assert.Equal("-30;-20;160;120", (string)json["labelRect"]);
            Assert.Equal("Name", (string)json["labelText"]);
            Assert.Equal("80;-5;150;30", (string)json["elementRect"]);
            using (var label = SKBitmap.Decode(Convert.FromBase64String((string)json["labelImage"])))
                Assert.Equal(SKColors.Red, label.GetPixel(30, 10));
            Assert.Equal((10, 10), ((int)element.Offset.X, (int)element.Offset.Y));
            Assert.Equal((250, 130), (element.Image.Width, element.Image.Height));

            var other = new Element();
            OnOpened<WindowCaptureCV>(w => global::ToolDialogs.Program.fCaptureCVClickEscape());
            global::ToolDialogs.Program.ShowWindowCaptureCV(other, new SKBitmap(800, 600), new System.Drawing.Rectangle(50, 40, 400, 200), file);
            for (int i = 0; i < 200 && !other.Cancelled; i++) Dispatcher.UIThread.RunJobs();
            Assert.True(other.Cancelled);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
