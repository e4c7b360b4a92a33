using System.Collections;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that reads the attributes of the element its selector finds: all of them for a desktop
    /// element, the one named by AttributeName (or the element's text) for a browser element.
    /// </summary>
    public class ClassGetAttributes : ClassBase
    {
        public override void Capture()
        {
            base.Capture();
            CurrentSelectedElement = App.cWork.UIAutomation.GetDesktop();
            App.ShowTextOverlay.Show(Properties.Resources.HighlightCtrl);
            cHighlightElement.Start(OnGetAttributes, OnToolsCancel);
        }

        private void OnGetAttributes(AutomationElement element)
        {
            CurrentSelectedElement = element ?? App.cWork.UIAutomation.FromPoint(App.helpers.GetCursor(0, 0));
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

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR...");
                if (block.Selector.IsEmpty())
                    return;
                AutomationElement element = App.helpers.FindElement(block);
                if (element == null)
                {
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
                    return;
                }
                var attributes = new Hashtable();
                if (element.NativeElement is DesktopNativeElement desktop && desktop.Element != null)
                {
                    foreach (var pair in desktop.Element.GetAttributes())
                    {
                        if (pair.Value is System.Collections.IEnumerable && pair.Value is not string) continue;
                        attributes[pair.Key] = pair.Value?.ToString() ?? "";
                    }
                }
                else
                {
                    string name = block.AttributeName ?? "";
                    attributes[name.Length > 0 ? name : "text"] = name.Length > 0 ? element.GetText("attribute", name) : element.GetText("text");
                }
                block.Result = MainHelpers.PSResult.Success(attributes);
            }
            catch (System.Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
