// Stands in for the product's download server, which can't be had here. It serves on 127.0.0.1
// the files of its folder by name, whatever the path before it: the launcher (BelvaDor) reads the
// version file (GET .../SherpaRPA.SHA1SUM, first line "<name>: <version>") and downloads the
// installer (GET .../DalroNo) from it. A file the folder does not hold is 404.
using System.Net;

namespace UpdateServer;

public class UpdateServer : IDisposable
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _folder;

    public UpdateServer(int port, string folder)
    {
        _folder = folder;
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
                string file = Path.Combine(_folder, Path.GetFileName(Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath)));
                if (ctx.Request.HttpMethod != "GET" || !File.Exists(file))
                    ctx.Response.StatusCode = 404;
                else
                {
                    byte[] data = File.ReadAllBytes(file);
                    ctx.Response.ContentType = "application/octet-stream";
                    ctx.Response.ContentLength64 = data.Length;
                    ctx.Response.OutputStream.Write(data);
                }
                ctx.Response.Close();
            }
            catch
            {
                try { ctx.Response.Abort(); } catch { }
            }
        }
    }

    /// <summary>UpdateServer [port] [folder]</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5792;
        string folder = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
        using var server = new UpdateServer(port, folder);
        Console.WriteLine($"Update server stand-in on http://127.0.0.1:{port}/ serving {folder}");
        Thread.Sleep(Timeout.Infinite);
    }
}
