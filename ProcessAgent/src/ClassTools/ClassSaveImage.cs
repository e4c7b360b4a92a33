/*
 * Lets the user pick an on-screen element, then later saves that element's image to a temporary
 * PNG whose path becomes the block's result. Capture starts highlighting with the desktop as the
 * preset selection, and the chosen element's selector is written into a new block handed to
 * OnToolsSuccess. Processed finds the element by selector and calls SaveImage, which uses the
 * block's TypeMechanizm to pick how to get the image: decode a base64 data value, download from a
 * URL, or capture the element's screen rectangle. An empty path from SaveImage means failure.
 */
using System;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using Desktop.Robot;
using MainHelpers;
using ProcessAgent.AutomationHelpers;
using static Helpers.ClassSystem;
using Serializer;

namespace ProcessAgent.ClassTools
{
    public class ClassSaveImage : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();

            // The desktop element is preset so that a selection exists before the user picks
            // anything.
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnSaveImage, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic, AutomationHelpers.FindElementEnum.None);
        }

        private void OnSaveImage(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            // With no selected element, this falls back to the element under the cursor. An error
            // is reported only if that lookup also yields null.
            if (CurrentSelectedElement == null)
                CurrentSelectedElement = App.cWork.UIAutomation.FromPoint((System.Drawing.Point)App.helpers.GetCursor(0, 0));
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            var blockdata = new BaseUIBlock();

            //Parser Information
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;

            //Parser Selector
            blockdata.Selector = CurrentSelectedElement.Selector;

            //Generate NameType == "1" to Selector
            IsPanelGenerateNameType(ref blockdata);

            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // An empty selector returns without setting Result.
                if (block.Selector.IsEmpty())
                    return;
                var findelement = FindElementEnum.None;
                // Only an AutoScroll explicitly set to false adds IgnoreScroll. Null or true keeps
                // the default lookup.
                if (block.AutoScroll != null)
                    if (block.AutoScroll.Value == false)
                        findelement |= FindElementEnum.IgnoreScroll;

                var internetelement = App.helpers.FindElement(block, findelement);
                if (internetelement != null)
                {
                    var adefile = SaveImage(internetelement, block);
                    // An empty path is how SaveImage signals failure, including after a logged
                    // exception.
                    if (adefile.Length == 0)
                    {
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: error save image");
                        return;
                    }
                    block.Result = PSResult.Success(adefile);
                    return;
                }
                else
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

        private string SaveImage(AutomationElement element, BaseUIBlock block)
        {
            try
            {
                // The temporary file name has its extension changed to .png, and each mechanism
                // writes to that path.
                var tempfile = System.IO.Path.ChangeExtension(System.IO.Path.GetTempFileName(), ".png");
                if (block.TypeMechanizm == "Direct")
                {
                    var source = element.SaveImageInternet(0);
                    // Direct mode needs a value containing "base64". Everything after the first
                    // "base64," is decoded, e.g. "data:image/png;base64,AAAA" keeps "AAAA".
                    if (source.Length == 0 || source.Contains("base64") == false)
                        return "";
                    var offset = source.IndexOf("base64,");
                    offset = offset + "base64,".Length;
                    source = source.Substring(offset);
                    var data = System.Convert.FromBase64String(source);
                    System.IO.File.WriteAllBytes(tempfile, data);
                }
                else if (block.TypeMechanizm == "Download")
                {
                    // Download mode asks SaveImageInternet with argument 1 for a URL. An empty URL
                    // means there is nothing to fetch.
                    var url = element.SaveImageInternet(1);
                    if (url.Length == 0)
                        return "";
                    using (var client = new System.Net.WebClient())
                        client.DownloadFile(url, tempfile);
                }
                else if (block.TypeMechanizm == "Screenshot")
                {
                    // Screenshot mode refreshes the window rectangle, then captures the element's
                    // bounding rectangle and saves it at quality 100.
                    GetProcessWindowRect(ref block);
                    
                    //Save Image
                    using (var bitmap = App.helpers.CaptureScreen(element.BoundingRectangle))
                        MainHelpers.ImageExtensions.Save(bitmap, tempfile, 100);
                }
                return tempfile;
            }
            catch (Exception ex)
            {
                // Any exception is written to the process log, and the empty return marks the
                // failure.
                App.cLog.WriteProcessLog(ex.Message);
                return "";
            }
        }
    }
}
