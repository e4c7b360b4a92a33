using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The project properties window from the ribbon: robot name, version and parameters.</summary>
[Collection("Designer")]
public class ProjectPropertiesTests
{
    [AvaloniaFact]
    public void Robot_name_version_and_input_parameter_are_kept_in_the_project_file()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var projectFile = CreateSolution(folder, "Props");
        var project = Designer.Model.Project;

        Ui.Click(Ribbon("butProjectProperties"));
        ProjectPropertiesWindow dialog = null;
        RunUntil(() => (dialog = Designer.Window.OwnedWindows.OfType<ProjectPropertiesWindow>().FirstOrDefault()) != null);
        Assert.NotNull(dialog);
        Ui.Type(Ui.Named<TextBox>(dialog!, "textName"), "Invoicer");
        Ui.Type(Ui.Named<TextBox>(dialog!, "textVersion"), "2.5");
        Ui.Click(Ui.Named<Button>(dialog!, "butAddInParam"));
        Ui.Click(Ui.Named<Button>(dialog!, "but_ok"));
        RunUntil(() => project.Properties.RobotName == "Invoicer");

        Assert.Equal("Invoicer", project.Properties.RobotName);
        Assert.Equal("2.5", project.Properties.RobotVersion);
        Assert.Single(project.Properties.InParams);
        Ui.Click(Ribbon("butSaveAll"));
        RunUntil(() => File.ReadAllText(projectFile).Contains("Invoicer"));
        Assert.Contains("Invoicer", File.ReadAllText(projectFile));
    }

    [AvaloniaFact]
    public void Arguments_file_that_cannot_be_written_shows_the_error()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, "Args");
        Picker.Install();

        Ui.Click(Ribbon("butProjectProperties"));
        ProjectPropertiesWindow dialog = null;
        RunUntil(() => (dialog = Designer.Window.OwnedWindows.OfType<ProjectPropertiesWindow>().FirstOrDefault()) != null);
        Assert.NotNull(dialog);
        // the file picked in a folder that is gone
        var file = Path.Combine(folder, "gone", "arguments.json");
        Picker.Answer = _ => file;
        try
        {
            Ui.Click(Ui.Named<Button>(dialog!, "but_createfileargs"));
            RunUntil(() => dialog.OwnedWindows.Any(), 10);
        }
        finally
        {
            Picker.Answer = null;
        }
        var message = Assert.Single(dialog.OwnedWindows);
        Assert.Contains(message.GetVisualDescendants().OfType<TextBox>(), t => t.Text?.Contains(file) == true);
        message.Close();
        Ui.Click(Ui.Named<Button>(dialog, "but_cancel"));
    }
}
