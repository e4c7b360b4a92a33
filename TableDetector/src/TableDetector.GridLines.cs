/*
 * Finds table grid lines in a bitmap by colour and turns table detections into rows, columns and
 * cells. DetectGridLines scans one axis, counting matching pixels across each coordinate and
 * reducing runs of dark coordinates to single positions. Detections are merged when they overlap
 * heavily, split at narrow gap columns that no box crosses, and extended one row band at a time up
 * and down while boxes support each new band. NormalizeTableDetection rebuilds rows and columns
 * from their merged edges and forms cells as every row crossed with every column. Median and
 * BuildRectanglesFromEdges are shared helpers for these steps.
 */
using System.Drawing;
using System.Text.Json;

namespace TableDetector;

internal static partial class TableDetector
{
    // Detects grid lines along one axis inside the table candidate bounds.
    private static List<int> DetectGridLines(Bitmap bitmap, Rectangle bounds, bool vertical)
    {
        // The cross range is the set of candidate line positions and the line range is what each
        // candidate is scored over, both clamped to the bitmap.
        int crossStart = vertical ? Math.Max(0, bounds.Left) : Math.Max(0, bounds.Top);
        int crossEnd = vertical ? Math.Min(bitmap.Width - 1, bounds.Right) : Math.Min(bitmap.Height - 1, bounds.Bottom);
        int lineStart = vertical ? Math.Max(0, bounds.Top) : Math.Max(0, bounds.Left);
        // For vertical lines only the first 35 pixel rows from the top of the bounds are scored,
        // so a vertical line must show up in the header band.
        int lineEnd = vertical ? Math.Min(bitmap.Height - 1, bounds.Top + 34) : Math.Min(bitmap.Width - 1, bounds.Right);
        // For a full 35-row vertical scan the 0.55 ratio needs at least 20 matching pixels, since
        // 0.55 * 35 is 19.25.
        int span = Math.Max(1, lineEnd - lineStart + 1);
        double minDarkRatio = vertical ? 0.55 : 0.42;

        var lines = new List<int>();
        bool inLine = false;
        int lineStartCoordinate = 0;
        int lastLineCoordinate = 0;

        for (int coordinate = crossStart; coordinate <= crossEnd; coordinate++)
        {
            int darkCount = 0;
            for (int position = lineStart; position <= lineEnd; position++)
            {
                Color color = vertical ? bitmap.GetPixel(coordinate, position) : bitmap.GetPixel(position, coordinate);
                if (vertical ? IsHeaderSeparatorPixel(color) : IsGridPixel(color))
                {
                    darkCount++;
                }
            }

            bool isDarkLine = (double)darkCount / span >= minDarkRatio;
            if (isDarkLine && !inLine)
            {
                inLine = true;
                lineStartCoordinate = coordinate;
                lastLineCoordinate = coordinate;
            }
            else if (isDarkLine)
            {
                lastLineCoordinate = coordinate;
            }
            else if (inLine)
            {
                lines.Add((lineStartCoordinate + lastLineCoordinate) / 2);
                inLine = false;
            }
        }

        // Closes a run that is still open at the last coordinate, which a non-dark coordinate
        // would otherwise have closed.
        if (inLine)
        {
            lines.Add((lineStartCoordinate + lastLineCoordinate) / 2);
        }

        // The range ends are always added as lines, so the result has at least one entry and
        // normally both edges.
        lines.Add(crossStart);
        lines.Add(crossEnd);
        List<int> distinctLines = lines.Distinct().OrderBy(coordinate => coordinate).ToList();
        var mergedLines = new List<int>();
        foreach (int line in distinctLines)
        {
            // Each line is compared with the last kept line, not the previous input, so 0, 4, 50,
            // 53, 200 becomes 0, 50, 200.
            if (mergedLines.Count == 0 || line - mergedLines[^1] >= 6)
            {
                mergedLines.Add(line);
            }
        }

        return mergedLines;
    }

    private static bool IsGridPixel(Color pixel)
    {
        return IsStrictGridPixel(pixel);
    }

    // Real printed table gridlines are dark-to-mid neutral strokes.
    private static bool IsStrictGridPixel(Color pixel)
    {
        int max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        int min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        // Pixels pass when near grey within the 115 to 235 band, near black at or below 90, or in
        // the orange range with high red and green and low blue.
        bool neutralDark = max - min <= 10 && pixel.R >= 115 && pixel.R <= 235;
        bool blackLine = max - min <= 24 && max <= 90;
        bool orangeHeaderLine = pixel.R >= 220 && pixel.G >= 190 && pixel.B <= 150;
        return neutralDark || blackLine || orangeHeaderLine;
    }

    private static bool IsUiGridPixel(Color pixel)
    {
        int max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        int min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        bool lightGray = max - min <= 16 && pixel.R >= 218 && pixel.R <= 248;
        bool warmGray = pixel.B >= 185 && pixel.G >= 175 && pixel.R >= 145 && pixel.B - pixel.R <= 70 && max - min <= 75;
        return lightGray || warmGray;
    }

    private static bool IsHeaderSeparatorPixel(Color pixel)
    {
        int max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        int min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        // Accepts only near-grey pixels whose red value lies between 185 and 220, which is the
        // test DetectGridLines uses for vertical lines.
        return max - min <= 8 && pixel.R >= 185 && pixel.R <= 220;
    }

    private readonly record struct LineSpan(int Position, int Start, int End);

    /// <summary>
    /// Each table is compared with the already merged list in order and folds into the first entry
    /// it qualifies for, so a table joins at most one entry and merged entries are not compared
    /// with each other again.
    /// </summary>
    private static List<TableDetection> MergeCloseTables(List<TableDetection> tables, int tolerance)
    {
        var merged = new List<TableDetection>();
        foreach (TableDetection table in tables)
        {
            bool mergedIntoExisting = false;
            for (int i = 0; i < merged.Count; i++)
            {
                // The inflate only lets the pair through to the overlap test; a pair that merely
                // lies within tolerance has zero intersection and is skipped by the next check.
                if (!Rectangle.Inflate(merged[i].Bounds, tolerance, tolerance).IntersectsWith(table.Bounds))
                {
                    continue;
                }

                Rectangle intersection = Rectangle.Intersect(merged[i].Bounds, table.Bounds);
                int intersectionArea = intersection.Width * intersection.Height;
                int smallestArea = Math.Min(merged[i].Bounds.Width * merged[i].Bounds.Height, table.Bounds.Width * table.Bounds.Height);
                // Overlap is measured against the smaller area, so a 100x80 table inside a 100x100
                // one scores 1.0, while zero-area bounds never merge.
                if (smallestArea <= 0 || (double)intersectionArea / smallestArea < 0.45)
                {
                    continue;
                }

                int existingArea = merged[i].Bounds.Width * merged[i].Bounds.Height;
                int newArea = table.Bounds.Width * table.Bounds.Height;
                double widthSimilarity = (double)Math.Min(merged[i].Bounds.Width, table.Bounds.Width) / Math.Max(merged[i].Bounds.Width, table.Bounds.Width);
                Rectangle mergedBounds;
                // When overlap reaches 0.75 and widths are within 72 percent of each other, one
                // box is kept rather than unioned: the one with more rows if the row counts differ
                // by three or more, else the smaller one.
                if ((double)intersectionArea / smallestArea >= 0.75 && widthSimilarity >= 0.72)
                {
                    if (Math.Abs(merged[i].Rows.Count - table.Rows.Count) >= 3)
                    {
                        mergedBounds = merged[i].Rows.Count == table.Rows.Count
                            ? merged[i].Bounds.Height >= table.Bounds.Height ? merged[i].Bounds : table.Bounds
                            : merged[i].Rows.Count >= table.Rows.Count ? merged[i].Bounds : table.Bounds;
                    }
                    else
                    {
                        mergedBounds = existingArea <= newArea ? merged[i].Bounds : table.Bounds;
                    }
                }
                else
                {
                    mergedBounds = Rectangle.Union(merged[i].Bounds, table.Bounds);
                }

                // Rows, columns and cells from both detections are pooled and clipped to the
                // chosen bounds, so parts outside a kept box are cut back or dropped.
                merged[i] = new TableDetection(
                    mergedBounds,
                    ClipRectangles(merged[i].Rows.Concat(table.Rows), mergedBounds),
                    ClipRectangles(merged[i].Columns.Concat(table.Columns), mergedBounds),
                    ClipRectangles(merged[i].Cells.Concat(table.Cells), mergedBounds));
                mergedIntoExisting = true;
                break;
            }

            if (!mergedIntoExisting)
            {
                merged.Add(table);
            }
        }

        return merged;
    }

    private static List<Rectangle> ClipRectangles(IEnumerable<Rectangle> rectangles, Rectangle bounds)
    {
        // Pieces narrower or shorter than 2 pixels after clipping are removed, as are exact
        // duplicates.
        return rectangles
            .Select(rect => Rectangle.Intersect(rect, bounds))
            .Where(rect => rect.Width >= 2 && rect.Height >= 2)
            .Distinct()
            .ToList();
    }

    private static TableDetection NormalizeTableDetection(TableDetection table)
    {
        List<int> rowEdges = table.Rows.Count >= 1
            ? MergeCloseEdges(
                table.Rows.SelectMany(row => new[] { row.Top, row.Bottom })
                    .Append(table.Bounds.Top)
                    .Append(table.Bounds.Bottom)
                    .ToList(),
                tolerance: 6)
            : [table.Bounds.Top, table.Bounds.Bottom];
        // Edges are rebuilt here from the detected rows and columns plus the table bounds, with
        // column tolerance scaling as width / 120 above a floor of 8, so a 1200-pixel table uses
        // 10.
        List<int> rowEdgesForRed = ForceBoundaryEdges(rowEdges, table.Bounds.Top, table.Bounds.Bottom);

        List<int> colEdges = table.Columns.Count >= 1
            ? MergeCloseEdges(
                table.Columns.SelectMany(column => new[] { column.Left, column.Right })
                    .Append(table.Bounds.Left)
                    .Append(table.Bounds.Right)
                    .ToList(),
                tolerance: Math.Max(8, table.Bounds.Width / 120))
            : [table.Bounds.Left, table.Bounds.Right];
        List<int> columnEdges = colEdges; columnEdges = ForceBoundaryEdges(columnEdges, table.Bounds.Left, table.Bounds.Right);

        // For mid-width tables with many very narrow columns, the detected edges are replaced by
        // the fallback edges built for five columns.
        if (ShouldUseEqualColumnsForLineLessTable(table, columnEdges))
        {
            columnEdges = BuildFallbackEqualColumnEdges(table.Bounds, columnCount: 5);
        }

        List<Rectangle> rows = BuildRectanglesFromEdges(rowEdgesForRed, table.Bounds.Left, table.Bounds.Right, horizontal: true);
        List<Rectangle> columns = BuildRectanglesFromEdges(columnEdges, table.Bounds.Top, table.Bounds.Bottom, horizontal: false);
        // Cells are the full cross product, so 4 rows and 3 columns always give 12 cells.
        List<Rectangle> cells = rows.SelectMany(row => columns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom))).ToList();

        return new TableDetection(table.Bounds, rows, columns, cells);
    }

    private static List<int> ForceBoundaryEdges(List<int> edges, int start, int end)
    {
        // Edges within 3 pixels of either end are dropped before the exact ends are added, so
        // start 100, end 300 and edges 100, 102, 150, 298 give 100, 150, 300.
        List<int> interior = edges.Where(edge => edge > start + 3 && edge < end - 3).OrderBy(edge => edge).ToList();
        var forced = new List<int> { start };
        forced.AddRange(interior);
        forced.Add(end);
        return forced;
    }

    private static List<TableDetection> SplitSideBySideTables(List<TableDetection> tables, List<Box> boxes)
    {
        var split = new List<TableDetection>();
        foreach (TableDetection table in tables)
        {
            split.AddRange(SplitSideBySideTable(table, boxes));
        }

        return split;
    }

    private static List<TableDetection> SplitSideBySideTable(TableDetection table, List<Box> boxes)
    {
        // Tables narrower than 1100 pixels or with fewer than 6 columns or 4 rows are returned
        // unchanged, which also ends the recursion as halves shrink.
        if (boxes.Count == 0 || table.Bounds.Width < 1100 || table.Columns.Count < 6 || table.Rows.Count < 4)
        {
            return [table];
        }

        double medianColumnWidth = Median(table.Columns.Select(column => (double)column.Width).OrderBy(value => value).ToList(), 0);
        if (medianColumnWidth <= 0)
        {
            return [table];
        }

        for (int i = 1; i < table.Columns.Count - 1; i++)
        {
            Rectangle column = table.Columns[i];
            int leftCount = i;
            int rightCount = table.Columns.Count - i - 1;
            // A split column needs at least three columns on each side and a width no more than
            // the larger of 90 pixels and 48 percent of the median column width.
            if (leftCount < 3 || rightCount < 3 || column.Width > Math.Max(90, medianColumnWidth * 0.48))
            {
                continue;
            }

            // A box that spans the whole candidate column marks content running across it, so no
            // split is made there.
            if (boxes.Any(box => box.Left < column.Left && box.Right > column.Right))
            {
                continue;
            }

            // The first qualifying column from the left wins; each half keeps only columns lying
            // strictly on its side and reuses all rows, then is split again recursively.
            var left = RebuildTableFromBounds(
                Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Top, column.Left, table.Bounds.Bottom),
                table.Rows,
                table.Columns.Where(c => c.Right < column.Left).ToList());
            var right = RebuildTableFromBounds(
                Rectangle.FromLTRB(column.Right, table.Bounds.Top, table.Bounds.Right, table.Bounds.Bottom),
                table.Rows,
                table.Columns.Where(c => c.Left > column.Right).ToList());
            var result = new List<TableDetection>();
            result.AddRange(SplitSideBySideTable(left, boxes));
            result.AddRange(SplitSideBySideTable(right, boxes));
            return result;
        }

        return [table];
    }

    private static TableDetection RebuildTableFromBounds(Rectangle bounds, List<Rectangle> sourceRows, List<Rectangle> sourceColumns)
    {
        // Rows are stretched to the new width and columns to the full height, dropping any under 4
        // pixels or outside the bounds.
        List<Rectangle> rows = sourceRows
            .Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom))
            .Where(row => row.Height >= 4 && row.Bottom > bounds.Top && row.Top < bounds.Bottom)
            .ToList();
        List<Rectangle> columns = sourceColumns
            .Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom))
            .Where(column => column.Width >= 4 && column.Right > bounds.Left && column.Left < bounds.Right)
            .ToList();
        List<Rectangle> cells = rows.SelectMany(row => columns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom))).ToList();
        return new TableDetection(bounds, rows, columns, cells);
    }

    private static bool ShouldUseEqualColumnsForLineLessTable(TableDetection table, List<int> columnEdges)
    {
        // Applies only to tables with at least 8 rows, more than 9 edges and a width from 600 to
        // 1100 pixels.
        if (table.Rows.Count < 8 || columnEdges.Count <= 9 || table.Bounds.Width < 600 || table.Bounds.Width > 1100)
        {
            return false;
        }

        // Widths come from adjacent edge pairs, so edges 0, 30, 100 give widths 30 and 70.
        List<int> widths = columnEdges.Zip(columnEdges.Skip(1), (a, b) => b - a).ToList();
        return widths.Count(width => width < 45) >= 4;
    }

    private static TableDetection ExpandDetectionWithNearbyBands(TableDetection table, List<Box> boxes, Bitmap image)
    {
        if (boxes.Count == 0 || table.Rows.Count < 3)
        {
            return table;
        }

        // Row steps come from the distinct row top and bottom edges, ignoring gaps of 12 pixels or
        // less; edges 100, 130, 160 give a step of 30.
        List<int> rowCenters = table.Rows.SelectMany(row => new[] { row.Top, row.Bottom }).Distinct().OrderBy(v => v).ToList();
        List<double> gaps = rowCenters.Zip(rowCenters.Skip(1), (a, b) => (double)Math.Abs(b - a)).Where(v => v > 12).ToList();
        double step = Median(gaps, 0);
        if (step <= 0)
        {
            return table;
        }

        int top = table.Bounds.Top;
        int bottom = table.Bounds.Bottom;
        var extraRows = new List<Rectangle>();

        void Expand(int direction)
        {
            // Upward growth starts from the topmost row and downward growth from the lowest, each
            // band using that row's height with a minimum of 12.
            Rectangle edge = direction < 0 ? table.Rows.OrderBy(row => row.Top).First() : table.Rows.OrderByDescending(row => row.Bottom).First();
            int height = Math.Max(12, edge.Height);
            // The number of added bands is capped by the current row count and by 250 going up or
            // 130 going down.
            int maxSteps = direction < 0 ? Math.Min(250, table.Rows.Count) : Math.Min(130, table.Rows.Count);
            for (int n = 1; n <= maxSteps; n++)
            {
                // Upward band n starts n steps above the edge row's top, while downward band 1
                // starts exactly at the edge row's bottom.
                int candidateTop = direction < 0
                    ? (int)Math.Round(edge.Top - step * n)
                    : (int)Math.Round(edge.Bottom + step * (n - 1));
                int candidateBottom = candidateTop + height;
                Rectangle candidate = Rectangle.FromLTRB(table.Bounds.Left, candidateTop, table.Bounds.Right, candidateBottom);

                // Expansion stops at the first band within 20 pixels of the image top or bottom,
                // and at the first band without wide box support, so bands never skip a gap.
                if (candidateTop < 20 || candidateBottom >= image.Height - 20)
                {
                    break;
                }

                // Boxes count as support if they touch the band widened by 6 pixels above and
                // below.
                List<Box> support = boxes.Where(box => box.Rect.IntersectsWith(Rectangle.Inflate(candidate, 0, 6))).ToList();
                if (!HasWideRowSupport(support, table.Bounds.Width))
                {
                    break;
                }

                extraRows.Add(candidate);
                top = Math.Min(top, candidateTop);
                bottom = Math.Max(bottom, candidateBottom);
            }
        }

        Expand(-1);
        Expand(1);

        if (extraRows.Count == 0)
        {
            return table;
        }

        var bounds = Rectangle.FromLTRB(table.Bounds.Left, top, table.Bounds.Right, bottom);
        // All rows are stretched to the table width, duplicates removed and sorted by top, while
        // columns are extended to the new height.
        List<Rectangle> rows = table.Rows.Concat(extraRows)
            .Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom))
            .Where(row => row.Height >= 4)
            .Distinct()
            .OrderBy(row => row.Top)
            .ToList();
        List<Rectangle> columns = table.Columns.Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom)).ToList();
        List<Rectangle> cells = rows.SelectMany(row => columns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom))).ToList();
        return new TableDetection(bounds, rows, columns, cells);
    }

    private static bool HasWideRowSupport(List<Box> support, int tableWidth)
    {
        if (support.Count == 0)
        {
            return false;
        }

        double left = support.Min(box => box.Left);
        double right = support.Max(box => box.Right);
        double maxWidth = support.Max(box => box.Width);
        // Support is wide when the boxes together span at least 45 percent of the table width or
        // one box alone does; for a 1000-pixel table that is 450 pixels.
        return right - left >= tableWidth * 0.45 || maxWidth >= tableWidth * 0.45;
    }

    private static List<Rectangle> BuildRectanglesFromEdges(List<int> edges, int crossStart, int crossEnd, bool horizontal)
    {
        var rectangles = new List<Rectangle>();
        // Edges are expected in ascending order, and pairs closer than 4 pixels produce no
        // rectangle, so n edges give at most n - 1 rectangles.
        for (int i = 0; i < edges.Count - 1; i++)
        {
            if (edges[i + 1] - edges[i] < 4)
            {
                continue;
            }

            rectangles.Add(horizontal
                ? Rectangle.FromLTRB(crossStart, edges[i], crossEnd, edges[i + 1])
                : Rectangle.FromLTRB(edges[i], crossStart, edges[i + 1], crossEnd));
        }

        return rectangles;
    }

    private static double Median(IEnumerable<double> values, double defaultValue = 0)
    {
        List<double> list = values.OrderBy(v => v).ToList();
        if (list.Count == 0)
        {
            return defaultValue;
        }

        int middle = list.Count / 2;
        // An even count averages the two middle values, so 10, 20, 30, 40 gives 25, and an empty
        // input returns the default.
        return list.Count % 2 == 1 ? list[middle] : (list[middle - 1] + list[middle]) / 2.0;
    }
}
