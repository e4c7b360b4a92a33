/*
 * Converts between a DataTable and an .xlsx workbook using EPPlus. SaveFile replaces any existing
 * file and writes one sheet named after the file, with column captions in row 1 and every value as
 * text from row 2. LoadFile reads the first worksheet back into a table of string columns, taking
 * names from row 1 or numbering them.
 */
using OfficeOpenXml;
using System;
using System.Data;
using System.IO;
using System.Linq;

namespace PatternGenerator
{
    // Needs : EPPlus
    internal class XLSXFile
    {
        public static void SaveFile(DataTable dataTable, string filename)
        {
            // Any failure is passed on to the caller, so it can tell whether the file was written.
            try
            {
                // Ensure the file doesn't already exist
                if (File.Exists(filename))
                {
                    // Deleting first makes the package start an empty workbook instead of opening
                    // the old file, whose sheets could clash with the one added below.
                    File.Delete(filename);
                }

                // Get the sheet name from the filename
                string sheetname = Path.GetFileNameWithoutExtension(filename);

                // The sheet takes the file name without folder or extension, so report.xlsx gives
                // a sheet named report.
                using (var excelPackage = new ExcelPackage(new FileInfo(filename)))
                {
                    // Add the worksheet with the specified name
                    var worksheet = excelPackage.Workbook.Worksheets.Add(sheetname);

                    // Load the DataTable into the worksheet starting at A1
                    int lRecord_Offset = 1;
                    // Excel cells are 1-based, so row 1, column 1 is A1.
                    int lField_Offset = 1;

                    // Write header
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        // Caption supplies the header text, and it equals the column name unless a
                        // caption was set.
                        worksheet.Cells[lRecord_Offset, lField_Offset++].Value = column.Caption;
                    }

                    // Write data
                    lRecord_Offset++; // commence detail line
                    foreach (DataRow row in dataTable.Rows)
                    {
                        lField_Offset = 1;
                        for (int i = 0; i < dataTable.Columns.Count; i++)
                        {
                            // Interpolation stores every value as a string, so numbers and dates
                            // land as text.
                            string lValue = $"{row.ItemArray[i]}";
                            worksheet.Cells[lRecord_Offset, lField_Offset++].Value = lValue;

                        }
                        lRecord_Offset++;
                    }

                    // Save the package
                    excelPackage.Save();
                }
            }
            catch
            {
                throw;
            }
        }

        public static DataTable LoadFile(string path, Boolean hasHeader = true)
        {
            // The file is read through a stream disposed right after Load, so it is not held open
            // while the table is built.
            using (var pck = new OfficeOpenXml.ExcelPackage())
            {
                using (var stream = File.OpenRead(path))
                {
                    pck.Load(stream);
                }
                // Only the first worksheet is read.
                var ws = pck.Workbook.Worksheets.First();
                DataTable tbl = new DataTable();
                // The column count comes from the used range's last column.
                foreach (var firstRowCell in ws.Cells[1, 1, 1, ws.Dimension.End.Column])
                {
                    // Repeated header texts get "~" appended until unique, so two "Name" headers
                    // become "Name" and "Name~". Without a header row, the columns are "Column 1",
                    // "Column 2" and so on.
                    var columnName = hasHeader ? firstRowCell.Text : string.Format("Column {0}", firstRowCell.Start.Column);
                    while (tbl.Columns.Contains(columnName)) columnName += "~";
                    tbl.Columns.Add(columnName);
                }
                // With a header, row 1 has been used for names, so data starts at row 2.
                var startRow = hasHeader ? 2 : 1;
                for (int rowNum = startRow; rowNum <= ws.Dimension.End.Row; rowNum++)
                {
                    var wsRow = ws.Cells[rowNum, 1, rowNum, ws.Dimension.End.Column];
                    // A table row is added for every sheet row in the used range, including blank
                    // ones.
                    DataRow row = tbl.Rows.Add();
                    // Text is the cell's displayed, formatted value; Start.Column is 1-based, so
                    // sheet column 1 fills index 0.
                    foreach (var cell in wsRow) row[cell.Start.Column - 1] = cell.Text;
                }
                return tbl;
            }
        }
    }
}
