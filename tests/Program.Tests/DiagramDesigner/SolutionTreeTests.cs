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
    /// the submenu, if given). The rows under a project are built anew whenever the project changes,
    /// also once a menu is open (the jobs a paste or an import left end then), and the menu closes
    /// with its row: the row is then found again as the tree shows it, and its menu opened again.
    /// </summary>
    private static void Choose(TreeView tree, Func<object, bool> match, string header, string submenu = null)
    {
        Control target = null;
        MenuItem parent = null, entry = null;
        RunUntil(() =>
        {
            if (target == null || !target.ContextMenu!.IsOpen || !Ui.Shown(target))
            {
                target?.ContextMenu!.Close();
                parent = null;
                Designer.Run();
                var row = Row(tree, match);
                if (!Ui.Shown(row)) return false;
                target = row.GetVisualDescendants().OfType<Control>().First(c => c.ContextMenu != null);
                Press(target, MouseButton.Right);
                return false;
            }
            IEnumerable<object> items = target.ContextMenu.Items;
            if (submenu != null)
            {
                if (parent == null || !parent.IsSubMenuOpen)
                {
                    parent = items.OfType<MenuItem>().First(i => (i.Header as string) == submenu);
                    if (Ui.Shown(parent)) Press(parent, MouseButton.Left);
                    return false;
                }
                items = parent.Items;
            }
            entry = items.OfType<MenuItem>().First(i => (i.Header as string) == header);
            return Ui.Shown(entry);
        });
        Press(entry!, MouseButton.Left);
        target.ContextMenu!.Close();
        Designer.Run();
    }

    private static void Press(Control control, MouseButton button)
    {
        var top = TopLevel.GetTopLevel(control)!;
        var p = Ui.Center(control, top);
        top.MouseDown(p, button);
        top.MouseUp(p, button);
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

        // the diagram renamed from the toolbar: Delete in its edit box takes out a character, not the item
        tree.SelectedItem = diagram;
        Designer.Run();
        Ui.Click(view.GetVisualDescendants().OfType<Button>().First(b => ToolTip.GetTip(b) as string == Strings.ProjectContextFolderRename));
        TextBox box = null;
        RunUntil(() => (box = tree.GetVisualDescendants().OfType<TextBox>().FirstOrDefault(t => t.Name == "textBox" && Ui.Shown(t))) != null);
        var top = TopLevel.GetTopLevel(box!)!;
        top.KeyTextInput("x");
        top.KeyPress(Key.Left, RawInputModifiers.None, PhysicalKey.ArrowLeft, null);
        top.KeyPress(Key.Delete, RawInputModifiers.None, PhysicalKey.Delete, null);
        Designer.Run();
        Assert.Equal(".process", box.Text);
        top.KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, null);
        Designer.Run();
        Assert.Contains(diagram, project.Diagrams);
    }
}
