using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The ribbon's recent projects and its "Open project": a solution made before opens again from
/// the list and from the file picker.
/// </summary>
[Collection("Designer")]
public class RecentProjectsTests
{
    [AvaloniaFact]
    public void Solution_made_before_opens_from_the_recent_projects_menu_and_from_open_project()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var project = CreateSolution(folder, "Recent");
        var solution = Path.ChangeExtension(project, "sherpax");

        // the next start: its menu lists the solution, a click opens it
        Designer.Open();
        var button = Ui.Named<DropDownButton>(Designer.Window, "butLastProjects");
        Ui.Click(button);
        var flyout = (MenuFlyout)button.Flyout!;
        var item = flyout.Items.OfType<MenuItem>().FirstOrDefault(i => (i.Header as string) == solution);
        Assert.NotNull(item);
        // the entry chosen in the open menu
        item!.RaiseEvent(new Avalonia.Interactivity.RoutedEventArgs(MenuItem.ClickEvent));
        Designer.Run();
        RunUntil(() => Designer.Model.Project?.ProjectFile?.FullName == project);
        Assert.Equal(project, Designer.Model.Project?.ProjectFile?.FullName);

        // the start after: "Open project" on the ribbon asks for the file, the project opens
        Designer.Open();
        Picker.Install();
        Picker.Answer = _ => project;
        try
        {
            Ui.Click(DiagramEditingTests.Ribbon("butOpenProject"));
            RunUntil(() => Designer.Model.Project?.ProjectFile?.FullName == project);
        }
        finally
        {
            Picker.Answer = null;
        }
        Assert.Equal(project, Designer.Model.Project?.ProjectFile?.FullName);
    }
}
