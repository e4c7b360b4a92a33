using System.Collections.Concurrent;
using System.Text;
using System.Xml.Linq;
using NamedPipeWrapper;
using ProcessAgent;
using Xunit;

namespace Program.Tests.Agent;

/// <summary>
/// The agent's pipe PipeProcessAgent{pid}{uid}, driven as the launcher (BelvaDor) drives it:
/// "Command|base64(json)" messages that pause, resume and stop the running robot and ask its run
/// mode; and a background robot stopped the way StopBackgroundRobot stops it.
/// </summary>
[Collection("process-agent")]
public class AgentPipeTests : IDisposable
{
    private readonly AgentFixture agent;
    private readonly string dir = Directory.CreateTempSubdirectory("robots").FullName;

    public AgentPipeTests(AgentFixture agent) => this.agent = agent;

    public void Dispose()
    {
        App.cScript.Stop(null);
        agent.WaitRunEnded(10000);
        Directory.Delete(dir, true);
    }

    private static string Message(string command) => command + "|" + Convert.ToBase64String(Encoding.UTF8.GetBytes("{}"));

    private static bool IsState(string xml, string mode) => xml.StartsWith("<State") && XElement.Parse(xml).Attribute("CurrentRunMode")?.Value == mode;

    [Fact]
    public void PipeCommands_PauseResumeAndStopTheRunningRobot_AndGetRunModeAnswersIt()
    {
        var robot = TestRobot.Build(dir, "piped", "1.25", TestRobot.Start(), TestRobot.Loop(200), TestRobot.End());
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUN);
        Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<State") && m.Contains("CurrentBlockID") && agent.OfTheRun(m)));

        var answers = new BlockingCollection<string>();
        var client = new NamedPipeClient<string>(App.UniquePipeServerName);
        client.ServerMessage += (_, message) => answers.Add(message);
        client.Start();
        client.WaitForConnection(5000);
        try
        {
            client.PushMessage(Message("PauseRobot"));
            Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "2")));
            client.PushMessage(Message("GetRunMode"));
            Assert.True(answers.TryTake(out var mode, 5000));
            Assert.Equal(((int)RunModeEnum.CR_PAUSE).ToString(), mode);

            client.PushMessage(Message("StartRobot"));
            Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "1")));
            Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<State") && m.Contains("CurrentBlockID") && !m.Contains("CurrentRunMode")));

            client.PushMessage(Message("StopRobot"));
            Assert.True(agent.WaitRunEnded(10000));
            Assert.Equal(RunModeEnum.CR_STOP, App.cScript.RunMode);
        }
        finally
        {
            client.Stop();
        }
    }

    [Fact]
    public void StopBackgroundRobot_StopsTheRobotOfThatProcess()
    {
        var robot = TestRobot.Build(dir, "background", "1.25", TestRobot.Start(), TestRobot.Loop(200), TestRobot.End());
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUN);
        Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<State") && m.Contains("CurrentBlockID") && agent.OfTheRun(m)));
        Assert.Equal("{wait}", App.cScript.GetStatusForRunScript());

        App.helpers.StopBackgroundRobot(App.ThisPID);

        Assert.True(agent.WaitRunEnded(10000));
        Assert.Equal(RunModeEnum.CR_STOP, App.cScript.RunMode);
    }
}
