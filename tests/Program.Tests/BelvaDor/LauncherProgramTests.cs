using System.Diagnostics;
using Xunit;

namespace Program.Tests.Launcher;

/// <summary>
/// The launcher started as a user starts it (BelvaDor beside the test, on the X display), its
/// user data in a home of its own: one instance per session; -autorun and a robot file given on
/// the command line, which go to the agent (process-agent beside it). Its window is on the screen,
/// so it runs with the other tests that use the X display, one at a time.
/// </summary>
[Collection("process-agent")]
public sealed class LauncherProgramTests : IDisposable
{
    private readonly string home = Directory.CreateTempSubdirectory("launcher-user").FullName;
    private readonly List<Process> started = new List<Process>();

    private string DataRoot => Path.Combine(home, ".config", "sherpa-rpa-data");

    public void Dispose()
    {
        foreach (var p in started)
        {
            try { if (!p.HasExited) p.Kill(); p.WaitForExit(5000); } catch { }
            p.Dispose();
        }
        // the agents the launcher started for this user's robots
        foreach (var agent in Process.GetProcessesByName("process-agent"))
        {
            try
            {
                if (File.ReadAllText($"/proc/{agent.Id}/cmdline").Contains(home))
                    agent.Kill();
            }
            catch { }
            agent.Dispose();
        }
        try { Directory.Delete(home, true); } catch { }
    }

    private Process Start(params string[] args)
    {
        Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "the launcher needs an X display (run the tests under xvfb-run)");
        var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "BelvaDor")) { UseShellExecute = false };
        foreach (var a in args) info.ArgumentList.Add(a);
        info.Environment["HOME"] = home;
        info.Environment["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
        var p = Process.Start(info);
        started.Add(p);
        return p;
    }

    /// <summary>True once a log under <paramref name="folder"/> holds <paramref name="text"/>.</summary>
    private static bool LogShows(string folder, string text, int timeoutMs = 30000) => SpinWait.SpinUntil(() =>
        Directory.Exists(folder) && Directory.GetFiles(folder, "*.log", SearchOption.AllDirectories).Any(f =>
        {
            using var reader = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            return reader.ReadToEnd().Contains(text);
        }), timeoutMs);

    [Fact]
    public void Start_OneInstancePerSession_ASecondStartEnds()
    {
        var first = Start();
        Assert.True(LogShows(Path.Combine(DataRoot, "BelvaDor", "log"), "BelvaDor Start"), "the launcher did not start");

        var second = Start();
        Assert.True(second.WaitForExit(20000), "a second launcher kept running");
        Assert.Equal(0, second.ExitCode);
        Assert.False(first.HasExited);
    }

    [Fact]
    public void Autorun_LaunchesTheStartupRobots_AndARobotFileGivenIsLaunchedToo()
    {
        string robots = Path.Combine(home, "Documents", "myrobots", "Greeter");
        Directory.CreateDirectory(robots);
        string startup = RobotFile.Greeter(robots, "Greeter");
        string other = RobotFile.Greeter(home, "Other");
        Directory.CreateDirectory(Path.Combine(DataRoot, "setting", "robot"));
        File.WriteAllText(Path.Combine(DataRoot, "setting", "robot", "setting.ini"), "[Main]\nStartupRobots = Greeter\n");
        // a robot running in another session (another user's) is not waited for: it is its launcher's
        string foreign = Path.Combine(home, "process-agent");
        File.Copy("/bin/sleep", foreign);
        started.Add(Process.Start("setsid", [foreign, "120"]));

        Start("-autorun");
        Assert.True(LogShows(Path.Combine(DataRoot, "log"), "Start robot: " + startup), "the startup robot was not launched");

        var second = Start(other);
        Assert.True(second.WaitForExit(20000));
        Assert.True(LogShows(Path.Combine(DataRoot, "log"), "Start robot: " + other), "the robot file given was not launched");
    }
}
