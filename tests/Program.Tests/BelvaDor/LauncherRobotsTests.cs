using System.Diagnostics;
using System.Reflection;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using BelvaDor;
using BelvaDor.Properties;
using BelvaDor.Views;
using MainHelpers;
using Newtonsoft.Json.Linq;
using ProcessAgent;
using Program.Tests.Agent;
using Xunit;
using static Program.Tests.Launcher.Launcher;
using Launch = BelvaDor.Program;

namespace Program.Tests.Launcher;

/// <summary>
/// The robot list of the launcher (WindowScripts) and its robots run through the agent: local,
/// remote and orchestrator robots; the input parameters asked before a launch; pause, resume and
/// stop over the agent's pipe; the output parameters shown after the run. The agent is the one of
/// AgentFixture (in this process, past its licence gate) or process-agent beside the test.
/// </summary>
[Collection("process-agent")]
public class LauncherRobotsTests
{
    private readonly AgentFixture agent;

    public LauncherRobotsTests(AgentFixture agent) => this.agent = agent;

    private static WindowScripts OpenList()
    {
        var w = new WindowScripts();
        w.Show();
        return w;
    }

    private static void Invoke(WindowScripts w, string method, string file) =>
        typeof(WindowScripts).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w, new object[] { file });

    private static string[] Names(WindowScripts w) => w.Items.Select(i => i.Name).ToArray();

    private static async Task<OrchestratorServer.Orchestrator> Orchestrator(string folder, string robotFile)
    {
        int port = Program.Tests.RequestConstructor.EchoServer.FreePort();
        File.WriteAllText(Path.Combine(folder, "robots.json"), "[{\"guid\":\"robot-1\"}]");
        File.WriteAllText(Path.Combine(folder, "processes.json"),
            "[{\"id\":\"1\",\"guid\":\"proc-1\",\"name\":\"Invoices\",\"process_type\":\"0\",\"process_version_id\":\"2\"}]");
        File.WriteAllText(Path.Combine(folder, "processVersions.json"),
            "[{\"id\":\"2\",\"guid\":\"ver-2\",\"process_id\":\"1\",\"name\":\"v2\",\"process_file\":\"" + Convert.ToBase64String(File.ReadAllBytes(robotFile)) + "\"}]");
        var server = new OrchestratorServer.Orchestrator(port, folder);
        await server.StartAsync();
        Launch.cSetting.SetString64("OrkestrServer", "http://127.0.0.1:" + port);
        Launch.cSetting.SetString64("OrkestrRobotId", "robot-1");
        return server;
    }

    [AvaloniaFact]
    public async Task RobotList_ShowsLocalRemoteAndOrchestratorRobots_AddedAndDeletedAsTheUserDoes()
    {
        using var launcher = new Launcher();
        string outside = Directory.CreateTempSubdirectory("outside").FullName;
        await using var orkest = await Orchestrator(outside, RobotFile.Greeter(outside, "Invoices"));
        Launch.cOrkest.Initialize();
        var w = OpenList();

        Invoke(w, "ImportFileRobot", RobotFile.Greeter(outside, "Local"));
        Invoke(w, "ImportFileRemoteRobot", RobotFile.Greeter(outside, "Shared"));
        Assert.True(await Until(() => Names(w).Length == 3), string.Join(",", Names(w)));
        Assert.Equal(new[] { "Local", "Shared", "Invoices" }, Names(w));
        string local = Path.Combine(Paths.PathMyRobotsDocuments, "Local", "Local.robot");
        Assert.Equal(local, w.Items[0].FileName);
        var saved = new Helpers.ClassSetting();
        saved.LoadRobotSetting();
        Assert.Equal(Path.Combine(outside, "Shared.robot"), saved.GetString("RemoteScripts"));

        // a remote robot loses its entry only, a local one its file; an orchestrator's stays
        w.maindata.SelectedItem = w.Items[1];
        w.maintool_deleterobot_Click(null, null);
        Assert.Contains("Delete the robot \"Shared\"?", await Answer(w, "Yes"));
        Assert.True(await Until(() => Names(w).SequenceEqual(new[] { "Local", "Invoices" })));
        Assert.True(File.Exists(Path.Combine(outside, "Shared.robot")));

        w.maindata.SelectedItem = w.Items[1];
        w.maintool_deleterobot_Click(null, null);
        Assert.Contains(Resources.DontDeleteOrkestProcess, await Answer(w));

        w.maindata.SelectedItem = w.Items[0];
        w.maintool_deleterobot_Click(null, null);
        await Answer(w, "Yes");
        Assert.True(await Until(() => Names(w).SequenceEqual(new[] { "Invoices" })));
        Assert.False(File.Exists(local));
        w.Close();
        Directory.Delete(outside, true);
    }

    [AvaloniaFact]
    public async Task LaunchOrchestratorProcess_FetchesItsVersion_AsksForItsInputs_AndStartsTheAgentWithThem()
    {
        using var launcher = new Launcher();
        string outside = Directory.CreateTempSubdirectory("outside").FullName;
        await using var orkest = await Orchestrator(outside, RobotFile.Greeter(outside, "Invoices"));
        Launch.cOrkest.Initialize();
        var w = OpenList();
        Assert.True(await Until(() => Names(w).Contains("Invoices")));
        var item = w.Items.Single(i => i.Name == "Invoices");
        Assert.False(File.Exists(item.FileName));

        w.maindata.SelectedItem = item;
        w.but_control_Click(null, null);
        await Answer(w, "Yes");
        var dialog = (WindowInParams)await Dialog(w);
        Assert.True(await Until(() => Texts(dialog).Contains("Greets the name it is given.")));
        dialog.Items.Single(p => p.Name == "Name").Value = "World";
        Press(dialog, Resources.OK);

        RobotItem robot = null;
        Assert.True(await Until(() => (robot = Launch.cWork.GetRobot(item.FileName)) != null));
        Assert.True(File.Exists(item.FileName), "the production version was not fetched");
        Assert.Equal("World", (string)JObject.Parse(File.ReadAllText(robot.FileRobotArguments))["In"]["Name"]);

        // abort ends the agent's process
        robot.Stop(true);
        Assert.True(SpinWait.SpinUntil(() => { try { using var p = Process.GetProcessById(robot.PID); return p.HasExited; } catch (ArgumentException) { return true; } }, 10000));
        w.Close();
        Directory.Delete(outside, true);
    }

    [Fact]
    public void RunningRobot_PausedResumedAndStopped_OverTheAgentsPipe()
    {
        using var launcher = new Launcher();
        string robotFile = launcher.LocalRobot("Looping", 200);
        agent.RunPastTheGate(robotFile, RunModeEnum.CR_RUN);
        Assert.NotNull(agent.Designer.WaitFor(m => m.StartsWith("<State") && m.Contains("CurrentBlockID") && agent.OfTheRun(m)));
        try
        {
            // the agent of this robot is this process: its pipe is PipeProcessAgent{pid}{uid}
            var robot = new RobotItem(Process.GetCurrentProcess(), robotFile, "");
            Assert.True(robot.IsRun);

            robot.Pause();
            Assert.True(SpinWait.SpinUntil(() => robot.IsPause, 15000), "not paused: " + ProcessAgent.App.cScript.RunMode);
            robot.Start();
            Assert.True(SpinWait.SpinUntil(() => robot.IsRun, 15000), "not resumed: " + ProcessAgent.App.cScript.RunMode + agent.LogTail("GetRunMode"));
            robot.Stop(false);
            Assert.True(agent.WaitRunEnded(10000), agent.LogTail());
        }
        finally
        {
            ProcessAgent.App.cScript.Stop(null);
            agent.WaitRunEnded(10000);
        }
        Assert.Equal(RunModeEnum.CR_STOP, ProcessAgent.App.cScript.RunMode);
    }

    [AvaloniaFact]
    public async Task FinishedRobot_ItsOutputParametersAreShown()
    {
        using var launcher = new Launcher();
        string robotFile = launcher.LocalRobot("Greeter");
        var properties = ClassPropertiesObject.GetProperties(robotFile, out _);
        properties.InParams[0].Value = "World";
        string arguments = ClassPropertiesObject.SaveArguments(properties);
        ProcessAgent.ClassStartMode.RobotArguments = arguments;
        try
        {
            agent.RunPastTheGate(robotFile, RunModeEnum.CR_RUN);
            Assert.True(agent.WaitRunEnded(20000), agent.LogTail());
        }
        finally
        {
            ProcessAgent.ClassStartMode.RobotArguments = "";
        }

        WindowOutParams shown = null;
        using var opened = Window.WindowOpenedEvent.AddClassHandler<WindowOutParams>((window, _) => shown = window);
        using var ended = Process.Start("true");
        ended.WaitForExit();
        Launch.cWork.AddRobot(new RobotItem(ended, robotFile, arguments));
        Launch.cWork.Start();

        Assert.True(await Until(() => shown != null), "no output parameters shown");
        Assert.Equal("Output parameters - Greeter", shown.Title);
        Assert.Contains("Greeting", Texts(shown));
        Assert.Contains("Hello, World", Texts(shown));
        shown.Close();
    }
}
