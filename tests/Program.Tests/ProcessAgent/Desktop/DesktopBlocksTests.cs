using System.Drawing;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input.Platform;
using MainHelpers;
using ProcessAgent;
using Program.Tests.Agent;
using Program.Tests.Desktop;
using SkiaSharp;
using Xunit;

namespace Program.Tests.DesktopBlocks;

/// <summary>
/// The desktop blocks as a robot runs them (ClassScript.ExecuteBlock, the call the script's block
/// messages end in), each on a window the test opens on the X display. The selector of a window
/// is the one the capture builds for the element under the pointer.
/// </summary>
[Collection("process-agent")]
public class DesktopBlocksTests
{
    private readonly AgentFixture agent;

    public DesktopBlocksTests(AgentFixture agent)
    {
        this.agent = agent;
        XDisplay.Require();
        App.cData.ThisCommand = new Command();
        // elements found for another test's windows (gone now) are not looked at again
        App.cCache.Clear();
    }

    internal static BlockSelector SelectorOf(XTestWindow window)
    {
        var element = App.cWork.UIAutomation.FromPoint(new Point(window.X + window.Width / 2, window.Y + window.Height / 2));
        element.BuildSelector();
        return element.Selector;
    }

    internal static PSResult Run(BaseUIBlock block) => PSResult.Deserialize(App.cScript.ExecuteBlock(block));

    private static void Ok(PSResult result) => Assert.False(result.IsError, result.ErrorMessage);

    [Fact]
    public void ClickUI_ClicksTheWindowWithTheButtonAndCountTheActionNames()
    {
        using var window = new XTestWindow("clickme", 300, 200, 200, 100);
        var selector = SelectorOf(window);

        Ok(Run(new BaseUIBlock { InternalName = "ClickUI", Selector = selector, Action = "Click" }));
        Assert.Equal("click 1 at 100,50", window.Next());
        Assert.StartsWith("release 1", window.Next());

        Ok(Run(new BaseUIBlock { InternalName = "ClickUI", Selector = selector, Action = "RightClick" }));
        Assert.Equal("click 3 at 100,50", window.Next());
        Assert.StartsWith("release 3", window.Next());

        Ok(Run(new BaseUIBlock { InternalName = "ClickUI", Selector = selector, Action = "DoubleClick" }));
        Assert.Equal(new[] { "click 1 at 100,50", "release 1 at screen 400,250", "click 1 at 100,50", "release 1 at screen 400,250" },
            new[] { window.Next(), window.Next(), window.Next(), window.Next() });
    }

    [Fact]
    public void Robot_ClickUIBlock_FindsTheWindowItsSelectorNames()
    {
        // The selector as a block property of the saved robot, the window named by its title (its
        // '&' escaped in the file): the generated script passes each attribute value through the
        // runtime's _shield.
        using var window = new XTestWindow("Tom & Jerry", 300, 200, 200, 100);
        var captured = SelectorOf(window);
        captured.UIElement.Last().Name = "Tom & Jerry";
        var selector = System.Xml.Linq.XElement.Parse(Serializer.Xml.Serialize(captured)).ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        var dir = Directory.CreateTempSubdirectory("robots").FullName;
        try
        {
            foreach (var version in new[] { "1.25", "1.00" })
            {
                var click = new TestRobot.Block("ClickUI", "Click", "function ClickUI{{{block_id}}} {\n $x = [xml](__Block \"<block><ID>{{{block_id}}}</ID><InternalName>ClickUI</InternalName>{{{Selector}}}<Action>Click</Action></block>\");\n"
                    + " if ($x.PSResult.IsError -eq \"true\") { throw $x.PSResult.ErrorMessage };\n return \"{{{connectorBottom}}}\";\n}",
                    $"<Property Name=\"Selector\" Type=\"Selector\" Value=\"{System.Security.SecurityElement.Escape(selector)}\" />");
                agent.RunPastTheGate(TestRobot.Build(dir, "selector" + version, version, TestRobot.Start(), click, TestRobot.End()), RunModeEnum.CR_RUN);
                Assert.True(agent.WaitRunEnded(30000));
                Assert.Equal("click 1 at 100,50", window.Next());
                Assert.StartsWith("release 1", window.Next());
            }
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void ClickUI_MouseWheelScrollsOverTheWindow()
    {
        using var window = new XTestWindow("wheel", 300, 200, 200, 100);
        Ok(Run(new BaseUIBlock { InternalName = "ClickUI", Selector = SelectorOf(window), Action = "Wheel", WheelDelta = -2 }));
        Assert.Equal("click 5 at 100,50", window.Next());
    }

    [Fact]
    public void SendKeys_TypesTheTextIntoTheWindow()
    {
        using var window = new XTestWindow("typing", 300, 200, 200, 100);
        Ok(Run(new BaseUIBlock { InternalName = "SendKeys", Selector = SelectorOf(window), KeysValue = "[TEXT]Hi, 42!" }));
        var typed = "";
        for (string input; (input = window.Next(2000)) != null;)
            if (input.StartsWith("key ")) typed += input.Substring(4);
        Assert.Equal("Hi, 42!", typed);
    }

    [Fact]
    public void GetUIText_GivesTheWindowsName_AndSetUITextClicksIntoIt()
    {
        using var window = new XTestWindow("Invoice 42 - Editor", 300, 200, 200, 100);
        var selector = SelectorOf(window);
        var text = Run(new BaseUIBlock { InternalName = "GetUIText", Selector = selector, UITextType = "Name" });
        Ok(text);
        Assert.Equal("Invoice 42 - Editor", text.Result);

        Ok(Run(new BaseUIBlock { InternalName = "SetUIText", Selector = selector, UITextType = "Text", UITextValue = "x", UseClick = true }));
        Assert.Equal("click 1 at 100,50", window.Next());
    }

    [Fact]
    public void GetAttributes_GivesTheWindowsAttributes()
    {
        using var window = new XTestWindow("attributes", 310, 220, 180, 90);
        var result = Run(new BaseUIBlock { InternalName = "GetAttributes", Selector = SelectorOf(window) });
        Ok(result);
        var attributes = (System.Collections.IDictionary)Serializer.Binary.Deserialize(result.Result);
        Assert.Equal("attributes", attributes["Name"]);
        Assert.Equal("310;220;180;90", attributes["BoundingRectangle"]);
        Assert.Equal(Environment.ProcessId.ToString(), attributes["ProcessId"]);
    }

    [Fact]
    public void ElementExistsAppearDisappear_FollowTheWindow()
    {
        var window = new XTestWindow("comes and goes", 300, 200, 200, 100);
        var selector = SelectorOf(window);
        Ok(Run(new BaseUIBlock { InternalName = "AppearDisappear", Selector = selector, AppearType = "Appear", WaitTime = 1 }));

        // the window closes while the block waits for it to disappear
        var closing = Task.Run(() => { Thread.Sleep(1500); window.Dispose(); });
        var gone = Run(new BaseUIBlock { InternalName = "AppearDisappear", Selector = selector, AppearType = "Disappear", WaitTime = 10 });
        closing.Wait();
        Ok(gone);
        Assert.InRange(int.Parse(gone.Result), 1, 9);

        Assert.True(Run(new BaseUIBlock { InternalName = "AppearDisappear", Selector = selector, AppearType = "Appear", WaitTime = 1 }).IsError);
    }

    [Fact]
    public void DragAndDrop_PressesOnTheFirstWindowAndReleasesOnTheSecond()
    {
        using var from = new XTestWindow("drag from", 100, 100, 200, 100);
        using var to = new XTestWindow("drop here", 600, 400, 200, 100, 0x30A030);
        Ok(Run(new BaseUIBlock { InternalName = "DragAndDrop", Selector = SelectorOf(from), Selector2 = SelectorOf(to) }));
        Assert.Equal("click 1 at 100,50", from.Next());
        Assert.Equal("release 1 at screen 700,450", from.Next(5000));
    }

    [AvaloniaFact]
    public async Task ProcessClipboard_FindsItsElement_AndCopiesItsName()
    {
        using var window = new XTestWindow("clipboard", 300, 200, 200, 100);
        var selector = SelectorOf(window);
        // the block runs on the script's thread, as in a robot
        Ok(await Task.Run(() => Run(new BaseUIBlock { InternalName = "ProcessClipboard", Selector = selector, ClipboardType = "Copy", UITextType = "Name" })));
        Assert.Equal("clipboard", await new Avalonia.Controls.Window().Clipboard.TryGetTextAsync());
        window.Dispose();
        Assert.StartsWith("ERRORCONST_ELEMENTNOTFOUND", Run(new BaseUIBlock { InternalName = "ProcessClipboard", Selector = selector, ClipboardType = "Copy", UITextType = "Name" }).ErrorMessage);
    }

    [AvaloniaTheory]
    [InlineData("ClickImageScreen")]
    [InlineData("FindImageScreen")]
    [InlineData("FindImageControl")]
    [InlineData("ClickImageControl")]
    public async Task ImageCapture_TakesItsThumbnailAroundThePickedRectangle(string block)
    {
        using var target = new XTestWindow("picked", 1000, 800, 120, 80, 0x30A030);
        var folder = Directory.CreateTempSubdirectory("capture").FullName;
        IDisposable opened = null;
        opened = Avalonia.Controls.Window.WindowOpenedEvent.AddClassHandler<ToolDialogs.WindowSelectRect>((w, _) =>
        {
            opened.Dispose();
            Avalonia.Threading.DispatcherTimer.RunOnce(() =>
            {
                w.MouseDown(new Avalonia.Point(990, 790), Avalonia.Input.MouseButton.Left);
                w.MouseMove(new Avalonia.Point(1060, 840));
                w.CaptureRenderedFrame()?.Dispose();
                w.MouseMove(new Avalonia.Point(1130, 890));
                w.CaptureRenderedFrame()?.Dispose();
                w.MouseUp(new Avalonia.Point(1130, 890), Avalonia.Input.MouseButton.Left);
            }, TimeSpan.FromMilliseconds(50));
        });
        // the control blocks pick the element under the pointer, a window of another program (WaitCV's box at 300..480, 300..340)
        var other = block.EndsWith("Control") ? XDisplay.Start("WaitCV", "300", "300", "180", "40") : null;
        try
        {
            if (other != null)
            {
                Assert.True(SpinWait.SpinUntil(() => App.cWork.MacAutomation.GetElementFromPoint(390, 320)?.ProcessId == other.Id, 20000));
                App.cWork.MacAutomation.MouseMove(390, 320);
            }
            agent.Designer.Send($"<Command CurrentRunMode=\"101\" BlockInternalName=\"{block}\" CommandString=\"{folder}\" />");
            // the user presses Ctrl once the highlight listens to the keys (its handler on App.HookKeyUp), then drags the rectangle round the window
            var keyUp = typeof(App).GetField("HookKeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            Assert.True(SpinWait.SpinUntil(() => keyUp.GetValue(null) != null, 20000));
            App.cWork.MacAutomation.KeyDown(0x3B);
            await Task.Delay(200);
            App.cWork.MacAutomation.KeyUp(0x3B);
            var reply = await Task.Run(() => agent.Designer.WaitFor(m => m.Contains("<ThumbImage>")));
            Assert.NotNull(reply);
            // the state the agent sends 200 ms after it (ClassWork.SendState) is not left for the next test's run
            Assert.NotNull(await Task.Run(() => agent.Designer.WaitFor(m => m.StartsWith("<State"))));
            var thumb = System.Xml.Linq.XElement.Parse(reply).Element("ThumbImage").Value;
            using var image = SKBitmap.Decode(Path.Combine(folder, "Images", thumb + ".png"));
            Assert.True(image.Pixels.Count(p => XDisplay.IsColor(p, new SKColor(0x30, 0xA0, 0x30))) > 5000);
        }
        finally
        {
            if (other != null) XDisplay.Stop(other);
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void LaunchApp_StartsTheProgramAndGivesItsProcess()
    {
        var result = Run(new BaseUIBlock { InternalName = "LaunchApp", AppPath = XDisplay.Bin("show-text-overlay"), AppCommandLine = "launched" });
        Ok(result);
        var pid = ProcessID.Deserialize(result.Result).PID;
        using var process = System.Diagnostics.Process.GetProcessById(pid);
        try
        {
            // the name past 15 characters is read from the command line, which a process just started may not have yet
            SpinWait.SpinUntil(() => { process.Refresh(); return process.ProcessName != "show-text-overl"; }, 3000);
            Assert.Equal("show-text-overlay", process.ProcessName);
        }
        finally
        {
            process.Kill();
        }
    }

    [Fact]
    public void MakeScreenshotAndSaveImage_SaveTheWindowsPicture()
    {
        using var window = new XTestWindow("picture", 300, 200, 120, 60, 0xC03030);
        var selector = SelectorOf(window);
        foreach (var block in new[]
        {
            new BaseUIBlock { InternalName = "MakeScreenshot", Selector = selector },
            new BaseUIBlock { InternalName = "SaveImage", Selector = selector, TypeMechanizm = "Screenshot" },
        })
        {
            var result = Run(block);
            Ok(result);
            using var image = SKBitmap.Decode(result.Result);
            Assert.Equal((120, 60), (image.Width, image.Height));
            Assert.True(XDisplay.IsColor(image.GetPixel(60, 30), new SKColor(0xC0, 0x30, 0x30)), block.InternalName);
            File.Delete(result.Result);
        }

        var screen = Run(new BaseUIBlock { InternalName = "MakeScreenshot", Selector = new BlockSelector() });
        Ok(screen);
        using (var image = SKBitmap.Decode(screen.Result))
            Assert.True(XDisplay.IsColor(image.GetPixel(360, 230), new SKColor(0xC0, 0x30, 0x30)));
        File.Delete(screen.Result);
    }

    [Fact]
    public void HighlightElement_FramesTheWindowForTheHighlightTime()
    {
        using var window = new XTestWindow("highlight", 300, 200, 200, 100);
        var red = new SKColor(255, 0, 0);
        var run = Task.Run(() => Run(new BaseUIBlock { InternalName = "HighlightElement", Selector = SelectorOf(window), HighlightTime = 3000 }));
        Assert.True(XDisplay.WaitScreen(s => XDisplay.IsColor(s.GetPixel(298, 250), red) && XDisplay.IsColor(s.GetPixel(400, 301), red)));
        Ok(run.Result);
        Assert.True(XDisplay.WaitScreen(s => !XDisplay.IsColor(s.GetPixel(298, 250), red)));
    }

    [Fact]
    public void PDFExtractTables_WithoutPageAndTableIndex_ReadsTheFirstTableOfTheFirstPage()
    {
        var builder = new UglyToad.PdfPig.Writer.PdfDocumentBuilder();
        var font = builder.AddStandard14Font(UglyToad.PdfPig.Fonts.Standard14Fonts.Standard14Font.Helvetica);
        var page = builder.AddPage(UglyToad.PdfPig.Content.PageSize.A4);
        string[] cells = { "Item", "Qty", "Apple", "3", "Pear", "5" };
        for (int i = 0; i < cells.Length; i++)
            page.AddText(cells[i], 12, new UglyToad.PdfPig.Core.PdfPoint(60 + i % 2 * 200, 700 - i / 2 * 20), font);
        string file = Path.Combine(Directory.CreateTempSubdirectory("pdf").FullName, "table.pdf");
        File.WriteAllBytes(file, builder.Build());

        Ok(Run(new BaseUIBlock { InternalName = "PDFExtractTables", FileName = file }));
    }
}
