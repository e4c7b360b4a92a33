/*
 * Scrolls the page in a browser tab by the block's X and Y offsets, each defaulting to 0 when
 * absent. Processed returns without a result for a non-browser process. It reports
 * ERRORCONST_NOTFOUNDBROWSERTABS when no tab element is found and success after ScrollPage
 * otherwise, and any exception becomes an internal block error.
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
    public class ClassScrollPage: ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                GetProcessWindowRect(ref block);

                var OffsetX = 0;
                if (block.OffsetX != null)
                    OffsetX = block.OffsetX.Value;

                var OffsetY = 0;
                if (block.OffsetY != null)
                    OffsetY = block.OffsetY.Value;

                var InternetProcess = App.helpers.IdentInternet(block);
                if (!ClassSystemAgent.IsInternet(InternetProcess))
                    return;

                // This preset error stands only when no element is returned for the process's
                // TabInfo.
                var result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");

                var element = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);
                if (element != null)
                {
                    element.ScrollPage(OffsetX, OffsetY);
                    result = PSResult.Success();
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
