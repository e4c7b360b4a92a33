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

    [System.Runtime.InteropServices.DllImport("libc")]
    private static extern int setsid();
}
