using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using DiagramDesigner.Views;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The bottom panels: the PowerShell console.</summary>
[Collection("Designer")]
public class PanelTests
{
    [AvaloniaFact]
    public void Console_runs_the_typed_command_in_the_local_PowerShell_and_shows_its_output_and_errors()
    {
        var window = Designer.Open();
        Ui.Click(Ui.Named<ToggleButton>(window, "butConsoleViewShow"));
        var console = Designer.Model.ConsoleViewModel;
        var input = Ui.Named<TextBox>(window, "textCommand");

        void Enter(string command, Func<bool> shown)
        {
            input.Focus();
            input.Text = command;
            Designer.Run();
            window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
            RunUntil(shown, 300);
        }
        string Shown() => string.Join("\n", console.Items.Select(i => i.Text));

        Enter("$a = 20 + 22; \"a is $a\"", () => console.Items.Any(i => i.Text.Contains("a is 42")));
        Assert.True(console.Items.Any(i => i.Text.StartsWith(">") && i.Text.Contains("20 + 22")), Shown());
        Assert.True(console.Items.Any(i => i.Text.Contains("a is 42")), Shown());

        // the runspace keeps the session's variables; an error shows as an error line
        Enter("$a + 1; Get-NoSuchCommand", () => console.Items.Any(i => i.Text.Contains("Get-NoSuchCommand") && !i.Text.StartsWith(">")));
        Assert.True(console.Items.Any(i => i.Text.Trim() == "43"), Shown());
        Assert.True(console.Items.Any(i => i.Text.Contains("Get-NoSuchCommand") && !i.Text.StartsWith(">")), Shown());
        Assert.Equal("", input.Text);

        Ui.Click(Ui.Named<Button>(window, "butClear"));
        Assert.Empty(console.Items);
    }
}
