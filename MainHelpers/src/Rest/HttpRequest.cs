using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace Rest
{
    /// <summary>
    /// An HTTP client over HttpClient, used as the callers do: add params, fields, files and
    /// headers, then Get/Post/Put/Delete. Params go into the query string of a GET or DELETE and
    /// into a url-encoded body of a POST or PUT; fields and files make a multipart body. What was
    /// added is cleared after each request. A request never throws: an error status or a failed
    /// connection comes back as an HttpResult with IsError set, and reading its body throws.
    /// </summary>
    public class HttpRequest : IDisposable
    {
        private readonly List<KeyValuePair<string, string>> _params = new();
        private readonly List<KeyValuePair<string, string>> _fields = new();
        private readonly List<(string Name, string FileName, byte[] Data)> _files = new();
        private readonly List<KeyValuePair<string, string>> _headers = new();

        /// <summary>The value of the Authorization header, e.g. "Basic ...".</summary>
        public string Authorization { get; set; } = "";

        /// <summary>A client certificate sent to the server; null sends none.</summary>
        public X509Certificate2 ClientCertificate { get; set; }

        /// <summary>Time for the whole request, in milliseconds, when ReadWriteTimeout is not set.</summary>
        public int Timeout { get; set; } = 100000;

        /// <summary>Time to connect, in milliseconds (0: no own limit).</summary>
        public int ConnectTimeout { get; set; } = 0;

        /// <summary>Time to send and read, in milliseconds; when set, the request may take
        /// ConnectTimeout + ReadWriteTimeout in all.</summary>
        public int ReadWriteTimeout { get; set; } = 0;

        /// <summary>The encoding of params, fields and bodies sent, and of the answer read.</summary>
        public Encoding CharacterSet { get; set; } = Encoding.UTF8;

        /// <summary>The cookies the server set, kept for the next requests.</summary>
        public HttpCookies Cookies { get; } = new HttpCookies();

        public HttpRequest()
        {
        }

        public HttpRequest AddParam(string name, object value)
        {
            _params.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? ""));
            return this;
        }

        public HttpRequest AddField(string name, object value)
        {
            _fields.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? ""));
            return this;
        }

        public HttpRequest AddRawFile(string name, string fileName, byte[] data)
        {
            _files.Add((name, fileName, data));
            return this;
        }

        public HttpRequest AddHeader(string name, string value)
        {
            _headers.Add(new KeyValuePair<string, string>(name, value));
            return this;
        }

        public HttpResult Get(string url) => Send(HttpMethod.Get, url, null, null);
        public HttpResult Delete(string url) => Send(HttpMethod.Delete, url, null, null);
        public HttpResult Post(string url) => Send(HttpMethod.Post, url, null, null);
        public HttpResult Put(string url) => Send(HttpMethod.Put, url, null, null);

        /// <summary>POSTs <paramref name="body"/> as it is, with the given content type.</summary>
        public HttpResult Post(string url, string body, string contentType) => Send(HttpMethod.Post, url, body, contentType);

        public Task<HttpResult> GetAsync(string url) => Task.Run(() => Get(url));

        private HttpResult Send(HttpMethod method, string url, string body, string contentType)
        {
            var result = new HttpResult { Method = method.Method, Url = url };
            try
            {
                using var handler = new SocketsHttpHandler
                {
                    CookieContainer = Cookies,
                    UseCookies = true,
                    AutomaticDecompression = DecompressionMethods.All,
                };
                if (ConnectTimeout > 0)
                    handler.ConnectTimeout = TimeSpan.FromMilliseconds(ConnectTimeout);
                if (ClientCertificate != null)
                    handler.SslOptions.ClientCertificates = new X509CertificateCollection { ClientCertificate };
                using var client = new HttpClient(handler)
                {
                    Timeout = ReadWriteTimeout > 0
                        ? TimeSpan.FromMilliseconds(ReadWriteTimeout + Math.Max(ConnectTimeout, 0))
                        : (Timeout > 0 ? TimeSpan.FromMilliseconds(Timeout) : System.Threading.Timeout.InfiniteTimeSpan),
                };

                bool paramsInQuery = method == HttpMethod.Get || method == HttpMethod.Delete || body != null || _fields.Count > 0 || _files.Count > 0;
                string fullUrl = url;
                if (paramsInQuery && _params.Count > 0)
                    fullUrl += (url.Contains('?') ? "&" : "?") + Encode(_params);

                using var message = new HttpRequestMessage(method, fullUrl);
                if (!string.IsNullOrEmpty(Authorization))
                    message.Headers.TryAddWithoutValidation("Authorization", Authorization);
                foreach (var h in _headers)
                    message.Headers.TryAddWithoutValidation(h.Key, h.Value);

                if (body != null)
                {
                    var content = new ByteArrayContent(CharacterSet.GetBytes(body));
                    content.Headers.TryAddWithoutValidation("Content-Type", string.IsNullOrEmpty(contentType) ? "text/plain" : contentType);
                    message.Content = content;
                }
                else if (_fields.Count > 0 || _files.Count > 0)
                {
                    var multipart = new MultipartFormDataContent();
                    foreach (var f in _fields)
                        multipart.Add(new ByteArrayContent(CharacterSet.GetBytes(f.Value)), f.Key);
                    foreach (var f in _files)
                    {
                        var file = new ByteArrayContent(f.Data);
                        file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                        multipart.Add(file, f.Name, f.FileName);
                    }
                    message.Content = multipart;
                }
                else if (!paramsInQuery)
                {
                    var form = new ByteArrayContent(CharacterSet.GetBytes(Encode(_params)));
                    form.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    message.Content = form;
                }

                using var response = client.Send(message);
                result.StatusCode = (int)response.StatusCode;
                byte[] data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                result.Text = CharacterSet.GetString(data);
                if (!response.IsSuccessStatusCode)
                    result.ErrorMessage = $"{(int)response.StatusCode} - {response.ReasonPhrase}";
            }
            catch (TaskCanceledException)
            {
                result.ErrorMessage = "The request timed out";
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.InnerException != null ? ex.Message + " : " + ex.InnerException.Message : ex.Message;
            }
            finally
            {
                _params.Clear();
                _fields.Clear();
                _files.Clear();
                _headers.Clear();
            }
            return result;
        }

        private string Encode(IEnumerable<KeyValuePair<string, string>> items)
        {
            return string.Join("&", items.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The answer to an HttpRequest. Reading the body (ToString, None) of an answer with IsError set
    /// throws an HttpException with the ErrorMessage, e.g. "404 - Not Found".
    /// </summary>
    public class HttpResult
    {
        internal string Method = "";
        internal string Url = "";
        internal string Text = "";

        public int StatusCode { get; internal set; }
        public string ErrorMessage { get; internal set; } = "";
        public bool IsError => ErrorMessage.Length > 0;

        public override string ToString()
        {
            if (IsError)
                throw new HttpException(ErrorMessage, StatusCode);
            return Text;
        }

        /// <summary>
        /// The body, as ToString gives it; the request and its answer are appended to
        /// <paramref name="logFile"/> first, when one is given.
        /// </summary>
        public string ToString(string logFile)
        {
            if (!string.IsNullOrEmpty(logFile))
            {
                try
                {
                    File.AppendAllText(logFile, $"{DateTime.Now}: {Method} {Url}: {(IsError ? ErrorMessage : StatusCode.ToString())}{Environment.NewLine}{Text}{Environment.NewLine}");
                }
                catch { }
            }
            return ToString();
        }

        /// <summary>Reads nothing; throws as ToString does when the request failed.</summary>
        public void None()
        {
            if (IsError)
                throw new HttpException(ErrorMessage, StatusCode);
        }
    }

    public class HttpException : Exception
    {
        public int StatusCode { get; }

        public HttpException(string message, int statusCode) : base(message)
        {
            StatusCode = statusCode;
        }
    }

    /// <summary>
    /// The cookies of an HttpRequest.
    /// </summary>
    public class HttpCookies : CookieContainer
    {
        /// <summary>The value of cookie <paramref name="name"/> set by <paramref name="domain"/>, or "".</summary>
        public string GetCookie(string domain, string name)
        {
            foreach (Cookie c in GetAllCookies())
            {
                if (c.Name == name && c.Domain.TrimStart('.').Equals(domain.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                    return c.Value;
            }
            return "";
        }
    }

    public static class Html
    {
        /// <summary>Replaces HTML entities (&amp;amp;, &amp;nbsp;, &amp;#1071; ...) with their characters.</summary>
        public static string ReplaceEntities(string text)
        {
            return WebUtility.HtmlDecode(text ?? "");
        }
    }
}
