/*
 * Runs a separate locator executable and drives it over a named pipe with text commands such as
 * Show and Hide, starting it lazily on the first command that finds no connected pipe. SendData
 * and CloseAndWait share SendDataLock, so a send and a shutdown never overlap. Because Monitor is
 * reentrant, the Close that OnStartSpyAgentLocator calls inside SendData still gets the lock on
 * the same thread. ThisProcess and InstancePipeClient hold the current process and pipe;
 * CloseAndWait clears both before stopping them, so the next command starts afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ProcessAgent
{
    public class ClassSpyAgentLocator
    {
        private readonly object SendDataLock = new object();
        private NamedPipeWrapper.NamedPipeClient<string> InstancePipeClient = null;
        private Process ThisProcess = null;

        /// <summary>
        /// Diagnostics are written only when MainHelpers.Paths.IsCVTest is set, and a failing log
        /// call is ignored so that logging never changes control flow.
        /// </summary>
        private static void Log(string message)
        {
            if (!MainHelpers.Paths.IsCVTest) return;
            try { App.cLog?.WriteProcessLog("[SpyAgentLocator] " + message); } catch { }
        }

        public void Close()
        {
            CloseAndWait();
        }

        /// <summary>
        /// Returns false when the lock is not free within 2000 ms, or when any process could not be
        /// confirmed as stopped. The pipe client is detached first, with AutoReconnect off, so it
        /// does not reconnect to a locator that is being killed.
        /// </summary>
        public bool CloseAndWait()
        {
            if (!Monitor.TryEnter(SendDataLock, 2000))
            {
                Log("Locator shutdown could not acquire send lock within 2000 ms");
                return false;
            }
            try
            {
                Log("Close requested; waiting for locator exit");
                var xclient = InstancePipeClient;
                InstancePipeClient = null;
                if (xclient != null) xclient.AutoReconnect = false;

                var xprocess = ThisProcess;
                string xprocessname = null;
                // The name is read before ThisProcess is cleared and the process disposed, because
                // it is needed below to find other copies. On macOS it can differ from the
                // configured file name when the native executable was started.
                try { xprocessname = Path.GetFileNameWithoutExtension(xprocess?.StartInfo.FileName); } catch { }
                ThisProcess = null;
                var xsuccess = StopAndWait(xprocess);
                xprocess?.Dispose();

                var xnames = new HashSet<string>(StringComparer.Ordinal);
                xnames.Add(Path.GetFileNameWithoutExtension(MainHelpers.Paths.FileSpyAgentLocator));
                xnames.Add(xprocessname);
                // Also kills stray instances of this session found by both the configured file name
                // and the started name (another session's locator is its own agent's). The set
                // removes the duplicate when they match.
                foreach (var xname in xnames)
                {
                    if (string.IsNullOrWhiteSpace(xname)) continue;
                    try
                    {
                        foreach (var xproc in Process.GetProcessesByName(xname))
                        {
                            using (xproc)
                            {
                                // xsuccess sits on the right of &&, so StopAndWait still runs for
                                // each match after an earlier failure, while a false result is
                                // kept.
                                if (global::Helpers.SystemInformation.GetProcSID(xproc.Id) == global::Helpers.SystemInformation.GetProcSessionId())
                                    xsuccess = StopAndWait(xproc) && xsuccess;
                            }
                        }
                    }
                    catch (Exception ex) { xsuccess = false; Log($"Cannot enumerate locator '{xname}': {ex}"); }
                }

                // Stopping the client runs on a worker thread, so a slow pipe shutdown neither
                // holds SendDataLock nor delays the return.
                if (xclient != null) Task.Run(() =>
                {
                    try
                    {
                        xclient.Stop();
                        Log("Detached locator pipe cleanup completed");
                    }
                    catch (Exception ex) { Log($"Detached pipe cleanup failed: {ex}"); }
                });

                Log($"Locator shutdown completed: success={xsuccess}");
                return xsuccess;
            }
            finally { Monitor.Exit(SendDataLock); }
        }

        /// <summary>
        /// A null process counts as stopped, and a wait longer than 2000 ms counts as a failure. If
        /// anything throws, the process still counts as stopped when it has exited by then, as when
        /// it ends between the HasExited check and Kill.
        /// </summary>
        private static bool StopAndWait(Process process)
        {
            if (process == null) return true;
            try
            {
                var xpid = process.Id;
                if (!process.HasExited) process.Kill();
                if (!process.WaitForExit(2000)) { Log($"Locator exit timed out after 2000 ms: PID={xpid}"); return false; }
                Log($"Locator exited: PID={xpid}; code={process.ExitCode}");
                return true;
            }
            catch (Exception ex)
            {
                try { if (process.HasExited) return true; } catch { }
                Log($"Locator shutdown failed: {ex}");
                return false;
            }
        }

        public void Show(MyShapes.MyRect rect, int timeout = 0, string message = "")
        {
            // Fields are joined with "|||": for a rect at 10, 20 sized 300 by 200 with timeout 0,
            // the command is "Show|||10|||20|||300|||200|||0". Unlike Hide, this starts the
            // locator when no pipe is connected.
            var xcommand = $"Show|||{rect.X}|||{rect.Y}|||{rect.Width}|||{rect.Height}|||{timeout}";
            SendData(xcommand);
        }

        public void Hide()
        {
            // Returns early instead of starting the locator when there is no connected client;
            // this check runs outside SendDataLock.
            if (InstancePipeClient is null) return;
            if (!InstancePipeClient.IsConnected) return;
            var xcommand = "Hide";
            SendData(xcommand);
        }


        private void SendData(string data)
        {
            // If the lock stays busy for more than 1000 ms, the command is dropped without
            // logging. A failed start also returns without sending, and the finally block still
            // releases the lock.
            if (Monitor.TryEnter(SendDataLock, 1000))
            {
                try
                {
                    if (InstancePipeClient == null || (InstancePipeClient != null && !InstancePipeClient.IsConnected))
                    {
                        if (!OnStartSpyAgentLocator()) return;
                        // Waits up to 5000 ms for the new locator's pipe server. If it is still
                        // not connected, the check below skips the push, and the next command goes
                        // through OnStartSpyAgentLocator again, which closes this process and
                        // starts another.
                        ConnectPipeServer(true);
                    }
                    if (InstancePipeClient != null && InstancePipeClient.IsConnected)
                    {
                        InstancePipeClient.PushMessage(data);
                    }
                }
                catch (Exception ex) { Log($"Send failed: {ex}"); }
                finally { Monitor.Exit(SendDataLock); }
            }
        }


        private bool OnStartSpyAgentLocator()
        {
            try
            {
                // An earlier process is stopped, together with its pipe and any same-session
                // copies, before a new one starts.
                if (ThisProcess != null)
                {
                    Close();
                }

                var xpath = MainHelpers.Paths.FileSpyAgentLocator;
                var xnative = Path.Combine(Path.GetDirectoryName(xpath), "spy-agent-locator-native");
                // On macOS, a file named spy-agent-locator-native next to the configured path is
                // preferred when it exists.
                if (OperatingSystem.IsMacOS() && File.Exists(xnative)) xpath = xnative;
                else if (OperatingSystem.IsMacOS()) Log($"Native executable not found: {xnative}; using legacy path");
                Log($"Starting: Path={xpath}; Exists={File.Exists(xpath)}; Architecture={RuntimeInformation.ProcessArchitecture}");
                var xprocess = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = xpath,
                        UseShellExecute = false,
                        WorkingDirectory = Path.GetDirectoryName(xpath),
                        RedirectStandardError = true
                    },
                    EnableRaisingEvents = true
                };
                xprocess.ErrorDataReceived += (_, e) => { if (!string.IsNullOrEmpty(e.Data)) Log("stderr: " + e.Data); };
                xprocess.Exited += (_, _) =>
                {
                    try { Log($"Process exited: PID={xprocess.Id}; ExitCode={xprocess.ExitCode}"); } catch (Exception ex) { Log($"Reading exit status failed: {ex}"); }
                };
                // Stored before Start, so ThisProcess already refers to this process if Start
                // returns false or throws.
                ThisProcess = xprocess;

                if (!xprocess.Start())
                {
                    Log("Process.Start returned false");
                    return false;
                }
                Log($"Process started: PID={xprocess.Id}");
                // Standard error was redirected above, and the ErrorDataReceived handler only
                // receives lines once asynchronous reading begins here, which must come after
                // Start.
                xprocess.BeginErrorReadLine();

                return true;
            }
            catch (Exception ex)
            {
                Log($"Process start failed: Path={MainHelpers.Paths.FileSpyAgentLocator}; {ex}");
                return false;
            }
        }


        private void ConnectPipeServer(bool isWait = false)
        {
            try
            {
                // The pipe name includes App.UserSID, so the agent connects to the pipe for its
                // own user.
                string namePipeServer = @"SpyAgentLocator" + App.UserSID.ToString();
                Log($"Pipe connect begin: PipeName={namePipeServer}; TempPath={Path.GetTempPath()}; TMPDIR={Environment.GetEnvironmentVariable("TMPDIR")}");
                InstancePipeClient = new NamedPipeWrapper.NamedPipeClient<string>(namePipeServer, ".");
                InstancePipeClient.Error += new NamedPipeWrapper.PipeExceptionEventHandler((Exception ex) => Log($"Pipe error: PipeName={namePipeServer}; {ex}"));
                InstancePipeClient.Disconnected += new NamedPipeWrapper.ConnectionEventHandler<string, string>((NamedPipeWrapper.NamedPipeConnection<string, string> connection) =>
                {
                    Log("Pipe disconnected: PipeName=" + namePipeServer);
                });
                // AutoReconnect keeps the client retrying after a disconnect until CloseAndWait
                // turns it off.
                InstancePipeClient.AutoReconnect = true;
                InstancePipeClient.Start();
                if (isWait)
                {
                    InstancePipeClient.WaitForConnection(5000);
                    Log(InstancePipeClient.IsConnected
                        ? "Pipe connected: PipeName=" + namePipeServer
                        : "Pipe connection not established after 5000 ms: PipeName=" + namePipeServer);
                }
            }
            catch (Exception ex) { Log($"Pipe connect failed: {ex}"); }
        }
    }
}
