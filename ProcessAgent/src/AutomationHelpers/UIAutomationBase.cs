/*
 * Connects UI automation to two sources of elements: the desktop accessibility tree and browser
 * tabs reached through the static ChromeDriver. Tab methods find a browser by process name, then
 * list, pick, switch or close its tabs, packing each tab into a TabInfo. The serialized form of a
 * TabInfo is the string that SetInternetTabs, CloseInternetTabs and GetInternetElement later
 * deserialize. GetInternetElement builds an AutomationElement over the driver's current document
 * and caches it in App.cCache; FromPoint and the GetDesktop overloads start from the desktop tree
 * instead, and FromPoint switches to the page document when the hit element belongs to a browser.
 * Most methods write the static ClassNativeElement.FindElementFlag or FindThisType, and some leave
 * them changed, so a later lookup sees whatever an earlier call set.
 */
using ProcessAgent.Automation;
using ProcessAgent.ClassTools;
using SherpaAXUI;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using Helpers;
using System;
using MainHelpers;
using System.Diagnostics;
using static Helpers.ClassSystem;
using AutomationElement = ProcessAgent.Automation.AutomationElement;

namespace ProcessAgent.AutomationHelpers
{
    /// <summary>
    /// Has no fields of its own. Every method works through static services (App.cCache, App.cLog,
    /// App.cWork, ChromeDriver, ClassNativeElement), so separate instances share all state.
    /// </summary>
    public class UIAutomationBase
    {
        /// <summary>
        /// Lists the tabs of the browser chosen by internalType, taking tab ids and titles from one
        /// ChromeDriver.GET_listTabs block. InternalTypeEnum values other than Chrome, Opera and
        /// Yandex produce an empty list.
        /// </summary>
        public List<TabInfo> GetInternetTabs(InternalTypeEnum internalType)
        {
            // The flag is set here but not put back before return, so it stays
            // NotCreateNativeElement for whatever runs next.
            ClassNativeElement.FindElementFlag = FindElementEnum.NotCreateNativeElement;
            List<TabInfo> tabInfos = new List<TabInfo>();

            // This is the retry budget: at most three GET_listTabs reads, with a driver reset
            // between failed reads.
            int countReinitalize = 3;
            if (internalType == InternalTypeEnum.Chrome)
            {
                try
                {
                    // A positive id means the browser process was found. Zero or less returns the
                    // empty list without touching the driver.
                    int procId = SystemInformation.ProcessId2ProcessName("Google Chrome");
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteLog($"GetInternetTabs procId: {procId}");
                    if (procId > 0)
                    {
                        // The driver is initialized before the first read. Each null block below
                        // triggers Reset, a one-second pause and Initialize again before the next
                        // read.
                        ChromeDriver.Initialize();
                        while (countReinitalize > 0)
                        {
                            var block = ChromeDriver.GET_listTabs();
                            if (Paths.IsSelectorTest)
                                App.cLog.WriteLog($"GetInternetTabs block: {block}");
                            if (block != null)
                            {
                                // Tabs and names arrive as two strings joined with "|||" and are
                                // matched by position. With three tab ids and two names, the third
                                // tab gets an empty name.
                                var tabs_tmp = ClassSystem.ToStringArray(block.tabs, "|||");
                                var names_tmp = ClassSystem.ToStringArray(block.names, "|||");
                                string ssname;
                                for (int ntab = 0; ntab < tabs_tmp.Length; ntab++)
                                {
                                    // Non-numeric ids are skipped, but ntab still advances, so the
                                    // names of the later tabs stay matched to their own positions.
                                    if (long.TryParse(tabs_tmp[ntab], out long currentTab))
                                    {
                                        ssname = ntab < names_tmp.Length ? names_tmp[ntab] : "";
                                        tabInfos.Add(new TabInfo()
                                        {
                                            Type = "Chrome",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                            Name = ssname
                                        });
                                    }
                                }
                                // Leaves after the first non-null block, even if that block gave
                                // no valid tab ids, so an empty list is not retried.
                                break;
                            }
                            else
                            {
                                // Worked trace: three null blocks in a row take the budget from 3
                                // to 0 after about three seconds of sleeps, and the method returns
                                // an empty list.
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else if (internalType == InternalTypeEnum.Opera)
            {
                try
                {
                    // Mirrors the first branch. Only the process name searched for and the Type
                    // string written into each TabInfo differ.
                    int procId = SystemInformation.ProcessId2ProcessName("Opera");
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteLog($"GetInternetTabs procId: {procId}");
                    if (procId > 0)
                    {
                        ChromeDriver.Initialize();
                        while (countReinitalize > 0)
                        {
                            var block = ChromeDriver.GET_listTabs();
                            if (Paths.IsSelectorTest)
                                App.cLog.WriteLog($"GetInternetTabs block: {block}");
                            if (block != null)
                            {
                                var tabs_tmp = ClassSystem.ToStringArray(block.tabs, "|||");
                                var names_tmp = ClassSystem.ToStringArray(block.names, "|||");
                                string ssname;
                                for (int ntab = 0; ntab < tabs_tmp.Length; ntab++)
                                {
                                    if (long.TryParse(tabs_tmp[ntab], out long currentTab))
                                    {
                                        ssname = ntab < names_tmp.Length ? names_tmp[ntab] : "";
                                        tabInfos.Add(new TabInfo()
                                        {
                                            Type = "Opera",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                            Name = ssname
                                        });
                                    }
                                }
                                break;
                            }
                            else
                            {
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            else if (internalType == InternalTypeEnum.Yandex)
            {
                try
                {
                    // Same flow again, with the Yandex process name and Type "Yandex".
                    int procId = SystemInformation.ProcessId2ProcessName("Yandex");
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteLog($"GetInternetTabs procId: {procId}");
                    if (procId > 0)
                    {
                        ChromeDriver.Initialize();
                        while (countReinitalize > 0)
                        {
                            var block = ChromeDriver.GET_listTabs();
                            if (Paths.IsSelectorTest)
                                App.cLog.WriteLog($"GetInternetTabs block: {block}");
                            if (block != null)
                            {
                                var tabs_tmp = ClassSystem.ToStringArray(block.tabs, "|||");
                                var names_tmp = ClassSystem.ToStringArray(block.names, "|||");
                                string ssname;
                                for (int ntab = 0; ntab < tabs_tmp.Length; ntab++)
                                {
                                    if (long.TryParse(tabs_tmp[ntab], out long currentTab))
                                    {
                                        ssname = ntab < names_tmp.Length ? names_tmp[ntab] : "";
                                        tabInfos.Add(new TabInfo()
                                        {
                                            Type = "Yandex",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                            Name = ssname
                                        });
                                    }
                                }
                                break;
                            }
                            else
                            {
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                }
                catch
                {
                }
            }
            // Never null. Exceptions inside the branches are swallowed, so a failure yields an
            // empty list, or the entries added before it.
            return tabInfos;
        }

        /// <summary>
        /// Turns the active browser tab into a tab-based ProcessID by polling GetCurrentTab.
        /// Returns the ProcessID passed in when the type is not a browser or no tab is found in
        /// time.
        /// </summary>
        public ProcessID GetCurrentProcessID(ProcessID currentProcID, InternalTypeEnum internalType, string titleDocument = null)
        {
            // For non-browser types the input comes back at once, with no sleep.
            if (!ClassSystemAgent.IsInternet(internalType))
                return currentProcID;

            // Limit in seconds, measured from the stopwatch. It starts after the one-second pause
            // below, so the total wait is a little over eleven seconds.
            double Timeout = 10;
            Thread.Sleep(1000);
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                // When the browser is running but nothing matches, each call sleeps at least three
                // seconds inside GetCurrentTab. Attempts then end no earlier than about 3, 6.1,
                // 9.2 and 12.3 seconds, so there are at most four. When the browser is not
                // running, each call returns quickly and polling runs every 100 ms.
                TabInfo tabInfo = GetCurrentTab(internalType, titleDocument);
                if (tabInfo != null)
                    return ProcessID.CreateTabInfo(tabInfo.Serialize());
                if (stopwatch.Elapsed.TotalSeconds > Timeout)
                    break;
                Thread.Sleep(100);
            }
            // On timeout the caller's value is returned unchanged, and it may be null.
            return currentProcID;
        }

        /// <summary>
        /// Reads the active tab of the chosen browser through ChromeDriver.GET_currentTab. When
        /// titleDocument is given, its names must also match titleDocument as a wildcard.
        /// </summary>
        public TabInfo GetCurrentTab(InternalTypeEnum internalType, string titleDocument = null)
        {
            // Saves the caller's flag so that the finally block can restore it on every exit path,
            // including the returns inside the loops.
            FindElementEnum startFindElementFlag = ClassNativeElement.FindElementFlag;
            ClassNativeElement.FindElementFlag = FindElementEnum.NotCreateNativeElement;

            // A null or empty title accepts any active tab; otherwise the title acts as a wildcard
            // pattern.
            bool isWildCard = !String.IsNullOrEmpty(titleDocument);

            // At most three reads of the current tab per call. A read that fails the title match
            // or the id parse counts the same as a null block.
            int countReinitalize = 3;
            try
            {
                if (internalType == InternalTypeEnum.Chrome)
                {
                    try
                    {
                        int procId = SystemInformation.ProcessId2ProcessName("Google Chrome");
                        if (Paths.IsSelectorTest)
                            App.cLog.WriteLog($"GetCurrentTab procId: {procId}");

                        if (procId > 0)
                        {
                            ChromeDriver.Initialize();
                            while (countReinitalize > 0)
                            {
                                if (Paths.IsSelectorTest)
                                    App.cLog.WriteLog($"GetCurrentTab countReinitalize: {countReinitalize}");

                                // A null block skips straight to the reset-and-retry step at the
                                // bottom of the loop.
                                var block = ChromeDriver.GET_currentTab();
                                if (block != null)
                                {
                                    if (Paths.IsSelectorTest)
                                        App.cLog.WriteLog($"GetCurrentTab block: {block}");

                                    var success = true;
                                    if (isWildCard)
                                    {
                                        success = false;
                                        // Matches the tab's names against the pattern. On a
                                        // mismatch the loop resets the driver and tries again, in
                                        // case the active tab changes.
                                        if (MainHelpers.ClassWildcard.IsMatch(block.names, titleDocument, true))
                                            success = true;
                                    }

                                    // Both the title check and a numeric tab id are required.
                                    // Unlike GetInternetTabs, the returned TabInfo has no Name.
                                    if (success && long.TryParse(block.tabs, out long currentTab))
                                        return new TabInfo()
                                        {
                                            Type = "Chrome",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                        };
                                }
                                // Reached after any unusable read. The budget drops, the driver is
                                // reset and reinitialized, and the loop waits one second before
                                // the next read.
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                if (internalType == InternalTypeEnum.Opera)
                {
                    // Same flow as the first branch, with the Opera process name and Type.
                    try
                    {
                        int procId = SystemInformation.ProcessId2ProcessName("Opera");
                        if (Paths.IsSelectorTest)
                            App.cLog.WriteLog($"GetCurrentTab procId: {procId}");

                        if (procId > 0)
                        {
                            ChromeDriver.Initialize();
                            while (countReinitalize > 0)
                            {
                                if (Paths.IsSelectorTest)
                                    App.cLog.WriteLog($"GetCurrentTab countReinitalize: {countReinitalize}");

                                var block = ChromeDriver.GET_currentTab();
                                if (block != null)
                                {
                                    if (Paths.IsSelectorTest)
                                        App.cLog.WriteLog($"GetCurrentTab block: {block}");

                                    var success = true;
                                    if (isWildCard)
                                    {
                                        success = false;
                                        if (MainHelpers.ClassWildcard.IsMatch(block.names, titleDocument, true))
                                            success = true;
                                    }

                                    if (success && long.TryParse(block.tabs, out long currentTab))
                                        return new TabInfo()
                                        {
                                            Type = "Opera",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                        };
                                }
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                else
                if (internalType == InternalTypeEnum.Yandex)
                {
                    // Same flow again, with the Yandex process name and Type.
                    try
                    {
                        int procId = SystemInformation.ProcessId2ProcessName("Yandex");
                        if (Paths.IsSelectorTest)
                            App.cLog.WriteLog($"GetCurrentTab procId: {procId}");

                        if (procId > 0)
                        {
                            ChromeDriver.Initialize();
                            while (countReinitalize > 0)
                            {
                                if (Paths.IsSelectorTest)
                                    App.cLog.WriteLog($"GetCurrentTab countReinitalize: {countReinitalize}");

                                var block = ChromeDriver.GET_currentTab();
                                if (block != null)
                                {
                                    if (Paths.IsSelectorTest)
                                        App.cLog.WriteLog($"GetCurrentTab block: {block}");

                                    var success = true;
                                    if (isWildCard)
                                    {
                                        success = false;
                                        if (MainHelpers.ClassWildcard.IsMatch(block.names, titleDocument, true))
                                            success = true;
                                    }

                                    if (success && long.TryParse(block.tabs, out long currentTab))
                                        return new TabInfo()
                                        {
                                            Type = "Yandex",
                                            HWND = 0,
                                            PID = procId,
                                            TAB = currentTab,
                                        };
                                }
                                countReinitalize--;
                                ChromeDriver.Reset();
                                Thread.Sleep(1000);
                                ChromeDriver.Initialize();
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs on every path, so the flag is back to its saved value even after an early
                // return of a TabInfo.
                ClassNativeElement.FindElementFlag = startFindElementFlag;
            }
            // Reached when the process is missing, every attempt fails, an exception is swallowed,
            // or the type is not one of the three browsers.
            return null;
        }

        /// <summary>
        /// Switches the browser to the tab described by a serialized TabInfo through
        /// ChromeDriver.SET_Tab.
        /// </summary>
        public bool SetInternetTabs(string TabInfoStr)
        {
            // The flag is set here and not restored on return.
            ClassNativeElement.FindElementFlag = FindElementEnum.NotCreateNativeElement;
            try
            {
                var tabInfo = TabInfo.Deserialize(TabInfoStr);
                // An input that does not deserialize gives false, with no driver call.
                if (tabInfo == null)
                    return false;

                // Each of the four browser checks makes the same driver call. The type only
                // decides whether any call is made at all.
                if (tabInfo.IsChrome)
                {
                    try
                    {
                        // A failure here is swallowed by its own catch, so the method still
                        // returns true.
                        ChromeDriver.SET_Tab(tabInfo.TAB);
                    }
                    catch { }
                }
                else
                if (tabInfo.IsOpera)
                {
                    try
                    {
                        ChromeDriver.SET_Tab(tabInfo.TAB);
                    }
                    catch { }
                }
                else
                if (tabInfo.IsYandex)
                {
                    try
                    {
                        ChromeDriver.SET_Tab(tabInfo.TAB);
                    }
                    catch { }
                }
                else
                if (tabInfo.IsFirefox)
                {
                    try
                    {
                        ChromeDriver.SET_Tab(tabInfo.TAB);
                    }
                    catch { }
                }
                // True also when the TabInfo matches none of the four browser types, although no
                // tab was switched. It therefore means only that the input deserialized.
                return true;
            }
            catch
            {
                // Reached only when deserialization or a type check throws. The inner catches
                // absorb any driver failure.
                return false;
            }
        }

        /// <summary>
        /// Closes the tab described by a serialized TabInfo through ChromeDriver.SET_removeTab,
        /// swallowing every failure and restoring the flag afterwards.
        /// </summary>
        public void CloseInternetTabs(string TabInfoStr)
        {
            FindElementEnum startFindElementFlag = ClassNativeElement.FindElementFlag;
            ClassNativeElement.FindElementFlag = FindElementEnum.NotCreateNativeElement;
            try
            {
                // An unreadable input returns without a driver call. The finally block still
                // restores the flag.
                var tabInfo = TabInfo.Deserialize(TabInfoStr);
                if (tabInfo == null)
                    return;

                // The same driver call serves all four browser types. Other types do nothing.
                if (tabInfo.IsChrome)
                {
                    ChromeDriver.SET_removeTab(tabInfo.TAB);
                }
                else
                if (tabInfo.IsOpera)
                {
                    ChromeDriver.SET_removeTab(tabInfo.TAB);
                }
                else
                if (tabInfo.IsYandex)
                {
                    ChromeDriver.SET_removeTab(tabInfo.TAB);
                }
                else
                if (tabInfo.IsFirefox)
                {
                    ChromeDriver.SET_removeTab(tabInfo.TAB);
                }
            }
            catch { }
            finally
            {
                // Restores the caller's flag whether the removal succeeded, threw or was skipped.
                ClassNativeElement.FindElementFlag = startFindElementFlag;
            }
        }

        /// <summary>
        /// Asks the driver to close every tab when internalType is one of the four browser types.
        /// For any other type it does nothing.
        /// </summary>
        public void CloseAllInternetTabs(InternalTypeEnum internalType)
        {
            FindElementEnum startFindElementFlag = ClassNativeElement.FindElementFlag;
            ClassNativeElement.FindElementFlag = FindElementEnum.NotCreateNativeElement;
            try
            {
                // All four branches make the same driver call, and exceptions are swallowed, so
                // the caller gets no signal of failure.
                if (internalType == InternalTypeEnum.Chrome)
                {
                    ChromeDriver.SET_removeAllTab();
                }
                else
                if (internalType == InternalTypeEnum.Opera)
                {
                    ChromeDriver.SET_removeAllTab();
                }
                else
                if (internalType == InternalTypeEnum.Yandex)
                {
                    ChromeDriver.SET_removeAllTab();
                }
                else
                if (internalType == InternalTypeEnum.Firefox)
                {
                    ChromeDriver.SET_removeAllTab();
                }
            }
            catch { }
            finally
            {
                ClassNativeElement.FindElementFlag = startFindElementFlag;
            }
        }

        /// <summary>
        /// Gives the page root of the block's browser tab, resolving and storing the tab in
        /// block.ProcessID first if the block has none.
        /// </summary>
        public AutomationElement GetInternetElement(InternalTypeEnum internalType, ref BaseUIBlock block)
        {
            try
            {
                // Resolves only when the block has no tab-based ProcessID. Once a tab has been
                // stored, later calls skip the polling, which can last over ten seconds.
                if (block.ProcessID == null || !block.ProcessID.IsInternet)
                {
                    string titleDocument = null;
                    // The selector's process text becomes the wildcard title that the active tab
                    // must match. A null text accepts any active tab.
                    if (block.Selector != null && block.Selector.Process != null)
                        titleDocument = block.Selector.Process.Text;
                    // The result is written back into the block, so the caller keeps the resolved
                    // tab.
                    block.ProcessID = GetCurrentProcessID(block.ProcessID, internalType, titleDocument);
                }

                // Still not a tab after polling means no match in time, and the result is null. If
                // ProcessID stays null, this line throws; the catch logs it and returns null.
                if (!block.ProcessID.IsInternet)
                    return null;

                // Continues with the serialized TabInfo held by the ProcessID.
                return GetInternetElement(block.ProcessID.TabInfo);
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds an AutomationElement over the driver's current document for a serialized TabInfo,
        /// reusing an element cached in App.cCache.ChromeInternetElements when allowed.
        /// </summary>
        public AutomationElement GetInternetElement(string TabInfoStr)
        {
            FindElementEnum startFindElementFlag = ClassNativeElement.FindElementFlag;
            // Uses FindElementEnum.None while building the element, unlike the tab methods, and
            // restores the caller's flag in finally.
            ClassNativeElement.FindElementFlag = FindElementEnum.None;
            try
            {
                var tabInfo = TabInfo.Deserialize(TabInfoStr);
                if (tabInfo == null)
                    return null;

                if (tabInfo.IsChrome)
                {
                    try
                    {
                        // FindThisType is set to this browser and left that way after return.
                        ClassNativeElement.FindThisType = InternalTypeEnum.Chrome;
                        // The TabInfo's string form is the cache key, so two tabs with the same
                        // fields share one entry.
                        var key = tabInfo.ToString();
                        // The cache is read only when HWND is positive. TabInfos built in this
                        // class carry HWND 0, so for them it is written below but not read here.
                        if (tabInfo.HWND > 0 && App.cCache.ChromeInternetElements.ContainsKey(key))
                            return App.cCache.ChromeInternetElements[key];

                        // Without a running browser process this branch ends without an element,
                        // and the method falls through to the final null.
                        var procId = SystemInformation.ProcessId2ProcessName("Google Chrome");
                        if (procId > 0)
                        {
                            // GetDocument takes no tab argument, so the element wraps whatever
                            // document the driver returns at this moment.
                            var document = ChromeDriver.GetDocument();
                            if (document == null)
                            {
                                App.cLog.WriteProcessLog("GetDocument is null");
                                return null;
                            }

                            // No desktop element is passed here, whereas WrapNativeElement passes
                            // the desktop element it started from.
                            AutomationElement automationElement = new Automation.AutomationElement(new ChromeNativeElement(document, null)
                            {
                                InternalType = InternalTypeEnum.Chrome,
                                CurrentProcessId = procId,
                            });

                            // Overwrites any earlier entry under the same key with the new
                            // element.
                            App.cCache.ChromeInternetElements[key] = automationElement;
                            return automationElement;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure is logged, and the method then returns null from the end.
                        App.cLog.WriteProcessLog(ex);
                    }
                }
                else
                if (tabInfo.IsOpera)
                {
                    try
                    {
                        ClassNativeElement.FindThisType = InternalTypeEnum.Opera;
                        var key = tabInfo.ToString();
                        if (tabInfo.HWND > 0 && App.cCache.ChromeInternetElements.ContainsKey(key))
                            return App.cCache.ChromeInternetElements[key];

                        var procId = SystemInformation.ProcessId2ProcessName("Opera");
                        if (procId > 0)
                        {
                            var document = ChromeDriver.GetDocument();
                            if (document == null)
                            {
                                App.cLog.WriteProcessLog("GetDocument is null");
                                return null;
                            }

                            AutomationElement automationElement = new Automation.AutomationElement(new ChromeNativeElement(document, null)
                            {
                                InternalType = InternalTypeEnum.Opera,
                                CurrentProcessId = procId,
                            });

                            App.cCache.ChromeInternetElements[key] = automationElement;
                            return automationElement;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.cLog.WriteProcessLog(ex);
                    }
                }
                else
                if (tabInfo.IsYandex)
                {
                    try
                    {
                        ClassNativeElement.FindThisType = InternalTypeEnum.Yandex;
                        var key = tabInfo.ToString();
                        if (tabInfo.HWND > 0 && App.cCache.ChromeInternetElements.ContainsKey(key))
                            return App.cCache.ChromeInternetElements[key];

                        var procId = SystemInformation.ProcessId2ProcessName("Yandex");
                        if (procId > 0)
                        {
                            var document = ChromeDriver.GetDocument();
                            if (document == null)
                            {
                                App.cLog.WriteProcessLog("GetDocument is null");
                                return null;
                            }

                            AutomationElement automationElement = new Automation.AutomationElement(new ChromeNativeElement(document, null)
                            {
                                InternalType = InternalTypeEnum.Yandex,
                                CurrentProcessId = procId,
                            });

                            App.cCache.ChromeInternetElements[key] = automationElement;
                            return automationElement;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.cLog.WriteProcessLog(ex);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                ClassNativeElement.FindElementFlag = startFindElementFlag;
            }
            // Also returned for Firefox and every other type, since only three browser branches
            // build an element.
            return null;
        }


        /// <summary>
        /// Wraps the root of the desktop tree. Any failure is logged and gives null.
        /// </summary>
        public AutomationElement GetDesktop()
        {
            try
            {
                return new Automation.AutomationElement(new DesktopNativeElement(App.cWork.MacAutomation.GetDesktopElement()));
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Finds the top-level desktop child owned by the process id. A processId of zero or less
        /// gives the whole desktop.
        /// </summary>
        public AutomationElement GetDesktop(int processId)
        {
            try
            {
                var element = App.cWork.MacAutomation.GetDesktopElement();

                if (processId <= 0)
                    return new Automation.AutomationElement(new DesktopNativeElement(element));

                // Only direct children of the desktop root are searched; nested elements are never
                // checked.
                var count = element.Childrens.Count;
                if (Paths.IsSelectorTest)
                    App.cLog.WriteProcessLog($"Desktop ChildCount: {{{count}}}");

                for (int i = 0; i < count; i++)
                {
                    var item = element.Childrens[i];
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteProcessLog($"Process: {{{item.Name}}}");

                    // The first child with the matching id wins. Any later windows of the same
                    // process are ignored.
                    if (item.ProcessId == processId)
                        return new Automation.AutomationElement(new DesktopNativeElement(item));
                }
                // No top-level child belongs to the process.
                return null;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Finds the top-level desktop child whose process name equals process.Name. A null process
        /// gives the whole desktop.
        /// </summary>
        internal AutomationElement GetDesktop(BlockProcess process)
        {
            try
            {
                var element = App.cWork.MacAutomation.GetDesktopElement();

                if (process == null)
                    return new Automation.AutomationElement(new DesktopNativeElement(element));

                // A process with an empty name can match nothing, so the loop is skipped.
                if (ClassSystem.IsEmpty(process.Name))
                    return null;

                string processName;
                var count = element.Childrens.Count;
                if (Paths.IsSelectorTest)
                    App.cLog.WriteProcessLog($"Desktop ChildCount: {count}");

                for (int i = 0; i < count; i++)
                {
                    var item = element.Childrens[i];
                    // A null name from the element is compared as an empty string.
                    processName = item.ProcessName ?? "";
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteProcessLog($"Process: {processName} from Name");

                    // The comparison ignores case with invariant rules, so "Finder" and "finder"
                    // match.
                    if (processName.Equals(process.Name, StringComparison.InvariantCultureIgnoreCase))
                        return new Automation.AutomationElement(new DesktopNativeElement(item));

                    // Second chance for each child: the name looked up from its process id, which
                    // can differ from the name the element reports.
                    processName = SystemInformation.GetProcessName(item.ProcessId);
                    if (Paths.IsSelectorTest)
                        App.cLog.WriteProcessLog($"Process: {processName} from ProcessId");

                    if (processName.Equals(process.Name, StringComparison.InvariantCultureIgnoreCase))
                        return new Automation.AutomationElement(new DesktopNativeElement(item));
                }
                // Neither the element's own name nor its process's name matched for any child.
                return null;
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Picks the browser type to drive, or returns Any when none applies.
        /// </summary>
        internal InternalTypeEnum IdentInternetProcess()
        {
            try
            {
                // PIDs плагина процесса-агента
                var hostProcessArray = Process.GetProcessesByName("process-agent-host");
                // Without a running helper process, no browser type is reported.
                if (hostProcessArray == null || hostProcessArray.Length == 0)
                    return InternalTypeEnum.Any;

                var p = false;
                foreach (var hostProcess in hostProcessArray)
                {
                    // The helper must run in this agent's session (App.ThisSID); helpers in other
                    // sessions do not count.
                    if (hostProcess.SessionId == App.ThisSID)
                    {
                        p = true;
                        break;
                    }
                }

                if (!p)
                    return InternalTypeEnum.Any;

                // Checks run in this fixed order, so when several browsers are running, Chrome
                // wins over Yandex and Yandex over Opera.
                hostProcessArray = SystemInformation.GetProcessesByName("Google Chrome");
                if (hostProcessArray != null && hostProcessArray.Length > 0)
                    return InternalTypeEnum.Chrome;

                hostProcessArray = SystemInformation.GetProcessesByName("Yandex");
                if (hostProcessArray != null && hostProcessArray.Length > 0)
                    return InternalTypeEnum.Yandex;

                hostProcessArray = SystemInformation.GetProcessesByName("Opera");
                if (hostProcessArray != null && hostProcessArray.Length > 0)
                    return InternalTypeEnum.Opera;

                // Helper present, but none of the three browser processes is running.
                return InternalTypeEnum.Any;
            }
            catch
            {
                return InternalTypeEnum.Any;
            }
        }

        /// <summary>
        /// Returns the element at a screen point. Inside a browser it returns the page element
        /// under the point rather than the window, and it records where the point falls inside the
        /// element.
        /// </summary>
        public AutomationElement FromPoint(Point point, FindElementEnum flags = FindElementEnum.None, ClassBase baseElement = null)
        {
            try
            {
                // Clears the element cache on every call except rectangle-only lookups, so cached
                // tab elements are rebuilt afterwards.
                if (flags != FindElementEnum.OnlyRectangle)
                    App.cCache.Clear();

                // These static settings stay in place after return and steer every native lookup
                // that follows.
                ClassNativeElement.FindElementFlag = flags;
                ClassNativeElement.FindThisType = InternalTypeEnum.Any;

                // When the search starts from a desktop element, lookups are limited to the
                // desktop tree.
                if (baseElement != null && baseElement.IsDesktop)
                    ClassNativeElement.FindThisType = InternalTypeEnum.Desktop;

                IAutomationElement basicType = App.cWork.MacAutomation.GetElementFromPoint(point.X, point.Y);
                if (basicType == null)
                {
                    // Each log call has its own try, so a failing log or property read cannot
                    // abort the lookup or skip the other lines.
                    try { if (Paths.IsSelectorTest) App.cLog.WriteProcessLog($"---------------------"); } catch { };
                    try { if (Paths.IsSelectorTest) App.cLog.WriteProcessLog($"basicType is null"); } catch { };
                    return null;
                }

                if (Paths.IsSelectorTest)
                {
                    // In selector-test mode, each property of the hit element is logged
                    // separately; one failing property read does not hide the rest.
                    try { App.cLog.WriteProcessLog($"---------------------"); } catch { };
                    try { App.cLog.WriteProcessLog($"point = {point.X},{point.Y}"); } catch { };

                    try { App.cLog.WriteProcessLog($"BoundingRectangle = {basicType.BoundingRectangle}"); } catch { };
                    try { App.cLog.WriteProcessLog($"Name = {basicType.Name}"); } catch { };
                    try { App.cLog.WriteProcessLog($"Role = {basicType.Role}"); } catch { };
                    try { App.cLog.WriteProcessLog($"RoleName = {basicType.RoleName}"); } catch { };
                    try { App.cLog.WriteProcessLog($"ProcessId = {basicType.ProcessId}"); } catch { };
                    try { App.cLog.WriteProcessLog($"ProcessName = {basicType.ProcessName}"); } catch { };
                    try { App.cLog.WriteProcessLog($"FindElementEnum = {ClassNativeElement.FullFindElement}"); } catch { };
                    try { App.cLog.WriteProcessLog($"FindThisType = {ClassNativeElement.FindThisType}"); } catch { };
                }

                // Chooses a browser-document wrapper or a plain desktop wrapper by the element's
                // process name.
                AutomationElement element = WrapNativeElement(basicType);
                if (element == null)
                    return null;

                if (Paths.IsSelectorTest)
                {
                    try { App.cLog.WriteProcessLog($"IsChrome = {element.IsChrome}"); } catch { };
                    try { App.cLog.WriteProcessLog($"IsOpera = {element.IsOpera}"); } catch { };
                    try { App.cLog.WriteProcessLog($"IsYandex = {element.IsYandex}"); } catch { };
                    try { App.cLog.WriteProcessLog($"IsFirefox = {element.IsFirefox}"); } catch { };
                }

                // For a browser, replaces the wrapper with the page element found at the same
                // point, which can be null.
                if (element.IsChrome || element.IsOpera || element.IsYandex || element.IsFirefox)
                    element = AutomationElementConverter.WrapNativeElement(element.GetChromeNativeElement(point));

                if (element == null)
                    return null;

                Rectangle boundingRectangle = element.BoundingRectangle;
                // Offset of the point from the element's top-left corner. A point (500,300) over a
                // rectangle at (450,280) gives (50,20).
                element.OffsetCursorPosition = new Point()
                {
                    X = point.X - boundingRectangle.X,
                    Y = point.Y - boundingRectangle.Y
                };
                return element;
            }
            catch (Exception ex)
            {
                // Any failure is logged and gives null rather than throwing.
                App.cLog.WriteProcessLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Wraps a desktop element as a browser document when its process name is one of the three
        /// browsers and the driver returns a document. Otherwise it wraps it as a plain desktop
        /// element.
        /// </summary>
        private AutomationElement WrapNativeElement(IAutomationElement basicType)
        {
            // Runs outside the try, so a failing ProcessName read here propagates to the caller's
            // catch.
            App.cLog.WriteProcessLog($"WrapNativeElement: '" + basicType.ProcessName + "'");

            try
            {
                // Exact, case-sensitive comparison of the process name.
                if (basicType.ProcessName == "Google Chrome")
                {
                    ChromeHTMLDocument document = ChromeDriver.GetDocument();
                    // A missing document falls back to the plain desktop wrapper, so the caller
                    // still gets an element.
                    if (document == null)
                    {
                        App.cLog.WriteProcessLog($"GetDocument is null");
                        return new AutomationElement(new DesktopNativeElement(basicType));
                    }

                    // The desktop element is kept inside the browser wrapper, unlike
                    // GetInternetElement, which passes null.
                    return new AutomationElement(new ChromeNativeElement(document, new DesktopNativeElement(basicType))
                    {
                        InternalType = InternalTypeEnum.Chrome,
                        CurrentProcessId = basicType.ProcessId
                    });
                }
                else
                 if (basicType.ProcessName == "Opera")
                {
                    ChromeHTMLDocument document = ChromeDriver.GetDocument();
                    if (document == null)
                    {
                        App.cLog.WriteProcessLog($"GetDocument is null");
                        return new AutomationElement(new DesktopNativeElement(basicType));
                    }

                    return new AutomationElement(new ChromeNativeElement(document, new DesktopNativeElement(basicType))
                    {
                        InternalType = InternalTypeEnum.Opera,
                        CurrentProcessId = basicType.ProcessId
                    });
                }
                else
                 if (basicType.ProcessName == "Yandex")
                {
                    ChromeHTMLDocument document = ChromeDriver.GetDocument();
                    if (document == null)
                    {
                        App.cLog.WriteProcessLog($"GetDocument is null");
                        return new AutomationElement(new DesktopNativeElement(basicType));
                    }

                    return new AutomationElement(new ChromeNativeElement(document, new DesktopNativeElement(basicType))
                    {
                        InternalType = InternalTypeEnum.Yandex,
                        CurrentProcessId = basicType.ProcessId
                    });
                }
            }
            catch
            { }
            // Used for non-browser processes and after any exception in the branches above.
            return new AutomationElement(new DesktopNativeElement(basicType));
        }

        /// <summary>
        /// True when both elements have the same InternalType and match. Browser elements match by
        /// AutomationId; all others must pass every property check in CompareElements.
        /// </summary>
        internal bool Compare(AutomationElement element1, AutomationElement element2)
        {
            try
            {
                // Elements of different kinds never match, whatever their other properties.
                if (element1.InternalType != element2.InternalType)
                    return false;

                // Browser elements are matched on AutomationId alone; no other property is
                // compared.
                if (element1.IsInternet)
                    return element1.AutomationId == element2.AutomationId;

                // CompareElements returns 1 for a match and 0 otherwise, so a non-zero result
                // means true.
                return CompareElements(element1.NativeElement, element2.NativeElement) != 0;
            }
            catch
            {
                // Any exception, such as a null element, counts as no match.
                return false;
            }
        }

        /// <summary>
        /// Returns 1 when every listed property of the two native elements is equal and 0 at the
        /// first difference. It does not give an ordering, and a null argument throws at the first
        /// property read.
        /// </summary>
        public static int CompareElements(IUIAutomationElement nativeElement1, IUIAutomationElement nativeElement2)
        {
            // Diagnostic only: in this mode, snapshots of both elements are logged when they share
            // a wrapper type. This does not change the result.
            if (App.IsValvaRio && Paths.IsSelectorTest)
            {
                if (nativeElement1 is DesktopNativeElement desktopNativeElement11)
                {
                    if (nativeElement2 is DesktopNativeElement desktopNativeElement21)
                    {
                        var snapshot1 = desktopNativeElement11.GetSnapshot();
                        var snapshot2 = desktopNativeElement21.GetSnapshot();
                        App.cLog.WriteProcessLog($"----CompareElements Start---");
                        App.cLog.WriteProcessLog($"----DesktopNativeElement1");
                        App.cLog.WriteProcessLog(snapshot1);
                        App.cLog.WriteProcessLog($"----DesktopNativeElement2");
                        App.cLog.WriteProcessLog(snapshot2);
                        App.cLog.WriteProcessLog($"----CompareElements End---");
                    }
                }

                if (nativeElement1 is ChromeNativeElement chromeNativeElement11)
                {
                    if (nativeElement2 is ChromeNativeElement chromeNativeElement21)
                    {
                        var snapshot1 = chromeNativeElement11.GetSnapshot();
                        var snapshot2 = chromeNativeElement21.GetSnapshot();
                        App.cLog.WriteProcessLog($"----CompareElements Start---");
                        App.cLog.WriteProcessLog($"----ChromeNativeElement1");
                        App.cLog.WriteProcessLog(snapshot1);
                        App.cLog.WriteProcessLog($"----ChromeNativeElement2");
                        App.cLog.WriteProcessLog(snapshot2);
                        App.cLog.WriteProcessLog($"----CompareElements End---");
                    }
                }
            }

            // Checks run from cheap identity fields to detailed state and stop at the first
            // mismatch.
            if (nativeElement1.CurrentProcessId != nativeElement2.CurrentProcessId)
                return 0;

            if (nativeElement1.CurrentControlType != nativeElement2.CurrentControlType)
                return 0;

            if (nativeElement1.CurrentLocalizedControlType != nativeElement2.CurrentLocalizedControlType)
                return 0;

            if (nativeElement1.CurrentName != nativeElement2.CurrentName)
                return 0;

            if (nativeElement1.CurrentAcceleratorKey != nativeElement2.CurrentAcceleratorKey)
                return 0;

            if (nativeElement1.CurrentAccessKey != nativeElement2.CurrentAccessKey)
                return 0;

            // Focus is part of the identity, so the same control compared before and after gaining
            // focus gives 0.
            if (nativeElement1.CurrentHasKeyboardFocus != nativeElement2.CurrentHasKeyboardFocus)
                return 0;

            if (nativeElement1.CurrentIsKeyboardFocusable != nativeElement2.CurrentIsKeyboardFocusable)
                return 0;

            if (nativeElement1.CurrentIsEnabled != nativeElement2.CurrentIsEnabled)
                return 0;

            if (nativeElement1.CurrentAutomationId != nativeElement2.CurrentAutomationId)
                return 0;

            if (nativeElement1.CurrentClassName != nativeElement2.CurrentClassName)
                return 0;

            if (nativeElement1.CurrentHelpText != nativeElement2.CurrentHelpText)
                return 0;

            if (nativeElement1.CurrentCulture != nativeElement2.CurrentCulture)
                return 0;

            if (nativeElement1.CurrentNativeWindowHandle != nativeElement2.CurrentNativeWindowHandle)
                return 0;

            if (nativeElement1.CurrentItemType != nativeElement2.CurrentItemType)
                return 0;

            if (nativeElement1.CurrentIsOffscreen != nativeElement2.CurrentIsOffscreen)
                return 0;

            if (nativeElement1.CurrentOrientation != nativeElement2.CurrentOrientation)
                return 0;

            if (nativeElement1.CurrentFrameworkId != nativeElement2.CurrentFrameworkId)
                return 0;

            if (nativeElement1.CurrentIsRequiredForForm != nativeElement2.CurrentIsRequiredForForm)
                return 0;

            if (nativeElement1.CurrentItemStatus != nativeElement2.CurrentItemStatus)
                return 0;

            // Position, like IsOffscreen above, is also compared, so a control that moved or
            // scrolled between captures no longer matches.
            if (nativeElement1.CurrentBoundingRectangle != nativeElement2.CurrentBoundingRectangle)
                return 0;

            if (nativeElement1.CurrentAriaRole != nativeElement2.CurrentAriaRole)
                return 0;

            if (nativeElement1.CurrentAriaProperties != nativeElement2.CurrentAriaProperties)
                return 0;

            if (nativeElement1.CurrentIndex != nativeElement2.CurrentIndex)
                return 0;

            // Every property was equal.
            return 1;
        }
    }
}
