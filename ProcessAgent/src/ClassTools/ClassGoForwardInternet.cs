/*
 * Moves the current browser tab forward one page and returns the process ID of the resulting tab.
 * Processed identifies the browser type from the block. For each of the four recognized types it
 * calls the same tab go-forward command on ChromeDriver and stores the ID from GetCurrentProcessID
 * as a success. Any other type leaves Result unchanged, and exceptions become internal block
 * errors.
 */
using ProcessAgent.Automation;
using System;

namespace ProcessAgent.ClassTools
{
    public class ClassGoForwardInternet : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                // GetProcessWindowRect runs before the browser type is identified and receives the
                // block by reference.
                var rt = GetProcessWindowRect(ref block);


                ProcessAgent.AutomationHelpers.InternalTypeEnum internalType = App.helpers.IdentInternet(block);
                // All four branches run the same go-forward call; only the browser type passed to
                // GetCurrentProcessID differs.
                if (internalType == ProcessAgent.AutomationHelpers.InternalTypeEnum.Chrome)
                {
                    ProcessAgent.AutomationHelpers.ChromeDriver.SET_currentTabGoForward();
                    block.Result = MainHelpers.PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, internalType));
                }
                else if (internalType == ProcessAgent.AutomationHelpers.InternalTypeEnum.Opera)
                {
                    ProcessAgent.AutomationHelpers.ChromeDriver.SET_currentTabGoForward();
                    block.Result = MainHelpers.PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, internalType));
                }
                else if (internalType == ProcessAgent.AutomationHelpers.InternalTypeEnum.Yandex)
                {
                    ProcessAgent.AutomationHelpers.ChromeDriver.SET_currentTabGoForward();
                    block.Result = MainHelpers.PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, internalType));
                }
                else if (internalType == ProcessAgent.AutomationHelpers.InternalTypeEnum.Firefox)
                {
                    ProcessAgent.AutomationHelpers.ChromeDriver.SET_currentTabGoForward();
                    block.Result = MainHelpers.PSResult.Success(App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, internalType));
                }
            }
            catch (Exception ex)
            {
                block.Result = MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
