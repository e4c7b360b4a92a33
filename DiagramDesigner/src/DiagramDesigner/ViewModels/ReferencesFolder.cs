/*
 * A project tree node that groups the project's references. The constructor fills in a fixed set
 * of default assembly names, and Items drops duplicate values and keeps the list sorted by display
 * name. Children builds a fresh observable copy for the tree on each read, and the lookups and
 * GetCompiledList read Items in its sorted order.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Media;
using DiagramDesigner.Models;
using Languages.Properties;
using System.Collections;
using System.Collections.ObjectModel;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    internal class ReferencesFolder : TreeViewItem
    {
        private string _displayName = Languages.Properties.Resources.NameReferences;

        public string DisplayName => _displayName;

        public override string ToString()
        {
            return "ReferencesFolder";
        }

        public ProjectViewModel OwnerProject { get; internal set; } = null;
        public ReferencesItemCollection Items { get; set; } = new ReferencesItemCollection();
        public ReferencesFolder()
        {
            AddDefaultReferences();
        }
        /// <summary>
        /// Calling this again adds nothing, because Items ignores values already present. None of
        /// these names contain a separator, so each one is internal and displays as its value.
        /// </summary>
        public void AddDefaultReferences()
        {
            try
            {
                Items.Add(new ReferencesItem("Microsoft.CSharp"));
                Items.Add(new ReferencesItem("System"));
                Items.Add(new ReferencesItem("System.Core"));
                Items.Add(new ReferencesItem("System.Data"));
                Items.Add(new ReferencesItem("System.Data.DataSetExtensions"));
                Items.Add(new ReferencesItem("System.Deployment"));
                Items.Add(new ReferencesItem("System.IO"));
                Items.Add(new ReferencesItem("System.Linq"));
                Items.Add(new ReferencesItem("System.Net.Http"));
                Items.Add(new ReferencesItem("System.Text.Encoding"));
                Items.Add(new ReferencesItem("System.Windows.Forms"));
                Items.Add(new ReferencesItem("System.Web"));
                Items.Add(new ReferencesItem("System.Xml"));
            }
            catch
            {
            }
        }
        /// <summary>
        /// Each read returns a new collection, so editing it does not change Items, and later
        /// changes to Items do not show up in a collection handed out earlier.
        /// </summary>
        public IList Children
        {
            get
            {
                ObservableCollection<TreeViewItem> list = new ObservableCollection<TreeViewItem>();
                foreach (var item in Items)
                {
                    list.Add(item);
                }
                return list;
            }
        }

        /// <summary>
        /// Returns the first item whose value matches exactly, or null when none does.
        /// </summary>
        public ReferencesItem GetItem(string itemValue)
        {
            foreach (var item in Items)
            {
                if (item.ItemValue == itemValue)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// External references display only their file name, so two paths with the same file name
        /// match the same display name and the first one in sorted order is returned.
        /// </summary>
        public ReferencesItem GetItem2DisplayName(string displayName)
        {
            foreach (var item in Items)
            {
                if (item.DisplayName == displayName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// One value per line in sorted order, with a line break after the last one too. An empty
        /// Items list gives "".
        /// </summary>
        internal string GetCompiledList()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in Items)
            {
                sb.AppendLine(item.ItemValue);
            }
            return sb.ToString();
        }
    }
}
