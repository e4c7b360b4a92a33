using System.Reflection;
using Avalonia.Headless.XUnit;
using DiagramDesigner;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// A second start hands its file over the instance pipe: the running Designer's pipe server (on a
/// name of this test's own, the user's stays free) and the second start's sending, as App has them.
/// </summary>
[Collection("Designer")]
public class SecondStartTests
{
    private static readonly BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static;

    [AvaloniaFact]
    public void File_given_to_a_second_start_opens_in_the_running_designer()
    {
        Designer.Open();
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, "Handed.process");
        File.Copy(Path.Combine(MainHelpers.Paths.PathDesigner, "Settings", "default-en.process"), file);

        var name = typeof(App).GetField("CurrentMutexPipeServerName", Static)!;
        var mutex = typeof(App).GetField("CurrentMutexPipeServer", Static)!;
        var server = typeof(App).GetField("InstancePipeServer", Static)!;
        var oldName = name.GetValue(null);
        var app = new App();
        try
        {
            // the running Designer: it holds the mutex and listens on the pipe
            name.SetValue(null, "DiagramDesignerTest" + Guid.NewGuid().ToString("N")[..8]);
            mutex.SetValue(null, new Mutex(false));
            typeof(App).GetMethod("InitPipeServer", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(app, null);
            // the second start sends its file and ends
            var send = Task.Run(() => typeof(App).GetMethod("SendCommandDiagramDesigner", BindingFlags.NonPublic | BindingFlags.Instance)!
                .Invoke(app, new object[] { "ArgOpenFile", file }));
            RunUntil(() => Designer.Model.TabItemList.Any(t => t.Content?.ThisPath?.FullName == file));
            Assert.Contains(Designer.Model.TabItemList, t => t.Content?.ThisPath?.FullName == file);
            send.Wait(5000);
        }
        finally
        {
            (server.GetValue(null) as dynamic)?.Stop();
            server.SetValue(null, null);
            mutex.SetValue(null, null);
            name.SetValue(null, oldName);
        }
    }

    [AvaloniaFact]
    public void Blocks_file_given_to_a_second_start_are_added_in_the_running_designer()
    {
        var diagram = Designer.NewDiagram();
        var file = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8] + ".xml");
        var block = new Request_Constructor.Block
        {
            ID = Guid.NewGuid().ToString(), InternalName = "RestClient", Url = "\"http://127.0.0.1:1/api\"", TypeRequest = "Get",
            ListHeaders = "@{}", ContentType = "\"application/json\"", Timeout = 30,
        };
        File.WriteAllText(file, "<blocks>" + FenroVio.Xml.Serialize(block).Replace("Block>", "block>") + "</blocks>");
        string Base64(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));

        // what the running Designer's pipe server gets from "diagram-designer -blocks <file>"
        typeof(App).GetMethod("InstancePipeServer_ClientMessage", Static)!
            .Invoke(null, new object[] { null, Base64("ArgBlocksFile") + "|" + Base64(file) });
        RunUntil(() => diagram.Blocks.Count() == 2);

        Assert.Contains(diagram.Blocks, b => b.ID.ToString() == block.ID);
    }
}
