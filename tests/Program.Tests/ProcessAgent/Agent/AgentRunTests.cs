using System.Xml.Linq;
using ProcessAgent;
using Xunit;

namespace Program.Tests.Agent;

/// <summary>
/// The agent driven by the Designer over TCP: runs refused by the licence check, and robots run
/// past it in both file formats, paused at breakpoints, stepped, asked a PowerShell command and
/// stopped.
/// </summary>
[Collection("process-agent")]
public class AgentRunTests : IDisposable
{
    private readonly AgentFixture agent;
    private readonly string dir = Directory.CreateTempSubdirectory("robots").FullName;

    public AgentRunTests(AgentFixture agent) => this.agent = agent;

    public void Dispose()
    {
        App.cScript.Stop(null);
        agent.WaitRunEnded(10000);
        Directory.Delete(dir, true);
    }

    private static bool IsState(string xml, string mode) => xml.StartsWith("<State") && XElement.Parse(xml).Attribute("CurrentRunMode")?.Value == mode;

    private static bool IsInfo(string xml, string name, string value) =>
        xml.StartsWith("<info") && XElement.Parse(xml).Element("InternalName")?.Value == name && XElement.Parse(xml).Element("InternalValue")?.Value.Trim() == value;

    private static string Guid(TestRobot.Block block) => block.Id;

    [Fact]
    public void RunFromTheDesigner_IsRefusedWithTheRegisterErrorWhileUnregistered()
    {
        var robot = TestRobot.Build(dir, "refused", "1.25", TestRobot.Start(), TestRobot.Step("one", 1), TestRobot.End());
        agent.Designer.Send($"<Command CurrentRunMode=\"1\" CommandString=\"{robot}\" />");
        // the refusal reports the idle mode with its log, unlike a log line an earlier run left
        var state = agent.Designer.WaitFor(m => IsState(m, "0") && m.Contains("<Log>"));
        Assert.NotNull(state);
        Assert.Equal(ProcessAgent.Properties.Resources.register_ERROR_REGISTER, XElement.Parse(state).Element("Log").Value);
        Assert.True(agent.WaitRunEnded(5000));
    }

    [Fact]
    public void CommandWhoseDelimiterIsSplitBetweenPackets_IsStillRead()
    {
        var robot = TestRobot.Build(dir, "split", "1.25", TestRobot.Start(), TestRobot.Step("one", 1), TestRobot.End());
        App.cClient.ReadData($"<Command CurrentRunMode=\"1\" CommandString=\"{robot}\" />#");
        App.cClient.ReadData("##");
        Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "0") && m.Contains("<Log>")));
        Assert.True(agent.WaitRunEnded(5000));
    }

    [Fact]
    public void Run125_BlocksReportBackInOrderAndTheRunEnds()
    {
        var robot = TestRobot.Build(dir, "run125", "1.25", TestRobot.Start(), TestRobot.Step("one", 1), TestRobot.Step("two", 10), TestRobot.End());
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUN);
        Assert.NotNull(agent.Designer.WaitFor(m => IsInfo(m, "Log", "one 1") && agent.OfTheRun(m)));
        Assert.NotNull(agent.Designer.WaitFor(m => IsInfo(m, "Log", "two 11")));
        Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "3")));
        Assert.True(agent.WaitRunEnded(10000));
        Assert.Equal("Success", App.cScript.GetStatusForRunScript());
    }

    [Theory]
    [InlineData("1.25")]
    [InlineData("1.00")]
    public void GlobalVariableWithAnApostropheInItsDefault_KeepsItsValue(string version)
    {
        var say = new TestRobot.Block("MyLog", "say", "function MyLog{{{block_id}}} {\n __Info \"{{{block_id}}}\" \"Log\" \"$($script:who)\";\n return \"{{{connectorBottom}}}\";\n}");
        var robot = TestRobot.Build(dir, "apostrophe", version, TestRobot.Start(), say, TestRobot.End());
        using (var zip = System.IO.Compression.ZipFile.Open(robot, System.IO.Compression.ZipArchiveMode.Update))
        {
            var entry = zip.GetEntry("Main.process");
            string diagram;
            using (var reader = new StreamReader(entry.Open())) diagram = reader.ReadToEnd();
            entry.Delete();
            using var writer = new StreamWriter(zip.CreateEntry("Main.process").Open());
            writer.Write(diagram.Replace("</Properties>", "<DiagramProperty Name=\"who\" Type=\"String\" DefaultValue=\"O'Neil\" IsGlobal=\"True\" /></Properties>"));
        }
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUN);
        Assert.NotNull(agent.Designer.WaitFor(m => IsInfo(m, "Log", "O'Neil") && agent.OfTheRun(m)));
        Assert.True(agent.WaitRunEnded(10000));
    }

    [Fact]
    public void Debug100_PausesAtTheBreakpointWithTheVariables_StepsIntoTheNextBlock_AndStops()
    {
        var two = TestRobot.Step("two", 10);
        var end = TestRobot.End();
        var robot = TestRobot.Build(dir, "debug100", "1.00", TestRobot.Start(), TestRobot.Step("one", 1), two, end);
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUNDEBUG, Guid(two));

        var paused = agent.Designer.WaitFor(m => IsState(m, "2") && agent.OfTheRun(m));
        Assert.NotNull(paused);
        var state = XElement.Parse(paused);
        Assert.Equal(Guid(two), state.Attribute("NextBlockID")?.Value);
        Assert.Equal("1", state.Elements("Var").Single(v => v.Attribute("Name")?.Value == "counter").Attribute("Value")?.Value);

        // Step into: block two runs, and the run stands again before the next block.
        agent.Designer.Send("<Command CurrentRunMode=\"5\" />");
        Assert.NotNull(agent.Designer.WaitFor(m => IsInfo(m, "Log", "two 11")));
        var again = agent.Designer.WaitFor(m => IsState(m, "2"));
        Assert.NotNull(again);
        Assert.Equal(Guid(end), XElement.Parse(again).Attribute("NextBlockID")?.Value);

        agent.Designer.Send("<Command CurrentRunMode=\"3\" />");
        Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "3")));
        Assert.True(agent.WaitRunEnded(10000));
    }

    [Fact]
    public void PowerShellCommandFromTheDesignerConsole_RunsInThePausedScript()
    {
        var one = TestRobot.Step("one", 1);
        var robot = TestRobot.Build(dir, "console", "1.25", TestRobot.Start(), one, TestRobot.Step("two", 10), TestRobot.End());
        agent.RunPastTheGate(robot, RunModeEnum.CR_RUNDEBUG, Guid(one));
        // this run's pause before block one, not a pause an earlier test left in the queue
        Assert.NotNull(agent.Designer.WaitFor(m => IsState(m, "2") && XElement.Parse(m).Attribute("NextBlockID")?.Value == Guid(one)));

        // as the Designer's console sends it (Base64 of the UTF-8 text) and reads its answer
        agent.Designer.Send("<Command CurrentRunMode=\"200\" CommandString=\"" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("$script:counter + 41")) + "\" />");
        Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<info") && XElement.Parse(m).Element("InternalName")?.Value == "ExecuteResult"
            && XElement.Parse(m).Elements("PSResult").Any(r => (string)r.Attribute("IsType") == "Info" && System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)r.Attribute("Value"))) == "41")));

        // Back to the run: blocks one and two run to the end.
        agent.Designer.Send("<Command CurrentRunMode=\"4\" />");
        Assert.NotNull(agent.Designer.WaitFor(m => IsInfo(m, "Log", "two 11")));
        Assert.True(agent.WaitRunEnded(10000));
    }
}
