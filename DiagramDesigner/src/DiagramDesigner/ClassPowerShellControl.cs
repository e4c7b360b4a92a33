/*
 * Owns one PowerShell runspace that runs console and expression commands. The constructor calls
 * Initialize, which opens the runspace with a custom host, loads assemblies and runs an embedded
 * default script. Later commands go through ExecuteCommand, which first checks syntax with
 * VerifyCommand, then runs the text locally in this runspace or sends it to a remote client.
 * Output and errors come back through the AddConsoleItemInfo and AddConsoleItemError events,
 * tagged with where the command came from. Each invocation polls the shared
 * PowerShellInstanceAbort flag every 100 ms and stops its pipeline once the flag is set; failures
 * are swallowed.
 */
using DiagramDesigner.Models;
using MainHelpers;
#nullable disable warnings
using System;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ToolboxDesigner.Core;
using Languages.Properties;

namespace DiagramDesigner
{
    public class ClassPowerShellControl
    {

        /// <summary>
        /// Origin of a command, handed back with every output or error event.
        /// </summary>
        public enum CommandFrom
        {
            Console,
            Expression,
            RemoteConsoleWindow
        }

        public delegate void AddConsoleItemHandler(CommandFrom from, string text);
        public event AddConsoleItemHandler AddConsoleItemError;
        public event AddConsoleItemHandler AddConsoleItemInfo;
        /// <summary>
        /// Set by ExecuteCommandRemote to the origin of the last command sent to the remote client.
        /// </summary>
        public CommandFrom ExecuteCommandRemoteFrom;

        /// <summary>
        /// Null until Initialize succeeds. Every invocation attaches to it, so calls made before
        /// that fail and are swallowed.
        /// </summary>
        private Runspace ThisRunspace;

        /// <summary>
        /// Set to true from outside to stop a running pipeline. ExecuteCommandLocal and
        /// VerifyCommand reset it to false when they start, but the default script run does not.
        /// </summary>
        public bool PowerShellInstanceAbort = false;

        public ClassPowerShellControl()
        {
            Initialize();
        }


        /// <summary>
        /// Can be called again to start fresh: an existing runspace is closed and disposed before
        /// the new one is built, which drops every variable and function defined in it. AddTypes
        /// runs before the default script, so the loaded types are available to that script.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (ThisRunspace != null)
                {
                    ThisRunspace.Close();
                    ThisRunspace.Dispose();
                    ThisRunspace = null;
                }
                var host = new global::PowerShellHost.FlaUIRecorderPSHost(ReadFunc, WriteFunc);
                var iss = InitialSessionState.CreateDefault();
                iss.ApartmentState = System.Threading.ApartmentState.STA;
                iss.AuthorizationManager = null;
                // Each invocation runs on a new thread with the STA apartment state set above.
                iss.ThreadOptions = PSThreadOptions.UseNewThread;
                iss.LanguageMode = PSLanguageMode.FullLanguage;

                this.ThisRunspace = RunspaceFactory.CreateRunspace(host, iss);
                this.ThisRunspace.Open();

                AddTypes();
                ExcecuteDefaultScript();
            }
            catch (Exception)
            {
            }

        }

        private void WriteFunc(global::PowerShellHost.HostEventArgs obj)
        {

        }

        private void ReadFunc(global::PowerShellHost.HostEventArgs obj)
        {

        }

        string DefaultScriptLocal = null;
        /// <summary>
        /// Reads the embedded DefaultScriptLocal.ps1 once and caches it in DefaultScriptLocal. A
        /// missing resource gives a null stream, the StreamReader constructor throws, and the
        /// script is skipped. The script's output is collected but never read.
        /// </summary>
        private void ExcecuteDefaultScript()
        {
            try
            {
                if (DefaultScriptLocal == null)
                {
                    Assembly _assembly = Assembly.GetExecutingAssembly();
                    string resourcename = "DiagramDesigner.Resources.DefaultScriptLocal.ps1";
                    using (Stream stream = _assembly.GetManifestResourceStream(resourcename))
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        DefaultScriptLocal = reader.ReadToEnd();
                    }
                }
                using (PowerShell powerShellInstance = PowerShell.Create())
                {
                    powerShellInstance.Runspace = this.ThisRunspace;
                    powerShellInstance.AddScript(DefaultScriptLocal);
                    powerShellInstance.AddCommand("Out-String");
                    var resultCollection = new PSDataCollection<PSObject>();

                    // BeginInvoke returns at once, and the loop waits for completion, checking the
                    // abort flag between sleeps.
                    IAsyncResult iAsync = powerShellInstance.BeginInvoke<PSObject, PSObject>(null, resultCollection);
                    while (iAsync.IsCompleted == false)
                    {
                        Thread.Sleep(100);
                        if (PowerShellInstanceAbort)
                            powerShellInstance.Stop();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each Add-Type is invoked on its own. Commands.Clear is needed before the next one
        /// because AddCommand appends to the pipeline, which would otherwise run the earlier
        /// command again. The three helper assemblies are loaded from Paths.PathRobot only outside
        /// debug mode.
        /// </summary>
        private void AddTypes()
        {
            try
            {
                using (PowerShell powerShellInstance = PowerShell.Create())
                {
                    powerShellInstance.Runspace = this.ThisRunspace;
                    powerShellInstance.AddCommand("Add-Type").AddParameter("AssemblyName", "System.Web").Invoke();
                    powerShellInstance.Commands.Clear(); powerShellInstance.AddCommand("Add-Type").AddParameter("AssemblyName", "System.Text.Encoding").Invoke();
                    if (!App.IsDebugMode)
                    {
                        powerShellInstance.Commands.Clear(); powerShellInstance.AddCommand("Add-Type").AddParameter("Path", Path.Combine(Paths.PathRobot, "Helpers.dll")).Invoke();
                        powerShellInstance.Commands.Clear(); powerShellInstance.AddCommand("Add-Type").AddParameter("Path", Path.Combine(Paths.PathRobot, "PSHelpers.dll")).Invoke();
                        powerShellInstance.Commands.Clear(); powerShellInstance.AddCommand("Add-Type").AddParameter("Path", Path.Combine(Paths.PathRobot, "OCRModules.dll")).Invoke();
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Verification goes through App.cPowerShellControl rather than this instance. A command
        /// that fails verification raises an IncorrectCommand error event and is not run. Execution
        /// moves to the thread pool so the polling loops do not block the caller.
        /// </summary>
        internal async Task ExecuteCommand(CommandFrom from, string textCommand, bool islocal)
        {
            try
            {
                if (!await App.cPowerShellControl.VerifyCommand(textCommand))
                {
                    AddConsoleItemError?.Invoke(from, Resources.IncorrectCommand);
                    return;
                }
                if (islocal)
                {
                    await Task.Run(() => { ExecuteCommandLocal(from, textCommand); });
                }
                else
                {
                    await Task.Run(() => { ExecuteCommandRemote(from, textCommand); });

                }
            }
            catch { }
        }

        private void ExecuteCommandLocal(CommandFrom from, string textCommand)
        {
            try
            {
                PowerShellInstanceAbort = false;
                using (PowerShell powerShellInstance = PowerShell.Create())
                {
                    powerShellInstance.Runspace = this.ThisRunspace;
                    powerShellInstance.AddScript(textCommand);
                    // Out-String turns the result objects into text, so resultCollection holds
                    // strings that end in a newline.
                    powerShellInstance.AddCommand("Out-String");
                    var resultCollection = new PSDataCollection<PSObject>();

                    IAsyncResult iAsync = powerShellInstance.BeginInvoke<PSObject, PSObject>(null, resultCollection);
                    while (iAsync.IsCompleted == false)
                    {
                        Thread.Sleep(100);
                        if (PowerShellInstanceAbort)
                            powerShellInstance.Stop();
                    }

                    // A failed invocation reports its reason message, if any. Non-terminating
                    // errors follow separately, so one run can raise several error events.
                    if (powerShellInstance.InvocationStateInfo.State == PSInvocationState.Failed)
                    {
                        string reason = powerShellInstance.InvocationStateInfo?.Reason?.Message ?? "";
                        if (reason.Length > 0)
                            AddConsoleItemError?.Invoke(from, reason);
                    }


                    if (powerShellInstance.Streams.Error.Count > 0)
                    {
                        foreach (var err in powerShellInstance.Streams.Error)
                        {
                            string text = err?.Exception?.Message ?? "";
                            if (text.Length > 0 && AddConsoleItemError != null)
                                AddConsoleItemError(from, text);
                        }
                    }
                    try
                    {
                        // Each text item is cut at its last newline by CorrectRN, and only
                        // non-empty text is raised as info.
                        foreach (var res in resultCollection.ReadAll())
                        {
                            string text = $"{res}";
                            text = CorrectRN(text);
                            if (text.Length > 0 && AddConsoleItemInfo != null)
                                AddConsoleItemInfo(from, text);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Cuts the text at its last Environment.NewLine, dropping that newline and anything after
        /// it; e.g. "abc\r\n" on Windows becomes "abc". Text shorter than two characters, or
        /// without a newline, is returned unchanged.
        /// </summary>
        private string CorrectRN(string text)
        {
            try
            {
                if(text.Length>=2)
                {
                    var rn = Environment.NewLine;
                    var index = text.LastIndexOf(rn);
                    if (index >= 0)
                        return text.Substring(0,index);
                }
                
            }
            catch
            {

            }
            return text;
        }

        /// <summary>
        /// Does nothing unless ModeDebugControl reports an active client. The command text is sent
        /// Base64-encoded in a Command message with the CR_INVOKEPSCOMMAND run mode, and no result
        /// is awaited here.
        /// </summary>
        private void ExecuteCommandRemote(CommandFrom from, string textCommand)
        {
            try
            {
                if (!ModeDebugControl.ActiveClient)
                    return;
                ExecuteCommandRemoteFrom = from;

                ModeDebugControl.SendMessage(
                    new  Models.Command() { CurrentRunMode = CurrentRunMode.CR_INVOKEPSCOMMAND.ToInt(), CommandString = ClassSystem.ToBase64(textCommand) }
                    );
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Makes the value visible under nameVar to later scripts in this runspace; failures, such
        /// as a null runspace, are ignored.
        /// </summary>
        internal void AddVariable(string nameVar, object valueVar)
        {
            try
            {
                this.ThisRunspace.SessionStateProxy.SetVariable(nameVar, valueVar);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Checks syntax by wrapping the text in a function definition named lorrotix plus the
        /// current tick count, then running that. Defining a function does not run its body, so
        /// only parse problems make the run fail or write errors. Returns false on failure, on any
        /// error record, or on an exception. Each check leaves that function defined in the
        /// runspace.
        /// </summary>
        internal async Task<bool> VerifyCommand(string textCommand)
        {
            return await Task.Run(() => {
                try
                {
                    // The tick count makes the name differ between calls. The newline before "}"
                    // keeps a trailing comment in the command from swallowing the closing brace.
                    textCommand = "function lorrotix" + (DateTime.Now.Ticks.ToString() + "" + "{") + textCommand + Environment.NewLine + "}";
                    PowerShellInstanceAbort = false;
                    using (PowerShell powerShellInstance = PowerShell.Create())
                    {
                        powerShellInstance.Runspace = this.ThisRunspace;
                        powerShellInstance.AddScript(textCommand);
                        IAsyncResult iAsync = powerShellInstance.BeginInvoke();
                        while (iAsync.IsCompleted == false)
                        {
                            Thread.Sleep(100);
                            if (PowerShellInstanceAbort)
                                powerShellInstance.Stop();
                        }

                        if (powerShellInstance.InvocationStateInfo.State == PSInvocationState.Failed)
                            return false;

                        if (powerShellInstance.Streams.Error.Count > 0)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                }
                return false;

            });

        }
    }
}
