/*
 * Holds the outcome of one OCR run and turns raw engine output into a list of positioned words in
 * Items. One of the Parse methods fills Items from plain text, TSV or one of three JSON shapes. It
 * divides engine coordinates by OCRScale, shifts every box down by the crop offset, and sets
 * Status. On failure it stores the exception message in ErrorValue instead. The remaining methods
 * all work on that shared list: sorting, trimming and filtering reorder or remove items, while the
 * search helpers find phrases, pick items inside an area, or gather neighbours to the left or
 * right of a match. IsUsed flags are read by GetItemsFromValue and cleared by ResetUsedItems.
 */
using Levenshtein;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;

namespace OCRModules
{
    /// <summary>
    /// Items keeps the order in which the parsers add words, and the text builders and index-based
    /// searches depend on that order until SortItems rearranges it.
    /// </summary>
    public class OCRResult
    {
        /// <summary>
        /// Empty after Dispose; the parse methods set it to Success or Error.
        /// </summary>
        public OCRStatus Status;
        public string ErrorValue { get; set; } = "";
        /// <summary>
        /// Percentage of the unscaled image height added to every item's Y by
        /// CorrectImageCropOffset; zero disables the shift.
        /// </summary>
        public int ImageCropStart { get; set; }
        public List<ResultItem> Items = new List<ResultItem>();
        /// <summary>
        /// Engine coordinates are divided by this value, so 2.0 halves them; 0 leaves them
        /// unchanged.
        /// </summary>
        public float OCRScale { get; set; } = 1.0f;
        /// <summary>
        /// CorrectImageCropOffset divides this by OCRScale before use, and the short SortItems
        /// overload passes it on as the page size.
        /// </summary>
        public Size ImageSize { get; set; } = Size.Empty;

        /// <summary>
        /// One recognised word or text chunk, with its box in unscaled image coordinates and, for
        /// TSV and vision JSON, a confidence in whole percent.
        /// </summary>
        public class ResultItem
        {
            public Rectangle Rect { get; set; } = Rectangle.Empty;
            public string Text { get; set; } = "";
            public double Confidence { get; set; }
            /// <summary>
            /// GetItemsFromValue skips items with this flag set; ResetUsedItems clears it on every
            /// item.
            /// </summary>
            public bool IsUsed { get; set; }

            public override string ToString()
            {
                return $"{Text}:({Rect})";
            }

            /// <summary>
            /// Only X changes: with size.Width 500 and X 100 the new X is 400, while width, height
            /// and Y stay as they were.
            /// </summary>
            public void RectInvertWidth(Size size)
            {
                Rect = new Rectangle(size.Width - Rect.X, Rect.Y, Rect.Width, Rect.Height);
            }
            /// <summary>
            /// Only Y changes: with size.Height 800 and Y 300 the new Y is 500, while X and the
            /// size stay as they were.
            /// </summary>
            public void RectInvertHeight(Size size)
            {
                Rect = new Rectangle(Rect.X, size.Height - Rect.Y, Rect.Width, Rect.Height);
            }
            /// <summary>
            /// Confidence 87 gives "87%", a newline, then the text. The plain-text, OCRSpace and
            /// handwriting parsers never set Confidence, so their items show only the text.
            /// </summary>
            public string GetConfText()
            {
                if (Confidence > 0)
                    return $"{Confidence}%{Environment.NewLine}{Text}";
                else
                    return Text;
            }
        }

        /// <summary>
        /// Clears the result so the object can be filled again; OCRScale, ImageSize and
        /// ImageCropStart are kept.
        /// </summary>
        internal void Dispose()
        {
            ErrorValue = "";
            Status = OCRStatus.Empty;
            Items.Clear();
        }

        /// <summary>
        /// The whole string becomes one item with an empty rectangle, and no crop offset is
        /// applied, so geometry-based methods treat it as having no position.
        /// </summary>
        internal bool ParseText(string text)
        {
            try
            {
                Items.Add(new ResultItem { Text = text });
                Status = OCRStatus.Success;
                return true;
            }
            catch (Exception ex)
            {
                ErrorValue = ex.Message;
                Status = OCRStatus.Error;
                return false;
            }
        }
        /// <summary>
        /// Reads tab-separated output with a header row into a DataTable. Each row with non-empty
        /// text becomes one item. A row that throws while being converted, for example because a
        /// named column is missing, is skipped silently by the inner catch. Only a failure of the
        /// table load itself sets Error.
        /// </summary>
        internal bool ParseTsv(string text)
        {
            try
            {
                using (var dt = new DataTable())
                {
                    // The second argument marks the first line as column headers, so rows are read
                    // by column name; all values are trimmed.
                    using (var csv = new CsvReader(new System.IO.StringReader(text), true, '\t', '\x01', '\x01', '\x01', ValueTrimmingOptions.All))
                    {
                        dt.Load(csv);
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            string resultText = row["text"].ToString();
                            // Rows whose trimmed text is empty carry no word and are dropped.
                            if (resultText.Length == 0) continue;
                            // Each coordinate goes through _int, which yields 0 on bad input, and
                            // then through _unscale. Confidence is parsed with either decimal
                            // separator and rounded, so "96,4" becomes 96.
                            var res = new ResultItem
                            {
                                Text = resultText,
                                Rect = new Rectangle(_unscale(_int(row["left"])), _unscale(_int(row["top"])), _unscale(_int(row["width"])), _unscale(_int(row["height"]))),
                                Confidence = Math.Round(_double(row["conf"]))
                            };
                            Items.Add(res);
                        }
                        catch { }
                    }
                   
                    // Runs once after all rows, so every box, including ones from earlier rows, is
                    // shifted by the same offset.
                    CorrectImageCropOffset();

                    Status = OCRStatus.Success;
                    return true;
                }
            }
            catch (Exception ex)
            {
                ErrorValue = ex.Message;
                Status = OCRStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// splitMethod is a comma list where "1" selects line mode and "2" selects gap mode, with
        /// line mode winning when both are present. If "0" is present, insertSymbol is read as a
        /// hex character code; otherwise a space is the separator. For example, "0,2" with
        /// insertSymbol "09" gives a tab separator in gap mode.
        /// </summary>
        internal bool ParseJsonOCRSpace(string json , string splitMethod, int countSymbols, string insertSymbol)
        {
            try
            {
                var splits = splitMethod.Split(',');
                bool useAutoSplitLine = splits.Contains("1");
                bool useAutoSplitQuad = splits.Contains("2");
                insertSymbol = splits.Contains("0") ? GetCharASCII(insertSymbol) : " ";

                // If ParsedResults is missing, the foreach below throws and the catch reports
                // Error with the JSON attached.
                var resultJObj = JsonConvert.DeserializeObject<OCRSpaceResult.RootObject>(json);
                foreach (OCRSpaceResult.ParsedResult item in resultJObj.ParsedResults)
                {
                    if (item.TextOverlay != null && item.TextOverlay.Lines != null)
                    {
                        foreach (OCRSpaceResult.Line line in item.TextOverlay.Lines)
                        {
                            if (line.Words != null)
                            {
                                // Line mode keeps each word's raw text and only appends a newline
                                // after the line's last word.
                                if (useAutoSplitLine)
                                {
                                    foreach (OCRSpaceResult.Word word in line.Words)
                                    {
                                        var rect = GetRectangle(word);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem ret = new ResultItem { Text = word.WordText, Rect = rect };
                                            Items.Add(ret);
                                        }
                                    }
                                    // The newline goes on the last item in Items, which belongs to
                                    // an earlier line when this line produced no boxes.
                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;
                                } else if (useAutoSplitQuad)
                                {
                                    // defWidth holds the character count of the previous word, and
                                    // helpRect holds its box; both start empty, so the first word
                                    // of a line is never given a separator.
                                    var defWidth = 0;
                                    var helpRect = Rectangle.Empty;
                                    foreach (OCRSpaceResult.Word word in line.Words)
                                    {
                                        var rect = GetRectangle(word);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem ret = new ResultItem { Text = word.WordText, Rect = rect };
                                            Items.Add(ret);

                                            if (helpRect.IsEmpty == false)
                                            {
                                                // dd is the size of one character of the previous
                                                // word: its longer side divided by its letters. For
                                                // a previous box of 100x20 holding "hello", dd is
                                                // 20. If the current word starts at x 150 and the
                                                // previous one ends at 140, the gap is 10/20 = 0.5,
                                                // which adds the separator only when countSymbols is
                                                // 0.
                                                var dd = (double)(helpRect.Width > helpRect.Height ? helpRect.Width : helpRect.Height) / defWidth;
                                                // The gap is measured along the reading direction:
                                                // horizontally when the current word is wider than
                                                // tall, otherwise vertically from the previous bottom
                                                // to the current top. The result is in character
                                                // widths and is compared with countSymbols.
                                                var leftspaceHorV = (double)(rect.Width > rect.Height? rect.Left - helpRect.Right : rect.Top - helpRect.Bottom) / dd;

                                                // The separator is appended to the previous word, so
                                                // it lands in the gap that was just measured.
                                                if (leftspaceHorV > countSymbols)
                                                    Items[Items.Count - 2].Text += insertSymbol;
                                            }

                                            helpRect = rect;
                                            // defWidth takes the length of the current word.
                                            // If a word has empty text, defWidth
                                            // becomes 0 and the next dd is infinite, which makes
                                            // the gap 0 and suppresses the separator.
                                            defWidth = ret.Text.Length;
                                        }
                                    }
                                    
                                    // Gap mode adds no separator after the last word of a line,
                                    // only the newline.
                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;
                                        
                                }
                                else
                                {
                                    // Default mode appends the separator to every word, so a line
                                    // ends with the separator followed by the newline.
                                    foreach (OCRSpaceResult.Word word in line.Words)
                                    {
                                        var rect = GetRectangle(word);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem ret = new ResultItem { Text = word.WordText + insertSymbol, Rect = rect };
                                            Items.Add(ret);

                                            
                                        }
                                    }
                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;
                                }
                            }
                        }

                        // In line mode, a parsed result with more than one line gets the separator
                        // after its final newline, so it sits apart from the next result's text.
                        if (useAutoSplitLine && Items.Count > 0 && item.TextOverlay.Lines.Count > 1) 
                            Items[Items.Count - 1].Text += insertSymbol;
                    }
                } 

                // Applied once after all parsed results, so every box from every result is shifted
                // together.
                CorrectImageCropOffset();
                
                Status = OCRStatus.Success;
                return true;
            }
            catch (Exception ex)
            {
                // The whole JSON is appended to the message so the failing response can be seen in
                // ErrorValue.
                ErrorValue = ex.Message + " : " + json;
                Status = OCRStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Each of Left, Top, Width and Height is cast to int and divided by OCRScale. With a scale
        /// of 2, a word at 300,80 sized 120x40 becomes 150,40 sized 60x20.
        /// </summary>
        private Rectangle GetRectangle(OCRSpaceResult.Word word)
        {
            return new Rectangle(_unscale((int)word.Left), _unscale((int)word.Top), _unscale((int)word.Width), _unscale((int)word.Height));
        }

        /// <summary>
        /// Walks results, inner results, textDetection pages, blocks, lines and words, skipping any
        /// null level below the root. The splitting modes work as in ParseJsonOCRSpace. Confidence
        /// arrives as a fraction and is stored as a rounded percentage, so 0.937 becomes 94.
        /// </summary>
        internal bool ParseJsonYandex(string json ,string splitMethod, int countSymbols, string insertSymbol)
        {
            try
            {
                var splits = splitMethod.Split(',');
                bool useAutoSplitLine = splits.Contains("1");
                bool useAutoSplitQuad = splits.Contains("2");
                insertSymbol = splits.Contains("0") ? GetCharASCII(insertSymbol) : " ";

                // A null top-level results list makes the foreach throw, which is reported as
                // Error.
                var rootObj = JsonConvert.DeserializeObject<JsonYandexVision.RootObject>(json);

                foreach (var item in rootObj.results)
                {
                    if (item.results != null)
                    {
                        foreach (var item2 in item.results)
                        {
                            if (item2.textDetection != null && item2.textDetection.pages != null)
                            {
                                foreach (var page in item2.textDetection.pages)
                                {
                                    if (page.blocks != null)
                                    {
                                        foreach (var block in page.blocks)
                                        {
                                            if (block.lines != null)
                                            {
                                                foreach (var line in block.lines)
                                                {
                                                    if (line.words != null)
                                                    {
                                                        if (useAutoSplitLine)
                                                        {
                                                            foreach (var word in line.words)
                                                            {
                                                                // A box whose vertices fail to parse comes back
                                                                // empty, and the word is dropped.
                                                                var rect = GetRectangle(word.boundingBox);
                                                                if (rect.IsEmpty == false)
                                                                {
                                                                    ResultItem res = new ResultItem { Text = word.text, Rect = rect, Confidence = Math.Round(word.confidence * 100) };
                                                                    Items.Add(res);
                                                                }
                                                            }
                                                            if (Items.Count > 0)
                                                                Items[Items.Count - 1].Text += Environment.NewLine;
                                                        }
                                                        else if (useAutoSplitQuad)
                                                        {
                                                            // Same gap test as in the OCRSpace parser: the gap
                                                            // is measured in character sizes of the previous
                                                            // word and compared with countSymbols.
                                                            var defWidth = 0;
                                                            var helpRect = Rectangle.Empty;
                                                            foreach (var word in line.words)
                                                            {
                                                                var rect = GetRectangle(word.boundingBox);
                                                                if (rect.IsEmpty == false)
                                                                {
                                                                    ResultItem res = new ResultItem { Text = word.text, Rect = rect ,Confidence = Math.Round(word.confidence * 100) };
                                                                    Items.Add(res);

                                                                    if (helpRect.IsEmpty == false)
                                                                    {
                                                                        var dd = (double)(helpRect.Width > helpRect.Height ? helpRect.Width : helpRect.Height) / defWidth;
                                                                        var leftspaceHorV = (double)(rect.Width > rect.Height ? rect.Left - helpRect.Right : rect.Top - helpRect.Bottom) / dd;

                                                                        if (leftspaceHorV > countSymbols)
                                                                            Items[Items.Count - 2].Text += insertSymbol;
                                                                    }

                                                                    helpRect = rect;
                                                                    defWidth = res.Text.Length;
                                                                }
                                                            }

                                                            if (Items.Count > 0)
                                                                Items[Items.Count - 1].Text += Environment.NewLine;

                                                        }
                                                        else
                                                        {
                                                            foreach (var word in line.words)
                                                            {
                                                                var rect = GetRectangle(word.boundingBox);
                                                                if (rect.IsEmpty == false)
                                                                {
                                                                    // Default mode appends the separator to every word,
                                                                    // as in the other parsers.
                                                                    ResultItem res = new ResultItem { Text = word.text + insertSymbol, Rect = rect, Confidence = Math.Round(word.confidence * 100) };
                                                                    Items.Add(res);


                                                                }
                                                            }
                                                            if (Items.Count > 0)
                                                                Items[Items.Count - 1].Text += Environment.NewLine;
                                                        }
                                                    }
                                                }

                                                // Applied per block here, so in line mode each block
                                                // with several lines ends with the separator after
                                                // its last newline.
                                                if (useAutoSplitLine && Items.Count > 0 && block.lines.Count > 1)
                                                    Items[Items.Count - 1].Text += insertSymbol;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                 
                CorrectImageCropOffset();
                
                Status = OCRStatus.Success;
                return true;
            }
            catch (Exception ex)
            {
                ErrorValue = ex.Message + " : " + json;
                Status = OCRStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Reads the single result.textAnnotation.blocks path. A missing object anywhere on that
        /// path throws and is reported as Error, while null lines or words are skipped. No
        /// confidence is stored for these items.
        /// </summary>
        internal bool ParseYandexHandwriting(string json , string splitMethod, int countSymbols, string insertSymbol)
        {
            try
            {
                var splits = splitMethod.Split(',');
                bool useAutoSplitLine = splits.Contains("1");
                bool useAutoSplitQuad = splits.Contains("2");
                insertSymbol = splits.Contains("0") ? GetCharASCII(insertSymbol) : " ";

                var rootObj = JsonConvert.DeserializeObject<YandexHandwriting.RootObject>(json);

                // Blocks are processed in response order, and their items are appended to whatever
                // Items already holds.
                foreach (var item in rootObj.result.textAnnotation.blocks)
                {
                    if (item.lines != null)
                    {
                        foreach (var line in item.lines)
                        {
                            if (line.words != null)
                            {
                                if (useAutoSplitLine)
                                {
                                    foreach (var word in line.words)
                                    {
                                        var rect = GetRectangle(word.boundingBox);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem res = new ResultItem { Text = word.text, Rect = rect };
                                            Items.Add(res);
                                        }
                                    }
                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;
                                }
                                else if (useAutoSplitQuad)
                                {
                                    var defWidth = 0;
                                    var helpRect = Rectangle.Empty;
                                    foreach (var word in line.words)
                                    {
                                        var rect = GetRectangle(word.boundingBox);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem res = new ResultItem { Text = word.text, Rect = rect };
                                            Items.Add(res);

                                            if (helpRect.IsEmpty == false)
                                            {
                                                var dd = (double)(helpRect.Width > helpRect.Height ? helpRect.Width : helpRect.Height) / defWidth;
                                                var leftspaceHorV = (double)(rect.Width > rect.Height ? rect.Left - helpRect.Right : rect.Top - helpRect.Bottom) / dd;

                                                if (leftspaceHorV > countSymbols)
                                                    Items[Items.Count - 2].Text += insertSymbol;
                                            }

                                            helpRect = rect;
                                            defWidth = res.Text.Length;
                                        }
                                    }

                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;

                                }
                                else
                                {
                                    foreach (var word in line.words)
                                    {
                                        var rect = GetRectangle(word.boundingBox);
                                        if (rect.IsEmpty == false)
                                        {
                                            ResultItem res = new ResultItem { Text = word.text + insertSymbol, Rect = rect };
                                            Items.Add(res);
                                        }
                                    }
                                    if (Items.Count > 0)
                                        Items[Items.Count - 1].Text += Environment.NewLine;
                                }
                            }
                        }

                        // Per block, as in the vision parser: in line mode a multi-line block ends
                        // with the separator after its last newline.
                        if (useAutoSplitLine && Items.Count > 0 && item.lines.Count > 1)
                            Items[Items.Count - 1].Text += insertSymbol;
                    }
                }
                
                // Applied once after all blocks are parsed.
                CorrectImageCropOffset();

                Status = OCRStatus.Success;
                return true;
            }
            catch (Exception ex)
            {
                ErrorValue = ex.Message + " : " + json;
                Status = OCRStatus.Error;
                return false;
            }
        }

        /// <summary>
        /// Parses each vertex's string coordinates and takes the box spanning the smallest and
        /// largest X and Y. Vertices (10,20), (110,20), (110,50) and (10,50) give 10,20 sized
        /// 100x30 before unscaling. A parse error or null vertex list returns Rectangle.Empty,
        /// which the callers treat as "skip this word".
        /// </summary>
        private Rectangle GetRectangle(YandexHandwriting.BoundingBox boundingBox)
        {
            try
            {
                List<Point> ps1 = new List<Point>();
                foreach (var v in boundingBox.vertices)
                    ps1.Add(new Point(int.Parse(v.x), int.Parse(v.y)));
                var lt1 = GetLeftTopPoint(ps1.ToArray());
                var rb1 = GetRightBottomPoint(ps1.ToArray());
                return new Rectangle(_unscale(lt1.X), _unscale(lt1.Y), _unscale(rb1.X - lt1.X), _unscale(rb1.Y - lt1.Y));
            }
            catch
            {
                return Rectangle.Empty;
            }
        }
        /// <summary>
        /// The offset comes from the unscaled image height. With an ImageSize height of 2000, an
        /// OCRScale of 2 and a crop of 40, the height becomes 1000 and 400 is added to every item's
        /// Y.
        /// </summary>
        private void CorrectImageCropOffset()
        {
            // Corrección de Offset de la parte baja de la imagen si hubo recorte
            try
            {
                if (ImageCropStart == 0) return ;
                Size imageSize = _unscale(ImageSize);
                int subOffset = (int)(imageSize.Height * ImageCropStart / 100.0);
                foreach (var r in Items)
                {
                    r.Rect = new Rectangle( r.Rect.X, r.Rect.Y + subOffset, r.Rect.Width, r.Rect.Height);
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the string as hexadecimal and returns that UTF-16 character, so "2C" gives a
        /// comma. Non-hex text or a value above 0xFFFF throws, which the calling parse method turns
        /// into Error.
        /// </summary>
        private string GetCharASCII(string insertSymbol)
        {
            return Convert.ToChar(Convert.ToUInt32(insertSymbol, 16)).ToString();
        }

        /// <summary>
        /// Works like the handwriting overload, but on vision vertices: an integer bounding box of
        /// all vertices, unscaled, or empty when anything fails.
        /// </summary>
        private Rectangle GetRectangle(JsonYandexVision.BoundingBox3 boundingBox)
        {
            try
            {
                List<Point> ps1 = new List<Point>();
                foreach (var v in boundingBox.vertices)
                    ps1.Add(new Point(int.Parse(v.x), int.Parse(v.y)));
                var lt1 = GetLeftTopPoint(ps1.ToArray());
                var rb1 = GetRightBottomPoint(ps1.ToArray());
                return new Rectangle(_unscale(lt1.X), _unscale(lt1.Y), _unscale(rb1.X - lt1.X), _unscale(rb1.Y - lt1.Y));
            }
            catch
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// X and Y are minimised independently, so the result need not be one of the input points.
        /// An empty array returns int.MaxValue for both coordinates.
        /// </summary>
        private Point GetLeftTopPoint(Point[] points)
        {
            Point lt = new Point( int.MaxValue , int.MaxValue);
            for (int i = 0; i < points.Length; i++)
            {
                if (lt.X >= points[i].X) lt.X = points[i].X;
                if (lt.Y >= points[i].Y) lt.Y = points[i].Y;
            }
            return lt;
        }
        /// <summary>
        /// Starts at 0,0, so negative coordinates never become the maximum and an empty array
        /// returns 0,0.
        /// </summary>
        private Point GetRightBottomPoint(Point[] points)
        {
            Point lt = Point.Empty;
            for (int i = 0; i < points.Length; i++)
            {
                if (lt.X <= points[i].X) lt.X = points[i].X;
                if (lt.Y <= points[i].Y) lt.Y = points[i].Y;
            }
            return lt;
        }
        /// <summary>
        /// Compares as floats and stores truncated ints; otherwise it works the same as the integer
        /// overload.
        /// </summary>
        private Point GetLeftTopPoint(PointF[] points)
        {
            Point lt = new Point(int.MaxValue, int.MaxValue);
            for (int i = 0; i < points.Length; i++)
            {
                if (lt.X >= points[i].X) lt.X = (int)points[i].X;
                if (lt.Y >= points[i].Y) lt.Y = (int)points[i].Y;
            }
            return lt;
        }
        private Point GetRightBottomPoint(PointF[] points)
        {
            Point lt = Point.Empty;
            for (int i = 0; i < points.Length; i++)
            {
                if (lt.X <= points[i].X) lt.X = (int)points[i].X;
                if (lt.Y <= points[i].Y) lt.Y = (int)points[i].Y;
            }
            return lt;
        }


        /// <summary>
        /// Float division followed by truncation, so 301 at a scale of 2 gives 150; a scale of 0
        /// returns the value unchanged.
        /// </summary>
        private int _unscale(int v) {
            if (OCRScale == 0) return v;
            try { return (int)(v / OCRScale); } catch { return v; }
        }
        /// <summary>
        /// Divides width and height separately, with the same truncation and zero rule as the
        /// integer overload.
        /// </summary>
        private Size _unscale(Size v)
        {
            if (OCRScale == 0) return v;
            try { return new Size((int)(v.Width / OCRScale), (int)(v.Height / OCRScale)); } catch { return v; }
        }
        /// <summary>
        /// Any value that is not a plain integer string, such as "12.5", an empty string or null,
        /// gives 0.
        /// </summary>
        private int _int(object v)
        {
            try { return int.Parse(v.ToString()); } catch { return 0; }
        }
        /// <summary>
        /// Commas become dots before invariant parsing, so "96,4" reads as 96.4. A value with both
        /// separators, such as "1,234.5", becomes "1.234.5", fails, and gives 0, as does null.
        /// </summary>
        private double _double(object v)
        {
            double val = 0;
            if (!Double.TryParse($"{v}".Replace(',', '.'), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture , out val)) return 0;
            return val;
        }

        /// <summary>
        /// Joins item texts with single spaces in list order, ignoring positions; separators and
        /// newlines added by the parsers stay inside the texts.
        /// </summary>
        public override string ToString()
        {
            StringBuilder res = new StringBuilder();
            foreach (var r in Items)
            {
                if(res.Length > 0) res.Append(" ");
                res.Append(r.Text);
            }
            return res.ToString();
        }
        /// <summary>
        /// Lower-cases the query and splits it on single spaces. For each start index it compares
        /// the following items one by one with the query words using LD.Contains at the given
        /// percent, and counts down end for each hit. A start where every word matched counts as
        /// one occurrence; the occurence-th one returns the box covering those items. Starts
        /// advance by one, so runs can overlap. A percent of 0 means 100, an occurence of 0 or
        /// below never reaches zero, and any exception gives an empty rectangle.
        /// </summary>
        public Rectangle FindText(string findtext , int occurence , int percent)
        {
            ClassLevenshteinDistance LD = new ClassLevenshteinDistance();
            try
            {
                if (percent == 0) percent = 100;
                var splits = findtext.ToLower().Trim().Split(' ');
                for (int i = 0; i < Items.Count; i++)
                {
                    var end = splits.Length;
                    for (int j = 0; j < splits.Length; j++)
                    {
                        // Near the end of Items the remaining query words have nothing to match,
                        // so end stays above zero and that start cannot count.
                        if (i + j >= Items.Count) break;
						if (LD.Contains(Items[i + j].Text.ToLower(), splits[j] , percent)) end--;
                    }
                    if (end == 0)
                    {
                        occurence--;
                        if (occurence == 0)
                        {
                            return GetRectangle(i, splits.Length);
                        }
                    }
                }
            }
            catch { }
            return Rectangle.Empty;
        }
        /// <summary>
        /// Returns the smallest rectangle enclosing items index through index+length-1. Boxes
        /// (10,10,50,20) and (70,12,40,20) give (10,10,100,22). An index run past the end of Items
        /// throws.
        /// </summary>
        public Rectangle GetRectangle(int index, int length)
        {
            Point lt = new Point(int.MaxValue, int.MaxValue);
            Point rb = Point.Empty;
            for (int i = 0; i < length; i++)
            {
                if (lt.X >= Items[index + i].Rect.Left) lt.X = Items[index + i].Rect.Left;
                if (lt.Y >= Items[index + i].Rect.Top) lt.Y = Items[index + i].Rect.Top;
                if (rb.X <= Items[index + i].Rect.Right) rb.X = Items[index + i].Rect.Right;
                if (rb.Y <= Items[index + i].Rect.Bottom) rb.Y = Items[index + i].Rect.Bottom;
            }
            return new Rectangle(lt.X, lt.Y, rb.X - lt.X, rb.Y - lt.Y);
        }
        /// <summary>
        /// An item belongs to the polygon when the ClassSystem.Center point of its box does; an
        /// exception returns the items gathered so far.
        /// </summary>
        public ResultItem[] GetItemsInPolygon(Polygon polygon)
        {
            List<ResultItem> res = new List<ResultItem>();
            try
            {
                foreach (var r in Items)
                {
                    if (polygon.Contains(ClassSystem.Center(r.Rect))) res.Add(r);
                }
            }
            catch { }
            return res.ToArray();
        }
        /// <summary>
        /// Uses the centre point like the polygon version. Rectangle.Contains excludes the right
        /// and bottom edges, so a centre lying exactly on them is left out.
        /// </summary>
        public ResultItem[] GetItemsInRectangle(Rectangle rect)
        {
            List<ResultItem> res = new List<ResultItem>();
            try
            {
                foreach (var r in Items)
                {
                    if (rect.Contains(ClassSystem.Center(r.Rect))) res.Add(r);
                }
            }
            catch { }
            return res.ToArray();
        }

        /// <summary>
        /// Puts a newline where an item starts below the previous item's bottom. Where an item
        /// stays on the same line but its horizontal gap exceeds the previous item's height, it
        /// puts three tabs instead. A space then precedes every item after the first. For "Name" at
        /// (0,0,40,10) and "Bob" at (60,0,30,10), the gap of 20 exceeds 10, giving "Name", three
        /// tabs, a space, then "Bob".
        /// </summary>
        public string GetFormattedFullText()
        {
            Rectangle prevLoc = Rectangle.Empty;
            StringBuilder res = new StringBuilder();
            foreach (var r in Items)
            {
                if (prevLoc.IsEmpty == false)
                {
                    if (r.Rect.Top > prevLoc.Bottom) res.Append(Environment.NewLine);
                    else if (r.Rect.Left - prevLoc.Right > prevLoc.Height) res.Append("\t\t\t");
                }
                prevLoc = r.Rect;
                if (res.Length > 0) res.Append(" ");
                res.Append($"{r.Text}");
            }
            var fullText = res.ToString().Trim();
            var split = new List<string>();
            // Splits on each newline character separately, so newlines the parsers put inside item
            // texts also start new lines, and the empty pieces between CR and LF are dropped.
            split.AddRange(fullText.Split(Environment.NewLine.ToCharArray() , StringSplitOptions.RemoveEmptyEntries));
            // Lines that hold only whitespace are removed, so the result has no blank lines.
            split = split.Where(x => x.Trim().Length > 0).ToList();
            split = split.Select(x => x.Trim()).ToList();
            return string.Join(Environment.NewLine, split.ToArray());
        }

        /// <summary>
        /// Builds the text exactly as GetFormattedFullText does but splits only on the full newline
        /// sequence and keeps empty pieces. Blank lines therefore survive, trimmed to nothing.
        /// </summary>
        public string GetFullText()
        {
            Rectangle prevLoc = Rectangle.Empty;
            StringBuilder res = new StringBuilder();
            foreach (var r in Items)
            {
                if (prevLoc.IsEmpty == false)
                {
                    if (r.Rect.Top > prevLoc.Bottom) res.Append(Environment.NewLine);
                    else if (r.Rect.Left - prevLoc.Right > prevLoc.Height) res.Append("\t\t\t");
                }
                prevLoc = r.Rect;
                if (res.Length > 0) res.Append(" ");
                res.Append($"{r.Text}");
            }
            var fullText = res.ToString().Trim();
            var split = new List<string>();
            split.AddRange(fullText.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
            split = split.Select(x => x.Trim()).ToList();
            return string.Join(Environment.NewLine, split.ToArray());
        }
        
        /// <summary>
        /// Searches for the first start index where consecutive unused items match the value's
        /// words in order, comparing both sides after ClassSystem.GetString. The match must also
        /// pass the vertical test below. If no start succeeds, the returned array holds whatever
        /// the last start index collected, which may be a partial run or nothing. An empty or
        /// all-space value returns an empty array.
        /// </summary>
        internal ResultItem[] GetItemsFromValue(string value)
        {
            List<ResultItem> res = new List<ResultItem>();
            try
            {
                var csplits = value.ToLower().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (csplits.Length == 0)
                    return res.ToArray();

                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i].IsUsed)
                        continue;

                    // Each start index begins with a fresh list, so only the run for the current
                    // start is kept.
                    res.Clear();
                    var end = csplits.Length;
                    for (int j = 0; j < csplits.Length; j++)
                    {
                        if (i + j >= Items.Count) break;
                        // A used item inside a run is skipped without being counted, so end stays
                        // above zero and that start fails.
                        if (Items[i + j].IsUsed) continue;

                        var t1 = ClassSystem.GetString(Items[i + j].Text);
                        var t2 = ClassSystem.GetString(csplits[j]);
                        if(t1 == t2)
                        {
                            res.Add(Items[i + j]);
                            end--;
                        }
                        else
                        {
                            break;
                        }
                    }
                    
                    if (end == 0)
                    {
                        // Проверка по вертикали
                        bool error = false;
                        // Each word must not start below the previous word's bottom. A phrase that
                        // wraps onto the next line is rejected, and the search moves on to the
                        // next start index.
                        for(int k = 1; k < res.Count; k++)
                        {
                            if(res[k].Rect.Top > res[k - 1].Rect.Bottom)
                            {
                                error = true;
                                break;
                            }
                        }
                        if (!error)
                            return res.ToArray();
                    }
                }
            }
            catch { }
            return res.ToArray();
        }
        
        /// <summary>
        /// Collects the chain of items just left of the given items. The search band has their top
        /// and height and runs from x 0 to their left edge minus one height. For a box with left
        /// 300 and height 20, the band covers x 0 to 280. An item is a candidate when its centre
        /// lies in the band.
        /// </summary>
        internal ResultItem[] GetItemsLeftRelative(ResultItem[] thisitems , Size pageSize)
        {
            List<ResultItem> res = new List<ResultItem>();
            try
            {
                var rect = thisitems.GetRect();
                int offset = rect.Height;
                Rectangle LR = new Rectangle(0 , (rect.Top), rect.Left - offset, rect.Height);
                List<ResultItem> temp = new List<ResultItem>();
                foreach(var xr in Items)
                {
                    if (LR.Contains(ClassSystem.Center(xr.Rect))) temp.Add(xr);
                }
                // Swaps the first out-of-order pair and restarts from index 0, since i = -1
                // becomes 0 after the increment; the list ends sorted by ascending X.
                for (int i = 0; i < temp.Count; i++)
                {
                    if (i + 1 >= temp.Count) break;
                    if (temp[i].Rect.X > temp[i + 1].Rect.X)
                    {
                        temp.Reverse(i, 2);
                        i = -1;
                    }
                }
                if (temp.Count == 0) return res.ToArray();
                var prev = Rectangle.Empty;
                // Walks leftwards from the candidate nearest to the anchor and stops at the first
                // gap of at least one anchor height. Inserting at the front keeps the result in
                // left-to-right order.
                for (int i = temp.Count - 1; i >= 0; i--)
                {
                    if (prev.IsEmpty == false)
                    {
                        if (prev.Left - temp[i].Rect.Right >= offset) break;
                    }
                    prev = temp[i].Rect;
                    res.Insert(0, temp[i]);

                }
            }
            catch { }
            return res.ToArray();
        }
        
        /// <summary>
        /// Mirror of GetItemsLeftRelative: the band starts one anchor height right of the given
        /// items and extends to pageSize.Width.
        /// </summary>
        internal ResultItem[] GetItemsRightRelative(ResultItem[] thisitems, Size pageSize)
        {
            List<ResultItem> res = new List<ResultItem>();
            try
            {
                var rect = thisitems.GetRect();
                int offset = rect.Height;
                Rectangle LR = new Rectangle(rect.Right + offset, (rect.Top), pageSize.Width - (rect.Right + offset), rect.Height);
                List<ResultItem> temp = new List<ResultItem>();
                foreach (var xr in Items)
                {
                    if (LR.Contains(ClassSystem.Center(xr.Rect))) temp.Add(xr);
                }
                // Same swap-and-restart ordering by X as in the left-hand version.
                for (int i = 0; i < temp.Count; i++)
                {
                    if (i + 1 >= temp.Count) break;
                    if (temp[i].Rect.X > temp[i + 1].Rect.X)
                    {
                        temp.Reverse(i, 2);
                        i = -1;
                    }
                }
                if (temp.Count == 0) return res.ToArray();
                var prev = Rectangle.Empty;
                // Walks rightwards from the candidate nearest to the anchor and stops at the first
                // gap of at least one anchor height.
                for (int i = 0; i < temp.Count; i++)
                {
                    if (prev.IsEmpty == false)
                    {
                        if (temp[i].Rect.Left - prev.Right >= offset) break;
                    }
                    prev = temp[i].Rect;
                    res.Add(temp[i]);
                }
            }
            catch { }
            return res.ToArray();
        }
        internal void ResetUsedItems()
        {
            foreach (var r in Items) r.IsUsed = false;
        }

        /// <summary>
        /// Grows a horizontal window around mainitem, widened by its height on each side. Each
        /// other item that overlaps mainitem vertically, has a normalised text of 3 or more
        /// characters and touches the window is taken, and the window grows by that item's own
        /// padded box. With isLeft true, items are appended after mainitem; with false, they are
        /// inserted before it. It is a single pass in list order, so an item only reached after
        /// later growth is not picked. A main box of (100,50,60,20) starts the window at
        /// (80,50,100,20).
        /// </summary>
        internal ResultItem[] GetRelatedItems(ResultItem mainitem, bool isLeft)
        {
            List<ResultItem> res = new List<ResultItem>();
            Rectangle h = new Rectangle(mainitem.Rect.Left - mainitem.Rect.Height, mainitem.Rect.Top, mainitem.Rect.Width + mainitem.Rect.Height * 2, mainitem.Rect.Height);
            res.Add(mainitem);
            foreach (var item in Items)
            {
                if ((object)item == (object)mainitem) continue;
                if (ClassSystem.GetString(item.Text).Length < 3) continue;
                // These two tests, with inclusive edges, keep only items that share some vertical
                // span with mainitem.
                if (item.Rect.Top > mainitem.Rect.Bottom) continue;
                if (item.Rect.Bottom < mainitem.Rect.Top) continue;

                if (h.IntersectsWith(item.Rect))
                {
                    h = Rectangle.Union(new Rectangle(item.Rect.Left - item.Rect.Height, item.Rect.Top, item.Rect.Width + item.Rect.Height * 2, item.Rect.Height), h);
                    if (isLeft)
                        res.Add(item);
					else
						res.Insert(0, item);
				}
            }
            return res.ToArray();
        }
        /// <summary>
        /// Uses the stored ImageSize as the page size.
        /// </summary>
        public void SortItems(bool gluingBlocks, bool splitBlocks, int diff = 1)
        {
            SortItems(ImageSize, gluingBlocks, splitBlocks, diff);
        }
        /// <summary>
        /// Builds blocks of items. Each item joins the most recently created RectItems that accepts
        /// it through Contains; otherwise it starts a new block. Blocks are then ordered by Top
        /// with the swap-and-restart loop, sorted inside by SortX, optionally glued or split, and
        /// Items is rebuilt from them in block order. Any exception is swallowed.
        /// </summary>
        public void SortItems(Size imageSize , bool gluingBlocks = false, bool splitBlocks = false, int diff = 1)
        {
            try
            {
                if (Items.Count == 0)
                    return;

                List<RectItems> splitBlocksList = new List<RectItems>();
                foreach (var r in Items)
                {
                    bool newItem = true;
                    // Searching from the last block backwards means the newest block that accepts
                    // the item wins.
                    for (int i = splitBlocksList.Count - 1; i >= 0; i--)
                    {
                        if (splitBlocksList[i].Contains(r))
                        {
                            newItem = false;
                            break;
                        }
                    }
                    if (newItem) splitBlocksList.Add(new RectItems(r, imageSize));
                }

                for (int i = 0; i < splitBlocksList.Count; i++)
                {
                    if (i + 1 >= splitBlocksList.Count) break;
                    if (splitBlocksList[i].Rect.Top > splitBlocksList[i + 1].Rect.Top)
                    {
                        splitBlocksList.Reverse(i, 2);
                        i = -1;
                    }
                }

                foreach (var e in splitBlocksList) e.SortX();
                if (gluingBlocks) foreach (var e in splitBlocksList) e.GluingBlocks(diff);
                if (splitBlocks) foreach (var e in splitBlocksList) e.SplitBlocks();

                // From here on Items is in block order, which is the order FindText,
                // GetItemsFromValue and the text builders walk.
                Items.Clear();
                foreach (var e in splitBlocksList) Items.AddRange(e.Items);
            }
            catch { }
        }
        /// <summary>
        /// Also strips the newlines and trailing separators the parsers append, which changes how
        /// GetFullText and CheckText see each item.
        /// </summary>
        public void TrimItems()
        {
            for (int i = 0; i < Items.Count; i++)
                Items[i].Text = Items[i].Text.Trim();
        }
        /// <summary>
        /// removeSize is either "W,H", "W;H" or a single value used for both limits. Items wider
        /// than W or taller than H are removed, and a limit of 0 or below turns that check off.
        /// With "200;50", a 250x30 box and a 150x60 box are removed while a 150x40 box stays.
        /// </summary>
        public void RemoveItems(string removeSize)
        {
            try
            {
                removeSize = removeSize ?? "";
                if (string.IsNullOrEmpty(removeSize)) return;
                var splits = removeSize.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (splits.Length == 0) return;
                int width = 0;
                int height = 0;
                if (splits.Length == 1)
                {
                    width = ClassSystem.ToInt32(splits[0]);
                    height = ClassSystem.ToInt32(splits[0]);
                }
                else
                {
                    width = ClassSystem.ToInt32(splits[0]);
                    height = ClassSystem.ToInt32(splits[1]);
                }

                for (int i = 0; i < Items.Count; i++)
                {
                    var rect = Items[i].Rect;
                    if (width > 0 && rect.Width > width)
                    {
                        // Stepping i back makes the item that shifted into this index get checked
                        // too.
                        Items.RemoveAt(i);
                        i--;
                    }
                    else if (height > 0 && rect.Height > height)
                    {
                        Items.RemoveAt(i);
                        i--;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// When two items have identical text and both their X and Y differ by less than 3, the
        /// earlier one is removed and the later one kept. For example, "Total" at (100,50) and
        /// again at (102,51) leaves only the second. After a removal, i is stepped back so the
        /// shifted-in item is also compared.
        /// </summary>
        internal void RemoveDoubleItems()
        {
            try {
                for (int i = 0; i < Items.Count; i++)
                {
                    var item1 = Items[i];
                    for (int j = i + 1; j < Items.Count; j++)
                    {
                        var item2 = Items[j];
                        if (item1.Text == item2.Text)
                        {
                            if (IsDelta(item1.Rect.X, item2.Rect.X))
                            {
                                if (IsDelta(item1.Rect.Y, item2.Rect.Y))
                                {
                                    Items.RemoveAt(i);
                                    i--;
                                    break;
                                }
                            }
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// The test is strict: a difference of 2 counts as the same position, but 3 does not.
        /// </summary>
        private bool IsDelta(double v1, double v2)
        {
            return Math.Abs(v1 - v2) < 3;
        }

        /// <summary>
        /// Removes items where characters that are neither letters nor digits make up at least half
        /// the length, using integer division. "a-b!" (2 of 4) is removed, while "ab-c" (1 of 4)
        /// stays. Spaces and newlines count too, so "on" plus a CR LF is removed while the trimmed
        /// "on" stays. An empty text meets 0 &gt;= 0 and is removed.
        /// </summary>
        public void CheckText()
        {
            try
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    int count = 0;
                    var text = Items[i].Text;
                    for (int j = 0; j < text.Length; j++)
                    {
                        if (!char.IsLetterOrDigit(text[j]))
                            count++;
                    }
                    if(count >= Items[i].Text.Length/2)
                    {
                        Items.RemoveAt(i);
                        i--;
                    }
                }
            } catch { }
        }


    }
}
