/*
 * Clicks or hovers on text that OCR finds inside a stored region. Capture starts screen-mode
 * highlighting. OnScreenCapture runs a rectangle selection and then an OCR click-text dialog,
 * storing the region, OCR settings, search text, occurrence and offset, which GenerateToolsSuccess
 * copies into a Click block with the text quoted. At run time, Processed resolves a search area
 * from the selector's element or the process window and captures the stored region offset by that
 * area's origin. It then runs the chosen OCR engine on that region and acts at the found text's
 * top-left plus the offset. block.Result is set on every path shown.
 */
using System;
using System.Drawing;
using MainHelpers;
using MyShapes;
using OCRModules;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using ToolDialogs;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that clicks or hovers on text found by OCR inside a stored rectangle of a control or of
    /// the process window.
    /// </summary>
    public class ClassClickOCRText : ClassBase, ToolDialogs.IClassEmpty
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            // The desktop is set as the current element first; a pick goes to OnScreenCapture and
            // a cancel goes to OnToolsCancel.
            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.Screen);
        }

        /// <summary>
        /// async void handler: exceptions after the awaits are not returned to the caller.
        /// </summary>
        private async void OnScreenCapture(AutomationElement element)
        {
            // The element argument is not used; the selection is made over the whole screen.
            WindowResult resultdr = await ToolDialogs.Program.ShowWindowSelectRect(this, SelectRectFunction.Select);
            if (resultdr.dr == DialogResult.OK && resultdr.ClipImage != null)
            {
                // The thumbnail is taken before the OCR dialog opens, so it exists even if that
                // dialog is then cancelled.
                cThumbImage.Capture(ClassSystem.Center(resultdr.ClipRect));
                // The OCR dialog receives the clipped image and its rectangle. It returns the
                // languages, module, text, match percent, occurrence, click offset and scale used
                // below.
                WindowResult resultocr = await ToolDialogs.Program.ShowWindowOCRClickText(this, resultdr.ClipImage, resultdr.ClipRect);
                if (resultocr.dr == DialogResult.OK)
                {
                    BaseUIBlock blockdata = new BaseUIBlock();

                    // The selected rectangle is stored as the OCR region, its position later taken
                    // as relative to the search area.
                    var point = resultdr.ClipRect;
                    // The rectangle comes from a whole-screen selection, but at run time it is
                    // added to the search area's origin.
                    blockdata.OCRTextX = point.X;
                    blockdata.OCRTextY = point.Y;
                    blockdata.OCRTextWidth = point.Width;
                    blockdata.OCRTextHeight = point.Height;
                    blockdata.OCRTextLanguages = resultocr.Languages;
                    blockdata.OCRTextModule = resultocr.Module;
                    blockdata.OCRTextFindText = resultocr.FindText;
                    blockdata.OCRTextFindPercent = resultocr.FindTextPercent;
                    blockdata.OCRTextOccurence = resultocr.Occurence;
                    blockdata.OCRTextPointX = resultocr.OffsetX;
                    blockdata.OCRTextPointY = resultocr.OffsetY;
                    blockdata.OCRTextScale = resultocr.OCRScale;
                    GenerateToolsSuccess(blockdata);
                }
                else
                {
                    OnToolsCancel();
                }
            }
            else
            {
                OnToolsCancel();
            }
        }

        void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            // No selector is set, and OCRTextSplitMethod, OCRTextInsertSymbol and
            // OCRTextCountSymbols are not copied, so those fields keep the new block's values when
            // Processed passes them to GetOCR.
            BaseUIBlock blockdata2 = new BaseUIBlock();
            blockdata2.ID = BlockID;
            blockdata2.InternalName = CurrentInternalName;
            blockdata2.Action = "Click";
            blockdata2.OCRTextX = blockdata.OCRTextX;
            blockdata2.OCRTextY = blockdata.OCRTextY;
            blockdata2.OCRTextWidth = blockdata.OCRTextWidth;
            blockdata2.OCRTextHeight = blockdata.OCRTextHeight;
            blockdata2.OCRTextLanguages = blockdata.OCRTextLanguages;
            blockdata2.OCRTextModule = blockdata.OCRTextModule;
            // The search text is stored wrapped in double quotes.
            blockdata2.OCRTextFindText = "\"" + blockdata.OCRTextFindText + "\"";
            blockdata2.OCRTextFindPercent = blockdata.OCRTextFindPercent;
            blockdata2.OCRTextOccurence = blockdata.OCRTextOccurence;
            blockdata2.OCRTextPointX = blockdata.OCRTextPointX;
            blockdata2.OCRTextPointY = blockdata.OCRTextPointY;
            blockdata2.OCRTextScale = blockdata.OCRTextScale;
            OnToolsSuccess(blockdata2);
        }

        /// <summary>
        /// Each exit either sets an error, records success after the action, or reports an
        /// exception through the catch.
        /// </summary>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                Rectangle recsearch = Rectangle.Empty;

                // Unlike the image steps, this does a single lookup without waiting for the
                // element.
                if (block.Selector.IsNotEmpty())
                {
                    AutomationElement element = App.helpers.FindElement(block);
                    if (element != null)
                    {
                        // The element's bounds become the origin that the stored region is added
                        // to.
                        recsearch = element.BoundingRectangle;
                    }
                    else
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                }
                else
                {
                    // Without a selector, the process window's rectangle is used as the origin.
                    recsearch = GetProcessWindowRect(ref block);
                }

                // Either branch can produce an empty rectangle, and that ends the step before any
                // capture.
                if (recsearch.IsEmpty)
                {
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDWINDOWRECTANGLE");
                    return;
                }


                // The stored region is offset by the search area's origin, so a region at (10,20)
                // in a window at (300,400) is captured at (310,420).
                int ClickX = recsearch.X + block.OCRTextX.Value;
                // OCRTextX and OCRTextY are read with .Value, so a null field throws and is
                // reported by the catch as an internal error.
                int ClickY = recsearch.Y + block.OCRTextY.Value;

                // Only the stored region is captured, using its saved width and height, and the
                // bitmap is disposed when the step ends.
                using (SkiaSharp.SKBitmap image1 =
                    App.helpers.CaptureScreen(new Rectangle(ClickX, ClickY, block.OCRTextWidth.Value, block.OCRTextHeight.Value)))
                {
                    // A new engine is built on each run from the block's module and settings, and
                    // it is disposed with the capture.
                    using (ClassOCRBase engine = ClassOCRBase.GetOCR(block.OCRTextModule, block.OCRTextSplitMethod, block.OCRTextInsertSymbol, block.OCRTextCountSymbols, block.OCRTextScale))
                    {
                        // Initialize and SetLanguages are called in this order before ParseTsv
                        // reads the image.
                        engine.Initialize();
                        engine.SetLanguages(block.OCRTextLanguages);
                        // If parsing fails, the engine's error value is reported; the
                        // null-conditional access allows for a null Result.
                        if (engine.ParseTsv(image1))
                        {
                            // A missing occurrence or percent is passed as 0.
                            Rectangle textrect = engine.Result.FindText(block.OCRTextFindText, _int(block.OCRTextOccurence), _int(block.OCRTextFindPercent));
                            // On a miss, both the OCR output and the captured image are logged to
                            // help show what was read.
                            if (textrect.IsEmpty)
                            {
                                block.Result = PSResult.Error("ERRORCONST_NOTFOUNDTEXT");
                                App.cLog.WriteProcessLog(engine.Result.ToString(), BlockID, "ocr");
                                App.cLog.WriteProcessLog(image1, BlockID, "bmp");
                                return;
                            }

                            // The click lands at the found text's top-left plus the optional
                            // offset, in screen coordinates.
                            int pointclickx = ClickX + textrect.X + _int(block.OCRTextPointX);
                            // Unlike the image steps, the text's top-left is used rather than its
                            // centre. For example, ClickX 310, ClickY 420, text at (15,4) and
                            // offset (2,3) give (327,427).
                            int pointclicky = ClickY + textrect.Y + _int(block.OCRTextPointY);
                            Point clickp = new Point(pointclickx, pointclicky);

                            App.helpers.SimulateMove(clickp, block);

                            // Over only moves the cursor and holds it for OverTime seconds; any
                            // other action clicks.
                            if (block.Action == "Over")
                            {
                                // The cursor is set directly at the point after the simulated
                                // move.
                                App.helpers.CursorPosition=(clickp);
                                if (block.OverTime.HasValue)
                                {
                                    int overOvertime = block.OverTime.Value;
                                    // OverTime is in seconds, and zero or negative values skip the
                                    // wait.
                                    if (overOvertime > 0)
                                        System.Threading.Thread.Sleep(overOvertime * 1000);
                                }
                            }
                            else
                            {
                                App.helpers.SimulateClick(clickp, block);
                            }

                            block.Result = PSResult.Success();
                            return;
                        }
                        else
                        {
                            block.Result = PSResult.Error("ERRORCONST_ERROROGARRONO: " + engine.Result?.ErrorValue);
                            App.cLog.WriteProcessLog(image1, BlockID, "bmp");
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those from null region fields or OCR setup, are reported
                // with their message.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
        /// <summary>
        /// Maps null to 0 so optional block fields can be used in arithmetic.
        /// </summary>
        Int32 _int(Int32? val)
        {
            // For example, a null occurrence becomes 0 and a null offset adds nothing.
            if (val == null)
                return 0;
            return val.Value;
        }
        /// <summary>
        /// This and CaptureCVSuccess fulfil ToolDialogs.IClassEmpty and do nothing in this step.
        /// </summary>
        public void CaptureCVCancel()
        {
        }
        public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SkiaSharp.SKBitmap imageCaptureCV)
        {
        }
    }
}
