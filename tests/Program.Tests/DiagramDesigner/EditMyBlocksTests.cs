using System.Reflection;
using System.Text.RegularExpressions;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Services;
using EditMyBlocks;
using LightInject;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Edit My Blocks, from the edit button of a My Blocks group in the palette: a block's name
/// changed and saved reaches the file and the palette.
/// </summary>
[Collection("Designer")]
public class EditMyBlocksTests
{
    private static string Resource(string name)
    {
        using var stream = typeof(App).Assembly.GetManifestResourceStream("DiagramDesigner.Resources." + name)!;
        return new StreamReader(stream).ReadToEnd();
    }

    /// <summary>A My Blocks package as the package manager makes it, holding one block.</summary>
    private static string NewMyBlocks()
    {
        Directory.CreateDirectory(MainHelpers.Paths.PathMyBlocks);
        var file = Path.Combine(MainHelpers.Paths.PathMyBlocks, "MyBlocksTest" + Guid.NewGuid().ToString("N")[..8] + ".xaml");
        var block = Regex.Match(Resource("Blocks.xaml"), "<core:ToolboxItemSettings [^>]*InternalName=\"WriteLog\".*?</core:ToolboxItemSettings>", RegexOptions.Singleline).Value
            .Replace("InternalName=\"WriteLog\"", "InternalName=\"TestLog\"").Replace("DisplayName=\"$BlockWriteLog\"", "DisplayName=\"Test log\"");
        var text = Resource("MyBlocksTemplate.xaml").Replace("[[NAME]]", "My Blocks").Replace("[[GUID]]", Guid.NewGuid().ToString("N"))
            .Replace("<core:ToolboxItemSettingsCollection />", "<core:ToolboxItemSettingsCollection>" + block + "</core:ToolboxItemSettingsCollection>");
        File.WriteAllText(file, text);
        return file;
    }

    [AvaloniaFact]
    public void Block_renamed_in_the_editor_is_saved_and_shown_in_the_palette()
    {
        var window = Designer.Open();
        var palette = App.Container.GetInstance<IPaletteService>();
        var file = NewMyBlocks();
        try
        {
            Designer.Model.Toolbox.UpdateToolboxList();
            Designer.Run();
            var edit = window.GetVisualDescendants().OfType<Button>()
                .First(b => b.DataContext is ToolboxDesigner.Core.ToolboxSettings t && t.FileName == file);
            Ui.Click(edit);
            var edits = (Dictionary<string, ClassMain>)typeof(global::DiagramDesigner.ViewModels.ToolboxViewModel)
                .GetField("ListEdits", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Designer.Model.Toolbox)!;
            var editor = edits[file].fEditMyBlocks;
            // the editor reads its file on a timer a moment after it shows: the UI loop runs meanwhile
            PanelTests.Pump(() => editor.IsVisible && Ui.Named<ListBox>(editor, "listToolbox").ItemCount > 0);
            Assert.Equal(1, Ui.Named<ListBox>(editor, "listToolbox").ItemCount);

            var name = Ui.Named<Avalonia.PropertyGrid.Controls.PropertyGrid>(editor, "propertyAttributes")
                .GetVisualDescendants().OfType<TextBox>().First(t => t.Text == "Test log");
            Ui.Type(name, "Shout");
            Ui.Click(Ui.Named<Button>(editor, "maintool_save"));
            RunUntil(() => palette.GetItemByInternalName("TestLog")?.DisplayName == "Shout");

            Assert.Contains("DisplayName=\"Shout\"", File.ReadAllText(file));
            Assert.Equal("Shout", palette.GetItemByInternalName("TestLog")?.DisplayName);
            editor.Close();
        }
        finally
        {
            File.Delete(file);
            File.Delete(Path.ChangeExtension(file, "ini"));
            Designer.Model.Toolbox.UpdateToolboxList();
        }
    }

    [AvaloniaFact]
    public void Code_typed_into_a_block_is_kept_when_another_block_is_picked_before_saving()
    {
        var window = Designer.Open();
        var file = NewMyBlocks();
        try
        {
            Designer.Model.Toolbox.UpdateToolboxList();
            Designer.Run();
            Ui.Click(window.GetVisualDescendants().OfType<Button>()
                .First(b => b.DataContext is ToolboxDesigner.Core.ToolboxSettings t && t.FileName == file));
            var edits = (Dictionary<string, ClassMain>)typeof(global::DiagramDesigner.ViewModels.ToolboxViewModel)
                .GetField("ListEdits", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Designer.Model.Toolbox)!;
            var editor = edits[file].fEditMyBlocks;
            var list = Ui.Named<ListBox>(editor, "listToolbox");
            PanelTests.Pump(() => editor.IsVisible && list.ItemCount > 0);
            Ui.Click(Ui.Named<Button>(editor, "toolToolboxItem_add"));
            Assert.Equal(2, list.ItemCount);

            list.SelectedIndex = 0;
            Ui.Named<AvaloniaEdit.TextEditor>(editor, "editCode").Text = "Write-Host 'kept'";
            list.SelectedIndex = 1;
            Ui.Click(Ui.Named<Button>(editor, "maintool_save"));

            Assert.Contains("Write-Host 'kept'", File.ReadAllText(file));
            editor.Close();
        }
        finally
        {
            File.Delete(file);
            File.Delete(Path.ChangeExtension(file, "ini"));
            Designer.Model.Toolbox.UpdateToolboxList();
        }
    }

    [Fact]
    public void Copied_property_is_pasted_with_its_values()
    {
        var copy = new ClassProperty(null) { Property = new XAML.Property { Name = "Path", Type = "Bool" } }.Serialize();
        var pasted = ClassProperty.Deserialize(copy);
        Assert.Equal("Path", pasted?.Name);
        Assert.Equal(TypeEnum.Bool, pasted.Type);
    }
}
