/*
 * Offers spreadsheet automation over OdsDocument objects as single calls that report failures
 * through results rather than exceptions. Each public method clears ErrorMessage, does its work
 * inside a try block, and turns a rejected argument or any exception into a failed result through
 * SetError, which also stores the message. Sheets are found by ResolveSheet, which reads a numeric
 * name as a 1-based index. Cells are given as 1-based numbers or A1-style names, which the methods
 * shift to the 0-based indexes that OdsRangeOperations takes. A weak table keyed by document keeps
 * the path and read-only flag from OpenOdsDocument, so saves can reuse the path and write methods
 * that check the flag can refuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using OdsToolkit.IO;
using OdsToolkit.Styles;

namespace OdsToolkit.Rpa
{
    /// <summary>
    /// Keeps one ErrorMessage per instance and overwrites it on each call, so a caller must read it
    /// before making the next call on the same instance.
    /// </summary>
    public sealed class OdsAutomation
    {
        /// <summary>
        /// Optional callback that Log passes messages to; when it is null, messages are dropped.
        /// </summary>
        private readonly OdsAutomationLogger? _logger;
        /// <summary>
        /// Maps each opened document to its path and read-only flag. ConditionalWeakTable holds its
        /// keys weakly, so an entry goes away once its document is collected and this object never
        /// keeps documents alive. A document that OpenOdsDocument never saw gets a default entry
        /// the first time it is looked up.
        /// </summary>
        private readonly ConditionalWeakTable<OdsDocument, DocumentState> _documentState = new();

        public OdsAutomation(OdsAutomationLogger? logger = null)
        {
            _logger = logger;
        }

        /// <summary>
        /// Holds the message of the most recent failure recorded through SetError. Every public
        /// method empties it first, so it only reflects the last call.
        /// </summary>
        public string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// True while ErrorMessage is non-empty. A FindText call with no match reports that only in
        /// its result and leaves this false.
        /// </summary>
        public bool IsError => ErrorMessage.Length > 0;

        /// <summary>
        /// Returns a new document with one sheet. The sheet is named 'Sheet1' when no usable name
        /// is given, or the trimmed name otherwise, so '  Data ' becomes 'Data'. No state entry is
        /// made, so the document counts as writable and has no path until a save names one.
        /// </summary>
        public OdsDocument? CreateOdsDocument(string? sheetName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var document = new OdsDocument();
                var name = string.IsNullOrWhiteSpace(sheetName) ? "Sheet1" : sheetName.Trim();
                document.Sheets.Add(new OdsSheet(name));
                return document;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Reads the file and records its path and read-only flag for later saves and write checks.
        /// Returns null and sets ErrorMessage when the path is blank or the read fails.
        /// </summary>
        public OdsDocument? OpenOdsDocument(string path, bool isReadOnly = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    ErrorMessage = "Path must be provided.";
                    return null;
                }

                var document = OdsReader.Read(path);
                // ConditionalWeakTable.Add throws when the key is already present, so any earlier
                // entry for this instance is removed first.
                _documentState.Remove(document);
                _documentState.Add(document, new DocumentState(path, isReadOnly));
                return document;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Writes the document to the given path or, when none is given, to the path recorded at
        /// open or at the last successful save.
        /// </summary>
        public OdsAutomationResult SaveOdsDocument(OdsDocument document, string? path = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var targetPath = string.IsNullOrWhiteSpace(path) ? GetDocumentState(document).Path : path;
                // A document created in memory has no recorded path until it is saved, so saving
                // it without a path fails here.
                if (string.IsNullOrWhiteSpace(targetPath))
                {
                    return SetError("Path must be provided.");
                }

                OdsWriter.Write(targetPath, document);
                // Recording the target after the write lets later calls leave the path out. For
                // example, after one save to 'b.ods', a call with no path writes 'b.ods' again. If
                // the write throws, the path is not recorded.
                GetDocumentState(document).Path = targetPath;
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Checks only that a document was given. The state entry stays in place and the document
        /// stays usable afterwards.
        /// </summary>
        public OdsAutomationResult CloseOdsDocument(OdsDocument document)
        {
            ErrorMessage = string.Empty;
            if (document == null)
            {
                return SetError("Document must be provided.");
            }

            return OdsAutomationResult.Ok();
        }

        /// <summary>
        /// Reads every value slot of one cell, which is addressed either by cellName or by a
        /// 1-based row and column.
        /// </summary>
        public OdsCellValueResult GetOdsCellValue(OdsDocument document, string? sheetName = null, int? row = null, int? column = null, string? cellName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                // ResolveSheet may add a sheet to an empty document, so even this read can change
                // the document.
                var sheet = ResolveSheet(document, sheetName, 0);
                var address = ResolveCellAddress(row, column, cellName);
                // Row and column numbers are 1-based, so row 1, column 1 maps to index (0, 0). A
                // number of 0 or below gives a negative index and is rejected next.
                var rIdx = address.Row - 1;
                var cIdx = address.Column - 1;
                if (rIdx < 0 || cIdx < 0)
                {
                    return new OdsCellValueResult { Result = SetError("Invalid cell coordinates.") };
                }

                var cell = OdsRangeOperations.GetCell(sheet, rIdx, cIdx);
                return new OdsCellValueResult
                {
                    Result = OdsAutomationResult.Ok(),
                    TextValue = cell.TextValue,
                    NumberValue = cell.NumberValue,
                    BooleanValue = cell.BooleanValue,
                    DateValue = cell.DateValue,
                    Formula = cell.Formula,
                    Hyperlink = cell.Hyperlink
                };
            }
            catch (Exception ex)
            {
                return new OdsCellValueResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Builds a new cell from value and valueType and puts it in place of the old cell. The
        /// type name is matched case-insensitively after trimming, and an empty name means Default.
        /// </summary>
        public OdsAutomationResult SetOdsCellValue(OdsDocument document, string? sheetName = null, int? row = null, int? column = null, string? cellName = null, object? value = null, string valueType = "Default", string? hyperlinkText = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var address = ResolveCellAddress(row, column, cellName);
                var rIdx = address.Row - 1;
                var cIdx = address.Column - 1;

                var resolvedType = ParseValueType(valueType);
                if (resolvedType == null)
                {
                    return SetError($"Unknown value type: {valueType}");
                }

                var cell = OdsRangeOperations.CreateCellFromValue(value, resolvedType.Value);
                // For Url, the cell's text becomes the link target. When hyperlinkText is set, the
                // cell shows that text as a plain string while Hyperlink keeps the target. For
                // example, value 'x' with hyperlinkText 'Open' gives TextValue 'Open' and
                // Hyperlink 'x'.
                if (resolvedType == OdsValueType.Url)
                {
                    cell.Hyperlink = cell.TextValue;
                    if (!string.IsNullOrWhiteSpace(hyperlinkText))
                    {
                        cell.Type = OdsCellType.String;
                        cell.TextValue = hyperlinkText;
                    }
                }

                OdsRangeOperations.SetCell(sheet, rIdx, cIdx, cell);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Reads the file again and returns one sheet's whole area, from (0, 0) at the size GetSize
        /// reports, as a DataTable. This document is neither returned nor tracked in the state
        /// table.
        /// </summary>
        public OdsDataTableResult LoadOdsToDataTable(string path, bool hasHeaders = false, string? sheetName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var document = OdsReader.Read(path);
                var sheet = ResolveSheet(document, sheetName, 0);
                var (rows, cols) = sheet.GetSize();
                var table = OdsRangeOperations.ToDataTable(sheet, 0, 0, rows, cols, hasHeaders);
                return new OdsDataTableResult { Result = OdsAutomationResult.Ok(), Table = table };
            }
            catch (Exception ex)
            {
                return new OdsDataTableResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Writes a DataTable into a file: either a new document or, with appendToFile, the
        /// existing document below its current rows.
        /// </summary>
        public OdsAutomationResult SaveDataTableToOds(DataTable table, string path, string? sheetName = null, bool writeHeaders = false, bool overwriteFile = false, bool appendToFile = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                // Because the file is deleted first, setting both overwriteFile and appendToFile
                // makes the append find no file and start a new document.
                if (overwriteFile && File.Exists(path))
                {
                    File.Delete(path);
                }

                var document = appendToFile && File.Exists(path) ? OdsReader.Read(path) : new OdsDocument();
                // createIfMissing lets a named sheet be added when the file lacks it. For a new
                // document and no name, ResolveSheet adds 'Sheet1'.
                var sheet = ResolveSheet(document, sheetName, 0, createIfMissing: true);

                // An append starts at the 0-based index equal to the current row count. For
                // example, 10 stored rows put the first table row at index 10, which is sheet row
                // 11.
                var startRow = appendToFile ? sheet.Rows.Count : 0;
                OdsRangeOperations.FromDataTable(sheet, startRow, 0, table, writeHeaders, OdsValueType.Default);

                OdsWriter.Write(path, document);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Adds a sheet at the end and passes the new sheet count to Ok. That count equals the new
        /// sheet's 1-based position, for example 3 when the document had two sheets.
        /// </summary>
        public OdsAutomationResult AddWorksheet(OdsDocument document, string name)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = new OdsSheet(name);
                document.Sheets.Add(sheet);
                return OdsAutomationResult.Ok(document.Sheets.Count);
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Removes a sheet by 1-based position when name parses as an integer, and by name
        /// otherwise. For example, '2' removes Sheets[1], so a sheet literally named '2' can't be
        /// removed by its name here.
        /// </summary>
        public OdsAutomationResult DeleteWorksheet(OdsDocument document, string? name = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                int? index = null;
                if (int.TryParse(name, out var parsed))
                {
                    index = parsed;
                }

                // A null name fails int.TryParse and is then passed on as an empty name.
                var removed = index != null
                    ? RemoveSheetAt(document, index.Value - 1)
                    : document.RemoveSheet(name ?? string.Empty);

                // An out-of-range position and an unknown name both end in the same 'Worksheet not
                // found.' failure.
                return removed ? OdsAutomationResult.Ok() : SetError("Worksheet not found.");
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Renames the sheet that ResolveSheet finds, then looks it up again by its current name.
        /// With an unknown sheetName, the fallback is the first sheet, so that sheet is the one
        /// renamed.
        /// </summary>
        public OdsAutomationResult RenameWorksheet(OdsDocument document, string? sheetName = null, string newName = "")
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                var originalName = sheet.Name;
                document.RenameSheet(originalName, newName);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Only resolves the sheet, so nothing is stored. A numeric name that is out of range gives
        /// a failure, while an unknown name falls back to the first sheet and still succeeds.
        /// </summary>
        public OdsAutomationResult ActivateWorksheet(OdsDocument document, string? name = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                ResolveSheet(document, name, 0);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Copies a block of cells from one sheet to another, possibly across documents. Only the
        /// target document's read-only flag is checked.
        /// </summary>
        public OdsAutomationResult CopyCells(OdsDocument sourceDocument, OdsDocument targetDocument, string sourceRange, string targetRange, string? sourceSheetName = null, string? targetSheetName = null, string copyType = "All")
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(targetDocument))
                {
                    return SetError("Target document is read-only.");
                }

                var resolvedCopyType = ParseCopyType(copyType);
                if (resolvedCopyType == null)
                {
                    return SetError($"Unknown copy type: {copyType}");
                }

                var sourceSheet = ResolveSheet(sourceDocument, sourceSheetName, 0);
                var targetSheet = ResolveSheet(targetDocument, targetSheetName, 0);
                // These range strings go straight to OdsRangeAddress without ParseRange, so '*'
                // shorthands are not expanded here.
                var (start, end) = OdsRangeAddress.Parse(sourceRange).Resolve(sourceSheet);
                // Only the top-left corner of the target range is used, and the block size comes
                // from the source. For example, source 'A1:C2' copies 2 rows by 3 columns starting
                // at the target's first cell.
                var (targetStart, _) = OdsRangeAddress.Parse(targetRange).Resolve(targetSheet);

                var rows = end.Row - start.Row + 1;
                var cols = end.Column - start.Column + 1;
                // Both corners are passed as 0-based (row, column) tuples.
                OdsRangeOperations.CopyRange(sourceSheet, (start.Row - 1, start.Column - 1), targetSheet, (targetStart.Row - 1, targetStart.Column - 1), rows, cols, resolvedCopyType.Value);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Returns a rectangular range as a DataTable. The range may use the shorthands that
        /// ParseRange expands.
        /// </summary>
        public OdsDataTableResult GetRangeToDataTable(OdsDocument document, string range, string? sheetName = null, bool hasHeaders = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                range = ParseRange(sheet, range);
                var (start, end) = OdsRangeAddress.Parse(range).Resolve(sheet);
                // Sizes include both ends: 'B2:D5' gives 4 rows and 3 columns, read from index (1,
                // 1).
                var rows = end.Row - start.Row + 1;
                var cols = end.Column - start.Column + 1;
                var table = OdsRangeOperations.ToDataTable(sheet, start.Row - 1, start.Column - 1, rows, cols, hasHeaders);
                return new OdsDataTableResult { Result = OdsAutomationResult.Ok(), Table = table };
            }
            catch (Exception ex)
            {
                return new OdsDataTableResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Writes table rows over the existing cells from startCell onward, with an optional header
        /// row. Unlike InsertDataTable, nothing is shifted.
        /// </summary>
        public OdsAutomationResult SetRangeFromDataTable(OdsDocument document, string startCell, DataTable table, string? sheetName = null, string valueType = "Default", bool writeHeaders = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var resolvedType = ParseValueType(valueType);
                if (resolvedType == null)
                {
                    return SetError($"Unknown value type: {valueType}");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var address = OdsCellAddress.Parse(startCell);
                OdsRangeOperations.FromDataTable(sheet, address.Row - 1, address.Column - 1, table, writeHeaders, resolvedType.Value);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Clears every cell in the range, with range shorthands expanded first, and passes value
        /// through to OdsRangeOperations.ClearRange.
        /// </summary>
        public OdsAutomationResult ClearRange(OdsDocument document, string range, string? sheetName = null, string? value = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                range = ParseRange(sheet, range);
                var parsed = OdsRangeAddress.Parse(range);
                var (start, end) = parsed.Resolve(sheet);
                var rows = end.Row - start.Row + 1;
                var cols = end.Column - start.Column + 1;
                OdsRangeOperations.ClearRange(sheet, start.Row - 1, start.Column - 1, rows, cols, value);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Turns a shorthand range into a full A1 range using the sheet bounds. Here C is the
        /// column name of EndColumn and R is EndRow + 1. 'B2' and 'B2:**' become 'B2:CR', 'B2:*7'
        /// becomes 'B2:C7', and 'B2:D*' becomes 'B2:DR'. A range the IsEmpty extension reports as
        /// empty covers StartColumn and StartRow through C and R.
        /// </summary>
        private string ParseRange(OdsSheet sheet, string range)
        {
            var parts = range.Split(':');
            // A plain two-part range without '*' is returned unchanged, before any bounds are
            // read.
            if (parts.Length == 2 && !parts[1].Contains("*"))
            {
                return range;
            }

            // Row bounds are shifted by one to turn 0-based sheet bounds into 1-based A1 numbers;
            // column bounds stay 0-based, as ToColumnName takes them.
            var start = sheet.StartColumn;
            var end = sheet.EndColumn;
            var rowStart = sheet.StartRow + 1;
            var rowEnd = sheet.EndRow + 1;

            if (ZenmeNix.Extensions.IsEmpty(range))
            {
                range = $"{ZenmeNix.Extensions.ToColumnName(start)}{rowStart}";
                range += ":";
                range += $"{ZenmeNix.Extensions.ToColumnName(end)}{rowEnd}";
                return range;
            }

            // A single cell is taken as the top-left corner, and the range runs to EndColumn and
            // EndRow.
            if (parts.Length == 1)
            {
                range += ":";
                range += $"{ZenmeNix.Extensions.ToColumnName(end)}{rowEnd}";
                return range;
            }

            if (parts[1].Contains("*"))
            {
                if (parts[1] == "**")
                {
                    range = parts[0];
                    range += ":";
                    range += $"{ZenmeNix.Extensions.ToColumnName(end)}{rowEnd}";
                }
                else
                {
                    // A leading '*' keeps the given row number and takes the sheet's end column,
                    // so '*7' ends at row 7.
                    if (parts[1].StartsWith("*"))
                    {
                        parts[1] = parts[1].TrimStart('*');
                        range = parts[0];
                        range += ":";
                        range += $"{ZenmeNix.Extensions.ToColumnName(end)}{parts[1]}";
                    }
                    else if (parts[1].EndsWith("*"))
                    {
                        // A trailing '*' keeps the given column letters and takes the sheet's end
                        // row.
                        parts[1] = parts[1].TrimEnd('*');
                        range = parts[0];
                        range += ":";
                        range += $"{parts[1]}{rowEnd}";
                    }
                }
            }

            // Other forms, such as three parts or a '*' in the middle like 'C*5', come back
            // unchanged and are left for OdsRangeAddress.Parse to accept or reject.
            return range;
        }

        /// <summary>
        /// First inserts table.Rows.Count rows at startCell's row, so the existing rows move down,
        /// then writes the table into the gap without a header row. For example, startCell 'B3'
        /// with 5 table rows inserts at index 2 and fills rows 3 to 7 from column B.
        /// </summary>
        public OdsAutomationResult InsertDataTable(OdsDocument document, string startCell, DataTable table, string? sheetName = null, string valueType = "Default")
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var resolvedType = ParseValueType(valueType);
                if (resolvedType == null)
                {
                    return SetError($"Unknown value type: {valueType}");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var address = OdsCellAddress.Parse(startCell);
                OdsRangeOperations.InsertRows(sheet, address.Row - 1, table.Rows.Count);
                OdsRangeOperations.FromDataTable(sheet, address.Row - 1, address.Column - 1, table, false, resolvedType.Value);
                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Finds the first matching cell in one sheet by searching the whole document and then
        /// filtering the matches.
        /// </summary>
        public OdsFindTextResult FindText(OdsDocument document, string text, string? sheetName = null, string order = "ByRows", int? startRow = null, int? startColumn = null, bool matchWholeCell = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                var resolvedOrder = ParseSearchOrder(order);
                if (resolvedOrder == null)
                {
                    return new OdsFindTextResult { Result = SetError($"Unknown search order: {order}") };
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                // startRow and startColumn are 1-based and default to 1. Each bounds its own axis,
                // so with startRow 3 and startColumn 2, a match in row 5, column 1 is skipped.
                var firstRow = (startRow ?? 1) - 1;
                var firstColumn = (startColumn ?? 1) - 1;
                // Keeps only matches on the resolved sheet, comparing sheet names
                // case-insensitively.
                var matches = document.Find(text, new OdsSearchOptions { MatchWholeCell = matchWholeCell })
                    .Where(match => string.Equals(match.SheetName, sheet.Name, StringComparison.OrdinalIgnoreCase))
                    .Where(match => match.RowIndex >= firstRow && match.ColumnIndex >= firstColumn);

                // ByColumns picks the match with the lowest column, then the lowest row. ByRows
                // picks the lowest row, then the lowest column.
                var found = resolvedOrder == OdsSearchOrder.ByColumns
                    ? matches.OrderBy(match => match.ColumnIndex).ThenBy(match => match.RowIndex).FirstOrDefault()
                    : matches.OrderBy(match => match.RowIndex).ThenBy(match => match.ColumnIndex).FirstOrDefault();

                if (found == null)
                {
                    // No match gives a result built with Fail directly, so ErrorMessage stays
                    // empty. Row and Column are -1 and Address is empty.
                    return new OdsFindTextResult
                    {
                        Result = OdsAutomationResult.Fail("No matches found."),
                        Address = string.Empty,
                        Row = -1,
                        Column = -1
                    };
                }

                // Indexes are turned back into 1-based numbers, so a match at (0, 2) gives Row 1,
                // Column 3 and the matching A1 address.
                var address = new OdsCellAddress(found.RowIndex + 1, found.ColumnIndex + 1);
                return new OdsFindTextResult
                {
                    Result = OdsAutomationResult.Ok(),
                    Address = address.ToA1(),
                    Row = found.RowIndex + 1,
                    Column = found.ColumnIndex + 1
                };
            }
            catch (Exception ex)
            {
                return new OdsFindTextResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Lists sheet names in document order, leaving out hidden sheets unless includeHidden is
        /// set.
        /// </summary>
        public OdsWorksheetListResult GetWorksheetList(OdsDocument document, bool includeHidden = false)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheets = includeHidden ? document.Sheets : document.Sheets.Where(sheet => !sheet.IsHidden).ToList();
                return new OdsWorksheetListResult
                {
                    Result = OdsAutomationResult.Ok(),
                    WorksheetCount = sheets.Count,
                    WorksheetNames = sheets.Select(sheet => sheet.Name).ToList()
                };
            }
            catch (Exception ex)
            {
                return new OdsWorksheetListResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Row and CellDown both insert count rows at the address's row, and Column and CellRight
        /// both insert count columns at its column. Each pair makes the same InsertRows or
        /// InsertColumns call, so only one of the two indexes is used.
        /// </summary>
        public OdsAutomationResult InsertRange(OdsDocument document, string insertMode = "Row", int count = 1, string? sheetName = null, int? row = null, int? column = null, string? cellName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var resolvedMode = ParseInsertMode(insertMode);
                if (resolvedMode == null)
                {
                    return SetError($"Unknown insert mode: {insertMode}");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var address = ResolveCellAddress(row, column, cellName);
                var rIdx = address.Row - 1;
                var cIdx = address.Column - 1;
                if (resolvedMode is OdsInsertMode.Row or OdsInsertMode.CellDown)
                {
                    OdsRangeOperations.InsertRows(sheet, rIdx, count);
                }
                else
                {
                    OdsRangeOperations.InsertColumns(sheet, cIdx, count);
                }

                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Row and CellUp both delete count rows starting at the address's row, and Column and
        /// CellLeft both delete count columns starting at its column, through the same DeleteRows
        /// or DeleteColumns call.
        /// </summary>
        public OdsAutomationResult DeleteRange(OdsDocument document, string deleteMode = "Row", int count = 1, string? sheetName = null, int? row = null, int? column = null, string? cellName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var resolvedMode = ParseDeleteMode(deleteMode);
                if (resolvedMode == null)
                {
                    return SetError($"Unknown delete mode: {deleteMode}");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var address = ResolveCellAddress(row, column, cellName);
                var rIdx = address.Row - 1;
                var cIdx = address.Column - 1;
                if (resolvedMode is OdsDeleteMode.Row or OdsDeleteMode.CellUp)
                {
                    OdsRangeOperations.DeleteRows(sheet, rIdx, count);
                }
                else
                {
                    OdsRangeOperations.DeleteColumns(sheet, cIdx, count);
                }

                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Works from the size that GetSize reports. RowCount is filled only when row is passed,
        /// and ColumnCount only when column is passed; each stays null otherwise.
        /// </summary>
        public OdsCountResult GetRowColumnCount(OdsDocument document, string? sheetName = null, int? row = null, int? column = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                var (rowCount, columnCount) = sheet.GetSize();
                var resultRow = row != null ? columnCount : rowCount;
                var resultColumn = column != null ? rowCount : columnCount;

                return new OdsCountResult
                {
                    Result = OdsAutomationResult.Ok(),
                    RowCount = row != null ? resultRow : null,
                    ColumnCount = column != null ? resultColumn : null
                };
            }
            catch (Exception ex)
            {
                return new OdsCountResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Adds one new style per call and makes it the style of every cell in the range. This
        /// replaces each cell's previous style name, so a style set earlier by SetRangeBorders on
        /// those cells is no longer referenced by them.
        /// </summary>
        public OdsAutomationResult SetRangeFontStyle(
            OdsDocument document,
            string range,
            string? sheetName = null,
            string? fontColor = null,
            string? backgroundColor = null,
            bool bold = false,
            bool italic = false,
            bool underline = false,
            string? fontSize = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                if (IsReadOnly(document))
                {
                    return SetError("Document is read-only.");
                }

                var sheet = ResolveSheet(document, sheetName, 0);
                var (start, end) = OdsRangeAddress.Parse(range).Resolve(sheet);
                // Flags that are off pass null, which leaves those style properties unset.
                // Underline is given as the line style 'solid'.
                var style = CreateStyle(
                    document,
                    backgroundColor: backgroundColor,
                    fontColor: fontColor,
                    fontSize: fontSize,
                    fontWeight: bold ? "bold" : null,
                    fontStyle: italic ? "italic" : null,
                    underline: underline ? "solid" : null);

                // Loop bounds are inclusive 0-based indexes taken from the 1-based range corners,
                // so 'A1:B2' covers rows 0 to 1 and columns 0 to 1.
                for (var r = start.Row - 1; r <= end.Row - 1; r++)
                {
                    for (var c = start.Column - 1; c <= end.Column - 1; c++)
                    {
                        var cell = OdsRangeOperations.GetCell(sheet, r, c);
                        cell.StyleName = style.Name;
                        OdsRangeOperations.SetCell(sheet, r, c, cell);
                    }
                }

                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        public OdsAutomationResult SetRangeBorders(OdsDocument document, string range, string? sheetName = null, string? lineStyle = null, string? thickness = null, string? color = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                var (start, end) = OdsRangeAddress.Parse(range).Resolve(sheet);
                // Builds the border value from the three arguments, giving each blank one its
                // default, and puts it on a new style that every cell in the range then uses.
                var border = BuildBorderValue(thickness, lineStyle, color);
                var style = CreateStyle(document, border: border);

                for (var r = start.Row - 1; r <= end.Row - 1; r++)
                {
                    for (var c = start.Column - 1; c <= end.Column - 1; c++)
                    {
                        var cell = OdsRangeOperations.GetCell(sheet, r, c);
                        cell.StyleName = style.Name;
                        OdsRangeOperations.SetCell(sheet, r, c, cell);
                    }
                }

                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Sets explicit column widths and row heights for the range's columns and rows, then
        /// optionally auto-fits them.
        /// </summary>
        public OdsAutomationResult SetRangeSize(OdsDocument document, string range, string? sheetName = null, bool autoColumnWidth = false, string? columnWidth = null, bool autoRowHeight = false, string? rowHeight = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                var (start, end) = OdsRangeAddress.Parse(range).Resolve(sheet);

                if (!string.IsNullOrWhiteSpace(columnWidth))
                {
                    for (var c = start.Column - 1; c <= end.Column - 1; c++)
                    {
                        sheet.SetColumnWidth(c, columnWidth);
                    }
                }

                if (!string.IsNullOrWhiteSpace(rowHeight))
                {
                    for (var r = start.Row - 1; r <= end.Row - 1; r++)
                    {
                        sheet.SetRowHeight(r, rowHeight);
                    }
                }

                // Auto-fit runs after the explicit sizes, so when both are asked for on the same
                // axis, the fitted size is what remains.
                if (autoColumnWidth)
                {
                    AutoFitColumns(sheet, start.Column - 1, end.Column - 1);
                }

                if (autoRowHeight)
                {
                    AutoFitRows(sheet, start.Row - 1, end.Row - 1);
                }

                return OdsAutomationResult.Ok();
            }
            catch (Exception ex)
            {
                return SetError(ex.Message);
            }
        }

        /// <summary>
        /// Looks up the cell's style by exact, case-sensitive name. When no style matches, both
        /// colours come back null with a successful result.
        /// </summary>
        public OdsCellColorResult GetCellColor(OdsDocument document, string? sheetName = null, int? row = null, int? column = null, string? cellName = null)
        {
            ErrorMessage = string.Empty;
            try
            {
                var sheet = ResolveSheet(document, sheetName, 0);
                var address = ResolveCellAddress(row, column, cellName);
                var cell = OdsRangeOperations.GetCell(sheet, address.Row - 1, address.Column - 1);
                var style = document.Styles.FirstOrDefault(item => item.Name == cell.StyleName);
                return new OdsCellColorResult
                {
                    Result = OdsAutomationResult.Ok(),
                    FontColor = style?.FontColor,
                    BackgroundColor = style?.BackgroundColor
                };
            }
            catch (Exception ex)
            {
                return new OdsCellColorResult { Result = SetError(ex.Message) };
            }
        }

        /// <summary>
        /// Picks a sheet. A name that parses as an integer is a 1-based index, and any other
        /// non-blank name is matched case-insensitively. Otherwise the sheet at defaultIndex,
        /// clamped to the valid range, is used. An unknown name also falls through to that default
        /// unless createIfMissing adds a sheet with that name.
        /// </summary>
        private static OdsSheet ResolveSheet(OdsDocument document, string? sheetName, int defaultIndex, bool createIfMissing = false)
        {
            if (int.TryParse(sheetName, out var intSheet))
            {
                // On an empty document, a sheet is added before the range check, so '1' resolves
                // to that sheet while '2' still throws.
                if (document.Sheets.Count == 0)
                {
                    document.Sheets.Add(new OdsSheet("List1"));
                }

                var index = intSheet - 1;
                if (index < 0 || index >= document.Sheets.Count)
                {
                    throw new InvalidOperationException("Worksheet index is out of range.");
                }

                return document.Sheets[index];
            }

            if (!string.IsNullOrWhiteSpace(sheetName))
            {
                var named = document.Sheets.FirstOrDefault(sheet => string.Equals(sheet.Name, sheetName, StringComparison.OrdinalIgnoreCase));
                if (named != null)
                {
                    return named;
                }

                if (createIfMissing)
                {
                    var created = new OdsSheet(sheetName);
                    document.Sheets.Add(created);
                    return created;
                }
            }

            // Reached for blank names and for unknown names without createIfMissing. An empty
            // document gets a 'Sheet1' here, so the call can change the document.
            if (document.Sheets.Count == 0)
            {
                var fallback = new OdsSheet("Sheet1");
                document.Sheets.Add(fallback);
                return fallback;
            }

            // Every caller passes 0, and the clamp keeps any default within 0 to Count - 1.
            return document.Sheets[Clamp(defaultIndex, 0, document.Sheets.Count - 1)];
        }

        /// <summary>
        /// Returns min when val is below it, max when val is above it, and val otherwise, so (5, 0,
        /// 2) gives 2. When min is above max, the min check is tested first and wins.
        /// </summary>
        private static T Clamp<T>(T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0)
            {
                return min;
            }

            if (val.CompareTo(max) > 0)
            {
                return max;
            }

            return val;
        }

        /// <summary>
        /// A non-blank cellName takes priority over row and column. Otherwise both numbers are
        /// required and are taken as 1-based, with no range check here.
        /// </summary>
        private static OdsCellAddress ResolveCellAddress(int? row, int? column, string? cellName)
        {
            if (!string.IsNullOrWhiteSpace(cellName))
            {
                return OdsCellAddress.Parse(cellName);
            }

            if (row == null || column == null)
            {
                throw new InvalidOperationException("Row and column must be provided.");
            }

            return new OdsCellAddress(row.Value, column.Value);
        }

        /// <summary>
        /// The index is 0-based. An out-of-range value returns false instead of throwing, which
        /// lets DeleteWorksheet report 'Worksheet not found.'
        /// </summary>
        private static bool RemoveSheetAt(OdsDocument document, int index)
        {
            if (index < 0 || index >= document.Sheets.Count)
            {
                return false;
            }

            document.Sheets.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Shared failure path: stores the message so IsError turns true, and returns the same
        /// message as a failed result.
        /// </summary>
        private OdsAutomationResult SetError(string message)
        {
            ErrorMessage = message;
            return OdsAutomationResult.Fail(message);
        }

        /// <summary>
        /// A document not opened through OpenOdsDocument counts as writable.
        /// </summary>
        private bool IsReadOnly(OdsDocument document) => GetDocumentState(document).IsReadOnly;

        /// <summary>
        /// When the document has no entry, GetValue adds a default one with no path and the
        /// writable flag. Later lookups share that entry, which is how a path saved for an
        /// in-memory document is kept.
        /// </summary>
        private DocumentState GetDocumentState(OdsDocument document)
        {
            return _documentState.GetValue(document, _ => new DocumentState(null, false));
        }

        /// <summary>
        /// Maps a value type name after trimming and lower-casing, so ' Number ' matches. Empty
        /// means Default, while null or an unknown name gives null, which callers report as an
        /// unknown type.
        /// </summary>
        private static OdsValueType? ParseValueType(string? value)
        {
            return value?.Trim().ToLowerInvariant() switch
            {
                "" or "default" or "any" => OdsValueType.Default,
                "text" => OdsValueType.Text,
                "number" => OdsValueType.Number,
                "money" => OdsValueType.Money,
                "url" => OdsValueType.Url,
                _ => null
            };
        }

        /// <summary>
        /// Maps a copy type name in the same way. Empty means All, and null or an unknown name
        /// gives null.
        /// </summary>
        private static OdsCopyType? ParseCopyType(string? value)
        {
            return value?.Trim().ToLowerInvariant() switch
            {
                "" or "all" => OdsCopyType.All,
                "values" => OdsCopyType.Values,
                "formulas" => OdsCopyType.Formulas,
                _ => null
            };
        }

        /// <summary>
        /// Maps a search order name. Empty means ByRows, and null or an unknown name gives null.
        /// </summary>
        private static OdsSearchOrder? ParseSearchOrder(string? value)
        {
            return value?.Trim().ToLowerInvariant() switch
            {
                "" or "byrows" => OdsSearchOrder.ByRows,
                "bycolumns" => OdsSearchOrder.ByColumns,
                _ => null
            };
        }

        /// <summary>
        /// Maps an insert mode name. Empty means Row, and null or an unknown name gives null.
        /// </summary>
        private static OdsInsertMode? ParseInsertMode(string? value)
        {
            return value?.Trim().ToLowerInvariant() switch
            {
                "" or "row" => OdsInsertMode.Row,
                "column" => OdsInsertMode.Column,
                "celldown" => OdsInsertMode.CellDown,
                "cellright" => OdsInsertMode.CellRight,
                _ => null
            };
        }

        /// <summary>
        /// Maps a delete mode name. Empty means Row, and null or an unknown name gives null.
        /// </summary>
        private static OdsDeleteMode? ParseDeleteMode(string? value)
        {
            return value?.Trim().ToLowerInvariant() switch
            {
                "" or "row" => OdsDeleteMode.Row,
                "column" => OdsDeleteMode.Column,
                "cellup" => OdsDeleteMode.CellUp,
                "cellleft" => OdsDeleteMode.CellLeft,
                _ => null
            };
        }

        /// <summary>
        /// Appends a new style named 'auto' followed by the style count plus one, for example
        /// 'auto4' when the document holds three styles. Identical requests still produce separate
        /// styles.
        /// </summary>
        private OdsStyleDefinition CreateStyle(
            OdsDocument document,
            string? backgroundColor = null,
            string? border = null,
            string? fontColor = null,
            string? fontSize = null,
            string? fontWeight = null,
            string? fontStyle = null,
            string? underline = null)
        {
            var style = new OdsStyleDefinition(
                name: $"auto{document.Styles.Count + 1}",
                backgroundColor: backgroundColor,
                border: border,
                fontColor: fontColor,
                fontSize: fontSize,
                fontWeight: fontWeight,
                fontStyle: fontStyle,
                underline: underline);
            document.Styles.Add(style);
            return style;
        }

        /// <summary>
        /// Joins thickness, line style and colour into one space-separated border value, using
        /// 0.5pt, solid and #000000 for blank arguments. For example, thickness '1pt' alone gives
        /// '1pt solid #000000'.
        /// </summary>
        private static string BuildBorderValue(string? thickness, string? lineStyle, string? color)
        {
            var normalizedThickness = string.IsNullOrWhiteSpace(thickness) ? "0.5pt" : thickness;
            var normalizedLineStyle = string.IsNullOrWhiteSpace(lineStyle) ? "solid" : lineStyle;
            var normalizedColor = string.IsNullOrWhiteSpace(color) ? "#000000" : color;
            return $"{normalizedThickness} {normalizedLineStyle} {normalizedColor}";
        }

        /// <summary>
        /// Sets each column's width to 0.2 cm per character of its longest cell text, counting at
        /// least one character. For example, a longest text of 12 characters gives 2.40 cm, and an
        /// empty column gives 0.20 cm.
        /// </summary>
        private static void AutoFitColumns(OdsSheet sheet, int startColumn, int endColumn)
        {
            for (var col = startColumn; col <= endColumn; col++)
            {
                var maxLength = 0;
                foreach (var row in sheet.Rows)
                {
                    // Cells are taken by their list position in each row, and rows too short to
                    // reach the column are skipped.
                    if (col >= row.Cells.Count)
                    {
                        continue;
                    }

                    var cell = row.Cells[col];
                    // A cell with a number but no text is measured in invariant form, so 1234.5
                    // counts 6 characters. A cell with neither counts 0.
                    var text = cell.TextValue ?? cell.NumberValue?.ToString(CultureInfo.InvariantCulture);
                    maxLength = Math.Max(maxLength, text?.Length ?? 0);
                }

                var width = $"{Math.Max(1, maxLength) * 0.2:F2}cm";
                sheet.SetColumnWidth(col, width);
            }
        }

        /// <summary>
        /// Sets each row's height to 0.1 cm per character of its longest cell text, so 30
        /// characters give 3.00 cm. Rows past the stored ones are skipped.
        /// </summary>
        private static void AutoFitRows(OdsSheet sheet, int startRow, int endRow)
        {
            for (var r = startRow; r <= endRow; r++)
            {
                if (r >= sheet.Rows.Count)
                {
                    continue;
                }

                // DefaultIfEmpty stops Max from throwing on a row with no cells, and such a row
                // gets the minimum height.
                var maxLength = sheet.Rows[r].Cells
                    .Select(cell => cell.TextValue ?? cell.NumberValue?.ToString(CultureInfo.InvariantCulture))
                    .Select(text => text?.Length ?? 0)
                    .DefaultIfEmpty(0)
                    .Max();
                var height = $"{Math.Max(1, maxLength) * 0.1:F2}cm";
                sheet.SetRowHeight(r, height);
            }
        }

        /// <summary>
        /// Passes the message to the logger when one was given; without a logger the call does
        /// nothing.
        /// </summary>
        private void Log(string message, OdsMessageLevel level)
        {
            _logger?.Invoke(message, level);
        }

        /// <summary>
        /// Per-document record kept in the weak table. Path changes with each successful save,
        /// while IsReadOnly is fixed when the entry is created.
        /// </summary>
        private sealed class DocumentState
        {
            public DocumentState(string? path, bool isReadOnly)
            {
                Path = path;
                IsReadOnly = isReadOnly;
            }

            public string? Path { get; set; }

            public bool IsReadOnly { get; }
        }
    }
}
