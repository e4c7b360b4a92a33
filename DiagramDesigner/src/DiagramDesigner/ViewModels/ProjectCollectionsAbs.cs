/*
 * Four list types that keep project tree items ordered by display name as items are added. The
 * references list ignores an item whose ItemValue is already present, then re-sorts with
 * List.Sort. The folder, file and link lists append and then run an adjacent-swap pass that
 * restarts from the front after every swap. Each Add hides List.Add with `new`, so calls made
 * through a List<T> or IList reference bypass the ordering and duplicate check.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Models;
using System;
using System.Collections.Generic;

namespace DiagramDesigner.ViewModels
{
    internal class ReferencesItemCollection : List<ReferencesItem>
    {
        public new void Add(ReferencesItem item)
        {
            for (int i = 0; i < Count; i++)
            {
                // Values are compared with ordinal string equality, and the item already in the
                // list wins over the new one.
                if (this[i].ItemValue == item.ItemValue)
                {
                    return;
                }
            }
            base.Add(item);
            // List.Sort is not stable, and string.CompareTo compares by the current culture, so
            // the order can vary between locales.
            Sort(SortItems);
        }
        private int SortItems(ReferencesItem x, ReferencesItem y)
        {
            // A null item sorts ahead of any non-null one.
            if (x == null) { return -1; }
            if (y == null) { return 1; }
            return x.DisplayName.CompareTo(y.DisplayName);
        }
    }
    internal class ProjectFolderItemCollection : List<ProjectFolderItem>
    {
        public new void Add(ProjectFolderItem item)
        {
            base.Add(item);
            SortInternal();
        }
        private void SortInternal()
        {
            for (int i = 0; i < Count; i++)
            {
                // Stops before the last index, which has no next item to compare with.
                if (i + 1 >= Count) { break; }
                if (this[i].DisplayName.CompareTo(this[i + 1].DisplayName) > 0)
                {
                    // Swaps the adjacent pair, and i = -1 makes the loop's i++ restart at 0.
                    // Example: ["b","c","a"] swaps c and a to give ["b","a","c"], restarts, swaps
                    // b and a to give ["a","b","c"], and then passes without a swap.
                    Reverse(i, 2);
                    i = -1;
                }
            }
        }
    }
    internal class ProjectFileItemCollection : List<ProjectFileItem>
    {
        public new void Add(ProjectFileItem item)
        {
            base.Add(item);
            SortInternal();
        }
        private void SortInternal()
        {
            for (int i = 0; i < Count; i++)
            {
                if (i + 1 >= Count) { break; }
                if (this[i].DisplayName.CompareTo(this[i + 1].DisplayName) > 0)
                {
                    Reverse(i, 2);
                    i = -1;
                }
            }
        }
    }

    internal class ProjectLinkItemCollection : List<ProjectLinkItem>
    {
        public new void Add(ProjectLinkItem item)
        {
            base.Add(item);
            SortInternal();
        }
        private void SortInternal()
        {
            for (int i = 0; i < Count; i++)
            {
                if (i + 1 >= Count) { break; }
                if (this[i].DisplayName.CompareTo(this[i + 1].DisplayName) > 0)
                {
                    Reverse(i, 2);
                    i = -1;
                }
            }
        }
    }
}
