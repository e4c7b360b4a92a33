using Avalonia.Headless.XUnit;
using DiagramDesigner;
using DiagramDesigner.Services;
using LightInject;
using Xunit;

namespace Program.Tests.DiagramDesigner;

/// <summary>The Designer's start: its block palette and the main window with a new diagram.</summary>
[Collection("Designer")]
public class StartTests
{
    [AvaloniaFact]
    public void Palette_holds_the_basic_blocks_with_their_connectors()
    {
        var _ = Designer.Window;
        var palette = App.Container.GetInstance<IPaletteService>();
        var start = palette.GetItemByInternalName("Start");
        Assert.NotNull(start);
        Assert.Equal("Start", start.DisplayName);
        Assert.Contains(start.ConnectorsSettings, c => c.Name == "Next");
        var assign = palette.CloneItemByInternalName("Assign");
        Assert.Contains(assign.Properties, p => p.Name == "Variable");
        Assert.NotSame(palette.GetItemByInternalName("Assign"), assign);
    }

    [AvaloniaFact]
    public void Main_window_opens_with_a_new_diagram_holding_the_start_block()
    {
        var window = Designer.Open();
        Assert.True(window.IsVisible);
        Assert.NotNull(App.MainModel);
        var diagram = Designer.Diagram;
        Assert.NotNull(diagram);
        var block = Assert.Single(diagram.Blocks);
        Assert.Equal("Start", block.ToolboxItemSettings.InternalName);
    }
}
