using System.Diagnostics;
using System.Security;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Functionality;
using ToolboxDesigner.Windows;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;
using PropertyGrid = Avalonia.PropertyGrid.Controls.PropertyGrid;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// A block's selector and image arguments, each edited in its own window from the property
/// grid's "..." button. Such blocks come with diagrams of the larger block library; the diagram
/// here carries one.
/// </summary>
[Collection("Designer")]
public class ArgumentWindowsTests
{
    /// <summary>A project whose opened diagram holds a block with a selector and an image argument, selected.</summary>
    private static (string folder, DesignerItem block) OpenBlock(string selector = "")
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        Picker.Install();
        var project = Path.GetDirectoryName(CreateSolution(folder, "Args"))!;
        var settings = "<ToolboxItemSettings DisplayName=\"Click element\" InternalName=\"ClickUI\" FriendlyName=\"Click element\" Code=\"\" PathStyle=\"BlueLightRectangle\" Version=\"1\" ImageType=\"NoImage\" Width=\"140\" Height=\"60\" xmlns=\"clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner\"><ToolboxItemSettings.Properties><PropertiesCollection>"
            + "<Property Name=\"Selector\" Caption=\"Selector\" CatalogName=\"Required\" Type=\"Selector\" Value=\"" + SecurityElement.Escape(selector) + "\" Visible=\"True\" ReadOnly=\"False\" />"
            + "<Property Name=\"Image\" Caption=\"Image\" CatalogName=\"Main properties\" Type=\"Image\" Value=\"\" Visible=\"True\" ReadOnly=\"False\" />"
            + "</PropertiesCollection></ToolboxItemSettings.Properties><ToolboxItemSettings.ConnectorsSettings><ConnectorsSettingsCollection /></ToolboxItemSettings.ConnectorsSettings></ToolboxItemSettings>";
        var file = Path.Combine(project, "Desk.process");
        File.WriteAllText(file, "<Root><DesignerItems><DesignerItem><Left>100</Left><Top>100</Top><Width>140</Width><Height>60</Height>"
            + $"<ID>{Guid.NewGuid()}</ID><zIndex>0</zIndex><IsGroup>false</IsGroup><IsEnabled>true</IsEnabled><ParentID>{Guid.Empty}</ParentID><Description></Description>"
            + $"<Content>{SecurityElement.Escape(settings)}</Content></DesignerItem></DesignerItems><Connections /><Properties /></Root>");
        Picker.Answer = _ => file;
        try
        {
            Ui.Click(DiagramEditingTests.Ribbon("butOpen"));
            RunUntil(() => Designer.Diagram?.ThisPath?.FullName == file && Designer.Diagram.Blocks.Any());
        }
        finally
        {
            Picker.Answer = null;
        }
        var block = DiagramEditingTests.Block(Designer.Diagram, "ClickUI");
        Ui.Click(block);
        return (folder, block);
    }

    private static void Edit(string property)
    {
        var grid = Designer.Window.FindControl<PropertyGrid>("ItemPropertyGrid")!;
        var label = grid.GetVisualDescendants().OfType<TextBlock>().First(t => t.IsEffectivelyVisible && t.Text?.TrimEnd('*') == property);
        // the "..." button on the label's line
        var top = TopLevel.GetTopLevel(grid)!;
        var y = Ui.Center(label, top).Y;
        Ui.Click(grid.GetVisualDescendants().OfType<Button>().Where(b => b.IsEffectivelyVisible && (b.Content as string) == "...")
            .OrderBy(b => Math.Abs(Ui.Center(b, top).Y - y)).First());
    }

    [AvaloniaFact]
    public void Image_loaded_in_its_window_is_kept_beside_the_project_and_named_by_the_argument()
    {
        var (folder, block) = OpenBlock();
        var picture = Path.Combine(folder, "picture.png");
        File.WriteAllBytes(picture, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));

        Edit("Image");
        ImageWindow window = null;
        RunUntil(() => (window = Designer.Window.OwnedWindows.OfType<ImageWindow>().FirstOrDefault(w => !w.IsClosed)) != null
            && window.GetVisualDescendants().OfType<Button>().Any(b => b.Name == "Load"));
        Picker.Answer = _ => picture;
        try
        {
            Ui.Click(Ui.Named<Button>(window!, "Load"));
            RunUntil(() => window.GetVisualDescendants().OfType<Image>().Any(i => i.Source != null));
        }
        finally
        {
            Picker.Answer = null;
        }
        Ui.Click(Ui.Named<Button>(window, "Ok"));
        RunUntil(() => window.IsClosed);

        var id = block.ToolboxItemSettings.Properties.First(p => p.Name == "Image").Value;
        Assert.True(Guid.TryParse(id, out var guid) && guid != Guid.Empty, id);
        var kept = Path.Combine(Path.GetDirectoryName(Designer.Model.Project.ProjectFile.FullName)!, "Images", id + ".png");
        Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(kept));

        // opened again and closed with OK, the image left as it is: it stays
        Edit("Image");
        RunUntil(() => (window = Designer.Window.OwnedWindows.OfType<ImageWindow>().FirstOrDefault(w => !w.IsClosed)) != null
            && window.GetVisualDescendants().OfType<Image>().Any(i => i.Source != null));
        Ui.Click(Ui.Named<Button>(window!, "Ok"));
        RunUntil(() => window.IsClosed);
        Assert.Equal(id, block.ToolboxItemSettings.Properties.First(p => p.Name == "Image").Value);
        Assert.True(File.Exists(kept));
    }

    [AvaloniaFact]
    public void Selector_window_asks_the_element_explorer_over_its_pipe_and_takes_the_selector_it_sends()
    {
        var (_, block) = OpenBlock();
        // the element explorer's side of its pipe, named as valvario names it
        var explorer = new NamedPipeWrapper.NamedPipeServer<string>("ValvaRio" + Helpers.SystemInformation.GetUserSessionId());
        string asked = null;
        explorer.ClientMessage += (_, message) => asked = message;
        explorer.Start();
        var self = Environment.ProcessId.ToString();
        try
        {
            Edit("Selector");
            OldSelectorWindow window = null;
            RunUntil(() => (window = Designer.Window.OwnedWindows.OfType<OldSelectorWindow>().FirstOrDefault(w => !w.IsClosed)) != null
                && window.GetVisualDescendants().OfType<Button>().Any(b => b.Name == "butOpenValvaRio"));
            Ui.Click(Ui.Named<Button>(window!, "butOpenValvaRio"));
            RunUntil(() => asked != null);
            Assert.StartsWith("GoSelector|||", asked);

            var selector = "<Selector><Process Name=\"calc\" /><UIElement Name=\"Equals\" ControlType=\"Button\" /></Selector>";
            explorer.PushMessage("SetSelector|||" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(selector)));
            RunUntil(() => window.SelectorDataGrid.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == "Equals"));
            Assert.Contains(window.SelectorDataGrid.GetVisualDescendants().OfType<TextBlock>(), t => t.Text == "Equals");

            Ui.Click(Ui.Named<Button>(window, "Ok"));
            RunUntil(() => window.IsClosed);
            var value = block.ToolboxItemSettings.Properties.First(p => p.Name == "Selector").Value;
            Assert.Contains("Name=\"calc\"", value);
            Assert.Contains("Name=\"Equals\"", value);
        }
        finally
        {
            explorer.Stop();
            // the explorer the window starts when it finds none
            foreach (var p in Process.GetProcessesByName("valvario"))
            {
                try
                {
                    if (File.ReadAllText($"/proc/{p.Id}/stat").Split(") ")[1].Split(' ')[1] == self)
                        p.Kill();
                }
                catch (IOException) { }
            }
        }
    }

    [AvaloniaFact]
    public void Cell_edited_in_the_first_row_of_the_selector_window_changes_that_row_alone()
    {
        var rows = string.Concat(Enumerable.Range(1, 40).Select(i => $"<UIElement Name=\"Item{i}\" ControlType=\"Button\" />"));
        var (_, block) = OpenBlock($"<Selector><Process Name=\"calc\" />{rows}</Selector>");
        Edit("Selector");
        OldSelectorWindow window = null;
        RunUntil(() => (window = Designer.Window.OwnedWindows.OfType<OldSelectorWindow>().FirstOrDefault(w => !w.IsClosed)) != null
            && window.SelectorDataGrid.GetVisualDescendants().OfType<TextBlock>().Any(t => t.Text == "calc"));

        // the first row's Name cell edited with F2: part typed, the list scrolled down, the rest typed
        Ui.Click(window!.SelectorDataGrid.GetVisualDescendants().OfType<TextBlock>().First(t => t.Text == "calc"));
        var top = TopLevel.GetTopLevel(window)!;
        top.KeyPress(Avalonia.Input.Key.F2, Avalonia.Input.RawInputModifiers.None, Avalonia.Input.PhysicalKey.F2, null);
        Designer.Run();
        window.SelectorDataGrid.GetVisualDescendants().OfType<TextBox>().First(b => b.Text == "calc").SelectAll();
        Designer.Run();
        top.KeyTextInput("note");
        Designer.Run();
        for (int i = 0; i < 20; i++)
            top.MouseWheel(Ui.Center(window.SelectorDataGrid, top), new Avalonia.Vector(0, -3));
        Designer.Run();
        top.KeyTextInput("pad");
        top.KeyPress(Avalonia.Input.Key.Enter, Avalonia.Input.RawInputModifiers.None, Avalonia.Input.PhysicalKey.Enter, "\r");
        Designer.Run();

        Ui.Click(Ui.Named<Button>(window, "Ok"));
        RunUntil(() => window.IsClosed);
        var value = block.ToolboxItemSettings.Properties.First(p => p.Name == "Selector").Value;
        Assert.Contains("<Process Name=\"notepad\"", value);
        for (int i = 1; i <= 40; i++)
            Assert.Contains($"Name=\"Item{i}\"", value);
    }
}
