/*
 * Selects an item in an on-screen list by reading its text with OCR and clicking the first match,
 * optionally clicking a second element to move the list between passes. Capture and
 * GenerateToolsSuccess record the picked element's selector into Selector or Selector2, depending
 * on PropertyName. Processed requires a computer-vision selector, finds the list area and sets up
 * an OCR engine. It then loops: capture the area, stop if the image barely changed, run OCR, and
 * click a wildcard match; otherwise it clicks the Selector2 element CountClick times and repeats.
 * The loop also ends when there are no clicks or no Selector2 element.
 */
using System;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using MainHelpers;
using OCRModules;
using ProcessAgent.AutomationHelpers;
using static Helpers.ClassSystem;
using static MainHelpers.Paths;
using Serializer;

namespace ProcessAgent.ClassTools
{
    public class ClassSelectListItemCV : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnSelectListItemCV, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic, AutomationHelpers.FindElementEnum.None);
        }

        private void OnSelectListItemCV(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            var blockdata = new BaseUIBlock();

            //Parser Information
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;

            // A PropertyName of "Selector" or empty fills Selector, and "Selector2" fills
            // Selector2. Any other value leaves both selectors unset.
            if (PropertyName == "Selector" || ClassSystem.IsEmpty(PropertyName))
                blockdata.Selector = CurrentSelectedElement.Selector;
            else if (PropertyName == "Selector2")
                blockdata.Selector2 = CurrentSelectedElement.Selector;

            //Generate NameType == "1" to Selector
            IsPanelGenerateNameType(ref blockdata);

            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Result starts as success and is replaced only on the failure paths below.
                block.Result = PSResult.Success();

                if (block.Selector.IsCV() == false)
                {
                    block.Result = PSResult.InternalError("Selector is not Computer Vision");
                    return;
                }

                // In debug mode the global hook is stopped before any simulated clicks.
                if (App.IsDebugMode)
                    App.StopGlobalHook();

                var findelement = FindElementEnum.IsForeground;
                AutomationElement internetelement = null;
                if (!App.helpers.WaitFindElement(block, findelement, out internetelement))
                    return;

                if (internetelement == null)
                {
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }
                else
                {
                    var CountClick = 0;
                    if (block.CountClick != null)
                        CountClick = block.CountClick.Value;

                    var rectinternetelement = internetelement.BoundingRectangle;

                    // The defaults are Tesseract, scale 1 and "eng,rus". The block's Replace
                    // values may override them through the validators, and a scale of zero or
                    // below is reset to 1.
                    var ocrmodule = "Tesseract";
                    var scale = 1f;
                    var language = "eng,rus";

                    //Replace OCR Settygs
                    ocrmodule = App.helpers.ValidateOCRModule(block.ReplaceModule, ocrmodule);
                    if (block.ReplaceScale != null)
                        scale = block.ReplaceScale.Value;
                    if (scale <= 0)
                        scale = 1;
                    language = App.helpers.ValidateOCRLanguages(block.ReplaceLanguages, language);

                    //Initialize New OCR
                    using ClassOCRBase ocr = ClassOCRBase.GetOCR(ocrmodule, null, null, null, scale);
                    // The timeout is set, then Initialize runs, and only then SetLanguages.
                    ocr.Timeout = 30;
                    ocr.Initialize();
                    ocr.SetLanguages(language);

                    var problem = 0;
                    var selecttext = block.SelectText;
                    var selectitem = false;

                    // One temporary BMP path is reused on every pass; it is deleted at the start
                    // of each pass and rewritten before OCR.
                    var tempfile = GetTempFile(".bmp");
                    SkiaSharp.SKBitmap currentbitmap = null;
                    SkiaSharp.SKBitmap newbitmap = null;
                    {
                        while (true)
                        {
                            //Update Selector2 AutomationElement - Source Close
                            AutomationElement closeelement = null;
                            // Selector2 is looked up afresh on each pass through a temporary block
                            // that holds a copy of it plus the block's process ID and wait time.
                            // closeelement stays null when Selector2 is empty or not found.
                            if (block.Selector2.IsNotEmpty())
                            {
                                var tempBlock = new BaseUIBlock() { ProcessID = block.ProcessID, WaitTime = block.WaitTime, Selector = block.Selector2.Copy() };
                                closeelement = App.helpers.FindElement(tempBlock);
                            }   

                            System.IO.File.Delete(tempfile);

                            if (newbitmap != null)
                                newbitmap.Dispose();
                            newbitmap = App.helpers.CaptureScreen(rectinternetelement);

                            // The new capture is compared with the previous pass's capture; above
                            // 97 percent similarity the list is taken as unchanged and the loop
                            // ends. On the first pass, currentbitmap is still null.
                            var similarity = App.helpers.GetSimilarityPercentage(currentbitmap, newbitmap);
                            if (similarity > 97)
                            {
                                if (IsLorrotixTest)
                                    App.cLog.WriteProcessLog("CollectDataCV: SimilarityPercentage");
                                break;
                            }

                            MainHelpers.ImageExtensions.Save(newbitmap, tempfile, 100);
                            
                            // ParseTsv is tried at most three times (retry goes 3, 2, 1, 0). The
                            // third failure sets an internal error and returns.
                            var retry = 3;
                            while (ocr.ParseTsv(tempfile) == false)
                            {
                                retry--;
                                if (retry <= 0)
                                {
                                    block.Result = PSResult.InternalError("Text recognition error by the current module");
                                    return;
                                }
                            }

                            // Items are trimmed and sorted with SortItems(false, false, 2) before
                            // matching, so the first wildcard match in that order is clicked.
                            ocr.Result.TrimItems();
                            ocr.Result.SortItems(false, false, 2);
                            foreach (var item in ocr.Result.Items)
                            {
                                if (MainHelpers.ClassWildcard.IsMatch(item.Text, selecttext, true))
                                {
                                    selectitem = true;
                                    // OCR rectangles are relative to the captured image, so adding
                                    // the list's origin gives screen coordinates. For example, an
                                    // item at (10,20) inside a list at (300,400) becomes a
                                    // rectangle at (310,420), and the click goes to its center.
                                    var rect = new System.Drawing.Rectangle(rectinternetelement.X + item.Rect.X, rectinternetelement.Y + item.Rect.Y, item.Rect.Width, item.Rect.Height);
                                    App.helpers.SimulateClick(ClassSystem.Center(rect), "Left");
                                    break;
                                }
                            }
                            // The loop ends after a click, when CountClick is 0, or when the
                            // Selector2 element is missing.
                            if (selectitem || CountClick == 0 || closeelement == null)
                                break;
                            if (CountClick > 0 && closeelement != null)
                            {
                                try
                                {
                                    // The Selector2 element's center is clicked CountClick times
                                    // with one-second pauses. With MoveCursor true, the cursor
                                    // also moves 50 pixels up and left of that point after each
                                    // click. Any exception ends the loop.
                                    var clickPoint = closeelement.GetClickablePoint(ClickOffsetEnum.Center);
                                    for (int i = 0; i < CountClick; i++)
                                    {
                                        App.helpers.SimulateClick(clickPoint, "Left");
                                        System.Threading.Thread.Sleep(1000);

                                        if (block.MoveCursor != null)
                                        {
                                            if (block.MoveCursor.Value == true)
                                            {
                                                App.helpers.SimulateMove(new System.Drawing.Point(clickPoint.X - 50, clickPoint.Y - 50));
                                                System.Threading.Thread.Sleep(1000);
                                            }
                                        }
                                    }
                                }
                                catch { break; }
                            }

                            // The current capture becomes the baseline for the next similarity
                            // check. A clone is kept because newbitmap is disposed at the start of
                            // the next pass.
                            if (currentbitmap != null)
                                currentbitmap.Dispose();
                            currentbitmap = MainHelpers.ImageExtensions.Clone(newbitmap);
                            problem++;
                        }

                        if (currentbitmap != null)
                            currentbitmap.Dispose();
                        if (newbitmap != null)
                            newbitmap.Dispose();
                    }

                    // Leaving the loop without a click, including when the screen stopped
                    // changing, reports the text as not found.
                    if (!selectitem)
                        block.Result = PSResult.Error("The specified text was not found");
                }
            }
            catch(Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
