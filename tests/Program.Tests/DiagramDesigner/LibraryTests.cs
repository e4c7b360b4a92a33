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
/// The library of templates: a folder made in it, a saved diagram added as a template and
/// inserted into another diagram.
/// </summary>
[Collection("Designer")]
public class LibraryTests
{
    /// <summary>The input box the library asks a name with: the name typed, OK.</summary>
    private static void Answer(string text)
    {
        InputBoxWindow box = null;
        RunUntil(() => (box = Designer.Window.OwnedWindows.OfType<InputBoxWindow>().FirstOrDefault()) != null);
        Assert.NotNull(box);
        Ui.Type(Ui.Named<TextBox>(box!, "text_name"), text);
        Ui.Click(Ui.Named<Button>(box!, "but_ok"));
    }

    [AvaloniaFact]
    public void Diagram_added_to_a_library_folder_is_inserted_into_a_new_diagram()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, "Lib");
        var diagram = Designer.Diagram;
        Ui.DoubleClick(PaletteBlock("Assign"));
        Ui.Click(Ribbon("butSave"));
        RunUntil(() => !diagram.IsChanged);

        var libraryFolder = "tests-" + Guid.NewGuid().ToString("N")[..8];
        var libraryPath = Path.Combine(MainHelpers.Paths.PathLibrary, libraryFolder);
        try
        {
            var tab = Designer.Window.GetVisualDescendants().OfType<TabItem>().First(t => (t.Header as string) == Strings.Library);
            Ui.Click(tab);
            var view = Designer.Window.GetVisualDescendants().OfType<LibraryView>().First();
            var tree = Ui.Named<TreeView>(view, "TreeFilesStructure");
            Button Tool(string tip) => view.GetVisualDescendants().OfType<Button>().First(b => ToolTip.GetTip(b) as string == tip);
            // the edit box of the item Rename was pressed on, once the tree shows it
            TextBox EditBox()
            {
                TextBox box = null;
                RunUntil(() => (box = tree.GetVisualDescendants().OfType<TextBox>().FirstOrDefault(t => t.Name == "textBox" && Ui.Shown(t))) != null);
                return box!;
            }

            // a folder in the library's root
            tree.SelectedItem = null;
            Designer.Run();
            Ui.Click(Tool(Strings.NewFolder));
            Answer(libraryFolder);
            RunUntil(() => Directory.Exists(libraryPath));
            Assert.True(Directory.Exists(libraryPath));

            // the saved diagram added into it as a template
            var folderItem = Designer.Model.Library.FileSystem.OfType<FileSystemViewModel>().First(f => f.Directory.Name == libraryFolder);
            tree.SelectedItem = folderItem;
            Designer.Run();
            Ui.Click(Tool(Strings.AddDiagramToLibrary));
            Answer("Template");
            var template = Path.Combine(libraryPath, "Template.process");
            RunUntil(() => File.Exists(template) && folderItem.Folders.OfType<FileViewModel>().Any());
            Assert.True(File.Exists(template));

            // inserted into a new diagram: the template's blocks come without its start block
            Ui.Click(Ribbon("butNewDiagram"));
            RunUntil(() => Designer.Diagram != diagram);
            var target = Designer.Diagram;
            Assert.Single(target.Blocks);
            folderItem.IsExpanded = true;
            Designer.Run();
            tree.SelectedItem = folderItem.Folders.OfType<FileViewModel>().First();
            Designer.Run();
            Assert.IsType<FileViewModel>(tree.SelectedItem);
            Ui.Click(Tool(Strings.InsertIntoDiagram));
            RunUntil(() => target.Blocks.Count() == 2);
            Assert.Contains(target.Blocks, b => b.ToolboxItemSettings.InternalName == "Assign");

            // renamed in place: the new name typed in its edit box, Enter, the file on disk takes it
            Ui.Click(Tool(Strings.Rename));
            Ui.TypeAndEnter(EditBox(), "Renamed");
            RunUntil(() => File.Exists(Path.Combine(libraryPath, "Renamed.process")));
            Assert.True(File.Exists(Path.Combine(libraryPath, "Renamed.process")));
            Assert.False(File.Exists(template));

            // the folder renamed the same way: its template, found again under it, is inserted from the new place
            tree.SelectedItem = folderItem;
            Designer.Run();
            Ui.Click(Tool(Strings.Rename));
            Ui.TypeAndEnter(EditBox(), libraryFolder + "-renamed");
            RunUntil(() => Directory.Exists(libraryPath + "-renamed"));
            Assert.True(Directory.Exists(libraryPath + "-renamed"));
            tree.SelectedItem = folderItem.Folders.OfType<FileViewModel>().First();
            Designer.Run();
            Ui.Click(Tool(Strings.InsertIntoDiagram));
            RunUntil(() => target.Blocks.Count() == 3);
            Assert.Equal(3, target.Blocks.Count());
        }
        finally
        {
            foreach (var path in new[] { libraryPath, libraryPath + "-renamed" })
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
        }
    }
}
