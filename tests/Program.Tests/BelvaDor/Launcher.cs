using System.Globalization;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using Avalonia.VisualTree;
using BelvaDor;
using BelvaDor.Models;
using Helpers;
using MainHelpers;
using Program.Tests.Agent;
using Xunit;
using Launch = BelvaDor.Program;

namespace Program.Tests.Launcher;

/// <summary>
/// The launcher (BelvaDor) as its Main lays it out before the window opens: robot settings, log,
/// orchestrator link, robot list, worker, remote-debug client, on the data folder of the
/// in-process agent (AgentFixture); the user's documents (the local robots) in a folder of its own.
/// </summary>
public sealed class Launcher : IDisposable
{
    private readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
    // the agent of AgentFixture shares the robot settings and the proxies: given back afterwards
    private readonly string _oldSetting = File.Exists(Paths.FileRobotSetting) ? File.ReadAllText(Paths.FileRobotSetting) : null;
    private readonly string _oldProxy = File.Exists(ProgramProxy.Setting.FileSetting) ? File.ReadAllText(ProgramProxy.Setting.FileSetting) : null;
    private readonly ClassSetting _oldCurrent = ClassSetting.Current;
    private readonly string _oldKey = ClassGlobal.SerialKey;
    public string Home { get; } = Directory.CreateTempSubdirectory("launcher").FullName;

    public Launcher(string setting = null)
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        Directory.CreateDirectory(Path.Combine(Home, "Documents"));
        Paths.ReInitialize("");
        if (setting != null)
            File.WriteAllText(Paths.FileRobotSetting, "[Main]\n" + setting + "\n");
        else
            File.Delete(Paths.FileRobotSetting);
        ClassGlobal.SerialKey = "";
        Launch.ThisCultureInfo = CultureInfo.InvariantCulture;
        Launch.UserSID = SystemInformation.GetUserSessionId();
        Launch.IsAutorun = false;
        ClassSetting.Current = null;  // the launcher's own settings are the first loaded, as in the program
        Launch.cSetting = new ClassSetting();
        Assert.False(Launch.cSetting.LoadRobotSetting().YesError);
        Launch.cLog = new ClassLog();
        File.Delete(ProgramProxy.Setting.FileSetting);
        ProgramProxy.Setting.Initialize();
        Launch.cLaunchScripts = new ClassLaunchScripts();
        Launch.cOrkest = new ClassOrkest();
        Launch.cWork = new ClassWork();
        Launch.cDebugRemoteClient = ClassDebugRemoteClient.Create();
    }

    /// <summary>A local robot in the user's robots folder, as "Add robot" keeps it.</summary>
    public string LocalRobot(string name, int loops = 0)
    {
        string dir = Path.Combine(Paths.PathMyRobotsDocuments, name);
        Directory.CreateDirectory(dir);
        return RobotFile.Greeter(dir, name, loops);
    }

    public void Dispose()
    {
        Launch.cWork?.Stop();
        Launch.cOrkest?.Stop();
        Launch.cDebugRemoteClient?.Stop(false);
        Environment.SetEnvironmentVariable("HOME", _oldHome);
        Paths.ReInitialize("");
        Restore(Paths.FileRobotSetting, _oldSetting);
        Restore(ProgramProxy.Setting.FileSetting, _oldProxy);
        ProgramProxy.Setting.Initialize();
        ClassSetting.Current = _oldCurrent;
        ClassGlobal.SerialKey = _oldKey;
        try { Directory.Delete(Home, true); } catch { }
    }

    private static void Restore(string file, string text)
    {
        if (text == null)
            File.Delete(file);
        else
            File.WriteAllText(file, text);
    }

    // ---- the user's hands on the windows ----

    public static void Click(Interactive control) =>
        control.RaiseEvent(new RoutedEventArgs(control is MenuItem ? MenuItem.ClickEvent : Button.ClickEvent));

    /// <summary>Runs the dispatcher until <paramref name="done"/> holds; false after the timeout.</summary>
    public static async Task<bool> Until(Func<bool> done, int timeoutMs = 15000)
    {
        var end = DateTime.Now.AddMilliseconds(timeoutMs);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(20);
        }
        return true;
    }

    /// <summary>The dialog (a message box or a window) the owner shows, once it is open.</summary>
    public static async Task<Window> Dialog(Window owner, int timeoutMs = 15000)
    {
        Assert.True(await Until(() => owner.OwnedWindows.Count > 0, timeoutMs), "no dialog opened");
        var dialog = owner.OwnedWindows[^1];
        await Until(() => Texts(dialog).Any(), 2000);
        return dialog;
    }

    /// <summary>The texts a window shows.</summary>
    public static List<string> Texts(Window window)
    {
        window.UpdateLayout();
        return window.GetVisualDescendants().Select(v => v switch { TextBlock t => t.Text, TextBox b => b.Text, _ => null })
            .Where(t => !string.IsNullOrEmpty(t)).ToList();
    }

    /// <summary>Presses the button of <paramref name="window"/> whose caption is <paramref name="caption"/>.</summary>
    public static void Press(Window window, string caption)
    {
        window.UpdateLayout();
        var button = window.GetVisualDescendants().OfType<Button>().First(b => b.Content as string == caption
            || b.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == caption));
        // a message box's buttons run their command, as a click does
        if (button.Command != null)
            button.Command.Execute(button.CommandParameter);
        else
            Click(button);
    }

    /// <summary>The message a message box shows, after it is closed with <paramref name="answer"/>.</summary>
    public static async Task<string> Answer(Window owner, string answer = "OK")
    {
        var box = await Dialog(owner);
        await Until(() => Texts(box).Any(t => t != answer), 5000);
        string text = string.Join("\n", Texts(box));
        Press(box, answer);
        Assert.True(await Until(() => !owner.OwnedWindows.Contains(box)), "the message stayed open");
        return text;
    }
}
