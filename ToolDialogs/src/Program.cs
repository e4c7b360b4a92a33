/*
 * Hosts Avalonia dialogs from code that has no Avalonia entry point of its own. AvaloniaInitialize
 * builds a desktop lifetime once and starts it. Each Show method switches to the UI thread at
 * Background priority, runs a dialog, and copies that dialog's fields into a WindowResult. The
 * capture window is kept in a static field, so later calls can forward Escape, Ctrl, Shift and Alt
 * to it or replace it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform;
using Avalonia.Threading;
using Helpers;
using SkiaSharp;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
namespace ToolDialogs
{
    /// <summary>
    /// One result type shared by every dialog; each Show method fills only the members its dialog
    /// produces, and the rest keep the defaults below.
    /// </summary>
    public class WindowResult
    {
        /// <summary>
        /// Starts as Cancel; each Show method here overwrites it with the dialog's own result.
        /// </summary>
        public DialogResult dr { get; set; } = DialogResult.Cancel;
        public string UITextType { get; set; } = "";

        public Rectangle ClipRect { get; set; } = Rectangle.Empty;
        public SKBitmap ClipImage { get; set; }

        public Point SelectPoint { get; set; } = Point.Empty;
        public Point RealSelectPoint { get; set; } = Point.Empty;

        public string Languages { get; set; } = "";
        public string Module { get; set; } = "";
        public string FindText { get; set; } = "";
        /// <summary>
        /// Keeps 80 and the other defaults unless the OCR dialog fills them.
        /// </summary>
        public int FindTextPercent { get; set; } = 80;
        public int Occurence { get; set; } = 1;
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public float OCRScale { get; set; }
    }
    public class Program
    {
        private static bool IsInitialized = false;
        private static ClassicDesktopStyleApplicationLifetime _lifetime = null;

        public static void AvaloniaInitialize()
        {
            // Does nothing when an application already exists or an earlier call finished setup.
            if (Application.Current is not null) return;

            if (IsInitialized) return;

            // OnExplicitShutdown keeps the application alive when dialogs close; only
            // AvaloniaDispose shuts it down.
            _lifetime = new ClassicDesktopStyleApplicationLifetime()
            {
                Args = [],
                ShutdownMode = ShutdownMode.OnExplicitShutdown
            };
            BuildAvaloniaApp()
                .SetupWithLifetime(_lifetime);

            // The flag is set before Start, so a repeated call from here on returns early.
            IsInitialized = true;

            _lifetime.Start([]);
        }

        /// <summary>
        /// Shuts down and disposes the lifetime if one was created; any exception is swallowed so
        /// cleanup does not throw.
        /// </summary>
        public static void AvaloniaDispose()
        {
            try
            {
                _lifetime?.Shutdown();
                _lifetime?.Dispose();
            }
            catch { }
        }

        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
        .UsePlatformDetect();

        /// <summary>
        /// The result fields are read from the window right after its ShowDialog returns, still on
        /// the UI thread.
        /// </summary>
        public static async Task<WindowResult> ShowWindowGetUIText(IClassGetUIText classGetUIText)
        {
            var result = new WindowResult();
            await Dispatcher.UIThread.InvokeAsync(() => {
                var fMain = new WindowGetUIText();
                var dr = fMain.ShowDialog(classGetUIText);
                result.dr = dr;
                result.UITextType = fMain.UITextType;
            }, Avalonia.Threading.DispatcherPriority.Background);
            return result;
        }
        public static async Task<WindowResult> ShowWindowSelectRect(IClassEmpty based, SelectRectFunction select = SelectRectFunction.Select)
        {
            // The screen is captured before switching to the UI thread, so the background is taken
            // before the selection window appears.
            var BackImage = SystemInformation.CaptureScreen();
            var result = new WindowResult();
            await Dispatcher.UIThread.InvokeAsync(() =>
            {
                var fMain = new WindowSelectRect();
                fMain.BackImage = BackImage;
                // Set before ShowDialog because the control's mouse-up handler reads Function to
                // choose between closing and the point step.
                fMain.cSelectRect.Function = select;
                var dr = fMain.ShowDialog(based);
                result.dr = dr;
                result.ClipImage = fMain.ClipImage;
                // The custom rectangle and points are turned into System.Drawing types by explicit
                // casts.
                result.ClipRect = (Rectangle)fMain.ClipRect;
                result.SelectPoint = (Point)fMain.SelectPoint;
                result.RealSelectPoint = (Point)fMain.RealSelectPoint;
            }, Avalonia.Threading.DispatcherPriority.Background);
            return result;
        }

        public static async Task<WindowResult> ShowWindowOCRClickText(IClassEmpty based, SKBitmap clipImage, System.Drawing.Rectangle clipRect)
        {
            var result = new WindowResult();
            await Dispatcher.UIThread.InvokeAsync(() => {
                var fMain = new WindowOCRClickText();
                // The System.Drawing rectangle is cast to the custom rectangle type the OCR window
                // takes.
                var dr = fMain.ShowDialog(clipImage, (MyShapes.MyRect)clipRect);
                result.dr = dr;
                result.Languages = fMain.Languages;
                result.Module = fMain.Module;
                result.FindText = fMain.FindText;
                result.FindTextPercent = fMain.FindTextPercent;
                result.Occurence = fMain.Occurence;
                result.OffsetX = fMain.OffsetX;
                result.OffsetY = fMain.OffsetY;
                result.OCRScale = fMain.OCRScale;
            }, Avalonia.Threading.DispatcherPriority.Background);
            return result;
        }

        /// <summary>
        /// At most one capture window is tracked; a new call closes the previous one before
        /// replacing it.
        /// </summary>
        static WindowCaptureCV fCaptureCV = null;
        /// <summary>
        /// The InvokeAsync call is not awaited, so this returns as soon as the window's setup is
        /// queued.
        /// </summary>
        public static void ShowWindowCaptureCV(IClassEmpty based, SKBitmap BackImage, System.Drawing.Rectangle rectWindow, string fileCaptureCV)
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                fCaptureCV?.Close();
                fCaptureCV = new WindowCaptureCV();
                fCaptureCV.BackImage = BackImage;
                fCaptureCV.ControlRect = (MyShapes.MyRect)rectWindow;
                fCaptureCV.FileCaptureCV = fileCaptureCV;
                fCaptureCV.Base = based;
                fCaptureCV.ShowDialog(based);
            }, Avalonia.Threading.DispatcherPriority.Background);
        }
        /// <summary>
        /// Each forwarding method queues its call on the UI thread and does nothing when no capture
        /// window exists.
        /// </summary>
        public static void fCaptureCVClickEscape()
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                fCaptureCV?.ClickEscape();
            });
        }
        public static void fCaptureCVClickCtrl()
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                fCaptureCV?.ClickCtrl();
            });
        }
        public static void fCaptureCVClickShift()
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                fCaptureCV?.ClickShift();
            });
        }
        public static void fCaptureCVClickAlt()
        {
            Avalonia.Threading.Dispatcher.UIThread.InvokeAsync(() => {
                fCaptureCV?.ClickAlt();
            });
        }
    }
}
