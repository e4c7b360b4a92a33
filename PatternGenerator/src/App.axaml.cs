using System;
using System.Threading;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

namespace PatternGenerator
{
    public class App : Application
    {
        /// <summary>
        /// The one main window; the editors and dialogs reach the window's selectors and storage
        /// provider through it.
        /// </summary>
        public static MainWindow ThisMainWindow { get; internal set; } = null;

        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.ShutdownMode = ShutdownMode.OnMainWindowClose;
                ThisMainWindow = new MainWindow();
                desktop.MainWindow = ThisMainWindow;
            }
            base.OnFrameworkInitializationCompleted();
        }

        // Runs the dispatcher for a while so that the status text and the screen repaint during
        // long operations on the UI thread.
        internal static void DoEvents(int timeout = 10)
        {
            using (var tokenSource = new CancellationTokenSource())
            {
                DispatcherTimer.RunOnce(() => tokenSource.Cancel(), TimeSpan.FromMilliseconds(timeout));
                Dispatcher.UIThread.MainLoop(tokenSource.Token);
            }
        }
    }
}
