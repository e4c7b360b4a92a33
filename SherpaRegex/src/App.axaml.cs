using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Data.Core.Plugins;
using Avalonia.Themes.Fluent;
using Avalonia.Fonts.Inter;
using Sherpa_Regex.ViewModels;
using Sherpa_Regex.Views;
namespace Sherpa_Regex;

public partial class App : Application
{
  public override void Initialize()
  {
    AvaloniaXamlLoader.Load(this);
  }

  public override void OnFrameworkInitializationCompleted()
  {
    if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
    {
      // Avalonia 12 no longer registers its data annotations validator, so there is none to
      // remove here (it would duplicate CT's validations).
      // The whole app starts in the dark theme, though MainWindow later sets its own variant from
      // the command line.
      RequestedThemeVariant = Avalonia.Styling.ThemeVariant.Dark;

      // The view model is attached here, so the window never has a null DataContext at runtime.
      desktop.MainWindow = new MainWindow
      {
        DataContext = new MainWindowViewModel(),
      };
    }

    base.OnFrameworkInitializationCompleted();
  }
}
