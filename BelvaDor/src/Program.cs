/*
 * Entry point of the desktop launcher. It reads the session and process ids, parses the command
 * line and allows one instance per session through a named mutex. It then loads settings, the log,
 * the language, launch scripts and the registration key before starting orchestration, the robot
 * worker and optional remote debugging, and finally runs the Avalonia UI. Shared objects live in
 * static fields read by other classes, e.g. IsAutorun and cLaunchScripts by the ClassWork worker.
 * When the UI exits, remote debugging, the worker and orchestration are stopped and the exit is
 * logged.
 */
using Avalonia;
using ReactiveUI.Avalonia;
using System;
using System.Collections.Generic;
using MainHelpers;
using Helpers;
using System.Reflection;
using System.Globalization;
using System.IO;
using static System.Collections.Specialized.BitVector32;
using Avalonia.Controls.ApplicationLifetimes;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Authentication;

namespace BelvaDor {
    class Program {
        /// <summary>
        /// ThisSID is the process's session, used in the mutex name and to filter robot processes;
        /// UserSID is the user session, used in robot pipe names.
        /// </summary>
        public static int ThisSID = 0;
        public static int ThisPID = 0;
        public static int UserSID = 0;
        private static string CurrentMutexName = "";
        private static Mutex CurrentMutexInstance = null;
        public static ClassSetting cSetting = null;
        public static ClassLog cLog = null;
        public static ClassLaunchScripts cLaunchScripts = null;
        public static ClassOrkest cOrkest = null;
        public static ClassWork cWork = null;
        public static ClassDebugRemoteClient cDebugRemoteClient = null;

        public static CultureInfo ThisCultureInfo = null;

        /// <summary>
        /// Set by -autorun; the ClassWork worker then queues the startup scripts.
        /// </summary>
        public static bool IsAutorun = false;
        /// <summary>
        /// Set when a robot file is given on the command line; that robot starts directly and the
        /// UI still opens.
        /// </summary>
        public static bool IsCommandLineStartRobot = false;

        /// <summary>
        /// Default instance until LoadLanguage replaces it with the loaded settings.
        /// </summary>
        public static DesignerSettings cDesignerSettings = new DesignerSettings();
        /// <summary>
        /// Null when -RemoteDebugServer is absent; "default" keeps the stored server, any other
        /// value is saved as DebugRemoteServer.
        /// </summary>
        private static string RemoteDebugServer = null;

        // Initialization code. Don't use any Avalonia, third-party APIs or any
        // SynchronizationContext-reliant code before AppMain is called: things aren't initialized
        // yet and stuff might break.
        [STAThread]
        public static void Main (string[] args) {
            Program.ThisSID = SystemInformation.GetProcSessionId();
            Program.ThisPID = Process.GetCurrentProcess().Id;

            Program.UserSID = SystemInformation.GetUserSessionId();

            // Parsed before the mutex check, so a robot file on the command line is launched even
            // when another instance already runs in this session, and this process then exits.
            ParseCommandLine(Environment.GetCommandLineArgs());

            Program.CurrentMutexName = "BelvaDor" + Program.ThisSID.ToString(); // по сессии
            // Created already owned and held in a static field for the life of the process; a
            // second start in the same session gets createdNew false.
            Program.CurrentMutexInstance = new Mutex(true, Program.CurrentMutexName, out bool createdNew);
            if (!createdNew) {
                // окрываем программу 1 раза
                Environment.Exit(0);
            }

            // переинициализируем пути
            Paths.ReInitialize("BelvaDor");

            // очистим временную папку. Мы здесь следим за порядком...
            Paths.ClearDirectory();

            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Program.cSetting = new ClassSetting();
            Error error = Program.cSetting.LoadRobotSetting();
            // A settings failure is written only to the inner log file and ends Main before any
            // logger or UI exists.
            if (error.YesError)
            {
                AddInnerLog("Error loading setting: " + error.Value + " => Exit");
                return;
            }

            Program.cLog = new ClassLog();

            // включаем отладку
            if (ClassSystem.IsNotEmpty(Program.RemoteDebugServer))
            {
                // Any server argument turns remote debugging on in the stored settings; "default"
                // turns it on without changing the server address.
                if (Program.RemoteDebugServer != "default")
                {
                    Program.cSetting.SetString("DebugRemoteServer", Program.RemoteDebugServer);
                }

                Program.cSetting.SetBoolean("ModeDebugRemote", true);
            }

            ProgramProxy.Setting.Initialize(); // нужно для SendRequestPOST
            Program.cLog.AutoDeleteLogs();
            // Must run before the log line below and before cWork.Start, both of which use
            // ThisCultureInfo.
            Program.LoadLanguage();

            Program.cLaunchScripts = new ClassLaunchScripts();
            Program.cOrkest = new ClassOrkest();
            Program.cWork = new ClassWork();

            // очищаем папку с данными работы скрипта
            ClassSystem.ClearDirectory(Paths.PathWorkData, "");

            Program.cLog.WriteProcessLog($"BelvaDor Start. PID: {Program.ThisPID}. SID: {Program.ThisSID}");
            Program.cLog.WriteProcessLog("CultureInfo: " + Program.ThisCultureInfo.Name);
            Program.cLog.WriteProcessLog("Version: " + Program.GetFullVersion());

            // Loaded before cWork.Start, because the worker reads the startup list as soon as it
            // begins.
            Program.cLaunchScripts.Load();
            ClassGlobal.SerialKey = Program.cSetting.GetString64("SerialKey", "");

            // регистрация
            ClassRegister.Verify();

            // Заимствуется Proxy-настройка Internet Explorer 
            System.Net.WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
           
            Program.cOrkest.Initialize();
            Program.cWork.Start();

            //создаем удаленную отладку
            Program.CreateRemoteDebug();

            // Blocks until the desktop lifetime ends; the shutdown steps below run only after
            // that.
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

            // останавливаем
            cDebugRemoteClient?.Stop(true);
            // Only clears the flag; the worker ends after its current sleep.
            Program.cWork.Stop();
            Program.cOrkest.Stop();

            Program.cLog.WriteProcessLog($"BelvaDor Exit. PID: {Program.ThisPID}. SID: {Program.ThisSID}");
        }

        // Avalonia configuration, don't remove; also used by visual designer.
        public static AppBuilder BuildAvaloniaApp () {
            return AppBuilder.Configure<App> ()
                .UsePlatformDetect ()
                .UseReactiveUI(_ => { });
        }

        static void CurrentDomain_UnhandledException (object sender, UnhandledExceptionEventArgs e) {
            try {
                Program.AddInnerLog($"{e.ExceptionObject}");
            } catch { }
        }

        private static void AddInnerLog (string text) {
            try {
                string appdataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Each line goes under the roaming application-data folder with a timestamp;
                // errors are swallowed so this method never throws.
                appdataPath = Path.Combine(appdataPath, "sherpa-rpa-data", "InnerLog.log");
                File.AppendAllText(appdataPath, DateTime.Now.ToString() + ": " + text + Environment.NewLine);
            } catch { }
        }

        internal static string GetFullVersion()
        {
            return Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version + ":" + Program.ThisSID;
        }

        internal static string GetVersion()
        {
            return Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version ?? "";
        }

        /// <summary>
        /// Установим язык для потока
        /// </summary>
        public static void lang (Thread thread)
        {
            // Applied to the ClassWork worker before it starts.
            thread.CurrentCulture = Program.ThisCultureInfo;
            thread.CurrentUICulture = Program.ThisCultureInfo;
        }

        private static void LoadLanguage()
        {
            // The system culture stays in place if loading the settings throws.
            string language = DesignerSettings.GetDefaultLanguage();
            try 
            {
                Program.cDesignerSettings = DesignerSettings.Load(Paths.FileDesignerSetting);
                language = Program.cDesignerSettings.Language;
            } catch {}

            try {
                // An unknown culture name makes CultureInfo throw; the current thread's culture is
                // then kept and nothing else changes.
                Program.ThisCultureInfo = new CultureInfo(language);
                // The default cultures cover threads created later; the two lines after set the
                // current thread.
                CultureInfo.DefaultThreadCurrentCulture = Program.ThisCultureInfo;
                CultureInfo.DefaultThreadCurrentUICulture = Program.ThisCultureInfo;
                Thread.CurrentThread.CurrentCulture = Program.ThisCultureInfo;
                Thread.CurrentThread.CurrentUICulture = Program.ThisCultureInfo;
            } catch { 
                Program.ThisCultureInfo = Thread.CurrentThread.CurrentCulture;
            }
        }

        /// <summary>
        /// запускаем удаленную отладку
        /// </summary>
        internal static void CreateRemoteDebug()
        {
            try
            {
                // Any earlier client is stopped and disposed first, so this method can be called
                // again to rebuild it.
                cDebugRemoteClient?.Stop(true);
                cDebugRemoteClient?.Dispose();
                cDebugRemoteClient = null;
                cDebugRemoteClient = ClassDebugRemoteClient.Create();

                // запустим отладку по удаленному серверу
                if (Program.cSetting.GetBoolean("ModeDebugRemote", false))
                {
                    cDebugRemoteClient.Start();
                }
            }
            catch { }
        }

        private static void ParseCommandLine(string[] args)
        {
            try
            {
                List<string> list = new List<string>();
                list.AddRange(args);
                // Drops the first entry, which GetCommandLineArgs fills with the program path.
                list.RemoveAt(0);

                while (list.Count > 0)
                {
                    string argument = list[0];
                    list.RemoveAt(0);
                    // Options match case-insensitively.
                    switch (argument.ToLower())
                    {
                        // старт BelvaDor в режиме автозапуска
                        case "-autorun":
                            Program.IsAutorun = true;
                            break;

                        // адрес, сервера поддержки удаленной отладки
                        // -RemoteDebugServer http://localhost:65500/
                        // -RemoteDebugServer default
                        case "-remotedebugserver" when list.Count > 0:
                            argument = list[0];
                            list.RemoveAt(0);
                            Program.RemoteDebugServer = argument.ToLower().Trim();
                            break;

                        // неизвестный аргумент => запускаем robot файл без BelvaDor
                        default:
                            // The first unrecognised argument ends parsing: an existing file is
                            // started as a robot, otherwise it and all later arguments are
                            // ignored.
                            string fileName = argument;
                            if (File.Exists(fileName))
                            {
                                Program.IsCommandLineStartRobot = true;
                                Program.LaunchRobot(fileName);
                                return; // выходим, дальше GUI
                            }
                            return;
                    }
                }
            }
            catch { }
        }

        private static void LaunchRobot(string fileName)
        {
            try
            {
                if (!File.Exists(fileName))
                {
                    return;
                }

                // Started without the input dialog and outside ClassWork's list; the worker's
                // first scan can still find it by process name if it is running in this session.
                Process.Start(new ProcessStartInfo
                {
                    FileName = Paths.FileRobot,
                    Arguments = "\"" + fileName + "\""
                });
            }
            catch { }
        }

    }
}
