/*
 * Reads tabular data from the UI element picked by a block's selector and stores it as the block's
 * result. Processed calls GetDataTable, which pages through content: each pass reads one page
 * through GetDataTableOne and merges it into a running table with ClassSystem.CombineTables. It
 * then clicks the element matched by Selector2 to move on. GetDataTableOne picks an extractor from
 * what EndElementCSS and EndElementXPATH report for TABLE, TBODY or SELECT. HTML tables are parsed
 * from outerHTML with HtmlAgilityPack, select options become a single column, and anything else is
 * read column by column from child elements. The extractors log exceptions and return null, which
 * ends paging.
 */
using ProcessAgent.Automation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
    public class ClassCollectData : ClassBase
    {
        /// <summary>
        /// Result is set to an error before any work, so a null selector, a null table or a
        /// swallowed exception all leave the block marked as failed; only a non-null table replaces
        /// it with success.
        /// </summary>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = MainHelpers.PSResult.Error(Properties.Resources.erInternalBlockError);
                if (block.Selector == null) return;
                GetProcessWindowRect(ref block);
                var tmpDataTable = GetDataTable(block);
                if (tmpDataTable == null) return;
                block.Result = MainHelpers.PSResult.Success(tmpDataTable);
            }
            catch { }
        }

        private DataTable GetDataTable(BaseUIBlock block)
        {
            try
            {
                DataTable resultTable = null;
                // A missing or zero PageCount becomes int.MaxValue, i.e. no limit, so paging then
                // stops only on an empty page, an empty Selector2 or a next element that can't be
                // found. With PageCount 3 the counter goes 2, 1, 0 and the loop stops after the
                // third page.
                int pageCount = block.PageCount != null ? block.PageCount.Value : 0;
                if (pageCount == 0) pageCount = int.MaxValue;
                int pageDelay = block.DelayPage != null ? block.DelayPage.Value : 0;
                // Each pass restores block.ProcessID from this value, which is refreshed after
                // every click from the clicked element, so the next page is read in the process
                // current after navigation.
                var processIDBack = block.ProcessID;
                AutomationElement nextElement = null;
                FindElementEnum findElementEnum = FindElementEnum.None;
                // Only an explicit AutoScroll of false adds IgnoreScroll to the lookup flags for
                // the next-page element; null or true leaves them as None.
                if (block.AutoScroll != null)
                {
                    if (!block.AutoScroll.Value)
                        findElementEnum |= FindElementEnum.IgnoreScroll;
                }
                // Both positions are overwritten from the next element before they are used for a
                // click.
                var bCursorPos = App.helpers.CursorPosition;
                var clickPos = App.helpers.CursorPosition;
                while (true)
                {
                    block.ProcessID = processIDBack;
                    var tableTMP = GetDataTableOne(block);
                    if (tableTMP == null) break;
                    // The table is created lazily, so if the first page yields null the method
                    // returns null and Processed keeps its error result.
                    if (resultTable == null) resultTable = new DataTable();
                    ClassSystem.CombineTables(ref resultTable, tableTMP);
                    pageCount--;
                    if (pageCount == 0 || block.Selector2.IsEmpty()) break;
                    // A separate block with a copy of Selector2 is used, so finding the next-page
                    // element leaves the original block's selector unchanged.
                    BaseUIBlock nextBlock = new BaseUIBlock() { ProcessID = block.ProcessID, Selector = block.Selector2.Copy(), WaitTime = block.WaitTime };
                    if (!App.helpers.WaitFindElement(nextBlock, findElementEnum, out nextElement)) break;
                    // WaitFindElement can succeed without supplying an element, so a direct
                    // FindElement is tried as a fallback.
                    if (nextElement == null) nextElement = App.helpers.FindElement(nextBlock, findElementEnum);
                    if (nextElement == null) break;
                    bCursorPos = nextElement.BoundingRectangle.Location;
                    clickPos = nextElement.GetClickablePoint(ClickOffsetEnum.Center);
                    // With OffsetX2 set, the click X is the left edge of the bounding rectangle
                    // plus the offset (left 100, OffsetX2 10 gives 110); without it the center
                    // clickable point is used. Y follows the same rule with OffsetY2.
                    if (block.OffsetX2 != null)
                        bCursorPos.X += block.OffsetX2.Value;
                    else bCursorPos.X = clickPos.X;
                    if (block.OffsetY2 != null)
                        bCursorPos.Y += block.OffsetY2.Value;
                    else bCursorPos.Y = clickPos.Y;
                    App.helpers.SimulateClick(bCursorPos, block);
                    // DelayPage is in seconds: a value of 2 sleeps 2000 ms after the click before
                    // the next page is read.
                    if (pageDelay > 0)
                        Thread.Sleep(pageDelay * 1000);
                    processIDBack = App.cWork.UIAutomation.GetCurrentProcessID(processIDBack, nextElement.InternalType, null);
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        internal DataTable GetDataTableOne(BaseUIBlock block)
        {
            try
            {
                DataTable resultTable = null;
                // A selector with no CSS elements yields null, which ends paging in GetDataTable.
                if (block.Selector.CSSElement != null && block.Selector.CSSElement.Length > 0)
                {
                    // Elements are rebuilt through the ref parameter before the CSS element is
                    // checked to choose an extractor.
                    App.helpers.ReBuildElements(ref block);
                    if (block.Selector.CSSElement.EndElementCSS("TABLE") ||
                        block.Selector.CSSElement.EndElementCSS("TBODY"))
                        resultTable = GetDataTableTable(block);
                    else if (block.Selector.CSSElement.EndElementXPATH("TABLE"))
                        resultTable = GetDataTableTable(block);
                    else if (block.Selector.CSSElement.EndElementCSS("SELECT"))
                        resultTable = GetDataTableRawSelect(block);
                    else resultTable = GetDataTableInternet(block);
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        private DataTable GetDataTableInternet(BaseUIBlock block)
        {
            try
            {
                // One column per CSS element, named from its ColumnName; column positions match
                // CSS element indexes.
                DataTable resultTable = new DataTable();
                int maxRow = 0;
                if (block.RowsCount != null) maxRow = block.RowsCount.Value;
                foreach (BlockCSSElement cssElement in block.Selector.CSSElement)
                    resultTable.Columns.Add(new DataColumn() { ColumnName = cssElement.ColumnName });
                // Only the first CSS element is used to find the row elements; the remaining CSS
                // elements are later resolved as children of each match.
                var firstBlock = new BaseUIBlock() { ProcessID = block.ProcessID, Selector = block.Selector.Copy() };
                firstBlock.Selector.CSSElement = new BlockCSSElement[] { block.Selector.CSSElement[0] };
                if (!App.helpers.WaitFindAllElement(firstBlock, block, this, null)) return null;
                var cssList = App.helpers.FindAllElement(firstBlock, FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle);
                if (cssList == null) return null;
                int index = 0;
                foreach (var element in cssList)
                {
                    // Ensures a row exists at the current index before any cell is written; cells
                    // with no matching child stay empty.
                    while (index >= resultTable.Rows.Count)
                        resultTable.Rows.Add(new object[resultTable.Columns.Count]);
                    resultTable.Rows[index][0] = element.GetText(block.Selector.CSSElement[0].ColumnAttribute, "");
                    for (int cssIndex = 1; cssIndex < block.Selector.CSSElement.Length; cssIndex++)
                    {
                        var condition = element.ConditionFactory.ByInternetCssSelector(block.Selector.CSSElement[cssIndex].Create());
                        var findElement = element.FindFirstChild(condition);
                        if (findElement != null)
                            resultTable.Rows[index][cssIndex] = findElement.GetText(block.Selector.CSSElement[cssIndex].ColumnAttribute, "");
                    }
                    // RowsCount is checked after a row is filled, so RowsCount 5 gives at most 5
                    // rows; null or 0 means no limit.
                    if (maxRow > 0 && resultTable.Rows.Count >= maxRow) break;
                    index++;
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        private DataTable GetDataTableRawSelect(BaseUIBlock block)
        {
            try
            {
                AutomationElement baseElement = null;
                // The selector is copied into a separate block so the lookup does not alter the
                // caller's block.
                var findBlock = new BaseUIBlock() { ProcessID = block.ProcessID, Selector = block.Selector.Copy() };
                if (!App.helpers.WaitFindElement(findBlock, block, null, out baseElement)) return null;
                if (baseElement == null) baseElement = App.helpers.FindElement(findBlock, FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle);
                if (baseElement == null) return null;
                DataTable resultTable = new DataTable();
                // Each value from GetSelectValues becomes one row in the single "Value" column.
                var options = baseElement.GetSelectValues();
                resultTable.Columns.Add(new DataColumn("Value"));
                foreach (var option in options)
                    resultTable.Rows.Add(new object[] { option });
                return resultTable;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        private DataTable GetDataTableTable(BaseUIBlock block)
        {
            var htmlTable = "";
            try
            {
                DataTable resultTable = new DataTable();
                int maxRow = 0;
                if (block.RowsCount != null) maxRow = block.RowsCount.Value;
                bool firstRowAsColumn = false;
                if (block.Selector.CSSElement[0].FirstRowAsColumn != null) firstRowAsColumn = block.Selector.CSSElement[0].FirstRowAsColumn.Value;
                AutomationElement baseElement = null;
                var findBlock = new BaseUIBlock() { ProcessID = block.ProcessID, Selector = block.Selector.Copy() };
                if (!App.helpers.WaitFindElement(findBlock, block, null, out baseElement)) return null;
                if (baseElement == null) baseElement = App.helpers.FindElement(findBlock, FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle);
                if (baseElement == null) return null;
                // The whole table markup is taken as outerHTML and parsed offline instead of
                // walking live elements.
                htmlTable = baseElement.GetText("outerHTML", "");
                // When IsLorrotixTest is set, the raw HTML is also written to its own log file.
                if (MainHelpers.Paths.IsLorrotixTest) App.cLog.WriteProcessLogApart(htmlTable, "outerhtml", ".html");
                HtmlAgilityPack.HtmlDocument html = new HtmlAgilityPack.HtmlDocument();
                html.LoadHtml(htmlTable);
                int unknownCount = 1;
                // .//tr selects every descendant row, including rows of nested tables, which is
                // why they are tracked in addNodes.
                var tableNodes = html.DocumentNode.SelectNodes(".//tr");
                if (tableNodes != null)
                {
                    bool fistPass = false;
                    List<HtmlAgilityPack.HtmlNode> addNodes = new List<HtmlAgilityPack.HtmlNode>();
                    foreach (HtmlAgilityPack.HtmlNode row in tableNodes)
                    {
                        // Rows that belong to a nested table, already recorded below, are skipped
                        // so they don't become rows of the outer table.
                        if (addNodes.Contains(row)) continue;
                        // A row holding a nested table contributes nothing itself: the nested rows
                        // are remembered for skipping, the nested table is removed from the
                        // document, and the loop moves to the next row.
                        var dataRows = row.SelectNodes(".//table");
                        if (dataRows != null)
                        {
                            foreach (HtmlAgilityPack.HtmlNode dataRow in dataRows)
                            {
                                var resultRows = dataRow.SelectNodes(".//tr");
                                if (resultRows != null)
                                    addNodes.AddRange(resultRows);
                                dataRow.Remove();
                            }
                            continue;
                        }
                        // Headers are read only from the first row that holds no nested table; th
                        // cells carrying any colspan value are skipped.
                        if (!fistPass)
                        {
                            var headerNodes = row.SelectNodes(".//th");
                            if (headerNodes != null)
                            {
                                foreach (var headerNode in headerNodes)
                                {
                                    if (headerNode.GetAttributeValue("colspan", "") != "") continue;
                                    var columnName = Rest.Html.ReplaceEntities(headerNode.InnerText).Trim();
                                    if (columnName.Length == 0)
                                        columnName = Properties.Resources.tColumn + unknownCount.ToString();
                                    // Duplicate names get "_" plus the counter appended until
                                    // unique; a second "Name" with the counter at 2 becomes
                                    // "Name_2".
                                    while (resultTable.Columns.Contains(columnName))
                                        columnName += "_" + unknownCount.ToString();
                                    resultTable.Columns.Add(new DataColumn() { ColumnName = columnName });
                                    unknownCount++;
                                }
                            }
                        }
                        // Set even when the first row had no th, so header cells in later rows
                        // never add columns.
                        fistPass = true;
                        var dataNodes = row.SelectNodes(".//td");
                        if (dataNodes != null)
                        {
                            // No columns from headers: with FirstRowAsColumn this td row supplies
                            // the names and is not stored as data; otherwise one generated name is
                            // made per cell.
                            if (resultTable.Columns.Count == 0)
                            {
                                if (firstRowAsColumn)
                                {
                                    foreach (var dataNode in dataNodes)
                                    {
                                        var columnName = Rest.Html.ReplaceEntities(dataNode.InnerText).Trim();
                                        if (columnName.Length == 0)
                                            columnName = Properties.Resources.tColumn + unknownCount.ToString();
                                        while (resultTable.Columns.Contains(columnName))
                                            columnName += "_" + unknownCount.ToString();
                                        resultTable.Columns.Add(new DataColumn() { ColumnName = columnName });
                                        unknownCount++;
                                    }
                                    continue;
                                }
                                foreach (var dataNode in dataNodes)
                                {
                                    var columnName = Properties.Resources.tColumn + unknownCount.ToString();
                                    while (resultTable.Columns.Contains(columnName))
                                        columnName += "_" + unknownCount.ToString();
                                    resultTable.Columns.Add(new DataColumn() { ColumnName = columnName });
                                    unknownCount++;
                                }
                            }
                            // The row is sized to the current column count; a row with fewer cells
                            // leaves the rest empty, and extra cells throw inside the inner try
                            // and are dropped.
                            var resultRow = resultTable.Rows.Add(new object[resultTable.Columns.Count]);
                            for (int index = 0; index < dataNodes.Count; index++)
                            {
                                try
                                {
                                    resultRow[index] = Rest.Html.ReplaceEntities(dataNodes[index].InnerText).Trim();
                                }
                                catch { }
                            }
                            // Same RowsCount limit as the other extractors, counted only over data
                            // rows.
                            if (maxRow > 0 && resultTable.Rows.Count >= maxRow) break;
                        }
                    }
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                // On failure the HTML, if it was read, is saved to a separate file next to the
                // exception log.
                if (!string.IsNullOrEmpty(htmlTable)) App.cLog.WriteProcessLogApart(htmlTable, "outerhtml", ".html");
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }
    }
}
