/*
 * Stores a UI element chosen by the user as a block holding its selector and a quoted text value,
 * and at run time finds that element again and writes text into it. Capture starts highlighting,
 * and OnSetUIText passes a fresh block to GenerateToolsSuccess, which builds the stored block and
 * hands it to OnToolsSuccess. Processed clears App.cCache, waits for the element using the block's
 * scroll setting and calls SetText, turning any exception into an error result.
 */
using Helpers;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using SherpaAXUI;
using System;
using MainHelpers;
using Automation =  ProcessAgent.Automation;

namespace ProcessAgent.ClassTools
{
    public class ClassSetUIText : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }


        #region "Capture"



        public override void Capture()
        {
            base.Capture();

            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();

            App.ShowTextOverlay.Show(ProcessAgent.Properties.Resources.HighlightCtrl);

            cHighlightElement.Start(OnSetUIText, OnToolsCancel);
        }



        private void OnSetUIText(Automation.AutomationElement element)
        {
            CurrentSelectedElement = element;

            var block = new BaseUIBlock();

            // Only UITextValue and UITextType are read from this block, and the stored block is a
            // separate one built inside GenerateToolsSuccess.
            GenerateToolsSuccess(block);
        }



        private void GenerateToolsSuccess(BaseUIBlock blockdata)
        {
            var block = new BaseUIBlock();
            block.ID = BlockID;

            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;

            block.Selector = CurrentSelectedElement.Selector;
            // The value is escaped with EscapeTextPS first and then wrapped in double quotes.
            block.UITextValue = "\"" + ClassSystem.EscapeTextPS(blockdata.UITextValue) + "\"";
            block.UITextType = blockdata.UITextType;


            IsPanelGenerateNameType(ref block);

            OnToolsSuccess(block);
        }


        #endregion "Capture"



        #region "Processed"




        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // Without a selector there is nothing to find, so the method returns without
                // setting Result.
                if (block.Selector.IsEmpty())
                {
                    return;
                }


                // The clearing comes before WaitFindElement, so the search starts with an empty
                // App.cCache.
                App.cCache.Clear();


                FindElementEnum findenum = FindElementEnum.None;
                if (block.AutoScroll != null)
                {
                    if (!block.AutoScroll.Value)
                    {
                        // Unlike ClassSetUICursor, turning AutoScroll off here also adds
                        // IgnoreRectangle. A null or true value leaves FindElementEnum.None.
                        findenum |= FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;
                    }
                }

                Automation.AutomationElement element = null;
                // On a failed wait the method returns without setting Result, so what the block
                // reports depends on WaitFindElement.
                if (!App.helpers.WaitFindElement(block, block, findenum, out element))
                {
                    return;
                }

                if (element != null)
                {
                    bool useclick = false;
                    if (block.UseClick != null)
                    {
                        // UseClick counts as false when it is null.
                        useclick = block.UseClick.Value;
                    }

                    SetText(element, block.UITextValue, block.UITextType, block.AttributeName, useclick);
                }
                else
                {
                    // This is reached only when WaitFindElement reports success but returns a null
                    // element.
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                }

            }
            catch (Exception e)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + e.Message);
            }
        }


        /// <summary>
        /// Any exception from writing the value is passed on, so Result shows a failed write.
        /// </summary>
        private void SetText(Automation.AutomationElement element, string value, string type, string attributeName, bool useclick)
        {
            try
            {
                element.SetText(value, type, attributeName, useclick);
            }
            catch
            {
                throw;
            }
           

        }


        #endregion "Processed"
    }
}
