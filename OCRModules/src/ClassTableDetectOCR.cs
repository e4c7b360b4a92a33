using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using System.Drawing;

namespace OCRModules;

/// <summary>
/// Turns what libOCRhelpers finds (through ClassOCRhelpers) into the items the recognisers work
/// with: horizontal lines, tables of cells, stamps and matches of one image in another.
/// </summary>
public class ClassTableDetectOCR : IDisposable
{
    /// <summary>
    /// Grid crossings closer than this (in pixels) lie on the same row or column.
    /// </summary>
    private const int CrossTolerance = 5;

    /// <summary>
    /// How far (in pixels) a crossing may lie from a known column or row of a table area.
    /// </summary>
    private const int AreaLineOffset = 10;

    private ClassOCRhelpers helpers;
    private Size imageSize = Size.Empty;

    public List<TableDetectItem> Tables { get; } = new List<TableDetectItem>();
    public List<HorizLineDetectItem> HorizLines { get; } = new List<HorizLineDetectItem>();

    /// <summary>
    /// The largest tilt, in degrees, of a line still taken as horizontal.
    /// </summary>
    public double CriterionAngle { get; set; } = 5;

    public void Initialize()
    {
        helpers = new ClassOCRhelpers();
        Tables.Clear();
        HorizLines.Clear();
    }

    public void Dispose()
    {
        Tables.Clear();
        HorizLines.Clear();
        helpers = null;
    }

    /// <summary>
    /// Finds the lines at least 1/horizCellScale of the page wide and tilted no more than
    /// CriterionAngle, left end first, sorted by left end. False when there is none.
    /// </summary>
    public bool HorizLinesDetect(string fileImage, int horizCellScale)
    {
        HorizLines.Clear();
        using (var codec = SKCodec.Create(fileImage))
            imageSize = codec == null ? Size.Empty : new Size(codec.Info.Width, codec.Info.Height);
        var root = JsonConvert.DeserializeObject<JsonTableDetect.Root>(helpers.HorizLinesDetect(fileImage, horizCellScale));
        if (root?.Lines == null)
            return false;
        root.SortHorizLines();
        foreach (var line in root.Lines)
        {
            var item = new HorizLineDetectItem { S = new Point(line.X1, line.Y1), E = new Point(line.X2, line.Y2) };
            if (Math.Abs(item.GetHorizAngle()) <= CriterionAngle)
                HorizLines.Add(item);
        }
        return HorizLines.Count > 0;
    }

    /// <summary>
    /// Drops the lines that touch the edge of the image: the border of a scan, not of the document.
    /// </summary>
    public void FilterHorizLines(Size size)
    {
        HorizLines.RemoveAll(l =>
            Math.Min(l.S.Y, l.E.Y) <= 1 || Math.Max(l.S.Y, l.E.Y) >= size.Height - 2 ||
            l.S.X <= 1 || l.E.X >= size.Width - 2);
    }

    /// <summary>
    /// The longest horizontal line, when it spans at least percentWidth percent of the image width;
    /// null otherwise.
    /// </summary>
    public HorizLineDetectItem GetLargeHorizLine(int percentWidth)
    {
        var line = HorizLines.OrderByDescending(l => l.Length).FirstOrDefault();
        if (line == null || line.Length < imageSize.Width * percentWidth / 100.0)
            return null;
        return line;
    }

    /// <summary>
    /// Finds the ruled tables: each grid of lines at least 1/horizCellScale of the page wide and
    /// 1/vertCellScale high becomes rows of cells between neighbouring crossings. With areas given,
    /// only tables overlapping an area count, and where an area knows its columns and rows only the
    /// crossings on them. False when no table is left.
    /// </summary>
    public bool TableDetect(string fileImage, int horizCellScale, int vertCellScale, List<TableDetectAreaItem> areas)
    {
        Tables.Clear();
        var root = JsonConvert.DeserializeObject<JsonTableDetect.Root>(helpers.TableDetect(fileImage, horizCellScale, vertCellScale));
        if (root?.Tables == null)
            return false;
        foreach (var table in root.Tables)
        {
            var item = GetTable(table, areas);
            if (item == null)
                continue;
            item.Index = Tables.Count;
            foreach (var row in item.Rows)
                foreach (var cell in row.Cells)
                    cell.TableIndex = item.Index;
            Tables.Add(item);
        }
        return Tables.Count > 0;
    }

    private TableDetectItem GetTable(JsonTableDetect.Table table, List<TableDetectAreaItem> areas)
    {
        var rect = new Rectangle(table.X, table.Y, table.Width, table.Height);
        var crosses = (table.Angles ?? new List<JsonTableDetect.Angle>()).Select(a => a.ToPoint()).ToList();
        if (areas != null && areas.Count > 0)
        {
            var hit = areas.Where(a => a.Rect.IntersectsWith(rect)).ToList();
            if (hit.Count == 0)
                return null;
            crosses = crosses.Where(p =>
            {
                var onPage = new Point(p.X + table.X, p.Y + table.Y);
                return hit.Any(a => a.ColumnContains(onPage, AreaLineOffset) && a.RowContains(onPage, AreaLineOffset));
            }).ToList();
        }

        // Crossings grouped into lines of the grid, top to bottom, each left to right.
        var lines = new List<List<Point>>();
        foreach (var p in crosses.OrderBy(p => p.Y))
        {
            if (lines.Count > 0 && p.Y - lines[^1][0].Y <= CrossTolerance)
                lines[^1].Add(p);
            else
                lines.Add(new List<Point> { p });
        }
        lines.ForEach(l => l.Sort((a, b) => a.X.CompareTo(b.X)));

        var item = new TableDetectItem { Rectangle = rect };
        for (int r = 0; r + 1 < lines.Count; r++)
        {
            var top = lines[r];
            var bottom = lines[r + 1];
            var row = new TableDetectItem.Row { Index = item.Rows.Count };
            // A cell runs from a crossing to the next one that also continues down to the line
            // below, so a merged cell spans the columns it covers.
            for (int i = 0; i < top.Count; i++)
            {
                var bottomLeft = Below(top[i], bottom);
                if (bottomLeft == null)
                    continue;
                for (int j = i + 1; j < top.Count; j++)
                {
                    var bottomRight = Below(top[j], bottom);
                    if (bottomRight == null)
                        continue;
                    row.Cells.Add(new TableDetectItem.Cell
                    {
                        TopLeft = top[i],
                        TopRight = top[j],
                        BottomRight = bottomRight.Value,
                        BottomLeft = bottomLeft.Value,
                        RowIndex = row.Index,
                        ColumnIndex = row.Cells.Count,
                    });
                    i = j - 1;
                    break;
                }
            }
            if (row.Cells.Count > 0)
                item.Rows.Add(row);
        }
        if (item.Rows.Count == 0)
            return null;
        item.Correction(table);
        return item;
    }

    private static Point? Below(Point p, List<Point> line)
    {
        foreach (var q in line)
            if (Math.Abs(q.X - p.X) <= CrossTolerance)
                return q;
        return null;
    }

    /// <summary>
    /// The stamps of the type ("circle", ...) and colour ("auto", "blue", "red", ...) on the image,
    /// largest first; null when there is none.
    /// </summary>
    public MatchImageResult StampDetect(string fileImage, string typeStamp, string colorStamp)
    {
        var result = ParseMatch(helpers.StampDetect(fileImage, typeStamp, colorStamp));
        if (result == null || result.CountStamps == 0)
            return null;
        return result;
    }

    /// <summary>
    /// The indexImage-th place (in reading order) where smallBmp stands in bigBmp with at least
    /// percent similarity, compareType being OpenCV's template matching method (1 squared
    /// difference, 3 cross correlation, 5 correlation coefficient, all normed); null when there
    /// are fewer. The native search runs to its end, so maxtime does not cut it short.
    /// </summary>
    public MatchImageResult MatchImages(SKBitmap bigBmp, SKBitmap smallBmp, int compareType, float percent, int indexImage, int maxtime)
    {
        string fileBig = ClassPath.GetTempFile();
        string fileSmall = ClassPath.GetTempFile();
        try
        {
            bigBmp.Save(fileBig, SKEncodedImageFormat.Png, 100);
            smallBmp.Save(fileSmall, SKEncodedImageFormat.Png, 100);
            var result = ParseMatch(helpers.MatchImages(fileBig, fileSmall, compareType, percent));
            if (indexImage < 0)
                indexImage = 0;
            if (result == null || indexImage >= result.Rects.Length)
                return null;
            result.Rect = result.Rects[indexImage];
            return result;
        }
        finally
        {
            File.Delete(fileBig);
            File.Delete(fileSmall);
        }
    }

    private static MatchImageResult ParseMatch(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        var o = JObject.Parse(json);
        var rects = (o["Rects"] as JArray ?? new JArray())
            .Select(r => new Rectangle((int)r["X"], (int)r["Y"], (int)r["Width"], (int)r["Height"])).ToArray();
        return new MatchImageResult
        {
            Rects = rects,
            Rect = rects.Length > 0 ? rects[0] : Rectangle.Empty,
            CountMatches = (int?)o["CountMatches"] ?? rects.Length,
            CountStamps = (int?)o["CountStamps"] ?? 0,
        };
    }

    /// <summary>
    /// Distance from point C to the line through A and B, or with segment to the nearest point of
    /// the segment AB.
    /// </summary>
    public static double LineToPointDistance2D(double[] pointA, double[] pointB, double[] pointC, bool segment)
    {
        double dx = pointB[0] - pointA[0], dy = pointB[1] - pointA[1];
        double length = Math.Sqrt(dx * dx + dy * dy);
        if (length == 0)
            return Distance(pointA, pointC);
        if (segment)
        {
            double t = ((pointC[0] - pointA[0]) * dx + (pointC[1] - pointA[1]) * dy) / (length * length);
            if (t < 0)
                return Distance(pointA, pointC);
            if (t > 1)
                return Distance(pointB, pointC);
        }
        return Math.Abs(dx * (pointC[1] - pointA[1]) - dy * (pointC[0] - pointA[0])) / length;
    }

    private static double Distance(double[] a, double[] b)
    {
        return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]));
    }
}
