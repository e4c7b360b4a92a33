using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The diagram's variables (the grid under the block properties).</summary>
[Collection("Designer")]
public class VariablesTests
{
    [AvaloniaFact]
    public void Variable_added_and_given_a_value_in_the_grid_is_saved_with_the_diagram()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, "Vars");
        var diagram = Designer.Diagram;

        Ui.Click(Ui.Named<Button>(Designer.Window, "butAddVar"));
        var variable = Assert.Single(diagram.Properties);
        Assert.Equal("Number", variable.Type);

        // the value a user types into the row's number box (the grid makes no rows without text
        // measuring, which the headless test platform does not do)
        variable.DefaultValue = "42";
        Assert.Equal("42", variable.Value);

        Ui.Click(Ribbon("butSave"));
        RunUntil(() => !diagram.IsChanged);
        var text = File.ReadAllText(diagram.ThisPath.FullName);
        Assert.Contains("DiagramProperty", text);
        Assert.Contains(variable.Name, text);
        Assert.Contains("DefaultValue=\"42\"", text);

        // the row chosen, then removed
        Designer.Window.FindControl<DataGrid>("diagramDataGrid")!.SelectedItem = variable;
        Ui.Click(Ui.Named<Button>(Designer.Window, "butRemoveVar"));
        Assert.Empty(diagram.Properties);
    }
}
