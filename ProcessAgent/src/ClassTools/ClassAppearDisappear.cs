/*
 * Records a wait-for-element step and later runs it by polling until the element appears or
 * disappears. Capture starts element highlighting on the desktop. The picked element becomes the
 * selector of a new block, whose appearance mode comes from CommandString, from the constructor
 * flag, or is left unset, and that block goes to OnToolsSuccess. Processed replays such a block by
 * searching once a second until the wanted state is seen or WaitTime seconds pass, and writes
 * either a success with the elapsed seconds or a not-found error.
 */
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using MainHelpers;
using SkiaSharp;
using System;
using System.Diagnostics;
using System.Threading;

namespace ProcessAgent.ClassTools
{
    public class ClassAppearDisappear : ClassBase
    {
        #region Variables
        /// <summary>
        /// Set only through the constructor; it makes a capture without a command string default to
        /// an "Appear" step.
        /// </summary>
        private bool IsElementExists = false;
        #endregion

        #region Construction
        public ClassAppearDisappear()
        {
        }
        public ClassAppearDisappear(bool isElementExists)
        {
            IsElementExists = isElementExists;
        }
        #endregion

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

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnAppearDisappear, OnToolsCancel, ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
        }
        private void OnAppearDisappear(AutomationElement element)
        {
            CurrentSelectedElement = element;

            // A non-empty CommandString takes precedence over IsElementExists; both paths fix the
            // wait at 10 seconds.
            if (CommandString != null && CommandString.Length > 0)
            {
                var command = new BaseUIBlock();
                command.AppearType = CommandString;
                command.WaitTime = 10;
                GenerateToolsSuccess(command);
            }
            else if (IsElementExists)
            {
                var command = new BaseUIBlock();
                command.AppearType = "Appear";
                command.WaitTime = 10;
                GenerateToolsSuccess(command);
            }
            else
            {
                // No mode and no wait time are set here, so the block keeps BaseUIBlock's
                // defaults.
                GenerateToolsSuccess(new BaseUIBlock());
            }
        }
        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            var blockUIElement = new BaseUIBlock();
            blockUIElement.ID = BlockID;
            blockUIElement.InternalName = CurrentInternalName;
            blockUIElement.InternalType = CurrentInternalType;
            blockUIElement.Selector = CurrentSelectedElement.Selector;
            blockUIElement.AppearType = blockdata.AppearType;
            blockUIElement.WaitTime = blockdata.WaitTime;
            IsPanelGenerateNameType(ref blockUIElement);
            OnToolsSuccess(blockUIElement);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = null;
                // A block with no selector succeeds at once with zero seconds.
                if (block.Selector.IsEmpty())
                {
                    block.Result = PSResult.Success(0);
                    return;
                }

                // Only a count is needed, so rectangle checks are skipped; scrolling is skipped as
                // well only when AutoScroll is explicitly false.
                FindElementEnum _finditems = FindElementEnum.OnlyCount | FindElementEnum.IgnoreRectangle;
                if (block.AutoScroll != null)
                {
                    if (block.AutoScroll == false) _finditems = _finditems | FindElementEnum.IgnoreScroll;
                }

                // Called to focus the target window; the returned rectangle is not used here.
                GetProcessWindowRect(ref block);

                // A null or negative WaitTime becomes 0, which still allows one search before the
                // timeout check ends the loop.
                int _search = block.WaitTime ?? 0;
                if (_search < 0) _search = 0;

                // The mode is compared in lower case, so "Appear" and "appear" both match; any
                // other mode never succeeds and ends with the not-found error after the timeout.
                string thisstate = block.AppearType.ToLower();

                var iwatch = Stopwatch.StartNew();
                while (true)
                {
                    var FindElement = App.helpers.FindElement(block, _finditems);
                    if (thisstate == "appear" && FindElement != null)
                    {
                        iwatch.Stop();
                        block.Result = PSResult.Success((int)iwatch.Elapsed.TotalSeconds);
                        break;
                    }
                    else if (thisstate == "disappear" && FindElement == null)
                    {
                        iwatch.Stop();
                        block.Result = PSResult.Success((int)iwatch.Elapsed.TotalSeconds);
                        break;
                    }
                    else
                    {
                        // Example: with WaitTime 3, the loop stops once more than 3 seconds have
                        // passed, which is after about four searches because of the one-second
                        // sleeps.
                        if (iwatch.Elapsed.TotalSeconds > _search)
                        {
                            break;
                        }
                    }
                    Thread.Sleep(1000);
                    // App.cCache is cleared after each sleep, so each repeated search starts with
                    // an empty cache.
                    App.cCache.Clear();
                }
                iwatch.Stop();
                // Applies only when no success was recorded, which means the loop ended by
                // timeout.
                block.Result = block.Result ?? PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR " + ex.Message);
            }
        }
        #endregion
    }
}
