/*
 * Connects this robot process to an orchestrator server over HTTP. Initialize reads the settings,
 * builds the server URL and the Basic authorization value, and starts two background threads. The
 * reconnect thread posts a heartbeat about every 15 seconds, copies the server's flags into
 * ClassRegister and into this object, and sets HasNewJob. The work thread polls once a second;
 * when the robot is connected, enabled and idle and a job is flagged, it calls consumeNextJob,
 * fills the consume* fields, writes the process file to a temp path and hands it to the script
 * runner. The RobotStatus and JobStatuses setters push changes back to the server, and several
 * paths end the session through NeedLogout. HasNewJob, TimeReconnect, the statuses and the
 * consume* fields are plain fields shared by both threads and by callers, with no locking.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Helpers;
using MainHelpers;
using Newtonsoft.Json;

namespace ProcessAgent
{
    public class ClassOrkest
    {
        /// <summary>
        /// Maps the JSON body of a heartbeat response. The raw flags arrive as strings or ints, and
        /// the JsonIgnore properties below turn them into typed values. Two conventions are mixed:
        /// some flags are on only for exactly "1", while DesignerAllowed, LocalRobotsAllowed,
        /// DenyCodeExecution and ForceLog are on for anything other than "0", including null or an
        /// empty string.
        /// </summary>
        public class HeartbeatData
        {
            [JsonProperty("HeartbeatErrorCode")] public int _HeartbeatErrorCode { get; set; }

            [JsonProperty("ErrorText")] public string ErrorText { get; set; } = "";

            [JsonProperty("NoFreeLicense")] public string _NoFreeLicense { get; set; } = "0";

            [JsonProperty("OrchestratorV")] public string OrchestratorV { get; set; } = "0";

            [JsonProperty("login")] public string OrchestratorLogin { get; set; } = "";

            [JsonProperty("AllowAttendedJobs")] public string _AllowAttendedJobs { get; set; } = "0";

            [JsonProperty("IsDisabled")] public string _IsDisabled { get; set; } = "0";

            [JsonProperty("HasNewJob")] public int _HasNewJob { get; set; }

            [JsonProperty("DesignerAllowed")] public string _DesignerAllowed { get; set; } = "1";

            [JsonProperty("LocalRobotsAllowed")] public string _LocalRobotsAllowed { get; set; } = "1";

            [JsonProperty("CreateAttendedJob")] public string _CreateAttendedJob { get; set; } = "0";

            [JsonProperty("DenyCodeExecution")] public string _DenyCodeExecution { get; set; } = "0";

            [JsonProperty("ForceLog")] public string _ForceLog { get; set; } = "0";

            [JsonProperty("ForceLogLevel")] public string _ForceLogLevel { get; set; } = "0";

            [JsonProperty("LicenseString")] public string LicenseString { get; set; }

            [JsonProperty("ResponseCode")] public string ResponseCode { get; set; }

            [JsonProperty("ProcessFileHash")] public string ProcessFileHash { get; set; } = "";

            [JsonProperty("RemoteDebuggingServer")]
            public string RemoteDebuggingServer { get; set; }

            /// <summary>
            /// Plain cast, so a number with no named enum member still produces a value. It then
            /// matches none of the codes the heartbeat loop tests for.
            /// </summary>
            [JsonIgnore] public HeartbeatErrorCodeEnum HeartbeatErrorCode => (HeartbeatErrorCodeEnum)_HeartbeatErrorCode;

            /// <summary>
            /// Only the integer 1 counts as a new job; 0, 2 or a missing field all read as false.
            /// </summary>
            [JsonIgnore] public bool HasNewJob => _HasNewJob == 1;

            [JsonIgnore] public bool NoFreeLicense => _NoFreeLicense == "1";

            [JsonIgnore] public bool AllowAttendedJobs => _AllowAttendedJobs == "1";

            [JsonIgnore] public bool IsDisabled => _IsDisabled == "1";

            /// <summary>
            /// Example: a missing field keeps the default "1", which is true; an explicit null is
            /// also true, because null differs from "0".
            /// </summary>
            [JsonIgnore] public bool DesignerAllowed => _DesignerAllowed != "0";

            [JsonIgnore] public bool LocalRobotsAllowed => _LocalRobotsAllowed != "0";

            [JsonIgnore] public bool CreateAttendedJob => _CreateAttendedJob == "1";

            [JsonIgnore] public bool DenyCodeExecution => _DenyCodeExecution != "0";

            [JsonIgnore] public bool ForceLog => _ForceLog != "0";

            [JsonIgnore] public int ForceLogLevel => ClassSystem.ToInt32(_ForceLogLevel);
        }

        /// <summary>
        /// Connection state of this client. It is set through CurrentStatus, which raises the
        /// Status event on each change.
        /// </summary>
        public enum StatusOrkest
        {
            None,
            Connect,
            Connecting,
            Error,
            WrongRobotID
        }

        /// <summary>
        /// Ends both thread loops when set. Stop sets it and then waits for the reconnect thread to
        /// finish.
        /// </summary>
        public bool StopOrkest;
        /// <summary>
        /// Stops only the work thread, so heartbeats continue but no new job is consumed.
        /// </summary>
        public bool StopConsumeNextJob;
        /// <summary>
        /// Written by the reconnect thread from each successful heartbeat and cleared by the work
        /// thread after every consume attempt, in its finally block. The work thread therefore
        /// waits for the next heartbeat before it retries.
        /// </summary>
        public bool HasNewJob;
        public bool IsDisabled;
        /// <summary>
        /// Optional client certificate attached to every request. It stays null when no file is
        /// configured or loading fails.
        /// </summary>
        public System.Security.Cryptography.X509Certificates.X509Certificate2 ClientCertificate;
        private Thread ThreadOrkestWork;
        private Thread ThreadOrkestReconnect;
        /// <summary>
        /// Milliseconds until the next heartbeat. The reconnect loop subtracts 100 per 100 ms
        /// sleep. Setting it to 0, as Connect does, makes the next iteration send at once.
        /// </summary>
        public int TimeReconnect;
        private long AddLogTicks;
        /// <summary>
        /// Tick count when a screenshot was last attached to a log entry; AddLog uses it to
        /// throttle uploads.
        /// </summary>
        private long AddLogScreenshotTicks;
        /// <summary>
        /// Minimum gap in milliseconds between attached screenshots. A value of 0 disables
        /// attachments.
        /// </summary>
        private long AddLogScreenshotTime;
        public bool InsteadLogOffDisconnect;
        public bool RestartComputerWorkFails;
        /// <summary>
        /// Set on the first Aborting heartbeat so the orchestrator log entry is written once while
        /// the abort request repeats.
        /// </summary>
        private bool FlagAborting;
        /// <summary>
        /// Same role as FlagAborting, for the soft Stopping request.
        /// </summary>
        private bool FlagStopping;
        public bool IsRemoteDebugging;
        /// <summary>
        /// Gate for the heartbeat. While it is false, the loop skips the request and clears
        /// IsFirstConnect so waiters stop blocking.
        /// </summary>
        public bool WorkOrkest = true;
        private HeartbeatErrorCodeEnum _HeartbeatError = HeartbeatErrorCodeEnum.WrongRobotGUID;
        private WorkJobTypeEnum _WorkJobType;
        private ConsumeJobErrorCodeEnum _ConsumeJobErrorCode = ConsumeJobErrorCodeEnum.NotNewWork;
        private RobotStatusesEnum _RobotStatus = RobotStatusesEnum.Unlicensed;
        private JobStatusesEnum _JobPrevStatuses = JobStatusesEnum.Stopped;

        /// <summary>
        /// Public backing field. Writing it directly bypasses the Status event and the log line in
        /// CurrentStatus.
        /// </summary>
        public ClassOrkest.StatusOrkest _CurrentStatus = StatusOrkest.None;
        private JobStatusesEnum _JobStatuses = JobStatusesEnum.Stopped;

        /// <summary>
        /// The consume* fields describe the job being run. ClearData empties them before each
        /// consume request. The heartbeat, JobStatusUpdate, AddLog and GetDefaultTask read them,
        /// and OnCreateAttendedJob can fill consumeJobGUID for an attended job.
        /// </summary>
        public string consumeJobGUID = "";
        public string consumeJobCreatedAt = "";
        public string consumeProcessVersionGUID = "";
        public string consumeProcessVersionName = "";
        public string consumeProcessVersionProcessFile = "";
        public string consumeProcessVersionCreatedAt = "";
        public string consumeProcessVersionMinRuntimeVersion = "";
        public string consumeProcessGUID = "";
        public string consumeProcessName = "";
        public string consumeTaskGUID = "";
        public string consumeTaskName = "";
        public string consumeTaskCreatedAt = "";
        public string consumeTaskParameters = "";

        public ConsumeJobErrorCodeEnum ConsumeJobErrorCode
        {
            get => _ConsumeJobErrorCode;
            set => _ConsumeJobErrorCode = value;
        }

        public HeartbeatErrorCodeEnum HeartbeatError
        {
            get => _HeartbeatError;
            set => _HeartbeatError = value;
        }

        public WorkJobTypeEnum WorkJobType
        {
            get => _WorkJobType;
            set => _WorkJobType = value;
        }

        public RobotStatusesEnum RobotStatus
        {
            get => _RobotStatus;
            // The old value is kept so the server is told only about real changes.
            // RobotStatusUpdate is a synchronous HTTP call on the caller's thread, so setting this
            // can block for up to Timeout seconds.
            set
            {
                RobotStatusesEnum a = _RobotStatus;
                _RobotStatus = value;
                if (a != _RobotStatus)
                {
                    App.cLog.WriteProcessLog($"Set robot status: last - {a}; new - {_RobotStatus}");
                    RobotStatusUpdate(_RobotStatus);
                }
            }
        }

        public JobStatusesEnum JobStatuses
        {
            get => _JobStatuses;
            // In background mode the status is published on every set, even when unchanged. The
            // server is updated only on a change and only when a job GUID is known.
            // JobStatusUpdate may then reset _JobStatuses to Stopped for terminal statuses.
            set
            {
                JobStatusesEnum psrobotStatus = _JobStatuses;
                _JobStatuses = value;
                if (ClassStartMode.IsModeBackground)
                {
                    MainHelpers.BackgroundRobotStatus.SetStatus(App.ThisPID, App.ThisSID, (int)_JobStatuses);
                }

                if (psrobotStatus == _JobStatuses) return;
                if ((consumeJobGUID ?? "").Trim().Length <= 0) return;
                App.cLog.WriteProcessLog($"Set job status ({consumeJobGUID}): last - {psrobotStatus}; new - {_JobStatuses}");
                JobStatusUpdate();
            }
        }

        public StatusOrkest CurrentStatus
        {
            get => _CurrentStatus;
            // The event is raised before the log line, and only when the value actually changes.
            set
            {
                StatusOrkest oldStatus = _CurrentStatus;
                _CurrentStatus = value;
                if (oldStatus != _CurrentStatus)
                {
                    this.Status?.Invoke(this, _CurrentStatus);
                    App.cLog.WriteProcessLog($"Orchestrator status: {_CurrentStatus}");
                }
            }
        }

        public event EventHandler<ClassOrkest.StatusOrkest> Status;

        public string OrchestratorV { get; set; } = "0";
        public string OrchestratorLogin { get; set; }

        /// <summary>
        /// Set in the finally block of OnCreateAttendedJob, so creating an attended job is
        /// attempted at most once, whether or not it succeeds.
        /// </summary>
        private bool IsFirstCreateAttendedJob { get; set; } = false;

        /// <summary>
        /// Milliseconds. Initialize reads the setting in seconds and multiplies it by 1000.
        /// </summary>
        public int WaitFirstTimeout = 3000;

        private string OrkestrServer { get; set; } = "";

        public string OrkestrRobotId = "";

        /// <summary>
        /// Hash of the process file. It comes from each heartbeat and from the consume response,
        /// and is the key for ClassVerProcCache lookups.
        /// </summary>
        private string VerProcHash = "";
        private string VerProcFile = "";
        /// <summary>
        /// The previous heartbeat body, kept so a response is written to the process log only when
        /// it differs from the last one.
        /// </summary>
        private string LastHeartbeat = "";

        private string AuthorizationBasic = "";
        /// <summary>
        /// Heartbeat interval in milliseconds. The loop subtracts one 100 ms step up front because
        /// the first sleep of the next wait already counts.
        /// </summary>
        private int TimeReconnectInit = 15000;

        /// <summary>
        /// True until the first heartbeat attempt ends. WaitFirstConnect blocks on it, and the
        /// first heartbeat reports Ready whatever RobotStatus holds.
        /// </summary>
        private bool IsFirstConnect { get; set; } = true;

        /// <summary>
        /// Extra key/value pairs serialized to JSON and sent with every orchestrator log entry.
        /// OnAddLogFields and OnRemoveLogFields edit it.
        /// </summary>
        public Hashtable AddLogFields = new Hashtable();

        /// <summary>
        /// Request timeout in seconds for every HTTP call. Initialize raises it to at least 300.
        /// </summary>
        public int Timeout = 300;

        /// <summary>
        /// Loads settings, normalizes the server address and starts the two worker threads. It
        /// returns early, with no threads, when the server or robot id is missing, or in background
        /// or generate-process mode.
        /// </summary>
        public void Initialize()
        {
            CurrentStatus = StatusOrkest.None;
            StopOrkest = false;
            StopConsumeNextJob = false;
            InsteadLogOffDisconnect = App.cSetting.GetBoolean("InsteadLogOffDisconnect", defaultValue: false);
            RestartComputerWorkFails = App.cSetting.GetBoolean("RestartComputerWorkFails", defaultValue: false);
            OrkestrServer = App.cSetting.GetString64("OrkestrServer", "");
            OrkestrRobotId = App.cSetting.GetString64("OrkestrRobotId", "");
            string certificateFile = App.cSetting.GetString64("CertificateFile", "");
            string certificatePassword = App.cSetting.Decrypt("CertificatePassword", "");
            // A certificate that fails to load is only logged, and requests go out without one.
            if (ClassSystem.IsNotEmpty(certificateFile))
            {
                try
                {
                    ClientCertificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificateFile, certificatePassword);
                }
                catch (Exception ex)
                {
                    App.cLog.WriteProcessLog(ex);
                }
            }
            Timeout = App.cSetting.GetInt32("OrkestrTimeout", defaultValue: 300);
            // Example: a stored 120 becomes 300 and is written back, so later reads, including
            // WaitFirstConnect, see 300.
            if (Timeout < 300)
            {
                Timeout = 300;
                App.cSetting.SetInt32("OrkestrTimeout", 300);
                App.cSetting.SaveRobotSetting();
            }
            WaitFirstTimeout = App.cSetting.GetInt32("WaitFirstTimeout", defaultValue: 3);
            // Example: a stored 0 becomes 3, and the next line turns it into 3000 ms.
            if (WaitFirstTimeout < 1) WaitFirstTimeout = 3;
            WaitFirstTimeout *= 1000;
            // Seconds to milliseconds: the default 10 gives 10000.
            AddLogScreenshotTime = App.cSetting.GetInt32("AddLogScreenshotTime", defaultValue: 10) * 1000L;
            if (this.OrkestrServer.Length > 0)
            {
                // Trailing slashes are removed so the "/api/..." paths join without a double
                // slash. A value that already starts with "http" covers both http and https and
                // keeps its scheme.
                this.OrkestrServer = this.OrkestrServer.TrimEnd('/');
                if (!this.OrkestrServer.StartsWith("http"))
                {
                    this.OrkestrServer = this.OrkestrServer.Insert(0, "https://");
                }
            }
            if (this.OrkestrRobotId.Length > 0)
            {
                // add Basic Auth
                this.AuthorizationBasic = "Basic " + ClassSystem.ToBase64(this.OrkestrRobotId);
            }
            // Both the server and the id are required; without them no heartbeat or job polling
            // thread is started.
            if (this.OrkestrServer.Length == 0 || this.OrkestrRobotId.Length == 0)
            {
                this.WorkOrkest = false;
                App.cLog.WriteProcessLog("Orchestrator Server and RobotId is empty");
                return;
            }

            if (ClassStartMode.IsModeBackground)
            {
                AddLogFields.Add("Name", ClassStartMode.BackgroundName);
            }

            // Background and generate-process instances only send logs; they neither heartbeat nor
            // consume jobs.
            if (ClassStartMode.IsModeBackground || ClassStartMode.IsModeGenerateProcess)
            {
                this.WorkOrkest = false;
                App.cLog.WriteProcessLog("Orchestrator heartbeat disabled: Robot is Background or RdpClient or GenerateProcess");
                return;
            }
            this.TimeReconnect = 0;
            // Both threads are background threads, so they do not keep the process alive on exit.
            this.ThreadOrkestWork = new Thread(this.ThreadOrkestWorkProcessed);
            this.ThreadOrkestWork.IsBackground = true;
            this.ThreadOrkestWork.Start();
            this.ThreadOrkestReconnect = new Thread(this.ThreadOrkestReconnectProcessed);
            this.ThreadOrkestReconnect.IsBackground = true;
            this.ThreadOrkestReconnect.Start();
        }

        /// <summary>
        /// Work loop. Once a second it checks whether a job may be taken. If so, it requests the
        /// job, parses it, prepares a local .robot file and starts it through
        /// App.cScript.RunOrkestr. Every `continue` inside the try still runs the finally block
        /// that clears HasNewJob.
        /// </summary>
        private void ThreadOrkestWorkProcessed()
        {   // интервал выполнения задач
            while (this.StopOrkest == false)
            {
                Thread.Sleep(1000);
                if (this.StopConsumeNextJob == true)
                {
                    App.cLog.WriteProcessLog("Orchestrator is StopConsumeNextJob => thread break");
                    break;
                }
                // Проверка естьли задача
                if (this.CurrentStatus != StatusOrkest.Connect || this.HasNewJob == false || this.IsDisabled || ClassStartMode.IsModeBackground || this.JobStatuses != JobStatusesEnum.Stopped)
                {
                    continue;
                }
                this.ClearData();
                // Looks up a cached file for the hash from the last heartbeat. If one exists,
                // SkipDownload asks the server to omit the Base64 body.
                VerProcFile = ClassVerProcCache.GetVerProcFile(VerProcHash);
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {
                    try
                    {
                        req.ConnectTimeout = Timeout * 1000;
                        req.ReadWriteTimeout = Timeout * 1000;
                        req.ClientCertificate = ClientCertificate;
                        req.Authorization = AuthorizationBasic;
                        req.AddParam("RobotGUID", OrkestrRobotId);
                        req.AddParam("Status", (int)RobotStatus);
                        if (VerProcFile.Length > 0)
                        {
                            req.AddParam("SkipDownload", 1);
                        }
                        string responseFromServer = req.Post($"{OrkestrServer}/api/robot/consumeNextJob").ToString();
                        if (MainHelpers.Paths.IsLorrotixTest)
                        {
                            App.cLog.WriteProcessLog(responseFromServer);
                        }

                        dynamic jsonroot = JsonConvert.DeserializeObject(responseFromServer);
                        // The code arrives as a string and is parsed by enum name or number. An
                        // unknown value throws, and the outer catch logs it.
                        ConsumeJobErrorCodeEnum consumeJobErrorCode = (ConsumeJobErrorCodeEnum)Enum.Parse(typeof(ConsumeJobErrorCodeEnum), jsonroot.ConsumeJobErrorCode.ToString());
                        // ConsumeJobErrorCode Ошибка когда нет новой работы
                        if (consumeJobErrorCode != ConsumeJobErrorCodeEnum.NotError)
                        {
                            // An unattended robot with nothing running ends its session on any
                            // consume error. Other modes just wait for the next heartbeat to raise
                            // HasNewJob again.
                            if (ClassStartMode.IsModeUnattended && this._JobStatuses == JobStatusesEnum.Stopped)
                            {
                                RobotStatus = RobotStatusesEnum.Disconnect;
                                App.cLog.WriteProcessLog($"ConsumeJobErrorCode = {jsonroot.ConsumeJobErrorCode}");
                                App.cLog.WriteProcessLog("Robot Logout");
                                NeedLogout();    // Выход из сессии Unattended Robot
                                break;
                            }
                            continue;
                        }
                        // A failure in the Job or ProcessVersion parts blocks the run. A failure
                        // in the optional Task part is only logged.
                        bool _isException = false;
                        try
                        {
                            dynamic job = JsonConvert.DeserializeObject(jsonroot.Job.ToString());
                            consumeJobGUID = job.GUID.ToString();
                            consumeJobCreatedAt = job.CreatedAt.ToString();
                        }
                        catch (Exception ex)
                        {
                            App.cLog.WriteProcessLog(ex);
                            _isException = true;
                        }
                        try
                        {
                            dynamic processVersion = JsonConvert.DeserializeObject(jsonroot.ProcessVersion.ToString());
                            // Interpolation turns a missing or null JSON value into an empty
                            // string rather than throwing.
                            consumeProcessVersionGUID = $"{processVersion.GUID}";
                            consumeProcessVersionName = $"{processVersion.Name}";
                            consumeProcessVersionProcessFile = $"{processVersion.ProcessFile}";
                            consumeProcessVersionCreatedAt = $"{processVersion.CreatedAt}";
                            consumeProcessVersionMinRuntimeVersion = $"{processVersion.MinRuntimeVersion}";
                            string processFileHash = $"{processVersion.ProcessFileHash}";
                            // A hash in the response replaces the one from the heartbeat. If it is
                            // neither cached nor accompanied by a Base64 body there is nothing to
                            // run, and the attempt is skipped.
                            if (processFileHash.Length > 0)
                            {
                                VerProcHash = processFileHash;
                                VerProcFile = ClassVerProcCache.GetVerProcFile(VerProcHash);
                                if (VerProcFile.Length == 0 && consumeProcessVersionProcessFile.Length == 0)
                                {
                                    continue;
                                }
                            }
                            try
                            {
                                consumeProcessName = $"{processVersion.ProcessName}";
                                consumeProcessGUID = $"{processVersion.ProcessGUID}";
                            }
                            catch
                            { }
                            // Старая версия
                            if (ClassSystem.IsEmpty(consumeProcessName))
                            {
                                try
                                {
                                    string processId = $"{processVersion.ProcessId}";
                                    GetProcessName(consumeProcessVersionGUID, processId);
                                }
                                catch
                                { }
                            }
                        }
                        catch (Exception ex)
                        {
                            App.cLog.WriteProcessLog(ex);
                            _isException = true;
                        }
                        try
                        {
                            if (jsonroot.Task != null)
                            {
                                dynamic jtask = JsonConvert.DeserializeObject(jsonroot.Task.ToString());
                                consumeTaskGUID = jtask.GUID.ToString();
                                consumeTaskName = jtask.Name.ToString();
                                consumeTaskCreatedAt = jtask.CreatedAt.ToString();
                                consumeTaskParameters = jtask.Parameters.ToString();
                            }
                        }
                        catch (Exception ex)
                        {
                            App.cLog.WriteProcessLog(ex);
                        }
                        // CheckVersion can fail the job and end the session when the runtime is
                        // too old.
                        if (!_isException && CheckVersion(consumeProcessVersionMinRuntimeVersion))
                        {
                            string tempScriptPath = ClassPath.GetTempFile(MainHelpers.Paths.PathTempData, ".robot");
                            // A cached file is copied to a fresh temp path. Otherwise the Base64
                            // body is decoded, written out and registered in the cache under the
                            // current hash.
                            if (VerProcFile.Length > 0)
                            {
                                File.Copy(VerProcFile, tempScriptPath, overwrite: true);
                                App.cLog.WriteProcessLog("Use hash file: " + VerProcHash + " => " + VerProcFile);
                            }
                            else if (consumeProcessVersionProcessFile.Length > 0)
                            {   // Получен файл процесса
                                byte[] data = Convert.FromBase64String(consumeProcessVersionProcessFile);
                                File.WriteAllBytes(tempScriptPath, data);
                                ClassVerProcCache.SetVerProcFile(VerProcHash, tempScriptPath);
                            }
                            App.cLog.WriteProcessLog($"Process: {consumeProcessName} ({consumeProcessGUID}) => Version: {consumeProcessVersionName} ({consumeProcessVersionGUID})");
                            App.cScript.RunOrkestr(tempScriptPath);
                        }
                    }
                    catch (Exception ex)
                    { // Ошибка запуска
                        App.cLog.WriteProcessLog(ex);
                    }
                    finally
                    {
                        // Runs on success, on failure and on every `continue`, so each consume
                        // attempt uses up one heartbeat's HasNewJob.
                        HasNewJob = false;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves consumeProcessName and consumeProcessGUID in up to two steps: first the process
        /// id from the version record when processId is empty, then a scan of the full process list
        /// for a matching id. Every error is swallowed and leaves both fields empty.
        /// </summary>
        private void GetProcessName(string versionGUID, string processId)
        {
            try
            {
                consumeProcessName = "";
                consumeProcessGUID = "";
                if (ClassSystem.IsEmpty(processId))
                {
                    // Версия процесса старая, до перехода на processGUID
                    string json;
                    using (Rest.HttpRequest req = new Rest.HttpRequest())
                    {
                        req.ConnectTimeout = Timeout * 1000;
                        req.ReadWriteTimeout = Timeout * 1000;
                        req.ClientCertificate = ClientCertificate;
                        req.Authorization = AuthorizationBasic;
                        json = req.Get($"{OrkestrServer}/api/processVersion/read/{versionGUID}").ToString();
                    }
                    dynamic version = JsonConvert.DeserializeObject(json);
                    processId = $"{version.process_id}";
                }
                if (ClassSystem.IsNotEmpty(processId))
                {
                    string json;
                    using (Rest.HttpRequest req = new Rest.HttpRequest())
                    {
                        req.ConnectTimeout = Timeout * 1000;
                        req.ReadWriteTimeout = Timeout * 1000;
                        req.ClientCertificate = ClientCertificate;
                        req.Authorization = AuthorizationBasic;
                        json = req.Get($"{OrkestrServer}/api/process/read").ToString();
                    }
                    ProcessItem[] data = JsonConvert.DeserializeObject<ProcessItem[]>(json);
                    // The first item whose id matches wins. With no match, both fields stay empty.
                    foreach (var item in data)
                    {
                        if (item.id == processId)
                        {
                            consumeProcessName = item.Name;
                            consumeProcessGUID = item.GUID;
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Compares the entry assembly's file version with the job's minimum. Example: runtime
        /// 1.2.0 against a required 1.3 compares lower, so the job fails and the session ends. An
        /// empty or unparsable version throws inside the try and returns true, so the job is
        /// allowed.
        /// </summary>
        private bool CheckVersion(string version)
        {
            try
            {
                string v = GetRuntimeV();
                var robotsVersion = new Version(v);
                var requiredVersion = new Version(version);
                if (robotsVersion.CompareTo(requiredVersion) < 0)
                {
                    // Failed is set before logout so JobStatusUpdate records it as the previous
                    // status that NeedLogout checks.
                    JobStatuses = JobStatusesEnum.Failed;
                    RobotStatus = RobotStatusesEnum.Disconnect;
                    string message = $"It is impossible to start the job due to a version mismatch. The current version is {v}. Required version {version}. Robot update required";
                    App.cLog.WriteProcessLog(message);
                    App.cLog.WriteProcessLog("Robot Logout");
                    AddLog(message, "Critical", false);
                    NeedLogout();    // Выход из сессии
                    return false;
                }
                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Empties the per-job fields before a new consume request. VerProcHash is left alone
        /// because it comes from the heartbeat.
        /// </summary>
        private void ClearData()
        {
            VerProcFile = "";
            consumeJobGUID = "";
            consumeJobCreatedAt = "";
            consumeProcessVersionGUID = "";
            consumeProcessVersionName = "";
            consumeProcessName = "";
            consumeProcessGUID = "";
            consumeProcessVersionProcessFile = "";
            consumeProcessVersionCreatedAt = "";
            consumeTaskGUID = "";
            consumeTaskName = "";
            consumeTaskCreatedAt = "";
            consumeTaskParameters = "";
        }

        /// <summary>
        /// Heartbeat loop. Every TimeReconnectInit milliseconds it posts the robot's state, applies
        /// the server's answer and decides whether to end the session. A `return` ends the thread;
        /// the finally block then clears ThreadOrkestReconnect so a waiting Stop can proceed.
        /// </summary>
        private void ThreadOrkestReconnectProcessed()
        {
            try
            {
                int _LogoutUnattendedNotJob = App.cSetting.GetInt32("LogoutUnattendedNotJob", defaultValue: 90);
                // Example: a stored 0 or a negative value falls back to 90 seconds of idleness
                // before an unattended session is ended.
                if (_LogoutUnattendedNotJob <= 0) _LogoutUnattendedNotJob = 90;
                if (ClassStartMode.IsModeUnattended)
                {
                    App.cLog.WriteProcessLog($"Log off from the Unattended robot session if there is no new work for {_LogoutUnattendedNotJob} seconds");
                }
                // Start of the idle window. It moves forward whenever a job is flagged or running,
                // or the robot is disabled.
                DateTime _DateLastJob = DateTime.Now;
                int _CountNoFreeLicense = 0;
                int _CountAborting = 0;
                int _CountIteration = 0;
                while (!this.StopOrkest)
                {
                    Thread.Sleep(100);
                    // Countdown in 100 ms steps. The default 15000 gives about 150 sleeps, plus
                    // the time the request takes.
                    if (this.TimeReconnect > 0)
                    {
                        this.TimeReconnect -= 100;
                        continue;
                    }
                    if (this.WorkOrkest == false)
                    {
                        this.IsFirstConnect = false;
                        this.TimeReconnect = this.TimeReconnectInit;
                        this.TimeReconnect -= 100;
                        continue;
                    }
                    if (this.CurrentStatus != StatusOrkest.Connect)
                    {
                        // After an error or at start the state passes through Connecting. The
                        // first successful response then moves it to Connect at the end of the
                        // try.
                        this.CurrentStatus = StatusOrkest.Connecting;
                    }
                    try
                    {
                        // Проверка лицензии
                        if (RobotStatus == RobotStatusesEnum.Unlicensed)
                        {
                            // An unlicensed robot is re-checked on each heartbeat and becomes
                            // Ready as soon as registration succeeds.
                            RobotStatus = ClassRegister.IsRegistered ? RobotStatusesEnum.Ready : RobotStatusesEnum.Unlicensed;
                        }
                        // Cleared here and set again below from the response, so after a
                        // successful heartbeat it equals the server's HasNewJob flag.
                        this.HasNewJob = false;
                        _CountIteration++;
                        // The counter reaches 6 before the message is written and reset, so the
                        // line appears on every sixth heartbeat.
                        if (_CountIteration > 5)
                        {
                            App.cLog.WriteProcessLog("Orchestrator heartbeat 5 count time");
                            _CountIteration = 0;
                        }
                        using (Rest.HttpRequest req = new Rest.HttpRequest())
                        {
                            req.ConnectTimeout = Timeout * 1000;
                            req.ReadWriteTimeout = Timeout * 1000;
                            req.ClientCertificate = ClientCertificate;
                            req.Authorization = AuthorizationBasic;
                            req.AddParam("RobotGUID", OrkestrRobotId);
                            req.AddParam("Machine", Environment.MachineName);
                            req.AddParam("IP", ClassSystem.GetIP());
                            req.AddParam("MAC", ClassSystem.GetMAC());
                            req.AddParam("Timezone", ClassSystem.GetTimezone());
                            // The very first heartbeat always reports Ready. Later ones send the
                            // current RobotStatus.
                            req.AddParam("Status", (int)(this.IsFirstConnect ? RobotStatusesEnum.Ready : this.RobotStatus));
                            req.AddParam("JobGUID", consumeJobGUID);
                            req.AddParam("LicenseString", this.GetLicenseString());
                            req.AddParam("LicenseExpiration", this.GetLicenseExpiration());
                            req.AddParam("JobName", consumeProcessVersionName);
                            req.AddParam("JobType", (int)this.WorkJobType);
                            req.AddParam("OrchestratorIP", this.GetOrchestratorIP());
                            req.AddParam("CInfo", this.GetCInfo());
                            req.AddParam("RuntimeV", this.GetRuntimeV());
                            req.AddParam("LocalRobotName", ClassStartMode.NameFileScript);
                            string responseFromServer = req.Post($"{OrkestrServer}/api/robot/heartbeat").ToString();
                            if (responseFromServer != LastHeartbeat)
                            {
                                LastHeartbeat = responseFromServer;
                                App.cLog.WriteProcessLog(responseFromServer);
                            }
                            HeartbeatData hdata = JsonConvert.DeserializeObject<HeartbeatData>(responseFromServer);
                            // Освободить Unattended
                            if (hdata.NoFreeLicense && ClassStartMode.IsModeUnattended && this._JobStatuses == JobStatusesEnum.Stopped)
                            {   // Нет свободных лицензий
                                _CountNoFreeLicense++;
                                App.cLog.WriteProcessLog($"CountNoFreeLicense: {_CountNoFreeLicense}");
                                if (_CountNoFreeLicense > 3)
                                {
                                    RobotStatus = RobotStatusesEnum.Disconnect;
                                    App.cLog.WriteProcessLog("Set NoFreeLicense");
                                    App.cLog.WriteProcessLog("Robot Logout");
                                    NeedLogout();    // Выход из сессии Unattended Robot
                                    return;
                                }
                            }
                            if (!hdata.NoFreeLicense)
                            {
                                _CountNoFreeLicense = 0;
                            }

                            // The orchestrator version and login are taken from the first response
                            // that provides them and are not overwritten later.
                            if (OrchestratorV == "0")
                            {
                                OrchestratorV = hdata.OrchestratorV;
                            }

                            if (ClassSystem.IsEmpty(OrchestratorLogin))
                            {
                                OrchestratorLogin = hdata.OrchestratorLogin;
                            }

                            this.IsDisabled = hdata.IsDisabled;
                            if (this.IsDisabled)
                            {
                                // A disabled robot keeps resetting its idle window, so it is not
                                // logged out for having no work.
                                _DateLastJob = DateTime.Now;
                            }

                            ClassRegister.AllowAttendedJobs = hdata.AllowAttendedJobs;
                            ClassRegister.DesignerAllowed = hdata.DesignerAllowed;
                            ClassRegister.LocalRobotsAllowed = hdata.LocalRobotsAllowed;
                            ClassRegister.CreateAttendedJob = hdata.CreateAttendedJob;
                            ClassRegister.DenyCodeExecution = hdata.DenyCodeExecution;
                            ClassRegister.ForceLog = hdata.ForceLog;
                            ClassRegister.ForceLogLevel = hdata.ForceLogLevel;
                            // Overwritten by every heartbeat, including with an empty string,
                            // which the work thread's cache lookup then uses.
                            this.VerProcHash = hdata.ProcessFileHash;

                            // Remote debugging starts the assistant once per session. Once it is
                            // running, any later heartbeat without the RemoteDebugging code ends
                            // the session.
                            if (hdata.HeartbeatErrorCode == HeartbeatErrorCodeEnum.RemoteDebugging && ClassStartMode.IsModeUnattended)
                            { // Старт удаленной отладки
                                if (this.IsRemoteDebugging == false)
                                {
                                    App.cLog.WriteProcessLog("Remote debugging start. Server: " + hdata.RemoteDebuggingServer);
                                    StartRemoteDebugging(hdata.RemoteDebuggingServer ?? "");
                                    this.IsRemoteDebugging = true;
                                }
                            }
                            else
                            if (this.IsRemoteDebugging)
                            { // Закрытие сессии удаленной отладки
                                RobotStatus = RobotStatusesEnum.Disconnect;
                                App.cLog.WriteProcessLog("Remote debugging stop");
                                NeedLogout();    // Закрытие сессии удаленной отладки
                                return;
                            }

                            // The abort counter counts only consecutive Aborting answers.
                            if (hdata.HeartbeatErrorCode != HeartbeatErrorCodeEnum.Aborting)
                            {
                                _CountAborting = 0;
                            }
                            // HeartbeatErrorCode Ошибка в серийнике
                            if (hdata.HeartbeatErrorCode == HeartbeatErrorCodeEnum.WrongRobotGUID)
                            {
                                // A wrong id stops further heartbeats. The status stays
                                // WrongRobotID because the check near the end of the try only
                                // promotes Connecting.
                                this.CurrentStatus = StatusOrkest.WrongRobotID;
                                this.WorkOrkest = false;
                            }
                            else if (hdata.HeartbeatErrorCode == HeartbeatErrorCodeEnum.Aborting)
                            { // Принят запрос на прерывание выполнения
                                if (!this.FlagAborting)
                                {
                                    AddLog("Aborted execution by request from orchestrator", "Info", true);
                                    this.FlagAborting = true;
                                }
                                // Прервать выполнение работы
                                FullStop();
                                _CountAborting++;
                                if (_CountAborting > 3)
                                {
                                    JobStatuses = JobStatusesEnum.Aborted;
                                    RobotStatus = RobotStatusesEnum.Disconnect;
                                    App.cLog.WriteProcessLog("Aborting received 3 count");
                                    App.cLog.WriteProcessLog("Robot Logout");
                                    // Выполнить Logout после Aborting
                                    NeedLogout();    // Выход из сессии Unattended Robot
                                    return;
                                }
                            }
                            else if (hdata.HeartbeatErrorCode == HeartbeatErrorCodeEnum.Stopping)
                            { // Принят запрос на остановку
                                if (!this.FlagStopping)
                                {
                                    AddLog("Stopped by soft request from orchestrator", "Info", true);
                                    this.FlagStopping = true;
                                }
                                // Soft stop: the status changes to Stopping, which IsNeedStop
                                // reports to the running script.
                                JobStatuses = JobStatusesEnum.Stopping;
                            }
                            // Updating License
                            if (!string.IsNullOrEmpty(hdata.LicenseString) && !string.IsNullOrEmpty(hdata.ResponseCode))
                            {
                                ClassRegister.WriteOfflineActivate(hdata.LicenseString, hdata.ResponseCode);
                            }
                            // HasNewJob
                            if (this.HasNewJob == false)
                            {
                                this.HasNewJob = hdata.HasNewJob;
                            }
                            if (this.HasNewJob)
                            {
                                _DateLastJob = DateTime.Now;
                            }
                            // Освободить Unattended Если нет задания в течении x секунд
                            if (this.HasNewJob == false && ClassStartMode.IsModeUnattended && this.IsRemoteDebugging == false)
                            {   // Robot Unattended, а задачи не будет более x сек
                                if (this._JobStatuses == JobStatusesEnum.Stopped)
                                {
                                    if ((DateTime.Now - _DateLastJob).TotalSeconds >= _LogoutUnattendedNotJob)
                                    { // Выход из сессии
                                        RobotStatus = RobotStatusesEnum.Disconnect;
                                        App.cLog.WriteProcessLog($"NoJob out time {_LogoutUnattendedNotJob} sec");
                                        App.cLog.WriteProcessLog("Robot Logout");
                                        NeedLogout();    // Выход из сессии Unattended Robot
                                        return;
                                    }
                                }
                                else
                                {
                                    _DateLastJob = DateTime.Now;
                                }
                            }

                        }
                        // First success after Connecting: the robot becomes Connect and Ready and
                        // tries once to create an attended job.
                        if (this.CurrentStatus == StatusOrkest.Connecting)
                        {
                            this.CurrentStatus = StatusOrkest.Connect;
                            RobotStatus = RobotStatusesEnum.Ready;
                            this.OnCreateAttendedJob();
                        }
                    }
                    catch (Exception ex)
                    { // Ошибка подключения
                        App.cLog.WriteProcessLog(ex.Message);
                        this.CurrentStatus = StatusOrkest.Error;
                        RobotStatus = RobotStatusesEnum.Disconnect;
                    }
                    // Reached after both success and failure, so waiters in WaitFirstConnect are
                    // released after the first attempt whatever its outcome.
                    this.IsFirstConnect = false;
                    this.TimeReconnect = this.TimeReconnectInit;
                    this.TimeReconnect -= 100;
                }
            }
            finally
            {
                this.ThreadOrkestReconnect = null;
            }
        }

        /// <summary>
        /// Launches the assistant executable through the shell with the debug server address, or
        /// "default" when none is given. A launch error is only logged.
        /// </summary>
        private void StartRemoteDebugging(string remotedebugserver)
        {
            try
            {
                string psremotedebugserver = "default";
                if (ClassSystem.IsNotEmpty(remotedebugserver))
                {
                    psremotedebugserver = remotedebugserver;
                }
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    UseShellExecute = true,
                    FileName = MainHelpers.Paths.FileAssistant,
                    ArgumentList = { "-remotedebugserver", psremotedebugserver }
                });
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
            }
        }

        private string _RuntimeV;
        /// <summary>
        /// Caches the entry assembly's file version on first use. The cached value is reused even
        /// when it is empty.
        /// </summary>
        private string GetRuntimeV()
        {
            if (_RuntimeV != null)
            {
                return _RuntimeV ?? "";
            }
            _RuntimeV = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version ?? "";
            return _RuntimeV;
        }

        private string _OrchestratorIP;
        /// <summary>
        /// Resolves the orchestrator host through DNS and reports its first address. A successful
        /// result is cached. A failure leaves the cache null, so the next heartbeat tries again,
        /// and an empty string is sent.
        /// </summary>
        private string GetOrchestratorIP()
        {
            if (_OrchestratorIP != null)
            {
                return _OrchestratorIP ?? "";
            }
            try
            {
                Uri uri = new Uri(OrkestrServer);
                IPHostEntry ipHost = Dns.GetHostEntry(uri.Host);
                if (ipHost != null && ipHost.AddressList.Length != 0)
                {
                    _OrchestratorIP = ipHost.AddressList[0].ToString();
                }
            }
            catch { }
            return _OrchestratorIP ?? "";
        }
        /// <summary>
        /// Returns the global computer info string, or empty. The logging branch runs only on the
        /// first heartbeat in test mode.
        /// </summary>
        private string GetCInfo()
        {
            string _cinfo = MainHelpers.ClassGlobal.ComputerInfo ?? "";
            if (this.IsFirstConnect && MainHelpers.Paths.IsLorrotixTest)
            {
                if (ClassSystem.IsEmpty(_cinfo))
                {
                    App.cLog.WriteProcessLog("CInfo is empty");
                }
                else
                {
                    App.cLog.WriteProcessLog("CInfo: " + _cinfo);
                }
            }
            return _cinfo;
        }

        /// <summary>
        /// Sends the job's status to the server. It is skipped when not connected, for a type-0 job
        /// when attended job creation is off, without a job GUID, and for Pending. The finally
        /// block runs even after these early returns, so a terminal status is always recorded and
        /// reset.
        /// </summary>
        private void JobStatusUpdate()
        {
            try
            {
                if (this.CurrentStatus != StatusOrkest.Connect) return;
                // Type 0 is the enum's default value. Such jobs are reported only when the server
                // allows attended jobs.
                if ((int)WorkJobType == 0 && !ClassRegister.CreateAttendedJob)
                {
                    return;
                }
                if (consumeJobGUID.Length == 0) return;
                if (_JobStatuses == JobStatusesEnum.Pending)
                {
                    // Не отправлять Pending, так как он не создает строку job на сервере
                    return;
                }
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {
                    req.ConnectTimeout = Timeout * 1000;
                    req.ReadWriteTimeout = Timeout * 1000;
                    req.ClientCertificate = ClientCertificate;
                    req.Authorization = AuthorizationBasic;
                    req.AddParam("guid", consumeJobGUID);
                    req.AddParam("status", (int)_JobStatuses);
                    req.Put($"{OrkestrServer}/api/job/update").None();
                    App.cLog.WriteProcessLog($"Job ({consumeJobGUID}) status updated: {this._JobStatuses}");
                }
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog(ex);
            }
            finally
            {
                // Success, Failed, Aborted and Stopped end a job. The type returns to Local, the
                // final status is kept for NeedLogout's restart check, and the status goes back to
                // Stopped so the work thread can take the next job.
                if (_JobStatuses == JobStatusesEnum.Success || _JobStatuses == JobStatusesEnum.Failed || _JobStatuses == JobStatusesEnum.Aborted || _JobStatuses == JobStatusesEnum.Stopped)
                {
                    _WorkJobType = WorkJobTypeEnum.Local;
                    _JobPrevStatuses = _JobStatuses;
                    _JobStatuses = JobStatusesEnum.Stopped;
                }
            }
        }

        /// <summary>
        /// Sends one log entry to the orchestrator and mirrors it to the local logger.
        /// Non-background callers first wait for the first heartbeat and get an error result when
        /// not connected. On success the result carries the screenshot path, or an empty string.
        /// </summary>
        internal MainHelpers.PSResult AddLog(string message, string level, bool createScreenshot)
        {
            try
            {
                if (ClassStartMode.IsModeBackground == false)
                {
                    this.WaitFirstConnect();
                    if (this.CurrentStatus != StatusOrkest.Connect)
                    {
                        return MainHelpers.PSResult.Error($"There is no connection to the Orchestrator. CurrentStatus: {this.CurrentStatus}");
                    }
                }
                // Masking the sign bit keeps tick values non-negative for the interval comparison
                // below.
                int curTicks = Environment.TickCount & int.MaxValue;
                string file = null;
                if (createScreenshot)
                {
                    // A screenshot is saved on every request with createScreenshot set. It is
                    // uploaded only when the throttle below allows, but the path is returned
                    // either way.
                    file = ClassSystem.SaveDesktop();
                }
                string addLogFields = "";
                if (this.AddLogFields.Count > 0)
                {
                    addLogFields = ClassSystem.HashtableDictionary2Json(this.AddLogFields);
                }
                // Critical and Error both go to the local error log. Unrecognized levels are not
                // logged locally but are still sent to the server.
                if (level == "Info")
                {
                    App.cNLog.AddLogInfo(message);
                }
                else if (level == "Critical")
                {
                    App.cNLog.AddLogError(message);
                }
                else if (level == "Error")
                {
                    App.cNLog.AddLogError(message);
                }
                else if (level == "Warning")
                {
                    App.cNLog.AddLogWarning(message);
                }
                else if (level == "Debug")
                {
                    App.cNLog.AddLogDebug(message);
                }
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {
                    req.ConnectTimeout = Timeout * 1000;
                    req.ReadWriteTimeout = Timeout * 1000;
                    req.ClientCertificate = ClientCertificate;
                    req.Authorization = AuthorizationBasic;
                    req.AddField("robot_guid", OrkestrRobotId);
                    req.AddField("process_version_guid", consumeProcessVersionGUID);
                    req.AddField("job_guid", consumeJobGUID);
                    req.AddField("level", level);
                    req.AddField("message", message);
                    if (!string.IsNullOrEmpty(addLogFields))
                    {
                        req.AddField("fields", addLogFields);
                    }
                    // Example with AddLogScreenshotTime 10000: last upload at tick 5000, now
                    // 12000, gives a gap of 7000, so no file is attached; at tick 16000 the gap is
                    // 11000 and it is attached.
                    if (!string.IsNullOrEmpty(file) && AddLogScreenshotTime > 0 && curTicks - AddLogScreenshotTicks > AddLogScreenshotTime)
                    {
                        AddLogScreenshotTicks = Environment.TickCount & int.MaxValue;
                        req.AddField("file", ClassSystem.ToBase64File(file));
                    }
                    string responseFromServer = req.Post($"{OrkestrServer}/api/log/create").ToString();
                    AddLogTicks = Environment.TickCount & int.MaxValue;
                    return MainHelpers.PSResult.Success(file ?? "");
                }
            }
            catch (Exception ex)
            {
                if (MainHelpers.Paths.IsLorrotixTest)
                {
                    App.cLog.WriteProcessLog("Send log orchestrator: " + ex.Message);
                }
                return MainHelpers.PSResult.Error(ex);
            }
        }

        /// <summary>
        /// Builds the task for the running job. It returns null unless the robot is connected, the
        /// job is Orchestrated and both a job GUID and a task GUID are present. Errors, including
        /// from TaskItem.Initialize, also yield null.
        /// </summary>
        internal MainHelpers.ClassOrchestrator.TaskItem GetDefaultTask()
        {
            MainHelpers.ClassOrchestrator.TaskItem taskItem = null;
            try
            {
                if (this.CurrentStatus != ClassOrkest.StatusOrkest.Connect)
                {
                    return taskItem;
                }
                if (this.WorkJobType != WorkJobTypeEnum.Orchestrated)
                {   // Работает только для Orchestrator - Stop task
                    return taskItem;
                }
                if (consumeJobGUID.Length == 0)
                {
                    return taskItem;
                }
                if (consumeTaskGUID.Length == 0)
                {
                    return taskItem;
                }
                taskItem = new MainHelpers.ClassOrchestrator.TaskItem();
                taskItem.guid = consumeTaskGUID;
                taskItem.name = consumeTaskName;
                taskItem.jsonparameters = consumeTaskParameters;
                taskItem.Initialize();
            }
            catch
            { }
            return taskItem;
        }

        /// <summary>
        /// True while the heartbeat's soft Stopping request is in effect; the running script polls
        /// this.
        /// </summary>
        internal bool IsNeedStop()
        {
            try
            {
                return this.JobStatuses == JobStatusesEnum.Stopping;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Raises the flag that the script runner reads to abort the current script.
        /// </summary>
        private void FullStop()
        {
            App.cScript.ThreadScriptAbort = true;
        }

        /// <summary>
        /// Expiry as a Unix timestamp string, or "0" when the conversion fails.
        /// </summary>
        private string GetLicenseExpiration()
        {
            try
            {
                long unixTimestamp = ClassSystem.ToUnixTimestamp(ClassRegister.Expiring);
                return unixTimestamp.ToString();
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Sends only the first 16 characters of the serial key. Example: a 10-character key makes
        /// Substring throw, and an empty string is sent.
        /// </summary>
        private string GetLicenseString()
        {
            if (ClassGlobal.SerialKey == null || ClassGlobal.SerialKey.Length == 0) return "";
            try
            {
                return ClassGlobal.SerialKey.Substring(0, 16);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Toggles the connection. When heartbeats are active it turns them off and reports
        /// Disconnect. Otherwise it re-reads and normalizes the server and id and enables
        /// heartbeats with TimeReconnect 0, so the running reconnect loop sends one within about
        /// 100 ms. It only changes fields that the thread started by Initialize reads.
        /// </summary>
        public void Connect()
        {
            if (WorkOrkest)
            {
                WorkOrkest = false;
                this.IsFirstConnect = false;
                RobotStatus = RobotStatusesEnum.Disconnect;
                CurrentStatus = StatusOrkest.None;
                return;
            }
            this.OrkestrServer = App.cSetting.GetString64("OrkestrServer", "");
            this.OrkestrRobotId = App.cSetting.GetString64("OrkestrRobotId", "");
            if (this.OrkestrServer.Length > 0)
            {
                this.OrkestrServer = this.OrkestrServer.TrimEnd('/');
                if (!this.OrkestrServer.StartsWith("http"))
                {
                    this.OrkestrServer = this.OrkestrServer.Insert(0, "https://");
                }
            }
            if (this.OrkestrRobotId.Length > 0)
            {
                // add Basic Auth
                this.AuthorizationBasic = "Basic " + ClassSystem.ToBase64(this.OrkestrRobotId);
            }
            this.IsFirstConnect = false;
            if (this.OrkestrServer.Length == 0 || this.OrkestrRobotId.Length == 0)
            {
                this.WorkOrkest = false;
                return;
            }
            this.WorkOrkest = true;
            this.TimeReconnect = 0;
        }

        /// <summary>
        /// Signals both loops to stop and blocks until the reconnect thread clears its reference,
        /// then reports Disconnect. It returns at once when that thread was never started.
        /// </summary>
        internal void Stop()
        {
            this.StopOrkest = true;
            while (this.ThreadOrkestReconnect != null) { Thread.Sleep(100); }
            RobotStatus = RobotStatusesEnum.Disconnect;
        }

        /// <summary>
        /// Posts only the robot id and a status to the heartbeat endpoint. Failures are ignored so
        /// status changes never throw to the caller.
        /// </summary>
        private void RobotStatusUpdate(RobotStatusesEnum robotStatus)
        {
            try
            {
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {
                    req.ConnectTimeout = Timeout * 1000;
                    req.ReadWriteTimeout = Timeout * 1000;
                    req.ClientCertificate = ClientCertificate;
                    req.Authorization = AuthorizationBasic;
                    req.AddParam("RobotGUID", OrkestrRobotId);
                    req.AddParam("Status", (int)robotStatus);
                    req.Post($"{OrkestrServer}/api/robot/heartbeat").None();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Ends the session according to the start mode. Unattended robots restart, disconnect or
        /// log out on a new background thread, so Stop's wait for the reconnect thread does not
        /// deadlock when this is called from that thread. RdpClient does nothing, and every other
        /// mode exits the app.
        /// </summary>
        public void NeedLogout()
        {
            try
            {
                if (ClassStartMode.IsModeUnattended)
                {
                    // The previous status is recorded by JobStatusUpdate when a job ends; only a
                    // Failed last job triggers the restart path.
                    if (this._JobPrevStatuses == JobStatusesEnum.Failed && this.RestartComputerWorkFails)
                    {
                        Thread processThdLogin = new Thread(RestartComputer);
                        processThdLogin.IsBackground = true;
                        processThdLogin.Start();
                    }
                    else if (this.InsteadLogOffDisconnect)
                    {
                        Thread processThdLogin = new Thread(NeedDisconnectUnattended);
                        processThdLogin.IsBackground = true;
                        processThdLogin.Start();
                    }
                    else
                    {
                        Thread processThdLogin = new Thread(NeedLogoutUnattended);
                        processThdLogin.IsBackground = true;
                        processThdLogin.Start();
                    }
                }
                else if (ClassStartMode.IsModeRdpClient)
                {
                }
                else
                {
                    App.Exit();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// In debug mode it just exits. Otherwise it stops the heartbeat, logs that a restart is
        /// unavailable on this platform and terminates the process with code 0.
        /// </summary>
        private void RestartComputer()
        {
            try
            {
                App.cLog.WriteProcessLog("Status job = Failed => Restart the computer");
                if (App.IsDebugMode)
                {   // При DebugMode перезагрузка запрещена
                    App.cLog.WriteProcessLog("Is DebugMode => Restart cancel");
                    App.Exit();
                    return;
                }
                Stop();
                App.cLog.WriteProcessLog("Restart start");
                // Перезагрузка недоступна для Linux RPA
                App.cLog.WriteProcessLog("Restart is unavailable");
                App.cLog.WriteProcessLog($"Sherpa Robot Exit. PID: {App.ThisPID}. SID: {App.ThisSID}");
                Environment.Exit(0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Outside debug mode it stops the heartbeat and runs pkill -u for the current user. That
        /// signals every process owned by the user and so ends the session, then the app exits.
        /// </summary>
        private void NeedDisconnectUnattended()
        {
            try
            {
                App.cLog.WriteProcessLog("NeedDisconnect Unattended");
                if (App.IsDebugMode)
                {   // При DebugMode закрывать сессию запрещено
                    App.cLog.WriteProcessLog("Is DebugMode => Disconnect cancel");
                    App.Exit();
                    return;
                }
                Stop();
                App.cLog.WriteProcessLog("Disconnect start");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    WorkingDirectory = "/usr/bin",
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = "/usr/bin/pkill",
                    ArgumentList = { "-u", Environment.UserName }
                });
                App.cLog.WriteProcessLog($"Sherpa Robot Exit. PID: {App.ThisPID}. SID: {App.ThisSID}");
                App.Exit();
            }
            catch
            { }
        }

        /// <summary>
        /// Same sequence as NeedDisconnectUnattended: stop, pkill every process of the current
        /// user, then exit. Debug mode only exits.
        /// </summary>
        internal void NeedLogoutUnattended()
        {
            try
            {
                App.cLog.WriteProcessLog("NeedLogout Unattended");
                if (App.IsDebugMode)
                {   // При DebugMode закрывать сессию запрещено
                    App.cLog.WriteProcessLog("Is DebugMode => Logout cancel");
                    App.Exit();
                    return;
                }
                Stop();
                App.cLog.WriteProcessLog("Logout start");
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo()
                {
                    WorkingDirectory = "/usr/bin",
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    FileName = "/usr/bin/pkill",
                    ArgumentList = { "-u", Environment.UserName }
                });
                App.cLog.WriteProcessLog($"Sherpa Robot Exit. PID: {App.ThisPID}. SID: {App.ThisSID}");
                App.Exit();
            }
            catch
            { }
        }

        /// <summary>
        /// Blocks in 100 ms steps while heartbeats are enabled and the first attempt has not
        /// finished. The timeout is in seconds; 0 reads OrkestrTimeout, which Initialize keeps at
        /// 300 or more. Example: 300 becomes 300000 ms, or 3000 polls at most.
        /// </summary>
        internal void WaitFirstConnect(int timeout = 0)
        {
            if (timeout == 0)
            {
                timeout = App.cSetting.GetInt32("OrkestrTimeout", 30);
            }
            timeout *= 1000;
            bool waitLog = true;
            while (this.WorkOrkest && this.IsFirstConnect && timeout > 0)
            {
                Thread.Sleep(100);
                timeout -= 100;
                if (waitLog)
                {
                    App.cLog.WriteProcessLog("We are waiting for the first connection to the orchestrator");
                    waitLog = false;
                }
            }
        }

        /// <summary>
        /// Waits up to 300 seconds for the first heartbeat, then reports whether the connection is
        /// up.
        /// </summary>
        internal bool GetIsOrkestPresent()
        {
            WaitFirstConnect(300);
            return CurrentStatus == ClassOrkest.StatusOrkest.Connect;
        }

        /// <summary>
        /// Merges decoded pairs into AddLogFields. Only new keys are added, so an existing key
        /// keeps its old value.
        /// </summary>
        internal void OnAddLogFields(string value64)
        {
            try
            {
                Hashtable hashtable = ToHashtable(value64);
                if (hashtable != null)
                {
                    foreach (DictionaryEntry item in hashtable)
                    {
                        if (!this.AddLogFields.Contains(item.Key))
                        {
                            this.AddLogFields.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Removes each decoded key that is present. The values in the input are ignored.
        /// </summary>
        internal void OnRemoveLogFields(string value64)
        {
            try
            {
                Hashtable hashtable = ToHashtable(value64);
                if (hashtable != null)
                {
                    foreach (DictionaryEntry item in hashtable)
                    {
                        if (this.AddLogFields.Contains(item.Key))
                        {
                            this.AddLogFields.Remove(item.Key);
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Decodes Base64 text of pairs separated by "^^^", with key and value separated by "|||".
        /// Example: "a|||1^^^b|||2" gives a=1, b=2. A pair with fewer than two non-empty parts is
        /// skipped, parts after the second are ignored and a repeated key keeps the last value. Any
        /// failure returns null.
        /// </summary>
        private System.Collections.Hashtable ToHashtable(string value64)
        {
            try
            {
                var item = new System.Collections.Hashtable();
                string value = ClassSystem.FromBase64(value64);
                foreach (string kv in value.Split(new[] { "^^^" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] arr = kv.Split(new[] { "|||" }, StringSplitOptions.RemoveEmptyEntries);
                    if (arr.Length >= 2)
                    {
                        item[arr[0]] = arr[1];
                    }
                }
                return item;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Runs on the first transition to Connect. For an attended robot allowed to create jobs
        /// and with no job yet, it creates a server job, stores its GUID and pushes the current
        /// status. The finally block marks the attempt as made even when it fails.
        /// </summary>
        internal void OnCreateAttendedJob()
        {
            try
            {
                if (this.IsFirstCreateAttendedJob)
                {   // Создание работы только при первом подключении
                    return;
                }
                if (ClassStartMode.IsModeAttended == false)
                {   // Работа создается только для Attended robot
                    return;
                }
                if (ClassRegister.CreateAttendedJob == false)
                {   // Запрещено создавать Attended jobs
                    return;
                }
                if (ClassSystem.IsNotEmpty(consumeJobGUID))
                {   // Робот сам что-то сделал
                    return;
                }
                // Пробуем создать работу
                App.cLog.WriteProcessLog("Create attended job");
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {   // Делаем запрос на получение работы
                    req.ConnectTimeout = Timeout * 1000;
                    req.ReadWriteTimeout = Timeout * 1000;
                    req.ClientCertificate = ClientCertificate;
                    req.Authorization = AuthorizationBasic;
                    req.AddParam("ProcessGUID", "");
                    req.AddParam("RobotGUID", OrkestrRobotId);
                    string responseFromServer = req.Post($"{OrkestrServer}/api/job/create").ToString();
                    App.cLog.WriteProcessLog("Job created: " + responseFromServer);
                    dynamic jsonroot = JsonConvert.DeserializeObject(responseFromServer);
                    // The stored GUID lets later status changes reach the server through
                    // JobStatusUpdate and be attached to log entries.
                    consumeJobGUID = $"{jsonroot.guid}";
                }
                using (Rest.HttpRequest req = new Rest.HttpRequest())
                {   // Делаем запрос на отправку состояния
                    req.ConnectTimeout = Timeout * 1000;
                    req.ReadWriteTimeout = Timeout * 1000;
                    req.ClientCertificate = ClientCertificate;
                    req.Authorization = AuthorizationBasic;
                    req.AddParam("guid", consumeJobGUID);
                    req.AddParam("status", (int)_JobStatuses);
                    req.Put($"{OrkestrServer}/api/job/update").None();
                    App.cLog.WriteProcessLog($"Job ({consumeJobGUID}) status updated: {this._JobStatuses}");
                }
            }
            catch (Exception ex)
            {
                App.cLog.WriteProcessLog("Orchestrator: " + ex.Message);
            }
            finally
            {
                this.IsFirstCreateAttendedJob = true;
            }
        }
    }
}
