/*
 * Shows a screenshot with detected rectangles loaded from a JSON file, highlights the element
 * under the pointer along with its parent table and a nearby label, and returns the chosen element
 * to the owning window. Control_Loaded fills ListRectangles, pointer moves update SelectRect and
 * SelectRectLabel, and Render draws from those fields. A release over a selection builds a base64
 * JSON payload and a cropped bitmap, passes them to ThisWindow.Base.CaptureCVSuccess and closes
 * the window. Key handlers change the same state: Escape cancels, Ctrl confirms, Shift starts
 * drawing a new rectangle and Alt toggles whether tables are ignored. ThisWindow must be set
 * before the control loads.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using System;
using System.Drawing;
using System.IO;
using OCRModules;
using Helpers;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SkiaSharp;
using Avalonia.Input;
using MyShapes;

namespace ToolDialogs
{
    public partial class ControlCaptureCV : UserControl
    {
        // Dependency properties
        public static readonly StyledProperty<bool> RefreshTriggerProperty =
            Avalonia.AvaloniaProperty.Register<WindowSelectRect, bool>(nameof(RefreshTrigger), false);
        // Properties
        public WindowCaptureCV ThisWindow;
        /// <summary>
        /// Flat list of every top-level rectangle, followed by its cells, plus any rectangles drawn
        /// by the user. X/Y are relative to ThisWindow.ControlRect, and Rect is the same box in
        /// control coordinates. Labels are in the list too, marked by IsLabel.
        /// </summary>
        public System.Collections.Generic.List<CaptureCVRect> ListRectangles;
        private Avalonia.Media.Pen NormalPen, SelectPen, SelectPenLabel, SelectPenConnect,
            SelectManualPenLabel, SelectParentPen;
        private Avalonia.Media.Brush SelectBrush, SelectParentBrush;
        /// <summary>
        /// Avalonia copy of ThisWindow.BackImage, converted on the first render and reused by every
        /// later render.
        /// </summary>
        private IImage BackIImage;
        /// <summary>
        /// SelectRect is the element under the pointer and SelectRectLabel is the label paired with
        /// it; Empty means none.
        /// </summary>
        private CaptureCVRect SelectRect, SelectRectLabel;
        /// <summary>
        /// Set by a right-click on a selection; while true, pointer moves pick a label instead of
        /// an element.
        /// </summary>
        private bool IsManualSelectLabel;
        public static System.Drawing.Color SpyAgentLocatorBorderColor = System.Drawing.Color.FromArgb(255, 0, 153, 204);
        public static System.Drawing.Color SpyAgentLocatorBackground = System.Drawing.Color.FromArgb(255, 153, 191, 204);
        /// <summary>
        /// MouseDownPoint anchors new rectangles and the tag offset; MouseMovePoint is the last
        /// pointer position in control coordinates.
        /// </summary>
        private MyPoint MouseDownPoint, MouseMovePoint;
        private Avalonia.Media.Pen NewElementPen;
        /// <summary>
        /// Rubber-band rectangle in control coordinates while a new element is being drawn.
        /// </summary>
        public MyRect NewElementRect;
        /// <summary>
        /// True after Shift arms drawing and before the drag ends; pointer moves do no hover
        /// selection during that time.
        /// </summary>
        public bool IsNewElementCapture { get; set; }
        /// <summary>
        /// True from the press to the release of a drawing drag.
        /// </summary>
        public bool IsNewElementDraw { get; set; }
        /// <summary>
        /// Toggled by Alt; when true, Table and TableCell rectangles are skipped during hover.
        /// </summary>
        public bool IsIgnoreTable { get; set; }
        public bool RefreshTrigger
        {
            get { return GetValue(RefreshTriggerProperty); }
            // Every assignment invalidates the visual, so a change of state is redrawn.
            set { SetValue(RefreshTriggerProperty, value); InvalidateVisual(); }
        }
        public void Refresh()
        {
            // Flipping the value ensures SetValue always sees a change, so each call forces a
            // redraw.
            RefreshTrigger = !RefreshTrigger;
        }
        // Constructors
        public ControlCaptureCV()
        {
            ListRectangles = new System.Collections.Generic.List<CaptureCVRect>();
            //Brush
            NormalPen = new Avalonia.Media.Pen(new SolidColorBrush(Avalonia.Media.Colors.DarkRed), 4);
            // An alpha of 64 out of 255 keeps the fills and outlines translucent, so the
            // screenshot stays visible beneath them.
            SelectBrush = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromArgb(64, SpyAgentLocatorBackground.R, SpyAgentLocatorBackground.G, SpyAgentLocatorBackground.B), 1);
            SelectPen = new Avalonia.Media.Pen(new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromArgb(64, SpyAgentLocatorBorderColor.R, SpyAgentLocatorBorderColor.G, SpyAgentLocatorBorderColor.B)), 4);
            SelectParentBrush = new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromArgb(64, Avalonia.Media.Colors.LightBlue.R, Avalonia.Media.Colors.LightBlue.G, Avalonia.Media.Colors.LightBlue.B), 1);
            SelectParentPen = new Avalonia.Media.Pen(new Avalonia.Media.SolidColorBrush(Avalonia.Media.Color.FromArgb(64, Avalonia.Media.Colors.Green.R, Avalonia.Media.Colors.Green.G, Avalonia.Media.Colors.Green.B)), 4);
            SelectPenLabel = new Avalonia.Media.Pen(new SolidColorBrush(Avalonia.Media.Color.FromArgb(128,Avalonia.Media.Colors.DarkGreen.R, Avalonia.Media.Colors.DarkGreen.G, Avalonia.Media.Colors.DarkGreen.B)), 4);
            SelectPenConnect = new Avalonia.Media.Pen(new SolidColorBrush(Avalonia.Media.Color.FromArgb(64, Avalonia.Media.Colors.DarkBlue.R, Avalonia.Media.Colors.DarkBlue.G, Avalonia.Media.Colors.DarkBlue.B)), 4);
            // Opaque 1-pixel pen, made dashed below, used to outline every label during manual
            // label picking.
            SelectManualPenLabel = new Avalonia.Media.Pen(new SolidColorBrush(Avalonia.Media.Color.FromArgb(255, Avalonia.Media.Colors.DarkGreen.R, Avalonia.Media.Colors.DarkGreen.G, Avalonia.Media.Colors.DarkGreen.B)), 1);
            SelectRect = CaptureCVRect.Empty;
            SelectRectLabel = CaptureCVRect.Empty;
            //New
            MouseDownPoint = MyPoint.Empty;
            MouseMovePoint = MyPoint.Empty;
            NewElementPen = new Avalonia.Media.Pen(new SolidColorBrush(Colors.DarkBlue), 2);
            NewElementRect = MyRect.Empty;
            //Control loaded
            InitializeComponent();
            // In the designer the constructor stops here, before dash styles are set and before
            // any event handler is attached.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            SelectManualPenLabel.DashStyle = Avalonia.Media.DashStyle.Dash;
            NewElementPen.DashStyle = Avalonia.Media.DashStyle.Dash;
            //Events
            this.PointerMoved += Control_MouseMove;
            this.PointerReleased += Control_MouseUp;
            this.PointerPressed += Control_MouseDown;
            // Loading reads ThisWindow.FileCaptureCV, so ThisWindow must be assigned before the
            // control is loaded.
            this.Loaded += Control_Loaded;
        }
        // Methods
        public override void Render(DrawingContext drawingContext)
        {
            base.Render(drawingContext);
            //----
            if (ThisWindow == null)
                return;
            if (ThisWindow.BackImage == null)
                return;
            // draw back image
            try
            {
                // Converted lazily on first render; a failure in conversion or drawing is
                // swallowed so the overlays below still draw.
                if (BackIImage == null)
                    BackIImage = ThisWindow.BackImage.ToAvaloniaImage();
                if (BackIImage != null)
                    drawingContext.DrawImage(BackIImage, new Rect(new Avalonia.Point(0, 0), new Avalonia.Size(this.ActualWidth(), this.ActualHeight())));
            }
            catch { }
            // select element
            if (SelectRect.IsEmpty == false)
            {
                // Drawing order: element fill and outline, then the label with its connector, then
                // the parent table, then the manual-mode labels.
                drawingContext.FillRectangle(SelectBrush, SelectRect.Rect.ToAvalonia(), 0);
                drawingContext.DrawRectangle(SelectPen, SelectRect.Rect.ToAvalonia(), 0);
                if (!SelectRectLabel.IsEmpty)
                {
                    drawingContext.DrawRectangle(SelectPenLabel, SelectRectLabel.Rect.ToAvalonia(), 0);
                    // Connector runs from the midpoint of the label's right edge to the midpoint
                    // of the element's left edge, for example (100,40) to (150,42) for a label
                    // ending at x=100 and an element starting at x=150.
                    var x1 = SelectRectLabel.Rect.Right;
                    var y1 = SelectRectLabel.Rect.Center.Y;
                    var x2 = SelectRect.Rect.Left;
                    var y2 = SelectRect.Rect.Center.Y;
                    drawingContext.DrawLine(SelectPenConnect, new Avalonia.Point(x1, y1), new Avalonia.Point(x2, y2));
                }
                // Only cells get a Parent, in Control_Loaded, so the green parent box appears only
                // when a table cell is selected.
                if (SelectRect.Parent != null)
                {
                    drawingContext.FillRectangle(SelectParentBrush, SelectRect.Parent.Rect.ToAvalonia(), 0);
                    drawingContext.DrawRectangle(SelectParentPen, SelectRect.Parent.Rect.ToAvalonia(), 0);
                }
                // show all labels 
                if (IsManualSelectLabel)
                {
                    // In manual label mode every label is outlined as a candidate, not just the
                    // one under the pointer.
                    foreach (CaptureCVRect r in ListRectangles)
                    {
                        if (r.IsLabel)
                            drawingContext.DrawRectangle(SelectManualPenLabel, r.Rect.ToAvalonia(), 0);
                    }
                }
            }
            //new element
            if (!NewElementRect.IsEmpty)
                drawingContext.DrawRectangle(NewElementPen, NewElementRect.ToAvalonia(), 0);
        }
        private void Control_MouseDown(object sender, PointerPressedEventArgs e)
        {
            // The press position is kept for GetOffset, which computes the tag point on release,
            // and as the fixed corner of a new rectangle.
            var point = e.GetCurrentPoint(this);
            MouseDownPoint.X = point.Position.X;
            MouseDownPoint.Y = point.Position.Y;
            //
            if (IsNewElementCapture)
            {
                // With drawing armed, the press starts the drag, and Control_MouseMove builds the
                // rectangle from here.
                IsNewElementDraw = true;
                Refresh();
                return;
            }
            //mouse right: select label
            if (point.Properties.IsRightButtonPressed && SelectRect.IsEmpty == false)
            {
                SelectRectLabel = CaptureCVRect.Empty;
                IsManualSelectLabel = true;
                Refresh();
            }
            if (SelectRect.IsEmpty == true)
            {
                Focus();
                Refresh();
            }
        }
        private void Control_MouseMove(object sender, PointerEventArgs e)
        {
            var point = e.GetCurrentPoint(this);
            //
            MouseMovePoint = point.Position.ToMyPoint();
            if (IsNewElementDraw)
            {
                // Normalises the rectangle so width and height stay positive for any drag
                // direction: a press at (200,80) and a move to (150,120) give X=150, W=50, Y=80,
                // H=40.
                NewElementRect = MyRect.Empty;
                if (MouseDownPoint.X < MouseMovePoint.X)
                {
                    NewElementRect.X = MouseDownPoint.X;
                    NewElementRect.Width = MouseMovePoint.X - MouseDownPoint.X;
                }
                else
                {
                    NewElementRect.X = MouseMovePoint.X;
                    NewElementRect.Width = MouseDownPoint.X - MouseMovePoint.X;
                }
                if (MouseDownPoint.Y < MouseMovePoint.Y)
                {
                    NewElementRect.Y = MouseDownPoint.Y;
                    NewElementRect.Height = MouseMovePoint.Y - MouseDownPoint.Y;
                }
                else
                {
                    NewElementRect.Y = MouseMovePoint.Y;
                    NewElementRect.Height = MouseDownPoint.Y - MouseMovePoint.Y;
                }
                Refresh();
                return;
            }
            // Drawing is armed but the press has not happened yet, so hover selection stays off.
            if (IsNewElementCapture)
                return;

            //label
            if (IsManualSelectLabel)
            {
                // Picks the smallest label containing the pointer; because the test is >=, the
                // later label in the list wins among equal areas.
                CaptureCVRect findRect = CaptureCVRect.Empty;
                foreach (CaptureCVRect r in ListRectangles)
                {
                    if (r.IsLabel && r.Rect.Contains(MouseMovePoint))
                    {
                        if (findRect.IsEmpty || findRect.Width * findRect.Height >= r.Width * r.Height)
                            findRect = r;
                    }
                }
                SelectRectLabel = findRect;
                Refresh();
                return;
            }
            //find rect
            bool isEmpty = SelectRect.IsEmpty;
            SelectRect = CaptureCVRect.Empty;
            SelectRectLabel = CaptureCVRect.Empty;
            CaptureCVRect findEle = CaptureCVRect.Empty;
            // Labels are never hover targets here; among the other rectangles the smallest one
            // containing the pointer wins.
            foreach (CaptureCVRect r in ListRectangles)
            {
                if (r.IsLabel)
                    continue;
                if (IsIgnoreTable && (r.Type == (int)CaptureCVType.Table || r.Type == (int)CaptureCVType.TableCell))
                    continue;
                if (r.Rect.Contains(MouseMovePoint))
                {
                    // A cell under the pointer wins at once and ends the scan. Control_Loaded
                    // lists cells after their table, so a containing table found earlier is
                    // replaced by the cell.
                    if (r.Type == (int)CaptureCVType.TableCell)
                    {
                        findEle = r;
                        break;
                    }
                    if (findEle.IsEmpty || (r.IsLabel == false
                        && findEle.Width * findEle.Height >= r.Width * r.Height))
                        findEle = r;
                }
            }
            //not select parent
            if (findEle.Parent != null)
            {
                SelectRect = findEle;
                Refresh();
                return;
            }
            //select
            if (!findEle.IsEmpty)
            {
                SelectRect = findEle;
                // For a top-level element, the label is searched for to the left of the element.
                SelectRectLabel = FindLabel(SelectRect);
                Refresh();
                return;
            }
            else if (!SelectRect.IsEmpty && findEle.IsEmpty)
            {
                SelectRect = CaptureCVRect.Empty;
                Refresh();
            }
            //
            if (SelectRect.IsEmpty && !isEmpty)
                Refresh();
        }
        /// <summary>
        /// Probes points 20 pixels apart, moving left from 20 pixels beyond the element's left edge
        /// at its vertical centre, and returns the smallest label containing the first point that
        /// hits one. It stops when x drops below 0 or after 21 probes; for Left=300 it probes
        /// x=280, 260, and so on down to 0. It returns Empty when no probe hits a label.
        /// </summary>
        private CaptureCVRect FindLabel(CaptureCVRect mainrect)
        {
            var fails = 0;
            var x1 = mainrect.Rect.Left - 20;
            var y1 = mainrect.Rect.Center.Y;
            do
            {
                CaptureCVRect findRect = CaptureCVRect.Empty;
                foreach (CaptureCVRect r in ListRectangles)
                {
                    if (r.IsLabel && r.Rect.Contains(x1, y1))
                    {
                        if (findRect.IsEmpty || findRect.Width * findRect.Height >= r.Width * r.Height)
                            findRect = r;
                    }
                }
                if (!findRect.IsEmpty)
                    return findRect;
                x1 -= 20;
                if (x1 < 0)
                    break;
                fails++;
            } while (fails <= 20);
            return CaptureCVRect.Empty;
        }
        /// <summary>
        /// Ends a drawing drag, or confirms the current selection and closes the dialog.
        /// </summary>
        private void Control_MouseUp(object sender, PointerReleasedEventArgs e)
        {
            //new element: draw
            if (IsNewElementDraw)
            {
                IsNewElementDraw = false;
                IsNewElementCapture = false;
                // A click without movement leaves a zero width or height, so nothing is added and
                // drawing mode ends.
                if (NewElementRect.Width == 0 || NewElementRect.Height == 0)
                {
                    NewElementRect = MyRect.Empty;
                    Refresh();
                    return;
                }
                // The stored X/Y subtract ControlRect, reversing the offset Control_Loaded adds,
                // while Rect keeps control coordinates for hit tests.
                ListRectangles.Add(new CaptureCVRect()
                {
                    X = (int)(NewElementRect.X - ThisWindow.ControlRect.X),
                    Y = (int)(NewElementRect.Y - ThisWindow.ControlRect.Y),
                    Width = (int)NewElementRect.Width,
                    Height = (int)NewElementRect.Height,
                    Rect = NewElementRect,
                });
                MouseDownPoint = MyPoint.Empty;
                NewElementRect = MyRect.Empty;
                ThisWindow.Cursor = new Cursor(StandardCursorType.Arrow);
                Refresh();
                return;
            }
            //
            if (!SelectRect.IsEmpty)
            {
                string controlRect = "";
                string labelRect = "";
                string labelText = "";
                string labelImage = "";
                string elementRect = "";
                SKBitmap bmp = null;
                //control rect
                controlRect = $"{ThisWindow.ControlRect.Width}," +
                    $"{ThisWindow.ControlRect.Height}";
                //label
                if (SelectRectLabel.IsEmpty)
                {
                    // Without a label, labelRect is the element grown by 50 on each side, for
                    // example X=100, Y=40, W=80, H=20 gives "50;-10;180;120", and labelImage is a
                    // PNG crop of the element itself.
                    labelRect = $"{SelectRect.X - 50};{SelectRect.Y - 50};" +
                    $"{SelectRect.Width + 100};{SelectRect.Height + 100}";
                    // Crops use BackImage coordinates, so ControlRect.X/Y is added back to the
                    // relative X/Y.
                    bmp = ThisWindow.BackImage.Clone(new MyRect(SelectRect.X + ThisWindow.ControlRect.X,
                        SelectRect.Y + ThisWindow.ControlRect.Y, SelectRect.Width, SelectRect.Height));
                    labelImage = Convert.ToBase64String(bmp.Encode(SKEncodedImageFormat.Png, 100).ToArray());
                }
                else
                {
                    // With a label, labelRect is the label grown by 50 on each side, and labelText
                    // and the PNG crop come from the label.
                    labelRect = $"{SelectRectLabel.X - 50};{SelectRectLabel.Y - 50};" +
                        $"{SelectRectLabel.Width + 100};{SelectRectLabel.Height + 100}";
                    labelText = SelectRectLabel.Text;
                    bmp = ThisWindow.BackImage.Clone(new MyRect(SelectRectLabel.X + ThisWindow.ControlRect.X,
                        SelectRectLabel.Y + ThisWindow.ControlRect.Y, SelectRectLabel.Width, SelectRectLabel.Height));
                    labelImage = Convert.ToBase64String(bmp.Encode(SKEncodedImageFormat.Png, 100).ToArray());
                    // elementRect places the element relative to the label: a label at (100,40)
                    // and an element at (180,38) of size 60x24 give "80;-2;60;24".
                    elementRect = $"{SelectRect.X - SelectRectLabel.X};{SelectRect.Y - SelectRectLabel.Y};" +
                        $"{SelectRect.Width};{SelectRect.Height}";
                }
                //select element value
                dynamic jSon = new JObject();
                jSon["controlRect"] = controlRect;
                jSon["labelRect"] = labelRect;
                jSon["labelText"] = labelText;
                jSon["labelImage"] = labelImage;
                jSon["elementRect"] = elementRect;
                // The JSON is serialised without indentation and then passed through
                // ClassSystem.ToBase64.
                var json = ClassSystem.ToBase64(jSon.ToString(Formatting.None));
                //tag rect
                var pointTag = GetOffset(MouseDownPoint.X, MouseDownPoint.Y);
                //return value and close
                SKBitmap clone = ThisWindow.BackImage.Clone(new MyRect(SelectRect.X + ThisWindow.ControlRect.X -50, 
                    SelectRect.Y + ThisWindow.ControlRect.Y -50, SelectRect.Width + 100, SelectRect.Height + 100));
                ThisWindow.Base.CaptureCVSuccess(json, pointTag, clone);
                bmp?.Dispose();
                ThisWindow.DialogResult = DialogResult.OK;
                ThisWindow.Close();
            }
        }
        private MyPoint GetOffset(double x, double y)
        {
            // Subtracts the element's control-space origin, for example a press at (130,55) on a
            // rect at (100,40) gives (30,15).
            return new MyPoint(x - SelectRect.Rect.X, y - SelectRect.Rect.Y);
        }
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The first pass links every cell to its table through Parent, which Render and
                // Control_MouseMove use.
                CaptureCVRect[] rects = JsonConvert.DeserializeObject<CaptureCVRect[]>(File.ReadAllText(ThisWindow.FileCaptureCV));
                foreach (CaptureCVRect ele in rects)
                {
                    if (ele.Cells != null && ele.Cells.Count > 0)
                    {
                        foreach (CaptureCVRect c in ele.Cells)
                        {
                            c.Parent = ele;
                        }
                    }
                }
                // The second pass computes the control-space Rect and flattens the data, adding
                // each table before its cells, an order the hover scan relies on.
                foreach (CaptureCVRect ele in rects)
                {
                    ele.Rect = new MyRect(ThisWindow.ControlRect.X + ele.X,
                        ThisWindow.ControlRect.Y + ele.Y, ele.Width, ele.Height);
                    ListRectangles.Add(ele);
                    if (ele.Cells != null && ele.Cells.Count > 0)
                    {
                        foreach (CaptureCVRect c in ele.Cells)
                        {
                            c.Rect = new MyRect(ThisWindow.ControlRect.X + c.X,
                                ThisWindow.ControlRect.Y + c.Y, c.Width, c.Height);
                            ListRectangles.Add(c);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A read or parse error is only logged, so the list may stay empty or partly
                // filled.
                App.WriteLog(ex);
            }
            //
            Focus();
        }
        internal void Close()
        {
            //---
            if (ThisWindow.BackImage != null)
                ThisWindow.BackImage.Dispose();
            // Releases the screenshot; BackIImage is a separate converted copy and is not touched
            // here.
            ThisWindow.BackImage = null;
        }
        //key commands
        internal void ClickEscape()
        {
            // The first Escape only disarms new-element drawing; a later Escape reports a cancel
            // through CaptureCVCancel and closes with DialogResult.Cancel.
            try
            {
                //new element
                if (IsNewElementCapture)
                {
                    IsNewElementCapture = false;
                    MouseDownPoint = MyPoint.Empty;
                    NewElementRect = MyRect.Empty;
                    ThisWindow.Cursor = new Cursor(StandardCursorType.Arrow);
                    Refresh();
                    return;
                }
                //close form
                SelectRect = CaptureCVRect.Empty;
                ThisWindow.Base.CaptureCVCancel();
                ThisWindow.DialogResult = DialogResult.Cancel;
                ThisWindow.Close();
            }
            catch { }
        }
        internal void ClickCtrl()
        {
            try
            {
                // Confirms at the current pointer by treating it as the press point, so the tag
                // offset is measured from there. Control_MouseUp reads no event arguments, so null
                // is passed.
                MouseDownPoint.X = MouseMovePoint.X;
                MouseDownPoint.Y = MouseMovePoint.Y;
                Control_MouseUp(this, null);
            }
            catch { }
        }
        internal void ClickShift()
        {
            //add new element
            try
            {
                // Clears the selection and arms drawing; the next press starts the drag, shown
                // with a cross cursor.
                SelectRect = CaptureCVRect.Empty;
                MouseDownPoint = MyPoint.Empty;
                NewElementRect = MyRect.Empty;
                IsNewElementCapture = true;
                ThisWindow.Cursor = new Cursor(StandardCursorType.Cross);
                Refresh();
            }
            catch { }
        }
        internal void ClickAlt()
        {
            try
            {
                // Clears the selection and any drawing state, then toggles table skipping; the
                // selection is recomputed on the next pointer move.
                SelectRect = CaptureCVRect.Empty;
                MouseDownPoint = MyPoint.Empty;
                NewElementRect = MyRect.Empty;
                IsNewElementCapture = false;
                MouseDownPoint = MyPoint.Empty;
                NewElementRect = MyRect.Empty;
                ThisWindow.Cursor = new Cursor(StandardCursorType.Arrow);
                IsIgnoreTable = !IsIgnoreTable;
                Refresh();
            }
            catch { }
        }
    }
}
