using System.Reflection;
using ProcessAgent;
using ProcessAgent.FileRobot;
using Xunit;

namespace Program.Tests.Agent;

[CollectionDefinition("process-agent", DisableParallelization = true)]
public class AgentCollection : ICollectionFixture<AgentFixture>
{
}

/// <summary>
/// One agent in this process, started as process-agent -connect 127.0.0.1 -port N starts (App.Start
/// in the connect-designer mode), joined to a TestDesigner, with its data under a temp folder.
/// </summary>
public sealed class AgentFixture : IDisposable
{
    private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly string _oldDirectory = Environment.CurrentDirectory;
    public string Folder { get; } = Directory.CreateTempSubdirectory("agent").FullName;
    public TestDesigner Designer { get; } = new TestDesigner();
    private ClassFileRobotBase runRobot;

    public AgentFixture()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        MainHelpers.Paths.ReInitialize("");
        Helpers.ClassSetting.Current = null;
        ClassStartMode.ServerAddr = "127.0.0.1";
        ClassStartMode.ServerPort = Designer.Port;
        App.Start();
        Assert.True(Designer.WaitConnected(20000), "the agent did not join the designer");
    }

    /// <summary>
    /// Starts a run of the robot as ClassScript.RunThreadScript does once the licence checks are
    /// passed: breakpoints, the generated script, its references, the run mode, the script thread.
    /// </summary>
    public void RunPastTheGate(string robotFile, RunModeEnum mode, params string[] breakpoints)
    {
        var script = App.cScript;
        var type = typeof(ClassScript);
        const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        var command = new Command
        {
            RunMode = mode,
            CommandString = robotFile,
            Breakpoints = new BlockBreakpoints { Breakpoint = breakpoints.Select(b => new BlockBreakpoint { BlockID = b }).ToArray() },
        };
        App.cData.ThisCommand = command;
        script.SetBreakpoints(command);
        var robot = runRobot = ClassFileRobotBase.GeneratePS(robotFile, false);
        Assert.False(robot.PSFileName.StartsWith("ERROR"), robot.PSFileName);
        type.GetField("cRobot", flags).SetValue(script, robot);
        var args = new object[] { File.ReadAllText(robot.PSFileName) };
        type.GetMethod("RefactoringCode", flags).Invoke(script, args);
        string code = ((string)args[0]).Replace("{AddReferences}",
            (string)type.GetMethod("AddReferences", flags).Invoke(script, new object[] { Path.GetDirectoryName(robot.PSFileName), robot }));
        script.CurrentState = new ScriptState();
        script.RunMode = mode;
        var run = type.GetMethod("ThreadScriptProcessed", flags);
        var thread = new Thread(o => run.Invoke(script, new[] { o })) { IsBackground = true };
        type.GetField("ThreadScript", flags).SetValue(script, thread);
        thread.Start(code);
    }

    /// <summary>
    /// True for a message naming a block of the robot RunPastTheGate began last. What the runs of
    /// earlier tests sent waits on the link before the messages of this run: a test's first wait on
    /// its run skips them by this, and its later waits come after that.
    /// </summary>
    public bool OfTheRun(string message) => runRobot.Diagrams.SelectMany(d => d.Blocks).Any(b => message.Contains(b.block_native_id) || message.Contains(b.block_id));

    /// <summary>
    /// True once the run's script thread has ended and closed its runspace (ClassScript.ThreadScriptFinally
    /// lets the run count as ended before that, and a run started then has its runspace closed by it).
    /// </summary>
    public bool WaitRunEnded(int ms) => SpinWait.SpinUntil(() => App.cScript.GetStatusForRunScript() != "{wait}"
        && typeof(ClassScript).GetField("ThisRunspace", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(App.cScript) == null, ms);

    /// <summary>The end of the agent's newest log, for failure messages.</summary>
    public string LogTail(string without = null)
    {
        var file = new DirectoryInfo(MainHelpers.Paths.PathLog).GetFiles("*.log", SearchOption.AllDirectories).OrderBy(f => f.LastWriteTimeUtc).LastOrDefault();
        if (file == null) return "";
        using var reader = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        string text = reader.ReadToEnd();
        if (without != null) text = string.Join("\n", text.Split('\n').Where(l => !l.Contains(without)));
        return text.Length > 3000 ? text.Substring(text.Length - 3000) : text;
    }

    public void Dispose()
    {
        // The work threads end first: an agent whose designer goes away leaves the process.
        App.cWork.Stop();
        Thread.Sleep(300);
        App.StopGlobalHook();
        App.cOrkest.Stop();
        ProcessAgent.AutomationHelpers.ChromeDriver.ThisClient?.Stop();
        Designer.Dispose();
        // A run moves the process's current directory next to its script (ClassScript).
        Environment.CurrentDirectory = _oldDirectory;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
        MainHelpers.Paths.ReInitialize("");
        Helpers.ClassSetting.Current = null;
        try { Directory.Delete(Folder, true); } catch { }
    }
}
