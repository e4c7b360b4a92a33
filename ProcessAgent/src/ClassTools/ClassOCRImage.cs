/*
 * Runs OCR over an image file named by the block and puts the recognized text, or an error, into
 * the block result. Processed can first auto-rotate the page with a Tesseract instance. It then
 * loads the resulting file as a bitmap and hands it to the OCR module chosen by the block's
 * settings. Capture does no picking: it seeds the desktop as the selection and cancels at once.
 * GenerateToolsSuccess copies the OCR settings from a given block into a new one.
 */
using MainHelpers;

using OCRModules;

using ProcessAgent.Automation;

using SkiaSharp;

using System;

using Tesseract = OCRModules.ClassTesseract;

namespace ProcessAgent.ClassTools
{
    public class ClassOCRImage : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            OnToolsCancel();
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            BaseUIBlock newdata = new BaseUIBlock();
            newdata.ID = BlockID;
            newdata.InternalName = CurrentInternalName;
            newdata.Selector = CurrentSelectedElement.Selector;
            // Clearing Elements keeps the desktop selector without an element path.
            newdata.Selector.Elements = null;
            // The file name is wrapped in double quotes, so C:\img\a.png becomes "C:\img\a.png".
            newdata.FileName = "\"" + blockdata.FileName + "\"";
            newdata.OCRTextLanguages = blockdata.OCRTextLanguages;
            newdata.OCRTextModule = blockdata.OCRTextModule;
            newdata.OCRTextSplitMethod = blockdata.OCRTextSplitMethod;
            newdata.OCRTextInsertSymbol = blockdata.OCRTextInsertSymbol;
            newdata.OCRTextCountSymbols = blockdata.OCRTextCountSymbols;
            newdata.OCRTextScale = blockdata.OCRTextScale;
            OnToolsSuccess(newdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                if (block == null) return;

                var orientation = new Tesseract();
                orientation.Initialize();
                var fn = block.FileName;
                // Rotation runs only when AutoRotatedPage is set and true; it returns the file to
                // read from, so the bitmap below is loaded from the rotated image.
                if (block.AutoRotatedPage != null && block.AutoRotatedPage.Value)
                {
                    int angle;
                    fn = orientation.AutoRotateImage(fn, block.OCRTextLanguages, out angle);
                }
                // инициализация изображения
                using (SKBitmap bitmap = ImageExtensions.Load(fn))
                {
                    // инициализация модуля OCR
                    using (var ocr = ClassOCRBase.GetOCR(block.OCRTextModule, block.OCRTextSplitMethod, block.OCRTextInsertSymbol, block.OCRTextCountSymbols, block.OCRTextScale))
                    {
                        ocr.Initialize();
                        // установка языка и словаря
                        ocr.SetLanguages(block.OCRTextLanguages);
                        // выполнение задачи ORC
                        if (ocr.ParseText(bitmap))
                            block.Result = PSResult.Success(ocr.Result.ToString());
                        else
                        {
                            // The error text comes from ocr.Result, which may be null; the failed
                            // bitmap is written to the process log under the block ID.
                            block.Result = PSResult.Error("ERRORCONST_ERROROGARRONO: " + ocr.Result?.ErrorValue);
                            App.cLog.WriteProcessLog(bitmap, BlockID, "bmp");
                        }
                    }
                }
                orientation.Dispose();
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }        
    }
}
