using System;
using System.Linq;
using Helpers;
using MainHelpers;
using ProcessAgent.AutomationHelpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Connects the robot to a tab of a browser that is already open: the tab whose title
    /// matches TabName (wildcards), else the tab at TabIndex (from 1, in the browser's order),
    /// else the current tab. The tab becomes the current one, and its TabInfo is the result that
    /// later blocks take as their ProcessID.
    /// </summary>
    public class ClassConnectBrowser : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
                InternalTypeEnum browserType = InternalTypeEnum.Any;
                if (block.InternalType == "Chrome") browserType = InternalTypeEnum.Chrome;
                if (block.InternalType == "Opera") browserType = InternalTypeEnum.Opera;
                if (block.InternalType == "Yandex") browserType = InternalTypeEnum.Yandex;
                if (block.InternalType == "Firefox") browserType = InternalTypeEnum.Firefox;
                if (!ClassSystemAgent.IsInternet(browserType)) return;

                TabInfo tab = null;
                int index = ClassSystem.ToInt32(block.TabIndex ?? "");
                if (ClassSystem.IsNotEmpty(block.TabName))
                    tab = App.cWork.UIAutomation.GetInternetTabs(browserType).FirstOrDefault(t => ClassWildcard.IsMatch(t.Name, block.TabName, true));
                else if (index > 0)
                    tab = App.cWork.UIAutomation.GetInternetTabs(browserType).ElementAtOrDefault(index - 1);
                else
                    tab = App.cWork.UIAutomation.GetCurrentTab(browserType);
                if (tab == null) return;

                ChromeDriver.SET_Tab(tab.TAB);
                App.cCache.Clear();
                block.Result = PSResult.Success(ProcessID.CreateTabInfo(tab.Serialize()));
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
