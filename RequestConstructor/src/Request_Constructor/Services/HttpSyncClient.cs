using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Program_Setting;
using Proxy_Helper;

namespace Request_Constructor.Services
{
    /// <summary>
    /// Sends one request built from a ProgramSetting: its address, method, headers, parameters or
    /// body, timeout, redirects, SSL check, pre-authentication and proxy. Each method returns the
    /// response as text (status line, headers, a blank line, the body), or the error.
    /// </summary>
    public class HttpSyncClient : IDisposable
    {
        private readonly ProgramSetting _setting;
        private readonly HttpClient _client;

        public HttpSyncClient(ProgramSetting setting)
        {
            _setting = setting;

            var handler = new HttpClientHandler();
            // A count of 0 or less switches redirects off.
            handler.AllowAutoRedirect = setting.MaxAutomaticRedirections > 0;
            if (setting.MaxAutomaticRedirections > 0) handler.MaxAutomaticRedirections = setting.MaxAutomaticRedirections;

            if (setting.SSL_Verification != true)
            {
                handler.ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator;
            }

            // The user and password answer the server's challenge, and the handler then sends
            // them with the requests that follow.
            if (setting.PreAuthenticate == true && !string.IsNullOrEmpty(setting.preUser))
            {
                handler.PreAuthenticate = true;
                handler.Credentials = new NetworkCredential(setting.preUser, setting.prePass ?? "");
            }

            // Without a proxy in the list no proxy is used, not even the system's.
            handler.Proxy = CreateProxy(setting.proxyAddr, setting.proxyType, setting.proxyUser, setting.proxyPass);
            handler.UseProxy = handler.Proxy != null;

            _client = new HttpClient(handler);
            // A timeout of 0 or less keeps HttpClient's own default.
            if (setting.Timeout > 0) _client.Timeout = TimeSpan.FromSeconds(setting.Timeout);
        }

        /// <summary>
        /// The address may be given without a scheme ("127.0.0.1:1080"); the proxy type is then
        /// its scheme, which is what selects an http, https, socks4 or socks5 proxy.
        /// </summary>
        private static IWebProxy CreateProxy(string address, string type, string user, string password)
        {
            if (string.IsNullOrWhiteSpace(address)) return null;

            string kind = (type ?? "http").Trim().ToLowerInvariant();
            string uri = address.Contains("://") ? address.Trim() : kind + "://" + address.Trim();

            switch (kind)
            {
                case "socks4":
                    return new Socks4Proxy(uri, user);
                case "socks5":
                    return new Socks5Proxy(uri, user, password);
                default:
                    var proxy = new WebProxy(uri);
                    if (!string.IsNullOrEmpty(user)) proxy.Credentials = new NetworkCredential(user, password ?? "");
                    return proxy;
            }
        }

        public Task<string> Get() => Send(HttpMethod.Get);
        public Task<string> Post() => Send(HttpMethod.Post);
        public Task<string> Put() => Send(HttpMethod.Put);
        public Task<string> Patch() => Send(HttpMethod.Patch);
        public Task<string> Delete() => Send(HttpMethod.Delete);
        public Task<string> Head() => Send(HttpMethod.Head);
        public Task<string> Options() => Send(HttpMethod.Options);

        private async Task<string> Send(HttpMethod method)
        {
            try
            {
                string url = _setting.tbxURL_Text ?? "";
                HttpContent content = null;

                // Body kind 0 (none): the parameters go into the address. 1 form-data,
                // 2 urlencoded and 3 raw text make the body.
                if (_setting.indQueBody == 0)
                {
                    if (_setting.parms is Dictionary<string, string> query) url = AddQuery(url, query);
                }
                else
                {
                    content = CreateContent();
                }

                using var request = new HttpRequestMessage(method, url) { Content = content };
                if (_setting.Heads != null)
                {
                    foreach (var head in _setting.Heads)
                    {
                        if (string.IsNullOrWhiteSpace(head.Key)) continue;
                        if (request.Headers.TryAddWithoutValidation(head.Key, head.Value)) continue;
                        // Content headers go with the body; its type comes from the body kind.
                        if (content == null || string.Equals(head.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) continue;
                        content.Headers.Remove(head.Key);
                        content.Headers.TryAddWithoutValidation(head.Key, head.Value);
                    }
                }

                using var response = await _client.SendAsync(request);
                return await FormatResponse(response);
            }
            catch (Exception ex)
            {
                var message = new StringBuilder("Error: " + ex.Message);
                for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                {
                    message.AppendLine().Append(inner.Message);
                }
                return message.ToString();
            }
        }

        private static string AddQuery(string url, Dictionary<string, string> query)
        {
            var pairs = query.Where(p => !string.IsNullOrWhiteSpace(p.Key))
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? ""))
                .ToList();
            if (pairs.Count == 0) return url;
            return url + (url.Contains('?') ? "&" : "?") + string.Join("&", pairs);
        }

        private HttpContent CreateContent()
        {
            if (_setting.parms is string raw)
            {
                var content = new StringContent(raw, Encoding.UTF8);
                if (!string.IsNullOrWhiteSpace(_setting.contType))
                {
                    if (MediaTypeHeaderValue.TryParse(_setting.contType, out var type)) content.Headers.ContentType = type;
                }
                return content;
            }

            var fields = (_setting.parms as Dictionary<string, string> ?? new Dictionary<string, string>())
                .Where(p => !string.IsNullOrWhiteSpace(p.Key)).ToList();

            if (_setting.indQueBody == 1)
            {
                var form = new MultipartFormDataContent();
                foreach (var field in fields)
                {
                    // A value naming an existing file sends that file, as the Designer's block does.
                    if (File.Exists(field.Value))
                        form.Add(new ByteArrayContent(File.ReadAllBytes(field.Value)), field.Key, Path.GetFileName(field.Value));
                    else
                        form.Add(new StringContent(field.Value ?? ""), field.Key);
                }
                return form;
            }

            return new FormUrlEncodedContent(fields);
        }

        private static async Task<string> FormatResponse(HttpResponseMessage response)
        {
            var text = new StringBuilder();
            text.AppendLine($"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}");
            foreach (var head in response.Headers.Concat(response.Content.Headers))
            {
                text.AppendLine($"{head.Key}: {string.Join(", ", head.Value)}");
            }
            text.AppendLine();
            text.Append(await response.Content.ReadAsStringAsync());
            return text.ToString();
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
