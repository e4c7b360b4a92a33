/*
 * Reads text by character recognition from a rectangle placed relative to a process window.
 * Capture starts the highlighter in window mode. The pick callback stores the element, reads the
 * bounds of the desktop element for its process and then cancels the tool. GenerateToolsSuccess
 * copies the OCR region and module settings onto a new block built from the current element's
 * selector. Processed offsets the stored region by the window position, captures that screen area,
 * runs the chosen OCR module and stores the text or an error.
 */
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassGetOCRText : ClassBase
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
            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.BasicWindow,
                AutomationHelpers.FindElementEnum.None);
        }

        private void OnScreenCapture( AutomationElement element)
        {
            CurrentSelectedElement = element;
            System.Drawing.Rectangle captureRect = System.Drawing.Rectangle.Empty;

            // Any failure to get the process desktop or its bounds is swallowed, so the callback
            // always reaches the cancel call.
            try
            {
                AutomationElement desktop =
                        App.cWork.UIAutomation.GetDesktop(CurrentSelectedElement.ProcessId);

                captureRect = desktop.BoundingRectangle;
            }
            catch
            {
                
            }
            OnToolsCancel();
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            BaseUIBlock block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.Selector = CurrentSelectedElement.Selector;
            // The element list is set to null, so the block carries no element path; the OCR
            // region is found from the window rectangle plus the stored offsets.
            block.Selector.Elements = null;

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
                System.Drawing.Rectangle windowRect = GetProcessWindowRect(ref block);
                // An empty window rectangle ends processing without setting Result.
                if (windowRect.IsEmpty)
                    return;
                // The stored X and Y are offsets from the window's top-left corner: with the
                // window at (100, 50) and offsets (20, 30), capture starts at (120, 80) with the
                // stored width and height. A null offset or size throws on .Value, and the catch
                // below turns that into an internal block error.
                int x = windowRect.X + block.OCRTextX.Value;
                int y = windowRect.Y + block.OCRTextY.Value;
                int w = block.OCRTextWidth.Value;
                int h = block.OCRTextHeight.Value;
                System.Drawing.Rectangle captureRect = new System.Drawing.Rectangle(x, y, w, h);
                using (SkiaSharp.SKBitmap bitmap = App.helpers.CaptureScreen(captureRect))
                using (OCRModules.ClassOCRBase ocr = OCRModules.ClassOCRBase.GetOCR(block.OCRTextModule,
                    block.OCRTextSplitMethod, block.OCRTextInsertSymbol, block.OCRTextCountSymbols, block.OCRTextScale))
                {
                    ocr.Initialize();
                    ocr.SetLanguages(block.OCRTextLanguages);
                    // On failure, the error carries the OCR result's error value if there is one,
                    // and the captured bitmap is written to the process log under the block ID
                    // with a bmp extension.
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
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
