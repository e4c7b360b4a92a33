/*
 * Draws detected tables onto a source image as a PNG, and writes and reads table detections as
 * JSON. Draw gets its bitmap from CreateCoordinateAlignedBitmap, which may rotate the image so the
 * table coordinates fit it, then paints layered overlays for each table. ResultWriter turns each
 * TableDetection into nested box records and assigns every cell to the rows whose vertical span
 * holds its center. ResultReader rebuilds TableDetection lists from such JSON and returns null on
 * any failure. ExistingDetectionResult.Score ranks a result by table count first and cell count
 * second.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TableDetector;

internal static class ImageAnnotator
{
    public static void Draw(string imagePath, string outputPath, List<TableDetection> tables)
    {
        using var rawBitmap = CreateCoordinateAlignedBitmap(imagePath, tables);
        using var canvas = new SkiaSharp.SKCanvas(rawBitmap.Native);
        using var cellStroke = StrokePaint(new SkiaSharp.SKColor(255, 35, 35), 4);
        using var rowStroke = StrokePaint(new SkiaSharp.SKColor(255, 220, 0), 2);
        using var columnStroke = StrokePaint(new SkiaSharp.SKColor(0, 110, 255), 2);
        using var cellFill = FillPaint(new SkiaSharp.SKColor(0, 110, 255, 34));
        using var rowFill = FillPaint(new SkiaSharp.SKColor(0, 110, 255, 42));
        using var boundaryStroke = StrokePaint(new SkiaSharp.SKColor(0, 80, 255), 3);
        using var segmentFill = FillPaint(new SkiaSharp.SKColor(0, 80, 255));
        using var labelBackground = FillPaint(new SkiaSharp.SKColor(255, 35, 35, 235));
        using var labelText = FillPaint(SkiaSharp.SKColors.White);
        labelText.IsAntialias = true;
        using var font = new SkiaSharp.SKFont(SkiaSharp.SKTypeface.Default, 12);

        // Paint order sets what stays visible: translucent column fills first, then cell fills
        // with blue outlines, column outlines, the red and yellow double border, the 3-pixel
        // boundary bars, and the label last so nothing covers it.
        for (var index = 0; index < tables.Count; index++)
        {
            var table = tables[index];
            foreach (var column in table.Columns)
            {
                canvas.DrawRect(column.ToSkRect(), rowFill);
            }

            foreach (var cell in table.Cells)
            {
                canvas.DrawRect(cell.ToSkRect(), cellFill);
                canvas.DrawRect(cell.ToSkRect(), columnStroke);
            }
            foreach (var column in table.Columns)
            {
                canvas.DrawRect(column.ToSkRect(), boundaryStroke);
            }

            canvas.DrawRect(table.Bounds.ToSkRect(), cellStroke);
            // Shrinking the bounds by 3 on each side puts the yellow 2-pixel stroke just inside
            // the red 4-pixel one.
            canvas.DrawRect(Rectangle.Inflate(table.Bounds, -3, -3).ToSkRect(), rowStroke);

            foreach (var x in GetColumnBoundaries(table))
            {
                // Starting the bar at x - 1 with width 3 centers it on the boundary, so a boundary
                // at x = 100 covers 99 to 102.
                canvas.DrawRect(SkiaSharp.SKRect.Create(x - 1, table.Bounds.Top, 3, table.Bounds.Height), segmentFill);
            }
            foreach (var y in GetRowBoundaries(table))
            {
                canvas.DrawRect(SkiaSharp.SKRect.Create(table.Bounds.Left, y - 1, table.Bounds.Width, 3), segmentFill);
            }

            var label = $"table {index + 1}";
            var textWidth = font.MeasureText(label);
            // The background box starts 6 pixels inside the table corner and is 8 pixels wider
            // than the text; the text baseline at Top + 20 keeps the 12-point glyphs inside its
            // 19-pixel height.
            var labelRect = SkiaSharp.SKRect.Create(table.Bounds.Left + 6, table.Bounds.Top + 6, textWidth + 8, 19);
            canvas.DrawRect(labelRect, labelBackground);
            canvas.DrawText(label, table.Bounds.Left + 10, table.Bounds.Top + 20, SkiaSharp.SKTextAlign.Left, font, labelText);
        }

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outputPath))!);
        rawBitmap.SavePng(outputPath);
    }

    /// <summary>
    /// Bounds that overflow the loaded image but fit its swapped dimensions mean the detections
    /// were made on a rotated image. Example: an 800x1200 image with tables reaching right 1100 and
    /// bottom 700 fails the first check, passes the second, and is rotated. If neither check
    /// passes, the image is returned unrotated.
    /// </summary>
    private static Bitmap CreateCoordinateAlignedBitmap(string imagePath, List<TableDetection> tables)
    {
        var bitmap = Bitmap.Load(imagePath);
        if (tables.Count == 0)
        {
            return bitmap;
        }

        var maxRight = tables.Max(table => table.Bounds.Right);
        var maxBottom = tables.Max(table => table.Bounds.Bottom);
        if (maxRight <= bitmap.Width && maxBottom <= bitmap.Height)
        {
            return bitmap;
        }

        if (maxRight <= bitmap.Height && maxBottom <= bitmap.Width)
        {
            bitmap.Rotate270();
        }

        return bitmap;
    }

    private static SkiaSharp.SKPaint FillPaint(SkiaSharp.SKColor color)
    {
        return new SkiaSharp.SKPaint { Color = color, Style = SkiaSharp.SKPaintStyle.Fill, IsAntialias = false };
    }

    private static SkiaSharp.SKPaint StrokePaint(SkiaSharp.SKColor color, float width)
    {
        return new SkiaSharp.SKPaint { Color = color, Style = SkiaSharp.SKPaintStyle.Stroke, StrokeWidth = width, IsAntialias = false };
    }

    private static List<int> GetColumnBoundaries(TableDetection table)
    {
        // The table's own left and right edges are always included, so a table with no columns
        // still gets two bars; Distinct stops shared column edges from being drawn twice.
        return table.Columns.SelectMany(column => new[] { column.Left, column.Right })
            .Append(table.Bounds.Left)
            .Append(table.Bounds.Right)
            .Distinct()
            .OrderBy(x => x)
            .ToList();
    }

    private static List<int> GetRowBoundaries(TableDetection table)
    {
        return table.Rows.SelectMany(row => new[] { row.Top, row.Bottom })
            .Append(table.Bounds.Top)
            .Append(table.Bounds.Bottom)
            .Distinct()
            .OrderBy(y => y)
            .ToList();
    }
}

internal static class ResultWriter
{
    public static void Write(string outputPath, string imagePath, string boxesPath, List<TableDetection> tables)
    {
        // A cell that falls in no row's span is left out of every row list, and a cell whose
        // center lies exactly on a boundary shared by two rows is listed under both.
        var result = new DetectionResult(imagePath, boxesPath, tables.Select(table => new TableBox(
            table.Bounds.Left,
            table.Bounds.Top,
            table.Bounds.Width,
            table.Bounds.Height,
            table.Rows.Select(row => new RowBox(
                row.Left,
                row.Top,
                row.Width,
                row.Height,
                table.Cells
                    .Where(cell => BelongsToRow(cell, row))
                    .OrderBy(cell => cell.Left)
                    .Select(cell => new CellBox(cell.Left, cell.Top, cell.Width, cell.Height))
                    .ToList())).ToList(),
            table.Columns.Select(column => new CellBox(column.Left, column.Top, column.Width, column.Height)).ToList(),
            null)).ToList());

        var fullPath = Path.GetFullPath(outputPath);
        Directory.CreateDirectory(Path.GetDirectoryName(fullPath)!);
        var options = new JsonSerializerOptions
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
        };
        File.WriteAllText(fullPath, JsonSerializer.Serialize(result, options));
    }

    private static bool BelongsToRow(Rectangle cell, Rectangle row)
    {
        // Dividing by 2.0 keeps the half pixel: a cell with top 10 and height 15 has center 17.5,
        // which stays inside a row whose bottom is 17.5 or more.
        var centerY = cell.Top + cell.Height / 2.0;
        return centerY >= row.Top && centerY <= row.Bottom;
    }
}

internal sealed record ExistingDetectionResult(List<TableDetection> Tables)
{
    /// <summary>
    /// The 100000 weight makes table count decide first: two tables with 30 cells score 200030,
    /// beating one table with 500 cells at 100500, unless a result has 100000 or more cells.
    /// </summary>
    public int Score => Tables.Count * 100000 + Tables.Sum(table => table.Cells.Count);
}

internal static class ResultReader
{
    public static ExistingDetectionResult? TryRead(string path)
    {
        // A missing file, malformed JSON or missing lists all throw, and the catch turns each of
        // these into null, the same result as JSON that deserializes to null.
        try
        {
            var result = JsonSerializer.Deserialize<DetectionResult>(File.ReadAllText(path));
            if (result is null)
            {
                return null;
            }

            var tables = result.Tables.Select(table =>
            {
                var bounds = new Rectangle(table.X, table.Y, table.Width, table.Height);
                var rows = ToRowRectangles(table.Rows);
                var columns = ToCellRectangles(table.Columns);
                // Without a non-empty table-level cell list, cells are taken from the lists nested
                // under rows, which is where ResultWriter puts them; a row with no list adds
                // nothing.
                var cells = table.Cells is not null && table.Cells.Count > 0
                    ? ToCellRectangles(table.Cells)
                    : ToCellRectangles(table.Rows.SelectMany(row => row.Cells ?? new List<CellBox>()));
                return new TableDetection(bounds, rows, columns, cells);
            }).ToList();
            return new ExistingDetectionResult(tables);
        }
        catch
        {
            return null;
        }
    }

    private static List<Rectangle> ToRowRectangles(IEnumerable<RowBox> rows)
    {
        return rows.Select(row => new Rectangle(row.X, row.Y, row.Width, row.Height)).ToList();
    }

    private static List<Rectangle> ToCellRectangles(IEnumerable<CellBox> cells)
    {
        return cells.Select(cell => new Rectangle(cell.X, cell.Y, cell.Width, cell.Height)).ToList();
    }
}

internal static class RectangleExtensions
{
    public static SkiaSharp.SKRect ToSkRect(this Rectangle rect) =>
        SkiaSharp.SKRect.Create(rect.X, rect.Y, rect.Width, rect.Height);
}
