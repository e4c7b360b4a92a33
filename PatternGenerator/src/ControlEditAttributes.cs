/*
 * Wraps a collection of attribute work objects in editable list items and shows them in a ListBox
 * whose item template builds one attribute editor per item. Setting Data rebuilds Items: the enum
 * name lists are filled first, then copied into each attribute item before FillPlaces copies them
 * on into that attribute's anchor place items. Change notifications from the wrapped models come
 * back through UpdateData handlers, and ContextChanged from every nested item is re-raised by this
 * control. Button and expander handlers act on the selected attribute, call the shared pattern
 * object to edit places, rebuild the list and reselect by model reference.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Styling;
using Avalonia.Threading;
using Material.Icons.Avalonia;
using MsBox.Avalonia.Enums;
using OCRModules;
using static OCRModules.JsonPattern;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PatternGenerator
{    
    public partial class ControlEditAttributes : UserControl, INotifyPropertyChanged
    {
        public partial class AttributeWorkItem : INotifyPropertyChanged
        {
            /// <summary>
            /// The wrapped model; the properties below read through it, and each setter returns
            /// without effect while it is null.
            /// </summary>
            public AttributeWork Data;
            /// <summary>
            /// The model attribute that SelectGridItem and FindSimilarItemBack match by reference,
            /// so it survives a rebuild of the wrapper items.
            /// </summary>
            public OCRModules.JsonPattern.Attribute Main
            {
                get { return Data?.Main; }
            }

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raised together with PropertyChanged by every editable setter, and re-raised for
            /// each nested anchor place item, so one subscriber sees all edits below this
            /// attribute.
            /// </summary>
            public event PropertyChangedEventHandler ContextChanged;

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// Raises PropertyChanged before ContextChanged with the same property name.
            /// </summary>
            protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// EqualityComparer default handles nulls on both sides and uses value equality for
            /// strings, so setting an equal name is a no-op.
            /// </summary>
            bool Equals<T>(T obj1, T obj2)
            {
                return EqualityComparer<T>.Default.Equals(obj1, obj2);
            }

            /// <summary>
            /// Holds one wrapper per entry of Data.Places; rebuilt from scratch by each FillPlaces
            /// call.
            /// </summary>
            public ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem> Places { get; set; } = new ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem>();
            /// <summary>
            /// Holds at most one wrapper, for Data.AreaAnchorPlace, so its count is either 0 or 1.
            /// </summary>
            public ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem> AreaPlaces { get; set; } = new ObservableCollection<ControlEditAnchors.AnchorPlaceWorkItem>();
            /// <summary>
            /// Choice lists for the editor; the parent copies its enum name lists into these before
            /// calling FillPlaces.
            /// </summary>
            public ObservableCollection<string> ListLineBound { get; set; } = new ObservableCollection<string>();
            public ObservableCollection<string> ListDataType { get; set; } = new ObservableCollection<string>();
            public ObservableCollection<string> ListAttributeMode { get; set; } = new ObservableCollection<string>();
            public ObservableCollection<string> ListBinding { get; set; } = new ObservableCollection<string>();
            public ObservableCollection<string> ListBindingPoint { get; set; } = new ObservableCollection<string>();

            /// <summary>
            /// Kept as one delegate instance so the same handler can later be removed with -=; a
            /// new lambda at each subscription would never match and could not be detached.
            /// </summary>
            internal readonly EventHandler PlacesUpdateHandler;

            public AttributeWorkItem(AttributeWork data)
            {
                Data = data;
                PlacesUpdateHandler = (object sender, EventArgs e) => { UpdateData(); };
            }

            /// <summary>
            /// Rebuilds both place collections from the model; ListBinding and ListBindingPoint
            /// must already be filled, because each new place item gets a copy of them here.
            /// </summary>
            public void FillPlaces()
            {
                Places.Clear();
                foreach (AnchorPlaceWork o in Data.Places)
                {
                    // Removing before adding keeps exactly one subscription per place, even when
                    // FillPlaces runs again on the same model objects.
                    o.UpdateData -= PlacesUpdateHandler;
                    o.UpdateData += PlacesUpdateHandler;
                    ControlEditAnchors.AnchorPlaceWorkItem item = new ControlEditAnchors.AnchorPlaceWorkItem(o);
                    // Passes the nested item's own sender on, so subscribers receive the anchor
                    // place item, not this attribute item.
                    item.ContextChanged += (object? sender, PropertyChangedEventArgs e) => { ContextChanged.Invoke(sender, e); };

                    // Copies the current entries; later changes to this item's lists do not reach
                    // the place item.
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    Places.Add(item);
                }

                AreaPlaces.Clear();
                // The area place is optional; without it AreaPlaces stays empty and the add button
                // may create one.
                if (Data.AreaAnchorPlace != null)
                {
                    Data.AreaAnchorPlace.UpdateData -= PlacesUpdateHandler;
                    Data.AreaAnchorPlace.UpdateData += PlacesUpdateHandler;
                    ControlEditAnchors.AnchorPlaceWorkItem item = new ControlEditAnchors.AnchorPlaceWorkItem(Data.AreaAnchorPlace);
                    item.ContextChanged += (object? sender, PropertyChangedEventArgs e) => { ContextChanged.Invoke(sender, e); };

                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    AreaPlaces.Add(item);
                }

            }
            /// <summary>
            /// Returns an empty string rather than null so Header and list text always have a
            /// value.
            /// </summary>
            public override string ToString()
            {
                return Name ?? "";
            }

            public string Header
            {
                get { return ToString(); }
            }

            public string HeaderPlaces
            {
                // Builds e.g. "<Places caption> (3)" when three place items exist; the count is
                // read at the moment of the call.
                get { return $"{Properties.Resources.Attribute_Places} ({Places.Count})"; }
            }

            public string HeaderAreaPlaces
            {
                get { return $"{Properties.Resources.Attribute_AreaAnchorPlace} ({AreaPlaces.Count})"; }
            }

            /// <summary>
            /// Reads through Data.Name but writes through Data.Main.Name.
            /// </summary>
            public string Name
            {
                get { return Data?.Name ?? ""; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.Name, value)) return;
                    Data.Main.Name = value;
                    // Unlike the other setters, a rename also runs the item's UpdateData before
                    // notifying.
                    UpdateData();
                    OnContextChanged();
                }
            }
            
            public string LineBound
            {
                get { return Data?.LineBound.ToString() ?? ""; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.LineBound, value)) return;
                    Data.Main.LineBound = value;
                    OnContextChanged();
                }
            }

            public bool CorrectAngle
            {
                get { return Data?.CorrectAngle ?? false; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.CorrectAngle, value)) return;
                    Data.Main.CorrectAngle = value;
                    OnContextChanged();
                }
            }

            public string Area
            {
                // Read-only here; the area is set through but_Attribute_Area_Set_Click and the
                // main window's selector.
                get { return Data?.Area.ToString() ?? ""; }
            }

            public string MinCount
            {
                get { return Data?.MinCount.ToString() ?? ""; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.MinCount, value)) return;
                    // The text is converted with ClassSystem.toInt32 before it is stored in the
                    // model.
                    Data.Main.MinCount = ClassSystem.toInt32(value);
                    OnContextChanged();
                }
            }

            public string DataType
            {
                get { return Data?.DataType.ToString() ?? ""; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.DataType, value)) return;
                    Data.Main.DataType = value;
                    OnContextChanged();
                }
            }

            public string ValueFormat
            {
                get { return Data?.ValueFormat ?? ""; }
                set
                {
                    if (Data == null) return;
                    if (Equals(Data.Main.ValueFormat, value)) return;
                    Data.Main.ValueFormat = value;
                    OnContextChanged();
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Carries changes from every attribute item and nested place item up to the host, with the
        /// changed item as sender.
        /// </summary>
        public event PropertyChangedEventHandler ContextChanged;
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

        #region Экземпляр

        /// <summary>
        /// Raised with "" to add an ordinary place or "AreaAnchorPlace" to add the area place; the
        /// subscriber performs the addition.
        /// </summary>
        public event EventHandler<string> AnchorPlaceAddForAttribute;
        AttributeWorkCollection _data;

        /// <summary>
        /// Every assignment, even of the same collection, rebuilds Items through UpdateData.
        /// </summary>
        public AttributeWorkCollection Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                UpdateData();
            }
        }

        /// <summary>
        /// Rebuilds all wrapper items from Data and then refreshes each one; it is also rerun after
        /// every delete or move so the list matches the model.
        /// </summary>
        private void UpdateData()
        {
            try
            {
                // Runs first because Data may be assigned before Loaded fires, and the item lists
                // copied below would otherwise be empty.
                FillAllList();

                // Detaches the old items' place handlers before the wrappers are dropped, so
                // places kept in the model do not go on calling into discarded items.
                foreach (AttributeWorkItem old in Items)
                {
                    foreach (ControlEditAnchors.AnchorPlaceWorkItem p in old.Places.Concat(old.AreaPlaces)) { p.Data.UpdateData -= old.PlacesUpdateHandler; }
                }
                Items.Clear();
                if (Data == null) { return; }
                foreach (AttributeWork o in Data)
                {
                    // Removing before adding keeps a single subscription when the same attribute
                    // survives a rebuild.
                    o.UpdateData -= Item_UpdateData;
                    o.UpdateData += Item_UpdateData;

                    AttributeWorkItem item = new AttributeWorkItem(o);
                    // Forwards nested edits to this control's ContextChanged with the original
                    // sender.
                    item.ContextChanged += (object? sender, PropertyChangedEventArgs e) => { ContextChanged.Invoke(sender, e); };

                    // Order matters: the lists are copied in before FillPlaces, which passes
                    // ListBinding and ListBindingPoint on to the place items.
                    item.ListLineBound.AddRange(ListLineBound);
                    item.ListDataType.AddRange(ListDataType);
                    item.ListAttributeMode.AddRange(ListAttributeMode);
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    item.FillPlaces();
                    Items.Add(item);
                }
            }
            catch { return; }
            finally
            {
                // Runs even after the early return for a null Data; with no items it does nothing.
                UpdateDataItems();
            }
        }

        /// <summary>
        /// Calls UpdateData on every item; any one attribute model raising UpdateData refreshes all
        /// items, not just its own.
        /// </summary>
        public void UpdateDataItems()
        {
            foreach (AttributeWorkItem item in Items) { item.UpdateData(); }
        }

        private void Item_UpdateData(object sender, EventArgs e) { UpdateDataItems(); }

        #endregion

        /// <summary>
        /// Bound as ItemsSource of listAttributes through the DataContext set in the constructor.
        /// </summary>
        public ObservableCollection<AttributeWorkItem> Items { get; set; } = new ObservableCollection<AttributeWorkItem>();
        public ObservableCollection<string> ListLineBound { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListDataType { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListAttributeMode { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListBinding { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListBindingPoint { get; set; } = new ObservableCollection<string>();

        #region UserControl

        internal ListBox listAttributes;

        /// <summary>
        /// Builds the visual tree in code: a ListBox bound to Items, with zero padding on each
        /// ListBoxItem and an editor created per item by the template.
        /// </summary>
        private void InitializeComponent()
        {
            listAttributes = new ListBox();
            Content = listAttributes;
            listAttributes.Name = "listAttributes";
            Grid.SetRow(listAttributes, 1);
            listAttributes.Bind(ItemsControl.ItemsSourceProperty, new Binding("Items"));

            Style itemStyle = new Style(x => x.OfType<ListBoxItem>());
            itemStyle.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0, 0, 0, 0)));
            listAttributes.Styles.Add(itemStyle);

            listAttributes.ItemTemplate = new FuncDataTemplate<object>((_, _) => CreateAttributeEditor());
        }

        public ControlEditAttributes()
        {
            InitializeComponent();
            // In design mode the control keeps no DataContext and no Loaded handler, so the Items
            // binding has no source.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }

            DataContext = this;
            Loaded += Control_Loaded;
        }

        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            FillAllList();
        }

        /// <summary>
        /// Fills the five enum name lists once; the check on ListLineBound stops a second call from
        /// adding duplicates, since both Loaded and UpdateData call it.
        /// </summary>
        private void FillAllList()
        {
            try
            {
                if (ListLineBound.Count > 0) { return; }
                foreach (string f in Enum.GetNames(typeof(LineBoundEnum))) { ListLineBound.Add(f); }
                foreach (string f in Enum.GetNames(typeof(DataTypeEnum))) { ListDataType.Add(f); }
                foreach (string f in Enum.GetNames(typeof(AttributeModeEnum))) { ListAttributeMode.Add(f); }
                foreach (string f in Enum.GetNames(typeof(BindingEnum))) { ListBinding.Add(f); }
                foreach (string f in Enum.GetNames(typeof(BindingPointEnum))) { ListBindingPoint.Add(f); }
            }
            catch { }
        }

        /// <summary>
        /// Selects the attribute whose editor was expanded; the Expander's DataContext is the
        /// attribute item from the template.
        /// </summary>
        private void mainExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = ((Expander)sender).DataContext as AttributeWorkItem;
                if (attribute == null) return;
                SelectGridItem(attribute.Main, true);
            }
            catch { }
        }

        /// <summary>
        /// Walks Items in order: every item before the match gets its main expander collapsed, the
        /// match is selected, and the loop stops, so items after it are left as they are.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.Attribute attribute, bool isExpanded = true)
        {
            try
            {
                foreach (AttributeWorkItem item in Items)
                {
                    if (item.Main == attribute)
                    {
                        listAttributes.SelectedItem = item;
                        // Lays out the list so a container exists for the newly selected item
                        // before the deferred lookup.
                        listAttributes.UpdateLayout();
                        // Deferred to the UI dispatcher so expanding and scrolling happen after
                        // the selection has been applied.
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            Control element = listAttributes.ContainerFromItem(item);
                            if (isExpanded)
                            {
                                Expander expander = element?.FindChild<Expander>("mainExpander", true);
                                if (expander != null) { expander.IsExpanded = true; }
                            }
                            listAttributes.ScrollIntoView(item);
                        });
                        break;
                    }
                    else
                    {
                        // ContainerFromItem gives null for an item with no container, and the
                        // null-conditional call then skips it.
                        Expander expander = listAttributes.ContainerFromItem(item)?.FindChild<Expander>("mainExpander", true);
                        if (expander != null) { expander.IsExpanded = false; }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Like the one-argument overload, but after expanding the attribute it looks for the
        /// anchor place among Places first and then AreaPlaces, expands the matching section and
        /// selects that node.
        /// </summary>
        internal void SelectGridItem(OCRModules.JsonPattern.Attribute attribute, OCRModules.JsonPattern.AnchorPlace anchorplace, bool isExpanded = true)
        {
            try
            {
                foreach (AttributeWorkItem item in Items)
                {
                    if (item.Main == attribute)
                    {
                        listAttributes.SelectedItem = item;
                        listAttributes.UpdateLayout();
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            Control element = listAttributes.ContainerFromItem(item);
                            Expander expander = element?.FindChild<Expander>("mainExpander", true);
                            if (expander != null) { expander.IsExpanded = true; }
                            listAttributes.ScrollIntoView(item);

                            // The first match returns from the deferred action, so an anchor place
                            // found in Places stops the search before AreaPlaces is checked.
                            ListBox list = element.FindChild<ListBox>("listAnchorPlaces", true);
                            foreach (ControlEditAnchors.AnchorPlaceWorkItem node in item.Places)
                            {
                                if (node.Main == anchorplace)
                                {
                                    Expander expander1 = element?.FindChild<Expander>("placesExpander", true);
                                    if (expander1 != null) { expander1.IsExpanded = true; }
                                    list.SelectedItem = node;
                                    return;
                                }
                            }

                            // Reached only when no ordinary place matched; if neither list
                            // matches, for example when anchorplace is null, the attribute is
                            // expanded and scrolled to with no place selected.
                            ListBox list1 = element.FindChild<ListBox>("listAnchorAreaPlaces", true);
                            foreach (ControlEditAnchors.AnchorPlaceWorkItem node in item.AreaPlaces)
                            {
                                if (node.Main == anchorplace)
                                {
                                    Expander expander2 = element?.FindChild<Expander>("areaPlacesExpander", true);
                                    if (expander2 != null) { expander2.IsExpanded = true; }
                                    list1.SelectedItem = node;
                                    return;
                                }
                            }
                        });
                        break;
                    }
                    else
                    {
                        Expander expander = listAttributes.ContainerFromItem(item)?.FindChild<Expander>("mainExpander", true);
                        if (expander != null) { expander.IsExpanded = false; }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses the main expander of every item; unlike SelectGridItem there is no
        /// null-conditional call, so an item without a container ends the loop through the catch.
        /// </summary>
        internal void CollapseAllItems()
        {
            try
            {
                foreach (AttributeWorkItem item in Items)
                {
                    Expander expander = listAttributes.ContainerFromItem(item).FindChild<Expander>("mainExpander", true);
                    if (expander != null) { expander.IsExpanded = false; }
                }
                listAttributes.UpdateLayout();
            }
            catch { }
        }

        /// <summary>
        /// Returns the model of the selected attribute, or null when nothing or a non-attribute is
        /// selected.
        /// </summary>
        internal AttributeWork GetItem()
        {
            AttributeWorkItem item = listAttributes.SelectedItem as AttributeWorkItem;
            if (item == null) return null;

            return item.Data;
        }

        /// <summary>
        /// Returns the model attribute just before the selection: SelectedIndex 3 gives
        /// Items[2].Main, while 0 or no selection (-1) gives null.
        /// </summary>
        internal OCRModules.JsonPattern.Attribute FindSimilarItemBack()
        {
            try
            {
                int index = listAttributes.SelectedIndex;
                index--;
                if (index < 0 || index >= Items.Count) { return null; }

                return Items[index].Main;
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns the place before the given one in the attribute's Places; the first place gives
        /// index -1 and a place not in the list gives -2, both returning null.
        /// </summary>
        internal OCRModules.JsonPattern.AnchorPlace FindSimilarItemBack(AttributeWork attribute, AnchorPlaceWork place)
        {
            try
            {
                int index = attribute.Places.IndexOf(place);
                index--;
                if (index < 0 || index >= attribute.Places.Count) { return null; }

                return attribute.Places[index].Main;
            }
            catch { return null; }
        }

        #endregion

        #region Anchor_Place

        /// <summary>
        /// Takes the attribute from the list selection, not from the expander, and the place from
        /// the expander's DataContext.
        /// </summary>
        private void placeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
                if (attribute == null) return;

                ControlEditAnchors.AnchorPlaceWorkItem place = ((Expander)sender).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (place == null) { return; }
                SelectGridItem(attribute.Main, place.Main, true);
            }
            catch { }
        }

        /// <summary>
        /// Deletes an ordinary anchor place after a Yes answer, then reselects the place that
        /// preceded it.
        /// </summary>
        private async void tool_placedelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
                if (attribute == null) return;

                ControlEditAnchors.AnchorPlaceWorkItem anchorPlace = (sender as Button).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null) { return; }

                if (await MessageBox.MessageQuestion(App.ThisMainWindow,
                            string.Format(Properties.Resources.DeleteElement, $"{Properties.Resources.PropertyAnchorPlace} : {anchorPlace}")) == ButtonResult.Yes)
                {
                    // Looked up before deletion, because afterwards the deleted place is no longer
                    // in the list to find its neighbour; for the first place this is null and only
                    // the attribute is reselected.
                    OCRModules.JsonPattern.AnchorPlace anchorplacei = FindSimilarItemBack(attribute.Data, anchorPlace.Data);

                    Program.cPattern.DeleteAnchorPlace(attribute.Data, anchorPlace.Data, "");
                    // Rebuilds the wrappers; the old attribute item is stale afterwards, but its
                    // Main reference still matches the new item in SelectGridItem.
                    UpdateData();

                    SelectGridItem(attribute.Main, anchorplacei, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes the area anchor place; the third argument names the area slot rather than the
        /// ordinary place list.
        /// </summary>
        private async void tool_areaplacedelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
                if (attribute == null) return;

                ControlEditAnchors.AnchorPlaceWorkItem anchorPlace = (sender as Button).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null) { return; }

                if (await MessageBox.MessageQuestion(App.ThisMainWindow,
                    string.Format(Properties.Resources.DeleteElement, $"{Properties.Resources.PropertyAnchorPlace} : {anchorPlace}")) == ButtonResult.Yes)
                {
                    Program.cPattern.DeleteAnchorPlace(attribute.Data, anchorPlace.Data, "AreaAnchorPlace");
                    UpdateData();

                    // An attribute has at most one area place, so after deletion only the
                    // attribute is reselected.
                    SelectGridItem(attribute.Main, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves a place up through the shared pattern; a false result, such as for a place that
        /// cannot move, leaves the list without a rebuild.
        /// </summary>
        private void tool_placeup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
                if (attribute == null) return;

                ControlEditAnchors.AnchorPlaceWorkItem anchorPlace = (sender as Button).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null) { return; }
                if (!Program.cPattern.MoveUpAnchorPlace(attribute.Data, anchorPlace.Data)) { return; }
                UpdateData();

                SelectGridItem(attribute.Main, anchorPlace.Main, true);
            }
            catch { }
        }

        /// <summary>
        /// Moves a place down; the list is rebuilt and the same place reselected only when the move
        /// succeeded.
        /// </summary>
        private void tool_placedown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
                if (attribute == null) return;

                ControlEditAnchors.AnchorPlaceWorkItem anchorPlace = (sender as Button).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null) { return; }
                if (!Program.cPattern.MoveDownAnchorPlace(attribute.Data, anchorPlace.Data)) { return; }
                UpdateData();
                
                SelectGridItem(attribute.Main, anchorPlace.Main, true);
            }
            catch { }
        }
        /// <summary>
        /// Hands the place model to the main window's anchor place selector.
        /// </summary>
        private void but_AnchorPlace_ID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ControlEditAnchors.AnchorPlaceWorkItem anchorPlace = (sender as Button).DataContext as ControlEditAnchors.AnchorPlaceWorkItem;
                if (anchorPlace == null) { return; }

                App.ThisMainWindow.StartAnchorPlaceSelector(anchorPlace.Data);
            }
            catch { }
        }

        /// <summary>
        /// Leaves the attribute choice and the addition to the subscriber; the empty string marks
        /// an ordinary place.
        /// </summary>
        private void tool_placeadd_Click(object sender, RoutedEventArgs e)
        {
            AnchorPlaceAddForAttribute?.Invoke(sender, "");
        }

        private void tool_areaplaceadd_Click(object sender, RoutedEventArgs e)
        {
            AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
            if (attribute == null) return;
            // Only one area place is allowed, so the request is not raised while one exists.
            if (attribute.AreaPlaces.Count > 0) { return; }

            AnchorPlaceAddForAttribute?.Invoke(sender, "AreaAnchorPlace");
        }

        #endregion

        /// <summary>
        /// Passes the selected attribute's model to the main window's attribute selector; with no
        /// selection nothing happens.
        /// </summary>
        private void but_Attribute_Area_Set_Click(object sender, RoutedEventArgs e)
        {
            AttributeWorkItem attribute = listAttributes.SelectedItem as AttributeWorkItem;
            if (attribute == null) return;

            App.ThisMainWindow.StartAttributeSelector(attribute.Data);
        }

    }
}
