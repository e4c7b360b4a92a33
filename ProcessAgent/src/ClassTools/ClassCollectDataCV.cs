/*
 * Collects a table from the screen with computer vision, either from a table the user picks on
 * screen or from a block run in a task. Capture starts the highlight picker, and the picked
 * element becomes the Selector or Selector2 of a new block. At run time Processed sends the block
 * down one of two paths. ProcessedCalculate builds a grid of cells from OpenCV and Tesseract
 * rectangles around the element's centre. ProcessedAI runs an external table detector and reads
 * its JSON. Both paths capture the element's area, read cell text by OCR, and merge rows into one
 * DataTable, repeating after clicks on the Selector2 element while the capture keeps changing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Helpers;
using MainHelpers;
using MyShapes;
using Newtonsoft.Json;
using OCRModules;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using SkiaSharp;
using PSResult = MainHelpers.PSResult;

namespace ProcessAgent.ClassTools;

/// <summary>
/// Tool class on ClassBase: Capture and its callbacks create a block during design, and Processed
/// runs such a block, leaving its outcome in block.Result.
/// </summary>
public class ClassCollectDataCV : ClassBase
    {
        /// <summary>
        /// Cell of the grid built in ProcessedCalculate: X and Y are column and row steps from the
        /// starting cell at (0,0), not pixels, and Item holds the recognised rectangle.
        /// </summary>
        public class Coordinate<T>
        {
            public Coordinate(int x, int y)
            {
                X = x;
                Y = y;
            }

            public int X { get; set; }
            public int Y { get; set; }
            public T Item { get; set; }

            /// <summary>
            /// This is a plain overload, not an override of object.Equals, so it runs only when
            /// called directly with a Coordinate&lt;T&gt;.
            /// </summary>
            public bool Equals(Coordinate<T> other)
            {
                // Compares only the items and ignores X and Y, so two positions holding equal
                // items are equal; Item must be non-null.
                return Item.Equals(other.Item);
            }
        }

        /// <summary>
        /// Shapes for the JSON written by the external table detector, which ProcessedAI reads with
        /// Newtonsoft; all coordinates are pixels in the captured bitmap.
        /// </summary>
        public class TableDectObject
        {
            public class Cell
            {
                public int X { get; set; }
                public int Y { get; set; }
                public int Width { get; set; }
                public int Height { get; set; }
            }

            /// <summary>
            /// Columns are only counted here: a table with one column or fewer is skipped.
            /// </summary>
            public class Column
            {
                public int X { get; set; }
                public int Y { get; set; }
                public int Width { get; set; }
                public int Height { get; set; }
            }

            /// <summary>
            /// Top level of the detector JSON; ImagePath is not read in this class.
            /// </summary>
            public class Root
            {
                public string ImagePath { get; set; }
                public List<Table> Tables { get; set; }
            }

            /// <summary>
            /// The order of Cells sets each cell's column index in the built DataTable.
            /// </summary>
            public class Row
            {
                public int X { get; set; }
                public int Y { get; set; }
                public int Width { get; set; }
                public int Height { get; set; }
                public List<Cell> Cells { get; set; }
            }

            public class Table
            {
                public int X { get; set; }
                public int Y { get; set; }
                public int Width { get; set; }
                public int Height { get; set; }
                public List<Row> Rows { get; set; }
                public List<Column> Columns { get; set; }

                /// <summary>
                /// Used to test whether the label point from CVData lies inside the table.
                /// </summary>
                public Rectangle Rect => new Rectangle(X, Y, Width, Height);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Starts interactive selection; OnCollectDataCV receives the confirmed element and
        /// OnToolsCancel handles cancel.
        /// </summary>
        public override void Capture()
        {
            base.Capture();

            // Starts from the desktop so CurrentSelectedElement is set before the user picks
            // anything.
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(Resources.HighlightCtrl);

            cHighlightElement.Start(OnCollectDataCV, OnToolsCancel);
        }

        /// <summary>
        /// Called by the highlighter when the user confirms an element; stores it and reports the
        /// new block.
        /// </summary>
        private void OnCollectDataCV(AutomationElement element)
        {
            CurrentSelectedElement = element;

            GenerateToolsSuccess();
        }

        /// <summary>
        /// With PropertyName "Selector" or empty the selector goes to Selector, with "Selector2" to
        /// Selector2; any other value leaves both unset.
        /// </summary>
        private void GenerateToolsSuccess()
        {
            var ui = new BaseUIBlock
            {
                ID = BlockID,
                InternalName = CurrentInternalName,
                InternalType = CurrentInternalType
            };

            // set generate to selector1
            if (PropertyName == "Selector" || ClassSystem.IsEmpty(PropertyName))
                ui.Selector = CurrentSelectedElement.Selector;
            else if (PropertyName == "Selector2") ui.Selector2 = CurrentSelectedElement.Selector;

            // generate name
            IsPanelGenerateNameType(ref ui);

            // event success
            OnToolsSuccess(ui);
        }

        /// <summary>
        ///     Start processing for block in task
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Preset so that a path leaving without setting its own result still reports an
                // error.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: Test mode");
                // Check selector
                if (!block.Selector.IsCV())
                {
                    block.Result = PSResult.InternalError("Selector is not Computer Vision");
                    return;
                }

                // In debug mode the global hook is stopped before the screen is captured and
                // clicks are simulated.
                if (App.IsDebugMode)
                    App.StopGlobalHook();

                // AlternateMethod true selects the rectangle-grid path; false or null selects the
                // external-detector path.
                if (block.AlternateMethod.HasValue)
                {
                    if (block.AlternateMethod.Value)
                        ProcessedCalculate(ref block);
                    else
                        ProcessedAI(ref block);
                }
                else
                {
                    ProcessedAI(ref block);
                }
            }
            catch (Exception ex)
            {
                // Any exception from either path, including one raised while building a table,
                // ends here as an error result and is not rethrown.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

        /// <summary>
        /// Finds the element, captures its screen area and locates the recognised rectangle under
        /// the element's centre. Grows a row-and-column grid from that rectangle, OCRs each cell
        /// and adds the rows to dataTableResult. When CountClick and Selector2 allow, it clicks the
        /// Selector2 element and repeats.
        /// </summary>
        private void ProcessedCalculate(ref BaseUIBlock block)
        {
            var foreground = FindElementEnum.IsForeground;
            AutomationElement element = null;
            AutomationElement element2 = null;

            // On false the method returns at once, keeping whatever Result the block already
            // holds.
            if (!App.helpers.WaitFindElement(block, foreground, out element)) return;
            if (element == null)
            {
                block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                return;
            }

            var countClick = 0;
            // A null CountClick means 0, which limits the loop to one pass.
            if (block.CountClick != null)
                countClick = block.CountClick.Value;

            // RectWidgetCurrent is the screen area that is captured, and the element's own
            // rectangle is shifted by its origin. With the capture at (100,200) and the element at
            // (150,260,40,20), the offset rectangle is (50,60,40,20) and point is (70,70), in
            // bitmap pixels.
            var RectWidgetCurrent = element.GetLastBoundingRectangle();
            var RectWidgetOffset = element.BoundingRectangle;
            RectWidgetOffset.X -= RectWidgetCurrent.X;
            RectWidgetOffset.Y -= RectWidgetCurrent.Y; // absolute offset
            var point = RectWidgetOffset.Center();

            // The offset rectangle is already computed, but nothing built from it is used when the
            // capture rectangle is empty.
            if (RectWidgetCurrent.IsEmpty)
            {
                block.Result = PSResult.InternalError("It is impossible to define the Bounding Rectangle in the element");
                return;
            }

            // Defaults are Tesseract, scale 1 and "eng,rus"; block overrides pass through the
            // validators, and a scale of 0 or below falls back to 1.
            var module = "Tesseract";
            float scale = 1;
            var languages = "eng,rus";

            module = App.helpers.ValidateOCRModule(block.ReplaceModule, module);
            if (block.ReplaceScale != null)
                scale = block.ReplaceScale.Value;
            if (scale <= 0)
                scale = 1;
            languages = App.helpers.ValidateOCRLanguages(block.ReplaceLanguages, languages);

            using OCRModules.ClassOCRBase OCR = OCRModules.ClassOCRBase.GetOCR(module, null, null, null, scale, null);
            OCR.Timeout = 30; //sec
            OCR.Initialize();
            OCR.SetLanguages(languages);

            DataTable dataTableResult = new DataTable();
            // Both temp paths are reused on every pass; the bitmap file is deleted before each new
            // capture is saved.
            var pathsrc = MainHelpers.Paths.GetTempFile(".bmp");
            var pathstructure = MainHelpers.Paths.GetTempFile(".json");

            SKBitmap bitmapScreenBefore = null;
            SKBitmap bitmapScreen = null;
            // Each pass captures, recognises and merges one screen. The loop ends on a
            // near-identical capture, when the merge returns true, when there are no clicks or no
            // Selector2 element, or when a click throws.
            while (true)
            {
                // Selector2 is looked up again on each pass; when it is empty, element2 stays null
                // and the loop ends after the first merge.
                if (block.Selector2.IsNotEmpty())
                {
                    var block2 = new BaseUIBlock
                    {
                        ProcessID = block.ProcessID,
                        WaitTime = block.WaitTime,
                        Selector = block.Selector2.Copy()
                    };
                    element2 = App.helpers.FindElement(block2);
                }

                File.Delete(pathsrc);
                bitmapScreen?.Dispose();
                bitmapScreen = App.helpers.CaptureScreen(RectWidgetCurrent);
                // Compares with the previous pass's capture; above 97 percent similarity the loop
                // stops before recognition, so that pass adds no rows.
                if (App.helpers.GetSimilarityPercentage(bitmapScreenBefore, bitmapScreen) > 97)
                    break;

                bitmapScreen.Save(pathsrc);
                var result = new List<CaptureCVRect>();

                // step 1 - recognize OpenCV
                App.helpers.recognizeCV(pathsrc, pathstructure, ref result);
                try
                {
                    File.Delete(pathstructure);
                }
                catch
                {
                }

                // step 2 - recognize Tesseract
                App.helpers.recognizeTesseract(pathsrc, ref result);

                // Rect is rebuilt from X, Y, Width and Height because every later step works on
                // Rect.
                foreach (var position in result)
                    position.Rect = (MyRect)new Rectangle(position.X, position.Y, position.Width, position.Height);

                // remove labels inside value
                for (var i = 0; i < result.Count; i++)
                {
                    // A label lying wholly inside a non-label rectangle is dropped. i-- keeps the
                    // loop on the element that slid into slot i; with [L0, V1, L2] and L2 inside
                    // V1, L2 is removed and the loop ends.
                    if (result[i].IsLabel)
                    {
                        var label = result[i];
                        var isOverlapping = false;
                        for (var j = 0; j < result.Count; j++)
                            if (result[j].IsLabel == false && result[j].Rect.Contains(label.Rect))
                            {
                                isOverlapping = true;
                                break;
                            }

                        if (isOverlapping)
                        {
                            result.RemoveAt(i);
                            i--;
                        }
                    }
                }

                // step 3
                CaptureCVRect first = null;
                // The first rectangle in list order that contains the element's centre becomes
                // grid cell (0,0); without one the block fails.
                foreach (var position in result)
                    if (position.Rect.Contains((MyPoint)point))
                    {
                        first = position;
                        break;
                    }

                if (first is null)
                {
                    block.Result = PSResult.InternalError("Computer Vision processing error. The initial block was not found");
                    return;
                }

                // Each item GetItem returns for offset (-1,0) gets the next lower X and each one
                // for (1,0) the next higher X, until GetItem returns null; this builds the
                // starting row.
                List<Coordinate<CaptureCVRect>> arrXY = [];
                int x = 0, y = 0;
                arrXY.Add(new Coordinate<CaptureCVRect>(x, y) { Item = first });

                var tmpx = x;
                var tmp = first;
                while (true)
                {
                    tmpx--;
                    tmp = result.GetItem(tmp, -1, 0);
                    if (tmp is not null)
                        arrXY.Add(new Coordinate<CaptureCVRect>(tmpx, y) { Item = tmp });
                    else
                        break;
                }

                tmpx = x;
                tmp = first;
                while (true)
                {
                    tmpx++;
                    tmp = result.GetItem(tmp, 1, 0);
                    if (tmp is not null)
                        arrXY.Add(new Coordinate<CaptureCVRect>(tmpx, y) { Item = tmp });
                    else
                        break;
                }

                // The array only fixes the count at the size of the starting row. Cells that the
                // vertical walks append land past that count and are not walked again.
                var arrXY2 = arrXY.ToArray();
                for (var i = 0; i < arrXY2.Length; i++)
                {
                    // For each cell of the starting row, items returned for (0,-1) get a lower Y
                    // and items for (0,1) a higher Y, keeping the column's X.
                    var tmpy = arrXY[i].Y;
                    tmp = arrXY[i].Item;
                    while (true)
                    {
                        tmpy--;
                        tmp = result.GetItem(tmp, 0, -1);
                        if (tmp is not null)
                            arrXY.Add(new Coordinate<CaptureCVRect>(arrXY[i].X, tmpy) { Item = tmp });
                        else
                            break;
                    }

                    tmpy = arrXY[i].Y;
                    tmp = arrXY[i].Item;
                    while (true)
                    {
                        tmpy++;
                        tmp = result.GetItem(tmp, 0, 1);
                        if (tmp is not null)
                            arrXY.Add(new Coordinate<CaptureCVRect>(arrXY[i].X, tmpy) { Item = tmp });
                        else
                            break;
                    }
                }

                // The grid is corrected before its bounding box is taken, because the box is built
                // from the corrected rectangles.
                arrXY.CorrectionXY();
                arrXY.CorrectionHeight();
                arrXY.CorrectionCells();

                // Bounding box of all grid rectangles in pixels; cells at (10,20)-(60,40) and
                // (70,20)-(120,90) give the box (10,20,110,70).
                var minvalx = int.MaxValue;
                var minvaly = int.MaxValue;
                var maxvalx = int.MinValue;
                var maxvaly = int.MinValue;
                foreach (var item in arrXY)
                {
                    if (item.Item.Rect.Left < minvalx)
                        minvalx = (int)item.Item.Rect.Left;
                    if (item.Item.Rect.Top < minvaly)
                        minvaly = (int)item.Item.Rect.Top;
                    if (item.Item.Rect.Right > maxvalx)
                        maxvalx = (int)item.Item.Rect.Right;
                    if (item.Item.Rect.Bottom > maxvaly)
                        maxvaly = (int)item.Item.Rect.Bottom;
                }

                var arrCorners = new Rectangle(minvalx, minvaly, maxvalx - minvalx, maxvaly - minvaly);

                var arrCornersMenu = new List<Rectangle>();
                // Rectangles not yet in the grid but lying inside its box become candidates for
                // extra cells.
                foreach (var item in result)
                {
                    if (arrXY.Contains((Rectangle)item.Rect)) continue;
                    if (arrCorners.Contains((Rectangle)item.Rect))
                        arrCornersMenu.Add((Rectangle)item.Rect);
                }

                Dictionary<Rectangle, int> firstCount = [];
                // Counts, for each candidate, the candidates whose X is within 5 px, itself
                // included. With X at 10, 12 and 300 the counts are 2, 2 and 1.
                for (var i = 0; i < arrCornersMenu.Count; i++)
                {
                    var item = arrCornersMenu[i];
                    var row = 0;
                    for (var j = 0; j < arrCornersMenu.Count; j++)
                    {
                        var item2 = arrCornersMenu[j];
                        if (Math.Abs(item.X - item2.X) < 5)
                            row++;
                    }

                    // Identical rectangles share one key, so their counts are added together.
                    if (firstCount.ContainsKey(item))
                        firstCount[item] += row;
                    else
                        firstCount[item] = row;
                }

                // filter by first count
                for (var i = 0; i < firstCount.Count; i++)
                {
                    var el = firstCount.ElementAt(i);
                    if (el.Value == 1)
                        arrCornersMenu.Remove(el.Key);
                }

                // Each remaining candidate goes next to the first grid cell whose top and bottom
                // are both within 5 px of its own. A candidate with no such cell is not added.
                foreach (var item in arrCornersMenu)
                {
                    Coordinate<CaptureCVRect> el = null;
                    foreach (var el2 in arrXY)
                    {
                        if (Math.Abs(el2.Item.Rect.Top - item.Top) < 5 && Math.Abs(el2.Item.Rect.Bottom - item.Bottom) < 5)
                        {
                            el = el2;
                            break;
                        }
                    }

                    if (el != null)
                        arrXY.InsertItem(el, item);
                }

                //remove empty, x < 0
                arrXY.CorrectionEmpty();
                // Run after the insertions so that inserted cells are widened and de-duplicated
                // too.
                arrXY.CorrectionWidth();
                arrXY.CorrectionDouble();

                // The loops below treat these values as exclusive upper bounds.
                var max_x = arrXY.MaxX();
                var max_y = arrXY.MaxY();
                for (y = 0; y < max_y; y++)
                {
                    for (x = 0; x < max_x; x++)
                    {
                        var item = arrXY.GetXY(x, y);
                        if (item == null) continue;

                        // When a cell lines up with the cell returned by GetSimilarY on its left
                        // edge, its width is cut to end 5 px before the next cell in its row. When
                        // they line up on the right edge, it is moved to start 5 px after the
                        // previous cell, and the shift is taken off its width.
                        var left = arrXY.GetSimilarY(x, y, 0);
                        if (left != null)
                        {
                            if (Math.Abs(item.Item.Rect.Left - left.Item.Rect.Left) < 5)
                            {
                                var item7 = arrXY.GetXY(x + 1, y);
                                if (item7 != null)
                                    item.Item.Rect.Width = item7.Item.Rect.Left - 5 - item.Item.Rect.X;
                            }

                            if (Math.Abs(item.Item.Rect.Right - left.Item.Rect.Right) < 5)
                            {
                                var item7 = arrXY.GetXY(x - 1, y);
                                if (item7 != null)
                                {
                                    // With the previous cell's Right at 200 and this cell's X at
                                    // 150, off is 55: X moves to 205 and the width shrinks by 55.
                                    var off = item7.Item.Rect.Right + 5 - item.Item.Rect.X;
                                    item.Item.Rect.X = item7.Item.Rect.Right + 5;
                                    item.Item.Rect.Width -= off;
                                }
                            }
                        }
                    }
                }

                // ocr step 1
                var try_ocr = 3;
                // ParseTsv is tried at most three times: the counter drops 3, 2, 1 and 0, and the
                // third failure ends the block with an error.
                while (OCR.ParseTsv(pathsrc) == false)
                {
                    try_ocr--;
                    if (try_ocr <= 0)
                    {
                        block.Result = PSResult.InternalError("Text recognition error by the current module");
                        return;
                    }
                }
                OCR.Result.TrimItems();
                // Items are trimmed and sorted once per pass, before any cell reads text from
                // them.
                OCR.Result.SortItems(false, false, 2); //Prepare for AI

                // ocr step 2
                foreach (var item in arrXY)
                {
                    // Each cell's text is made from the OCR items inside its adjusted rectangle.
                    var str = OCR.Result.GetItemsInRectangle(new Rectangle(
                        (int)item.Item.Rect.X,
                        (int)item.Item.Rect.Y,
                        (int)item.Item.Rect.Width,
                        (int)item.Item.Rect.Height
                    )).GetString(false);
                    item.Item.Text = str;
                }

                // Empty grid positions still advance col, so cells keep their column positions.
                // For row y=0 with items at x=0 and x=2, columns 0 and 2 get text and column 1
                // stays "".
                DataTable dt = new DataTable();
                max_x = arrXY.MaxX();
                max_y = arrXY.MaxY();

                y = 0;
                int tableRow = 0;
                for (; y < max_y; y++)
                {
                    x = 0;
                    var col = 0;
                    var addrow = false;
                    for (; x < max_x; x++)
                    {
                        var item = arrXY.GetXY(x, y);
                        if (item == null)
                        {
                            col++;
                            continue;
                        }

                        // add Columns
                        while (col >= dt.Columns.Count)
                            dt.Columns.Add($"Column{dt.Columns.Count}");

                        // add Row
                        while (tableRow >= dt.Rows.Count)
                        {
                            // A new row is padded with "" across the current columns. A column
                            // added later holds DBNull in the rows that came before it.
                            var obj = new object[dt.Columns.Count];
                            for (var i = 0; i < obj.Length; i++) obj[i] = "";
                            dt.Rows.Add(obj);
                        }

                        dt.Rows[tableRow].SetField(col, item.Item.Text);
                        addrow = true;
                        col++;
                    }

                    // A grid row with no cells does not use up a table row.
                    if (addrow)
                        tableRow++;
                }

                //remove empty columns
                for (var n = 0; n < dt.Columns.Count; n++)
                {
                    if (dt.IsEmptyColumn(n) == false) break;
                    dt.Columns.RemoveAt(n);
                    break;
                }

                for (var n = dt.Columns.Count - 1; n >= 0; n--)
                {
                    if (dt.IsEmptyColumn(n) == false) break;
                    dt.Columns.RemoveAt(n);
                    break;
                }

                // The merge comes first in the condition, so it runs on every pass before the
                // click conditions are tested.
                if (ClassSystem.MergeDataTables(ref dataTableResult, dt) || countClick == 0 || element2 == null) break;

                // Clicks the Selector2 element CountClick times with one-second pauses; any
                // exception ends the loop and keeps the rows merged so far.
                if (countClick > 0 && element2 != null)
                    try
                    {
                        var rc = element2.GetClickablePoint(ClickOffsetEnum.Center);

                        for (var k = 0; k < countClick; k++)
                        {
                            App.helpers.SimulateClick(rc);
                            Thread.Sleep(1000);
                        }
                    }
                    catch
                    {
                        break;
                    }

                bitmapScreenBefore?.Dispose();
                // The capture is cloned because bitmapScreen is disposed at the start of the next
                // pass.
                bitmapScreenBefore = (SKBitmap)bitmapScreen.Clone();
            }

            bitmapScreenBefore?.Dispose();
            bitmapScreen?.Dispose();

            // This path reports success even when no rows were merged.
            block.Result = PSResult.Success(dataTableResult);
        }

        /// <summary>
        /// Finds the table the same way, but locates it with the labelRect stored in the selector's
        /// CVData and an external detector run on each capture. Only tables with more than one
        /// column that contain the label centre are read. When no rows are merged, the block fails
        /// with the number of tables detected.
        /// </summary>
        private void ProcessedAI(ref BaseUIBlock block)
        {
            var foreground = FindElementEnum.IsForeground;
            var CVData = block.Selector.Process.CVData;
            AutomationElement element = null;
            AutomationElement element2 = null;

            if (!App.helpers.WaitFindElement(block, foreground, out element)) return;

            if (element == null)
            {
                block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                return;
            }

            var countClick = 0;
            if (block.CountClick != null)
                countClick = block.CountClick.Value;

            var RectWidgetCurrent = element.GetLastBoundingRectangle();

            // CVData is Base64 JSON whose labelRect string gives the label rectangle. Its centre
            // is tested against detector tables, so it is taken as bitmap pixels.
            dynamic json = JsonConvert.DeserializeObject<object>(ClassSystem.FromBase64(CVData));
            var rect = ((string)json["labelRect"]).ToRectangle();
            var point = rect.Center();

            var module = "Tesseract";
            float scale = 1;
            var languages = "eng,rus";

            module = App.helpers.ValidateOCRModule(block.ReplaceModule, module);
            if (block.ReplaceScale != null)
                scale = block.ReplaceScale.Value;
            if (scale <= 0)
                scale = 1;
            languages = App.helpers.ValidateOCRLanguages(block.ReplaceLanguages, languages);

            using OCRModules.ClassOCRBase OCR = OCRModules.ClassOCRBase.GetOCR(module, null, null, null, scale, null);
            OCR.Timeout = 30; //sec
            OCR.Initialize();
            OCR.SetLanguages(languages);

            var dataTableResult = new DataTable();
            // Adds up the tables detected over all passes, for the not-found message.
            var resultCount = 0;
            var pathsrc = MainHelpers.Paths.GetTempFile(".bmp");

            SKBitmap bitmapScreenBefore = null;
            SKBitmap bitmapScreen = null;
            while (true)
            {
                if (block.Selector2.IsNotEmpty())
                {
                    var block2 = new BaseUIBlock
                    {
                        ProcessID = block.ProcessID,
                        WaitTime = block.WaitTime,
                        Selector = block.Selector2.Copy()
                    };
                    element2 = App.helpers.FindElement(block2);
                }

                File.Delete(pathsrc);
                bitmapScreen?.Dispose();
                bitmapScreen = App.helpers.CaptureScreen(RectWidgetCurrent);
                if (App.helpers.GetSimilarityPercentage(bitmapScreenBefore, bitmapScreen) > 97)
                {
                    if (MainHelpers.Paths.IsLorrotixTest)
                        App.cLog.WriteProcessLog("CollectDataCV: SimilarityPercentage");
                    break;
                }

                bitmapScreen.Save(pathsrc);

                TableDectObject.Root obj = null;
                try
                {
                    var pathcsv = MainHelpers.Paths.GetTempFile(".json");
                    // The detector gets the quoted bitmap and output paths and runs hidden in its
                    // own folder.
                    var procCV = Process.Start(new ProcessStartInfo
                    {
                        WorkingDirectory = Path.GetDirectoryName(MainHelpers.Paths.FileTableDetectorCV),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        FileName = MainHelpers.Paths.FileTableDetectorCV,
                        Arguments = $" \"{pathsrc}\" \"{pathcsv}\""
                    });
                    // Waits up to 300000 ms, which is five minutes. A timeout or a non-zero exit
                    // code ends the block, and so does any exception from starting the process or
                    // reading the JSON.
                    if (procCV.WaitForExit(300000) && procCV.ExitCode == 0)
                    {
                        obj = JsonConvert.DeserializeObject<TableDectObject.Root>(File.ReadAllText(pathcsv));
                        File.Delete(pathcsv);
                    }
                    else
                    {
                        block.Result = PSResult.InternalError("Table definition error");
                        return;
                    }
                }
                catch
                {
                    block.Result = PSResult.InternalError("Table definition error");
                    return;
                }

                // ocr tables
                var try_ocr = 3;
                while (OCR.ParseTsv(pathsrc) == false)
                {
                    try_ocr--;
                    if (try_ocr <= 0)
                    {
                        block.Result = PSResult.InternalError("Text recognition error by the current module");
                        return;
                    }
                }

                OCR.Result.TrimItems();
                OCR.Result.SortItems(false, false, 2);
                // When the JSON is null, obj is null and the pass counts no tables.
                resultCount += obj?.Tables?.Count ?? 0;
                foreach (var item in obj?.Tables ?? new List<TableDectObject.Table>())
                {
                    if (item.Columns.Count <= 1) continue;
                    if (!item.Rect.Contains(point)) continue;

                    var dt = new DataTable();
                    try
                    {
                        var y = 0;
                        // The column index is the cell's place in its row, and a row with no cells
                        // does not use up a table row. After a 3-cell row, a 2-cell row keeps ""
                        // in its third column from padding.
                        foreach (var row in item.Rows)
                        {
                            var x = 0;
                            var addrow = false;
                            foreach (var cell in row.Cells)
                            {
                                var col = x;

                                // add Columns
                                while (col >= dt.Columns.Count)
                                    dt.Columns.Add($"Column{col}");

                                // add Row
                                while (y >= dt.Rows.Count)
                                {
                                    var obj2 = new object[dt.Columns.Count];
                                    for (var i = 0; i < obj2.Length; i++) obj2[i] = "";
                                    dt.Rows.Add(obj2);
                                }

                                // Cell text comes from the OCR items inside the detector's cell
                                // rectangle.
                                var str = OCR.Result.GetItemsInRectangle(new Rectangle(
                                    cell.X,
                                    cell.Y,
                                    cell.Width,
                                    cell.Height
                                )).GetString(false);

                                dt.Rows[y].SetField(col, str);
                                addrow = true;
                                x++;
                            }

                            if (addrow)
                                y++;
                        }

                        //remove empty columns
                        for (var n = 0; n < dt.Columns.Count; n++)
                        {
                            if (dt.IsEmptyColumn(n) == false) break;
                            dt.Columns.RemoveAt(n);
                            break;
                        }

                        for (var n = dt.Columns.Count - 1; n >= 0; n--)
                        {
                            if (dt.IsEmptyColumn(n) == false) break;
                            dt.Columns.RemoveAt(n);
                            break;
                        }

                        // A true merge leaves only this foreach, so no further tables of this pass
                        // are read, and the click check below still runs.
                        if (ClassSystem.MergeDataTables(ref dataTableResult, dt))
                        {
                            if (MainHelpers.Paths.IsLorrotixTest)
                                App.cLog.WriteProcessLog("CollectDataCV: fullequals");
                            break;
                        }
                    }
                    finally
                    {
                        // The per-table DataTable is disposed after its merge and also when an
                        // exception goes up to Processed.
                        dt.Dispose();
                    }
                }

                // With no clicks or no Selector2 element there is only one pass.
                if (countClick == 0 || element2 == null)
                {
                    break;
                }

                if (countClick > 0 && element2 != null)
                    try
                    {
                        var rc = element2.GetClickablePoint(ClickOffsetEnum.Center);

                        for (var k = 0; k < countClick; k++)
                        {
                            App.helpers.SimulateClick(rc);
                            Thread.Sleep(1000);

                            // With MoveCursor true, the cursor moves 50 px up and left of the
                            // click point after each click, followed by another one-second wait.
                            if (block.MoveCursor.HasValue)
                                if (block.MoveCursor.Value)
                                {
                                    App.helpers.SimulateMove(new Point(rc.X - 50, rc.Y - 50));
                                    Thread.Sleep(1000);
                                }
                        }
                    }
                    catch
                    {
                        break;
                    }

                bitmapScreenBefore?.Dispose();
                bitmapScreenBefore = (SKBitmap)bitmapScreen.Clone();
            }

            bitmapScreenBefore?.Dispose();
            bitmapScreen?.Dispose();

            // Unlike the grid path, an empty result is an error, and the message includes the
            // count of tables detected.
            if (dataTableResult.Rows.Count == 0)
            {
                block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + string.Format(Resources.CVNoTableWasFound, resultCount));
                return;
            }

            block.Result = PSResult.Success(dataTableResult);
        }
    }
