/*
 * Shows the tables of the pattern held in Program.cPattern as a list of expandable editors and
 * routes user actions on them. Assigning Data rebuilds Items: each TableWork is wrapped in a
 * TableWorkItem, which gets copies of the enum name lists and is bound to the ListBox built in
 * InitializeComponent. The SelectGridItem overloads select a table and expand its editor. They can
 * also open a nested column or anchor section. Deletions confirm first, change the pattern,
 * rebuild everything and then reselect the edited table. Additions are passed to the host through
 * events.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Styling;
using Avalonia.Threading;
using MsBox.Avalonia.Enums;
using Newtonsoft.Json.Linq;
using OCRModules;
using static OCRModules.JsonPattern;
using PatternGenerator.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace PatternGenerator
{
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Backing store for Data; written only through the Data setter, so every change goes
        /// through UpdateData.
        /// </summary>
        TableWorkCollection? _data;

        /// <summary>
        /// Created in code by InitializeComponent, not loaded from markup; every selection,
        /// container lookup and scroll goes through it.
        /// </summary>
        internal ListBox listTables;

        /// <summary>
        /// The new modifier hides the PropertyChanged event inherited from the Avalonia base
        /// classes, so handlers attached through this type get the standard INotifyPropertyChanged
        /// event raised here.
        /// </summary>
        public new event PropertyChangedEventHandler? PropertyChanged;
        public new event PropertyChangedEventHandler? ContextChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Raises PropertyChanged and then ContextChanged with the same property name, so listeners
        /// on either event see a context change.
        /// </summary>
        protected virtual void OnContextChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Value comparison through the default comparer of T, usable for nullable and value types
        /// alike.
        /// </summary>
        bool Equals<T>(T obj1, T obj2)
        {
            return EqualityComparer<T>.Default.Equals(obj1, obj2);
        }

        /// <summary>
        /// The setter has no equality check: assigning the same collection again still rebuilds
        /// every TableWorkItem.
        /// </summary>
        public TableWorkCollection? Data
        {
            get => _data;
            set
            {
                _data = value;
                UpdateData();
            }
        }

        /// <summary>
        /// Rebuilds Items from Data. The enum name lists are filled first because each new
        /// TableWorkItem copies their current contents and would stay empty if they were filled
        /// later.
        /// </summary>
        private void UpdateData()
        {
            try
            {
                FillAllList();

                // Items is cleared before the null check, so assigning null leaves an empty list.
                Items.Clear();
                if (Data == null)
                    return;

                foreach (var item in Data)
                {
                    // Removing the handler before adding it keeps one subscription per TableWork
                    // when the same objects are wrapped again on a later rebuild.
                    item.UpdateData -= Item_UpdateData;
                    item.UpdateData += Item_UpdateData;

                    var mi = new TableWorkItem(item);
                    // A ContextChanged raised by any table item is re-raised from this control
                    // with the item as sender, so the host needs only one subscription.
                    mi.ContextChanged += (object? sender, PropertyChangedEventArgs e) => { ContextChanged?.Invoke(sender, e); };

                    // AddRange copies the names into the item's own lists, so each item holds its
                    // own copy of the three name lists.
                    mi.ListDataType.AddRange(ListDataType);
                    mi.ListBinding.AddRange(ListBinding);
                    mi.ListBindingPoint.AddRange(ListBindingPoint);

                    mi.FillPlaces();

                    Items.Add(mi);
                }
            }
            catch
            {

            }
            finally
            {
                // Runs after a successful rebuild, after a null Data and after a swallowed
                // exception alike; with no items it does nothing.
                UpdateDataItems();
            }

        }

        /// <summary>
        /// Asks every wrapped table item to refresh itself. It runs after each rebuild and whenever
        /// any TableWork raises its UpdateData event.
        /// </summary>
        public void UpdateDataItems()
        {
            foreach (var item in Items)
            {
                item.UpdateData();
            }
        }

        /// <summary>
        /// A change reported by one TableWork refreshes all items, not only the one that raised it.
        /// </summary>
        private void Item_UpdateData(object? sender, EventArgs e) => UpdateDataItems();

        /// <summary>
        /// The ListBox ItemsSource is bound to this collection by name. The binding resolves
        /// because the constructor sets DataContext to this control.
        /// </summary>
        public ObservableCollection<TableWorkItem> Items { get; set; } = [];

        public ObservableCollection<string> ListDataType { get; set; } = [];
        public ObservableCollection<string> ListBinding { get; set; } = [];
        public ObservableCollection<string> ListBindingPoint { get; set; } = [];

        /// <summary>
        /// Builds the visual tree first. In the designer it stops before DataContext and the Loaded
        /// handler are set, so nothing is bound there.
        /// </summary>
        public ControlEditTables()
        {
            InitializeComponent();

            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            // Makes the Items binding in InitializeComponent resolve against this control.
            this.DataContext = this;

            Loaded += Control_Loaded;
        }

        /// <summary>
        /// Builds the UI in code: one ListBox whose items are drawn by BuildTableEditor. A style
        /// sets ListBoxItem padding to zero so each table editor fills its row.
        /// </summary>
        private void InitializeComponent()
        {
            listTables = new ListBox { Name = "listTables" };
            Grid.SetRow(listTables, 1);
            listTables.Bind(ItemsControl.ItemsSourceProperty, new Binding(nameof(Items)));

            var itemStyle = new Style(x => x.OfType<ListBoxItem>())
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0)) }
            };
            listTables.Styles.Add(itemStyle);

            listTables.ItemTemplate = new FuncDataTemplate<object>((_, scope) => BuildTableEditor(scope));

            Content = listTables;
        }

        /// <summary>
        /// Fills the enum name lists when the control loads. FillAllList's guard turns this into a
        /// no-op if Data was already assigned and filled them.
        /// </summary>
        void Control_Loaded(object? sender, RoutedEventArgs e)
        {
            FillAllList();

        }

        /// <summary>
        /// Fills the three name lists once. The guard checks only ListDataType, so later calls
        /// return at once after the first fill.
        /// </summary>
        private void FillAllList()
        {
            try
            {
                if (ListDataType.Count > 0)
                    return;

                // Перечисления разных типов
                foreach (var l in Enum.GetNames(typeof(DataTypeEnum)))
                    ListDataType.Add(l);
                // Same fill for the binding choices, one string per BindingEnum name.
                foreach (var l in Enum.GetNames(typeof(BindingEnum)))
                    ListBinding.Add(l);
                foreach (var l in Enum.GetNames(typeof(BindingPointEnum)))
                    ListBindingPoint.Add(l);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Expanding a table's main expander selects that table through SelectGridItem, which also
        /// collapses the editors before it. A failed cast of sender is swallowed.
        /// </summary>
        private void mainExpander_Expanded(object? sender, RoutedEventArgs e)
        {
            try
            {
                // The sender is expected to be an Expander; any other type throws and lands in the
                // catch.
                Expander expander = (Expander)sender;

                if (expander.DataContext is TableWorkItem table)
                    SelectGridItem(table.Main);
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Walks Items in order. Entries before the match are collapsed, and the match is selected.
        /// The loop stops at the match, so later entries are left as they are. Example: with Items
        /// [A, B, C] and table B, A is collapsed, B is selected and then expanded, and C is not
        /// touched.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.Table table, bool isExpanded = true)
        {
            try
            {
                foreach (var item in Items)
                {
                    if (item.Main == table)
                    {
                        // Setting SelectedItem here is what later lets placeExpander_Expanded and
                        // the delete handlers find the current table.
                        listTables.SelectedItem = item;
                        // Forces a layout pass so the item container for the selection can exist
                        // before the deferred lookup runs.
                        listTables.UpdateLayout();
                        // The expand and scroll steps are posted to the UI dispatcher so they run
                        // after the current handler, once the container is realized. The outer try
                        // does not cover this deferred code.
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                        var container = listTables.ContainerFromItem(item);
                            // Expansion is skipped when isExpanded is false or no container exists
                            // yet; the scroll below still happens.
                            if (isExpanded && container != null)
                            {
                                var expander = container?.FindChild<Expander>("mainExpander", true, null);
                                if (expander != null)
                                    expander.IsExpanded = true;
                            }
                            listTables.ScrollIntoView(item);
                        });
                        break;
                    }
                    else
                    {
                        // ContainerFromItem gives null for items without a realized container; the
                        // null-conditional calls then skip them.
                        var container = listTables.ContainerFromItem(item);
                        var expander = container?.FindChild<Expander>("mainExpander", true, null);
                        if (expander != null)
                            expander.IsExpanded = false;
                    }
                }


            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Selects and expands the table, then looks for the anchor in four lists in a fixed order:
        /// parent, limiting, upper bounding and lower bounding. The first match opens its section
        /// expander and selects the anchor. Example: an anchor held in LimitingAnchors opens
        /// LimitingAnchorsExpander and is selected in listLimitingAnchors.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.Table table, AnchorPlace anchorplace, bool isExpanded = true)
        {
            try
            {
                foreach (var item in Items)
                {
                    if (item.Main == table)
                    {
                        listTables.SelectedItem = item;
                        listTables.UpdateLayout();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            var container = listTables.ContainerFromItem(item);
                            var expander = container?.FindChild<Expander>("mainExpander", true, null);
                            // In this overload the main expander is opened without checking
                            // isExpanded.
                            if (expander != null)
                                expander.IsExpanded = true;
                            listTables.ScrollIntoView(item);

                            // Each section's ListBox is found by name inside this table's
                            // container, so the names must match those produced by
                            // BuildTableEditor.
                            var lbxParentAnchor = container.FindChild<ListBox>("listParentAnchors", true, null);
                            foreach (var i in item.ParentAnchors)
                            {
                                if (i.Main == anchorplace)
                                {
                                    var expanderParentAnchor = container?.FindChild<Expander>("ParentAnchorsExpander", true, null);
                                    if (expanderParentAnchor != null)
                                        expanderParentAnchor.IsExpanded = true;
                                    lbxParentAnchor.SelectedItem = i;
                                    // Returning from the lambda ends the search after the first
                                    // matching list; the remaining sections are left unchanged.
                                    return;
                                }
                            }

                            // Reached only when the anchor was not among the parent anchors.
                            var lbxLimitingAnchor = container.FindChild<ListBox>("listLimitingAnchors", true, null);
                            foreach (var i in item.LimitingAnchors)
                            {
                                if (i.Main == anchorplace)
                                {
                                    var expanderLimitingAnchor = container?.FindChild<Expander>("LimitingAnchorsExpander", true, null);
                                    if (expanderLimitingAnchor != null)
                                        expanderLimitingAnchor.IsExpanded = true;
                                    lbxLimitingAnchor.SelectedItem = i;
                                    return;
                                }
                            }

                            // Reached only when the anchor is in neither the parent nor the
                            // limiting list.
                            var lbxUpperBoundingAnchor = container.FindChild<ListBox>("listUpperBoundingAnchors", true, null);
                            foreach (var i in item.UpperBoundingAnchors)
                            {
                                if (i.Main == anchorplace)
                                {
                                    var expanderUpperBoundingAnchor = container?.FindChild<Expander>("UpperBoundingAnchorsExpander", true, null);
                                    if (expanderUpperBoundingAnchor != null)
                                        expanderUpperBoundingAnchor.IsExpanded = true;
                                    lbxUpperBoundingAnchor.SelectedItem = i;
                                    return;
                                }
                            }

                            // Last list searched; if the anchor is not here either, only the table
                            // stays selected and expanded.
                            var lbxLowerBoundingAnchor = container.FindChild<ListBox>("listLowerBoundingAnchors", true, null);
                            foreach (var i in item.LowerBoundingAnchors)
                            {
                                if (i.Main == anchorplace)
                                {
                                    var expanderLowerBoundingAnchor = container?.FindChild<Expander>("LowerBoundingAnchorsExpander", true, null);
                                    if (expanderLowerBoundingAnchor != null)
                                        expanderLowerBoundingAnchor.IsExpanded = true;
                                    lbxLowerBoundingAnchor.SelectedItem = i;
                                    return;
                                }
                            }
                        });
                        // Leaves the outer loop, so tables after the match keep their expander
                        // state, as in the first overload.
                        break;
                    }
                    else
                    {
                        var container = listTables.ContainerFromItem(item);
                        var expander = container?.FindChild<Expander>("mainExpander", true, null);
                        if (expander != null)
                            expander.IsExpanded = false;
                    }
                }


            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Same flow as the anchor overload, but with one section: the column is found by comparing
        /// each ColumnWorkItem's Main, and then columnsExpander is opened and listColumns is
        /// selected. A null column matches nothing, which leaves just the table selected and
        /// expanded.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.Table table, OCRModules.JsonPattern.Column column, bool isExpanded = true)
        {
            try
            {
                foreach (var item in Items)
                {
                    if (item.Main == table)
                    {
                        listTables.SelectedItem = item;
                        listTables.UpdateLayout();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            var container = listTables.ContainerFromItem(item);
                            var expander = container?.FindChild<Expander>("mainExpander", true, null);
                            if (expander != null)
                                expander.IsExpanded = true;
                            listTables.ScrollIntoView(item);

                            var lbxColumn = container.FindChild<ListBox>("listColumns", true, null);
                            foreach (var i in item.Columns)
                            {
                                if (i.Main == column)
                                {
                                    var expanderColumn = container?.FindChild<Expander>("columnsExpander", true, null);
                                    if (expanderColumn != null)
                                        expanderColumn.IsExpanded = true;
                                    lbxColumn.SelectedItem = i;
                                    return;
                                }
                            }

                        });
                        break;
                    }
                    else
                    {
                        var container = listTables.ContainerFromItem(item);
                        var expander = container?.FindChild<Expander>("mainExpander", true, null);
                        if (expander != null)
                            expander.IsExpanded = false;
                    }
                }


            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// Collapses every table editor. The first item without a container throws in FindChild's
        /// receiver, the catch ends the loop, and items after it keep their state.
        /// </summary>
        internal void CollapseAllItems()
        {
            try
            {
                foreach (var item in Items)
                {
                    var expander = listTables.ContainerFromItem(item).FindChild<Expander>("mainExpander", true, null);
                    if (expander != null)
                        expander.IsExpanded = false;

                }

                // Applies the collapsed state to layout right away.
                listTables.UpdateLayout();
            }
            catch
            {

            }

        }

        /// <summary>
        /// Shared handler for the nested anchor and column expanders. It relies on the table
        /// already being the ListBox selection and re-runs the matching SelectGridItem overload
        /// based on the expander's DataContext type.
        /// </summary>
        private void placeExpander_Expanded(object? sender, RoutedEventArgs e)
        {

            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                Expander expander = (Expander)sender;
                // An anchor row is checked first; a DataContext of any other type falls through
                // and does nothing.
                if (expander.DataContext is ControlEditAnchors.AnchorPlaceWorkItem)
                {
                    SelectGridItem(table.Main, (expander.DataContext as ControlEditAnchors.AnchorPlaceWorkItem).Main);
                    return;
                }
                else if (expander.DataContext is ColumnWorkItem)
                {
                    SelectGridItem(table.Main, (expander.DataContext as ColumnWorkItem).Main);
                    return;
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// The handler is async void, so the awaited confirmation dialog returns control to the UI
        /// loop. Exceptions after the await are caught by the local try.
        /// </summary>
        private async void tool_columndelete_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                // The clicked button's DataContext identifies the column row; the table comes from
                // the current ListBox selection, not from the button.
                ColumnWorkItem? column = (sender as Button)?.DataContext as ColumnWorkItem;
                if (column == null)
                    return;

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(PatternGenerator.Properties.Resources.DeleteElement, $"{PatternGenerator.Properties.Resources.PropertyColumn} : {column.ToString()}")) == ButtonResult.Yes)
                {
                    // The neighbour is looked up before DeleteColumn because the index search
                    // needs the column to still be in the list. Example: deleting the second of
                    // columns [c0, c1, c2] later reselects c0.
                    var nextitem = FindSimilarItemBack(table.Data, column.Data);
                    Program.cPattern.DeleteColumn(table.Data, column.Data);
                    // Rebuilding replaces every TableWorkItem, so the old table object cannot be
                    // reselected directly. The lookup goes through table.Main, which the new item
                    // for the same TableWork shares.
                    this.UpdateData();
                    // If nextitem is null, this goes to the column overload with null, which just
                    // selects and expands the table.
                    this.SelectGridItem(table.Main, nextitem);
                }
            }
            catch
            {
                return;
            }

        }
        /// <summary>
        /// Confirms and then removes a parent anchor. The string tag tells DeleteAnchorPlace which
        /// of the table's anchor lists to change. Afterwards only the table is reselected, because
        /// no neighbouring anchor is looked up.
        /// </summary>
        private async void tool_parentanchorplacedelete_click(object? sender, RoutedEventArgs e)
        {
            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                ControlEditAnchors.AnchorPlaceWorkItem? anchorPlace = (sender as Button)?.DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null)
                    return;

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(PatternGenerator.Properties.Resources.DeleteElement, $"{PatternGenerator.Properties.Resources.PropertyAnchorPlace} : {anchorPlace.ToString()}")) == ButtonResult.Yes)
                {
                    // "ParentAnchor" is the same tag that tool_parentanchorplaceadd_click sends
                    // through AnchorPlaceAddForTable.
                    Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data, "ParentAnchor");
                    this.UpdateData();
                    this.SelectGridItem(table.Main);
                }
            }
            catch
            {
                return;
            }

        }

        /// <summary>
        /// Same confirm, delete, rebuild and reselect sequence as the parent version, using the
        /// "LimitingAnchor" tag.
        /// </summary>
        private async void tool_limitinganchorplacedelete_click(object? sender, RoutedEventArgs e)
        {
            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                ControlEditAnchors.AnchorPlaceWorkItem? anchorPlace = (sender as Button)?.DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null)
                    return;

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(PatternGenerator.Properties.Resources.DeleteElement, $"{PatternGenerator.Properties.Resources.PropertyAnchorPlace} : {anchorPlace.ToString()}")) == ButtonResult.Yes)
                {
                    Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data, "LimitingAnchor");
                    this.UpdateData();
                    this.SelectGridItem(table.Main);
                }
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Same sequence for the upper bounding anchor list, tagged "UpperBoundingAnchor".
        /// </summary>
        private async void tool_upperboundinganchorplacedelete_click(object? sender, RoutedEventArgs e)
        {
            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                ControlEditAnchors.AnchorPlaceWorkItem? anchorPlace = (sender as Button)?.DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null)
                    return;

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(PatternGenerator.Properties.Resources.DeleteElement, $"{PatternGenerator.Properties.Resources.PropertyAnchorPlace} : {anchorPlace.ToString()}")) == ButtonResult.Yes)
                {
                    Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data, "UpperBoundingAnchor");
                    this.UpdateData();
                    this.SelectGridItem(table.Main);
                }
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Same sequence for the lower bounding anchor list, tagged "LowerBoundingAnchor".
        /// </summary>
        private async void tool_lowerboundinganchorplacedelete_click(object? sender, RoutedEventArgs e)
        {
            try
            {
                TableWorkItem? table = (listTables?.SelectedItem as TableWorkItem);
                if (table == null)
                    return;

                ControlEditAnchors.AnchorPlaceWorkItem? anchorPlace = (sender as Button)?.DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null)
                    return;

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(PatternGenerator.Properties.Resources.DeleteElement, $"{PatternGenerator.Properties.Resources.PropertyAnchorPlace} : {anchorPlace.ToString()}")) == ButtonResult.Yes)
                {
                    Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data, "LowerBoundingAnchor");
                    this.UpdateData();
                    this.SelectGridItem(table.Main);
                }
            }
            catch
            {
                return;
            }
        }


        /// <summary>
        /// Adding a column is handed to the host. The clicked button is passed as sender, and the
        /// host can find the target table through GetItem.
        /// </summary>
        public event EventHandler? ColumnAddForTable;
        private void tool_columnadd_Click(object? sender, RoutedEventArgs e)
        {
            ColumnAddForTable?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// The string argument names the anchor list to add to, using the same tags that the delete
        /// handlers pass to DeleteAnchorPlace.
        /// </summary>
        public event EventHandler<string>? AnchorPlaceAddForTable;
        private void tool_parentanchorplaceadd_click(object? sender, RoutedEventArgs e)
        {
            var item = listTables?.SelectedItem as TableWorkItem;
            if (item == null)
                return;

            // A request is raised only while the parent list is empty, so this button can add at
            // most one parent anchor per table.
            if (item.ParentAnchors.Count > 0)
                return;

            AnchorPlaceAddForTable?.Invoke(sender, "ParentAnchor");
        }
        private void tool_limitinganchorplaceadd_click(object? sender, RoutedEventArgs e)
        {
            var item = listTables?.SelectedItem as TableWorkItem;
            if (item == null)
                return;

            // Same one-anchor limit for the limiting list.
            if (item.LimitingAnchors.Count > 0)
                return;

            AnchorPlaceAddForTable?.Invoke(sender, "LimitingAnchor");
        }
        private void tool_upperboundinganchorplaceadd_click(object? sender, RoutedEventArgs e)
        {
            var item = listTables?.SelectedItem as TableWorkItem;
            if (item == null)
                return;

            // Same one-anchor limit for the upper bounding list.
            if (item.UpperBoundingAnchors.Count > 0)
                return;

            AnchorPlaceAddForTable?.Invoke(sender, "UpperBoundingAnchor");
        }
        private void tool_lowerboundinganchorplaceadd_click(object? sender, RoutedEventArgs e)
        {
            var item = listTables?.SelectedItem as TableWorkItem;
            if (item == null)
                return;

            // Same one-anchor limit for the lower bounding list.
            if (item.LowerBoundingAnchors.Count > 0)
                return;

            AnchorPlaceAddForTable?.Invoke(sender, "LowerBoundingAnchor");
        }

        /// <summary>
        /// Starts the main window's anchor place selector for the anchor shown in the clicked row.
        /// Any other DataContext, or a sender that is not a Button, does nothing.
        /// </summary>
        private void but_AnchorPlace_ID_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                if ((sender as Button)?.DataContext is not ControlEditAnchors.AnchorPlaceWorkItem item)
                    return;

                App.ThisMainWindow.StartAnchorPlaceSelector(item.Data);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Returns the TableWork of the selected table, or null when nothing is selected or the
        /// ListBox does not exist yet.
        /// </summary>
        internal TableWork? GetItem()
        {
            var item = listTables?.SelectedItem as TableWorkItem;

            return item?.Data;
        }
        /// <summary>
        /// Returns the Main of the table listed just before the current selection. When that entry
        /// cannot be read, the indexer throws and the catch returns null.
        /// </summary>
        internal Table? FindSimilarItemBack()
        {
            try
            {
                int curindex = listTables.SelectedIndex;
                curindex--;
                if (curindex < 0 && curindex >= Items.Count)
                    return null;

                var item = Items[curindex];
                return item.Main;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the column's position in table.Columns and returns the Main of the column before
        /// it. If that position cannot be read, including when the column is first or not found,
        /// the indexer throws and the catch returns null.
        /// </summary>
        internal Column? FindSimilarItemBack(TableWork table, ColumnWork column)
        {
            try
            {
                int curindex = table.Columns.IndexOf(column);
                curindex--;
                if (curindex < 0 && curindex >= table.Columns.Count)
                    return null;

                var item = table.Columns[curindex];
                return item.Main;
            }
            catch
            {
                return null;
            }
        }


        public partial class TableWorkItem : INotifyPropertyChanged
        {

            /// <summary>
            /// The TableWork being wrapped. It is passed straight to Program.cPattern when columns
            /// or anchors are deleted.
            /// </summary>
            public TableWork Data;

            /// <summary>
            /// Events declared the same way as on the outer control; UpdateData forwards
            /// ContextChanged from each item.
            /// </summary>
            public new event PropertyChangedEventHandler? PropertyChanged;
            public new event PropertyChangedEventHandler? ContextChanged;
            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            /// <summary>
            /// Raises both events with one property name, so the outer control's forwarding handler
            /// sees every context change.
            /// </summary>
            protected virtual void OnContextChanged([System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
            {
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            bool Equals<T>(T obj1, T obj2)
            {
                return EqualityComparer<T>.Default.Equals(obj1, obj2);
            }

            /// <summary>
            /// Null-safe pass-through to the wrapped table. The SelectGridItem overloads match
            /// items with == on this value, which still works after a rebuild because new wrappers
            /// read Main from the same TableWork objects.
            /// </summary>
            public Table? Main => Data?.Main;
        }
    }
}
