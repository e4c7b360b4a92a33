/*
 * Finds table structure in a bitmap from two kinds of pixel evidence: long runs of pixels that
 * IsGridPixel accepts, read as ruling lines, and stacks of near-white horizontal stripes, read as
 * banded rows. The grid-line scanners collapse neighbouring hits through MergeAdjacentLineSpans.
 * The column-edge builders then add text-box edges and the bounds sides, and MergeCloseEdges snaps
 * them together. KeepLongestRegularEdgeRun and TrimLargeOuterGaps prune an edge list by its median
 * spacing. The stripe path groups stripes, infers rows at the median pitch, widens the bounds by
 * nearby boxes and emits cells, and RemoveOverbroadTables filters a list of detections against
 * each other.
 */
using System.Text.Json;
using SkiaSharp;

namespace TableDetector;

internal static partial class TableDetector
{
    /// <summary>
    /// Scans every pixel row for maximal runs of grid pixels and keeps runs of at least minimumSpan
    /// pixels as LineSpan(y, start, end), where end is the first non-grid pixel after the run.
    /// Thick lines then show up on several consecutive rows, and the final merge collapses them
    /// into one span.
    /// </summary>
    private static List<LineSpan> DetectLongHorizontalGridLines(Bitmap bitmap)
    {
        var lines = new List<LineSpan>();
        const int minimumSpan = 240;

        for (var y = 0; y < bitmap.Height; y++)
        {
            var x = 0;
            while (x < bitmap.Width)
            {
                while (x < bitmap.Width && !IsGridPixel(bitmap.GetPixel(x, y)))
                {
                    x++;
                }

                if (x >= bitmap.Width)
                {
                    break;
                }

                var start = x;
                while (x < bitmap.Width && IsGridPixel(bitmap.GetPixel(x, y)))
                {
                    x++;
                }

                // x is one past the run, so x - start is its length: a run covering 10 through 249
                // leaves x at 250, a length of 240, which is just enough.
                if (x - start >= minimumSpan)
                {
                    lines.Add(new LineSpan(y, start, x));
                }
            }
        }

        return MergeAdjacentLineSpans(lines);
    }

    /// <summary>
    /// Lists with fewer than four edges come back unchanged. Otherwise the edges are split wherever
    /// a gap is below 8 or above the regular limit. The run with the most edges wins, with ties
    /// going to the widest run. It is returned only if it has at least four edges, and otherwise
    /// the input list is returned.
    /// </summary>
    private static List<int> KeepLongestRegularEdgeRun(List<int> edges)
    {
        if (edges.Count < 4)
        {
            return edges;
        }

        // Gaps under 8 are left out so that near-coincident edges do not pull the median spacing
        // down.
        var gaps = edges.Zip(edges.Skip(1), (previous, current) => (double)(current - previous))
            .Where(gap => gap >= 8)
            .ToList();
        var median = Median(gaps);
        if (median <= 0)
        {
            return edges;
        }

        // The additive term dominates for small spacings. A median of 40 allows gaps up to max(70,
        // 52) = 70, while a median of 10 allows max(17.5, 22) = 22.
        var maxRegularGap = Math.Max(median * 1.75, median + 12);
        var runs = new List<List<int>>();
        var current = new List<int> { edges[0] };
        for (var index = 1; index < edges.Count; index++)
        {
            var gap = edges[index] - edges[index - 1];
            if (gap >= 8 && gap <= maxRegularGap)
            {
                current.Add(edges[index]);
                continue;
            }

            // Runs of a single edge carry no spacing and are dropped, so runs is empty when no two
            // neighbours fit and FirstOrDefault then yields null.
            if (current.Count >= 2)
            {
                runs.Add(current);
            }

            current = [edges[index]];
        }

        if (current.Count >= 2)
        {
            runs.Add(current);
        }

        var selected = runs
            .OrderByDescending(run => run.Count)
            .ThenByDescending(run => run.Last() - run.First())
            .FirstOrDefault();
        return selected is { Count: >= 4 } ? selected : edges;
    }

    /// <summary>
    /// Drops edges at either end that are cut off by an unusually large gap, but never trims below
    /// four edges. The loop bounds lower &lt; Count - 3 and upper &gt; lower + 3 both guarantee
    /// this. For example, edges 0, 200, 240, 280, 320, 360 have a median gap of 40 and a limit of
    /// max(96, 64) = 96, so 0 is dropped and 200 through 360 remain.
    /// </summary>
    private static List<int> TrimLargeOuterGaps(List<int> edges)
    {
        if (edges.Count < 4)
        {
            return edges;
        }

        var gaps = edges.Zip(edges.Skip(1), (previous, current) => (double)(current - previous))
            .Where(gap => gap >= 8)
            .ToList();
        var median = Median(gaps);
        if (median <= 0)
        {
            return edges;
        }

        var maxLeadingGap = Math.Max(median * 2.4, median + 24);
        var lower = 0;
        while (lower < edges.Count - 3 && edges[lower + 1] - edges[lower] > maxLeadingGap)
        {
            lower++;
        }
        var upper = edges.Count - 1;
        while (upper > lower + 3 && edges[upper] - edges[upper - 1] > maxLeadingGap)
        {
            upper--;
        }

        return edges.Skip(lower).Take(upper - lower + 1).ToList();
    }

    /// <summary>
    /// Sorting by position and then start lets each line look back only at the last 12 merged
    /// lines. A line joins an existing one when their positions differ by at most 2 and they
    /// overlap by at least half the shorter span or lie at most 3 pixels apart.
    /// </summary>
    private static List<LineSpan> MergeAdjacentLineSpans(List<LineSpan> lines)
    {
        var merged = new List<LineSpan>();
        foreach (var line in lines.OrderBy(line => line.Position).ThenBy(line => line.Start))
        {
            var target = -1;
            for (var index = merged.Count - 1; index >= 0 && index >= merged.Count - 12; index--)
            {
                var existing = merged[index];
                if (Math.Abs(line.Position - existing.Position) > 2)
                {
                    continue;
                }

                var overlap = Math.Min(existing.End, line.End) - Math.Max(existing.Start, line.Start);
                var shortestSpan = Math.Min(existing.End - existing.Start, line.End - line.Start);
                // This gap is negative whenever the spans overlap, so any overlapping pair already
                // passes the gap <= 3 test.
                var gap = Math.Max(line.Start, existing.Start) - Math.Min(line.End, existing.End);
                if ((shortestSpan > 0 && overlap / (double)shortestSpan >= 0.50) || gap <= 3)
                {
                    target = index;
                    break;
                }
            }

            if (target < 0)
            {
                merged.Add(line);
                continue;
            }

            var existingLine = merged[target];
            // The merged position is an integer pairwise average, so later lines are compared with
            // the updated value. Positions 100, 101 and 102 merge to 100 and then to (100 + 102) /
            // 2 = 101, while the extent becomes the union of both spans.
            merged[target] = new LineSpan(
                (existingLine.Position + line.Position) / 2,
                Math.Min(existingLine.Start, line.Start),
                Math.Max(existingLine.End, line.End));
        }

        return merged;
    }

    /// <summary>
    /// Joins three sources of column edges: x positions of long vertical grid lines, box edges
    /// supported by at least two rows, and the two bounds sides. These are snapped together with a
    /// tolerance of 18 pixels.
    /// </summary>
    private static List<int> BuildGridColumnEdges(Bitmap bitmap, Rectangle bounds, List<Box> boxes)
    {
        var longVerticalEdges = DetectLongVerticalGridLines(bitmap, bounds)
            .Select(line => line.Position)
            .ToList();
        var edges = longVerticalEdges;
        edges.AddRange(DetectSupportedBoxEdges(bounds, boxes));
        edges.Add(bounds.Left);
        edges.Add(bounds.Right);

        return MergeCloseEdges(edges, 18);
    }

    /// <summary>
    /// Variant that trusts only ruling lines and the bounds sides, merging them with a wider
    /// tolerance of 24.
    /// </summary>
    private static List<int> BuildGridOnlyColumnEdges(Bitmap bitmap, Rectangle bounds)
    {
        return MergeCloseEdges(
            DetectLongVerticalGridLines(bitmap, bounds)
                .Select(line => line.Position)
                .Append(bounds.Left)
                .Append(bounds.Right),
            24);
    }

    /// <summary>
    /// For each column inside the bounds, counts grid pixels from Top to Bottom inclusive, whether
    /// or not they are contiguous. A column qualifies when the count reaches max(40, 55% of the
    /// height), so a 300-pixel-tall table needs 165. Each qualifying column becomes a span covering
    /// the whole bounds height, and adjacent columns of one thick line merge into one.
    /// </summary>
    private static List<LineSpan> DetectLongVerticalGridLines(Bitmap bitmap, Rectangle bounds)
    {
        var lines = new List<LineSpan>();
        const int minimumGridPixels = 40;
        const double minimumTableHeightFraction = 0.55;
        var minimumVerticalPixels = Math.Max(minimumGridPixels,
            (int)(bounds.Height * minimumTableHeightFraction));

        for (var x = bounds.Left; x <= bounds.Right && x < bitmap.Width; x++)
        {
            var gridPixels = 0;
            for (var y = Math.Max(0, bounds.Top); y <= bounds.Bottom && y < bitmap.Height; y++)
            {
                if (IsGridPixel(bitmap.GetPixel(x, y)))
                {
                    gridPixels++;
                }
            }

            if (gridPixels >= minimumVerticalPixels)
            {
                lines.Add(new LineSpan(x, bounds.Top, bounds.Bottom));
            }
        }

        return MergeAdjacentLineSpans(lines);
    }

    /// <summary>
    /// Collects the left and right edges of boxes whose vertical centre lies in the bounds and that
    /// overlap them horizontally, clamped into the bounds. Each edge is tagged with a 20-pixel row
    /// bucket, so a centre 45 pixels below Top gives 45 / 20 = 2.25 and bucket 2.
    /// </summary>
    private static List<int> DetectSupportedBoxEdges(Rectangle bounds, List<Box> boxes)
    {
        var candidates = new List<(double Edge, int Row)>();
        foreach (var box in boxes)
        {
            var centerY = box.CenterY;
            if (centerY < bounds.Top || centerY > bounds.Bottom || box.Right < bounds.Left || box.Left > bounds.Right)
            {
                continue;
            }

            var row = (int)Math.Round((centerY - bounds.Top) / 20);
            candidates.Add((Math.Clamp(box.Left, bounds.Left, bounds.Right), row));
            candidates.Add((Math.Clamp(box.Right, bounds.Left, bounds.Right), row));
        }

        if (candidates.Count == 0)
        {
            return [];
        }

        // The returned cluster id at each index is used as the key for the candidate at the same
        // index, so both lists must stay in step.
        var clusters = Cluster1D(candidates.Select(candidate => candidate.Edge).ToList(), 8);
        var byCluster = new Dictionary<int, List<(double Edge, int Row)>>();
        for (var index = 0; index < candidates.Count; index++)
        {
            if (!byCluster.TryGetValue(clusters[index], out var items))
            {
                items = [];
                byCluster[clusters[index]] = items;
            }

            items.Add(candidates[index]);
        }

        // An edge cluster survives only if its edges come from at least two distinct row buckets,
        // so a single box, or several boxes on one line, cannot create a column. Averaged edges
        // within 6 pixels of a bounds side are dropped because the callers add those sides
        // themselves.
        const int minSupport = 2;
        return byCluster.Values
            .Where(items => items.Select(item => item.Row).Distinct().Count() >= minSupport)
            .Select(items => (int)Math.Round(items.Average(item => item.Edge)))
            .Where(edge => edge > bounds.Left + 6 && edge < bounds.Right - 6)
            .ToList();
    }

    /// <summary>
    /// Input order and duplicates do not matter. The result stays ascending because each average
    /// lies between the last kept edge and a larger one.
    /// </summary>
    private static List<int> MergeCloseEdges(IEnumerable<int> edges, int tolerance)
    {
        var ordered = edges.Distinct().OrderBy(edge => edge).ToList();
        var result = new List<int>();

        foreach (var edge in ordered)
        {
            // Each edge closer than tolerance to the last kept edge is averaged into it, e.g. with
            // tolerance 18, edges 100 and 110 become 105, and a following 120 is compared to 105.
            if (result.Count == 0 || edge - result[^1] >= tolerance)
            {
                result.Add(edge);
            }
            else
            {
                result[^1] = (result[^1] + edge) / 2;
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps light stripes at least 150 by 16 pixels and narrower than three quarters of the image,
    /// then stacks them into groups. Each group of three or more stripes becomes a detection if a
    /// regular pitch, at least three rows and bounds of at least 180 by 80 pixels are found.
    /// </summary>
    private static List<TableDetection> BuildVisualBlockDetections(Bitmap bitmap, List<Box> boxes)
    {
        var lightBlocks = DetectLightHorizontalBlocks(bitmap)
            .Where(block => block.Width >= 150 && block.Height >= 16 && block.Width < bitmap.Width * 0.75)
            .ToList();
        var blockGroups = new List<List<Rectangle>>();
        foreach (var block in lightBlocks.OrderBy(block => block.Top))
        {
            // A stripe joins the first group whose last stripe ends no further above it than the
            // two stripe heights combined and shares at least 80 pixels horizontally; otherwise it
            // starts a new group.
            var group = blockGroups.FirstOrDefault(candidateGroup =>
            {
                var last = candidateGroup[^1];
                var gap = block.Top - last.Bottom;
                var overlap = Math.Min(last.Right, block.Right) - Math.Max(last.Left, block.Left);
                return gap <= last.Height + block.Height && overlap >= 80;
            });

            if (group == null)
            {
                blockGroups.Add([block]);
            }
            else
            {
                group.Add(block);
            }
        }

        var detections = new List<TableDetection>();
        foreach (var group in blockGroups.Where(group => group.Count >= 3))
        {
            var rows = group.OrderBy(block => block.Top).ToList();
            // The pitch is measured top to top, so it covers a stripe plus the space below it:
            // tops 100, 160 and 220 give a median step of 60. Steps under 15 are ignored.
            var gaps = rows.Zip(rows.Skip(1), (previous, current) => (double)(current.Top - previous.Top))
                .Where(gap => gap >= 15)
                .ToList();
            var medianStep = Median(gaps);
            if (medianStep <= 0)
            {
                continue;
            }

            var medianHeight = (int)Math.Round(Median(rows.Select(block => (double)block.Height), 34));
            var blockLeft = (int)Math.Round(Median(rows.Select(block => (double)block.Left), rows[0].Left));
            var blockRight = (int)Math.Round(Median(rows.Select(block => (double)block.Right), rows[0].Right));
            var visualRows = InferVisualRows(rows, boxes, blockLeft, blockRight, medianStep, medianHeight);
            if (visualRows.Count < 3)
            {
                continue;
            }

            var bounds = ExpandVisualBounds(visualRows, boxes, blockLeft, blockRight);
            if (bounds.Width < 180 || bounds.Height < 80)
            {
                continue;
            }

            var rects = visualRows.Select(row => new Rectangle(bounds.Left, row.Top, bounds.Width, row.Height)).ToList();
            var columns = BuildVisualColumns(bounds, blockLeft, blockRight);
            // Cells are produced row by row, each row crossed with every column in left-to-right
            // order.
            var cells = rects.SelectMany(row => columns.Select(column =>
                new Rectangle(column.Left, row.Top, column.Width, row.Height))).ToList();
            detections.Add(new TableDetection(bounds, rects, columns, cells));
        }

        return detections;
    }

    /// <summary>
    /// Each pixel row yields one-pixel-tall rectangles for light runs, and the rectangles are then
    /// stacked. A rectangle joins one of the last 30 stacks when it starts at most 2 pixels below
    /// that stack's bottom and shares at least 80 pixels horizontally. The stack then grows by
    /// rectangle union.
    /// </summary>
    private static List<Rectangle> DetectLightHorizontalBlocks(Bitmap bitmap)
    {
        var blocks = new List<Rectangle>();
        for (var y = 0; y < bitmap.Height; y++)
        {
            var x = 0;
            while (x < bitmap.Width)
            {
                while (x < bitmap.Width && !IsLightBlockPixel(bitmap.GetPixel(x, y)))
                {
                    x++;
                }

                if (x >= bitmap.Width)
                {
                    break;
                }

                var start = x;
                while (x < bitmap.Width && IsLightBlockPixel(bitmap.GetPixel(x, y)))
                {
                    x++;
                }

                // Runs as short as 120 pixels are kept so that a stack can still reach the
                // 150-pixel width filter through union with wider rows.
                if (x - start >= 120)
                {
                    blocks.Add(Rectangle.FromLTRB(start, y, x, y + 1));
                }
            }
        }

        var merged = new List<Rectangle>();
        foreach (var block in blocks)
        {
            var targetIndex = -1;
            for (var index = merged.Count - 1; index >= 0 && index >= merged.Count - 30; index--)
            {
                var existing = merged[index];
                var overlap = Math.Min(existing.Right, block.Right) - Math.Max(existing.Left, block.Left);
                var gap = block.Top - existing.Bottom;
                if (gap <= 2 && overlap >= 80)
                {
                    targetIndex = index;
                    break;
                }
            }

            if (targetIndex >= 0)
            {
                merged[targetIndex] = Rectangle.Union(merged[targetIndex], block);
            }
            else
            {
                merged.Add(block);
            }
        }

        return merged
            .Where(rect => rect.Width >= 150 && rect.Height >= 16 && rect.Width < bitmap.Width * 0.75)
            .ToList();
    }

    /// <summary>
    /// Steps an expected row top from the first stripe top to the last one plus 1.35 steps, which
    /// allows one extra row below the last stripe. With top 100, last top 220 and step 60, it tries
    /// 100, 160, 220 and 280. At each position it takes the nearest stripe within 35% of a step, or
    /// else synthesises a block-wide row of median height if at least two boxes support it.
    /// </summary>
    private static List<Rectangle> InferVisualRows(List<Rectangle> blocks, List<Box> boxes, int blockLeft, int blockRight,
        double medianStep, int medianHeight)
    {
        var inferred = new List<Rectangle>();
        var top = blocks.Min(rect => rect.Top);
        var bottom = blocks.Max(rect => rect.Top);
        for (var expectedTop = (double)top; expectedTop <= bottom + medianStep * 1.35; expectedTop += medianStep)
        {
            var exact = blocks.OrderBy(rect => Math.Abs(rect.Top - expectedTop))
                .FirstOrDefault(rect => Math.Abs(rect.Top - expectedTop) <= medianStep * 0.35);
            // FirstOrDefault yields Rectangle.Empty when no stripe is close enough, which sends
            // the position to the box-support test.
            if (exact != Rectangle.Empty)
            {
                inferred.Add(exact);
            }
            else if (HasBoxSupportNearRow(boxes, expectedTop, medianHeight, blockLeft, blockRight))
            {
                inferred.Add(Rectangle.FromLTRB(blockLeft, (int)Math.Round(expectedTop), blockRight,
                    (int)Math.Round(expectedTop + medianHeight)));
            }
        }

        return inferred.Distinct().OrderBy(rect => rect.Top).ToList();
    }

    /// <summary>
    /// The row band is widened by 8 pixels above and below. The horizontal window reaches 90 pixels
    /// left and 280 pixels right of the stripe, the same window ExpandVisualBounds uses, and two
    /// box centres inside it are enough.
    /// </summary>
    private static bool HasBoxSupportNearRow(List<Box> boxes, double top, int height, int blockLeft, int blockRight)
    {
        var rowTop = top - 8;
        var rowBottom = top + height + 8;
        var left = blockLeft - 90;
        var right = blockRight + 280;
        return boxes.Count(box => box.CenterY >= rowTop && box.CenterY <= rowBottom && box.Right >= left && box.Left <= right) >= 2;
    }

    /// <summary>
    /// Bounds never end up narrower than the stripe. For example, with blockLeft 200 and a relevant
    /// box starting at 150.4, Floor gives a left edge of 150. Boxes count when their centre is
    /// within 10 pixels of the rows' vertical span and they overlap the 90/280 window.
    /// </summary>
    private static Rectangle ExpandVisualBounds(List<Rectangle> rows, List<Box> boxes, int blockLeft, int blockRight)
    {
        var top = rows.Min(row => row.Top);
        var bottom = rows.Max(row => row.Bottom);
        var leftLimit = blockLeft - 90;
        var rightLimit = blockRight + 280;
        var relevantBoxes = boxes.Where(box => box.CenterY >= top - 10 && box.CenterY <= bottom + 10 &&
                                               box.Right >= leftLimit && box.Left <= rightLimit)
            .ToList();
        var left = relevantBoxes.Count == 0 ? blockLeft : Math.Min(blockLeft, (int)Math.Floor(relevantBoxes.Min(box => box.Left)));
        var right = relevantBoxes.Count == 0 ? blockRight : Math.Max(blockRight, (int)Math.Ceiling(relevantBoxes.Max(box => box.Right)));
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Yields up to three columns: a left margin, the stripe span and a right margin. Slices under
    /// 12 pixels are dropped, so bounds 150–700 with a block of 200–500 give 150–200, 200–500 and
    /// 500–700. When bounds equal the block, Distinct leaves a single column.
    /// </summary>
    private static List<Rectangle> BuildVisualColumns(Rectangle bounds, int blockLeft, int blockRight)
    {
        var edges = new[] { bounds.Left, blockLeft, blockRight, bounds.Right }.Distinct().OrderBy(edge => edge).ToList();
        var columns = new List<Rectangle>();
        for (var index = 0; index < edges.Count - 1; index++)
        {
            if (edges[index + 1] - edges[index] >= 12)
            {
                columns.Add(Rectangle.FromLTRB(edges[index], bounds.Top, edges[index + 1], bounds.Bottom));
            }
        }

        return columns;
    }

    /// <summary>
    /// Accepts only near-white, near-neutral pixels, with every channel at least 245 and a channel
    /// spread of at most 8. For example, (250, 248, 244) fails on blue.
    /// </summary>
    private static bool IsLightBlockPixel(Color pixel)
    {
        var max = Math.Max(pixel.R, Math.Max(pixel.G, pixel.B));
        var min = Math.Min(pixel.R, Math.Min(pixel.G, pixel.B));
        return pixel.R >= 245 && pixel.G >= 245 && pixel.B >= 245 && max - min <= 8;
    }

    /// <summary>
    /// Drops a candidate that encloses another one at least 45% as wide and 45% as tall yet more
    /// than 2.2 times its area. It then drops candidates enclosing several side-by-side tables and
    /// small strips at the very top. Every test compares against the full input list, not the list
    /// already filtered.
    /// </summary>
    private static List<TableDetection> RemoveOverbroadTables(List<TableDetection> tables)
    {
        return tables.Where(candidate =>
            !tables.Any(other =>
                !ReferenceEquals(candidate, other) &&
                candidate.Bounds.Contains(other.Bounds) &&
                other.Bounds.Width >= candidate.Bounds.Width * 0.45 &&
                other.Bounds.Height >= candidate.Bounds.Height * 0.45 &&
                candidate.Bounds.Width * candidate.Bounds.Height >
                other.Bounds.Width * other.Bounds.Height * 2.2))
            .Where(candidate => !ContainsSeveralIndependentTables(candidate, tables))
            .Where(candidate => !IsLikelyTopChromeFalseTable(candidate, tables))
            .ToList();
    }

    /// <summary>
    /// Counts enclosed detections with at least 12% of the area, at least four rows and at least
    /// two columns, ordered by left edge. The result is true when some neighbouring pair is
    /// separated horizontally by at least max(35, 2% of the width), which is 40 pixels for a width
    /// of 2000. A zero area returns false.
    /// </summary>
    private static bool ContainsSeveralIndependentTables(TableDetection candidate, List<TableDetection> tables)
    {
        var candidateArea = candidate.Bounds.Width * candidate.Bounds.Height;
        if (candidateArea <= 0)
        {
            return false;
        }

        var contained = tables
            .Where(other => !ReferenceEquals(candidate, other) &&
                            candidate.Bounds.Contains(other.Bounds) &&
                            other.Bounds.Width * other.Bounds.Height >= candidateArea * 0.12 &&
                            other.Rows.Count >= 4 &&
                            other.Columns.Count >= 2)
            .OrderBy(other => other.Bounds.Left)
            .ToList();
        if (contained.Count < 2)
        {
            return false;
        }

        for (var index = 1; index < contained.Count; index++)
        {
            if (contained[index].Bounds.Left - contained[index - 1].Bounds.Right >=
                Math.Max(35, candidate.Bounds.Width * 0.02))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only candidates starting within 12 pixels of the top, with at most five rows and a height of
    /// at most 320, are considered. Such a candidate is flagged when another detection has at least
    /// three times its area, starts at least 80 pixels lower and has at least five more rows.
    /// </summary>
    private static bool IsLikelyTopChromeFalseTable(TableDetection candidate, List<TableDetection> tables)
    {
        if (candidate.Bounds.Top > 12 || candidate.Rows.Count > 5 || candidate.Bounds.Height > 320)
        {
            return false;
        }

        var candidateArea = candidate.Bounds.Width * candidate.Bounds.Height;
        return tables.Any(other =>
            !ReferenceEquals(candidate, other) &&
            other.Bounds.Width * other.Bounds.Height >= candidateArea * 3 &&
            other.Bounds.Top >= candidate.Bounds.Top + 80 &&
            other.Rows.Count >= candidate.Rows.Count + 5);
    }
}
