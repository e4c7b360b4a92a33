using ProcessAgent.Automation;
using ProcessAgent.AutomationHelpers;
using ProcessAgent.Helpers;
using MainHelpers;
using System;
using System.Collections.Generic;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that finds an element and hands back all its attributes (name, class, id, bounds,
    /// states... as the element's snapshot gives them), a desktop element or a browser node alike.
    /// </summary>
    public class ClassGetAttributes : ClassBase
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
            cHighlightElement.Start(OnGetAttributes, OnToolsCancel, ControlHighlightElement.HighlightType.Basic, FindElementEnum.None);
        }

        private void OnGetAttributes(AutomationElement element)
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

            BaseUIBlock block = new BaseUIBlock();
            block.ID = BlockID;
            block.InternalName = CurrentInternalName;
            block.InternalType = CurrentInternalType;
            block.Selector = CurrentSelectedElement.Selector;
            IsPanelGenerateNameType(ref block);
            OnToolsSuccess(block);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                if (block.Selector.IsEmpty())
                    return;

                FindElementEnum flags = FindElementEnum.None;
                if (block.AutoScroll != null && !block.AutoScroll.Value)
                    flags |= FindElementEnum.IgnoreScroll | FindElementEnum.IgnoreRectangle;

                AutomationElement element = null;
                if (!App.helpers.WaitFindElement(block, flags, out element))
                    return;
                if (element == null)
                {
                    block.Result = PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }

                block.Result = PSResult.Success(element.GetSnapshot() ?? new Dictionary<string, string>());
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
