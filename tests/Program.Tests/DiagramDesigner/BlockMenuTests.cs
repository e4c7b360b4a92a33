using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using Strings = Languages.Properties.Resources;

namespace Program.Tests.DiagramDesigner;

/// <summary>A block's own context menu, opened with the right button on the block.</summary>
[Collection("Designer")]
public class BlockMenuTests
{
    private static void Choose(Control block, string header)
    {
        var top = TopLevel.GetTopLevel(block)!;
        var p = Ui.Center(block, top);
        top.MouseDown(p, MouseButton.Right);
        top.MouseUp(p, MouseButton.Right);
        Designer.Run();
        var menu = block.GetVisualDescendants().Select(c => (c as Control)?.ContextMenu).First(m => m != null)!;
        Assert.True(menu.IsOpen);
        var item = menu.Items.OfType<MenuItem>().First(i => (i.Header as string) == header);
        item.RaiseEvent(new RoutedEventArgs(MenuItem.ClickEvent));
        menu.Close();
        Designer.Run();
    }

    [AvaloniaFact]
    public void Breakpoint_and_enabled_from_the_blocks_menu()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        var log = Block(diagram, "WriteLog");
        Assert.False(log.Breakpoint);

        Choose(log, Strings.BreakpointMenu);
        Assert.True(log.Breakpoint);
        Assert.True(log.ToolboxItemSettings.Breakpoint);

        Choose(log, Strings.EnabledItemMenu);
        Assert.False(log.IsEnabled);
    }
}
