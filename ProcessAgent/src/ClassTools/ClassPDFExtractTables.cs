/*
 * Reads one table from one page of a PDF with PdfPig and returns it as a DataTable in the block
 * result. Page and table indexes come from the block, default to 1 and are 1-based. Tables are
 * located by BaseTableExtractor. Columns are named Column0, Column1 and so on, and each cell holds
 * the text of its first child or an empty string.
 */
using MainHelpers;

using ProcessAgent.Automation;

using System;
using System.Data;
using System.Linq;

using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TableExtractor;

namespace ProcessAgent.ClassTools
{
    public class ClassPDFExtractTables : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {                
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR...");
                var fn = block.FileName;
                var pageindex = block.PageIndex ?? 1;
                var tableindex = block.TableIndex ?? 1;

                var document = PdfDocument.Open(fn);
                var page = document.GetPage(pageindex);
                var tr = BaseTableExtractor.GetTables(page, 4);
                var tables = tr.ToList();
                // With TableIndex 3 and two tables found, 3 - 1 = 2 is not below 2, so the
                // not-found error is returned.
                if (tableindex - 1 >= tables.Count) 
                {
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDTABLE");
                    return; 
                }
                var t = tables[tableindex - 1];
                // get DataTable from TableExtractor
                DataTable data = new DataTable();
                for (int k = 0; k < t.Columns; k++)
                {
                    // Column names are positional, e.g. a three-column table gets Column0, Column1
                    // and Column2.
                    data.Columns.Add("Column" + k.ToString());
                }                
                for (int i = 0; i < t.Rows + 1; i++)
                {
                    var lines = new object[t.Columns];
                    for (int j = 0; j < t.Columns; j++)
                    {
                        // A cell whose read throws stays null in the row instead of failing the
                        // whole table.
                        try
                        {
                            var o = t[i, j];
                            lines[j] = o.Children.Count > 0 ? o.Children[0].Text : "";
                        }
                        catch {}
                    }
                    data.Rows.Add(lines);
                }

                block.Result = PSResult.Success(data);
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }

        private bool SelectOptionProcessed(AutomationElement element, string text)
        {
            try
            {
                return element.SelectOption(text);
            }
            catch { return false; }
        }
    }
}
