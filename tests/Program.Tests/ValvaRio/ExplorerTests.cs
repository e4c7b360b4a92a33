using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input.Platform;
using Helpers;
using NamedPipeWrapper;
using ProcessAgent;
using ProcessAgent.AutomationHelpers;
using Program.Tests.Desktop;
using Xunit;
using static Program.Tests.Explorer.ExplorerUser;

namespace Program.Tests.Explorer;

/// <summary>
/// The element explorer's jobs, done on its window as a user does them, on windows of another
/// program on the X display.
/// </summary>
[Collection("valvario")]
public class ExplorerTests
{
    [Fact]
    public void Start_FromBin_ItsWindowIsOnTheDesktopAndTheDesignerReachesItsPipe()
    {
        var explorer = XDisplay.Start("valvario");
        try
        {
            var desktop = App.cWork.MacAutomation;
            Assert.True(SpinWait.SpinUntil(() => desktop.GetDesktopElement().Children.SelectMany(a => a.Children).Any(w => w.ProcessId == explorer.Id && w.Name.StartsWith("ValvaRio v")), 30000),
                "the explorer's window did not appear");
            var client = new NamedPipeClient<string>("ValvaRio" + SystemInformation.GetUserSessionId(), ".");
            client.Start();
            Assert.True(client.WaitForConnection(10000), "the explorer's pipe did not answer");
            client.Stop();
        }
        finally
        {
            XDisplay.Stop(explorer);
        }
    }

    [AvaloniaFact]
    public async Task Tree_ShowsTheDesktopsApplicationsAndTheirWindows_APickedOneShowsItsAttributesToCopy()
    {
        using var target = new TargetWindow("explorer target", 300, 300);
        var window = Open();
        PickWindow(window, "explorer target");
        Assert.Equal("300;300;240;120", window.Attributes.Single(a => a.Name == "BoundingRectangle").Value);
        var name = window.Attributes.Single(a => a.Name == "Name");
        Assert.Equal("explorer target", name.Value);

        window.FindControl<DataGrid>("property_attributes").SelectedItem = name;
        Click(window, "tool_attributes_copy");
        Assert.Equal("explorer target", await window.Clipboard.TryGetTextAsync());
        Click(window, "tool_attributes_copyascss");
        Assert.Equal("[Name='explorer target']", await window.Clipboard.TryGetTextAsync());
        window.Close();
    }

    [AvaloniaFact]
    public void Capture_CtrlOverAWindowPicksIt_EscEndsTheCapture()
    {
        using var target = new TargetWindow("capture me", 300, 300);
        var window = Open();
        var tree = window.FindControl<TreeView>("tree_structures");
        var mac = App.cWork.MacAutomation;

        // the hint on the screen tells a capture runs
        bool hint() => mac.GetDesktopElement().Children.Any(a => a.Name == "show-text-overlay");

        // Esc ends a capture: a later Ctrl over the window picks nothing.
        ClickNode(window, window.Structures[0]);
        Click(window, "tool_structures_Capture");
        Assert.True(Pump(hint), "the capture's hint did not show");
        Press(0x35);
        Assert.True(Pump(() => !hint()), "Esc did not end the capture");
        mac.MouseMove(400, 350);
        Press(0x3B);
        Assert.False(Pump(() => ValvaRio.Extensions.SelectedNode(tree)?.Name == "capture me (Window)", 2000));

        Click(window, "tool_structures_Capture");
        Assert.True(Pump(hint), "the capture's hint did not show");
        // the window under the mouse is framed while the user moves it there
        var red = new SkiaSharp.SKColor(255, 0, 0);
        int step = 0;
        Assert.True(XDisplay.WaitScreen(s =>
        {
            mac.MouseMove(410 + step % 2 * 10, 360 + step++ % 2 * 10);
            return XDisplay.IsColor(s.GetPixel(298, 360), red);
        }, 30000), "the window under the mouse was not framed");
        Press(0x3B);
        Assert.True(Pump(() => ValvaRio.Extensions.SelectedNode(tree)?.Name == "capture me (Window)", 30000), "Ctrl did not pick the window");
        Assert.False(hint());
        Assert.Equal("300;300;240;120", window.Attributes.Single(a => a.Name == "BoundingRectangle").Value);
        window.Close();
    }

    /// <summary>A key pressed and let go as a user does (macOS key code).</summary>
    private static void Press(ushort key)
    {
        App.cWork.MacAutomation.KeyDown(key);
        Thread.Sleep(300);
        App.cWork.MacAutomation.KeyUp(key);
        Thread.Sleep(150);
    }

    [AvaloniaFact]
    public void Selector_IsBuiltForThePickedElement_ItsRowsAreAddedMovedClonedAndDeleted()
    {
        using var target = new TargetWindow("selector target", 300, 300);
        var window = Open();
        var rows = window.Selectors;
        var list = window.FindControl<DataGrid>("list_selector");
        PickWindow(window, "selector target");
        Click(window, "tool_selector_collect");

        // the process, its application and the window
        Assert.Equal(new[] { "Process", "UIElement", "UIElement" }, rows.Select(r => r.Name));
        Assert.Contains("Name=\"sleep\"", rows[0].Value);
        Assert.Contains("ControlType=\"Window\"", rows[2].Value);
        list.SelectedIndex = 2;
        Assert.Contains(window.SelectorValues, v => v.Name == "ControlType" && v.Value == "Window" && v.IsEnabled);
        Assert.Contains(window.SelectorValues, v => v.Name == "Id" && !v.IsEnabled);

        // an attribute of the element goes into the selected row
        window.FindControl<DataGrid>("property_attributes").SelectedItem = window.Attributes.Single(a => a.Name == "Name");
        Click(window, "tool_attributes_importtoselector");
        Assert.Contains("Name=\"selector target\"", rows[2].Value);
        Assert.Contains(window.SelectorValues, v => v.Name == "Name" && v.Value == "selector target" && v.IsEnabled);

        // a new row goes after the selected one; up and down move it
        Click(window, "tool_selector_addrow");
        Assert.Equal(4, rows.Count);
        var added = rows[3].Tag;
        list.SelectedIndex = 3;
        Click(window, "tool_selector_uprow");
        Assert.Same(added, rows[2].Tag);
        Assert.Equal(2, list.SelectedIndex);
        Click(window, "tool_selector_downrow");
        Assert.Same(added, rows[3].Tag);

        // clone and delete ask first
        list.SelectedIndex = 2;
        AnswerNextBox(0);
        Click(window, "tool_selector_clonerow");
        Assert.True(Pump(() => rows.Count == 5));
        Assert.Equal(rows[2].Value, rows[4].Value);
        list.SelectedIndex = 4;
        AnswerNextBox(1);
        Click(window, "tool_selector_deleterow");
        Assert.False(Pump(() => rows.Count != 5, 1500));
        list.SelectedIndex = 4;
        AnswerNextBox(0);
        Click(window, "tool_selector_deleterow");
        Assert.True(Pump(() => rows.Count == 4));
        // the Process row stays
        list.SelectedIndex = 0;
        Click(window, "tool_selector_deleterow");
        Assert.False(Pump(() => rows.Count != 4, 1000));
        window.Close();
    }

    [AvaloniaFact]
    public void VerifyAndHighlight_FindTheElementBySelectorAndFrameIt_AWrongValueMarksItsRow()
    {
        using var target = new TargetWindow("verify target", 300, 300);
        var window = Open();
        PickWindow(window, "verify target");
        Click(window, "tool_selector_collect");

        Click(window, "tool_control_Verify");
        Assert.True(Pump(() => window.IsVerifySuccess));

        var red = new SkiaSharp.SKColor(255, 0, 0);
        // the frame's program may be slow to start the first time: the user clicks again
        bool framed = false;
        for (int i = 0; i < 3 && !framed; i++)
        {
            var seen = Task.Run(() => XDisplay.WaitScreen(s => XDisplay.IsColor(s.GetPixel(298, 360), red) && XDisplay.IsColor(s.GetPixel(541, 360), red)));
            Click(window, "tool_control_Highlight");
            framed = seen.Result;
        }
        Assert.True(framed, "no frame was drawn around the element");
        Assert.True(window.IsVerifySuccess);

        // the user types a control type the window does not have
        var list = window.FindControl<DataGrid>("list_selector");
        list.SelectedIndex = 2;
        var values = window.FindControl<DataGrid>("data_selectorvalues");
        values.SelectedItem = window.SelectorValues.Single(v => v.Name == "ControlType");
        values.CurrentColumn = values.Columns[2];
        window.CaptureRenderedFrame()?.Dispose();
        Assert.True(values.BeginEdit());
        window.CaptureRenderedFrame()?.Dispose();
        values.GetVisualDescendants().OfType<TextBox>().Single().Text = "Button";
        values.CommitEdit();
        Assert.Contains("ControlType=\"Button\"", window.Selectors[2].Value);

        Click(window, "tool_control_Verify");
        Assert.True(Pump(() => window.IsVerifyError));
        Assert.True(window.Selectors[2].IsBad);
        window.CaptureRenderedFrame()?.Dispose();
        Assert.Contains(list.GetVisualDescendants().OfType<TextBlock>(), t => t.Classes.Contains("IsBad") && t.Text == window.Selectors[2].Value);
        window.Close();
    }

    [AvaloniaFact]
    public async Task Export_CopiesTheSelectorXmlWithoutItsAttributes_TheHintShowsThreeTimes()
    {
        using var target = new TargetWindow("export target", 300, 300);
        var window = Open();
        PickWindow(window, "export target");
        Click(window, "tool_selector_collect");

        int boxes = 0;
        for (int i = 0; i < 4; i++)
        {
            using var opened = Avalonia.Controls.Window.WindowOpenedEvent.AddClassHandler<Avalonia.Controls.Window>((w, _) => { if (w != window) boxes++; });
            if (i < 3) AnswerNextBox(0);
            await window.Clipboard.ClearAsync();
            Click(window, "tool_control_exportselector");
            Assert.True(Pump(() => boxes == Math.Min(i + 1, 3) && ValvaRio.Program.cSetting.GetInt32("CountExportSelectorText") == Math.Max(2 - i, 0)));
        }
        var xml = await window.Clipboard.TryGetTextAsync();
        var selector = Serializer.Xml.Deserialize<BlockSelector>(xml);
        Assert.Equal("sleep", selector.Process.Name);
        Assert.Equal("Window", ((BlockUIElement)selector.GetElements().Last()).ControlType);
        Assert.Null(selector.Additional);
        window.Close();
    }

    [AvaloniaFact]
    public void Pipe_TheDesignersGoSelectorPicksTheElement_SendGivesItBackWithoutDisabledRows()
    {
        using var target = new TargetWindow("pipe target", 300, 300);
        var window = Open();
        var messages = new BlockingCollection<string>();
        // the Designer's selector window (DiagramDesigner's OldSelectorWindow) connects and sends as it does
        var client = new NamedPipeClient<string>("ValvaRio" + ValvaRio.Program.UserSID, ".");
        client.ServerMessage += (_, message) => messages.Add(message);
        client.AutoReconnect = true;
        client.Start();
        Assert.True(client.WaitForConnection(5000));
        try
        {
            const string selector = "<Selector><Process Name=\"sleep\" /><UIElement Name=\"pipe target\" ControlType=\"Window\"></UIElement></Selector>";
            client.PushMessage("GoSelector|||" + selector.ToBase64());
            var tree = window.FindControl<TreeView>("tree_structures");
            Assert.True(Pump(() => ValvaRio.Extensions.SelectedNode(tree)?.Name == "pipe target (Window)"), "GoSelector did not pick the element");

            Click(window, "tool_selector_collect");
            window.FindControl<DataGrid>("list_selector").SelectedIndex = 1;
            Click(window, "tool_selector_addrow");
            window.Selectors[2].IsEnabled = false;
            Click(window, "tool_control_sendselector");

            string answer = null;
            Assert.True(Pump(() => messages.TryTake(out answer)), "nothing came back over the pipe");
            var parts = answer.Split("|||");
            Assert.Equal("SetSelector", parts[0]);
            var back = Serializer.Xml.Deserialize<BlockSelector>(parts[1].FromBase64());
            Assert.Equal("sleep", back.Process.Name);
            Assert.Equal(2, back.GetElements().Length);
            Assert.Equal("Window", ((BlockUIElement)back.GetElements().Last()).ControlType);
            Assert.Null(back.Additional);
            Assert.Equal(4, window.Selectors.Count);
        }
        finally
        {
            client.Stop();
            window.Close();
        }
    }

    [AvaloniaFact]
    public void Browser_APageElementFromTheDesignerOrACaptureShowsItsPathInTheTree_WithItsCssSelector()
    {
        using var site = new Program.Tests.Browser.TestSite();
        // as the explorer's Program.Main, before its window opens
        ChromeDriver.FirstInitialize("ProcessAgentExplorerHost", ValvaRio.Program.UserSID);
        // chromium with the agent's extension and host, as the agent's LaunchBrowser starts it
        var args = (string)typeof(ProcessAgent.ClassTools.ClassLaunchBrowser).GetMethod("ChromiumArgs", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        var chromium = Process.Start(new ProcessStartInfo("chromium", $"{args} --window-position=0,0 --window-size=700,600 {site.Root}/form"));
        var messages = new BlockingCollection<string>();
        var client = new NamedPipeClient<string>("ValvaRio" + ValvaRio.Program.UserSID, ".");
        try
        {
            // the user opens the explorer once the browser is up
            Assert.True(SpinWait.SpinUntil(() => { ChromeDriver.Initialize(); return ChromeDriver.IsConnected; }, 60000), "the browser's extension did not connect");
            var window = Open();
            var tree = window.FindControl<TreeView>("tree_structures");
            ValvaRio.TreeNode selected() => ValvaRio.Extensions.SelectedNode(tree);
            client.Start();
            Assert.True(client.WaitForConnection(5000));

            // a capture over the button finds it in the page: the form's one button
            const string selector = "<Selector><Process Name=\"Google Chrome\" /><CSSElement CSS=\"#send\" Index=\"0\" /></Selector>";
            var button = App.helpers.FindElement(new BaseUIBlock { ProcessID = MainHelpers.ProcessID.New(), Selector = Serializer.Xml.Deserialize<BlockSelector>(selector), CanUsedFast = true }).BoundingRectangle;
            var mac = App.cWork.MacAutomation;
            Click(window, "tool_structures_Capture");
            // the button under the mouse is framed while the user moves it there
            int step = 0;
            Assert.True(XDisplay.WaitScreen(s =>
            {
                mac.MouseMove(button.X + button.Width / 2 - 5 + step++ % 2 * 5, button.Y + button.Height / 2);
                return XDisplay.IsColor(s.GetPixel(button.X - 2, button.Y + button.Height / 2), new SkiaSharp.SKColor(255, 0, 0));
            }, 30000), "the page's button under the mouse was not framed");
            Press(0x3B);
            Assert.True(Pump(() => selected()?.Name == "BUTTON", 30000), "the capture did not pick the page's button");
            ValvaRio.TreeNode parent(ValvaRio.TreeNode node) => node.Nodes.Contains(selected()) ? node : node.Nodes.Select(parent).FirstOrDefault(p => p != null);
            Assert.Single(parent(window.Structures[0]).Nodes, n => n.Name == "BUTTON");

            // the Designer asks for it
            ClickNode(window, window.Structures[0]);
            Assert.True(Pump(() =>
            {
                client.PushMessage("GoSelector|||" + selector.ToBase64());
                return Pump(() => selected()?.Name == "BUTTON", 5000);
            }, 60000), "the page's button was not shown in the tree");
            List<string> path(ValvaRio.TreeNode node) => node == selected() ? new List<string> { node.Name }
                : node.Nodes.Select(path).FirstOrDefault(p => p != null)?.Prepend(node.Name).ToList();
            Assert.Equal(new[] { "BODY", "FORM", "BUTTON" }, path(window.Structures[0]).TakeLast(3));
            Assert.Equal("send", window.Attributes.Single(a => a.Name == "id").Value);

            Click(window, "tool_selector_collect");
            Assert.Contains(window.Selectors, r => r.Name == "CSSElement" && r.Value.Contains("#send"));
            // the browser's process by the name the agent takes for a browser
            Assert.Contains(window.Selectors, r => r.Name == "Process" && r.Value.Contains("\"Google Chrome\""));
        }
        finally
        {
            client.Stop();
            ValvaRio.Program.fMain?.Close();
            try { chromium.Kill(true); chromium.WaitForExit(10000); } catch { }
            ChromeDriver.Reset();
            SpinWait.SpinUntil(() => !App.cWork.MacAutomation.GetDesktopElement().Children.Any(a => a.Name == "Google Chrome"), 10000);
        }
    }
}
