using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Program.Tests.Desktop;
using Xunit;

namespace Program.Tests.Explorer;

[CollectionDefinition("valvario", DisableParallelization = true)]
public class ExplorerCollection : ICollectionFixture<ExplorerFixture>
{
}

/// <summary>
/// The explorer's process state as its Program.Main sets it before the window opens: the agent
/// started as a library (App.MainValvaRio), the settings and the work object, with its data under
/// a temp folder. The windows of a test are opened on the headless platform; the elements they
/// explore are windows on the X display.
/// </summary>
public sealed class ExplorerFixture : IDisposable
{
    private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly CultureInfo _culture = CultureInfo.DefaultThreadCurrentCulture, _uiCulture = CultureInfo.DefaultThreadCurrentUICulture;
    public string Folder { get; } = Directory.CreateTempSubdirectory("valvario").FullName;

    public ExplorerFixture()
    {
        XDisplay.Require();
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        Helpers.ClassSetting.Current = null;
        // The agent opens its X display connection once, at its start; right after another collection's
        // programs end, a new connection can be refused for a moment, which leaves it without a desktop.
        Assert.True(SpinWait.SpinUntil(() =>
        {
            ProcessAgent.App.MainValvaRio();
            if (ProcessAgent.App.cWork.MacAutomation.IsAccessibilityTrusted) return true;
            Thread.Sleep(200);
            return false;
        }, 15000), "the explorer's agent could not open the X display");
        ValvaRio.Program.UserSID = Helpers.SystemInformation.GetUserSessionId();
        ValvaRio.Program.m_appName = "ValvaRio test";
        ValvaRio.Program.cSetting = new Helpers.ClassSetting();
        ValvaRio.Program.cSetting.LoadRobotSetting();
        ValvaRio.Program.cWork = new ValvaRio.ClassWork();
    }

    public void Dispose()
    {
        ValvaRio.Program.cWork.Stop();
        ProcessAgent.App.SpyAgentLocator.Close();
        ProcessAgent.App.StopGlobalHook();
        ProcessAgent.App.IsValvaRio = false;
        // the explorer's window turns CSS selectors off for the whole agent
        ProcessAgent.AutomationHelpers.ClassNativeElement.IgnoreCssSelector = false;
        ProcessAgent.AutomationHelpers.ClassNativeElement.FindElementFlag = ProcessAgent.AutomationHelpers.FindElementEnum.None;
        ProcessAgent.ClassStartMode.IsModeBackground = false;
        CultureInfo.DefaultThreadCurrentCulture = _culture;
        CultureInfo.DefaultThreadCurrentUICulture = _uiCulture;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
        MainHelpers.Paths.ReInitialize("");
        Helpers.ClassSetting.Current = null;
        try { Directory.Delete(Folder, true); } catch { }
    }
}

/// <summary>
/// A window of another program on the X display: a test window that names a child process
/// (sleep) as its owner, as an application's window names its own process.
/// </summary>
public sealed class TargetWindow : IDisposable
{
    public readonly XTestWindow Window;
    private readonly Process owner = Process.Start("sleep", "300");

    public TargetWindow(string title, int x, int y, int width = 240, int height = 120)
    {
        Window = new XTestWindow(title, x, y, width, height);
        nint d = XOpenDisplay(null);
        long pid = owner.Id;
        XChangeProperty(d, Window.Window, XInternAtom(d, "_NET_WM_PID", false), 6, 32, 0, ref pid, 1);
        XCloseDisplay(d);
    }

    public void Dispose()
    {
        Window.Dispose();
        try { owner.Kill(); owner.WaitForExit(2000); } catch { }
        owner.Dispose();
    }

    [DllImport("libX11.so.6")] private static extern nint XOpenDisplay(string name);
    [DllImport("libX11.so.6")] private static extern int XCloseDisplay(nint d);
    [DllImport("libX11.so.6")] private static extern nint XInternAtom(nint d, string name, bool onlyIfExists);
    [DllImport("libX11.so.6")] private static extern int XChangeProperty(nint d, nint w, nint property, nint type, int format, int mode, ref long data, int count);
}

/// <summary>What the tests do on the explorer's window, as its user does it.</summary>
public static class ExplorerUser
{
    /// <summary>Opens the main window as the program does and waits for the first tree.</summary>
    public static ValvaRio.MainWindow Open()
    {
        // one explorer at a time: the window an earlier test opened lets its pipe go first (its server stops on a worker task)
        var last = ValvaRio.Program.fMain;
        last?.Close();
        var server = last == null ? null : typeof(ValvaRio.MainWindow).GetField("InstancePipeServer", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(last);
        Assert.True(Pump(() => server == null || ((ManualResetEventSlim)server.GetType().GetField("_stopped", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(server)!).IsSet), "the last explorer's pipe did not stop");
        // the program's App.axaml brings the DataGrid's theme
        var dataGridTheme = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml");
        if (!Application.Current.Styles.OfType<StyleInclude>().Any(s => s.Source == dataGridTheme))
            Application.Current.Styles.Add(new StyleInclude(new Uri("avares://valvario/")) { Source = dataGridTheme });
        var window = new ValvaRio.MainWindow();
        window.Show();
        Assert.True(Pump(() => window.Structures.Count > 0 && window.Structures[0].Nodes.Count > 0, 30000), "the element tree was not filled");
        return window;
    }

    /// <summary>Runs the UI loop (timers, layout and rendering too) until <paramref name="done"/> holds; false after the timeout.</summary>
    public static bool Pump(Func<bool> done, int timeoutMs = 15000)
    {
        var sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.ElapsedMilliseconds > timeoutMs) return false;
            AvaloniaHeadlessPlatform.ForceRenderTimerTick();
            using var slice = new CancellationTokenSource();
            DispatcherTimer.RunOnce(slice.Cancel, TimeSpan.FromMilliseconds(20));
            Dispatcher.UIThread.MainLoop(slice.Token);
        }
        return true;
    }

    /// <summary>A left click (or a double one) in the middle of the control.</summary>
    public static void Click(Window window, Control control, int clicks = 1)
    {
        window.CaptureRenderedFrame()?.Dispose();
        var p = control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), window).Value;
        for (int i = 0; i < clicks; i++)
        {
            window.MouseDown(p, MouseButton.Left);
            window.MouseUp(p, MouseButton.Left);
        }
        Dispatcher.UIThread.RunJobs();
    }

    public static void Click(Window window, string name) => Click(window, window.FindControl<Control>(name));

    /// <summary>Clicks the node of the tree, as the user picks an element; two clicks open it.</summary>
    public static void ClickNode(ValvaRio.MainWindow window, ValvaRio.TreeNode node, int clicks = 1)
    {
        window.CaptureRenderedFrame()?.Dispose();
        var tree = window.FindControl<TreeView>("tree_structures");
        var item = (TreeViewItem)tree.TreeContainerFromItem(node);
        var header = item.GetVisualDescendants().OfType<ContentControl>().First(c => c.Content as string == node.Name);
        Click(window, header, clicks);
    }

    /// <summary>
    /// Picks the window with this title in the tree: the application of its process (sleep)
    /// under the desktop is opened with a double click, then the window is clicked.
    /// </summary>
    public static ValvaRio.TreeNode PickWindow(ValvaRio.MainWindow window, string title)
    {
        var application = window.Structures[0].Nodes.First(n => n.Name == "sleep (Application)");
        ClickNode(window, application, 2);
        var node = application.Nodes.FirstOrDefault(n => n.Name == title + " (Window)");
        Assert.NotNull(node);
        ClickNode(window, node);
        return node;
    }

    /// <summary>Answers the next message box with its button number <paramref name="button"/> (0 = Yes or OK).</summary>
    public static void AnswerNextBox(int button)
    {
        IDisposable subscription = null;
        subscription = Window.WindowOpenedEvent.AddClassHandler<Window>((box, _) =>
        {
            if (box is ValvaRio.MainWindow) return;
            subscription?.Dispose();
            DispatcherTimer.RunOnce(() =>
            {
                var buttons = box.GetVisualDescendants().OfType<Button>().Where(b => b.IsVisible).ToList();
                Click(box, buttons[button]);
            }, TimeSpan.FromMilliseconds(50));
        });
    }
}
