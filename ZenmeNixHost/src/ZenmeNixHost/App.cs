/*
 * Starts the host for this session: it records the session id, enables logging only when the
 * zenmenix.test marker file exists, and stops if another copy is already running in the session.
 * Otherwise it starts the ClassWork worker and a named-pipe server for strings, whose messages go
 * to the worker with their separator replaced. The static fields are shared with other classes,
 * such as ClassR7, which reads the logger and the session id.
 */
using NamedPipeWrapper;
using Newtonsoft.Json;
using ZenmeNix;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace ZenmeNixHost
{
    public class App
    {
        public static int CurrentSID = 0;
        public static bool IsLorrotixTest = false;

        public static MegaLogger.Logger Logger;
        public static NamedPipeServer<string> ThisServer;
        public static ClassWork cWork;

        public static void Start() 
        {
            try
             {

                CurrentSID = Extensions.GetProcSID(Process.GetCurrentProcess());
                IsLorrotixTest = File.Exists(Path.Combine(RootPath(), "zenmenix.test"));

                Logger = MegaLogger.Logger.InitializeFiles(LogPath(), "ZenmeNixHost");
                // Without the marker file, every later write is dropped, including the
                // duplicate-instance message.
                Logger.IsWriteLog = IsLorrotixTest;

                if (IsOtherInstance()) 
                { 
                    Logger.Write("The server is already running");
                    return; 
                }

                Logger.WriteProcessLog($"App.Start. PID: {Process.GetCurrentProcess().Id}. SID: {CurrentSID}");

                // The worker starts before the pipe server, so cWork is set by the time
                // ClientMessage first runs.
                cWork = new ClassWork();
                cWork.Start();

                Logger.WriteLog($"Server Piped Name = ZenmeNixHost{CurrentSID}");

                // Pipe name is ZenmeNixHost plus the session id, for example
                // ZenmeNixHost1. Clients have to build the same name.
                ThisServer = new NamedPipeServer<string>($"ZenmeNixHost{CurrentSID}");
                ThisServer.ClientConnected += ThisServer_ClientConnected;
                ThisServer.ClientMessage += ThisServer_ClientMessage;
                ThisServer.Start();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Stops only the worker; the null check makes this harmless when Start ended early.
        /// </summary>
        public static void Stop()
        {
            cWork?.Stop();
        }

        private static void ThisServer_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            try
            { 
                // Fields split on the character with code 27 are rejoined with '|||', e.g. a, that
                // character, b becomes a|||b; any exception drops the message.
                string[] vals = message.Split(Convert.ToChar(27));
                Logger.Write(string.Join("|||", vals));
                cWork.AddClientMessage(connection, string.Join("|||", vals));
            }
            catch
            {
            }
        }
        
        private static void ThisServer_ClientConnected(NamedPipeConnection<string, string> connection)
        {
            Logger.WriteProcessLog($"ClientConnected: {connection.Name}");
        }

        private static string RootPath() 
        {
            if (OperatingSystem.IsWindows()) 
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sherpa RPA Data");
            }
            else 
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data");
            }
        }

        /// <summary>
        /// The marker folder plus a log subfolder, holding ZenmeNixHost.log and its numbered
        /// copies; the folder names differ in case and spacing on Windows.
        /// </summary>
        private static string LogPath() 
        {
            if (OperatingSystem.IsWindows()) 
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Sherpa RPA Data", "Log");
            }
            else 
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "log");
            }
        }

        /// <summary>
        /// Depends only on the user name, so all sessions of one user share it. Starting from 23,
        /// each char is added after multiplying by 31, so 'ab' gives (23*31+97)*31+98 = 25208 and
        /// an empty name gives 23; overflow wraps in the default unchecked context.
        /// </summary>
        public static int GetBrowserSessionId()
        {
            string username = Environment.UserName;
            int hash = 23;

            foreach (var c in username)
            {
                hash = (hash * 31) + c;
            }

            return hash;
        }

        /// <summary>
        /// Any other process with this name in the current session counts, and exceptions count as no
        /// other instance.
        /// </summary>
        private static bool IsOtherInstance()
        {
            try
            {
                int currentId = Process.GetCurrentProcess().Id;

                foreach (var process in Process.GetProcessesByName("ZenmeNixHost"))
                {
                    try
                    {
                        // Skips itself and copies in other sessions; a process whose session
                        // cannot be read throws and is ignored.
                        if (process.Id == currentId || Extensions.GetProcSID(process) != CurrentSID) { continue; }
                        return true;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
