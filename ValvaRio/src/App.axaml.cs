using System;
using System.Threading;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;

namespace ValvaRio
{
    /// <summary>
    /// The explorer's Avalonia application: loads the theme and opens the main window.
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
                desktop.MainWindow = new MainWindow();
            }

            base.OnFrameworkInitializationCompleted();
        }

        /// <summary>
        /// Runs the UI loop for about <paramref name="timeout"/> ms, so a long step on the UI thread
        /// lets the window redraw. Must be called on the UI thread.
        /// </summary>
        internal static void DoEvents(int timeout = 10)
        {
            using var tokenSource = new CancellationTokenSource();
            DispatcherTimer.RunOnce(() => tokenSource.Cancel(), TimeSpan.FromMilliseconds(timeout));
            Dispatcher.UIThread.MainLoop(tokenSource.Token);
        }
    }
}
