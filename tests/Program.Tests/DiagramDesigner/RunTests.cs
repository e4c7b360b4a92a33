using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using DiagramDesigner;
using DiagramDesigner.Functionality;
using DiagramDesigner.Models;
using DiagramDesigner.Server;
using DiagramDesigner.Views;
using Program.Tests.Agent;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Run from the ribbon: the project built into its robot file, the agent program started and
/// joined to the Designer's TCP server, and its refusal while unregistered shown in the log. (It
/// runs before the agent of the "process-agent" collection starts, whose mode's mutex would end
/// the agent program at once.)
/// </summary>
[Collection("Designer")]
public class RunTests
{
    internal static string[] LogTexts()
    {
        var view = (LogView)Designer.Model.LogViewModel.ThisView;
        if (view == null) return [];
        return view.listLog.Rows.Select(r => (r[0].Value as LogItem)?.Text ?? r[2].Value?.ToString()).ToArray();
    }

    /// <summary>A new solution whose diagram runs Start, then a WriteLog block writing the text.</summary>
    internal static (global::DiagramDesigner.ViewModels.DiagramViewModel diagram, DesignerItem log) ProjectWithLogBlock(string name, string text)
    {
        var folder = Path.Combine(Path.GetTempPath(), "designer-run-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(folder);
        CreateSolution(folder, name);
        var diagram = Designer.Diagram;
        Ui.DoubleClick(PaletteBlock("WriteLog"));
        var start = Block(diagram, "Start");
        var log = Block(diagram, "WriteLog");
        Ui.Drag(ConnectorOf(start, "Next"), ConnectorOf(log, "In"));
        var settings = log.ToolboxItemSettings;
        var message = settings.Properties.First(p => p.Name == "Message");
        settings.DynamicProperties["Message"] = settings.SetPropertyValue(message, "\"" + text + "\"");
        settings.Update();
        return (diagram, log);
    }

    /// <summary>A ribbon button, the ribbon scrolled to it first as a user scrolls it.</summary>
    internal static Button RibbonButton(string name)
    {
        var button = Ribbon(name);
        button.BringIntoView();
        Designer.Run();
        return button;
    }

    [AvaloniaFact]
    public void Run_builds_the_robot_starts_the_agent_and_shows_its_refusal_while_unregistered()
    {
        var (diagram, _) = ProjectWithLogBlock("Refused", "hello");

        Ui.Click(RibbonButton("butRun"));
        var refusal = ProcessAgent.Properties.Resources.register_ERROR_REGISTER;
        RunUntil(() => LogTexts().Any(t => t.Contains(refusal)));

        Assert.Contains(LogTexts(), t => t.Contains(refusal));
        var robot = Path.ChangeExtension(Designer.Model.Project.ProjectFile.FullName, "robot");
        Assert.True(File.Exists(robot), robot);
        // the agent's stop ends the session and the agent: the ribbon can run again
        RunUntil(() => Globals.Variables.CurrentRunMode == CurrentRunMode.CR_IDLE && !TcpServer.Instance.ActiveClient);
        Assert.Equal(CurrentRunMode.CR_IDLE, Globals.Variables.CurrentRunMode);
        Assert.True(Designer.Model.CanRunCommand);
    }

    [AvaloniaFact]
    public void Capture_OCR_starts_the_agent_in_its_selector_mode_with_the_capture_of_that_block()
    {
        ProjectWithLogBlock("Capture", "capture");
        var ribbon = Ui.Named<TabControl>(Designer.Window, "ribbon");
        Ui.Click(Avalonia.VisualTree.VisualExtensions.GetVisualDescendants(ribbon).OfType<Avalonia.Controls.TabItem>().ElementAt(1));
        var since = DateTime.Now;
        var self = Environment.ProcessId.ToString();
        System.Diagnostics.Process[] Agents() => System.Diagnostics.Process.GetProcessesByName("process-agent").Where(p =>
        {
            try { return File.ReadAllText($"/proc/{p.Id}/stat").Split(") ")[1].Split(' ')[1] == self && File.ReadAllText($"/proc/{p.Id}/cmdline").Contains("-selector"); }
            catch (IOException) { return false; }
        }).ToArray();
        // what the agent logs on taking the Designer's capture command
        bool Taken() => Directory.GetFiles(MainHelpers.Paths.PathLog, "*.log", SearchOption.AllDirectories)
            .Where(f => File.GetLastWriteTime(f) >= since.AddSeconds(-1))
            .Any(f => { try { return File.ReadAllText(f).Contains("[Capture] Command_STARTCAPTURE: Block=ClickOCRText"); } catch (IOException) { return false; } });
        try
        {
            Ui.Click(RibbonButton("butCaptureOcr"));
            RunUntil(() => TcpServerSelector.Instance.ActiveClient && Taken());
            Assert.True(TcpServerSelector.Instance.ActiveClient);
            Assert.NotEmpty(Agents());
            Assert.True(Taken());

            // the block the agent hands back on the capture dialog's Finish joins the diagram
            var captured = new ProcessAgent.BaseUIBlock
            {
                ID = Guid.NewGuid().ToString(), InternalName = "ClickOCRText", Action = "Click",
                OCRTextX = 1105, OCRTextY = 423, OCRTextWidth = 135, OCRTextHeight = 35, OCRTextFindText = "\"Total\"",
            };
            var diagram = Designer.Diagram;
            var reply = System.Xml.Linq.XElement.Parse(Serializer.Xml.Serialize(captured));
            Designer.Model.ProcessBlock((Block)global::DiagramDesigner.Infrastructure.XmlExtensions.FromXElement(reply));
            RunUntil(() => diagram.Blocks.Any(b => b.ID.ToString() == captured.ID));
            var settings = (ToolboxDesigner.Core.ToolboxItemSettings)diagram.Blocks.Single(b => b.ID.ToString() == captured.ID).Content;
            Assert.Equal("ClickOCRText", settings.InternalName);
            Assert.Equal("\"Total\"", $"{settings.DynamicProperties["OCRTextFindText"]}");
            Assert.Equal("135", $"{settings.DynamicProperties["OCRTextWidth"]}");

            // a ribbon "Capture" (ClickUI) block brings its selector, which becomes the block's Selector property
            var clicked = new ProcessAgent.BaseUIBlock
            {
                ID = Guid.NewGuid().ToString(), InternalName = "ClickUI", Action = "Click", OffsetX = 105, OffsetY = 62,
                Selector = new ProcessAgent.BlockSelector { Process = new ProcessAgent.BlockProcess { Name = "python3" }, UIElement = [new ProcessAgent.BlockUIElement { ControlType = "Window", Name = "Tom & Jerry" }] },
            };
            Designer.Model.ProcessBlock((Block)global::DiagramDesigner.Infrastructure.XmlExtensions.FromXElement(System.Xml.Linq.XElement.Parse(Serializer.Xml.Serialize(clicked))));
            RunUntil(() => diagram.Blocks.Any(b => b.ID.ToString() == clicked.ID));
            settings = (ToolboxDesigner.Core.ToolboxItemSettings)diagram.Blocks.Single(b => b.ID.ToString() == clicked.ID).Content;
            Assert.Equal("ClickUI", settings.InternalName);
            Assert.Equal("<Selector><Process Name=\"python3\" /><UIElement Name=\"Tom &amp; Jerry\" ControlType=\"Window\" /></Selector>", $"{settings.DynamicProperties["Selector"]}");
            Assert.Equal("105", $"{settings.DynamicProperties["OffsetX"]}");
        }
        finally
        {
            foreach (var agent in Agents())
                try { agent.Kill(); } catch (InvalidOperationException) { }
            RunUntil(() => !TcpServerSelector.Instance.ActiveClient);
        }
    }
}
