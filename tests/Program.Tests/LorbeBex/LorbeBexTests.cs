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
    public void RegistrationIsRefusedByTheLicenceServer()
    {
        const string key = "ABCD-1234-EFGH-5678-IJKL";
        string url = $"http://127.0.0.1:{LorbeBexConsole.FreePort()}/";
        using var licence = new LicenseServer.LicenseServer(url);
        string home = Directory.CreateTempSubdirectory("lorbebex").FullName;
        try
        {
            using (var console = new LorbeBexConsole($"LicenseServer={url}", home: home))
            {
                console.WaitFor("Enter a menu item: ");
                console.Type("1");
                string page = console.WaitFor("Enter a menu item: ");
                Assert.Contains("Current status: Registration error: ERROR_NONE", page);
                Assert.DoesNotContain("1. Activation", page);

                console.Type("2");
                console.WaitFor("Enter the registration key: ");
                console.Type(key);
                page = console.WaitFor("Enter a menu item: ");
                Assert.Contains("Current status: Registration error: ERROR_NOT_FOUND", page);
                Assert.Contains($"Current registration key: {key}", page);
                Assert.Contains("1. Activation", page);

                // Offline: the request code names the key; the response code typed is refused too.
                console.Type("3");
                string request = console.WaitFor("Enter the response code: ");
                string code = request.Split("Request code: ")[1].Split('\n')[0].Trim();
                Assert.StartsWith(key + "\n", Encoding.UTF8.GetString(Convert.FromBase64String(code)));
                console.Type("RESPONSE-CODE");
                page = console.WaitFor("Enter a menu item: ");
                Assert.Contains("Registration error: ERROR_NOT_FOUND", page);

                // A malformed key is not sent.
                console.Type("2");
                console.WaitFor("Enter the registration key: ");
                console.Type("short key");
                Assert.Contains("Registration error: ERROR_FORMAT", console.WaitFor("Enter a menu item: "));

                // Settings saved later (here the orchestrator's) keep the key.
                console.Type("0");
                console.WaitFor("Main Menu");
                console.Type("2");
                console.WaitFor("Orchestrator Settings");
                console.Type("2");
                console.WaitFor("Enter the orchestrator server: ");
                console.Type($"http://127.0.0.1:{LorbeBexConsole.FreePort()}");
                console.WaitFor("Current Orchestrator server: http://127.0.0.1");
            }

            // The key typed last is kept, and the next start asks the server about it.
            using var again = new LorbeBexConsole(home: home);
            again.WaitFor("Enter a menu item: ");
            again.Type("1");
            string shown = again.WaitFor("Enter a menu item: ");
            Assert.Contains("Current registration key: short key", shown);
            Assert.Contains("Registration error: ERROR_FORMAT", shown);
        }
        finally
        {
            Directory.Delete(home, true);
        }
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
    /// <summary>
    /// The debug server (played here) has the host start and stop the robot program, send a
    /// picture of the screen and keep a robot file.
    /// </summary>
    [Fact]
    public void RemoteDebugServerCommandsTheHost()
    {
        // An installed copy (linked to the build's files) whose robot program (process-agent)
        // tells how it was started.
        string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "lorbebex-" + Guid.NewGuid().ToString("N")));
        string robotArgs = Path.Combine(bin, "robot.args");
        Process xvfb = null;
        try
        {
            Process.Start("cp", ["-al", AppContext.BaseDirectory, bin]).WaitForExit();
            File.Delete(Path.Combine(bin, "process-agent"));
            File.WriteAllText(Path.Combine(bin, "process-agent"), $"#!/bin/sh\necho \"$$ $@\" > '{robotArgs}'\nexec sleep 60\n");
            File.SetUnixFileMode(Path.Combine(bin, "process-agent"), (UnixFileMode)0b111_101_101);

            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 320x240x24") { RedirectStandardOutput = true, RedirectStandardError = true });
            string display = ":" + xvfb.StandardOutput.ReadLine();

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            int robotPort = LorbeBexConsole.FreePort();
            // (a port nothing listens on until the one typed below)
            using var console = new LorbeBexConsole($"DebugRemotePortAssistant={LorbeBexConsole.FreePort()}", binFolder: bin, display: display);

            console.WaitFor("Enter a menu item: ");
            console.Type("3");
            console.WaitFor("Remote Debugging Settings");
            console.WaitFor("Enter a menu item: ");
            console.Type("3");
            console.WaitFor("Port: ");
            console.Type(robotPort.ToString());
            console.Type("1");
            console.WaitFor("Enter the Remote Debugging Server: ");
            console.Type("127.0.0.1");
            console.Type("2");
            console.WaitFor("Enter the BelvaDor Remote Debugging Port: ");
            console.Type(port.ToString());
            using var client = listener.AcceptTcpClient();
            listener.Stop();
            string page = console.WaitFor("Current status: Connected", refresh: true);
            page = console.WaitFor("Enter a menu item: ");
            Assert.Contains("Remote Debugging Server: 127.0.0.1", page);
            Assert.Contains($"BelvaDor Remote Debugging Port: {port}", page);
            Assert.Contains($"Sherpa Robot Remote Debugging Port: {robotPort}", page);
            var stream = client.GetStream();
            void Send(string command) => stream.Write(Encoding.UTF8.GetBytes(command + "###"));

            // A robot file goes into the robots folder; one named outside it is not written.
            Send("SaveRobot~first.robot~" + Convert.ToBase64String(Encoding.UTF8.GetBytes("robot text")) + "|SaveRobot~../../outside.robot~" + Convert.ToBase64String(new byte[] { 1 }));
            string saved = Path.Combine(console.DataRoot, "myrobots", "first", "first.robot");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(saved) && File.ReadAllText(saved) == "robot text", 10000));
            Assert.False(File.Exists(Path.Combine(console.DataRoot, "outside", "outside.robot")));

            Send("ClientStart");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(robotArgs) && File.ReadAllText(robotArgs).EndsWith("\n"), 10000));
            string[] started = File.ReadAllText(robotArgs).Trim().Split(' ', 2);
            Assert.Equal($"-connect 127.0.0.1 -port {robotPort}", started[1]);
            using var robot = Process.GetProcessById(int.Parse(started[0]));

            Send("ClientGetScreen");
            var picture = new MemoryStream();
            var buffer = new byte[65536];
            stream.ReadTimeout = 10000;
            while (picture.Length < 3 || !picture.ToArray()[^3..].SequenceEqual("END"u8.ToArray()))
                picture.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));
            using (var bitmap = SKBitmap.Decode(picture.ToArray()[..^3]))
            {
                Assert.Equal(320, bitmap.Width);
                Assert.Equal(240, bitmap.Height);
            }

            Send("ClientStop");
            Assert.True(robot.WaitForExit(10000));
        }
        finally
        {
            try { xvfb?.Kill(); xvfb?.WaitForExit(5000); } catch { }
            try { Directory.Delete(bin, true); } catch { }
        }
    }
}
