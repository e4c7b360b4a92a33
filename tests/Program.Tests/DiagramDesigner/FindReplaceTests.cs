using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>Find and replace over the project's diagrams, from the ribbon's Find and Replace.</summary>
[Collection("Designer")]
public class FindReplaceTests
{
    private static void Type(AutoCompleteBox box, string text) =>
        Ui.Type(box.GetVisualDescendants().OfType<TextBox>().First(), text);

    [AvaloniaFact]
    public void Find_next_marks_the_block_and_replace_all_rewrites_its_property()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, "Find");
        var diagram = Designer.Diagram;
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        var log = Block(diagram, "WriteLog");
        var message = log.ToolboxItemSettings.Properties.First(p => p.Name == "Message");
        message.Value = "\"hello world\"";

        Ui.Click(Ribbon("butFind"));
        var window = App.windowFindReplace;
        Assert.NotNull(window);
        Designer.Run();
        Type(Ui.Named<AutoCompleteBox>(window, "comboFind1"), "hello");
        Ui.Click(Ui.Named<Button>(window, "butFindNext"));
        Assert.True(log.IsCurrentFindBlock);

        Ui.Named<TabControl>(window, "maintab").SelectedIndex = 1;
        Designer.Run();
        Type(Ui.Named<AutoCompleteBox>(window, "comboReplace"), "bye");
        Ui.Click(Ui.Named<Button>(window, "butReplaceAll"));
        Assert.Equal("\"bye world\"", message.Value);
        Assert.Equal("bye", App.modelFindReplace.ListReplaceTexts[0]);

        Ui.Click(Ui.Named<Button>(window, "butClose"));
        Assert.Null(App.windowFindReplace);
    }
}
