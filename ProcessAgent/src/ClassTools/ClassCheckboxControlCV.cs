/*
 * Lets the user pick an on-screen checkbox, then reads or sets its state by image recognition
 * instead of by querying the control. Capture starts element highlighting, and a confirmed pick
 * becomes a block with action "Verify" through GenerateToolsSuccess. Processed finds the element
 * by its selector and screenshots its bounds, padded by 7 pixels. It passes the image to a
 * recognizer and works out the checked state from the returned rectangle types. It then verifies,
 * checks, unchecks or toggles the box by clicking, and stores the outcome in block.Result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Helpers;
using MainHelpers;
using ProcessAgent.Helpers;

namespace ProcessAgent.ClassTools
{
    public class ClassCheckboxControlCV : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        public override void Capture()
        {
            base.Capture();
            // CurrentSelectedElement holds the desktop until OnToolsOK replaces it with the picked
            // element.
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(ProcessAgent.Properties.Resources.HighlightCtrl);
            // OnToolsOK runs when the user confirms a highlighted element, and OnToolsCancel runs
            // when the pick is abandoned.
            cHighlightElement.Start(OnToolsOK, OnToolsCancel, ControlHighlightElement.HighlightType.Basic);
        }

        void OnToolsOK(ProcessAgent.Automation.AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        /// <summary>
        /// Builds the recorded block from the current tool state with action "Verify";
        /// IsPanelGenerateNameType receives the block by ref and may change it before
        /// OnToolsSuccess gets it.
        /// </summary>
        void GenerateToolsSuccess()
        {
            BaseUIBlock blockdata = new BaseUIBlock();
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType; ;
            blockdata.Selector = CurrentSelectedElement.Selector;
            blockdata.Action = "Verify";
            IsPanelGenerateNameType(ref blockdata);
            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Success is set first, so a block with an empty selector returns as a success
                // without touching the screen.
                block.Result = PSResult.Success();

                if (block.Selector.IsEmpty())
                    return;

                // Only Computer Vision selectors are accepted; any other selector kind ends with
                // an internal error result.
                if (!block.Selector.IsCV())
                {
                    block.Result = PSResult.InternalError("Selector is not Computer Vision");
                    return;
                }

                if (App.IsDebugMode)
                    App.StopGlobalHook();

                ProcessAgent.AutomationHelpers.FindElementEnum findmeth = ProcessAgent.AutomationHelpers.FindElementEnum.None;
                ProcessAgent.Automation.AutomationElement resultElement = null;
                if (!App.helpers.WaitFindElement(block, findmeth, out resultElement))
                {
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }

                // Only the exact strings "Left" and "Right" change the offset; any other value,
                // including null, keeps Center.
                ProcessAgent.AutomationHelpers.ClickOffsetEnum clickOffsetEnum = ProcessAgent.AutomationHelpers.ClickOffsetEnum.Center;
                if (block.ClickOffset == "Left")
                    clickOffsetEnum = ProcessAgent.AutomationHelpers.ClickOffsetEnum.Left;
                if (block.ClickOffset == "Right")
                    clickOffsetEnum = ProcessAgent.AutomationHelpers.ClickOffsetEnum.Right;

                // Grows the box by 7 pixels on every side, so a 20x20 element at (100,50) is
                // captured as 34x34 at (93,43).
                Rectangle bounds = resultElement.BoundingRectangle;
                bounds.X -= 7;
                bounds.Y -= 7;
                bounds.Width += 14;
                bounds.Height += 14;

                String filepath = Paths.GetTempFile(".png");
                String filejson = Paths.GetTempFile(".json");

                File.Delete(filepath);
                SkiaSharp.SKBitmap bmp = App.helpers.CaptureScreen(bounds);
                bmp.Save(filepath, 100);

                List<CaptureCVRect> resultCV = new List<CaptureCVRect>();
                // recognizeCV reads the saved PNG, is given the JSON path, and fills resultCV. The
                // JSON file is deleted afterwards, and a failed delete is ignored.
                App.helpers.recognizeCV(filepath, filejson, ref resultCV);
                try
                {
                    File.Delete(filejson);
                }
                catch { }

                // The last rectangle of type 3 or 4 decides the state; other types are ignored,
                // and if there are none the box counts as unchecked. For example, types [4, 3]
                // give false.
                Boolean result = false;
                foreach (CaptureCVRect rect in resultCV)
                {
                    if (rect.Type == 3)
                        result = false;
                    if (rect.Type == 4)
                        result = true;
                }

                // These are independent string checks; an unrecognized action leaves the plain
                // Success() set at the start, with no state value.
                if (block.Action == "Verify")
                {
                    block.Result = PSResult.Success(result);
                }
                if (block.Action == "Check")
                {
                    // Clicks only when the box was seen unchecked, then reports true without
                    // capturing the screen again.
                    if (result == false)
                        resultElement.Click(clickOffsetEnum);
                    result = true;
                    block.Result = PSResult.Success(result);
                }
                if (block.Action == "Uncheck")
                {
                    if (result == true)
                        resultElement.Click(clickOffsetEnum);
                    result = false;
                    block.Result = PSResult.Success(result);
                }
                if (block.Action == "Switch")
                {
                    // Always clicks once and reports the opposite of the state detected before the
                    // click.
                    resultElement.Click(clickOffsetEnum);
                    result = !result;
                    block.Result = PSResult.Success(result);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the steps above becomes an internal block error carrying the
                // exception message.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

    }
}
