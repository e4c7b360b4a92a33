using Avalonia.Controls;
using Avalonia.VisualTree;
using Avalonia.Headless.XUnit;
using MainHelpers;
using Xunit;
using static Program.Tests.DiagramDesigner.DiagramEditingTests;
using static Program.Tests.DiagramDesigner.ProjectTests;
using static Program.Tests.DiagramDesigner.RunTests;

namespace Program.Tests.DiagramDesigner;

/// <summary>
/// Publishing from the ribbon's Additional tab: the project built into its robot file beside the
/// project, copied into My Robots and onto the desktop, published as a robot block in My Blocks' palette, and uploaded
/// as a version of a process on the orchestrator (its stand-in on 127.0.0.1).
/// </summary>
[Collection("Designer")]
public class PublishTests
{
    [AvaloniaFact]
    public void Publish_builds_the_robot_into_the_project_and_my_robots_and_as_a_palette_block()
    {
        var name = "Pub" + Guid.NewGuid().ToString("N")[..6];
        ProjectWithLogBlock(name, "published");
        var project = Designer.Model.Project;
        var robot = Path.ChangeExtension(project.ProjectFile.FullName, "robot");
        var ribbon = Ui.Named<TabControl>(Designer.Window, "ribbon");
        Ui.Click(ribbon.GetVisualDescendants().OfType<TabItem>().ElementAt(1));

        Ui.Click(RibbonButton("butPublishAsProject"));
        RunUntil(() => File.Exists(robot));
        Assert.True(File.Exists(robot), robot);

        var myRobots = Path.Combine(Paths.PathMyRobots, name);
        try
        {
            Ui.Click(RibbonButton("butPublishAsMyRobots"));
            RunUntil(() => File.Exists(Path.Combine(myRobots, name + ".robot")));
            Assert.True(File.Exists(Path.Combine(myRobots, name + ".robot")), myRobots);
        }
        finally
        {
            if (Directory.Exists(myRobots)) Directory.Delete(myRobots, true);
        }

        // the desktop, made when the user has none
        var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify);
        var hadDesktop = Directory.Exists(desktop);
        try
        {
            Ui.Click(RibbonButton("butPublishAsDesktop"));
            RunUntil(() => File.Exists(Path.Combine(desktop, name + ".robot")));
            Assert.True(File.Exists(Path.Combine(desktop, name + ".robot")), desktop);
        }
        finally
        {
            File.Delete(Path.Combine(desktop, name + ".robot"));
            if (!hadDesktop && Directory.Exists(desktop)) Directory.Delete(desktop);
        }

        var blocks = Path.Combine(Paths.PathMyBlocks, "RobotBlocks.xaml");
        var before = File.Exists(blocks) ? File.ReadAllText(blocks) : null;
        try
        {
            project.Properties.Description = "a published robot";
            Ui.Click(RibbonButton("butPublishAsRobotBlock"));
            RunUntil(() => File.Exists(blocks) && File.ReadAllText(blocks).Contains(name));
            Assert.True(File.Exists(blocks) && File.ReadAllText(blocks).Contains(name), blocks);
        }
        finally
        {
            if (before == null) File.Delete(blocks); else File.WriteAllText(blocks, before);
        }
    }

    [AvaloniaFact]
    public async Task Publish_to_the_orchestrator_uploads_a_version_of_the_chosen_process()
    {
        var data = Directory.CreateTempSubdirectory("orchestrator").FullName;
        File.WriteAllText(Path.Combine(data, "processes.json"), "[{\"guid\":\"process-1\",\"id\":\"1\",\"name\":\"Test process\"}]");
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        await using var server = new OrchestratorServer.Orchestrator(port, data);
        await server.StartAsync();
        // the user's orchestrator settings are put back afterwards
        var settings = global::DiagramDesigner.Models.Globals.Variables;
        if (!settings.OrkestrSetting.Sections.ContainsSection("Main")) settings.OrkestrSetting.Sections.AddSection("Main");
        var saved = settings.OrkestrSetting["Main"].ToDictionary(k => k.KeyName, k => k.Value);
        try
        {
            var name = "Ork" + Guid.NewGuid().ToString("N")[..6];
            ProjectWithLogBlock(name, "to the orchestrator");
            Ui.Click(Ui.Named<TabControl>(Designer.Window, "ribbon").GetVisualDescendants().OfType<TabItem>().ElementAt(1));
            Ui.Click(RibbonButton("butPublishAsOrkestr"));
            global::DiagramDesigner.PublishAsOrkestrWindow publish = null;
            RunUntil(() => (publish = Designer.Window.OwnedWindows.OfType<global::DiagramDesigner.PublishAsOrkestrWindow>().FirstOrDefault()) != null);
            // the orchestrator's address and sign-in in its settings window (opened by itself while none are set: a second is given for that)
            global::DiagramDesigner.OrkestrSettingWindow setting = null;
            RunUntil(() => (setting = publish.OwnedWindows.OfType<global::DiagramDesigner.OrkestrSettingWindow>().FirstOrDefault()) != null, 1);
            if (setting == null)
            {
                Ui.Click(Ui.Named<Button>(publish, "mainmenu_edit_setting"));
                RunUntil(() => (setting = publish.OwnedWindows.OfType<global::DiagramDesigner.OrkestrSettingWindow>().FirstOrDefault()) != null);
            }
            setting.Activate();
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestServer"), $"http://127.0.0.1:{port}");
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestLogin"), "designer");
            Ui.Type(Ui.Named<TextBox>(setting, "text_OrkestPassword"), "secret");
            // no validity period (a fresh settings file shows it ticked)
            var validity = Ui.Named<CheckBox>(setting, "check_OrkestrValidityPeriodEnable");
            if (validity.IsChecked == true) Ui.Click(validity);
            Ui.Click(Ui.Named<Button>(setting, "but_ok"));
            var processes = Ui.Named<DataGrid>(publish, "data_processes");
            RunUntil(() => processes.ItemsSource?.Cast<object>().Any() == true);
            processes.SelectedIndex = 0;
            Designer.Run();

            Ui.Click(Ui.Named<Button>(publish, "tool_processes_publish"));
            global::DiagramDesigner.InputBoxWindow input = null;
            RunUntil(() => (input = publish.OwnedWindows.OfType<global::DiagramDesigner.InputBoxWindow>().FirstOrDefault()) != null);
            Assert.NotNull(input);
            input.Activate();
            Ui.Type(Ui.Named<TextBox>(input, "text_name"), "first version");
            Ui.Click(Ui.Named<Button>(input, "but_ok"));

            var versions = Path.Combine(data, "processVersions.json");
            RunUntil(() => File.Exists(versions) && File.ReadAllText(versions).Contains("first version"));
            Assert.True(File.Exists(versions), versions);
            var version = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(versions))!.AsArray().Single()!;
            Assert.Equal("1", (string)version["process_id"]);
            Assert.Equal("first version", (string)version["description"]);
            Assert.Equal(File.ReadAllBytes(Path.ChangeExtension(Designer.Model.Project.ProjectFile.FullName, "robot")), Convert.FromBase64String((string)version["process_file"]));
            publish.Close();
        }
        finally
        {
            var main = settings.OrkestrSetting["Main"];
            foreach (var key in main.Select(k => k.KeyName).ToList())
                if (!saved.ContainsKey(key)) main.RemoveKey(key);
            foreach (var (key, value) in saved) main[key] = value;
            settings.SaveOrkestrSetting();
            Directory.Delete(data, true);
        }
    }
}
