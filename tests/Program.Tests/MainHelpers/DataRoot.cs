using System;
using System.IO;
using MainHelpers;
using Xunit;

namespace Program.Tests.MainHelpersTests;

/// <summary>
/// Tests that lay the product's folders out (MainHelpers.Paths is process-wide) run alone, one
/// after another.
/// </summary>
[CollectionDefinition("MainHelpers.Paths", DisableParallelization = true)]
public class PathsCollection
{
}

/// <summary>
/// Points the user's data (ApplicationData) at a new temp folder for one test, and back after it.
/// </summary>
public sealed class DataRoot : IDisposable
{
    private readonly string _oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    public string Folder { get; } = Path.Combine(Path.GetTempPath(), "mh-" + Guid.NewGuid().ToString("N"));

    public DataRoot()
    {
        Directory.CreateDirectory(Folder);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
        Paths.ReInitialize("");
        Helpers.ClassSetting.Current = null;
    }

    public void Dispose()
    {
        Helpers.ClassSetting.Current = null;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfig);
        Paths.ReInitialize("");
        try { Directory.Delete(Folder, true); } catch { }
    }
}
