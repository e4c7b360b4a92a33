using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using OrchestratorServer;
using ProcessAgent;
using Xunit;

namespace Program.Tests.Agent;

/// <summary>
/// The agent against the orchestrator's stand-in: heartbeats, the job a test queued consumed with
/// its process version, run (an unregistered agent runs the server's jobs), its status and its log
/// line sent back.
/// </summary>
[Collection("process-agent")]
public class AgentOrchestratorTests : IDisposable
{
    private readonly AgentFixture agent;
    private readonly string data = Directory.CreateTempSubdirectory("orchestrator").FullName;
    private readonly string dir = Directory.CreateTempSubdirectory("robots").FullName;

    public AgentOrchestratorTests(AgentFixture agent) => this.agent = agent;

    public void Dispose()
    {
        App.cOrkest.Stop();
        App.cSetting.SetString64("OrkestrServer", "");
        App.cSetting.SetString64("OrkestrRobotId", "");
        App.cScript.Stop(null);
        agent.WaitRunEnded(10000);
        Directory.Delete(dir, true);
        Directory.Delete(data, true);
    }

    /// <summary>A data file of the stand-in; empty while it is missing or being written.</summary>
    private JsonArray Read(string name)
    {
        try { return (JsonArray)JsonNode.Parse(File.ReadAllText(Path.Combine(data, name + ".json"))); }
        catch (Exception e) when (e is IOException || e is System.Text.Json.JsonException) { return new JsonArray(); }
    }

    [Fact]
    public async Task QueuedJob_IsConsumedRunAndReportedWithItsStatusAndLog()
    {
        var robot = TestRobot.Build(dir, "job", "1.25", TestRobot.Start(), TestRobot.Step("one", 1), TestRobot.LogToOrchestrator("hello from the job"), TestRobot.End());
        File.WriteAllText(Path.Combine(data, "robots.json"), "[{\"guid\":\"robot-1\",\"name\":\"test robot\"}]");
        File.WriteAllText(Path.Combine(data, "processes.json"), "[{\"guid\":\"process-1\",\"id\":\"1\",\"name\":\"Test process\",\"process_version_id\":\"11\"}]");
        File.WriteAllText(Path.Combine(data, "processVersions.json"),
            "[{\"guid\":\"version-1\",\"id\":\"11\",\"process_id\":\"1\",\"name\":\"v1\",\"process_file\":\"" + Convert.ToBase64String(File.ReadAllBytes(robot)) + "\"}]");

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var requests = new List<string>();
        await using var server = new Orchestrator(port, data) { Trace = line => { lock (requests) requests.Add(line); } };
        await server.StartAsync();

        // The job is queued by the test, as a user queues it on the orchestrator.
        using (var http = new HttpClient())
        {
            var answer = await http.PostAsync($"http://127.0.0.1:{port}/api/job/create",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["RobotGUID"] = "robot-1", ["ProcessGUID"] = "process-1" }));
            answer.EnsureSuccessStatusCode();
        }

        App.cSetting.SetString64("OrkestrServer", $"http://127.0.0.1:{port}");
        App.cSetting.SetString64("OrkestrRobotId", "robot-1");
        // As an agent started with these settings: the fixture's start found no orchestrator, and
        // a started agent takes a job only while it has none (the other tests ran robots).
        App.cOrkest.WorkOrkest = true;
        App.cOrkest.JobStatuses = JobStatusesEnum.Stopped;
        App.cOrkest.Initialize();

        Assert.True(SpinWait.SpinUntil(() => Read("jobs").OfType<JsonObject>().Any(j => (int?)j["status"] == (int)JobStatusesEnum.Success), 60000),
            "job statuses: " + Read("jobs").ToJsonString() + "\n" + agent.LogTail());
        var job = Read("jobs").OfType<JsonObject>().Single();
        Assert.Equal("version-1", (string)job["process_version_guid"]);
        var log = Read("logs").OfType<JsonObject>().Single(l => (string)l["message"] == "hello from the job");
        Assert.Equal((string)job["guid"], (string)log["job_guid"]);
        lock (requests)
        {
            Assert.Contains(requests, r => r.Contains("/api/robot/heartbeat"));
            Assert.Contains(requests, r => r.Contains("/api/robot/consumeNextJob"));
        }
    }
}
