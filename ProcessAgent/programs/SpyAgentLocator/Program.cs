using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Threading;

namespace SpyAgentLocator;

/// <summary>
/// Draws the highlight frame of the agent (ClassSpyAgentLocator) around a part of the screen.
/// It listens on the pipe SpyAgentLocator{user session}: "Show|||x|||y|||width|||height|||timeout"
/// shows the frame around that rectangle (for timeout ms, or until the next command when 0),
/// "Hide" hides it. The frame is four thin windows, above the others and never focused, so it
/// needs no transparency from the display. It runs until the agent ends it.
/// </summary>
public class Program : Application
{
    const int Thickness = 3;
    static readonly Window[] Edges = new Window[4];
    static DispatcherTimer HideTimer;
    static NamedPipeWrapper.NamedPipeServer<string> Server;

    [STAThread]
    public static int Main(string[] args)
    {
        return AppBuilder.Configure<Program>().UsePlatformDetect().StartWithClassicDesktopLifetime(args, ShutdownMode.OnExplicitShutdown);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        for (int i = 0; i < Edges.Length; i++)
        {
            Edges[i] = new Window
            {
                Title = "spy-agent-locator",
                WindowDecorations = WindowDecorations.None,
                Topmost = true,
                ShowActivated = false,
                ShowInTaskbar = false,
                CanResize = false,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Background = Brushes.Red,
            };
        }
        HideTimer = new DispatcherTimer();
        HideTimer.Tick += (_, _) => Hide();

        Server = new NamedPipeWrapper.NamedPipeServer<string>("SpyAgentLocator" + Helpers.SystemInformation.GetUserSessionId());
        Server.ClientMessage += (_, message) => Dispatcher.UIThread.Post(() => Execute(message));
        Server.Start();
        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>Carries out one command of the agent; a malformed command is ignored.</summary>
    static void Execute(string message)
    {
        var parts = (message ?? "").Split("|||");
        if (parts[0] == "Hide")
        {
            Hide();
        }
        else if (parts[0] == "Show" && parts.Length >= 6
            && parts.Skip(1).Take(5).All(p => int.TryParse(p, NumberStyles.Integer, CultureInfo.InvariantCulture, out _)))
        {
            var v = parts.Skip(1).Take(5).Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            Show(v[0], v[1], v[2], v[3], v[4]);
        }
    }

    static void Show(int x, int y, int width, int height, int timeout)
    {
        HideTimer.Stop();
        // top, bottom, left, right: just outside the rectangle, so the frame hides nothing of it
        Place(Edges[0], x - Thickness, y - Thickness, width + 2 * Thickness, Thickness);
        Place(Edges[1], x - Thickness, y + height, width + 2 * Thickness, Thickness);
        Place(Edges[2], x - Thickness, y, Thickness, height);
        Place(Edges[3], x + width, y, Thickness, height);
        if (timeout > 0)
        {
            HideTimer.Interval = TimeSpan.FromMilliseconds(timeout);
            HideTimer.Start();
        }
    }

    static void Place(Window edge, int x, int y, int width, int height)
    {
        edge.Width = Math.Max(1, width);
        edge.Height = Math.Max(1, height);
        edge.Position = new PixelPoint(x, y);
        if (!edge.IsVisible) edge.Show();
    }

    static void Hide()
    {
        HideTimer.Stop();
        foreach (var edge in Edges) edge.Hide();
    }
}
