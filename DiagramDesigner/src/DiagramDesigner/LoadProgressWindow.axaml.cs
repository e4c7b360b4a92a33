/*
 * Shows a progress dialog driven by a ClassShowProgress object. On first load it copies its text,
 * subscribes to its close and progress events, chooses indeterminate or percentage display, and
 * computes a position centred over MainWindowRect, which is applied when the window opens. Main
 * and MainWindowRect must be set before the window loads.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using System;

namespace DiagramDesigner
{
    public partial class LoadProgressWindow : Window
    {
        public ClassShowProgress Main { get; set; }
        public MyRect MainWindowRect { get; set; } = MyRect.Empty;
        private PixelPoint newPosition;

        /// <summary>
        /// Makes sure Window_Loaded subscribes to the events only once, even if Loaded fires again.
        /// </summary>
        bool IsFirstLoaded = true;

        public LoadProgressWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object? sender, RoutedEventArgs e)
        {
            if (!IsFirstLoaded)
                return;
            // Any exception, such as Main being null, is swallowed, so WindowLoaded stays unset.
            try
            {
                textLabel.Text = Main.WindowText;
                Title = Main.WindowText;

                Main.WindowClose += Main_WindowClose;
                Main.WindowProgress += Main_WindowProgress;

                if (Main.IsIndeterminate)
                {
                    pbLoad.IsIndeterminate = true;
                    tbProgress.Text = "";
                    tbProgress.IsVisible = false;
                }
                else
                {
                    pbLoad.IsIndeterminate = false;
                    tbProgress.Text = "0%";
                    tbProgress.IsVisible = true;
                }

                // Centres over the main window. For example, Left 100, Width 800 and a window
                // Width of 300 give x = 100 + 400 - 150 = 350.
                newPosition = new PixelPoint((int)(MainWindowRect.Left + (MainWindowRect.Width / 2.0 - Width / 2.0)),
                            (int)(MainWindowRect.Top + (MainWindowRect.Height / 2.0 - Height / 2.0)));

                // Set only after the handlers are attached.
                Main.WindowLoaded = true;
            }
            catch { }
            IsFirstLoaded = false;
        }

        protected override void OnOpened(EventArgs e)
        {
            if (Design.IsDesignMode)
                return;
            Position = newPosition;
            base.OnOpened(e);
        }

        private void Main_WindowProgress(object? sender, int e)
        {
            // The event may be raised off the UI thread, so the update is posted to the
            // dispatcher.
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                UpdateProgress(e);
            });
        }

        private void Main_WindowClose(object? sender, EventArgs e)
        {
            Dispatcher.UIThread.InvokeAsync(() =>
            {
                this.Close();
            });
        }

        public void UpdateProgress(int percentage)
        {
            try
            {
                if (Main.IsIndeterminate)
                    return;
                pbLoad.Value = percentage;
                tbProgress.Text = $"{percentage}%";
                // Reaching 100 closes the window without waiting for WindowClose.
                if (percentage >= 100)
                    this.Close();
            }
            catch
            {
            }
        }
    }
}
