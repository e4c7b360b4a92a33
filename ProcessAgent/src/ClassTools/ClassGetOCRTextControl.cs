/*
 * Reads text by character recognition from the bounds of a located UI element, or from the process
 * window when the block has no selector. Capture starts the highlighter in basic mode. The pick
 * callback captures the element's bounds, shows a thumbnail centered on them and cancels the tool.
 * GenerateToolsSuccess builds a block from the current element's selector plus the OCR settings of
 * a given block. Processed finds and focuses the element, captures its rectangle, runs the
 * configured OCR module and stores the text or an error.
 */
using MainHelpers;
using MyShapes;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using SkiaSharp;
using System;
using System.Diagnostics;
using System.Drawing;

namespace ProcessAgent.ClassTools
{
    public class ClassGetOCRTextControl : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Захватыывает селектор элемента
        /// </summary>
        public override void Capture()
        {
            base.Capture();

            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.Basic,
                AutomationHelpers.FindElementEnum.None);
        }

        private void OnScreenCapture( AutomationElement element)
        {
            CurrentSelectedElement = element;
            Rectangle rect = CurrentSelectedElement.BoundingRectangle;
            // The screen capture lives only for the using block; the thumbnail is taken at the
            // center point of the element's rectangle.
            using (SKBitmap g = App.helpers.CaptureScreen(rect))
            {
                cThumbImage.Capture(ClassSystem.Center(rect));
                OnToolsCancel();
            }
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            BaseUIBlock block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.Selector = CurrentSelectedElement.Selector;

            block.OCRTextX = blockdata.OCRTextX;
            block.OCRTextY = blockdata.OCRTextY;
            block.OCRTextWidth = blockdata.OCRTextWidth;
            block.OCRTextHeight = blockdata.OCRTextHeight;
            block.OCRTextLanguages = blockdata.OCRTextLanguages;

            block.OCRTextModule = blockdata.OCRTextModule;
            block.OCRTextSplitMethod = blockdata.OCRTextSplitMethod;
            block.OCRTextInsertSymbol = blockdata.OCRTextInsertSymbol;
            block.OCRTextCountSymbols = blockdata.OCRTextCountSymbols;
            block.OCRTextScale = blockdata.OCRTextScale;

            OnToolsSuccess(block);
        }

        /// <summary>
        /// Функция обработки блока
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                AutomationHelpers.FindElementEnum flags = AutomationHelpers.FindElementEnum.None;
                // Scrolling is skipped only when AutoScroll is explicitly false; null or true
                // leave the flags at None.
                if (block.AutoScroll != null)
                    if (!block.AutoScroll.Value)
                    {
                        flags |= AutomationHelpers.FindElementEnum.IgnoreScroll;
                    }

                // Таймаут в секундах
                int timeout = 1;
                // A missing, zero or negative WaitTime keeps the one-second default; a WaitTime of
                // 5 gives 5.
                if(block.WaitTime != null)
                    if(block.WaitTime.Value > 0)
                        timeout = block.WaitTime.Value;
                if(timeout < 0)
                    timeout = 1;

                Stopwatch sw = Stopwatch.StartNew();

                AutomationElement element = null;
                

                Rectangle captureRect = System.Drawing.Rectangle.Empty;

                // The element search runs only for a non-empty selector; otherwise the capture
                // area is the process window rectangle from GetProcessWindowRect, which receives
                // the block by reference.
                if (block.Selector.IsNotEmpty())
                {
                    // When the wait reports not found, this returns without setting Result itself;
                    // a found result with a null element gets an explicit element-not-found error.
                    bool found = App.helpers.WaitFindElement(block, flags, out element);

                    if (!found)
                        return;

                    if(element == null)
                    {
                        block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }

                    captureRect = element.BoundingRectangle;

                    // Focus failures are ignored, so an element that cannot take focus is still
                    // captured.
                    try
                    {
                        element.Focus();
                    }
                    catch
                    {
                    }
                }
                else
                    captureRect = GetProcessWindowRect(ref block);
                
                using (SKBitmap bitmap = App.helpers.CaptureScreen(captureRect))
                using (OCRModules.ClassOCRBase ocr = OCRModules.ClassOCRBase.GetOCR(block.OCRTextModule,
                    block.OCRTextSplitMethod, block.OCRTextInsertSymbol, block.OCRTextCountSymbols, block.OCRTextScale))
                {
                    ocr.Initialize();
                    ocr.SetLanguages(block.OCRTextLanguages);
                    // On failure, the error carries the OCR result's error value if there is one,
                    // and the bitmap is logged under the block ID.
                    if (ocr.ParseText(bitmap))
                        block.Result = MainHelpers.PSResult.Success(ocr.Result.ToString());
                    else
                    {
                        block.Result = MainHelpers.PSResult.Error("ERRORCONST_ERROROGARRONO: " + ocr.Result?.ErrorValue);

                        App.cLog.WriteProcessLog(bitmap, BlockID, "bmp");
                    }
                    bitmap.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Full exception details go to the process log only when IsLorrotixTest is set;
                // the block always receives the message as an internal error.
                if (MainHelpers.Paths.IsLorrotixTest)
                {
                    App.cLog.WriteProcessLog(ex);
                }
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
