/*
 * Records a selector for a picked element and later reports where that element is on screen.
 * Capture highlights elements on the desktop, and the picked element, or the one under the cursor,
 * becomes the selector of a new block. Processed focuses the target window, looks for the element
 * with a one-second wait, and returns its bounding rectangle as a success.
 */
using Newtonsoft.Json;
using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using ProcessAgent.Properties;
using MainHelpers;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassBaseSelector : ClassBase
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

            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnHighlightElement, OnToolsCancel, ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
        }
        private void OnHighlightElement(AutomationElement element)
        {
            CurrentSelectedElement = element;

            GenerateToolsSuccess();
        }
        private void GenerateToolsSuccess()
        {
            if (CurrentSelectedElement == null)
                CurrentSelectedElement = App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(0, 0), FindElementEnum.None);
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            var block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;
            block.Selector = CurrentSelectedElement.Selector;
            IsPanelGenerateNameType(ref block);
            OnToolsSuccess(block);
        }
        internal override void Processed(BaseUIBlock block)
        {
            // Preset to success with an empty rectangle, which is also the result for an empty
            // selector or an element not found; callers can tell those cases apart only by the
            // empty rectangle.
            block.Result = PSResult.Success(new System.Drawing.Rectangle());
            try
            {
                if (block.Selector.IsEmpty()) return;

                GetProcessWindowRect(ref block);

                FindElementEnum _findelement = FindElementEnum.None;
                if (block.AutoScroll != null)
                {
                    if (block.AutoScroll == false) _findelement = _findelement | FindElementEnum.IgnoreScroll;
                }

                // Forces a one-second WaitTime, whatever value the block held.
                block.WaitTime = 1;
                AutomationElement element;
                if (App.helpers.WaitFindElement(block, _findelement, out element) == false)
                {
                    block.Result = PSResult.Success(new System.Drawing.Rectangle());
                    return;
                }
                block.Result = PSResult.Success(element.BoundingRectangle);
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
        #endregion
    }
}
