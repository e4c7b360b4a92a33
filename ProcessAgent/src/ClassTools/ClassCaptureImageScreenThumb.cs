/*
 * Lets the user cut a region of the screen as a template image, and later finds that template on
 * screen to hover over it or click it. Capture starts the highlighter in screen mode, and
 * OnScreenCapture opens the region dialog; a clipped image is saved and its name is sent with the
 * selector block ID to the connected client. Processed repeatedly captures the screen and searches
 * it for the stored image until it is found or the wait runs out, then moves the pointer to the
 * match plus the stored offset and acts there.
 */
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using MainHelpers;
using MyShapes;
using SkiaSharp;
using System;
using System.ServiceModel.Channels;
using System.Diagnostics;

namespace ProcessAgent.ClassTools
{
    public class ClassCaptureImageScreenThumb : ClassBase, ToolDialogs.IClassEmpty
    {
        #region Destructor
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion

        #region Public
        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            cHighlightElement.Start(OnScreenCapture, OnToolsCancel, ControlHighlightElement.HighlightType.Screen, FindElementEnum.None);
        }
        private async void OnScreenCapture(AutomationElement element)
        {
            // Every path ends in OnToolsCancel, so no ToolsSuccess event is raised from here; the
            // image name reaches the other side only through App.cClient.Send, and only when the
            // client is connected.
            var isCaptureCV = await ToolDialogs.Program.ShowWindowSelectRect(this, SelectRectFunction.SelectRegionImage);

            if (isCaptureCV.dr == DialogResult.OK)
            {
                if (isCaptureCV.ClipImage != null)
                {
                    var blocks = new BaseUIBlock();
                    blocks.ImageName = App.helpers.SaveImage(isCaptureCV.ClipImage);
                    // An empty saved name skips the send but still closes the tool.
                    if (blocks.ImageName.Length > 0)
                    {
                        var state = new ScriptState();
                        state.ImageScreenThumb = blocks.ImageName; // сохранили уникальное имя
                        state.SelectorBlockID = App.cData.ThisCommand.BlockID;
                        var strText = Serializer.Xml.Serialize(state);
                        if (App.cClient.IsConnected)
                        {
                            App.cClient.Send(strText);
                        }
                    }
                    OnToolsCancel();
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
        /// Builds a Click block that carries the image name and the point offset inside the image,
        /// with an empty selector.
        /// </summary>
        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            var blockUIElement = new BaseUIBlock();
            blockUIElement.ID = BlockID;
            blockUIElement.InternalName = CurrentInternalName;
            blockUIElement.Selector = new BlockSelector();
            blockUIElement.Action = "Click";
            blockUIElement.ImageName = blockdata.ImageName;
            blockUIElement.ImagePointX = blockdata.ImagePointX;
            blockUIElement.ImagePointY = blockdata.ImagePointY;
            OnToolsSuccess(blockUIElement);
        }
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Preset to an error, so an exit without a later assignment reports failure.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR...");

                // A WaitTime above 0 sets the search time in seconds; null, 0 or a negative value
                // keeps 1 second.
                int _retry = 1;
                if (block.WaitTime != null)
                {
                    if (block.WaitTime.Value > 0) _retry = (int)block.WaitTime;
                }
                if (_retry < 0) _retry = 1;

                Stopwatch iwatch = Stopwatch.StartNew();

                string _comp = "SQDIFF";
                int __comp = 1;
                if (block.CompareType != null) _comp = block.CompareType;

                float _percent = 95;
                if (block.Percent != null) _percent = (float)block.Percent;
                int _imageindex = 0;
                if (block.IndexImage != null) _imageindex = (int)block.IndexImage;

                // Comparison names become the codes SearchImage takes; CSHARP and NATIVE share a
                // code, and an unknown name keeps code 1. Percent defaults to 95 and IndexImage to
                // 0.
                if (_comp == "SQDIFF") __comp = 1;
                else if (_comp == "CCORR") __comp = 3;
                else if (_comp == "CCOEFF") __comp = 5;
                else if (_comp == "CSHARP") __comp = 10;
                else if (_comp == "NATIVE") __comp = 10;

                OCRModules.MatchImageResult finds = null;

                while (true)
                {
                    // The screen and the template are captured and loaded again on each pass and
                    // disposed at the end of it.
                    using (SKBitmap sk1 = App.helpers.CaptureScreen())
                    using (SKBitmap sk2 = App.helpers.LoadImage(block.ImageName))
                    {
                        finds = App.helpers.SearchImage(sk1, sk2, __comp, _percent, _imageindex, false, _retry);
                        if (finds != null) break;
                        // On timeout, both bitmaps are written to the process log under this
                        // tool's block ID before the not-found error is returned.
                        if (iwatch.Elapsed.TotalSeconds > _retry)
                        {
                            block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE");
                            App.cLog.WriteProcessLog(sk1, BlockID, "bmp1");
                            App.cLog.WriteProcessLog(sk2, BlockID, "bmp2");
                            return;
                        }
                    }

                    System.Threading.Thread.Sleep(1000);
                }

                if (finds == null) return;

                // The target point is the top-left of the match plus the stored offset. Example: a
                // match at (200, 150) with ImagePointX 10 and ImagePointY 5 gives (210, 155).
                int getpositionx = finds.Rect.X + (int)block.ImagePointX;
                int getpositiony = finds.Rect.Y + (int)block.ImagePointY;
                var getpoint = new System.Drawing.Point(getpositionx, getpositiony);

                App.helpers.SimulateMove(getpoint, block);

                // "Over" leaves the pointer on the point and waits OverTime seconds when that
                // value is positive; any other action clicks there.
                if (block.Action == "Over")
                {
                    App.helpers.CursorPosition = getpoint;
                    if (block.OverTime != null)
                    {
                        int _sleep = (int)block.OverTime;
                        if (_sleep > 0)
                        {
                            System.Threading.Thread.Sleep(_sleep * 1000);
                        }
                    }
                }
                else
                {
                    App.helpers.SimulateClick(getpoint, block);
                }

                block.Result = PSResult.Success();
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
        #endregion

        public void CaptureCVCancel()
        {
        }

        public void CaptureCVSuccess(string captureCVData, MyPoint offsetCaptureCV, SKBitmap imageCaptureCV)
        {
        }
    }
}
