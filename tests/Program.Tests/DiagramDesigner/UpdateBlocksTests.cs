using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>"Update diagram" on the ribbon: blocks older than the palette's are rebuilt from it.</summary>
[Collection("Designer")]
public class UpdateBlocksTests
{
    [AvaloniaFact]
    public void Update_diagram_rebuilds_an_older_block_keeping_its_values_and_connection()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var start = Block(diagram, "Start");
        var old = Block(diagram, "Assign");
        Ui.Drag(ConnectorOf(start, "Next"), ConnectorOf(old, "In"));
        var version = old.ToolboxItemSettings.Version;
        old.ToolboxItemSettings.Version = version - 1;
        old.ToolboxItemSettings.Properties.First(p => p.Name == "Variable").Value = "$total";

        // "this diagram only" is the message box's No
        Ui.Click(Ribbon("butUpdateDiagram"));
        Window box = null;
        RunUntil(() => (box = Designer.Window.OwnedWindows.FirstOrDefault(w => w.GetVisualDescendants().OfType<Button>().Any(b => b.Content as string == "No"))) != null);
        Ui.Click(box!.GetVisualDescendants().OfType<Button>().First(b => b.Content as string == "No"));
        RunUntil(() => Block(diagram, "Assign") != old);

        var updated = Block(diagram, "Assign");
        Assert.NotSame(old, updated);
        Assert.Equal(old.ID, updated.ID);
        Assert.Equal(version, updated.ToolboxItemSettings.Version);
        Assert.Equal("$total", updated.ToolboxItemSettings.Properties.First(p => p.Name == "Variable").Value);
        var connection = Assert.Single(Connections(diagram));
        Assert.Same(updated, connection.Sink.ParentDesignerItem);
        Assert.Same(start, connection.Source.ParentDesignerItem);
    }
}
