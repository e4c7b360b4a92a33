using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.VisualTree;
using DiagramDesigner;
using DiagramDesigner.Functionality;
using Material.Icons;
using Material.Icons.Avalonia;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using static Program.Tests.DiagramDesigner.RunTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Code blocks: the block's button opens its editor, F7 builds the code through PSHelpers.dll
/// (InvokeCode) and the output shows the build or the compiler's errors; closing the editor
/// keeps the code in the block, saved with the diagram.
/// </summary>
[Collection("Designer")]
public class CodeBlockTests
{
    private static T OpenEditor<T>(string blockName, MaterialIconKind button) where T : Window
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-code-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, blockName);
        Ui.DoubleClick(PaletteBlock(blockName));
        return Editor<T>(blockName, button);
    }

    private static T Editor<T>(string blockName, MaterialIconKind button) where T : Window
    {
        var block = Block(Designer.Diagram, blockName);
        Ui.Click(block);
        Ui.Click(block.GetVisualDescendants().OfType<Button>().First(b => b.IsEffectivelyVisible && (b.Content as MaterialIcon)?.Kind == button));
        RunUntil(() => Designer.Window.OwnedWindows.OfType<T>().Any(w => w.IsLoaded));
        var editor = Designer.Window.OwnedWindows.OfType<T>().First();
        editor.Activate();
        return editor;
    }

    private static string Build(Window editor, string code)
    {
        var text = Ui.Named<AvaloniaEdit.TextEditor>(editor, "codeEditor");
        text.Text = code;
        Ui.Click(text.TextArea);
        Designer.Run();
        editor.KeyPress(Key.F7, RawInputModifiers.None, PhysicalKey.F7, null);
        editor.KeyRelease(Key.F7, RawInputModifiers.None, PhysicalKey.F7, null);
        Designer.Run();
        return Ui.Named<TextBox>(editor, "text_output").Text;
    }

    [AvaloniaFact]
    public void CSharp_block_builds_its_code_shows_the_errors_and_keeps_the_code()
    {
        var editor = OpenEditor<WindowEditorCSharp>("InvokeCSharpCode", MaterialIconKind.LanguageCsharp);

        var built = Build(editor, "var list = new List<string> { \"a\" };\nint count = list.Count();");
        Assert.True(built.Contains(Languages.Properties.Resources.CompileEnd), built);

        var failed = Build(editor, "int a = 1;\nint b = a +;");
        Assert.Contains("(2,", failed);
        Assert.Contains("error CS", failed);
        Assert.Contains(Languages.Properties.Resources.CompileError, failed);

        editor.Close();
        Designer.Run();
        Ui.Click(RibbonButton("butSaveAll"));
        RunUntil(() => File.ReadAllText(Designer.Diagram.FileItem.ThisPath.FullName).Contains("int b = a +;"));
        Assert.Contains("int b = a +;", File.ReadAllText(Designer.Diagram.FileItem.ThisPath.FullName));
    }

    [AvaloniaFact]
    public void VB_block_builds_its_code_and_shows_the_errors()
    {
        var editor = OpenEditor<WindowEditorVB>("InvokeVBCode", MaterialIconKind.AlphaVBox);

        Assert.Contains(Languages.Properties.Resources.CompileEnd, Build(editor, "Dim a As Integer = Len(\"abc\")"));
        var failed = Build(editor, "Dim a As Integer = 1\nDim b As Integer = a +");
        Assert.Contains("(2,", failed);
        Assert.Contains(Languages.Properties.Resources.CompileError, failed);
        editor.Close();
        Designer.Run();
        Ui.Click(RibbonButton("butSaveAll"));
    }

    [AvaloniaFact]
    public void Python_and_JavaScript_blocks_keep_the_code_for_the_next_edit()
    {
        var python = OpenEditor<WindowEditorPython>("InvokePythonCode", MaterialIconKind.LanguagePython);
        Ui.Named<AvaloniaEdit.TextEditor>(python, "codeEditor").Text = "print('hello')";
        python.Close();
        Designer.Run();
        python = Editor<WindowEditorPython>("InvokePythonCode", MaterialIconKind.LanguagePython);
        Assert.Equal("print('hello')", Ui.Named<AvaloniaEdit.TextEditor>(python, "codeEditor").Text);
        python.Close();
        Designer.Run();

        var palette = PaletteBlock("InvokeJavaScriptCode");
        palette.BringIntoView();
        Designer.Run();
        Ui.DoubleClick(palette);
        var script = Editor<WindowEditorJavaScript>("InvokeJavaScriptCode", MaterialIconKind.LanguageJavascript);
        Ui.Named<AvaloniaEdit.TextEditor>(script, "codeEditor").Text = "var a = \"b\";";
        script.Close();
        Designer.Run();
        Ui.Click(RibbonButton("butSaveAll"));
        RunUntil(() => File.ReadAllText(Designer.Diagram.FileItem.ThisPath.FullName).Contains("var a ="));
        Assert.Contains("var a =", File.ReadAllText(Designer.Diagram.FileItem.ThisPath.FullName));
    }
}
