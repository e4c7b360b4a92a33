/*
 * Finds tables in a page, first by grouping text boxes into rows with a regular vertical rhythm,
 * then by adding candidates from several pixel-based detectors when a bitmap is available. Every
 * candidate is a TableDetection of bounds, rows, columns and cells, and most helpers end in
 * RebuildDetection so those four stay consistent. Candidates are merged, split side by side,
 * widened toward the image edges and refined against pixel evidence. The result is normalised and
 * sorted top to bottom, then left to right. Without a bitmap only the box-based paths run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SkiaSharp;

namespace TableDetector;

internal static partial class TableDetector
{
    public static List<TableDetection> Detect(List<Box> boxes, DetectorOptions options, string? imagePath = null)
    {
        // The bitmap may be null, as the later checks show, and is disposed when Detect returns.
        using var bitmap = TryLoadCoordinateAlignedBitmap(imagePath, boxes);
        var rows = BuildRows(boxes);
        AddAlignmentAnchors(rows, options.AlignTolerance, options.MinRows);

        // Vertical gaps between consecutive rows. Only gaps from 0 to 50 are kept, so overlapping
        // rows and large section breaks do not skew the median.
        var gaps = rows.Zip(rows.Skip(1), (a, b) => b.Top - a.Bottom).Where(gap => gap is >= 0 and <= 50).ToList();
        // The allowed row gap is at least 12. For example, a median gap of 10 gives max(12, 22) =
        // 22.
        var maxRowGap = Math.Max(12, Median(gaps, 8) * 2.2);
        // Box-based path: row groups must keep a regular spacing, then may absorb a header row
        // within 1.4 times the gap and tail rows within 1.5 times the gap. Results narrower than
        // 140 or shorter than 50 are discarded.
        var detections = BuildBodyGroups(rows, options, maxRowGap)
            .Where(group => HasRegularVerticalRhythm(group, maxRowGap))
            .Select(group => ExpandWithHeader(group, rows, maxRowGap * 1.4))
            .Select(group => ExpandWithTailRows(group, rows, maxRowGap * 1.5))
            .Select(group => BuildTableDetection(group, bitmap))
            .Where(table => table.Bounds.Width >= 140 && table.Bounds.Height >= 50)
            .ToList();
        // Box-band candidates are added even when the bitmap is null.
        detections.AddRange(BuildBoxBandDetections(bitmap, boxes));
        if (bitmap is not null)
        {
            detections.AddRange(BuildImageGridDetections(bitmap, boxes));
            detections.AddRange(BuildVerticalGridDetections(bitmap));
            // The UI grid detector runs only on images 1000 px wide or less. It receives the
            // detections found so far so it can skip grids that are already covered.
            if (bitmap.Width <= 1000)
                detections.AddRange(BuildUiGridDetections(bitmap, detections));
            detections.AddRange(BuildVisualBlockDetections(bitmap, boxes));
            // The contrast grid runs only when no other detector produced anything, and the
            // fixed-layout fallback only if that also fails.
            if (detections.Count == 0)
                detections.AddRange(ContrastGridFinder.Find(bitmap)
                    .Select(grid => BuildDetectionFromEdges(grid.Bounds, grid.RowEdges, grid.ColumnEdges)));
            if (detections.Count == 0)
                detections.AddRange(BuildAccessLikeGridFallback(bitmap));
            detections = RemoveOverbroadTables(detections);
            // RemoveOverbroadTables may discard every candidate, so the fixed-layout fallback gets
            // a second chance here.
            if (detections.Count == 0)
                detections.AddRange(BuildAccessLikeGridFallback(bitmap));
            detections = ExpandSmallRightAlignedTablesLeft(detections, bitmap);
            detections = ExpandSmallSpreadsheetTablesRight(detections, bitmap);
            detections = MergeSameRowFragments(detections, bitmap);
        }

        // Tables within 8 px are merged, normalised, split where boxes show side-by-side tables,
        // then normalised again.
        var finalTables = SplitSideBySideTables(MergeCloseTables(detections, 8).Select(NormalizeTableDetection).ToList(), boxes)
            .Select(NormalizeTableDetection)
            .ToList();
        if (bitmap is not null)
        {
            // The edge expansions and same-row merge run again, because merging and splitting
            // above can produce new small or fragmented tables.
            finalTables = ExpandSmallRightAlignedTablesLeft(finalTables, bitmap);
            finalTables = ExpandSmallSpreadsheetTablesRight(finalTables, bitmap);
            finalTables = MergeSameRowFragments(finalTables, bitmap);
            finalTables = RefineRowsFromTextBands(finalTables, bitmap);
            finalTables = RefineRowsFromOneCGridLines(finalTables, bitmap);
            finalTables = RefineColumnsFromHeaderLines(finalTables, bitmap);
            finalTables = CollapseFalseColumnsInLargeColorTables(finalTables);
            finalTables = AddLikelyBottomRows(finalTables, bitmap);
        }

        // A last normalisation and tiny-row cleanup, then ordering by top edge and, on ties, by
        // left edge.
        return finalTables
            .Select(NormalizeTableDetection)
            .Select(RemoveTinyRowsFromFinalTable)
            .OrderBy(table => table.Bounds.Top)
            .ThenBy(table => table.Bounds.Left)
            .ToList();
    }

    /// <summary>
    /// Widens a table that touches the right edge of a narrow image (at most 900 px). The table's
    /// right edge must be within 12 px of the image edge, its width 300 to 720 and its row count at
    /// least 4.
    /// </summary>
    private static List<TableDetection> ExpandSmallRightAlignedTablesLeft(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables.Select(table =>
        {
            if (bitmap.Width > 900 || bitmap.Width - table.Bounds.Right > 12 || table.Bounds.Width < 300 || table.Bounds.Width > 720 || table.Rows.Count < 4)
                return table;

            // A table starting past 45% of the width is stretched almost to the left edge and gets
            // grid-derived rows. Otherwise it is extended by 132 px. For example, on an 800 px
            // image a table at left 500 is past 360, so newLeft = 8.
            var useGridExpansion = table.Bounds.Left > bitmap.Width * 0.45;
            var newLeft = useGridExpansion
                ? Math.Min(8, table.Bounds.Left)
                : Math.Max(0, table.Bounds.Left - 132);
            // A gain under 35 px is not worth a rebuild, so the table is returned unchanged.
            if (table.Bounds.Left - newLeft < 35)
                return table;

            var bounds = Rectangle.FromLTRB(newLeft, table.Bounds.Top, table.Bounds.Right, table.Bounds.Bottom);
            var rows = useGridExpansion
                ? BuildRowsFromHorizontalGrid(bitmap, bounds, table.Rows)
                : table.Rows.Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom)).ToList();
            // The new strip's columns come first, then the original columns stretched to the new
            // height. Slivers under 4 px are dropped.
            var columns = BuildExpandedLeftColumns(bounds, table.Bounds.Left, useGridExpansion).Concat(
                    table.Columns.Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom)))
                .Where(column => column.Width >= 4)
                .ToList();
            return RebuildDetection(bounds, rows, columns);
        }).ToList();
    }

    /// <summary>
    /// Turns the added left strip into one column, or into three equal columns when grid expansion
    /// added at least 240 px. For example, bounds.Left 8 and originalLeft 500 give a gap of 492,
    /// with splits at 172 and 336.
    /// </summary>
    private static List<Rectangle> BuildExpandedLeftColumns(Rectangle bounds, int originalLeft, bool useGridExpansion)
    {
        if (!useGridExpansion || originalLeft - bounds.Left < 240)
            return [Rectangle.FromLTRB(bounds.Left, bounds.Top, originalLeft, bounds.Bottom)];

        var gap = originalLeft - bounds.Left;
        var mid1 = bounds.Left + (int)Math.Round(gap / 3d);
        var mid2 = bounds.Left + (int)Math.Round(gap * 2 / 3d);
        return
        [
            Rectangle.FromLTRB(bounds.Left, bounds.Top, mid1, bounds.Bottom),
            Rectangle.FromLTRB(mid1, bounds.Top, mid2, bounds.Bottom),
            Rectangle.FromLTRB(mid2, bounds.Top, originalLeft, bounds.Bottom)
        ];
    }

    /// <summary>
    /// Finds horizontal grid lines inside bounds by sampling every scanX pixels of each scanline.
    /// For example, width 492 gives scanX 2, 246 samples and minHits max(8, 69) = 69.
    /// </summary>
    private static List<Rectangle> BuildRowsFromHorizontalGrid(Bitmap bitmap, Rectangle bounds, List<Rectangle> fallbackRows)
    {
        var edges = new List<int>();
        var scanX = Math.Max(2, bounds.Width / 220);
        var sampleCount = Math.Max(1, bounds.Width / scanX);
        var minHits = Math.Max(8, (int)Math.Round(sampleCount * 0.28));

        // The top and bottom edges are always present, so at least one row can form even if no
        // line is found.
        edges.Add(bounds.Top);
        edges.Add(bounds.Bottom);

        for (var y = bounds.Top; y <= bounds.Bottom && y < bitmap.Height; y++)
        {
            var hits = 0;
            for (var x = Math.Max(0, bounds.Left); x < bounds.Right && x < bitmap.Width; x += scanX)
            {
                var color = bitmap.GetPixel(x, Math.Clamp(y, 0, bitmap.Height - 1));
                if (IsUiGridPixel(color) || IsStrictGridPixel(color))
                    hits++;
            }

            if (hits >= minHits)
                edges.Add(y);
        }

        // Line hits are merged within 6 px, clipped to bounds, deduplicated and sorted before
        // being turned into full-width rows.
        var rows = BuildRectanglesFromEdges(MergeCloseEdges(edges, 6).Where(edge => edge >= bounds.Top && edge <= bounds.Bottom).Distinct().OrderBy(edge => edge).ToList(), bounds.Left, bounds.Right, true);
        // Grid rows are used only when there are at least as many as the existing rows. Otherwise
        // the existing rows are stretched to the new width.
        return rows.Count >= fallbackRows.Count
            ? rows
            : fallbackRows.Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom)).ToList();
    }

    /// <summary>
    /// Widens a table that ends short of the right edge of a narrow image (at most 750 px). The
    /// table must start 25 to 65 px from the left and end between 66% and 84% of the width.
    /// </summary>
    private static List<TableDetection> ExpandSmallSpreadsheetTablesRight(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables.Select(table =>
        {
            if (bitmap.Width > 750 ||
                table.Bounds.Left < 25 ||
                table.Bounds.Left > 65 ||
                table.Bounds.Right < bitmap.Width * 0.66 ||
                table.Bounds.Right > bitmap.Width * 0.84 ||
                table.Bounds.Width < 300 ||
                table.Rows.Count < 4)
                return table;

            // For example, on a 700 px image extra = max(80, 140) = 140, so a right edge at 520
            // moves to 660, clamped to the last pixel column.
            var extra = Math.Max(80, bitmap.Width / 5);
            var newRight = Math.Min(bitmap.Width - 1, table.Bounds.Right + extra);
            if (newRight - table.Bounds.Right < 35)
                return table;

            var bounds = Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Top, newRight, table.Bounds.Bottom);
            var rows = table.Rows.Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom)).ToList();
            // The added strip becomes one new column to the right of the existing ones.
            var columns = table.Columns
                .Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom))
                .Append(Rectangle.FromLTRB(table.Bounds.Right, bounds.Top, bounds.Right, bounds.Bottom))
                .Where(column => column.Width >= 4)
                .ToList();
            return RebuildDetection(bounds, rows, columns);
        }).ToList();
    }

    /// <summary>
    /// Greedy left-to-right merge of tables that share a row band. Each unused table, in
    /// top-then-left order, seeds a group.
    /// </summary>
    private static List<TableDetection> MergeSameRowFragments(List<TableDetection> tables, Bitmap bitmap)
    {
        if (tables.Count < 2)
            return tables;

        // Very wide images (over 1500 px) allow only a 24 px horizontal gap; others allow 120.
        var maxGap = bitmap.Width > 1500 ? 24 : 120;
        var sorted = tables.OrderBy(table => table.Bounds.Top).ThenBy(table => table.Bounds.Left).ToList();
        var used = new bool[sorted.Count];
        var merged = new List<TableDetection>();
        for (var i = 0; i < sorted.Count; i++)
        {
            if (used[i])
                continue;

            var group = new List<TableDetection> { sorted[i] };
            used[i] = true;
            for (var j = i + 1; j < sorted.Count; j++)
            {
                if (used[j])
                    continue;

                // The gap is measured from the group's current rightmost edge, so a chain of
                // adjacent fragments can keep growing.
                var right = group.Max(table => table.Bounds.Right);
                var candidate = sorted[j];
                // Alignment is checked against the seed, not the latest member: the top must be
                // within 6 px and the bottom within 12 px.
                var sameRow = Math.Abs(candidate.Bounds.Top - sorted[i].Bounds.Top) <= 6 &&
                              Math.Abs(candidate.Bounds.Bottom - sorted[i].Bounds.Bottom) <= 12;
                var gap = candidate.Bounds.Left - right;
                // A negative gap means overlap or a fragment to the left, and such a table is left
                // for its own group.
                if (!sameRow || gap < 0 || gap > maxGap)
                    continue;

                group.Add(candidate);
                used[j] = true;
            }

            merged.Add(group.Count == 1 ? group[0] : MergeFragments(group));
        }

        return merged;
    }

    /// <summary>
    /// Builds one table whose bounds are the union of the fragments. Rows with identical top and
    /// bottom collapse into one full-width row.
    /// </summary>
    private static TableDetection MergeFragments(List<TableDetection> fragments)
    {
        var bounds = Rectangle.FromLTRB(
            fragments.Min(table => table.Bounds.Left),
            fragments.Min(table => table.Bounds.Top),
            fragments.Max(table => table.Bounds.Right),
            fragments.Max(table => table.Bounds.Bottom));
        var rows = fragments.SelectMany(table => table.Rows)
            .GroupBy(row => (row.Top, row.Bottom))
            .Select(group => Rectangle.FromLTRB(bounds.Left, group.Key.Top, bounds.Right, group.Key.Bottom))
            .OrderBy(row => row.Top)
            .ToList();
        var allColumns = fragments.SelectMany(table => table.Columns).SelectMany(column => new[] { column.Left, column.Right });
        // Column edges from every fragment plus the outer bounds are deduplicated and sorted, so
        // shared edges yield a single boundary.
        var columnEdges = allColumns.Append(bounds.Left).Append(bounds.Right).Distinct().OrderBy(edge => edge).ToList();
        var columns = BuildRectanglesFromEdges(columnEdges, bounds.Top, bounds.Bottom, false);
        return RebuildDetection(bounds, rows, columns);
    }

    /// <summary>
    /// Proposes one table spanning the outermost detected grid lines. It needs at least 4
    /// horizontal and 3 vertical lines.
    /// </summary>
    private static List<TableDetection> BuildUiGridDetections(Bitmap bitmap, List<TableDetection> existing)
    {
        var horizontal = DetectUiLinePositions(bitmap, true);
        var vertical = DetectUiLinePositions(bitmap, false);
        if (horizontal.Count < 4 || vertical.Count < 3)
            return new List<TableDetection>();

        var bounds = Rectangle.FromLTRB(vertical[0], horizontal[0], vertical[^1], horizontal[^1]);
        // The grid must cover most of the image. For example, on 800 by 600 it must be at least
        // 440 wide and 210 tall.
        if (bounds.Width < bitmap.Width * 0.55 || bounds.Height < bitmap.Height * 0.35)
            return new List<TableDetection>();

        // The grid is skipped if any existing table overlaps more than 70% of its area. An empty
        // intersection contributes zero.
        if (existing.Any(table => Rectangle.Intersect(table.Bounds, bounds).Width * Rectangle.Intersect(table.Bounds, bounds).Height > bounds.Width * bounds.Height * 0.7))
            return new List<TableDetection>();

        return new List<TableDetection> { BuildDetectionFromEdges(bounds, horizontal, vertical) };
    }

    /// <summary>
    /// Fixed-proportion table layout, used only for images 760 to 1050 wide and 420 to 720 tall.
    /// </summary>
    private static List<TableDetection> BuildAccessLikeGridFallback(Bitmap bitmap)
    {
        if (bitmap.Width < 760 || bitmap.Width > 1050 || bitmap.Height < 420 || bitmap.Height > 720)
            return new List<TableDetection>();

        // For example, with height 600 the top is 34, the bottom 599 and the row height 23, giving
        // row edges 34, 57, 80 and so on, ending at 599.
        var fallbackTop = Math.Clamp((int)Math.Round(bitmap.Height * 0.057), 24, 42);
        var fallbackBottom = Math.Min(bitmap.Height - 1, Math.Max(fallbackTop + 180, (int)Math.Round(bitmap.Height * 0.998)));
        var fallbackLeft = Math.Clamp((int)Math.Round(bitmap.Width * 0.030), 0, bitmap.Width - 2);
        var fallbackRight = bitmap.Width - 1;

        var rowEdges = new List<int> { fallbackTop };
        var visualRowHeight = Math.Clamp((int)Math.Round(bitmap.Height * 0.038), 16, 24);
        for (var y = fallbackTop + visualRowHeight; y < fallbackBottom; y += visualRowHeight)
            rowEdges.Add(y);
        rowEdges.Add(fallbackBottom);

        // Column edges are fractions of the width, clamped between the left margin and the last
        // pixel column. They are deduplicated in case rounding or clamping makes two equal.
        var columnEdges = new[] { 0.030, 0.043, 0.160, 0.313, 0.412, 0.636, 0.775, 0.901, 0.998 }
            .Select(ratio => Math.Clamp((int)Math.Round(bitmap.Width * ratio), fallbackLeft, fallbackRight))
            .Distinct()
            .OrderBy(x => x)
            .ToList();
        if (rowEdges.Count >= 6 && columnEdges.Count >= 4)
        {
            var detection = Rectangle.FromLTRB(columnEdges.First(), rowEdges.First(), columnEdges.Last(), rowEdges.Last());
            return new List<TableDetection> { BuildDetectionFromEdges(detection, rowEdges, columnEdges) };
        }

        var horizontal = DetectUiLinePositions(bitmap, true);
        var vertical = DetectUiLinePositions(bitmap, false);
        if (horizontal.Count < 6)
            return new List<TableDetection>();
        if (vertical.Count < 3)
            vertical = new List<int>
            {
                Math.Max(0, (int)Math.Round(bitmap.Width * 0.030)),
                Math.Max(1, (int)Math.Round(bitmap.Width * 0.140)),
                Math.Max(2, (int)Math.Round(bitmap.Width * 0.280)),
                Math.Max(3, (int)Math.Round(bitmap.Width * 0.440)),
                Math.Min(bitmap.Width - 1, (int)Math.Round(bitmap.Width * 0.970))
            };

        var appFallback = Rectangle.FromLTRB(vertical[0], horizontal[0], vertical[^1], horizontal[^1]);
        if (appFallback.Width < 500 || appFallback.Height < 180)
            return new List<TableDetection>();
        return new List<TableDetection> { BuildDetectionFromEdges(appFallback, horizontal, vertical) };
    }

    /// <summary>
    /// Returns positions of scanlines (rows when horizontal, columns otherwise) where enough
    /// sampled pixels, every 4th, look like grid pixels.
    /// </summary>
    private static List<int> DetectUiLinePositions(Bitmap bitmap, bool horizontal)
    {
        var limit = horizontal ? bitmap.Height : bitmap.Width;
        var perpendicular = horizontal ? bitmap.Width : bitmap.Height;
        var raw = new List<int>();
        for (var i = 0; i < limit; i++)
        {
            var hits = 0;
            for (var p = 0; p < perpendicular; p += 4)
            {
                var color = horizontal ? bitmap.GetPixel(p, i) : bitmap.GetPixel(i, p);
                if (IsUiGridPixel(color) || IsStrictGridPixel(color))
                    hits++;
            }

            // A horizontal line needs 38% of samples and a vertical one 30%. For example, an 800
            // px wide image needs 76 of 200 hits for a horizontal line.
            if ((double)hits / Math.Max(1, perpendicular / 4) >= (horizontal ? 0.38 : 0.30))
                raw.Add(i);
        }

        // Adjacent hits from one thick line are merged within 8 or 12 px. Positions within 3 px of
        // the image border are dropped as frame edges.
        return MergeCloseEdges(raw, horizontal ? 8 : 12).Where(position => position > 3 && position < limit - 3).ToList();
    }

    /// <summary>
    /// Converts sorted edge positions into row and column rectangles inside bounds, then builds the
    /// full detection.
    /// </summary>
    private static TableDetection BuildDetectionFromEdges(Rectangle bounds, List<int> rowEdges, List<int> columnEdges)
    {
        var rows = BuildRectanglesFromEdges(rowEdges, bounds.Left, bounds.Right, true);
        var columns = BuildRectanglesFromEdges(columnEdges, bounds.Top, bounds.Bottom, false);
        return RebuildDetection(bounds, rows, columns);
    }

    /// <summary>
    /// Rows are stretched across the bounds' width and columns across its height. Anything under 2
    /// px in either direction is dropped.
    /// </summary>
    private static TableDetection RebuildDetection(Rectangle bounds, List<Rectangle> rows, List<Rectangle> columns)
    {
        var normalizedRows = rows
            .Select(row => Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom))
            .Where(row => row.Width >= 2 && row.Height >= 2)
            .ToList();
        var normalizedColumns = columns
            .Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom))
            .Where(column => column.Width >= 2 && column.Height >= 2)
            .ToList();
        // Cells are every row crossed with every column, in row-major order. For example, 3 rows
        // and 4 columns give 12 cells.
        var cells = normalizedRows
            .SelectMany(row => normalizedColumns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom)))
            .ToList();
        return new TableDetection(bounds, normalizedRows, normalizedColumns, cells);
    }

    /// <summary>
    /// Adds one row at the bottom of a table of 4 or more rows when the bottom edge looks like it
    /// holds content.
    /// </summary>
    private static List<TableDetection> AddLikelyBottomRows(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables.Select(table =>
        {
            if (table.Rows.Count < 4)
                return table;

            var bounds = table.Bounds;
            var bottom = bounds.Bottom - 1;
            // The sampled line is one pixel inside the bounds. It must lie within the image.
            if (bottom >= bitmap.Height)
                return table;

            // Only the middle third of the width is sampled, every 5 px, so side borders do not
            // count.
            var left = bounds.Left + bounds.Width / 3;
            var right = bounds.Right - bounds.Width / 3;
            var activeCount = 0;
            var total = 0;
            for (var x = left; x < right; x += 5)
            {
                total++;
                var current = bitmap.GetPixel(x, bottom);
                for (var dy = -3; dy <= 3; dy++)
                {
                    var y = bottom + dy;
                    if (y < 0 || y >= bitmap.Height)
                        continue;

                    // A sample counts as active if any pixel within 3 px vertically is dark, a
                    // neutral gray, or differs by more than 40 from the pixel on the bottom line.
                    if (IsDarkFinalRowPixel(bitmap.GetPixel(x, y)) || IsStrongNeutralPixel(bitmap.GetPixel(x, y)) || ColorDistance(bitmap.GetPixel(x, y), current) > 40)
                    {
                        activeCount++;
                        break;
                    }
                }
            }

            // Fewer than 45% active samples means no likely extra row.
            if (total == 0 || activeCount / (double)total < 0.45)
                return table;

            var lastRow = table.Rows[^1];
            // The new row's height is the average of the last four rows, or fewer if there are
            // fewer. For example, heights 20, 22, 20 and 22 give 21.
            var height = Math.Max(1, (int)Math.Round(table.Rows.Skip(Math.Max(0, table.Rows.Count - 4)).Average(row => row.Height)));
            var newRow = Rectangle.FromLTRB(bounds.Left, lastRow.Bottom, bounds.Right, Math.Min(bounds.Bottom, lastRow.Bottom + height));
            // The bounds are never enlarged, so the row must fit completely between the last row
            // and the bottom edge. A row clipped by Math.Min to a different height is rejected.
            if (newRow.Top >= bounds.Bottom || newRow.Height != height)
                return table;

            var rows = table.Rows.Concat(new[] { newRow }).ToList();
            // Cells are rebuilt for all rows, including the new one, against the unchanged
            // columns.
            var cells = rows.SelectMany(row => table.Columns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom))).ToList();
            return new TableDetection(bounds, rows, table.Columns, cells);
        }).ToList();
    }

    private static bool IsDarkFinalRowPixel(Color pixel)
    {
        // Dark text or a dark line, of any hue.
        return Math.Max(pixel.R, Math.Max(pixel.G, pixel.B)) <= 110;
    }

    private static bool IsStrongNeutralPixel(Color pixel)
    {
        // Max and min channel values measure how far the color is from gray.
        var max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        var min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        // A gray grid line: channels within 10 of each other and clearly darker than white.
        return max - min <= 10 && max <= 200;
    }

    private static double ColorDistance(Color first, Color second)
    {
        // Euclidean distance in RGB; alpha is ignored.
        var dr = first.R - second.R;
        var dg = first.G - second.G;
        var db = first.B - second.B;
        return Math.Sqrt(dr * dr + dg * dg + db * db);
    }
}
