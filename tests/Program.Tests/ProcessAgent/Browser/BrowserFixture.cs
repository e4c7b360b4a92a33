using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Program.Tests.Browser;

/// <summary>
/// Pages the browser tests open, served on 127.0.0.1 at a port the test picks: a form, a table
/// with links and an image, and the page the form sends to.
/// </summary>
public sealed class TestSite : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public string Root { get; }

    public static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEElEQVR4nGP4z8AARAwQCgAf7gP9i18U1AAAAABJRU5ErkJggg==");

    private const string Form = """
        <html><head><title>Form page</title></head><body>
        <h1 id="head">Order</h1>
        <form action="/result" method="get">
          <label for="q">Name</label> <input id="q" name="q" value="">
          <select name="color"><option value="r">Red</option><option value="g">Green</option><option value="b">Blue</option></select>
          <input type="checkbox" name="gift" value="yes">
          <button id="send" type="submit" class="btn primary">Send</button>
        </form>
        <div style="height:3000px"></div><p id="bottom">Bottom</p>
        </body></html>
        """;

    private const string Table = """
        <html><head><title>Table page</title></head><body>
        <table id="prices"><tr><th>Item</th><th>Price</th></tr>
          <tr><td>Apple</td><td>10</td></tr><tr><td>Pear</td><td>20</td></tr></table>
        <ul><li><a href="/form">to form</a></li><li><a href="/result?q=link">to result</a></li></ul>
        <img id="logo" src="/logo.png"><div style="height:3000px"></div>
        </body></html>
        """;

    private const string Drag = """
        <html><head><title>Drag page</title></head><body style="margin:0">
        <div id="from" style="position:absolute;left:20px;top:20px;width:60px;height:60px;background:red"></div>
        <div id="to" style="position:absolute;left:300px;top:200px;width:80px;height:80px;background:blue"></div>
        <script>
          var dragging = false;
          document.getElementById('from').addEventListener('mousedown', () => dragging = true);
          document.addEventListener('mouseup', e => {
            if (dragging) document.title = 'dropped on ' + document.elementFromPoint(e.clientX, e.clientY).id;
            dragging = false;
          });
        </script></body></html>
        """;

    public TestSite()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Root = $"http://127.0.0.1:{port}";
        listener.Prefixes.Add(Root + "/");
        listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch { return; }
            var request = context.Request;
            var response = context.Response;
            byte[] body;
            string type = "text/html; charset=utf-8";
            switch (request.Url.AbsolutePath)
            {
                case "/form":
                    response.AppendHeader("Set-Cookie", "visit=1; Path=/");
                    body = Encoding.UTF8.GetBytes(Form);
                    break;
                case "/drag":
                    body = Encoding.UTF8.GetBytes(Drag);
                    break;
                case "/table":
                    body = Encoding.UTF8.GetBytes(Table);
                    break;
                case "/result":
                    var q = request.QueryString;
                    body = Encoding.UTF8.GetBytes($"<html><head><title>Result</title></head><body><p id=\"out\">q={WebUtility.HtmlEncode(q["q"])};color={q["color"]};gift={q["gift"]}</p></body></html>");
                    break;
                case "/logo.png":
                    body = Png;
                    type = "image/png";
                    break;
                default:
                    response.StatusCode = 404;
                    body = Array.Empty<byte>();
                    break;
            }
            response.ContentType = type;
            try { await response.OutputStream.WriteAsync(body); response.Close(); } catch { }
        }
    }

    public void Dispose()
    {
        try { listener.Stop(); listener.Close(); } catch { }
    }
}

/// <summary>
/// Debian's chromium, headless, with the agent's extension loaded from bin/extension and its
/// native-messaging host (bin/ProcessAgentHostMac) registered in a fresh profile, as the agent's
/// LaunchBrowser registers it.
/// </summary>
public sealed class TestBrowser : IDisposable
{
    public Process Process { get; }
    public string Profile { get; }

    public TestBrowser(string url)
    {
        Profile = Directory.CreateTempSubdirectory("chromium").FullName;
        var bin = AppContext.BaseDirectory;
        var hosts = Directory.CreateDirectory(Path.Combine(Profile, "NativeMessagingHosts")).FullName;
        var manifest = File.ReadAllText(Path.Combine(bin, "extension", "processagent.host.json"))
            .Replace("\"ProcessAgentHostMac\"", "\"" + Path.Combine(bin, "ProcessAgentHostMac") + "\"");
        File.WriteAllText(Path.Combine(hosts, "processagent.host.json"), manifest);
        var info = new ProcessStartInfo("chromium")
        {
            RedirectStandardError = true,
            RedirectStandardOutput = true,
        };
        foreach (var arg in new[] { "--headless", "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run",
            "--disable-background-networking", "--disable-component-update", "--disable-sync",
            "--silent-debugger-extension-api", "--user-data-dir=" + Profile,
            "--load-extension=" + Path.Combine(bin, "extension"), url })
            info.ArgumentList.Add(arg);
        Process = Process.Start(info);
        Process.BeginErrorReadLine();
        Process.BeginOutputReadLine();
    }

    public void Dispose()
    {
        try { if (!Process.HasExited) { Process.Kill(true); Process.WaitForExit(10000); } } catch { }
        try { Directory.Delete(Profile, true); } catch { }
    }
}
