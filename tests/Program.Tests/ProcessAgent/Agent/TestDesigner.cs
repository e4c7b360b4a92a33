using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Program.Tests.Agent;

/// <summary>
/// The Designer's side of the agent link, as DiagramDesigner's Server/TcpServer speaks it: it listens on
/// 127.0.0.1, takes one agent, sends it commands as UTF-8 XML (with a byte order mark) ended by
/// "###", and splits what the agent sends into whole XML elements.
/// </summary>
public sealed class TestDesigner : IDisposable
{
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    private readonly BlockingCollection<string> _received = new BlockingCollection<string>();
    private TcpClient _client;
    private readonly ManualResetEventSlim _connected = new ManualResetEventSlim();

    public TestDesigner()
    {
        _listener.Start();
        _listener.AcceptTcpClientAsync().ContinueWith(t =>
        {
            if (t.Status != TaskStatus.RanToCompletion) return;
            _client = t.Result;
            _connected.Set();
            new Thread(Read) { IsBackground = true }.Start();
        });
    }

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public bool WaitConnected(int ms) => _connected.Wait(ms);

    public void Send(string xml)
    {
        var bytes = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(xml + "###")).ToArray();
        _client.GetStream().Write(bytes);
    }

    /// <summary>The next message from the agent that satisfies match, skipping the others; null on timeout.</summary>
    public string WaitFor(Func<string, bool> match, int ms = 20000)
    {
        var end = DateTime.UtcNow.AddMilliseconds(ms);
        while (DateTime.UtcNow < end)
        {
            if (_received.TryTake(out var message, 100) && match(message)) return message;
        }
        return null;
    }

    private void Read()
    {
        var buffer = new byte[65536];
        var text = new StringBuilder();
        try
        {
            var stream = _client.GetStream();
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                text.Append(Encoding.UTF8.GetString(buffer, 0, n));
                string element;
                while ((element = TakeElement(text)) != null) _received.Add(element);
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
    }

    /// <summary>Cuts the first whole element out of text, or null when none is complete yet.</summary>
    private static string TakeElement(StringBuilder text)
    {
        string s = text.ToString();
        int start = s.IndexOf('<');
        if (start < 0) return null;
        int depth = 0, i = start;
        while (i < s.Length)
        {
            int open = s.IndexOf('<', i);
            if (open < 0) return null;
            int close = s.IndexOf('>', open);
            if (close < 0) return null;
            string tag = s.Substring(open, close - open + 1);
            if (tag.StartsWith("<?")) { i = close + 1; if (depth == 0) start = i; continue; }
            if (tag.StartsWith("</")) depth--;
            else if (!tag.EndsWith("/>")) depth++;
            i = close + 1;
            if (depth == 0)
            {
                text.Remove(0, i);
                return s.Substring(start, i - start);
            }
        }
        return null;
    }

    public void Dispose()
    {
        _client?.Close();
        _listener.Stop();
        _received.Dispose();
    }
}
