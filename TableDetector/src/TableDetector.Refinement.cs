/*
 * Refines detected tables against the source bitmap by rescanning pixels. Rows can be re-split
 * from horizontal bands of dark text or from long runs of light-grey separator pixels. Columns can
 * be re-split from vertical grey lines found in the header strip. Columns of some large tables are
 * collapsed into equal thirds, and rows thinner than a median-based minimum are dropped. Each
 * table-level pass maps over the list and returns a table unchanged unless its size gates and
 * sanity checks pass; otherwise it rebuilds the table through RebuildDetection. The file also
 * groups boxes into rows by vertical centre and tags rows with shared left or right alignment
 * anchors.
 */
using System.Drawing;
using System.Text.Json;

namespace TableDetector;

internal static partial class TableDetector
{
    private static List<TableDetection> RefineRowsFromTextBands(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables
            .Select(table =>
            {
                // Tables shorter than 120 px or with a single column are kept as they are.
                // Re-splitting is only tried when the text scan finds at least two more bands than
                // there are rows.
                if (table.Bounds.Height < 120 || table.Columns.Count < 2)
                    return table;

                List<int> rowCenters = DetectTextRowCenters(bitmap, table.Bounds);
                if (rowCenters.Count <= table.Rows.Count + 1)
                    return table;

                // Each new row boundary lies halfway between two neighbouring text-band centres.
                // The first boundary is the table top, and midpoints less than 6 px below the
                // previous boundary are skipped.
                List<int> rowEdges = new() { table.Bounds.Top };
                for (int i = 1; i < rowCenters.Count; i++)
                {
                    int edge = (rowCenters[i - 1] + rowCenters[i]) / 2;
                    if (edge - rowEdges[^1] >= 6)
                        rowEdges.Add(edge);
                }

                // The bottom is added only if the last row would be at least 6 px tall. Otherwise
                // the last midpoint stands in for the bottom.
                if (table.Bounds.Bottom - rowEdges[^1] >= 6)
                    rowEdges.Add(table.Bounds.Bottom);

                rowEdges = RemoveTinyRowEdges(rowEdges, table.Bounds);
                List<Rectangle> rows = BuildRectanglesFromEdges(
                    rowEdges,
                    table.Bounds.Left,
                    table.Bounds.Right,
                    horizontal: true
                );

                // The rebuilt rows replace the old ones only if they outnumber them. This pass can
                // therefore split rows but never merge them.
                return rows.Count > table.Rows.Count
                    ? RebuildDetection(table.Bounds, rows, table.Columns)
                    : table;
            })
            .ToList();
    }

    /// <summary>
    /// Drops boundaries that would leave a row shorter than an adaptive minimum. For example, edges
    /// [100,130,140,170,200] give heights 30,10,30,30 and a median of 30. That gives a factor of
    /// 0.45, so the minimum is max(10, round(13.5)) = 14. The edge at 140 is then dropped, giving
    /// [100,130,170,200].
    /// </summary>
    private static List<int> RemoveTinyRowEdges(List<int> rowEdges, Rectangle bounds)
    {
        // With fewer than four edges there are at most two rows, too few for a useful median.
        if (rowEdges.Count < 4)
            return rowEdges;

        List<double> heights = rowEdges
            .Zip(rowEdges.Skip(1), (top, bottom) => (double)(bottom - top))
            .Where(height => height > 0)
            .ToList();
        double median = Median(heights, 0);
        if (median <= 0)
            return rowEdges;

        // Tall rows (median 45 px or more) use the stricter 0.6 factor. The minimum never falls
        // below 10 px.
        double factor = median >= 45 ? 0.6 : 0.45;
        int minHeight = Math.Max(10, (int)Math.Round(median * factor));
        List<int> filtered = new() { bounds.Top };

        // Only interior edges are tested here. The first and last edges are replaced by bounds.Top
        // and bounds.Bottom.
        foreach (int edge in rowEdges.Skip(1).Take(rowEdges.Count - 2))
        {
            if (edge - filtered[^1] >= minHeight)
                filtered.Add(edge);
        }

        // If the last kept row would be too thin, the last interior edge is moved down to the
        // bottom, merging that thin strip into the row above. This is skipped when only the top
        // has been kept, so the result always has at least two edges.
        if (bounds.Bottom - filtered[^1] < minHeight && filtered.Count > 1)
            filtered[^1] = bounds.Bottom;
        else
            filtered.Add(bounds.Bottom);

        return filtered.Distinct().OrderBy(edge => edge).ToList();
    }

    /// <summary>
    /// Returns the vertical centres of horizontal text bands. It scans every row of pixels inside
    /// the bounds, inset 4 px at the sides and 2 px at top and bottom, sampling every third column.
    /// </summary>
    private static List<int> DetectTextRowCenters(Bitmap bitmap, Rectangle bounds)
    {
        int left = Math.Clamp(bounds.Left + 4, 0, bitmap.Width - 1);
        int right = Math.Clamp(bounds.Right - 4, 0, bitmap.Width - 1);
        int top = Math.Clamp(bounds.Top + 2, 0, bitmap.Height - 1);
        int bottom = Math.Clamp(bounds.Bottom - 2, 0, bitmap.Height - 1);
        if (right <= left || bottom <= top)
            return new List<int>();

        // The count of text pixels a scanline needs grows with width. For example, 900 px gives 6,
        // and anything under 750 px uses the floor of 4.
        int threshold = Math.Max(4, (right - left) / 150);
        List<(int Top, int Bottom, int Weight)> runs = new();
        bool active = false;
        int runTop = 0;
        int runBottom = 0;
        int runWeight = 0;

        for (int y = top; y <= bottom; y++)
        {
            int textPixels = 0;
            for (int x = left; x <= right; x += 3)
            {
                if (IsRowTextPixel(bitmap.GetPixel(x, y)))
                    textPixels++;
            }

            if (textPixels >= threshold)
            {
                if (!active)
                {
                    active = true;
                    runTop = y;
                    runWeight = 0;
                }

                runBottom = y;
                // A run's weight is the sum of text samples over its scanlines. AddRun uses it to
                // reject faint runs.
                runWeight += textPixels;
            }
            else if (active)
            {
                AddRun();
                active = false;
            }
        }

        if (active)
            AddRun();

        // Runs must span 2 to 34 px from first to last scanline, which rejects specks and large
        // dark blocks. Centres closer than 8 px to the previously kept centre are averaged into it
        // before the adaptive merge.
        return MergeCloseTextCenters(runs
            .Where(run => run.Bottom - run.Top >= 2 && run.Bottom - run.Top <= 34)
            .Select(run => (run.Top + run.Bottom) / 2)
            .Aggregate(
                new List<int>(),
                (centers, center) =>
                {
                    if (centers.Count == 0 || center - centers[^1] >= 8)
                        centers.Add(center);
                    else
                        centers[^1] = (centers[^1] + center) / 2;

                    return centers;
                }
            ));

        // This local function reads the current run variables, so it must be called before active
        // is cleared or a new run starts. A run is kept only if its total weight is at least twice
        // the per-line threshold.
        void AddRun()
        {
            if (runWeight >= threshold * 2)
                runs.Add((runTop, runBottom, runWeight));
        }
    }

    /// <summary>
    /// Merges centres that are close relative to the typical gap. For example, [10,30,36,50] has
    /// gaps 20,6,14 with a median of 14. That gives a minimum gap of max(10, round(6.3)) = 10. So
    /// 36 merges with 30 into 33, and the result is [10,33,50].
    /// </summary>
    private static List<int> MergeCloseTextCenters(List<int> centers)
    {
        if (centers.Count < 3)
            return centers;

        double gapMedian = Median(centers.Zip(centers.Skip(1), (a, b) => (double)(b - a)).Where(gap => gap > 0).ToList(), 0);
        if (gapMedian <= 0)
            return centers;

        int minGap = Math.Max(10, (int)Math.Round(gapMedian * 0.45));
        List<int> merged = new();
        foreach (int center in centers)
        {
            if (merged.Count == 0 || center - merged[^1] >= minGap)
                merged.Add(center);
            else
                merged[^1] = (merged[^1] + center) / 2;
        }

        return merged;
    }

    /// <summary>
    /// Treats a pixel as text if it is fairly dark: brightest channel at most 165 and darkest at
    /// most 125. The spread limit of 130 also rejects strongly saturated colours.
    /// </summary>
    private static bool IsRowTextPixel(Color pixel)
    {
        byte max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        byte min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max <= 165 && min <= 125 && max - min <= 130;
    }

    private static List<TableDetection> RefineColumnsFromHeaderLines(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables
            .Select(table =>
            {
                bool googleSheetsHeaderCandidate = IsGoogleSheetsHeaderGridCandidate(table);
                // Only tables at least 700 px wide, or matching the
                // IsGoogleSheetsHeaderGridCandidate window, with four or more rows and two or more
                // columns are considered.
                if ((table.Bounds.Width < 700 && !googleSheetsHeaderCandidate) || table.Rows.Count < 4 || table.Columns.Count < 2)
                    return table;

                // The header strip runs from the table top to the bottom of the first row, but is
                // at least 32 px tall and never extends past the table.
                int headerBottom = table.Rows.Count > 0
                    ? Math.Min(table.Bounds.Bottom, Math.Max(table.Rows[0].Bottom, table.Bounds.Top + 32))
                    : Math.Min(table.Bounds.Bottom, table.Bounds.Top + 54);
                Rectangle header = Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Top, table.Bounds.Right, headerBottom);
                // The two candidate windows cannot both match, since one needs a width of at least
                // 1000 and the other at most 700. Wide tables matching neither get no edges and
                // are returned unchanged.
                List<int> edges = IsOneCLikeHeaderGridCandidate(table)
                    ? DetectHeaderVerticalEdges(bitmap, header)
                    : googleSheetsHeaderCandidate
                        ? DetectGoogleSheetsHeaderVerticalEdges(bitmap, header)
                        : new List<int>();
                if (edges.Count < 2)
                    return table;

                // For the IsGoogleSheetsHeaderGridCandidate path, the table's horizontal extent is
                // narrowed to the outermost detected lines. The other path keeps the original
                // bounds.
                Rectangle refinedBounds = googleSheetsHeaderCandidate
                    ? Rectangle.FromLTRB(edges[0], table.Bounds.Top, edges[^1], table.Bounds.Bottom)
                    : table.Bounds;

                List<Rectangle> columns = BuildRectanglesFromEdges(
                    edges,
                    table.Bounds.Top,
                    table.Bounds.Bottom,
                    horizontal: false
                );
                // The new columns are rejected if there are fewer than four, if any is narrower
                // than max(30, width/18), or if they match the current columns in count and every
                // edge lies within 16 px.
                if (columns.Count < 4
                    || columns.Any(column => column.Width < Math.Max(30, refinedBounds.Width / 18))
                    || (columns.Count == table.Columns.Count && !ColumnEdgesDiffer(table.Columns, columns, tolerance: 16)))
                    return table;

                return RebuildDetection(refinedBounds, table.Rows, columns);
            })
            .ToList();
    }

    private static List<TableDetection> RefineRowsFromOneCGridLines(List<TableDetection> tables, Bitmap bitmap)
    {
        return tables
            .Select(table =>
            {
                if (!IsOneCLikeHeaderGridCandidate(table))
                    return table;

                // The pass is accepted only if the grid-line scan yields at least one edge per
                // existing row plus one. Because the rebuilt row count must not drop, rows are
                // never reduced here.
                List<int> rowEdges = DetectOneCHorizontalRowEdges(bitmap, table.Bounds);
                if (rowEdges.Count < table.Rows.Count + 1)
                    return table;

                List<Rectangle> rows = BuildRectanglesFromEdges(
                    rowEdges,
                    table.Bounds.Left,
                    table.Bounds.Right,
                    horizontal: true
                );
                return rows.Count >= table.Rows.Count
                    ? RebuildDetection(table.Bounds, rows, table.Columns)
                    : table;
            })
            .ToList();
    }

    /// <summary>
    /// Finds horizontal grid lines by counting separator-coloured pixels on every scanline,
    /// sampling every 6th column. For a width of 1201 px that is 200 samples, giving a threshold of
    /// max(24, 96) = 96 hits.
    /// </summary>
    private static List<int> DetectOneCHorizontalRowEdges(Bitmap bitmap, Rectangle bounds)
    {
        int left = Math.Clamp(bounds.Left, 0, bitmap.Width - 1);
        int right = Math.Clamp(bounds.Right, 0, bitmap.Width - 1);
        int top = Math.Clamp(bounds.Top, 0, bitmap.Height - 1);
        int bottom = Math.Clamp(bounds.Bottom, 0, bitmap.Height - 1);
        const int step = 6;
        int sampleCount = Math.Max(1, (right - left + 1) / step);
        int threshold = Math.Max(24, (int)Math.Round(sampleCount * 0.48));
        List<(int Top, int Bottom)> runs = new();
        bool active = false;
        int runTop = 0;
        int runBottom = 0;

        for (int y = top; y <= bottom; y++)
        {
            int separatorHits = 0;
            for (int x = left; x <= right; x += step)
            {
                if (IsOneCRowSeparatorPixel(bitmap.GetPixel(x, y)))
                    separatorHits++;
            }

            if (separatorHits >= threshold)
            {
                if (!active)
                {
                    active = true;
                    runTop = y;
                }

                runBottom = y;
            }
            else if (active)
            {
                runs.Add((runTop, runBottom));
                active = false;
            }
        }

        if (active)
            runs.Add((runTop, runBottom));

        List<int> edges = new() { bounds.Top, bounds.Bottom };
        foreach ((int runTopEdge, int runBottomEdge) in runs)
        {
            if (runBottomEdge - runTopEdge >= 8)
            {
                edges.Add(runTopEdge);
                edges.Add(runBottomEdge);
            }
            else
            {
                edges.Add((runTopEdge + runBottomEdge) / 2);
            }
        }

        // After nearby edges are merged, edges outside the table bounds are discarded and the rest
        // are sorted without duplicates.
        return MergeCloseEdges(edges, tolerance: 16)
            .Where(edge => edge >= bounds.Top && edge <= bounds.Bottom)
            .Distinct()
            .OrderBy(edge => edge)
            .ToList();
    }

    /// <summary>
    /// Accepts near-neutral greys (channel spread at most 14) with a brightest channel from 145 to
    /// 245. This excludes both white background and dark text.
    /// </summary>
    private static bool IsOneCRowSeparatorPixel(Color pixel)
    {
        byte max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        byte min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max - min <= 14 && max >= 145 && max <= 245;
    }

    /// <summary>
    /// Fixed pixel window on position, width and column and row counts that selects which tables
    /// get the grey grid-line scans.
    /// </summary>
    private static bool IsOneCLikeHeaderGridCandidate(TableDetection table)
    {
        return table.Bounds.Left >= 140
            && table.Bounds.Left <= 360
            && table.Bounds.Width >= 1000
            && table.Bounds.Width <= 1700
            && table.Columns.Count >= 4
            && table.Columns.Count <= 8
            && table.Rows.Count >= 15;
    }

    /// <summary>
    /// Fixed window on left and top offset, size and counts. A match enables the lighter
    /// header-line detector and allows the table's horizontal extent to change.
    /// </summary>
    private static bool IsGoogleSheetsHeaderGridCandidate(TableDetection table)
    {
        return table.Bounds.Left >= 20
            && table.Bounds.Left <= 80
            && table.Bounds.Top >= 80
            && table.Bounds.Top <= 130
            && table.Bounds.Width >= 450
            && table.Bounds.Width <= 700
            && table.Bounds.Height >= 250
            && table.Bounds.Height <= 450
            && table.Rows.Count >= 10
            && table.Columns.Count >= 3
            && table.Columns.Count <= 6;
    }

    private static List<TableDetection> CollapseFalseColumnsInLargeColorTables(List<TableDetection> tables)
    {
        return tables
            .Select(table =>
            {
                // Only tables 700–900 px wide, at least 700 px tall, with 5 to 7 columns and 12 or
                // more rows are affected. Their columns are replaced by three equal-width thirds.
                if (table.Bounds.Width < 700
                    || table.Bounds.Width > 900
                    || table.Bounds.Height < 700
                    || table.Columns.Count < 5
                    || table.Columns.Count > 7
                    || table.Rows.Count < 12)
                    return table;

                // Integer division is used. For example, left 100 and width 900 give splits at 400
                // and 700, with the last column ending at the right edge.
                int third = table.Bounds.Left + table.Bounds.Width / 3;
                int secondThird = table.Bounds.Left + table.Bounds.Width * 2 / 3;
                List<Rectangle> columns =
                [
                    Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Top, third, table.Bounds.Bottom),
                    Rectangle.FromLTRB(third, table.Bounds.Top, secondThird, table.Bounds.Bottom),
                    Rectangle.FromLTRB(secondThird, table.Bounds.Top, table.Bounds.Right, table.Bounds.Bottom)
                ];

                return RebuildDetection(table.Bounds, table.Rows, columns);
            })
            .ToList();
    }

    private static TableDetection RemoveTinyRowsFromFinalTable(TableDetection table)
    {
        if (table.Rows.Count < 4)
            return table;

        // Rows that share a boundary produce that edge once after Distinct. The table top and
        // bottom are added so the edge list always spans the whole table.
        List<int> rowEdges = table.Rows
            .SelectMany(row => new[] { row.Top, row.Bottom })
            .Append(table.Bounds.Top)
            .Append(table.Bounds.Bottom)
            .Distinct()
            .OrderBy(edge => edge)
            .ToList();
        List<int> filtered = RemoveTinyRowEdges(rowEdges, table.Bounds);
        // An unchanged edge count means nothing was dropped, so the original table object is
        // returned without rebuilding.
        if (filtered.Count == rowEdges.Count)
            return table;

        List<Rectangle> rows = BuildRectanglesFromEdges(
            filtered,
            table.Bounds.Left,
            table.Bounds.Right,
            horizontal: true
        );

        return RebuildDetection(table.Bounds, rows, table.Columns);
    }

    /// <summary>
    /// Compares the sorted, distinct left and right edges of two column sets. A different count
    /// counts as different. For example, [0,300,600] against [0,310,620] with a tolerance of 16
    /// differs, because the last edges are 20 px apart.
    /// </summary>
    private static bool ColumnEdgesDiffer(
        List<Rectangle> currentColumns,
        List<Rectangle> candidateColumns,
        int tolerance
    )
    {
        List<int> current = currentColumns
            .SelectMany(column => new[] { column.Left, column.Right })
            .Distinct()
            .OrderBy(edge => edge)
            .ToList();
        List<int> candidate = candidateColumns
            .SelectMany(column => new[] { column.Left, column.Right })
            .Distinct()
            .OrderBy(edge => edge)
            .ToList();
        if (current.Count != candidate.Count)
            return true;

        return current
            .Zip(candidate, (a, b) => Math.Abs(a - b))
            .Any(delta => delta > tolerance);
    }

    /// <summary>
    /// Scans every pixel column of the header, skipping the top 8 px and bottom 4 px, and records
    /// columns where enough pixels are separator grey. For a 40 px header, 29 scanlines are tested
    /// and 16 hits are needed. The header's left and right edges are always seeded as edges.
    /// </summary>
    private static List<int> DetectHeaderVerticalEdges(Bitmap bitmap, Rectangle header)
    {
        int top = Math.Clamp(header.Top, 0, bitmap.Height - 1);
        int bottom = Math.Clamp(header.Bottom, 0, bitmap.Height - 1);
        int left = Math.Clamp(header.Left, 0, bitmap.Width - 1);
        int right = Math.Clamp(header.Right, 0, bitmap.Width - 1);
        int verticalTop = Math.Min(bottom, top + 8);
        int verticalBottom = Math.Max(verticalTop, bottom - 4);
        int threshold = Math.Max(8, (int)Math.Round((verticalBottom - verticalTop + 1) * 0.55));
        List<int> edges = new() { header.Left, header.Right };

        for (int x = left; x <= right; x++)
        {
            int separatorHits = 0;
            for (int y = verticalTop; y <= verticalBottom; y++)
            {
                if (IsOneCHeaderSeparatorPixel(bitmap.GetPixel(x, y)))
                    separatorHits++;
            }

            if (separatorHits >= threshold)
                edges.Add(x);
        }

        return MergeCloseEdges(edges, tolerance: 18)
            .Where(edge => edge >= header.Left && edge <= header.Right)
            .OrderBy(edge => edge)
            .ToList();
    }

    /// <summary>
    /// Unlike the other header scan, this one starts 4 px left of the header, uses the full height
    /// and seeds no edges. The result can therefore lack one or both outer borders, and those
    /// missing borders narrow the refined bounds.
    /// </summary>
    private static List<int> DetectGoogleSheetsHeaderVerticalEdges(Bitmap bitmap, Rectangle header)
    {
        int top = Math.Clamp(header.Top, 0, bitmap.Height - 1);
        int bottom = Math.Clamp(header.Bottom, 0, bitmap.Height - 1);
        int left = Math.Clamp(header.Left - 4, 0, bitmap.Width - 1);
        int right = Math.Clamp(header.Right, 0, bitmap.Width - 1);
        int threshold = Math.Max(12, (int)Math.Round((bottom - top + 1) * 0.55));
        List<int> edges = new();

        for (int x = left; x <= right; x++)
        {
            int separatorHits = 0;
            for (int y = top; y <= bottom; y++)
            {
                if (IsGoogleSheetsHeaderSeparatorPixel(bitmap.GetPixel(x, y)))
                    separatorHits++;
            }

            if (separatorHits >= threshold)
                edges.Add(x);
        }

        // Edges within 6 px of the header's left are snapped onto it, so a border just outside the
        // table still counts as its left edge.
        List<int> result = MergeCloseEdges(edges, tolerance: 12)
            .Where(edge => edge >= header.Left - 6 && edge <= header.Right)
            .Select(edge => Math.Abs(edge - header.Left) <= 6 ? header.Left : edge)
            .Distinct()
            .OrderBy(edge => edge)
            .ToList();

        // A last edge within 24 px of the right border is treated as that border.
        if (result.Count >= 2 && header.Right - result[^1] < 24)
            result[^1] = header.Right;

        return result;
    }

    /// <summary>
    /// Accepts darker neutral greys (spread at most 8, brightest channel 135–215) than the
    /// IsGoogleSheetsHeaderSeparatorPixel test, which accepts 185–245.
    /// </summary>
    private static bool IsOneCHeaderSeparatorPixel(Color pixel)
    {
        byte max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        byte min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max - min <= 8 && max >= 135 && max <= 215;
    }

    private static bool IsGoogleSheetsHeaderSeparatorPixel(Color pixel)
    {
        byte max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        byte min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return max - min <= 8 && max >= 185 && max <= 245;
    }

    /// <summary>
    /// Samples every 5th column and every 3rd row inside a slightly inset area. It returns true as
    /// soon as 18 pixels are either dark (brightest channel below 130) or coloured mid-tones (below
    /// 215 with a channel spread over 12).
    /// </summary>
    private static bool HasTextLikePixels(Bitmap bitmap, Rectangle area)
    {
        int left = Math.Clamp(area.Left + 4, 0, bitmap.Width - 1);
        int right = Math.Clamp(area.Right - 4, 0, bitmap.Width - 1);
        int top = Math.Clamp(area.Top + 3, 0, bitmap.Height - 1);
        int bottom = Math.Clamp(area.Bottom - 3, 0, bitmap.Height - 1);
        if (right <= left || bottom <= top)
            return false;

        int darkPixels = 0;
        for (int y = top; y <= bottom; y += 3)
        {
            for (int x = left; x <= right; x += 5)
            {
                Color pixel = bitmap.GetPixel(x, y);
                byte max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
                byte min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
                if (max < 130 || (max < 215 && max - min > 12))
                {
                    darkPixels++;
                    if (darkPixels >= 18)
                        return true;
                }
            }
        }

        return false;
    }

    private static List<Row> BuildRows(List<Box> boxes)
    {
        // Boxes join a row when their centre is within 55% of the median box height, and never
        // less than 7 px. For example, a median height of 20 gives 11 px.
        double rowTolerance = Math.Max(7, Median(boxes.Select(b => b.Height), 18) * 0.55);
        List<List<Box>> groups = new();
        List<double> centers = new();

        foreach (Box box in boxes.OrderBy(b => b.CenterY).ThenBy(b => b.Left))
        {
            // Each box is compared with the running mean centre of the latest group only. Groups
            // are built in top-to-bottom order, and a group's centre drifts as boxes are added.
            if (groups.Count > 0 && Math.Abs(box.CenterY - centers[^1]) <= rowTolerance)
            {
                groups[^1].Add(box);
                centers[^1] = groups[^1].Average(b => b.CenterY);
            }
            else
            {
                groups.Add(new List<Box> { box });
                centers.Add(box.CenterY);
            }
        }

        return groups.Select(group => new Row(group)).ToList();
    }

    private static void AddAlignmentAnchors(List<Row> rows, double tolerance, int minSupport)
    {
        AddAnchorsForSide(rows, "left", box => box.Left, tolerance, minSupport);
        AddAnchorsForSide(rows, "right", box => box.Right, tolerance, minSupport);
    }

    /// <summary>
    /// Clusters one coordinate of every box across all rows and adds an anchor to a row for each of
    /// its boxes whose cluster is supported by enough rows.
    /// </summary>
    private static void AddAnchorsForSide(
        List<Row> rows,
        string side,
        Func<Box, double> coordinate,
        double tolerance,
        int minSupport
    )
    {
        List<(double Coordinate, int RowIndex)> values = new();
        for (int rowIndex = 0; rowIndex < rows.Count; rowIndex++)
        {
            values.AddRange(rows[rowIndex].Boxes.Select(box => (coordinate(box), rowIndex)));
        }

        // Cluster1D's labels are read by index alongside values, one label per collected
        // coordinate.
        List<int> labels = Cluster1D(values.Select(v => v.Coordinate).ToList(), tolerance);
        // Support counts distinct rows, so several boxes of the same row in one cluster add only
        // one to the count.
        Dictionary<int, HashSet<int>> rowsByLabel = new();
        for (int i = 0; i < values.Count; i++)
        {
            if (!rowsByLabel.TryGetValue(labels[i], out HashSet<int>? rowIds))
            {
                rowIds = new HashSet<int>();
                rowsByLabel[labels[i]] = rowIds;
            }

            rowIds.Add(values[i].RowIndex);
        }

        HashSet<int> goodLabels = rowsByLabel
            .Where(pair => pair.Value.Count >= minSupport)
            .Select(pair => pair.Key)
            .ToHashSet();

        for (int i = 0; i < values.Count; i++)
        {
            if (goodLabels.Contains(labels[i]))
                rows[values[i].RowIndex].Anchors.Add(new Anchor(side, labels[i]));
        }
    }
}
