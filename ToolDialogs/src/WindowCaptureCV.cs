/*
 * Full-size window that hosts the cCaptureCV control over a background image and imitates a
 * blocking dialog. ShowDialog shows the window without a modal owner and pumps the dispatcher
 * until OnClosed sets IsClosed. On load the window takes the background image's size at (0,0) and
 * shows a text overlay. The Click methods queue key presses onto the UI thread for the control.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Platform;
using Avalonia.Threading;
using System;
using SkiaSharp;
namespace ToolDialogs
{
    public partial class WindowCaptureCV : Window
    {
        public WindowCaptureCV()
        {
            InitializeComponent();

            if (Avalonia.Controls.Design.IsDesignMode) return;

            DataContext = this;
            cCaptureCV.ThisWindow = this;
            this.ShowInTaskbar = false;
            // Outside debug mode the window also stays above other windows.
            if (!App.IsDebugMode)
            {
                this.ShowInTaskbar = false;
                this.Topmost = true;
            }
            this.CanResize = false;

            ShowTextOverlay = new ClassShowTextOverlay();

            Loaded += WindowSelectRect_Loaded;
        }
        public bool IsClosed = false;
        public DialogResult DialogResult;

        /// <summary>
        /// Sizing the window to BackImage at the origin lines image pixels up with window
        /// coordinates; failures are logged, not thrown.
        /// </summary>
        private void WindowSelectRect_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Width = this.BackImage.Width;
                this.Height = this.BackImage.Height;
                this.Position = new PixelPoint(0, 0);

                ShowTextOverlay.Show(Properties.Resources.CVCtrl);
            }
            catch (Exception ex) { App.WriteLog(ex); }
        }

        public MyShapes.MyRect ControlRect = MyShapes.MyRect.Empty;
        public IClassEmpty Base;
        public string FileCaptureCV;

        private ClassShowTextOverlay ShowTextOverlay;

        public SKBitmap BackImage;

        /// <summary>
        /// Each pass through the loop pumps the dispatcher for about 10 ms; the returned
        /// DialogResult is whatever was set before closing, or the enum default if nothing set it.
        /// </summary>
        public DialogResult ShowDialog(IClassEmpty _base)
        {
            Base = _base;
            Title = "";
            this.Show();
            while (!IsClosed)
            {
                DialogsExtensions.DoEvents();
            }
            return DialogResult;
        }
        /// <summary>
        /// IsClosed is set last, after the overlay and control are closed and one more pump, so
        /// ShowDialog returns only after that cleanup.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            ShowTextOverlay.Close();
            cCaptureCV.Close();
            base.OnClosed(e);
            DialogsExtensions.DoEvents();
            IsClosed = true;
        }

        /// <summary>
        /// Queued through the UI dispatcher, so these methods can be called from any thread;
        /// exceptions from queuing are swallowed.
        /// </summary>
        public void ClickEscape()
        {
            try
            {
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                    cCaptureCV.ClickEscape();
                });
            }
            catch { }
        }
        public void ClickCtrl()
        {
            try
            {
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                    cCaptureCV.ClickCtrl();
                });
            }
            catch { }
        }
        public void ClickShift()
        {
            try
            {
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                    cCaptureCV.ClickShift();
                });
            }
            catch { }
        }
        public void ClickAlt()
        {
            try
            {
                Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                    cCaptureCV.ClickAlt();
                });
            }
            catch { }
        }
    }
}
