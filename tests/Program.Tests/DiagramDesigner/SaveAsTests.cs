using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using Strings = Languages.Properties.Resources;

namespace Program.Tests.DiagramDesigner;

/// <summary>"Save diagram as" on the ribbon, with the file picker answered.</summary>
[Collection("Designer")]
public class SaveAsTests
{
    [AvaloniaFact]
    public void Save_diagram_as_saves_the_new_diagram_with_its_project_then_moves_it_to_the_new_name()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        var project = Path.Combine(folder, "P.sherpa");
        Picker.Install();
        Picker.Answer = title => title == Strings.SaveProjectAs ? project : Path.Combine(folder, "First.process");
        try
        {
            // the new diagram of a new start: the project is asked for first, then the diagram
            Designer.Open();
            var diagram = Designer.Diagram;
            Ui.Click(Ribbon("butSaveAsDiagram"));
            RunUntil(() => File.Exists(project) && File.ReadAllText(project).Contains("First.process"));
            Assert.Contains("First.process", File.ReadAllText(project));
            Assert.False(diagram.IsNotInProject);

            // saved as another name: the file moves, the project follows when saved
            Picker.Answer = _ => Path.Combine(folder, "Second.process");
            Ui.Click(Ribbon("butSaveAsDiagram"));
            RunUntil(() => File.Exists(Path.Combine(folder, "Second.process")));
            Assert.Equal(Path.Combine(folder, "Second.process"), diagram.ThisPath.FullName);
            Assert.False(File.Exists(Path.Combine(folder, "First.process")));
            Assert.Equal("Second", Designer.Model.CurrentTabItem.Content.InnerHeader);
            Ui.Click(Ribbon("butSaveAll"));
            RunUntil(() => File.ReadAllText(project).Contains("Second.process"));
            Assert.Contains("Second.process", File.ReadAllText(project));
        }
        finally
        {
            Picker.Answer = null;
        }
    }

    [AvaloniaFact]
    public void Changed_diagram_whose_save_is_cancelled_on_closing_keeps_its_tab()
    {
        Designer.Open();
        var diagram = Designer.Diagram;
        Ui.DoubleClick(PaletteBlock("Assign"));
        Assert.True(diagram.IsChanged);
        var asked = false;
        Picker.Install();
        Picker.Answer = _ => { asked = true; return null; };
        try
        {
            // its cross, "Yes" to save it, the project's file picker cancelled
            var tabs = Ui.Named<global::DiagramDesigner.Controls.TabControlEx>(Designer.Window, "DesignersTabControl");
            Ui.Click(tabs.GetVisualDescendants().OfType<Button>().First(b => b.Name == "butClose" && (b.DataContext as global::DiagramDesigner.Models.TabItem)?.Content == diagram));
            Window box = null;
            RunUntil(() => (box = Designer.Window.OwnedWindows.FirstOrDefault(w => w.GetVisualDescendants().OfType<Button>().Any(b => $"{b.Content}" == "Yes"))) != null);
            Ui.Click(box!.GetVisualDescendants().OfType<Button>().First(b => $"{b.Content}" == "Yes"));
            RunUntil(() => asked);
            Designer.Run();
        }
        finally
        {
            Picker.Answer = null;
        }
        Assert.Contains(Designer.Model.TabItemList, t => t.Content == diagram);
        Assert.True(diagram.IsChanged);
    }
}
