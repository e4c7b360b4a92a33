/*
 * Finds ruled tables in a bitmap and turns each into a TableDetection with bounds, row rectangles
 * (the "cells"), column rectangles and grid-line rectangles. BuildImageGridDetections starts from
 * long horizontal lines. It groups lines of matching horizontal extent and takes each group's
 * regular run of y positions as row edges. Columns come from BuildGridColumnEdges; when that finds
 * too few edges, the columns are split evenly using a count estimated from nearby text boxes,
 * unless the rows look like a stack of blank form fields. BuildVerticalGridDetections starts from
 * long vertical segments instead, and takes its rows from horizontal lines or from changes in
 * background colour.
 */
using System.Text.Json;
using SkiaSharp;

namespace TableDetector;

internal static partial class TableDetector
{
    /// <summary>
    /// Keeps horizontal lines whose y lies within 12 px of the bounds and whose overlap with the
    /// bounds covers at least 70% of its width. For bounds from 100 to 500 (width 400), the overlap
    /// must be at least 280, so a line spanning 50..350 (overlap 250) is dropped. The distinct,
    /// sorted y values then go through KeepLongestRegularEdgeRun.
    /// </summary>
    private static List<int> GetGridRowEdgesForBounds(Bitmap bitmap, Rectangle bounds)
    {
        return KeepLongestRegularEdgeRun(DetectLongHorizontalGridLines(bitmap)
            .Where(line =>
            {
                // Goes negative when the line and the bounds do not overlap horizontally, so such
                // lines fail the width test.
                var overlap = Math.Min(line.End, bounds.Right) - Math.Max(line.Start, bounds.Left);
                return line.Position >= bounds.Top - 12
                    && line.Position <= bounds.Bottom + 12
                    && overlap >= bounds.Width * 0.7;
            })
            .Select(line => line.Position)
            .Distinct()
            .OrderBy(y => y)
            .ToList());
    }

    /// <summary>
    /// Uses the same overlap test as above, but allows only 8 px above the top and nothing below
    /// the bottom. The cast to int? makes FirstOrDefault return null rather than 0 when no line
    /// qualifies.
    /// </summary>
    private static int? GetFirstGridTopForBounds(Bitmap bitmap, Rectangle bounds)
    {
        return DetectLongHorizontalGridLines(bitmap)
            .Where(line =>
            {
                var overlap = Math.Min(line.End, bounds.Right) - Math.Max(line.Start, bounds.Left);
                return line.Position >= bounds.Top - 8
                    && line.Position <= bounds.Bottom
                    && overlap >= bounds.Width * 0.7;
            })
            .Select(line => (int?)line.Position)
            .OrderBy(y => y)
            .FirstOrDefault();
    }

    /// <summary>
    /// Returns columnCount + 1 evenly spaced x edges, rounded to whole pixels. For Left 100, Width
    /// 500 and 3 columns, this gives 100, 267, 433, 600. Distinct drops edges that collapse
    /// together after rounding when the bounds are very narrow.
    /// </summary>
    private static List<int> BuildFallbackEqualColumnEdges(Rectangle bounds, int columnCount)
    {
        var edges = new List<int>();
        for (var i = 0; i <= columnCount; i++)
        {
            edges.Add(bounds.Left + (int)Math.Round(bounds.Width * i / (double)columnCount));
        }

        return edges.Distinct().OrderBy(edge => edge).ToList();
    }

    /// <summary>
    /// Takes the box centres from 130 px above the table to 12 px below it and within 20 px of
    /// either side. Boxes narrower than 12 px, or wider than 38% of the table, are skipped so that
    /// single marks and full-width text do not count.
    /// </summary>
    private static int EstimateLineLessColumnCount(Rectangle bounds, List<Box> boxes)
    {
        var centers = boxes
            .Where(box => box.CenterY >= bounds.Top - 130 &&
                          box.CenterY <= bounds.Bottom + 12 &&
                          box.Right >= bounds.Left - 20 &&
                          box.Left <= bounds.Right + 20 &&
                          box.Width >= 12 &&
                          box.Width <= bounds.Width * 0.38)
            .Select(box => (box.Left + box.Right) / 2.0)
            .OrderBy(center => center)
            .ToList();

        var clusters = new List<double>();
        foreach (var center in centers)
        {
            // A new cluster starts only when a centre is more than 85 px right of the centre that
            // opened the last cluster. The cluster's position is never updated, so centres at 0,
            // 40, 80 and 120 form two clusters, at 0 and 120.
            if (clusters.Count == 0 || center - clusters[^1] > 85)
            {
                clusters.Add(center);
            }
        }

        var count = clusters.Count;
        // Wide tables are assumed to have at least five columns; the final count is always between
        // 3 and 8.
        if (bounds.Width >= 600)
        {
            count = Math.Max(count, 5);
        }

        return Math.Clamp(count, 3, 8);
    }

    private static List<TableDetection> BuildImageGridDetections(Bitmap bitmap, List<Box> boxes)
    {
        var allLines = DetectLongHorizontalGridLines(bitmap);
        // Fewer than four lines cannot give the three row gaps required below.
        if (allLines.Count < 4)
        {
            return new List<TableDetection>();
        }

        var groups = new List<List<LineSpan>>();
        foreach (var line in allLines.OrderBy(line => line.Position))
        {
            // Joins a line to the first group whose first line starts within 24 px and ends within
            // 36 px of it, and overlaps it by at least 75% of the shorter length. Each line is
            // compared only with the group's first line, never with an extent built up from all
            // its lines.
            var existing = groups.FirstOrDefault(group =>
            {
                var groupStart = group[0].Start;
                var groupEnd = group[0].End;
                var overlap = Math.Min(groupEnd, line.End) - Math.Max(groupStart, line.Start);
                return Math.Abs(groupStart - line.Start) <= 24 &&
                       Math.Abs(groupEnd - line.End) <= 36 &&
                       overlap / (double)Math.Max(1, Math.Min(groupEnd - groupStart, line.End - line.Start)) >= 0.75;
            });

            if (existing == null)
            {
                groups.Add(new List<LineSpan> { line });
            }
            else
            {
                existing.Add(line);
            }
        }

        var detections = new List<TableDetection>();
        foreach (var group in groups.Where(group => group.Count >= 3))
        {
            var groupLines = group.OrderBy(line => line.Position).ToList();
            // A group passes this check only if it keeps at least four edges, so First() and
            // Last() on groupYEdges below always have values.
            var groupYEdges = KeepLongestRegularEdgeRun(groupLines.Select(line => line.Position).Distinct().OrderBy(y => y).ToList());
            // Gaps under 18 px are left out, so closely doubled rules do not count as rows.
            var rowGaps = groupYEdges.Zip(groupYEdges.Skip(1), (a, b) => (double)(b - a)).Where(gap => gap >= 18).ToList();
            if (rowGaps.Count < 3)
            {
                continue;
            }

            // The left and right sides are the median start and end of all lines in the group,
            // with the first line's values passed as the second argument.
            var left = (int)Math.Round(Median(group.Select(line => (double)line.Start), groupLines[0].Start));
            var right = (int)Math.Round(Median(group.Select(line => (double)line.End), groupLines[0].End));
            var bounds = Rectangle.FromLTRB(left, groupYEdges.First(), right, groupYEdges.Last());
            if (bounds.Width < 220 || bounds.Height < 80)
            {
                continue;
            }

            var xEdges = BuildGridColumnEdges(bitmap, bounds, boxes);
            var lineLessColumn = false;
            // Fewer than three x edges means fewer than two columns were found from the image.
            if (xEdges.Count < 3)
            {
                if (IsLikelyFormFieldStack(bitmap, bounds, groupYEdges))
                {
                    continue;
                }

                xEdges = BuildFallbackEqualColumnEdges(bounds, EstimateLineLessColumnCount(bounds, boxes));
                lineLessColumn = true;
            }
            if (lineLessColumn)
            {
                // Line-less tables may have header rows above the first rule, so up to two rows of
                // the median gap height are added above while they hold text spread across
                // columns.
                groupYEdges = ExpandImageGridRowEdgesUpward(bitmap, groupYEdges, bounds, rowGaps);
                bounds = Rectangle.FromLTRB(bounds.Left, groupYEdges.First(), bounds.Right, groupYEdges.Last());
            }

            var cells = new List<Rectangle>();
            for (var r = 0; r < groupYEdges.Count - 1; r++)
            {
                // Slivers under 8 px tall are skipped, and columns under 12 px wide are skipped
                // below. A table needs at least two columns to be reported.
                if (groupYEdges[r + 1] - groupYEdges[r] < 8)
                {
                    continue;
                }

                cells.Add(Rectangle.FromLTRB(bounds.Left, groupYEdges[r], bounds.Right, groupYEdges[r + 1]));
            }

            var columns = new List<Rectangle>();
            for (var i = 0; i < xEdges.Count - 1; i++)
            {
                if (xEdges[i + 1] - xEdges[i] < 12)
                {
                    continue;
                }

                columns.Add(Rectangle.FromLTRB(xEdges[i], bounds.Top, xEdges[i + 1], bounds.Bottom));
            }

            if (columns.Count < 2)
            {
                continue;
            }

            var gridLines = cells.SelectMany(cell => ToGridLineRects(cell, spanCell: true)).ToList();
            detections.Add(new TableDetection(bounds, cells, columns, gridLines));
        }

        return detections;
    }

    /// <summary>
    /// Only small grids near the top of the image are tested: top at 24 or less, at most 800×360,
    /// and at least five edges. They must also have at least four row gaps whose median is between
    /// 24 and 42 px.
    /// </summary>
    private static bool IsLikelyFormFieldStack(Bitmap bitmap, Rectangle bounds, List<int> yEdges)
    {
        if (bounds.Top > 24 || bounds.Width > 800 || bounds.Height > 360 || yEdges.Count < 5)
        {
            return false;
        }

        var rowGaps = yEdges.Zip(yEdges.Skip(1), (a, b) => b - a).Where(gap => gap >= 18).ToList();
        if (rowGaps.Count < 4)
        {
            return false;
        }

        var medianGap = Median(rowGaps.Select(gap => (double)gap));
        if (medianGap < 24 || medianGap > 42)
        {
            return false;
        }

        var lightRows = 0;
        for (var i = 0; i < yEdges.Count - 1; i++)
        {
            var top = yEdges[i];
            var bottom = yEdges[i + 1];
            // Each row 18 to 60 px tall is sampled along its middle scanline, every 12 px, 6 px in
            // from the sides. A row counts as light when at least 70% of its samples are
            // near-white.
            if (bottom - top < 18 || bottom - top > 60)
            {
                continue;
            }

            var y = Math.Clamp((top + bottom) / 2, 0, bitmap.Height - 1);
            var x0 = Math.Clamp(bounds.Left + 6, 0, bitmap.Width - 1);
            var x1 = Math.Clamp(bounds.Right - 6, 0, bitmap.Width - 1);
            var samples = 0;
            var lightSamples = 0;
            for (var x = x0; x <= x1; x += 12)
            {
                samples++;
                if (IsLightFormFieldInteriorPixel(bitmap.GetPixel(x, y)))
                {
                    lightSamples++;
                }
            }

            if (samples > 0 && lightSamples >= samples * 0.7)
            {
                lightRows++;
            }
        }

        // With 6 edges (5 rows), all five rows must be light; with 5 edges (4 rows), all four must
        // be.
        return lightRows >= Math.Min(5, yEdges.Count - 1);
    }

    /// <summary>
    /// Near-white and nearly grey: (240, 238, 235) passes, while (255, 240, 200) fails because its
    /// channel spread is 55.
    /// </summary>
    private static bool IsLightFormFieldInteriorPixel(Color pixel)
    {
        var max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        var min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max >= 232 && max - min <= 12;
    }

    private static List<TableDetection> BuildVerticalGridDetections(Bitmap bitmap)
    {
        var verticalLines = DetectLongVerticalGridLineSegments(bitmap);
        if (verticalLines.Count < 3)
        {
            return new List<TableDetection>();
        }

        var detections = new List<TableDetection>();
        // Only groups of at least three segments with matching vertical extent are returned.
        var columnGroups = GroupVerticalLineSpans(verticalLines);
        foreach (var columnGroup in columnGroups)
        {
            var xEdgeRuns = SplitVerticalEdgeRuns(columnGroup.Select(line => line.Position).Distinct().OrderBy(x => x).ToList());
            foreach (var xEdges in xEdgeRuns)
            {
                if (xEdges.Count < 3)
                {
                    continue;
                }

                var lines = columnGroup.Where(line => xEdges.Contains(line.Position)).ToList();
                // Top and bottom are the median start and end of the segments in this run. xEdges
                // comes from these segments, so lines is never empty.
                var top = (int)Math.Round(Median(lines.Select(line => (double)line.Start), lines.Min(line => line.Start)));
                var bottom = (int)Math.Round(Median(lines.Select(line => (double)line.End), lines.Max(line => line.End)));
                var bounds = Rectangle.FromLTRB(xEdges.First(), top, xEdges.Last(), bottom);
                if (bounds.Width < 220 || bounds.Height < 100)
                {
                    continue;
                }

                var yEdges = GetGridRowEdgesForBounds(bitmap, bounds);
                var colorBandEdges = DetectColorBandRowEdges(bitmap, bounds);
                // Background-colour bands replace the ruled rows when they give more edges, which
                // handles tables striped by colour rather than by lines.
                if (colorBandEdges.Count > yEdges.Count)
                {
                    yEdges = colorBandEdges;
                }
                // With fewer than four edges, the table is reported as a single row spanning its
                // whole height.
                if (yEdges.Count < 4)
                {
                    yEdges = new List<int> { bounds.Top, bounds.Bottom };
                }

                var cells = BuildRectanglesFromEdges(yEdges, bounds.Left, bounds.Right, horizontal: true);
                var columns = BuildRectanglesFromEdges(xEdges, bounds.Top, bounds.Bottom, horizontal: false);
                if (cells.Count < 1 || columns.Count < 2)
                {
                    continue;
                }

                var gridLines = cells.SelectMany(cell => ToGridLineRects(cell, spanCell: true)).ToList();
                detections.Add(new TableDetection(bounds, cells, columns, gridLines));
            }
        }

        return detections;
    }

    /// <summary>
    /// Scans every 2 px and compares the average background colour 4 to 10 px above with the colour
    /// 4 to 10 px below. An edge is marked when the summed RGB difference is at least 34; for
    /// example, (250, 250, 250) against (230, 235, 240) gives 20 + 15 + 10 = 45. Several
    /// neighbouring y values fire at one colour boundary, so MergeCloseEdges with 34 combines them.
    /// </summary>
    private static List<int> DetectColorBandRowEdges(Bitmap bitmap, Rectangle bounds)
    {
        var edges = new List<int> { bounds.Top };
        for (var y = bounds.Top + 14; y <= bounds.Bottom - 14 && y < bitmap.Height - 1; y += 2)
        {
            var above = AverageBackgroundColor(bitmap, bounds, y - 10, y - 4);
            var below = AverageBackgroundColor(bitmap, bounds, y + 4, y + 10);
            if (above == null || below == null)
            {
                continue;
            }

            var distance = Math.Abs(below.Value.R - above.Value.R) +
                           Math.Abs(below.Value.G - above.Value.G) +
                           Math.Abs(below.Value.B - above.Value.B);
            if (distance >= 34)
            {
                edges.Add(y);
            }
        }

        edges.Add(bounds.Bottom);
        return MergeCloseEdges(edges, 34);
    }

    /// <summary>
    /// Samples every second row and every 16th column, 8 px in from the sides, and skips grid and
    /// text pixels. It returns null when fewer than 20 samples remain, so thin bands or ones
    /// crowded with text are not compared.
    /// </summary>
    private static (double R, double G, double B)? AverageBackgroundColor(Bitmap bitmap, Rectangle bounds, int top, int bottom)
    {
        double r = 0;
        double g = 0;
        double b = 0;
        var count = 0;
        for (var y = Math.Max(0, top); y <= bottom && y < bitmap.Height; y += 2)
        {
            for (var x = Math.Max(0, bounds.Left + 8); x < bounds.Right - 8 && x < bitmap.Width; x += 16)
            {
                var pixel = bitmap.GetPixel(x, y);
                if (IsGridPixel(pixel) || IsTextPixel(pixel))
                {
                    continue;
                }

                r += pixel.R;
                g += pixel.G;
                b += pixel.B;
                count++;
            }
        }

        if (count < 20)
        {
            return null;
        }

        return (r / count, g / count, b / count);
    }

    /// <summary>
    /// Scans each column top to bottom and records runs of grid pixels at least 100 px long as
    /// LineSpan(x, start, end), with end one past the last grid pixel. If the skip loop reaches the
    /// bottom, the run is empty and the outer loop ends.
    /// </summary>
    private static List<LineSpan> DetectLongVerticalGridLineSegments(Bitmap bitmap)
    {
        var rows = new List<LineSpan>();
        for (var x = 0; x < bitmap.Width; x++)
        {
            var y = 0;
            while (y < bitmap.Height)
            {
                while (y < bitmap.Height && !IsGridPixel(bitmap.GetPixel(x, y)))
                {
                    y++;
                }

                var start = y;
                while (y < bitmap.Height && IsGridPixel(bitmap.GetPixel(x, y)))
                {
                    y++;
                }

                if (y - start >= 100)
                {
                    rows.Add(new LineSpan(x, start, y));
                }
            }
        }

        return MergeAdjacentLineSpans(rows);
    }

    private static List<List<LineSpan>> GroupVerticalLineSpans(List<LineSpan> lines)
    {
        var groups = new List<List<LineSpan>>();
        foreach (var line in lines.OrderBy(line => line.Start).ThenBy(line => line.Position))
        {
            var existing = groups.FirstOrDefault(existing =>
            {
                var first = existing[0];
                var overlap = Math.Min(first.End, line.End) - Math.Max(first.Start, line.Start);
                var shortestLength = Math.Min(first.End - first.Start, line.End - line.Start);
                return Math.Abs(first.Start - line.Start) <= 24 &&
                       Math.Abs(first.End - line.End) <= 36 &&
                       shortestLength > 0 &&
                       overlap / (double)shortestLength >= 0.75;
            });

            if (existing == null)
            {
                groups.Add(new List<LineSpan> { line });
            }
            else
            {
                existing.Add(line);
            }
        }

        return groups.Where(group => group.Count >= 3).ToList();
    }

    /// <summary>
    /// Breaks the edge list wherever a gap is at most 0.45 of the median gap, where the median
    /// ignores gaps under 12 px. Edges 100, 200, 300, 310, 410, 510 have a median gap of 100, and
    /// the 10 px step breaks them into 100–300 and 310–510. Runs shorter than three edges are
    /// dropped; if no run survives, the whole list is returned.
    /// </summary>
    private static List<List<int>> SplitVerticalEdgeRuns(List<int> xEdges)
    {
        if (xEdges.Count < 3)
        {
            return new List<List<int>> { xEdges };
        }

        var gaps = xEdges.Zip(xEdges.Skip(1), (a, b) => b - a).Where(gap => gap >= 12).ToList();
        var medianGap = Median(gaps.Select(gap => (double)gap));
        if (medianGap <= 0)
        {
            return new List<List<int>> { xEdges };
        }

        var runs = new List<List<int>>();
        var current = new List<int> { xEdges[0] };
        for (var i = 1; i < xEdges.Count; i++)
        {
            if (xEdges[i] - xEdges[i - 1] <= medianGap * 0.45)
            {
                if (current.Count >= 3)
                {
                    runs.Add(current);
                }

                current = new List<int> { xEdges[i] };
            }
            else
            {
                current.Add(xEdges[i]);
            }
        }

        if (current.Count >= 3)
        {
            runs.Add(current);
        }

        return runs.Count > 0 ? runs : new List<List<int>> { xEdges };
    }

    private static List<int> ExpandImageGridRowEdgesUpward(Bitmap bitmap, List<int> yEdges, Rectangle bounds, List<double> rowGaps)
    {
        if (yEdges.Count < 4 || rowGaps.Count < 3)
        {
            return yEdges;
        }

        // rowGaps comes from the edges before expansion, so every added row has the same height.
        var medianGap = (int)Math.Round(Median(rowGaps));
        if (medianGap < 18 || medianGap > 90)
        {
            return yEdges;
        }

        var expanded = new List<int>(yEdges);
        for (var i = 0; i < 2; i++)
        {
            var firstEdge = expanded[0];
            // For a first edge at 300 with a median gap of 40, the candidate row is 260..300; if
            // it is accepted, 220..260 is tried next.
            var previousTop = firstEdge - medianGap;
            if (previousTop < 0)
            {
                break;
            }

            var candidate = Rectangle.FromLTRB(bounds.Left, previousTop, bounds.Right, firstEdge);
            if (!HasMultiColumnText(bitmap, candidate))
            {
                break;
            }

            expanded.Insert(0, previousTop);
        }

        return expanded;
    }

    /// <summary>
    /// Shrinks the area by 4 px on each side, samples every 2 px, and sorts the text pixels into
    /// five equal-width vertical strips. With 401 px between left and right, an offset of 250 falls
    /// into strip 3 (250 × 5 / 401 ≈ 3.1). The area passes when at least three strips have eight or
    /// more text samples.
    /// </summary>
    private static bool HasMultiColumnText(Bitmap bitmap, Rectangle area)
    {
        var counts = new int[5];
        var left = Math.Clamp(area.Left + 4, 0, bitmap.Width - 1);
        var right = Math.Clamp(area.Right - 4, 0, bitmap.Width - 1);
        var top = Math.Clamp(area.Top + 4, 0, bitmap.Height - 1);
        var bottom = Math.Clamp(area.Bottom - 4, 0, bitmap.Height - 1);
        if (right <= left || bottom <= top)
        {
            return false;
        }

        for (var y = top; y <= bottom; y += 2)
        {
            for (var x = left; x <= right; x += 2)
            {
                if (!IsTextPixel(bitmap.GetPixel(x, y)))
                {
                    continue;
                }

                var bucket = Math.Min(counts.Length - 1, (int)((x - left) * counts.Length / (double)(right - left + 1)));
                counts[bucket]++;
            }
        }

        return counts.Count(count => count >= 8) >= 3;
    }

    /// <summary>
    /// With spanCell the cell itself stands for its grid lines; otherwise its four 1-pixel border
    /// lines are returned.
    /// </summary>
    private static IEnumerable<Rectangle> ToGridLineRects(Rectangle cell, bool spanCell)
    {
        if (spanCell)
            return [cell];

        // The bottom and right lines sit at Bottom - 1 and Right - 1 so that they stay on the
        // cell's own last row and column.
        return
        [
            new Rectangle(cell.Left, cell.Top, cell.Width, 1),
            new Rectangle(cell.Left, cell.Bottom - 1, cell.Width, 1),
            new Rectangle(cell.Left, cell.Top, 1, cell.Height),
            new Rectangle(cell.Right - 1, cell.Top, 1, cell.Height)
        ];
    }

    /// <summary>
    /// Dark and roughly neutral: (40, 40, 50) counts as text, while (120, 20, 20) does not because
    /// its channel spread is 100.
    /// </summary>
    private static bool IsTextPixel(Color pixel)
    {
        var max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        var min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max <= 120 && max - min <= 45;
    }
}
