/*
 * Deletes named cookies for a URL from the browser tab of the block's process. The process must be
 * identified as a browser. The tab element comes from the block's TabInfo. Cookie names come from
 * BinCookies, which holds a binary-serialized list of Cookie objects, strings or objects.
 */
using MainHelpers;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.Timers;

using Timer = System.Timers.Timer;

namespace ProcessAgent.ClassTools
{
    public class ClassRemoveCookies : ClassBase
    {
        internal override void Processed(BaseUIBlock block)
        {
            try
            {                
                GetProcessWindowRect(ref block);
                // Preset error covers any failure that sets nothing more specific.
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR");
                if (!ClassSystemAgent.IsInternet(App.helpers.IdentInternet(block))) 
                {
                    block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: ProcessID is not internet");
                    return; 
                }
                var el = App.cWork.UIAutomation.GetInternetElement(block.ProcessID.TabInfo);
                if (el != null)
                {
                    // A null URL is passed on as an empty string.
                    string url = block.URL ?? "";
                    List<string> cookies = new List<string>();
                    if (block.BinCookies != null)
                    {
                        // загрузка списка cookie из бинарого объекта
                        try
                        {
                            // Cookie lists contribute their names; string and object lists
                            // contribute each item's string form. Any other type, or a
                            // deserialization error, leaves the name list empty.
                            var obj = Serializer.Binary.Deserialize(block.BinCookies);
                            if (obj is List<Cookie> list)
                            {
                                foreach (Cookie item in list) cookies.Add(item.Name);                                
                            }
                            else if (obj is List<string> list1)
                            {
                                foreach (string item in list1) cookies.Add($"{item}");
                            }
                            else if (obj is List<object> list2)
                            {
                                foreach (var item in list2) cookies.Add($"{item}");
                            }
                        }
                        catch { }
                    }
                    // With no names nothing is removed, yet the block still reports success.
                    if (cookies.Count > 0) el.RemoveCookies(url, cookies);                
                    block.Result = PSResult.Success();
                }
                else block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }
    }
}
