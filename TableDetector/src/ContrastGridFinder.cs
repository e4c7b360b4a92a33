/*
 * Finds ruled tables in a bitmap by looking for thin lines that are brighter or darker than the
 * pixels two steps away on both sides. Find turns the image into a grey luminance buffer, scans it
 * row by row and column by column for runs of line pixels, and merges near-duplicate runs.
 * BuildTables groups vertical runs that share a top and bottom into bands and takes their
 * positions as column edges. It then takes horizontal runs that span those columns as row edges
 * and returns each large enough grid with its bounds and ascending edge lists. If either direction
 * yields more than MaxSegments merged runs, no grids are returned.
 */
namespace TableDetector;

/// <summary>
/// RowEdges are y coordinates and ColumnEdges are x coordinates, both ascending; Bounds runs from
/// the first to the last edge of each.
/// </summary>
internal sealed record ContrastGrid(Rectangle Bounds, List<int> RowEdges, List<int> ColumnEdges);

internal static class ContrastGridFinder
{
    /// <summary>
    /// Distance to the two neighbours compared with the centre pixel; also the margin skipped at
    /// the image borders so those neighbour indices stay in range.
    /// </summary>
    private const int Offset = 2;
    private const int MinDelta = 14;
    /// <summary>
    /// Gaps of up to three non-line pixels inside a run are bridged: with end at 10, pixels 11 to
    /// 13 keep the run open, and an unmarked pixel 14 closes it.
    /// </summary>
    private const int MaxGap = 3;
    private const int MinHorizontalRun = 80;
    private const int MinVerticalRun = 24;
    private const int ExtentTolerance = 10;
    private const int MaxSegments = 2500;

    public static List<ContrastGrid> Find(Bitmap bitmap)
    {
        var width = bitmap.Width;
        var height = bitmap.Height;
        if (width < 120 || height < 60) return [];

        var luminance = new byte[width * height];
        for (var y = 0; y < height; y++)
        for (var x = 0; x < width; x++)
        {
            var pixel = bitmap.GetPixel(x, y);
            // Integer Rec. 601 luma weights summing to 1000, so white gives 255 and the result
            // always fits in a byte.
            luminance[y * width + x] = (byte)((((pixel.R * 299) + (pixel.G * 587)) + (pixel.B * 114)) / 1000);
        }

        var horizontal = MergeNeighbours(FindRuns(luminance, width, height, horizontal: true));
        var vertical = MergeNeighbours(FindRuns(luminance, width, height, horizontal: false));
        return horizontal.Count > MaxSegments || vertical.Count > MaxSegments ? [] : BuildTables(horizontal, vertical);
    }

    /// <summary>
    /// True when the centre is darker or brighter than both neighbours by MinDelta; before 200,
    /// centre 180, after 195 gives differences 20 and 15, a dark line.
    /// </summary>
    private static bool IsLine(int center, int before, int after) =>
        ((before - center >= MinDelta) && (after - center >= MinDelta))
        || (((center - before) >= MinDelta) && ((center - after) >= MinDelta));

    private static List<Segment> FindRuns(byte[] luminance, int width, int height, bool horizontal)
    {
        var result = new List<Segment>();
        var positionLimit = horizontal ? height : width;
        var axisLimit = horizontal ? width : height;
        var minRun = horizontal ? MinHorizontalRun : MinVerticalRun;
        for (var position = Offset; position < positionLimit - Offset; position++)
        {
            int? start = null; var end = -1;
            // Runs one step past the last pixel, where isLine stays false, so a run still open at
            // the edge is flushed.
            for (var axis = 0; axis <= axisLimit; axis++)
            {
                var isLine = false;
                if (axis < axisLimit)
                {
                    int center, before, after;
                    if (horizontal)
                    {
                        center = luminance[position * width + axis];
                        before = luminance[(position - Offset) * width + axis];
                        after = luminance[(position + Offset) * width + axis];
                    }
                    else
                    {
                        center = luminance[axis * width + position];
                        before = luminance[axis * width + position - Offset];
                        after = luminance[axis * width + position + Offset];
                    }
                    isLine = IsLine(center, before, after);
                }
                if (isLine)
                {
                    start ??= axis; end = axis;
                }
                else if (start != null && (axis - end > MaxGap || axis == axisLimit))
                {
                    // Length counts end inclusively, while the stored End is exclusive: pixels 10
                    // to 89 make 80, just meeting MinHorizontalRun, and are stored as Start 10,
                    // End 90.
                    if (end - start.Value + 1 >= minRun) result.Add(new Segment(position, start.Value, end + 1));
                    start = null;
                }
            }
        }
        return result;
    }

    private static List<Segment> MergeNeighbours(List<Segment> segments)
    {
        var result = new List<Segment>();
        // Each segment folds into the first kept one within 2 pixels of position and overlapping
        // at least 60% of the shorter; (100,0,100) and (101,10,90) overlap by 80 of a required 48
        // and merge into (100,0,100).
        foreach (var segment in segments.OrderBy(s => s.Position).ThenBy(s => s.Start))
        {
            var index = result.FindIndex(existing => Math.Abs(segment.Position - existing.Position) <= 2
                && Overlap(existing, segment) >= 0.6 * Math.Min(existing.Length, segment.Length));
            if (index < 0) result.Add(segment);
            else result[index] = new Segment((result[index].Position + segment.Position) / 2,
                Math.Min(result[index].Start, segment.Start), Math.Max(result[index].End, segment.End));
        }
        return result;
    }

    private static int Overlap(Segment a, Segment b) => Math.Max(0, Math.Min(a.End, b.End) - Math.Max(a.Start, b.Start));

    private static List<ContrastGrid> BuildTables(List<Segment> horizontal, List<Segment> vertical)
    {
        var bands = new List<List<Segment>>();
        // A band's membership is tested against its first segment only, so the band's extent does
        // not drift as segments join.
        foreach (var segment in vertical.OrderBy(s => s.Start).ThenBy(s => s.Position))
        {
            var band = bands.FirstOrDefault(existing =>
                Math.Abs(existing[0].Start - segment.Start) <= ExtentTolerance &&
                Math.Abs(existing[0].End - segment.End) <= ExtentTolerance);
            if (band == null) bands.Add([segment]);
            else band.Add(segment);
        }

        var tables = new List<ContrastGrid>();
        foreach (var band in bands)
        {
            // At least three separate vertical edges, meaning two columns, are needed for a table.
            var columns = MergeEdges(band.Select(s => s.Position), 8);
            if (columns.Count < 3) continue;
            var top = Median(band.Select(s => s.Start)); var bottom = Median(band.Select(s => s.End));
            var left = columns[0]; var right = columns[^1]; var span = right - left;
            var lines = horizontal.Where(line => line.Position >= top - 4 && line.Position <= bottom + 4 &&
                Overlap(line, new Segment(0, left - 6, right + 6)) >= 0.75 * span).ToList();
            if (lines.Count < 3) continue;
            // Top and bottom are added so the outer border counts as a row even when it was not
            // found as a horizontal line.
            var rows = MergeEdges(lines.Select(s => s.Position).Append(top).Append(bottom), 6);
            if (rows.Count < 3) continue;

            var lineLeft = Median(lines.Select(s => s.Start));
            var lineRight = Median(lines.Select(s => s.End));
            // Vertical lines from other bands that lie within the rows' extent and span the band's
            // height become extra column edges.
            var verticalLines = vertical.Where(line => line.Position >= lineLeft - 6 && line.Position <= lineRight + 6 &&
                line.Start <= top + ExtentTolerance && line.End >= bottom - ExtentTolerance).Select(line => line.Position);
            columns = MergeEdges(columns.Concat(verticalLines), 8);
            // The rows' median ends become outer columns only when more than 6 pixels and less
            // than a quarter span beyond the current ones; with span 400 and column 50, a lineLeft
            // of 20 is inserted.
            var edgeLimit = (int)(0.25 * span);
            if (lineLeft < columns[0] - 6 && lineLeft > columns[0] - edgeLimit) columns.Insert(0, lineLeft);
            if (lineRight > columns[^1] + 6 && lineRight < columns[^1] + edgeLimit) columns.Add(lineRight);

            var bounds = Rectangle.FromLTRB(columns[0], rows[0], columns[^1], rows[^1]);
            if (bounds.Width >= 140 && bounds.Height >= 50) tables.Add(new ContrastGrid(bounds, rows, columns));
        }
        return tables;
    }

    private static List<int> MergeEdges(IEnumerable<int> edges, int minGap)
    {
        var result = new List<int>();
        foreach (var edge in edges.Distinct().OrderBy(e => e))
        {
            // Sorted distinct edges closer than minGap to the last kept one are averaged into it;
            // with minGap 8, 100, 104 and 120 give 102 and 120.
            if (result.Count == 0 || edge - result[^1] >= minGap) result.Add(edge);
            else result[^1] = (result[^1] + edge) / 2;
        }
        return result;
    }

    /// <summary>
    /// For even counts this picks the upper of the two middle values: 10, 12, 14, 16 gives 14.
    /// </summary>
    private static int Median(IEnumerable<int> values) { var ordered = values.OrderBy(v => v).ToList(); return ordered[ordered.Count / 2]; }
    /// <summary>
    /// Position is the y of a horizontal run or the x of a vertical one; Start and End lie along
    /// the run, End exclusive.
    /// </summary>
    private readonly record struct Segment(int Position, int Start, int End) { public int Length => End - Start; }
}
