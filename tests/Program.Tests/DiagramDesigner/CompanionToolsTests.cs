using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;
using static Program.Tests.DiagramDesigner.RunTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The companion tools started from the ribbon's Additional tab, each from bin beside the Designer.</summary>
[Collection("Designer")]
public class CompanionToolsTests
{
    /// <summary>The programs of that name this test process started.</summary>
    private static int[] Children(string name)
    {
        var self = Environment.ProcessId.ToString();
        return Process.GetProcessesByName(name).Where(p =>
        {
            try { return File.ReadAllText($"/proc/{p.Id}/stat").Split(") ")[1].Split(' ')[1] == self; }
            catch (IOException) { return false; }
        }).Select(p => p.Id).ToArray();
    }

    [AvaloniaFact]
    public void Ribbon_starts_valvario_sherpa_regex_request_constructor_and_pattern_generator()
    {
        var window = Designer.Open();
        var ribbon = Ui.Named<TabControl>(window, "ribbon");
        Ui.Click(ribbon.GetVisualDescendants().OfType<TabItem>().ElementAt(1));
        var tools = new[] { ("butStartValvaRio", "valvario"), ("butStartSherpaRegex", "sherpa-regex"), ("butStartRequestConstructor", "request-constructor"), ("butExtractByTemplate", "pattern-generator") };
        try
        {
            foreach (var (button, program) in tools)
            {
                Ui.Click(RibbonButton(button));
                RunUntil(() => Children(program).Length > 0);
                Assert.True(Children(program).Length > 0, program);
            }
        }
        finally
        {
            foreach (var (_, program) in tools)
                foreach (var id in Children(program))
                    try { Process.GetProcessById(id).Kill(); } catch (ArgumentException) { }
        }
    }

    [AvaloniaFact]
    public void Blocks_request_constructor_sends_over_the_pipe_are_added_after_the_last_block()
    {
        var diagram = Designer.NewDiagram();
        var start = diagram.Blocks.Single();
        // the message as request-constructor's "Add as block" writes it on the Designer's pipe
        // (handed to the pipe server's handler here: the pipe itself is the RequestConstructor tests' to stand in on)
        var block = new Request_Constructor.Block
        {
            ID = Guid.NewGuid().ToString(), InternalName = "RestClient", Url = "\"http://127.0.0.1:1/api\"", TypeRequest = "Post",
            ListHeaders = "@{\"X-Token\" = \"t1\"}", ContentType = "\"application/json\"", Timeout = 30,
        };
        string Base64(string text) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(text));
        var xml = "<blocks>" + FenroVio.Xml.Serialize(block).Replace("Block>", "block>") + "</blocks>";
        typeof(global::DiagramDesigner.App).GetMethod("InstancePipeServer_ClientMessage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .Invoke(null, new object[] { null, Base64("AddBlocks") + "|" + Base64(xml) });
        RunUntil(() => diagram.Blocks.Count() == 2);

        var added = diagram.Blocks.Single(b => b != start);
        var settings = (ToolboxDesigner.Core.ToolboxItemSettings)added.Content;
        Assert.Equal("RestClient", settings.InternalName);
        Assert.Equal(block.ID, added.ID.ToString());
        Assert.Equal("\"http://127.0.0.1:1/api\"", $"{settings.DynamicProperties["Url"]}");
        Assert.Equal("Post", $"{settings.DynamicProperties["TypeRequest"]}");
        Assert.Equal("@{\"X-Token\" = \"t1\"}", $"{settings.DynamicProperties["ListHeaders"]}");
        // joined after the Start block
        Assert.Contains(diagram.Connections, c => c.Source.ParentDesignerItem == start && c.Sink.ParentDesignerItem == added);
    }
}
