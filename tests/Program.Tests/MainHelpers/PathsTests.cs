using System.IO;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

[Collection("MainHelpers.Paths")]
public class PathsTests
{
    [Fact]
    public void LayoutLiesUnderTheDataRootAndReInitializeMovesOnlyTheWorkingFolders()
    {
        using var root = new DataRoot();
        Assert.Equal(Path.Combine(root.Folder, "sherpa-rpa-data"), Paths.PathRoot);
        Assert.True(Directory.Exists(Paths.PathWorkData));
        Assert.True(Directory.Exists(Paths.PathMyBlocks));
        Assert.True(Directory.Exists(Paths.PathPackages));
        string setting = Paths.FileRobotSetting;

        Paths.ReInitialize("BelvaDor");
        Assert.Equal(Path.Combine(Paths.PathRoot, "BelvaDor", "workdata"), Paths.PathWorkData);
        Assert.Equal(Path.Combine(Paths.PathRoot, "BelvaDor", "log"), Paths.PathLog);
        Assert.True(Directory.Exists(Paths.PathWorkData));
        // The settings stay shared by every instance.
        Assert.Equal(setting, Paths.FileRobotSetting);
        // Sibling programs are found beside the library.
        Assert.Equal(Path.GetDirectoryName(typeof(Paths).Assembly.Location), Path.GetDirectoryName(Paths.FileRobot));
    }

    [Fact]
    public void TempFilesAreNewNamesInTheWorkDataAndClearDirectoryRemovesThem()
    {
        using var root = new DataRoot();
        string file = Paths.GetTempFile(".png");
        Assert.Equal(Paths.PathWorkData, Path.GetDirectoryName(file));
        Assert.Equal(".png", Path.GetExtension(file));
        Assert.False(File.Exists(file));
        File.WriteAllText(file, "x");
        Assert.NotEqual(file, Paths.GetTempFile(".png"));

        string diagram = Paths.GetTempPath("Diagram 1.dgm");
        Assert.Equal("Diagram 1.dgm", Path.GetFileName(diagram));
        Assert.True(Directory.Exists(Path.GetDirectoryName(diagram)));

        Paths.ClearDirectory();
        Assert.False(File.Exists(file));
        Assert.Empty(Directory.GetFileSystemEntries(Paths.PathTempData));
    }

    [Fact]
    public void CopyPathAsNotEmptyFillsOnlyAnEmptyFolder()
    {
        using var root = new DataRoot();
        string source = Path.Combine(root.Folder, "installed");
        Directory.CreateDirectory(Path.Combine(source, "ru"));
        File.WriteAllText(Path.Combine(source, "ru", "invoice.json"), "{}");

        string target = Path.Combine(root.Folder, "user");
        Paths.CopyPathAsNotEmpty(target, source);
        Assert.True(File.Exists(Path.Combine(target, "ru", "invoice.json")));

        File.WriteAllText(Path.Combine(source, "new.json"), "{}");
        Paths.CopyPathAsNotEmpty(target, source);
        Assert.False(File.Exists(Path.Combine(target, "new.json")));

        Directory.CreateDirectory(Path.Combine(source, "en"));
        Paths.CopySubPathAsNotExists(target, source);
        Assert.True(Directory.Exists(Path.Combine(target, "en")));
    }

    [Fact]
    public void TestSwitchesAreOffUnlessTheirMarkerFileLiesInTheRoot()
    {
        using var root = new DataRoot();
        Assert.False(Paths.IsLorrotixTest);
        Assert.False(Paths.IsCVTest);
        File.WriteAllText(Path.Combine(Paths.PathRoot, "cv.test"), "");
        Paths.ReInitialize("");
        Assert.True(Paths.IsCVTest);
        Assert.False(Paths.IsLorrotixTest);
    }
}
