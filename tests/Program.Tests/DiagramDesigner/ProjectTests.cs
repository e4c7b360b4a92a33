using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Controls;
using DiagramDesigner.Models;
using DiagramDesigner.Views;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Projects and solutions: a new solution through the create-project window, a diagram edited
/// and saved into it, and the project opened again.
/// </summary>
[Collection("Designer")]
public class ProjectTests
{
    private static string NewFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Runs the UI jobs until the condition holds (work queued behind dialogs and saves, or done on other threads), or the seconds are up.</summary>
    internal static void RunUntil(Func<bool> done, int seconds = 60)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < seconds)
        {
            Designer.Run();
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// "Create solution" on the ribbon, then the create-project window: name, location, Create.
    /// </summary>
    internal static string CreateSolution(string folder, string name)
    {
        var window = Designer.Open();
        Ui.Click(Ribbon("butNewSolution"));
        CreateProjectWindow dialog = null;
        RunUntil(() => (dialog = window.OwnedWindows.OfType<CreateProjectWindow>().FirstOrDefault()) != null);
        Assert.NotNull(dialog);
        Ui.Type(Ui.Named<TextBox>(dialog, "text_projectname"), name);
        // what the folder button's picker gives: the folder becomes the first location
        var location = Ui.Named<ComboBox>(dialog, "text_location");
        location.Items.Insert(0, folder);
        location.SelectedIndex = 0;
        Designer.Run();
        Ui.Click(Ui.Named<Button>(dialog, "but_ok"));
        var project = Directory.Exists(folder)
            ? Path.Combine(folder, name, name + ".sherpa")
            : "";
        RunUntil(() => File.Exists(project) && Designer.Model.TabItemList.Any(t => t.Content?.FileItem != null));
        return project;
    }

    [AvaloniaFact]
    public void New_solution_creates_the_project_and_its_diagram_on_disk_then_save_as_asks_where()
    {
        var folder = NewFolder();
        Picker.Install();
        var project = CreateSolution(folder, "Demo");

        Assert.True(File.Exists(project), project);
        Assert.True(File.Exists(Path.ChangeExtension(project, "sherpax")));
        var diagrams = Directory.GetFiles(Path.GetDirectoryName(project)!, "*.process");
        var diagram = Assert.Single(diagrams);
        Assert.Contains("Start", File.ReadAllText(diagram));
        Assert.Equal(project, Designer.Model.Project.ProjectFile.FullName);

        // "Save diagram as" right after: the picker asks, the diagram goes where it was told
        var chosen = Path.Combine(Path.GetDirectoryName(project)!, "Chosen.process");
        Picker.Answer = _ => chosen;
        try
        {
            Ui.Click(Ribbon("butSaveAsDiagram"));
            RunUntil(() => File.Exists(chosen));
        }
        finally
        {
            Picker.Answer = null;
        }
        Assert.True(File.Exists(chosen));
        Assert.Equal(chosen, Designer.Diagram.ThisPath.FullName);
    }

    [AvaloniaFact]
    public void Diagram_saved_in_the_project_opens_again_with_its_blocks_and_connection()
    {
        var folder = NewFolder();
        Picker.Install();
        var project = CreateSolution(folder, "Saved");
        var diagram = Designer.Diagram;
        Assert.NotNull(diagram.FileItem);
        var file = diagram.ThisPath.FullName;

        Ui.DoubleClick(PaletteBlock("Assign"));
        var start = Block(diagram, "Start");
        var assign = Block(diagram, "Assign");
        Ui.Drag(ConnectorOf(start, "Next"), ConnectorOf(assign, "In"));
        Assert.True(diagram.IsChanged);

        Ui.Click(Ribbon("butSave"));
        RunUntil(() => !diagram.IsChanged);
        Assert.False(diagram.IsChanged);
        var text = File.ReadAllText(file);
        Assert.Contains("Assign", text);
        Assert.Contains("<Connection>", text);

        // its tab closed by its cross, then opened again from the ribbon: the diagram shows again
        var tabs = Ui.Named<TabControlEx>(Designer.Window, "DesignersTabControl");
        Ui.Click(tabs.GetVisualDescendants().OfType<Button>().First(b => b.Name == "butClose" && (b.DataContext as global::DiagramDesigner.Models.TabItem)?.Content == diagram));
        RunUntil(() => Designer.Model.TabItemList.All(t => t.Content != diagram));
        Assert.DoesNotContain(Designer.Model.TabItemList, t => t.Content == diagram);
        Picker.Answer = _ => file;
        try
        {
            Ui.Click(Ribbon("butOpen"));
            RunUntil(() => TopLevel.GetTopLevel(diagram.View) == Designer.Window && diagram.View.IsEffectivelyVisible);
        }
        finally
        {
            Picker.Answer = null;
        }
        Assert.Same(diagram, Designer.Diagram);
        Assert.True(TopLevel.GetTopLevel(diagram.View) == Designer.Window && diagram.View.IsEffectivelyVisible);

        // a new window, as at the next start, opens the project from its file
        Designer.Open();
        Designer.Model.OpenFromFileName(project);
        RunUntil(() => Designer.Model.TabItemList.Any(t => t.Content?.ThisPath?.FullName == file));
        var tab = Designer.Model.TabItemList.First(t => t.Content?.ThisPath?.FullName == file);
        var reopened = tab.Content;
        RunUntil(() => reopened.Blocks.Count() == 2 && Connections(reopened).Length == 1);
        Assert.Equal(2, reopened.Blocks.Count());
        var connection = Assert.Single(Connections(reopened));
        Assert.Equal("Start", connection.Source.ParentDesignerItem.ToolboxItemSettings.InternalName);
        Assert.Equal("Assign", connection.Sink.ParentDesignerItem.ToolboxItemSettings.InternalName);
    }

    [AvaloniaFact]
    public void Opening_a_project_shows_its_loading_progress_until_it_is_loaded()
    {
        var folder = NewFolder();
        Picker.Install();
        var project = CreateSolution(folder, "Progress");

        Designer.Open();
        LoadProgressWindow progress = null;
        using (Window.WindowOpenedEvent.AddClassHandler(typeof(LoadProgressWindow), (s, _) => progress ??= (LoadProgressWindow)s))
        {
            Designer.Model.OpenFromFileName(project);
            RunUntil(() => Designer.Model.TabItemList.Any(t => t.Content?.FileItem != null) && progress?.IsVisible == false);
        }
        Assert.NotNull(progress);
        Assert.Equal(Languages.Properties.Resources.LoadProjectProgressText, progress.Title);
        Assert.False(progress.IsVisible);
    }

    [AvaloniaFact]
    public void A_diagram_that_fails_to_load_shows_the_error_in_the_log()
    {
        var folder = NewFolder();
        Picker.Install();
        var project = CreateSolution(folder, "Faulty");
        var window = Designer.Window;
        Ui.Click(Ui.Named<Avalonia.Controls.Primitives.ToggleButton>(window, "butLogViewShow"));
        var log = Designer.Model.LogViewModel;
        log.OnButPanelViewClear();  // what earlier tests logged in this process
        var broken = Path.Combine(Path.GetDirectoryName(project)!, "Broken.process");
        File.WriteAllText(broken, "not a diagram");

        Designer.Model.OpenFromFileName(broken);
        LogItem[] Lines() => ((LogView)log.ThisView).listLog.Rows.Select(r => r[0].Value as LogItem).Where(i => i != null).ToArray();
        PanelTests.Pump(() => Lines().Any(i => i.MessageBlock == "Broken.process"));

        var error = Assert.Single(Lines(), i => i.MessageBlock == "Broken.process");
        Assert.StartsWith(Languages.Properties.Resources.ErrorLoadDiagram, error.Text);
    }

    [AvaloniaFact]
    public void A_diagram_with_an_older_block_names_it_in_the_log_when_the_project_opens()
    {
        var folder = NewFolder();
        Picker.Install();
        var project = CreateSolution(folder, "Older");
        var diagram = Designer.Diagram;
        Ui.DoubleClick(PaletteBlock("Assign"));
        var assign = Block(diagram, "Assign");
        // the block as an earlier palette made it
        assign.ToolboxItemSettings.Version -= 1;
        Ui.Click(Ribbon("butSave"));
        RunUntil(() => !diagram.IsChanged);

        var window = Designer.Open();
        Ui.Click(Ui.Named<Avalonia.Controls.Primitives.ToggleButton>(window, "butLogViewShow"));
        var log = Designer.Model.LogViewModel;
        log.OnButPanelViewClear();  // what earlier tests logged in this process
        Designer.Model.OpenFromFileName(project);
        LogItem[] Lines() => ((LogView)log.ThisView).listLog.Rows.Select(r => r[0].Value as LogItem).Where(i => i != null).ToArray();
        var message = string.Format(Languages.Properties.Resources.CheckBlockVersionMessage, assign.ToolboxItemSettings.DisplayName);
        PanelTests.Pump(() => Lines().Any(i => i.Text == message));

        Assert.Contains(Lines(), i => i.Text == message && i.MessageBlock == diagram.ThisPath.Name);
        Assert.Contains(Lines(), i => i.Text == Languages.Properties.Resources.PressCtrlRForUpdate);
    }
}
