using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Themes.Fluent;

namespace WaitCV;

/// <summary>
/// Shows that recognition is running on a part of the screen: WaitCV x y width height puts a
/// small busy indicator in the middle of that rectangle, above the other windows, without taking
/// the focus. It stays until the agent ends it.
/// </summary>
public class Program : Application
{
    [STAThread]
    public static int Main(string[] args)
    {
        if (args.Length < 4 || !args.Take(4).All(a => int.TryParse(a, out _)))
        {
            Console.Error.WriteLine("usage: WaitCV <x> <y> <width> <height>");
            return 2;
        }
        return AppBuilder.Configure<Program>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);
    }

    public override void Initialize() => Styles.Add(new FluentTheme());

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var r = desktop.Args.Take(4).Select(int.Parse).ToArray();
            const int width = 180, height = 40;
            desktop.MainWindow = new Window
            {
                Title = "WaitCV",
                WindowDecorations = WindowDecorations.None,
                Topmost = true,
                ShowActivated = false,
                ShowInTaskbar = false,
                CanResize = false,
                Width = width,
                Height = height,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Position = new PixelPoint(r[0] + (r[2] - width) / 2, r[1] + (r[3] - height) / 2),
                Background = Brushes.White,
                Content = new Border
                {
                    BorderBrush = Brushes.SteelBlue,
                    BorderThickness = new Thickness(2),
                    Padding = new Thickness(12),
                    Child = new ProgressBar { IsIndeterminate = true, VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center },
                },
            };
        }
        base.OnFrameworkInitializationCompleted();
    }
}
