using System.IO.Compression;
using Program.Tests.Agent;

namespace Program.Tests.Launcher;

/// <summary>
/// A robot file as the Designer saves it (TestRobot) that asks for a Name and gives back a
/// Greeting: its block reads the arguments file the agent names in $__RobotArguments and writes
/// its Out values into it.
/// </summary>
public static class RobotFile
{
    public static string Greeter(string folder, string name, int loops = 0)
    {
        var greet = new TestRobot.Block("MyGreet", "Greet",
            "function MyGreet{{{block_id}}} {\n if ($__RobotArguments) { $a = Get-Content $__RobotArguments -Raw | ConvertFrom-Json; "
            + "$a.Out = @{ Greeting = 'Hello, ' + $a.In.Name }; $a | ConvertTo-Json | Set-Content $__RobotArguments }\n return \"{{{connectorBottom}}}\";\n}");
        var blocks = new List<TestRobot.Block> { TestRobot.Start(), greet };
        if (loops > 0)
            blocks.Add(TestRobot.Loop(loops));
        blocks.Add(TestRobot.End());
        string file = TestRobot.Build(folder, name, "1.25", blocks.ToArray());
        using var zip = ZipFile.Open(file, ZipArchiveMode.Update);
        zip.GetEntry(name + ".sherpa").Delete();
        using var writer = new StreamWriter(zip.CreateEntry(name + ".sherpa").Open());
        writer.Write("{\"Version\":\"1\",\"Properties\":{\"RobotName\":\"" + name + "\",\"Description\":\"Greets the name it is given.\","
            + "\"InParams\":[{\"Name\":\"Name\",\"Type\":\"Text\"}],\"OutParams\":[{\"Name\":\"Greeting\",\"Type\":\"Text\"}]}}");
        return file;
    }
}
