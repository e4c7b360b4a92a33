using Avalonia;
using Avalonia.Headless;
using Avalonia.Themes.Fluent;

[assembly: AvaloniaTestApplication(typeof(Program.Tests.TestApp))]

namespace Program.Tests;

/// <summary>The application that headless window tests run in.</summary>
public class TestApp : Application
{
    public override void Initialize() => Styles.Add(new FluentTheme());

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure<TestApp>().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

    /// <summary>
    /// The test run is a session of its own, as a user's login is, so the programs it starts
    /// (the agent, the launcher) meet only each other at their one-per-session locks and as the
    /// launcher's robots of this session, not the programs the user runs in the shell's session.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void OwnSession() => setsid();

    /// <summary>
    /// The test run's settings and data (ApplicationData: XDG_CONFIG_HOME) are its own, in its temp
    /// folder, as a new user's are: another run on the machine saving the Designer's settings file
    /// between a test's save and its read does not change what the test reads back.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void OwnData() => Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("config").FullName);

    [System.Runtime.InteropServices.DllImport("libc")]
    private static extern int setsid();
}
