using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using BelvaDor.Views;

namespace BelvaDor
{
    /// <summary>
    /// The application: the robot list (WindowScripts) is its main window; closing it ends the
    /// program, after which Program.Main stops the worker, the orchestrator link and remote debug.
    /// </summary>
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
                desktop.MainWindow = new WindowScripts();
            }

            base.OnFrameworkInitializationCompleted();
        }
    }
}
