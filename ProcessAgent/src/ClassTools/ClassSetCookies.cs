/*
 * Applies cookies to the page in a browser tab. Processed checks that the process is a browser and
 * finds the tab element. It deserializes the block's BinCookies into a list of Cookie objects when
 * present and passes them, with the block's URL (empty when null), to SetCookies. When BinCookies
 * is null, a null list is passed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using ProcessAgent.Automation;
using MainHelpers;
using static Helpers.ClassSystem;
using Serializer;

namespace ProcessAgent.ClassTools
{
    public class ClassSetCookies: ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                GetProcessWindowRect(ref block);

                //Processed
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR");
                
                //Validate Application Processed Internet Browser
                var InternetProcess = App.helpers.IdentInternet(block);
                if (!ClassSystemAgent.IsInternet(InternetProcess))
                {
                    // A non-browser process gets an explicit error naming the ProcessID.
                    block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: ProcessID is not internet");
                    return;
                }

                //Get Internet AutomationElement
                var element = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);
                if (element != null)
                {
                    List<Cookie> cookies = null;
                    var cookiesurl = block.URL ?? "";
                    if (block.BinCookies != null)
                    {
                        // The cast requires the binary payload to be a List<Cookie>; any other
                        // type throws InvalidCastException, which the catch reports as an internal
                        // block error.
                        cookies = (List<Cookie>)Binary.Deserialize(block.BinCookies);
                    }

                    element.SetCookies(cookiesurl, cookies);
                    block.Result = PSResult.Success();
                }
                else
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
