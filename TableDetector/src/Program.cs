/*
 * Command-line entry point that detects tables in screenshots and writes the results as JSON, in
 * either single-image or folder batch mode. ProcessOne is the common path: it loads boxes from an
 * optional JSON file, runs detection, writes the result and can draw an annotated PNG. In batch
 * mode, each image is paired with a same-named .json and writes a .cells.json beside it. When
 * there is no boxes file and an earlier result exists, the earlier tables are first extended by
 * image heuristics that may add a missing top or bottom row. Image-only detection then runs into
 * temporary files, and the result with the higher score is kept.
 */
using System.Text.Encodings.Web;
using System.Text.Json;
using SkiaSharp;

namespace TableDetector;

internal static class Program
{
    /// <summary>
    /// Returns 2 for usage errors and 0 after one image. In batch mode it returns RunBatch's code.
    /// An exception in single-image mode is not caught here.
    /// </summary>
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            PrintUsage();
            return 2;
        }

        var argIndex = 0;
        string imagePath;
        string? inputJsonPath = null;
        string outputPath;
        if (IsBatchMode(args))
        {
            // Either "--batch <folder>" or a bare existing folder as the first argument, so the
            // folder sits at index 1 or 0.
            var folderIndex = args[0] == "--batch" ? 1 : 0;
            if (args.Length <= folderIndex)
            {
                Console.Error.WriteLine("Missing batch folder path.");
                return 2;
            }

            var batchOptionStart = folderIndex + 1;
            var batchOptions = DetectorOptions.FromArgs(args.Skip(batchOptionStart).ToArray());
            return RunBatch(args[folderIndex], batchOptions);
        }

        if (args.Length < 2)
        {
            PrintUsage();
            return 2;
        }

        imagePath = args[0];
        argIndex = 2;
        // The three-path form is chosen only if neither the second nor the third argument starts
        // with "-" and the second names an existing file. For "shot.png result.json --min-rows 4"
        // the third argument starts with "-", so result.json becomes the output.
        if (args.Length >= 3 && !args[1].StartsWith("-", StringComparison.Ordinal) && !args[2].StartsWith("-", StringComparison.Ordinal) && File.Exists(args[1]))
        {
            inputJsonPath = args[1];
            outputPath = args[2];
            argIndex = 3;
        }
        else
        {
            outputPath = args[1];
        }

        var options = DetectorOptions.FromArgs(args.Skip(argIndex).ToArray());
        ProcessOne(imagePath, inputJsonPath, outputPath, options);
        return 0;
    }

    private static bool IsBatchMode(string[] args)
    {
        // A first argument that names an existing directory also selects batch mode, without
        // needing --batch.
        return args[0] == "--batch" || Directory.Exists(args[0]);
    }

    private static int RunBatch(string folderPath, DetectorOptions options)
    {
        // The path is checked again because "--batch" accepts a folder that may not exist.
        var fullFolderPath = Path.GetFullPath(folderPath);
        if (!Directory.Exists(fullFolderPath))
        {
            Console.Error.WriteLine("Batch folder does not exist: " + fullFolderPath);
            return 2;
        }

        var imageExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".png",
            ".jpg",
            ".jpeg",
            ".bmp"
        };

        // Names ending in ".cells" are skipped. A -test run on scan.png writes scan.cells.json,
        // and its debug image becomes scan.cells.png, which must not be treated as new input.
        // Sorting gives a stable processing order.
        var imagePaths = Directory.EnumerateFiles(fullFolderPath)
            .Where(path => imageExtensions.Contains(Path.GetExtension(path)))
            .Where(path => !Path.GetFileNameWithoutExtension(path).EndsWith(".cells", StringComparison.OrdinalIgnoreCase))
            .OrderBy(path => path, StringComparer.OrdinalIgnoreCase)
            .ToList();

        if (imagePaths.Count == 0)
        {
            Console.WriteLine("No images found in " + fullFolderPath);
            return 0;
        }

        var failures = new List<string>();
        foreach (var imagePath in imagePaths)
        {
            // Boxes are looked up by base name, so scan.png pairs with scan.json.
            var jsonPath = Path.ChangeExtension(imagePath, ".json");
            if (!File.Exists(jsonPath))
            {
                jsonPath = null;
            }

            var outputPath = Path.Combine(Path.GetDirectoryName(imagePath)!, Path.GetFileNameWithoutExtension(imagePath) + ".cells.json");
            Console.WriteLine();
            Console.WriteLine("=== " + Path.GetFileName(imagePath) + " ===");

            if (jsonPath is null)
            {
                Console.WriteLine("Boxes JSON not found; using image-only detection.");
            }

            try
            {
                // The fallback runs only when there is no boxes file but an earlier output exists.
                // With a boxes file, the output is always overwritten.
                if (jsonPath is null && File.Exists(outputPath))
                {
                    ProcessOneWithExistingResultFallback(imagePath, outputPath, options);
                }
                else
                {
                    ProcessOne(imagePath, jsonPath, outputPath, options);
                }
            }
            catch (Exception ex)
            {
                // A failure is recorded and the loop goes on, so one bad image doesn't stop the
                // batch. Any failure makes the final exit code 1.
                failures.Add(Path.GetFileName(imagePath) + ": " + ex.Message);
                Console.Error.WriteLine("Failed: " + ex.Message);
            }
        }

        if (failures.Count == 0)
        {
            Console.WriteLine();
            Console.WriteLine($"Batch completed: {imagePaths.Count} image(s), 0 failure(s).");
            return 0;
        }

        Console.WriteLine();
        Console.WriteLine($"Batch completed with {failures.Count} failure(s):");
        foreach (var failure in failures)
        {
            Console.WriteLine("- " + failure);
        }

        return 1;
    }

    /// <summary>
    /// Compares a fresh image-only run against the stored result and keeps the better of the two.
    /// The stored tables are adjusted from the image before scoring, so both sides compete on the
    /// same image.
    /// </summary>
    private static void ProcessOneWithExistingResultFallback(string imagePath, string outputPath, DetectorOptions options)
    {
        var existing = ResultReader.TryRead(outputPath);
        // A missing or unreadable earlier result falls back to a plain image-only run that
        // overwrites it.
        if (existing is null)
        {
            ProcessOne(imagePath, null, outputPath, options);
            return;
        }

        existing = new ExistingDetectionResult(AdjustExistingTablesFromImage(imagePath, existing.Tables));

        // For scan.cells.json the candidates are scan.cells.json.tmp and scan.cells.json.png,
        // because ChangeExtension replaces only ".tmp".
        var candidateJsonPath = outputPath + ".tmp";
        var candidatePngPath = Path.ChangeExtension(candidateJsonPath, ".png");
        // The debug image is forced so that a PNG exists to copy if the candidate wins.
        var debugOptions = options.CopyWithDebugImagePath(candidatePngPath);
        ProcessOne(imagePath, null, candidateJsonPath, debugOptions);

        var candidate = ResultReader.TryRead(candidateJsonPath);
        // A tie goes to the new candidate.
        if (candidate is not null && candidate.Score >= existing.Score)
        {
            File.Copy(candidateJsonPath, outputPath, true);
            File.Copy(candidatePngPath, Path.ChangeExtension(outputPath, ".png"), true);
            Console.WriteLine("Image-only result accepted.");
        }
        else
        {
            // The kept result is rewritten so that rows added by the adjustment reach the JSON and
            // the annotated image.
            ResultWriter.Write(outputPath, imagePath, null, existing.Tables);
            ImageAnnotator.Draw(imagePath, Path.ChangeExtension(outputPath, ".png"), existing.Tables);
            Console.WriteLine("Existing result kept because image-only detection found fewer cells/tables.");
        }

        DeleteIfExists(candidateJsonPath);
        DeleteIfExists(candidatePngPath);
    }

    private static List<TableDetection> AdjustExistingTablesFromImage(string imagePath, List<TableDetection> tables)
    {
        using var bitmap = Bitmap.Load(imagePath);
        // The bitmap is decoded once for all tables. The bottom row is tried first, and the
        // top-row check then runs on the possibly extended table.
        return tables.Select(table => TryAddMissingTopDataRow(bitmap, TryAddMissingBottomRow(bitmap, table))).ToList();
    }

    private static TableDetection TryAddMissingTopDataRow(Bitmap bitmap, TableDetection table)
    {
        // Only wide tables qualify: at least three rows, exactly five columns, and at least 75% of
        // the image width.
        if (table.Rows.Count < 3 || table.Columns.Count != 5 || table.Bounds.Width < bitmap.Width * 0.75)
        {
            return table;
        }

        var rowHeight = EstimateRowHeight(table);
        var topMost = Math.Max(0, table.Bounds.Top - rowHeight);
        // At least 65% of a row height must fit above the table. With rows of 30 px and the top at
        // y=15, the gap is 15 < 19.5, so the table is returned unchanged.
        if (table.Bounds.Top - topMost < rowHeight * 0.65)
        {
            return table;
        }

        var candidate = Rectangle.FromLTRB(table.Bounds.Left, topMost, table.Bounds.Right, table.Bounds.Top);
        if (!HasTextLikeContent(bitmap, candidate))
        {
            return table;
        }

        return AddTopRow(table, candidate);
    }

    private static TableDetection TryAddMissingBottomRow(Bitmap bitmap, TableDetection table)
    {
        if (table.Rows.Count < 3)
        {
            return table;
        }

        var rowHeight = EstimateRowHeight(table);
        var bottom = Math.Min(bitmap.Height, table.Bounds.Bottom + rowHeight);
        // The table must end in the lowest 12% of the image, and at least 55% of a row must fit
        // below it. With an image height of 1000, bottom 900 and rows of 30 px, 900 ≥ 880 and the
        // gap is 30 ≥ 16.5, so the band from 900 to 930 is tested.
        if (bottom - table.Bounds.Bottom < rowHeight * 0.55 || table.Bounds.Bottom < bitmap.Height * 0.88)
        {
            return table;
        }

        var candidate = Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Bottom, table.Bounds.Right, bottom);
        if (!HasTextLikeContent(bitmap, candidate))
        {
            return table;
        }

        return AddBottomRow(table, candidate);
    }

    private static int EstimateRowHeight(TableDetection table)
    {
        // Median row height, rounded and clamped to 12–90 px. Heights 20, 22, 40 give 22, and 20,
        // 22, 30, 40 give 26. The default of 24 applies only to a table without rows.
        return Math.Clamp((int)Math.Round(MedianValue(table.Rows.Select(row => (double)row.Height), 24)), 12, 90);
    }

    private static double MedianValue(IEnumerable<double> values, double defaultValue)
    {
        var sorted = values.OrderBy(value => value).ToList();
        if (sorted.Count == 0)
        {
            return defaultValue;
        }

        var middle = sorted.Count / 2;
        return sorted.Count % 2 == 1
            ? sorted[middle]
            : (sorted[middle - 1] + sorted[middle]) / 2d;
    }

    /// <summary>
    /// Looks for enough ink in a band to count it as a row. The band is inset by 4 px to avoid the
    /// border lines and sampled every 3 px in both directions. A sample counts if it is dark
    /// (brightest channel below 120) or tinted (below 210 with channels more than 8 apart). The
    /// scan stops with true at the 24th hit.
    /// </summary>
    private static bool HasTextLikeContent(Bitmap bitmap, Rectangle area)
    {
        var left = Math.Clamp(area.Left + 4, 0, bitmap.Width - 1);
        var right = Math.Clamp(area.Right - 4, 0, bitmap.Width - 1);
        var top = Math.Clamp(area.Top + 4, 0, bitmap.Height - 1);
        var bottom = Math.Clamp(area.Bottom - 4, 0, bitmap.Height - 1);
        // After clamping and the inset, a band about 8 px or thinner, or one lying outside the
        // image, yields false.
        if (right <= left || bottom <= top)
        {
            return false;
        }

        var dark = 0;
        for (var y = top; y <= bottom; y += 3)
        {
            for (var x = left; x <= right; x += 3)
            {
                var color = bitmap.GetPixel(x, y);
                var max = Math.Max(color.R, Math.Max(color.G, color.B));
                var min = Math.Min(color.R, Math.Min(color.G, color.B));
                if (max < 120 || (max < 210 && max - min > 8))
                {
                    dark++;
                    if (dark >= 24)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The new row goes first so rows stay ordered top to bottom. Every row is stretched to the
    /// full table width.
    /// </summary>
    private static TableDetection AddTopRow(TableDetection table, Rectangle row)
    {
        var bounds = Rectangle.FromLTRB(table.Bounds.Left, row.Top, table.Bounds.Right, table.Bounds.Bottom);
        var rows = new[]
        {
            Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom)
        }
            .Concat(table.Rows.Select(existing => Rectangle.FromLTRB(bounds.Left, existing.Top, bounds.Right, existing.Bottom)))
            .ToList();

        return RebuildWithBoundsRowsAndColumns(bounds, rows, table.Columns);
    }

    private static TableDetection AddBottomRow(TableDetection table, Rectangle row)
    {
        var bounds = Rectangle.FromLTRB(table.Bounds.Left, table.Bounds.Top, table.Bounds.Right, row.Bottom);
        // The new row goes last, again keeping rows ordered top to bottom.
        var rows = table.Rows.Select(existing => Rectangle.FromLTRB(bounds.Left, existing.Top, bounds.Right, existing.Bottom))
            .Append(Rectangle.FromLTRB(bounds.Left, row.Top, bounds.Right, row.Bottom))
            .ToList();

        return RebuildWithBoundsRowsAndColumns(bounds, rows, table.Columns);
    }

    /// <summary>
    /// Columns are stretched to the new vertical bounds, and the cells are rebuilt as every row
    /// crossed with every column, row by row. Four rows and five columns give 20 cells, and the
    /// earlier cells are discarded.
    /// </summary>
    private static TableDetection RebuildWithBoundsRowsAndColumns(Rectangle bounds, List<Rectangle> rows, List<Rectangle> columns)
    {
        var rebuiltColumns = columns.Select(column => Rectangle.FromLTRB(column.Left, bounds.Top, column.Right, bounds.Bottom)).ToList();
        var cells = rows.SelectMany(row => rebuiltColumns.Select(column => Rectangle.FromLTRB(column.Left, row.Top, column.Right, row.Bottom))).ToList();
        return new TableDetection(bounds, rows, rebuiltColumns, cells);
    }

    private static void DeleteIfExists(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static void ProcessOne(string? imagePath, string? jsonPath, string outputPath, DetectorOptions options)
    {
        // Without a boxes file, detection receives an empty list and works from the image path
        // alone.
        var boxes = jsonPath is null ? [] : BoxLoader.Load(jsonPath, options.MinBoxSize);
        var tables = TableDetector.Detect(boxes, options, imagePath);
        Console.WriteLine($"Detected {tables.Count} table(s)");
        for (var index = 0; index < tables.Count; index++)
        {
            var table = tables[index];
            Console.WriteLine($"{index + 1}: x={table.Bounds.Left}, y={table.Bounds.Top}, width={table.Bounds.Width}, height={table.Bounds.Height}, cells={table.Cells.Count}");
        }

        ResultWriter.Write(outputPath, imagePath, jsonPath, tables);
        Console.WriteLine("Saved: " + Path.GetFullPath(outputPath));

        // An explicit --debug-image path wins. Otherwise -test derives one from the output, for
        // example result.json → result.png. With neither, no image is drawn.
        var debugImagePath = string.IsNullOrWhiteSpace(options.DebugImagePath)
            ? options.GenerateTestImage
                ? Path.ChangeExtension(outputPath, ".png")
                : null
            : options.DebugImagePath;
        if (!string.IsNullOrWhiteSpace(debugImagePath))
        {
            // Every caller in this class passes a non-null image path.
            ImageAnnotator.Draw(imagePath!, debugImagePath!, tables);
            Console.WriteLine("Debug image saved: " + Path.GetFullPath(debugImagePath!));
        }
    }

    /// <summary>
    /// Shown when there are no arguments, or when a single argument is not a folder. Main then
    /// returns 2.
    /// </summary>
    private static void PrintUsage()
    {
        Console.WriteLine("Usage:");
        Console.WriteLine("  TableDetector --batch <folder> [options]");
        Console.WriteLine("  TableDetector <folder> [options]");
        Console.WriteLine("  TableDetector <screenshot.png> <boxes.json> <result.json> [options]");
        Console.WriteLine("  TableDetector <screenshot.png> <result.json> [options]");
        Console.WriteLine();
        Console.WriteLine("Options:");
        Console.WriteLine("  --align-tolerance <px>  Max delta for equal left/right column edges. Default: 6");
        Console.WriteLine("  --min-rows <n>          Min repeated body rows. Default: 3");
        Console.WriteLine("  --min-columns <n>       Min repeated alignment anchors per row. Default: 3");
        Console.WriteLine("  --min-box-size <px>     Ignore tiny boxes. Default: 6");
        Console.WriteLine("  --debug-image <png>     PNG with detected tables outlined.");
        Console.WriteLine("  -test, --test           Save result path with .png extension for visual checking.");
    }
}
