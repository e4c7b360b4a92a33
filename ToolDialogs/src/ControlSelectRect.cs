/*
 * Shows a screen capture across the whole control and lets the user drag out a rectangle over it.
 * A press on an empty selection starts a drag, each pointer move rebuilds ClipRect from the press
 * point, and the release either closes the owning window with OK or, for a function other than
 * Select, switches to a second step in which the next release picks a point. Every render with a
 * non-empty rectangle also re-crops ClipImage from the window's BackImage, so the crop always
 * matches what was last drawn. ThisWindow must be set before rendering or pointer input, because
 * the handlers close it and Render reads its image.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using SkiaSharp;
namespace ToolDialogs
{
    public partial class ControlSelectRect : UserControl
    {
        /// <summary>
        /// Owning window: Render draws nothing while it is null, and the Escape and mouse-up paths
        /// set its DialogResult and close it.
        /// </summary>
        public WindowSelectRect ThisWindow = null;

        /// <summary>
        /// Crop of the background matching ClipRect, rebuilt by CaptureClipImage; it is null while
        /// no rectangle exists or when the copy throws.
        /// </summary>
        public SKBitmap ClipImage = null;
        /// <summary>
        /// Avalonia form of the background, converted on the first successful render and reused
        /// after that; it is never reset if BackImage changes.
        /// </summary>
        private IImage BackIImage = null;

        /// <summary>
        /// The setter calls InvalidateVisual, so any write schedules another Render pass.
        /// </summary>
        public static readonly StyledProperty<bool> RefreshTriggerProperty =
            AvaloniaProperty.Register<WindowSelectRect, bool>(nameof(RefreshTrigger), false);
        public bool RefreshTrigger
        {
            get { return GetValue(RefreshTriggerProperty); }
            set { SetValue(RefreshTriggerProperty, value); InvalidateVisual(); }
        }
        /// <summary>
        /// Negating the value sends each call through the setter and therefore through
        /// InvalidateVisual.
        /// </summary>
        public void Refresh()
        {
            RefreshTrigger = !RefreshTrigger;
        }

        /// <summary>
        /// Dark blue pen two units wide; the constructor makes it dashed before it outlines the
        /// selection.
        /// </summary>
        private Pen BorderPen = new(Colors.DarkBlue.ToUInt32(), 2);

        /// <summary>
        /// Selection in control coordinates; Empty means nothing is selected, and a press starts a
        /// new drag only then.
        /// </summary>
        public MyShapes.MyRect ClipRect = MyShapes.MyRect.Empty;
        /// <summary>
        /// Point picked in the second step, measured from ClipRect's top-left corner.
        /// </summary>
        public MyShapes.MyPoint SelectPoint = MyShapes.MyPoint.Empty;
        /// <summary>
        /// Pointer position from GetMousePosition at the same release, or Empty when that lookup
        /// fails.
        /// </summary>
        public MyShapes.MyPoint RealSelectPoint = MyShapes.MyPoint.Empty;

        public ControlSelectRect()
        {
            InitializeComponent();

            // The designer preview stops here, so no pointer handlers are attached.
            if (Avalonia.Controls.Design.IsDesignMode) return;

            // initial settings
            BorderPen.DashStyle = DashStyle.Dash;

            // init events
            PointerMoved += ControlDataGrid_MouseMove;
            PointerReleased += ControlDataGrid_MouseUp;
            PointerPressed += ControlDataGrid_MouseDown;
        }

        /// <summary>
        /// Start of the current drag; every pointer move measures the rectangle from it.
        /// </summary>
        MyShapes.MyPoint PointMouseDown = MyShapes.MyPoint.Empty;
        /// <summary>
        /// True from a press on an empty selection until the next release; only then do pointer
        /// moves reshape ClipRect.
        /// </summary>
        public bool IsDraw { get; set; } = false;
        /// <summary>
        /// Set once a rectangle is finished under a non-Select function; the next release then
        /// records a point and closes the window.
        /// </summary>
        public bool IsSelectPoint { get; set; } = false;

        /// <summary>
        /// Select closes with OK as soon as a non-empty rectangle is drawn; any other value adds
        /// the point-picking step.
        /// </summary>
        public SelectRectFunction Function { get; set; }

        /// <summary>
        /// Only Escape is handled; it reports Cancel and closes. When a crop exists, the rectangle
        /// is first cleared so CaptureClipImage disposes the crop and leaves ClipImage null.
        /// </summary>
        public void Control_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (!(ClipImage is null))
                {
                    ClipRect = MyShapes.MyRect.Empty;
                    CaptureClipImage();
                }
                ThisWindow.DialogResult = DialogResult.Cancel;
                ThisWindow.Close();
            }
        }

        /// <summary>
        /// The old crop is disposed before anything else, so at most one bitmap is held; an empty
        /// rectangle or a failing copy leaves ClipImage null.
        /// </summary>
        private void CaptureClipImage()
        {
            if (ClipImage is not null)
            {
                ClipImage.Dispose();
                ClipImage = null;
            }
            if (ClipRect.IsEmpty) return;
            try
            {
                // The rectangle is in control coordinates and is used directly as pixel
                // coordinates of BackImage.
                ClipImage = ThisWindow.BackImage.Clone(ClipRect);
            }
            catch { }
        }

        /// <summary>
        /// Draws the background and then the dashed outline, re-cropping ClipImage each time a
        /// rectangle is shown.
        /// </summary>
        public override void Render(DrawingContext drawingContext)
        {
            base.Render(drawingContext);
            if (ThisWindow is null) return;

            if (ThisWindow.BackImage is null) return;
            try
            {
                // Background
                if (BackIImage is null)
                {
                    BackIImage = ThisWindow.BackImage.ToAvaloniaImage();
                }
                if (BackIImage is not null)
                {
                    // The image is stretched to the control's current Bounds, so control
                    // coordinates equal image pixels only when the control has the image's size.
                    drawingContext.DrawImage(BackIImage, new Avalonia.Rect(new Point(0, 0), new Avalonia.Size(this.ActualWidth(), this.ActualHeight())));
                }
            }
            catch { }

            try
            {
                // Rect
                if (!ClipRect.IsEmpty)
                {
                    // Re-cropping here keeps ClipImage in step with the outline drawn in this same
                    // pass.
                    CaptureClipImage();
                    drawingContext.DrawRectangle(BorderPen, new Avalonia.Rect(ClipRect.X, ClipRect.Y, ClipRect.Width, ClipRect.Height));
                }
            }
            catch { }
        }

        /// <summary>
        /// The press point is always recorded, but a drag begins only when no rectangle exists;
        /// otherwise the press just triggers a repaint.
        /// </summary>
        private void ControlDataGrid_MouseDown(object sender, PointerPressedEventArgs e)
        {
            try
            {
                var p = e.GetCurrentPoint(this).Position;
                PointMouseDown = new MyShapes.MyPoint(p.X, p.Y);
                if (ClipRect.IsEmpty)
                {
                    IsDraw = true;
                }
                Refresh();
            }
            catch { }
        }
        /// <summary>
        /// The smaller coordinate becomes the origin and the difference the size, e.g. press
        /// (100,80) and pointer (40,120) give X 40, Width 60, Y 80, Height 40.
        /// </summary>
        private void ControlDataGrid_MouseMove(object sender, PointerEventArgs e)
        {
            if (IsDraw)
            {
                var p = e.GetCurrentPoint(this).Position;
                ClipRect = MyShapes.MyRect.Empty;
                if (PointMouseDown.X < p.X)
                {
                    ClipRect.X = PointMouseDown.X;
                    ClipRect.Width = p.X - PointMouseDown.X;
                }
                else
                {
                    ClipRect.X = p.X;
                    ClipRect.Width = PointMouseDown.X - p.X;
                }
                if (PointMouseDown.Y < p.Y)
                {
                    ClipRect.Y = PointMouseDown.Y;
                    ClipRect.Height = p.Y - PointMouseDown.Y;
                }
                else
                {
                    ClipRect.Y = p.Y;
                    ClipRect.Height = PointMouseDown.Y - p.Y;
                }

                Refresh();
            }
        }

        private void ControlDataGrid_MouseUp(object sender, PointerReleasedEventArgs e)
        {
            if (IsSelectPoint)
            {
                var p = e.GetCurrentPoint(this).Position;

                RealSelectPoint = Extensions.GetMousePosition();
                // Relative to the selection, e.g. a release at (150,90) with ClipRect at (100,80)
                // gives (50,10); a release outside the rectangle gives negative values.
                SelectPoint = new MyShapes.MyPoint(p.X-ClipRect.X, p.Y-ClipRect.Y);

                this.Cursor = Avalonia.Input.Cursor.Default;
                // The OK result is set before Close so the caller reads it after the dialog ends.
                ThisWindow.DialogResult = DialogResult.OK;
                ThisWindow.Close();
            }
            else
            {
                if (IsDraw)
                {
                    IsDraw = false;
                    // A click without movement gives a zero width or height; the rectangle is
                    // dropped so the next press starts a fresh drag.
                    if (ClipRect.Width == 0 || ClipRect.Height == 0)
                    {
                        ClipRect = MyShapes.MyRect.Empty;
                    }
                    else
                    {
                        if (Function == SelectRectFunction.Select)
                        {
                            ThisWindow.DialogResult = DialogResult.OK;
                            ThisWindow.Close();
                        }
                        else
                        {
                            // IsDraw is already false, so later moves leave the rectangle as it is
                            // while the arrow cursor shows the point step.
                            IsSelectPoint = true;
                            this.Cursor = new Cursor(StandardCursorType.UpArrow);
                            Refresh();
                        }
                    }
                }
            }
        }
    }
}
