/*
 * Reads the text of a UI element, either from its automation properties or by character
 * recognition when its selector reports IsCV. Capture starts the highlighter. On pick, an IsCV
 * selector is recorded at once with text type "Text"; otherwise a dialog lets the user choose the
 * text type. GenerateToolsSuccess builds the block from the element's selector and lets
 * IsPanelGenerateNameType adjust it. Processed locates the element and dispatches to GetTextCV or
 * GetText, and the public GetText overload from IClassGetUIText reads from CurrentSelectedElement.
 */
using MainHelpers;
using MyShapes;
using OCRModules;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using SkiaSharp;
using System;
using System.Drawing;
using System.Text;
using ToolDialogs;

namespace ProcessAgent.ClassTools
{
    public class ClassGetUIText : ClassBase, IClassGetUIText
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
            cHighlightElement.Start(OnGetUIText, OnToolsCancel, ControlHighlightElement.HighlightType.Basic,
                AutomationHelpers.FindElementEnum.None);
        }

        private async void OnGetUIText( AutomationElement element)
        {
            CurrentSelectedElement = element;
            // The IsCV branch returns right after GenerateToolsSuccess without reaching
            // OnToolsCancel; the dialog branch always reaches it, whether the dialog returns OK or
            // not.
            if (CurrentSelectedElement.Selector.IsCV())
            {
                BaseUIBlock blockCV = new BaseUIBlock();
                blockCV.UITextType = "Text";
                GenerateToolsSuccess(blockCV);
                return;
            }
            // The dialog receives this tool, which implements IClassGetUIText, and the method
            // resumes after the dialog closes.
            WindowResult win = await ToolDialogs.Program.ShowWindowGetUIText(this);           

            if (win.dr == DialogResult.OK)
            {
                BaseUIBlock block = new BaseUIBlock();
                block.UITextType = win.UITextType;
                GenerateToolsSuccess(block);
            }
            else
            {
                // Cancelling the dialog waits 5 seconds before the tool is
                // cancelled.
                await System.Threading.Tasks.Task.Delay(5000);
            }
            OnToolsCancel();
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            BaseUIBlock block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;
            block.Selector = CurrentSelectedElement.Selector;
            
            block.UITextType = blockdata.UITextType;

            IsPanelGenerateNameType(ref block);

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
                if (block.Selector.IsEmpty())
                    return;

                AutomationHelpers.FindElementEnum flags = AutomationHelpers.FindElementEnum.None;
                if (block.AutoScroll != null)
                    if (!block.AutoScroll.Value)
                    {
                        // AutoScroll set to false adds both IgnoreScroll and IgnoreRectangle; null
                        // or true search with no flags.
                        flags |= AutomationHelpers.FindElementEnum.IgnoreScroll | AutomationHelpers.FindElementEnum.IgnoreRectangle;
                    }

                AutomationElement element = null;
                bool found = App.helpers.WaitFindElement(block, flags, out element);

                if (!found)
                    return;

                if (element == null)
                {
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }

                // IsCV selectors are read by recognition from the screen; all others read the
                // element's text of the stored type and attribute, and GetText turns errors into
                // an empty string rather than an error result.
                if (block.Selector.IsCV())
                {
                    GetTextCV(block, element);
                }
                else
                {
                    string text = GetText(element, block.UITextType, block.AttributeName);
                    block.Result = MainHelpers.PSResult.Success(text);
                }
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
        private void GetTextCV(BaseUIBlock block, AutomationElement element)
        {
            OCRModules.ClassOCRBase ocr = null;
            try
            {
                // captureRect is the element's last known bounding rectangle and absRectRect its
                // current one; the recognized items are later cropped to the current rectangle
                // expressed relative to the captured one.
                Rectangle captureRect = element.GetLastBoundingRectangle();
                Rectangle absRectRect = element.BoundingRectangle;
                if (captureRect.IsEmpty)
                {
                    block.Result = MainHelpers.PSResult.InternalError("It is impossible to define the Bounding Rectangle in the element");
                    return;
                }

                // Defaults are this module name, a scale of 2 and the languages "eng,rus"; the
                // block's Replace fields override them after validation, and a scale of zero or
                // below falls back to 2.
                string ocrModule = "Tesseract";
                float scale = 2;
                string languages = "eng,rus";

                ocrModule = App.helpers.ValidateOCRModule(block.ReplaceModule, ocrModule);
                if (block.ReplaceScale != null)
                    scale = block.ReplaceScale.Value;
                if (scale <= 0)
                    scale = 2;
                languages = App.helpers.ValidateOCRLanguages(block.ReplaceLanguages, languages);

                // The capture is saved to a temporary BMP file because ParseTsv below takes a file
                // path.
                string tempFile = Paths.GetTempFile(".bmp");

                using (var bitmap = App.helpers.CaptureScreen(captureRect))
                {
                    bitmap.Save(tempFile, 100);

                    ocr = OCRModules.ClassOCRBase.GetOCR(ocrModule, null, null, null, scale);
                    ocr.Timeout = 30;

                    ocr.Initialize();
                    ocr.SetLanguages(languages);

                    // ParseTsv is tried at most three times: the first two failures lower the
                    // counter to 2 and then 1, and the third lowers it to 0 and ends with an
                    // internal error.
                    int couCaptureCV = 3;
                    while (!ocr.ParseTsv(tempFile))
                    {
                        --couCaptureCV;
                        if (couCaptureCV <= 0)
                        {
                            block.Result = MainHelpers.PSResult.InternalError("Text recognition error by the current module");
                            return;
                        }
                    }

                    ocr.Result.TrimItems();
                    ocr.Result.SortItems(false, false);

                    // Example: if the capture started at (100, 200) and the element is now at
                    // (110, 215) with size 80x20, items inside (10, 15, 80, 20) in capture
                    // coordinates are kept and joined into one string.
                    string resString = ocr.Result.GetItemsInRectangle(new MyRect((float)(absRectRect.X - captureRect.X), (float)(absRectRect.Y - captureRect.Y), absRectRect.Width, absRectRect.Height)).GetString();

                    block.Result = MainHelpers.PSResult.Success(resString);
                }
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
            finally
            {
                // The OCR module is disposed here whether recognition succeeded, failed or
                // returned early.
                ocr?.Dispose();
            }
        }

        private string GetText(AutomationElement element, string type, string attributeName)
        {
            try
            {
                // Only the "states" check ignores case; other types go to the element as given.
                // Any exception, including one from a null type, yields an empty string.
                if (type.ToLower() == "states")
                {
                    return element.GetStates();
                }
                return element.GetText(type, attributeName);
            }
            catch
            {
                return "";
            }
        }

        public string GetText(string type, string attributeName)
        {
            App.cLog.WriteProcessLog("GetText : " + type);
            // The call is logged with the requested type, and an empty string is returned while no
            // element is selected.
            if (CurrentSelectedElement == null)
                return "";

            return GetText(CurrentSelectedElement, type, attributeName);
        }
    }
}
