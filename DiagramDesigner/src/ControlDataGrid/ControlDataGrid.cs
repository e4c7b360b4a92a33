/*
 * Defines the grid's data model and look: cells with optional colours and a tooltip, per-column
 * filters, column settings, the list of column types and two theme colour sets. DataColumn.Font
 * starts from the shared _defaultFont. A theme subclass assigns its colours and then calls
 * Initialize, which turns them into SkiaSharp paints and Avalonia brushes. The two events are
 * raised by the grid's pointer handlers.
 */
using Avalonia.Controls;
using DiagramDesigner;
using SkiaSharp;
using System;
using System.Collections.Generic;


namespace ControlDataGrid
{
    public partial class ControlDataGrid : UserControl
    {
        // Events
        public event EventHandler<NamedDataGridViewCellEventArgs> CellContentClick;
        /// <summary>
        /// Raised on a double-tap with the column and row; the row is -1 for a header cell.
        /// </summary>
        public event EventHandler<DataGridViewCellEventArgs> CellDoubleClick;

        /// <summary>
        /// One table cell. DrawRow prefers the cell's ForeColorBrush over the row's, and fills
        /// BackSolidBrush over the row background.
        /// </summary>
        public class DataCell
        {
            public SKPaint BackSolidBrush;
            public SKPaint ForeColorBrush;
            public object Value { get; set; }
            public string ToolTip { get; set; }
            /// <summary>
            /// Transparent clears the paint so that the row or theme background shows through.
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
            public bool IsBold { get; set; }
            public bool IsUnderline { get; set; }
            public int ColumnIndex = -1;
            public int RowIndex = -1;
            public List<object> Items = new List<object>();

            private SKColor _BackColor = SKColors.Transparent;
            private SKColor _ForeColor = SKColors.Transparent;
        }
        public class ColumnFilter
        {
            public string Text { get; set; } = "";
            /// <summary>
            /// Содержит
            /// </summary>
            public bool Contains { get; set; } = true;
            public bool IgnoreCase { get; set; } = true;
            public bool IsEmptySuccess { get; set; } = true;

            /// <summary>
            /// Returns true when Text is empty, for any non-string column, and for an empty value
            /// while IsEmptySuccess is set. Otherwise it compares the value's text form,
            /// lower-cased when IgnoreCase: by substring when Contains is set, by equality
            /// otherwise. Example: Text "ab" matches "CAB" with the defaults, but not with Contains
            /// off.
            /// </summary>
            internal bool Success(object value, DataColumnType type)
            {
                if (String.IsNullOrEmpty(Text))
                {
                    return true;
                }
                if (type == DataColumnType.DataColumnString)
                {
                    string tvalue = $"{value}";
                    string ttext = Text;
                    if (IsEmptySuccess && String.IsNullOrEmpty(tvalue))
                    {
                        return true;
                    }
                    if (IgnoreCase)
                    {
                        tvalue = tvalue.ToLower();
                    }
                    if (IgnoreCase)
                    {
                        ttext = ttext.ToLower();
                    }
                    if (Contains)
                    {
                        return tvalue.Contains(ttext);
                    }
                    else
                    {
                        return tvalue == ttext;
                    }

                }
                return true;
            }
        }
        public class DataColumn
        {
            public string HeaderText { get; set; } = "";
            public bool Visible { get; set; } = true;
            public bool Enabled { get; set; } = true;
            public DataColumnType Type { get; set; } = DataColumnType.DataColumnString;
            public PropertyGrid.ContentAlignment Alignment { get; set; } = PropertyGrid.ContentAlignment.MiddleLeft;
            public string Name { get; set; } = "";
            /// <summary>
            /// When false, no border drag starts and no resize cursor shows; a double-tap on the
            /// border still resets the width.
            /// </summary>
            public bool IsResize { get; set; } = true;
            public int Index { get; set; } = -1;
            /// <summary>
            /// Recomputed by CalculateWidth on each frame; a value of 0 forces a new measurement.
            /// </summary>
            public float Width { get; set; }
            /// <summary>
            /// When above 0, fixes the width, overrides a dragged width and stops CorrectFitWidth
            /// for this column.
            /// </summary>
            public float FreezeWidth { get; set; }
            /// <summary>
            /// Атрибут, полученный в процессе ресайза, всегда исчезает после рестарта
            /// </summary>
            internal float ResizeWidth;
            public SKFont Font { get; set; } = _defaultFont;
            public ColumnFilter Filter { get; set; }
            /// <summary>
            /// Подстраивать авто ширину
            /// </summary>
            public bool FitWidth { get; set; }
        }
        /// <summary>
        /// Index draws the row's 1-based position, Link and DarkLink get a 12-point font and a hand
        /// cursor, and only String columns are filtered.
        /// </summary>
        public enum DataColumnType
        {
            DataColumnIndex,
            DataColumnString,
            DataColumnInt,
            DataColumnFloat,
            DataColumnLink,
            DataColumnDarkLink,
            DataColumnDateTime,
        }
        /// <summary>
        /// Typeface that the font manager picks for the character 'М', at size 12; shared by
        /// DefaultFont and by every column that keeps its default font.
        /// </summary>
        public static SKFont _defaultFont = new SKFont(SKFontManager.Default.MatchCharacter('М'), 12);

        public class SettingStructLight : SettingStruct
        {
            public SettingStructLight()
            {
                Normal = SKColors.Black;
                NormalLink = SKColors.Blue;
                NormalDarkLink = SKColors.Black;
                NormalDisable = SKColors.LightGray;
                NormalBG = SKColors.White;
                SelectedBG = SKColors.LightBlue;
                LineRow = new SKColor(224, 224, 224);
                Initialize();
            }
        }
        public class SettingStructDark : SettingStruct
        {
            public SettingStructDark()
            {
                Normal = new SKColor(218, 218, 218);
                NormalLink = SKColors.Blue;
                NormalDarkLink = new SKColor(218, 218, 218);
                NormalDisable = SKColors.LightGray;
                NormalBG = new SKColor(37, 37, 37);
                SelectedBG = SKColors.LightBlue;
                LineRow = new SKColor(69, 69, 69);
                Initialize();
            }
        }
        /// <summary>
        /// Initialize must be called after the colour fields are set, since each paint copies the
        /// colour at that moment.
        /// </summary>
        public class SettingStruct
        {
            public SKColor Normal = SKColors.Black;
            public SKColor NormalLink = SKColors.Blue;
            public SKColor NormalDarkLink = SKColors.Black;
            public SKColor NormalDisable = SKColors.LightGray;
            public SKColor NormalBG = SKColors.White;
            public SKColor SelectedBG = SKColors.LightBlue;
            public SKColor LineRow = new SKColor(224, 224, 224);
            public SKPaint BrushNormal;
            public SKPaint BrushColumn;
            public SKPaint BrushColumnBG;
            public SKPaint BrushLink;
            public SKPaint BrushDarkLink;
            public SKPaint BrushDisable;
            public SKPaint BrushNormalBG;
            public SKPaint BrushSelectedBG;
            public Avalonia.Media.Brush MediaBrushWhite;
            public Avalonia.Media.Brush MediaBrushBlack;
            public SKPaint PenLine;
            public SKPaint PenLineColumn;
            public SKPaint PenLineRow;
            public SKPaint BrushGray;
            public void Initialize()
            {
                BrushNormal = new SKPaint() { Color = Normal };
                BrushColumn = new SKPaint() { Color = Normal };
                BrushColumnBG = new SKPaint() { Color = NormalBG };

                BrushLink = new SKPaint() { Color = NormalLink };
                BrushDarkLink = new SKPaint() { Color = NormalDarkLink };
                BrushDisable = new SKPaint() { Color = NormalDisable };
                BrushNormalBG = new SKPaint() { Color = NormalBG };
                BrushSelectedBG = new SKPaint() { Color = SelectedBG };

                PenLine = new SKPaint() { Color = SKColors.LightGray, StrokeWidth = 1 };
                PenLine.Style = SKPaintStyle.Stroke;
                PenLine.StrokeCap = SKStrokeCap.Butt;
                // A dash pattern of 1 on and 1 off makes the column and row separators dotted.
                PenLine.PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20);
                PenLineColumn = new SKPaint() { Color = SKColors.LightGray, StrokeWidth = 2 };
                PenLineRow = new SKPaint() { Color = LineRow, StrokeWidth = 1 };
                PenLineRow.Style = SKPaintStyle.Stroke;
                PenLineRow.StrokeCap = SKStrokeCap.Butt;
                PenLineRow.PathEffect = SKPathEffect.CreateDash(new float[] { 1, 1 }, 20);
                // These carry NormalBG and Normal, so in the dark set they are the dark background
                // and the light text colour.
                MediaBrushWhite = new Avalonia.Media.SolidColorBrush() { Color = NormalBG.ToColor() };
                MediaBrushBlack = new Avalonia.Media.SolidColorBrush() { Color = Normal.ToColor() };
                BrushGray = new SKPaint() { Color = SKColors.Gray };
            }
        }
    }
}
