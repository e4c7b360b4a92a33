/*
 * Starts and stops the agent process. Start, or the shorter MainValvaRio, reads session and
 * process ids, loads settings and culture, then builds the shared service objects in a fixed order
 * and stores them in static fields that other code reads directly. The global mouse and keyboard
 * hooks come from cWork.MacAutomation and feed into this class, which drops their events while
 * IgnoreHook is set and otherwise re-raises them as HookMouseMove and HookKeyUp. Selector mode
 * keeps its hooks in a separate pair of fields, also starts the mouse hook, and starts the
 * Avalonia UI last. Stop tears these down in roughly reverse order and swallows any failure.
 */
using Helpers;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Reflection;
using MainHelpers;
using ToolDialogs;
using ProcessAgent.AutomationHelpers;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using static OCRModules.Program;
using SherpaAXUI.Input;
using SherpaAXUI;

namespace ProcessAgent
{
    /// <summary>
    /// Process-wide state for the agent; Start or MainValvaRio fills these fields, and the
    /// rest of the program reads them directly, so most of them are null until startup reaches the
    /// line that assigns them.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// Raised from whichever hook pair startup created, and only while IgnoreHook is false;
        /// subscribers never attach to the hooks themselves.
        /// </summary>
        public static event EventHandler<MouseMoveEventArgs>? HookMouseMove;
        public static event EventHandler<KeyUpEventArgs>? HookKeyUp;

        /// <summary>
        /// Set only by MainValvaRio, which takes a shorter startup path than Start.
        /// </summary>
        public static bool IsValvaRio = false;

        /// <summary>
        /// Start and MainValvaRio clear this and return early when settings fail to load. Start
        /// also clears it when unattended mode finds orchestration disabled. Exit clears it as
        /// well.
        /// </summary>
        public static bool IsWork = true;
        /// <summary>
        /// Read from the process session first; a -rdpclient argument with a value then overwrites
        /// it, because ParseCommandLine runs after the assignment in Start.
        /// </summary>
        public static int ThisSID = 0;
        public static int ThisSIDKillProcess = 0;
        public static int ThisPID = 0;
        public static int UserSID = 0;
        /// <summary>
        /// Start builds this from PID and user session id. For example, PID 4120 in user session 1
        /// gives "PipeProcessAgent41201". MainValvaRio leaves it empty.
        /// </summary>
        public static string UniquePipeServerName = "";
        public static ClassSetting? cSetting = null;
        public static ClassNLog? cNLog = null;
        public static ClassLog? cLog = null;
        public static ClassWork? cWork = null;
        public static ClassClient? cClient = null;
        public static ClassData? cData = null;
        public static ClassScript? cScript = null;
        public static ProcessAgentHelpers? helpers = null;
        public static ClassCache? cCache = null;
        public static ClassOrkest? cOrkest = null;

        /// <summary>
        /// Start fills either these two or the two *Selector fields, never both pairs. Every helper
        /// below therefore uses null-conditional calls on all four.
        /// </summary>
        private static IMouseMoveHook? cMouHook = null;
        private static IMouseMoveHook? cMouHookSelector = null;
        private static IKeyboardHook? cKeyHook = null;
        private static IKeyboardHook? cKeyHookSelector = null;

        /// <summary>
        /// While true, both hook handlers return before re-raising, so events are dropped rather
        /// than queued.
        /// </summary>
        public static bool IgnoreHook = false;

        public static ClassSpyAgentLocator? SpyAgentLocator = null;
        public static ClassShowTextOverlay? ShowTextOverlay = null;

        public static float DpiX { get; set; } = 96;
        public static float DpiY { get; set; } = 96;

        /// <summary>
        /// Only matters together with IsDebugMode. When it is true, Start leaves the hooks created
        /// but not started. Whenever it is non-null, DebugDisableGlobalHook stops them.
        /// </summary>
        public static bool? RunDebug = null;
        private static bool? _IsDebugMode = null;
        /// <summary>
        /// Computed on first read from whether the base directory path contains either of two
        /// marker strings, then cached for the life of the process.
        /// </summary>
        public static bool IsDebugMode
        {
            get
            {
                if (_IsDebugMode == null)
                {
                    _IsDebugMode = AppContext.BaseDirectory.Contains("visual-studio")||AppContext.BaseDirectory.Contains("Visual Studio");
                }
                return _IsDebugMode.Value;
            }
        }

        public static CultureInfo? ThisCultureInfo = null;
        public static float Scale = 1;

        public static bool CaptureAltModeEnabled = false;

        /// <summary>
        /// Does nothing outside debug mode or while RunDebug is still null.
        /// </summary>
        public static void DebugDisableGlobalHook()
        {
            if (App.IsDebugMode && App.RunDebug != null)
            {
                App.StopGlobalHook();
            }
        }

        /// <summary>
        /// The order matters: logging exists before the services, culture is set before the service
        /// objects are created, the hooks exist before cWork.Start, and the selector UI starts
        /// last.
        /// </summary>
        public static void Start()
        {
            App.ThisSID = SystemInformation.GetProcSessionId();
            App.ThisSIDKillProcess = SystemInformation.GetProcSID(Process.GetCurrentProcess().Id);
            App.ThisPID = Process.GetCurrentProcess().Id;
            App.UserSID = SystemInformation.GetUserSessionId();

            // Runs before Paths.ReInitialize and ClassStartMode.Processed, so the mode flags and
            // names it sets are in place when they run.
            ParseCommandLine(Environment.GetCommandLineArgs(), out string uniqueName);

            // uniqueName is non-empty only when -background was given, either with its value or
            // with a generated id.
            if (uniqueName.Length > 0)
            {
                Paths.ReInitialize(uniqueName);
            }

            ClassStartMode.Processed();

            Paths.ClearDirectory();

            // Built after ParseCommandLine so that UserSID and ThisPID are final.
            App.UniquePipeServerName = $"PipeProcessAgent{App.ThisPID}{UserSID}";

            // Registered before settings load, so crashes in the remaining startup steps still
            // reach InnerLog.log.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            cSetting = new ClassSetting();
            Error cErr = cSetting.LoadRobotSetting();

            // No ClassLog exists yet at this point, so the failure goes to the inner log file
            // instead.
            if (cErr.YesError)
            {
                AddInnerLog("Error loading setting: " + cErr.Value + " => Exit");
                App.IsWork = false;
                return;
            }

            // Created before Initialize and the service objects, because the later steps write to
            // cLog.
            cLog = new ClassLog();

            Initialize();
            ProgramProxy.Setting.Initialize();

            cLog.AutoDeleteLogs();

            VirtualKeys.Initialize();
            SystemInformation.Initialize();

            LoadLanguage();

            App.cClient = new ClassClient();
            App.cWork = new ClassWork();
            App.cData = new ClassData();
            App.cScript = new ClassScript();
            App.helpers = new ProcessAgentHelpers();
            App.cCache = new ClassCache();
            App.cOrkest = new ClassOrkest();

            App.SpyAgentLocator = new ClassSpyAgentLocator();
            App.ShowTextOverlay = new ClassShowTextOverlay();

            // Work data is cleared on every Start. Stop clears it again only in non-debug,
            // non-test runs.
            ClassSystem.ClearDirectory(Paths.PathWorkData);

            App.cLog.WriteProcessLog($"Sherpa Robot Start. PID: {App.ThisPID}. SID: {App.ThisSID}. UserSID: {UserSID}");
            App.cLog.WriteProcessLog("Culture: " + Paths.Language);
            App.cLog.WriteProcessLog("VirtualScreen: " + GetVirtualScreen());
            App.cLog.WriteProcessLog("StartMode: " + ClassStartMode.GetMode + ": " + GetFullVersion());
            if (ClassStartMode.IsModeBackground)
            {
                App.cLog.WriteProcessLog("Background name: " + ClassStartMode.BackgroundName);
            }
            if (ClassStartMode.IsModeAttended || ClassStartMode.IsModeBackground)
            {
                App.cLog.WriteProcessLog("Start robot: " + ClassStartMode.FileScript);
            }
            if (Paths.IsLorrotixTest)
            {
                App.cLog.WriteProcessLog("Enabled test mode");
            }
            if (Paths.IsLorrotix)
            {
                App.cLog.WriteProcessLog("Hello LorroTix");
            }

            // Created only after all the startup log lines above have been written through cLog.
            App.cNLog = new ClassNLog();

            ClassGlobal.SerialKey = cSetting.GetString64("SerialKey");
            ClassNativeElement.ScrollCenterInternet = cSetting.GetBoolean("ScrollCenterInternet", false);
            ClassRegister.GetComputerInfo();
            if (ClassStartMode.IsVerifyRegister)
            {
                ClassRegister.Verify();
            }

            if (ClassStartMode.IsModeUnattended || Paths.IsLorrotixTest)
            {
                App.cLog.WriteProcessLog("ComputerInfo: " + ClassGlobal.ComputerInfo);
            }

            // With Paths.IsLorrotix set and no mode chosen, the process ends here before any hook
            // or network setup.
            if (Paths.IsLorrotix && ClassStartMode.IsModeUnknown)
            {
                Environment.Exit(0);
                return;
            }

            // Selector mode uses a different host pipe name, so a selector agent and a normal
            // agent do not share the browser channel.
            string BrowserPipeName = "ProcessAgentHost"; if (ClassStartMode.IsServerModeSelector) { BrowserPipeName = "ProcessAgentSelectorHost"; }
            ChromeDriver.FirstInitialize(BrowserPipeName, UserSID);

            // Appended with +=, so any callbacks already registered still run. This one accepts a
            // server certificate only when SslPolicyErrors reports none.
            ServicePointManager.ServerCertificateValidationCallback +=
                (sender, certificate, chain, errors) =>
                {
                    return errors == SslPolicyErrors.None;
                };
            // Requests through the default proxy authenticate with the current user's network
            // credentials.
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            App.cOrkest.Initialize();

            // Unattended mode cannot run without orchestration, so Start stops here with IsWork
            // false. Hooks and work are never started.
            if (!App.cOrkest.WorkOrkest && ClassStartMode.IsModeUnattended)
            {
                App.cLog.WriteProcessLog("WorkOrkest disabled in unattended mode => Exit");
                App.IsWork = false;
                return;
            }

            App.cWork.MacAutomation = new MacAutomationService();

            App.cLog.WriteProcessLog($"IsAccessibilityTrusted: {App.cWork.MacAutomation.IsAccessibilityTrusted}");
            // Startup continues whether or not permission is granted; the trusted state is only
            // logged.
            if (!App.cWork.MacAutomation.IsAccessibilityTrusted)
                App.cWork.MacAutomation.RequestAccessibilityPermission();

            // Both branches create the same two hook kinds. Only the field they are stored in
            // differs, and that decides which Start/Stop helpers affect them.
            if (ClassStartMode.IsServerModeSelector)
            {
                App.cMouHookSelector = App.cWork.MacAutomation.HookMouseMoved();
                App.cMouHookSelector.MouseMoved += HookEvents_MouseMove;

                App.cKeyHookSelector = App.cWork.MacAutomation.HookKeyboard();
                App.cKeyHookSelector.KeyUp += HookEvents_KeyUp; ;
            }
            else
            {
                App.cMouHook = App.cWork.MacAutomation.HookMouseMoved();
                App.cMouHook.MouseMoved += HookEvents_MouseMove;

                App.cKeyHook = App.cWork.MacAutomation.HookKeyboard();
                App.cKeyHook.KeyUp += HookEvents_KeyUp; ;
            }

            // The keyboard hook starts unless this is a debug run with RunDebug true.
            bool yes = true;

            if (App.IsDebugMode == true && App.RunDebug != null && App.RunDebug.Value == true)
                yes = false;

            if (yes)
            {
                App.StartKeyHook();
            }

            // The mouse hook is started only in selector mode. Otherwise it stays created but
            // stopped until StartMouHook is called.
            if (ClassStartMode.IsServerModeSelector)
            {
                yes = true;
                if (App.IsDebugMode == true && App.RunDebug != null && App.RunDebug.Value == true)
                    yes = false;

                if (yes)
                {
                    App.StartMouHook();
                }
            }

            // Both overlays are closed right after construction and before work starts.
            App.SpyAgentLocator.Close();
            App.ShowTextOverlay.Close();

            App.cWork.Start();

            if (ClassStartMode.IsServerModeSelector)
            {
                //Must be executed after App.cWork.Start()
                ToolDialogs.Program.AvaloniaInitialize();
            }
        }

        /// <summary>
        /// Returns the exception message instead of throwing, so the VirtualScreen line in the
        /// start log is still written.
        /// </summary>
        private static string GetVirtualScreen()
        {
            try
            {
                return $"Location: ({SystemInformation.VirtualScreen.Left},{SystemInformation.VirtualScreen.Top}), Size: ({SystemInformation.VirtualScreen.Width},{SystemInformation.VirtualScreen.Height})";
            }
            catch(Exception Ex)
            {
                return Ex.Message;
            }
        }

        /// <summary>
        /// Writes the exception's text to the inner log. Any failure inside the handler is
        /// swallowed so it cannot throw again.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                App.AddInnerLog($"{e.ExceptionObject}");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends a timestamped line to InnerLog.log in a fixed folder under the application-data
        /// directory. It does not depend on cLog, so it works before settings load. I/O errors are
        /// ignored.
        /// </summary>
        private static void AddInnerLog(string text)
        {
            try
            {
                File.AppendAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "InnerLog.log"), DateTime.Now.ToString() + ": " + text + Environment.NewLine);
            }
            catch { }
        }

        /// <summary>
        /// Only logs and clears IsWork; the teardown itself is done by Stop.
        /// </summary>
        public static void Exit()
        {
            App.cLog.WriteProcessLog("Exit signal");
            App.IsWork = false;
        }
        /// <summary>
        /// Everything runs in one try block. A failure at any step skips the remaining steps,
        /// including the final exit log line.
        /// </summary>
        public static void Stop()
        {
            try
            {
                // outside selector mode the UI's loop (a robot's clipboard block starts it) runs on a background thread and ends with the process
                if (ClassStartMode.IsServerModeSelector) ToolDialogs.Program.AvaloniaDispose();
                App.StopGlobalHook();

                App.SpyAgentLocator.Close();
                App.ShowTextOverlay.Close();

                App.cWork.Stop();

                App.cOrkest.Stop();

                // Work data is cleared with a ".ps1" argument. The step is skipped in debug mode
                // and when Paths.IsLorrotixTest is set.
                if (!App.IsDebugMode && !Paths.IsLorrotixTest)
                {
                    ClassSystem.ClearDirectory(Paths.PathWorkData, ".ps1");
                }

                App.cLog.WriteProcessLog($"Sherpa Robot Exit. PID: {App.ThisPID}. SID: {App.ThisSID}");
            }
            catch { }
        }

        private static void HookEvents_MouseMove(object? sender, MouseMoveEventArgs e)
        {
            if (IgnoreHook) return;
            HookMouseMove?.Invoke(sender, e);
        }

        private static void HookEvents_KeyUp(object? sender, KeyUpEventArgs e)
        {
            if (IgnoreHook) return;
            HookKeyUp?.Invoke(sender, e);
        }

        /// <summary>
        /// Stops every hook that exists, whichever pair it belongs to. A failure part way through
        /// silently skips the rest.
        /// </summary>
        internal static void StopGlobalHook()
        {
            try
            {
                App.cKeyHook?.StopKeyHook();
                App.cMouHook?.StopMouHook();
                App.cKeyHookSelector?.StopKeyHook();
                App.cMouHookSelector?.StopMouHook();
            } catch { }
        }

        /// <summary>
        /// Tokens are read left to right after the first, which is the executable path. Options
        /// match in any letter case, and options that take a value consume the next token only if
        /// one remains. The first token that matches no option ends parsing; if it names an
        /// existing file, it becomes FileScript. Example: "-port 8080 -background job1 run.xml"
        /// sets ServerPort to 8080, BackgroundName and uniqueName to "job1", and FileScript to
        /// "run.xml" if that file exists.
        /// </summary>
        private static void ParseCommandLine(string[] args, out string uniqueName)
        {
            uniqueName = "";
            try
            {
                List<string> arguments = new List<string>();
                arguments.AddRange(args);
                arguments.RemoveAt(0);
                while (arguments.Count > 0)
                {
                    string s = arguments[0];
                    string lcase = arguments[0].ToLower();
                    arguments.RemoveAt(0);

                    // When -connect is the last token, the condition fails and the token falls
                    // through to the file check, which normally ends parsing.
                    if (lcase == "-connect" && arguments.Count > 0)
                    {
                        string sAddr = arguments[0];
                        arguments.RemoveAt(0);

                        ClassStartMode.ServerAddr = sAddr;
                    }
                    else
                    if (lcase == "-port" && arguments.Count > 0)
                    {
                        string sPort = arguments[0];
                        arguments.RemoveAt(0);

                        ClassStartMode.ServerPort = ClassSystem.ToInt32(sPort);
                    }
                    else if (lcase == "-selector")
                    {
                        ClassStartMode.ServerMode = "Selector";
                    }
                    else if (lcase == "-rdpclient")
                    {
                        ClassStartMode.IsModeRdpClient = true;
                        if (arguments.Count > 0)
                        {
                            string sSID = arguments[0];
                            arguments.RemoveAt(0);

                            App.ThisSID = ClassSystem.ToInt32(sSID);
                        }
                    }
                    else if (lcase == "-unattended")
                    {
                        ClassStartMode.IsModeUnattended = true;
                    }
                    else if (lcase == "-restart")
                    {
                        ClassStartMode.IsRestart = true;
                    }
                    else if (lcase == "-isautopilot")
                    {
                        ClassStartMode.IsAutopilot = true;
                    }
                    else if (lcase == "-isassistant")
                    {
                        ClassStartMode.IsAssistant = true;
                    }
                    else if (lcase == "-background")
                    {
                        ClassStartMode.IsModeBackground = true;
                        if (arguments.Count > 0)
                        {
                            string sUniqueName = arguments[0];
                            arguments.RemoveAt(0);
                            uniqueName = sUniqueName;
                            ClassStartMode.BackgroundName = sUniqueName;
                        }
                        else
                        {
                            // With no name after -background, uniqueName becomes a 32-character
                            // hex id from a new GUID, and BackgroundName is left unset.
                            uniqueName = Guid.NewGuid().ToString().Replace("-", "");
                        }
                    }

                    //**** start -robotarguments
                    else if (lcase == "-robotarguments")
                    {
                        // -robotarguments, -arguments and -args all write RobotArguments. If
                        // several appear, the last value is kept.
                        if (arguments.Count > 0)
                        {
                            string arg = arguments[0];
                            arguments.RemoveAt(0);
                            ClassStartMode.RobotArguments = arg;
                        }
                    }

                    else if (lcase == "-arguments")
                    {
                        if (arguments.Count > 0)
                        {
                            string arg = arguments[0];
                            arguments.RemoveAt(0);
                            ClassStartMode.RobotArguments = arg;
                        }
                    }

                    else if (lcase == "-args")
                    {
                        if (arguments.Count > 0)
                        {
                            string arg = arguments[0];
                            arguments.RemoveAt(0);
                            ClassStartMode.RobotArguments = arg;
                        }
                    }
                    //**** end

                    else if (File.Exists(s))
                    {
                        ClassStartMode.FileScript = s;
                        break;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts from the designer default language and replaces it with the saved designer
        /// setting if that loads. The chosen culture becomes the default for threads created
        /// afterwards and for the current thread. If the culture name is invalid, ThisCultureInfo
        /// falls back to the current thread's culture.
        /// </summary>
        private static void LoadLanguage()
        {
            string sLang = DesignerSettings.GetDefaultLanguage();
            try
            {
                sLang = DesignerSettings.Load(Paths.FileDesignerSetting).Language;
            } catch { }

            try
            {
                ThisCultureInfo = new CultureInfo(sLang);
                CultureInfo.DefaultThreadCurrentCulture = ThisCultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = ThisCultureInfo;
                Thread.CurrentThread.CurrentCulture = ThisCultureInfo;
                Thread.CurrentThread.CurrentUICulture = ThisCultureInfo;
            }
            catch
            {
                ThisCultureInfo = Thread.CurrentThread.CurrentCulture;
            }
        }

        internal static string GetFullVersion()
        {
            
            return $"{System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version}:{App.ThisSID}";
        }

        internal static string GetVersion()
        {
            return System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version ?? "";
        }

        /// <summary>
        /// Threads created before LoadLanguage ran do not pick up the defaults it sets; this copies
        /// ThisCultureInfo onto such a thread.
        /// </summary>
        public static void lang(Thread thread)
        {
            thread.CurrentCulture = ThisCultureInfo;
            thread.CurrentUICulture = ThisCultureInfo;
        }

        /// <summary>
        /// A fixed background name replaces command-line parsing. This path also skips Initialize,
        /// orchestration, the browser pipe setup and cWork.Start. It creates the non-selector hooks
        /// but does not start them, and it leaves UniquePipeServerName and ThisSIDKillProcess
        /// unset.
        /// </summary>
        public static void MainValvaRio()
        {
            App.IsValvaRio = true;
            string BackgroundName = "ValvaRio";
            App.ThisSID = SystemInformation.GetProcSessionId();
            App.ThisPID = Process.GetCurrentProcess().Id;
            App.UserSID = SystemInformation.GetUserSessionId();
            ClassStartMode.IsModeBackground = true;

            Paths.ReInitialize(BackgroundName);

            Paths.ClearDirectory();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            App.cSetting = new ClassSetting();
            Error cErr = cSetting.LoadRobotSetting();

            if (cErr.YesError)
            {
                AddInnerLog("Error loading setting: " + cErr.Value + " => Exit");
                App.IsWork = false;
                return;
            }

            App.cLog = new ClassLog();
            App.cLog.AutoDeleteLogs();

            VirtualKeys.Initialize();
            SystemInformation.Initialize();

            LoadLanguage();

            App.cClient = new ClassClient();
            App.cWork = new ClassWork();
            App.cData = new ClassData();
            App.cScript = new ClassScript();
            App.helpers = new ProcessAgentHelpers();
            App.cCache = new ClassCache();
            App.cOrkest = new ClassOrkest();
            
            App.SpyAgentLocator = new ClassSpyAgentLocator();
            App.ShowTextOverlay = new ClassShowTextOverlay();

            App.cWork.MacAutomation = new MacAutomationService();

            App.cLog.WriteProcessLog($"IsAccessibilityTrusted: {App.cWork.MacAutomation.IsAccessibilityTrusted}");

            if (!App.cWork.MacAutomation.IsAccessibilityTrusted)
                App.cWork.MacAutomation.RequestAccessibilityPermission();

            App.cMouHook = App.cWork.MacAutomation.HookMouseMoved();
            App.cMouHook.MouseMoved += HookEvents_MouseMove;

            App.cKeyHook = App.cWork.MacAutomation.HookKeyboard();
            App.cKeyHook.KeyUp += HookEvents_KeyUp; ;

            App.cLog.WriteProcessLog($"Sherpa RPA Explorer. Start. PID: {App.ThisPID}. SID: {App.ThisSID}. UserSID: {UserSID}");
         }

        /// <summary>
        /// These four helpers act on whichever hook of the kind exists, so callers need not know
        /// whether selector mode is on.
        /// </summary>
        public static void StopMouHook()
        {
            App.cMouHook?.StopMouHook();
            App.cMouHookSelector?.StopMouHook();
        }
        public static void StartMouHook()
        {
            App.cMouHook?.StartMouHook();
            App.cMouHookSelector?.StartMouHook();
        }
        public static void StopKeyHook()
        {
            App.cKeyHook?.StopKeyHook();
            App.cKeyHookSelector?.StopKeyHook();
        }
        public static void StartKeyHook()
        {
            App.cKeyHook?.StartKeyHook();
            App.cKeyHookSelector?.StartKeyHook();
        }
        /// <summary>
        /// Pushes the same IsSimulate value to every hook that exists.
        /// </summary>
        internal static void IsSimulate(bool v)
        {
            if (App.cMouHook != null) App.cMouHook.IsSimulate = v;
            if (App.cMouHookSelector != null) App.cMouHookSelector.IsSimulate = v;
            if (App.cKeyHook != null) App.cKeyHook.IsSimulate = v;
            if (App.cKeyHookSelector != null) App.cKeyHookSelector.IsSimulate = v;
        }
    }
}
