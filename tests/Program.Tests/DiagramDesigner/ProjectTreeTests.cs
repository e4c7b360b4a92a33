using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Views;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using Strings = Languages.Properties.Resources;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The project's tree on the Project tab: its toolbar acts on the item chosen in the tree, files
/// on disk follow.
/// </summary>
[Collection("Designer")]
public class ProjectTreeTests
{
    private static TreeView OpenProjectTab()
    {
        var tab = Designer.Window.GetVisualDescendants().OfType<TabItem>().First(t => (t.Header as string) == Strings.Project);
        Ui.Click(tab);
        return Designer.Window.GetVisualDescendants().OfType<ProjectView>().First().TreeProjectStructure;
    }

    private static Button Tool(TreeView tree, string tip) =>
        ((Control)tree.Parent!).GetVisualDescendants().OfType<Button>().First(b => ToolTip.GetTip(b) as string == tip);

    [AvaloniaFact]
    public void New_diagram_is_named_in_the_tree_set_as_main_saved_and_deleted_from_disk()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var projectFile = CreateSolution(folder, "Tree");
        var projectFolder = Path.GetDirectoryName(projectFile)!;
        var project = Designer.Model.Project;
        var tree = OpenProjectTab();

        // the project's folder chosen, "new diagram": the new file's name is edited in place
        tree.SelectedItem = project.Instance;
        Designer.Run();
        Ui.Click(Tool(tree, Strings.ProjectMenuFolderAddNew));
        ProjectFileItem added = null;
        RunUntil(() => (added = project.Diagrams.FirstOrDefault(d => d.IsEditMode)) != null);
        Assert.NotNull(added);
        Assert.True(File.Exists(added.ThisPath.FullName));
        // Delete in the edit box takes out the character after the caret, not the item
        var box = tree.GetVisualDescendants().OfType<TextBox>().First(t => t.Name == "textBox" && t.IsEffectivelyVisible);
        TopLevel.GetTopLevel(box)!.KeyTextInput("x");
        TopLevel.GetTopLevel(box)!.KeyPress(Key.Left, RawInputModifiers.None, PhysicalKey.ArrowLeft, null);
        TopLevel.GetTopLevel(box)!.KeyPress(Key.Delete, RawInputModifiers.None, PhysicalKey.Delete, null);
        Designer.Run();
        Assert.Equal(".process", box.Text);
        Ui.TypeAndEnter(tree.GetVisualDescendants().OfType<TextBox>().First(t => t.Name == "textBox" && t.IsEffectivelyVisible), "Orders");
        RunUntil(() => File.Exists(Path.Combine(projectFolder, "Orders.process")));
        Assert.True(File.Exists(Path.Combine(projectFolder, "Orders.process")));
        var orders = project.Diagrams.Single(d => d.ThisPath.Name == "Orders.process");

        // set as main, saved with the project
        tree.SelectedItem = orders;
        Designer.Run();
        Ui.Click(Tool(tree, Strings.ProjectContextFileAsMain));
        Assert.True(orders.Main);
        Assert.Single(project.Diagrams, d => d.Main);
        Ui.Click(Ribbon("butSaveAll"));
        RunUntil(() => File.ReadAllText(projectFile).Contains("Orders.process"));
        var saved = File.ReadAllText(projectFile);
        var entry = saved[saved.IndexOf("Orders.process", StringComparison.Ordinal)..];
        Assert.StartsWith("\"Main\": true", entry[(entry.IndexOf(',') + 1)..].Trim());

        // delete, from the disk too
        tree.SelectedItem = orders;
        Designer.Run();
        Ui.Click(Tool(tree, Strings.ProjectContextFolderDelete));
        ProjectItemDeleteWindow dialog = null;
        RunUntil(() => (dialog = Designer.Window.OwnedWindows.OfType<ProjectItemDeleteWindow>().FirstOrDefault()) != null);
        Ui.Click(Ui.Named<Button>(dialog!, "but2"));
        RunUntil(() => !File.Exists(orders.ThisPath.FullName));
        Assert.False(File.Exists(Path.Combine(projectFolder, "Orders.process")));
        Assert.DoesNotContain(project.Diagrams, d => d.ThisPath.Name == "Orders.process");
    }

    [AvaloniaFact]
    public void Renaming_a_diagram_to_the_name_of_a_file_beside_it_keeps_both_files()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var projectFile = CreateSolution(folder, "Clash");
        var projectFolder = Path.GetDirectoryName(projectFile)!;
        var project = Designer.Model.Project;
        var diagram = project.Diagrams.Single();
        var diagramFile = diagram.ThisPath.FullName;
        // a file of the project's folder that the project does not list
        var other = Path.Combine(projectFolder, "Other.process");
        File.WriteAllText(other, "other file");
        var tree = OpenProjectTab();

        tree.SelectedItem = diagram;
        Designer.Run();
        Ui.Click(Tool(tree, Strings.ProjectContextFolderRename));
        Ui.TypeAndEnter(tree.GetVisualDescendants().OfType<TextBox>().First(t => t.Name == "textBox" && t.IsEffectivelyVisible), "Other");
        Designer.Run();
        Ui.Click(Ribbon("butSaveAll"));
        Designer.Run();

        // the item keeps its file; the other file stays as it was
        Assert.Equal(diagramFile, diagram.ThisPath.FullName);
        Assert.True(File.Exists(diagramFile));
        Assert.Equal("other file", File.ReadAllText(other));
        Assert.Contains(Path.GetFileName(diagramFile), File.ReadAllText(projectFile));
    }

    [AvaloniaFact]
    public void Renaming_a_diagram_by_the_case_of_its_letters_renames_its_file()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var projectFile = CreateSolution(folder, "Case");
        var projectFolder = Path.GetDirectoryName(projectFile)!;
        var diagram = Designer.Model.Project.Diagrams.Single();
        var lower = Path.GetFileNameWithoutExtension(diagram.ThisPath.Name).ToLowerInvariant();
        Assert.NotEqual(lower, Path.GetFileNameWithoutExtension(diagram.ThisPath.Name));
        var tree = OpenProjectTab();

        tree.SelectedItem = diagram;
        Designer.Run();
        Ui.Click(Tool(tree, Strings.ProjectContextFolderRename));
        Ui.TypeAndEnter(tree.GetVisualDescendants().OfType<TextBox>().First(t => t.Name == "textBox" && t.IsEffectivelyVisible), lower);
        Designer.Run();

        // the file on disk has the name the tree shows
        Assert.Equal(lower + ".process", diagram.ThisPath.Name);
        Assert.Equal(new[] { lower + ".process" }, Directory.GetFiles(projectFolder, "*.process").Select(Path.GetFileName));
    }
}
