using System;
using System.Diagnostics;
using System.Threading;
using Helpers;
using MainHelpers;

namespace ProcessAgentHostMac
{
    /// <summary>
    /// The browser's native-messaging host. The browser starts it (with the extension's origin as
    /// argument) and talks to it over stdin/stdout; the agent, the explorer and the selector reach
    /// the browser through its pipe servers, named with the user's session id.
    /// </summary>
    public class App
    {
        /// <summary>
        /// The user's session id, as the agent reads it, so that the pipe names match the
        /// agent's ChromeDriver.
        /// </summary>
        public static int BrowserSID = 0;
        /// <summary>
        /// The marker file chrome.test in the data folder turns on the message log.
        /// </summary>
        public static bool IsChromeTest = false;
        public static ClassLog cLog = null;
        public static ClassWork cWork = null;

        static void Main(string[] args)
        {
            BrowserSID = SystemInformation.GetUserSessionId();
            IsChromeTest = Paths.IsChromeTest;
            cLog = new ClassLog();
            cLog.WriteProcessLog($"ProcessAgentHostMac Start. PID: {Environment.ProcessId}. SID: {BrowserSID}. Args: {string.Join(" ", args)}");

            cWork = new ClassWork();
            cWork.Start();
            // The work ends the process when the browser closes stdin.
            while (!cWork.WorkStop)
            {
                Thread.Sleep(100);
            }
        }
    }
}
