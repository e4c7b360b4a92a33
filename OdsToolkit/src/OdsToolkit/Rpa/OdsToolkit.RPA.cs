/*
 * Wraps spreadsheet editing for automation callers: small result classes carry a success flag,
 * error text and a payload, and OdsRangeOperations does the work on OdsSheet rows and cells.
 * GetCell and SetCell call EnsureSize first, so out-of-range positions grow the sheet instead of
 * failing, while TryGetCell reads without growing it. CopyRange, ClearRange and the insert and
 * delete helpers change rows and cells in place. ToDataTable and FromDataTable move a rectangular
 * block between a sheet and a DataTable, with CreateCellFromValue choosing each written cell's
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using OdsToolkit.IO;

namespace OdsToolkit.Rpa
{
    /// <summary>
    /// Result returned by the automation wrapper methods.
    /// </summary>
    public sealed class OdsAutomationResult
    {
        public bool Success { get; set; }
        public string? ErrorText { get; set; }
        public object? Result { get; set; }

        /// <summary>
        /// Ok and Fail set Success together with the matching payload field; the other field stays
        /// null.
        /// </summary>
        public static OdsAutomationResult Ok() => new OdsAutomationResult { Success = true };

        public static OdsAutomationResult Ok(object result) => new OdsAutomationResult
        {
            Success = true,
            Result = result
        };

        public static OdsAutomationResult Fail(string errorText) => new OdsAutomationResult
        {
            Success = false,
            ErrorText = errorText
        };
    }

    /// <summary>
    /// Cell value result for one cell.
    /// </summary>
    public sealed class OdsCellValueResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public string? TextValue { get; set; }
        public double? NumberValue { get; set; }
        public bool? BooleanValue { get; set; }
        public DateTime? DateValue { get; set; }
        public string? Formula { get; set; }
        public string? Hyperlink { get; set; }

        /// <summary>
        /// Gets the value in the best matching CLR type.
        /// </summary>
        public object GetValue()
        {
            // Checks run in a fixed order, so a cell with both text and a number returns the text;
            // Formula is never returned, and a cell with nothing set gives an empty string.
            if (TextValue != null) return TextValue;
            if (NumberValue != null) return NumberValue;
            if (BooleanValue != null) return BooleanValue;
            if (DateValue != null) return DateValue;
            if (Hyperlink != null) return Hyperlink;

            return "";
        }
    }

    /// <summary>
    /// Result for worksheet listing.
    /// </summary>
    public sealed class OdsWorksheetListResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public List<string> WorksheetNames { get; set; } = new();
        public int WorksheetCount { get; set; }
    }

    /// <summary>
    /// Result for reading a range as DataTable.
    /// </summary>
    public sealed class OdsDataTableResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public DataTable? Table { get; set; }
    }

    /// <summary>
    /// Generic result for range operations.
    /// </summary>
    public sealed class OdsRangeOperationResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
    }

    /// <summary>
    /// Result for finding text in a sheet.
    /// </summary>
    public sealed class OdsFindTextResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public string? Address { get; set; }
        public int? Row { get; set; }
        public int? Column { get; set; }
    }

    /// <summary>
    /// Result for returning row and column counts.
    /// </summary>
    public sealed class OdsCountResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public int? RowCount { get; set; }
        public int? ColumnCount { get; set; }
    }

    /// <summary>
    /// Result containing cell colors.
    /// </summary>
    public sealed class OdsCellColorResult
    {
        public OdsAutomationResult Result { get; set; } = default!;
        public string? FontColor { get; set; }
        public string? BackgroundColor { get; set; }
    }

    /// <summary>
    /// Helper methods for range and table operations.
    /// </summary>
    public static class OdsRangeOperations
    {
        public static OdsCell GetCell(OdsSheet sheet, int rowIndex, int columnIndex)
        {
            // Reading also grows the sheet: asking for row 9, column 4 of a smaller sheet makes
            // EnsureSize request at least 10 rows by 5 columns before the cell is returned.
            EnsureSize(sheet, rowIndex + 1, columnIndex + 1);
            return sheet.Rows[rowIndex].Cells[columnIndex];
        }

        public static void SetCell(OdsSheet sheet, int rowIndex, int columnIndex, OdsCell cell)
        {
            EnsureSize(sheet, rowIndex + 1, columnIndex + 1);
            sheet.Rows[rowIndex].Cells[columnIndex] = cell;
        }

        public static void EnsureSize(OdsSheet sheet, int rows, int columns)
        {
            // Only row 0's cell count is compared with the requested width, so the early return
            // relies on rows sharing the first row's width. The sizes passed to SetSize are never
            // below the current ones: a 3 by 4 sheet asked for 5 by 2 is given 5 by 4.
            if (rows <= sheet.Rows.Count && (sheet.Rows.Count == 0 || sheet.Rows[0].Cells.Count >= columns))
            {
                return;
            }

            sheet.SetSize(Math.Max(sheet.Rows.Count, rows), Math.Max(sheet.GetSize().columns, columns), null);
        }

        public static void CopyRange(
            OdsSheet sourceSheet,
            (int row, int column) sourceStart,
            OdsSheet targetSheet,
            (int row, int column) targetStart,
            int rowCount,
            int columnCount,
            OdsCopyType copyType)
        {
            EnsureSize(targetSheet, targetStart.row + rowCount, targetStart.column + columnCount);

            // Within one sheet, walk backwards along a dimension where the target lies after the
            // source, so overlapping source cells are read before they are overwritten.
            bool sameSheet = ReferenceEquals(sourceSheet, targetSheet);
            // Example: copying rows 0 to 2 onto rows 1 to 3 of one sheet runs row 2 into row 3
            // first, then 1 into 2, then 0 into 1, so each source row is read before it is
            // overwritten.
            bool reverseRows = sameSheet && targetStart.row > sourceStart.row;
            bool reverseColumns = sameSheet && targetStart.column > sourceStart.column;

            for (int rowStep = 0; rowStep < rowCount; rowStep++)
            {
                int row = reverseRows ? rowCount - 1 - rowStep : rowStep;
                for (int columnStep = 0; columnStep < columnCount; columnStep++)
                {
                    int column = reverseColumns ? columnCount - 1 - columnStep : columnStep;
                    // Source reads go through GetCell, so a source range past the sheet's edge
                    // grows the source sheet too.
                    OdsCell sourceCell = GetCell(sourceSheet, sourceStart.row + row, sourceStart.column + column);
                    // Values drops Formula and EmbeddedObject, Formulas drops Hyperlink and
                    // EmbeddedObject, and any other copy type copies every field CloneCell sets.
                    OdsCell copiedCell = copyType switch
                    {
                        OdsCopyType.Values => CopyCellValues(sourceCell),
                        OdsCopyType.Formulas => CopyCellFormulas(sourceCell),
                        _ => CloneCell(sourceCell)
                    };

                    SetCell(targetSheet, targetStart.row + row, targetStart.column + column, copiedCell);
                }
            }
        }

        public static void ClearRange(OdsSheet sheet, int rowIndex, int columnIndex, int rowCount, int columnCount, string? value)
        {
            // A null value makes every cell empty; any other string is written into every cell
            // through OdsCell.FromString.
            EnsureSize(sheet, rowIndex + rowCount, columnIndex + columnCount);

            for (int row = 0; row < rowCount; row++)
            {
                for (int column = 0; column < columnCount; column++)
                {
                    sheet.Rows[rowIndex + row].Cells[columnIndex + column] = value == null
                        ? OdsCell.Empty()
                        : OdsCell.FromString(value);
                }
            }
        }

        public static void InsertRows(OdsSheet sheet, int rowIndex, int count)
        {
            if (count <= 0) return;

            int colCount = sheet.GetSize().columns;
            // The template has the sheet's current column count, and CloneRow gives each inserted
            // row its own cell objects instead of sharing the template's.
            OdsRow template = new OdsRow();

            for (int c = 0; c < colCount; c++)
            {
                template.Cells.Add(OdsCell.Empty());
            }

            for (int i = 0; i < count; i++)
            {
                // Inserting at the same index each time stacks the new rows, pushing the old row
                // at rowIndex down by count.
                sheet.Rows.Insert(rowIndex, CloneRow(template));
            }
        }

        public static void DeleteRows(OdsSheet sheet, int rowIndex, int count)
        {
            if (count <= 0 || rowIndex >= sheet.Rows.Count) return;

            // The count is clamped to the rows that exist: deleting 5 from row 8 of a 10-row sheet
            // removes 2.
            int removeCount = Math.Min(count, sheet.Rows.Count - rowIndex);
            sheet.Rows.RemoveRange(rowIndex, removeCount);
        }

        public static void InsertColumns(OdsSheet sheet, int columnIndex, int count)
        {
            if (count <= 0) return;

            foreach (OdsRow row in sheet.Rows)
            {
                for (int i = 0; i < count; i++)
                {
                    // Each row gets count empty cells at columnIndex, whatever its own length.
                    row.Cells.Insert(columnIndex, OdsCell.Empty());
                }
            }
        }

        public static void DeleteColumns(OdsSheet sheet, int columnIndex, int count)
        {
            if (count <= 0) return;

            foreach (OdsRow row in sheet.Rows)
            {
                if (columnIndex >= row.Cells.Count)
                {
                    continue;
                }

                // Rows are clamped one by one: rows no longer than columnIndex are left alone, and
                // a row with fewer than count cells past columnIndex loses only those it has.
                int removeCount = Math.Min(count, row.Cells.Count - columnIndex);
                row.Cells.RemoveRange(columnIndex, removeCount);
            }
        }

        public static DataTable ToDataTable(
            OdsSheet sheet,
            int startRow,
            int startColumn,
            int rowCount,
            int columnCount,
            bool hasHeaders)
        {
            DataTable table = new DataTable();
            // With headers, rowCount includes the header row: startRow 2 and rowCount 4 give
            // header row 2 and data rows 3 to 5.
            int dataStartRow = hasHeaders ? startRow : -1;

            for (int col = 0; col < columnCount; col++)
            {
                // A missing header cell, or one without TextValue, gets the name ColumnN from its
                // 1-based position; duplicate header text makes Columns.Add throw, since DataTable
                // column names must be unique.
                string columnName = hasHeaders
                    ? (TryGetCell(sheet, dataStartRow, startColumn + col)?.TextValue ?? $"Column{col + 1}")
                    : $"Column{col + 1}";

                table.Columns.Add(columnName);
            }

            int firstDataRow = hasHeaders ? startRow + 1 : startRow;

            for (int row = firstDataRow; row < startRow + rowCount; row++)
            {
                object[] values = new object[columnCount];

                for (int col = 0; col < columnCount; col++)
                {
                    // Cells outside the sheet read as null through TryGetCell, so a range past the
                    // sheet's edge gives empty values instead of growing the sheet.
                    values[col] = GetCellValue(TryGetCell(sheet, row, startColumn + col));
                }

                table.Rows.Add(values);
            }

            return table;
        }

        public static void FromDataTable(
            OdsSheet sheet,
            int startRow,
            int startColumn,
            DataTable table,
            bool writeHeaders,
            OdsValueType valueType)
        {
            int dataOffset = 0;

            if (writeHeaders)
            {
                EnsureSize(sheet, startRow + 1, startColumn + table.Columns.Count);

                for (int col = 0; col < table.Columns.Count; col++)
                {
                    SetCell(sheet, startRow, startColumn + col, OdsCell.FromString(table.Columns[col].ColumnName));
                }

                // dataOffset moves the data one row down so it starts under the header row.
                dataOffset = 1;
            }

            for (int row = 0; row < table.Rows.Count; row++)
            {
                for (int col = 0; col < table.Columns.Count; col++)
                {
                    // Missing DataTable values arrive as DBNull rather than null, which
                    // CreateCellFromValue turns into a string cell with empty text.
                    object? value = table.Rows[row][col];
                    SetCell(sheet, startRow + dataOffset + row, startColumn + col, CreateCellFromValue(value, valueType));
                }
            }
        }

        private static object? GetCellValue(OdsCell? cell)
        {
            if (cell == null) return null;

            // Only float, boolean, date and string cells give a value; every other type gives
            // null, and Formula and Hyperlink are not read.
            return cell.Type switch
            {
                OdsCellType.Float => cell.NumberValue,
                OdsCellType.Boolean => cell.BooleanValue,
                OdsCellType.Date => cell.DateValue,
                OdsCellType.String => cell.TextValue,
                _ => null
            };
        }

        private static OdsCell? TryGetCell(OdsSheet sheet, int rowIndex, int columnIndex)
        {
            // Unlike GetCell this never resizes the sheet; negative or out-of-range positions
            // return null.
            if (rowIndex < 0 || columnIndex < 0 || rowIndex >= sheet.Rows.Count)
            {
                return null;
            }

            OdsRow row = sheet.Rows[rowIndex];
            if (columnIndex >= row.Cells.Count)
            {
                return null;
            }

            return row.Cells[columnIndex];
        }

        private static OdsCell CloneCell(OdsCell cell)
        {
            return new OdsCell
            {
                Type = cell.Type,
                TextValue = cell.TextValue,
                NumberValue = cell.NumberValue,
                BooleanValue = cell.BooleanValue,
                DateValue = cell.DateValue,
                Formula = cell.Formula,
                StyleName = cell.StyleName,
                Hyperlink = cell.Hyperlink,
                EmbeddedObject = cell.EmbeddedObject
            };
        }

        private static OdsCell CopyCellValues(OdsCell cell)
        {
            return new OdsCell
            {
                Type = cell.Type,
                TextValue = cell.TextValue,
                NumberValue = cell.NumberValue,
                BooleanValue = cell.BooleanValue,
                DateValue = cell.DateValue,
                Hyperlink = cell.Hyperlink,
                StyleName = cell.StyleName
            };
        }

        private static OdsCell CopyCellFormulas(OdsCell cell)
        {
            return new OdsCell
            {
                Type = cell.Type,
                TextValue = cell.TextValue,
                NumberValue = cell.NumberValue,
                BooleanValue = cell.BooleanValue,
                DateValue = cell.DateValue,
                Formula = cell.Formula,
                StyleName = cell.StyleName
            };
        }

        private static OdsRow CloneRow(OdsRow row)
        {
            OdsRow clone = new OdsRow();

            foreach (OdsCell cell in row.Cells)
            {
                clone.Cells.Add(CloneCell(cell));
            }

            return clone;
        }

        public static OdsCell CreateCellFromValue(object? value, OdsValueType valueType)
        {
            // Order matters: null comes first, then Text and Url force text for any value. Bool
            // and DateTime are matched before IConvertible, since both implement it; a bool would
            // otherwise become 1 or 0, and a DateTime would fall back to text.
            if (value == null)
            {
                return OdsCell.Empty();
            }

            if (valueType == OdsValueType.Text || valueType == OdsValueType.Url)
            {
                return OdsCell.FromString(Convert.ToString(value) ?? string.Empty);
            }

            if (value is bool boolValue)
            {
                return OdsCell.FromBoolean(boolValue);
            }

            if (value is DateTime dateValue)
            {
                return OdsCell.FromDate(dateValue);
            }

            if (value is IConvertible convertible)
            {
                try
                {
                    // Strings convert too: "3.5" becomes the number 3.5 under the invariant
                    // culture, while "abc" throws and ends as text. Money rounds to two decimals,
                    // so 12.3456 becomes 12.35.
                    double numberValue = convertible.ToDouble(CultureInfo.InvariantCulture);
                    return valueType == OdsValueType.Money
                        ? OdsCell.FromNumber(Math.Round(numberValue, 2))
                        : OdsCell.FromNumber(numberValue);
                }
                catch
                {
                    // Fall through and treat as text.
                }
            }

            // Values that are not IConvertible, or that fail conversion, end as their string form.
            return OdsCell.FromString(Convert.ToString(value) ?? string.Empty);
        }
    }
}
