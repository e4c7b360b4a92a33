/*
 * Lists the launch scripts from Program.cLaunchScripts in a grid and lets the user add local or
 * remote robot files, delete them, and launch, pause, stop or abort the robot behind the selected
 * row. Each row pairs a script's file name with the running robot that Program.cWork returns for
 * that file, or null when none is running. Two timers drive updates. timer_refresh fires once per
 * Start and rebuilds the whole grid, while timer_orkestprocesses pulls orchestrator processes once
 * soon after loading and then about once a minute. Handlers on cWork and cOrkest are attached in
 * Loaded and detached in Closed, and their work is posted to the UI thread.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using Newtonsoft.Json;
using BelvaDor.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.SymbolStore;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;
using static BelvaDor.Models.ClassLaunchScripts;

namespace BelvaDor.Views
{
    public partial class WindowScripts : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the window itself, passing "Items" after the collection is
        /// rebuilt or some row's robot state changes.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// One grid row per launch script. IsRun and ButControlToolTip raise change notifications
        /// so the bound control button updates in place. Name and FileName are set only when the
        /// row is created.
        /// </summary>
        public class GridItem : BindableBase
        {
            public string Name { get; set; } = "";
            public string FileName { get; set; } = "";
            /// <summary>
            /// Holds the robot from cWork.GetRobot for this file, or null. NeedRefresh compares it
            /// by reference to detect a robot starting or ending.
            /// </summary>
            public RobotItem? Tag = null;

            private string _ButControlToolTip = "";
            public string ButControlToolTip
            {
                get
                {
                    return _ButControlToolTip;
                }
                set
                {
                    _ButControlToolTip = value;
                    OnPropertyChanged("ButControlToolTip");
                }
            }

            private bool _IsRun = false;
            public bool IsRun
            {
                get
                {
                    return _IsRun;
                }
                set
                {
                    _IsRun = value;
                    OnPropertyChanged("IsRun");
                }
            }

        }

        /// <summary>
        /// Get-only, so the binding always sees one collection instance, which FillMainData clears
        /// and refills in place.
        /// </summary>
        public ObservableCollection<GridItem> Items { get; }


        /// <summary>
        /// Used as a one-shot delay: its tick handler stops it first, so each Start leads to one
        /// grid rebuild about 100 ms later.
        /// </summary>
        private DispatcherTimer timer_refresh = new DispatcherTimer();

        /// <summary>
        /// Starts at 100 ms for a quick first load. Its first tick switches the interval to 60000
        /// ms.
        /// </summary>
        private DispatcherTimer timer_orkestprocesses = new DispatcherTimer();


        /// <summary>
        /// Cleared on the first Connect status, so only that first connection triggers an immediate
        /// orchestrator load.
        /// </summary>
        private bool FirstStatusOrkest = true;

        public WindowScripts()
        {
            InitializeComponent();

            // In the designer previewer the constructor stops here, so no DataContext, collection,
            // timers or handlers are set up and Program's services are not touched.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            // Bindings in the XAML resolve against this window, so Items and the GridItem
            // properties are reached directly.
            DataContext = this;

            if (Items == null)
                Items = new ObservableCollection<GridItem>();

            // The timers are only configured here. Window_Loaded starts both.
            timer_refresh.Interval = TimeSpan.FromMilliseconds(100);
            timer_refresh.Tick += Timer_refresh_Tick;

            timer_orkestprocesses.Interval = TimeSpan.FromMilliseconds(100);
            timer_orkestprocesses.Tick += Timer_orkestprocesses_Tick;

            // Service subscriptions wait for Loaded, and WindowScripts_Closed removes the same
            // handlers.
            Loaded += Window_Loaded;
            Closed += WindowScripts_Closed;
        }


        /// <summary>
        /// Detaching is needed because the Program-level cWork and cOrkest objects would otherwise
        /// keep references to this closed window and go on invoking its handlers. Stopping the
        /// timers ends further refreshes and orchestrator polls.
        /// </summary>
        private void WindowScripts_Closed(object? sender, System.EventArgs e)
        {
            //Отписываемся
            Program.cWork.NeedRefresh -= CWork_NeedRefresh;
            Program.cOrkest.Status -= COrkest_Status;
            timer_refresh.Stop();
            timer_orkestprocesses.Stop();
        }

        /// <summary>
        /// Handlers are attached before the scripts are loaded, so a refresh or status raised
        /// during loading is not missed. The grid itself is filled by the first refresh tick, 100
        /// ms later, from the list Load produced.
        /// </summary>
        private void Window_Loaded(object? sender, RoutedEventArgs e)
        {
            Title = Properties.Resources.Robots + " - BelvaDor" + " v." + Program.GetVersion();

            //Подписываемся на перезагрузку данных
            Program.cWork.NeedRefresh += CWork_NeedRefresh;

            //Подписываемся на получение статуса Orkestr
            Program.cOrkest.Status += COrkest_Status;

            //Загрузка сценариев
            Program.cLaunchScripts.Load();

            //Обновление данных
            timer_refresh.Start();

            //Загрузка информации с оркестратора
            timer_orkestprocesses.Start();
        }



        private void CWork_NeedRefresh(object? sender, bool e)
        {
            // Posting to the UI thread at Background priority makes NeedRefresh, which touches
            // Items and bound row properties, run on the UI thread whatever thread raised the
            // event.
            Dispatcher.UIThread.Post(() => { NeedRefresh(e); }, DispatcherPriority.Background);
        }


        /// <summary>
        /// With true, reloads the script list and schedules a full rebuild. With false, makes a
        /// light pass that only updates rows whose running robot changed, without recreating any
        /// row.
        /// </summary>
        private void NeedRefresh(bool needRefresh)
        {
            try
            {
                
                if (needRefresh)
                {
                    Program.cLaunchScripts.Load();
                    timer_refresh.Start();
                    return;
                }

                bool NeedChange = false;
                for (int i = 0; i < Items.Count; i++)
                {
                    var tmp = Items[i];
                    var robot = Program.cWork.GetRobot(tmp.FileName);
                    // Example: a row with Tag null whose robot has just started gets the robot
                    // back from GetRobot, so IsRun becomes true and the tooltip offers Stop. When
                    // that robot ends, GetRobot returns null and the row flips back.
                    if (tmp.Tag != robot)
                    {
                        tmp.Tag = robot;
                        if (robot == null)
                        {
                            tmp.IsRun = false;
                            tmp.ButControlToolTip = Properties.Resources.RobotLaunch;

                            // When an orchestrator process's robot has ended, its temporary data
                            // is cleared. A failure there is swallowed, so the remaining rows
                            // still get updated.
                            var script = Program.cLaunchScripts.GetItem(tmp.FileName);
                            if ((script != null) && (script.IsOrkest))
                            {
                                try
                                {
                                    //Если это оркестратор, то надо обработать возврат данных
                                    script.ClearTempData();
                                }
                                catch
                                {}
                            }

                        }
                        else
                        {
                            tmp.IsRun = true;
                            tmp.ButControlToolTip = Properties.Resources.RobotStop;
                        }
                        NeedChange = true;
                    }
                }
                // Items change is signalled only when at least one row actually changed.
                if (NeedChange)
                    OnPropertyChanged("Items");


            }
            catch
            {
            }
        }

        //===============

        private void Timer_refresh_Tick(object? sender, EventArgs e)
        {
            // Stopped first so the tick runs once per Start rather than every 100 ms.
            timer_refresh.Stop();

             FillMainData();

            // Runs after the rebuild. If the orchestrator load reports updates, it rebuilds the
            // grid again.
            LoadOrkestProcesses();
        }


        /// <summary>
        /// Drops every row and creates one per entry of cLaunchScripts.Items in the same order,
        /// taking IsRun and the tooltip from whether cWork has a robot for that file.
        /// </summary>
        private void FillMainData()
        {
            try
            {
            

                Items.Clear();
                foreach (var script in Program.cLaunchScripts.Items)
                {
                    var tmp = new GridItem() { FileName = script.FileName, Name = script.Name };

                    var robot = Program.cWork.GetRobot(script.FileName);
                    tmp.Tag = robot;
                    if (robot == null)
                    {
                        tmp.IsRun = false;
                        tmp.ButControlToolTip = Properties.Resources.RobotLaunch;
                    }
                    else
                    {
                        tmp.IsRun = true;
                        tmp.ButControlToolTip = Properties.Resources.RobotStop;
                    }

                    Items.Add(tmp);
                }

                OnPropertyChanged("Items");


            }
            catch
            {
            }
        }

        //===============

        public void btnSettings_Click(object? sender, RoutedEventArgs args)
        {
            // Opened without an owner and not modally, so this window stays usable.
            new WindowSettings().Show();
        }


        /// <summary>
        /// Lets the user pick one file. Only a .robot extension is imported, so a file chosen
        /// through the "all files" filter with another extension is ignored without a message.
        /// </summary>
        public async void maintool_addrobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                var topLevel = StorageProvider;

                // Start async operation to open the dialog.
                var files = await topLevel.OpenFilePickerAsync(new Avalonia.Platform.Storage.FilePickerOpenOptions
                {
                    Title = Properties.Resources.SelectFileRobot,
                    AllowMultiple = false,
                    FileTypeFilter = [
                        new(Properties.Resources.FilterRobot) {Patterns = ["*.robot"], MimeTypes = ["*/*"]},
                        new(Properties.Resources.FilterAll) {Patterns = ["*.*"], MimeTypes = ["*/*"]},
                    ]
                });

                if (files.Count == 0)
                    return;

                var source = files[0].Path.LocalPath;
                // Lower-casing makes the check case-insensitive, so "Job.ROBOT" is accepted.
                var ext = System.IO.Path.GetExtension(source).ToLower();
                if (ext == ".robot")
                {
                    ImportFileRobot(source);
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies the robot into its own folder under the user's robots directory, named after the
        /// file. Example: a source of D:\in\Invoice.robot is copied to &lt;robots
        /// dir&gt;\Invoice\Invoice.robot, and an existing copy there is overwritten. The list is
        /// then reloaded and a rebuild scheduled.
        /// </summary>
        private void ImportFileRobot(string oldfilename)
        {
            try
            {
                var filename = MainHelpers.Paths.PathMyRobotsDocuments;
                var name = System.IO.Path.GetFileNameWithoutExtension(oldfilename);

                var newfilename = System.IO.Path.Combine(filename, name, System.IO.Path.GetFileName(oldfilename));

                // CreateDirectory does nothing when the folder already exists, so re-importing the
                // same robot works.
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(newfilename));
                System.IO.File.Copy(oldfilename, newfilename, true);

                Program.cLaunchScripts.Load();
                timer_refresh.Start();


            }
            catch
            {
            }
        }

        /// <summary>
        /// Same picker as the local import, but the chosen file is registered where it is instead
        /// of being copied. Failures here are written to the process log rather than silently
        /// dropped.
        /// </summary>
        public async void maintool_addremoterobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                Program.cLog.WriteLog("maintool_addremoterobot_Click");

                var topLevel = StorageProvider;

                // Start async operation to open the dialog.
                var files = await topLevel.OpenFilePickerAsync(new Avalonia.Platform.Storage.FilePickerOpenOptions
                {
                    Title = Properties.Resources.SelectFileRobot,
                    AllowMultiple = false,
                    FileTypeFilter = [
                        new(Properties.Resources.FilterRobot) {Patterns = ["*.robot"], MimeTypes = ["*/*"]},
                        new(Properties.Resources.FilterAll) {Patterns = ["*.*"], MimeTypes = ["*/*"]},
                    ]
                });

                if (files.Count == 0)
                    return;

                var source = files[0].Path.LocalPath;
                var ext = System.IO.Path.GetExtension(source).ToLower();
                if (ext == ".robot")
                {
                    ImportFileRemoteRobot(source);
                }

            }
            catch(Exception ex)
            {
                Program.cLog.WriteProcessLog(ex);
            }
        }

        /// <summary>
        /// The remote entry is added and the remote list saved before the rebuild is scheduled.
        /// Load is not called here, so the rebuild shows whatever cLaunchScripts.Items holds after
        /// AddRemoteScript.
        /// </summary>
        private void ImportFileRemoteRobot(string filename)
        {
            try
            {
                Program.cLaunchScripts.AddRemoteScript(filename);
                Program.cLaunchScripts.SaveRemoteScripts();
                timer_refresh.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Orchestrator processes cannot be deleted here. Remote scripts are removed only from the
        /// saved remote list, while local scripts have their file deleted from disk. Both paths ask
        /// for confirmation first, then reload and rebuild.
        /// </summary>
        public async void maintool_deleterobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                var item = maindata.SelectedItem as GridItem;
                if (item == null)
                    return;

                var scriptItem = Program.cLaunchScripts.GetItem(item.FileName);
                if (scriptItem == null)
                    return;

                if (scriptItem.IsOrkest)
                {
                    await MessageBox.MessageInformation(this, Properties.Resources.DontDeleteOrkestProcess);
                    return;
                }

                if (scriptItem.IsRemote)
                {
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotDelete, item.Name)) == ButtonResult.Yes)
                    {
                        Program.cLaunchScripts.DeleteRemoteScript(item.FileName);
                        Program.cLaunchScripts.SaveRemoteScripts();
                        Program.cLaunchScripts.Load();
                        timer_refresh.Start();
                    }
                }
                else
                {
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotDelete, item.Name)) == ButtonResult.Yes)
                    {
                        // Only the .robot file is deleted. The folder the import created for it is
                        // left in place.
                        File.Delete(item.FileName);
                        Program.cLaunchScripts.Load();
                        timer_refresh.Start();
                    }
                }
            }
            catch
            { 
            }
        }


        /// <summary>
        /// Toggles the selected row. A running robot is stopped after confirmation. Otherwise the
        /// script is launched after confirmation, and an orchestrator process first has its current
        /// version downloaded over the local file.
        /// </summary>
        public async void but_control_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                if (maindata.SelectedItem is not GridItem item)
                    return;

                //Запущен робот
                if (item.IsRun)
                {
                    var robitem = item.Tag;
                    if (robitem == null)
                        return;
                   
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotStop, item.Name)) == ButtonResult.Yes)
                    {
                        // Passes false, the same value the menu's Stop uses. Abort passes true.
                        robitem.Stop(false);
                    }
                }
                else
                {
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotLaunch, item.Name)) == ButtonResult.Yes)
                    {

                        ClassLaunchScripts.LaunchScriptsItem? launchItem = Program.cLaunchScripts.GetItem(item.FileName);

                        if (launchItem.IsOrkest)
                        {
                            // If the download fails, the launch is cancelled and an error is
                            // shown, so a stale local file is not run.
                            if(!await LoadVersionProcess(launchItem))
                            {
                                await MessageBox.MessageError(this, Properties.Resources.LaunchOrkestrProcessError);
                                return;
                            }
                        }
                        

                        // The row is not updated here. IsRun changes only when NeedRefresh or
                        // FillMainData next runs.
                        Program.cWork.LaunchRobot(this, launchItem.FileName);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Brings the attached menu's items in line with the selected row before opening it against
        /// the button.
        /// </summary>
        public void but_menu_Click(object? sender, RoutedEventArgs args)
        {
            try
            {

                var but = sender as Button;
                if (but == null)
                    return;

                CorrectStateMenu(but.ContextMenu);
                but.ContextMenu.Open(but);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the same menu state when the menu opens by itself rather than through the
        /// button.
        /// </summary>
        public void butMenuContext_ContextMenuOpening(object? sender, CancelEventArgs e)
        {
            try
            {
                var menu = sender as ContextMenu;
                if (menu == null)
                    return;

                CorrectStateMenu(menu);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Relies on the menu layout: items 0, 1 and 3 are enabled only while the selected row has
        /// a robot, and item 0's header shows Pause or Run to match that robot. When nothing is
        /// selected, the menu is left as it was.
        /// </summary>
        private void CorrectStateMenu(ContextMenu? menu)
        {
            try
            {
                if (maindata.SelectedItem is not GridItem item)
                    return;

                var robotItem = item.Tag;

                if (robotItem != null)
                {
                    (menu.Items[0] as MenuItem).IsEnabled = true;
                    (menu.Items[1] as MenuItem).IsEnabled = true;
                    (menu.Items[3] as MenuItem).IsEnabled = true;

                    // A robot that is neither running nor paused keeps whatever header item 0 had
                    // before.
                    if (robotItem.IsRun)
                        (menu.Items[0] as MenuItem).Header = Properties.Resources.tray_menu_pause;
                    else if (robotItem.IsPause)
                        (menu.Items[0] as MenuItem).Header = Properties.Resources.tray_menu_run;
                }
                else
                {
                    (menu.Items[0] as MenuItem).IsEnabled = false;
                    (menu.Items[1] as MenuItem).IsEnabled = false;
                    (menu.Items[3] as MenuItem).IsEnabled = false;
                }

            }
            catch
            {
            }
        }



        /// <summary>
        /// Pauses a running robot or resumes a paused one, each after confirmation. Item 0's header
        /// is then swapped, so the open menu reflects the new state without reopening.
        /// </summary>
        public async void menumaindata_pauserobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {

                var but = sender as MenuItem;
                if (but == null)
                    return;

                var parent = but.Parent;

                var menu = parent as ContextMenu;
                if (menu == null)
                    return;

                if (maindata.SelectedItem is not GridItem item)
                    return;

                var robotItem = item.Tag;

                if (robotItem == null)
                    return;

                if (robotItem.IsRun)
                {
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotPause, robotItem.Name)) == ButtonResult.Yes)
                    {
                        robotItem.Pause();

                        (menu.Items[0] as MenuItem).Header = Properties.Resources.tray_menu_run;
                    }
                }
                else if (robotItem.IsPause)
                {
                    if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotLaunch, robotItem.Name)) == ButtonResult.Yes)
                    {
                        robotItem.Start();
                        (menu.Items[0] as MenuItem).Header = Properties.Resources.tray_menu_pause;
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Stops the selected row's robot with Stop(false) after confirmation. Rows without a robot
        /// are ignored.
        /// </summary>
        public async void menumaindata_stoprobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                if (maindata.SelectedItem is not GridItem item)
                    return;

                var robotItem = item.Tag;

                if (robotItem == null)
                    return;

                if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotStop, robotItem.Name)) == ButtonResult.Yes)
                {
                    robotItem.Stop(false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Like the Stop entry but passes true to Stop. The grid is not touched, so the row changes
        /// only on the next refresh.
        /// </summary>
        public async void menumaindata_abortrobot_Click(object? sender, RoutedEventArgs args)
        {
            try
            {
                if (maindata.SelectedItem is not GridItem item)
                    return;

                var robotItem = item.Tag;

                if (robotItem == null)
                    return;

                if (await MessageBox.MessageQuestion(this, string.Format(Properties.Resources.QuestionRobotAbort, robotItem.Name)) == ButtonResult.Yes)
                {
                    robotItem.Stop(true);
                }
            }
            catch
            {
            }
        }

        //===============
        private void Timer_orkestprocesses_Tick(object? sender, EventArgs e)
        {
            //Повторяем, пока не получим данные
            if (timer_orkestprocesses.Interval.TotalMilliseconds == 100)
                timer_orkestprocesses.Interval = TimeSpan.FromMilliseconds(60000);

            // After the first tick the interval stays at 60000 ms, so this load repeats about once
            // a minute whether or not earlier loads returned data.
            LoadOrkestProcesses();
        }



        //Получили событие о статусе Orkestr'а
        private void COrkest_Status(object? sender, ClassOrkest.StatusOrkest e)
        {
            // Later reconnects do not trigger an immediate load, because the flag is never set
            // back. They rely on the minute timer.
            if ((e == ClassOrkest.StatusOrkest.Connect) && (FirstStatusOrkest))
            {
                FirstStatusOrkest = false;

                // Posted because LoadOrkestProcesses reads the busy flag and may rebuild Items,
                // both of which happen on the UI thread.
                Dispatcher.UIThread.Post(() => { LoadOrkestProcesses(); });
            }
        }

        private async void LoadOrkestProcesses()
        {
            // If another load is still running, this call is skipped rather than queued. The flag
            // is cleared in finally on every path that set it, including the early return when
            // the orchestrator is not connected.
            if (!LoadOrkestProcessesBusy)
            {
                LoadOrkestProcessesBusy = true;
                int countUpdate = 0;
                try
                {
                    if (Program.cOrkest.CurrentStatus != ClassOrkest.StatusOrkest.Connect)
                        return;

                    // The orchestrator fetch runs on the thread pool so the window stays
                    // responsive. countUpdate is captured by the lambda and read after the await,
                    // which resumes on the UI thread.
                    await Task.Run(() =>
                    {
                        countUpdate = Program.cLaunchScripts.LoadOrkestProcesses();
                    });
                }
                catch
                {
                }
                finally 
                {
                    // countUpdate stays 0 when not connected or when the background call threw, so
                    // the grid is rebuilt only when the load reported updated processes.
                    if (countUpdate > 0)
                    {
                        FillMainData();
                    }
                    LoadOrkestProcessesBusy = false;
                }
            }
        }

        /// <summary>
        /// Read and written only on the UI thread, both before the await and in the finally after
        /// it.
        /// </summary>
        private bool LoadOrkestProcessesBusy = false;



        /// <summary>
        /// Returns true only when the orchestrator is connected, a current version exists for the
        /// script, the server request succeeds and the decoded file is written. Every other outcome
        /// returns false, and exceptions are logged.
        /// </summary>
        private async Task<bool> LoadVersionProcess(LaunchScriptsItem item)
        {
            try
            {
                if (Program.cOrkest.CurrentStatus != ClassOrkest.StatusOrkest.Connect)
                    return false;


                var ScriptItem = Program.cLaunchScripts.GetCurrentVersionProcess(item);
                if (ScriptItem == null)
                    return false;

                using (Rest.HttpRequest request = new Rest.HttpRequest())
                {
                    // Timeout is treated as seconds. Example: a Timeout of 30 gives 30000 ms for
                    // both connect and read/write.
                    request.ConnectTimeout = Program.cOrkest.Timeout * 1000;
                    request.ReadWriteTimeout = Program.cOrkest.Timeout * 1000;

                    request.Authorization = Program.cOrkest.GetAuthorizationBasic;
                    request.ClientCertificate = Program.cOrkest.ClientCertificate;

                    // Fetches the version record by the GUID of the current version that
                    // GetCurrentVersionProcess resolved, not of the launch item itself.
                    var response = await request.GetAsync(Program.cOrkest.GetOrkestrServer + "/api/processVersion/read/" + ScriptItem.GUID);

                    if (response.IsError)
                    {
                        var err = response.ErrorMessage;
                        return false;
                    }

                    var data = JsonConvert.DeserializeObject<ProcessVersionItem>(response.ToString())!;

                    // ProcessFile is base64 text. The decoded bytes replace the whole local file,
                    // so the following LaunchRobot runs the downloaded version.
                    File.WriteAllBytes(item.FileName, Convert.FromBase64String(data.ProcessFile));

                    return true;
                }

            }
            catch (Exception ex)
            {
                Program.cLog.WriteProcessLog(ex);
                return false;
            }

        }
    }
}
