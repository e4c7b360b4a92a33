/*
 * Backs a find-and-replace dialog: it holds the search and replacement text, option flags seeded
 * from Infrastructure.Settings.Instance, and two histories of recent texts, and SaveSetting copies
 * all of them back. Four commands route to OnFindNext, OnFindAll, OnReplace and OnReplaceAll,
 * which drive a ClassFindReplaceControl built around this view model and report through
 * App.MainModel. LastFindReplaceItem is the shared state: each search stores the current match
 * there, and the replace methods act on it, call ClearReplaced, then search again. CorrectText and
 * GetReplaceText apply the match-case option to text that callers pass in.
 */
using Avalonia.Media;
using DiagramDesigner.Models;
using MVVM_Framework;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using static DiagramDesigner.ClassFindReplaceControl;

namespace DiagramDesigner.ViewModels
{
    public class FindReplaceViewModel : BindableBase
    {
        /// <summary>
        /// Bound to the dialog, and also rewritten by AddListFindTexts and GetFindAll.
        /// </summary>
        public string FindText
        {
            get { return _FindText; }
            set { SetProperty(ref _FindText, value); }
        }
        private string _FindText = "";

        public string ReplaceText
        {
            get { return _ReplaceText; }
            set { SetProperty(ref _ReplaceText, value); }
        }
        private string _ReplaceText = "";

        /// <summary>
        /// Search-area flag; like the other option flags below, its backing field starts from the
        /// stored setting and SaveSetting writes it back.
        /// </summary>
        public bool FindAreaBlockName
        {
            get { return _FindAreaBlockName; }
            set { SetProperty(ref _FindAreaBlockName, value); }
        }
        private bool _FindAreaBlockName
            = Infrastructure.Settings.Instance.FindAreaBlockName;

        public bool FindAreaVariable
        {
            get { return _FindAreaVariable; }
            set { SetProperty(ref _FindAreaVariable, value); }
        }
        private bool _FindAreaVariable
            = Infrastructure.Settings.Instance.FindAreaVariable;

        public bool FindAreaBlockProperty
        {
            get { return _FindAreaBlockProperty; }
            set { SetProperty(ref _FindAreaBlockProperty, value); }
        }
        private bool _FindAreaBlockProperty
            = Infrastructure.Settings.Instance.FindAreaBlockProperty;

        public bool FindAreaValueDefault
        {
            get { return _FindAreaValueDefault; }
            set { SetProperty(ref _FindAreaValueDefault, value); }
        }
        private bool _FindAreaValueDefault =
            Infrastructure.Settings.Instance.FindAreaValueDefault;

        public bool FindAreaSelector
        {
            get { return _FindAreaSelector; }
            set { SetProperty(ref _FindAreaSelector, value); }
        }
        private bool _FindAreaSelector
            = Infrastructure.Settings.Instance.FindAreaSelector;

        public bool FindAreaDisplayName
        {
            get { return _FindAreaDisplayName; }
            set { SetProperty(ref _FindAreaDisplayName, value); }
        }
        private bool _FindAreaDisplayName
            = Infrastructure.Settings.Instance.FindAreaDisplayName;

        /// <summary>
        /// Setting this true clears FindWhoAll. Setting it false leaves the other flag alone, so
        /// both can be false. The nested setter sees false and stops, so the two setters do not
        /// loop.
        /// </summary>
        public bool FindWhoCurrent
        {
            get { return _FindWhoCurrent; }
            set
            {
                SetProperty(ref _FindWhoCurrent, value);
                if (value) FindWhoAll = false;
            }
        }
        private bool _FindWhoCurrent
            = Infrastructure.Settings.Instance.FindWhoCurrent;

        /// <summary>
        /// Mirror of FindWhoCurrent: true clears it, false changes nothing else. When true,
        /// OnReplaceAll asks for confirmation first.
        /// </summary>
        public bool FindWhoAll
        {
            get { return _FindWhoAll; }
            set
            {
                SetProperty(ref _FindWhoAll, value);
                if (value) FindWhoCurrent = false;
            }
        }
        private bool _FindWhoAll
            = Infrastructure.Settings.Instance.FindWhoAll;

        public bool FindMatchCase
        {
            get { return _FindMatchCase; }
            set { SetProperty(ref _FindMatchCase, value); }
        }
        private bool _FindMatchCase
            = Infrastructure.Settings.Instance.FindMatchCase;

        public bool FindMatchWholeWord
        {
            get { return _FindMatchWholeWord; }
            set { SetProperty(ref _FindMatchWholeWord, value); }
        }
        private bool _FindMatchWholeWord
            = Infrastructure.Settings.Instance.FindMatchWholeWord;


        public ICommand FindAllCommand { get; }
        public ICommand FindNextCommand { get; }
        public ICommand ReplaceAllCommand { get; }
        public ICommand ReplaceCommand { get; }


        /// <summary>
        /// Recent search texts, newest first. A null stored array becomes an empty list.
        /// </summary>
        public ObservableCollection<string> ListFindTexts { get; private set; }
            = new ObservableCollection<string>(
                Infrastructure.Settings.Instance.ListFindTexts ?? new string[0]);

        public ObservableCollection<string> ListReplaceTexts { get; private set; }
            = new ObservableCollection<string>(
                Infrastructure.Settings.Instance.ListReplaceTexts ?? new string[0]);

        public enum InitialShowEnum
        {
            None,
            Find,
            Replace
        }
        public InitialShowEnum InitialShow { get; set; }

        /// <summary>
        /// Current match. Null means there is none, so OnReplace and OnReplaceAll search before
        /// replacing.
        /// </summary>
        private FindReplaceItem LastFindReplaceItem;
        private ClassFindReplaceControl FindReplaceControl;

        public FindReplaceViewModel()
        {
            // The control receives this view model before the commands that use it are created.
            FindReplaceControl = new ClassFindReplaceControl(this);

            FindAllCommand = ReactiveCommand.Create(OnFindAll);
            FindNextCommand = ReactiveCommand.Create(OnFindNext);
            ReplaceAllCommand = ReactiveCommand.Create(OnReplaceAll);
            ReplaceCommand = ReactiveCommand.Create(OnReplace);
        }

        /// <summary>
        /// Histories are stored as array snapshots; later edits to the collections are not
        /// reflected until the next call.
        /// </summary>
        internal void SaveSetting()
        {
            Infrastructure.Settings.Instance.ListFindTexts
                = ListFindTexts.ToArray();
            Infrastructure.Settings.Instance.ListReplaceTexts
                = ListReplaceTexts.ToArray();

            Infrastructure.Settings.Instance.FindAreaBlockName
                = FindAreaBlockName;
            Infrastructure.Settings.Instance.FindAreaVariable
                = FindAreaVariable;
            Infrastructure.Settings.Instance.FindAreaBlockProperty
                = FindAreaBlockProperty;
            Infrastructure.Settings.Instance.FindAreaValueDefault
                = FindAreaValueDefault;
            Infrastructure.Settings.Instance.FindAreaSelector
                = FindAreaSelector;
            Infrastructure.Settings.Instance.FindAreaDisplayName
                = FindAreaDisplayName;

            Infrastructure.Settings.Instance.FindWhoCurrent
                = FindWhoCurrent;
            Infrastructure.Settings.Instance.FindWhoAll
                = FindWhoAll;
            Infrastructure.Settings.Instance.FindMatchCase
                = FindMatchCase;
            Infrastructure.Settings.Instance.FindMatchWholeWord
                = FindMatchWholeWord;
        }

        /// <summary>
        /// Finds one match, passing false where OnFindAll and GetFindAll pass true, and shows it.
        /// On no match it logs a black message and leaves LastFindReplaceItem null, which ends the
        /// OnReplaceAll loop. Exceptions are swallowed.
        /// </summary>
        public void OnFindNext()
        {
            try
            {
                if (FindText.Length == 0) return;

                AddListFindTexts(FindText);

                LastFindReplaceItem = FindReplaceControl.FindNext(false);
                if (LastFindReplaceItem == null)
                {
                    App.MainModel.AddLogMessage(new LogItem
                    {
                        Text = Languages.Properties.Resources.FindNotFound,
                        ForegroundColor = Colors.Black
                    });
                    return;
                }

                App.MainModel.ShowFindReplaceItem(LastFindReplaceItem, false);
            }
            catch { }
        }

        /// <summary>
        /// Keeps a most-recent-first list of at most 10 entries. Example: [a,b,c] with "c" gives
        /// IndexOf 2, then Remove and Insert give [c,a,b]. If the text is already first, the list
        /// is left untouched. If it is absent, Remove does nothing.
        /// </summary>
        private void AddListFindTexts(string findText)
        {
            try
            {
                if (ListFindTexts.IndexOf(findText) == 0) return;

                ListFindTexts.Remove(findText);
                ListFindTexts.Insert(0, findText);

                while (ListFindTexts.Count > 10)
                    ListFindTexts.RemoveAt(ListFindTexts.Count - 1);

                FindText = findText;
            }
            catch { }
        }

        /// <summary>
        /// Collects every match without logging, showing or recording history, but it overwrites
        /// FindText. ResetItems restarts the scan, and FindNext(true) repeats until null. If an
        /// exception occurs, the matches gathered so far are still returned.
        /// </summary>
        public List<FindReplaceItem> GetFindAll(string searchText)
        {
            List<FindReplaceItem> ret = new List<FindReplaceItem>();

            try
            {
                if (string.IsNullOrEmpty(searchText)) return ret;

                FindText = searchText;

                FindReplaceControl.ResetItems();

                LastFindReplaceItem = FindReplaceControl.FindNext(true);
                while (LastFindReplaceItem != null)
                {
                    ret.Add(LastFindReplaceItem);

                    LastFindReplaceItem = FindReplaceControl.FindNext(true);
                }
            }
            catch { }

            return ret;
        }

        /// <summary>
        /// Same scan as GetFindAll, but each match is shown as it is found, with gray start and
        /// completion log lines around the scan.
        /// </summary>
        public void OnFindAll()
        {
            try
            {
                if (FindText.Length == 0) return;

                AddListFindTexts(FindText);
                LogItem logItem = new LogItem
                {
                    Text = Languages.Properties.Resources.FindAllStart,
                    ForegroundColor = Colors.Gray
                };
                App.MainModel.AddLogMessage(logItem);

                FindReplaceControl.ResetItems();

                LastFindReplaceItem = FindReplaceControl.FindNext(true);
                while (LastFindReplaceItem != null)
                {
                    App.MainModel.ShowFindReplaceItem(LastFindReplaceItem, false);

                    LastFindReplaceItem = FindReplaceControl.FindNext(true);
                }

                logItem = new LogItem
                {
                    Text = Languages.Properties.Resources.FindAllCompleted,
                    ForegroundColor = Colors.Gray
                };
                App.MainModel.AddLogMessage(logItem);
            }
            catch { }
        }

        /// <summary>
        /// This is async void, so callers cannot await it, and exceptions after the await are also
        /// swallowed by the catch.
        /// </summary>
        public async void OnReplaceAll()
        {
            try
            {
                if (FindText.Length == 0) return;

                AddListReplaceTexts(ReplaceText);

                if (FindWhoAll)
                {
                    var  msgBox_ret = await MessageBox.MessageQuestion(
                        Languages.Properties.Resources.FindReplaceAllQuestion,
                        Languages.Properties.Resources.DiagramDesigner);
                    // Any answer other than Yes cancels before anything is replaced.
                    if (msgBox_ret != MsBox.Avalonia.Enums.ButtonResult.Yes) return;
                }

                // Each pass replaces the current match, clears replaced state in the control, and
                // lets OnFindNext set the next match. The loop ends when OnFindNext leaves the
                // item null, either after logging not-found or after swallowing an exception. If
                // there is no match at all, the completion message is still logged.
                if (LastFindReplaceItem == null) OnFindNext();
                while (LastFindReplaceItem != null)
                {
                    LastFindReplaceItem.Replace();

                    FindReplaceControl.ClearReplaced();

                    OnFindNext();
                }

                LogItem logItem = new LogItem
                {
                    Text = Languages.Properties.Resources.FindReplaceAllCompleted,
                    ForegroundColor = Colors.Gray
                };
                App.MainModel.AddLogMessage(logItem);
            }
            catch { }
        }

        /// <summary>
        /// If there is no current match, one is found and shown and then replaced immediately.
        /// After the replacement, the next match is found so the following click replaces that one.
        /// </summary>
        public void OnReplace()
        {
            try
            {
                if (FindText.Length == 0) return;

                AddListReplaceTexts(ReplaceText);

                if (LastFindReplaceItem == null) OnFindNext();
                if (LastFindReplaceItem == null) return;
                LastFindReplaceItem.Replace();

                FindReplaceControl.ClearReplaced();

                OnFindNext();
            }
            catch { }
        }

        /// <summary>
        /// Same ten-entry most-recent-first history as AddListFindTexts, except that an empty
        /// replacement is never recorded.
        /// </summary>
        private void AddListReplaceTexts(string replaceText)
        {
            try
            {
                if (replaceText.Length == 0) return;

                if (ListReplaceTexts.IndexOf(replaceText) == 0) return;

                ListReplaceTexts.Remove(replaceText);
                ListReplaceTexts.Insert(0, replaceText);

                while (ListReplaceTexts.Count > 10)
                    ListReplaceTexts.RemoveAt(ListReplaceTexts.Count - 1);

                ReplaceText = replaceText;
            }
            catch { }
        }

        /// <summary>
        /// Null becomes empty. Without match case, both sides are lowercased so comparing two
        /// corrected strings ignores case, for example "Foo" becomes "foo".
        /// </summary>
        internal string CorrectText(string text)
        {
            text = text ?? "";
            if (!FindMatchCase)
                text = text.ToLower();
            return text;
        }

        /// <summary>
        /// Passes through the control's flag unchanged.
        /// </summary>
        internal bool CanOnFindNext()
        {
            return FindReplaceControl.CanOnFindNext;
        }

        /// <summary>
        /// Replaces every occurrence using ordinal comparison. For "Abc abc" with find "abc" and
        /// replace "x", the result is "x x" without match case and "Abc x" with it. An empty
        /// FindText makes string.Replace throw ArgumentException.
        /// </summary>
        internal string GetReplaceText(string value)
        {
            value = value ?? "";

            string ret;
            if (FindMatchCase)
                ret = value.Replace(FindText, ReplaceText, StringComparison.Ordinal);
            else
                ret = value.Replace(FindText, ReplaceText, StringComparison.OrdinalIgnoreCase);

            return ret;
        }
    }
}
