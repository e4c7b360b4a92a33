using ProcessAgent.Automation;
using ProcessAgent.Helpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that drags the element of Selector onto the element of Selector2, from the centre of
    /// one to the centre of the other. Capturing picks the two elements one after the other.
    /// </summary>
    public class ClassDragAndDrop : ClassBase
    {
        private BlockSelector _first;

        public override void Capture()
        {
            base.Capture();
            _first = null;
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.DragAndDropText1);
            cHighlightElement.Start(OnDragAndDrop, OnToolsCancel);
        }

        private void OnDragAndDrop(AutomationElement element)
        {
            CurrentSelectedElement = element ?? App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(0, 0));
            if (CurrentSelectedElement == null)
            {
                OnToolsError("CurrentSelectedElement = null");
                return;
            }
            if (_first == null)
            {
                _first = CurrentSelectedElement.Selector;
                App.ShowTextOverlay.Show(Properties.Resources.DragAndDropText2);
                cHighlightElement.Start(OnDragAndDrop, OnToolsCancel);
                return;
            }
            BaseUIBlock blockdata = new BaseUIBlock();
            blockdata.ID = BlockID;
            blockdata.InternalName = CurrentInternalName;
            blockdata.InternalType = CurrentInternalType;
            blockdata.Selector = _first;
            blockdata.Selector2 = CurrentSelectedElement.Selector;
            OnToolsSuccess(blockdata);
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR...");
                if (block.Selector.IsEmpty() || block.Selector2 == null || block.Selector2.IsEmpty())
                    return;
                AutomationElement from = App.helpers.FindElement(block);
                AutomationElement to = App.helpers.FindElement(new BaseUIBlock { Selector = block.Selector2, InternalType = block.InternalType, ProcessID = block.ProcessID });
                if (from == null || to == null)
                {
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + (from == null ? block.Selector : block.Selector2).GetStringBadBlock());
                    return;
                }
                var r1 = from.BoundingRectangle;
                var r2 = to.BoundingRectangle;
                App.helpers.DragAndDrop(new System.Drawing.Point(r1.X + r1.Width / 2, r1.Y + r1.Height / 2), new System.Drawing.Point(r2.X + r2.Width / 2, r2.Y + r2.Height / 2), block);
                block.Result = MainHelpers.PSResult.Success();
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
