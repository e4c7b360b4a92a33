// Stands in for an AI chat service with an OpenAI-style API (POST .../chat/completions), which
// can't be had here. It answers on 127.0.0.1 with the last user message it was sent, checks the
// bearer key when one is set, and has no model behind it. For services that take an OAuth token
// first (GigaChat: POST .../oauth with Basic client id:secret) it hands out tokens, the secret being
// the key, and takes them as bearer keys too.
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json;

namespace AiChatServer;

public class ChatServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _key;
    private readonly ConcurrentDictionary<string, bool> _tokens = new ConcurrentDictionary<string, bool>();

    public int Port { get; }

    /// <param name="port">port on 127.0.0.1</param>
    /// <param name="key">the bearer key callers must send; null or empty lets every caller in</param>
    public ChatServer(int port, string key)
    {
        Port = port;
        _key = key;
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    }

    public void Start()
    {
        _listener.Start();
        Task.Run(Loop);
    }

    public void Dispose() => _listener.Close();

    private async Task Loop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); }
            catch { return; }
            _ = Task.Run(() => Handle(ctx));
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        try
        {
            if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath.EndsWith("/oauth"))
            {
                Token(ctx);
                return;
            }
            if (ctx.Request.HttpMethod != "POST" || !ctx.Request.Url.AbsolutePath.EndsWith("/chat/completions"))
            {
                Reply(ctx, 404, Error("Unknown path " + ctx.Request.Url.AbsolutePath, "invalid_request_error"));
                return;
            }
            string bearer = ctx.Request.Headers["Authorization"] ?? "";
            if (!string.IsNullOrEmpty(_key) && bearer != "Bearer " + _key && !(bearer.StartsWith("Bearer ") && _tokens.ContainsKey(bearer.Substring(7))))
            {
                Reply(ctx, 401, Error("Incorrect API key provided.", "invalid_api_key"));
                return;
            }

            using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
            using var doc = JsonDocument.Parse(reader.ReadToEnd());
            var root = doc.RootElement;
            string model = root.TryGetProperty("model", out var m) ? m.GetString() : "";

            // The answer is the text of the last user message.
            string content = "";
            foreach (var msg in root.GetProperty("messages").EnumerateArray())
                if (msg.GetProperty("role").GetString() == "user")
                    content = msg.GetProperty("content").GetString();

            Reply(ctx, 200, new
            {
                id = "chatcmpl-" + Guid.NewGuid().ToString("N"),
                @object = "chat.completion",
                created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                model,
                choices = new[] { new { index = 0, message = new { role = "assistant", content }, finish_reason = "stop" } }
            });
        }
        catch (Exception ex)
        {
            Reply(ctx, 400, Error(ex.Message, "invalid_request_error"));
        }
    }

    /// <summary>An access token for the client of the Basic credential (id:secret), when its secret is the key.</summary>
    private void Token(HttpListenerContext ctx)
    {
        string basic = ctx.Request.Headers["Authorization"] ?? "";
        string credential = basic.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(basic.Substring(6))) : "";
        int colon = credential.IndexOf(':');
        if (colon <= 0 || (!string.IsNullOrEmpty(_key) && credential.Substring(colon + 1) != _key))
        {
            Reply(ctx, 401, new { code = 6, message = "Can't decode 'Authorization' header" });
            return;
        }
        string token = Guid.NewGuid().ToString("N");
        _tokens[token] = true;
        Reply(ctx, 200, new { access_token = token, expires_at = DateTimeOffset.UtcNow.AddMinutes(30).ToUnixTimeMilliseconds() });
    }

    private static object Error(string message, string type) => new { error = new { message, type } };

    private static void Reply(HttpListenerContext ctx, int status, object body)
    {
        byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes);
        ctx.Response.Close();
    }
}
