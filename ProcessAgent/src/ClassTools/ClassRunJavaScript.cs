/*
 * Runs a block's JavaScript in a browser tab and stores the outcome in the block's Result,
 * retrying on failure. Processed reads the retry count and wait time from the block and resolves
 * the browser process. It then loops: find the tab element, execute the script, and on an error
 * clear the cache, pause three seconds and re-resolve the process ID before the next try. Any
 * exception becomes an internal block error.
 */
using System;
using ProcessAgent.Automation;
using ProcessAgent.Helpers;
using MainHelpers;
using ProcessAgent.AutomationHelpers;
using static Helpers.ClassSystem;
using Serializer;

namespace ProcessAgent.ClassTools
{
    public class ClassRunJavaScript: ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                GetProcessWindowRect(ref block);

                // CountRetry counts extra attempts, so 2 allows up to three executions. A negative
                // value skips the loop entirely and leaves the initial error result.
                var CountRetry = 0;
                if (block.CountRetry != null)
                    CountRetry = block.CountRetry.Value;
                var WaitTime = 0;
                if (block.WaitTime != null)
                {
                    WaitTime = block.WaitTime.Value;
                    if (WaitTime < 0)
                        WaitTime = 0;
                    // WaitTime arrives in seconds and goes to ExecScript in milliseconds, e.g. 5
                    // becomes 5000. A negative value is clamped to 0 first.
                    WaitTime = WaitTime * 1000;
                }

                var InternetProcess = App.helpers.IdentInternet(block);
                // When the process type is Any, the process ID is re-resolved against the browser
                // process that UI automation identifies.
                if (InternetProcess == InternalTypeEnum.Any)
                    block.ProcessID = App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, App.cWork.UIAutomation.IdentInternetProcess());

                // A non-browser process returns without setting Result.
                if (!ClassSystemAgent.IsInternet(InternetProcess))
                    return;

                var result = PSResult.Error("ERRORCONST_ERROREXECUTESCRIPT");
                while (CountRetry >= 0)
                {
                    var element = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);
                    if (element != null)
                    {
                        var script = element.ExecScript(block.JavaScriptCode, WaitTime);
                        if (script == null)
                            result = PSResult.Error("ERRORCONST_ERROREXECUTESCRIPT");
                        else
                            result = PSResult.Success(script);
                    }
                    // The loop stops on the first success or when no retries remain. If no tab
                    // element is found, the previous result stays in place.
                    if (result.IsError == false || CountRetry == 0)
                        break;
                    CountRetry--;
                    // Before the next lookup of the tab element, the cache is cleared, the loop
                    // pauses three seconds and the process ID is re-resolved.
                    App.cCache.Clear();
                    System.Threading.Thread.Sleep(3000);
                    block.ProcessID = App.cWork.UIAutomation.GetCurrentProcessID(block.ProcessID, InternetProcess);
                }
                block.Result = result;
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
