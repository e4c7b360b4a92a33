using System.Diagnostics;
using System.IO.Compression;
using NamedPipeWrapper;
using Xunit;
using ZenmeNix;

namespace Program.Tests.ZenmeNixHostTests;

/// <summary>
/// ZenmeNixHost runs as a program (one per user, as installed) with the editor's stand-in
/// beside it; ZenmeNix talks to it over its pipe.
/// </summary>
public class ZenmeNixHostTests
{
    private static Process StartHost()
    {
        var info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "ZenmeNixHost"));
        info.Environment["R7_OFFICE_PATH"] = AppContext.BaseDirectory;
        return Process.Start(info);
    }

    private static bool WaitForHostPipe()
    {
        var client = new NamedPipeClient<string>($"ZenmeNixHost{Process.GetCurrentProcess().GetProcSID()}", ".");
        client.Start();
        bool connected = client.WaitForConnection(15000);
        client.Stop();
        return connected;
    }

    private static void End(Process process)
    {
        try { process.Kill(); process.WaitForExit(5000); } catch { }
    }

    private static void AssertEditorOpened(OfficeDocument document, string file)
    {
        Assert.NotNull(document);
        Assert.False(document.IsError, document.ErrorMessage);
        Assert.True(Guid.TryParse(document.Id, out _));
        using var editor = Process.GetProcessById(document.ProcessId);
        Assert.False(editor.HasExited);
        Assert.Equal(file, document.FileName);
    }

    [Fact]
    public void ZenmeNix_CreatesAndOpensDocumentsThroughHost()
    {
        var folder = Directory.CreateTempSubdirectory("zenmenix").FullName;
        var host = StartHost();
        var editors = new List<int>();
        try
        {
            Assert.True(WaitForHostPipe());
            var r7 = new R7Automation();

            foreach (var name in new[] { "book.xlsx", "letter.docx" })
            {
                var file = Path.Combine(folder, name);
                var created = r7.CreateR7Document(file);
                editors.Add(created?.ProcessId ?? 0);
                AssertEditorOpened(created, file);
                // The blank document is a package the editor reads.
                using (var package = ZipFile.OpenRead(file))
                    Assert.NotNull(package.GetEntry("[Content_Types].xml"));

                var opened = r7.OpenR7Document(file);
                editors.Add(opened?.ProcessId ?? 0);
                AssertEditorOpened(opened, file);
                Assert.NotEqual(created.Id, opened.Id);
            }

            // Only xlsx and docx have a blank document to start from.
            var unsupported = r7.CreateR7Document(Path.Combine(folder, "notes.txt"));
            Assert.True(unsupported.IsError);
            Assert.Equal("The file format is not supported", r7.ErrorMessage);
        }
        finally
        {
            foreach (var id in editors.Where(id => id > 0))
                try { End(Process.GetProcessById(id)); } catch { }
            End(host);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void SecondHost_ExitsWhenOneRuns()
    {
        var first = StartHost();
        try
        {
            Assert.True(WaitForHostPipe());
            using var second = StartHost();
            Assert.True(second.WaitForExit(15000));
            Assert.False(first.HasExited);
        }
        finally
        {
            End(first);
        }
    }
}
