/*
 * Records a selector for a UI element picked on screen and, at run time, counts how many elements
 * match it. Capture makes the desktop the current element, shows the overlay hint and starts the
 * highlighter in multi-match mode. The pick callback stores the element, and GenerateToolsSuccess
 * packs its selector into a new block for OnToolsSuccess. Processed waits for matches using
 * count-only search flags, then stores the match count or an element-not-found error as the block
 * result.
 */
using ProcessAgent.Automation;
using ProcessAgent.Helpers;

namespace ProcessAgent.ClassTools
{
    public class ClassGetElementsCount : ClassBase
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
            cHighlightElement.Start(OnGetElementsCount, OnToolsCancel, ControlHighlightElement.HighlightType.Basic,
                AutomationHelpers.FindElementEnum.IsMultiple);
        }

        private void OnGetElementsCount( AutomationElement element)
        {
            CurrentSelectedElement = element;
            GenerateToolsSuccess();
        }

        private void GenerateToolsSuccess()
        {
            // If the highlighter passed no element, this falls back to the element under the
            // cursor, in the same multi-match mode as the capture.
            if (CurrentSelectedElement == null)
                CurrentSelectedElement =
                    App.cWork.UIAutomation.FromPoint(
                        App.helpers.GetCursor(0, 0), 
                        AutomationHelpers.FindElementEnum.IsMultiple);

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

            OnToolsSuccess(blockdata);
        }

        /// <summary>
        /// Функция обработки блока
        /// </summary>
        /// <param name="block"></param>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // An empty selector returns without setting Result, so the block keeps whatever
                // result it already had.
                if (block.Selector.IsEmpty())
                    return;

                AutomationHelpers.FindElementEnum flags = AutomationHelpers.FindElementEnum.OnlyCount;
                flags |= AutomationHelpers.FindElementEnum.IgnoreScroll;
                flags |= AutomationHelpers.FindElementEnum.IgnoreRectangle;

                // If the wait reports failure, this method returns without setting Result itself.
                if (!App.helpers.WaitFindAllElement(block, block, this ,flags))
                    return;

                var elements = App.helpers.FindAllElement(block, flags);

                // Only a null list counts as not found; an empty list is a success with a count of
                // zero.
                if(elements!=null)
                    block.Result = MainHelpers.PSResult.Success(elements.Count);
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
