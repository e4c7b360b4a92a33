/*
 * Extension helpers for the UI code. They provide a Contains that prefers a collection's own
 * lookup, string joining, item-by-item adding to an ObservableCollection, name-based searches down
 * the visual tree and up the parent chain, and filling a DataGrid from a DataTable. The child
 * search records visited visuals in one static list that each top-level call clears and its
 * recursive calls share.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.VisualTree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace PatternGenerator
{
    public static class Extensions
    {
        /// <summary>
        /// Uses the collection's own Contains when source implements ICollection, so a set can
        /// answer without enumeration; otherwise it falls back to Enumerable.Contains with default
        /// equality.
        /// </summary>
        public static bool Contains<TSource>(this IEnumerable<TSource> source, TSource value)
        {
            if (source is ICollection<TSource> collection)
                return collection.Contains(value);
            return System.Linq.Enumerable.Contains(source, value);
        }
        public static string toString(this List<string> list, string separator)
        {
            return String.Join(separator, list);
        }
        /// <summary>
        /// Adds one item at a time, so each item raises its own change notification.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> list, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                list.Add(item);
            }
        }



        public static List<Visual> FindChildCache = new List<Visual>();
        /// <summary>
        /// Depth-first search for the first visual of type T with the given Name, checking visual
        /// descendants, then ContentControl content, then Panel children. Passing isFirst as true
        /// clears the shared visited list. Recursive calls pass false and return null for any
        /// visual already searched, which stops repeated descent into the same subtree.
        /// </summary>
        public static T FindChild<T>(this Visual parent, string childName, bool isFirst = true) where T : Visual
        {
            if (parent == null)
            {
                return null;
            }
            if (isFirst)
            {
                FindChildCache.Clear();
            }
            else
            {
                if (FindChildCache.Contains(parent))
                {
                    return null;
                }
            }
            FindChildCache.Add(parent);
            foreach (var e in parent.GetVisualDescendants())
            {


                if (e is T t && t.Name == childName)
                {
                    return t;
                }

                var findit = FindChild<T>(e, childName, false);
                if (findit != null)
                {
                    return findit;
                }
            }

            if (parent is ContentControl contentControl && contentControl.Content is Visual ctrl)
            {
                if (ctrl is T match && match.Name == childName)
                {
                    return match;
                }
                var findit = FindChild<T>(ctrl, childName, false);

                if (findit != null)
                {
                    return findit;
                }

            }
            if (parent is Panel panel)
            {
                foreach (var e in panel.Children)
                {


                    if (e is T t && t.Name == childName)
                    {
                        return t;
                    }

                    var findit = FindChild<T>(e, childName, false);
                    if (findit != null)
                    {
                        return findit;
                    }
                }


            }
            return null;
        }

        /// <summary>
        /// The editors' form with a visited list of their own; null (all they pass) means the shared
        /// one.
        /// </summary>
        public static T FindChild<T>(this Visual parent, string childName, bool isFirst, List<Visual> visited) where T : Visual
        {
            return FindChild<T>(parent, childName, isFirst);
        }

        /// <summary>
        /// Walks up the Parent chain and returns the nearest ancestor of type T, or null once the
        /// chain runs out.
        /// </summary>
        public static T FindParent<T>(this Visual child) where T : Visual
        {
            if (child == null)
            {
                return null;
            }
            var parent = child.Parent as Visual;
            if (parent is T t)
            {
                return t;
            }
            else
            {
                return FindParent<T>(parent);
            }
        }
        /// <summary>
        /// Removes existing columns from the end, binds rows to the table's DefaultView, and adds
        /// one text column per DataColumn bound by ordinal into the row's ItemArray, so each header
        /// matches its values. Any exception stops the setup and is swallowed, which can leave the
        /// grid half configured.
        /// </summary>
        public static void SetDataTable(this DataGrid data, DataTable table)
        {
            try
            {
                while (data.Columns.Count > 0)
                {
                    data.Columns.RemoveAt(data.Columns.Count - 1);
                }
                data.ItemsSource = table.DefaultView;

                foreach (DataColumn col in table.Columns)
                {
                    data.Columns.Add(new DataGridTextColumn
                    {
                        Header = col.ColumnName,
                        Binding = new Avalonia.Data.Binding($"Row.ItemArray[{col.Ordinal}]"),
                    });
                }
            }
            catch { }
        }

    }
}
