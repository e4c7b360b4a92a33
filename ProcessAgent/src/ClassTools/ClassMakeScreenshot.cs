/*
 * Captures a UI element or the whole desktop as a PNG file and returns the file path as the block
 * result. At design time, Capture shows a hint overlay and starts element highlighting. The picked
 * element's selector is packed into a new block and passed to OnToolsSuccess. At run time,
 * Processed either saves the desktop (empty selector) or finds the element by selector and saves
 * its bounding rectangle. It can then move the file into a dated log folder.
 */
using MainHelpers;

using ProcessAgent.Automation;

using SkiaSharp;

using System;
using System.IO;


namespace ProcessAgent.ClassTools
{
    public class ClassMakeScreenshot : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Seeds the selection with the desktop before the highlighter starts; OnSaveImage replaces
        /// it with the element the user picks.
        /// </summary>
        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnSaveImage, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic);
        }

        private void OnSaveImage(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            // Falls back to the element under the cursor when nothing is selected; an error is
            // reported instead of a block only if that lookup also yields null.
            if (CurrentSelectedElement == null) CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(), AutomationHelpers.FindElementEnum.None);
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }
            BaseUIBlock blockdata = new BaseUIBlock();
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;
            blockdata.Selector = CurrentSelectedElement.Selector;
            // The block is passed by reference, so IsPanelGenerateNameType can change it before
            // OnToolsSuccess receives it.
            IsPanelGenerateNameType(ref blockdata);
            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Preset error result: any path that returns without setting its own result, such
                // as a failed wait for the element, reports an internal error; each success path
                // overwrites it.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR");
                AutomationHelpers.FindElementEnum findopt = AutomationHelpers.FindElementEnum.None;
                // Only AutoScroll explicitly set to false adds IgnoreScroll; null or true leaves
                // the search options at None.
                if (block.AutoScroll.HasValue)
                    if (!block.AutoScroll.Value) findopt |= AutomationHelpers.FindElementEnum.IgnoreScroll;
                bool screenshotToLog = false;
                if (block.ScreenshotToLog.HasValue) screenshotToLog = block.ScreenshotToLog.Value;
                if (block.Selector.IsEmpty())
                {
                    // сделать скриншот всего рабочего стола
                    string fn = ClassSystem.SaveDesktop();
                    // SaveDesktop signals a failed save with an empty file name.
                    if (fn.Length == 0)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: error save image");
                        return;
                    }
                    // With ScreenshotToLog set, the result is the file's new path in the log
                    // folder, or the temp path if the move failed.
                    if (screenshotToLog) fn = SaveScreenshotToLog(block, fn);
                    block.Result = PSResult.Success(fn);
                }
                else
                {
                    // сделать скриншот найденного элемента
                    AutomationElement element = null;
                    // A false return ends the method with whatever result the block holds, the
                    // preset error unless WaitFindElement replaced it.
                    if (!App.helpers.WaitFindElement(block, findopt, out element)) return;
                    if (element != null)
                    {
                        string fn = SaveImage(element, block);
                        if (fn.Length == 0)
                        {
                            block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: error save image");
                            return;
                        }
                        if (screenshotToLog) fn = SaveScreenshotToLog(block, fn);
                        block.Result = PSResult.Success(fn);
                    }
                    else block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                }
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }

        /// <summary>
        /// Moves the temp image into a yyyy_MM_dd folder under Paths.PathLog. The name is the
        /// block's name with invalid characters removed, or the block ID when that is empty, plus
        /// the HH_mm_ss time, e.g. "Invoice 14_05_09.png". An existing file of that name is deleted
        /// first, so two shots of one block within the same second keep only the later one. Any
        /// failure returns the original path unchanged.
        /// </summary>
        private string SaveScreenshotToLog(BaseUIBlock block, string fn)
        {
            try
            {
                string fileName = ClassSystem.RemoveInvalidFilenameCharacters(App.cScript.GetNameBlock(block.ID));
                if (fileName.Length == 0) fileName = block.ID;
                fileName += $" {DateTime.Now:HH_mm_ss}"; fileName = fileName.Trim();
                string path = Path.Combine(Paths.PathLog, DateTime.Now.ToString("yyyy_MM_dd"));
                // A failure to create the folder is ignored here; the move below then throws and
                // the outer catch returns the temp path.
                try { Directory.CreateDirectory(path); } catch { }
                string newFileName = Path.Combine(path, fileName + ".png");
                if (File.Exists(newFileName)) File.Delete(newFileName);
                File.Move(fn, newFileName);
                return newFileName;
            }
            catch { return fn; }
        }

        /// <summary>
        /// Captures the screen area of the element's bounding rectangle into a new temp PNG at
        /// quality 100. Errors are logged and an empty string is returned, which Processed turns
        /// into an error result.
        /// </summary>
        private string SaveImage(AutomationElement element, BaseUIBlock block)
        {
            try
            {                
                string fn = ClassPath.GetTempFile(".png");
                // Updates the block by reference with the process window data before the capture.
                GetProcessWindowRect(ref block);
                using (var bmp = App.helpers.CaptureScreen(element.BoundingRectangle))
                    bmp.Save(fn, 100);
                return fn;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex.Message);
                return "";
            }
        }
    }
}
