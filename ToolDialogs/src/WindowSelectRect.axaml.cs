using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using SkiaSharp;

namespace ToolDialogs
{
    /// <summary>
    /// Shows the screenshot full size at the origin and lets the user drag a rectangle on it
    /// (ControlSelectRect does the drawing and closes the window with the result).
    /// </summary>
    public partial class WindowSelectRect : Window
    {
        public WindowSelectRect()
        {
            InitializeComponent();

            if (Avalonia.Controls.Design.IsDesignMode) return;

            cSelectRect.ThisWindow = this;
            this.ShowInTaskbar = false;
            if (!App.IsDebugMode)
            {
                this.Topmost = true;
            }
            this.CanResize = false;
            KeyDown += cSelectRect.Control_KeyDown;
            Loaded += WindowSelectRect_Loaded;
        }

        public bool IsClosed = false;
        public DialogResult DialogResult = DialogResult.Cancel;
        public IClassEmpty Base;
        public SKBitmap BackImage;

        public SKBitmap ClipImage => cSelectRect.ClipImage;
        public MyShapes.MyRect ClipRect => cSelectRect.ClipRect;
        public MyShapes.MyPoint SelectPoint => cSelectRect.SelectPoint;
        public MyShapes.MyPoint RealSelectPoint => cSelectRect.RealSelectPoint;

        private void WindowSelectRect_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Width = this.BackImage.Width;
                this.Height = this.BackImage.Height;
                this.Position = new PixelPoint(0, 0);
                cSelectRect.Focus();
                cSelectRect.Refresh();
            }
            catch (Exception ex) { App.WriteLog(ex); }
        }

        /// <summary>Modal by spinning DoEvents until the window has closed, as WindowCaptureCV does.</summary>
        public DialogResult ShowDialog(IClassEmpty _base)
        {
            Base = _base;
            this.Show();
            while (!IsClosed)
            {
                DialogsExtensions.DoEvents();
            }
            return DialogResult;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            DialogsExtensions.DoEvents();
            IsClosed = true;
        }
    }
}
