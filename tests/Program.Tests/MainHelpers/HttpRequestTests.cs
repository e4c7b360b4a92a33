using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rest;
using Xunit;

namespace Program.Tests.MainHelpersTests;

/// <summary>
/// A server on 127.0.0.1 that tells back what it got (method, path and query, headers, body).
/// </summary>
public sealed class EchoServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    public string Url { get; }
    public Func<HttpListenerContext, bool> Handler { get; set; }

    public EchoServer()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        int port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        Url = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Url);
        _listener.Start();
        Task.Run(Loop);
    }

    private async Task Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext c;
            try { c = await _listener.GetContextAsync(); } catch { return; }
            _ = Task.Run(() =>
            {
                try
                {
                    if (Handler != null && Handler(c)) return;
                    string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string text = $"{c.Request.HttpMethod} {c.Request.RawUrl}\nAuthorization: {c.Request.Headers["Authorization"]}\nX-Test: {c.Request.Headers["X-Test"]}\nContent-Type: {c.Request.ContentType}\n\n{body}";
                    if (c.Request.RawUrl.StartsWith("/missing")) c.Response.StatusCode = 404;
                    if (c.Request.RawUrl.StartsWith("/slow")) Thread.Sleep(3000);
                    c.Response.AppendCookie(new Cookie("session", "abc123"));
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    c.Response.OutputStream.Write(data, 0, data.Length);
                    c.Response.Close();
                }
                catch { }
            });
        }
    }

    public void Dispose()
    {
        try { _listener.Stop(); _listener.Close(); } catch { }
    }
}

public class HttpRequestTests
{
    [Fact]
    public void ParamsGoIntoTheQueryOfAGetAndTheFormOfAPostWithHeadersAndCookies()
    {
        using var server = new EchoServer();
        using var http = new HttpRequest { Authorization = "Basic cm9ib3Q=" };
        http.AddParam("RobotGUID", "a b&c");
        http.AddHeader("X-Test", "1");
        string get = http.Get(server.Url + "api/robot").ToString();
        Assert.StartsWith("GET /api/robot?RobotGUID=a%20b%26c", get);
        Assert.Contains("Authorization: Basic cm9ib3Q=", get);
        Assert.Contains("X-Test: 1", get);
        Assert.Equal("abc123", http.Cookies.GetCookie("127.0.0.1", "session"));

        // What was added went with that request only.
        http.AddParam("Status", 3);
        string post = http.Post(server.Url + "api/robot/heartbeat").ToString();
        Assert.Contains("Content-Type: application/x-www-form-urlencoded", post);
        Assert.EndsWith("\n\nStatus=3", post);
        Assert.Contains("X-Test: \n", post);
    }

    [Fact]
    public void FieldsAndFilesMakeAMultipartBodyAndARawBodyKeepsItsType()
    {
        using var server = new EchoServer();
        using var http = new HttpRequest();
        http.AddField("language", "eng");
        http.AddRawFile("file", "image.jpg", new byte[] { 1, 2, 3 });
        string multipart = http.Post(server.Url + "parse").ToString();
        Assert.Contains("multipart/form-data", multipart);
        Assert.Contains("name=language", multipart);
        Assert.Contains("filename=image.jpg", multipart);

        string raw = http.Post(server.Url + "tokens", "{\"a\":1}", "application/json").ToString();
        Assert.Contains("Content-Type: application/json", raw);
        Assert.EndsWith("{\"a\":1}", raw);
    }

    [Fact]
    public void AnErrorStatusOrATimeoutIsAnErrorResultWhoseBodyThrows()
    {
        using var server = new EchoServer();
        using var http = new HttpRequest();
        var missing = http.Delete(server.Url + "missing/1");
        Assert.True(missing.IsError);
        Assert.Equal(404, missing.StatusCode);
        var ex = Assert.Throws<HttpException>(() => missing.ToString());
        Assert.Contains("404 - Not Found", ex.Message);

        http.Timeout = 500;
        var slow = http.Get(server.Url + "slow");
        Assert.True(slow.IsError);
        Assert.Throws<HttpException>(() => slow.None());

        var refused = new HttpRequest().Get("http://127.0.0.1:1/");
        Assert.True(refused.IsError);
    }
}
