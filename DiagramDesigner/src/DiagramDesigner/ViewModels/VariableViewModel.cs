/*
 * Buffers log entries and feeds them to an attached view on a UI timer. AddLog and AddSeparator
 * only append to a private queue; on each 50 ms tick the handler drains that queue, oldest first,
 * into ThisView, stopping the timer while it runs and restarting it afterwards. The other members
 * forward to ThisView when it is set, and most of them swallow any exception and return nothing or
 * null.
 */
using DiagramDesigner.Models;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Avalonia;
using Avalonia.Threading;
using MVVM_Framework;
using Avalonia.Media;
using ReactiveUI;

namespace DiagramDesigner.ViewModels
{
    public class VariableViewModel
    {
        /// <summary>
        /// DispatcherTimer raises Tick on the UI dispatcher, so queued items reach the view on the
        /// UI thread.
        /// </summary>
        private DispatcherTimer ListLogTimer;
        public ICommand MenuSendVarToConsole { get; }
        /// <summary>
        /// While this is null, the tick handler leaves the queue untouched, so entries wait until a
        /// view is attached.
        /// </summary>
        public IVariableViewCommand? ThisView { get; set; }

        /// <summary>
        /// First-in, first-out queue: items are appended at the end and taken from index 0.
        /// </summary>
        List<LogItem> ListLogItems = new List<LogItem>();

        public VariableViewModel()
        {
            MenuSendVarToConsole = ReactiveCommand.Create(OnMenuSendVarToConsole);

            ListLogTimer = new()
            {
                Interval = TimeSpan.FromMilliseconds(50)
            };
            ListLogTimer.Tick += ListLogTimer_Tick;
            ListLogTimer.Start();
        }

        bool IsLogExists
        {
            get 
            { 
                if (ThisView == null) return false;
                return ThisView.IsLogExists();
            }
        }

        public void OnButPanelViewCopyToClipboard()
        {
            if (ThisView == null) return;
            ThisView.CopyToClipboard();
        }

        public void OnMenuSendVarToConsole()
        {
            try
            {
                if (ThisView == null) return;
                LogItem SelectedItem = ThisView.GetSelectedItem();
                if (SelectedItem == null)
                    return;
                // The variable's MessageBlock is echoed with a "$" prefix before the item itself
                // is handed to the console.
                App.MainModel.ConsoleViewModel.AddText("$" + SelectedItem.MessageBlock);
                App.MainModel.ConsoleViewModel.AddVariable(SelectedItem);
                Dispatcher.UIThread.InvokeAsync(() =>
                {
                    App.MainModel.OnSelectCenterDownPanel(2);
                }, DispatcherPriority.Render);
            }
            catch { }
        }

        public void OnMenuAddVarToWatchWindow()
        {
            try
            {
                if (ThisView == null)
                    return;
                LogItem SelectedItem = ThisView.GetSelectedItem();
            }
            catch { }
        }

        private void ListLogTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping the timer keeps ticks from overlapping while the queue drains; the
                // finally block restarts it after an early return or an exception.
                ListLogTimer.Stop();
                if (ThisView == null)
                    return;
                while (ListLogItems.Count > 0)
                {
                    LogItem Item = ListLogItems[0];
                    // The item leaves the queue before AddLog, so one that throws is dropped while
                    // later items stay queued for the next tick.
                    ListLogItems.RemoveAt(0);
                    ThisView.AddLog(Item);
                }
                return;
            }
            catch { return; }
            finally
            {
                ListLogTimer.Start();
            }
        }

        public void AddLog(LogItem item)
        {
            try
            {
                // The first log entry expands the log panel if it is collapsed.
                if (!App.MainModel.LogExpanded)
                {
                    App.MainModel.LogExpanded = true;
                }
                ListLogItems.Add(item);
            }
            catch { }
        }

        public void OnButPanelViewClear()
        {
            try
            {
                if (ThisView == null)
                    return;
                ThisView.LogClear();
            }
            catch { }
        }

        /// <summary>
        /// A separator has an empty MessageBlock, which ends the backward scan in FindLastItem.
        /// </summary>
        internal void AddSeparator(string text)
        {
            LogItem item = new LogItem();
            item.MessageBlock = "";
            item.MessageType = "";
            item.Text = text;
            item.ForegroundColor = Colors.DarkBlue;
            ListLogItems.Add(item);
        }

        internal void SetFilter(string text)
        {
            try
            {
                if (ThisView == null)
                    return;
                ThisView.SetFilter(text);
            }
            catch
            {
                return;
            }
        }

        internal List<LogItem> GetCurrentItems()
        {
            try
            {
                if (ThisView == null)
                    return null;
                return ThisView.GetCurrentItems();
            }
            catch
            {
                return null;
            }
        }

        internal void AddVarToWatchWindow(string name)
        {
            try
            {
                // Queued entries not yet shown are searched before the view's items.
                LogItem logItem = FindLastItem(name);
                if (logItem == null)
                    logItem = ThisView?.FindLastItem(name);
                if (logItem == null)
                {
                    LogItem newVarWatchInfo = new() { MessageBlock = name, Text = "", MessageType = "" , RawObject = null};
                    return;
                }
            }
            catch { }
        }

        /// <summary>
        /// Scans from the newest entry backwards and stops at the first item whose MessageBlock
        /// counts as empty, such as a separator, so only entries after the latest separator can
        /// match; names are compared ignoring case.
        /// </summary>
        LogItem? FindLastItem(string messageBlock)
        {
            try
            {
                for (int i = ListLogItems.Count - 1; i >= 0; i--)
                {
                    LogItem Item = ListLogItems[i];
                    if (Item != null)
                    {
                        if (Item.MessageBlock.IsEmpty()) break;
                        if (Item.MessageBlock.Equals(messageBlock, StringComparison.OrdinalIgnoreCase))
                            return Item;
                    }
                }
            }
            catch { }
            return null;
        }
    }
}
