/*
 * Holds the agent's start mode and the settings parsed for it, and uses named mutexes to keep a
 * second agent from starting in a mode that is already taken. The mode lives in the single
 * StartMode value, so setting one mode property replaces any other; Unattended and Background
 * share one enum value and differ only by RunBackground. Processed must run once, after the mode
 * flags, server fields, FileScript and BackgroundName are set and App.cSetting is loaded. It
 * adjusts log retention, may choose a mode itself, probes every mode's mutex, exits the process
 * when the current mode is taken, and then keeps a mutex for the mode in CurrentMutexInstance.
 */
using Helpers;
using System;
using System.IO;
using System.Threading;

namespace ProcessAgent
{
    public static class ClassStartMode
    {
        private static StartModeEnum StartMode = StartModeEnum.Unknown;

        private static string CurrentMutexName = "";
        private static Mutex CurrentMutexInstance = null;
        private static Mutex CurrentMutexNameModeAttendedStartFileInstance = null;

        public static bool IsModeUnknown
        {
            get
            {
                return StartMode == StartModeEnum.Unknown;
            }
        }

        #region Modes

        public static bool IsModeConnectDesigner
        {
            get { return StartMode == StartModeEnum.ConnectDesigner; }
            // Setting false resets the mode to Unknown even when a different mode is current.
            set { StartMode = value ? StartModeEnum.ConnectDesigner: StartModeEnum.Unknown; }
        }
        public static bool IsModeAttended
        {
            get { return StartMode == StartModeEnum.Attended; }
            set { StartMode = value ? StartModeEnum.Attended : StartModeEnum.Unknown; }
        }
        public static bool IsModeRdpClient
        {
            get { return StartMode == StartModeEnum.RdpClient; }
            set { StartMode = value ? StartModeEnum.RdpClient : StartModeEnum.Unknown; }
        }
        public static bool IsModePiPClient
        {
            get { return StartMode == StartModeEnum.PiPClient; }
            set { StartMode = value ? StartModeEnum.PiPClient : StartModeEnum.Unknown; }
        }
        /// <summary>
        /// Assigning false does nothing here or on IsModeBackground, unlike the other mode setters,
        /// which reset to Unknown.
        /// </summary>
        public static bool IsModeUnattended
        {
            get { return StartMode == StartModeEnum.Unattended && !RunBackground; }
            set { if(value) { StartMode = StartModeEnum.Unattended; RunBackground = false; } }
        }
        /// <summary>
        /// Example: IsModeBackground = true sets StartMode to Unattended with RunBackground true,
        /// so IsModeUnattended then reads false.
        /// </summary>
        public static bool IsModeBackground
        {
            get { return (StartMode == StartModeEnum.Unattended) && RunBackground; }
            set { if (value) { StartMode = StartModeEnum.Unattended; RunBackground = true; } }
        }
        public static bool IsModeGenerateProcess
        {
            get { return StartMode == StartModeEnum.GenerateProcess; }
            set { StartMode = value ? StartModeEnum.GenerateProcess : StartModeEnum.Unknown; }
        }

        #endregion

        #region Connect to Designer

        public static String ServerAddr = "";
        public static int ServerPort = 0;
        public static String ServerMode = "Default";
        public static String FileScript = "";

        public static bool RunBackground = false;
        public static String BackgroundName = "";
        public static String RobotArguments = "";

        public static bool IsServerModeSelector
        {
            // Compared case-sensitively, so only the exact text "Selector" matches.
            get { return ServerMode == "Selector"; }
        }

        /// <summary>
        /// Any exception from reading the path gives "" instead.
        /// </summary>
        public static string NameFileScript
        {
            get
            {
                try
                {
                    return Path.GetFileNameWithoutExtension(FileScript);
                }
                catch
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Returns PowerShell source text, not a date: an expression that reads the file's creation
        /// time, or $null when FileScript is empty or missing, or when checking it fails. Example:
        /// for an existing C:\Robots\a.robot, it returns
        /// [System.IO.FileInfo]::new("C:\Robots\a.robot").CreationTime; including the trailing
        /// semicolon.
        /// </summary>
        public static string CreationTimeFileScript
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(FileScript)) return "$null";
                    if (!File.Exists(FileScript)) return "$null";
                    return "[System.IO.FileInfo]::new(\""+ FileScript+"\").CreationTime;";
                }
                catch
                {
                    return "$null";
                }
            }
        }

        /// <summary>
        /// Same form as CreationTimeFileScript, but reading the last write time.
        /// </summary>
        public static string LastWriteTimeFileScript
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(FileScript)) return "$null";
                    if (!File.Exists(FileScript)) return "$null";
                    return "[System.IO.FileInfo]::new(\"" + FileScript + "\").LastWriteTime;";
                }
                catch
                {
                    return "$null";
                }
            }
        }

        #endregion

        public static void Processed()
        {
            // Each of these modes calls SetAutoDeleteLogs: RDP client mode asks for 2 days and the
            // others for 5. These calls run before the mode is chosen below, so a mode that
            // Processed picks itself, such as designer or attended, leaves retention as it is.
            if (IsModeRdpClient)
                SetAutoDeleteLogs(2);

            if (IsModeGenerateProcess)
                SetAutoDeleteLogs(5);

            if (IsModeUnattended)
                SetAutoDeleteLogs(5);

            if (IsModePiPClient)
                SetAutoDeleteLogs(5);
            
            if (IsModeBackground)
                SetAutoDeleteLogs(5);

            // A server address with a nonzero port switches to designer mode, overriding any mode
            // set before. Otherwise, an existing FileScript with a .robot extension (in any
            // casing) starts attended mode, but only when no mode was set. Example: a ServerAddr
            // with ServerPort 0 picks nothing from the server fields.
            if (ServerAddr.Length > 0 && ServerPort != 0)
            {
                IsModeConnectDesigner = true;
            }
            else if (File.Exists(FileScript) && IsModeUnknown && Path.GetExtension(FileScript).ToLower() == ".robot")
            {
                IsModeAttended = true;
            }

            // The names are built from App.ThisSID. The background name also includes
            // BackgroundName, so background agents with different names do not block each other.
            var xname_ModeConnectDesigner = $"ProcessAgent{App.ThisSID}ModeConnectDesigner{ServerMode}";
            var xname_ModeRdpClient = $"ProcessAgent{App.ThisSID}";
            var xname_ModePiPClient = $"ProcessAgent{App.ThisSID}PiPClient";
            var xname_ModeGenerateProcess = $"ProcessAgent{App.ThisSID}GenerateProcess";
            MutexNameModeUnattended = $"ProcessAgent{App.ThisSID}Unattended";
            var xname_ModeBackground = $"ProcessAgent{App.ThisSID}{BackgroundName}Background";

            bool xcheckruncurrent = true;

            // Each call tries to create and own its mutex; createdNew being false means the name
            // already exists, which is how a running agent in the same mode is detected. All six
            // are probed whatever the mode, and only the current mode's flag is checked below.
            var xmutex_ModeConnectDesigner = new Mutex(true, xname_ModeConnectDesigner, out bool xcreatenew_ModeConnectDesigner);
            var xmutex_ModeRdpClient = new Mutex(true, xname_ModeRdpClient, out bool xcreatenew_ModeRdpClient);
            var xmutex_ModePiPClient = new Mutex(true, xname_ModePiPClient, out bool xcreatenew_ModePiPClient);
            var xmutex_ModeGenerateProcess = new Mutex(true, xname_ModeGenerateProcess, out bool xcreatenew_ModeGenerateProcess);
            var xmutex_Unattended = new Mutex(true, MutexNameModeUnattended, out bool xcreatenew_Unattended);
            var xmutex_ModeBackground = new Mutex(true, xname_ModeBackground, out bool xcreatenew_ModeBackground);

            if (IsModeConnectDesigner)
            {
                if (!xcreatenew_ModeConnectDesigner) xcheckruncurrent = false;
            }
            else if (IsModeRdpClient)
            {
                if (!xcreatenew_ModeRdpClient) xcheckruncurrent = false;
            }
            else if (IsModePiPClient)
            {
                if (!xcreatenew_ModePiPClient) xcheckruncurrent = false;
            }
            else if (IsModeGenerateProcess)
            {
                if (!xcreatenew_ModeGenerateProcess) xcheckruncurrent = false;
            }
            else if (IsModeUnattended)
            {
                if (!xcreatenew_Unattended) xcheckruncurrent = false;
            }
            else if (IsModeBackground)
            {
                if (!xcreatenew_ModeBackground) xcheckruncurrent = false;
            }
            else if (IsModeAttended)
            {
                // The attended name is keyed by the script file name rather than the SID.
                // IsRestart lets a restarting agent through even when that name already exists.
                string xname_ModeAttendedStartFile = "ProcessAgent" + Path.GetFileNameWithoutExtension(FileScript) + "ModeAttended";

                var xmutex = new Mutex(true, xname_ModeAttendedStartFile, out bool xcreatenew_ModeAttendedStartFile);
                if (!xcreatenew_ModeAttendedStartFile && !IsRestart)
                {
                    xcheckruncurrent = false;
                }
                else
                {
                    // Kept in a static field, so this mutex stays open after the method returns.
                    CurrentMutexNameModeAttendedStartFileInstance = xmutex;
                }
            }

            //Закрываем, т.к. это только временная проверка.
            xmutex_ModeConnectDesigner?.Close();
            xmutex_ModeRdpClient?.Close();
            xmutex_ModePiPClient?.Close();
            xmutex_ModeGenerateProcess?.Close();
            xmutex_Unattended?.Close();
            xmutex_ModeBackground?.Close();

            // An unknown mode exits, except when IsLorrotix is set.
            if (IsModeUnknown)
            {
                xcheckruncurrent = false;
            }

            if (MainHelpers.Paths.IsLorrotix && IsModeUnknown)
            {
                xcheckruncurrent = true;
            }

            // Exits at once with code 0, so a duplicate start ends without any message.
            if (!xcheckruncurrent)
                Environment.Exit(0);

            // Attended mode sets no name here; its lock is the file-name mutex kept above.
            if (IsModeConnectDesigner)
            {
                CurrentMutexName = xname_ModeConnectDesigner;
            }
            else if (IsModeRdpClient)
            {
                CurrentMutexName = xname_ModeRdpClient;
            }
            else if (IsModePiPClient)
            {
                CurrentMutexName = xname_ModePiPClient;
            }
            else if (IsModeGenerateProcess)
            {
                CurrentMutexName = xname_ModeGenerateProcess;
            }
            else if (IsModeUnattended)
            {
                CurrentMutexName = MutexNameModeUnattended;
            }
            else if (IsModeBackground)
            {
                CurrentMutexName = xname_ModeBackground;
            }

            //Необходимость оставить Mutex для Attended актуальна когда на компьютере запущены разные версии
            //агента Designer и агент co старой версией попытается запуститься. Mutex при этом найдет созданные
            //Mutex по имени файла и не даст запустить robot на разных версиях одновременно
            
            CurrentMutexInstance = new Mutex(true, CurrentMutexName);
        }

        public static string GetMode
        {
            get
            {
                if (IsModeConnectDesigner)
                    return "ModeConnectDesigner";
                else if (IsModeAttended)
                    return "ModeAttended";
                else if (IsModeBackground)
                    return "ModeBackground";
                else if (IsModeUnattended)
                    return "ModeUnattended";
                else if (IsModeRdpClient)
                    return "ModeRdpClient";
                else if (IsModePiPClient)
                    return "ModePiPClient";
                else if (IsModeConnectDesigner)
                    return "ModeConnectDesigner";
                else if (IsModeGenerateProcess)
                    return "ModeGenerateProcess";
                else
                    return "ModeUnknown";
            }
        }

        /// <summary>
        /// Background and unattended modes give the same number, since only RunBackground tells
        /// them apart.
        /// </summary>
        public static int GetModeInt
        {
            get
            {
                return (int)StartMode;
            }
        }

        /// <summary>
        /// Example: with AutoDeleteLogsDays missing, GetInt32 first stores 7, which then matches,
        /// so the new value is stored and the file saved. A stored 10, or an unparsable value (read
        /// as -1), is left alone. Any exception is ignored.
        /// </summary>
        private static void SetAutoDeleteLogs(int newvalue)
        {
            try
            {
                if (App.cSetting.GetInt32("AutoDeleteLogsDays", 7) == 7)
                {
                    App.cSetting.SetInt32("AutoDeleteLogsDays", newvalue);
                    App.cSetting.SaveRobotSetting();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets attended mode start even when its file-name mutex already exists.
        /// </summary>
        public static bool IsRestart = false;
        public static bool IsAutopilot = false;
        public static bool IsAssistant = false;
        public static bool IsAutorun = false;
        public static bool RunPiPClient = false;
        private static string MutexNameModeUnattended = "";

        /// <summary>
        /// True only in attended mode.
        /// </summary>
        public static bool IsVerifyRegister
        {
            get { return IsModeAttended; }
        }

        public static string GenerateProcessArgs = "";

        /// <summary>
        /// Reports whether another holder already has the unattended mutex. The name is set in
        /// Processed, so that must run first. A mutex this method had to create is disposed at the
        /// end of the using block, and any exception reads as not running.
        /// </summary>
        internal static bool CheckUnattendedRun()
        {
            try
            {
                using (var xmutex = new Mutex(true, MutexNameModeUnattended, out var xcreatenew)) return !xcreatenew;
            }
            catch
            {
                return false;
            }
        }
    }
}
