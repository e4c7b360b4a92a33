/*
 * Runs a robot file as a PowerShell script on a background thread and answers the requests that
 * script makes while it runs. RunThreadScript checks registration and license rules, generates the
 * script through ClassFileRobotBase, expands library placeholders and starts
 * ThreadScriptProcessed. That method's runspace host routes the script's reads to ReadFunc and its
 * writes to WriteFunc. Run, Pause, Stop and the debug commands mostly just change
 * CurrentState.CurrentRunMode, and the script sees the change the next time it polls state through
 * ReadFunc. ThreadScriptFinally settles the job status and frees the runspace when a run ends or
 * fails one of its checks.
 */
using Helpers;
using MainHelpers;
using ProcessAgent.FileRobot;
using ProcessAgent.ClassTools;
using Serializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Host;
using System.Management.Automation.Runspaces;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Linq;
using PowerShellHost;

namespace ProcessAgent
{
    /// <summary>
    /// The fields below are shared by two threads: the thread that receives commands writes the run
    /// mode and breakpoints, and the script thread reads them whenever the script polls its state.
    /// </summary>
    public class ClassScript
    {
        /// <summary>
        /// The running script thread, where null means no script is running. RunThreadScript sets
        /// it and ThreadScriptFinally clears it. StopThreadScript and GetStatusForRunScript both
        /// read null as "finished".
        /// </summary>
        private Thread ThreadScript;
        /// <summary>
        /// Stop request read by the wait loop in ThreadScriptProcessed and by the pause wait in
        /// ReadFunc_GetState. StopThreadScript sets it; the start of each script thread and
        /// ThreadScriptFinally reset it.
        /// </summary>
        public bool ThreadScriptAbort = false;
        /// <summary>
        /// Holds the run mode as the decimal string of a RunModeEnum value, plus the block ids,
        /// command string and debug start block exchanged with the script. RunThreadScript replaces
        /// it with a fresh instance for each new run.
        /// </summary>
        public ScriptState CurrentState = new ScriptState() { CurrentRunMode = "0" };
        /// <summary>
        /// Block ids where a debug run pauses. SetBreakpoints refills the list from each run or
        /// resume command, and CheckBreakpoints reads it during state polls.
        /// </summary>
        public SynchronizedCollection<BlockBreakpoint> Breakpoints = new SynchronizedCollection<BlockBreakpoint>();

        /// <summary>
        /// Path of the text log written by WriteFileLog; an empty string turns file logging off.
        /// </summary>
        private string FileLog = "";
        /// <summary>
        /// Message of the last "ErrorBlock" info from the script. GetStatusForRunScript reports it
        /// after the thread ends, and it is passed to cOrkest.AddLog when the script reports
        /// "Aborted". It is cleared at the start of each script thread.
        /// </summary>
        private string LastErrorBlockMessage = "";
        /// <summary>
        /// The outcome the script thread proposes. It is Success at thread start and becomes Failed
        /// after a runspace failure, an error record, an exception, or a "SetJobFailed" or
        /// "Aborted" info. ThreadScriptFinally applies it only when the job status is not already
        /// Aborting, Stopping or Failed.
        /// </summary>
        private JobStatusesEnum ToJobStatuses = JobStatusesEnum.Stopped;
        /// <summary>
        /// The generated robot of the current run, used to turn block ids into names and function
        /// names, and diagram names into start blocks. CheckNeedRebuild replaces it after a
        /// successful rebuild.
        /// </summary>
        private ClassFileRobotBase cRobot;
        /// <summary>
        /// Queue of PowerShell fragments built by a rebuild while paused. The script pulls them one
        /// at a time with "&lt;InvokeCode" requests, and the NeedInvokeCode flag in state replies
        /// tells it whether any are waiting.
        /// </summary>
        private List<string> InvokeCodes = new List<string>();
        private string CurrentBlockNativeId = "";
        /// <summary>
        /// The run mode as the answer to the script's last state poll left it.
        /// </summary>
        private string PolledRunMode;

        /// <summary>
        /// свойство состояния запуска робота
        /// </summary>
        public RunModeEnum RunMode
        {
            // Stores the enum's integer value as a decimal string, the same form the script's
            // state messages carry and that ReadFunc_GetState compares against.
            set
            {
                CurrentState.CurrentRunMode = ((int)value).ToString();
            }
            get
            {
                // A null or non-numeric CurrentRunMode makes int.Parse throw, so the getter
                // reports CR_UNKNOWN instead of failing.
                try
                {
                    return (RunModeEnum)int.Parse(CurrentState.CurrentRunMode);
                }
                catch
                {
                    return RunModeEnum.CR_UNKNOWN;
                }
            }
        }


        /// <summary>
        /// Runspace of the current or last script. It is closed and disposed before the next script
        /// starts, and again in ThreadScriptFinally.
        /// </summary>
        private Runspace ThisRunspace;
        /// <summary>
        /// Prepares and starts a run on the calling thread: registration and license checks, robot
        /// file checks, log path, working directory, code generation and placeholder expansion,
        /// then the script thread. Each failed check reports an error, sends a stop state, marks
        /// the job Failed and calls ThreadScriptFinally before returning. The registration check is
        /// the exception: it leaves the job status alone.
        /// </summary>
        private void RunThreadScript(Command command, RunModeEnum runmode)
        {
            try
            {
                // Any running script is asked to stop first, with a wait of up to 3 s, so a new
                // run never starts while the previous thread is still tracked.
                StopThreadScript();
                ClassRegister.Verify();
                //ожидание регистрации
                if (ClassRegister.IsNotRegistered)
                {
                    App.cOrkest.WaitFirstConnect(0);
                }
                // An unregistered agent with no new job may still run, but only in
                // designer-connect mode when CheckUnattendedRun passes. In every other case the
                // run ends here.
                if (ClassRegister.IsNotRegistered && (!App.cOrkest.HasNewJob))
                {
                    //для прилип / открыть дизайнер - разрешено запуск без регистрации
                    //только для открыть дизайнер - с правами
                    if (!ClassStartMode.IsModeConnectDesigner || (!ClassStartMode.CheckUnattendedRun()))
                    {
                        if (ClassRegister.IsNotRegistered)
                        {
                            // The designer is sent CR_IDLE with the registration error, and in
                            // attended mode the local mode becomes CR_STOP after that state has
                            // gone out. JobStatuses is not set here, so ThreadScriptFinally maps
                            // the Pending status left by Run to ToJobStatuses, whatever the
                            // previous run or the field's initial Stopped left there.
                            RunMode = RunModeEnum.CR_IDLE;
                            CurrentState.Log = new BlockLog() { Text = Properties.Resources.register_ERROR_REGISTER };
                            App.cWork.SendState(CurrentState);

                            if (ClassStartMode.IsModeAttended)
                            {
                                RunMode = RunModeEnum.CR_STOP;
                            }

                            ThreadScriptFinally();
                            return;
                        }
                    }
                }

                // Waits for the first cOrkest connection with the configured timeout before the
                // license flags below are read.
                App.cOrkest.WaitFirstConnect(App.cOrkest.WaitFirstTimeout);

                //проверка лицензии
                if (ClassStartMode.IsModeConnectDesigner
                    &&
                    ClassRegister.AllowAttendedJobs
                    &&
                    (!ClassRegister.DesignerAllowed)
                    )
                {
                    App.cWork.AddLogError(Properties.Resources.FloatingDesignerForbidden);
                    App.cWork.SendStateStop();
                    // Failed is set before ThreadScriptFinally runs, and ThreadScriptFinally
                    // leaves Failed unchanged, so it stays the final status; every later failure
                    // path follows the same order.
                    App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
                    ThreadScriptFinally();
                    return;
                }
                // An attended run outside assistant mode fails when attended jobs are allowed but
                // local robots are not.
                if (ClassStartMode.IsModeAttended
                    &&
                    ClassRegister.AllowAttendedJobs
                    &&
                    (!ClassStartMode.IsAssistant)
                    &&
                    (!ClassRegister.LocalRobotsAllowed)
                    )
                {
                    App.cWork.AddLogError(Properties.Resources.LocalRobotsAllowedError);
                    App.cWork.SendStateStop();
                    App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
                    ThreadScriptFinally();
                    return;
                }

                // Breakpoints are replaced before the file checks, so even a run that fails below
                // clears the previous list.
                SetBreakpoints(command);

                string robotfile = command.CommandString;
                robotfile = ClassSystem.CheckFileName(robotfile);

                // Only a .robot extension is accepted, in any letter case: "job.ROBOT" passes,
                // while "job.ps1" fails the job.
                if (Path.GetExtension(robotfile).ToLower() != ".robot")
                {
                    App.cWork.AddLogError("File is not robot: " + robotfile);
                    App.cWork.SendStateStop();
                    App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
                    ThreadScriptFinally();
                    return;
                }

                // The log goes beside the robot with the same base name; for example,
                // C:\r\job.robot logs to C:\r\job.log.
                FileLog = Path.Combine(Path.GetDirectoryName(robotfile), Path.GetFileNameWithoutExtension(robotfile) + ".log");
                // With LogUseDateStartFileRobot the name is the start time formatted
                // yyyy-MM-dd-HH-mm-ss.log, so every run gets its own file and the delete below
                // normally finds nothing to remove.
                if (App.cSetting.GetBoolean("LogUseDateStartFileRobot", false))
                {
                    //c датой и временем запуска создается
                    FileLog = Path.Combine(Path.GetDirectoryName(robotfile), $"{DateTime.Now:yyyy-MM-dd-HH-mm-ss}.log");
                }
                // WriteFileLog returns at once on an empty path, so background runs write no file
                // log.
                if (ClassStartMode.IsModeBackground)
                {
                    //в фоновом режиме не выводим логи в файл
                    FileLog = "";
                }


                //по умолчанию используем стандартные аргументы
                try
                {
                    // Debug runs with no robot arguments pick up debug_<name>.json from the
                    // designer settings folder when it exists; for example, job.robot uses
                    // debug_job.json. Any error here is ignored and the run goes on without
                    // arguments.
                    if (ClassSystem.IsEmpty(ClassStartMode.RobotArguments))
                    {
                        if ((runmode == RunModeEnum.CR_RUNDEBUG) || (runmode == RunModeEnum.CR_RUNSTEPINTO) || (runmode == RunModeEnum.CR_RUNSTEPOVER))
                        {
                            string runfile = Path.GetFileNameWithoutExtension(robotfile);
                            runfile = Path.Combine(MainHelpers.Paths.PathSettingDesigner, "debug_" + runfile + ".json");
                            if (File.Exists(runfile))
                            {
                                ClassStartMode.RobotArguments = runfile;
                            }
                        }
                    }
                }
                catch { };
                //set process name
                App.cLog.CurrentRobotName = Path.GetFileNameWithoutExtension(robotfile);
                //создаем раннер
                cRobot = ClassFileRobotBase.GeneratePS(robotfile, false);
                // A null result means no runner could be built, so the run fails.
                if (cRobot == null)
                {
                    App.cWork.AddLogError("Error get class robot: " + robotfile);
                    App.cWork.SendStateStop();
                    App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
                    ThreadScriptFinally();
                    return;
                }
                string psfile = cRobot.PSFileName;
                // A PSFileName beginning "ERROR:" carries the error text instead of a path; the
                // prefix is stripped before logging.
                if (psfile.StartsWith("ERROR:"))
                {
                    App.cWork.AddLogError(psfile.Replace("ERROR:", "").Trim());
                    App.cWork.SendStateStop();
                    App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
                    ThreadScriptFinally();
                    return;
                }
                // A .sherpa file beside the robot selects the robot's folder as the working
                // directory; otherwise the folder of the generated script is used. Despite its
                // name, prevdir ends up holding the new directory.
                bool sherpa = false;
                if (File.Exists(Path.Combine(Path.GetDirectoryName(robotfile), Path.GetFileNameWithoutExtension(robotfile) + ".sherpa")))
                {
                    sherpa = true;
                }
                //set to current directory
                string prevdir = System.Environment.CurrentDirectory;
                if (sherpa)
                {
                    //all data to directory with robot
                    prevdir = Path.GetDirectoryName(robotfile);
                }
                else
                {
                    //all data to directory with compiling code
                    prevdir = Path.GetDirectoryName(psfile);
                }
                // This changes the current directory of the whole process. The Images folder and
                // the DLL and module paths written by AddReferences are built from this same
                // folder.
                System.Environment.CurrentDirectory = prevdir;
                //clear log
                try
                {
                    // Removes the previous log so this run starts a fresh one. Failures are
                    // ignored, including the one caused by the empty path of background mode.
                    File.Delete(FileLog);
                }
                catch { }
                //create Images directory
                App.cSetting.Paths.PathImages = Path.Combine(System.Environment.CurrentDirectory, "Images");
                try
                {
                    Directory.CreateDirectory(App.cSetting.Paths.PathImages);
                }
                catch { }
                // A fresh state drops the previous run's block ids and command string. The debug
                // start block is copied over so the script's first state poll can jump there.
                CurrentState = new ScriptState();
                CurrentState.DebugFromBlockID = command.DebugFromBlockID;

                //ps код
                string code = File.ReadAllText(psfile, UTF8Encoding.UTF8);
                RefactoringCode(ref code);
                //заменить ссылки
                code = code.Replace("{AddReferences}", AddReferences(prevdir, cRobot));
                File.WriteAllText(psfile, code, UTF8Encoding.UTF8);

                App.cOrkest.OnCreateAttendedJob();

                // The mode is set before the thread starts so the script's first poll already sees
                // the requested run or debug mode.
                RunMode = runmode;

                ThreadScript = new Thread(ThreadScriptProcessed);
                App.lang(ThreadScript);
                // A background thread does not keep the process alive.
                ThreadScript.IsBackground = true;
                // The code travels as the thread's start argument and is cast back to string in
                // ThreadScriptProcessed.
                ThreadScript.Start(code);
            }
            catch (Exception ex)
            {
                // Any exception during preparation fails the job the same way the explicit checks
                // do, but without calling ThreadScriptFinally.
                App.cWork.AddLogError(ex.Message);
                App.cWork.SendStateStop();
                App.cOrkest.JobStatuses = JobStatusesEnum.Failed;
            }
        }
        /// <summary>
        /// Builds the lines that replace {AddReferences}. References without a backslash are loaded
        /// by partial name: for example, "System.Windows.Forms" becomes
        /// [System.Reflection.Assembly]::LoadWithPartialName("System.Windows.Forms") | Out-Null.
        /// The two passes put all of these before any path reference.
        /// </summary>
        private string AddReferences(string currentDirectory, ClassFileRobotBase cRobot)
        {
            StringBuilder sb = new StringBuilder();

            foreach (string reffile in cRobot.References)
            {
                if (!reffile.Contains("\\"))
                {
                    sb.AppendLine($"[System.Reflection.Assembly]::LoadWithPartialName(\"{reffile}\") | Out-Null");
                }
            }

            //dll or modules
            foreach (string reffile in cRobot.References)
            {
                // A path reference keeps only its file name and is looked up in the working
                // directory. For example, "libs\Tool.dll" becomes Add-Type -Path '<dir>\Tool.dll'
                // and "libs\Mod.psm1" becomes Import-Module '<dir>\Mod.psm1'. Other extensions add
                // nothing.
                if (reffile.Contains("\\"))
                {
                    string fullname = Path.Combine(currentDirectory, Path.GetFileName(reffile));
                    if (Path.GetExtension(fullname).ToLower() == ".dll")
                    {
                        sb.AppendLine($"Add-Type -Path '{fullname}'");
                    }
                    if (Path.GetExtension(fullname).ToLower() == ".psm1")
                    {
                        sb.AppendLine($"Import-Module '{fullname}'");
                    }
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Flags the running script to stop, then waits up to 3 s for ThreadScriptFinally, running
        /// on the script thread, to set ThreadScript to null.
        /// </summary>
        private void StopThreadScript()
        {
            if (ThreadScript == null) return;
            //текущий код abort и хотим знать - он реально остановился или нет
            RunMode = RunModeEnum.CR_STOP;
            ThreadScriptAbort = true;
            int timeout = 3000;
            // Checks every 100 ms, so there are at most 30 checks before giving up.
            while (ThreadScript != null && timeout > 0)
            {
                Thread.Sleep(100);
                timeout -= 100;
            }
            // The field is cleared whether or not the wait saw the thread end, so callers always
            // continue after at most 3 s.
            ThreadScript = null;
        }
        /// <summary>
        /// Body of the script thread. It opens a new runspace whose host forwards the script's
        /// reads and writes, runs the code asynchronously, checks for a stop request or errors
        /// every 100 ms, then records the outcome. The finally block calls ThreadScriptFinally on
        /// every path, including the early returns after errors.
        /// </summary>
        private void ThreadScriptProcessed(object code)
        {
            // The outcome starts as Success; errors below and info messages from the script lower
            // it to Failed.
            ToJobStatuses = JobStatusesEnum.Success;
            try
            {
                App.cOrkest.JobStatuses = JobStatusesEnum.Inprogress;

                LastErrorBlockMessage = "";

                //закрыть предыдущий
                if (ThisRunspace != null)
                {
                    ThisRunspace.Close();
                    ThisRunspace.Dispose();
                    ThisRunspace = null;
                }

                // Reset here so a stop request aimed at the previous run does not abort this one.
                ThreadScriptAbort = false;
                System.Management.Automation.PowerShell ps;

                // The host calls ReadFunc when the script reads input and WriteFunc when it writes
                // output. This is the channel for state polls, invoke-code requests and block
                // execution.
                FlaUIRecorderPSHost cmdHost = new FlaUIRecorderPSHost(ReadFunc, WriteFunc);
                InitialSessionState iss = InitialSessionState.CreateDefault();
                // Pipelines run on a new STA thread for each invocation, in full language mode,
                // with no authorization manager.
                iss.ApartmentState = ApartmentState.STA;
                iss.AuthorizationManager = null;
                iss.ThreadOptions = PSThreadOptions.UseNewThread;
                iss.LanguageMode = PSLanguageMode.FullLanguage;
                // Raises the session's function, history and variable limits to 65536 each.
                iss.Variables.Add(new SessionStateVariableEntry("MaximumFunctionCount", 65536, ""));
                iss.Variables.Add(new SessionStateVariableEntry("MaximumHistoryCount", 65536, ""));
                iss.Variables.Add(new SessionStateVariableEntry("MaximumVariableCount", 65536, ""));

                ThisRunspace = RunspaceFactory.CreateRunspace(cmdHost, iss);
                ThisRunspace.Open();
                using (ps = PowerShell.Create())
                {
                    ps.Runspace = ThisRunspace;
                    ps.AddScript((string)code);
                    // BeginInvoke returns at once, so this thread can check for a stop request and
                    // errors while the script runs.
                    IAsyncResult asyncOP = ps.BeginInvoke();
                    int timeout = 1000;
                    while (!asyncOP.IsCompleted)
                    {
                        Thread.Sleep(100);

                        timeout -= 100;
                        if(timeout<0)
                        {
                            timeout = 1000;
                        }

                        // A stop request sets Aborting and stops the pipeline; ThreadScriptFinally
                        // later turns Aborting into Aborted.
                        if (ThreadScriptAbort)
                        {
                            App.cOrkest.JobStatuses = JobStatusesEnum.Aborting;
                            ps.Stop();
                            break;
                        }

                        // The first error record, terminating or not, ends the wait; a pipeline
                        // that is still running is then stopped just below.
                        if (ps.Streams.Error.Count > 0)
                        {
                            break;
                        }
                    }

                    if (ps.InvocationStateInfo.State == PSInvocationState.Running)
                    {
                        ps.Stop();
                    }

                    // A failed invocation logs its reason. In attended and RDP-client modes the
                    // reason also goes to the file log and the mode becomes CR_STOP through
                    // App.cScript. The return then skips the Ready status and SendStateStop, while
                    // the finally block still runs.
                    if (ps.InvocationStateInfo.State == PSInvocationState.Failed)
                    {
                        ToJobStatuses = JobStatusesEnum.Failed;
                        App.cWork.AddLogError(ps.InvocationStateInfo.Reason.Message);
                        if (IsWriteFileLog()) { WriteFileLog(ps.InvocationStateInfo.Reason.Message); App.cScript.RunMode = RunModeEnum.CR_STOP; return; }
                    }
                    // The exception messages of all error records are joined, one per line, into a
                    // single log entry. The same file-log rule and early return as above apply.
                    if (ps.Streams.Error.Count > 0)
                    {
                        ToJobStatuses = JobStatusesEnum.Failed;
                        StringBuilder errors = new StringBuilder();
                        foreach (ErrorRecord error in ps.Streams.Error)
                        {
                            errors.AppendLine(error.Exception.Message);
                        }
                        App.cWork.AddLogError(errors.ToString());
                        if (IsWriteFileLog()) { WriteFileLog(errors.ToString()); App.cScript.RunMode = RunModeEnum.CR_STOP; return; }
                    }

                    //обновление статуса
                    App.cOrkest.RobotStatus = RobotStatusesEnum.Ready;
                    //останавливаем приложение
                    RunMode = RunModeEnum.CR_STOP;
                    App.cWork.SendStateStop();
                }
            }
            catch (Exception ex)
            {
                // An exception during runspace setup or the run marks the outcome Failed and is
                // logged.
                ToJobStatuses = JobStatusesEnum.Failed;
                App.cWork.AddLogError(ex.Message);
            }
            finally
            {
                ThreadScriptFinally();
            }
        }
        /// <summary>
        /// Ends a run; it is called from the script thread's finally block and from each failed
        /// check in RunThreadScript. Outside RDP-client mode it stops consuming further jobs. It
        /// then maps the job status, clears the thread fields and closes the runspace.
        /// </summary>
        private void ThreadScriptFinally()
        {
            try
            {
                //любая закрытая задача - останавливаем потребление последующих
                if (!ClassStartMode.IsModeRdpClient)
                {
                    App.cOrkest.StopConsumeNextJob = true;
                }

                // Aborting becomes Aborted, Stopping becomes Stopped, and Failed stays. Any other
                // status, such as Inprogress after a normal run, becomes ToJobStatuses: Success,
                // or Failed after an error record.
                if (App.cOrkest.JobStatuses == JobStatusesEnum.Aborting)
                {
                    App.cOrkest.JobStatuses = JobStatusesEnum.Aborted;
                }
                else if (App.cOrkest.JobStatuses == JobStatusesEnum.Stopping)
                {
                    App.cOrkest.JobStatuses = JobStatusesEnum.Stopped;
                }
                else if (App.cOrkest.JobStatuses == JobStatusesEnum.Failed)
                {
                }
                else
                {
                    App.cOrkest.JobStatuses = ToJobStatuses;
                }

                // Clearing ThreadScript makes GetStatusForRunScript report the result instead of
                // "{wait}".
                ThreadScript = null;
                ThreadScriptAbort = false;

                try
                {
                    if (ThisRunspace != null)
                    {
                        ThisRunspace.Close();
                        ThisRunspace.Dispose();
                        ThisRunspace = null;
                    }
                }
                catch { }
                // NeedLogout is called last, after the status and runspace are settled; the outer
                // catch keeps any failure here silent.
                App.cOrkest.NeedLogout();
            }
            catch { }
        }

        /// <summary>
        /// Unattended mode is tested first and never writes. Attended and RDP-client modes write;
        /// any other mode does not.
        /// </summary>
        private bool IsWriteFileLog()
        {
            if (ClassStartMode.IsModeUnattended) return false;

            if (ClassStartMode.IsModeAttended) return true;
            if (ClassStartMode.IsModeRdpClient) return true;
            return false;
        }
        /// <summary>
        /// Appends one line, "dd.MM.yyyy HH:mm:ss - text", in UTF-8. Any failure is swallowed so
        /// logging never interrupts a run.
        /// </summary>
        private void WriteFileLog(string text)
        {
            try
            {
                if (FileLog.Length == 0) { return; }

                try
                {
                    FileInfo fi = new FileInfo(FileLog);
                    // At 30,000,000 bytes or more (about 28.6 MiB) the file is backed up with
                    // SaveBackup and deleted, and the append below starts a new one. For a missing
                    // file, fi.Length throws; the inner catch ignores that and the append then
                    // creates the file.
                    if (fi.Length >= 30000000)
                    {
                        //delete file
                        ClassSystem.SaveBackup(FileLog);
                        File.Delete(FileLog);
                    }
                }
                catch { }
                File.AppendAllText(FileLog, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss - ") + text + Environment.NewLine, UTF8Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Returns "" for an empty id or an unknown block, otherwise the block's ToString text.
        /// cRobot must already be set; the callers run this inside their own try blocks.
        /// </summary>
        public string GetNameBlock(string blockid)
        {
            if (string.IsNullOrEmpty(blockid)) { return ""; }
            BlockInformation info = cRobot.GetBlock2ID(blockid);
            if (info == null) { return ""; }
            return info.ToString();
        }

        /// <summary>
        /// Returns "{wait}" while a script thread is tracked. Once it ends, returns the last
        /// ErrorBlock message if there is one, else "Success".
        /// </summary>
        internal string GetStatusForRunScript()
        {
            try
            {
                if (ThreadScript == null)
                {
                    if (LastErrorBlockMessage.Length > 0)
                    {
                        return LastErrorBlockMessage;
                    }
                    return "Success";
                }
                return "{wait}";
            }
            catch (System.Exception ex)
            {
                return "ERROR: " + ex.Message;
            }
        }

        /// <summary>
        /// Replaces each library placeholder with Add-Type lines for DLLs in the main folder, an
        /// Import-Module line, or nothing. string.Replace changes every occurrence, and absent
        /// placeholders cost only the Contains test. The closing brace is part of each pattern, so
        /// "{AddTypesMail}" does not match inside "{AddTypesMailPOP3}" and
        /// "{AddTypesProvidersOracle}" does not match inside "{AddTypesProvidersOracleEnd}". That
        /// lets the checks run in any order.
        /// </summary>
        private void RefactoringCode(ref string code)
        {
            // An empty builder means the marker is simply removed from the code; several
            // placeholders below work the same way.
            if (code.Contains("{AddTypes}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypes}", sb.ToString());
            }

            // This placeholder pulls in five DLLs, each as its own Add-Type line, for example
            // Add-Type -Path '<PathMain>\Helpers.dll'.
            if (code.Contains("{AddTypesHelpers}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "BasicClasses.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Helpers.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "PSHelpers.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "OCRModules.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "SkiaSharp.dll")}'");
                code = code.Replace("{AddTypesHelpers}", sb.ToString());
            }

            if (code.Contains("{AddTypesMailPOP3}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "OpenPop.dll")}'");
                code = code.Replace("{AddTypesMailPOP3}", sb.ToString());
            }

            if (code.Contains("{AddTypesXSLX}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "EPPlus.dll")}'");
                code = code.Replace("{AddTypesXSLX}", sb.ToString());
            }

            if (code.Contains("{AddTypesDOCX}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "DocumentFormat.OpenXml.dll")}'");
                code = code.Replace("{AddTypesDOCX}", sb.ToString());
            }

            if (code.Contains("{AddTypesZenmeNix}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "ZenmeNix.dll")}'");
                code = code.Replace("{AddTypesZenmeNix}", sb.ToString());
            }

            if (code.Contains("{AddTypesPDF}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesPDF}", sb.ToString());
            }

            if (code.Contains("{AddTypesProvidersSQL}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesProvidersSQL}", sb.ToString());
            }
            if (code.Contains("{AddTypesProvidersMySQL}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "MySqlConnector.dll")}'");
                code = code.Replace("{AddTypesProvidersMySQL}", sb.ToString());
            }
            if (code.Contains("{AddTypesProvidersSQLite}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "System.Data.SQLite.dll")}'");
                code = code.Replace("{AddTypesProvidersSQLite}", sb.ToString());
            }
            if (code.Contains("{AddTypesProvidersFirebird}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "FirebirdSql.Data.FirebirdClient.dll")}'");
                code = code.Replace("{AddTypesProvidersFirebird}", sb.ToString());
            }
            // Produces two Add-Type lines, while the matching "...End" marker below is only
            // removed.
            if (code.Contains("{AddTypesProvidersOracle}"))
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Oracle.EntityFrameworkCore.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Oracle.ManagedDataAccess.dll")}'");

                code = code.Replace("{AddTypesProvidersOracle}", sb.ToString());
            }

            if (code.Contains("{AddTypesProvidersOracleEnd}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesProvidersOracleEnd}", sb.ToString());
            }

            if (code.Contains("{AddTypesProvidersOleDb}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "System.Data.OleDb.dll")}'");
                code = code.Replace("{AddTypesProvidersOleDb}", sb.ToString());
            }

            if (code.Contains("{AddTypesProvidersPostgreSQL}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Npgsql.dll")}'");

                code = code.Replace("{AddTypesProvidersPostgreSQL}", sb.ToString());
            }
            if (code.Contains("{AddTypesProvidersPostgreSQLEnd}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesProvidersPostgreSQLEnd}", sb.ToString());
            }

            if (code.Contains("{AddTypesProvidersOdbc}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "System.Data.Odbc.dll")}'");
                code = code.Replace("{AddTypesProvidersOdbc}", sb.ToString());
            }

            if (code.Contains("{AddTypesGoogleSheets}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Google.Apis.Sheets.v4.dll")}'");
                code = code.Replace("{AddTypesGoogleSheets}", sb.ToString());
            }
            // A PowerShell module is imported here rather than added as a type.
            if (code.Contains("{AddTypesPS1GenericMethods}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Import-Module '{Path.Combine(App.cSetting.Paths.PathMain, "PS1GenericMethods.psm1")}'");
                code = code.Replace("{AddTypesPS1GenericMethods}", sb.ToString());
            }
            if (code.Contains("{AddTypesSAP}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "SAPhelpers.dll")}'");
                code = code.Replace("{AddTypesSAP}", sb.ToString());
            }
            // Expands to two lines, MailKit.dll first and then MimeKit.dll.
            if (code.Contains("{AddTypesMail}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "MailKit.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "MimeKit.dll")}'");
                code = code.Replace("{AddTypesMail}", sb.ToString());
            }

            if (code.Contains("{AddTypesManLoop}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesManLoop}", sb.ToString());
            }

            if (code.Contains("{AddTypesArchive}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "DotNetZip.dll")}'");
                code = code.Replace("{AddTypesArchive}", sb.ToString());
            }
            if (code.Contains("{AddTypesArchiveEnd}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesArchiveEnd}", sb.ToString());
            }

            if (code.Contains("{AddTypesCorrectFIO}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "CorrectFIO.dll")}'");
                code = code.Replace("{AddTypesCorrectFIO}", sb.ToString());
            }

            if (code.Contains("{AddTypesInvokeCode}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Python.Runtime.dll")}'");
                code = code.Replace("{AddTypesInvokeCode}", sb.ToString());
            }
            if (code.Contains("{AddTypesInvokeShowWindow}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "Smart.FormDesigner.dll")}'");
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "WindowEditor.dll")}'");
                code = code.Replace("{AddTypesInvokeShowWindow}", sb.ToString());
            }

            if (code.Contains("{AddTypesImages}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesImages}", sb.ToString());
            }

            if (code.Contains("{AddTypesTelegram}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesTelegram}", sb.ToString());
            }
            if (code.Contains("{AddMax}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddMax}", sb.ToString());
            }
            if (code.Contains("{AddTypesTerminal}"))
            {
                StringBuilder sb = new StringBuilder();
                // This DLL is looked up in the "terminal" subfolder of the main folder.
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "terminal", "TerminalHelpers.dll")}'");
                code = code.Replace("{AddTypesTerminal}", sb.ToString());
            }
            if (code.Contains("{AddTypesExchange}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "EWShelpers.dll")}'");
                code = code.Replace("{AddTypesExchange}", sb.ToString());
            }
            if (code.Contains("{AddTypesSoap}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "SoapHelpers.dll")}'");
                code = code.Replace("{AddTypesSoap}", sb.ToString());
            }

            if (code.Contains("{AddTypesHttpHelpers}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesHttpHelpers}", sb.ToString());
            }
            if (code.Contains("{AddTypesHttpHelpersEnd}"))
            {
                StringBuilder sb = new StringBuilder();
                code = code.Replace("{AddTypesHttpHelpersEnd}", sb.ToString());
            }

            if (code.Contains("{AddTypesCyberArk}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "NetPasswordSDK.dll")}'");
                code = code.Replace("{AddTypesCyberArk}", sb.ToString());
            }
            if (code.Contains("{AddTypesMsg}"))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"Add-Type -Path '{Path.Combine(App.cSetting.Paths.PathMain, "MsgHelpers.dll")}'");
                code = code.Replace("{AddTypesMsg}", sb.ToString());
            }
        }

        /// <summary>
        /// Запуск скрипта по команде от оркестратора
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        /// <param name="run">тип запуска</param>
        private void RunScript(Command command, RunModeEnum run)
        {
            // The debug start block is copied even when no file is given, so a resume can also
            // jump to a block.
            CurrentState.DebugFromBlockID = command.DebugFromBlockID;
            // A file name starts a fresh run, stopping any current one. Without a file name only
            // the breakpoints and mode change, and the running script picks them up at its next
            // poll. This is how a resume from pause works, since CheckNeedRebuild clears
            // CommandString.
            if (!string.IsNullOrEmpty(command.CommandString))
            {
                RunThreadScript(command, run);
            }
            else
            {
                SetBreakpoints(command);
                RunMode = run;
            }
        }
        /// <summary>
        /// Запуск скрипта по команде от оркестратора
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void Run(Command command)
        {
            // Logs the command as XML, marks a local job as working and pending, then starts a
            // normal run.
            App.cLog.WriteProcessLog("Run Command: " + Serializer.Xml.Serialize(command));

            App.cOrkest.WorkJobType = WorkJobTypeEnum.Local;
            App.cOrkest.RobotStatus = RobotStatusesEnum.Working;
            App.cOrkest.JobStatuses = JobStatusesEnum.Pending;
            RunScript(command, RunModeEnum.CR_RUN);
        }
        /// <summary>
        /// Builds a run command around the file and stores it in App.cData.ThisCommand, which
        /// ExecuteBlock later passes to each tool.
        /// </summary>
        internal void Run(string tempfile)
        {
            App.cLog.WriteProcessLog("Run File: " + tempfile);

            App.cData.ThisCommand = new Command { RunMode = RunModeEnum.CR_RUN, CommandString = tempfile };
            App.cOrkest.WorkJobType = WorkJobTypeEnum.Local;
            App.cOrkest.RobotStatus = RobotStatusesEnum.Working;
            App.cOrkest.JobStatuses = JobStatusesEnum.Pending;
            RunScript(App.cData.ThisCommand, RunModeEnum.CR_RUN);
        }
        /// <summary>
        /// Same as Run(string), except the job type is Orchestrated.
        /// </summary>
        internal void RunOrkestr(string tempfile)
        {
            App.cLog.WriteProcessLog("RunOrkestr File: " + tempfile);

            App.cData.ThisCommand = new Command { RunMode = RunModeEnum.CR_RUN, CommandString = tempfile };
            App.cOrkest.WorkJobType = WorkJobTypeEnum.Orchestrated;
            App.cOrkest.RobotStatus = RobotStatusesEnum.Working;
            App.cOrkest.JobStatuses = JobStatusesEnum.Pending;
            RunScript(App.cData.ThisCommand, RunModeEnum.CR_RUN);
        }
        /// <summary>
        /// Пауза скрипта по команде от оркестратора
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void Pause(Command command)
        {
            // Only the mode changes. The script pauses when a state poll sees CR_PAUSE, and
            // ReadFunc_GetState holds it there.
            RunMode = RunModeEnum.CR_PAUSE;
        }
        /// <summary>
        /// Остановка скрипта по команде от оркестратора
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void Stop(Command command)
        {
            // Only the mode changes; the thread is not aborted here, and the script sees CR_STOP
            // at its next state poll.
            RunMode = RunModeEnum.CR_STOP;
        }

        /// <summary>
        /// Запуск скрипта по команде от оркестратора в отладочном режиме
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void RunDebug(Command command)
        {
            // While paused, CheckNeedRebuild runs first and clears CommandString, so RunScript
            // resumes the paused script instead of starting over. When not paused, a command
            // carrying a file restarts the run.
            if (RunMode == RunModeEnum.CR_PAUSE)
            {
                CheckNeedRebuild(command);
            }
            RunScript(command, RunModeEnum.CR_RUNDEBUG);
        }
        /// <summary>
        /// Запуск скрипта по команде от оркестратора в отладочном режиме до следующего блока
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void RunStepInto(Command command)
        {
            // Same pause handling as RunDebug; the step mode lasts for one state poll before
            // ReadFunc_GetState turns it into CR_RUNDEBUG.
            if (RunMode == RunModeEnum.CR_PAUSE)
            {
                CheckNeedRebuild(command);
            }
            RunScript(command, RunModeEnum.CR_RUNSTEPINTO);
        }
        /// <summary>
        /// Запуск скрипта по команде от оркестратора в отладочном режиме для обработки текущего блока
        /// </summary>
        /// <param name="command">Информация о процессе запуска</param>
        internal void RunStepOver(Command command)
        {
            // Same pause handling and one-poll fallback as RunStepInto, with CR_RUNSTEPOVER as the
            // mode sent.
            if (RunMode == RunModeEnum.CR_PAUSE)
            {
                CheckNeedRebuild(command);
            }
            RunScript(command, RunModeEnum.CR_RUNSTEPOVER);
        }

        /// <summary>
        /// CommandString is cleared before NeedRebuild is tested, so a paused debug command always
        /// resumes, rebuilt or not. When NeedRebuild is "true" in any letter case, the robot is
        /// generated again, code for added classes, variables and functions is queued in
        /// InvokeCodes, and cRobot is swapped. On any failure cRobot stays as it was.
        /// </summary>
        private void CheckNeedRebuild(Command command)
        {
            try
            {
                string robotfile = command.CommandString;
                robotfile = ClassSystem.CheckFileName(robotfile);
                command.CommandString = "";

                if ((command.NeedRebuild ?? "").ToLower() != "true") return;

                // Fragments still waiting from an earlier rebuild are dropped.
                InvokeCodes.Clear();

                ClassFileRobotBase newRobot = ClassFileRobotBase.GeneratePS(robotfile, true);
                if (newRobot == null)
                {
                    App.cWork.AddLogError("Error Rebuild: robot is null");
                    return;
                }
                if ((newRobot == null) || newRobot.PSFileName.StartsWith("ERROR:"))
                {
                    App.cWork.AddLogError("Error Rebuild: " + newRobot.PSFileName.Replace("ERROR:", "").Trim());
                    return;
                }
                // Both checks insert at the front of InvokeCodes, so functions end up ahead of
                // classes. For example, classes give [C, C-decl], then functions [F] make [F, C,
                // C-decl], the order the script receives them.
                CheckClassesAndVariables(newRobot, cRobot);
                CheckFunctions(newRobot, cRobot);

                cRobot = newRobot;
            }
            catch { }
        }
        /// <summary>
        /// Compares classes by ClassName. A class present in both gets one Add-Member line per
        /// private variable name missing from the old class; for example, class Main with a new
        /// Count gives $clsMain | Add-Member -MemberType NoteProperty -Name "Count" -Value $null
        /// -ErrorAction "SilentlyContinue". A new class gets its code and a null declaration.
        /// Removed classes or variables add nothing.
        /// </summary>
        private void CheckClassesAndVariables(ClassFileRobotBase newrobot, ClassFileRobotBase oldrobot)
        {
            List<string> addcodes = new List<string>();
            try
            {
                //проверка классов
                foreach (DiagramInformation ndi in newrobot.Diagrams)
                {
                    bool fl = false;
                    foreach (DiagramInformation odi in oldrobot.Diagrams)
                    {
                        if (ndi.ClassName == odi.ClassName)
                        {
                            fl = true;
                            foreach (FileRobot.RobotClasses.DiagramProperty prop in ndi.PrivateVariables)
                            {
                                bool flprop = false;
                                foreach (FileRobot.RobotClasses.DiagramProperty oprop in odi.PrivateVariables)
                                {
                                    if (prop.Name == oprop.Name)
                                    {
                                        flprop = true;
                                        break;
                                    }
                                }
                                if (!flprop)
                                {
                                    addcodes.Add($"$cls{ndi.ClassName} | Add-Member -MemberType NoteProperty -Name \"{prop.Name}\" -Value $null -ErrorAction \"SilentlyContinue\"");
                                }
                            }
                        }
                    }
                    if (!fl)
                    {
                        addcodes.Add(ndi.ClassCode);
                        addcodes.Add($"[{ndi.ClassName}]$cls{ndi.ClassName} = $null;");
                    }
                }
            }
            catch { }
            // The insert runs after the catch, so lines collected before an exception are still
            // queued.
            if (addcodes.Count > 0)
            {
                InvokeCodes.InsertRange(0, addcodes);
            }
        }
        /// <summary>
        /// Each new function is first expanded by RefactoringCode in place, then compared by exact
        /// text with the old functions. Any changed text counts as new and the whole function is
        /// queued; removed functions add nothing.
        /// </summary>
        private void CheckFunctions(ClassFileRobotBase newrobot, ClassFileRobotBase oldrobot)
        {
            //проверка функций
            List<string> addcodes = new List<string>();
            try
            {
                for (int i = 0; i < newrobot.Functions.Count; i++)
                {
                    string str = newrobot.Functions[i];
                    RefactoringCode(ref str);
                    newrobot.Functions[i] = str;
                }

                foreach (string nfun in newrobot.Functions)
                {
                    bool fl = false;
                    foreach (string ofun in oldrobot.Functions)
                    {
                        if (nfun == ofun)
                        {
                            fl = true;
                            break;
                        }
                    }
                    if (!fl)
                    {
                        addcodes.Add(nfun);
                    }
                }
            }
            catch { }
            if (addcodes.Count > 0)
            {
                InvokeCodes.InsertRange(0, addcodes);
            }
        }

        /// <summary>
        /// The list is always cleared first, so a command with no breakpoints removes all of them;
        /// exceptions are ignored.
        /// </summary>
        internal void SetBreakpoints(Command command)
        {
            try
            {
                Breakpoints.Clear();
                if (command.Breakpoints == null) { return; }
                if (command.Breakpoints.Breakpoint == null) { return; }
                foreach (BlockBreakpoint blockid in command.Breakpoints.Breakpoint)
                {
                    Breakpoints.Add(blockid);
                }
            }
            catch { }
        }
        /// <summary>
        /// Stores the command in CurrentState and switches the mode, so the next state poll returns
        /// the command string with that mode. The mode stays until another command, or a mode the
        /// script reports, replaces it.
        /// </summary>
        internal void InvokePSCommand(Command command)
        {
            try
            {
                CurrentState.CommandString = command.CommandString;
                RunMode = RunModeEnum.CR_INVOKEPSCOMMAND;
            }
            catch { }
        }

        /// <summary>
        /// Answers the script's read requests by message prefix. The generic "&lt;block" case comes
        /// last so the stop queries are caught first. "&gt;IsNeedStopOrkest&lt;" is not found in a
        /// "&gt;IsNeedStopOrkestPS&lt;" message because the next character differs, so the PS form
        /// gets a plain "True" or "False" and the other form a serialized PSResult. An unknown
        /// prefix leaves e.Result unset.
        /// </summary>
        private void ReadFunc(HostEventArgs e)
        {
            if (e.Message.StartsWith("<State"))
            {
                e.Result = ReadFunc_GetState(e.Message);
            }
            else if (e.Message.StartsWith("<InvokeCode"))
            {
                e.Result = ReadFunc_GetInvokeCode(e.Message);
            }
            else if (e.Message.StartsWith("<GetNameBlock"))
            {
                e.Result = ReadFunc_GetNameBlock(e.Message);
            }
            else if (e.Message.StartsWith("<Container"))
            {
                PSResult result = ReadFunc_GetContainer(e.Message);
                e.Result = result.Serialize();
            }
            else if (e.Message.StartsWith("<Orkest"))
            {
                PSResult result = ReadFunc_GetOrkest(e.Message);
                e.Result = result.Serialize();
            }
            else if (e.Message.StartsWith("<block") && e.Message.Contains(">IsNeedStopOrkest<"))
            {
                PSResult result = PSResult.Success(App.cOrkest.IsNeedStop());
                e.Result = result.Serialize();
            }
            else if (e.Message.StartsWith("<block") && e.Message.Contains(">IsNeedStopOrkestPS<"))
            {
                e.Result = App.cOrkest.IsNeedStop().ToString();
            }
            else if (e.Message.StartsWith("<block"))
            {
                e.Result = ExecuteBlock(e.Message);
            }
        }
        /// <summary>
        /// When Full is exactly "True" the reply is "Diagram -&gt; Block", otherwise just the block
        /// name. An unknown block or any error gives "".
        /// </summary>
        private string ReadFunc_GetNameBlock(string message)
        {
            try
            {
                ScriptGetNameBlock sgnb = Serializer.Xml.Deserialize<ScriptGetNameBlock>(message);
                BlockInformation info = cRobot.GetBlock2ID(sgnb.ID);
                if (info == null) { return ""; }
                if (sgnb.Full == "True")
                {
                    return info.Diagram.Name + " -> " + info.Name;
                }
                return info.Name ?? "";
            }
            catch { return ""; }
        }
        /// <summary>
        /// Pops the oldest fragment. "END" tells the script the queue is empty, and is also
        /// returned on error.
        /// </summary>
        private string ReadFunc_GetInvokeCode(string message)
        {
            try
            {
                if (InvokeCodes.Count == 0) { return "END"; }
                string ret = InvokeCodes[0];
                InvokeCodes.RemoveAt(0);
                return ret;
            }
            catch { return "END"; }
        }
        /// <summary>
        /// Answers the script's state poll with the mode it should run in. The order of the steps
        /// matters: pause wait, stop check, console command, one-shot debug start, breakpoint
        /// check, then step handling. Any error is logged and answered with "".
        /// </summary>
        private string ReadFunc_GetState(string message)
        {
            try
            {
                ScriptState state = Serializer.Xml.Deserialize<ScriptState>(message);
                // The block the script is about to enter is recorded first, so breakpoints and the
                // designer see it.
                CurrentState.NextBlockID = state.NextBlockID;

                // The call blocks only when both this side and the script are in CR_PAUSE. The
                // next block is cleared, and the host read does not return until the mode string
                // changes or a stop is requested, so the script stays paused inside its own poll.
                if (RunMode == RunModeEnum.CR_PAUSE)
                {
                    if (state.CurrentRunMode == ((int)RunModeEnum.CR_PAUSE).ToString())
                    {
                        //если мы на паузе то отсылаем предыдущий блок
                        CurrentState.NextBlockID = "";
                        //ожидание любого изменения
                        string current = CurrentState.CurrentRunMode;
                        if (current == CurrentState.CurrentRunMode && !ThreadScriptAbort)
                        {
                            while (current == CurrentState.CurrentRunMode && !ThreadScriptAbort)
                            {
                                Thread.Sleep(100);
                            }
                            if (ThreadScriptAbort)
                            {
                                return "";
                            }
                            ScriptState st = new ScriptState();
                            st.CurrentRunMode = CurrentState.CurrentRunMode;
                            // After the wait, a new ScriptState carrying just the new mode is sent
                            // to the designer.
                            App.cWork.SendState(st);
                        }
                    }
                }

                // A stop requested during or before the wait is answered with "".
                if (ThreadScriptAbort)
                {
                    return "";
                }

                // A console command goes out with the current mode. The reply also sets
                // PolledRunMode, so a later state report is compared against this answer.
                if (RunMode == RunModeEnum.CR_INVOKEPSCOMMAND)
                {
                    return Serializer.Xml.SerializePS(new ScriptState
                    {
                        CurrentRunMode = PolledRunMode = CurrentState.CurrentRunMode,
                        CommandString = CurrentState.CommandString,
                        NeedInvokeCode = InvokeCodes.Count > 0 ? "1" : "0"
                    });
                }
                // The debug start block is sent once, as a function name through ToBlockFunction,
                // and then cleared so later polls run normally.
                if (!string.IsNullOrEmpty(CurrentState.DebugFromBlockID))
                {
                    ScriptState st = new ScriptState
                    {
                        CurrentRunMode = PolledRunMode = CurrentState.CurrentRunMode,
                        DebugFromBlockID = ToBlockFunction(CurrentState.DebugFromBlockID),
                        CommandString = ""
                    };
                    st.NeedInvokeCode = InvokeCodes.Count > 0 ? "1" : "0";
                    CurrentState.DebugFromBlockID = null;
                    return Serializer.Xml.SerializePS(st);
                }

                // A breakpoint on the next block switches the mode to CR_PAUSEBREAKPOINT before
                // the reply is built, so the script is told this mode in the same poll.
                if (CheckBreakpoints(CurrentState.NextBlockID_))
                {
                    RunMode = RunModeEnum.CR_PAUSEBREAKPOINT;
                }

                // The mode is captured before the step modes fall back to CR_RUNDEBUG. For
                // example, RunStepInto sets STEPINTO, this poll replies STEPINTO, and the next
                // poll replies CR_RUNDEBUG unless a new command came in.
                string mode = CurrentState.CurrentRunMode;
                if (CurrentState.CurrentRunMode == ((int)RunModeEnum.CR_RUNSTEPINTO).ToString())
                {
                    RunMode = RunModeEnum.CR_RUNDEBUG;
                }
                if (CurrentState.CurrentRunMode == ((int)RunModeEnum.CR_RUNSTEPOVER).ToString())
                {
                    RunMode = RunModeEnum.CR_RUNDEBUG;
                }
                // Recorded after the fallback, so WriteFunc_SendState does not mistake the
                // fallback for a new command.
                PolledRunMode = CurrentState.CurrentRunMode;

                return Serializer.Xml.SerializePS(new ScriptState
                {
                    CurrentRunMode = mode,
                    DebugFromBlockID = "",
                    CommandString = "",
                    NeedInvokeCode = InvokeCodes.Count > 0 ? "1" : "0"
                });
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(message);
                App.cLog.WriteProcessLog(ex);
                return "";
            }
        }

        /// <summary>
        /// Returns the function name of a block, or "" for an unknown block.
        /// </summary>
        private string ToBlockFunction(string debugFromBlockID)
        {
            BlockInformation info = cRobot.GetBlock2ID(debugFromBlockID);
            if (info == null) { return ""; }
            return info.FunctionName;
        }

        /// <summary>
        /// Only "GetDefaultTask" is known; a missing task or any other command name gives an error
        /// result.
        /// </summary>
        private PSResult ReadFunc_GetOrkest(string message)
        {
            try
            {
                ScriptOrkest orkest = Serializer.Xml.Deserialize<ScriptOrkest>(message);
                if (orkest.CommandName == "GetDefaultTask")
                {
                    ClassOrchestrator.TaskItem task = App.cOrkest.GetDefaultTask();
                    if (task == null)
                    {
                        return PSResult.Error("Default task not found!");
                    }

                    return PSResult.Success(task);
                }

                return PSResult.Error("Unknown command");
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(message);
                return PSResult.Error(ex);
            }
        }

        /// <summary>
        /// The diagram name is lower-cased before the lookup, so "Main" and "MAIN" find the same
        /// diagram, while an error quotes the name as sent. A success carries the diagram's start
        /// block, with its class name in Result2.
        /// </summary>
        private PSResult ReadFunc_GetContainer(string message)
        {
            try
            {
                ScriptContainer container = Serializer.Xml.Deserialize<ScriptContainer>(message);
                string name = (container.DiagramName ?? "").ToLower();
                DiagramInformation di = cRobot.GetDiagram2Name(name);
                if (di != null)
                {
                    PSResult result = PSResult.Success(di.GetBlockStart());
                    result.Result2 = di.ClassName;
                    return result;
                }
                else
                {
                    return PSResult.Error("ERRORCONST_NOTFOUNDDIAGRAM: \"" + container.DiagramName + "\"");
                }
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(message);
                return PSResult.Error(ex);
            }
        }

        /// <summary>
        /// Returns true when any breakpoint's BlockID equals the given id exactly.
        /// </summary>
        private bool CheckBreakpoints(string blockid)
        {
            foreach (BlockBreakpoint tmp in Breakpoints)
            {
                if (tmp.BlockID == blockid)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Handles the script's writes, which need no reply; a block sent this way runs and its
        /// result is dropped. Messages with other prefixes are ignored.
        /// </summary>
        private void WriteFunc(HostEventArgs e)
        {
            if (e.Message.StartsWith("<State"))
            {
                WriteFunc_SendState(e.Message);
                return;
            }
            if (e.Message.StartsWith("<block"))
            {
                ExecuteBlock(e.Message);
            }
            else if (e.Message.StartsWith("<info"))
            {
                WriteFunc_SendPSInfo(e.Message);
            }
        }
        /// <summary>
        /// Handles an info message. "SetJobFailed" only marks the outcome Failed and is neither
        /// logged nor forwarded. Otherwise attended mode writes the message to the file log and
        /// "ErrorBlock" is remembered. "Aborted" marks the outcome Failed and may pass the
        /// remembered error to cOrkest.AddLog.
        /// </summary>
        private void WriteFunc_SendPSInfo(string message)
        {
            try
            {
                PSInfo info = Serializer.Xml.Deserialize<PSInfo>(message);
                GetNormalized(ref info);
                if (info.InternalName == "SetJobFailed")
                {
                    ToJobStatuses = JobStatusesEnum.Failed;
                    return;
                }
                // The file log gets the normalized message, with the block name or InternalName in
                // front.
                if (ClassStartMode.IsModeAttended) { WriteFileLog(info.Message); }
                if (info.InternalName == "ErrorBlock")
                {
                    LastErrorBlockMessage = info.Message;
                }
                if (info.InternalName == "Aborted")
                {
                    if (LastErrorBlockMessage.Length > 0)
                    {
                        // Unattended runs send the error with the screenshot flag unless
                        // OrkestErrorSendScrshotUnattended is false. Other modes send it only when
                        // OrkestErrorSendScrshotAttended is true.
                        if (ClassStartMode.IsModeUnattended)
                        {
                            //в прилипе по умолчанию отправялем информацию об ошибке
                            if (App.cSetting.GetBoolean("OrkestErrorSendScrshotUnattended", true))
                            {
                                App.cOrkest.AddLog(LastErrorBlockMessage, "Error", true);
                            }
                        }
                        else
                        {
                            if (App.cSetting.GetBoolean("OrkestErrorSendScrshotAttended", false))
                            {
                                App.cOrkest.AddLog(LastErrorBlockMessage, "Error", true);
                            }
                        }
                    }
                    // Aborted fails the outcome whether or not an error was remembered.
                    ToJobStatuses = JobStatusesEnum.Failed;
                }

                // Every info other than SetJobFailed reaches the designer after normalization.
                App.cWork.SendState(info);
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(message);
                App.cLog.WriteProcessLog(ex);
            }
        }
        /// <summary>
        /// Takes a state report from the script, merges it into CurrentState, adds block names and
        /// sends it to the designer.
        /// </summary>
        private void WriteFunc_SendState(string message)
        {
            try
            {
                ScriptState state = Serializer.Xml.Deserialize<ScriptState>(message);
                // A command taken since the script's last poll (a console command, a resume or a
                // stop that comes while the script goes into its pause) stands over the mode the
                // script reports, and is the mode the designer is told.
                if (state.CurrentRunMode != null && CurrentState.CurrentRunMode != PolledRunMode) { state.CurrentRunMode = CurrentState.CurrentRunMode; }
                // Null fields in the report keep the values already held.
                if (state.CurrentRunMode != null) { CurrentState.CurrentRunMode = state.CurrentRunMode; }
                if (state.CurrentBlockID != null) { CurrentState.CurrentBlockID = state.CurrentBlockID; }
                if (state.NextBlockID != null) { CurrentState.NextBlockID = state.NextBlockID; }
                RunModeEnum mode = RunMode;
                // Block names and the message are filled in after the merge.
                GetNormalized(ref state);

                App.cWork.SendState(state);
                // Attended runs also write the normalized message to the file log.
                if (ClassStartMode.IsModeAttended) { WriteFileLog(state.Message); }
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(message);
                App.cWork.AddLogError(ex.Message);
            }
        }

        /// <summary>
        /// Fills in both block names and builds Message as "&lt;current&gt; -&gt; &lt;next&gt; :
        /// &lt;Log&gt;".
        /// </summary>
        private void GetNormalized(ref ScriptState state)
        {
            state.CurrentBlockName = GetNameBlock(state.CurrentBlockID_);
            state.NextBlockName = GetNameBlock(state.NextBlockID_);
            state.Message = $"{state.CurrentBlockName} -> {state.NextBlockName} : {state.Log}";
        }
        /// <summary>
        /// Uses the block name, or InternalName when the id names no block. For example, an info
        /// with an unknown id and InternalName "ErrorBlock" gets "ErrorBlock :
        /// &lt;InternalValue&gt;".
        /// </summary>
        private void GetNormalized(ref PSInfo info)
        {
            info.BlockName = GetNameBlock(info.ID);
            string prename = info.BlockName ?? "";
            if (prename.Length == 0)
            {
                prename = info.InternalName ?? "";
            }
            info.Message = $"{prename} : {info.InternalValue}";
        }

        /// <summary>
        /// Serializes the block and reuses the string overload, so both go through the same
        /// dispatch and error handling.
        /// </summary>
        public string ExecuteBlock(BaseUIBlock block)
        {
            string blockxml = Serializer.Xml.Serialize<BaseUIBlock>(block);
            return ExecuteBlock(blockxml);
        }

        /// <summary>
        /// Runs one block by its InternalName. Most names create a fresh tool, Initialize it with
        /// App.cData.ThisCommand, let Invoke fill block.Result, and return that result serialized.
        /// A few names act directly and fall through to "", as do unknown names. Any exception
        /// returns an error result holding the message and the block XML.
        /// </summary>
        public string ExecuteBlock(string blockxml)
        {
            try
            {
                BaseUIBlock block = Serializer.Xml.Deserialize<BaseUIBlock>(blockxml);
                // A block with no InternalType is treated as "Desktop". This writes into the
                // shared ThisCommand, which must exist, and the tool initialized next sees the
                // type.
                App.cData.ThisCommand.BlockInternalType = block.InternalType ?? "Desktop";
                string _InternalName = block.InternalName;
                if (_InternalName == "LaunchBrowser")
                {
                    var tmpModule = new ClassTools.ClassLaunchBrowser();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    // Invoke works on the block itself, and its Result is what the script
                    // receives.
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SendKeys")
                {
                    var tmpModule = new ClassTools.ClassSendKeys();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickUI")
                {
                    var tmpModule = new ClassTools.ClassClickUI();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ConnectBrowser")
                {
                    var tmpModule = new ClassTools.ClassConnectBrowser();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "CloseInternet")
                {
                    var tmpModule = new ClassTools.ClassCloseInternet();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClearCache")
                {
                    // Clears the cache and deletes the bmp, png, jpg and jpeg files in the work
                    // data folder; the reply is "".
                    App.cCache.Clear();
                    ClassSystem.ClearFiles(Paths.PathWorkData, "*.bmp", "*.png", "*.jpg", "*.jpeg");
                }
                else if (_InternalName == "SendLogOrkest")
                {
                    // Sent only when there is text. The type defaults to "Info" and the screenshot
                    // flag to false. cOrkest.Timeout defaults to 30 and stays set for later calls.
                    if (block.UITextValue != null)
                    {
                        string UITextType = block.UITextType ?? "Info";
                        bool IsScreenshot = block.IsScreenshot ?? false;
                        App.cOrkest.Timeout = block.Timeout ?? 30;
                        // The reply is the serialized result of AddLog.
                        return App.cOrkest.AddLog(block.UITextValue, UITextType, IsScreenshot).Serialize();
                    }
                }
                else if (_InternalName == "AddLogFields")
                {
                    // The text is passed straight on, and the reply is "".
                    App.cOrkest.OnAddLogFields(block.UITextValue);
                }
                else if (_InternalName == "RemoveLogFields")
                {
                    App.cOrkest.OnRemoveLogFields(block.UITextValue);
                }
                else if (_InternalName == "IsOrkestPresent")
                {
                    // A plain success result built here, not by a tool.
                    block.Result = PSResult.Success(App.cOrkest.GetIsOrkestPresent());
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetUIText")
                {
                    var tmpModule = new ClassTools.ClassGetUIText();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SetUIText")
                {
                    var tmpModule = new ClassTools.ClassSetUIText();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickOnTextInternet")
                {
                    var tmpModule = new ClassTools.ClassClickOnTextInternet();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "AppearDisappear")
                {
                    var tmpModule = new ClassTools.ClassAppearDisappear();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetElementsCount")
                {
                    var tmpModule = new ClassTools.ClassGetElementsCount();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "RunJavaScript")
                {
                    var tmpModule = new ClassTools.ClassRunJavaScript();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetAttributes")
                {
                    var tmpModule = new ClassTools.ClassGetAttributes();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "RefreshPageInternet")
                {
                    var tmpModule = new ClassTools.ClassRefreshPageInternet();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GoBackInternet")
                {
                    var tmpModule = new ClassTools.ClassGoBackInternet();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "StopBackgroundRobot")
                {
                    // InternalValue is converted with ToInt32, and the reply is "".
                    App.helpers.StopBackgroundRobot(block.InternalValue.ToInt32());
                }
                else if (_InternalName == "GoForwardInternet")
                {
                    var tmpModule = new ClassTools.ClassGoForwardInternet();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "CollectData")
                {
                    // CollectData and CollectDataInternet use the same tool class.
                    var tmpModule = new ClassTools.ClassCollectData();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "CollectDataInternet")
                {
                    var tmpModule = new ClassTools.ClassCollectData();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SelectOption")
                {
                    var tmpModule = new ClassTools.ClassSelectOption();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "DragAndDrop")
                {
                    var tmpModule = new ClassTools.ClassDragAndDrop();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "HighlightElement")
                {
                    var tmpModule = new ClassTools.ClassHighlightElement();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SaveImage")
                {
                    var tmpModule = new ClassTools.ClassSaveImage();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ProcessClipboard")
                {
                    var tmpModule = new ClassTools.ClassProcessClipboard();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetUrlTab")
                {
                    var tmpModule = new ClassTools.ClassGetUrlTab();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetCookies")
                {
                    var tmpModule = new ClassTools.ClassGetCookies();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SetCookies")
                {
                    var tmpModule = new ClassTools.ClassSetCookies();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "RemoveCookies")
                {
                    var tmpModule = new ClassTools.ClassRemoveCookies();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ScrollPage")
                {
                    var tmpModule = new ClassTools.ClassScrollPage();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "AssertElement")
                {
                    var tmpModule = new ClassTools.ClassAssertElement();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SetProxy")
                {
                    // The proxy changes only when an action is given; the reply is "".
                    if (block.Action != null)
                    {
                        ProgramProxy.Setting.SetTemporaryProxy(block.Action);
                    }
                }
                else if (_InternalName == "MakeScreenshot")
                {
                    var tmpModule = new ClassTools.ClassMakeScreenshot();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "PDFExtractTables")
                {
                    var tmpModule = new ClassTools.ClassPDFExtractTables();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickOCRText")
                {
                    var tmpModule = new ClassTools.ClassClickOCRText();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickOCRTextControl")
                {
                    var tmpModule = new ClassTools.ClassClickOCRTextControl();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetOCRText")
                {
                    var tmpModule = new ClassTools.ClassGetOCRText();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "GetOCRTextControl")
                {
                    var tmpModule = new ClassTools.ClassGetOCRTextControl();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "OCRImage")
                {
                    var tmpModule = new ClassTools.ClassOCRImage();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "CollectDataCV")
                {
                    var tmpModule = new ClassTools.ClassCollectDataCV();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "CheckboxControlCV")
                {
                    var tmpModule = new ClassTools.ClassCheckboxControlCV();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ComboBoxControlCV")
                {
                    var tmpModule = new ClassTools.ClassComboBoxControlCV();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "SelectListItemCV")
                {
                    var tmpModule = new ClassTools.ClassSelectListItemCV();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "LaunchApp")
                {
                    var tmpModule = new ClassTools.ClassLaunchApp();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickImageScreen")
                {
                    var tmpModule = new ClassTools.ClassClickImageScreen();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "FindImageScreen")
                {
                    var tmpModule = new ClassTools.ClassFindImageScreen();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "ClickImageControl")
                {
                    var tmpModule = new ClassTools.ClassClickImageControl();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "FindImageControl")
                {
                    var tmpModule = new ClassTools.ClassFindImageControl();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
                else if (_InternalName == "FindImageFiles")
                {
                    var tmpModule = new ClassTools.ClassFindImageFiles();
                    tmpModule.Initialize(App.cData.ThisCommand);
                    tmpModule.Invoke(block);
                    return block.Result.Serialize();
                }
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(blockxml);
                return PSResult.Error(ex.Message + " => " + blockxml).Serialize();
            }

            // Reached by the names that act without returning a result and by names with no
            // branch.
            return "";
        }
    }
}
