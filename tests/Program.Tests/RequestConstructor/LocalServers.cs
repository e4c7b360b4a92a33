using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Program.Tests.RequestConstructor;

/// <summary>What the echo server was sent.</summary>
public record Received(string Method, string PathAndQuery, string ContentType, string Body, NameValueCollection Headers);

/// <summary>
/// An HttpListener on 127.0.0.1 that answers every request with 200, a header "X-Echo: yes" and a
/// body telling the method, the path and the body it got; "/redirect" answers 302 to "/",
/// "/slow" waits 3 s first, and with <see cref="BasicAuth"/> it asks for a Basic login.
/// </summary>
public sealed class EchoServer : IDisposable
{
    private readonly HttpListener _listener = new();
    public BlockingCollection<Received> Requests { get; } = new();
    public string Url { get; }

    public EchoServer(bool basicAuth = false)
    {
        Url = $"http://127.0.0.1:{FreePort()}/";
        _listener.Prefixes.Add(Url);
        if (basicAuth) _listener.AuthenticationSchemes = AuthenticationSchemes.Basic;
        _listener.Start();
        Task.Run(Serve);
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); } catch { return; }
            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        var user = context.User?.Identity as HttpListenerBasicIdentity;
        Requests.Add(new Received(request.HttpMethod, request.Url.PathAndQuery, request.ContentType, body,
            request.Headers));

        var response = context.Response;
        if (request.Url.AbsolutePath == "/slow") Thread.Sleep(3000);
        if (request.Url.AbsolutePath == "/redirect")
        {
            response.StatusCode = 302;
            response.RedirectLocation = "/";
            response.Close();
            return;
        }
        var text = Encoding.UTF8.GetBytes($"{request.HttpMethod} {request.Url.PathAndQuery} user={user?.Name}|{user?.Password}\n{body}");
        response.Headers["X-Echo"] = "yes";
        response.ContentType = "text/plain; charset=utf-8";
        response.ContentLength64 = text.Length;
        if (request.HttpMethod != "HEAD") response.OutputStream.Write(text);
        response.Close();
    }

    public Received Next() =>
        Requests.TryTake(out var r, 10000) ? r : throw new TimeoutException("the server got no request");

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}

/// <summary>
/// A proxy on 127.0.0.1 that speaks SOCKS4, SOCKS5 (no login) and plain HTTP forwarding, telling
/// by the first byte; <see cref="Seen"/> gets one line per connection ("socks4 user=...",
/// "socks5", "http GET http://...").
/// </summary>
public sealed class LocalProxy : IDisposable
{
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    public BlockingCollection<string> Seen { get; } = new();
    public int Port { get; }

    public LocalProxy()
    {
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(() => Handle(client));
            }
        });
    }

    private async Task Handle(TcpClient client)
    {
        using var _ = client;
        var c = client.GetStream();
        int first = c.ReadByte();
        TcpClient upstream;
        byte[] pending = Array.Empty<byte>();
        if (first == 4)
        {
            var head = ReadExactly(c, 7);
            int port = head[1] << 8 | head[2];
            var ip = new IPAddress(head[3..7]);
            string user = ReadZeroTerminated(c);
            Seen.Add("socks4 user=" + user);
            upstream = new TcpClient();
            await upstream.ConnectAsync(ip, port);
            c.Write(new byte[] { 0, 0x5A, 0, 0, 0, 0, 0, 0 });
        }
        else if (first == 5)
        {
            int methods = c.ReadByte();
            ReadExactly(c, methods);
            c.Write(new byte[] { 5, 0 });
            var head = ReadExactly(c, 4);
            string host = head[3] switch
            {
                1 => new IPAddress(ReadExactly(c, 4)).ToString(),
                3 => Encoding.ASCII.GetString(ReadExactly(c, c.ReadByte())),
                _ => throw new IOException("address type")
            };
            var portBytes = ReadExactly(c, 2);
            Seen.Add("socks5");
            upstream = new TcpClient();
            await upstream.ConnectAsync(host, portBytes[0] << 8 | portBytes[1]);
            c.Write(new byte[] { 5, 0, 0, 1, 0, 0, 0, 0, 0, 0 });
        }
        else
        {
            var head = new List<byte> { (byte)first };
            while (!(head.Count >= 4 && head[^1] == '\n' && head[^2] == '\r' && head[^3] == '\n' && head[^4] == '\r'))
                head.Add((byte)c.ReadByte());
            string text = Encoding.ASCII.GetString(head.ToArray());
            string[] line = text.Substring(0, text.IndexOf("\r\n")).Split(' ');
            Seen.Add($"http {line[0]} {line[1]}");
            var target = new Uri(line[1]);
            upstream = new TcpClient();
            await upstream.ConnectAsync(target.Host, target.Port);
            pending = Encoding.ASCII.GetBytes(line[0] + " " + target.PathAndQuery + " " + line[2] + text.Substring(text.IndexOf("\r\n")));
        }
        using var __ = upstream;
        var u = upstream.GetStream();
        u.Write(pending);
        await Task.WhenAny(c.CopyToAsync(u), u.CopyToAsync(c));
    }

    private static byte[] ReadExactly(Stream s, int count)
    {
        var buffer = new byte[count];
        s.ReadExactly(buffer);
        return buffer;
    }

    private static string ReadZeroTerminated(Stream s)
    {
        var bytes = new List<byte>();
        for (int b = s.ReadByte(); b > 0; b = s.ReadByte()) bytes.Add((byte)b);
        return Encoding.ASCII.GetString(bytes.ToArray());
    }

    public void Dispose() => _listener.Stop();
}

/// <summary>
/// An HTTPS server on 127.0.0.1 with a self-signed certificate that answers one "200 OK" per
/// connection.
/// </summary>
public sealed class SelfSignedHttpsServer : IDisposable
{
    private readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    public string Url { get; }

    public SelfSignedHttpsServer()
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var made = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        var certificate = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
        _listener.Start();
        Url = $"https://127.0.0.1:{((IPEndPoint)_listener.LocalEndpoint).Port}/";
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(async () =>
                {
                    using var _ = client;
                    using var ssl = new SslStream(client.GetStream());
                    try
                    {
                        await ssl.AuthenticateAsServerAsync(certificate);
                        var reader = new StreamReader(ssl);
                        while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                        await ssl.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 6\r\nConnection: close\r\n\r\nsecure"));
                    }
                    catch { }
                });
            }
        });
    }

    public void Dispose() => _listener.Stop();
}
