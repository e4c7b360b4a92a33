using System.Diagnostics;
using Xunit;

namespace Program.Tests.Agent;

/// <summary>
/// bin/process-agent started on a robot file, as a user starts it. It runs alone: an agent's
/// start closes the highlight program and joins the browser host's pipe.
/// </summary>
[Collection("process-agent")]
public class AgentCommandLineTests : IDisposable
{
    private readonly string dir = Directory.CreateTempSubdirectory("agent-cli").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    private static string Bin()
    {
        var folder = new DirectoryInfo(AppContext.BaseDirectory);
        while (folder != null && !File.Exists(Path.Combine(folder.FullName, "Program.slnx"))) folder = folder.Parent;
        return Path.Combine(folder.FullName, "bin");
    }

    [Fact]
    public void RobotFileOnTheCommandLine_IsRefusedWithTheRegisterErrorAndTheAgentEnds()
    {
        var robot = TestRobot.Build(dir, "attended", "1.25", TestRobot.Start(), TestRobot.Step("one", 1), TestRobot.End());
        var start = new ProcessStartInfo(Path.Combine(Bin(), "process-agent")) { UseShellExecute = false };
        start.ArgumentList.Add(robot);
        start.Environment["XDG_CONFIG_HOME"] = dir;
        using var agent = Process.Start(start);
        Assert.True(agent.WaitForExit(60000), "the agent did not end");

        var log = Directory.GetFiles(Path.Combine(dir, "sherpa-rpa-data", "log"), "*.log", SearchOption.AllDirectories).Select(File.ReadAllText).Aggregate("", string.Concat);
        Assert.Contains("StartMode: ModeAttended", log);
        Assert.Contains("<Log>" + ProcessAgent.Properties.Resources.register_ERROR_REGISTER + "</Log>", log);
        Assert.DoesNotContain("<InternalValue>one 1<", log);
    }
}
