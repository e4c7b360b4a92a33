using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using OrchestratorServer;
using SkiaSharp;
using Xunit;

namespace Program.Tests.LorbeBexTests;

/// <summary>
/// The console robot host's jobs, typed at the program as a user does, with the licence server's
/// and the orchestrator's stand-ins and a debug server played by the test.
/// </summary>
public class LorbeBexTests
{
    [Fact]
    public void StartsWithTheMainMenuAndExits()
    {
        using var console = new LorbeBexConsole();
        string menu = console.WaitFor("Enter a menu item: ");
        Assert.Contains("Main Menu", menu);
        Assert.Contains("1. Registration (Registration required)", menu);
        Assert.Contains("2. Orchestrator Settings (Not connected)", menu);
        Assert.Contains("3. Remote Debugging Settings (Not connected)", menu);

        // "/" leads back to the main menu from anywhere; 0 there ends the program.
        console.Type("2");
        console.WaitFor("Orchestrator Settings");
        console.Type("/");
        console.WaitFor("Main Menu");
        console.Type("0");
        Assert.True(console.Process.WaitForExit(15000));
        Assert.Equal(0, console.Process.ExitCode);
        Assert.Contains("LorbeBex Exit", File.ReadAllText(Directory.GetFiles(Path.Combine(console.DataRoot, "LorbeBex", "log"), "*.log", SearchOption.AllDirectories).Single()));
    }

    [Fact]
    public async Task OrchestratorHeartbeatsShowTheConnection()
    {
        string robot = Guid.NewGuid().ToString();
        string data = Directory.CreateTempSubdirectory("orchestrator").FullName;
        File.WriteAllText(Path.Combine(data, "robots.json"), new JsonArray(new JsonObject { ["guid"] = robot, ["name"] = "console" }).ToJsonString());
        int port = LorbeBexConsole.FreePort();
        await using var server = new Orchestrator(port, data);
        await server.StartAsync();
        using var console = new LorbeBexConsole();

        console.WaitFor("Enter a menu item: ");
        console.Type("2");
        console.WaitFor("Current status: Not connected");
        console.Type("2");
        console.WaitFor("Enter the orchestrator server: ");
        console.Type($"http://127.0.0.1:{port}");
        console.Type("3");
        console.WaitFor("Enter the orchestrator robot GUID: ");
        console.Type(robot);
        string page = console.WaitFor("Current status: Successful connection", refresh: true);
        page = console.WaitFor("Enter a menu item: ");
        Assert.Contains($"Current Orchestrator server: http://127.0.0.1:{port}", page);
        Assert.Contains($"Current Orchestrator Robot GUID: {robot}", page);
        Assert.Contains("1. Disconnect", page);

        // The heartbeat reached the orchestrator: the robot is ready on this machine.
        var record = JsonNode.Parse(File.ReadAllText(Path.Combine(data, "robots.json")))[0];
        Assert.Equal("2", (string)record["status"]);
        Assert.Equal(Environment.MachineName, (string)record["machine"]);
        Assert.False(string.IsNullOrEmpty((string)record["lastheartbeatat"]));

        console.Type("1");
        page = console.WaitFor("1. Connect");
        Assert.Contains("Current status: Not connected. Last heartbeat: {\"HeartbeatErrorCode\":0", page);

        // A robot the orchestrator does not know is not connected.
        console.Type("3");
        console.WaitFor("Enter the orchestrator robot GUID: ");
        console.Type(Guid.NewGuid().ToString());
        page = console.WaitFor("\"HeartbeatErrorCode\":101", refresh: true);
        Assert.Contains("Current status: Not connected. Last heartbeat:", page);
        Directory.Delete(data, true);
    }
}
