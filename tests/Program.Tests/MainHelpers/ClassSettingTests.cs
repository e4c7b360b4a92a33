using System.IO;
using Helpers;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

[Collection("MainHelpers.Paths")]
public class ClassSettingTests
{
    [Fact]
    public void AKeyWithADefaultReadsTheMainSectionAndSavedValuesLoadBack()
    {
        using var root = new DataRoot();
        var setting = new ClassSetting();
        setting.LoadRobotSetting();
        // Two strings are a key and its default, not a section and a key.
        Assert.Equal("127.0.0.1", setting.GetString("DebugRemoteServer", "127.0.0.1"));
        setting.SetString64("SerialKey", "ABCD-1234");
        setting.SetBoolean("ModeDebugRemote", true);
        setting.SaveRobotSetting();
        Assert.True(File.Exists(Paths.FileRobotSetting));

        var loaded = new ClassSetting();
        loaded.LoadRobotSetting();
        Assert.Equal("ABCD-1234", loaded.GetString64("SerialKey", ""));
        Assert.Equal("127.0.0.1", loaded.GetString("DebugRemoteServer", "other"));
        Assert.True(loaded.GetBoolean("ModeDebugRemote", false));

        // A background agent saves nothing.
        ClassSetting.IsModeBackground = true;
        try
        {
            loaded.SetString("DebugRemoteServer", "10.0.0.1");
            loaded.SaveRobotSetting();
        }
        finally
        {
            ClassSetting.IsModeBackground = false;
        }
        var again = new ClassSetting();
        again.LoadRobotSetting();
        Assert.Equal("127.0.0.1", again.GetString("DebugRemoteServer"));
    }
}
