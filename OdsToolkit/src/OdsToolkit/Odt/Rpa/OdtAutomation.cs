/*
 * Wraps an in-memory OdtDocument with automation-style operations for opening, saving, editing
 * text, editing tables and cells, and searching text, and reports failures as result objects
 * instead of exceptions. Every public call runs through Execute or ExecuteResult, which clear
 * ErrorMessage first and, on any exception, store its message and return a failed result.
 * ExecuteWriteResult adds a read-only check before any change. Document text lives in two places,
 * the Text string and the Paragraphs list, and the editing methods update both. Table, row, column
 * and character positions passed in are one-based, and a "page" is either a table position or an
 * 1800-character slice of Text.
 */
using OdsToolkit.Odt.Core;
using OdsToolkit.Odt.IO;
using OdsToolkit.Odt.Styles;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace OdsToolkit.Odt.Rpa;

public sealed class OdtAutomation
{
    /// <summary>
    /// Number of characters of Text counted as one page when turning a character offset into a page
    /// number, e.g. offset 3600 falls on page 3 (3600 / 1800 + 1).
    /// </summary>
    private const int LogicalPageSize = 1800;

    /// <summary>
    /// Holds the message of the last failed call; each call resets it to empty on entry, so IsError
    /// reflects only the most recent call.
    /// </summary>
    public string ErrorMessage { get; private set; } = string.Empty;
    public bool IsError => ErrorMessage.Length > 0;

    public OdtDocument CreateOdtDocument()
    {
        // Cleared here as well so a new document does not appear to carry an error from an earlier
        // call.
        ErrorMessage = string.Empty;
        return new OdtDocument();
    }

    /// <summary>
    /// On failure Execute returns default for OdtDocument, so the caller gets null and must check
    /// IsError or ErrorMessage.
    /// </summary>
    public OdtDocument OpenOdtDocument(string filePath, bool readOnly = false)
        => Execute(() =>
        {
            var document = OdtReader.Read(filePath);
            // Every write operation checks this flag through EnsureWritable and returns a failed
            // result instead of changing the document.
            document.IsReadOnly = readOnly;
            return document;
        });

    /// <summary>
    /// Runs through ExecuteWriteResult, so a document opened read-only cannot be saved, not even to
    /// a different path.
    /// </summary>
    public OdtAutomationResult SaveOdtDocument(OdtDocument document, string filePath)
        => ExecuteWriteResult(document, () =>
        {
            OdtWriter.Write(filePath, document);
            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult CloseOdtDocument(OdtDocument document)
        => ExecuteResult(() => OdtAutomationResult.Ok());

    public OdtAutomationResult PrintOdtDocument(OdtDocument document)
        => ExecuteResult(() => OdtAutomationResult.Ok());

    public OdtTextResult GetTextOdtDocument(OdtDocument document)
        => Execute(() => new OdtTextResult
        {
            Result = OdtAutomationResult.Ok(),
            Text = document.Text
        });

    public OdtAutomationResult SetTextOdtDocument(OdtDocument document, string text)
        => ExecuteWriteResult(document, () =>
        {
            // Text and Paragraphs are rebuilt together.
            document.Text = text ?? string.Empty;
            document.Paragraphs.Clear();

            // Each character of NewLine acts as a separator and empty pieces are dropped, so two
            // line breaks in a row produce no empty paragraph, while Text keeps them.
            foreach (var paragraph in document.Text.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
            {
                document.Paragraphs.Add(new OdtParagraph { Text = paragraph });
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult AddParagraphOdtDocument(
        OdtDocument document,
        string text,
        string? font = null,
        double? fontSize = null,
        string? fontStyle = null,
        string? fontColor = null,
        string? backgroundColor = null)
        => ExecuteWriteResult(document, () =>
        {
            // fontStyle is matched by case-insensitive substring, so "Bold Italic" sets both flags
            // and any other words are ignored.
            document.Paragraphs.Add(new OdtParagraph
            {
                Text = text,
                Font = new OdtFontStyle
                {
                    FontName = font,
                    FontSize = fontSize,
                    Bold = ContainsStyle(fontStyle, "bold"),
                    Italic = ContainsStyle(fontStyle, "italic"),
                    Underline = ContainsStyle(fontStyle, "underline"),
                    FontColor = fontColor
                },
                BackgroundColor = backgroundColor
            });

            // A line break is added only between paragraphs: adding "x" to empty Text gives "x",
            // then adding "y" gives "x" + NewLine + "y".
            if (document.Text.Length > 0)
            {
                document.Text += Environment.NewLine;
            }
            document.Text += text;

            return OdtAutomationResult.Ok();
        });

    /// <summary>
    /// string.Replace throws on a null or empty searchText, and ExecuteResult turns that into a
    /// failed result; the replacement runs on Text and on each paragraph separately.
    /// </summary>
    public OdtAutomationResult ReplaceTextOdtDocument(OdtDocument document, string searchText, string newText)
        => ExecuteWriteResult(document, () =>
        {
            document.Text = document.Text.Replace(searchText, newText);
            foreach (var paragraph in document.Paragraphs)
            {
                paragraph.Text = paragraph.Text.Replace(searchText, newText);
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult FullReplaceTextOdtDocument(OdtDocument document, IDictionary<string, string> dictionary)
        => ExecuteWriteResult(document, () =>
        {
            foreach (var pair in dictionary)
            {
                // Replacements run in dictionary order, so a later key can match text produced by
                // an earlier value. Paragraphs are kept in step, as the writer saves them.
                document.Text = document.Text.Replace(pair.Key, pair.Value);
                document.Paragraphs.ForEach(paragraph => paragraph.Text = paragraph.Text.Replace(pair.Key, pair.Value));
            }

            return OdtAutomationResult.Ok();
        });

    public OdtReplaceInFileResult ReplaceTextInOdtFile(string inputFile, string outputFile, string searchText, string newText)
        => Execute(() =>
        {
            var document = OdtReader.Read(inputFile);
            // Text and the paragraphs the writer saves are changed; the count comes from Text
            // before replacement.
            var count = CountOccurrences(document.Text, searchText);
            document.Text = document.Text.Replace(searchText, newText);
            document.Paragraphs.ForEach(paragraph => paragraph.Text = paragraph.Text.Replace(searchText, newText));
            OdtWriter.Write(outputFile, document);

            return new OdtReplaceInFileResult
            {
                Result = OdtAutomationResult.Ok(),
                ReplacementsCount = count
            };
        });

    public OdtReplaceInFileResult FullReplaceTextInOdtFile(string inputFile, string outputFile, IDictionary<string, string> dictionary)
        => Execute(() =>
        {
            var document = OdtReader.Read(inputFile);
            var count = 0;

            foreach (var pair in dictionary)
            {
                // Each key is counted after the earlier pairs have already been applied, so text
                // produced by an earlier value can be counted; matches are counted without
                // overlap, as in CountOccurrences.
                count += CountOccurrences(document.Text, pair.Key);
                document.Text = document.Text.Replace(pair.Key, pair.Value);
                document.Paragraphs.ForEach(paragraph => paragraph.Text = paragraph.Text.Replace(pair.Key, pair.Value));
            }

            OdtWriter.Write(outputFile, document);

            return new OdtReplaceInFileResult
            {
                Result = OdtAutomationResult.Ok(),
                ReplacementsCount = count
            };
        });

    /// <summary>
    /// Each table is treated as one page: with 4 tables and pages 2 to 3, the second and third
    /// tables are returned as DataTables holding cell text only.
    /// </summary>
    public OdtTablesResult GetTablesOdtDocument(OdtDocument document, int? startPageIndex = null, int? endPageIndex = null)
        => Execute(() =>
        {
            var tables = EnumerateTablesByPageRange(document, startPageIndex, endPageIndex)
                .Select(ToDataTable)
                .ToList();

            return new OdtTablesResult
            {
                Result = OdtAutomationResult.Ok(),
                Tables = tables
            };
        });

    public OdtAutomationResult SetTablesOdtDocument(OdtDocument document, IEnumerable<DataTable> tables, int? startPageIndex = null, int? endPageIndex = null)
        => ExecuteWriteResult(document, () =>
        {
            var source = tables.ToList();

            // With no range given, every existing table is replaced by the given tables, in order.
            if (!startPageIndex.HasValue && !endPageIndex.HasValue)
            {
                document.Tables.Clear();
                foreach (var table in source)
                {
                    document.Tables.Add(FromDataTable(table));
                }

                return OdtAutomationResult.Ok();
            }

            // Pages are table positions here. The end defaults to the existing plus new table
            // count, so giving only a start removes every table from that position on. Example: 5
            // tables, 2 new, pages 2 to 3 gives insertAt 1 and removeCount min(5,3) - 1 = 2, so
            // tables 2 and 3 are replaced by the two new ones.
            var (start, end) = ResolvePageRange(startPageIndex, endPageIndex, document.Tables.Count + source.Count);
            // A start past the last table clamps to the end, so the new tables are appended and
            // nothing is removed.
            var insertAt = Math.Min(start - 1, document.Tables.Count);
            var removeCount = Math.Max(0, Math.Min(document.Tables.Count, end) - insertAt);

            if (removeCount > 0)
            {
                document.Tables.RemoveRange(insertAt, removeCount);
            }

            document.Tables.InsertRange(insertAt, source.Select(FromDataTable));
            return OdtAutomationResult.Ok();
        });

    public OdtTableResult GetOneTableOdtDocument(OdtDocument document, int tableIndex, int? startPageIndex = null, int? endPageIndex = null)
        => Execute(() =>
        {
            // The range check treats tableIndex as a page number. Without a range, only GetTable
            // checks the index, and it fails when the table does not exist.
            EnsurePageIncludesTable(tableIndex, document.Tables.Count, startPageIndex, endPageIndex);
            return new OdtTableResult
            {
                Result = OdtAutomationResult.Ok(),
                Table = ToDataTable(GetTable(document, tableIndex))
            };
        });

    public OdtAutomationResult SetOneTableOdtDocument(OdtDocument document, int tableIndex, DataTable table, int? startPageIndex = null, int? endPageIndex = null)
        => ExecuteWriteResult(document, () =>
        {
            EnsurePageIncludesTable(tableIndex, document.Tables.Count, startPageIndex, endPageIndex);

            // Unlike the getter, this creates any missing tables up to tableIndex as empty tables,
            // then replaces the target's rows with the DataTable's rows, text only.
            var target = EnsureTable(document, tableIndex);
            target.Rows.Clear();

            foreach (var row in FromDataTable(table).Rows)
            {
                target.Rows.Add(row);
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult InsertOdtDataTable(
        OdtDocument document,
        DataTable insertedTable,
        int tableIndex,
        bool replaceText = false,
        bool skipHeader = false,
        int skipInsertedRows = 0,
        int skipDocumentRows = 0,
        int? tableNumber = null)
        => ExecuteWriteResult(document, () =>
        {
            // tableNumber overrides tableIndex when given, and the target table is created if it
            // is missing.
            var actualTableNumber = tableNumber ?? tableIndex;
            var existingTable = EnsureTable(document, actualTableNumber);
            // skipHeader skips one more DataTable row on top of skipInsertedRows; a negative skip
            // count is treated as zero.
            var rowsToSkip = Math.Max(0, skipInsertedRows) + (skipHeader ? 1 : 0);
            var rows = insertedTable.AsEnumerable().Skip(rowsToSkip).ToList();
            // New rows go after the first skipDocumentRows rows of the table, clamped to the row
            // count.
            var insertAt = Math.Min(Math.Max(0, skipDocumentRows), existingTable.Rows.Count);

            if (replaceText)
            {
                // With replaceText, every row from insertAt on is dropped: with 5 rows and
                // skipDocumentRows 2, the first two rows stay and the new rows follow them.
                while (existingTable.Rows.Count > insertAt)
                {
                    existingTable.Rows.RemoveAt(insertAt);
                }
            }

            foreach (var row in rows)
            {
                var tableRow = new OdtTableRow();
                foreach (var item in row.ItemArray)
                {
                    tableRow.Cells.Add(new OdtTableCell { Text = item?.ToString() ?? string.Empty });
                }

                // Incrementing insertAt keeps the inserted rows in their DataTable order.
                existingTable.Rows.Insert(insertAt++, tableRow);
            }

            // The result carries tableIndex, even when tableNumber chose a different table.
            return OdtAutomationResult.Ok(tableIndex);
        });

    public OdtAutomationResult CopyTableOdtDocument(OdtDocument sourceDocument, int tableNumber, OdtDocument destinationDocument)
        => ExecuteResult(() =>
        {
            // Only the destination must be writable; the source is only read.
            EnsureWritable(destinationDocument);
            var sourceTable = GetTable(sourceDocument, tableNumber);
            // The round trip through a DataTable gives the destination a separate table in which
            // every row is padded to the widest row and only cell text is carried over, without
            // fonts or images.
            destinationDocument.Tables.Add(FromDataTable(ToDataTable(sourceTable)));
            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult InsertOdtTableRange(OdtDocument document, int tableNumber, string operationType, int beforeIndex, string alignment = "Row", int? newIndex = null)
        => ExecuteWriteResult(document, () =>
        {
            var table = GetTable(document, tableNumber);
            // Positions are one-based. newIndex wins over beforeIndex when given, and 0 or 1 both
            // mean the first position.
            var dataIndex = Math.Max(0, (newIndex ?? beforeIndex) - 1);
            var rangeType = ResolveRangeType(operationType, alignment);

            if (rangeType.Equals("Row", StringComparison.OrdinalIgnoreCase))
            {
                var row = new OdtTableRow();
                // A new row gets as many empty cells as the widest existing row.
                foreach (var _ in Enumerable.Range(0, GetMaxColumnCount(table)))
                {
                    row.Cells.Add(new OdtTableCell());
                }

                // An index past the last row appends the new row.
                table.Rows.Insert(Math.Min(dataIndex, table.Rows.Count), row);
            }
            else
            {
                // For a column, each row gets an empty cell at that position, or at its end if the
                // row is shorter.
                foreach (var row in table.Rows)
                {
                    row.Cells.Insert(Math.Min(dataIndex, row.Cells.Count), new OdtTableCell());
                }
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult DeleteOdtTableRange(OdtDocument document, int tableNumber, string operationType, int index, string alignment = "Row")
        => ExecuteWriteResult(document, () =>
        {
            var table = GetTable(document, tableNumber);
            // The index is one-based, and 0 or 1 both target the first row or column. An index
            // past the end removes nothing and reports no error.
            var zero = Math.Max(0, index - 1);
            var rangeType = ResolveRangeType(operationType, alignment);

            if (rangeType.Equals("Row", StringComparison.OrdinalIgnoreCase))
            {
                if (table.Rows.Count > zero)
                {
                    table.Rows.RemoveAt(zero);
                }
            }
            else
            {
                // Rows too short to have that column are left unchanged.
                foreach (var row in table.Rows.Where(row => row.Cells.Count > zero))
                {
                    row.Cells.RemoveAt(zero);
                }
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult InsertOdtImageCell(OdtDocument document, int tableNumber, int row, int column, bool clearContent, string image, int width, int height)
        => ExecuteWriteResult(document, () =>
        {
            // GetCell creates the table, rows and cells needed to reach the coordinate, so writing
            // past the current size grows the table.
            var cell = GetCell(document, tableNumber, row, column);
            if (clearContent)
            {
                cell.Text = string.Empty;
            }

            cell.Image = new OdtImage
            {
                Content = image,
                Width = width,
                Height = height
            };

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult InsertOdtTextCell(OdtDocument document, int tableNumber, int row, int column, bool clearContent, string text, string? font = null, double? fontSize = null)
        => ExecuteWriteResult(document, () =>
        {
            var cell = GetCell(document, tableNumber, row, column);
            if (clearContent)
            {
                cell.Text = string.Empty;
            }

            // Without clearContent, the text is appended to what the cell already holds.
            cell.Text += text;
            if (font is not null)
            {
                cell.Font.FontName = font;
            }

            if (fontSize.HasValue)
            {
                cell.Font.FontSize = fontSize;
            }

            return OdtAutomationResult.Ok();
        });

    public OdtAutomationResult SetOdtFontCell(OdtDocument document, int tableNumber, int row, int column, string? fontName = null, double? fontSize = null, bool bold = false, bool italic = false, bool underline = false)
        => ExecuteWriteResult(document, () =>
        {
            var cell = GetCell(document, tableNumber, row, column);
            if (fontName is not null)
            {
                cell.Font.FontName = fontName;
            }

            if (fontSize.HasValue)
            {
                cell.Font.FontSize = fontSize;
            }

            // These flags are always assigned, so a call that leaves them at their defaults clears
            // any existing bold, italic and underline.
            cell.Font.Bold = bold;
            cell.Font.Italic = italic;
            cell.Font.Underline = underline;
            return OdtAutomationResult.Ok();
        });

    public OdtRangesResult SearchRangesOdtDocument(OdtDocument document, string text, int? startPageIndex = null, int? endPageIndex = null, int? startCharIndex = null, int? endCharIndex = null)
        => Execute(() =>
        {
            var ranges = new List<OdtRangeRef>();
            var fullText = document.Text;
            // Character bounds are zero-based offsets into Text, clamped to its length; a null or
            // empty search text yields no ranges.
            var searchStart = Math.Max(0, startCharIndex ?? 0);
            var searchEnd = Math.Min(fullText.Length, endCharIndex ?? fullText.Length);
            var idx = string.IsNullOrEmpty(text) ? -1 : fullText.IndexOf(text, searchStart, StringComparison.Ordinal);

            // A match counts only if it starts before searchEnd, even if it runs past it.
            while (idx >= 0 && idx < searchEnd)
            {
                // The page comes from the match start, so a match that crosses an 1800-character
                // boundary is reported on the earlier page.
                var page = (idx / LogicalPageSize) + 1;
                if (startPageIndex.HasValue && page < startPageIndex.Value)
                {
                    // The search resumes past the whole match, so matches never overlap: "aa" in
                    // "aaaa" is found at offsets 0 and 2.
                    idx = fullText.IndexOf(text, idx + text.Length, StringComparison.Ordinal);
                    continue;
                }

                if (endPageIndex.HasValue && page > endPageIndex.Value)
                {
                    idx = fullText.IndexOf(text, idx + text.Length, StringComparison.Ordinal);
                    continue;
                }

                // Reported bounds are one-based and inclusive: "ab" at offset 0 gives start 1 and
                // end 2.
                ranges.Add(new OdtRangeRef(page, idx + 1, idx + text.Length, text));
                idx = fullText.IndexOf(text, idx + text.Length, StringComparison.Ordinal);
            }

            return new OdtRangesResult
            {
                Result = OdtAutomationResult.Ok(),
                Ranges = ranges
            };
        });

    public OdtSelectRangeResult SelectRangeOdtDocument(OdtDocument document, int startPageIndex, int endPageIndex, int startCharIndex, int endCharIndex)
        => Execute(() =>
        {
            // Converts one-based inclusive bounds to a substring: characters 5 to 7 give start 4
            // and length 3. An end before the start gives an empty fragment, as does a start past
            // the end of Text.
            var start = Math.Max(0, startCharIndex - 1);
            var length = Math.Max(0, (endCharIndex - startCharIndex) + 1);
            var fragment = start >= document.Text.Length
                ? string.Empty
                : document.Text.Substring(start, Math.Min(length, document.Text.Length - start));

            return new OdtSelectRangeResult
            {
                Result = OdtAutomationResult.Ok(),
                Fragment = fragment,
                PageNumber = start / LogicalPageSize + 1
            };
        });

    /// <summary>
    /// The switch maps each known result type to an instance whose Result is failed, so callers can
    /// read Result.Success. Any other type, such as OdtDocument, yields default, which is null for
    /// reference types.
    /// </summary>
    private T Execute<T>(Func<T> func)
    {
        ErrorMessage = string.Empty;
        try
        {
            return func();
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;

            object? result = typeof(T).Name switch
            {
                nameof(OdtTextResult) => new OdtTextResult { Result = OdtAutomationResult.Fail(ex.Message) },
                nameof(OdtTablesResult) => new OdtTablesResult { Result = OdtAutomationResult.Fail(ex.Message) },
                nameof(OdtTableResult) => new OdtTableResult { Result = OdtAutomationResult.Fail(ex.Message) },
                nameof(OdtReplaceInFileResult) => new OdtReplaceInFileResult { Result = OdtAutomationResult.Fail(ex.Message) },
                nameof(OdtRangesResult) => new OdtRangesResult { Result = OdtAutomationResult.Fail(ex.Message) },
                nameof(OdtSelectRangeResult) => new OdtSelectRangeResult { Result = OdtAutomationResult.Fail(ex.Message) },
                _ => default(T)
            };

            return (T)result!;
        }
    }

    /// <summary>
    /// Same reset-and-catch pattern, for operations that return OdtAutomationResult directly.
    /// </summary>
    private OdtAutomationResult ExecuteResult(Func<OdtAutomationResult> func)
    {
        ErrorMessage = string.Empty;
        try
        {
            return func();
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
            return OdtAutomationResult.Fail(ex.Message);
        }
    }

    /// <summary>
    /// The writable check runs inside the try, so a read-only document produces a failed result and
    /// a message in ErrorMessage rather than an exception.
    /// </summary>
    private OdtAutomationResult ExecuteWriteResult(OdtDocument document, Func<OdtAutomationResult> func)
        => ExecuteResult(() =>
        {
            EnsureWritable(document);
            return func();
        });

    private static void EnsureWritable(OdtDocument document)
    {
        if (document.IsReadOnly)
        {
            throw new InvalidOperationException("The document was opened in read-only mode.");
        }
    }

    /// <summary>
    /// Read-side lookup: converts a one-based index and throws when no such table exists, without
    /// creating one.
    /// </summary>
    private static OdtTable GetTable(OdtDocument document, int index)
    {
        var zeroBased = index - 1;
        if (zeroBased < 0 || zeroBased >= document.Tables.Count)
        {
            throw new InvalidOperationException($"Table index {index} is out of range.");
        }

        return document.Tables[zeroBased];
    }

    /// <summary>
    /// Write-side lookup: appends empty tables until the one-based index exists, e.g. index 3 on a
    /// document with one table adds two tables.
    /// </summary>
    private static OdtTable EnsureTable(OdtDocument document, int index)
    {
        if (index <= 0)
        {
            throw new InvalidOperationException("Table index must be greater than zero.");
        }

        while (document.Tables.Count < index)
        {
            document.Tables.Add(new OdtTable());
        }

        return document.Tables[index - 1];
    }

    /// <summary>
    /// Throws only for a non-positive row or column. Otherwise it pads the table with rows and that
    /// one row with cells; other rows keep their width.
    /// </summary>
    private static OdtTableCell GetCell(OdtDocument document, int tableNumber, int row, int column)
    {
        if (row <= 0 || column <= 0)
        {
            throw new InvalidOperationException("Row and column indexes must be greater than zero.");
        }

        var table = EnsureTable(document, tableNumber);
        while (table.Rows.Count < row)
        {
            table.Rows.Add(new OdtTableRow());
        }

        var tableRow = table.Rows[row - 1];
        while (tableRow.Cells.Count < column)
        {
            tableRow.Cells.Add(new OdtTableCell());
        }

        return tableRow.Cells[column - 1];
    }

    /// <summary>
    /// Columns are named Column1, Column2 and so on, up to the widest row. Shorter rows are padded
    /// with empty strings, and a table with no rows gives a DataTable with no columns.
    /// </summary>
    private static DataTable ToDataTable(OdtTable table)
    {
        var dataTable = new DataTable();
        var maxColumns = table.Rows.Select(r => r.Cells.Count).DefaultIfEmpty(0).Max();

        for (var i = 0; i < maxColumns; i++)
        {
            dataTable.Columns.Add($"Column{i + 1}");
        }

        foreach (var row in table.Rows)
        {
            var values = row.Cells.Select(c => (object?)c.Text).ToArray();
            dataTable.Rows.Add(values.Concat(Enumerable.Repeat((object?)string.Empty, Math.Max(0, maxColumns - values.Length))).ToArray());
        }

        return dataTable;
    }

    /// <summary>
    /// Each DataTable value becomes cell text through ToString, and null becomes empty; no fonts or
    /// images are set.
    /// </summary>
    private static OdtTable FromDataTable(DataTable table)
    {
        var odtTable = new OdtTable();
        foreach (DataRow row in table.Rows)
        {
            var tableRow = new OdtTableRow();
            foreach (var item in row.ItemArray)
            {
                tableRow.Cells.Add(new OdtTableCell { Text = item?.ToString() ?? string.Empty });
            }

            odtTable.Rows.Add(tableRow);
        }

        return odtTable;
    }

    private static bool ContainsStyle(string? style, string keyword)
        => !string.IsNullOrWhiteSpace(style) && style.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;

    /// <summary>
    /// alignment wins when it is Row or Column, then operationType, and anything else defaults to
    /// Row. The returned value keeps its casing, so callers compare it ignoring case.
    /// </summary>
    private static string ResolveRangeType(string operationType, string alignment)
    {
        if (alignment.Equals("Row", StringComparison.OrdinalIgnoreCase) || alignment.Equals("Column", StringComparison.OrdinalIgnoreCase))
        {
            return alignment;
        }

        return operationType.Equals("Row", StringComparison.OrdinalIgnoreCase) || operationType.Equals("Column", StringComparison.OrdinalIgnoreCase)
            ? operationType
            : "Row";
    }

    private static int GetMaxColumnCount(OdtTable table)
        => table.Rows.Select(r => r.Cells.Count).DefaultIfEmpty(0).Max();

    /// <summary>
    /// start is at least 1 and end is never below start, so a start of 3 with an end of 1 becomes 3
    /// to 3.
    /// </summary>
    private static (int start, int end) ResolvePageRange(int? startPageIndex, int? endPageIndex, int defaultEnd)
    {
        var start = Math.Max(1, startPageIndex ?? 1);
        var end = Math.Max(start, endPageIndex ?? defaultEnd);
        return (start, end);
    }

    /// <summary>
    /// Pairs each table with its one-based position as its page and keeps the tables inside the
    /// range.
    /// </summary>
    private static IEnumerable<OdtTable> EnumerateTablesByPageRange(OdtDocument document, int? startPageIndex, int? endPageIndex)
    {
        var (start, end) = ResolvePageRange(startPageIndex, endPageIndex, document.Tables.Count);

        return document.Tables
            .Select((table, index) => new { table, page = index + 1 })
            .Where(x => x.page >= start && x.page <= end)
            .Select(x => x.table);
    }

    private static void EnsurePageIncludesTable(int tableIndex, int tableCount, int? startPageIndex, int? endPageIndex)
    {
        if (!startPageIndex.HasValue && !endPageIndex.HasValue)
        {
            return;
        }

        // With no tables, defaultEnd is still 1, so the range keeps an upper bound.
        var (start, end) = ResolvePageRange(startPageIndex, endPageIndex, Math.Max(1, tableCount));

        if (tableIndex < start || tableIndex > end)
        {
            throw new InvalidOperationException($"Table index {tableIndex} is out of requested page range {start}-{end}.");
        }
    }

    /// <summary>
    /// Counts non-overlapping matches from left to right, so "aa" in "aaa" counts once; a null or
    /// empty token counts zero.
    /// </summary>
    private static int CountOccurrences(string text, string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return 0;
        }

        var count = 0;
        var index = 0;
        while ((index = text.IndexOf(token, index, StringComparison.Ordinal)) >= 0)
        {
            count++;
            index += token.Length;
        }

        return count;
    }
}
