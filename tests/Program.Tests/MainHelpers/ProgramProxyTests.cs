using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

[Collection("MainHelpers.Paths")]
public class ProgramProxyTests
{
    [Fact]
    public void SavedSettingsLoadBackAndTheManualMainProxyCarriesTheRequests()
    {
        var before = HttpClient.DefaultProxy;
        using var root = new DataRoot();
        // The proxy: it answers with the request line it was sent.
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        var served = Task.Run(() =>
        {
            using var client = proxy.AcceptTcpClient();
            using var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string line = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            byte[] body = Encoding.ASCII.GetBytes(line);
            byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        });
        try
        {
            ProgramProxy.Setting.Initialize();
            Assert.True(ProgramProxy.Setting.Proxy.Main.SystemProxy);
            Assert.True(ProgramProxy.Setting.Proxy.Mail.Default);

            var uri = new System.Uri($"http://127.0.0.1:{((IPEndPoint)proxy.LocalEndpoint).Port}/");
            ProgramProxy.Setting.Proxy.Main.SystemProxy = false;
            ProgramProxy.Setting.Proxy.Main.ManualProxy = true;
            ProgramProxy.Setting.Proxy.Main.Address = uri.Host;
            ProgramProxy.Setting.Proxy.Main.Port = uri.Port;
            ProgramProxy.Setting.Proxy.Telegram.Default = false;
            ProgramProxy.Setting.Proxy.Telegram.NoProxy = true;
            ProgramProxy.Setting.SaveSetting();
            Assert.True(File.Exists(ProgramProxy.Setting.FileSetting));

            ProgramProxy.Setting.Proxy.Main.Port = 1;
            ProgramProxy.Setting.Initialize();
            Assert.Equal(uri.Port, ProgramProxy.Setting.Proxy.Main.Port);
            Assert.True(ProgramProxy.Setting.Proxy.Telegram.NoProxy);
            Assert.False(ProgramProxy.Setting.Proxy.Telegram.Default);

            // A request to a host that does not exist reaches the proxy, asked for the full URL.
            string answer = new Rest.HttpRequest().Get("http://orchestrator.invalid/api/ping").ToString();
            Assert.StartsWith("GET http://orchestrator.invalid/api/ping", answer);
        }
        finally
        {
            HttpClient.DefaultProxy = before;
            proxy.Stop();
        }
    }
}
