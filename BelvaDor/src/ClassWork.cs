/*
 * Tracks the robot processes of this session and drives them. A background worker first picks up
 * robot processes that are already running and, in autorun mode, queues the startup scripts. It
 * then checks once a second for robots whose process has exited, removes them, and launches the
 * next queued script only when no robot remains. LaunchRobot starts the robot executable as a
 * separate process, optionally after an input-parameter dialog, and output parameters are shown
 * when a robot started with arguments exits. Each RobotItem talks to its process over a named pipe
 * built from its PID and user session, sends text commands and polls for the reply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Avalonia.Controls;
using MainHelpers;
using static MainHelpers.ClassPropertiesObject;
using NetCoreServer;
using Newtonsoft.Json;
using BelvaDor.Views;
using static MainHelpers.ClassPropertiesObject.PropertiesObject;

namespace BelvaDor
{
    /// <summary>
    /// Owns the robot list shared by the worker thread and the UI-side callers; NeedRefresh
    /// handlers may therefore run on the worker thread as well as on the caller's.
    /// </summary>
    public class ClassWork
    {
        /// <summary>
        /// Read and changed from both the worker and callers such as LaunchRobot and AddRobot.
        /// Contains and duplicate checks go through RobotItem.Equals, which compares pipe names, so
        /// two items with the same PID count as the same robot.
        /// </summary>
        private SynchronizedCollection<RobotItem> ListRobots = new SynchronizedCollection<RobotItem>();
        /// <summary>
        /// Autorun scripts waiting to be launched; filled when the worker starts and taken from the
        /// front one per loop pass.
        /// </summary>
        private SynchronizedCollection<ClassLaunchScripts.LaunchScriptsItem> ListStartupRobots = new SynchronizedCollection<ClassLaunchScripts.LaunchScriptsItem>();

        /// <summary>
        /// Loop flag of the worker: Stop clears it, and the loop ends at its next check, after the
        /// current one-second sleep.
        /// </summary>
        internal bool IsWork;
        private Thread ThreadWork;

        /// <summary>
        /// Raised with false by every list change in this class; only OnNeedRefresh can pass true.
        /// </summary>
        public event EventHandler<bool> NeedRefresh;

        /// <summary>
        /// Any earlier worker is told to end and is waited for before a new one starts, which can
        /// take up to about a second.
        /// </summary>
        internal void Start()
        {
            Stop();
            // Join must come before IsWork is set back to true, otherwise the old loop would never
            // see the false flag and would keep running beside the new one.
            ThreadWork?.Join();
            IsWork = true;
            // A foreground thread, so after Main calls Stop the process still waits for the loop's
            // current pass to end before exiting.
            ThreadWork = new Thread(ThreadWork_Processed);
            // Gives the worker the culture chosen in Program.LoadLanguage, which must already have
            // run.
            Program.lang(ThreadWork);
            ThreadWork.Start();
        }

        internal void Stop()
        {
            IsWork = false;
        }

        private void ThreadWork_Processed()
        {
            try
            {
                // при старте получим список уже запущенных роботов
                this.GetListRobots();

                // если мы в автозапуске - запускаем из списка
                if (Program.IsAutorun)
                {
                    List<ClassLaunchScripts.LaunchScriptsItem> listStartup = Program.cLaunchScripts.GetStartup();
                    if (listStartup != null && listStartup.Count > 0)
                    {
                        foreach (ClassLaunchScripts.LaunchScriptsItem startupRobot in listStartup)
                        {
                            this.ListStartupRobots.Add(startupRobot);
                        }
                    }
                }

                /// основной цикл
                while (this.IsWork)
                {
                    // This sleep sets both how often exited robots are noticed and how long Stop
                    // takes to end the loop.
                    Thread.Sleep(1000);

                    // проверяем основной список на появление новых роботов + уточняем состав основного списка
                    this.UpdateListRobots();

                    // запустим робота из сформированного при старте списка
                    if (ListRobots.Count == 0 && ListStartupRobots.Count > 0)
                    {
                        ClassLaunchScripts.LaunchScriptsItem script = ListStartupRobots[0];
                        ListStartupRobots.RemoveAt(0);
                        // With a null owner LaunchRobot skips the input-parameter dialog, so
                        // autorun scripts are started with only the quoted file name.
                        this.LaunchRobot(null, script.FileName); // запуск
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// запросим список уже запущенных роботов
        /// </summary>
        internal void GetListRobots()
        {
            try
            {
                // Robots started outside this app are found by process name, those of this
                // session only (another session's robots are its own launcher's). They get an
                // empty file name, so their Name falls back to the pipe name.
                Process[] prs = Process.GetProcessesByName(System.IO.Path.GetFileNameWithoutExtension(Paths.FileRobot));
                foreach (Process pr in prs)
                {
                    if (Helpers.SystemInformation.GetProcSID(pr.Id) != Program.ThisSID) continue;
                    // With empty arguments, such robots never open the output-parameter window
                    // when they exit.
                    RobotItem item = new RobotItem(pr, "", "");
                    // The pipe name depends only on PID and user session, so calling this again
                    // does not add robots that are already listed.
                    if (!this.ListRobots.Contains(item))
                    {
                        this.ListRobots.Add(item);
                        this.NeedRefresh?.Invoke(this, false);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// уточним список соединений
        /// </summary>
        private void UpdateListRobots()
        {
            try
            {
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    bool isAlive = false;
                    try
                    {
                        // GetProcessById throws ArgumentException when no process has that id, so
                        // an exited robot ends in the catch with isAlive still false.
                        if (Process.GetProcessById(ListRobots[i].PID) != null)
                        {
                            isAlive = true;
                        }
                    }
                    catch { }
                    if (!isAlive)
                    {
                        RobotItem client = ListRobots[i];

                        // покажем out-параметры
                        if (ClassSystem.IsNotEmpty(client.FileRobotArguments))
                        {
                            // Runs on the worker thread; ShowOutParams posts the window to the UI
                            // thread itself.
                            this.ShowOutParams(client.FileName, client.FileRobotArguments);
                        }

                        this.ListRobots.RemoveAt(i);
                        this.NeedRefresh?.Invoke(this, false);
                        // Steps back so the item that RemoveAt shifted into slot i is checked
                        // next; e.g. removing index 1 of three moves the old index 2 to index 1.
                        i--;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// запустить робота на выполнение
        /// </summary>
        internal async void LaunchRobot(Window wndOwner, string fileName)
        {
            try
            {
                // A missing file ends the launch silently: no message, no process, no NeedRefresh.
                if (!File.Exists(fileName))
                {
                    return;
                }

                // Default command line: just the script path in quotes, so a path with spaces
                // stays a single argument.
                string processArguments = $"\"{fileName}\"";
                string fileRobotArguments = "";

                // получим входные параметры
                PropertiesObject properties = ClassPropertiesObject.GetProperties(fileName, out string messageError);
                // The dialog appears only with an owner window and declared input parameters.
                if (properties != null && wndOwner != null && !properties.IsInParamsEmpty)
                {
                    // покажем окно проброса параметров
                    if (!await this.ShowInParams(wndOwner, fileName, properties))
                    {
                        return;
                    }

                    // соберем входные параметы в строку
                    fileRobotArguments = ClassPropertiesObject.SaveArguments(properties);
                    if (ClassSystem.IsNotEmpty(fileRobotArguments))
                    {
                        // E.g. saved arguments A and file F give -robotarguments "A" "F"; an empty
                        // SaveArguments result keeps the plain form.
                        processArguments = $"-robotarguments \"{fileRobotArguments}\" \"{fileName}\"";
                    }
                }

                // запустим
                Process pr = Process.Start(new ProcessStartInfo { FileName = Paths.FileRobot, Arguments = processArguments });
                if (pr == null)
                {
                    return;
                }

                // The argument string is kept so the worker can show output parameters when this
                // process exits.
                RobotItem newitem = new RobotItem(pr, fileName, fileRobotArguments);
                // Added without a duplicate check; a later GetListRobots scan finds this PID via
                // Contains and does not add it again.
                ListRobots.Add(newitem);

                this.NeedRefresh?.Invoke(this, false);
            }
            catch { }
        }

        /// <summary>
        /// показать окно проброса параметров
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ShowInParams(Window wndOwner, string fileName, PropertiesObject properties)
        {
            try
            {
                // заголовок окна
                string NameProcess = System.IO.Path.GetFileNameWithoutExtension(fileName);

                // The title is the localized input-parameters caption plus the script name without
                // extension.
                WindowInParams wnd = new WindowInParams
                {
                    Title = Properties.Resources.InParams + " - " + NameProcess,
                    Properties = properties
                };
                return await wnd.ShowDialog<bool>(wndOwner);
            }
            catch { }
            return false;
        }

        /// <summary>
        /// показать исходящие аргументы
        /// </summary>
        private void ShowOutParams(string fileName, string fileRobotArguments)
        {
            try
            {
                // Properties are read again from the script file, because only the argument string
                // was kept for the running robot.
                PropertiesObject properties = ClassPropertiesObject.GetProperties(fileName, out string messageError);
                if (properties == null)
                {
                    return;
                }
                
                // No window when the script declares no output parameters.
                if (properties.IsOutParamsEmpty)
                {
                    return;
                }

                // The properties are filled from the argument string that was saved at launch.
                ClassPropertiesObject.LoadArguments(properties, fileRobotArguments);

                // Called from the worker thread, so the window is built and shown through the UI
                // dispatcher; Post returns at once without waiting.
                Avalonia.Threading.Dispatcher.UIThread.Post(() => new WindowOutParams
                {
                    Title = "Output parameters - " + System.IO.Path.GetFileNameWithoutExtension(fileName),
                    DataContext = properties
                }.Show());
            }
            catch { }
        }

        /// <summary>
        /// Добавить нового робота
        /// </summary>
        internal void AddRobot(RobotItem newitem)
        {
            try
            {
                // No duplicate check here either; GetListRobots will not add the same PID twice
                // because Contains matches by pipe name.
                ListRobots.Add(newitem);
                this.NeedRefresh?.Invoke(this, false);
            }
            catch { }
        }
        
        /// <summary>
        /// Получить робота по полному имени
        /// </summary>
        internal RobotItem GetRobot(string fileName)
        {
            try
            {
                // Linear search by exact, case-sensitive path; returns the first match, or null if
                // there is none.
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    RobotItem robot = ListRobots[i];
                    if (robot.FileName == fileName)
                    {
                        return robot;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Проверить есть ли активные работы
        /// </summary>
        internal bool CheckAllRun()
        {
            try
            {
                // An empty list does not count as all running.
                if (ListRobots.Count == 0)
                {
                    return false;
                }
                
                // c counts robots not yet seen running and reaches 0 only if every robot replies
                // "1" or "4". Each IsRun read is a pipe round trip that can wait up to 3 s, so
                // e.g. two silent robots take about 6 s and leave c at 2.
                int c = ListRobots.Count;
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    if (ListRobots[i].IsRun)
                    {
                        c--;
                    }
                }

                if (c == 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Проверить все ли на паузе
        /// </summary>
        internal bool CheckAllPause()
        {
            try
            {
                if (ListRobots.Count == 0)
                {
                    return false;
                }

                // Same count-down as CheckAllRun, with IsPause accepting the replies "2", "5" or
                // "6".
                int c = ListRobots.Count;
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    if (ListRobots[i].IsPause)
                    {
                        c--;
                    }
                }

                if (c == 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Проверить все ли остановлены
        /// </summary>
        internal bool CheckAllStop()
        {
            try
            {
                // Everything counts as stopped only when the list is empty; a robot that was asked
                // to stop stays listed until the worker sees its process gone.
                if (ListRobots.Count == 0)
                {
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Остановить всех
        /// </summary>
        internal void StopRobotAll(bool isforce)
        {
            try
            {
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    // isforce kills each process; otherwise each robot gets a StopRobot pipe
                    // command. Either way the items stay listed until the worker notices the exit.
                    ListRobots[i].Stop(isforce);
                }
            }
            catch { }
        }

        /// <summary>
        /// Поставить на паузу
        /// </summary>
        internal void PauseRobotAll()
        {
            try
            {
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    // Sends PauseRobot to each listed robot over its pipe.
                    ListRobots[i].Pause();
                }
            }
            catch { }
        }

        /// <summary>
        /// Запустить всех
        /// </summary>
        internal void StartRobotAll()
        {
            try
            {
                for (int i = 0; i < ListRobots.Count; i++)
                {
                    // Sends StartRobot to each listed robot over its pipe.
                    ListRobots[i].Start();
                }
            }
            catch { }
        }

        /// <summary>
        /// Обновить состояние
        /// </summary>
        internal void OnNeedRefresh(bool fullRefresh)
        {
            this.NeedRefresh?.Invoke(this, fullRefresh);
        }
    }

    /// <summary>
    /// One robot process and its pipe channel; two items are equal when their pipe names match.
    /// </summary>
    public class RobotItem
    {
        /// <summary>
        /// номер процесса по которому чаты
        /// </summary>
        public int PID;

        public string FileName = "";
        
        public string FileRobotArguments = "";

        /// <summary>
        /// Created by the first command and reused for later ones.
        /// </summary>
        private NamedPipeWrapper.NamedPipeClient<string> ThisClient;
        /// <summary>
        /// Replies from the robot, appended by the pipe callback and read by WaitAnswer.
        /// </summary>
        private SynchronizedCollection<string> ServerMessages = new SynchronizedCollection<string>();

        public RobotItem(Process proc, string fileName, string fileRobotArguments)
        {
            // Only the process id is kept, not the Process object; proc must not be null.
            this.PID = proc.Id;
            this.FileName = fileName;
            this.FileRobotArguments = fileRobotArguments;
        }

        public string UniquePipeServerName
        {
            // E.g. PID 1234 and user session 1 give PipeProcessAgent12341.
            get { return $"PipeProcessAgent{PID}{Program.UserSID}"; }
        }

        public string Name
        {
            get { return this.GetName(); }
        }
        
        /// <summary>
        /// Each read of IsRun, IsPause or IsStop is a full GetRunMode round trip through
        /// CheckRunMode, with nothing cached.
        /// </summary>
        public bool IsRun
        {
            get { return CheckRunMode("1", "4"); }
        }

        public bool IsPause
        {
            get { return CheckRunMode("2", "5", "6"); }
        }

        public bool IsStop
        {
            get { return CheckRunMode("3"); }
        }

        /// <summary>
        /// получить имя процесса
        /// </summary>
        private string GetName()
        {
            try
            {
                // Robots found by GetListRobots have no file name, so they show their pipe name.
                if (ClassSystem.IsEmpty(FileName))
                {
                    return UniquePipeServerName;
                }

                return System.IO.Path.GetFileNameWithoutExtension(FileName);
            }
            catch
            {
                return UniquePipeServerName;
            }
        }

        public override bool Equals(object obj)
        {
            RobotItem item = obj as RobotItem;
            if (item == null)
            {
                return false;
            }

            return UniquePipeServerName == item.UniquePipeServerName;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.UniquePipeServerName + " : " + this.FileName;
        }

        internal void SendCommand(string command)
        {
            try
            {
                if (this.ThisClient == null)
                {
                    // The first command builds and starts the client with reconnection on and
                    // waits for the connection, with 3000 passed as the timeout; the message is
                    // pushed even if that wait runs out.
                    this.ThisClient = new NamedPipeWrapper.NamedPipeClient<string>(this.UniquePipeServerName, ".");
                    this.ThisClient.AutoReconnect = true;
                    this.ThisClient.ServerMessage += this.ThisClient_ServerMessage;
                    this.ThisClient.Start();
                    this.ThisClient.WaitForConnection(3000);
                }

                // Every command ends with '|', e.g. GetRunMode is sent as GetRunMode|.
                this.ThisClient.PushMessage(command + "|");
            }
            catch { }
        }

        void ThisClient_ServerMessage(NamedPipeWrapper.NamedPipeConnection<string, string> connection, string message)
        {
            ServerMessages.Add(message);
        }

        internal void Start()
        {
            this.SendCommand("StartRobot");
        }

        internal void Stop(bool isforce)
        {
            // Cleared first so the worker shows no output-parameter window when this robot exits
            // after a stop.
            this.FileRobotArguments = "";

            if (isforce)
            {
                try
                {
                    // Kill ends the process at once; if it is already gone, the exception is
                    // ignored.
                    Process.GetProcessById(PID).Kill();
                }
                catch { }
            }
            else
            {
                this.SendCommand("StopRobot");
            }
        }

        internal void Pause()
        {
            this.SendCommand("PauseRobot");
        }

        /// <summary>
        /// Проверяет режим находится ли сейчас робот в запущенном режиме
        /// </summary>
        internal bool CheckRunMode(params string[] modes)
        {
            // Older replies are dropped so that WaitAnswer reads the answer to this request.
            ServerMessages.Clear();
            this.SendCommand("GetRunMode");
            string result = this.WaitAnswer();
            // The reply must equal one of the codes exactly; the empty string from a timeout
            // matches none.
            foreach (string mode in modes)
            {
                if (result == mode)
                {
                    return true;
                }
            }
            return false;
        }

        private string WaitAnswer()
        {
            try
            {
                // Polls every 100 ms for up to 3000 ms: delay runs 3000, 2900, … 0, so after 30
                // empty checks the exact test hits 0 and "" is returned.
                int delay = 3000;
                while (ServerMessages.Count == 0)
                {
                    Thread.Sleep(100);
                    delay -= 100;
                    if (delay == 0)
                    {
                        return "";
                    }
                }
                // Only the first reply is used; later ones stay until the next CheckRunMode clears
                // them.
                return ServerMessages[0];
            }
            catch
            {
                return "";
            }
        }
    }
}
