/*
 * A detected table area with the x of its column lines and the y of its row lines, for checking
 * whether a point lies near one of them.
 */
using System.Drawing;

namespace OCRModules;


public class TableDetectAreaItem
{
    public Rectangle Rect { get; set; } = Rectangle.Empty;
    public List<int> ColumnsX { get; set; } = [];
    public List<int> RowsY { get; set; } = [];

    /// <summary>
    /// True when p is inside Rect and strictly closer than offset to some column x; with no
    /// columns, being inside Rect is enough. RowContains does the same on y.
    /// </summary>
    public bool ColumnContains(Point p, int offset)
    {
        var r = Rect.Contains(p);
        if (!r)
        {
            return false;
        }
        if (ColumnsX.Count == 0)
        {
            return r;
        }
        foreach (var item in ColumnsX)
        {
            if (Math.Abs(item - p.X) < offset)
            {
                return true;
            }
        }
        return false;
    }

    public bool RowContains(Point p, int offset)
    {
        var r = Rect.Contains(p);
        if (!r)
        {
            return false;
        }
        if (RowsY.Count == 0)
        {
            return r;
        }
        foreach (var item in RowsY)
        {
            if (Math.Abs(item - p.Y) < offset)
            {
                return true;
            }
        }
        return false;
    }
}
