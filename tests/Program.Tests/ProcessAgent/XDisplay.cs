using System.Diagnostics;
using SkiaSharp;
using Xunit;

namespace Program.Tests.Desktop;

/// <summary>
/// The tests that look at the X screen without the agent run alone, so no other test's windows
/// lie over theirs (those with the agent run alone in "process-agent").
/// </summary>
[CollectionDefinition("X display", DisableParallelization = true)]
public class XDisplayCollection
{
}

/// <summary>
/// What the desktop tests share: the X display they run on (.ci/run starts Xvfb and sets
/// DISPLAY), the programs in bin/ at the root, and reading the screen.
/// </summary>
public static class XDisplay
{
    public static void Require() =>
        Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "the desktop tests need an X display (run them under xvfb-run)");

    public static string Bin(string program)
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Program.slnx"))) dir = dir.Parent;
        return Path.Combine(dir!.FullName, "bin", program);
    }

    public static Process Start(string program, params string[] args)
    {
        var info = new ProcessStartInfo(Bin(program)) { UseShellExecute = false };
        foreach (var a in args) info.ArgumentList.Add(a);
        return Process.Start(info)!;
    }

    public static void Stop(Process process)
    {
        try { if (!process.HasExited) process.Kill(); process.WaitForExit(5000); } catch { }
        process.Dispose();
    }

    /// <summary>Polls the screen until <paramref name="check"/> holds on it; false after the timeout.</summary>
    public static bool WaitScreen(Func<SKBitmap, bool> check, int timeoutMs = 30000)
    {
        var sw = Stopwatch.StartNew();
        do
        {
            using (var screen = Helpers.SystemInformation.CaptureScreen())
                if (screen != null && check(screen)) return true;
            Thread.Sleep(100);
        } while (sw.ElapsedMilliseconds < timeoutMs);
        return false;
    }

    public static bool IsColor(SKColor c, SKColor expected, int tolerance = 40) =>
        Math.Abs(c.Red - expected.Red) + Math.Abs(c.Green - expected.Green) + Math.Abs(c.Blue - expected.Blue) <= tolerance;
}
