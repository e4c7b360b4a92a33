/*
 * Refreshes the current browser tab of the process named by the block and returns the current
 * process ID as the result. GetProcessWindowRect updates the block first, and the browser type is
 * identified from it. Chrome, Opera, Yandex and Firefox each call
 * ChromeDriver.SET_currentTabRefresh and then look up the process ID for that type.
 */
using MainHelpers;

using ProcessAgent.AutomationHelpers;

using System;
using System.ServiceModel;
using System.Threading;
using System.Timers;

using Timer = System.Timers.Timer;

namespace ProcessAgent.ClassTools
{
    public class ClassRefreshPageInternet : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                GetProcessWindowRect(ref block);
                var browserType = App.helpers.IdentInternet(block);
                // Any other browser type sets no result here, so block.Result keeps whatever it
                // held on entry.
                if (browserType == InternalTypeEnum.Chrome)
                {
                    ChromeDriver.SET_currentTabRefresh();
                    block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, browserType));
                }
                else if (browserType == InternalTypeEnum.Opera)
                {
                    ChromeDriver.SET_currentTabRefresh();
                    block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, browserType));
                }
                else if (browserType == InternalTypeEnum.Yandex)
                {
                    ChromeDriver.SET_currentTabRefresh();
                    block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, browserType));
                }
                else if (browserType == InternalTypeEnum.Firefox)
                {
                    ChromeDriver.SET_currentTabRefresh();
                    block.Result = PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, browserType));
                }
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }
    }
}
