/*
 * Draws a scrollable, filterable table with SkiaSharp and shows it inside an Avalonia control.
 * Data lives in RowsOriginal. UpdateData copies the rows that pass every column filter into Rows,
 * sets the vertical scroll range and calls UpdateOutImage. UpdateOutImage measures column widths
 * into ColumnsX, paints the header and the visible rows into the OutImage bitmap, and then
 * triggers Render, which copies that bitmap to the screen. Pointer handlers map a position to the
 * header, a column border or a row through ColumnsX, HeightItem and the scroll values, then resize
 * columns, change the selection or raise cell events. Initialize must run after vScrollBar is
 * assigned; until it succeeds, every pointer and size handler returns at once.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner;
using MainHelpers;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ControlDataGrid
{
    // PowerShell SDK brings a global namespace "Extensions"; this names the Designer's class
    using Extensions = DiagramDesigner.Extensions;

    public partial class ControlDataGrid : UserControl
    {
        /// <summary>
        /// Colours and paints for the current theme, created by Initialize. While it is null,
        /// UpdateData and UpdateOutImage do nothing and Render fills plain white.
        /// </summary>
        public SettingStruct Setting;
        public DataColumnCollection Columns;
        /// <summary>
        /// Full row set that filtering reads from. UpdateData rebuilds Rows from it only when it
        /// holds at least one row.
        /// </summary>
        public DataRowCollection RowsOriginal;
        /// <summary>
        /// Rows that are actually drawn and hit-tested. After filtering it holds the same DataRow
        /// objects as RowsOriginal, and each row's Index is rewritten to its position here.
        /// </summary>
        public DataRowCollection Rows;
        /// <summary>
        /// Left x of each column in unscrolled pixels, plus one extra slot that holds the total
        /// width. Hidden columns keep 0, so code that needs a right edge looks for the next nonzero
        /// entry. Example: visible widths 50 and 70 give {0, 50, 120}.
        /// </summary>
        private float[] ColumnsX;
        /// <summary>
        /// Set by a double-tap so that the pointer release that follows does not also raise
        /// CellContentClick.
        /// </summary>
        private bool IsMouseDoubleClick;
        /// <summary>
        /// Pixel height of the header band and of every row: the measured text height plus 8.
        /// </summary>
        private int HeightItem;
        /// <summary>
        /// Off-screen frame; UpdateOutImage disposes it and builds a new one on each pass.
        /// </summary>
        private SKBitmap OutImage;
        /// <summary>
        /// Text centred in the body while Rows is empty; nothing is drawn when this string is
        /// empty.
        /// </summary>
        public string EmptyStatus { get; set; } = "";
        public class DataRow
        {
            /// <summary>
            /// Replaces Cells with one cell per value. Each cell copies the row's Index at call
            /// time, which is why DataRowCollection.Add sets Index first.
            /// </summary>
            public void Add(object[] values)
            {
                Cells = new DataCell[values.Length];
                for (int i = 0; i < Cells.Length; i++)
                {
                    Cells[i] = new DataCell()
                    {
                        RowIndex = this.Index,
                        ColumnIndex = i,
                        Value = values[i],
                    };
                }
            }
            public int Index { get; set; } = -1;
            public DataCell[] Cells { get; set; }
            /// <summary>
            /// Setting Transparent drops the paint, so DrawRow falls back to the theme background;
            /// any other colour builds a new SKPaint.
            /// </summary>
            public SKColor BackColor
            {
                get { return _BackColor; }
                set
                {
                    _BackColor = value;
                    if (_BackColor == SKColors.Transparent)
                    {
                        BackSolidBrush = null;
                        return;
                    }
                    BackSolidBrush = new SKPaint()
                    {
                        Color = _BackColor
                    };
                }
            }
            /// <summary>
            /// Same rule as BackColor: Transparent leaves ForeColorBrush null, and DrawRow then
            /// uses the theme or cell colour.
            /// </summary>
            public SKColor ForeColor
            {
                get { return _ForeColor; }
                set
                {
                    _ForeColor = value;
                    if (_ForeColor == SKColors.Transparent)
                    {
                        ForeColorBrush = null;
                        return;
                    }
                    ForeColorBrush = new SKPaint()
                    {
                        Color = _ForeColor
                    };
                }
            }

            public SKPaint BackSolidBrush;
            public SKPaint ForeColorBrush;
            /// <summary>
            /// When set, replaces DefaultFont for every cell of this row, both when drawing and
            /// when measuring widths.
            /// </summary>
            public SKFont Font { get; set; }

            private SKColor _BackColor = SKColors.Transparent;
            private SKColor _ForeColor = SKColors.Transparent;

            public DataRow()
            {
            }
            /// <summary>
            /// Cells made here carry RowIndex -1. DataRowCollection.Add(DataRow) later sets only
            /// the row's Index, not the RowIndex of its cells.
            /// </summary>
            public DataRow(object[] values)
            {
                this.Index = -1;
                Cells = new DataCell[values.Length];
                for (int i = 0; i < Cells.Length; i++)
                {
                    Cells[i] = new DataCell()
                    {
                        RowIndex = this.Index,
                        ColumnIndex = i,
                        Value = values[i],
                    };
                }
            }
            /// <summary>
            /// Returns null instead of throwing when ind is outside Cells or Cells is null.
            /// </summary>
            public DataCell this[int ind]
            {
                get
                {
                    try
                    {
                        return Cells[ind];
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Column list whose Add numbers each column by its position and raises CollectionChanged,
        /// which the grid uses to pad rows with empty cells.
        /// </summary>
        public class DataColumnCollection : List<DataColumn>
        {
            public event EventHandler CollectionChanged;
            public void Add(DataColumn column)
            {
                column.Index = this.Count;
                base.Add(column);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            public bool Contains(string columnName)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Name == columnName)
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Finds a column by Name. With isAdd and no match, it appends a column named
            /// columnName that copies Type and Visible from the last column, or a visible string
            /// column when the list is empty, and returns the new index.
            /// </summary>
            public int IndexOf(string columnName, bool isAdd = false)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Name == columnName)
                    {
                        return i;
                    }
                }

                if (!isAdd)
                {
                    return -1;
                }

                var last = this.LastOrDefault();
                if (last == null)
                {
                    last = new DataColumn()
                    {
                        Name = columnName,
                        HeaderText = columnName,
                        Type = DataColumnType.DataColumnString,
                        Visible = true,

                    };
                }
                this.Add(new DataColumn()
                {
                    Name = columnName,
                    HeaderText = columnName,
                    Type = last.Type,
                    Visible = last.Visible,
                });
                return this.Count - 1;
            }
            /// <summary>
            /// Looks up a column by Name and returns the first match, or null when there is none.
            /// </summary>
            public DataColumn this[string name]
            {
                get
                {
                    try
                    {
                        foreach (var item in this)
                        {
                            if (item.Name == name)
                            {
                                return item;
                            }
                        }
                        return null;
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Row list that numbers rows by position on Add and Insert, and raises CollectionChanged
        /// on Add, Insert and RemoveAt; Clear raises nothing.
        /// </summary>
        public class DataRowCollection : List<DataRow>
        {
            public event EventHandler CollectionChanged;
            /// <summary>
            /// Index is set before row.Add so the new cells receive the right RowIndex. Returns
            /// that index.
            /// </summary>
            public int Add(params object[] values)
            {
                var row = new DataRow();
                row.Index = this.Count;
                row.Add(values);
                base.Add(row);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
                return row.Index;
            }
            /// <summary>
            /// Overwrites newrow.Index even when the row also belongs to another collection, as
            /// with the rows Rows shares with RowsOriginal.
            /// </summary>
            public int Add(DataRow newrow)
            {
                newrow.Index = this.Count;
                base.Add(newrow);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
                return newrow.Index;
            }
            public new void RemoveAt(int index)
            {
                base.RemoveAt(index);
                CollectionChanged?.Invoke(this, EventArgs.Empty);
            }
            public new void Clear()
            {
                base.Clear();
            }
            /// <summary>
            /// Inserts at index and moves each later row's Index up by one, so indices keep
            /// matching positions. Example: inserting at 2 into a list of 5 renumbers the old rows
            /// 2..4 to 3..5.
            /// </summary>
            public DataRow Insert(int index, params object[] values)
            {
                var row = new DataRow();
                row.Index = index;
                row.Add(values);
                base.Insert(index, row);
                for (int i = index + 1; i < Count; i++)
                {
                    this[i].Index++;
                }
                CollectionChanged?.Invoke(this, EventArgs.Empty);
                return row;
            }
        }
        /// <summary>
        /// Size of the first header text measured. Its Height is added to each text line's top to
        /// reach the SkiaSharp baseline, in the header and in rows.
        /// </summary>
        private DiagramDesigner.MySizeF DefaultSizeText = DiagramDesigner.MySizeF.Empty;
        public SKFont DefaultFont
        {
            get { return _defaultFont; }
        }
        /// <summary>
        /// While true, CalculateWidth measures every column again and CorrectFitWidth may shrink
        /// the fit column. UpdateOutImage clears it after each pass, so later redraws keep the
        /// widths.
        /// </summary>
        public bool ReCalculateWidth = true;
        /// <summary>
        /// Number of row bands in the last frame, the header included; the mouse wheel scrolls by a
        /// third of it.
        /// </summary>
        private int CountRowsScreen = 1;
        /// <summary>
        /// Column being dragged by its right border, or -1 when no drag is active.
        /// </summary>
        private int ResizeColumnIndex = -1;
        private DiagramDesigner.MyPointF MouseDownPoint = DiagramDesigner.MyPointF.Empty;
        /// <summary>
        /// Indices into Rows; SelectedRow reads the smallest one.
        /// </summary>
        public SortedSet<int> ListSelectedRows = new SortedSet<int>();
        private int _CurrentRow = -1;
        public ScrollBar vScrollBar { get; set; }
        public ScrollBar hScrollBar { get; set; }
        private bool InitializedSuccess;
        /// <summary>
        /// Toggled by Refresh; its setter calls InvalidateVisual so that Render copies the new
        /// frame.
        /// </summary>
        public static readonly StyledProperty<Boolean> RefreshTriggerProperty = AvaloniaProperty.Register<ControlDataGrid, Boolean>(nameof(RefreshTrigger));
        public bool RefreshTrigger
        {
            get => GetValue(RefreshTriggerProperty);
            set
            {
                SetValue(RefreshTriggerProperty, value);
                InvalidateVisual();
            }
        }
        public void Refresh()
        {
            RefreshTrigger = !RefreshTrigger;
        }

        /// <summary>
        /// Handlers are not attached in the designer, so the preview shows only the blank control.
        /// </summary>
        public ControlDataGrid()
        {
            InitializeComponent();
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }
            this.PointerWheelChanged += ControlDataGrid_MouseWheel;
            this.SizeChanged += ControlDataGrid_SizeChanged;
            this.PointerMoved += ControlDataGrid_MouseMove;
            this.PointerExited += ControlDataGrid_MouseLeave;
            this.PointerReleased += ControlDataGrid_MouseUp;
            this.PointerPressed += ControlDataGrid_MouseDown;
            this.DoubleTapped += ControlDataGrid_MouseDoubleClick;
        }
        private void ControlDataGrid_MouseLeave(object sender, global::Avalonia.Input.PointerEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            this.Cursor = new Cursor(StandardCursorType.Arrow);
        }
        /// <summary>
        /// A new size changes how many rows fit and the size of the bitmap, so the data pass and
        /// the redraw run again.
        /// </summary>
        private void ControlDataGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            UpdateData();
        }
        /// <summary>
        /// Takes keyboard focus on press, before the normal pointer handling.
        /// </summary>
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            this.Focus(NavigationMethod.Pointer);
            base.OnPointerPressed(e);
        }
        private void ControlDataGrid_MouseWheel(object sender, PointerWheelEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            // Example: with 30 rows on screen, each notch moves 10 rows; a negative delta scrolls
            // forward. The result is kept within the bar's range.
            double n = vScrollBar.Value;
            if (e.Delta.Y < 0)
            {
                n += CountRowsScreen / 3;
            }
            else
            {
                n -= CountRowsScreen / 3;
            }
            if (n < vScrollBar.Minimum)
            {
                n = vScrollBar.Minimum;
            }
            if (n >= vScrollBar.Maximum)
            {
                n = vScrollBar.Maximum;
            }
            vScrollBar.Value = n;
            UpdateOutImage();
        }
        /// <summary>
        /// Takes the column first, then the row; returns null when either index is out of range.
        /// </summary>
        public DataCell this[int icol, int irow]
        {
            get
            {
                try
                {
                    return this.Rows[irow][icol];
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Setting it replaces the whole selection with that row and redraws; values at or beyond
        /// Rows.Count select nothing. The setter is ignored while Rows is null.
        /// </summary>
        public int CurrentRow
        {
            get { return _CurrentRow; }
            set
            {
                if (Rows == null)
                {
                    return;
                }
                _CurrentRow = value;
                if (_CurrentRow >= Rows.Count)
                {
                    _CurrentRow = -1;
                }
                ListSelectedRows.Clear();
                if (_CurrentRow >= 0)
                {
                    ListSelectedRows.Add(_CurrentRow);
                }
                UpdateOutImage();
            }
        }
        public DataRow SelectedRow
        {
            get
            {
                try
                {
                    if (ListSelectedRows.Count == 0)
                    {
                        return null;
                    }
                    return Rows[ListSelectedRows.Min];
                }
                catch
                {
                    return null;
                }
            }
            // value.Index is the row's position in Rows, so the row passed should come from Rows.
            // A full UpdateData follows rather than just a redraw.
            set
            {
                ListSelectedRows.Clear();
                if (value != null)
                {
                    ListSelectedRows.Add(value.Index);
                }
                UpdateData();
            }
        }
        public int ColumnCount
        {
            get { return Columns?.Count ?? 0; }
        }
        public int RowCount
        {
            get { return Rows?.Count ?? 0; }
        }
        /// <summary>
        /// Needs vScrollBar assigned beforehand; otherwise it returns with InitializedSuccess
        /// false. Existing collections are kept, so data added before the call survives.
        /// </summary>
        public void Initialize(bool IsDarkTheme)
        {
            InitializedSuccess = false;
            if (this.vScrollBar == null)
            {
                return;
            }
            Setting = IsDarkTheme ? new SettingStructDark() : new SettingStructLight();
            if (Columns == null)
            {
                Columns = new DataColumnCollection();
                Columns.CollectionChanged += ColumnsCollectionChanged;
            }
            if (RowsOriginal == null)
            {
                RowsOriginal = new DataRowCollection();
            }
            if (Rows == null)
            {
                Rows = new DataRowCollection();
            }
            vScrollBar.Scroll += vScrollBar_Scroll;
            vScrollBar.Value = 0;
            vScrollBar.Minimum = 0;
            vScrollBar.Maximum = 0;
            if (hScrollBar != null)
            {
                hScrollBar.Scroll += hScrollBar_Scroll;
                hScrollBar.Value = 0;
                hScrollBar.Minimum = 0;
                hScrollBar.Maximum = 0;
            }
            // Measures a sample with capitals and descenders so HeightItem covers any line of the
            // default font. Example: a measured height of 16 gives 24 px rows.
            var sD = Extensions.MeasureString("ДЩЙQjщf", _defaultFont);
            HeightItem = (int)sD.Height + 8;
            InitializedSuccess = true;
            UpdateData();
            UpdateOutImage();
        }
        /// <summary>
        /// After a column is added, pads every row in Rows whose Cells array is shorter than the
        /// column count with cells holding an empty string, so row[i] stays non-null for the new
        /// columns.
        /// </summary>
        private void ColumnsCollectionChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < RowCount; i++)
            {
                if (Rows[i].Cells.Length < ColumnCount)
                {
                    var carr = Rows[i].Cells;
                    Array.Resize(ref carr, ColumnCount);
                    Rows[i].Cells = carr;
                    for (int j = 0; j < Rows[i].Cells.Length; j++)
                    {
                        if (Rows[i].Cells[j] == null)
                        {
                            Rows[i].Cells[j] = new DataCell()
                            {
                                RowIndex = i,
                                ColumnIndex = j,
                                Value = "",
                            };
                        }
                    }
                }
            }
        }
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateOutImage();
        }
        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            UpdateOutImage();
        }
        /// <summary>
        /// Rebuilds Rows from RowsOriginal through the filters, then sets the vertical range and
        /// redraws. When RowsOriginal is empty, Rows is left as it is, so rows added straight to
        /// Rows still show.
        /// </summary>
        public void UpdateData()
        {
            if (Setting == null)
            {
                return;
            }
            if (RowsOriginal == null)
            {
                return;
            }
            if (RowsOriginal.Count > 0)
            {
                Rows.Clear();
                FilterRows();
            }
            UpdateVScrollBar();
            UpdateOutImage();
        }
        /// <summary>
        /// A row is kept when the Filter of each column, if it has one, accepts the cell in that
        /// column. Any exception ends the pass silently, keeping the rows added so far.
        /// </summary>
        private void FilterRows()
        {
            try
            {
                foreach (var item in RowsOriginal)
                {
                    var success = true;
                    for (int i = 0; i < ColumnCount; i++)
                    {
                        if (Columns[i].Filter != null)
                        {
                            if (!Columns[i].Filter.Success(item[i].Value, Columns[i].Type))
                            {
                                success = false;
                                break;
                            }
                        }
                    }
                    if (success)
                    {
                        Rows.Add(item);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// The range runs from 0 to the total column width minus the view width, or is 0 when
        /// everything fits. Example: 1000 px of columns in a 700 px view give 0..300, and a value
        /// above the new maximum is pulled back.
        /// </summary>
        private void UpdateHScrollBar()
        {
            if (this.hScrollBar == null)
            {
                return;
            }
            if (ColumnsX == null)
            {
                return;
            }

            hScrollBar.Minimum = 0;
            double maxm = 0;
            for (int i = 0; i < this.ColumnsX.Length; i++)
            {
                if (maxm < ColumnsX[i])
                {
                    maxm = ColumnsX[i];
                }
            }
            if (maxm < this.ActualWidth())
            {
                hScrollBar.Value = 0;
                hScrollBar.Maximum = 0;
            }
            else
            {
                var max = maxm - this.ActualWidth();
                if (hScrollBar.Value > max)
                {
                    hScrollBar.Value = max;
                }
                hScrollBar.Maximum = max;
            }
            if (hScrollBar.Value < hScrollBar.Minimum)
            {
                hScrollBar.Value = hScrollBar.Minimum;
            }
            if (hScrollBar.Value > hScrollBar.Maximum)
            {
                hScrollBar.Value = hScrollBar.Maximum;
            }
        }
        private void UpdateVScrollBar()
        {
            if (this.vScrollBar == null)
            {
                return;
            }
            // The scroll value is the first row drawn, and the extra 1 accounts for the header
            // band. Example: 100 rows, a 400 px view and 20 px rows give 100 + 1 - 20 = 81.
            int max = (int)Math.Ceiling(this.Rows.Count + 1d - this.ActualHeight() / HeightItem);
            if (max < 0)
            {
                max = 0;
                vScrollBar.Value = 0;
                vScrollBar.Maximum = 0;
            }
            vScrollBar.Maximum = max;
            if (vScrollBar.Value > vScrollBar.Maximum)
            {
                vScrollBar.Value = vScrollBar.Maximum;
            }
            if (vScrollBar.Value < vScrollBar.Minimum)
            {
                vScrollBar.Value = vScrollBar.Minimum;
            }
        }
        /// <summary>
        /// Paints the theme background, then a copy of OutImage stretched to the control size.
        /// Drawing errors are swallowed, so a failed frame leaves only the background.
        /// </summary>
        public override void Render(DrawingContext drawingContext)
        {
            base.Render(drawingContext);
            if (Setting == null)
            {
                drawingContext.FillRectangle(Avalonia.Media.Brushes.White, new Avalonia.Rect(0, 0, this.ActualWidth(), this.ActualHeight()));
            }
            else
            {
                drawingContext.FillRectangle(Setting.MediaBrushWhite, new Avalonia.Rect(0, 0, this.ActualWidth(), this.ActualHeight()));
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
                    drawingContext.DrawImage(bmp, new Avalonia.Rect(new Avalonia.Point(0, 0), new Avalonia.Size(this.ActualWidth(), this.ActualHeight())));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Repaints the whole grid into a new bitmap. Widths are computed before the header because
        /// both the header and the rows read ColumnsX, and CorrectFitWidth runs between the two. An
        /// exception leaves a partial or missing frame, but the horizontal range update and Refresh
        /// still run.
        /// </summary>
        private void UpdateOutImage()
        {
            if (Setting == null)
            {
                return;
            }
            if (OutImage != null)
            {
                OutImage.Dispose();
                OutImage = null;
            }
            try
            {
                OutImage = new SKBitmap((int)this.ActualWidth(), (int)this.ActualHeight());
                SKCanvas gr = new SKCanvas(OutImage);
                gr.Clear(Setting.NormalBG);

                // Rebuilt every frame, so hidden columns are left at 0.
                this.ColumnsX = new float[this.Columns.Count + 1];
                float X = 0;

                //Header Clear
                float Y;
                MyRectF rect = new MyRectF(0, 0, (int)this.ActualWidth(), HeightItem);
                string strh;
                // Horizontal scroll in pixels; every x drawn below is shifted left by it.
                var index = hScrollBar != null ? (int)hScrollBar.Value : 0;

                //Normal or Light Theme
                var aLigBrush = Setting.BrushColumn;
                gr.DrawRect(rect, Setting.BrushColumnBG);

                //Calculate width
                X = 0;
                Y = rect.Y + 4;
                for (int i = 0; i < Columns.Count; i++)
                {
                    // Widths below 10 px are raised to 10.
                    if (this.Columns[i].Visible)
                    {
                        Columns[i].Width = CalculateWidth(i, gr);
                        if (Columns[i].Width < 10)
                        {
                            Columns[i].Width = 10;
                        }
                        this.ColumnsX[i] = X;
                        X += Columns[i].Width;
                    }
                }
                // The extra slot stores the right edge of the last visible column.
                this.ColumnsX[this.Columns.Count] = X;
                CorrectFitWidth();

                //Draw header
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (!this.Columns[i].Visible)
                    {
                        continue;
                    }
                    X = this.ColumnsX[i];
                    // X offset of the header text inside the column, taken from its Alignment.
                    float tempcoord = CalculateCoord(gr, Columns[i].Font, Columns[i]);

                    strh = Columns[i].HeaderText;

                    // Only the first header is measured; that height then serves as the baseline
                    // offset for all text.
                    if (this.DefaultSizeText.IsEmpty)
                    {
                        this.DefaultSizeText = Extensions.MeasureString(strh, _defaultFont);
                    }
                    gr.DrawText(strh, X + tempcoord - index, Y + DefaultSizeText.Height, Columns[i].Font, aLigBrush);
                    // Each visible column gets a dotted line one pixel left of its left edge.
                    gr.DrawLine(X - 1 - index, rect.Y, X - 1 - index, rect.Y + rect.Height, Setting.PenLine);
                }
                gr.DrawLine(0, rect.Y + rect.Height, (int)this.ActualWidth(), rect.Y + rect.Height, Setting.PenLineColumn);
                rect.Y += HeightItem;

                //Draw rows
                if (Rows.Count == 0)
                {
                    //Draw empty status
                    var statusString = this.EmptyStatus;
                    if (statusString.Length > 0)
                    {
                        var tempsize = Extensions.MeasureString(statusString, _defaultFont);
                        // Example: an 800 px wide view and 200 px of text give X = 300.
                        X = (int)(this.ActualWidth() / 2 - (int)tempsize.Width / 2);
                        Y = (int)(this.ActualHeight() / 2 - (int)tempsize.Height / 2);
                        gr.DrawText(statusString, X, Y + 10, _defaultFont, Setting.BrushGray);
                    }
                }
                else
                {
                    // Starts at the row given by the vertical scroll value and stops once the next
                    // row's top reaches the bottom edge.
                    for (int i = (int)vScrollBar.Value; i < Rows.Count; i++)
                    {
                        if (i >= Rows.Count)
                        {
                            break;
                        }
                        var drow = Rows[i];
                        DrawRow(gr, drow, rect, i);
                        rect.Y += HeightItem;
                        if (rect.Y >= this.ActualHeight())
                        {
                            break;
                        }
                    }
                }

                gr.Dispose();
                // rect.Y now points below the last drawn row, so this counts the header band plus
                // the drawn rows.
                this.CountRowsScreen = (int)(rect.Y / HeightItem);
            }
            catch
            {
            }
            // Cleared even when drawing failed, so only the first pass after it is set measures
            // again.
            this.ReCalculateWidth = false;
            UpdateHScrollBar();
            Refresh();
        }
        /// <summary>
        /// Only the first column with FitWidth is adjusted, and only while widths are being
        /// measured again and that column has no ResizeWidth or FreezeWidth. It shrinks so the
        /// total fits with a 5 px margin. For example, 820 px of columns in an 800 px view shrink
        /// it by 25, and every later nonzero edge moves left by 25.
        /// </summary>
        private void CorrectFitWidth()
        {
            try
            {
                if (!this.ReCalculateWidth)
                {
                    return;
                }
                int fitindex = -1;
                for (int i = 0; i < ColumnCount; i++)
                {
                    if (Columns[i].FitWidth)
                    {
                        fitindex = i;
                        break;
                    }
                }

                if (fitindex < 0)
                {
                    return;
                }
                if (Columns[fitindex].ResizeWidth > 0)
                {
                    return;
                }
                if (Columns[fitindex].FreezeWidth > 0)
                {
                    return;
                }

                var lw = ColumnsX.Last();
                if (lw < this.ActualWidth())
                {
                    return;
                }

                var difw = (int)(lw - this.ActualWidth());
                difw += 5;
                Columns[fitindex].Width -= difw;
                for (int i = fitindex; i < ColumnCount; i++)
                {
                    if (ColumnsX[i + 1] != 0)
                    {
                        ColumnsX[i + 1] -= difw;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Paints one row at rect. j is the row's position in Rows; it gives the number shown in an
        /// index column and decides whether the selection outline is drawn. The text colour is
        /// chosen in the order theme, row, cell, and the link type and a disabled column override
        /// it. The font is DefaultFont unless the row has its own.
        /// </summary>
        private void DrawRow(SKCanvas gr, DataRow row, MyRectF rect, int j)
        {
            try
            {
                var index = hScrollBar != null ? (int)hScrollBar.Value : 0;
                SKPaint rowBGBrush = Setting.BrushNormalBG;
                if (row.BackSolidBrush != null)
                {
                    rowBGBrush = row.BackSolidBrush;
                }
                gr.DrawRect(rect, rowBGBrush);

                float X, Y;
                Y = rect.Y + 4;
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].Visible)
                    {
                        var tempfont = DefaultFont;
                        if (row.Font != null)
                        {
                            tempfont = row.Font;
                        }
                        SKPaint tempcolor = Setting.BrushNormal;
                        if (row.ForeColorBrush != null)
                        {
                            tempcolor = row.ForeColorBrush;
                        }
                        if (row[i].ForeColorBrush != null)
                        {
                            tempcolor = row[i].ForeColorBrush;
                        }

                        if (Columns[i].Type == DataColumnType.DataColumnLink)
                        {
                            // Link columns use a fixed 12-point copy of the chosen typeface and
                            // the link paint; dark links keep the cell colour.
                            tempfont = new SKFont(tempfont.Typeface, 12, 1, 0);
                            tempcolor = Setting.BrushLink;
                        }
                        else if (Columns[i].Type == DataColumnType.DataColumnDarkLink)
                        {
                            tempfont = new SKFont(tempfont.Typeface, 12, 1, 0);
                        }

                        if (!this.Columns[i].Enabled)
                        {
                            tempcolor = Setting.BrushDisable;
                        }

                        X = ColumnsX[i];
                        // xn is the next nonzero entry in ColumnsX, which is this column's right
                        // edge. When there is none, the rest of the row is not drawn.
                        int xn = GetNotHideIndexColumnsX(i, true);
                        if (xn < 0)
                        {
                            return;
                        }
                        if (row[i].BackSolidBrush != null)
                        {
                            gr.DrawRect(new SKRect(this.ColumnsX[i], rect.Y, this.ColumnsX[xn] - this.ColumnsX[i], rect.Height), row[i].BackSolidBrush);
                        }

                        if (Columns[i].Type == DataColumnType.DataColumnIndex && j >= 0)
                        {
                            // Index columns show the 1-based position in Rows, not the stored
                            // value.
                            gr.DrawText((j + 1).ToString(), X + 2 - index, Y + DefaultSizeText.Height, tempfont, tempcolor);
                        }
                        else
                        {
                            string str = $"{row[i].Value}";
                            // The +25 puts the cut-off at Width + 5 once GetOneLineText subtracts
                            // its 20.
                            str = GetOneLineText(tempfont, str, Columns[i].Width + 25, gr);
                            if (row[i].IsBold)
                            {
                                // This changes the paint object itself, which other cells share,
                                // so each cell sets IsStroke again before drawing.
                                tempcolor.IsStroke = true;
                                tempcolor.StrokeWidth = 1;
                            }
                            else
                            {
                                tempcolor.IsStroke = false;
                            }
                            gr.DrawText(str, X + 2 - index, Y + DefaultSizeText.Height, tempfont, tempcolor);
                        }
                        gr.DrawLine(ColumnsX[xn] - 1 - index, rect.Y, this.ColumnsX[xn] - 1 - index, rect.Y + rect.Height, Setting.PenLineRow);
                    }
                }
                gr.DrawLine(rect.X, (float)(rect.Y + rect.Height - 1), (float)(rect.X + rect.Width - 1), (float)(rect.Y + rect.Height - 1), Setting.PenLineRow);

                // Selected rows get a 1 px outline in a fixed blue rather than the SelectedBG
                // colour.
                if (j >= 0 && ListSelectedRows.Contains(j))
                {
                    using var p = new SKPaint()
                    {
                        Color = new SKColor(65, 177, 255),
                        Style = SKPaintStyle.Stroke,
                    };
                    gr.DrawRect(rect.X, rect.Y, rect.Width - 1, rect.Height - 1, p);
                }

            }
            catch
            {
            }
        }
        /// <summary>
        /// Keeps the first non-empty line and adds characters while that text plus " {...}"
        /// measures under tempwidth - 20. It appends " {...}" whenever the result is shorter than
        /// the input. Example: "a" followed by a line break and "b" gives "a {...}", because the
        /// second line is dropped.
        /// </summary>
        private string GetOneLineText(SKFont font, string intext, float tempwidth, SKCanvas gr = null)
        {
            if (intext == null)
            {
                return "";
            }
            if (intext.Length == 0)
            {
                return intext;
            }
            string res = "";

            string tempstr = intext;
            string[] templines = tempstr.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (templines.Length > 0)
            {
                tempstr = templines[0];
            }
            else
            {
                // Reached when the text holds only line-break characters; the result is then just
                // the marker.
                tempstr = tempstr.Split(Environment.NewLine.ToCharArray())[0];
            }

            for (int i = 0; i < tempstr.Length; i++)
            {
                float tempfloat;
                if (gr == null)
                {
                    tempfloat = Extensions.MeasureString($"{res}{tempstr[i]} {{...}}", font).Width;
                }
                else
                {
                    tempfloat = Extensions.MeasureString($"{res}{tempstr[i]} {{...}}", font).Width;
                }
                if (tempfloat >= tempwidth - 20)
                {
                    break;
                }
                res += tempstr[i];
            }
            if (res.Length < intext.Length)
            {
                res += " {...}";
            }
            return res;
        }
        /// <summary>
        /// The measured width is the widest of the header text and every row's one-line text, each
        /// plus 30, with 20 more for bold cells, capped at the view width. It is measured again
        /// only while ReCalculateWidth is set, when there are no rows, or when Width is 0. A
        /// dragged ResizeWidth then replaces it, and FreezeWidth wins over both.
        /// </summary>
        private float CalculateWidth(int icol, SKCanvas gr)
        {
            var tempwidth = Columns[icol].Width;
            if (ReCalculateWidth || RowCount == 0 || tempwidth == 0)
            {
                tempwidth = Extensions.MeasureString(Columns[icol].HeaderText, Columns[icol].Font).Width + 30;
                for (int i = 0; i < RowCount; i++)
                {
                    var tempfont = DefaultFont;
                    if (Rows[i].Font != null)
                    {
                        tempfont = Rows[i].Font;
                    }
                    string tempstr;
                    tempstr = $"{this[icol, i].Value}";
                    tempstr = GetOneLineText(tempfont, tempstr, (int)this.ActualWidth(), gr);
                    float tw = Extensions.MeasureString(tempstr, tempfont).Width + 30 + (this[icol, i].IsBold ? 20 : 0);
                    if (tw > tempwidth)
                    {
                        tempwidth = tw;
                    }
                }
                if (tempwidth > this.ActualWidth())
                {
                    tempwidth = (int)this.ActualWidth();
                }
            }
            if (Columns[icol].ResizeWidth > 0)
            {
                tempwidth = Columns[icol].ResizeWidth;
            }
            if (Columns[icol].FreezeWidth > 0)
            {
                tempwidth = Columns[icol].FreezeWidth;
            }
            return tempwidth;
        }
        /// <summary>
        /// Returns the next or previous index with a nonzero ColumnsX entry, or -1. Since hidden
        /// columns keep 0, this skips them to find a visible boundary.
        /// </summary>
        private int GetNotHideIndexColumnsX(int index, bool toright)
        {
            if (toright)
            {
                for (int i = index + 1; i < ColumnsX.Length; i++)
                {
                    if (ColumnsX[i] != 0)
                    {
                        return i;
                    }
                }
                return -1;
            }
            for (int i = index - 1; i >= 0; i--)
            {
                if (ColumnsX[i] != 0)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Example with a 100 px column and 40 px of header text: left alignment gives 2, centre
        /// gives 30, right gives 54.
        /// </summary>
        private float CalculateCoord(SKCanvas gr, SKFont font, DataColumn dataColumn)
        {
            if (dataColumn.Alignment == PropertyGrid.ContentAlignment.MiddleLeft)
            {
                return 2;
            }
            DiagramDesigner.MySizeF sz = Extensions.MeasureString(dataColumn.HeaderText, font);
            if (dataColumn.Alignment == PropertyGrid.ContentAlignment.MiddleCenter)
            {
                return dataColumn.Width / 2 - (int)sz.Width / 2;
            }
            if (dataColumn.Alignment == PropertyGrid.ContentAlignment.MiddleRight)
            {
                return dataColumn.Width - 6 - (int)sz.Width;
            }
            return 2;
        }
        /// <summary>
        /// During a border drag, the pointer's x movement since the last event is added to the
        /// column width and kept as ResizeWidth, so later width passes keep it. Otherwise the
        /// cursor shows resize over a header border and a hand over a link cell that has a value,
        /// and the cell's ToolTip text opens or closes the popup.
        /// </summary>
        private void ControlDataGrid_MouseMove(object sender, Avalonia.Input.PointerEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            if (RowCount == 0)
            {
                return;
            }
            MyPointF loc = (MyPointF)e.GetPosition(this);
            if (ResizeColumnIndex >= 0)
            {
                hScrollBar?.Focus(NavigationMethod.Unspecified);
                Columns[ResizeColumnIndex].Width += (float)loc.X - MouseDownPoint.X;
                Columns[ResizeColumnIndex].ResizeWidth = Columns[ResizeColumnIndex].Width;
                // Reset to the current point so the next move adds only the new delta.
                MouseDownPoint = loc;
                UpdateOutImage();
                return;
            }
            bool applyenable = false;
            int tyemp = GetIndexRow(loc);
            if (tyemp == -1)
            {
                int tempindex = GetIndexColumnBorder(loc);
                if (tempindex >= 0)
                {
                    if (Columns[tempindex].IsResize)
                    {
                        this.Cursor = new Cursor(StandardCursorType.SizeWestEast);
                        applyenable = true;
                    }
                }
            }
            else if (tyemp >= 0)
            {
                int tempindex = GetIndexColumn(loc);
                if (tempindex >= 0)
                {
                    if (Columns[tempindex].Type == DataColumnType.DataColumnLink || Columns[tempindex].Type == DataColumnType.DataColumnDarkLink)
                    {
                        if (Rows[tyemp][tempindex].Value != null)
                        {
                            this.Cursor = new Cursor(StandardCursorType.Hand);
                            applyenable = true;
                        }
                    }

                    if (!String.IsNullOrEmpty(Rows[tyemp][tempindex].ToolTip))
                    {
                        ShowToolTip(loc, tempindex, tyemp, Rows[tyemp][tempindex].ToolTip ?? "");
                    }
                    else
                    {
                        CloseToolTip();
                    }
                }
            }
            if (!applyenable)
            {
                if (this.Cursor != new Cursor(StandardCursorType.Arrow))
                {
                    this.Cursor = new Cursor(StandardCursorType.Arrow);
                }
            }
        }
        private void CloseToolTip()
        {
            try
            {
                if (ThisPopup != null)
                {
                    if (ThisPopup.IsOpen)
                    {
                        ThisPopup.IsOpen = false;
                        ThisPopup = null;
                    }
                }
                ToolTip = null;
            }
            catch
            {
            }
        }
        Popup ThisPopup;
        /// <summary>
        /// The tag "column,row" keeps one popup open while the pointer stays in the same cell;
        /// moving to another cell closes it and opens a new one. Each popup closes itself three
        /// seconds after it opens.
        /// </summary>
        private void ShowToolTip(MyPointF loc, int column, int row, string text)
        {
            try
            {
                string tag = $"{column},{row}";
                if (ThisPopup != null)
                {
                    if (ThisPopup.IsOpen)
                    {
                        if ($"{ThisPopup.Tag}" != tag)
                        {
                            ThisPopup.IsOpen = false;
                            ThisPopup = null;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                if (text.Length == 0) { return; }


                ThisPopup = new Popup();
                ThisPopup.Tag = tag;
                ThisPopup.PlacementTarget = this;
                ThisPopup.PlacementRect = new Avalonia.Rect(loc.X, loc.Y, 200, 50);
                ThisPopup.Opened += async (object o, EventArgs args) =>
                {
                    var testPopup = o as Popup;
                    await Task.Delay(3000);
                    testPopup.IsOpen = false;
                };

                var bor = new Border();
                bor.BorderBrush = Avalonia.Media.Brushes.Black;
                bor.BorderThickness = new Thickness(1, 1, 1, 1);
                var obj = new TextBlock();
                obj.Padding = new Thickness(3, 3, 3, 3);
                obj.Text = text;
                obj.Background = Setting.MediaBrushWhite;
                obj.Foreground = Setting.MediaBrushBlack;
                obj.FontSize = 12;
                obj.TextWrapping = TextWrapping.Wrap;
                bor.Child = obj;

                ThisPopup.Child = bor;
                ToolTip.Content = ThisPopup;
                ThisPopup.IsOpen = true;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the visible column whose right edge, less the horizontal scroll, lies within 3
        /// px to the left of the point. Example: an edge at 120 with no scroll matches x from 117
        /// to 120.
        /// </summary>
        private int GetIndexColumnBorder(MyPointF point)
        {
            try
            {
                int index = hScrollBar != null ? (int)hScrollBar.Value : 0;
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (this.Columns[i].Visible)
                    {
                        int xn = GetNotHideIndexColumnsX(i, true);
                        if (xn < 0)
                        {
                            break;
                        }
                        if (point.X >= this.ColumnsX[xn] - 3 - index && point.X <= (this.ColumnsX[xn] - index))
                        {
                            return i;
                        }
                    }
                }
            }
            catch
            {
            }
            return -1;
        }
        /// <summary>
        /// Returns the visible column whose interior, 3 px in from each edge, contains the point,
        /// or -1; points on a border belong to no column.
        /// </summary>
        private int GetIndexColumn(MyPointF point)
        {
            try
            {
                int index = hScrollBar != null ? (int)hScrollBar.Value : 0;
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (this.Columns[i].Visible)
                    {
                        int xn = GetNotHideIndexColumnsX(i, true);

                        if (point.X >= this.ColumnsX[i] + 3 - index && point.X <= this.ColumnsX[xn] - 3 - index)
                        {
                            return i;
                        }
                    }
                }
            }
            catch
            {
            }
            return -1;
        }
        /// <summary>
        /// Returns -1 for the header band, -2 above the control or past the last row, and otherwise
        /// an index into Rows shifted by the vertical scroll. Example: HeightItem 20, y 65 and
        /// scroll 10 give band 3, screen row 2 and index 12.
        /// </summary>
        private int GetIndexRow(MyPointF point)
        {
            int irow = (int)(point.Y / HeightItem);
            if (irow < 0)
            {
                return -2;
            }
            irow = irow - 1;
            if (irow < 0)
            {
                return -1;
            }
            irow = irow + (int)vScrollBar.Value;
            if (irow >= Rows.Count)
            {
                return -2;
            }
            return irow;
        }
        /// <summary>
        /// A double-tap on a header border clears both Width and ResizeWidth, so the next
        /// CalculateWidth measures that column again. Elsewhere it raises CellDoubleClick; on a
        /// header cell away from a border, the row passed is -1.
        /// </summary>
        private void ControlDataGrid_MouseDoubleClick(object sender, TappedEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            var loc = e.GetPosition(this);
            // Set before anything else so that the pointer release following the double-tap is
            // skipped.
            IsMouseDoubleClick = true;
            int irow = GetIndexRow(loc);
            int indexcol;
            if (irow == -1)
            {
                indexcol = GetIndexColumnBorder(loc);
                if (indexcol >= 0)
                {
                    Columns[indexcol].ResizeWidth = 0;
                    Columns[indexcol].Width = 0;
                    UpdateOutImage();
                    return;
                }
            }
            indexcol = GetIndexColumn(loc);
            if (irow == -2 || indexcol < 0)
            {
                return;
            }
            CellDoubleClick?.Invoke(this, new DataGridViewCellEventArgs(indexcol, irow));
        }
        /// <summary>
        /// A press outside any row clears the selection, a press on a resizable header border
        /// starts a drag, and a press on a row selects it through CurrentRow.
        /// </summary>
        private void ControlDataGrid_MouseDown(object sender, Avalonia.Input.PointerPressedEventArgs e)
        {
            if (!InitializedSuccess)
            {
                return;
            }
            var loc = e.GetPosition(this);
            int irow = GetIndexRow(loc);
            if (irow == -2)
            {
                ListSelectedRows.Clear();
                CurrentRow = -1;
            }
            else if (irow == -1)
            {
                int indexcol = GetIndexColumnBorder(loc);
                if (indexcol >= 0)
                {
                    if (Columns[indexcol].IsResize)
                    {
                        this.ResizeColumnIndex = indexcol;
                        MouseDownPoint = loc;
                    }
                }
            }
            else
            {
                CurrentRow = irow;
            }
        }
        /// <summary>
        /// Always ends a column drag. CellContentClick is raised only for a data cell; header
        /// clicks just redraw.
        /// </summary>
        private void ControlDataGrid_MouseUp(object sender, Avalonia.Input.PointerReleasedEventArgs e)
        {
            ResizeColumnIndex = -1;
            if (IsMouseDoubleClick)
            {
                IsMouseDoubleClick = false;
                return;
            }
            var loc = e.GetPosition(this);
            ResizeColumnIndex = -1;
            int irow = GetIndexRow(loc);
            int indexcol = GetIndexColumn(loc);
            if (irow == -2 || indexcol < 0)
            {
                return;
            }
            if (irow != -1)
            {
                CellContentClick?.Invoke(this, new NamedDataGridViewCellEventArgs(Columns[indexcol].Name, indexcol, irow));
            }
            UpdateOutImage();
        }
        /// <summary>
        /// Screen rectangle of a cell, shifted by both scroll values and moved down one band for
        /// the header. Example: row 12, scroll 10 and HeightItem 20 give a top of 60. Returns Empty
        /// when the lookup throws.
        /// </summary>
        internal DiagramDesigner.MyRectF CalculateRectCell(DataCell cell)
        {
            try
            {
                int Ytop = (cell.RowIndex - (int)vScrollBar.Value) * HeightItem;
                int xn = GetNotHideIndexColumnsX(cell.ColumnIndex, true);
                return new MyRectF(ColumnsX[cell.ColumnIndex] - (int)hScrollBar.Value,
                    Ytop + HeightItem,
                    ColumnsX[xn] - ColumnsX[cell.ColumnIndex],
                    HeightItem
                );
            }
            catch
            {
                return MyRectF.Empty;
            }
        }
        /// <summary>
        /// Forces widths to be measured again and reapplies the filters. Unless onlyupdate is set,
        /// it also jumps to the last scroll position and redraws.
        /// </summary>
        public void ScrollBottom(bool onlyupdate = false)
        {
            this.ReCalculateWidth = true;
            UpdateData();
            if (!onlyupdate)
            {
                vScrollBar.Value = vScrollBar.Maximum;
                UpdateOutImage();
            }
        }
    }
}
