using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Media;
using Avalonia.Themes.Fluent;

namespace ShowTextOverlay;

/// <summary>
/// Shows a hint to the user: show-text-overlay "text" puts the text at the top of the screen,
/// above the other windows, without taking the focus. It stays until the agent ends it
/// (ClassShowTextOverlay.Close).
/// </summary>
public class Program : Application
{
    [STAThread]
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: show-text-overlay <text>");
            return 2;
        }
        return AppBuilder.Configure<Program>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);
    }

    public override void Initialize() => Styles.Add(new FluentTheme());

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var window = new Window
            {
                Title = "show-text-overlay",
                WindowDecorations = WindowDecorations.None,
                Topmost = true,
                ShowActivated = false,
                ShowInTaskbar = false,
                CanResize = false,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.Manual,
                Background = new SolidColorBrush(Color.FromRgb(255, 250, 205)),
                Content = new Border
                {
                    BorderBrush = Brushes.DarkOrange,
                    BorderThickness = new Thickness(2),
                    Padding = new Thickness(16, 8),
                    Child = new TextBlock { Text = string.Join(" ", desktop.Args), Foreground = Brushes.Black, FontSize = 16, MaxWidth = 800, TextWrapping = TextWrapping.Wrap },
                },
            };
            // Centred at the top of the screen the window opens on, once its size is known.
            window.Opened += (_, _) =>
            {
                var area = window.Screens.ScreenFromWindow(window)?.WorkingArea ?? new PixelRect(0, 0, 1024, 768);
                var size = PixelSize.FromSize(window.ClientSize, window.RenderScaling);
                window.Position = new PixelPoint(area.X + (area.Width - size.Width) / 2, area.Y + 10);
            };
            desktop.MainWindow = window;
        }
        base.OnFrameworkInitializationCompleted();
    }
}
