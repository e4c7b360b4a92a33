using System;
using System.Diagnostics;
using MainHelpers;
using MyShapes;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using ToolDialogs;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that counts where a saved image stands anywhere on the whole screen: the number of
    /// matches, 0 when the image is not found within WaitTime seconds.
    /// </summary>
    public class ClassFindImageScreen : ClassBase, ToolDialogs.IClassEmpty
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.Screen);
        }

        private async void OnScreenCapture(AutomationElement element)
        {
            WindowResult resultdr = await ToolDialogs.Program.ShowWindowSelectRect(this, SelectRectFunction.Select);
            if (resultdr.dr == DialogResult.OK && resultdr.ClipImage != null)
            {
                string imageName = App.helpers.SaveImage(resultdr.ClipImage);
                if (imageName.Length > 0)
                {
                    cThumbImage.Capture(ClassSystem.Center(resultdr.ClipRect));
                    BaseUIBlock block = new BaseUIBlock();
                    block.ID = BlockID;
                    block.InternalName = CurrentInternalName;
                    block.Selector = new BlockSelector();
                    block.ImageName = System.IO.Path.GetFileNameWithoutExtension(imageName);
                    OnToolsSuccess(block);
                    return;
                }
            }
            OnToolsCancel();
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                int waitsec = FindImage.WaitSeconds(block);
                Stopwatch sw = Stopwatch.StartNew();
                while (true)
                {
                    using (SkiaSharp.SKBitmap imageSearch = App.helpers.CaptureScreen(),
                        imageTemplate = App.helpers.LoadImage(block.ImageName))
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
                        if (FindImage.Count(block, imageSearch, imageTemplate, waitsec, sw))
                            return;
                    }
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

        public void CaptureCVCancel()
        {
        }

        public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SkiaSharp.SKBitmap imageCaptureCV)
        {
        }
    }

    /// <summary>
    /// What the FindImage steps share: the wait and the comparison of the block, and one count.
    /// </summary>
    internal static class FindImage
    {
        /// <summary>WaitTime in seconds; 1 when it is unset or not positive.</summary>
        internal static int WaitSeconds(BaseUIBlock block)
        {
            return block.WaitTime.HasValue && block.WaitTime.Value > 0 ? (int)block.WaitTime.Value : 1;
        }

        /// <summary>
        /// Counts the matches of the template in the picture by the block's CompareType and
        /// Percent (as the ClickImage steps compare). True once the result is set: matches were
        /// found, or the wait is over and the count is 0.
        /// </summary>
        internal static bool Count(BaseUIBlock block, SkiaSharp.SKBitmap imageSearch, SkiaSharp.SKBitmap imageTemplate, int waitsec, Stopwatch sw)
        {
            int matchMethod = 1; // TM_SQDIFF_NORMED; an unknown compare type keeps it
            if (block.CompareType == "CCORR")
                matchMethod = 3; // TM_CCORR_NORMED
            else if (block.CompareType == "CCOEFF")
                matchMethod = 5; // TM_CCOEFF_NORMED
            else if (block.CompareType == "NATIVE")
                matchMethod = 10;
            float minPercent = block.Percent ?? 95;

            OCRModules.MatchImageResult matchImage = App.helpers.SearchImage(imageSearch, imageTemplate, matchMethod, minPercent, 0, true, waitsec);
            if (matchImage != null && matchImage.CountMatches > 0)
            {
                block.Result = PSResult.Success(matchImage.CountMatches);
                return true;
            }
            if (sw.Elapsed.TotalSeconds > waitsec)
            {
                block.Result = PSResult.Success(0);
                return true;
            }
            return false;
        }
    }
}
