/*
 * Feeds log entries to the log view in batches: AddLog and AddLogNotExpand only queue an item, and
 * a 50 ms DispatcherTimer moves the queue into ThisView on the UI thread. After each batch the
 * IsLogExists change is raised again, which enables or disables the send-to-console command. Until
 * ThisView is set, entries stay queued.
 */
using Avalonia.Threading;
using DiagramDesigner.Controls;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace DiagramDesigner.ViewModels
{
    public class LogViewModel : ReactiveObject
    {
        private DispatcherTimer ListLogTimer;
        /// <summary>
        /// Queue filled by AddLog and AddLogNotExpand and emptied by the timer tick.
        /// </summary>
        private SynchronizedCollection<LogItem> ListLogItems = new();

        public ICommand MenuSendVarToConsole { get; }

        public ILogViewCommand ThisView { get; set; } = null;

        public LogViewModel()
        {
            // The command can run only while IsLogExists is true; since that getter asks the view,
            // the tick and Clear raise its change by hand.
            this.MenuSendVarToConsole = ReactiveCommand.Create(this.OnMenuSendVarToConsole, this.WhenAnyValue(x=>x.IsLogExists));

            ListLogTimer = new DispatcherTimer();
            ListLogTimer.Tick += ListLogTimer_Tick;
            ListLogTimer.Interval= TimeSpan.FromMilliseconds(50);
            ListLogTimer.Start();
        }

        public bool IsLogExists
        {
            get
            {
                if (ThisView == null)
                    return false;


                return ThisView.IsLogExists();
            }
        }


        public void OnMenuSendVarToConsole()
        {
            try
            {
                if (ThisView is null)
                    return;

                var item=ThisView.GetSelectedItem();
                if (item is null)
                    return;

                // The selected entry gets a generated variable name, which goes to the console as
                // $name together with the variable itself.
                item.MessageBlock = item.GenerateNameVariable();
                App.MainModel.ConsoleViewModel.AddText("$"+item.MessageBlock);
                App.MainModel.ConsoleViewModel.AddVariable(item);

                // Switching to the lower panel with index 2 is queued at Render priority rather
                // than done at once.
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    App.MainModel.OnSelectCenterDownPanel(2);
                }, DispatcherPriority.Render);
            }
            catch
            {

            }
        }



        public void OnButPanelViewOpenLogsFolder()
        {
            try
            {
                // Logs are kept in one folder per day named year_month_day; CreateDirectory does
                // nothing when the folder exists, so the explorer always gets a folder to open.
                var dir=Path.Combine(MainHelpers.Paths.PathRobotLog, DateTime.Now.ToString("yyyy_MM_dd"));
                Directory.CreateDirectory(dir);

                App.cOSManagement.StartExplorer(dir);

            }
            catch
            {

            }
        }

        public void OnButPanelViewCopyToClipboard()
        {
            if (ThisView == null)
                return;

            ThisView.CopyToClipboard();
        }

        public void OnButPanelViewSaveToFile()
        {
            if (ThisView == null)
                return;

            ThisView.LogSave();
        }

        private void ListLogTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while draining so ticks never overlap, and the finally
                // block restarts it on every path, including the early return and errors.
                ListLogTimer.Stop();


                if (ThisView == null)
                {
                    return;
                }

                // Items are taken from the front one at a time, so they reach the view in the
                // order they were added.
                while (ListLogItems.Count > 0)
                {
                    var item = ListLogItems[0];
                    ListLogItems.RemoveAt(0);

                    ThisView.AddLog(item);
                }

                this.RaisePropertyChanged(nameof(IsLogExists));
            }
            catch (Exception ex)
            {
                App.cLog.Error(ex);
            }
            finally
            {
                ListLogTimer.Start();
            }
        }


        public void AddLog(LogItem item)
        {
            // AddLog also expands the log panel; AddLogNotExpand queues without doing so.
            if (!App.MainModel.LogExpanded)
            {
                App.MainModel.LogExpanded = true;
            }

            this.ListLogItems.Add(item);
        }

        public void AddLogNotExpand(LogItem item)
        {
            this.ListLogItems.Add(item);
        }




        public void OnButPanelViewClear()
        {
            try
            {
                if (ThisView == null)
                    return;

                ThisView.LogClear();
                this.RaisePropertyChanged(nameof(IsLogExists));

            }
            catch
            {

            }
        }



    }
}
