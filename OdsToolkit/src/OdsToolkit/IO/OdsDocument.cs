using System.IO.Compression;
using System.Xml.Linq;
using OdsToolkit.Styles;

namespace OdsToolkit.IO;

/// <summary>
/// Represents an OpenDocument spreadsheet.
/// </summary>
public sealed class OdsDocument
{
    /// <summary>
    /// Gets the worksheets that belong to the document.
    /// </summary>
    public List<OdsSheet> Sheets { get; } = [];

    /// <summary>
    /// Gets the style definitions referenced by cells in the document.
    /// </summary>
    public List<OdsStyleDefinition> Styles { get; } = [];

    /// <summary>
    /// Gets a sheet by name (case-insensitive).
    /// </summary>
    /// <param name="name">Sheet name.</param>
    /// <returns>The matching sheet.</returns>
    public OdsSheet GetSheet(string name)
    {
        // First throws InvalidOperationException when no sheet matches, unlike RemoveSheet, which
        // returns false. Matching ignores case, so "Data" and "DATA" name the same sheet.
        return Sheets.First(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Renames an existing sheet.
    /// </summary>
    /// <param name="currentName">Current sheet name.</param>
    /// <param name="newName">New sheet name.</param>
    public void RenameSheet(string currentName, string newName)
    {
        if (string.IsNullOrWhiteSpace(currentName))
        {
            throw new ArgumentException("Sheet name must not be null or whitespace.", nameof(currentName));
        }

        if (string.IsNullOrWhiteSpace(newName))
        {
            throw new ArgumentException("New sheet name must not be null or whitespace.", nameof(newName));
        }

        // The lookup ignores case, like every other name lookup in this class.
        var sheet = Sheets.FirstOrDefault(item => string.Equals(item.Name, currentName, StringComparison.OrdinalIgnoreCase));
        if (sheet == null)
        {
            throw new InvalidOperationException($"Sheet '{currentName}' was not found.");
        }

        // The renamed sheet is left out of the duplicate check, so a change of case only, such as
        // "sales" to "Sales", is allowed. Any other sheet that already has the name blocks the
        // rename.
        if (Sheets.Any(item => !ReferenceEquals(item, sheet) && string.Equals(item.Name, newName, StringComparison.OrdinalIgnoreCase)))
        {
            throw new InvalidOperationException($"Sheet '{newName}' already exists.");
        }

        // All checks run before this call, so a failed rename leaves every sheet name unchanged.
        sheet.Rename(newName);
    }

    /// <summary>
    /// Inserts a sheet at the given position.
    /// </summary>
    /// <param name="index">Zero-based insert position.</param>
    /// <param name="sheet">Sheet to insert.</param>
    public void InsertSheet(int index, OdsSheet sheet)
    {
        if (sheet == null)
        {
            throw new ArgumentNullException(nameof(sheet));
        }

        // An index equal to Count is accepted and appends the sheet at the end.
        if (index < 0 || index > Sheets.Count)
        {
            throw new ArgumentOutOfRangeException(nameof(index), "Index must be within the sheet list bounds.");
        }

        // The name check runs before the insert, so a clash leaves the list unchanged. Inserting
        // the same instance twice fails here because its name is already present.
        EnsureUniqueSheetName(sheet.Name);
        Sheets.Insert(index, sheet);
    }

    /// <summary>
    /// Removes a sheet by name.
    /// </summary>
    /// <param name="name">Sheet name.</param>
    /// <returns><c>true</c> when the sheet was removed; otherwise <c>false</c>.</returns>
    public bool RemoveSheet(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException("Sheet name must not be null or whitespace.", nameof(name));
        }

        // GetSheetIndex returns -1 for an unknown name, which is reported as false rather than
        // thrown.
        var index = GetSheetIndex(name);
        if (index < 0)
        {
            return false;
        }

        Sheets.RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Moves a sheet to a new position.
    /// </summary>
    /// <param name="name">Sheet name.</param>
    /// <param name="newIndex">Zero-based target position.</param>
    public void MoveSheet(string name, int newIndex)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException("Sheet name must not be null or whitespace.", nameof(name));
        }

        // Unlike InsertSheet, newIndex must be below Count, because it is a position in the final
        // list. The bounds check runs before the lookup, so an out-of-range index throws even for
        // an unknown name. On an empty list every index throws.
        if (newIndex < 0 || newIndex >= Sheets.Count)
        {
            throw new ArgumentOutOfRangeException(nameof(newIndex), "Index must be within the sheet list bounds.");
        }

        var currentIndex = GetSheetIndex(name);
        if (currentIndex < 0)
        {
            throw new InvalidOperationException($"Sheet '{name}' was not found.");
        }

        if (currentIndex == newIndex)
        {
            return;
        }

        var sheet = Sheets[currentIndex];
        // Remove then insert: with [A, B, C], moving A to 2 gives [B, C] and then [B, C, A].
        Sheets.RemoveAt(currentIndex);
        Sheets.Insert(newIndex, sheet);
    }

    private int GetSheetIndex(string name)
    {
        // Returns -1 when no sheet matches. Otherwise it returns the first match, ignoring case.
        return Sheets.FindIndex(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    private void EnsureUniqueSheetName(string name)
    {
        // The comparison ignores case, matching GetSheet and RenameSheet, so no two sheets differ
        // only by case.
        if (Sheets.Any(sheet => string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase)))
        {
            throw new InvalidOperationException($"Sheet '{name}' already exists.");
        }
    }

    /// <summary>
    /// Searches matching cells within sheets.
    /// </summary>
    /// <param name="query">Search query.</param>
    /// <param name="options">Optional search options.</param>
    /// <returns>Matching cell descriptors.</returns>
    public IReadOnlyList<OdsCellMatch> Find(string query, OdsSearchOptions? options = null)
    {
        // Whitespace-only queries are rejected, not treated as "match everything".
        if (string.IsNullOrWhiteSpace(query))
        {
            throw new ArgumentException("Search query must not be null or whitespace.", nameof(query));
        }

        options ??= new OdsSearchOptions();
        // The query is normalized once, outside the loops, and CellMatches receives the normalized
        // form.
        var comparisonQuery = OdsSearchHelper.NormalizeForComparison(query, options);
        var matches = new List<OdsCellMatch>();

        foreach (var sheet in Sheets)
        {
            // Rows may have different lengths. Each row is scanned up to its own cell count, and
            // the reported indexes are zero-based list positions.
            for (var rowIndex = 0; rowIndex < sheet.Rows.Count; rowIndex++)
            {
                var row = sheet.Rows[rowIndex];
                for (var columnIndex = 0; columnIndex < row.Cells.Count; columnIndex++)
                {
                    var cell = row.Cells[columnIndex];
                    if (OdsSearchHelper.CellMatches(cell, comparisonQuery, options))
                    {
                        matches.Add(new OdsCellMatch(sheet.Name, rowIndex, columnIndex, cell));
                    }
                }
            }
        }

        // Returns an empty list when nothing matches, never null.
        return matches;
    }

    /// <summary>
    /// Replaces matching cell text in all sheets.
    /// </summary>
    /// <param name="query">Search query.</param>
    /// <param name="replacement">Replacement text.</param>
    /// <param name="options">Optional search options.</param>
    /// <returns>Number of replaced cells.</returns>
    public int Replace(string query, string replacement, OdsSearchOptions? options = null)
    {
        if (string.IsNullOrWhiteSpace(query))
        {
            throw new ArgumentException("Search query must not be null or whitespace.", nameof(query));
        }

        options ??= new OdsSearchOptions();
        var comparisonQuery = OdsSearchHelper.NormalizeForComparison(query, options);
        // The replacement is normalized with the same options as the query before any cell is
        // touched.
        var replacementText = OdsSearchHelper.NormalizeForReplacement(replacement, options);

        var replacementsCount = 0;
        foreach (var sheet in Sheets)
        {
            foreach (var row in sheet.Rows)
            {
                foreach (var cell in row.Cells)
                {
                    // The value and the formula are checked independently, so one cell can have
                    // both changed.
                    var cellChanged = OdsSearchHelper.TryReplaceCellValue(cell, comparisonQuery, replacementText, options);

                    // Formulas are only touched when IncludeFormulas is set. Cells without a
                    // formula are skipped.
                    if (options.IncludeFormulas && !string.IsNullOrEmpty(cell.Formula))
                    {
                        var originalFormula = cell.Formula!;
                        var replacedFormula = OdsSearchHelper.ReplaceInText(
                            originalFormula,
                            comparisonQuery,
                            replacementText,
                            options);

                        // An ordinal comparison decides whether the formula really changed, so a
                        // formula that is unchanged is neither reassigned nor counted.
                        if (!string.Equals(replacedFormula, originalFormula, StringComparison.Ordinal))
                        {
                            cell.Formula = replacedFormula;
                            cellChanged = true;
                        }
                    }

                    // The count is per cell, not per occurrence. A cell whose value and formula
                    // both changed counts once.
                    if (cellChanged)
                    {
                        replacementsCount++;
                    }
                }
            }
        }

        return replacementsCount;
    }
}

/// <summary>
/// Represents a worksheet inside an ODS document.
/// </summary>
public sealed class OdsSheet
{
    /// <summary>
    /// Gets the name of the sheet.
    /// </summary>
    public string Name { get; private set; } = string.Empty;

    /// <summary>
    /// Gets the rows of the sheet.
    /// </summary>
    public List<OdsRow> Rows { get; } = [];
    /// <summary>
    /// Widths and heights are unit strings such as "2.5in", keyed by zero-based index. These maps
    /// and the hidden sets are independent of Rows, so they may hold indexes beyond the current
    /// size and are kept by SetSize.
    /// </summary>
    private readonly Dictionary<int, string> _columnWidths = [];
    private readonly Dictionary<int, string> _rowHeights = [];
    private readonly HashSet<int> _hiddenColumns = [];
    private readonly HashSet<int> _hiddenRows = [];

    /// <summary>
    /// Creates a new sheet.
    /// </summary>
    /// <param name="name">The name of the sheet.</param>
    public OdsSheet(string name)
    {
        // The constructor goes through Rename, so the same whitespace check applies to the initial
        // name.
        Rename(name);
    }

    /// <summary>
    /// Read-only views of the width and height maps for internal callers.
    /// </summary>
    internal IReadOnlyDictionary<int, string> ColumnWidths => _columnWidths;

    internal IReadOnlyDictionary<int, string> RowHeights => _rowHeights;

    /// <summary>
    /// Gets or sets a value indicating whether this sheet is hidden.
    /// </summary>
    public bool IsHidden { get; set; }

    /// <summary>
    /// Gets the zero-based indexes of rows that are hidden.
    /// </summary>
    public ISet<int> HiddenRows => _hiddenRows;

    /// <summary>
    /// Gets the zero-based indexes of columns that are hidden.
    /// </summary>
    public ISet<int> HiddenColumns => _hiddenColumns;

    /// <summary>
    /// Gets the zero-based index of the first in-sheet column.
    /// </summary>
    public int StartColumn => 0;

    /// <summary>
    /// Gets the zero-based index of the last in-sheet column.
    /// </summary>
    public int EndColumn => Rows.Count == 0 ? 0 : Rows[0].Cells.Count - 1;

    /// <summary>
    /// Gets the zero-based index of the first in-sheet row.
    /// </summary>
    public int StartRow => 0;

    /// <summary>
    /// Gets the zero-based index of the last in-sheet row.
    /// </summary>
    public int EndRow => Rows.Count - 1;

    /// <summary>
    /// Retrieves the size of the sheet.
    /// </summary>
    /// <returns>
    /// A tuple with the number of rows and columns in the sheet.
    /// </returns>
    public (int rows, int columns) GetSize()
    {
        // Rows can be ragged, so the column count is the widest row. Rows of 2 and 5 cells give
        // (2, 5).
        var columns = Rows.Count == 0 ? 0 : Rows.Max(row => row.Cells.Count);
        return (Rows.Count, columns);
    }

    /// <summary>
    /// Resizes the sheet.
    /// </summary>
    /// <param name="rows">The number of rows.</param>
    /// <param name="columns">The number of columns.</param>
    /// <param name="cellFactory">Optional factory that creates cell values when the sheet grows.</param>
    public void SetSize(int rows, int columns, Func<int, int, OdsCell>? cellFactory = null)
    {
        if (rows < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rows), "Row count must be zero or greater.");
        }

        if (columns < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(columns), "Column count must be zero or greater.");
        }

        // Without a factory, grown positions are filled with empty cells.
        cellFactory ??= (_, _) => OdsCell.Empty();

        // Surplus rows are dropped first, so the loop below only visits rows that are kept.
        if (Rows.Count > rows)
        {
            Rows.RemoveRange(rows, Rows.Count - rows);
        }

        // After this loop every row has exactly `columns` cells. Kept rows are padded or trimmed,
        // and new rows are built at full width.
        for (var rowIndex = 0; rowIndex < rows; rowIndex++)
        {
            if (rowIndex >= Rows.Count)
            {
                var newRow = new OdsRow();
                for (var columnIndex = 0; columnIndex < columns; columnIndex++)
                {
                    // The factory receives zero-based row and column indexes for each new
                    // position.
                    newRow.Cells.Add(cellFactory(rowIndex, columnIndex));
                }

                Rows.Add(newRow);
            }
            else
            {
                EnsureRowSize(Rows[rowIndex], rowIndex, columns, cellFactory);
            }
        }
    }

    /// <summary>
    /// Sets the width of a column.
    /// </summary>
    /// <param name="columnIndex">Zero-based column index.</param>
    /// <param name="width">Width value (for example, <c>2.5in</c>).</param>
    public void SetColumnWidth(int columnIndex, string width)
    {
        if (columnIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(columnIndex), "Column index must be zero or greater.");
        }

        if (string.IsNullOrWhiteSpace(width))
        {
            throw new ArgumentException("Column width must not be null or whitespace.", nameof(width));
        }

        // A later call for the same column overwrites the earlier width. The text is stored
        // unparsed.
        _columnWidths[columnIndex] = width;
    }

    /// <summary>
    /// Sets whether a column should be hidden.
    /// </summary>
    /// <param name="columnIndex">Zero-based column index.</param>
    /// <param name="isHidden">Whether the column is hidden.</param>
    public void SetColumnHidden(int columnIndex, bool isHidden)
    {
        if (columnIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(columnIndex), "Column index must be zero or greater.");
        }

        if (isHidden)
        {
            // Adding an index that is already hidden, or removing one that is not, has no effect.
            _hiddenColumns.Add(columnIndex);
        }
        else
        {
            _hiddenColumns.Remove(columnIndex);
        }
    }

    /// <summary>
    /// Gets the configured width for a column.
    /// </summary>
    /// <param name="columnIndex">Zero-based column index.</param>
    /// <returns>The configured column width, or <c>null</c> when no custom width is set.</returns>
    public string? GetColumnWidth(int columnIndex)
    {
        if (columnIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(columnIndex), "Column index must be zero or greater.");
        }

        // Returns null when no custom width is set.
        return _columnWidths.TryGetValue(columnIndex, out var width) ? width : null;
    }

    /// <summary>
    /// Sets the height of a row.
    /// </summary>
    /// <param name="rowIndex">Zero-based row index.</param>
    /// <param name="height">Height value (for example, <c>18pt</c>).</param>
    public void SetRowHeight(int rowIndex, string height)
    {
        if (rowIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rowIndex), "Row index must be zero or greater.");
        }

        if (string.IsNullOrWhiteSpace(height))
        {
            throw new ArgumentException("Row height must not be null or whitespace.", nameof(height));
        }

        // A later call for the same row overwrites the earlier height. The text is stored
        // unparsed.
        _rowHeights[rowIndex] = height;
    }

    /// <summary>
    /// Sets whether a row should be hidden.
    /// </summary>
    /// <param name="rowIndex">Zero-based row index.</param>
    /// <param name="isHidden">Whether the row is hidden.</param>
    public void SetRowHidden(int rowIndex, bool isHidden)
    {
        if (rowIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rowIndex), "Row index must be zero or greater.");
        }

        if (isHidden)
        {
            // Adding an index that is already hidden, or removing one that is not, has no effect.
            _hiddenRows.Add(rowIndex);
        }
        else
        {
            _hiddenRows.Remove(rowIndex);
        }
    }

    /// <summary>
    /// Gets the configured height for a row.
    /// </summary>
    /// <param name="rowIndex">Zero-based row index.</param>
    /// <returns>The configured row height, or <c>null</c> when no custom height is set.</returns>
    public string? GetRowHeight(int rowIndex)
    {
        if (rowIndex < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(rowIndex), "Row index must be zero or greater.");
        }

        // Returns null when no custom height is set.
        return _rowHeights.TryGetValue(rowIndex, out var height) ? height : null;
    }

    /// <summary>
    /// Renames the sheet.
    /// </summary>
    /// <param name="name">The new name.</param>
    public void Rename(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException("Sheet name must not be null or whitespace.", nameof(name));
        }

        // Uniqueness across the document is not checked here. OdsDocument.RenameSheet does that
        // check.
        Name = name;
    }

    /// <summary>
    /// Trims or pads a row to exactly `columns` cells. Trimming discards trailing cells. Padding
    /// starts at the current count, so existing cells keep their positions. A 2-cell row sized to 4
    /// calls the factory for columns 2 and 3.
    /// </summary>
    private static void EnsureRowSize(OdsRow row, int rowIndex, int columns, Func<int, int, OdsCell> cellFactory)
    {
        if (row.Cells.Count > columns)
        {
            row.Cells.RemoveRange(columns, row.Cells.Count - columns);
            return;
        }

        for (var colIndex = row.Cells.Count; colIndex < columns; colIndex++)
        {
            row.Cells.Add(cellFactory(rowIndex, colIndex));
        }
    }
}

/// <summary>
/// Represents a row inside a worksheet.
/// </summary>
public sealed class OdsRow
{
    /// <summary>
    /// Gets the cells in the row.
    /// </summary>
    public List<OdsCell> Cells { get; } = [];
}

/// <summary>
/// Represents a cell within a worksheet row.
/// </summary>
public sealed class OdsCell
{
    /// <summary>
    /// Gets or sets the value type.
    /// </summary>
    public OdsCellType Type { get; set; }

    /// <summary>
    /// Gets or sets a text value when the cell contains string data.
    /// </summary>
    public string? TextValue { get; set; }

    /// <summary>
    /// Gets or sets a numeric value when the cell contains number data.
    /// </summary>
    public double? NumberValue { get; set; }

    /// <summary>
    /// Gets or sets a boolean value when the cell contains boolean data.
    /// </summary>
    public bool? BooleanValue { get; set; }

    /// <summary>
    /// Gets or sets a date value when the cell contains date data.
    /// </summary>
    public DateTime? DateValue { get; set; }

    /// <summary>
    /// Gets or sets the formula associated with the cell.
    /// </summary>
    public string? Formula { get; set; }

    /// <summary>
    /// Gets or sets the style name referenced by the cell.
    /// </summary>
    public string? StyleName { get; set; }

    /// <summary>
    /// Gets or sets a hyperlink target for the cell.
    /// </summary>
    public string? Hyperlink { get; set; }

    /// <summary>
    /// Gets or sets an embedded object attached to the cell.
    /// </summary>
    public OdsEmbeddedObject? EmbeddedObject { get; set; }

    /// <summary>
    /// Creates an empty cell.
    /// </summary>
    public static OdsCell Empty() => new() { Type = OdsCellType.Empty };

    /// <summary>
    /// Creates a string-valued cell.
    /// </summary>
    /// <param name="value">Text value.</param>
    /// <param name="style">Optional style name.</param>
    public static OdsCell FromString(string value, string? style = null)
        => new() { Type = OdsCellType.String, TextValue = value, StyleName = style };

    /// <summary>
    /// Creates a number-valued cell.
    /// </summary>
    /// <param name="value">Numeric value.</param>
    /// <param name="style">Optional style name.</param>
    /// <param name="formula">Optional formula expression.</param>
    public static OdsCell FromNumber(double value, string? style = null, string? formula = null)
        => new()
        {
            Type = OdsCellType.Float,
            NumberValue = value,
            Formula = formula,
            StyleName = style
        };

    /// <summary>
    /// Creates a boolean-valued cell.
    /// </summary>
    /// <param name="value">Boolean value.</param>
    /// <param name="style">Optional style name.</param>
    public static OdsCell FromBoolean(bool value, string? style = null)
        => new() { Type = OdsCellType.Boolean, BooleanValue = value, StyleName = style };

    /// <summary>
    /// Creates a date/time-valued cell.
    /// </summary>
    /// <param name="value">Date/time value.</param>
    /// <param name="style">Optional style name.</param>
    public static OdsCell FromDate(DateTime value, string? style = null)
        => new() { Type = OdsCellType.Date, DateValue = value, StyleName = style };

    /// <summary>
    /// Creates an image-embedded cell.
    /// </summary>
    /// <param name="image">Image definition to embed.</param>
    /// <param name="style">Optional style name.</param>
    public static OdsCell FromImage(OdsImageDefinition image, string? style = null)
        => new()
        {
            Type = OdsCellType.Empty,
            StyleName = style,
            EmbeddedObject = image
        };

    /// <summary>
    /// Creates a chart-embedded cell.
    /// </summary>
    /// <param name="chart">Chart definition to embed.</param>
    /// <param name="style">Optional style name.</param>
    public static OdsCell FromChart(OdsChartDefinition chart, string? style = null)
        => new()
        {
            Type = OdsCellType.Empty,
            StyleName = style,
            EmbeddedObject = chart
        };
}

/// <summary>
/// Represents an embedded object in a cell.
/// </summary>
public abstract class OdsEmbeddedObject
{
    /// <summary>
    /// Creates a new embedded object.
    /// </summary>
    /// <param name="name">Object name.</param>
    protected OdsEmbeddedObject(string name)
    {
        Name = name;
    }

    /// <summary>
    /// Gets the object name.
    /// </summary>
    public string Name { get; }
}

/// <summary>
/// Represents an image to embed.
/// </summary>
public sealed class OdsImageDefinition : OdsEmbeddedObject
{
    /// <summary>
    /// Creates a new image definition.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <param name="fileName">Embedded file name.</param>
    /// <param name="mimeType">MIME type.</param>
    /// <param name="content">Binary content as string payload.</param>
    public OdsImageDefinition(string name, string fileName, string mimeType, string content)
        : base(name)
    {
        FileName = fileName;
        MimeType = mimeType;
        Content = content;
    }

    /// <summary>
    /// Gets the embedded file name.
    /// </summary>
    public string FileName { get; }

    /// <summary>
    /// Gets the MIME type.
    /// </summary>
    public string MimeType { get; }

    /// <summary>
    /// Gets binary content payload.
    /// </summary>
    public string Content { get; }
}

/// <summary>
/// Represents a chart object.
/// </summary>
public sealed class OdsChartDefinition : OdsEmbeddedObject
{
    /// <summary>
    /// Creates a chart definition.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <param name="title">Chart title.</param>
    /// <param name="rangeAddress">Range address for chart data.</param>
    public OdsChartDefinition(string name, string title, string rangeAddress)
        : base(name)
    {
        Title = title;
        RangeAddress = rangeAddress;
    }

    /// <summary>
    /// Gets the chart title.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Gets the referenced chart range.
    /// </summary>
    public string RangeAddress { get; }
}
