/*
 * A user control that edits a list of anchors, each with its own list of places, by wrapping the
 * model objects of an AnchorWorkCollection in bindable row objects. Setting Data rebuilds the
 * rows. Each AnchorWorkItem wraps one AnchorWork and holds one AnchorPlaceWorkItem per place, and
 * each row gets copies of option lists filled from enum names. An edit made through a row is
 * written into the wrapped Main object and raises PropertyChanged. It also raises a ContextChanged
 * event that bubbles from place row to anchor row to the control. UpdateData events from the
 * models make rows re-announce all their properties so bound views refresh. Button and toolbar
 * handlers open a dialog, start selectors on the main window, or move and delete places through
 * Program.cPattern, then rebuild the rows and select the affected ones again.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using OCRModules;
using PatternGenerator.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PatternGenerator
{
    public partial class ControlEditAnchors : UserControl, INotifyPropertyChanged
    {
        // Resources in this class's code means the UI texts, not the control's resource dictionary.
        private new class Resources : PatternGenerator.Properties.Resources { }

        /// <summary>
        /// Bindable row for one AnchorWork: getters read from Data, while setters write into
        /// Data.Main and act only when Data is set and the new value differs from the stored one.
        /// </summary>
        public class AnchorWorkItem : INotifyPropertyChanged
        {
            //==============================================================================================
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// ContextChanged is raised only from OnContextChanged, so a bulk refresh through
            /// UpdateData never raises it, which lets listeners tell real edits from redraws.
            /// </summary>
            public event PropertyChangedEventHandler ContextChanged;       //property value changed

            /// <summary>
            /// Used by UpdateData for refresh-only notifications that must not count as edits.
            /// </summary>
            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            /// <summary>
            /// PropertyChanged goes out first, so bound views already show the new value when
            /// ContextChanged listeners react.
            /// </summary>
            protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            //==================================================================================
            private bool Equals<T>(T obj1, T obj2) => EqualityComparer<T>.Default.Equals(obj1, obj2);

            /// <summary>
            /// Set once by the constructor; getters tolerate null and fall back to empty strings or
            /// false.
            /// </summary>
            public AnchorWork Data;

            /// <summary>
            /// The model object the setters write to; SelectGridItem finds a row by comparing this
            /// reference with ==.
            /// </summary>
            public JsonPattern.Anchor Main
            {
                get => Data?.Main;
            }

            /// <summary>
            /// Filled only by FillPlaces, one row per entry of Data.Places, in the same order.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<AnchorPlaceWorkItem> Places
            { get; set; } = [];

            public System.Collections.ObjectModel.ObservableCollection<string> ListAnchorMode
            { get; set; } = [];

            public System.Collections.ObjectModel.ObservableCollection<string> ListValueCheckingMode
            { get; set; } = [];

            /// <summary>
            /// ListBinding and ListBindingPoint must be filled before FillPlaces, because each
            /// place row copies them when it is created.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<string> ListBinding
            { get; set; } = [];

            public System.Collections.ObjectModel.ObservableCollection<string> ListBindingPoint
            { get; set; } = [];

            //==================================================================================
            public AnchorWorkItem(AnchorWork data)
            {
                Data = data;
            }

            /// <summary>
            /// Handler for the UpdateData event of each wrapped AnchorPlaceWork; refreshes this
            /// anchor row and, through it, all its place rows.
            /// </summary>
            private void Place_UpdateData(object sender, EventArgs e)
            {
                UpdateData();
            }

            /// <summary>
            /// Detaches this row's handler from every current place, so places that are dropped
            /// stop refreshing it; the control calls this on every old row before clearing Items.
            /// </summary>
            internal void ReleasePlaces()
            {
                foreach (AnchorPlaceWorkItem place in Places)
                {
                    place.Data.UpdateData -= Place_UpdateData;
                }
            }

            /// <summary>
            /// Rebuilds Places from Data.Places and needs Data to be set; old handlers are released
            /// before Clear, while the old rows are still reachable.
            /// </summary>
            public void FillPlaces()
            {
                ReleasePlaces();
                Places.Clear();

                foreach (AnchorPlaceWork item in Data.Places)
                {
                    // Removing first keeps a single handler of this row on the same AnchorPlaceWork.
                    item.UpdateData -= Place_UpdateData;
                    item.UpdateData += Place_UpdateData;

                    AnchorPlaceWorkItem coi = new AnchorPlaceWorkItem(item);

                    // Re-raises a place's ContextChanged as this row's event, keeping the place
                    // row as sender so control-level listeners can see which place changed.
                    coi.ContextChanged += (sender, e) => { ContextChanged.Invoke(sender, e); };

                    // Copies the current contents only; later changes to this row's lists do not
                    // reach place rows that already exist.
                    coi.ListBinding.AddRange(ListBinding);
                    coi.ListBindingPoint.AddRange(ListBindingPoint);
                    //
                    Places.Add(coi);
                }
            }

            /// <summary>
            /// Builds the header from ID, then Description when it is non-empty, otherwise Value,
            /// then " - " and the mode name when Mode is not "Default"; e.g. ID "3", Description
            /// "Total", Mode "Default" gives "3 Total". Description and Value never return null, so
            /// the Length checks hold even without Data.
            /// </summary>
            public override string ToString()
            {
                string res = $"{ID ?? ""}";

                if (Description.Length > 0)
                {
                    res = res + " " + Description;
                }
                else if (Value.Length > 0)
                {
                    res = res + " " + String.Join(";", Value);
                }

                if (Mode != "Default")
                {
                    res = res + " - " + Mode;
                }

                return res;
            }

            //--------------------------------------------------------
            public string Header
            {
                // Recomputed on each read; views learn of a change only through the notifications
                // UpdateData raises for every property.
                get => ToString();
            }

            public string HeaderPlaces
            {
                // Shows the places caption followed by the row count, e.g. "(2)" for two places;
                // the count refreshes only when UpdateData re-announces properties.
                get => $"{Resources.Anchor_Places} ({Places.Count})";
            }

            //--------------------------------------------------------
            public string ID
            {
                // Interpolation turns a null Data or ID into an empty string.
                get => $"{Data?.ID}";
            }

            public string Value
            {
                // Shows the stored values joined with ";".
                get => $"{Data?.Value.toString(";")}";
                set
                {
                    if (Data != null && !Equals(Data.Main.Value, value))
                    {
                        // Splits the text on ";" and drops empty pieces, so "A;;B;" is stored as
                        // the two values "A" and "B".
                        Data.Main.Value = [.. value.Split(";", StringSplitOptions.RemoveEmptyEntries)];
                        // Header depends on Value, so all properties are re-announced, not just
                        // this one.
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public string Mode
            {
                get => $"{Data?.Mode}";
                set
                {
                    if (Data != null && !Equals(Data.Main.Mode, value))
                    {
                        Data.Main.Mode = value;
                        // Mode appears in the header, so the whole row is refreshed.
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public string ValueCheckingMode
            {
                get => $"{Data?.ValueCheckingMode}";
                set
                {
                    if (Data != null && !Equals(Data.Main.ValueCheckingMode, value))
                    {
                        // ValueCheckingMode is not part of the header, so only this property is
                        // announced and no full UpdateData is needed; the same holds for the flag
                        // and text setters below.
                        Data.Main.ValueCheckingMode = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool SeparatedWord
            {
                get => Data?.SeparatedWord ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.SeparatedWord, value))
                    {
                        Data.Main.SeparatedWord = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool IgnoreCase
            {
                get => Data?.IgnoreCase ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.IgnoreCase, value))
                    {
                        Data.Main.IgnoreCase = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public string MinArea
            {
                get => $"{Data?.MinArea}";
                set
                {
                    // The stored number is compared as text, so retyping the same digits does
                    // nothing, while "05" against a stored 5 differs and triggers a write.
                    if (Data != null && !Equals(Data.Main.MinArea.ToString(), value))
                    {
                        // The text is turned into a number by the toInt32 extension before
                        // storing.
                        Data.Main.MinArea = value.toInt32();
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool VerifyPositions
            {
                get => Data?.VerifyPositions ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.VerifyPositions, value))
                    {
                        Data.Main.VerifyPositions = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool SearchReverse
            {
                get => Data?.SearchReverse ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.SearchReverse, value))
                    {
                        Data.Main.SearchReverse = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public string CaptureNearbyBlocks
            {
                get => Data?.CaptureNearbyBlocks ?? "";
                set
                {
                    if (Data != null && !Equals(Data.Main.CaptureNearbyBlocks, value))
                    {
                        // Kept as free text; nothing here parses or checks it.
                        Data.Main.CaptureNearbyBlocks = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public string ImageCropPercent
            {
                get => Data?.ImageCropPercent ?? "";
                set
                {
                    if (Data != null && !Equals(Data.Main.ImageCropPercent, value))
                    {
                        Data.Main.ImageCropPercent = value;

                        OnContextChanged();
                    }
                }
            }

            public string Description
            {
                get => Data?.Description ?? "";
                set
                {
                    if (Data != null && !Equals(Data.Main.Description, value))
                    {
                        Data.Main.Description = value;
                        // Header prefers Description over Value, so a change here must refresh the
                        // header.
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            //----------------------------------------------------------------
            public void UpdateData()
            {
                // Raises PropertyChanged by reflection for every public property of the runtime
                // type, Header and HeaderPlaces included, without raising ContextChanged.
                foreach (PropertyInfo p in this.GetType().GetProperties())
                {
                    OnPropertyChanged(p.Name);
                }

                // Cascades the refresh to every place row, so one call redraws the whole anchor
                // entry.
                foreach (AnchorPlaceWorkItem item in Places)
                {
                    item.UpdateData();
                }
            }
        }

        /// <summary>
        /// Bindable row for one AnchorPlaceWork, following the same read-from-Data,
        /// write-to-Data.Main pattern; its ContextChanged is re-raised by the owning anchor row.
        /// </summary>
        public class AnchorPlaceWorkItem : INotifyPropertyChanged
        {
            //=========================================================
            public event PropertyChangedEventHandler PropertyChanged;

            public event PropertyChangedEventHandler ContextChanged;       //property value changed

            protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            //==================================================================================
            private bool Equals<T>(T obj1, T obj2) => EqualityComparer<T>.Default.Equals(obj1, obj2);

            /// <summary>
            /// Set once by the constructor; getters tolerate null.
            /// </summary>
            public AnchorPlaceWork Data;
            //-------------------------------------------------------------------------------

            public JsonPattern.AnchorPlace Main
            {
                // Matched by reference in SelectGridItem to find the nested row to select.
                get => Data?.Main;
            }

            /// <summary>
            /// Filled by the owning anchor row at creation with a copy of its own lists.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<string> ListBinding
            { get; set; } = [];

            public System.Collections.ObjectModel.ObservableCollection<string> ListBindingPoint
            { get; set; } = [];

            //--------------------------------------------------------
            public AnchorPlaceWorkItem(AnchorPlaceWork data)
            {
                Data = data;
            }

            public override string ToString()
            {
                // E.g. ID "2", binding "B", binding point "P" and Forced set gives "2 : B -> P
                // [Forced]"; Necessarily adds " [Necessarily]" after that.
                string addText = $"{ID} : {BindingValue} -> {BindingPoint}";

                if (Forced)
                {
                    addText = addText + " [Forced]";
                }

                if (Necessarily)
                {
                    addText = addText + " [Necessarily]";
                }

                return addText;
            }

            //--------------------------------------------------------
            public string Header
            {
                get => ToString();
            }
            
            //--------------------------------------------------------
            public string ID
            {
                get => $"{Data?.ID}";
                set
                {
                    if (Data != null && !Equals(Data.Main.ID, value))
                    {
                        // The entered text is converted by the toInt32 extension before it is
                        // stored.
                        Data.Main.ID = value.toInt32();
                        //
                        OnContextChanged();
                    }
                }
            }

            public string BindingValue
            {
                get => $"{Data?.Binding}";
                set
                {
                    // Binding, binding point, Forced and Necessarily all appear in ToString, so
                    // their setters call UpdateData to refresh Header.
                    if (Data != null && !Equals(Data.Main.Binding, value))
                    {
                        Data.Main.Binding = value;
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public string BindingPoint
            {
                get => $"{Data?.BindingPoint}";
                set
                {
                    if (Data != null && !Equals(Data.Main.BindingPoint, value))
                    {
                        Data.Main.BindingPoint = value;
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool Forced
            {
                get => Data?.Forced ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.Forced, value))
                    {
                        Data.Main.Forced = value;
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public bool Necessarily
            {
                get => Data?.Necessarily ?? false;
                set
                {
                    if (Data != null && !Equals(Data.Main.Necessarily, value))
                    {
                        Data.Main.Necessarily = value;
                        UpdateData();
                        //
                        OnContextChanged();
                    }
                }
            }

            public string OffsetX
            {
                get => Data?.OffsetX ?? "";
                set
                {
                    if (Data != null && !Equals(Data.Main.OffsetX, value))
                    {
                        // The offsets are not part of the header, so only their own change is
                        // announced.
                        Data.Main.OffsetX = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            public string OffsetY
            {
                get => Data?.OffsetY ?? "";
                set
                {
                    if (Data != null && !Equals(Data.Main.OffsetY, value))
                    {
                        Data.Main.OffsetY = value;
                        //
                        OnContextChanged();
                    }
                }
            }

            //----------------------------------------------------------------
            public void UpdateData()
            {
                // Announces every public property by reflection; unlike the anchor row, there are
                // no child rows to cascade to.
                foreach (PropertyInfo p in this.GetType().GetProperties())
                {
                    OnPropertyChanged(p.Name);
                }
            }
        }

        //==============================================================================================
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The place and anchor rows' ContextChanged events end up here, with the changed row as
        /// sender.
        /// </summary>
        public event PropertyChangedEventHandler ContextChanged;       //property value changed

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnContextChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool Equals<T>(T obj1, T obj2) => EqualityComparer<T>.Default.Equals(obj1, obj2);

        /// <summary>
        /// Replacing the collection detaches this control from every AnchorWork of the old one, so
        /// old models stop triggering refreshes. The rows are then rebuilt, even when the same
        /// collection is assigned again.
        /// </summary>
        public AnchorWorkCollection Data
        {
            get => _data;
            set
            {
                if (_data != null)
                {
                    foreach (AnchorWork old in _data)
                    {
                        old.UpdateData -= Item_UpdateData;
                    }
                }
                _data = value;
                UpdateData();
            }
        }

        private void UpdateData()
        {
            try
            {
                // Fills the option lists first, because Loaded may not have run yet and the new
                // rows copy these lists when they are created.
                FillAllList();
                //
                foreach (AnchorWorkItem old in Items)
                {
                    // Old rows let go of their place models before the list is cleared.
                    old.ReleasePlaces();
                }
                Items.Clear();

                //If incorrect package, release
                if (Data == null)
                {
                    // A null collection leaves the list empty; the finally block still runs and
                    // has nothing to refresh.
                    return;
                }

                foreach (AnchorWork item in Data)
                {
                    // Removing first keeps a single handler of this control on each AnchorWork.
                    item.UpdateData -= Item_UpdateData;
                    // Removing the handler before adding it keeps exactly one subscription, even
                    // if an AnchorWork already carried one from a previous rebuild.
                    item.UpdateData += Item_UpdateData;
                    //
                    AnchorWorkItem coi = new AnchorWorkItem(item);

                    // Forwards edits from the anchor row and, through it, from its place rows.
                    coi.ContextChanged += (sender, e) => { ContextChanged.Invoke(sender, e); };

                    coi.ListAnchorMode.AddRange(ListAnchorMode);
                    coi.ListValueCheckingMode.AddRange(ListValueCheckingMode);
                    coi.ListBinding.AddRange(ListBinding);
                    coi.ListBindingPoint.AddRange(ListBindingPoint);
                    //
                    coi.FillPlaces();
                    Items.Add(coi);
                }
            }
            catch { }
            finally
            {
                // Runs even after an exception, so the rows that were built before the failure
                // still have their bindings re-read.
                UpdateDataItems();
            }
        }

        /// <summary>
        /// Refreshes every anchor row and, through them, every place row, without rebuilding
        /// anything.
        /// </summary>
        public void UpdateDataItems()
        {
            foreach (AnchorWorkItem item in Items)
            {
                item.UpdateData();
            }
        }

        private void Item_UpdateData(object sender, EventArgs e)
        {
            // Any single AnchorWork's UpdateData refreshes all rows, not just the row of the
            // sender.
            UpdateDataItems();
        }

        private AnchorWorkCollection _data;

        //===============================================================
        public System.Collections.ObjectModel.ObservableCollection<AnchorWorkItem> Items
        { get; set; } = [];

        /// <summary>
        /// Filled once by FillAllList and copied into each new row.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> ListAnchorMode
        { get; set; } = [];

        public System.Collections.ObjectModel.ObservableCollection<string> ListValueCheckingMode
        { get; set; } = [];

        public System.Collections.ObjectModel.ObservableCollection<string> ListBinding
        { get; set; } = [];

        public System.Collections.ObjectModel.ObservableCollection<string> ListBindingPoint
        { get; set; } = [];


        //===============================================================
        public event EventHandler AnchorPlaceAddForAnchor;     //add place for anchor

        public ControlEditAnchors()
        {
            // In design mode no DataContext and no Loaded handler are set, so the designer shows
            // the bare layout.
            InitializeComponent();

            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }

            // Bindings in the markup resolve against this control's Items and option lists.
            this.DataContext = this;

            this.Loaded += Control_Loaded;
        }

        //после инициализации элементов
        private void Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the lists when the control loads; the call does nothing if UpdateData has
            // already filled them.
            FillAllList();
        }

        /// <summary>
        /// Fills the four option lists with enum member names, in the order Enum.GetNames returns
        /// them. Only ListAnchorMode is checked: once it has entries, all four lists are taken as
        /// filled, so repeated calls add nothing. Exceptions are swallowed.
        /// </summary>
        private void FillAllList()
        {
            try
            {
                //строки одни и те же
                if (ListAnchorMode.Count > 0)
                {
                    return;
                }

                // AnchorModeEnum
                foreach (string item in Enum.GetNames(typeof(AnchorModeEnum)))
                {
                    ListAnchorMode.Add(item);
                }

                // ValueCheckingModeEnum
                foreach (string item in Enum.GetNames(typeof(ValueCheckingModeEnum)))
                {
                    ListValueCheckingMode.Add(item);
                }

                // BindingEnum
                foreach (string item in Enum.GetNames(typeof(BindingEnum)))
                {
                    ListBinding.Add(item);
                }

                // BindingPointEnum
                foreach (string item in Enum.GetNames(typeof(BindingPointEnum)))
                {
                    ListBindingPoint.Add(item);
                }
            }
            catch { }
        }

        /// <summary>
        /// Finds the anchor row from the button's DataContext and opens the value dialog modally
        /// over the main window, prefilled with the ";"-joined values. On OK it writes the result
        /// back through the Value setter, which splits it again. Errors, including those after the
        /// await, are swallowed.
        /// </summary>
        private async void but_Anchor_Value_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object dc = ((Button)sender).DataContext;

                AnchorWorkItem anchor = dc as AnchorWorkItem;

                if (anchor == null)
                {
                    return;
                }

                WindowAnchorValue wnd = new WindowAnchorValue();

                wnd.SetValue(anchor.Value);

                await wnd.ShowDialog(App.ThisMainWindow);

                if (wnd.ThisResult == MainHelpers.DialogResult.OK)
                {
                    anchor.Value = wnd.GetValue();

                    // The setter only refreshes when the text changed; this call refreshes the row
                    // in every OK case.
                    anchor.UpdateData();
                }
            }
            catch { }
        }

        /// <summary>
        /// Hands the place's model object to the main window's place selector; this control changes
        /// nothing itself and relies on model UpdateData events to refresh.
        /// </summary>
        private void but_AnchorPlace_ID_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object dc = ((Button)sender).DataContext;

                AnchorPlaceWorkItem place = dc as AnchorPlaceWorkItem;

                if (place == null)
                {
                    return;
                }

                //
                App.ThisMainWindow.StartAnchorPlaceSelector(place.Data);
            }
            catch { }
        }

        /// <summary>
        /// Hands the anchor's model object to the main window's value selector for picking the
        /// anchor value.
        /// </summary>
        private void but_Anchor_Value_Set_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                object dc = ((Button)sender).DataContext;

                AnchorWorkItem anchor = dc as AnchorWorkItem;

                if (anchor == null)
                {
                    return;
                }

                //
                App.ThisMainWindow.StartAnchorValueSelector(anchor.Data);
            }
            catch { }
        }

        //найти и выделить нужную запись
        internal void SelectGridItem(JsonPattern.Anchor anchor, bool isExpanded = true)
        {
            try
            {
                foreach (AnchorWorkItem item in Items)
                {
                    if (item.Main == anchor)
                    {
                        // Selecting and forcing a layout pass first lets the deferred step find
                        // the item's container.
                        listAnchors.SelectedItem = item;
                        //
                        listAnchors.UpdateLayout();
                        //
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            // Runs later on the UI thread; expands the row only when isExpanded is
                            // true, then scrolls it into view.
                            Control forScroll = listAnchors.ContainerFromItem(item);
                            //
                            if (isExpanded == true)
                            {
                                forScroll?
                                    .FindChild<Avalonia.Controls.Expander>("mainExpander", true)?
                                    .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, true);
                            }
                            //
                            listAnchors.ScrollIntoView(item);
                        });
                        break;
                    }

                    //Main does not have to be Expanded
                    listAnchors
                        .ContainerFromItem(item)?
                        .FindChild<Avalonia.Controls.Expander>("mainExpander", true)?
                        .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, false);
                }
            }
            catch { }
        }

        //найти и выделить нужную запись
        internal void SelectGridItem(JsonPattern.Anchor anchor, JsonPattern.AnchorPlace anchorplace, bool isExpanded = true)
        {
            try
            {
                foreach (AnchorWorkItem item in Items)
                {
                    if (item.Main == anchor)
                    {
                        listAnchors.SelectedItem = item;
                        //
                        listAnchors.UpdateLayout();
                        //
                        Dispatcher.UIThread.InvokeAsync(() =>
                        {
                            Control forScroll = listAnchors.ContainerFromItem(item);
                            //
                            forScroll?
                                .FindChild<Avalonia.Controls.Expander>("mainExpander", true)?
                                .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, true);

                            forScroll?
                                .FindChild<Avalonia.Controls.Expander>("placesExpander", true)?
                                .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, true);
                            //
                            listAnchors.ScrollIntoView(item);
                            //
                            Avalonia.Controls.ListBox listAnchorsPlaces = forScroll?.FindChild<Avalonia.Controls.ListBox>("listAnchorPlaces", true);
                            //
                            if (listAnchorsPlaces == null)
                            {
                                // Without a realized nested list there is nothing to select, so
                                // the deferred step ends after scrolling.
                                return;
                            }
                            //
                            foreach (AnchorPlaceWorkItem itemPlace in item.Places)
                            {
                                if (itemPlace.Main == anchorplace)
                                {
                                    listAnchorsPlaces.SelectedItem = itemPlace;
                                }
                            }
                        });
                        break;
                    }

                    //Main does not have to be Expanded
                    listAnchors
                        .ContainerFromItem(item)?
                        .FindChild<Avalonia.Controls.Expander>("mainExpander", true)?
                        .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, false);
                }
            }
            catch { }
        }

        //

        internal AnchorWork GetItem()
        {
            // Returns null when nothing is selected or the selection is not an anchor row.
            AnchorWorkItem item = listAnchors.SelectedItem as AnchorWorkItem;

            if (item != null)
            {
                return item.Data;
            }

            return null;
        }

        /// <summary>
        /// Reaches the nested place list through the visual tree of the selected row. It returns
        /// null when there is no selection, when the container is not realized, or when no place is
        /// selected.
        /// </summary>
        internal AnchorPlaceWork GetItemPlace()
        {
            try
            {
                AnchorWorkItem item = listAnchors.SelectedItem as AnchorWorkItem;

                if (item != null)
                {
                    Control forScroll = listAnchors.ContainerFromItem(item);
                    //
                    if (forScroll != null)
                    {
                        Avalonia.Controls.ListBox listAnchorsPlaces = forScroll.FindChild<Avalonia.Controls.ListBox>("listAnchorPlaces", true);
                        //
                        if (listAnchorsPlaces != null)
                        {
                            AnchorPlaceWorkItem itemPlace = listAnchorsPlaces.SelectedItem as AnchorPlaceWorkItem;
                            //
                            if (itemPlace != null)
                            {
                                return itemPlace.Data;
                            }
                        }
                    }
                }
            }
            catch { }

            return null;
        }

        //

        internal JsonPattern.Anchor FindSimilarItemBack()
        {
            try
            {
                // Returns the Main of the row above the selection: index 3 gives Items[2].Main,
                // index 0 gives null, and no selection (-1) becomes -2 and also gives null.
                int index = listAnchors.SelectedIndex;
                index--;

                if (index < 0 || index >= Items.Count)
                {
                    return null;
                }

                return Items[index].Main;
            }
            catch { }

            return null;
        }

        internal JsonPattern.AnchorPlace FindSimilarItemBack(AnchorWork anchor, AnchorPlaceWork place)
        {
            try
            {
                // IndexOf returns -1 for a place that is not in the list, which becomes -2 and
                // yields null; the first place also yields null. Index 2 yields the Main of place
                // 1.
                int index = anchor.Places.IndexOf(place);
                index--;

                if (index < 0 || index >= anchor.Places.Count)
                {
                    return null;
                }

                return anchor.Places[index].Main;
            }
            catch { }

            return null;
        }

        //==============================================
        private void mainExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Expanding an anchor row selects it and collapses the main expanders of the rows
                // above it.
                object dc = ((Avalonia.Controls.Expander)sender).DataContext;

                AnchorWorkItem item = dc as AnchorWorkItem;

                if (item != null)
                {
                    SelectGridItem(item.Main);
                }
            }
            catch { }
        }

        //журнал Place
        private void placeExpander_Expanded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the currently selected anchor, not the row that contains the expander, so
                // nothing happens when no anchor is selected.
                AnchorWorkItem anchor = listAnchors.SelectedItem as AnchorWorkItem;
                //
                if (anchor == null)
                {
                    return;
                }

                object dc = ((Avalonia.Controls.Expander)sender).DataContext;

                AnchorPlaceWorkItem anchorPlace = dc as AnchorPlaceWorkItem;
                //
                if (anchorPlace == null)
                {
                    return;
                }

                //
                SelectGridItem(anchor.Main, anchorPlace.Main);
            }
            catch { }
        }

        /// <summary>
        /// Only raises AnchorPlaceAddForAnchor with the button as sender; the place itself is added
        /// by whoever handles the event.
        /// </summary>
        private void tool_placeadd_Click(object sender, RoutedEventArgs e)
        {
            AnchorPlaceAddForAnchor?.Invoke(sender, EventArgs.Empty);
        }

        private async void tool_placedelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The anchor comes from the list selection, while the place comes from the clicked
                // button's own row.
                object deeper = listAnchors.SelectedItem;

                AnchorWorkItem anchor = deeper as AnchorWorkItem;

                if (anchor == null)
                {
                    return;
                }
                //
                deeper = ((Button)sender).DataContext;

                AnchorPlaceWorkItem anchorPlace = deeper as AnchorPlaceWorkItem;

                if (anchorPlace == null)
                {
                    return;
                }

                if (await MessageBox.MessageQuestion(App.ThisMainWindow, string.Format(Resources.DeleteElement, $"{Resources.PropertyAnchorPlace} : {anchorPlace}")) == MsBox.Avalonia.Enums.ButtonResult.Yes)
                {
                    // The predecessor is looked up before deletion, while the place is still in
                    // the list, so that it can be selected afterwards; deleting the first place
                    // leaves no place selected.
                    JsonPattern.AnchorPlace findItem = FindSimilarItemBack(anchor.Data, anchorPlace.Data);
                    //
                    Program.cPattern.DeleteAnchorPlace(anchor.Data, anchorPlace.Data);

                    // Rebuilds all rows from the changed model before selecting again, because the
                    // old rows no longer match the places.
                    UpdateData();
                    //
                    SelectGridItem(anchor.Main, findItem);
                }
            }
            catch { }
        }

        private void tool_placeup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AnchorWorkItem anchor = listAnchors.SelectedItem as AnchorWorkItem;
                //
                if (anchor == null)
                {
                    return;
                }

                object dc = ((Button)sender).DataContext;

                AnchorPlaceWorkItem anchorPlace = dc as AnchorPlaceWorkItem;
                //
                if (anchorPlace == null)
                {
                    return;
                }
                //
                if (Program.cPattern.MoveUpAnchorPlace(anchor.Data, anchorPlace.Data) == false)
                {
                    return;
                }

                //
                UpdateData();
                //
                SelectGridItem(anchor.Main, anchorPlace.Main);
            }
            catch { }
        }

        private void tool_placedown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AnchorWorkItem anchor = listAnchors.SelectedItem as AnchorWorkItem;
                //
                if (anchor == null)
                {
                    return;
                }

                object dc = ((Button)sender).DataContext;

                AnchorPlaceWorkItem anchorPlace = dc as AnchorPlaceWorkItem;
                //
                if (anchorPlace == null)
                {
                    return;
                }
                //
                if (Program.cPattern.MoveDownAnchorPlace(anchor.Data, anchorPlace.Data) == false)
                {
                    return;
                }

                //
                UpdateData();
                //
                SelectGridItem(anchor.Main, anchorPlace.Main);
            }
            catch { }
        }

        /// <summary>
        /// Collapses the main expander of every row that has a realized container; places expanders
        /// and the selection are left as they are.
        /// </summary>
        internal void CollapseAllItems()
        {
            try
            {
                foreach (AnchorWorkItem item in Items)
                {
                    listAnchors
                        .ContainerFromItem(item)?
                        .FindChild<Avalonia.Controls.Expander>("mainExpander", true)?
                        .SetValue(Avalonia.Controls.Expander.IsExpandedProperty, false);
                }

                //
                listAnchors.UpdateLayout();
            }
            catch { }
        }

        private void TextBlock_ActualThemeVariantChanged(object sender, EventArgs e)
        {

        }
    }
}
