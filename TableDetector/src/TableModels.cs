/*
 * Record types for table geometry: integer-sized table, row and cell boxes, a detection result in
 * rectangles, and Box, a region held by its double edges. Row groups boxes into one line and fixes
 * its extent when built.
 */
namespace TableDetector;

internal sealed record TableBox(
    int X,
    int Y,
    int Width,
    int Height,
    List<RowBox> Rows,
    List<CellBox> Columns,
    List<CellBox>? Cells = null);

internal sealed record RowBox(
    int X,
    int Y,
    int Width,
    int Height,
    List<CellBox>? Cells = null);

internal sealed record CellBox(
    int X,
    int Y,
    int Width,
    int Height);

internal sealed record TableDetection(
    Rectangle Bounds,
    List<Rectangle> Rows,
    List<Rectangle> Columns,
    List<Rectangle> Cells);

internal sealed record Box(
    double Left,
    double Top,
    double Right,
    double Bottom,
    int? Type)
{
    public double Width => Right - Left;
    public double Height => Bottom - Top;
    public double CenterY => (Top + Bottom) / 2.0;
    /// <summary>
    /// The whole-pixel rectangle that covers the box: edges are rounded outwards.
    /// </summary>
    public Rectangle Rect => Rectangle.FromLTRB((int)Math.Floor(Left), (int)Math.Floor(Top), (int)Math.Ceiling(Right), (int)Math.Ceiling(Bottom));
}

/// <summary>
/// As a record struct, two anchors with the same side and index are equal, so the Anchors set keeps
/// each pair once.
/// </summary>
internal readonly record struct Anchor(string Side, int ClusterIndex);

internal sealed class Row
{
    /// <summary>
    /// Needs at least one box, since Min, Max and Average throw on an empty list.
    /// </summary>
    public Row(List<Box> boxes)
    {
        Boxes = [.. boxes.OrderBy(b => b.Left)];
        Top = Boxes.Min(b => b.Top);
        Bottom = Boxes.Max(b => b.Bottom);
        Left = Boxes.Min(b => b.Left);
        Right = Boxes.Max(b => b.Right);
        // The mean of the box centres, not the midpoint of Top and Bottom: boxes spanning 0–10 and
        // 0–30 give 10, not 15.
        CenterY = Boxes.Average(b => b.CenterY);
    }

    public List<Box> Boxes { get; }
    public double Top { get; }
    public double Bottom { get; }
    public double Left { get; }
    public double Right { get; }
    public double CenterY { get; }
    public double Width => Right - Left;
    public HashSet<Anchor> Anchors { get; } = [];
}
