/*
 * Returns the URL and title of a browser tab, or of all tabs when AllTabs is set, for the process
 * named in the block. Processed calls GetProcessWindowRect, identifies the browser type, and
 * returns without a result if the type is not an internet one. The element from GetInternetElement
 * supplies the text. A null text is an internal error and a missing element is element-not-found.
 */
using ProcessAgent.Automation;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassGetUrlTab : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            AutomationElement element;
            try
            {
                var rt = GetProcessWindowRect(ref block);

                ProcessAgent.AutomationHelpers.InternalTypeEnum internalType =  App.helpers.IdentInternet(block);
                if (!ClassSystemAgent.IsInternet(internalType))
                {
                    return;
                }

                // A null AllTabs means the current tab only.
                bool isAllTabsflags = block.AllTabs ?? false;

                // The browser element is looked up by the tab info held in the block's ProcessID.
                element = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);

                if (element != null)
                {
                    string urlTitle = "";
                    if (isAllTabsflags)
                    {
                        urlTitle = element.GetAllUrlTitleTab();
                    }
                    else
                    {
                        urlTitle = element.GetUrlTitleTab();
                    }

                    if (urlTitle == null)
                        block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR");
                    else
                        block.Result = MainHelpers.PSResult.Success(urlTitle);
                }
                else
                    block.Result = MainHelpers.PSResult.Error("ERRORCONST_ELEMENTNOTFOUND: " + block.Selector.GetStringBadBlock());
            }
            catch (Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
