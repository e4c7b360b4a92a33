// The remote-debug client as LorbeBex holds it, on this program's settings and log.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Helpers;
using NetCoreServer;
using ProgramProxy;
using SkiaSharp;

namespace BelvaDor
{
    public class ClassDebugRemoteClient : NetCoreServer.TcpClient
    {
        public string DebugRemoteServer { get; set; } = "";
        private StringBuilder ReadDataBuffer = new StringBuilder();
        private bool _stop;
        public ClassDebugRemoteClient(string address, int port) : base(address, port)
        {
        }

        public int DebugRemotePortAssistant { get; set; }
        public int DebugRemotePortRobot { get; set; }

        public static ClassDebugRemoteClient Create()
        {
            string DebugRemoteServer = Program.cSetting.GetString("DebugRemoteServer", "127.0.0.1");
            int DebugRemotePortAssistant = Program.cSetting.GetInt32("DebugRemotePortAssistant", 18930);
            return new ClassDebugRemoteClient(DebugRemoteServer, DebugRemotePortAssistant) { DebugRemoteServer = DebugRemoteServer, DebugRemotePortAssistant = DebugRemotePortAssistant, DebugRemotePortRobot = Program.cSetting.GetInt32("DebugRemotePortRobot", 18931) };
        }

        public void Start()
        {
            try
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    Program.cLog.WriteProcessLog($"DebugRemoteClient Connect...");
                _stop = false;
                ConnectAsync();
            }
            catch (Exception e)
            {
                Program.cLog.WriteProcessLog(e);
            }
        }

        public void Stop(bool sync = true)
        {
            try
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    Program.cLog.WriteProcessLog($"DebugRemoteClient Disconnect");
                _stop = true;
                DisconnectAsync();
                while (sync && IsConnected)
                    Thread.Yield();
            }
            catch (Exception e)
            {
                Program.cLog.WriteProcessLog(e);
            }
        }

        public bool StartTest()
        {
            try
            {
                _stop = false;
                var r = Connect();
                Disconnect();
                return r;
            }
            catch (Exception e)
            {
                Program.cLog.WriteProcessLog(e);
                return false;
            }
        }

        protected override void OnConnected()
        {
            if (MainHelpers.Paths.IsLorrotixTest)
                Program.cLog.WriteProcessLog($"DebugRemoteClient OnConnected");
        }

        protected override void OnDisconnected()
        {
            if (MainHelpers.Paths.IsLorrotixTest)
                Program.cLog.WriteProcessLog($"DebugRemoteClient OnDisconnected");
            Thread.Sleep(1000);
            if (!_stop)
                Start();
        }

        protected override void OnError(SocketError error)
        {
            Program.cLog.WriteProcessLog($"DebugRemoteClient OnError: {error}");
        }

        protected override void OnReceived(byte[] buffer, long offset, long size)
        {
            try
            {
                string msg = Encoding.UTF8.GetString(buffer, (int)offset, (int)size);
                int iReadDataBufferLengthOld = ReadDataBuffer.Length;
                ReadDataBuffer.Append(msg);
                for (int i = iReadDataBufferLengthOld; i < ReadDataBuffer.Length; i++)
                {
                    if ((ReadDataBuffer[i] == '#') && (i + 1 < ReadDataBuffer.Length) && (ReadDataBuffer[i + 1] == '#') && (i + 2 < ReadDataBuffer.Length) && (ReadDataBuffer[i + 2] == '#'))
                    {
                        OnProcessedCommand(ReadDataBuffer.ToString(0, i));
                        ReadDataBuffer.Remove(0, i + 3);
                        i = -1;
                    }
                }
            }
            catch
            {
                ReadDataBuffer.Clear();
            }
        }

        private void OnProcessedCommand(string message)
        {
            try
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                    Program.cLog.WriteProcessLog($"DebugRemoteClient OnReceived {message}");

                string[] commands = message.Split('|');
                int iClientStart = 0;
                int iClientStop = 0;
                int iClientGetScreen = 0;
                foreach (string command in commands)
                {
                    var commandTrim = command.Trim();
                    if (commandTrim == "")
                        continue;
                    else if (commandTrim == "ClientStart")
                        iClientStart++;
                    else if (commandTrim == "ClientStop")
                        iClientStop++;
                    else if (commandTrim == "ClientGetScreen")
                        iClientGetScreen++;
                    else if (commandTrim.StartsWith("SaveRobot"))
                        OnSaveRobot(commandTrim);
                }
                if (iClientStart > 0)
                    OnClientStart();
                if (iClientStop > 0)
                    OnClientStop();
                if (iClientGetScreen > 0)
                    OnClientGetScreen();
            }
            catch { }
        }

        private void OnSaveRobot(string message)
        {
            try
            {
                string[] fields = message.Split('~');
                var fileName = fields[1];
                var data = fields[2];
                var dir = System.IO.Path.Combine(MainHelpers.Paths.PathMyRobots, System.IO.Path.GetFileNameWithoutExtension(fileName));
                var file = System.IO.Path.Combine(dir, fileName);
                if (!IsInsideFolder(MainHelpers.Paths.PathMyRobots, dir) || !IsInsideFolder(MainHelpers.Paths.PathMyRobots, file))
                {
                    Program.cLog.WriteProcessLog($"SaveRobot: file name is outside the robots folder: {fileName}");
                    return;
                }
                System.IO.Directory.CreateDirectory(dir);
                ClassSystem.FromBase64ToFile(data, file);
            }
            catch (Exception e)
            {
                Program.cLog.WriteProcessLog(e);
            }
        }

        private static bool IsInsideFolder(string basePath, string path)
        {
            var baseFull = System.IO.Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!System.IO.Path.EndsInDirectorySeparator(baseFull))
                baseFull += System.IO.Path.DirectorySeparatorChar;
            var full = System.IO.Path.GetFullPath(path);
            return full.StartsWith(baseFull, OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        private void OnClientGetScreen()
        {
            try
            {
                using (var screenshot = Helpers.SystemInformation.CaptureScreen())
                {
                    using (var msJpeg = new MemoryStream())
                    {
                        using (SKData d = screenshot.Encode(SKEncodedImageFormat.Png, 100))
                        {
                            var b = d.ToArray();
                            msJpeg.Write(b, 0, b.Length);
                            msJpeg.WriteByte((byte)'E');
                            msJpeg.WriteByte((byte)'N');
                            msJpeg.WriteByte((byte)'D');
                            SendAsync(msJpeg.ToArray());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Program.cLog.WriteProcessLog(e);
            }
        }
        private Process clientApp = null;

        private void OnClientStart()
        {
            try
            {
                OnClientStop();
                clientApp = new Process();
                clientApp.StartInfo = new ProcessStartInfo(MainHelpers.Paths.FileRobot, $"-connect \"{DebugRemoteServer.Replace("\"", "")}\" -port {DebugRemotePortRobot}") { UseShellExecute = true };
                clientApp.EnableRaisingEvents = true;
                clientApp.Start();
            }
            catch
            { }
        }

        private void OnClientStop()
        {
            try
            {
                if (clientApp == null)
                    return;
                var p = System.Diagnostics.Process.GetProcessById(clientApp.Id);
                if (p != null)
                    p.Kill();
            }
            catch { }
            finally
            {
                clientApp = null;
            }
        }
    }
}
