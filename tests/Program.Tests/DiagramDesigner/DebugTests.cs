using DiagramDesigner.Models;
using DiagramDesigner.Server;
using Program.Tests.Agent;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using static Program.Tests.DiagramDesigner.RunTests;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using DiagramDesigner.Functionality;
using DiagramDesigner.Views;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Debugging from the ribbon with the agent of this process behind the Designer's TCP server, its
/// runs begun past the licence check: the pause at a breakpoint with the block shown, a console
/// command and a completion list run in the paused run, the steps and the stop, as the Designer
/// sends and shows them.
/// </summary>
[Collection("process-agent")]
public class DebugTests
{
    private readonly AgentFixture agent;

    public DebugTests(AgentFixture agent) => this.agent = agent;

    /// <summary>
    /// A new solution whose diagram runs Start, "counter = 41 + 1" and "counter = counter + 1",
    /// counter a variable of the diagram.
    /// </summary>
    internal static (DesignerItem first, DesignerItem second) ProjectCountingTwice(string name)
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-debug-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, name);
        var diagram = Designer.Diagram;
        diagram.OnAddPropertyCommand();
        var counter = diagram.Properties.Last();
        counter.Name = "counter";
        counter.IsGlobal = true;
        Ui.DoubleClick(PaletteBlock("Assign"));
        var first = diagram.Blocks.Last();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var second = diagram.Blocks.Last();
        Ui.Drag(ConnectorOf(Block(diagram, "Start"), "Next"), ConnectorOf(first, "In"));
        Ui.Drag(ConnectorOf(first, "Next"), ConnectorOf(second, "In"));
        SetProperties(first, ("Variable", "$counter"), ("Value", "41 + 1"));
        SetProperties(second, ("Variable", "$counter"), ("Value", "$counter + 1"));
        return (first, second);
    }

    private static void SetProperties(DesignerItem block, params (string name, string value)[] values)
    {
        var settings = block.ToolboxItemSettings;
        foreach (var (name, value) in values)
            settings.DynamicProperties[name] = settings.SetPropertyValue(settings.Properties.First(p => p.Name == name), value);
        settings.Update();
    }

    [AvaloniaFact]
    public void Debug_pauses_at_the_breakpoint_with_the_variables_runs_a_console_command_steps_into_the_block_and_the_run_ends()
    {
        var (_, second) = ProjectCountingTwice("Debugged");
        Ui.Click(second);
        Ui.Click(RibbonButton("butBreakpoint"));
        Assert.True(second.Breakpoint);

        using var link = new AgentBehindDesigner(agent);
        Ui.Click(RibbonButton("butDebug"));
        RunUntil(() => Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED);

        Assert.True(Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED, agent.LogTail());
        Assert.Equal(second.ID, Globals.Variables.__NextBlockID);
        Assert.Contains(link.Sent, c => c.Contains("<breakpoint BlockID=\"" + second.ID + "\""));
        var counter = Designer.Diagram.Properties.First(p => p.Name == "counter");
        Assert.Equal("42", counter.Value);
        Assert.True(Designer.Model.CanStepIntoCommand);

        // a command typed into the console runs in the paused run, its output shown in the console
        var window = Designer.Window;
        Ui.Click(Ui.Named<ToggleButton>(window, "butConsoleViewShow"));
        var console = Designer.Model.ConsoleViewModel;
        Assert.True(console.IsRemote);
        var input = Ui.Named<TextBox>(window, "textCommand");
        input.Focus();
        input.Text = "$counter + 1000";
        Designer.Run();
        window.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
        RunUntil(() => console.Items.Any(i => i.Text == "1042"));
        Assert.True(console.Items.Any(i => i.Text == "1042"), string.Join("\n", console.Items.Select(i => i.Text)) + "\n" + agent.LogTail());
        Assert.Contains(link.Sent, c => c.Contains("CurrentRunMode=\"200\""));
        Assert.Equal(CurrentRunMode.CR_PAUSED, Globals.Variables.CurrentRunMode);

        // Ctrl+Space after "$counter." lists the members of the paused run's value
        var view = (ConsoleView)console.ThisView;
        input.Text = "$counter.";
        input.CaretIndex = input.Text.Length;
        Designer.Run();
        window.KeyPress(Key.Space, RawInputModifiers.Control, PhysicalKey.Space, " ");
        RunUntil(() => view.popupLinqMethods.IsOpen);
        Assert.Contains(view.lstMethodsSelection.Items.Cast<ConsoleIntellisenseItem>(), i => i.Text == "CompareTo");
        window.KeyPress(Key.Escape, RawInputModifiers.None, PhysicalKey.Escape, "");
        Designer.Run();
        Assert.False(view.popupLinqMethods.IsOpen);

        Ui.Click(RibbonButton("butStepInto"));
        RunUntil(() => Globals.Variables.IsStopMode && !TcpServer.Instance.ActiveClient);

        Assert.Contains(link.Sent, c => c.Contains("CurrentRunMode=\"5\""));
        Assert.True(Globals.Variables.IsStopMode);
        Assert.False(TcpServer.Instance.ActiveClient);
    }
    [AvaloniaFact]
    public void CSharp_block_runs_its_code_on_the_diagrams_variable()
    {
        // Start, "counter = 1", a C# block doubling counter and adding 40 (as its editor stores
        // it), then "counter = counter + 0" with a breakpoint
        var folder = Path.Combine(Path.GetTempPath(), "designer-debug-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, "CodeRun");
        var diagram = Designer.Diagram;
        diagram.OnAddPropertyCommand();
        var counter = diagram.Properties.Last();
        counter.Name = "counter";
        counter.IsGlobal = true;
        Ui.DoubleClick(PaletteBlock("Assign"));
        var first = diagram.Blocks.Last();
        Ui.DoubleClick(PaletteBlock("InvokeCSharpCode"));
        var code = diagram.Blocks.Last();
        Ui.DoubleClick(PaletteBlock("Assign"));
        var second = diagram.Blocks.Last();
        Ui.Drag(ConnectorOf(Block(diagram, "Start"), "Next"), ConnectorOf(first, "In"));
        Ui.Drag(ConnectorOf(first, "Next"), ConnectorOf(code, "In"));
        Ui.Drag(ConnectorOf(code, "Next"), ConnectorOf(second, "In"));
        var json = "{\"code\":\"counter = counter * 2 + 40;\",\"variables\":[{\"psname\":\"counter\",\"csname\":\"counter\",\"type\":\"int\",\"dir\":\"Out\"}],\"dlls\":[],\"namespaces\":[\"System\"]}";
        SetProperties(code, ("Configuration", "\"" + System.Web.HttpUtility.HtmlEncode(json) + "\""));
        SetProperties(first, ("Variable", "$counter"), ("Value", "1"));
        SetProperties(second, ("Variable", "$counter"), ("Value", "$counter + 0"));
        Ui.Click(second);
        Ui.Click(RibbonButton("butBreakpoint"));

        using var link = new AgentBehindDesigner(agent);
        Ui.Click(RibbonButton("butDebug"));
        RunUntil(() => Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED, 120);

        Assert.True(Globals.Variables.CurrentRunMode == CurrentRunMode.CR_PAUSED, agent.LogTail());
        Assert.Equal("42", Designer.Diagram.Properties.First(p => p.Name == "counter").Value);
        Ui.Click(RibbonButton("butStepInto"));
        RunUntil(() => Globals.Variables.IsStopMode && !TcpServer.Instance.ActiveClient);
    }
}
