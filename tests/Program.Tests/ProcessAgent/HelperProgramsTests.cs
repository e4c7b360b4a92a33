using NamedPipeWrapper;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Desktop;

/// <summary>
/// The programs the agent starts, run as it runs them: SherpaCV on a screenshot, and the three
/// overlays on the X display, seen on a capture of the screen.
/// </summary>
[Collection("X display")]
public class HelperProgramsTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("desktop").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    [Fact]
    public void SherpaCV_FindsFramedControlsAndTellsCheckedFromEmptyBoxes()
    {
        using var bitmap = new SKBitmap(400, 200);
        using (var canvas = new SKCanvas(bitmap))
        {
            canvas.Clear(new SKColor(240, 240, 240));
            using var frame = new SKPaint { Color = SKColors.DimGray, Style = SKPaintStyle.Stroke, StrokeWidth = 1 };
            using var ink = new SKPaint { Color = SKColors.Black, StrokeWidth = 2 };
            canvas.DrawRect(20.5f, 20.5f, 150, 30, frame);              // a button with a caption
            using (var font = new SKFont(SKTypeface.Default, 14))
                canvas.DrawText("Save changes", 40, 41, font, ink);
            canvas.DrawRect(220.5f, 25.5f, 16, 16, frame);              // an empty check box
            canvas.DrawRect(220.5f, 80.5f, 16, 16, frame);              // a checked one
            canvas.DrawLine(224, 88, 228, 93, ink);
            canvas.DrawLine(228, 93, 234, 83, ink);
            canvas.DrawRect(20, 120, 4, 6, ink);                        // specks are no control
        }
        var image = Path.Combine(dir, "shot.png");
        using (var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
            File.WriteAllBytes(image, data.ToArray());
        var json = Path.Combine(dir, "out.json");

        Assert.Equal(0, (int)System.Reflection.Assembly.Load("SherpaCV").EntryPoint!.Invoke(null, new object[] { new[] { image, json } })!);

        var found = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Helpers.CaptureCVRect>>(File.ReadAllText(json))!;
        Assert.Equal(3, found.Count);
        Assert.Equal((20, 20, 151, 31, 0), (found[0].X, found[0].Y, found[0].Width, found[0].Height, found[0].Type));
        Assert.Equal((220, 25, 3), (found[1].X, found[1].Y, found[1].Type));
        Assert.Equal((220, 80, 4), (found[2].X, found[2].Y, found[2].Type));
        Assert.NotEqual(0, (int)System.Reflection.Assembly.Load("SherpaCV").EntryPoint!.Invoke(null, new object[] { new[] { Path.Combine(dir, "none.png"), json } })!);
    }

    [Fact]
    public void SpyAgentLocator_DrawsTheFrameOnShowAndTakesItAwayOnHideOrTimeout()
    {
        XDisplay.Require();
        var red = new SKColor(255, 0, 0);
        var locator = XDisplay.Start("spy-agent-locator");
        var client = new NamedPipeClient<string>("SpyAgentLocator" + Helpers.SystemInformation.GetUserSessionId(), ".");
        try
        {
            client.Start();
            Assert.True(client.WaitForConnection(30000));

            // the frame lies just outside the rectangle: its left edge at x 97..99
            client.PushMessage("Show|||100|||120|||200|||80|||0");
            Assert.True(XDisplay.WaitScreen(s => XDisplay.IsColor(s.GetPixel(98, 160), red) && XDisplay.IsColor(s.GetPixel(301, 160), red)
                && XDisplay.IsColor(s.GetPixel(200, 118), red) && XDisplay.IsColor(s.GetPixel(200, 201), red)));
            Assert.False(XDisplay.IsColor(Helpers.SystemInformation.CaptureScreen().GetPixel(200, 160), red));

            client.PushMessage("Hide");
            Assert.True(XDisplay.WaitScreen(s => !XDisplay.IsColor(s.GetPixel(98, 160), red)));

            client.PushMessage("Show|||400|||300|||50|||50|||5000");
            Assert.True(XDisplay.WaitScreen(s => XDisplay.IsColor(s.GetPixel(398, 320), red)));
            Assert.True(XDisplay.WaitScreen(s => !XDisplay.IsColor(s.GetPixel(398, 320), red)));
        }
        finally
        {
            client.Stop();
            XDisplay.Stop(locator);
        }
    }

    [Fact]
    public void ShowTextOverlayAndWaitCV_ShowOnTheScreenUntilEnded()
    {
        XDisplay.Require();
        var hint = new SKColor(255, 250, 205);
        var overlay = XDisplay.Start("show-text-overlay", "Hover over the element and press Ctrl");
        var wait = XDisplay.Start("WaitCV", "600", "500", "300", "200");
        try
        {
            // the hint at the top middle of the screen; WaitCV's white box in the middle of its rectangle
            Assert.True(XDisplay.WaitScreen(s => XDisplay.IsColor(s.GetPixel(s.Width / 2, 14), hint)
                && XDisplay.IsColor(s.GetPixel(750, 585), SKColors.White)));
        }
        finally
        {
            XDisplay.Stop(overlay);
            XDisplay.Stop(wait);
        }
        Assert.True(XDisplay.WaitScreen(s => !XDisplay.IsColor(s.GetPixel(s.Width / 2, 14), hint)
            && !XDisplay.IsColor(s.GetPixel(750, 585), SKColors.White)));
    }
}
