using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.Input.Platform;
using Avalonia.VisualTree;
using DiagramDesigner.Models;
using DiagramDesigner.Views;
using Xunit;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>The bottom panels: the log and the PowerShell console.</summary>
[Collection("Designer")]
public class PanelTests
{
    /// <summary>Runs the UI loop, its timers too (the log's lines come in on a timer), until done or a minute.</summary>
    internal static void Pump(Func<bool> done)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < 60000)
        {
            using var slice = new CancellationTokenSource();
            DispatcherTimer.RunOnce(slice.Cancel, TimeSpan.FromMilliseconds(20));
            Dispatcher.UIThread.MainLoop(slice.Token);
            Designer.Run();
        }
    }

    [AvaloniaFact]
    public void Log_shows_the_lines_copies_the_selected_one_and_clears()
    {
        var window = Designer.Open();
        Ui.Click(Ui.Named<ToggleButton>(window, "butLogViewShow"));
        var log = Designer.Model.LogViewModel;
        log.OnButPanelViewClear();  // what earlier tests logged in this process
        log.AddLog(new LogItem { Text = "first line", MessageType = "Info" });
        log.AddLog(new LogItem { Text = "second line", MessageType = "Info" });
        var grid = ((LogView)log.ThisView).listLog;
        Pump(() => grid.RowCount == 2);
        Assert.Equal(2, grid.RowCount);

        // a click on the second line selects it; the copy button copies that line
        var cell = grid.CalculateRectCell(grid.Rows[1][3]);
        var at = grid.TranslatePoint(new Avalonia.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2), window)!.Value;
        window.MouseDown(at, MouseButton.Left);
        window.MouseUp(at, MouseButton.Left);
        Designer.Run();
        Ui.Click(Ui.Named<Button>(window, "butCopyToClipboard"));
        string copied = null;
        RunUntil(() => (copied = window.Clipboard!.TryGetTextAsync().Result) != null);
        Assert.Contains("second line", copied);
        Assert.DoesNotContain("first line", copied);

        Ui.Click(Ui.Named<Button>(window, "butClear"));
        Assert.Equal(0, grid.RowCount);
    }

    [AvaloniaFact]
    public void Log_lines_stay_when_the_log_view_is_made_again_twice()
    {
        LogView Shown()
        {
            var window = Designer.Open();
            Ui.Click(Ui.Named<ToggleButton>(window, "butLogViewShow"));
            return (LogView)Designer.Model.LogViewModel.ThisView;
        }
        string[] Lines(LogView view) => view.listLog.Rows.Select(r => (r[0].Value as LogItem)?.Text).ToArray();

        Shown();
        var log = Designer.Model.LogViewModel;
        log.OnButPanelViewClear();  // what earlier tests logged in this process
        log.AddLog(new LogItem { Text = "before the first", MessageType = "Info" });
        var view = (LogView)log.ThisView;
        Pump(() => view.listLog.RowCount == 1);

        view = Shown();
        Assert.Equal(new[] { "before the first" }, Lines(view));
        Designer.Model.LogViewModel.AddLog(new LogItem { Text = "before the second", MessageType = "Info" });
        Pump(() => view.listLog.RowCount == 2);

        view = Shown();
        Assert.Equal(new[] { "before the first", "before the second" }, Lines(view));
    }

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
            RunUntil(shown);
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

    [AvaloniaFact]
    public void Console_completion_lists_the_members_of_the_typed_expression_and_Down_Enter_inserts_the_chosen_one()
    {
        var window = Designer.Open();
        Ui.Click(Ui.Named<ToggleButton>(window, "butConsoleViewShow"));
        var console = Designer.Model.ConsoleViewModel;
        var view = (ConsoleView)console.ThisView;
        var input = Ui.Named<TextBox>(window, "textCommand");
        input.Focus();
        input.Text = "\"abc\".";
        input.CaretIndex = input.Text.Length;
        Designer.Run();
        window.KeyPress(Key.Space, RawInputModifiers.Control, PhysicalKey.Space, " ");
        RunUntil(() => view.popupLinqMethods.IsOpen);
        var names = view.lstMethodsSelection.Items.Cast<ConsoleIntellisenseItem>().Select(i => i.Text).ToList();
        Assert.Equal(new[] { "Chars", "Length" }, names.Take(2));
        Assert.Contains("Substring", names);

        // the keys go to the open list: Down chooses the second name, Enter puts it after the dot
        window.KeyPress(Key.Down, RawInputModifiers.None, PhysicalKey.ArrowDown, "");
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
        Designer.Run();
        Assert.False(view.popupLinqMethods.IsOpen);
        Assert.Equal("\"abc\".Length", input.Text);
        Assert.DoesNotContain(console.Items, i => i.Text.Contains("abc"));
    }
}
