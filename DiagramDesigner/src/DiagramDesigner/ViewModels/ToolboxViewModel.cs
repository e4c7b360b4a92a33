/*
 * Builds the block palette from the palette service and sets each group's and item's Invisible and
 * IsExpanded flags in place. Every rebuild runs GetAllToolBoxes(), which applies the stored
 * LastFilter (plain text, "in:" or "out:" type search), then lets HideBlocks apply the fixed and
 * work-mode hides. Rebuilds are triggered by construction, by the service's NeedUpdateToolbox
 * event, by a WorkModeBlocks change, by a new filter and by a my-blocks editor reporting a change.
 * Editors are cached per blocks file in ListEdits, and their MyBlocksChanged events feed back into
 * UpdateMyBlocks.
 */
using DiagramDesigner.Infrastructure;
using MVVM_Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DiagramDesigner.Services;
using System.Threading.Tasks;
using ToolboxDesigner;
using ToolboxDesigner.Core;
using Avalonia.Controls;
using Material.Icons;
using MsBox.Avalonia.Enums;
using MsBox.Avalonia;
using EditMyBlocks;

namespace DiagramDesigner.ViewModels
{
    /// <summary>
    /// Fills the block palette from the palette service and hides blocks by the search filter and
    /// the work mode.
    /// </summary>
    public class ToolboxViewModel : ViewModelBase
    {
        /// <summary>
        /// The constructor subscribes to this service's NeedUpdateToolbox event, so the service can
        /// force a rebuild that keeps the current filter.
        /// </summary>
        public IPaletteService paletteService;
        /// <summary>
        /// Raised only by OnSetSearchText; nothing here applies the text, since LastFilter changes
        /// only through GetAllToolBoxes(string).
        /// </summary>
        public event EventHandler<string> SetSearchText;
        /// <summary>
        /// Takes the blocks file name as its parameter and opens that file's editor through
        /// OnMyBlockEdit.
        /// </summary>
        public ICommand MyBlockEditCommand { get; }
        /// <summary>
        /// Changing the work mode saves it to settings and rebuilds the palette, since HideBlocks
        /// reads the saved value.
        /// </summary>
        private int _WorkModeBlocks;
        public int WorkModeBlocks
        {
            get
            {
                return _WorkModeBlocks;
            }
            set
            {
                // An unchanged value returns here, before the settings are saved or the palette
                // rebuilt.
                if (_WorkModeBlocks == value)
                    return;
                _WorkModeBlocks = value;
                Settings.Instance.WorkModeBlocks = value;
                Settings.Instance.Save();
                // The parameterless overload keeps LastFilter, so the current search stays applied
                // under the new mode.
                GetAllToolBoxes();
            }
        }
        /// <summary>
        /// Rebuilds clear and refill this instance rather than assigning a new collection.
        /// </summary>
        public ObservableCollection<ToolboxSettings> ExternalToolboxList { get; set; } = new ObservableCollection<ToolboxSettings>();

        /// <summary>
        /// Keyed by blocks file name; entries are added by ShowEditMyBlocks and never removed in
        /// this class.
        /// </summary>
        private Dictionary<string, ClassMain> ListEdits = new Dictionary<string, ClassMain>();
        /// <summary>
        /// Holds the lower-cased filter; "" means no filter, which is also the starting state.
        /// </summary>
        private string LastFilter = "";
        private Object UpdateMyBlocksLock = new object();

        public ToolboxViewModel(IPaletteService _paletteService)
        {
            paletteService = _paletteService;
            paletteService.NeedUpdateToolbox += PaletteService_NeedUpdateToolbox;
            MyBlockEditCommand = ReactiveCommand.Create<string>(OnMyBlockEdit);
            // The backing field is set directly, so construction neither saves the setting nor
            // triggers an extra rebuild.
            _WorkModeBlocks = Settings.Instance.WorkModeBlocks;
            GetAllToolBoxes("");
        }

        private void PaletteService_NeedUpdateToolbox(object sender, EventArgs e)
        {
            GetAllToolBoxes();
        }

        /// <summary>
        /// A null filter throws at ToLower before any state changes; ToLower uses the current
        /// culture.
        /// </summary>
        internal void GetAllToolBoxes(string filter)
        {
            // The filter is lower-cased once here; the comparisons below lower-case only the block
            // side.
            LastFilter = filter.ToLower();
            GetAllToolBoxes();
        }

        /// <summary>
        /// Linear search over all groups, hidden ones included, for an item whose InternalName
        /// matches exactly and case-sensitively; gives the first such group, or null when none
        /// matches.
        /// </summary>
        internal ToolboxSettings GetToolboxSettings(string internalName)
        {
            foreach (ToolboxSettings toolBox in ExternalToolboxList)
            {
                foreach (ToolboxItemSettings item in toolBox.ItemsSettings)
                {
                    if (item.InternalName == internalName)
                    {
                        return toolBox;
                    }
                }
            }
            return null;
        }

        internal void GetAllToolBoxes()
        {
            // The list is fetched outside the try, so an exception from the service propagates and
            // no change notification is raised.
            ObservableCollection<ToolboxSettings> list = paletteService.GetAllToolBoxes();

            try
            {
                ExternalToolboxList.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    ToolboxSettings toolbox = list[i];
                    ExternalToolboxList.Add(toolbox);

                    // With no filter every block is shown and every group collapsed.
                    if (LastFilter.Length == 0)
                    {
                        for (int j = 0; j < toolbox.ItemsSettings.Count; j++)
                        {
                            toolbox.ItemsSettings[j].Invisible = false;
                        }
                        toolbox.Invisible = false;
                        toolbox.IsExpanded = false;
                    }
                    else if (LastFilter.StartsWith("in:"))
                    {
                        // For example "in:int" leaves "int"; an item stays visible when any
                        // non-output property has a ValueType that lower-cases to exactly "int",
                        // so "Int32" would not match.
                        string filter =  LastFilter.Substring("in:".Length);
                        // Stays true unless at least one item survives, so a group with no items
                        // is hidden too.
                        bool boxHidden = true;
                        for (int j = 0; j < toolbox.ItemsSettings.Count; j++)
                        {
                            toolbox.ItemsSettings[j].Invisible = true;
                            foreach (var property in toolbox.ItemsSettings[j].Properties)
                            {
                                if (string.IsNullOrEmpty(property.ValueType))
                                    continue;
                                if (property.CatalogName == "Output")
                                    continue;
                                // The comparison is exact, unlike the text search, which matches
                                // substrings.
                                if (property.ValueType.ToLower() == filter)
                                {
                                    toolbox.ItemsSettings[j].Invisible = false;
                                    break;
                                }
                            }
                            if (!toolbox.ItemsSettings[j].Invisible)
                            {
                                boxHidden = false;
                            }
                        }
                        toolbox.Invisible = boxHidden;
                        toolbox.IsExpanded = true;
                    }
                    else if (LastFilter.StartsWith("out:"))
                    {
                        // For example "out:bool" shows only items with an "Output" property whose
                        // ValueType lower-cases to "bool".
                        string filter = LastFilter.Substring("out:".Length);
                        bool boxHidden = true;
                        for (int j = 0; j < toolbox.ItemsSettings.Count; j++)
                        {
                            toolbox.ItemsSettings[j].Invisible = true;
                            foreach (var property in toolbox.ItemsSettings[j].Properties)
                            {
                                if (string.IsNullOrEmpty(property.ValueType))
                                    continue;
                                // "out:type" is the same test limited to properties in the
                                // "Output" catalog.
                                if (property.CatalogName != "Output")
                                    continue;
                                if (property.ValueType.ToLower() == filter)
                                {
                                    toolbox.ItemsSettings[j].Invisible = false;
                                    break;
                                }
                            }
                            if (!toolbox.ItemsSettings[j].Invisible)
                            {
                                boxHidden = false;
                            }
                        }
                        toolbox.Invisible = boxHidden;
                        toolbox.IsExpanded = true;
                    } else
                    {
                        // Because the caption test runs inside the item loop, a group with no
                        // items stays hidden even when its caption matches.
                        bool boxHidden = true;
                        for (int j = 0; j<toolbox.ItemsSettings.Count; j++)
                        {
                            bool ok = false;
                            // A match on the group caption shows every block in that group.
                            if (toolbox.Caption.ToLower().Contains(LastFilter))
                                ok = true;
                            if (toolbox.ItemsSettings[j].DisplayName.ToLower().Contains(LastFilter))
                                ok = true;
                            if (toolbox.ItemsSettings[j].FriendlyName.ToLower().Contains(LastFilter))
                                ok = true;
                            toolbox.ItemsSettings[j].Invisible = !ok;
                            if (!toolbox.ItemsSettings[j].Invisible)
                            {
                                boxHidden = false;
                            }
                        }
                        toolbox.Invisible = boxHidden;
                        toolbox.IsExpanded = true;
                    }
                }
                // The "Main Blocks" group is always left expanded, whatever the filter.
                ToolboxSettings toolbox_main = ExternalToolboxList.FirstOrDefault((tb) => tb.Name == "Main Blocks");
                if (toolbox_main != null)
                {
                    toolbox_main.IsExpanded = true;
                }
                // Runs after filtering so these blocks stay hidden even when the filter matches
                // them.
                HideBlocks();
            }
            catch
            {
                // On an error the list may be partly filled; the finally block still raises the
                // change notification.
                return;
            }
            finally
            {
                // Raised once per rebuild even though the collection instance is unchanged, so
                // views bound to the property refresh as a whole.
                OnPropertyChanged("ExternalToolboxList");
            }
        }

        /// <summary>
        /// Only ever sets Invisible to true, so it can narrow but never widen what the filter left
        /// visible; an exception stops it part way with no error reported.
        /// </summary>
        private void HideBlocks()
        {
            try
            {
                for (int i = 0; i < ExternalToolboxList.Count; i++)
                {
                    ToolboxSettings toolbox = ExternalToolboxList[i];
                    // True while every item seen so far is hidden; a group without items stays
                    // true and is hidden.
                    bool itemHidden = true;
                    for (int j = 0; j < toolbox.ItemsSettings.Count; j++)
                    {
                        ToolboxItemSettings item = toolbox.ItemsSettings[j];
                        //Hiding the PointConnector block
                        if (item.InternalName == "PointConnector")
                        {
                            item.Invisible = true;
                        }
                        // Reads the saved setting rather than the backing field; the
                        // WorkModeBlocks setter saves before rebuilding, so the new mode applies
                        // at once. For example, with mode 1 an item with LinuxAvailable false is
                        // hidden.
                        if (Settings.Instance.WorkModeBlocks == 1)
                            //Hide "Linux not available" blocks
                            if (item.LinuxAvailable == false)
                            {
                                item.Invisible = true;
                            }
                        if (!item.Invisible)
                        {
                            itemHidden = false;
                        }
                    }
                    // A group is only ever hidden here, never shown again, so groups already
                    // hidden by the filter stay hidden.
                    if (itemHidden)
                    {
                        toolbox.Invisible = itemHidden;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Parallel.Invoke returns only after UpdateMyBlocks has finished.
        /// </summary>
        private void CEditMyBlocks_MyBlocksChanged(object sender, string e)
        {
            // Runs the update on the calling thread; the lock serializes updates from several
            // editor windows.
            Parallel.Invoke(() => { UpdateMyBlocks(e); });
        }

        /// <summary>
        /// Reloads one blocks file in the palette service and rebuilds the palette with the current
        /// filter; any exception is swallowed, so a failed reload leaves the palette as it was.
        /// </summary>
        void UpdateMyBlocks(string fileMyBlocks)
        {
            try
            {
                lock (UpdateMyBlocksLock)
                {
                    paletteService.UpdateMyBlocks(fileMyBlocks);
                    GetAllToolBoxes();
                    // Done after the rebuild, because with no filter the rebuild collapses every
                    // group and would undo this expansion.
                    var toolbox_myblocks = ExternalToolboxList.FirstOrDefault((tb) => tb.FileName == fileMyBlocks);
                    if (toolbox_myblocks != null)
                    {
                        toolbox_myblocks.IsExpanded = true;
                    }
                }
            }
            catch { }
        }

        public void OnSetSearchText(string text)
        {
            SetSearchText?.Invoke(this, text);
        }

        /// <summary>
        /// Interpolation turns a null parameter into an empty string and any other object into its
        /// ToString text before the IsEmpty check.
        /// </summary>
        public void OnMyBlockEdit(object obj)
        {
            string file = $"{obj}";
            if (file.IsEmpty())
            {
                return;
            }
            ShowEditMyBlocks(file);
        }        

        /// <summary>
        /// Initialize runs before the editor is cached, so an editor whose Initialize throws is not
        /// stored and a later call creates a new one; every exception is swallowed and no window is
        /// shown.
        /// </summary>
        internal void ShowEditMyBlocks(string fileMyBlocks)
        {
            try
            {
                // One editor is created and kept per blocks file, so opening the same file again
                // reuses its window and event handler.
                if (!ListEdits.ContainsKey(fileMyBlocks))
                {
                    ClassMain CEditMyBlocks = new ClassMain();
                    CEditMyBlocks.MyBlocksChanged += CEditMyBlocks_MyBlocksChanged;
                    CEditMyBlocks.Initialize(MainHelpers.Paths.PathMyBlocks, fileMyBlocks);
                    ListEdits[fileMyBlocks] = CEditMyBlocks;
                }
                // Every cached editor takes the current backup path before one is shown.
                UpdateBackupData();
                ListEdits[fileMyBlocks].ShowForm();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Public so the backup path can be pushed to every already-open editor; editors created
        /// later receive it when ShowEditMyBlocks calls this.
        /// </summary>
        public void UpdateBackupData()
        {
            foreach (var CEditMyBlocks in ListEdits)
            {
                CEditMyBlocks.Value.BackupPath = Settings.Instance.MyBlocksBackupPath;
            }
        }

        /// <summary>
        /// Only asks the service to update; this method does not rebuild ExternalToolboxList
        /// itself.
        /// </summary>
        internal void UpdateToolboxList()
        {
            paletteService.UpdateToolboxList();
        }
    }
}
