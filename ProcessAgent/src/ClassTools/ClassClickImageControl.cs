/*
 * Records and replays a click on a template image found inside a window or control. Capture lets
 * the user highlight an element. OnScreenCapture then opens a rectangle-selection dialog, saves
 * the clipped image, and passes its name and selected point into a "Click" block. Processed
 * chooses a search rectangle from the selector or the process window. It captures that area and
 * searches for the stored template, retrying until a match appears or the wait time passes. It
 * then moves the cursor to a point in the match and either clicks or hovers, writing success or
 * errors to block.Result.
 */
using System;
using System.Diagnostics;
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
    public class ClassClickImageControl : ClassBase, ToolDialogs.IClassEmpty
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(ProcessAgent.Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.Basic);
        }

        /// <summary>
        /// Awaits the selection dialog. The saved image name is kept without its extension, and the
        /// dialog point becomes the click offset. A non-OK dialog, a missing clip, or an empty name
        /// from SaveImage cancels the tool.
        /// </summary>
        private async void OnScreenCapture(AutomationElement element)
        {
            CurrentSelectedElement = element;
            App.SpyAgentLocator.Close();
            App.ShowTextOverlay.Close();
            WindowResult resultdr = await ToolDialogs.Program.ShowWindowSelectRect(this);

            if (resultdr.dr == DialogResult.OK && resultdr.ClipImage != null)
            {
                BaseUIBlock blockdata = new BaseUIBlock();

                blockdata.ImageName = App.helpers.SaveImage(resultdr.ClipImage);
                if (blockdata.ImageName.Length > 0)
                {
                    blockdata.ImageName = System.IO.Path.GetFileNameWithoutExtension(blockdata.ImageName);
                    blockdata.ImagePointX = resultdr.SelectPoint.X;
                    blockdata.ImagePointY = resultdr.SelectPoint.Y;
                    // The thumbnail is taken at the centre of the clipped rectangle.
                    cThumbImage.Capture(ClassSystem.Center(resultdr.ClipRect));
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

        /// <summary>
        /// If no element was picked, falls back to the element under the cursor. If there is still
        /// none, it reports an error rather than producing a block. Only the image fields are
        /// copied from the dialog's block into the new one.
        /// </summary>
        void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            if (CurrentSelectedElement == null)
            {
                System.Drawing.Point pt = (System.Drawing.Point)App.helpers.GetCursor();
                CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(pt, FindElementEnum.None, null);
            }
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            BaseUIBlock blockdata2 = new BaseUIBlock();
            blockdata2.ID = BlockID;
            blockdata2.InternalName = CurrentInternalName;
            blockdata2.Selector = CurrentSelectedElement.Selector;
            blockdata2.Action = "Click";
            blockdata2.ImageName = blockdata.ImageName;
            blockdata2.ImagePointX = blockdata.ImagePointX;
            blockdata2.ImagePointY = blockdata.ImagePointY;
            OnToolsSuccess(blockdata2);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Only an AutoScroll explicitly set to false adds IgnoreScroll; null or true
                // leaves the method as None.
                FindElementEnum _findMethod = (FindElementEnum.None);

                if (block.AutoScroll.HasValue)
                {
                    if (block.AutoScroll.Value == false)
                        _findMethod = _findMethod | FindElementEnum.IgnoreScroll;
                }

                // A positive WaitTime is truncated to whole seconds, so 2.7 gives 2; a missing or
                // non-positive value gives 1.
                Int32 waitsec = 1;
                if (block.WaitTime.HasValue)
                    if (block.WaitTime.Value > 0)
                        waitsec = (Int32)block.WaitTime.Value;
                if (waitsec < 0)
                    waitsec = 1;

                // Measures total time across search attempts so the retry loop can stop after
                // waitsec.
                Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();

                AutomationElement element = null;
                Rectangle recsearch = Rectangle.Empty;
                if (block.Selector.IsNotEmpty())
                {
                    // When WaitFindElement fails, this method returns at once without setting
                    // block.Result itself.
                    if (!App.helpers.WaitFindElement(block, _findMethod, out element))
                        return;
                    if (element == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                        return;
                    }
                    // The element's bounds become the screen area searched. A failure to focus the
                    // element is ignored so the search still runs.
                    recsearch = element.BoundingRectangle;

                    // Active element
                    try
                    {
                        element.Focus();
                    }
                    catch { }
                }
                else
                {
                    // Without a selector, GetProcessWindowRect supplies the area; it takes the
                    // block by ref.
                    recsearch = GetProcessWindowRect(ref block);
                }

                if (recsearch.IsEmpty)
                {
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDWINDOWRECTANGLE");
                    return;
                }

                // Defaults are SQDIFF, a 95 percent minimum and match index 0. A CompareType not
                // listed below keeps MatchMethod 1.
                String CompareType = "SQDIFF";
                int MatchMethod = 1;
                float MinPercent = 95;
                int IndexImage = 0;
                if (block.CompareType != null)
                    CompareType = block.CompareType;
                if (block.Percent != null && block.Percent.HasValue)
                    MinPercent = block.Percent.Value;
                if (block.IndexImage != null && block.IndexImage.HasValue)
                    IndexImage = block.IndexImage.Value;
                if (CompareType == "SQDIFF")
                    MatchMethod = 1; // TM_SQDIFF_NORMED
                else if (CompareType == "CCORR")
                    MatchMethod = 3; // TM_CCORR_NORMED
                else if (CompareType == "CCOEFF")
                    MatchMethod = 5; // TM_CCOEFF_NORMED
                else if (CompareType == "NATIVE")
                    MatchMethod = 10;

                MatchImageResult matchImage = null;

                // Each pass recaptures the screen and reloads the template, and both bitmaps are
                // disposed at the end of the pass. On a miss it sleeps 1 s and retries until
                // elapsed time exceeds waitsec, then logs both images and fails. With waitsec 1
                // and a fast search, a miss near 0 s sleeps, and a second miss just after 1 s ends
                // the loop.
                while (true)
                {
                    using (SkiaSharp.SKBitmap imageSearch = App.helpers.CaptureScreen(recsearch))
                    using (SkiaSharp.SKBitmap imageTemplate = App.helpers.LoadImage(block.ImageName))
                    {
                        if (imageSearch == null)
                        {
                            block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error capture screen");
                            return;
                        }
                        if (imageTemplate == null)
                        {
                            block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error load image => " + block.ImageName);
                            return;
                        }
                        // In selector-test mode both images are logged on every pass, not only on
                        // failure.
                        if (Paths.IsSelectorTest)
                        {
                            App.cLog.WriteProcessLog(imageSearch, BlockID, "bmp1");
                            App.cLog.WriteProcessLog(imageTemplate, BlockID, "bmp2");
                        }

                        // MatchImagePosition
                        matchImage = App.helpers.SearchImage(imageSearch, imageTemplate, MatchMethod, MinPercent, IndexImage, false, waitsec);

                        if (matchImage == null)
                        {
                            if (sw.Elapsed.TotalSeconds > waitsec)
                            {
                                block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE");
                                App.cLog.WriteProcessLog(imageSearch, BlockID, "bmp1");
                                App.cLog.WriteProcessLog(imageTemplate, BlockID, "bmp2");
                                return;
                            }

                            System.Threading.Thread.Sleep(1000);
                            continue;
                        }
                    }
                    break;
                }

                if (matchImage == null)
                {
                    return;
                }

                // The search area's origin plus the match position turns match coordinates into
                // screen coordinates. A positive ImagePointX or ImagePointY is used as an offset
                // from the match's top-left corner; otherwise the match centre is used. For
                // example, area X 100, match X 40, width 30 and ImagePointX 0 give 100 + 40 + 15 =
                // 155.
                int i1 = 0;
                int i2 = 0;
                if (block.ImagePointX.Value > 0)
                {
                    i1 = recsearch.X + matchImage.Rect.X + block.ImagePointX.Value;
                }
                else
                {
                    i1 = recsearch.X + matchImage.Rect.X + matchImage.Rect.Width / 2;
                }

                if (block.ImagePointY.Value > 0)
                {
                    i2 = recsearch.Y + matchImage.Rect.Y + block.ImagePointY.Value;
                }
                else
                {
                    i2 = recsearch.Y + matchImage.Rect.Y + matchImage.Rect.Height / 2;
                }
                Point clickablePoint = new Point(i1, i2);

                if (Paths.IsLorrotixTest)
                    App.cLog.WriteProcessLog($"clickablePoint: {clickablePoint.X},{clickablePoint.Y}");

                // The cursor is moved to the point before either action, so hovering and clicking
                // both start there.
                App.helpers.SimulateMove(clickablePoint, block);

                // "Over" only places the cursor and waits OverTime seconds when that value is
                // positive; every other action clicks at the point.
                if (block.Action == "Over")
                {
                    App.helpers.CursorPosition = (clickablePoint);
                    if (block.OverTime.HasValue)
                    {
                        int overOvertime = block.OverTime.Value;
                        if (overOvertime > 0)
                            System.Threading.Thread.Sleep(overOvertime * 1000);
                    }
                }
                else
                {
                    App.helpers.SimulateClick(clickablePoint, block);
                }

                block.Result = PSResult.Success();
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

        /// <summary>
        /// Required by IClassEmpty; both members do nothing in this tool.
        /// </summary>
        public void CaptureCVCancel()
        {
        }

        public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SkiaSharp.SKBitmap imageCaptureCV)
        {
        }
    }
}
