// Stands in for the captcha-solving service (Anti-Captcha's API), which can't be had here. It
// answers on 127.0.0.1 what the launcher (BelvaDor, AntiGate.ClassHelper) asks: the balance of an
// account (POST /getBalance {"clientKey": ...}). The accounts are the keys it was started with,
// each with its balance; another key is refused as the service refuses it.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;

namespace CaptchaServer;

public class CaptchaServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly Dictionary<string, decimal> _accounts;

    /// <param name="port">port on 127.0.0.1</param>
    /// <param name="accounts">the account keys and their balances</param>
    public CaptchaServer(int port, Dictionary<string, decimal> accounts)
    {
        _accounts = accounts;
        _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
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
            try
            {
                object answer;
                if (ctx.Request.HttpMethod != "POST" || ctx.Request.Url.AbsolutePath != "/getBalance")
                    answer = new { errorId = 1, errorCode = "ERROR_NO_SUCH_METHOD", errorDescription = "Request method not found" };
                else
                {
                    using var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8);
                    using var doc = JsonDocument.Parse(reader.ReadToEnd());
                    string key = doc.RootElement.TryGetProperty("clientKey", out var k) ? k.GetString() ?? "" : "";
                    answer = _accounts.TryGetValue(key, out decimal balance)
                        ? new { errorId = 0, balance }
                        : new { errorId = 1, errorCode = "ERROR_KEY_DOES_NOT_EXIST", errorDescription = "Account authorization key not found in the system" };
                }
                byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(answer);
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
            catch
            {
                try { ctx.Response.Abort(); } catch { }
            }
        }
    }

    /// <summary>CaptchaServer [port] [key=balance ...]</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
        var accounts = args.Skip(1).Select(a => a.Split('=')).ToDictionary(a => a[0], a => a.Length > 1 ? decimal.Parse(a[1], CultureInfo.InvariantCulture) : 0m);
        using var server = new CaptchaServer(port, accounts);
        Console.WriteLine($"Captcha service stand-in on http://127.0.0.1:{port}/ ({accounts.Count} accounts)");
        Thread.Sleep(Timeout.Infinite);
    }
}
