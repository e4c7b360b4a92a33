/*
 * Builds JavaScript fragments for a spreadsheet scripting API (Api.GetSheet,
 * Api.CreateColorFromRGB, sheet.GetUsedRange) and converts tables to and from JSON arrays of rows.
 * The fragments are strings meant to be joined together. The CalculateRange script reads a
 * variable named sheet, which the GetSheet fragment declares, so GetSheet's text must come first.
 * DataTableToJson and JsonToDataTable share one shape: an array of string arrays, with an optional
 * header row first. Failures are returned as values, either an "ERROR: " string or null, instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;

namespace ZenmeNix;

public static class R7Helpers
{
    internal static string CalculateRange(string Range)
    {
        // The script leaves a full range such as "A1:C5" as it is and otherwise takes the end from
        // the used range. An empty range gives the whole used range. "B2" and "B2:**" end at the
        // last used column and row. "B2:*7" keeps row 7 with the last column, and "B2:D*" keeps
        // column D with the last row. intToColumnName maps 1 to "A".
        string result = @"
//Start calculate range
function intToColumnName(num) {
    let result = '';
    while (num > 0) {
        num--; 
        const remainder = num % 26;
        result = String.fromCharCode(65 + remainder) + result;
        num = Math.floor(num / 26);
    } 
    return result;
}
let range = '{range}';
let rangeArr = range.split(':');
if(rangeArr.length == 2 && !rangeArr[1].includes('*'))
{}
else
{
    let UsedRange = sheet.GetUsedRange();
    let StartColumn = UsedRange.Col;
    let EndColumn = StartColumn + UsedRange.Cols.Count;
    let StartRow = UsedRange.Row;
    let EndRow = StartRow + UsedRange.Rows.Count;
        
    if(range.length === 0)
    {
        range = intToColumnName(StartColumn) + StartRow.toString();
        range += "":"";
        range += intToColumnName(EndColumn) + EndRow.toString();
    }
    else if(rangeArr.length == 1)
    {
        range += "":"";
        range += intToColumnName(EndColumn) + EndRow.toString();
    }
    else if (rangeArr[1].includes(""*""))
    {
        if (rangeArr[1] == ""**"")
        {
            range = rangeArr[0];
            range += "":"";
            range += intToColumnName(EndColumn) + EndRow.toString();
        }
        else if (rangeArr[1].startsWith(""*""))
        {
            rangeArr[1] = rangeArr[1].substring(1);
            range = rangeArr[0];
            range += "":"";
            range += intToColumnName(EndColumn) + rangeArr[1];   
        }
        else if (rangeArr[1].endsWith(""*""))
        {
            rangeArr[1] = rangeArr[1].slice(0, -1);
            range = rangeArr[0];
            range += "":"";
            range += rangeArr[1] + EndRow.toString();
        }
    }
}
//End calculate range
            ";
        // Backslashes are doubled before quotes are escaped, so the value stays a valid
        // single-quoted JS literal; escaping quotes first would double the backslashes that
        // escaping adds. A null range becomes empty, which selects the whole used range.
        result = result.Replace("{range}", (Range ?? "").Replace("\\", "\\\\").Replace("'", "\\'"));
        return result;
    }

    internal static string CreateColorFromRGB(string foreColor, string defColor)
    {
        try
        {
            // FromHtml turns "#FF8000" into Api.CreateColorFromRGB(255, 128, 0); if foreColor
            // fails to parse, defColor is used, and it must parse or the exception leaves the
            // method.
            Color IColor = ColorTranslator.FromHtml(foreColor);
            return $"Api.CreateColorFromRGB({IColor.R}, {IColor.G}, {IColor.B})";
        }
        catch
        {
            Color IColor = ColorTranslator.FromHtml(defColor);
            return $"Api.CreateColorFromRGB({IColor.R}, {IColor.G}, {IColor.B})";
        }
    }

    internal static string DataTableToJson(DataTable table, bool insertHeaders)
    {
        try
        {
            JArray jsonArray = new JArray();
            // With headers, the column names become the first row, so JsonToDataTable can restore
            // them with HasHeaders.
            if (insertHeaders)
            {
                JArray rowHeaders = new JArray();
                foreach (DataColumn column in table.Columns)
                {
                    rowHeaders.Add(column.ColumnName ?? "");
                }
                jsonArray.Add(rowHeaders);
            }

            foreach (DataRow row in table.Rows)
            {
                JArray jsonRow = new JArray();
                foreach (object _object in row.ItemArray)
                {
                    // Every cell is written as its string form, so numbers lose their type and
                    // DBNull becomes an empty string.
                    jsonRow.Add($"{_object}");
                }
                jsonArray.Add(jsonRow);
            }

            return (string)jsonArray.ToString(Formatting.None);
        }
        catch (Exception ex)
        {
            // A failure returns text starting with "ERROR: " instead of JSON, so callers must
            // check that prefix before parsing.
            return $"ERROR: {ex.toString()}";
        }
    }

    internal static string GetSheet(string worksheet)
    {
        // A numeric name is read as a one-based index and passed zero-based, so "3" becomes
        // Api.GetSheet(2). Any other name is JSON-serialized so its quotes are escaped. Either way
        // the generated script throws if no sheet is found.
        if (int.TryParse(worksheet, out int val)) {
            val--;
            return $"let sheet = Api.GetSheet({val});" +
            "if (sheet === null) { throw new Error('No Worksheet with this index or name was found.'); }";
        } else {
            return $"let sheet = Api.GetSheet({JsonConvert.SerializeObject(worksheet ?? "")});" +
            "if (sheet === null) { throw new Error('No Worksheet with this index or name was found.'); }";
        }
    }

    internal static DataTable JsonToDataTable(string jsonData, bool HasHeaders)
    {
        try
        {
            // Each outer element is a row and each inner array holds its cells; dynamic lets those
            // nested arrays be enumerated.
            dynamic jsonArray = JsonConvert.DeserializeObject<List<object>>(jsonData);
            DataTable dataTable = new DataTable();

            int currentRow = 0;

            foreach (var row in jsonArray)
            {
                int currentColumn = 0;

                foreach (var value in row)
                {
                    // Ensure the DataTable has enough columns
                    while (currentColumn >= dataTable.Columns.Count)
                    {
                        string columnName = $"Column{dataTable.Columns.Count}";
                        // Check if the column name already exists and modify it if necessary
                        while (dataTable.Columns.Contains(columnName))
                        {
                            // Default names are Column0, Column1 and so on; a name already in use
                            // gets the current column count appended, so Column1 would become
                            // Column11.
                            columnName = $"{columnName}{dataTable.Columns.Count}";
                        }
                        dataTable.Columns.Add(columnName, typeof(string));
                    }

                    // Ensure the DataTable has enough rows
                    while (currentRow >= dataTable.Rows.Count)
                    {
                        DataRow dataRow = dataTable.NewRow();
                        dataTable.Rows.Add(dataRow);
                    }

                    // Set the cell value
                    dataTable.Rows[currentRow][currentColumn] = string.Format("{0}", value);
                    // Columns grow as cells arrive, so the widest row sets the column count and
                    // cells missing from shorter rows stay empty.
                    currentColumn++;
                }

                // A row with no cells adds no DataRow itself, but the next non-empty row pads the
                // gap, so only empty rows at the end are lost.
                currentRow++;
            }

            // Non-blank values in the first row rename their columns, with the column count
            // appended on a clash; blank header cells keep their ColumnN names.
            if (HasHeaders && dataTable.Rows.Count > 0)
            {
                DataRow dataRow = dataTable.Rows[0];
                for (int Col = 0; Col < dataTable.Columns.Count; Col++)
                {
                    object value = dataRow[Col];
                    string colName = $"{value}";
                    if (colName.Trim().IsNotEmpty() && dataTable.Columns[Col].ColumnName != colName)
                    {
                        // Check if the column name already exists and modify it if necessary
                        while (dataTable.Columns.Contains(colName))
                        {
                            colName = $"{colName}{dataTable.Columns.Count}";
                        }
                        dataTable.Columns[Col].ColumnName = colName;
                    }
                }
                // The header row is removed only after renaming, because the new names are read
                // from it.
                dataTable.Rows.RemoveAt(0);

            }

            return dataTable;
        }
        catch
        {
            // Any failure in parsing or filling returns null, so callers must check for null
            // instead of catching an exception.
            return null;
        }
    }

}
