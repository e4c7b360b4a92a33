/*
 * Runs a browser-launch block. Processed gives the block a fresh success result, maps its
 * InternalType text to a browser kind, and hands the block to that kind's launcher when
 * ClassSystemAgent.IsInternet allows it. A launcher either reuses the browser's current tab or
 * starts the browser with a built command line. It then finds the tab it opened by comparing tab
 * lists taken before and after the start, and may poll ChromeDriver until that tab reports loading
 * complete. On any OS other than macOS, Chromium stands in for Chrome, and ChromiumArgs prepares
 * its profile, native-messaging manifest and flags.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Timers;

using MainHelpers;
using ProcessAgent.AutomationHelpers;

using Timer = System.Timers.Timer;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// The block passed in is both input (browser kind, URL, profile, flags, wait settings) and
    /// output through its Result.
    /// </summary>
    public class ClassLaunchBrowser : ClassBase
    {
        /// <summary>
        /// Result is set to success with a new ProcessID before anything else. A block whose type
        /// matches no launcher, or that the IsInternet check stops, therefore ends with that
        /// success. Exceptions here become an internal-block error with the message appended.
        /// </summary>
        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                block.Result = PSResult.Success(ProcessID.New());
                InternalTypeEnum browserType = InternalTypeEnum.Any;
                // Matching is exact and case-sensitive, so "chrome" stays Any, and Any calls no
                // launcher.
                if (block.InternalType == "Chrome") browserType = InternalTypeEnum.Chrome;
                if (block.InternalType == "Opera") browserType = InternalTypeEnum.Opera;
                if (block.InternalType == "Yandex") browserType = InternalTypeEnum.Yandex;
                if (block.InternalType == "Firefox") browserType = InternalTypeEnum.Firefox;
                if (!ClassSystemAgent.IsInternet(browserType)) return;
                if (browserType == InternalTypeEnum.Chrome) LaunchBrowserChrome(ref block);
                else if (browserType == InternalTypeEnum.Opera) LaunchBrowserOpera(ref block);
                else if (browserType == InternalTypeEnum.Yandex) LaunchBrowserYandex(ref block);
                else if (browserType == InternalTypeEnum.Firefox) LaunchBrowserFirefox(ref block);
            }
            catch (Exception ex) { block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message); }
        }



        /// <summary>
        /// Chromium (here in place of Google Chrome) finds the agent's native-messaging host
        /// through the host manifest in its profile folder, written here with the absolute path of
        /// the host beside the agent; the extension is loaded from the agent's folder. With no
        /// display the browser runs headless.
        /// </summary>
        private static string ChromiumArgs()
        {
            // XDG_CONFIG_HOME wins when set. Otherwise the root is .config under the user-profile
            // folder, so a home of /home/u gives the profile /home/u/.config/chromium.
            var config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            if (string.IsNullOrEmpty(config))
                config = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
            var profile = System.IO.Path.Combine(config, "chromium");
            // CreateDirectory makes the NativeMessagingHosts folder if it is absent and returns
            // it; FullName gives the absolute path the manifest is written under.
            var hosts = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(profile, "NativeMessagingHosts")).FullName;
            var extension = System.IO.Path.Combine(Paths.PathRobot, "extension");
            // The template's quoted placeholder is swapped for the absolute host path.
            // JsonConvert.ToString adds the quotes and JSON escaping, so a PathRobot of /opt/agent
            // yields "/opt/agent/ProcessAgentHostMac". Only the quoted form of the placeholder is
            // replaced.
            var manifest = System.IO.File.ReadAllText(System.IO.Path.Combine(extension, "processagent.host.json"))
                .Replace("\"ProcessAgentHostMac\"", Newtonsoft.Json.JsonConvert.ToString(System.IO.Path.Combine(Paths.PathRobot, "ProcessAgentHostMac")));
            // The manifest is rewritten on every Chromium launch, overwriting any earlier copy.
            System.IO.File.WriteAllText(System.IO.Path.Combine(hosts, "processagent.host.json"), manifest);

            // The profile is named, since a headless chromium would otherwise take a new empty one.
            var args = $"--user-data-dir=\"{profile}\" --load-extension=\"{extension}\" --silent-debugger-extension-api --no-first-run ";
            // Headless mode is chosen only when both display variables are empty. The extra flags
            // turn off the GPU, background networking, component updates and sync, and raise the
            // log level.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")) && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WAYLAND_DISPLAY")))
                args += "--headless --disable-gpu --disable-background-networking --disable-component-update --disable-sync --log-level=3 ";
            // As root chromium runs only without its sandbox (--test-type keeps the warning bar away).
            if (Environment.UserName == "root")
                args += "--no-sandbox --test-type ";
            // The string ends with a space so the caller can append the quoted URL directly.
            return args;
        }

        /// <summary>
        /// Every outcome is stored in block.Result: the tab's serialized info, a not-found error,
        /// or an internal error from the catch.
        /// </summary>
        private void LaunchBrowserChrome(ref BaseUIBlock block)
        {
            try
            {
                // Null wait settings mean no waiting: AppWaitStart null reads as false and
                // AppWaitStartTime null as 0 seconds.
                var appWaitStart = block.AppWaitStart ?? false;
                var appWaitStartTime = block.AppWaitStartTime ?? 0;
                TabInfo currentTab = null;
                // если нужно проверить текущую вкладку
                if (block.UseCurrentTab != null && block.UseCurrentTab.Value == true)
                {
                    // With a current tab and no URL, that tab is returned at once. With a URL, the
                    // tab is navigated through ChromeDriver, the launch is skipped, and the method
                    // goes on to the optional load wait.
                    currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Chrome);
                    if (currentTab != null)
                        if ((block.URL ?? "").Length == 0)
                        {
                            block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                            return;
                        }
                        else ChromeDriver.SET_currentTabUrl(block.URL);
                }
                // если текущая вкладка НЕ найдена, то запускаем новую    
                if (currentTab == null)
                {
                    // On macOS, Chrome is started through open -a, with --args passing the rest to
                    // the browser. Elsewhere chromium is started directly with ChromiumArgs.
                    // UseShellExecute follows the same macOS test.
                    string fileName = "open";
                    string args = "-a \"Google Chrome\" --args ";
                    if (!OperatingSystem.IsMacOS())
                    {
                        fileName = "chromium";
                        args = ChromiumArgs();
                    }
                    if (ClassSystem.IsNotEmpty(block.AppPath))
                    {
                        // A custom AppPath replaces the program. On macOS the open-specific
                        // arguments are dropped, but elsewhere the ChromiumArgs flags are kept for
                        // the given binary.
                        fileName = block.AppPath;
                        if (OperatingSystem.IsMacOS()) args = " ";
                    }
                    
                    // получаем список доступных вкладок
                    var beginTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Chrome);
                    // Double quotes in the URL become %22 so they cannot end the quoted argument;
                    // a null URL adds an empty quoted argument.
                    args += "\"" + (block.URL ?? "").Replace("\"", "%22") + "\"";

                    // выбор профиля (Profile 1 / Profile 2 / Profile 3 / ...)
                    var profile = (block.ProfileName ?? "").Trim().Replace("\"", "");
                    // The profile name is trimmed and stripped of quotes so it fits inside the
                    // quoted --profile-directory value; a blank name adds no flag.
                    if (profile.Length > 0)
                        args += " --profile-directory=\"" + profile + "\"";

                    if (block.FullScreen != null && block.FullScreen.Value) args += " --start-maximized";
                    if (block.IsIncognito != null && block.IsIncognito.Value) args += " --incognito";
                    args += " --silent-debugger-extension-api ";
                    // When Paths.IsLorrotixTest is set, the full command line is written to the
                    // process log before starting.
                    if (Paths.IsLorrotixTest) App.cLog.WriteProcessLog("LaunchBrowser: " + fileName + " " + args);
                    // The started process object is not kept; the new tab is found through the tab
                    // list instead.
                    Process.Start(new ProcessStartInfo() { FileName = fileName, Arguments = args, UseShellExecute = OperatingSystem.IsMacOS() });
                    // ждем пока появится новая вкладка
                    currentTab = null;
                    var stopWatch = Stopwatch.StartNew();                    
                    // The new-tab search runs at least 10 seconds: an AppWaitStartTime of 0 or 5
                    // gives 10, while 30 gives 30.
                    var maxWaitTime = appWaitStartTime; if (maxWaitTime < 10) maxWaitTime = 10;
                    while (currentTab == null)
                    {
                        var nowTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Chrome);
                        // The new tab is the first listed now that Contains does not find in the
                        // snapshot taken before the launch. If no listed tab is new, the loop runs
                        // until the limit.
                        foreach (var tab in nowTabs)
                            if (!beginTabs.Contains(tab))
                            {
                                currentTab = tab;
                                break;
                            }
                        // The limit is checked after each scan and before the one-second sleep, so
                        // a tab found on the last scan still counts.
                        if (stopWatch.Elapsed.TotalSeconds > maxWaitTime) break;
                        Thread.Sleep(1000);
                    }
                    stopWatch.Stop();
                }

                // если вкладка не найдена
                if (currentTab == null)
                {
                    // Reached only when the launch loop ran out of time without seeing a new tab.
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
                    return;
                }

                // если не требуется ждать загрузку страницы - то выходим
                if (!appWaitStart || appWaitStartTime == 0)
                {
                    block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                    return;
                }                

                // ждем в цикле пока страница будет полностью загружена
                TabData info = null;
                var stopWatchTab = Stopwatch.StartNew();                
                // Polls the tab status once per second for up to AppWaitStartTime seconds. Running
                // out of time is not an error, and the method still reports success.
                while (true)
                {
                    // A null status counts the same as not yet loaded.
                    info = ChromeDriver.GET_tabStatus(currentTab.TAB);
                    if (info != null && info.IsCompleted)
                    {
                        stopWatchTab.Stop();
                        break;
                    }
                    if (stopWatchTab.Elapsed.TotalSeconds > appWaitStartTime) break;
                    Thread.Sleep(1000);
                }
                stopWatchTab.Stop();

                // получаем новые данные по вкладке и сбрасываем результат
                currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Chrome);
                // The result uses the browser's current tab as read after the wait, not the tab
                // found above, whether or not loading completed.
                block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
            }
            catch (Exception ex)
            {
                block.Result = PSResult.InternalError(ex.Message);
            }
        }



        /// <summary>
        /// Same flow as LaunchBrowserChrome, with Opera tab lookups but ChromeDriver for navigation
        /// and load status. The differences lie in how the program is started.
        /// </summary>
        private void LaunchBrowserOpera(ref BaseUIBlock block)
        {
            try
            {
                var appWaitStart = block.AppWaitStart ?? false;
                var appWaitStartTime = block.AppWaitStartTime ?? 0;
                TabInfo currentTab = null;
                // если нужно проверить текущую вкладку
                if (block.UseCurrentTab != null && block.UseCurrentTab.Value == true)
                {
                    currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Opera);
                    if (currentTab != null)
                        if ((block.URL ?? "").Length == 0)
                        {
                            block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                            return;
                        }
                        else ChromeDriver.SET_currentTabUrl(block.URL);
                }
                // если текущая вкладка НЕ найдена, то запускаем новую    
                if (currentTab == null)
                {
                    string fileName = "open";
                    // Opera defaults to open -a "Opera" on every system, with no separate branch
                    // for other operating systems. With AppPath set, only the URL and flags are
                    // passed to that program.
                    string args = "-a \"Opera\" --args ";
                    if (ClassSystem.IsNotEmpty(block.AppPath))
                    {
                        fileName = block.AppPath;
                        args = " ";
                    }

                    // получаем список доступных вкладок
                    var beginTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Opera);
                    args += "\"" + (block.URL ?? "").Replace("\"", "%22") + "\"";

                    // выбор профиля (Profile 1 / Profile 2 / Profile 3 / ...)
                    var profile = (block.ProfileName ?? "").Trim().Replace("\"", "");
                    if (profile.Length > 0)
                        args += " --profile-directory=\"" + profile + "\"";

                    if (block.FullScreen != null && block.FullScreen.Value) args += " --start-maximized";
                    if (block.IsIncognito != null && block.IsIncognito.Value) args += " --incognito";
                    args += " --silent-debugger-extension-api ";
                    if (Paths.IsLorrotixTest) App.cLog.WriteProcessLog("LaunchBrowser: " + fileName + " " + args);
                    // Shell execution is used for both open and a custom AppPath.
                    Process.Start(new ProcessStartInfo() { FileName = fileName, Arguments = args, UseShellExecute = true });
                    // ждем пока появится новая вкладка
                    currentTab = null;
                    var stopWatch = Stopwatch.StartNew();                    
                    // Same 10-second floor: the new-tab search lasts the larger of
                    // AppWaitStartTime and 10 seconds.
                    var maxWaitTime = appWaitStartTime; if (maxWaitTime < 10) maxWaitTime = 10;
                    while (currentTab == null)
                    {
                        var nowTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Opera);
                        foreach (var tab in nowTabs)
                            if (!beginTabs.Contains(tab))
                            {
                                currentTab = tab;
                                break;
                            }
                        if (stopWatch.Elapsed.TotalSeconds > maxWaitTime) break;
                        Thread.Sleep(1000);
                    }
                    stopWatch.Stop();
                }

                // если вкладка не найдена
                if (currentTab == null)
                {
                    // Only reached when no new Opera tab appeared within the limit.
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
                    return;
                }

                // если не требуется ждать загрузку страницы - то выходим
                if (!appWaitStart || appWaitStartTime == 0)
                {
                    block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                    return;
                }                

                // ждем в цикле пока страница будет полностью загружена
                TabData info = null;
                var stopWatchTab = Stopwatch.StartNew();                
                while (true)
                {
                    info = ChromeDriver.GET_tabStatus(currentTab.TAB);
                    if (info != null && info.IsCompleted)
                    {
                        stopWatchTab.Stop();
                        break;
                    }
                    if (stopWatchTab.Elapsed.TotalSeconds > appWaitStartTime) break;
                    Thread.Sleep(1000);
                }
                stopWatchTab.Stop();

                // получаем новые данные по вкладке и сбрасываем результат
                currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Opera);
                // The reported tab is the Opera current tab read after the wait.
                block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
            }
            catch (Exception ex)
            {
                block.Result = PSResult.InternalError(ex.Message);
            }
        }



        /// <summary>
        /// Mirrors LaunchBrowserOpera, with Yandex tab lookups and open -a "Yandex" as the default
        /// command.
        /// </summary>
        private void LaunchBrowserYandex(ref BaseUIBlock block)
        {
            try
            {
                var appWaitStart = block.AppWaitStart ?? false;
                var appWaitStartTime = block.AppWaitStartTime ?? 0;
                TabInfo currentTab = null;
                // если нужно проверить текущую вкладку
                if (block.UseCurrentTab != null && block.UseCurrentTab.Value == true)
                {
                    currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Yandex);
                    if (currentTab != null)
                        if ((block.URL ?? "").Length == 0)
                        {
                            block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                            return;
                        }
                        else ChromeDriver.SET_currentTabUrl(block.URL);
                }
                // если текущая вкладка НЕ найдена, то запускаем новую    
                if (currentTab == null)
                {
                    string fileName = "open";
                    string args = "-a \"Yandex\" --args ";
                    if (ClassSystem.IsNotEmpty(block.AppPath))
                    {
                        // An AppPath replaces open and its -a arguments, leaving a leading space
                        // before the quoted URL.
                        fileName = block.AppPath;
                        args = " ";
                    }

                    // получаем список доступных вкладок
                    var beginTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Yandex);
                    args += "\"" + (block.URL ?? "").Replace("\"", "%22") + "\"";

                    // выбор профиля (Profile 1 / Profile 2 / Profile 3 / ...)
                    var profile = (block.ProfileName ?? "").Trim().Replace("\"", "");
                    if (profile.Length > 0)
                        args += " --profile-directory=\"" + profile + "\"";

                    if (block.FullScreen != null && block.FullScreen.Value) args += " --start-maximized";
                    if (block.IsIncognito != null && block.IsIncognito.Value) args += " --incognito";
                    args += " --silent-debugger-extension-api ";
                    if (Paths.IsLorrotixTest) App.cLog.WriteProcessLog("LaunchBrowser: " + fileName + " " + args);
                    // As with Opera, the shell starts the program whether it is open or a custom
                    // path.
                    Process.Start(new ProcessStartInfo() { FileName = fileName, Arguments = args, UseShellExecute = true });
                    // ждем пока появится новая вкладка
                    currentTab = null;
                    var stopWatch = Stopwatch.StartNew();                    
                    // For example, AppWaitStartTime 3 still gives a 10-second search for the new
                    // Yandex tab.
                    var maxWaitTime = appWaitStartTime; if (maxWaitTime < 10) maxWaitTime = 10;
                    while (currentTab == null)
                    {
                        var nowTabs = App.cWork.UIAutomation.GetInternetTabs(InternalTypeEnum.Yandex);
                        foreach (var tab in nowTabs)
                            if (!beginTabs.Contains(tab))
                            {
                                currentTab = tab;
                                break;
                            }
                        if (stopWatch.Elapsed.TotalSeconds > maxWaitTime) break;
                        Thread.Sleep(1000);
                    }
                    stopWatch.Stop();
                }

                // если вкладка не найдена
                if (currentTab == null)
                {
                    // Only reached when the launch loop found no tab missing from the earlier
                    // snapshot.
                    block.Result = PSResult.Error("ERRORCONST_NOTFOUNDBROWSERTABS");
                    return;
                }

                // если не требуется ждать загрузку страницы - то выходим
                if (!appWaitStart || appWaitStartTime == 0)
                {
                    block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
                    return;
                }                

                // ждем в цикле пока страница будет полностью загружена
                TabData info = null;
                var stopWatchTab = Stopwatch.StartNew();                
                while (true)
                {
                    // Load status is read through ChromeDriver by the tab's TAB value, as for the
                    // other browsers.
                    info = ChromeDriver.GET_tabStatus(currentTab.TAB);
                    if (info != null && info.IsCompleted)
                    {
                        stopWatchTab.Stop();
                        break;
                    }
                    if (stopWatchTab.Elapsed.TotalSeconds > appWaitStartTime) break;
                    Thread.Sleep(1000);
                }
                stopWatchTab.Stop();

                // получаем новые данные по вкладке и сбрасываем результат
                currentTab = App.cWork.UIAutomation.GetCurrentTab(InternalTypeEnum.Yandex);
                // The reported tab is fetched afresh as the Yandex current tab after waiting.
                block.Result = PSResult.Success(ProcessID.CreateTabInfo(currentTab.Serialize()));
            }
            catch (Exception ex)
            {
                block.Result = PSResult.InternalError(ex.Message);
            }
        }



        private void LaunchBrowserFirefox(ref BaseUIBlock block)
        {
        }        
    }
}
