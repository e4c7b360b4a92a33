using System.Collections.Concurrent;
using System.Diagnostics;
using System.Text;
using Helpers;
using NamedPipeWrapper;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Pipes;

/// <summary>
/// The browser's native-messaging host as the browser runs it: the test writes frames on its
/// stdin and reads them on its stdout, as the browser does, and talks to its pipe servers as the
/// agent's ChromeDriver (and the explorer's) does.
/// </summary>
[Collection("process-agent")]
public class ProcessAgentHostTests
{
    private static readonly char Esc = (char)27;

    private sealed class Host : IDisposable
    {
        public Process Process;
        public Stream In => Process.StandardInput.BaseStream;
        public Stream Out => Process.StandardOutput.BaseStream;

        public Host()
        {
            var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "ProcessAgentHostMac"), "chrome-extension://test/")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            Process = Process.Start(info);
        }

        public void Write(string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            In.Write(BitConverter.GetBytes(bytes.Length));
            In.Write(bytes);
            In.Flush();
        }

        public string Read()
        {
            var task = Task.Run(() =>
            {
                var length = new byte[4];
                Out.ReadExactly(length);
                var data = new byte[BitConverter.ToInt32(length)];
                Out.ReadExactly(data);
                return Encoding.UTF8.GetString(data);
            });
            Assert.True(task.Wait(10000), "nothing came from the host");
            return task.Result;
        }

        public void Dispose()
        {
            try { if (!Process.HasExited) { Process.Kill(); Process.WaitForExit(5000); } } catch { }
        }
    }

    private static (NamedPipeClient<string> client, BlockingCollection<string> answers) Connect(string name)
    {
        var answers = new BlockingCollection<string>();
        var client = new NamedPipeClient<string>($"{name}{SystemInformation.GetUserSessionId()}", ".");
        client.ServerMessage += (c, m) => answers.Add(m);
        client.Start();
        Assert.True(client.WaitForConnection(15000), $"no pipe {name}");
        return (client, answers);
    }

    private static string Take(BlockingCollection<string> from) =>
        from.TryTake(out var item, 10000) ? item : throw new TimeoutException("nothing arrived");

    [Fact]
    public void Host_RelaysBetweenBrowserAndAgentPipes()
    {
        // The agent of this test process (its collection's) stays off the host's pipe.
        lock (ProcessAgent.AutomationHelpers.ChromeDriver.InitializeLock) ProcessAgent.AutomationHelpers.ChromeDriver.Reset();
        using var host = new Host();
        host.Write("{\"init\":\"Привет\"}");
        Assert.Equal("Привет", (string)JObject.Parse(host.Read())["init"]);

        var (agent, atAgent) = Connect("ProcessAgentHost");
        var (explorer, atExplorer) = Connect("ProcessAgentExplorerHost");

        // A call goes to the browser without its id prefix; the answer comes back, with its
        // returnId in front, to the pipe that asked, even when another pipe asked in between.
        agent.PushMessage("7" + Esc + "{\"requestId\":\"7\",\"functionCall\":\"GET_readyState\"}");
        Assert.Equal("GET_readyState", (string)JObject.Parse(host.Read())["functionCall"]);
        explorer.PushMessage("8" + Esc + "{\"requestId\":\"8\",\"functionCall\":\"GET_listTabs\"}");
        Assert.Equal("8", (string)JObject.Parse(host.Read())["requestId"]);

        // An answer bigger than a pipe's buffer arrives in pieces on stdin and still whole here.
        var big = new string('x', 300000);
        host.Write($"{{\"returnId\":\"7\",\"data\":\"{big}\"}}");
        host.Write("{\"returnId\":\"8\",\"data\":\"dGFicw==\"}");
        var toAgent = Take(atAgent).Split(Esc);
        Assert.Equal("7", toAgent[0]);
        Assert.Equal(big, (string)JObject.Parse(toAgent[1])["data"]);
        var toExplorer = Take(atExplorer).Split(Esc);
        Assert.Equal("8", toExplorer[0]);
        Assert.Empty(atAgent);

        // A message the browser sends by itself (the extension asking for its scripts) goes to
        // the agent; the window notices stay with the host.
        host.Write("{\"functionCall\":\"RegisterNewlyCreatedWindowId\",\"windowId\":\"1\"}");
        host.Write("{\"requestId\":\"99\",\"returnId\":\"\",\"functionCall\":\"GetScripts\"}");
        var push = Take(atAgent).Split(Esc);
        Assert.Equal("", push[0]);
        Assert.Equal("GetScripts", (string)JObject.Parse(push[1])["functionCall"]);

        // A pipe message without the separator is dropped.
        agent.PushMessage("no separator");
        agent.PushMessage("9" + Esc + "{\"requestId\":\"9\"}");
        Assert.Equal("9", (string)JObject.Parse(host.Read())["requestId"]);

        // The browser closing the channel ends the host.
        agent.Stop();
        explorer.Stop();
        host.In.Close();
        Assert.True(host.Process.WaitForExit(10000));
    }

    [Fact]
    public void WaitCloseProgram_EndsTheRunningProgram()
    {
        // A program of its own name, so that no other process is touched.
        var dir = Directory.CreateTempSubdirectory("waitclose").FullName;
        var name = "wcp" + Guid.NewGuid().ToString("N").Substring(0, 8);
        File.Copy("/bin/sleep", Path.Combine(dir, name));
        File.SetUnixFileMode(Path.Combine(dir, name), UnixFileMode.UserRead | UnixFileMode.UserExecute);
        using var program = Process.Start(Path.Combine(dir, name), "60");
        try
        {
            var wait = typeof(ProcessAgentHostMac.ClassSystem).GetMethod("WaitCloseProgram", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var done = Task.Run(() => wait.Invoke(null, new object[] { Path.Combine(dir, name) }));
            Assert.True(done.Wait(10000));
            Assert.True(program.WaitForExit(5000));
        }
        finally
        {
            try { program.Kill(); } catch { }
            Directory.Delete(dir, true);
        }
    }
}
