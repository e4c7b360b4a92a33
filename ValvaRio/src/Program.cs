/*
 * Starts the program. It records session and process ids, allows one running instance per version
 * and session through a named mutex, loads settings and the UI language, then runs the Avalonia
 * desktop lifetime until it ends. Static fields hold state shared with other code, such as
 * settings, the ClassWork instance, the main window and the chosen culture. Unhandled exceptions
 * are appended to an inner log file.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Avalonia;
using Newtonsoft.Json.Linq;
using Helpers;
using MainHelpers;
using ProcessAgent;
using ProcessAgent.AutomationHelpers;

namespace ValvaRio
{
    class Program
    {
        public static int ThisSID = 0;
        public static int ThisPID = 0;
        public static int UserSID = 0;
        static Mutex m_instance = null;
        public static string m_appName = null;
        public static Helpers.ClassSetting cSetting = null;
        public static ClassWork cWork = null;
        public static MainWindow fMain = null;
        public static float Scale = (float)1;
        public static float DpiX { get; set; } = 96;
        public static float DpiY { get; set; } = 96;

        public static CultureInfo CurrentCulture = null;

        [STAThread]
        public static void Main(string[] args)
        {
            // ThisSID must be set before GetFullVersion runs, because it is appended to the
            // version. For example, file version V in session 2 gives the mutex name "ValvaRio
            // vV:2", so each session can run its own instance.
            ThisSID = SystemInformation.GetProcSessionId();
            ThisPID = Process.GetCurrentProcess().Id;
            UserSID = SystemInformation.GetUserSessionId();
            m_appName = "ValvaRio v" + GetFullVersion();
            // The static field keeps the mutex owned for the process lifetime; a second start with
            // the same name finds isNew false and exits with code 0.
            m_instance = new Mutex(true, m_appName, out bool isNew);
            if (!isNew)
            {
                Environment.Exit(0);
            }

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            ProcessAgent.App.MainValvaRio();
            cSetting = new Helpers.ClassSetting();
            MainHelpers.Error myError = cSetting.LoadRobotSetting();
            // A settings error is logged and Main returns before any UI or driver setup.
            if (myError.YesError)
            {
                AddInnerLog("Error loading setting: " + myError.Value + " => Exit");
                return;
            }

            // The culture is set before the UI starts, so threads created afterwards default to
            // it.
            LoadLanguage();
            cWork = new ClassWork();
            ChromeDriver.FirstInitialize("ProcessAgentExplorerHost", UserSID);
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
            // Runs only after StartWithClassicDesktopLifetime returns, that is, once the desktop
            // lifetime has ended.
            ProcessAgent.App.SpyAgentLocator.Close();
            ProcessAgent.App.cLog.WriteProcessLog($"Sherpa RPA Explorer. PID: {Process.GetCurrentProcess().Id}. UserSID: {UserSID}");
        }

        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>().UsePlatformDetect();
        private static void LoadLanguage()
        {
            // Stays "ru-RU" when the designer settings file is missing or cannot be parsed.
            string settingLanguage = "ru-RU";             // по умолчанию
            try
            {
                dynamic json = JObject.Parse(File.ReadAllText(Paths.FileDesignerSetting));
                settingLanguage = json.Language;
            }
            catch
            {
            }

            try
            {
                // If Language is absent, settingLanguage becomes null and this throws, as does an
                // unknown culture name; both cases fall back to the thread's current culture.
                CurrentCulture = new CultureInfo(settingLanguage);
                CultureInfo.DefaultThreadCurrentCulture = CurrentCulture;
                CultureInfo.DefaultThreadCurrentUICulture = CurrentCulture;
                Thread.CurrentThread.CurrentCulture = CurrentCulture;
                Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            }
            catch
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture;
            }
        }
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                AddInnerLog($"{e.ExceptionObject}");
            }
            catch
            {
            }
        }
        /// <summary>
        /// Casting a missing AssemblyFileVersionAttribute gives null, so .Version would throw; the
        /// entry assembly has to carry that attribute.
        /// </summary>
        internal static string GetFullVersion()    //Gets the full version
        {
            string result = ((AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyFileVersionAttribute), false)).Version
                            + ":" + ThisSID;
            return result;
        }
        /// <summary>
        /// Any failure, including a missing folder under the roaming application data directory, is
        /// swallowed so that logging never throws.
        /// </summary>
        private static void AddInnerLog(string text)
        {
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "InnerLog.log");
                File.AppendAllText(path, DateTime.Now.ToString() + ": " + text + Environment.NewLine);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Applies the chosen culture and UI culture to a given thread.
        /// </summary>
        public static void lang(Thread thread)
        {
            thread.CurrentCulture = CurrentCulture;
            thread.CurrentUICulture = CurrentCulture;
        }
    }
}
