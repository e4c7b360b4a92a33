using SkiaSharp;
using System.Drawing;

namespace OCRModules
{
    /// <summary>
    /// Outcome of one OCR call: nothing recognised yet, recognised, or failed.
    /// </summary>
    public enum OCRStatus
    {
        Empty,
        Success,
        Error
    }

    /// <summary>
    /// Quarter turns clockwise; the FlipNone names are the same turns without a mirror.
    /// </summary>
    public enum RotateType
    {
        Rotate90CW = 90,
        Rotate180CW = 180,
        Rotate270CW = 270,
        Rotate90FlipNone = Rotate90CW,
        Rotate180FlipNone = Rotate180CW,
        Rotate270FlipNone = Rotate270CW
    }

    /// <summary>
    /// Segment from P1 to P2 in image pixels: a table's row or column line.
    /// </summary>
    public class Line
    {
        public Point P1 { get; set; }
        public Point P2 { get; set; }

        public Line()
        {
        }

        public Line(Point p1, Point p2)
        {
            P1 = p1;
            P2 = p2;
        }
    }

    /// <summary>
    /// A point as a vector of doubles, for centroids and scaling polygons about their centre.
    /// </summary>
    public struct Coordinates
    {
        public double X;
        public double Y;

        public Coordinates(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static Coordinates Zero => new Coordinates(0, 0);

        public double Length => Math.Sqrt(X * X + Y * Y);

        /// <summary>
        /// The same direction with the given length (zero stays zero).
        /// </summary>
        public Coordinates Normalize(double length)
        {
            double l = Length;
            return l == 0 ? Zero : new Coordinates(X * length / l, Y * length / l);
        }

        /// <summary>
        /// The z component of the cross product.
        /// </summary>
        public double Cross(Coordinates other) => X * other.Y - Y * other.X;

        public static Coordinates operator +(Coordinates a, Coordinates b) => new Coordinates(a.X + b.X, a.Y + b.Y);
        public static Coordinates operator -(Coordinates a, Coordinates b) => new Coordinates(a.X - b.X, a.Y - b.Y);
        public static Coordinates operator *(Coordinates a, double k) => new Coordinates(a.X * k, a.Y * k);
        public static Coordinates operator /(Coordinates a, double k) => new Coordinates(a.X / k, a.Y / k);
        public static explicit operator Coordinates(Point p) => new Coordinates(p.X, p.Y);
        public static explicit operator Point(Coordinates c) => new Point((int)Math.Round(c.X), (int)Math.Round(c.Y));
    }

    /// <summary>
    /// A stamp found on a page, in that page's image pixels.
    /// </summary>
    public class StampItem
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int PageIndex { get; set; }
    }

    /// <summary>
    /// Where an attribute's value was read on the page and how sure the OCR was.
    /// </summary>
    public class InfoAttribute
    {
        public Rectangle Rect { get; set; }
        public double Confidence { get; set; }
    }

    /// <summary>
    /// Kinds of anchor: Default is a normal anchor; LastPage (also written last_page) is looked
    /// for on the last page only; an Optional anchor may be missing.
    /// </summary>
    public enum AnchorModeEnum
    {
        Normal,
        Optional,
        LastPage,
        Default = Normal,
        last_page = LastPage
    }

    public enum ValueCheckingModeEnum
    {
        Default,
        EveryWordContains,
        RemoveNonWordSymbols
    }

    public enum LineBoundEnum
    {
        None,
        Up,
        Down,
        UpDown
    }

    public enum AttributeModeEnum
    {
        Default,
        First,
        Append,
        Overwrite,
        FullTextPage
    }

    public enum DataTypeEnum
    {
        Chars,
        Int,
        Float,
        DateTime,
        Regex,
        Barcode,
        QRCode,
        CheckBoxes,
        CountColorHSV,
        Csv,
        FormField
    }

    public enum BindingEnum
    {
        None,
        Left,
        Right,
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        CenterHorizontal,
        CenterVertical,
        LeftArea,
        RightArea,
        TopArea,
        BottomArea,
        FullArea
    }

    public enum BindingPointEnum
    {
        None,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        LeftEdge,
        RightEdge,
        TopEdge,
        BottomEdge
    }

    public enum BindingForRowsEnum
    {
        Center,
        Top,
        Bottom
    }
}
