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
    public void Ribbon_starts_valvario_sherpa_regex_and_request_constructor()
    {
        var window = Designer.Open();
        var ribbon = Ui.Named<TabControl>(window, "ribbon");
        Ui.Click(ribbon.GetVisualDescendants().OfType<TabItem>().ElementAt(1));
        var tools = new[] { ("butStartValvaRio", "valvario"), ("butStartSherpaRegex", "sherpa-regex"), ("butStartRequestConstructor", "request-constructor") };
        try
        {
            foreach (var (button, program) in tools)
            {
                Ui.Click(RibbonButton(button));
                RunUntil(() => Children(program).Length > 0, 100);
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
}
