using System;
using System.Diagnostics;
using System.Drawing;
using MainHelpers;
using MyShapes;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ToolDialogs;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that counts where a saved image stands inside a selected control, or inside the
    /// process window when there is no selector: the number of matches, 0 when the image is not
    /// found within WaitTime seconds.
    /// </summary>
    public class ClassFindImageControl : ClassBase, ToolDialogs.IClassEmpty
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

        private async void OnScreenCapture(AutomationElement element)
        {
            CurrentSelectedElement = element;
            App.SpyAgentLocator.Close();
            App.ShowTextOverlay.Close();
            WindowResult resultdr = await ToolDialogs.Program.ShowWindowSelectRect(this, SelectRectFunction.Select);
            if (resultdr.dr == DialogResult.OK && resultdr.ClipImage != null && CurrentSelectedElement != null)
            {
                string imageName = App.helpers.SaveImage(resultdr.ClipImage);
                if (imageName.Length > 0)
                {
                    cThumbImage.Capture(ClassSystem.Center(resultdr.ClipRect));
                    BaseUIBlock block = new BaseUIBlock();
                    block.ID = BlockID;
                    block.InternalName = CurrentInternalName;
                    block.Selector = CurrentSelectedElement.Selector;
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
                FindElementEnum findMethod = FindElementEnum.None;
                if (block.AutoScroll.HasValue && block.AutoScroll.Value == false)
                    findMethod |= FindElementEnum.IgnoreScroll;

                int waitsec = FindImage.WaitSeconds(block);
                Stopwatch sw = Stopwatch.StartNew();

                Rectangle recsearch;
                if (block.Selector.IsNotEmpty())
                {
                    AutomationElement element;
                    if (!App.helpers.WaitFindElement(block, findMethod, out element))
                        return;
                    recsearch = element.BoundingRectangle;
                }
                else
                {
                    recsearch = GetProcessWindowRect(ref block);
                }
                if (recsearch.IsEmpty)
                {
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDWINDOWRECTANGLE");
                    return;
                }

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
}
