using System.Reflection;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using AvaloniaEdit;
using DiagramDesigner;
using ToolboxDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using PropertyGrid = Avalonia.PropertyGrid.Controls.PropertyGrid;

namespace Program.Tests.DiagramDesigner;

/// <summary>A block's expression edited in its own window, from the property grid's "..." button.</summary>
[Collection("Designer")]
public class ExpressionTests
{
    [AvaloniaFact]
    public void Expression_typed_in_its_window_becomes_the_blocks_property()
    {
        var diagram = Designer.NewDiagram();
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        var log = Block(diagram, "WriteLog");
        Ui.Click(log);
        var grid = Designer.Window.FindControl<PropertyGrid>("ItemPropertyGrid")!;
        Ui.Click(grid.GetVisualDescendants().OfType<Button>().First(b => b.IsEffectivelyVisible && (b.Content as string) == "..."));

        var windows = (Dictionary<string, ExpressionWindow>)typeof(ControlExpressionWindow)
            .GetField("windows", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(App.cExpressionWindow)!;
        var window = windows.Values.LastOrDefault(w => !w.IsClosed);
        Assert.NotNull(window);
        RunUntil(() => window!.IsVisible);
        Assert.True(window!.IsVisible);

        var editor = window.GetVisualDescendants().OfType<TextEditor>().First(e => e.Name == "ExpressionText");
        window.Activate();
        editor.TextArea.Focus();
        editor.SelectAll();
        Designer.Run();
        window.KeyTextInput("\"hello\"");
        Designer.Run();
        Ui.Click(Ui.Named<Button>(window, "Ok"));
        RunUntil(() => window.IsClosed);

        Assert.True(window.IsClosed);
        Assert.Equal("\"hello\"", log.ToolboxItemSettings.Properties.First(p => p.Name == "Message").Value);
    }
}
