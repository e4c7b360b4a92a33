using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Program.Tests.LorbeBexTests;

/// <summary>
/// LorbeBex run as a user runs it: the program from the build folder, its user data in a folder of
/// its own, typed at through its standard input and read from its standard output.
/// </summary>
public sealed class LorbeBexConsole : IDisposable
{
    private readonly Process _process;
    private readonly StringBuilder _output = new StringBuilder();
    private int _mark;
    private readonly bool _ownHome;

    /// <summary>The user's home (HOME); the program's data lies in DataRoot under it.</summary>
    public string Home { get; }
    public string DataRoot => Path.Combine(Home, ".config", "sherpa-rpa-data");

    /// <param name="setting">lines for the [Main] section of the robot settings, or null</param>
    /// <param name="binFolder">where the program lies (the test's build folder unless given)</param>
    /// <param name="display">the X display the program sees, or null</param>
    /// <param name="home">the user's home, kept after the program; a new one (deleted after) if null</param>
    public LorbeBexConsole(string setting = null, string binFolder = null, string display = null, string home = null)
    {
        _ownHome = home == null;
        Home = home ?? Directory.CreateTempSubdirectory("lorbebex").FullName;
        if (setting != null)
        {
            Directory.CreateDirectory(Path.Combine(DataRoot, "setting", "robot"));
            File.WriteAllText(Path.Combine(DataRoot, "setting", "robot", "setting.ini"), "[Main]\n" + setting + "\n");
        }
        var info = new ProcessStartInfo(Path.Combine(binFolder ?? AppContext.BaseDirectory, "LorbeBex"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["HOME"] = Home;
        info.Environment["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
        info.Environment.Remove("DISPLAY");
        if (display != null)
            info.Environment["DISPLAY"] = display;
        _process = Process.Start(info);
        var stdout = _process.StandardOutput;
        Task.Run(() =>
        {
            var buffer = new char[4096];
            int n;
            while ((n = stdout.Read(buffer, 0, buffer.Length)) > 0)
                lock (_output) _output.Append(buffer, 0, n);
        });
    }

    public Process Process => _process;

    public void Type(string line)
    {
        _process.StandardInput.WriteLine(line);
        _process.StandardInput.Flush();
    }

    /// <summary>
    /// Waits for <paramref name="text"/> to show after what was read last, and returns what showed
    /// up to it. With <paramref name="refresh"/> the menu is shown again (an item it has not) while
    /// waiting, as a user looks again at a status.
    /// </summary>
    public string WaitFor(string text, int timeoutMs = 20000, bool refresh = false)
    {
        var watch = Stopwatch.StartNew();
        while (true)
        {
            lock (_output)
            {
                string all = _output.ToString();
                int i = all.IndexOf(text, _mark, StringComparison.Ordinal);
                if (i >= 0)
                {
                    string seen = all.Substring(_mark, i + text.Length - _mark);
                    _mark = i + text.Length;
                    return seen;
                }
                if (watch.ElapsedMilliseconds > timeoutMs)
                    Assert.Fail($"'{text}' did not show. The console shows:\n{all.Substring(Math.Max(0, all.Length - 1500))}");
            }
            if (refresh)
                Type("9");
            Thread.Sleep(refresh ? 500 : 50);
        }
    }

    public string SettingFile => Path.Combine(DataRoot, "setting", "robot", "setting.ini");

    public static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Ends the program if it still runs.</summary>
    public void Dispose()
    {
        try
        {
            if (!_process.HasExited)
            {
                _process.Kill(true);
                _process.WaitForExit(5000);
            }
        }
        catch { }
        if (_ownHome)
            try { Directory.Delete(Home, true); } catch { }
    }
}
