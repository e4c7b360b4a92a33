using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Views;
using DiagramDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;
using Strings = Languages.Properties.Resources;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// The solution's tree on the Solution tab: its toolbar and its rows' menus act on the project,
/// the tree shows what they did.
/// </summary>
[Collection("Designer")]
public class SolutionTreeTests
{
    private static TreeViewItem Row(TreeView tree, Func<object, bool> match) =>
        tree.GetVisualDescendants().OfType<TreeViewItem>().FirstOrDefault(t => t.DataContext != null && match(t.DataContext));

    /// <summary>
    /// Right button on the row of the item <paramref name="match"/> finds, then the menu's entry (under
    /// the submenu, if given). The row is looked up once the jobs in hand have run, as the tree shows
    /// it then: the rows under a project are built anew whenever the project changes, so one found
    /// before may be gone.
    /// </summary>
    private static void Choose(TreeView tree, Func<object, bool> match, string header, string submenu = null)
    {
        TreeViewItem row = null;
        Designer.Run();
        RunUntil(() => Ui.Shown(row = Row(tree, match)));
        var target = row!.GetVisualDescendants().OfType<Control>().First(c => c.ContextMenu != null);
        var top = TopLevel.GetTopLevel(target)!;
        var p = Ui.Center(target, top);
        top.MouseDown(p, MouseButton.Right);
        top.MouseUp(p, MouseButton.Right);
        Designer.Run();
        IEnumerable<object> items = target.ContextMenu!.Items;
        if (submenu != null)
        {
            var parent = items.OfType<MenuItem>().First(i => (i.Header as string) == submenu);
            Ui.Click(parent);
            items = parent.Items;
        }
        Ui.Click(items.OfType<MenuItem>().First(i => (i.Header as string) == header));
        target.ContextMenu.Close();
        Designer.Run();
    }

    [AvaloniaFact]
    public void Copy_paste_link_and_reference_on_the_solution_tab_show_in_its_tree()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var projectFile = CreateSolution(folder, "Sol");
        var project = Designer.Model.Project;
        var diagram = project.Diagrams.Single();
        var tab = Designer.Window.GetVisualDescendants().OfType<TabItem>().First(t => (t.Header as string) == Strings.Solution);
        Ui.Click(tab);
        var view = Designer.Window.GetVisualDescendants().OfType<SolutionView>().First();
        var tree = view.GetVisualDescendants().OfType<TreeView>().First();

        // a new folder from the project's menu; the diagram copied from its row's menu, pasted
        // from the folder's menu: a copy in the folder, shown in the tree
        Choose(tree, d => d is SolutionProjectItem, Strings.ProjectContextFolderNewFolder, Strings.ProjectContextFolderAdd);
        RunUntil(() => Row(tree, d => d is ProjectFolderItem f && f != project.Instance) != null);
        var sub = (ProjectFolderItem)Row(tree, d => d is ProjectFolderItem f && f != project.Instance).DataContext;
        Choose(tree, d => d == diagram, Strings.ProjectContextFolderCopy);
        Choose(tree, d => d == sub, Strings.ProjectContextFolderPaste);
        var copy = Path.Combine(sub.ThisPath.FullName, Path.GetFileNameWithoutExtension(diagram.DisplayName) + "1.process");
        RunUntil(() => Row(tree, d => d is ProjectFileItem f && f.ThisPath.FullName == copy) != null);
        Assert.True(File.Exists(copy));
        Assert.NotNull(Row(tree, d => d is ProjectFileItem f && f.ThisPath.FullName == copy));

        // a link to a diagram outside the project, from the project's menu and the file picker
        var outside = Path.Combine(folder, "Outside.process");
        File.Copy(diagram.ThisPath.FullName, outside);
        Picker.Install();
        Picker.Answer = _ => outside;
        try
        {
            Choose(tree, d => d is SolutionProjectItem, Strings.ProjectContextFolderAddLinkExists, Strings.ProjectContextFolderAdd);
            RunUntil(() => Row(tree, d => d is ProjectLinkItem) != null);
        }
        finally
        {
            Picker.Answer = null;
        }
        Assert.Equal(outside, ((ProjectLinkItem)Row(tree, d => d is ProjectLinkItem).DataContext).ThisPath.FullName);

        // a reference, from the references' menu and its window
        Choose(tree, d => d is ReferencesFolder, Strings.AddReference);
        AddReferenceWindow window = null;
        RunUntil(() => (window = Designer.Window.OwnedWindows.OfType<AddReferenceWindow>().FirstOrDefault()) != null);
        Ui.Type(Ui.Named<TextBox>(window!, "textName"), "System.Numerics");
        Ui.Click(Ui.Named<Button>(window, "but_ok"));
        Assert.Contains(project.References.Items, r => r.ItemValue == "System.Numerics");

        Ui.Click(DiagramEditingTests.Ribbon("butSaveAll"));
        RunUntil(() => File.ReadAllText(projectFile).Contains("System.Numerics"));
        var saved = File.ReadAllText(projectFile);
        Assert.Contains("System.Numerics", saved);
        Assert.Contains("Outside.process", saved);
        Assert.Contains(Path.GetFileName(copy), saved);
    }
}
