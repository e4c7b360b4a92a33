// Stands in for the product's licence server, which can't be had here. It answers the requests
// of MainHelpers.ClassRegister (verify, activate, deactivate) and refuses every key: a key that
// is missing or malformed gets ERROR_FORMAT, any other ERROR_NOT_FOUND. It registers nothing.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace LicenseServer
{
    public class LicenseServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        /// <summary>Starts answering on <paramref name="prefix"/>, e.g. "http://127.0.0.1:5790/".</summary>
        public LicenseServer(string prefix)
        {
            _listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            _listener.Start();
            Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch { return; }
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    var form = HttpUtility.ParseQueryString(body);
                    string key = form["SerialKey"] ?? context.Request.QueryString["SerialKey"] ?? "";
                    string answer = Answer(key);
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {context.Request.Url?.AbsolutePath} key={(key.Length > 4 ? key.Substring(0, 4) + "..." : key)} -> {answer}");
                    byte[] data = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
                catch
                {
                    try { context.Response.Abort(); } catch { }
                }
            }
        }

        /// <summary>The refusal for <paramref name="key"/>.</summary>
        public static string Answer(string key)
        {
            bool wellFormed = key.Length >= 16 && key.All(c => char.IsAsciiLetterOrDigit(c) || c == '-');
            return wellFormed ? "ERROR_NOT_FOUND" : "ERROR_FORMAT";
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch { }
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5790/";
            using var server = new LicenseServer(prefix);
            Console.WriteLine($"Licence server stand-in on {prefix}: refuses every key");
            var exit = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; exit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => exit.Set();
            exit.Wait();
        }
    }
}
