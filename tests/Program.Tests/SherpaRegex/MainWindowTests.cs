using System.Net;
using System.Net.Sockets;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using AvaloniaEdit;
using Sherpa_Regex;
using Sherpa_Regex.Views;
using Xunit;

namespace Program.Tests.SherpaRegex;

/// <summary>The regex tester's jobs, done through its window as a user does them.</summary>
public class MainWindowTests
{
    private static MainWindow Open()
    {
        var window = new MainWindow();
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return window;
    }

    private static T Get<T>(Window w, string name) where T : Control => w.FindControl<T>(name);

    private static void Click(Window w, Control c)
    {
        var p = c.TranslatePoint(new Point(c.Bounds.Width / 2, c.Bounds.Height / 2), w).Value;
        w.MouseDown(p, MouseButton.Left);
        w.MouseUp(p, MouseButton.Left);
        Dispatcher.UIThread.RunJobs();
    }

    private static void Type(Window w, Control c, string text)
    {
        c.Focus();
        w.KeyTextInput(text);
        Dispatcher.UIThread.RunJobs();
    }

    private static Button ButtonTagged(Window w, string tag) =>
        w.GetLogicalDescendants().OfType<Button>().First(b => b.Tag as string == tag);

    private static void SelectTab(Window w, string header) =>
        w.GetLogicalDescendants().OfType<TabItem>().First(t => t.Header as string == header).IsSelected = true;

    [AvaloniaFact]
    public void Pattern_typed_highlights_matches_and_lists_groups()
    {
        var w = Open();
        var editor = Get<TextEditor>(w, "InputEditor");
        editor.Text = "Order AB-12 and ab-345";
        Type(w, Get<TextBox>(w, "PatternTextBox"), @"([A-Z]{2})-(\d+)");

        Assert.Equal(string.Join(Environment.NewLine, "0 : AB-12", "1 : AB", "2 : 12"), Get<TextBox>(w, "GroupsListBox").Text);
        // the match is painted in the editor, the rest of the line is not
        w.UpdateLayout();
        var line = editor.TextArea.TextView.GetOrConstructVisualLine(editor.Document.GetLineByNumber(1));
        var painted = line.Elements.Where(e => e.TextRunProperties.BackgroundBrush != null)
            .Select(e => editor.Text.Substring(line.FirstDocumentLine.Offset + e.RelativeTextOffset, e.DocumentLength));
        Assert.Equal("AB-12", string.Concat(painted));
    }

    [AvaloniaFact]
    public void IgnoreCase_and_Multiline_are_honoured_on_Test()
    {
        var w = Open();
        Get<TextEditor>(w, "InputEditor").Text = "one AB-1\nab-2 two";
        Type(w, Get<TextBox>(w, "PatternTextBox"), @"^\w+");
        var groups = Get<TextBox>(w, "GroupsListBox");
        Assert.Equal("0 : one", groups.Text);

        Click(w, Get<CheckBox>(w, "MultilineCheckBox"));
        Click(w, Get<Button>(w, "BtnTest"));
        Assert.Equal(string.Join(Environment.NewLine, "0 : one", "0 : ab"), groups.Text);

        Get<TextBox>(w, "PatternTextBox").SelectAll();
        Type(w, Get<TextBox>(w, "PatternTextBox"), "[A-Z]{2}-");
        Assert.Equal("0 : AB-", groups.Text);
        Click(w, Get<CheckBox>(w, "IgnoreCaseCheckBox"));
        Click(w, Get<Button>(w, "BtnTest"));
        Assert.Equal(string.Join(Environment.NewLine, "0 : AB-", "0 : ab-"), groups.Text);
    }

    [AvaloniaFact]
    public void Bad_pattern_clears_the_previous_result_without_failing()
    {
        var w = Open();
        Get<TextEditor>(w, "InputEditor").Text = "abc";
        var pattern = Get<TextBox>(w, "PatternTextBox");
        Type(w, pattern, "b");
        Assert.Equal("0 : b", Get<TextBox>(w, "GroupsListBox").Text);

        Type(w, pattern, "(");
        Assert.Equal("", Get<TextBox>(w, "GroupsListBox").Text);
        Assert.Empty(Get<TextEditor>(w, "InputEditor").TextArea.TextView.LineTransformers.OfType<RegexColorizer>().Single().Spans);
    }

    [AvaloniaFact]
    public void Ribbon_token_is_inserted_selected_and_replaced_by_the_next()
    {
        var w = Open();
        var pattern = Get<TextBox>(w, "PatternTextBox");
        Type(w, pattern, "id-");
        SelectTab(w, "Character classes");
        Dispatcher.UIThread.RunJobs();
        Click(w, ButtonTagged(w, @"\d"));
        Assert.Equal(@"id-\d", pattern.Text);
        Assert.Equal(@"\d", pattern.SelectedText);

        SelectTab(w, "Quantifiers");
        Dispatcher.UIThread.RunJobs();
        Click(w, ButtonTagged(w, "{n,m}"));
        Assert.Equal("id-{n,m}", pattern.Text);
    }

    [AvaloniaFact]
    public void Sample_prompt_fills_an_empty_prompt_only()
    {
        var w = Open();
        SelectTab(w, "Smart assistant");
        Dispatcher.UIThread.RunJobs();
        var prompt = Get<TextBox>(w, "PromptTextBox");

        Click(w, ButtonTagged(w, "1"));
        Assert.True(Get<RadioButton>(w, "RadioMatchAll").IsChecked);
        Assert.StartsWith("№ Ж-1865-21 от 24.11.2021", prompt.Text);

        Click(w, ButtonTagged(w, "0"));
        Assert.True(Get<RadioButton>(w, "RadioMatchAll").IsChecked);
        Assert.StartsWith("№ Ж-1865-21", prompt.Text);

        prompt.Text = "";
        Click(w, ButtonTagged(w, "0"));
        Assert.True(Get<RadioButton>(w, "RadioDescribeTask").IsChecked);
        Assert.Equal("Match email address", prompt.Text);
    }

    [AvaloniaFact]
    public async Task AI_helper_answer_is_shown_and_a_refusal_is_reported()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        using var server = new AiChatServer.ChatServer(port, "test-key");
        server.Start();
        Environment.SetEnvironmentVariable("OPENAI_BASE_URL", $"http://127.0.0.1:{port}/v1");

        foreach (var (key, expected) in new[]
        {
            ("test-key", "Write a one-line regular expression in C# for the following task: Match email address"),
            ("wrong-key", "The answer to the question has not been received"),
        })
        {
            Environment.SetEnvironmentVariable("OPENAI_API_KEY", key);
            var w = Open();
            SelectTab(w, "Smart assistant");
            Dispatcher.UIThread.RunJobs();
            Type(w, Get<TextBox>(w, "PromptTextBox"), "Match email address");
            Click(w, w.GetLogicalDescendants().OfType<Button>().First(b => b.Content as string == "Send"));

            var result = Get<TextBox>(w, "AiResultPatternTextBox");
            for (int i = 0; i < 600 && string.IsNullOrEmpty(result.Text); i++)
            {
                await Task.Delay(50);
                Dispatcher.UIThread.RunJobs();
            }
            Assert.Equal(expected, result.Text);
        }
        Environment.SetEnvironmentVariable("OPENAI_BASE_URL", null);
        Environment.SetEnvironmentVariable("OPENAI_API_KEY", null);
    }
}
