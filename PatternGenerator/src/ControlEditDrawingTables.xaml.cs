/*
 * Presents a list of drawing tables from a DrawingTableWorkCollection and keeps it synchronised
 * with the pattern model. Assigning Data rebuilds one DrawingTableWorkItem per table; each item
 * then wraps the table's four corner anchor places and its column anchor places. Both levels
 * listen to model UpdateData events, and both forward edits as ContextChanged events. Toolbar and
 * expander handlers change the model through Program.cPattern and rebuild everything with
 * UpdateData. They then call SelectGridItem, which finds the table and column again by their model
 * objects, because the rebuild creates new wrapper objects.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Styling;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PatternGenerator
{
    public partial class ControlEditDrawingTables : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Collection assigned through Data; UpdateData reads it through that property when it
        /// rebuilds Items.
        /// </summary>
        private DrawingTableWorkCollection _data;

        /// <summary>
        /// Built in code by InitializeComponent rather than from markup, and filled through a
        /// binding to Items.
        /// </summary>
        internal ListBox listTables;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised alongside PropertyChanged by OnContextChanged, and forwarded from every
        /// DrawingTableWorkItem, so listeners outside the control hear about edits made anywhere in
        /// the tree.
        /// </summary>
        public event PropertyChangedEventHandler ContextChanged;

        #region INotifyPropertyChanged

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises both events with the same property name, so one edit reaches plain binding
        /// listeners and ContextChanged subscribers alike.
        /// </summary>
        protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the default comparer, so two nulls compare equal and strings compare by value.
        /// </summary>
        bool Equals<T>(T obj1, T obj2)
        {
            return EqualityComparer<T>.Default.Equals(obj1, obj2);
        }       

        #endregion

        /// <summary>
        /// Raised by tool_placeadd_Click with the clicked button as sender; adding the column is
        /// left to whoever subscribes.
        /// </summary>
        public event EventHandler ColumnAddForDrawingTable;

        public DrawingTableWorkCollection Data
        {
            get { return _data; }
            // Any assignment rebuilds Items, even the same collection again, so setting Data is
            // also how callers force a full refresh.
            set
            {
                _data = value;
                UpdateData();
            }
        }

        /// <summary>
        /// Rebuilds Items from Data from scratch. Every earlier DrawingTableWorkItem is discarded,
        /// so callers that want to keep a selection must reselect by model object afterwards.
        /// </summary>
        private void UpdateData ()
        {
            try
            {
                // Runs first because Data may be set before Loaded has fired; the enum name lists
                // must be filled before they are copied into each new item.
                FillAllList();
                // Old items drop their handlers on the model's anchor places before they are
                // cleared. Without this, discarded items would keep reacting to model updates.
                foreach (var old in Items)
                {
                    old.ReleasePlaces();
                }
                Items.Clear();
                // The return still runs the finally block, so UpdateDataItems is called even when
                // Data is null.
                if (Data == null)
                    return;
                foreach (var item in Data)
                {
                    // Removing the handler before adding it keeps one subscription per table when
                    // UpdateData runs repeatedly over the same model objects.
                    item.UpdateData -= Item_UpdateData;
                    item.UpdateData += Item_UpdateData;

                    DrawingTableWorkItem drawItem = new DrawingTableWorkItem(item);
                    drawItem.ContextChanged += (sender, e) =>
                    {
                        ContextChanged.Invoke(sender, e);
                    };
                    // Order matters: these copies must be in place before FillPlaces, which copies
                    // them on into each anchor place wrapper.
                    drawItem.ListBindingForRows.AddRange(ListBindingForRows);
                    drawItem.ListBinding.AddRange(ListBinding);
                    drawItem.ListBindingPoint.AddRange(ListBindingPoint);
                    drawItem.FillPlaces();
                    Items.Add(drawItem);
                }
            }
            catch { }
            finally
            {
                // Runs whether the rebuild finished, returned early or threw, so the surviving
                // items always refresh.
                UpdateDataItems();
            }
        }
        /// <summary>
        /// Refreshes every item, not just the one that changed, because any table-level model
        /// update triggers this through Item_UpdateData.
        /// </summary>
        public void UpdateDataItems ()
        {
            foreach (var item in Items)
            {
                item.UpdateData();
            }
        }

        private void Item_UpdateData (object sender, EventArgs e)
        {
            UpdateDataItems();
        }

        /// <summary>
        /// Bound as the ItemsSource of listTables. Its contents are replaced wholesale by
        /// UpdateData.
        /// </summary>
        public ObservableCollection<DrawingTableWorkItem> Items { get; set; } = new ObservableCollection<DrawingTableWorkItem>();

        /// <summary>
        /// Names of the binding enums, filled once by FillAllList and copied into each item; the
        /// other two lists follow the same pattern.
        /// </summary>
        public ObservableCollection<string> ListBindingForRows { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> ListBinding { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> ListBindingPoint { get; set; } = new ObservableCollection<string>();

        public ControlEditDrawingTables()
        {
            InitializeComponent();

            // In the designer the control stops here, so no DataContext is set and the Items
            // binding has nothing to resolve against.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            // The Items binding on listTables resolves against the control itself.
            DataContext = this;
            this.Loaded += Control_Loaded;
        }

        /// <summary>
        /// Builds the visual tree in code: one ListBox placed in grid row 1, bound to Items. It
        /// removes ListBoxItem padding and uses BuildDrawingTableItem to build the template for
        /// each item.
        /// </summary>
        private void InitializeComponent()
        {
            listTables = new ListBox { Name = "listTables" };
            Grid.SetRow(listTables, 1);
            listTables.Bind(ItemsControl.ItemsSourceProperty, new Binding(nameof(Items)));

            var itemStyle = new Style(x => x.OfType<ListBoxItem>());
            itemStyle.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
            listTables.Styles.Add(itemStyle);
            listTables.ItemTemplate = new FuncDataTemplate<object>((_, scope) => BuildDrawingTableItem(scope));

            Content = listTables;
        }

        /// <summary>
        /// A second entry point for filling the enum lists; the guard in FillAllList makes the
        /// repeated call with UpdateData harmless.
        /// </summary>
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            FillAllList();
        }

        /// <summary>
        /// Fills the three name lists from the binding enums. Only the first list is checked, which
        /// works because all three are always filled together.
        /// </summary>
        private void FillAllList()
        {
            try
            {
                if (ListBindingForRows.Count > 0)
                    return;
                foreach (var item in Enum.GetNames(typeof(OCRModules.BindingForRowsEnum)))
                    ListBindingForRows.Add(item);
                foreach (var item in Enum.GetNames(typeof(OCRModules.BindingEnum)))
                    ListBinding.Add(item);
                foreach (var item in Enum.GetNames(typeof(OCRModules.BindingPointEnum)))
                    ListBindingPoint.Add(item);
            }
            catch { }
        }

        /// <summary>
        /// Selects and expands the table whose expander was opened, and collapses the expanders of
        /// the tables listed before it.
        /// </summary>
        private void mainExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                var expander = sender as Expander;
                var item = expander.DataContext as DrawingTableWorkItem;
                if (item != null)
                {
                    SelectGridItem(item.Main);
                }
            }
            catch { }
        }

        /// <summary>
        /// Walks Items in order, collapsing each expander until the item whose Main matches table
        /// is found, then stops. Items after the match keep their expanded state. If no item
        /// matches, every realized expander is collapsed and nothing is selected.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.DrawingTable table, bool isExpanded = true)
        {
            try
            {
                foreach (var item in Items)
                {
                    if (item.Main == table)
                    {
                        listTables.SelectedItem = item;
                        // Forces layout so a container exists for the newly selected item before
                        // the dispatcher callback looks for it.
                        listTables.UpdateLayout();
                        // Deferred to the UI dispatcher so the container lookup and expander
                        // change run after the current layout work. Containers that are not
                        // realized give null and are skipped.
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            Visual element = listTables.ContainerFromItem(item);
                            if (isExpanded)
                            {
                                Expander expander = element?.FindChild<Expander>("mainExpander");
                                if (expander != null)
                                    expander.IsExpanded = true;
                            }
                            listTables.ScrollIntoView(item);
                        });
                        break;
                    }
                    else
                    {
                        // Only items before the match reach this branch, because the loop breaks
                        // once the match is found.
                        Expander expander = listTables.ContainerFromItem(item)?.FindChild<Expander>("mainExpander");
                        if (expander != null)
                            expander.IsExpanded = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same walk as the single-table overload, but it always expands the table. It also opens
        /// its ColumnsExpander and selects the column whose Main is anchorplace. If no column
        /// matches, the table stays expanded with no column selected.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.DrawingTable table, OCRModules.JsonPattern.AnchorPlace anchorplace, bool isExpanded = true)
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
                            Visual element = listTables.ContainerFromItem(item);
                            Expander expander = element?.FindChild<Expander>("mainExpander");
                            if (expander != null)
                                expander.IsExpanded = true;
                            listTables.ScrollIntoView(item);

                            ListBox listColumn = element?.FindChild<ListBox>("listColumns");
                            foreach (var column in item.Columns)
                            {
                                if (column.Main == anchorplace)
                                {
                                    Expander expanderColumns = element?.FindChild<Expander>("ColumnsExpander");
                                    if (expanderColumns != null)
                                        expanderColumns.IsExpanded = true;

                                    if (listColumn != null)
                                        listColumn.SelectedItem = column;
                                    // Leaves the dispatcher callback once the column is selected;
                                    // the outer loop has already stopped at the break below.
                                    return;
                                }
                            }
                        });
                        break;
                    }
                    else
                    {
                        Expander expander = listTables.ContainerFromItem(item)?.FindChild<Expander>("mainExpander");
                        if (expander != null)
                            expander.IsExpanded = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses every realized table expander; items without a container are skipped.
        /// </summary>
        internal void CollapseAllItems()
        {
            try
            {
                foreach (var item in Items)
                {
                    Expander expander = listTables.ContainerFromItem(item)?.FindChild<Expander>("mainExpander");
                    if (expander != null)
                        expander.IsExpanded = false;
                }
                listTables.UpdateLayout();
            }
            catch { }
        }

        /// <summary>
        /// Returns the model table behind the current selection, or null when nothing is selected.
        /// </summary>
        internal DrawingTableWork GetItem()
        {
            if (listTables.SelectedItem as DrawingTableWorkItem is DrawingTableWorkItem selectedItem)
                return selectedItem.Data;
            return null;
        }

        /// <summary>
        /// Returns the model table just before the selected row. For example, with SelectedIndex 2
        /// it returns Items[1].Main. With the first row, or no selection, the index becomes
        /// negative, indexing throws and the catch yields null.
        /// </summary>
        internal OCRModules.JsonPattern.DrawingTable FindSimilarItemBack ()
        {
            try
            {
                int index = listTables.SelectedIndex;
                index--;
                if (index < 0 && index >= Items.Count)
                    return null;
                return Items[index].Main;
            }
            catch { return null; }
        }

        /// <summary>
        /// Finds the column before place within table. If place is first, the index becomes -1; if
        /// it is absent, IndexOf gives -1 and the index becomes -2. Either way indexing throws and
        /// the result is null.
        /// </summary>
        internal OCRModules.JsonPattern.AnchorPlace FindSimilarItemBack(DrawingTableWork table, AnchorPlaceWork place)
        {
            try
            {
                int index = table.Columns.IndexOf(place);
                index--;
                if (index < 0 && index >= table.Columns.Count)
                    return null;
                return table.Columns[index].Main;
            }
            catch { return null; }
        }

        /// <summary>
        /// Opening a column's expander reselects the current table together with that column, so
        /// the column list selection follows the expander.
        /// </summary>
        private void placeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Needs a selected table, because the expander's DataContext identifies only the
                // column, not its table.
                if (!(listTables.SelectedItem as DrawingTableWorkItem is DrawingTableWorkItem selectedItem))
                    return;
                var expander = sender as Expander;
                var item = expander.DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (item != null)
                {
                    SelectGridItem(selectedItem.Main, item.Main);
                }
            }
            catch { }
        }

        private void tool_placeadd_Click(object sender, RoutedEventArgs e)
        {
            ColumnAddForDrawingTable?.Invoke(sender, new EventArgs());
        }

        /// <summary>
        /// Asks for confirmation, deletes the column from the model, rebuilds, and reselects only
        /// the table. Unlike tool_placedelete_Click, it selects no neighbouring column.
        /// </summary>
        private async void tool_columndelete_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(listTables.SelectedItem is DrawingTableWorkItem table))
                    return;
                if (!(((Button)sender).DataContext is ControlEditAnchors.AnchorPlaceWorkItem anchorPlace))
                    return;
                string msg = $"{Properties.Resources.PropertyAnchorPlace} : {anchorPlace}";
                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(Properties.Resources.DeleteElement, msg))
                    != MsBox.Avalonia.Enums.ButtonResult.Yes)
                    return;
                // Changes the model first; UpdateData then rebuilds the wrappers from the new
                // state.
                Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data);
                UpdateData();
                // The old wrapper is gone after UpdateData, so the table is found again through
                // its model object Main.
                SelectGridItem(table.Main);
            }
            catch { }
        }

        /// <summary>
        /// Starts the main window's anchor place picker for the corner named by the clicked button;
        /// any other button name does nothing.
        /// </summary>
        private void but_AnchorPlace_ID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(listTables.SelectedItem as DrawingTableWorkItem is DrawingTableWorkItem table))
                    return;
                var button = (Button)sender;
                if (button.Name == "butSetTopLeft")
                {
                    App.ThisMainWindow.StartAnchorPlaceSelector(table.TopLeft.Data);
                }
                else if (button.Name == "butSetTopRight")
                {
                    App.ThisMainWindow.StartAnchorPlaceSelector(table.TopRight.Data);
                }
                else if (button.Name == "butSetBottomRight")
                {
                    App.ThisMainWindow.StartAnchorPlaceSelector(table.BottomRight.Data);
                }
                else if (button.Name == "butSetBottomLeft")
                {
                    App.ThisMainWindow.StartAnchorPlaceSelector(table.BottomLeft.Data);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes a column after confirmation, then selects the column that was before it, so the
        /// user stays near the same place in the list.
        /// </summary>
        private async void tool_placedelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(listTables.SelectedItem is DrawingTableWorkItem table))
                    return;
                if (!(((Button)sender).DataContext is ControlEditAnchors.AnchorPlaceWorkItem anchorPlace))
                    return;
                string msg = $"{Properties.Resources.PropertyAnchorPlace} : {anchorPlace}";
                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(Properties.Resources.DeleteElement, msg))
                    != MsBox.Avalonia.Enums.ButtonResult.Yes)
                    return;
                // Looked up before the delete, because the position of the removed column in
                // table.Columns is lost afterwards. If the first column is deleted, this is null
                // and no column ends up selected.
                var beck = FindSimilarItemBack(table.Data, anchorPlace.Data);
                Program.cPattern.DeleteAnchorPlace(table.Data, anchorPlace.Data);
                UpdateData();
                SelectGridItem(table.Main, beck);
            }
            catch { }
        }

        /// <summary>
        /// Moves the column up in the model. Nothing is rebuilt when the move is refused, for
        /// example for the first column, if the model reports false there.
        /// </summary>
        private void tool_placeup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(listTables.SelectedItem as DrawingTableWorkItem is DrawingTableWorkItem table))
                    return;
                if (!(((Button)sender).DataContext is ControlEditAnchors.AnchorPlaceWorkItem anchorPlace))
                    return;
                if (!Program.cPattern.MoveUpAnchorPlace(table.Data, anchorPlace.Data))
                    return;
                UpdateData();
                // Selects the moved column again by its model object, because UpdateData replaced
                // its wrapper.
                SelectGridItem(table.Main, anchorPlace.Main);
            }
            catch { }
        }

        /// <summary>
        /// Mirror of tool_placeup_Click; the model decides whether a move down is possible.
        /// </summary>
        private void tool_placedown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(listTables.SelectedItem as DrawingTableWorkItem is DrawingTableWorkItem table))
                    return;
                if (!(((Button)sender).DataContext is ControlEditAnchors.AnchorPlaceWorkItem anchorPlace))
                    return;
                if (!Program.cPattern.MoveDownAnchorPlace(table.Data, anchorPlace.Data))
                    return;
                UpdateData();
                SelectGridItem(table.Main, anchorPlace.Main);
            }
            catch { }
        }

        public partial class DrawingTableWorkItem : INotifyPropertyChanged
        {
            /// <summary>
            /// The table model this wrapper edits. Main and the text properties read from it, and
            /// FillPlaces builds the corner and column wrappers from it.
            /// </summary>
            public DrawingTableWork Data;

            public event PropertyChangedEventHandler PropertyChanged;
            public event PropertyChangedEventHandler ContextChanged;

            #region INotifyPropertyChanged

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            bool Equals<T>(T obj1, T obj2)
            {
                return EqualityComparer<T>.Default.Equals(obj1, obj2);
            }

            #endregion

            /// <summary>
            /// Null when Data is null. SelectGridItem and its callers match items on this value.
            /// </summary>
            public OCRModules.JsonPattern.DrawingTable Main
            {
                get { return Data?.Main; }
            }

            /// <summary>
            /// Rebuilt by FillPlaces from Data.Columns, in the same order, as wrappers for column
            /// anchor places.
            /// </summary>
            public ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem> Columns { get; set; } = new ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem>();

            /// <summary>
            /// Filled by the parent control before FillPlaces runs; FillPlaces then copies
            /// ListBinding and ListBindingPoint into each anchor place wrapper.
            /// </summary>
            public ObservableCollection<string> ListBindingForRows { get; set; } = new ObservableCollection<string>();

            public ObservableCollection<string> ListBinding { get; set; } = new ObservableCollection<string>();

            public ObservableCollection<string> ListBindingPoint { get; set; } = new ObservableCollection<string>();

            public DrawingTableWorkItem(DrawingTableWork data)
            {
                Data = data;
            }

            /// <summary>
            /// Any model update on a corner or column anchor place refreshes this whole item.
            /// </summary>
            private void Place_UpdateData(object sender, EventArgs e)
            {
                UpdateData();
            }

            /// <summary>
            /// Unsubscribes from every anchor place model this item listened to. The parent calls
            /// it before dropping the item.
            /// </summary>
            internal void ReleasePlaces()
            {
                foreach (var place in new[] { TopLeft, TopRight, BottomRight, BottomLeft }.Concat(Columns))
                {
                    // Corners are still null if FillPlaces never ran, so they are skipped here.
                    if (place != null)
                        place.Data.UpdateData -= Place_UpdateData;
                }
            }

            /// <summary>
            /// Builds the four corner wrappers and the column wrappers from Data and subscribes to
            /// their model updates. Data and its four corners must be non-null. Run it after the
            /// binding lists are filled, or the wrappers get empty lists.
            /// </summary>
            public void FillPlaces()
            {
                // The remove-then-add pair keeps one subscription on each model place, even when
                // FillPlaces runs twice for the same Data.
                Data.TopLeft.UpdateData -= Place_UpdateData;
                Data.TopLeft.UpdateData += Place_UpdateData;
                TopLeft = new ControlEditAnchors.AnchorPlaceWorkItem(Data.TopLeft);
                // A corner edit refreshes this item first, so headers such as HeaderTopLeft show
                // the new ID, and then passes the event upward.
                TopLeft.ContextChanged += (sender, e) =>
                {
                    UpdateData();
                    ContextChanged.Invoke(sender, e);
                };
                TopLeft.ListBinding.AddRange(ListBinding);
                TopLeft.ListBindingPoint.AddRange(ListBindingPoint);

                Data.TopRight.UpdateData -= Place_UpdateData;
                Data.TopRight.UpdateData += Place_UpdateData;
                TopRight = new ControlEditAnchors.AnchorPlaceWorkItem(Data.TopRight);
                TopRight.ContextChanged += (sender, e) =>
                {
                    UpdateData();
                    ContextChanged.Invoke(sender, e);
                };
                TopRight.ListBinding.AddRange(ListBinding);
                TopRight.ListBindingPoint.AddRange(ListBindingPoint);

                Data.BottomRight.UpdateData -= Place_UpdateData;
                Data.BottomRight.UpdateData += Place_UpdateData;
                BottomRight = new ControlEditAnchors.AnchorPlaceWorkItem(Data.BottomRight);
                BottomRight.ContextChanged += (sender, e) =>
                {
                    UpdateData();
                    ContextChanged.Invoke(sender, e);
                };
                BottomRight.ListBinding.AddRange(ListBinding);
                BottomRight.ListBindingPoint.AddRange(ListBindingPoint);

                Data.BottomLeft.UpdateData -= Place_UpdateData;
                Data.BottomLeft.UpdateData += Place_UpdateData;
                BottomLeft = new ControlEditAnchors.AnchorPlaceWorkItem(Data.BottomLeft);
                BottomLeft.ContextChanged += (sender, e) =>
                {
                    UpdateData();
                    ContextChanged.Invoke(sender, e);
                };
                BottomLeft.ListBinding.AddRange(ListBinding);
                BottomLeft.ListBindingPoint.AddRange(ListBindingPoint);

                // Columns are rebuilt from scratch; the old column wrappers are not kept.
                Columns.Clear();
                foreach (var item in Data.Columns)
                {
                    item.UpdateData -= Place_UpdateData;
                    item.UpdateData += Place_UpdateData;
                    ControlEditAnchors.AnchorPlaceWorkItem anchorPlaceWorkItem = new ControlEditAnchors.AnchorPlaceWorkItem(item);
                    // Column edits only pass the event upward; unlike corner edits, they do not
                    // refresh the item first.
                    anchorPlaceWorkItem.ContextChanged += (sender, e) =>
                    {
                        ContextChanged.Invoke(sender, e);
                    };
                    anchorPlaceWorkItem.ListBinding.AddRange(ListBinding);
                    anchorPlaceWorkItem.ListBindingPoint.AddRange(ListBindingPoint);
                    Columns.Add(anchorPlaceWorkItem);
                }
            }

            /// <summary>
            /// Uses Description, and falls back to a localized drawing table label with a no-name
            /// marker when it is empty or null.
            /// </summary>
            public override string ToString()
            {
                string value = Description ?? "";
                if (value.Length == 0)
                {
                    value = Properties.Resources.DrawingTable + ": " + Properties.Resources.NoName;
                }
                return value;
            }

            /// <summary>
            /// Same text as ToString, exposed as a property so the item template can bind to it.
            /// </summary>
            public string Header
            {
                get { return ToString(); }
            }
            /// <summary>
            /// Shows the corner's label with its ID in parentheses. TopLeft is null until
            /// FillPlaces runs, so this relies on that call having been made; the other corner
            /// headers work the same way.
            /// </summary>
            public string HeaderTopLeft
            {
                get { return Properties.Resources.DrawingTable_TopLeft + " (" + TopLeft.ID + ")"; }
            }
            public string HeaderTopRight
            {
                get { return Properties.Resources.DrawingTable_TopRight + " (" + TopRight.ID + ")"; }
            }
            public string HeaderBottomRight
            {
                get { return Properties.Resources.DrawingTable_BottomRight + " (" + BottomRight.ID + ")"; }
            }
            public string HeaderBottomLeft
            {
                get { return Properties.Resources.DrawingTable_BottomLeft + " (" + BottomLeft.ID + ")"; }
            }
            /// <summary>
            /// Shows the column count, for example "(3)" with three columns, so the header changes
            /// whenever Columns is rebuilt.
            /// </summary>
            public string HeaderColumns
            {
                get { return $"{Properties.Resources.DrawingTable_Columns} ({Columns.Count})"; }
            }

            /// <summary>
            /// The getter reads Data; the setter writes to Data.Main and ignores values equal to
            /// the current one.
            /// </summary>
            public string Description
            {
                get { return Data?.Description ?? ""; }
                set
                {
                    if (Data == null || Equals(Data.Main.Description, value))
                        return;
                    Data.Main.Description = value;
                    // Refreshes the item so text derived from the description, such as Header, is
                    // updated before the change is announced.
                    UpdateData();
                    OnContextChanged(nameof(Description));
                }
            }

            /// <summary>
            /// Corner wrappers created by FillPlaces; each comes with its own copies of the binding
            /// lists.
            /// </summary>
            public ControlEditAnchors.AnchorPlaceWorkItem TopLeft { get; set; }

            public ControlEditAnchors.AnchorPlaceWorkItem TopRight { get; set; }

            public ControlEditAnchors.AnchorPlaceWorkItem BottomRight { get; set; }

            public ControlEditAnchors.AnchorPlaceWorkItem BottomLeft { get; set; }

            /// <summary>
            /// Writes to Data.Main and announces the change through both events. Unlike
            /// Description, it does not refresh the item; LowerTableConstraint works the same way.
            /// </summary>
            public string UpperTableConstraint
            {
                get { return Data?.UpperTableConstraint ?? ""; }
                set
                {
                    if (Data == null || Equals(Data.Main.UpperTableConstraint, value))
                        return;
                    Data.Main.UpperTableConstraint = value;
                    OnContextChanged(nameof(UpperTableConstraint));
                }
            }

            public string LowerTableConstraint
            {
                get { return Data?.LowerTableConstraint ?? ""; }
                set
                {
                    if (Data == null || Equals(Data.Main.LowerTableConstraint, value))
                        return;
                    Data.Main.LowerTableConstraint = value;
                    OnContextChanged(nameof(LowerTableConstraint));
                }
            }
        }
    }
}
