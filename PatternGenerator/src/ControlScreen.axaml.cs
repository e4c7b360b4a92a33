using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Skia;
using Avalonia.Threading;
using MainHelpers;
using OCRModules;
using static OCRModules.JsonPattern;
using PatternGenerator.Properties;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace PatternGenerator
{
    public partial class ControlScreen : UserControl
    {
        // Resources in this class's code means the UI texts, not the control's resource dictionary.
        private new class Resources : PatternGenerator.Properties.Resources { }

        /// <summary>
        /// Styled property whose only job is to trigger repaints. Its setter calls
        /// InvalidateVisual, so any assignment schedules Render whether or not Avalonia sees a
        /// value change.
        /// </summary>
        public static readonly StyledProperty<bool> RefreshTriggerProperty = AvaloniaProperty.Register<ControlScreen, bool>(nameof(RefreshTrigger));
        public bool RefreshTrigger
        {
            get => GetValue(RefreshTriggerProperty);
            set
            {
                SetValue(RefreshTriggerProperty, value);
                InvalidateVisual(); // Принудительно вызываем Render
            }
        }
        /// <summary>
        /// Flips the trigger rather than setting true, so every call is an assignment that goes
        /// through the setter and invalidates the visual. UpdateOutImageAsync posts this to the UI
        /// thread after each new frame.
        /// </summary>
        public void Refresh()
        {
            RefreshTrigger = !RefreshTrigger;
        }
        /// <summary>
        /// Zoom in percent. In fit modes ScalePage overwrites it with the computed zoom; otherwise
        /// ScalePage reads it to size the page, e.g. 150 turns a 1000x1400 image into 1500x2100
        /// screen pixels.
        /// </summary>
        public double ZoomPercent = 100; //масштабирование картинки
        /// <summary>
        /// Zoom as a fraction (ZoomPercent / 100), refreshed by every ScalePage call. All overlay
        /// geometry and the selector results are rescaled with it, so it must match the frame
        /// currently shown.
        /// </summary>
        public double ZoomPercentRaw = 100f/100d; // масштабирование картинки
        /// <summary>
        /// Checked before ZoomFitPage in ScalePage, so when both are true the width fit wins.
        /// </summary>
        public bool ZoomFitWidth = false; // При установке ZoomFitWidth в true, страница масштабируется по ширине формы
        public bool ZoomFitPage = false; // При установке ZoomFitPage в true, страница масштабируется по размеру формы

        /// <summary>
        /// Background and scrollbar colours: brushes for Render and SKPaints for the off-screen
        /// canvas. UpdateOutImageAsync and Render each test it for null before drawing.
        /// </summary>
        public SettingColors settingColors = new();
        public WorkDataColors workColors = new();

        /// <summary>
        /// Modifier state is tracked from KeyDown/KeyUp instead of pointer event modifiers.
        /// SaveWidthColumnSelector and the anchor value click read these flags to decide between
        /// appending/repeating and a single pick.
        /// </summary>
        bool IsControlDown = false;
        bool IsShiftDown = false;
        bool IsAltDown = false;

        /// <summary>
        /// Last composed frame at control size. It is replaced whole and the previous bitmap is
        /// disposed only after the swap, so Render always sees either the old frame or the new one.
        /// </summary>
        private SKBitmap? OutImage = null; //выходное изображение

        /// <summary>
        /// Holds the page's on-screen rectangle, cached scaled image, page items, tooltip hit areas
        /// and selection handles that drawing and hit testing share.
        /// </summary>
        private ClassPage Page = new ClassPage(); //страница

        /// <summary>
        /// Custom scrollbar models. Their Value and Maximum are offsets in screen pixels. They are
        /// painted into OutImage and hit-tested by GetScrollType, not real controls.
        /// </summary>
        private ClassVerticalScroll cVScroll;
        private ClassHorizontalScroll cHScroll;

        /// <summary>
        /// Set by Initialize. Until then the resize, wheel, pointer and redraw paths return
        /// immediately, so no frame is built before the pattern events are wired.
        /// </summary>
        bool IsInitialize = false; //признак инициализации

        /// <summary>
        /// При установке IsCenterHScroll в true, горизонтальная прокрутка устанавливается по центру
        /// </summary>
        public bool IsCenterHScroll = false;

        private bool _ViewAnchors = false;
        private bool _ViewAttributes = false;
        private bool _ViewTables = false;
        private bool _ViewDrawingTables = false;
        private bool _ViewOcrBlocks= false;
        private bool _ViewOcrTables = false;
        private bool _ViewOcrLines = false;

        /// <summary>
        /// True between a left press that started a rubber-band rectangle or a possible pan and the
        /// matching release or pointer exit.
        /// </summary>
        bool IsMouseDown = false;

        /// <summary>
        /// Each selector mode is on while its instance is non-null; the public instance fields are
        /// the state the pointer handlers branch on. The Action callbacks run on save so the caller
        /// can read the matching *SelectorValue field.
        /// </summary>
        public object? AttributeSelectorInstance = null;
        Action<bool>? AttributeSelectorAction = null;

        public object? WidthColumnSelectorInstance = null;
        Action<bool>? WidthColumnSelectorAction = null;

        public object? UpperTableConstraintSelectorInstance = null;
        Action? UpperTableConstraintSelectorAction = null;

        public object? LowerTableConstraintSelectorInstance = null;
        Action? LowerTableConstraintSelectorAction = null;

        /// <summary>
        /// The anchor selectors finish on the first click, with no callback: the clicked tool item
        /// is written straight into these instances.
        /// </summary>
        private object? AnchorValueSelectorInstance = null;
        private object? AnchorPlaceSelectorInstance = null;
        /// <summary>
        /// Snapshot of six view flags in the fixed order anchors, attributes, tables, drawing
        /// tables, OCR blocks, OCR tables. Every Start*Selector fills it, and StopAllSelectors
        /// reads indices 0 to 5 back in the same order.
        /// </summary>
        public List<bool> listViewParams = new List<bool>();

        /// <summary>
        /// True once a drag on empty space has gone past 10 pixels. While it is set, AddPageItems
        /// and AddSelectedItem draw nothing, so panning only redraws the page image.
        /// </summary>
        private bool IsMoveGrid = false;
        /// <summary>
        /// Handle being dragged: -1 none, 0 move, 1 to 4 the corner handles in the order
        /// GetSelectedRect returns them. Passed straight to ClassPage.SelectedItemMove as its type.
        /// </summary>
        private int IsSelectedRectType = -1;

        /// <summary>
        /// Screen position of the last press, or of the last processed move while resizing or
        /// panning, so each move applies only the change since the previous event.
        /// </summary>
        private MyPoint MouseDownPoint = MyPoint.Empty;

        /// <summary>
        /// Rubber-band rectangle in page-local screen pixels while dragging. SaveAttributeSelector
        /// rescales it in place before the callback reads it.
        /// </summary>
        public MyRect AttributeSelectorValue = MyRect.Empty;
        /// <summary>
        /// Point picked on press in the column-width and constraint modes, in page-local screen
        /// pixels until the Save method rescales it. It stays Empty when the press fell outside the
        /// page.
        /// </summary>
        public MyPoint WidthColumnSelectorValue = MyPoint.Empty;
        public MyPoint UpperTableConstraintSelectorValue = MyPoint.Empty;
        public MyPoint LowerTableConstraintSelectorValue = MyPoint.Empty;

        /// <summary>
        /// Guards frame composition so two redraws never build and swap OutImage at the same time.
        /// </summary>
        private object UpdateOutImageLock = new object();

        /// <summary>
        /// Tool item under the pointer at the previous hover event. It stops the tooltip text from
        /// being reset on every move inside the same item.
        /// </summary>
        private ClassToolItem lastToolItem = null;
        /// <summary>
        /// Set by SetOffScreen; Render then paints only the background and skips the frame image.
        /// </summary>
        private bool OffScreen;

        public ControlScreen()
        {
            InitializeComponent();

            // In the designer the scroll objects and event handlers are never created, so
            // design-time rendering cannot reach code that needs Program.cPattern.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return; // Пропускаем код, вызывающий ошибку
            }


            //события


            this.PointerWheelChanged += ControlScreen_PointerWheelChanged;

            // Created here, after the design-mode exit, and used by nearly every handler. They
            // must exist before Initialize triggers the first redraw.
            cVScroll = new ClassVerticalScroll();
            cHScroll = new ClassHorizontalScroll();

            this.KeyUp += ControlScreen_KeyUp;
            this.SizeChanged += ControlScreen_SizeChanged;
            this.KeyDown += ControlScreen_KeyDown;

            this.PointerPressed += ControlScreen_PointerPressed;
            this.PointerMoved += ControlScreen_PointerMoved;
            this.PointerReleased += ControlScreen_PointerReleased;
            this.PointerExited += ControlScreen_PointerExited;
        }

        private void ControlScreen_KeyDown(object? sender, KeyEventArgs e)
        {
            // Only the three modifier keys are tracked on press. All other keys are handled on
            // release in KeyUp.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                IsControlDown = true;
                return;
            }
            if (e.Key == Key.LeftAlt || e.Key == Key.RightAlt)
            {
                IsAltDown = true;
                return;
            }
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                IsShiftDown = true;
                return;
            }
        }

        private void ControlScreen_KeyUp(object? sender, KeyEventArgs e)
        {
            // A modifier release clears its flag and returns. Any other key goes to PressKeyUp, so
            // arrow moves and Escape act once per release rather than repeating while held.
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                IsControlDown = false;
                return;
            }
            if (e.Key == Key.LeftAlt || e.Key == Key.RightAlt)
            {
                IsAltDown = false;
                return;
            }
            if (e.Key == Key.LeftShift || e.Key == Key.RightShift)
            {
                IsShiftDown = false;
                return;
            }
            this.PressKeyUp(e);
        }

        private void ControlScreen_SizeChanged(object? sender, SizeChangedEventArgs e)
        {
            // A new size needs a new bitmap at the new dimensions. Before Initialize there is
            // nothing to lay out.
            if (!IsInitialize)
            {
                return;
            }
            UpdateOutImage();
        }

        private void ControlScreen_PointerWheelChanged(object? sender, PointerWheelEventArgs e)
        {
            if (!IsInitialize)
            {
                return;
            }

            //колесо и Ctrl - заменить на масштабирование
            if (e.KeyModifiers == KeyModifiers.Control)
            {
                // The check is an exact equality, so only Ctrl alone zooms; Ctrl+Shift with the
                // wheel falls through to scrolling. The control only raises the event, and the
                // owner is expected to change ZoomPercent and redraw.
                ZoomMouseChanged?.Invoke(this, e.Delta);
                return;
            }

            //колесо
            int newvalue = (int)(cVScroll.Value - e.Delta.Y * 120);

            // The new value is Value minus Delta.Y × 120, clamped to 0 to Maximum. Example: Value
            // 300 and Delta.Y 1 give 180; Delta.Y -1 at Maximum 400 gives 420, which is clamped to
            // 400.
            if (newvalue < 0)
            {
                newvalue = 0;
            }
            if (newvalue > cVScroll.Maximum)
            {
                newvalue = cVScroll.Maximum;
            }
            cVScroll.Value = newvalue;
            UpdateOutImage();
        }

        /// <summary>
        /// Признак блокировки отображения объектов страницы
        /// </summary>
        public bool BlockOutPageItems { get; set; }

        /// <summary>
        /// отображение якорей
        /// </summary>
        public bool ViewAnchors
        {
            get => _ViewAnchors;
            set
            {
                // Changing any of these four flags clears the selection first, because the
                // selected item may disappear or its handles may go stale. A redraw follows even
                // when the value is unchanged.
                Page.UnSelect();
                _ViewAnchors = value;
                UpdateOutImage();
            }
        }

        /// <summary>
        /// отображение атрибутов
        /// </summary>
        public bool ViewAttributes
        {
            get => _ViewAttributes;
            set
            {
                Page.UnSelect();
                _ViewAttributes = value;
                UpdateOutImage();
            }
        }

        /// <summary>
        /// отображение таблиц
        /// </summary>
        public bool ViewTables
        {
            get => _ViewTables;
            set
            {
                Page.UnSelect();
                _ViewTables = value;
                UpdateOutImage();
            }
        }

        /// <summary>
        /// отображение чертежных таблиц
        /// </summary>
        public bool ViewDrawingTables
        {
            get => _ViewDrawingTables;
            set
            {
                Page.UnSelect();
                _ViewDrawingTables = value;
                UpdateOutImage();
            }
        }

        /// <summary>
        /// отображение распознанных блоков
        /// </summary>
        public bool ViewOcrBlocks
        {
            get => _ViewOcrBlocks;
            set
            {
                // Unlike the object-layer flags, the OCR layer flags keep the selection and redraw
                // only when the value actually changes.
                var oldval = _ViewOcrBlocks;
                _ViewOcrBlocks = value;
                if (oldval != _ViewOcrBlocks)
                {
                    UpdateOutImage();
                }

            }
        }

        /// <summary>
        /// отображение таблиц распознанных блоков
        /// </summary>
        public bool ViewOcrTables
        {
            get => _ViewOcrTables;
            set
            {
                var oldval = _ViewOcrTables;
                _ViewOcrTables = value;
                if (oldval != _ViewOcrTables)
                {
                    UpdateOutImage();
                }

            }
        }

        /// <summary>
        /// отображение распознанных линий
        /// </summary>
        public bool ViewOcrLines
        {
            get => _ViewOcrLines;
            set
            {
                var oldval = _ViewOcrLines;
                _ViewOcrLines = value;
                if (oldval != _ViewOcrLines)
                {
                    UpdateOutImage();
                }
            }
        }

        /// <summary>
        /// Инициализация компонентов
        /// </summary>
        public void Initialize()
        {
            // Must be called once before the control shows anything. After this, pattern edits,
            // file loads and status changes from Program.cPattern all trigger a redraw.
            IsInitialize = true;

            Program.cPattern.Changed += Pattern_Changed;
            Program.cPattern.FilesChanged += CPattern_FilesChanged;
            Program.cPattern.StatusChanged += CPattern_StatusChanged;

            // Page selection changes are re-raised through this control's SelectedItemChanged,
            // with the AnchorWork, AttributeWork or null as the argument.
            Page.SelectedItemChanged += Page_SelectedItemChanged;

            UpdateOutImage();
        }

        private void Page_SelectedItemChanged(object? sender, object e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Событие происходит при изменения объектов на странице
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pattern_Changed(object? sender, EventArgs e)
        {
            UpdateOutImage();
        }

        private void CPattern_FilesChanged(object? sender, EventArgs e)
        {
            // Loading other files drops everything tied to the old image: selection, cached
            // bitmap, page items and scroll positions.
            this.AllClear();
        }

        internal void AllClear()
        {
            // The order matters: the selection is cleared before the item list so no stale handles
            // remain, and the scroll values are reset before the redraw lays out the new page.
            // Exceptions are swallowed.
            try
            {
                this.Page.UnSelect();
                this.Page.Redraw();
                this.Page.PageItems.Clear();

                this.cVScroll.ClearRect();
                this.cHScroll.ClearRect();

                UpdateOutImage();
            }
            catch { }
        }

        private void CPattern_StatusChanged(object? sender, EventArgs e)
        {
            // Redraw disposes the cached page bitmap and empties the page rectangle, so the next
            // frame rebuilds both from the current source image.
            this.Page.Redraw();
            UpdateOutImage();
        }

        /// <summary>
        /// Raised with the wheel delta when Ctrl+wheel is used; the control does not change zoom by
        /// itself.
        /// </summary>
        public event EventHandler<Vector>? ZoomMouseChanged;
        /// <summary>
        /// Carries the pointer position in page-local screen pixels while it is over the page, and
        /// null otherwise or when the pointer leaves.
        /// </summary>
        public event EventHandler<MyPoint?>? StatusCursorChanged;
        /// <summary>
        /// Carries the hovered tool item's rectangle and title, or null when nothing is hovered.
        /// </summary>
        public event EventHandler<StatusRectangle>? StatusRectChanged;
        /// <summary>
        /// размер Image
        /// </summary>
        public event EventHandler<MySize?>? StatusPageChanged;
        /// <summary>
        /// Событие на выборы объекта страницы
        /// </summary>
        public event EventHandler<object>? SelectedItemChanged;

        /// <summary>
        /// Перерисовывает, создавая новое изображение
        /// </summary>
        public void UpdateOutImage()
        {
            // Public entry point for every redraw; it does nothing before Initialize.
            if (!IsInitialize)
            {
                return;
            }
            UpdateOutImageAsync();
        }

        /// <summary>
        /// Перерисовывает, создавая новое изображение
        /// </summary>
        public void UpdateOutImageAsync()
        {
            // Runs on the calling thread; only the final Refresh is posted to the UI dispatcher.
            if (settingColors == null)
            {
                return;
            }

            // Waits up to 100 ms for a frame already being composed; if that one is still busy,
            // this request is dropped and no Refresh is posted.
            if (!Monitor.TryEnter(UpdateOutImageLock, 100))
            {
                return;
            }

            try
            {
                // The frame is the full control size, built in a fresh bitmap so Render keeps
                // showing the old frame until the swap below.
                SKBitmap SKBitmapOutImage = new SKBitmap((int)(this.ActualWidth()), (int)(this.ActualHeight()), false);
                using (SKCanvas gr = new SKCanvas(SKBitmapOutImage))
                {
                    gr.Clear(settingColors.NormalBG);

                    // Layout runs before the clamp because it can lower Maximum, for example after
                    // enlarging the window. Value 500 with a new Maximum of 200 is cut back to
                    // 200.
                    RecompilePages();

                    if (cVScroll.Value > cVScroll.Maximum)
                    {
                        cVScroll.Value = cVScroll.Maximum;
                    }
                    if (cHScroll.Value > cHScroll.Maximum)
                    {
                        cHScroll.Value = cHScroll.Maximum;
                    }

                    // Screen position of the page. A horizontal Value of Maximum/2 means no shift,
                    // which is the centred position. Example: Page.Rect.X -108 and Maximum 221
                    // give offsets of +2 at Value 0, 0 at 110 and -111 at 221.
                    MyRect viewrc = Page.Rect;
                    viewrc.Offset(-(cHScroll.Value - cHScroll.Maximum / 2), -cVScroll.Value);

                    // Paints the page area with the background paints before the page image goes
                    // on top, so the area still shows when no image exists.
                    gr.DrawRect(viewrc, settingColors.PenNormalBG);
                    gr.DrawRect(viewrc, settingColors.PenSelected);

                    // The composed page copy is disposed after it is drawn; the cached
                    // Page.PageImage is not touched here.
                    using (SKBitmap? pageImage = GetPageImage())
                    {
                        if (pageImage != null)
                            gr.DrawImage(pageImage.ToImage(), new SKPoint((float)viewrc.X, (float)viewrc.Y));

                        //вертикальный scroll
                        cVScroll.Rect = new MyRect(this.ActualWidth() - cVScroll.Width, 0, cVScroll.Width, this.ActualHeight());
                        gr.DrawRect(cVScroll.Rect, settingColors.PenScrollBG);
                        // The vertical track is always laid out at the right edge; the slider
                        // appears only when there is something to scroll. Value 0 to Maximum is
                        // passed to Proporcien with the track range 0 to (height − SliderHeight).
                        if (cVScroll.Maximum > 0)
                        {
                            int t = (int)ClassSystem.Proporcien(0, cVScroll.Value, cVScroll.Maximum, 0, this.ActualHeight() - cVScroll.SliderHeight);
                            cVScroll.SliderRect = new MyRect(cVScroll.Rect.X + cVScroll.SliderDX, t, cVScroll.SliderWidth, cVScroll.SliderHeight);
                            gr.DrawRect(cVScroll.SliderRect, settingColors.PenScroll);
                        }

                        //горизонтальный scroll
                        if (cHScroll.Maximum > 0)
                        {
                            // The horizontal bar stops short of the vertical bar's width and is
                            // laid out only when the page is wider than the view.
                            cHScroll.Rect = new MyRect(0, this.ActualHeight() - cHScroll.Height, this.ActualWidth() - cVScroll.Width, cHScroll.Height);
                            gr.DrawRect(cHScroll.Rect, settingColors.PenScrollBG);
                            int l = (int)ClassSystem.Proporcien(0, cHScroll.Value, cHScroll.Maximum, 0, this.ActualWidth() - cVScroll.Width - cHScroll.SliderWidth);
                            cHScroll.SliderRect = new MyRect(l, cHScroll.Rect.Y + cHScroll.SliderDX, cHScroll.SliderWidth, cHScroll.SliderHeight);
                            gr.DrawRect(cHScroll.SliderRect, settingColors.PenScroll);
                        }
                    }
                }

                // Assign first, then dispose the old bitmap, so OutImage never points at a
                // disposed bitmap.
                var png = OutImage;
                OutImage = SKBitmapOutImage;
                png?.Dispose();
            }
            catch
            {
                return;
            }
            finally
            {
                // Also runs after a failed composition, so the lock is always released and a
                // repaint is still requested; the catch only discards the partial bitmap.
                Monitor.Exit(UpdateOutImageLock);
                try
                {
                    // Refresh touches a styled property and must run on the UI thread. Render
                    // priority lets it join the next render pass.
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        Refresh();
                    }, DispatcherPriority.Render);
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Получение SKBitmap для рисования страницы
        /// </summary>
        private SKBitmap? GetPageImage()
        {
            try
            {
                // Page.PageImage caches the source image scaled to ScaleSize. It is rebuilt only
                // when it is missing (after Redraw) or its size no longer matches, so plain
                // scrolling reuses it.
                if (
                        Page.PageImage == null ||
                        Page.PageImage.Width != Page.ScaleSize.Width ||
                        Page.PageImage.Height != Page.ScaleSize.Height
                    )
                {
                    if (Page.PageImage != null)
                    {
                        Page.PageImage.Dispose();
                        Page.PageImage = null;
                    }
                    Page.PageImage = CreatePageImage(Page.ScaleSize);
                }

                if (Page.PageImage == null)
                {
                    return null;
                }

                // Overlays are drawn on a copy. Drawing on the cache itself would leave every
                // earlier frame's rectangles baked into later frames.
                SKBitmap yetBitmap = Page.PageImage.Copy();
                SKCanvas yetCanvas = new SKCanvas(yetBitmap);

                try
                {
                    // AddPageItems sets each page item's Rect and builds the tooltips.
                    // AddSelectedItem runs after it so the selection frame and handles use the
                    // rectangle from this same frame.
                    if (!BlockOutPageItems)
                    {
                        AddPageItems(yetCanvas);

                        AddSelectedItem(yetCanvas);
                    }

                    // The rubber-band rectangle is drawn even when page items are blocked, because
                    // it is already in page-local screen pixels.
                    if (AttributeSelectorInstance != null && !AttributeSelectorValue.IsEmpty)
                    {
                        yetCanvas.DrawRect(AttributeSelectorValue, workColors.Pen_Selected_Rect);
                    }

                    return yetBitmap;
                }
                finally
                {
                    yetCanvas?.Dispose();
                }

            }
            catch
            {
                return null;
            }
        }

        private SKBitmap? CreatePageImage(MySize scaleSize)
        {
            try
            {
                // Returns null when the pattern has no data; GetPageImage then returns null too
                // and the frame shows only the background and scrollbars.
                if (!Program.cPattern.IsDataExists)
                {
                    return null;
                }

                SKBitmap yetBitmap = new SKBitmap((int)(scaleSize.Width), (int)(scaleSize.Height), false);
                SKCanvas yetCanvas = new SKCanvas(yetBitmap);

                try
                {
                    // The whole source image is scaled into a bitmap of ScaleSize, truncated to
                    // whole pixels, which is what GetPageImage compares against.
                    yetCanvas.DrawImage(Program.cPattern.RP.ImageSource.Image.ToImage(),
                        new SKRect(0, 0, Program.cPattern.RP.ImageSource.Width, Program.cPattern.RP.ImageSource.Height),
                        new SKRect(0, 0, (int)(scaleSize.Width), (int)(scaleSize.Height))
                        );

                    return yetBitmap;
                }
                finally
                {
                    yetCanvas?.Dispose();
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Компиляция позиций страницы на экране в пикселях
        /// </summary>
        private void RecompilePages()
        {
            try
            {
                // Lays out the single page. Y is 0 on entry, so the page's top is always at 0, and
                // the height plus a 20-pixel gap sets the scroll range.
                double maxW = 0;
                double Y = 0;

                // The fit modes get the control size minus both scrollbars and a 20-pixel margin
                // each way.
                this.ScalePage(new MySize(this.ActualWidth() - cVScroll.Width - 20, this.ActualHeight() - cHScroll.Height - 20));
                double w = Page.ScaleSize.Width;
                double h = Page.ScaleSize.Height;

                // Centres the page in the width left of the vertical bar. A page wider than that
                // gets a negative X, e.g. (800 − 16)/2 − 1000/2 = -108.
                Page.Rect = new MyRect((this.ActualWidth() - cVScroll.Width) / 2 - w / 2, Y, w, h);
                if (w > maxW)
                {
                    maxW = w;
                }
                Y += h + 20;

                // Example: height 600, bar 16, page 2100 gives Maximum 2120 − 584 = 1536. The
                // slider would be 584 − 1536, so it is raised to the 50-pixel floor. A 400-pixel
                // page gives -164, clamped to 0.
                cVScroll.Maximum = (int)(Y - (this.ActualHeight() - cHScroll.Height));
                if (cVScroll.Maximum < 0)
                {
                    cVScroll.Maximum = 0;
                }
                cVScroll.SliderHeight = (int)(this.ActualHeight() - cHScroll.Height - cVScroll.Maximum);
                if (cVScroll.SliderHeight < 50)
                {
                    cVScroll.SliderHeight = 50;
                }

                // A 5-pixel slack applies horizontally. A 1000-pixel page in an 800-pixel control
                // with a 16-pixel bar gives Maximum 221 and slider 800 − 16 − 221 = 563.
                cHScroll.Maximum = (int)(maxW - (this.ActualWidth() - cVScroll.Width - 5));
                if (cHScroll.Maximum < 0)
                {
                    cHScroll.Maximum = 0;
                }
                cHScroll.SliderWidth = (int)(this.ActualWidth() - cVScroll.Width - cHScroll.Maximum);
                if (cHScroll.SliderWidth < 50)
                {
                    cHScroll.SliderWidth = 50;
                }

                // A one-shot request: the flag is cleared here and Value is set to Maximum/2,
                // which the draw offset treats as centred.
                if (IsCenterHScroll)
                {
                    IsCenterHScroll = false;

                    cHScroll.Value = cHScroll.Maximum / 2;
                }

                // Reported on every layout, including when the size is unchanged.
                StatusPageChanged?.Invoke(this, Page.Rect.Size);
            }
            catch
            {
            }
        }

        /// <summary>
        /// масштабирование страницы под размер формы
        /// </summary>
        private void ScalePage(MySize parentsize)
        {
            try
            {
                // The rectangle is emptied before scaling so a failed computation leaves no stale
                // position. An empty result keeps the previous ScaleSize.
                Page.Rect = MyRect.Empty;

                // The MySize overload of the size computation is chosen here; the result is
                // truncated to whole pixels before being stored.
                MySize size = ScalePage((MySize)Program.cPattern.RP.ImageSource.Size, parentsize);
                if (size.IsEmpty)
                {
                    return;
                }

                //  размер страницы на экране в пикселях
                Page.ScaleSize = new MySize((int)size.Width, (int)size.Height);
            }
            catch
            {
            }

        }

        /// <summary>
        /// масштабирование размера под размер формы
        /// </summary>
        /// <param name="pagesize">размер страницы в пикселях</param>
        /// <param name="parentsize">размер родительской формы</param>
        private MySize ScalePage(MySize pagesize, MySize parentsize)
        {
            try
            {
                // Non-fit example: 1000x1400 at ZoomPercent 150 gives 1500x2100. Fit-width with
                // parent width 764 gives 764x1069.6 and ZoomPercent 76.4.
                MySize size = pagesize;
                // Пропорция подбирается по ширине
                if (ZoomFitWidth)
                {
                    size.Width = parentsize.Width;
                    size.Height = pagesize.Height * size.Width / pagesize.Width;
                    ZoomPercent = size.Width / pagesize.Width * 100;
                }
                // Пропорция подбирается по высоте
                else if (ZoomFitPage)
                {
                    // Fit-page fits height only for portrait pages. Landscape or square pages fit
                    // width, e.g. 2000x1000 into 764x564 gives 764x382, and the zoom is always
                    // taken from the width ratio.
                    if (pagesize.Width < pagesize.Height)
                    {
                        size.Height = parentsize.Height;
                        size.Width = pagesize.Width * size.Height / pagesize.Height;
                    }
                    else
                    {
                        size.Width = parentsize.Width;
                        size.Height = pagesize.Height * size.Width / pagesize.Width;
                    }
                    ZoomPercent = size.Width / pagesize.Width * 100;
                }
                else
                {
                    // Пропорция рисунка не меняется, масштаб подбирается от ZoomPercent
                    size.Width = (float)(pagesize.Width * (ZoomPercent / 100));
                    size.Height = (float)(pagesize.Height * (ZoomPercent / 100));
                }
                // Updated on every call, so the fit modes also feed the computed zoom into overlay
                // rescaling.
                ZoomPercentRaw = ZoomPercent / 100;
                return size;
            }
            catch
            {
                return MySize.Empty;
            }
        }

        public override void Render(DrawingContext drawingContext)
        {
            base.Render(drawingContext);

            // The background is filled on every render, so the control shows a plain colour while
            // OutImage is null or the control is off-screen.
            if (settingColors == null)
            {
                // Залить фон белым цветом
                drawingContext.FillRectangle(
                    Brushes.White,
                    new Rect(0, 0, this.ActualWidth(), this.ActualHeight()));
            }
            else
            {
                drawingContext.FillRectangle(settingColors.BrushNormalBG,
                       new Rect(0, 0, this.ActualWidth(), this.ActualHeight()));
            }

            // OutImage stays null until the first successful composition after Initialize.
            if (OutImage == null)
            {
                return;
            }

            if (OffScreen)
            {
                return;
            }

            try
            {
                // A copy is converted and stretched to the current bounds. After a resize the
                // previous frame is scaled until the redraw from SizeChanged arrives.
                var img = OutImage.Copy().ToAvaloniaImage();
                if (img != null)
                {
                    drawingContext.DrawImage(
                        img,
                        new Rect(new MyPoint(0, 0), new MySize(this.ActualWidth(), this.ActualHeight()))
                    );
                }

            }
            catch
            {
            }
        }

        public void PressKeyUp(KeyEventArgs e)
        {
            // Arrow keys call SelectedItemMove with type 0, shifting the selected attribute area
            // by one unit, e.g. Up gives dy -1. Only attribute items with an area move, though
            // IsChanged is set regardless.
            if (e.Key == Key.Up)
            {
                Page.SelectedItemMove(0, 0, -1);
                UpdateOutImage();
                return;
            }
            if (e.Key == Key.Down)
            {
                Page.SelectedItemMove(0, 0, 1);
                UpdateOutImage();
                return;
            }
            if (e.Key == Key.Left)
            {
                Page.SelectedItemMove(0, -1, 0);
                UpdateOutImage();
                return;
            }
            if (e.Key == Key.Right)
            {
                Page.SelectedItemMove(0, 1, 0);
                UpdateOutImage();
                return;
            }
            // Escape leaves any selector mode and restores the view flags it overrode.
            if (e.Key == Key.Escape)
            {
                StopAllSelectors();
                return;
            }
        }

        /// <summary>
        /// Добавляет выделенные объекты
        /// </summary>
        private void AddSelectedItem(SKCanvas gr)
        {
            try
            {
                // Draws the selection frame and stores the handle rectangles that GetSelectedRect
                // hit-tests, so those hit areas are always those of the last drawn frame.
                if (Page.SelectedItem == null)
                {
                    return;
                }

                // No handles while panning; the next frame after release recreates them.
                if (IsMoveGrid)
                {
                    return;
                }

                // The rectangle comes from AddPageItems in this frame. It is Empty when the item
                // was not drawn, so hidden items get no frame.
                MyRect rect = Page.SelectedItem.Rect;

                if (rect.IsEmpty)
                {
                    return;
                }

                gr.DrawRect(rect, workColors.Pen_Selected_Rect);
                ClassAttributeItem? attitem = Page.SelectedItem as ClassAttributeItem;
                // Checkbox attributes get a frame but no handles: both handle fields are cleared,
                // so they cannot be dragged or resized with the mouse.
                if (attitem != null && attitem.Item.DataType == DataTypeEnum.CheckBoxes)
                {
                    Page.SelectedRectDrag = MyRect.Empty;
                    Page.SelectedRectSize = new MyRect[0];
                }
                else
                {
                    // Four 7x7 squares centred on the corners (corner −3 up to +3), in the order
                    // top-left, top-right, bottom-right, bottom-left. GetSelectedRect turns them
                    // into types 1 to 4.
                    Page.SelectedRectSize = new MyRect[4];
                    MyPoint point = new MyPoint(rect.X, rect.Y);
                    Page.SelectedRectSize[0] = new MyRect(point.X - 3, point.Y - 3, 7, 7);

                    point = new MyPoint(rect.X + rect.Width, rect.Y); ;
                    Page.SelectedRectSize[1] = new MyRect(point.X - 3, point.Y - 3, 7, 7);

                    point = new MyPoint(rect.X + rect.Width, rect.Y + rect.Height); ;
                    Page.SelectedRectSize[2] = new MyRect(point.X - 3, point.Y - 3, 7, 7);

                    point = new MyPoint(rect.X, rect.Y + rect.Height); ;
                    Page.SelectedRectSize[3] = new MyRect(point.X - 3, point.Y - 3, 7, 7);

                    gr.DrawRect(Page.SelectedRectSize[0], workColors.Brush_Selected_Rect);
                    gr.DrawRect(Page.SelectedRectSize[1], workColors.Brush_Selected_Rect);
                    gr.DrawRect(Page.SelectedRectSize[2], workColors.Brush_Selected_Rect);
                    gr.DrawRect(Page.SelectedRectSize[3], workColors.Brush_Selected_Rect);

                    // The move handle is a 10x10 square inset 4 pixels from the top-left corner,
                    // drawn as a circle of radius 5 at its centre; a hit on it gives type 0.
                    Page.SelectedRectDrag = new MyRect(rect.X + 4, rect.Y + 4, 10, 10);

                    gr.DrawCircle((float)ClassSystem.Center(Page.SelectedRectDrag).X,
                                    (float)ClassSystem.Center(Page.SelectedRectDrag).Y, 5, workColors.Brush_Selected_Rect);

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Добавляет объекты страницы и распознавания
        /// </summary>
        private void AddPageItems(SKCanvas gr)
        {
            try
            {
                // Tooltip hit areas are rebuilt from scratch each frame, so hover and click tests
                // see only what is currently drawn at the current zoom.
                Page.ToolItems.Clear();

                // While panning only the page image is shown; tooltips stay empty until the next
                // frame after release.
                if (IsMoveGrid)
                {
                    return;
                }
                // The OCR source defaults to the document result. Anchors plus blocks switches to
                // the anchor result, but attributes plus blocks switches back, so with all three
                // on the document result is used.
                OCRModules.ClassOCRBase cocrresult = Program.cPattern.RP.cOCRDoc;

                if (ViewAnchors && ViewOcrBlocks)
                {
                    cocrresult = Program.cPattern.RP.cOCRAnchors;
                }

                if (ViewAttributes && ViewOcrBlocks)
                {
                    cocrresult = Program.cPattern.RP.cOCRDoc;
                }

                // якоря
                try
                {
                    // Syncs Page.PageItems with the pattern: adds a wrapper for each new anchor
                    // and attribute, then removes wrappers whose object is gone. Identity is by
                    // reference.
                    UpdatePageItemsAnchors(Program.cPattern.Anchors);
                    // атрибуты
                    foreach (var item in Program.cPattern.Attributes)
                    {
                        bool isfound = false;
                        foreach (var ppageitem in Page.PageItems)
                        {
                            if (ppageitem is ClassAttributeItem)
                            {
                                ClassAttributeItem pp = (ClassAttributeItem)ppageitem;

                                if (pp.Item == item)
                                {
                                    isfound = true;
                                    break;
                                }
                            }
                        }

                        if (!isfound)
                        {
                            this.Page.AddAttributeItem(item);
                        }
                    }

                    AnchorWork[] anchors = Program.cPattern.GetAllAnchors();

                    // New anchors are added from cPattern.Anchors, but removals are checked
                    // against GetAllAnchors(), so an anchor wrapper stays as long as GetAllAnchors
                    // returns it.
                    for (int i = 0; i < Page.PageItems.Count; i++)
                    {
                        bool isfound = false;

                        if (Page.PageItems[i] is ClassAnchorItem)
                        {
                            ClassAnchorItem cai = (ClassAnchorItem)Page.PageItems[i];

                            foreach (var anchor in anchors)
                            {
                                if (cai.Item == anchor)
                                {
                                    isfound = true;
                                    break;
                                }
                            }

                            if (!isfound)
                            {
                                Page.PageItems.RemoveAt(i);
                                // After a removal the index is set to -1 so the loop's increment
                                // restarts the scan at 0 over the shortened list.
                                i = -1;
                            }
                        }
                        else
                        {

                            if (Page.PageItems[i] is ClassAttributeItem)
                            {
                                ClassAttributeItem cai = (ClassAttributeItem)Page.PageItems[i];
                                foreach (var attribute in Program.cPattern.Attributes)
                                {
                                    if (cai.Item == attribute)
                                    {
                                        isfound = true;
                                        break;
                                    }
                                }

                                if (!isfound)
                                {
                                    Page.PageItems.RemoveAt(i);
                                    i = -1;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                //чертежные таблицы
                if (ViewDrawingTables)
                {
                    try
                    {
                        // Drawing-table geometry exists only after successful processing. Polygons
                        // and lines are in image pixels and are scaled by ZoomPercentRaw.
                        if (Program.cPattern.Status == ProcessedStatus.Success)
                        {

                            foreach (var drawingtable in Program.cPattern.DrawingTables)
                            {

                                if (!drawingtable.WorkData.Polygon.IsEmpty)
                                {
                                    // Colour and thickness come from each table's own settings, so
                                    // tables can be told apart.
                                    SKPaint pen = new SKPaint()
                                    {
                                        Color = drawingtable.FrameColor.ToColor(Colors.Black).ToSKColor(),
                                        StrokeWidth = (float)drawingtable.FrameThickness
                                    };

                                    drawingtable.WorkData.Polygon.Rescale(ZoomPercentRaw).Draw(gr, pen, drawingtable.Main.Frames);

                                    // While an upper or lower constraint is being picked only the
                                    // outline is drawn; while a column width is being picked rows
                                    // are also hidden.
                                    if (UpperTableConstraintSelectorInstance == null && LowerTableConstraintSelectorInstance == null)
                                    {
                                        //колонки
                                        if (drawingtable.WorkData.Columns != null && drawingtable.DrawColumns)
                                        {
                                            // колонки
                                            foreach (var item in drawingtable.WorkData.Columns)
                                            {
                                                Line l = item.Rescale(ZoomPercentRaw);
                                                gr.DrawLine(l.P1.ToSK(), l.P2.ToSK(), pen);
                                            }
                                        }

                                        // строки
                                        if (WidthColumnSelectorInstance == null && drawingtable.WorkData.Rows != null && drawingtable.DrawRows)
                                        {
                                            // With DrawCaption false the first row line is skipped
                                            // and all later ones are drawn; with it true every row
                                            // line is drawn.
                                            bool isok2 = drawingtable.DrawCaption;
                                            foreach (var item in drawingtable.WorkData.Rows)
                                            {
                                                if (!isok2)
                                                {
                                                    isok2 = true;
                                                    continue;
                                                }
                                                Line l = item.Rescale(ZoomPercentRaw);
                                                gr.DrawLine(l.P1.ToSK(), l.P2.ToSK(), pen);
                                            }
                                        }
                                    }

                                }
                            }

                        }
                    }
                    catch { }
                }

                //таблицы
                if (ViewTables)
                {
                    try
                    {
                        if (Program.cPattern.Status == ProcessedStatus.Success)
                        {
                            foreach (var table in Program.cPattern.Tables)
                            {

                                // Only tables with a built table item and a non-empty polygon are
                                // drawn. Each table and each cell gets a tooltip, with row and
                                // column indices counted from 0.
                                if (table.Main._TableItem != null && !table.WorkData.Polygon.IsEmpty)
                                {
                                    var polygon = table.WorkData.Polygon.Rescale(ZoomPercentRaw);
                                    polygon.Draw(gr, workColors.Pen_Table_Rect);
                                    // Tooltips are added in drawing order, and GetToolItem
                                    // searches from the end, so a cell added after its table wins
                                    // the hit test inside it.
                                    this.Page.AddToolTip(polygon.ToRectangle(), $"{Resources.PropertyTable} {table.Main._TableItem.Index}", $" ", "");

                                    if (table.Main._TableItem != null)
                                    {
                                        for (int i = 0; i < table.Main._TableItem.Rows.Count; i++)
                                        {
                                            var rowitem = table.Main._TableItem.Rows[i];
                                            for (int c = 0; c < rowitem.Cells.Count; c++)
                                            {
                                                polygon = rowitem.Cells[c].Polygon.Rescale(ZoomPercentRaw);
                                                polygon.Draw(gr, workColors.Pen_Cell_Rect);
                                                this.Page.AddToolTip(polygon.ToRectangle(), $"{Resources.PropertyTable} {table.Main._TableItem.Index}",
                                                                                              $"{Resources.PropertyRow} {i}, {Resources.PropertyColumn} {c}", "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                //якоря
                if (ViewAnchors)
                {
                    // Each anchor wrapper's Rect is reset and set again only when drawn, so
                    // GetPageItem cannot hit anchors that are hidden or were not found.
                    foreach (var ppageitem in Page.PageItems)
                    {
                        try
                        {
                            if (ppageitem is ClassAnchorItem)
                            {
                                ClassAnchorItem pp = (ClassAnchorItem)ppageitem;

                                AnchorWork anch = pp.Item;
                                pp.Rect = MyRect.Empty;

                                // Drawn only after successful processing, for a found anchor whose
                                // polygon is not empty and for which IsDocument is false for the
                                // image size.
                                if (Program.cPattern.Status == ProcessedStatus.Success
                                    && !anch.WorkData.Polygon.IsEmpty && anch.WorkData.Success
                                    && !anch.WorkData.Polygon.IsDocument(Program.cPattern.RP.ImageSource.Size))
                                {
                                    var polygon = anch.WorkData.Polygon.Rescale(ZoomPercentRaw);

                                    polygon.Draw(gr, workColors.Pen_Work_Anchor_Rect);
                                    // The tooltip lists the anchor's value and the objects that
                                    // reference it. Its RawObj is the AnchorWork, which the anchor
                                    // place selector and Page.Select read.
                                    this.Page.AddToolTip(polygon.ToRectangle(), $"{Resources.PropertyAnchor} {anch.ID}",
                                                 (anch.ValueString() + GetUsedAnchor(anch)).Trim(), anch);

                                    pp.Rect = polygon.ToRectangle();
                                }
                            }
                        }
                        catch { }
                    }
                }

                //атрибуты
                if (ViewAttributes)
                {
                    foreach (var ppageitem in Page.PageItems)
                    {
                        try
                        {
                            if (ppageitem is ClassAttributeItem)
                            {
                                ClassAttributeItem pp = (ClassAttributeItem)ppageitem;

                                AttributeWork att = pp.Item;
                                pp.Rect = MyRect.Empty;

                                // The configured search area is drawn only for areas with no
                                // anchor place, in dashed blue. That also makes it the clickable
                                // Rect until a work polygon below replaces it.
                                if (att.Area != null && !att.Area.IsEmpty)
                                {
                                    if (att.AreaAnchorPlace == null)
                                    {
                                        MyRect rc = att.Area.Rect.Rescale(ZoomPercentRaw);

                                        gr.DrawRect(rc, workColors.Pen_Attribute_Rect);
                                        this.Page.AddToolTip(rc, $"{Resources.PropertyAttribute} {att.Name}", $" ", "");

                                        pp.Rect = rc;
                                    }
                                }

                                // After successful processing the found value's polygon replaces
                                // the area as the item's Rect. The tooltip shows the attribute
                                // name and its confidence text.
                                if (Program.cPattern.Status == ProcessedStatus.Success)
                                {
                                    Program.cPattern.RP.CalculateSizeAttribute(att.Main);
                                    if (!att.WorkData.Polygon.IsEmpty && !att.WorkData.Polygon.IsDocument(Program.cPattern.RP.ImageSource.Size))
                                    {
                                        var polygon = att.WorkData.Polygon.Rescale(ZoomPercentRaw);

                                        polygon.Draw(gr, workColors.Pen_Work_Attribute_Rect);
                                        this.Page.AddToolTip(polygon.ToRectangle(), $"{att.Name}", att.WorkData.GetConfValue(), att);

                                        pp.Rect = polygon.ToRectangle();

                                        //сетка для чекбоксов
                                        if (att.DataType == DataTypeEnum.CheckBoxes && !string.IsNullOrEmpty(att.ValueFormat))
                                        {
                                            // ValueFormat is read as "columns;rows". Missing parts
                                            // default to 1, and values of 0 or less are forced to
                                            // 1.
                                            string[] vals = att.ValueFormat.Split(';');
                                            double mc = 1;
                                            double mr = 1;
                                            if (vals.Length >= 1)
                                            {
                                                mc = vals[0].ToDouble();
                                            }
                                            if (vals.Length >= 2)
                                            {
                                                mr = vals[1].ToDouble();
                                            }
                                            if (mc <= 0)
                                            {
                                                mc = 1;
                                            }
                                            if (mr <= 0)
                                            {
                                                mr = 1;
                                            }

                                            System.Drawing.Rectangle rca = polygon.ToRectangle();
                                            // Example: "3;2" on a 90x40 rectangle gives dx 30 and
                                            // dy 20. Horizontal lines are drawn at the top and
                                            // top+20, and vertical lines at left, left+30 and
                                            // left+60, each one row high.
                                            double dx = rca.Width / mc;
                                            double dy = rca.Height / mr;

                                            int colcount = 0;
                                            int rowcount = 0;

                                            // Each loop stops after mc columns or mr rows even if
                                            // float steps would fit another. The right and bottom
                                            // edges come from the polygon itself.
                                            for (double y = rca.Top; y < rca.Bottom;)
                                            {
                                                colcount = 0;

                                                gr.DrawLine((float)rca.Left, (float)(int)(y), (float)rca.Right, (float)(int)(y), workColors.Pen_Cell_Rect);
                                                for (double x = rca.Left; x < rca.Right;)
                                                {
                                                    gr.DrawLine((float)(int)(x), (float)(int)(y), (float)(int)(x), (float)(int)(y + dy), workColors.Pen_Cell_Rect);

                                                    colcount++;
                                                    if (colcount >= mc)
                                                    {
                                                        break;
                                                    }

                                                    x += dx;
                                                }


                                                rowcount++;
                                                if (rowcount >= mr)
                                                {
                                                    break;
                                                }

                                                y += dy;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }

                // распознано новое
                if (Program.cPattern.Status == ProcessedStatus.Success)
                {
                    try
                    {
                        // Collects OCR items that fall inside table cells so the blocks pass can
                        // skip them. It fills only when ViewOcrTables is on.
                        List<OCRResult.ResultItem> tableItemsSource = new List<OCRResult.ResultItem>();

                        // отображение линий ocr 
                        if (ViewOcrLines)
                        {
                            // Only the horizontal OCR lines are shown.
                            foreach (var line in Program.cPattern.RP.tableOCR.HorizLines)
                            {
                                gr.DrawLine(line.S.Rescale(ZoomPercentRaw).ToSK(), line.E.Rescale(ZoomPercentRaw).ToSK(), workColors.Pen_Line_Block);
                            }
                        }

                        if (ViewOcrTables)
                        {
                            // отображение таблиц ocr 
                            foreach (var table in Program.cPattern.RP.tableOCR.Tables)
                            {
                                var polygon = table.Polygon.Rescale(ZoomPercentRaw);
                                polygon.Draw(gr, workColors.Pen_Table_Block);
                                Page.AddToolTip(polygon.ToRectangle(), $"{Resources.PropertyTable} {table.Index}", $" ", table);

                                for (int r = 0; r < table.Rows.Count; r++)
                                {
                                    TableDetectItem.Row row = table.Rows[r];

                                    for (int c = 0; c < row.Cells.Count; c++)
                                    {
                                        var cell = row.Cells[c];

                                        polygon = cell.Polygon.Rescale(ZoomPercentRaw);
                                        polygon.Draw(gr, workColors.Pen_OCR_Block);

                                        // Cell hits are matched against the unscaled cell polygon,
                                        // because the OCR results are in image pixels. The cell
                                        // tooltip adds the recognised text on a new line.
                                        var resultItems = cocrresult.Result.GetItemsInPolygon(cell.Polygon);
                                        tableItemsSource.AddRange(resultItems);
                                        string text = resultItems.GetString(false);

                                        this.Page.AddToolTip(polygon.ToRectangle(), $"{Resources.PropertyTable} {table.Index}",
                                                                                    $"{Resources.PropertyRow} {r}, {Resources.PropertyColumn} {c}" +
                                                                                    Environment.NewLine + text, cell);
                                    }
                                }
                            }
                        }

                        if (ViewOcrBlocks)
                        {
                            foreach (var item in cocrresult.Result.Items)
                            {
                                if (!item.Rect.IsEmpty)
                                {
                                    // Blocks already shown as table cell text are not drawn twice.
                                    // The tooltip's RawObj is the ResultItem the anchor value
                                    // selector expects.
                                    if (tableItemsSource.Contains(item))
                                    {
                                        continue;
                                    }
                                    MyRect rc1 = (MyRect)item.Rect.Rescale(ZoomPercentRaw);
                                    gr.DrawRect(rc1, workColors.Pen_OCR_Block);
                                    this.Page.AddToolTip(rc1, Resources.PropertyBlock, item.GetConfText(), item);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        private void UpdatePageItemsAnchors(AnchorWorkCollection anchors)
        {
            // Adds a wrapper for each anchor that has none yet. It uses a nested linear search, so
            // the cost grows with anchors × page items.
            foreach (var anchor in anchors)
            {
                bool isfound = false;
                foreach (var ppageitem in Page.PageItems)
                {
                    if (ppageitem is ClassAnchorItem)
                    {
                        ClassAnchorItem pp = (ClassAnchorItem)ppageitem;

                        if (pp.Item == anchor)
                        {
                            isfound = true;
                            break;
                        }
                    }
                }

                if (!isfound)
                {
                    Page.AddAnchorItem(anchor);
                }
            }
        }

        private string GetUsedAnchor(AnchorWork anchor)
        {
            // Builds the "used by" part of an anchor tooltip. The caller trims the result, so when
            // nothing references the anchor the leading blank lines disappear.
            StringBuilder sb = new StringBuilder();
            try
            {
                // The two blank lines separate the usage list from the anchor's value text in the
                // tooltip.
                sb.AppendLine();
                sb.AppendLine();
                StringBuilder sbitems = new StringBuilder();
                foreach (var att in Program.cPattern.Attributes)
                {
                    if (att.Contains(anchor.ID))
                    {
                        sbitems.AppendLine($"{att.Name}");
                    }
                }
                if (sbitems.Length>0)
                {
                    sb.AppendLine($"{Resources.PropertyAttributes}:");
                    sb.AppendLine(sbitems.ToString());
                }

                sbitems.Clear();
                foreach (var tb in Program.cPattern.DrawingTables)
                {
                    if (tb.Contains(anchor.ID))
                    {
                        // Drawing tables are listed by the index of their Main object in
                        // RP.Pattern.DrawingTables; plain tables are listed by Ordinal.
                        sbitems.AppendLine($"{Resources.Table_Index} {Program.cPattern.RP.Pattern.DrawingTables.IndexOf(tb.Main)}");
                    }
                }
                if (sbitems.Length > 0)
                {
                    sb.AppendLine($"{Resources.PropertyDrawingTables}:");
                    sb.AppendLine(sbitems.ToString());
                }
                sbitems.Clear();
                foreach (var tb in Program.cPattern.Tables)
                {
                    if (tb.Contains(anchor.ID))
                    {
                        sbitems.AppendLine($"{tb.Ordinal}");
                    }
                }
                if (sbitems.Length > 0)
                {
                    sb.AppendLine($"{Resources.PropertyTables}:");
                    sb.AppendLine(sbitems.ToString());
                }
            }
            catch
            {
            }
            return sb.ToString();
        }

        /// <summary>
        /// Запускает режим ввода место якоря
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartAnchorPlaceSelector(object instance)
        {
            // Stopping first restores the user's flags from any earlier selector, so the snapshot
            // below holds them and not the previous mode's forced flags.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            // ViewOcrLines is not part of the snapshot, and the mode leaves it as it is.
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });

            Page.UnSelect();

            AnchorPlaceSelectorInstance = instance;
            // The backing fields are set directly, skipping the setters' UnSelect and per-flag
            // redraw. One UpdateOutImage at the end shows only anchors.
            this._ViewAnchors = true;
            this._ViewAttributes = false;
            this._ViewTables = false;
            this._ViewDrawingTables = false;
            this._ViewOcrBlocks = false;
            this._ViewOcrTables = false;

            Program.cPattern.OnNotification(Resources.SelectAnchor, Colors.Blue);

            UpdateOutImage();
        }

        /// <summary>
        /// Запрашиваем сохранение якоря
        /// </summary>
        public void SaveAnchorPlaceSelector(ClassToolItem tooltip)
        {
            // A click anywhere ends the mode. Only a tool item whose RawObj is an AnchorWork
            // writes its ID into the AnchorPlaceWork instance and marks the pattern changed.
            if (tooltip != null)
            {
                AnchorWork? item = tooltip.RawObj as AnchorWork;
                if (item != null)
                {
                    // сюда нельзя применять FixAnchor, т.к. можно удалить якорь

                    AnchorPlaceWork? anchorplaceitem = AnchorPlaceSelectorInstance as AnchorPlaceWork;
                    if (anchorplaceitem != null)
                    {
                        anchorplaceitem.ID = item.ID;
                        Program.cPattern.IsChanged = true;
                        anchorplaceitem.OnUpdateData();
                    }
                }
            }
            this.StopAllSelectors();
        }

        /// <summary>
        /// Запускает режим ввода значения якоря
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartAnchorValueSelector(object instance)
        {
            // Forces anchors and OCR blocks on and the rest off, so clickable OCR block tooltips
            // are available for picking text.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });

            Page.UnSelect();

            AnchorValueSelectorInstance = instance;
            this._ViewAnchors = true;
            this._ViewAttributes = false;
            this._ViewTables = false;
            this._ViewDrawingTables = false;
            this._ViewOcrBlocks = true;
            this._ViewOcrTables = false;

            Program.cPattern.OnNotification(Resources.SelectOCRBlock, Colors.Blue);

            UpdateOutImage();
        }

        public void SaveAnchorValueSelector(ClassToolItem tooltip, bool isShift)
        {
            // A click on an OCR block writes its text into the anchor's last value entry. The list
            // is created or given one empty entry first, so there is always a last entry.
            if (tooltip != null)
            {
                if (tooltip.RawObj != null)
                {
                    AnchorWork? anchor = AnchorValueSelectorInstance as AnchorWork;
                    if (anchor != null)
                    {
                        OCRResult.ResultItem? resultItem = tooltip.RawObj as OCRResult.ResultItem;
                        if (resultItem != null)
                        {
                            if (anchor.Value == null)
                            {
                                anchor.Value = new List<string>();
                            }
                            if (anchor.Value.Count == 0)
                            {
                                anchor.Value.Add("");
                            }

                            // The text is lowercased and trimmed. With Shift it is appended with a
                            // space, e.g. last "total" plus "sum" gives "total sum"; without Shift
                            // it replaces the last entry.
                            string val = resultItem.Text.ToLower().Trim();
                            if (isShift)
                            {
                                anchor.Value[anchor.Value.Count - 1] = (anchor.Value[anchor.Value.Count - 1] + " " + val).Trim();
                            }
                            else
                            {
                                anchor.Value[anchor.Value.Count - 1] = val;
                            }
                            Program.cPattern.IsChanged = true;
                        }
                        anchor.OnUpdateData();
                    }
                }
            }
            // The mode ends after one click, so each appended word needs a fresh start.
            this.StopAllSelectors();
        }


        /// <summary>
        /// Запускает режим ввода область аттрибутов
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartAttributeSelector(object instance, Action<bool> action)
        {
            // The view flags are snapshotted but not changed; only the selection is cleared and
            // the rubber-band value reset.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });

            Page.UnSelect();

            AttributeSelectorInstance = instance;
            AttributeSelectorAction = action;
            AttributeSelectorValue = MyRect.Empty;

            Program.cPattern.OnNotification(Resources.SelectAttribute, Colors.Blue);

            UpdateOutImage();
        }

        /// <summary>
        /// Запрашиваем сохранение
        /// </summary>
        private void SaveAttributeSelector()
        {
            // Called on left release. The rectangle is rescaled in place with the current zoom
            // before the callback reads AttributeSelectorValue.
            if (AttributeSelectorInstance == null)
            {
                return;
            }

            AttributeSelectorValue = ClassSystem.Rescale(AttributeSelectorValue, ZoomPercentRaw, true);
            AttributeSelectorAction?.Invoke(true);

            Program.cPattern.IsChanged = true;
            // Processing includes tables when OCR tables are shown or the pattern has tables. It
            // runs before StopAllSelectors, so the mode's view flags are still in effect.
            bool viewocr = ViewOcrTables || Program.cPattern.Tables.Count > 0;
            Program.cPattern.ProcessingElementsGenerator(viewocr);
            this.StopAllSelectors();
        }

        /// <summary>
        /// Запускает режим ввода ширину колонки
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartWidthColumnSelector(object instance, Action<bool> action)
        {
            // Arms the column-width pick. The point is recorded on press and applied on release.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });

            Page.UnSelect();

            WidthColumnSelectorInstance = instance;
            WidthColumnSelectorAction = action;
            WidthColumnSelectorValue = MyPoint.Empty;

            Program.cPattern.OnNotification(Resources.SelectWidthColumn, Colors.Blue);

            UpdateOutImage();
        }

        private void SaveWidthColumnSelector()
        {
            // The callback gets true for a right edge unless Shift is held. Ctrl or Shift keeps
            // the mode on with the prompt shown again, so several columns can be set in a row.
            if (WidthColumnSelectorInstance == null)
            {
                return;
            }

            WidthColumnSelectorValue = ClassSystem.Rescale(WidthColumnSelectorValue, ZoomPercentRaw, true);
            // The modifiers are read before the callback and processing run, which could otherwise
            // see a key event in between.
            bool iscontrol = IsControlDown;
            bool isshift = IsShiftDown;
            bool isright = !isshift;
            WidthColumnSelectorAction?.Invoke(isright);

            Program.cPattern.IsChanged = true;
            bool viewocr = ViewOcrTables || Program.cPattern.Tables.Count > 0;
            Program.cPattern.ProcessingElementsGenerator(viewocr);

            if (iscontrol || isshift)
            {
                Program.cPattern.OnNotification(Resources.SelectWidthColumn, Colors.Blue);
            }
            else
            {
                this.StopAllSelectors();
            }
        }

        /// <summary>
        /// Запускает режим ввода ограничения таблицы вверх
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartUpperTableConstraintSelector(object instance, Action action)
        {
            // Arms the upper constraint pick. The point is recorded on press and saved on release.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });

            Page.UnSelect();

            UpperTableConstraintSelectorInstance = instance;
            UpperTableConstraintSelectorAction = action;
            UpperTableConstraintSelectorValue = MyPoint.Empty;

            Program.cPattern.OnNotification(Resources.SelectUpperTableConstraint, Colors.Blue);

            UpdateOutImage();
        }

        /// <summary>
        /// Запрашиваем сохранение
        /// </summary>
        private void SaveUpperTableConstraintSelector()
        {
            // The point is rescaled in place and the callback reads
            // UpperTableConstraintSelectorValue. Processing and the mode end follow, as in the
            // attribute save.
            if (UpperTableConstraintSelectorInstance == null)
            {
                return;
            }

            UpperTableConstraintSelectorValue = ClassSystem.Rescale(UpperTableConstraintSelectorValue, ZoomPercentRaw, true);
            UpperTableConstraintSelectorAction?.Invoke();

            Program.cPattern.IsChanged = true;
            bool viewocr = ViewOcrTables || Program.cPattern.Tables.Count > 0;
            Program.cPattern.ProcessingElementsGenerator(viewocr);
            this.StopAllSelectors();
        }

        /// <summary>
        /// Запускает режим ввода нижнего ограничения таблицы
        /// </summary>
        /// <param name="instance">Ссылка на сохраняемую переменную</param>
        internal void StartLowerTableConstraintSelector(object instance, Action action)
        {
            // Arms the lower constraint pick, the mirror of the upper one.
            this.StopAllSelectors();

            this.listViewParams.Clear();
            this.listViewParams.AddRange(new bool[] { ViewAnchors, ViewAttributes, ViewTables, ViewDrawingTables, ViewOcrBlocks, ViewOcrTables });
                   
            Page.UnSelect();

            LowerTableConstraintSelectorInstance = instance;
            LowerTableConstraintSelectorAction = action;
            LowerTableConstraintSelectorValue = MyPoint.Empty;
            Program.cPattern.OnNotification(Resources.SelectLowerTableConstraint, Colors.Blue);

            UpdateOutImage();
        }

        /// <summary>
        /// Запрашиваем сохранение
        /// </summary>
        private void SaveLowerTableConstraintSelector()
        {
            // Same sequence as the upper save, using LowerTableConstraintSelectorValue.
            if (LowerTableConstraintSelectorInstance == null)
            {
                return;
            }

            LowerTableConstraintSelectorValue = ClassSystem.Rescale(LowerTableConstraintSelectorValue, ZoomPercentRaw, true);
            LowerTableConstraintSelectorAction?.Invoke();

            Program.cPattern.IsChanged = true;
            bool viewocr = ViewOcrTables || Program.cPattern.Tables.Count > 0;
            Program.cPattern.ProcessingElementsGenerator(viewocr);
            this.StopAllSelectors();
        }


        public void StopAllSelectors()
        {
            // Clears every active selector. The view flags are restored only when at least one was
            // active, and that path needs listViewParams to hold six entries, which every Start
            // method ensures before setting an instance.
            bool isselected = false;
            if (AttributeSelectorInstance != null)
            {
                AttributeSelectorInstance = null;
                AttributeSelectorValue = MyRect.Empty;
                isselected = true;
            }
            if (WidthColumnSelectorInstance != null)
            {
                WidthColumnSelectorInstance = null;
                WidthColumnSelectorValue = MyPoint.Empty;
                isselected = true;
            }
            if (UpperTableConstraintSelectorInstance != null)
            {
                UpperTableConstraintSelectorInstance = null;
                UpperTableConstraintSelectorValue = MyPoint.Empty;
                isselected = true;
            }
            if (LowerTableConstraintSelectorInstance != null)
            {
                LowerTableConstraintSelectorInstance = null;
                LowerTableConstraintSelectorValue = MyPoint.Empty;
                isselected = true;
            }
            if (AnchorValueSelectorInstance != null)
            {
                AnchorValueSelectorInstance = null;
                isselected = true;
            }
            if (AnchorPlaceSelectorInstance != null)
            {
                AnchorPlaceSelectorInstance = null;
                isselected = true;
            }
            if (isselected)
            {
                this._ViewAnchors = listViewParams[0];
                this._ViewAttributes = listViewParams[1];
                this._ViewTables = listViewParams[2];
                this._ViewDrawingTables = listViewParams[3];
                this._ViewOcrBlocks = listViewParams[4];
                this._ViewOcrTables = listViewParams[5];

                // An empty text clears the prompt shown by the Start method.
                Program.cPattern.OnNotification("");
                this.UpdateOutImage();
            }
        }

        /// <summary>
        /// масштабирование страницы под размер формы
        /// </summary>
        private void ScalePage(Size parentsize)
        {
            // Avalonia Size overload, with the same steps as the MySize overload: it empties
            // Page.Rect, keeps the old ScaleSize on an empty result, and stores the truncated
            // size.
            try
            {
                Page.Rect = MyRect.Empty;

                MySize size = ScalePage((MySize)Program.cPattern.RP.ImageSource.Size, parentsize);

                if (size.IsEmpty)
                {
                    return;
                }

                //  размер страницы на экране
                Page.ScaleSize = (MySize)(new Size((int)size.Width, (int)size.Height));
            }
            catch
            {
            }

        }


        /// <summary>
        /// масштабирование размера под размер формы
        /// </summary>
        /// <param name="pagesize">размер страницы полноразмерном рисунке</param>
        /// <param name="parentsize">размер родительской формы</param>
        private MySize ScalePage(MySize pagesize, Size parentsize)
        {
            // Same rules and results as the MySize overload above; see its worked examples.
            try
            {
                MySize size = pagesize;
                // Пропорция подбирается по ширине
                if (ZoomFitWidth)
                {
                    size.Width = parentsize.Width;
                    size.Height = pagesize.Height * size.Width / pagesize.Width;
                    ZoomPercent = size.Width / pagesize.Width * 100;
                }
                // Пропорция подбирается по высоте
                else if (ZoomFitPage)
                {
                    if (pagesize.Width < pagesize.Height)
                    {
                        size.Height = parentsize.Height;
                        size.Width = pagesize.Width * size.Height / pagesize.Height;
                    }
                    else
                    {
                        size.Width = parentsize.Width;
                        size.Height = pagesize.Height * size.Width / pagesize.Width;
                    }
                    ZoomPercent = size.Width / pagesize.Width * 100;
                }
                else
                {
                    // Пропорция рисунка не меняется, масштаб подбирается от ZoomPercent
                    size.Width = (float)(pagesize.Width * (ZoomPercent / 100));
                    size.Height = (float)(pagesize.Height * (ZoomPercent / 100));
                }
                ZoomPercentRaw = ZoomPercent / 100;
                return size;
            }
            catch
            {
                return MySize.Empty;
            }
        }

        private void ControlScreen_PointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // The press is handled in priority order: scrollbars, then active selector modes, then
            // resize or move handles, then page items, then empty space, which starts a possible
            // pan.
            if (!IsInitialize)
            {
                return;
            }

            // Focus is taken so key events reach the control, for arrow moves, Escape and modifier
            // tracking.
            if (!this.IsFocused)
            {
                this.Focus();
            }

            // Both drag flags are cleared first, so a press outside the bars ends any leftover
            // scrollbar drag.
            cVScroll.IsScroll = false;
            cHScroll.IsScroll = false;

            if (e.IsLeftButtonPressed(this))
            {

                // A press on a bar jumps the slider to centre on the pointer; later moves keep
                // following it while IsScroll is set.
                int i = GetScrollType(e.GetPosition(this));
                if (i == 0)
                {
                    cVScroll.IsScroll = true;
                    CentredVScroll(e.GetPosition(this));
                    return;
                }
                else if (i == 1)
                {
                    cHScroll.IsScroll = true;
                    CentredHScroll(e.GetPosition(this));
                    return;
                }

                //элементы скрыты
                if (AttributeSelectorInstance != null)
                {
                    // Only the start point is stored; the rectangle grows in PointerMoved and is
                    // saved on release.
                    Page.UnSelect();
                    IsMouseDown = true;
                    MouseDownPoint = e.GetPosition(this);
                    return;
                }

                // Presses outside the page leave the previous value, which is Empty after the
                // Start method. The point is stored in page-local screen pixels, with the scroll
                // offset added and the page X subtracted.
                if (WidthColumnSelectorInstance != null)
                {
                    Page.UnSelect();
                    MyPoint PointToChecka = e.GetPosition(this);
                    PointToChecka.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
                    if (Page.Rect.Contains(PointToChecka))
                    {
                        PointToChecka.Offset(-Page.Rect.X, 0);
                        WidthColumnSelectorValue = PointToChecka;
                    }

                    return;
                }

                if (UpperTableConstraintSelectorInstance != null)
                {
                    Page.UnSelect();
                    MyPoint PointToChecka = e.GetPosition(this);
                    PointToChecka.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
                    if (Page.Rect.Contains(PointToChecka))
                    {
                        PointToChecka.Offset(-Page.Rect.X, 0);
                        UpperTableConstraintSelectorValue = PointToChecka;
                    }

                    return;
                }

                if (LowerTableConstraintSelectorInstance != null)
                {
                    Page.UnSelect();
                    MyPoint PointToChecka = e.GetPosition(this);
                    PointToChecka.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
                    if (Page.Rect.Contains(PointToChecka))
                    {
                        PointToChecka.Offset(-Page.Rect.X, 0);
                        LowerTableConstraintSelectorValue = PointToChecka;
                    }

                    return;
                }

                // The anchor modes act on the press itself: the tool item under the pointer is
                // passed to Save, which also ends the mode.
                if (AnchorValueSelectorInstance != null)
                {
                    Page.UnSelect();
                    ClassToolItem toolitem = GetToolItem(e.GetPosition(this));
                    SaveAnchorValueSelector(toolitem, IsShiftDown);
                    return;
                }

                if (AnchorPlaceSelectorInstance != null)
                {
                    Page.UnSelect();
                    ClassToolItem toolitem = GetToolItem(e.GetPosition(this));
                    SaveAnchorPlaceSelector(toolitem);
                    return;
                }

                // A hit on a handle starts a resize or move drag. The selection is kept, so the
                // handles stay valid.
                i = GetSelectedRect(e.GetPosition(this));
                if (i >= 0)
                {
                    IsSelectedRectType = i;
                    MouseDownPoint = e.GetPosition(this);
                    return;
                }

                // Clicking a drawn anchor or attribute selects it. The handles appear on the
                // redraw below, since AddSelectedItem creates them.
                ClassPageItem? pageitem = GetPageItem(e.GetPosition(this));
                if (pageitem != null)
                {
                    this.Page.Select(pageitem);
                    return;
                }

                // Empty space clears the selection and arms a possible pan. A tool item under the
                // pointer, such as an anchor or attribute found by processing, is still reported
                // as selected.
                Page.UnSelect();
                IsMouseDown = true;
                MouseDownPoint = e.GetPosition(this);

                ClassToolItem? tooltipitem = GetToolItem(e.GetPosition(this));
                if (tooltipitem != null)
                {
                    this.Page.Select(tooltipitem);
                }

            }

            SendCountColorHSV(e.GetPosition(this));

            // Handled paths that return above skip this redraw; the anchor-selector paths redraw
            // through StopAllSelectors.
            UpdateOutImage();
        }

        private void SendCountColorHSV(MyPoint point)
        {
        }

        /// <summary>
        /// Получение типа стрелки изменения величины объекта
        /// </summary>
        private int GetSelectedRect(MyPoint point)
        {
            //выбрано что-то
            try
            {
                // Maps a screen point to a handle code: 0 move, 1 to 4 the corners in
                // ClassPage.SelectedRectSize order, -1 none.
                if (Page.SelectedItem == null)
                {
                    return -1;
                }

                // Anchor items are never moved or resized with the mouse.
                if (Page.SelectedItem is ClassAnchorItem)
                {
                    return -1;
                }

                // Same screen-to-page conversion as GetToolItem, since the handles are stored in
                // page-local pixels.
                point.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
                point.Offset(-Page.Rect.X, 0);

                if (Page.SelectedRectDrag.Contains(point))
                {
                    return 0;
                }

                if (Page.SelectedRectSize.Length > 0)
                {
                    if (Page.SelectedRectSize[0].Contains(point))
                    {
                        return 1;
                    }
                    if (Page.SelectedRectSize[1].Contains(point))
                    {
                        return 2;
                    }
                    if (Page.SelectedRectSize[2].Contains(point))
                    {
                        return 3;
                    }
                    if (Page.SelectedRectSize[3].Contains(point))
                    {
                        return 4;
                    }
                }

                return -1;
            }
            catch
            {
                return -1;
            }
        }

        private void ControlScreen_PointerMoved(object? sender, PointerEventArgs e)
        {
            // With the left button down the move drives a drag; otherwise it updates the cursor,
            // the tooltip and the status events.
            if (!IsInitialize)
            {
                return;
            }

            //нажали на левую кнопку
            if (e.IsLeftButtonPressed(this))
            {

                //scroll
                if (cVScroll.IsScroll)
                {
                    // A scrollbar drag takes precedence over everything else once the press
                    // started on a bar.
                    CentredVScroll(e.GetPosition(this));
                    return;
                }

                if (cHScroll.IsScroll)
                {
                    CentredHScroll(e.GetPosition(this));
                    return;
                }

                //режим редактирования
                if (IsSelectedRectType >= 0)
                {
                    // Both points are converted with the zoom-aware Rescale before subtracting, so
                    // the area, which is stored unscaled, moves by the matching image distance.
                    // Each step moves by the truncated difference since the previous event.
                    MyPoint cur = ((MyPoint)e.GetPosition(this)).Rescale(ZoomPercentRaw, true);
                    MyPoint mdp = MouseDownPoint.Rescale(ZoomPercentRaw, true);

                    Page.SelectedItemMove(IsSelectedRectType, (int)(cur.X - mdp.X), (int)(cur.Y - mdp.Y));
                    UpdateOutImage();

                    MouseDownPoint = e.GetPosition(this);
                    return;
                }


                // IsMouseDown is set only by presses on empty space or in the attribute selector.
                if (IsMouseDown)
                {
                    if (AttributeSelectorInstance != null)
                    {
                        AttributeSelectorValue = CreateRect(MouseDownPoint, e.GetPosition(this));
                        UpdateOutImage();
                        return;
                    }
                    else
                    {
                        //двигает таблицу
                        Avalonia.Point p = e.GetPosition(this);
                        var dx = p.X - MouseDownPoint.X;
                        var dy = p.Y - MouseDownPoint.Y;
                        // A 10-pixel dead zone separates a click from a pan. Once passed,
                        // IsMoveGrid stays set until release or exit.
                        if (Math.Abs(dx) > 10 || Math.Abs(dy) > 10)
                        {
                            IsMoveGrid = true;
                            this.Cursor = new Cursor(StandardCursorType.Hand);
                        }

                        if (IsMoveGrid)
                        {

                            // Dragging right lowers the scroll value, so the page follows the
                            // pointer. Example: Value 100 and a 30-pixel drag right give 70,
                            // clamped to 0 to Maximum.
                            double x = this.cHScroll.Value - dx;
                            double y = this.cVScroll.Value - dy;

                            if (x < 0)
                            {
                                x = 0;
                            }
                            if (x > this.cHScroll.Maximum)
                            {
                                x = this.cHScroll.Maximum;
                            }
                            this.cHScroll.Value = (int)x;

                            if (y < 0)
                            {
                                y = 0;
                            }
                            if (y > this.cVScroll.Maximum)
                            {
                                y = this.cVScroll.Maximum;
                            }
                            this.cVScroll.Value = (int)y;

                            UpdateOutImage();

                            MouseDownPoint = e.GetPosition(this);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Without a button pressed, the pointer position is reported in page-local pixels
                // when it is over the page, and null otherwise.
                MyPoint? pagepoint = null;
                StatusRectangle? statusRectangle = null;

                // адаптируем под прочие формы

                int i = GetScrollType(e.GetPosition(this));
                if (i == -1)
                {
                    MyPoint PointToCheck = e.GetPosition(this);
                    PointToCheck.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);

                    if (Page.Rect.Contains(PointToCheck))
                    {
                        PointToCheck.Offset(-Page.Rect.X, 0);
                        pagepoint = PointToCheck;
                    }

                    // The cursor reflects the handle under the pointer. All four corner handles
                    // use the north-south sizing cursor.
                    i = GetSelectedRect(e.GetPosition(this));
                    if (i == 0)
                    {
                        ToolTip.SetTip(this, null);
                        ToolTip.SetIsOpen(this, false);
                        this.Cursor = new Cursor(StandardCursorType.SizeAll);
                    }
                    else if (i == 1)
                    {
                        ToolTip.SetTip(this, null);
                        ToolTip.SetIsOpen(this, false);
                        this.Cursor = new Cursor(StandardCursorType.SizeNorthSouth);
                    }
                    else if (i == 2)
                    {
                        ToolTip.SetTip(this, null);
                        ToolTip.SetIsOpen(this, false);
                        this.Cursor = new Cursor(StandardCursorType.SizeNorthSouth);
                    }
                    else if (i == 3)
                    {
                        ToolTip.SetTip(this, null);
                        ToolTip.SetIsOpen(this, false);
                        this.Cursor = new Cursor(StandardCursorType.SizeNorthSouth);
                    }
                    else if (i == 4)
                    {
                        ToolTip.SetTip(this, null);
                        ToolTip.SetIsOpen(this, false);
                        this.Cursor = new Cursor(StandardCursorType.SizeNorthSouth);
                    }
                    else
                    {
                        // A cross cursor shows while any drag-based selector is armed; tooltips
                        // are not updated in these modes.
                        if (AttributeSelectorInstance != null)
                        {
                            this.Cursor = new Cursor(StandardCursorType.Cross);
                        }
                        else
                        if (WidthColumnSelectorInstance != null)
                        {
                            this.Cursor = new Cursor(StandardCursorType.Cross);
                        }
                        else
                        if (UpperTableConstraintSelectorInstance != null)
                        {
                            this.Cursor = new Cursor(StandardCursorType.Cross);
                        }
                        else
                        if (LowerTableConstraintSelectorInstance != null)
                        {
                            this.Cursor = new Cursor(StandardCursorType.Cross);
                        }
                        else
                        {
                            this.Cursor = new Cursor(StandardCursorType.Arrow);
                            // An empty tip means the tooltip was closed elsewhere, so lastToolItem
                            // is reset to let the same item show its tip again.
                            if (string.IsNullOrEmpty(ToolTip.GetTip(this) + ""))
                            {
                                lastToolItem = null;
                            }
                            //tooltip покажем только если забрались в toolitem, иногда проскакивает
                            ClassToolItem? toolItem = GetToolItem(e.GetPosition(this));
                            // The tip text is set only on entering a different item. An empty text
                            // is shown as a bracketed placeholder.
                            if (toolItem != null)
                            {
                                if (lastToolItem != toolItem)
                                {
                                    var txt = toolItem.Text;
                                    if (ClassSystem.IsEmpty(txt))
                                    {
                                        txt = "[" + Resources.AttributeNotMatter + "]";
                                    }
                                    ToolTip.SetTip(this, txt);
                                    ToolTip.SetIsOpen(this, true);
                                    ToolTip.SetPlacement(this, PlacementMode.Pointer);
                                }

                                statusRectangle = new StatusRectangle() { Rect = toolItem.Rect, ExtraValue = toolItem.Title };
                            }
                            else
                            {
                                if (toolItem == null)
                                {
                                    ToolTip.SetTip(this, null);
                                    ToolTip.SetIsOpen(this, false);
                                }
                            }

                            lastToolItem = toolItem;
                        }
                    }
                }
                // Status events fire on every hover move, carrying nulls when nothing applies.
                StatusCursorChanged?.Invoke(this, pagepoint);
                StatusRectChanged?.Invoke(this, statusRectangle);
            }
        }

        /// <summary>
        /// Создает прямоугольник по результирующим координатам, берет общий масштаб
        /// </summary>
        private MyRect CreateRect(Avalonia.Point p1, Avalonia.Point p2)
        {
            // Only the start point is converted to page-local pixels; width and height are the raw
            // screen deltas. Dragging up or left gives negative sizes, e.g. a press at 200,150 and
            // a move to 160,190 give width -40 and height 40.
            MyPoint PointToChecka = p1;
            PointToChecka.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
            PointToChecka.Offset(-Page.Rect.X, 0);
            return new MyRect(PointToChecka.X, PointToChecka.Y, p2.X - p1.X, p2.Y - p1.Y);
        }

        /// <summary>
        /// Обработка событий над tooltip элементами
        /// </summary>
        private ClassToolItem? GetToolItem(MyPoint point)
        {
            // Screen to page-local: add the draw offset (horizontal Value − Maximum/2, vertical
            // Value), then subtract Page.Rect.X. Page.Rect.Y is 0, so Y needs no subtraction.
            point.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
            point.Offset(-Page.Rect.X, 0);
            return Page.GetToolItem(point);
        }

        /// <summary>
        /// Обработка событий над объектами страницы 
        /// </summary>
        private ClassPageItem? GetPageItem(MyPoint point)
        {
            // Uses the same conversion as GetToolItem, then hit-tests page items against the Rect
            // set by the last frame.
            point.Offset(cHScroll.Value - cHScroll.Maximum / 2, cVScroll.Value);
            point.Offset(-Page.Rect.X, 0);
            try
            {
                // The search runs from the end so the item added last wins where rectangles
                // overlap. Only item types whose layer is visible are considered.
                for (int i = Page.PageItems.Count - 1; i >= 0; i--)
                {
                    if (Page.PageItems[i] is ClassAttributeItem)
                    {
                        if (ViewAttributes)
                        {
                            if (Page.PageItems[i].Rect.Contains(point))
                            {
                                return Page.PageItems[i];
                            }
                        }
                    }
                    if (Page.PageItems[i] is ClassAnchorItem)
                    {
                        if (ViewAnchors)
                        {
                            if (Page.PageItems[i].Rect.Contains(point))
                            {
                                return Page.PageItems[i];
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        private void ControlScreen_PointerReleased(object? sender, PointerReleasedEventArgs e)
        {
            // Ends pointer gestures: saves the active drag selector, stops panning, and
            // reprocesses the pattern once when a resize or move drag finishes.
            if (!IsInitialize)
            {
                return;
            }

            // Only the vertical drag flag is cleared here; the horizontal one is cleared on the
            // next press.
            cVScroll.IsScroll = false;
            IsMouseDown = false;

            //остановка рисования в режиме ввода
            if (e.InitialPressMouseButton == MouseButton.Left)
            {
                // Only left-button releases save, and only the first armed drag selector in this
                // order is saved.
                if (AttributeSelectorInstance != null)
                {
                    SaveAttributeSelector();
                }
                else if (WidthColumnSelectorInstance != null)
                {
                    SaveWidthColumnSelector();
                }
                else if (UpperTableConstraintSelectorInstance != null)
                {
                    SaveUpperTableConstraintSelector();
                }
                else if (LowerTableConstraintSelectorInstance != null)
                {
                    SaveLowerTableConstraintSelector();
                }
            }

            IsMoveGrid = false;
            // Processing runs once at the end of a handle drag rather than on every move.
            if (IsSelectedRectType != -1)
            {
                IsSelectedRectType = -1;
                bool viewocr = ViewOcrTables || Program.cPattern.Tables.Count > 0;
                Program.cPattern.ProcessingElementsGenerator(viewocr);
            }

            this.Cursor = new Cursor(StandardCursorType.Arrow);

            UpdateOutImage();
        }

        private void ControlScreen_PointerExited(object? sender, PointerEventArgs e)
        {
            // Leaving the control stops a pan and clears the reported cursor position; a pending
            // resize drag is left as is.
            if (!IsInitialize)
            {
                return;
            }

            this.Cursor = new Cursor(StandardCursorType.Arrow);

            IsMouseDown = false;
            IsMoveGrid = false;

            StatusCursorChanged?.Invoke(this, null);
        }

        private void CentredVScroll(MyPoint point)
        {
            // Puts the slider's centre under the pointer, clamped so the slider stays in the
            // track; a click at y 10 with a 50-pixel slider clamps to 0. The position is then
            // passed to Proporcien with the ranges swapped relative to the drawing code.
            double ValueForScroll = point.Y - cVScroll.SliderHeight / 2;

            if (ValueForScroll < 0)
            {
                ValueForScroll = 0;
            }

            if (ValueForScroll > this.ActualHeight() - cVScroll.SliderHeight)
            {
                ValueForScroll = this.ActualHeight() - cVScroll.SliderHeight;
            }

            cVScroll.Value = (int)(ClassSystem.Proporcien(0, ValueForScroll, this.ActualHeight() - cVScroll.SliderHeight, 0, cVScroll.Maximum));
            UpdateOutImage();
        }

        private void CentredHScroll(MyPoint point)
        {
            // Horizontal counterpart of CentredVScroll: centres the slider on the pointer's X,
            // clamps it to the control width minus the slider, and maps it to Value.
            double ValueForScroll = point.X - cHScroll.SliderWidth / 2;

            if (ValueForScroll < 0)
            {
                ValueForScroll = 0;
            }

            if (ValueForScroll > this.ActualWidth() - cHScroll.SliderWidth)
            {
                ValueForScroll = this.ActualWidth() - cHScroll.SliderWidth;
            }

            cHScroll.Value = (int)(ClassSystem.Proporcien(0, ValueForScroll, this.ActualWidth() - cHScroll.SliderWidth, 0, cHScroll.Maximum));
            UpdateOutImage();
        }

        private int GetScrollType(Avalonia.Point point)
        {
            // Returns 0 for the vertical bar, 1 for the horizontal bar and -1 otherwise. A bar
            // counts only while it has a non-empty rectangle and a range to scroll.
            if (!cVScroll.Rect.IsEmpty && cVScroll.Maximum > 0)
            {
                if (cVScroll.Rect.Contains(point))
                {
                    return 0;
                }
            }

            if (!cHScroll.Rect.IsEmpty && cHScroll.Maximum > 0)
            {
                if (cHScroll.Rect.Contains(point))
                {
                    return 1;
                }
            }

            return -1;
        }

        internal void SetOffScreen()
        {
            // Stops Render from drawing the frame image while the control is hidden, without
            // discarding OutImage.
            OffScreen = true;
            Refresh();
        }

        internal void SetOnScreen()
        {
            OffScreen = false;
            Refresh();
        }

        /// <summary>
        /// A hover and click target built during AddPageItems. Rect is in page-local screen pixels,
        /// Title feeds the status bar, Text the tooltip, and RawObj is the object that the
        /// selectors and Select act on.
        /// </summary>
        public class ClassToolItem
        {
            public MyRect Rect { get; set; } = MyRect.Empty;
            public string Title { get; set; } = "";
            public string Text { get; set; } = "";
            public object? RawObj { get; set; }
        }

        /// <summary>
        /// Base for selectable page objects. Rect is in page-local screen pixels, set each frame
        /// when drawn and Empty when not.
        /// </summary>
        public class ClassPageItem
        {
            public MyRect Rect { get; set; } = MyRect.Empty;
        }

        /// <summary>
        /// Wraps one AnchorWork; AddPageItems matches wrappers to pattern anchors by reference.
        /// </summary>
        public class ClassAnchorItem : ClassPageItem
        {
            public AnchorWork Item;
        }

        public class ClassAttributeItem : ClassPageItem
        {
            public AttributeWork Item;
        }

        /// <summary>
        /// позиции страницы
        /// </summary>
        public class ClassPage
        {
            /// <summary>
            /// Размер страницы на экране в пикселях
            /// </summary>
            public MySize ScaleSize = MySize.Empty;

            /// <summary>
            /// положение страницы в пределах формы
            /// </summary>
            public MyRect Rect = MyRect.Empty;

            /// <summary>
            /// элементы tooltips
            /// </summary>
            public List<ClassToolItem> ToolItems = new List<ClassToolItem>();

            /// <summary>
            /// элементы страницы
            /// </summary>
            public List<ClassPageItem> PageItems = new List<ClassPageItem>();

            /// <summary>
            /// Хранит выбранные объекты на странице
            /// </summary>
            public ClassPageItem? SelectedItem = null;

            /// <summary>
            /// прямоугольник перемещения выбранного объекта
            /// </summary>
            public MyRect SelectedRectDrag = MyRect.Empty;

            /// <summary>
            /// прямоугольники изменения размера выбранного объекта
            /// </summary>
            public MyRect[] SelectedRectSize = new MyRect[0];

            /// <summary>
            /// картинка текущией страницы
            /// </summary>
            public SKBitmap? PageImage = null;

            /// <summary>
            /// Raised by both Select overloads and by UnSelect; ControlScreen re-raises it.
            /// </summary>
            public event EventHandler<object>? SelectedItemChanged;

            /// <summary>
            /// Disposes the cached scaled image and empties Rect, forcing GetPageImage and
            /// RecompilePages to rebuild both.
            /// </summary>
            public void Redraw()
            {
                try
                {
                    this.Rect = MyRect.Empty;
                    if (PageImage != null)
                    {
                        PageImage.Dispose();
                        PageImage = null;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Stores the selection and reports the wrapped AnchorWork or AttributeWork.
            /// </summary>
            public void Select(ClassPageItem pageitem)
            {
                SelectedItem = pageitem;
                if (pageitem is ClassAnchorItem)
                {
                    ClassAnchorItem cai = (ClassAnchorItem)pageitem;
                    SelectedItemChanged?.Invoke(this, cai.Item);
                }
                if (pageitem is ClassAttributeItem)
                {
                    ClassAttributeItem cai = (ClassAttributeItem)pageitem;
                    SelectedItemChanged?.Invoke(this, cai.Item);
                }
            }

            /// <summary>
            /// Reports the tool item's object when it is an AnchorWork or AttributeWork, but leaves
            /// SelectedItem unchanged, so no handles appear.
            /// </summary>
            internal void Select(ClassToolItem toolitem)
            {
                if (toolitem.RawObj != null)
                {
                    var item1 = toolitem.RawObj as AnchorWork;
                    if (item1 != null)
                    {
                        SelectedItemChanged?.Invoke(this, item1);
                    }
                    var item2 = toolitem.RawObj as AttributeWork;
                    if (item2 != null)
                    {
                        SelectedItemChanged?.Invoke(this, item2);
                    }
                }
            }

            /// <summary>
            /// Clears the handle rectangles together with the selection so stale handles cannot be
            /// hit, then reports null.
            /// </summary>
            public void UnSelect()
            {
                SelectedItem = null;
                this.SelectedRectDrag = MyRect.Empty;
                this.SelectedRectSize = new MyRect[0];
                SelectedItemChanged?.Invoke(this, null);
            }

            internal void AddAnchorItem(AnchorWork item)
            {
                this.PageItems.Add(new ClassAnchorItem() { Item = item });
            }

            internal void AddAttributeItem(AttributeWork item)
            {
                this.PageItems.Add(new ClassAttributeItem() { Item = item });
            }

            /// <summary>
            /// Tooltips are appended in drawing order; GetToolItem relies on that order for overlap
            /// priority.
            /// </summary>
            internal void AddToolTip(MyRect rect, string title, string text, object? rawObj)
            {
                this.ToolItems.Add(new ClassToolItem() { Rect = rect, Title = title, Text = text, RawObj = rawObj });
            }

            /// <summary>
            /// Searches from the end, so the last added tooltip whose rectangle contains the point
            /// wins; returns null when none does.
            /// </summary>
            internal ClassToolItem? GetToolItem(MyPoint point)
            {
                try
                {
                    for (int i = ToolItems.Count - 1; i >= 0; i--)
                    {
                        if (ToolItems[i].Rect.Contains(point))
                        {
                            return ToolItems[i];
                        }
                    }
                }
                catch
                {
                }

                return null;
            }

            /// <summary>
            /// манипулятор перемещения
            /// </summary>
            internal void SelectedItemMove(int type, int dx, int dy)
            {
                // Only attribute items with a non-empty area are changed. Type 0 moves; types 1 to
                // 4 drag the top-left, top-right, bottom-right or bottom-left corner.
                if (SelectedItem == null)
                {
                    return;
                }

                if (SelectedItem is ClassAttributeItem)
                {
                    ClassAttributeItem item = (ClassAttributeItem)SelectedItem;
                    if (item.Item.Area != null && !item.Item.Area.IsEmpty)
                    {
                        MyRect rc = item.Item.Area.Rect;
                        // Example: type 3 with dx 5 and dy -2 grows the width by 5 and shrinks the
                        // height by 2. Type 1 with dx 5 moves X right by 5 and shrinks the width
                        // by 5, so the right edge stays put.
                        if (type == 0)
                        {
                            rc = new MyRect(rc.X + dx, rc.Y + dy, rc.Width, rc.Height);
                        }
                        else if (type == 1)
                        {
                            rc = new MyRect(rc.X + dx, rc.Y + dy, rc.Width - dx, rc.Height - dy);
                        }
                        else if (type == 2)
                        {
                            rc = new MyRect(rc.X, rc.Y + dy, rc.Width + dx, rc.Height - dy);
                        }
                        else if (type == 3)
                        {
                            rc = new MyRect(rc.X, rc.Y, rc.Width + dx, rc.Height + dy);
                        }
                        else if (type == 4)
                        {
                            rc = new MyRect(rc.X + dx, rc.Y, rc.Width - dx, rc.Height + dy);
                        }

                        // The new rectangle is stored through Area.Set with the image size, and
                        // OnUpdateData notifies the attribute's listeners.
                        item.Item.Area.Set(rc, Program.cPattern.RP.ImageSource.Size);
                        item.Item.OnUpdateData();
                    }
                }

                // IsChanged is set on every call, even when nothing was moved.
                Program.cPattern.IsChanged = true;
            }

            internal void Clear()
            {
            }
        }

        /// <summary>
        /// Свойства вертикальной scroll
        /// </summary>
        public class ClassVerticalScroll
        {
            /// <summary>
            /// Value is the vertical page offset in screen pixels, kept between 0 and Maximum.
            /// Width is the track width that RecompilePages subtracts from the usable area.
            /// </summary>
            public int Value = 0;
            public int Maximum = 0;
            /// <summary>
            /// SliderDX insets the slider from the track's edge; SliderHeight is recomputed each
            /// layout with a floor of 50.
            /// </summary>
            public int Width = 16;
            public int SliderDX = 5;
            public int SliderWidth = 6;
            public int SliderHeight = 50;
            public bool IsScroll = false;
            public MyRect Rect = MyRect.Empty;
            public MyRect SliderRect = MyRect.Empty;
            internal void ClearRect()
            {
                Rect = MyRect.Empty;
                SliderRect = MyRect.Empty;
                Value = 0;
                Maximum = 0;
            }
        }

        /// <summary>
        /// Свойства горизонтальной scroll
        /// </summary>
        public class ClassHorizontalScroll
        {
            /// <summary>
            /// Value and Maximum follow the horizontal rules, where Value equal to Maximum/2 is the
            /// centred position. Height is the track height reserved at the bottom.
            /// </summary>
            public int Value = 0;
            public int Maximum = 0;
            public int Height = 16;
            public int SliderDX = 5;
            public int SliderWidth = 50;
            public int SliderHeight = 6;
            public bool IsScroll = false;
            public MyRect Rect = MyRect.Empty;
            public MyRect SliderRect = MyRect.Empty;
            internal void ClearRect()
            {
                Rect = MyRect.Empty;
                SliderRect = MyRect.Empty;
                Value = 0;
                Maximum = 0;
            }
        }

        /// <summary>
        /// Цвета окантовки определенных теглов
        /// </summary>
        public class SettingColors
        {
            /// <summary>
            /// Цвет тегла
            /// </summary>
            public SKColor Normal = SKColors.Black;

            /// <summary>
            /// Цвет тегла
            /// </summary>
            public Brush BrushNormal;

            /// <summary>
            /// Спокойный цвет позади
            /// </summary>
            public SKColor NormalBG = new SKColor(232, 232, 231);

            /// <summary>
            /// Спокойный цвет позади
            /// </summary>
            public Brush BrushNormalBG;

            /// <summary>
            /// Цвет позади выделенного тегла
            /// </summary>
            public SKColor SelectedBG = new SKColor(107, 113, 127);

            /// <summary>
            /// Цвет позади выделенного тегла
            /// </summary>
            public Brush BrushSelectedBG;

            /// <summary>
            /// Цвет scroll каретки позади
            /// </summary>
            public SKColor Scroll = new SKColor(120, 124, 125);

            /// <summary>
            /// Цвет scroll каретки позади
            /// </summary>
            public Brush BrushScroll;

            /// <summary>
            /// Цвет scroll позади
            /// </summary>
            public SKColor ScrollBG = new SKColor(195, 196, 196);

            /// <summary>
            /// Цвет scroll позади
            /// </summary>
            public Brush BrushScrollBG;           

            /// <summary>
            /// перо tегла
            /// </summary>
            public SKPaint PenNormalBG;
            /// <summary>
            /// перо scroll каретки позади
            /// </summary>
            public SKPaint PenScrollBG;
            /// <summary>
            /// перо scroll позади
            /// </summary>
            public SKPaint PenScroll;
            /// <summary>
            /// перо
            /// </summary>
            public SKPaint PenSelected;
            /// <summary>
            /// The brushes are built once from the SKColor fields, so changing a colour field
            /// afterwards does not update its brush.
            /// </summary>
            public SettingColors()
            {
                BrushNormal = new SolidColorBrush() { Color = Normal.ToColor() };
                BrushNormalBG = new SolidColorBrush() { Color = NormalBG.ToColor() };
                BrushSelectedBG = new SolidColorBrush() { Color = SelectedBG.ToColor() };
                BrushScroll = new SolidColorBrush() { Color = Scroll.ToColor() };
                BrushScrollBG = new SolidColorBrush() { Color = ScrollBG.ToColor() };

                // PenSelected has a 1-pixel stroke width; the other three paints set only a
                // colour.
                PenSelected = new SKPaint() { Color = SelectedBG, StrokeWidth = 1f };
                PenNormalBG = new SKPaint() { Color = NormalBG };
                PenScrollBG = new SKPaint() { Color = ScrollBG };
                PenScroll = new SKPaint() { Color = Scroll };

            }
        }

        /// <summary>
        /// Paints for the overlays. The dashed ones use SKPathEffect.CreateDash with 1-on, 1-off
        /// intervals and phase 20, giving a dotted stroke.
        /// </summary>
        public class WorkDataColors
        {
            public SKPaint Pen_OCR_Block;
            public SKPaint Pen_Table_Block;
            public SKPaint Pen_Line_Block;
            public SKPaint Pen_Setting_Rect;
            public SKPaint Pen_Setting_RealRect;
            public SKPaint Pen_Anchor_Rect;
            public SKPaint Pen_Work_Anchor_Rect;
            public SKPaint Pen_Attribute_Rect;
            public SKPaint Pen_Work_Attribute_Rect;
            public SKPaint Pen_Table_Rect;
            public SKPaint Pen_Cell_Rect;
            public SKPaint Pen_Selected_Rect;
            public SKPaint Brush_Selected_Rect;

            public WorkDataColors()
            {
                Pen_OCR_Block = new SKPaint()
                {
                    Color = SKColors.Red,
                    StrokeWidth = 1,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Table_Block = new SKPaint()
                {
                    Color = SKColors.Red,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Line_Block = new SKPaint()
                {
                    Color = SKColors.Lime,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Setting_Rect = new SKPaint()
                {
                    Color = SKColors.YellowGreen,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Setting_RealRect = new SKPaint()
                {
                    Color = SKColors.MediumVioletRed,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Anchor_Rect = new SKPaint()
                {
                    Color = SKColors.Green,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                // The pens for items found by processing have no dash and no Style, unlike the
                // dashed stroke pens for configured areas.
                Pen_Work_Anchor_Rect = new SKPaint()
                {
                    Color = SKColors.DarkGreen,
                    StrokeWidth = 2
                };

                Pen_Attribute_Rect = new SKPaint()
                {
                    Color = SKColors.Blue,
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };
                Pen_Work_Attribute_Rect = new SKPaint()
                {
                    Color = SKColors.DarkBlue,
                    StrokeWidth = 2
                };

                Pen_Table_Rect = new SKPaint()
                {
                    Color = SKColors.Red,
                    StrokeWidth = 2
                };

                Pen_Cell_Rect = new SKPaint()
                {
                    Color = SKColors.Red,
                    StrokeWidth = 2
                };

                Pen_Selected_Rect = new SKPaint()
                {
                    Color = System.Drawing.Color.FromArgb(255, System.Drawing.SystemColors.Highlight).ToSKColor(),
                    StrokeWidth = 2,
                    Style = SKPaintStyle.Stroke,
                    StrokeCap = SKStrokeCap.Butt,
                    PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20)
                };

                // Has no Style, so it keeps SkiaSharp's default fill; the corner handles and the
                // drag circle are drawn with it in AddSelectedItem.
                Brush_Selected_Rect = new SKPaint()
                {
                    Color = System.Drawing.Color.FromArgb(255, System.Drawing.SystemColors.Highlight).ToSKColor()
                };

            }
        }
    }
}
