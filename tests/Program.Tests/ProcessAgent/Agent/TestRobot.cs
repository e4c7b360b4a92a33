using System.IO.Compression;
using System.Security;

namespace Program.Tests.Agent;

/// <summary>
/// Writes .robot files as the Designer saves them: a zip with one diagram (Main.process) whose
/// blocks are chained by their "Next" connector, __app.process naming the format version and the
/// start diagram, and the project file (*.sherpa).
/// </summary>
public static class TestRobot
{
    private const string Ns = "clr-namespace:ToolboxDesigner.Core;assembly=DiagramDesigner";

    /// <param name="Properties">the block's Property elements, as the Designer saves its properties</param>
    public record Block(string InternalName, string Name, string Code, string Properties = "")
    {
        public string Id { get; } = Guid.NewGuid().ToString();
    }

    public static Block Start() => new("Start", "Start", "function Start{{{block_id}}} {\n return \"{{{connectorBottom}}}\";\n}");

    /// <summary>A block that adds to $counter and tells the agent (an &lt;info&gt; named Log).</summary>
    public static Block Step(string name, int add) => new("MyLog", name,
        "function MyLog{{{block_id}}} {\n $script:counter = $script:counter + " + add + "; __Info \"{{{block_id}}}\" \"Log\" \"" + name + " $($script:counter)\";\n return \"{{{connectorBottom}}}\";\n}");

    /// <summary>A block that runs itself again (200 ms each time) the given number of times.</summary>
    public static Block Loop(int times) => new("MyLoop", "Loop",
        "function MyLoop{{{block_id}}} {\n Start-Sleep -Milliseconds 200; $script:loops = $script:loops + 1;\n if ($script:loops -lt " + times + ") { return \"MyLoop{{{block_id}}}\"; }\n return \"{{{connectorBottom}}}\";\n}");

    /// <summary>A block that sends a log line to the orchestrator through the agent (SendLogOrkest).</summary>
    public static Block LogToOrchestrator(string text) => new("MyOrkestLog", "Log to orchestrator",
        "function MyOrkestLog{{{block_id}}} {\n $r = __Block '<block><InternalName>SendLogOrkest</InternalName><UITextValue>" + text + "</UITextValue><UITextType>Info</UITextType></block>';\n return \"{{{connectorBottom}}}\";\n}");

    public static Block End() => new("ReturnOrStop", "End", "function ReturnOrStop{{{block_id}}} {\n return \"\";\n}");

    public static string Build(string folder, string name, string version, params Block[] blocks)
    {
        string items = string.Concat(blocks.Select(b =>
        {
            string content = $"<ToolboxItemSettings xmlns=\"{Ns}\" DisplayName=\"{SecurityElement.Escape(b.Name)}\" InternalName=\"{b.InternalName}\" Code=\"{SecurityElement.Escape(b.Code).Replace("\n", "&#10;")}\">"
                + $"<ToolboxItemSettings.Properties><PropertiesCollection>{b.Properties}</PropertiesCollection></ToolboxItemSettings.Properties>"
                + "<ToolboxItemSettings.ConnectorsSettings><ConnectorsSettingsCollection><ConnectorSettings Name=\"Next\" Orientation=\"Bottom\" /></ConnectorsSettingsCollection></ToolboxItemSettings.ConnectorsSettings></ToolboxItemSettings>";
            return $"<DesignerItem><ID>{b.Id}</ID><IsGroup>False</IsGroup><IsEnabled>True</IsEnabled><Content>{SecurityElement.Escape(content)}</Content></DesignerItem>";
        }));
        string connections = string.Concat(blocks.Zip(blocks.Skip(1), (a, b) =>
            $"<Connection><SourceID>{a.Id}</SourceID><SinkID>{b.Id}</SinkID><SourceConnectorName>Next</SourceConnectorName><SinkConnectorName>In</SinkConnectorName></Connection>"));
        string diagram = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><Root><DesignerItems>{items}</DesignerItems><Connections>{connections}</Connections>"
            + "<Properties><DiagramProperty Name=\"counter\" Type=\"Number\" DefaultValue=\"0\" IsGlobal=\"True\" /></Properties></Root>";

        string file = Path.Combine(folder, name + ".robot");
        using var zip = ZipFile.Open(file, ZipArchiveMode.Create);
        void Add(string entry, string text)
        {
            using var writer = new StreamWriter(zip.CreateEntry(entry).Open());
            writer.Write(text);
        }
        Add("Main.process", diagram);
        Add("__app.process", $"<app version=\"{version}\" start=\"Main.process\" />");
        Add(name + ".sherpa", "{\"Version\":\"1\",\"Properties\":{\"RobotName\":\"" + name + "\",\"TotalBlockExecutionDelay\":0}}");
        return file;
    }
}
