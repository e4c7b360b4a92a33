using System;
using MainHelpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Reads the cookies of the block's tab (for the block's URL, or the tab's own address when
    /// it is empty). The result is the binary-serialized cookie list that SetCookies and
    /// RemoveCookies take back in BinCookies.
    /// </summary>
    public class ClassGetCookies : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                GetProcessWindowRect(ref block);
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR");
                if (!ClassSystemAgent.IsInternet(App.helpers.IdentInternet(block)))
                {
                    block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: ProcessID is not internet");
                    return;
                }
                var element = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);
                if (element == null)
                {
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
                    return;
                }
                var tab = TabInfo.Deserialize(block.ProcessID.TabInfo);
                var cookies = element.GetCookies(tab?.TAB ?? 0, block.URL ?? "");
                if (cookies != null)
                    block.Result = PSResult.Success(cookies);
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
