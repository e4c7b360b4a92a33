/*
 * Chooses an option by its text inside a selected element. Capture lets the user pick the element,
 * and GenerateToolsSuccess copies its selector and the passed block's UITextValue into a fresh
 * block for OnToolsSuccess. Processed waits for the element, retries with a lookup that ignores
 * the bounding rectangle, and reports success only when SelectOption returns true.
 */
using System;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using MainHelpers;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
    public class ClassSelectOption : ClassBase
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
            cHighlightElement.Start(OnSelectOption, OnToolsCancel, Helpers.ControlHighlightElement.HighlightType.Basic, AutomationHelpers.FindElementEnum.None);
        }

        private void OnSelectOption(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess(new BaseUIBlock());
        }

        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            var finalblockdata = new BaseUIBlock();

            //Parser Information
            finalblockdata.ID = BlockID;
            finalblockdata.InternalName = CurrentInternalName;
            finalblockdata.InternalType = CurrentInternalType;

            //Parser Selector
            finalblockdata.Selector = CurrentSelectedElement.Selector;

            finalblockdata.UITextValue = blockdata.UITextValue;

            //Generate NameType == "1" to Selector
            IsPanelGenerateNameType(ref finalblockdata);

            OnToolsSuccess(finalblockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // An empty selector returns without setting Result.
                if (block.Selector.IsEmpty())
                    return;

                var findelement = FindElementEnum.None;
                if (block.AutoScroll != null)
                    if (block.AutoScroll.Value == false)
                        findelement |= FindElementEnum.IgnoreScroll;

                AutomationElement internetelement = null;
                // A false return from WaitFindElement ends processing without this method setting
                // Result.
                if (!App.helpers.WaitFindElement(block, findelement, out internetelement))
                    return;

                // If the wait returned no element, a second lookup adds IgnoreRectangle to the
                // same flags.
                if (internetelement == null)
                    internetelement = App.helpers.FindElement(block, findelement | FindElementEnum.IgnoreRectangle);
                if (internetelement != null)
                {
                    // A failed selection names the option text in the error, while a missing
                    // element names the selector instead.
                    if (SelectOptionProcessed(internetelement, block.UITextValue))
                        block.Result = PSResult.Success();
                    else
                        block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.UITextValue);
                }
                else
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }

        private bool SelectOptionProcessed(AutomationElement element, string text)
        {
            try
            {
                // Exceptions from SelectOption are turned into false, so they surface as not-found
                // errors rather than internal errors.
                return element.SelectOption(text);
            }
            catch
            {
                return false;
            }
        }
    }
}
