/*
 * Keeps a browser-style back/forward history of visited diagrams as a list of tab navigation keys
 * plus a cursor. Add records a tab that was opened, dropping any forward entries first. MoveBack
 * and MoveForward shift the cursor and return the key found there. Add, Clear, MoveBack and
 * MoveForward each raise change notifications for CanBack and CanForward.
 */
using DiagramDesigner.Models;
using System.Collections.Generic;
using System.Linq;

namespace DiagramDesigner
{
    public class ClassNavigation : MVVM_Framework.ViewModelBase
    {
        /// <summary>
        /// History of navigation keys; IndexDiagram points at the current entry and is -1 when the
        /// list is empty.
        /// </summary>
        private List<string> ListDiagrams = new List<string>();
        private int IndexDiagram = -1;

        internal void Add(TabItem curTab)
        {
            try
            {
                if (curTab.IsWelcome) { return; }
                // Skipped while a back/forward move is opening its tab, so following history does
                // not rewrite it, and while a project is being opened.
                if (App.MainModel.IsNavigationMove) { return; }
                if (App.MainModel.IsOpenProject) { return; }
                string key = curTab.NavigationKey;
                if (key.IsEmpty()) { return; }
                // remove
                try
                {
                    // Opening a diagram after going back discards the forward part: with [A,B,C]
                    // at index 0, adding D removes B and C, giving [A,D] at index 1.
                    if (IndexDiagram + 1 < ListDiagrams.Count)
                    {
                        int index = IndexDiagram + 1;
                        ListDiagrams.RemoveRange(index, ListDiagrams.Count - index);
                    }
                }
                catch
                {
                }
                // add
                if (ListDiagrams.LastOrDefault() != key)
                {
                    // Only the last remaining entry is compared, so reopening the current diagram
                    // adds nothing, while A,B,A is still recorded.
                    ListDiagrams.Add(key);
                }
                // add last
                IndexDiagram = ListDiagrams.Count - 1;
            }
            catch
            {
            }
            finally
            {
                OnPropertyChanged("CanBack");
                OnPropertyChanged("CanForward");
            }
        }

        /// <summary>
        /// True when an entry exists before the cursor, that is, when IndexDiagram is at least 1.
        /// </summary>
        internal bool CanBack
        {
            get
            {
                if (ListDiagrams.Count == 0) { return false; }
                int index = IndexDiagram - 1;
                if (index >= 0 && index < ListDiagrams.Count) { return true; }
                return false;
            }
        }

        internal bool CanForward
        {
            get
            {
                if (ListDiagrams.Count == 0) { return false; }
                int index = IndexDiagram + 1;
                if (index >= 0 && index < ListDiagrams.Count) { return true; }
                return false;
            }
        }

        internal void Clear()
        {
            IndexDiagram = -1;
            ListDiagrams.Clear();
            OnPropertyChanged("CanBack");
            OnPropertyChanged("CanForward");
        }

        /// <summary>
        /// Returns null and leaves the cursor where it is when there is no earlier entry; the
        /// notifications in finally are raised either way.
        /// </summary>
        internal string MoveBack()
        {
            try
            {
                if (ListDiagrams.Count == 0) { return null; }
                int index = IndexDiagram - 1;
                if (index >= 0 && index < ListDiagrams.Count)
                {
                    IndexDiagram = index;
                    return ListDiagrams[IndexDiagram];
                }
                return null;
            }
            finally
            {
                OnPropertyChanged("CanBack");
                OnPropertyChanged("CanForward");
            }
        }

        internal string MoveForward()
        {
            try
            {
                if (ListDiagrams.Count == 0) { return null; }
                int index = IndexDiagram + 1;
                if (index >= 0 && index < ListDiagrams.Count)
                {
                    IndexDiagram = index;
                    return ListDiagrams[IndexDiagram];
                }
                return null;
            }
            finally
            {
                OnPropertyChanged("CanBack");
                OnPropertyChanged("CanForward");
            }
        }
    }
}
