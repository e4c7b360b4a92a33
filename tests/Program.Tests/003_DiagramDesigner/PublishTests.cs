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
/// project, copied into My Robots, and published as a robot block in My Blocks' palette.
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
        RunUntil(() => File.Exists(robot), 300);
        Assert.True(File.Exists(robot), robot);

        var myRobots = Path.Combine(Paths.PathMyRobots, name);
        try
        {
            Ui.Click(RibbonButton("butPublishAsMyRobots"));
            RunUntil(() => File.Exists(Path.Combine(myRobots, name + ".robot")), 300);
            Assert.True(File.Exists(Path.Combine(myRobots, name + ".robot")), myRobots);
        }
        finally
        {
            if (Directory.Exists(myRobots)) Directory.Delete(myRobots, true);
        }

        var blocks = Path.Combine(Paths.PathMyBlocks, "RobotBlocks.xaml");
        var before = File.Exists(blocks) ? File.ReadAllText(blocks) : null;
        try
        {
            project.Properties.Description = "a published robot";
            Ui.Click(RibbonButton("butPublishAsRobotBlock"));
            RunUntil(() => File.Exists(blocks) && File.ReadAllText(blocks).Contains(name), 300);
            Assert.True(File.Exists(blocks) && File.ReadAllText(blocks).Contains(name), blocks);
        }
        finally
        {
            if (before == null) File.Delete(blocks); else File.WriteAllText(blocks, before);
        }
    }
}
