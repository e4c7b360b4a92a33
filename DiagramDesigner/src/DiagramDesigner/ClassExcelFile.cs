/*
 * Static helpers that move a DataTable to and from semicolon-separated CSV text and XLSX
 * workbooks, the XLSX side through EPPlus (OfficeOpenXml). The methods share no state, and each
 * call opens, reads or writes one file. CSV loading returns null on any error, while the save
 * methods and XLSX loading pass exceptions to the caller. Both savers do nothing when given a null
 * table.
 */
using OfficeOpenXml;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner
{
    public class ClassExcelFile
    {
        #region CSV
        public static DataTable LoadCSVFile(string filename)
        {
            try
            {
                var dt = new DataTable();
                // The reader treats the first row as headers and ';' as the separator.
                // Encoding.Default depends on the runtime, so files must match that encoding to
                // read correctly.
                using (var reader = new LumenWorks.Framework.IO.Csv.CsvReader(new StreamReader(filename, Encoding.Default), true, ';'))
                {
                    reader.DuplicateHeaderEncountered += (object s, LumenWorks.Framework.IO.Csv.DuplicateHeaderEventArgs e) =>
                    {
                        // A repeated header name gets the column index the reader reports
                        // appended, for example a second Name column at index 2 becomes Name_2.
                        // DataTable requires unique column names, so without this the load would
                        // fail.
                        e.HeaderName = (string)$"{e.HeaderName}_{e.Index}";
                    };
                    dt.Load(reader);
                }
                return dt;
            }
            catch
            {
                // Any failure, such as a missing file or malformed CSV, yields null rather than an
                // exception, so callers must check for null.
                return null;
            }
        }

        public static void SaveCSVFile(DataTable dataTable, string filename)
        {
            try
            {
                if (dataTable == null) { return; }
                string sep = ";";
                Encoding enc = Encoding.Default;
                // Any existing file is overwritten, because append is false.
                using (StreamWriter sw = new StreamWriter(filename, false, enc))
                {
                    //headers 
                    int colCount = dataTable.Columns.Count;
                    for (int i = 0; i < colCount; i++)
                    {
                        // Header cells use Caption, falling back to ColumnName when the caption is
                        // empty. They are quoted, but quotes inside them are not doubled.
                        string semic = dataTable.Columns[i].Caption.Length == 0 ? dataTable.Columns[i].ColumnName : dataTable.Columns[i].Caption;
                        sw.Write("\"" + semic + "\"");
                        if (i < colCount - 1)
                        {
                            sw.Write(sep);
                        }

                    }
                    sw.Write(sw.NewLine);

                    //values
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        DataRow dr = dataTable.Rows[i];
                        for (int j = 0; j < colCount; j++)
                        {
                            if (dr[j] != null)
                            {
                                // Quotes inside a value are doubled and the whole value is quoted,
                                // so the text 5" pipe is written as "5"" pipe". A DBNull cell is
                                // written as "".
                                string details = "\"" + dr[j].ToString().Replace("\"", "\"\"") + "\"";
                                sw.Write(details);
                            }

                            if (j < colCount - 1)
                            {
                                sw.Write(sep);
                            }
                        }
                        sw.Write(sw.NewLine);
                    }
                    sw.Close();
                }
            }
            catch { throw; }
        }
        #endregion

        #region XLSX
        /// <summary>
        /// Reads only the first worksheet, and every cell is taken as its displayed text; unlike
        /// LoadCSVFile, errors reach the caller.
        /// </summary>
        public static DataTable LoadXLSXFile(string path, bool hasHeader = true)
        {
            using (var pck = new OfficeOpenXml.ExcelPackage())
            {
                using (var stream = File.OpenRead(path))
                {
                    pck.Load(stream);
                }
                var ws = pck.Workbook.Worksheets.First();
                DataTable tbl = new DataTable();
                for (int col = 1; col <= ws.Dimension.End.Column; col++)
                {
                    var firstRowCell = ws.Cells[1, col];
                    // Without a header row, names come from the column number, for example Column
                    // 3, and row 1 is read as data.
                    string name = hasHeader ? firstRowCell.Text : string.Format("Column {0}", firstRowCell.Start.Column);
                    // Duplicate header texts, including repeated empty ones, get ~ appended until
                    // unique, so Id, Id, Id become Id, Id~, Id~~.
                    while (tbl.Columns.Contains(name))
                    {
                        name += "~";
                    }
                    tbl.Columns.Add(name);
                }
                var startRow = hasHeader ? 2 : 1;
                for (int rowNum = startRow; rowNum <= ws.Dimension.End.Row; rowNum++)
                {
                    var wsRow = ws.Cells[rowNum, 1, rowNum, ws.Dimension.End.Column];
                    DataRow row = tbl.Rows.Add();
                    foreach (var cell in wsRow)
                    {
                        // EPPlus columns start at 1 while DataTable columns start at 0, hence the
                        // minus one.
                        row[cell.Start.Column - 1] = cell.Text;
                    }
                }
                return tbl;
            }
        }

        public static void SaveXLSXFile(DataTable dataTable, string filename)
        {
            try
            {
                if (dataTable == null) { return; }

                // The package starts an empty workbook in memory and replaces the old file only
                // once it is complete, instead of adding a sheet to the existing one.
                string SheetName = Path.GetFileNameWithoutExtension(filename);
                using (var pck = new ExcelPackage())
                {
                    var ws = pck.Workbook.Worksheets.Add(SheetName);
                    int irow = 1;
                    int x = 1;
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        // The header row uses Caption only, which DataColumn reports as ColumnName
                        // when no caption was set.
                        ws.Cells[irow, x++].Value = col.Caption;
                    }
                    irow++;
                    foreach (DataRow dataRow in dataTable.Rows)
                    {
                        x = 1;
                        foreach (var item in dataRow.ItemArray)
                        {
                            // Every value is written as text, so numbers and dates land in the
                            // sheet as strings.
                            string value = item != null ? item.ToString() : "";
                            ws.Cells[irow, x].Value = value;
                            try
                            {
                                // Any value containing http is tried as an absolute URI. Text that
                                // does not parse, such as "see http docs", throws inside this try
                                // and stays a plain cell without a link.
                                if (value.Contains("http"))
                                {
                                    ws.Cells[irow, x].Hyperlink = new Uri(value);
                                }
                            }
                            catch { }
                            x++;
                        }
                        irow++;
                    }
                    byte[] data = pck.GetAsByteArray();
                    if(File.Exists(filename)) { File.Delete(filename); }
                    File.WriteAllBytes(filename, data);
                }
            }
            catch { throw; }
        }
        #endregion
    }
}
