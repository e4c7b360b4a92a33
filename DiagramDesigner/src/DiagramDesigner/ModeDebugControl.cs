/*
 * Starts and controls debugging according to the mode setting. In remote debug mode no local TCP
 * server is started. In the other mode, start, stop, client state and sending all go to the
 * TcpServer singleton. It also resolves the robot executable path.
 */
using DiagramDesigner.Models;
using DiagramDesigner.Server;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using Languages.Properties;
using MainHelpers;

namespace DiagramDesigner;

public class ModeDebugControl
{
    #region Methods
    /// <summary>
    /// In remote mode a capture request is refused with a logged error and false, and a plain start
    /// returns true at once. Only local mode awaits the server's own start result.
    /// </summary>
    public static async Task<bool> Start(bool isCapture = false)
    {
        if (Infrastructure.Settings.Instance.ModeDebugRemote)
        {
            if (isCapture)
            {
                App.MainModel.AddLogError(Resources.DebugRemoteIncorrectMode);
                return false;
            }

            return true;
        }
        else
            return await TcpServer.Instance.Start();
    }
    public static bool ActiveClient => TcpServer.Instance.ActiveClient;
    public static void Stop() => TcpServer.Instance.Stop();
    internal static void SendMessage(XElement xml) => TcpServer.Instance.SendMessage(xml);
    internal static void SendMessage(Command message) => TcpServer.Instance.SendMessage(message);
    /// <summary>
    /// The installed file is preferred over the fixed path. When neither applies, the missing path
    /// is still returned after logging, so callers get a path that may not exist.
    /// </summary>
    internal static string GetFileRobot()
    {
        if (File.Exists(Paths.FileRobot))
            return Paths.FileRobot;

        // When Paths.IsLorrotix is set, a fixed local build path is used instead of the installed
        // one.
        if (Paths.IsLorrotix)
            return "D:\\Documents\\Visual Studio\\Projects\\TZ\\ProcessAgent\\Works\\LinuxBuild\\ProcessAgent\\Debug\\net8.0\\process-agent.exe";

        // The null-conditional call skips logging when MainModel is not yet set.
        App.MainModel?.AddLogError("Attention! The installed Sherpa Robot was not found on the path \"" + Paths.FileRobot + "\".");
        return Paths.FileRobot;
    }
    #endregion
}
