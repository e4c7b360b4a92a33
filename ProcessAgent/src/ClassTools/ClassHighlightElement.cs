/*
 * Records a selector for a picked UI element and, at run time, finds that element and draws a
 * highlight around it for a set time. GenerateToolsSuccess falls back to the element under the
 * cursor, builds the block from its selector and lets IsPanelGenerateNameType adjust it before
 * OnToolsSuccess. Processed searches once, without the wait used by the other tools, then draws
 * the highlight. It blocks the thread for the same time and reports success or element-not-found.
 */
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassHighlightElement : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Захватыывает селектор элемента
        /// </summary>
        public override void Capture()
        {
            base.Capture();

            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnHighlightElement, OnToolsCancel, ControlHighlightElement.HighlightType.Basic,
                AutomationHelpers.FindElementEnum.None);
        }
        private void OnHighlightElement(AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            if (CurrentSelectedElement == null)
                CurrentSelectedElement =
                    App.cWork.UIAutomation.FromPoint(
                        App.helpers.GetCursor(0, 0),
                        AutomationHelpers.FindElementEnum.None);

            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }

            BaseUIBlock blockdata = new BaseUIBlock();
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;
            blockdata.Selector = CurrentSelectedElement.Selector;

            IsPanelGenerateNameType(ref blockdata);

            OnToolsSuccess(blockdata);
        }

        /// <summary>
        /// Функция обработки блока
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            // Result is set to success first, so an empty selector, which returns early, still
            // reports success.
            block.Result = MainHelpers.PSResult.Success();
            try
            {
                if (block.Selector.IsEmpty())
                    return;

                GetProcessWindowRect(ref block);

                AutomationHelpers.FindElementEnum flags = AutomationHelpers.FindElementEnum.None;
                if (block.AutoScroll != null)
                    if (!block.AutoScroll.Value)
                    {
                        flags |= AutomationHelpers.FindElementEnum.IgnoreScroll;
                    }
                
                // Only the exact value "FullPath" adds IsHighlight to the search flags.
                if (block.HighlightType == "FullPath")
                {
                    flags |= AutomationHelpers.FindElementEnum.IsHighlight;
                }

                // The time is in milliseconds, as the Sleep below uses it; null, zero or negative
                // gives 1000, and 1500 highlights for one and a half seconds.
                int highlighttime = 1000;
                if (block.HighlightTime != null)
                    highlighttime = block.HighlightTime.Value;
                if (highlighttime <= 0)
                    highlighttime = 1000;

                var element = App.helpers.FindElement(block, flags);

                // SpyAgentLocator is closed before drawing and again after the pause.
                App.SpyAgentLocator.Close();

                if (element != null)
                {
                    element.DrawHighlight(highlighttime, "");
                    // Sleep blocks the calling thread, so the block finishes only after the
                    // highlight time has passed.
                    System.Threading.Thread.Sleep(highlighttime);
                    App.SpyAgentLocator.Close();
                    block.Result = MainHelpers.PSResult.Success();
                }
                else
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
