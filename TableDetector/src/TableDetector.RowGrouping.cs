/*
 * Turns detected text rows and layout boxes into table regions, each reported as bounds plus row,
 * column and cell rectangles. One path works on Row objects: rows are grouped into bodies by size,
 * spacing and shared anchors, checked for even spacing, extended by a header or trailing rows, and
 * then split by BuildTableDetection. A second path, BuildBoxBandDetections, stacks wide boxes into
 * vertical bands, projects missing rows at a regular step, and widens or crops the region. In both
 * paths, grid lines found in an optional bitmap take priority, and edges derived from row or box
 * geometry are the fallback.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using SkiaSharp;

namespace TableDetector;

internal static partial class TableDetector
{
    /// <summary>
    /// Greedy one-pass clustering over sorted values: each value joins the last cluster if it lies
    /// within tolerance of that cluster's running mean, otherwise it opens a new cluster. Labels
    /// come back in the input order, and cluster ids rise with value. Example with tolerance 7:
    /// [10, 15, 30] gives centers 10, then 12.5, then a new cluster at 30, so the labels are [0, 0,
    /// 1]. Because the mean drifts, a slow chain of values can stretch one cluster past the
    /// tolerance. Empty input gives an empty list.
    /// </summary>
    private static List<int> Cluster1D(List<double> values, double tolerance)
    {
        var indexed = values.Select((value, index) => (value, index)).OrderBy(item => item.value).ToList();
        var centers = new List<double>();
        var counts = new List<int>();
        var labels = Enumerable.Repeat(-1, values.Count).ToList();

        foreach (var (value, index) in indexed)
        {
            if (centers.Count == 0 || Math.Abs(value - centers[^1]) > tolerance)
            {
                centers.Add(value);
                counts.Add(1);
                labels[index] = centers.Count - 1;
            }
            else
            {
                var last = centers.Count - 1;
                // Incremental mean: a center of 12.5 over 2 values absorbing 19 becomes (25 + 19)
                // / 3 ≈ 14.67.
                centers[last] = ((centers[last] * counts[last]) + value) / (counts[last] + 1);
                counts[last]++;
                labels[index] = last;
            }
        }

        return labels;
    }

    /// <summary>
    /// Walks rows in the given order and keeps a run of consecutive data rows. A row that is not a
    /// data row, a gap larger than maxRowGap, or anchor similarity below 0.35 ends the run. A run
    /// is kept as a group only if it reaches options.MinRows rows.
    /// </summary>
    private static List<List<Row>> BuildBodyGroups(List<Row> rows, DetectorOptions options, double maxRowGap)
    {
        var groups = new List<List<Row>>();
        var current = new List<Row>();

        bool IsDataRow(Row row)
        {
            var height = row.Bottom - row.Top;
            // A row counts as data when it has at least MinColumns anchors, is at least 120 wide,
            // and is at most 28 tall.
            return row.Anchors.Count >= options.MinColumns && row.Width >= 120 && height <= 28;
        }

        void Flush()
        {
            if (current.Count >= options.MinRows)
            {
                groups.Add(current);
            }
            // A new list is needed even after a kept run, because the kept list object itself is
            // stored in groups.
            current = new List<Row>();
        }

        foreach (var row in rows)
        {
            if (!IsDataRow(row))
            {
                Flush();
                continue;
            }

            if (current.Count == 0)
            {
                current.Add(row);
                continue;
            }

            // Overlapping rows give a negative gap, which always passes the gap test.
            var gap = row.Top - current[^1].Bottom;
            if (gap <= maxRowGap && RowSimilarity(current[^1], row) >= 0.35)
            {
                current.Add(row);
            }
            else
            {
                Flush();
                current.Add(row);
            }
        }

        // Emits the run still open after the last row.
        Flush();
        return groups;
    }

    /// <summary>
    /// At least 3 rows (2 distances) are needed. The median centre-to-centre distance must be
    /// positive and no larger than maxRowGap plus the average row height. At least max(2, 60%) of
    /// the distances must lie within max(6, 35% of the median) of that median. Example: distances
    /// [20, 21, 40] have median 21 and tolerance 7.35; two distances fit, and the required count is
    /// max(2, 1.8) = 2, so the result is true.
    /// </summary>
    private static bool HasRegularVerticalRhythm(List<Row> group, double maxRowGap)
    {
        if (group.Count < 3)
        {
            return false;
        }

        var rowDistances = group.Zip(group.Skip(1), (a, b) => b.CenterY - a.CenterY).ToList();
        var medianDistance = Median(rowDistances);
        if (medianDistance <= 0 || medianDistance > maxRowGap + group.Average(r => r.Bottom - r.Top))
        {
            return false;
        }

        return rowDistances.Count(distance => Math.Abs(distance - medianDistance) <= Math.Max(6, medianDistance * 0.35)) >=
               Math.Max(2, rowDistances.Count * 0.6);
    }

    /// <summary>
    /// Searches upward from the group's first row for a single header row. The gap is measured from
    /// the previous edge, which moves to each skipped row's top, so the search stops at the first
    /// gap between neighbouring rows that exceeds maxHeaderGap. The first row that overlaps at
    /// least 55% of its own width with the group's first row and has 3 or more boxes is prepended.
    /// If none is found, the same list is returned.
    /// </summary>
    private static List<Row> ExpandWithHeader(List<Row> group, List<Row> allRows, double maxHeaderGap)
    {
        var rowIndex = allRows.IndexOf(group[0]);
        if (rowIndex <= 0)
        {
            return group;
        }

        var previousEdge = group[0].Top;
        for (var i = rowIndex - 1; i >= 0; i--)
        {
            var candidate = allRows[i];
            if (previousEdge - candidate.Bottom > maxHeaderGap)
            {
                break;
            }

            // The overlap is relative to the candidate's width and goes negative when the rows are
            // disjoint. Max(1, width) keeps a zero-width row from dividing by zero.
            var overlap = (Math.Min(candidate.Right, group[0].Right) - Math.Max(candidate.Left, group[0].Left)) / Math.Max(1d, candidate.Width);
            if (overlap >= 0.55 && candidate.Boxes.Count >= 3)
            {
                return new[] { candidate }.Concat(group).ToList();
            }

            previousEdge = candidate.Top;
        }

        return group;
    }

    /// <summary>
    /// Appends the rows that follow the group's last row, for as long as each one both fits within
    /// maxTailGap of the last appended row and is either left-aligned with the group (within 8,
    /// with at least 2 anchors) or wide and overlapping. The first row that fails either test ends
    /// the scan. The input list is copied, not modified.
    /// </summary>
    private static List<Row> ExpandWithTailRows(List<Row> group, List<Row> allRows, double maxTailGap)
    {
        var expanded = group.ToList();
        var left = group.Min(row => row.Left);
        var right = group.Max(row => row.Right);
        var width = Math.Max(1, right - left);
        var lastIndex = allRows.IndexOf(group[^1]);

        for (var i = lastIndex + 1; i < allRows.Count; i++)
        {
            var candidate = allRows[i];
            if (candidate.Top - expanded[^1].Bottom > maxTailGap)
            {
                break;
            }

            var overlap = Math.Min(candidate.Right, right) - Math.Max(candidate.Left, left);
            // Example: a group spanning 100..500 (width 400) and a candidate spanning 300..700
            // overlap by 200, a ratio of 0.5, so the candidate passes the 0.45 test if it is at
            // least 120 wide.
            var overlapRatio = Math.Max(0, overlap) / width;
            var sameLeft = Math.Abs(candidate.Left - left) <= 8 && candidate.Anchors.Count >= 2;
            var tableRow = overlapRatio >= 0.45 && candidate.Width >= 120;
            if (!sameLeft && !tableRow)
            {
                break;
            }

            expanded.Add(candidate);
        }

        return expanded;
    }

    /// <summary>
    /// The fraction of the smaller anchor set that also appears in the other set. For example, {10,
    /// 50, 90} against {10, 90} gives 2/2 = 1.0. Intersect counts duplicate anchors once. A row
    /// with no anchors scores 0.
    /// </summary>
    private static double RowSimilarity(Row a, Row b)
    {
        if (a.Anchors.Count == 0 || b.Anchors.Count == 0)
        {
            return 0;
        }
        return a.Anchors.Intersect(b.Anchors).Count() / (double)Math.Min(a.Anchors.Count, b.Anchors.Count);
    }

    /// <summary>
    /// Left and top are floored and right and bottom are ceiled, so the integer rectangle fully
    /// covers the fractional row extents.
    /// </summary>
    private static Rectangle ToRectangle(List<Row> rows)
    {
        var left = (int)Math.Floor(rows.Min(row => row.Left));
        var top = (int)Math.Floor(rows.Min(row => row.Top));
        var right = (int)Math.Ceiling(rows.Max(row => row.Right));
        var bottom = (int)Math.Ceiling(rows.Max(row => row.Bottom));
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Returns null when the path is blank or the file does not exist. Otherwise the image is
    /// loaded and checked against the box coordinates.
    /// </summary>
    private static Bitmap? TryLoadCoordinateAlignedBitmap(string imagePath, List<Box> boxes)
    {
        if (string.IsNullOrWhiteSpace(imagePath) || !File.Exists(imagePath))
        {
            return null;
        }

        var bitmap = Bitmap.Load(imagePath);
        if (boxes.Count == 0)
        {
            return bitmap;
        }

        var xMax = boxes.Max(box => box.Right);
        var yMax = boxes.Max(box => box.Bottom);
        // The bitmap is rotated with Rotate270 when the boxes overflow its width but would fit if
        // width and height were swapped. Example: for an 800x1200 image with xMax 1100 and yMax
        // 700, 1100 > 800, 700 ≤ 800 and 1100 ≤ 1200, so the image is rotated.
        if (xMax > bitmap.Width && yMax <= bitmap.Width && xMax <= bitmap.Height)
        {
            bitmap.Rotate270();
        }
        return bitmap;
    }

    /// <summary>
    /// Each pair of consecutive row edges becomes a full-width row, and each pair of consecutive
    /// column edges becomes a full-height column. Bands thinner than 8 are dropped. Cells are every
    /// row crossed with every column, so 3 rows and 4 columns give 12 cells.
    /// </summary>
    private static TableDetection BuildTableDetection(List<Row> rows, Bitmap? bitmap)
    {
        var bounds = ToRectangle(rows);
        var rowEdges = BuildRowEdges(rows, bounds, bitmap);
        var columnEdges = BuildColumnEdges(rows, bounds, bitmap);
        var detectedRows = new List<Rectangle>();
        for (var i = 0; i < rowEdges.Count - 1; i++)
        {
            var top = rowEdges[i];
            var bottom = rowEdges[i + 1];
            if (bottom - top >= 8)
            {
                detectedRows.Add(Rectangle.FromLTRB(bounds.Left, top, bounds.Right, bottom));
            }
        }

        var detectedColumns = new List<Rectangle>();
        for (var i = 0; i < columnEdges.Count - 1; i++)
        {
            var left = columnEdges[i];
            var right = columnEdges[i + 1];
            if (right - left >= 8)
            {
                detectedColumns.Add(Rectangle.FromLTRB(left, bounds.Top, right, bounds.Bottom));
            }
        }

        var cells = new List<Rectangle>();
        foreach (var row in detectedRows)
        {
            foreach (var column in detectedColumns)
            {
                cells.Add(Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom));
            }
        }

        return new TableDetection(bounds, detectedRows, detectedColumns, cells);
    }

    /// <summary>
    /// Horizontal grid lines from the bitmap are used when there are at least as many as rows.
    /// Otherwise the edges are the bounds top, the midpoint of each gap between neighbouring rows,
    /// and the bounds bottom.
    /// </summary>
    private static List<int> BuildRowEdges(List<Row> rows, Rectangle bounds, Bitmap? bitmap)
    {
        var gridEdges = bitmap == null ? new List<int>() : DetectGridLines(bitmap, bounds, vertical: false);
        if (gridEdges.Count >= rows.Count)
        {
            return gridEdges;
        }

        var edges = new List<int> { bounds.Top };
        for (var i = 0; i < rows.Count - 1; i++)
        {
            // Example: a bottom at 40 and the next top at 50 give an edge at 45. Overlapping rows
            // can produce repeated or out-of-order midpoints, which the Distinct and sort below
            // absorb.
            var boundary = (rows[i].Bottom + rows[i + 1].Top) / 2d;
            edges.Add((int)Math.Round(boundary));
        }
        edges.Add(bounds.Bottom);
        return edges.Distinct().OrderBy(edge => edge).ToList();
    }

    /// <summary>
    /// Vertical grid lines are used when there are at least 3 of them. Otherwise the left and right
    /// sides of each box become candidate edges. These are clustered within 7, kept only if enough
    /// distinct rows support them, and then thinned so that no two edges are closer than 22.
    /// </summary>
    private static List<int> BuildColumnEdges(List<Row> rows, Rectangle bounds, Bitmap? bitmap)
    {
        var gridEdges = bitmap == null ? new List<int>() : DetectGridLines(bitmap, bounds, vertical: true);
        if (gridEdges.Count >= 3)
        {
            return gridEdges;
        }

        // For example, 20 rows require ceil(3.6) = 4 supporting rows, and small tables still
        // require 2.
        var minSupport = Math.Max(2, (int)Math.Ceiling(rows.Count * 0.18));
        var points = new List<(double X, int Row)>();
        for (var rowIndex = 0; rowIndex < rows.Count; rowIndex++)
        {
            foreach (var box in rows[rowIndex].Boxes)
            {
                var intersects = box.Right >= bounds.Left && box.Left <= bounds.Right;
                // Boxes wider than 75% of the table, such as spanning titles, would add misleading
                // side edges and are skipped.
                var nearlyWholeRow = box.Width > bounds.Width * 0.75;
                if (intersects && !nearlyWholeRow)
                {
                    points.Add((box.Left, rowIndex));
                    points.Add((box.Right, rowIndex));
                }
            }
        }

        if (points.Count == 0)
        {
            return new List<int> { bounds.Left, bounds.Right };
        }

        var labels = Cluster1D(points.Select(item => item.X).ToList(), tolerance: 7);
        var groups = new Dictionary<int, List<(double X, int Row)>>();
        for (var i = 0; i < points.Count; i++)
        {
            if (!groups.TryGetValue(labels[i], out var items))
            {
                items = new List<(double X, int Row)>();
                groups[labels[i]] = items;
            }
            items.Add(points[i]);
        }

        // Each surviving cluster is placed at the rounded mean of its points. Clusters within 4 of
        // either side of the bounds are dropped, since the borders are added separately.
        var accepted = groups.Values
            .Where(items => items.Select(item => item.Row).Distinct().Count() >= minSupport)
            .Select(items => (X: (int)Math.Round(items.Average(item => item.X)), Support: items.Select(item => item.Row).Distinct().Count()))
            .Where(item => item.Item1 > bounds.Left + 4 && item.Item1 < bounds.Right - 4)
            .OrderBy(item => item.Item1)
            .ToList();

        // The left border starts the list with full support. The Count > 1 check keeps it from
        // being replaced by a nearby edge.
        var collapsed = new List<(int X, int Support)> { (bounds.Left, rows.Count) };
        foreach (var item in accepted)
        {
            // Within 22 of the previous edge, the candidate with more supporting rows wins.
            // Example with bounds 0..300: 15 is skipped because it is close to the border, and
            // (100, support 5) then (110, support 8) leaves 110.
            if (item.X - collapsed[^1].X < 22)
            {
                if (item.Support > collapsed[^1].Support && collapsed.Count > 1)
                {
                    collapsed[^1] = item;
                }
                continue;
            }
            collapsed.Add(item);
        }

        // The right border is appended, or it replaces a last edge closer than 22. For example,
        // 290 is replaced by 300, giving [0, 110, 300].
        if (bounds.Right - collapsed[^1].X >= 22)
        {
            collapsed.Add((bounds.Right, rows.Count));
        }
        else
        {
            collapsed[^1] = (bounds.Right, rows.Count);
        }

        return collapsed.Select(edge => edge.X).Distinct().OrderBy(edge => edge).ToList();
    }

    /// <summary>
    /// Finds tables made of wide, medium-height boxes stacked in a column. Each box is sorted by
    /// left, then top, and joins the first group whose first box has a left within 110, a right
    /// within 130, and an overlap of at least 70% of the narrower box. Groups of 4 or more boxes
    /// become row bands, which are extended at a regular step and must still number at least 4.
    /// </summary>
    private static List<TableDetection> BuildBoxBandDetections(Bitmap? bitmap, List<Box> boxes)
    {
        if (boxes.Count == 0)
        {
            return new List<TableDetection>();
        }

        var candidates = boxes
            .Where(box => box.Width >= 180 && box.Height >= 14 && box.Height <= 90)
            .OrderBy(box => box.Left)
            .ThenBy(box => box.Top)
            .ToList();

        var columnGroups = new List<List<Box>>();
        foreach (var box in candidates)
        {
            var group = columnGroups.FirstOrDefault(existing =>
            {
                var first = existing[0];
                var overlap = Math.Min(first.Right, box.Right) - Math.Max(first.Left, box.Left);
                var smaller = Math.Min(first.Width, box.Width);
                return Math.Abs(first.Left - box.Left) <= 110 &&
                    Math.Abs(first.Right - box.Right) <= 130 &&
                    smaller > 0 && overlap / smaller >= 0.7;
            });

            if (group == null)
            {
                columnGroups.Add(new List<Box> { box });
            }
            else
            {
                group.Add(box);
            }
        }

        var detections = new List<TableDetection>();
        foreach (var group in columnGroups.Where(group => group.Count >= 4))
        {
            var rows = MergeBandRows(group.OrderBy(box => box.Top).ToList());
            rows = ExpandBandRowsByRegularStep(rows, boxes);
            if (rows.Count < 4)
            {
                continue;
            }

            var bounds = Rectangle.FromLTRB(
                (int)Math.Floor(rows.Min(row => row.Left)),
                (int)Math.Floor(rows.Min(row => row.Top)),
                (int)Math.Ceiling(rows.Max(row => row.Right)),
                (int)Math.Ceiling(rows.Max(row => row.Bottom)));

            // Without a bitmap, or with fewer than 3 long vertical lines, the bounds grow to take
            // in nearby boxes.
            if (bitmap == null || DetectLongVerticalGridLines(bitmap, bounds).Count < 3)
            {
                bounds = ExpandBandBoundsWithRelatedBoxes(bounds, boxes);
            }

            var gridTop = bitmap == null ? (int?)null : GetFirstGridTopForBounds(bitmap, bounds);
            // A top grid line up to 130 below the bounds top crops the region to that line. Rows
            // ending at or above 2 below the new top are removed.
            if (gridTop.HasValue && gridTop.Value > bounds.Top && gridTop.Value - bounds.Top <= 130)
            {
                bounds = Rectangle.FromLTRB(bounds.Left, gridTop.Value, bounds.Right, bounds.Bottom);
                rows = rows.Where(row => row.Bottom > bounds.Top + 2).ToList();
            }

            if (bounds.Width < 220 || bounds.Height < 100)
            {
                continue;
            }

            var gridRowEdges = bitmap == null ? new List<int>() : GetGridRowEdgesForBounds(bitmap, bounds);
            // Grid row edges are trusted when there are at least max(3, round(70% of rows)) of
            // them; 10 rows need 7. Those edges then also set the table's top and bottom.
            if (gridRowEdges.Count >= Math.Max(3, (int)Math.Round(rows.Count * 0.7)))
            {
                bounds = Rectangle.FromLTRB(bounds.Left, gridRowEdges.First(), bounds.Right, gridRowEdges.Last());
            }

            var rowEdges = gridRowEdges.Count >= Math.Max(3, (int)Math.Round(rows.Count * 0.7))
                ? gridRowEdges
                : BuildBandRowEdges(rows, bounds);

            var detectedRows = new List<Rectangle>();
            for (var i = 0; i < rowEdges.Count - 1; i++)
            {
                if (rowEdges[i + 1] - rowEdges[i] >= 8)
                {
                    detectedRows.Add(Rectangle.FromLTRB(bounds.Left, rowEdges[i], bounds.Right, rowEdges[i + 1]));
                }
            }

            var gridColumnEdges = bitmap == null ? new List<int>() : BuildGridOnlyColumnEdges(bitmap, bounds);
            // Grid column edges need at least 4, which is three columns. Otherwise fallback edges
            // are built from an estimated column count, and a request for 3 columns is the last
            // resort when that gives fewer than 4 edges.
            var columnEdges = gridColumnEdges.Count >= 4
                ? gridColumnEdges
                : BuildFallbackEqualColumnEdges(bounds, EstimateLineLessColumnCount(bounds, boxes));
            if (columnEdges.Count < 4)
            {
                columnEdges = BuildFallbackEqualColumnEdges(bounds, columnCount: 3);
            }
            var detectedColumns = new List<Rectangle>();
            for (var i = 0; i < columnEdges.Count - 1; i++)
            {
                // Columns narrower than 12 are dropped, which is stricter than the 8 used for
                // rows.
                if (columnEdges[i + 1] - columnEdges[i] >= 12)
                {
                    detectedColumns.Add(Rectangle.FromLTRB(columnEdges[i], bounds.Top, columnEdges[i + 1], bounds.Bottom));
                }
            }

            var cells = detectedRows
                .SelectMany(row => detectedColumns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom)))
                .ToList();

            detections.Add(new TableDetection(bounds, detectedRows, detectedColumns, cells));
        }

        return detections;
    }

    /// <summary>
    /// Expects boxes sorted by top. A box whose top lies within 6 of the last merged box's top is
    /// unioned into it, and the first box's Type is kept. The merged top is the minimum, so tops of
    /// 100, 104 and 109 give one band at 100 and a new band at 109, since 109 - 100 = 9.
    /// </summary>
    private static List<Box> MergeBandRows(List<Box> boxes)
    {
        var merged = new List<Box>();
        foreach (var box in boxes)
        {
            if (merged.Count > 0 && Math.Abs(merged[^1].Top - box.Top) <= 6)
            {
                var current = merged[^1];
                merged[^1] = new Box(
                    Math.Min(current.Left, box.Left),
                    Math.Min(current.Top, box.Top),
                    Math.Max(current.Right, box.Right),
                    Math.Max(current.Bottom, box.Bottom),
                    current.Type);
            }
            else
            {
                merged.Add(box);
            }
        }

        return merged;
    }

    /// <summary>
    /// Needs at least 3 rows. The step is the median of the consecutive top differences in the
    /// range 18..90. If no positive step results, the rows are returned sorted and unchanged.
    /// </summary>
    private static List<Box> ExpandBandRowsByRegularStep(List<Box> rows, List<Box> boxes)
    {
        if (rows.Count < 3)
        {
            return rows;
        }

        rows = rows.OrderBy(row => row.Top).ToList();
        var steps = rows
            .Zip(rows.Skip(1), (a, b) => b.Top - a.Top)
            .Where(step => step >= 18 && step <= 90)
            .ToList();
        var step = Median(steps);
        if (step <= 0)
        {
            return rows;
        }

        var medianHeight = Median(rows.Select(row => row.Height), rows[0].Height);

        var left = rows.Min(row => row.Left);
        var right = rows.Max(row => row.Right);
        var expanded = rows.ToList();

        // From the topmost row upward, or from the lowest-bottom row downward, the code projects
        // up to 10 positions one step apart. With step 30 and an anchor top of 200, the upward
        // projections are 170, 140, and so on. Going upward, the projection stops once a position
        // is negative, and any position within 4 of an existing row is skipped.
        void AddProjectedRows(int direction)
        {
            var anchor = direction < 0 ? expanded.MinBy(row => row.Top)! : expanded.MaxBy(row => row.Bottom)!;
            for (var projected = 1; projected <= 10; projected++)
            {
                var projectedTop = direction < 0 ? anchor.Top - (step * projected) : anchor.Top + (step * projected);
                if (projectedTop < 0)
                {
                    break;
                }

                if (expanded.Any(row => Math.Abs(row.Top - projectedTop) <= 4))
                {
                    continue;
                }

                // Picks the box closest to the projected top, then the one nearest the median
                // height, then the one best aligned with the band's left and right edges.
                var bestCandidate = boxes
                    .Where(box => box.Width >= 12 && box.Height > 0 && box.Height <= 90)
                    .Select(box => new
                    {
                        Box = box,
                        TopDistance = Math.Abs(box.Top - projectedTop),
                        HeightSimilarity = Math.Abs(box.Height - medianHeight),
                        LeftDistance = Math.Abs(box.Left - left),
                        RightDistance = Math.Abs(box.Right - right)
                    })
                    .Where(item =>
                        item.TopDistance <= 10 &&
                        item.LeftDistance <= 70 &&
                        item.RightDistance <= 70 &&
                        item.HeightSimilarity <= Math.Max(16, medianHeight * 0.75))
                    .OrderBy(item => item.TopDistance)
                    .ThenBy(item => item.HeightSimilarity)
                    .ThenBy(item => item.LeftDistance + item.RightDistance)
                    .FirstOrDefault();

                // When no box matches, a synthetic band-wide row of median height with a null type
                // fills the position, so gaps in the rhythm are still counted as rows.
                expanded.Add(bestCandidate?.Box ?? new Box(left, projectedTop, right, projectedTop + medianHeight, null));
            }
        }

        // The upward pass runs first. The downward anchor is then chosen over the list that
        // already includes the upward additions.
        AddProjectedRows(-1);
        AddProjectedRows(1);

        return expanded.OrderBy(row => row.Top).ToList();
    }

    /// <summary>
    /// Grows the bounds, never shrinks them, to include boxes whose vertical centre lies within 12
    /// of the bounds. These boxes may sit up to 80 to the left or 260 to the right, and must be at
    /// least 12 wide and 10 tall.
    /// </summary>
    private static Rectangle ExpandBandBoundsWithRelatedBoxes(Rectangle bounds, List<Box> boxes)
    {
        var related = boxes
            .Where(box =>
                box.CenterY >= bounds.Top - 12 &&
                box.CenterY <= bounds.Bottom + 12 &&
                box.Right >= bounds.Left - 80 &&
                box.Left <= bounds.Right + 260 &&
                box.Width >= 12 &&
                box.Height >= 10)
            .ToList();
        if (related.Count == 0)
        {
            return bounds;
        }

        var left = Math.Min(bounds.Left, (int)Math.Floor(related.Min(box => box.Left)));
        var right = Math.Max(bounds.Right, (int)Math.Ceiling(related.Max(box => box.Right)));
        var top = Math.Min(bounds.Top, (int)Math.Floor(related.Min(box => box.Top)));
        var bottom = Math.Max(bounds.Bottom, (int)Math.Ceiling(related.Max(box => box.Bottom)));

        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Uses the same midpoint scheme as BuildRowEdges, applied to band boxes. Bands at 100..130 and
    /// 140..170 inside bounds 100..170 give the edges [100, 135, 170].
    /// </summary>
    private static List<int> BuildBandRowEdges(List<Box> rows, Rectangle bounds)
    {
        var edges = new List<int> { bounds.Top };
        for (var i = 0; i < rows.Count - 1; i++)
        {
            var edge = (rows[i].Bottom + rows[i + 1].Top) / 2d;
            edges.Add((int)Math.Round(edge));
        }
        edges.Add(bounds.Bottom);
        return edges.Distinct().OrderBy(edge => edge).ToList();
    }
}
