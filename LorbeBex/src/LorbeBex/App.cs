using Helpers;
using System.Reflection;

namespace LorbeBex
{
    public static class App
    {
        public static void Start()
        {
            ThisSID = GetSessionId();
            ThisPID = System.Diagnostics.Process.GetCurrentProcess().Id;
            //Clear log and temporary files
            MainHelpers.Paths.ReInitialize("LorbeBex");
            MainHelpers.Paths.ClearDirectory();
            //Set unhandled exception handler
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            //Load robot settings
            cSetting = new ClassSetting();
            Error cErrorLoadSetting = cSetting.LoadRobotSetting();
            if (cErrorLoadSetting.YesError)
            {
                AddInnerLog($"Error loading setting: {cErrorLoadSetting.Value} => Exit");
                return;
            }
            //Initialize logging
            cLog = new ClassLog();
            //Prepare robot modules for execution
            ProgramProxy.Setting.Initialize();
            cOrkest = new ClassOrkest();
            //Write the start of the service in the log
            cLog.WriteProcessLog($"LorbeBex Start. PID: {ThisPID}. SID: {ThisSID}");
            cLog.WriteProcessLog("Version: " + GetFullVersion());
            //Setting the License Key
            MainHelpers.ClassGlobal.SerialKey = cSetting.GetString64("SerialKey", "");
            ClassRegister.Verify();
            //Validate download certificates
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => { return errors == System.Net.Security.SslPolicyErrors.None; };
            System.Net.WebRequest.DefaultWebProxy.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
            //Service loop
            cOrkest.Initialize();
            CreateRemoteDebug();
            cConsoleUI = new ClassConsoleUI();
            cConsoleUI.Show();
            return;
        }

        public static int GetSessionId()
        {
            string b = Environment.UserName;
            int c = 0;
            foreach (char i in b)
            {
                c += (byte)i;
            }
            return c;
        }

        internal static void CreateRemoteDebug()
        {
            try
            {
                cDebugRemoteClient?.Stop(true);
                cDebugRemoteClient?.Dispose();
            }
            catch
            { }
            try
            {
                cDebugRemoteClient = ClassDebugRemoteClient.Create();
                cDebugRemoteClient.Start();
            }
            catch
            { }
        }

        public static void Exit()
        {
            cLog.WriteProcessLog("Exit signal");
            IsWork = false;
        }

        public static void Stop()
        {
            try
            {
                cDebugRemoteClient?.Stop(true);
                cOrkest.Stop();
                cLog.WriteProcessLog($"LorbeBex Exit. PID: {ThisPID}. SID: {ThisSID}");
            }
            catch { }
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                AddInnerLog($"{e.ExceptionObject}");
            }
            catch { }
        }

        private static void AddInnerLog(string text)
        {
            try
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "InnerLog.log"), DateTime.Now.ToString() + ": " + text + Environment.NewLine);
            }
            catch { }
        }

        internal static string GetFullVersion()
        {
            return $"{System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version}:{ThisSID}";
        }

        internal static string GetVersion()
        {
            return System.Reflection.Assembly.GetEntryAssembly().GetCustomAttribute<System.Reflection.AssemblyFileVersionAttribute>().Version ?? "";
        }

        public static bool IsWork = true;
        public static int ThisSID = 0;
        public static int ThisPID = 0;

        public static ClassSetting cSetting = null;
        public static ClassLog cLog = null;
        public static ClassOrkest cOrkest = null;
        public static ClassDebugRemoteClient cDebugRemoteClient = null;
        public static ClassConsoleUI cConsoleUI = null;
    }
}
