using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using DiagramDesigner.Server;
using Program.Tests.Agent;
using ProcessAgent;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The agent of this test process (AgentFixture, joined to its TestDesigner) put behind the
/// Designer's own TCP server: what the Designer sends reaches the agent and what the agent sends
/// reaches the Designer. A run the Designer starts is begun past the licence check
/// (AgentFixture.RunPastTheGate), as the agent's tests begin theirs; the program the server starts
/// for its agent is a sleeping process here.
/// </summary>
internal sealed class AgentBehindDesigner : IDisposable
{
    private const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;
    private readonly AgentFixture agent;
    private readonly TcpClient client = new TcpClient();
    private readonly string agentProgram, agentArguments;
    private volatile bool stopped;
    private Thread toDesigner;

    /// <summary>The commands the Designer sent, as XML.</summary>
    public List<string> Sent { get; } = new List<string>();

    public AgentBehindDesigner(AgentFixture agent)
    {
        this.agent = agent;
        // what the agent sent in earlier tests is not for this Designer
        while (agent.Designer.WaitFor(_ => true, 200) != null) { }
        var server = TcpServer.Instance;
        var process = (Process)typeof(TcpServer).GetField("clientApp", Flags)!.GetValue(server)!;
        (agentProgram, agentArguments) = (process.StartInfo.FileName, process.StartInfo.Arguments);
        (process.StartInfo.FileName, process.StartInfo.Arguments) = ("sleep", "600");
        var port = (int)typeof(TcpServer).GetField("port", Flags)!.GetValue(server)!;
        new Thread(() => Link(port)) { IsBackground = true }.Start();
    }

    private void Link(int port)
    {
        // joins once the Designer listens (after it has built the robot)
        while (!stopped)
        {
            try { client.Connect(IPAddress.Loopback, port); break; }
            catch (SocketException) { Thread.Sleep(100); }
        }
        if (stopped) return;
        (toDesigner = new Thread(ToDesigner) { IsBackground = true }).Start();
        var buffer = new byte[65536];
        var text = new StringBuilder();
        try
        {
            var stream = client.GetStream();
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                int end;
                while ((end = text.ToString().IndexOf("###", StringComparison.Ordinal)) >= 0)
                {
                    var xml = text.ToString(0, end).Trim('\uFEFF', ' ', '\r', '\n');
                    text.Remove(0, end + 3);
                    ToAgent(xml);
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    private void ToAgent(string xml)
    {
        lock (Sent) Sent.Add(xml);
        var command = XElement.Parse(xml);
        var file = (string)command.Attribute("CommandString");
        var mode = (RunModeEnum)(int)command.Attribute("CurrentRunMode")!;
        if (!string.IsNullOrEmpty(file) && mode is RunModeEnum.CR_RUN or RunModeEnum.CR_RUNDEBUG or RunModeEnum.CR_RUNSTEPINTO or RunModeEnum.CR_RUNSTEPOVER)
        {
            var breakpoints = command.Descendants("breakpoint").Select(b => (string)b.Attribute("BlockID")).ToArray();
            agent.RunPastTheGate(file, mode, breakpoints);
        }
        else
            agent.Designer.Send(xml);
    }

    private void ToDesigner()
    {
        while (!stopped)
        {
            agent.Designer.WaitFor(message =>
            {
                try { client.GetStream().Write(Encoding.UTF8.GetBytes(message)); }
                catch (Exception) { stopped = true; }
                return stopped;
            }, 500);
        }
    }

    public void Dispose()
    {
        // the Designer ends the session first (a link it loses would be waited for again)
        ProjectTests.RunUntil(() => !TcpServer.Instance.ActiveClient);
        // and the agent's run has ended (its end settles the orchestrator's job state that the
        // agent's next test begins from)
        agent.WaitRunEnded(10000);
        stopped = true;
        // the link takes no message of the agent's next test
        toDesigner?.Join(2000);
        client.Close();
        var process = (Process)typeof(TcpServer).GetField("clientApp", Flags)!.GetValue(TcpServer.Instance)!;
        (process.StartInfo.FileName, process.StartInfo.Arguments) = (agentProgram, agentArguments);
    }
}
