using System;
using System.IO;
using System.Net.Http;

namespace PSHelpers
{
    /// <summary>
    /// Downloads a file; the outcome is kept in IsError, StatusCode and ErrorString instead of
    /// being thrown.
    /// </summary>
    public class ClassWebClient : IDisposable
    {
        private readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromMinutes(5) };

        public bool IsError { get; private set; }

        /// <summary>The HTTP status of the last download (0 when no answer came).</summary>
        public int StatusCode { get; private set; }

        public string ErrorString { get; private set; } = "";

        public static ClassWebClient Create()
        {
            return new ClassWebClient();
        }

        /// <summary>
        /// Saves what <paramref name="url"/> gives into <paramref name="fileName"/>; the file is
        /// written only on success.
        /// </summary>
        public void MyDownloadFile(string url, string fileName)
        {
            IsError = false;
            StatusCode = 0;
            ErrorString = "";
            try
            {
                using var response = _client.GetAsync(url).GetAwaiter().GetResult();
                StatusCode = (int)response.StatusCode;
                if (!response.IsSuccessStatusCode)
                {
                    IsError = true;
                    ErrorString = response.ReasonPhrase ?? "";
                    return;
                }
                byte[] data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
                Directory.CreateDirectory(dir);
                File.WriteAllBytes(fileName, data);
            }
            catch (Exception ex)
            {
                IsError = true;
                ErrorString = ex.Message;
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
