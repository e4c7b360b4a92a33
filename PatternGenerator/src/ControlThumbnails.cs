/*
 * Shows a vertical strip of page thumbnails with a custom-drawn scroll bar. Everything is drawn
 * with SkiaSharp into one off-screen bitmap, which Render then paints. Callers add Page objects to
 * Pages and call Initialize once. After that, UpdateOutImage lays the pages out through
 * RecompilePages, draws the visible ones and the scroll bar, and posts Refresh so Render shows the
 * new bitmap. Pointer, wheel and size events change cScroll.Value or the page selection and redraw
 * through the same path, with page rectangles kept in content coordinates that the scroll Value is
 * subtracted from when drawing and added to when hit-testing.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Threading;
using SkiaSharp;
using System;
using System.Collections.Generic;

using System.Linq;

namespace PatternGenerator
{
    public partial class ControlThumbnails : UserControl
    {
        /// <summary>
        /// Refresh toggles this value; the setter's InvalidateVisual call is what makes Avalonia
        /// run Render again.
        /// </summary>
        public static readonly StyledProperty<bool> RefreshTriggerProperty =
         AvaloniaProperty.Register<ControlScreen, bool>(nameof(RefreshTrigger), false);
        public bool RefreshTrigger
        {
            get
            {
                return GetValue(RefreshTriggerProperty);
            }
            set
            {
                SetValue(RefreshTriggerProperty, value);
                InvalidateVisual();
            }
        }
        /// <summary>
        /// Flips RefreshTrigger so the setter runs and invalidates the control; UpdateOutImageAsync
        /// posts this call to the UI thread after each redraw.
        /// </summary>
        public void Refresh()
        {

            RefreshTrigger = !RefreshTrigger;
        }


        #region Event
        /// <summary>
        /// Raised on double tap with the index of the currently selected page, which is not
        /// necessarily the page under the pointer; nothing is raised when no page is selected.
        /// </summary>
        public event EventHandler<int> PageDoubleClick;
        #endregion

        #region publicVar
        public string LastHash = "";
        /// <summary>
        /// Pages in display order; each Page.Index is set from its list position when it is added.
        /// </summary>
        public PageCollection Pages = new PageCollection();
        #endregion
        #region privateVar
        /// <summary>
        /// Last fully drawn frame; it is replaced under UpdateOutImageLock and copied by Render.
        /// </summary>
        SKBitmap OutImage = null;
        /// <summary>
        /// Created in Initialize, so members that touch it need Initialize to have run.
        /// </summary>
        ClassScroll cScroll;
        SettingColors Setting = new SettingColors();
        private bool IsInitialize = false;
        /// <summary>
        /// Serialises bitmap builds so two redraws do not swap and dispose OutImage at the same
        /// time.
        /// </summary>
        object UpdateOutImageLock = new object();
        SKFont FontPageIndex;


        #endregion

        /// <summary>
        /// In the designer the event wiring is skipped, so the control stays inert there.
        /// </summary>
        public ControlThumbnails()
        {
            this.InitializeComponent(true);
            if (Design.IsDesignMode)
            {
                return;
            }

            this.PointerWheelChanged += ControlThumbnails_PointerWheelChanged;

            this.PointerPressed += ControlScreen_PointerPressed;
            this.PointerMoved += ControlScreen_PointerMoved;
            this.PointerReleased += ControlScreen_PointerReleased;
            this.SizeChanged += ControlScreen_SizeChanged;
            this.DoubleTapped += ControlThumbnails_DoubleTapped;

        }
        /// <summary>
        /// Each wheel step moves the view by 120 pixels: a Delta.Y of 1 (wheel up) lowers Value by
        /// 120, and the result is clamped to 0..Maximum before redrawing.
        /// </summary>
        private void ControlThumbnails_PointerWheelChanged(object sender, PointerWheelEventArgs e)
        {
            int val = (int)(cScroll.Value - e.Delta.Y * 120);
            if (val < 0)
            {
                val = 0;
            }
            if (val > cScroll.Maximum)
            {
                val = cScroll.Maximum;
            }
            cScroll.Value = val;
            UpdateOutImage();
        }
        /// <summary>
        /// Returns null instead of throwing when index is outside Pages, because the List's
        /// out-of-range exception is caught.
        /// </summary>
        public Page this[int index]
        {
            get
            {
                try
                {
                    return Pages[index];
                }
                catch
                {
                    return null;
                }
            }
        }

        #region Function
        /// <summary>
        /// Must run once before drawing: it enables UpdateOutImage, creates the scroll state and
        /// builds a 16-point bold font from the control's font family for the page numbers.
        /// </summary>
        public void Initialize()
        {
            IsInitialize = true;
            cScroll = new ClassScroll();
            var fontfamily = SKTypeface.FromFamilyName(this.FontFamily.Name, SKFontStyle.Bold);
            FontPageIndex = new SKFont(fontfamily, 16);
            UpdateOutImage();
        }
        public void UpdateOutImage()
        {
            if (!IsInitialize) { return; }
            UpdateOutImageAsync();
        }
        /// <summary>
        /// Runs synchronously on the caller's thread. It builds a new bitmap the size of the
        /// control, recomputes layout, clamps Value if the content shrank, and draws only pages
        /// whose Rect meets the visible band. It then draws the scroll strip and, when there is
        /// something to scroll, the slider, swaps the new bitmap in and disposes the old one.
        /// </summary>
        public void UpdateOutImageAsync()
        {
            try
            {

                lock (UpdateOutImageLock)
                {
                    var Newbitmap = new SKBitmap((int)ClassSystem.ActualWidth(this), (int)ClassSystem.ActualHeight(this));
                    using (SKCanvas canvas = new SKCanvas(Newbitmap))
                    {
                        canvas.Clear(Setting.NormalBG);


                        // Layout runs before the clamp because it recomputes Maximum for the
                        // current width and page count.
                        RecompilePages();
                        if (cScroll.Value > cScroll.Maximum)
                        {
                            cScroll.Value = cScroll.Maximum;
                        }

                        // The visible band in content coordinates: it starts at Value and spans
                        // one control height, and pages outside it are skipped.
                        var visisbleRect = new MyRect(0, cScroll.Value, ClassSystem.ActualWidth(this), ClassSystem.ActualHeight(this));
                        for (int i = 0; i < Pages.Count; i++)
                        {
                            var page = Pages[i];
                            if (page.Rect.IsEmpty || visisbleRect.IntersectsWith(page.Rect) == false)
                            {
                                continue;
                            }
                            // Shifting by -Value turns content coordinates into control
                            // coordinates; for example, a page at Y 369 with Value 300 is drawn at
                            // Y 69.
                            var drect = page.Rect;
                            drect.Offset(0, -cScroll.Value);
                            // The frame is filled in the selection or background colour, and the
                            // thumbnail is drawn at the frame's top-left corner, so the frame's 10
                            // extra pixels show along its right and bottom edges.
                            if (page.IsSelect)
                            {

                                canvas.DrawRect(drect, Setting.PenSelected);
                            }
                            else
                            {
                                canvas.DrawRect(drect, Setting.PenNormalBG);
                            }
                            var bmp = page.GetPageImage();
                            if (bmp != null)
                            {
                                canvas.DrawImage(ClassSystem.ToImage(bmp), new SKPoint((float)drect.X, (float)drect.Y));
                            }

                            // Page numbers are shown one-based near the frame's bottom-right
                            // corner.
                            canvas.DrawText($"{page.Index + 1}", (float)(drect.Right - 10), (float)(drect.Bottom - 5), FontPageIndex, Setting.PenText);
                        }

                        // The scroll strip is the rightmost Width pixels over the full height, and
                        // is stored for hit-testing.
                        cScroll.Rect = new MyRect(ClassSystem.ActualWidth(this) - cScroll.Width, 0, cScroll.Width, ClassSystem.ActualHeight(this));
                        canvas.DrawRect(cScroll.Rect, Setting.PenScrollBG);
                        if (cScroll.Maximum > 0)
                        {
                            // The slider top comes from Value within 0..Maximum, passed to
                            // Proporcien together with the travel range 0..(height minus
                            // SliderHeight).
                            int py = (int)ClassSystem.Proporcien(0, cScroll.Value, cScroll.Maximum, 0, ClassSystem.ActualHeight(this) - cScroll.SliderHeight);
                            cScroll.SliderRect = new MyRect(cScroll.Rect.X + cScroll.SliderDX, py, cScroll.SliderWidth, cScroll.SliderHeight);
                            canvas.DrawRect(cScroll.SliderRect, Setting.PenScroll);
                        }
                    }
                    // The new bitmap is published first, and only then is the previous one
                    // disposed.
                    var bmpold = OutImage;
                    OutImage = Newbitmap;
                    bmpold?.Dispose();
                }

            }
            catch
            {
            }
            finally
            {
                // Refresh is posted at Render priority whether drawing succeeded or threw, so the
                // control repaints with whatever OutImage now holds.
                try
                {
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
        /// Scroll state in pixels: Value is the content offset at the top of the view, and Maximum
        /// is content height minus view height. Rect and SliderRect are recomputed on each redraw
        /// and used for hit-testing.
        /// </summary>
        public class ClassScroll
        {
            public int Width = 16;
            public int SliderDX = 5;
            public int SliderWidth = 6;
            public int SliderHeight = 50;
            public int Value = 0;
            public int Maximum = 0;
            public MyRect Rect = MyRect.Empty;
            public bool IsScroll = false;
            public MyRect SliderRect = MyRect.Empty;
            /// <summary>
            /// Resets the hit-test rectangles and Maximum; RecompilePages calls it before
            /// measuring, and GetSliderIndex treats this empty state as no scroll bar.
            /// </summary>
            internal void ClearRect()
            {
                Rect = MyRect.Empty;
                SliderRect = MyRect.Empty;
                Maximum = 0;


            }
        }

        /// <summary>
        /// Each colour is kept as an SKColor for Skia drawing, as an Avalonia brush for Render's
        /// background and, where it is drawn, as an SKPaint.
        /// </summary>
        public class SettingColors
        {
            public SKColor Normal = SKColors.Black;
            public Brush BrushNormal;
            public SKColor NormalBG = new SKColor(232, 232, 231);
            public Brush BrushNormalBG;
            public SKColor SelectedBG = new SKColor(107, 113, 127);
            public Brush BrushSelectedBG;


            public SKPaint PenNormalBG;

            public SKPaint PenScrollBG;
            public SKColor Scroll = new SKColor(120, 124, 125);
            public Brush BrushScroll;
            public SKColor ScrollBG = new SKColor(195, 196, 196);
            public Brush BrushScrollBG;

            public SKPaint PenScroll;
            public SKPaint PenSelected;
            public SKPaint PenSelectedBG;
            public SKPaint PenText;
            public SettingColors()
            {
                BrushNormal = new SolidColorBrush() { Color = ClassSystem.ToColor(Normal) };
                BrushNormalBG = new SolidColorBrush() { Color = ClassSystem.ToColor(NormalBG) };
                BrushSelectedBG = new SolidColorBrush() { Color = ClassSystem.ToColor(SelectedBG) };
                BrushScroll = new SolidColorBrush() { Color = ClassSystem.ToColor(Scroll) };
                BrushScrollBG = new SolidColorBrush() { Color = ClassSystem.ToColor(ScrollBG) };

                PenSelected = new SKPaint() { Color = SelectedBG, StrokeWidth = 1 };
                PenNormalBG = new SKPaint() { Color = NormalBG };

                PenScrollBG = new SKPaint() { Color = ScrollBG };
                PenScroll = new SKPaint() { Color = Scroll };
                PenText = new SKPaint() { Color = Normal };
            }
        }

        /// <summary>
        /// One thumbnail. ImageOriginal is the source bitmap it owns, ScaleSize is the size for the
        /// current control width, Rect is its frame in content coordinates, and ImagePage is a
        /// cached scaled copy.
        /// </summary>
        public class Page
        {
            public SKBitmap ImageOriginal;
            public SKBitmap ImagePage;
            public int Index { get; set; }
            public MySize PageSize = MySize.Empty;
            public MySize ScaleSize = MySize.Empty;
            public MyRect Rect = MyRect.Empty;
            public bool IsSelect = false;
            public Page()
            {
                Index = 0;
            }
            /// <summary>
            /// Takes ownership of bmp; it is disposed together with the page.
            /// </summary>
            internal void SetImage(SKBitmap bmp)
            {
                ImageOriginal = bmp;
                PageSize = new MySize(bmp.Width, bmp.Height);
            }

            /// <summary>
            /// Releases both bitmaps and clears Rect, so the page is skipped by drawing and
            /// hit-testing until the next layout.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    Rect = MyRect.Empty;

                    if (ImageOriginal != null)
                    {
                        ImageOriginal.Dispose();
                        ImageOriginal = null;
                    }
                    if (ImagePage != null)
                    {
                        ImagePage.Dispose();
                        ImagePage = null;
                    }
                }
                catch
                {

                }
            }
            /// <summary>
            /// Scales to the control width minus 60 pixels, keeping the aspect ratio: a 1000×1414
            /// page in a 300-pixel control becomes 240×339.
            /// </summary>
            internal void ScalePage(int parentwidth)
            {
                try
                {
                    Rect = MyRect.Empty;
                    int imwidth = 0;
                    int imheight = 0;

                    imwidth = parentwidth - 60;
                    imheight = (int)(PageSize.Height * imwidth / PageSize.Width);

                    ScaleSize = new MySize(imwidth, imheight);
                }
                catch
                {
                }
            }
            /// <summary>
            /// Returns the cached scaled bitmap while its size still matches ScaleSize. After a
            /// resize it disposes the cache and redraws the original stretched into the new size.
            /// Returns null when there is no original or on any failure.
            /// </summary>
            internal SKBitmap GetPageImage()
            {
                try
                {
                    if (ImageOriginal == null)
                    {
                        return null;
                    }
                    if (ImagePage != null && ImagePage.Width == ScaleSize.Width && ImagePage.Height == ScaleSize.Height)
                    {
                        return ImagePage;
                    }
                    if (ImagePage != null)
                    {
                        ImagePage.Dispose();
                        ImagePage = null;
                    }
                    ImagePage = new SKBitmap((int)ScaleSize.Width, (int)ScaleSize.Height);
                    using (SKCanvas canvas = new SKCanvas(ImagePage))
                    {
                        canvas.DrawImage(ClassSystem.ToImage(ImageOriginal), new SKRect(0, 0, ImageOriginal.Width, ImageOriginal.Height), new SKRect(0, 0, (int)ScaleSize.Width, (int)ScaleSize.Height));
                    }
                    return ImagePage;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Add and Clear hide the List members rather than override them, so they run only when
        /// called through a PageCollection reference.
        /// </summary>
        public class PageCollection : List<Page>
        {
            /// <summary>
            /// Index is the count before insertion, which is the new position; it stays equal to
            /// the position only while pages are appended or the whole list is cleared.
            /// </summary>
            public int Add(Page page)
            {
                page.Index = Count;
                base.Add(page);
                return page.Index;
            }
            /// <summary>
            /// Visits by index and rereads Count on every step, so pages added by the action are
            /// visited too.
            /// </summary>
            public void ForEach(Action<Page> action)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (i >= Count)
                    {
                        break;
                    }
                    action.Invoke(base[i]);
                }
            }

            /// <summary>
            /// Disposes each page's bitmaps before emptying the list.
            /// </summary>
            public new void Clear()
            {
                for (int i = 0; i < Count; i++)
                {
                    base[i].Dispose();
                }
                base.Clear();
            }
        }
        /// <summary>
        /// Paints the background, then a copy of OutImage converted to an Avalonia image and
        /// stretched over the control's full size.
        /// </summary>
        public override void Render(DrawingContext drawingContext)
        {
            base.Render(drawingContext);
            if (Setting == null)
            {
                drawingContext.FillRectangle(Brushes.White, new Rect(0, 0, ClassSystem.ActualWidth(this), ClassSystem.ActualHeight(this)));
            }
            else
            {
                drawingContext.FillRectangle(Setting.BrushNormalBG, new Rect(0, 0, ClassSystem.ActualWidth(this), ClassSystem.ActualHeight(this)));
            }

            if (OutImage == null)
            {
                return;
            }


            try
            {
                var bmp = OutImage.Copy().ToAvaloniaImage();
                if (bmp != null)
                {
                    drawingContext.DrawImage(bmp, new Rect(new MyPoint(0, 0), new MySize(ClassSystem.ActualWidth(this), ClassSystem.ActualHeight(this))));
                }
            }
            catch { }
        }
        #endregion


        /// <summary>
        /// Disposes and drops all pages, resets the scroll bar and redraws an empty strip; this
        /// needs Initialize to have run.
        /// </summary>
        internal void Clear()
        {
            cScroll.ClearRect();
            Pages.Clear();
            UpdateOutImage();
        }
        #region Event

        /// <summary>
        /// Resizing changes thumbnail widths, so layout and bitmap are rebuilt.
        /// </summary>
        private void ControlScreen_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!IsInitialize) { return; }
            UpdateOutImage();
        }

        /// <summary>
        /// A left press starts slider dragging only when it lands in the scroll strip, on either
        /// the slider or the track; the slider then jumps so its centre sits under the pointer.
        /// </summary>
        private void ControlScreen_PointerPressed(object sender, PointerPressedEventArgs e)
        {
            cScroll.IsScroll = false;

            if (ClassSystem.IsLeftButtonPressed(e, this))
            {
                if (GetSliderIndex(e.GetPosition(this)) < 0)
                {
                    return;
                }
                cScroll.IsScroll = true;
                CentredSlider(e.GetPosition(this));
            }


        }


        /// <summary>
        /// Dragging continues only while the left button stays down and the press began in the
        /// strip.
        /// </summary>
        private void ControlScreen_PointerMoved(object sender, PointerEventArgs e)
        {
            if (ClassSystem.IsLeftButtonPressed(e, this) && cScroll.IsScroll)
            {
                CentredSlider(e.GetPosition(this));
            }
        }

        /// <summary>
        /// Selection happens on left-button release: the page under the pointer becomes the only
        /// selected page, and a release outside every page leaves the selection unchanged.
        /// </summary>
        private void ControlScreen_PointerReleased(object sender, PointerReleasedEventArgs e)
        {
            cScroll.IsScroll = false;

            if (e.InitialPressMouseButton == MouseButton.Left)
            {
                int index = GetIndex(e.GetPosition(this));
                if (index < 0)
                {

                    return;
                }
                Pages.ForEach(x => x.IsSelect = false);
                Pages[index].IsSelect = true;
                UpdateOutImage();

            }
        }
        /// <summary>
        /// The slider top is the pointer Y minus half of SliderHeight, clamped to 0..(height minus
        /// SliderHeight), then mapped back to a Value within 0..Maximum through Proporcien.
        /// </summary>
        private void CentredSlider(MyPoint point)
        {
            double ypos = point.Y - cScroll.SliderHeight / 2;
            if (ypos < 0)
            {
                ypos = 0;
            }
            if (ypos > ClassSystem.ActualHeight(this) - cScroll.SliderHeight)
            {
                ypos = ClassSystem.ActualHeight(this) - cScroll.SliderHeight;
            }
            cScroll.Value = (int)ClassSystem.Proporcien(0, ypos, ClassSystem.ActualHeight(this) - cScroll.SliderHeight, 0, cScroll.Maximum);
            UpdateOutImage();
        }
        /// <summary>
        /// Returns 1 on the slider, 0 elsewhere in the strip, and -1 outside the strip or when
        /// nothing scrolls (Maximum 0).
        /// </summary>
        private int GetSliderIndex(MyPoint point)
        {
            if (cScroll.Rect.IsEmpty || cScroll.Maximum == 0)
            {
                return -1;
            }
            if (cScroll.Rect.Contains(point))
            {
                if (cScroll.SliderRect.Contains(point))
                {
                    return 1;
                }
                return 0;
            }

            return -1;
        }
        /// <summary>
        /// Adding Value converts the control-space point into the content space of Page.Rect; the
        /// method returns the first page containing it, or -1.
        /// </summary>
        private int GetIndex(MyPoint point)
        {
            point.Offset(0, cScroll.Value);
            for (int i = 0; i < Pages.Count; i++)
            {
                if (this[i].Rect.Contains(point))
                {
                    return i;
                }
            }
            return -1;

        }
        /// <summary>
        /// With no selection it goes to the first page, otherwise one page down or up; ScrollPage
        /// clamps moves past either end.
        /// </summary>
        private void SelectMove(bool isdown)
        {
            if (Pages.Count == 0) { return; }
            int index = GetSelectPage();
            if (index < 0)
            {
                index = 0;
            }
            else
            {
                index = isdown ? index + 1 : index - 1;
            }

            ScrollPage(index);
        }
        /// <summary>
        /// Selects the clamped index and scrolls just enough to show it with a 5-pixel margin. A
        /// page taller than the view or above it is brought to its top, and a page below the view
        /// is brought up to the bottom edge. For example, view height 600, Value 0 and a page
        /// bottom of 718 give Value 123, which is then clamped to 0..Maximum.
        /// </summary>
        public void ScrollPage(int index)
        {
            if (Pages.Count == 0) { return; }

            if (index < 0) { index = 0; }
            if (index >= Pages.Count) { index = Pages.Count - 1; }
            Pages.ForEach(x => x.IsSelect = false);


            // Layout is recomputed first so page rectangles and Maximum match the current size.
            RecompilePages();
            var page = Pages[index];
            page.IsSelect = true;

            var drect = new MyRect(0, cScroll.Value, ClassSystem.ActualWidth(this), ClassSystem.ActualHeight(this));
            int sval = cScroll.Value;
            if (drect.Height < page.Rect.Height)
            {
                sval = (int)page.Rect.Top - 5;
            }
            else if (drect.Top > page.Rect.Top)
            {
                sval = (int)page.Rect.Top - (int)drect.Top - 5 + cScroll.Value;
            }
            else if (drect.Bottom < page.Rect.Bottom)
            {
                sval = ((int)page.Rect.Bottom - (int)drect.Bottom) + 5 + cScroll.Value;
            }
            if (sval < 0)
            {
                sval = 0;
            }
            if (sval > cScroll.Maximum)
            {
                sval = cScroll.Maximum;
            }

            cScroll.Value = sval;
            UpdateOutImage();
        }
        /// <summary>
        /// Returns the Index of the last selected page found, or -1 when none is selected.
        /// </summary>
        public int GetSelectPage()
        {
            int index = -1;
            Pages.ForEach(x =>
            {
                if (x.IsSelect)
                {
                    index = x.Index;
                }
            });
            return index;
        }
        /// <summary>
        /// Stacks pages top to bottom with a 10-pixel gap above each and a 5-pixel frame around
        /// each thumbnail, centred in the width left of the scroll strip, then sets Maximum and
        /// SliderHeight. For example, in a 300×600 control, three 240×339 thumbnails get 250×349
        /// frames at X 17 and Y 10, 369 and 728, giving a content height of 1087. Maximum is then
        /// 487 and SliderHeight is 113.
        /// </summary>
        void RecompilePages()
        {
            try
            {
                cScroll.ClearRect();
                if (Pages.Count == 0)
                {
                    return;
                }
                int py = 10;
                for (int i = 0; i < Pages.Count; i++)
                {
                    var page = Pages[i];
                    page.ScalePage((int)ClassSystem.ActualWidth(this));
                    int rwidth = 5 + (int)page.ScaleSize.Width + 5;
                    int rheight = 5 + (int)page.ScaleSize.Height + 5;

                    page.Rect = new MyRect((ClassSystem.ActualWidth(this) - cScroll.Width) / 2 - rwidth / 2, py, rwidth, rheight);
                    py += rheight + 10;
                }
                cScroll.Maximum = py - (int)ClassSystem.ActualHeight(this);
                if (cScroll.Maximum < 0)
                {
                    cScroll.Maximum = 0;
                }
                // The slider shrinks as content grows but is clamped to at least 50 pixels.
                cScroll.SliderHeight = (int)ClassSystem.ActualHeight(this) - cScroll.Maximum;
                if (cScroll.SliderHeight < 50)
                {
                    cScroll.SliderHeight = 50;
                }
            }
            catch
            {
            }
        }
        private void ControlThumbnails_DoubleTapped(object sender, TappedEventArgs e)
        {
            int index = GetSelectPage();
            if (index < 0) { return; }
            PageDoubleClick?.Invoke(this, index);
        }
        #endregion
    }
}
