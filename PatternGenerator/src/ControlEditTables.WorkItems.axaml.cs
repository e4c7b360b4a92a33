/*
 * Wraps a table definition and its columns as bindable editor items: getters read from the wrapped
 * Data, and setters write into Data.Main and then raise PropertyChanged and ContextChanged.
 * FillPlaces rebuilds the child item collections from the table's four optional anchors and its
 * column list. It subscribes to each source's UpdateData, so a change in any one of them refreshes
 * the whole table. Child ContextChanged events are forwarded through the table's own
 * ContextChanged. UpdateData announces every public property by reflection and then cascades to
 * each child item.
 */
using Avalonia.Controls;
using OCRModules;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using static PatternGenerator.ControlEditAnchors;

namespace PatternGenerator
{
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        public partial class TableWorkItem : INotifyPropertyChanged
        {
            /// <summary>
            /// Each anchor collection holds zero or one item, because FillPlaces adds only the
            /// single matching anchor of Data when it is not null; the collections exist so the UI
            /// can bind to them like lists.
            /// </summary>
            public ObservableCollection<AnchorPlaceWorkItem> ParentAnchors { get; set; } = new ();
            public ObservableCollection<AnchorPlaceWorkItem> LimitingAnchors { get; set; } = new ();
            public ObservableCollection<AnchorPlaceWorkItem> UpperBoundingAnchors { get; set; } = new ();
            public ObservableCollection<AnchorPlaceWorkItem> LowerBoundingAnchors { get; set; } = new ();
            public ObservableCollection<ColumnWorkItem> Columns { get; set; } = new ();
            /// <summary>
            /// Option lists handed to child items when FillPlaces creates them: ListDataType goes
            /// to columns, and ListBinding and ListBindingPoint go to anchors. Fill them before
            /// FillPlaces runs.
            /// </summary>
            public ObservableCollection<string> ListDataType { get; set; } = new ();
            public ObservableCollection<string> ListBinding { get; set; } = new ();
            public ObservableCollection<string> ListBindingPoint { get; set; } = new ();
            /// <summary>
            /// The constructor only stores the data; the anchor and column collections stay empty
            /// until FillPlaces is called.
            /// </summary>
            public TableWorkItem(TableWork data)
            {
                Data = data;
            }
            /// <summary>
            /// Any change reported by a source anchor or column re-announces every property of this
            /// table and of all its child items.
            /// </summary>
            private void SourceUpdated(object sender, EventArgs e) => UpdateData();
            /// <summary>
            /// Safe to call repeatedly: each collection is cleared before it is rebuilt, and the
            /// handler is removed before it is added again. Calling it twice therefore leaves one
            /// subscription per source, not two.
            /// </summary>
            public void FillPlaces()
            {
                ParentAnchors.Clear();
                if (Data.ParentAnchor != null)
                {
                    // Removing before adding keeps SourceUpdated attached at most once to this
                    // anchor, whatever number of times FillPlaces has run.
                    Data.ParentAnchor.UpdateData -= SourceUpdated;
                    Data.ParentAnchor.UpdateData += SourceUpdated;
                    AnchorPlaceWorkItem item = new(Data.ParentAnchor);
                    // The child's ContextChanged is re-raised through the table's ContextChanged
                    // with the child as sender, so a listener on the table sees edits made inside
                    // anchors too.
                    item.ContextChanged += (sender, e) => { ContextChanged(sender, e); } ;
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    ParentAnchors.Add(item);
                }

                LimitingAnchors.Clear();
                if (Data.LimitingAnchor != null)
                {
                    Data.LimitingAnchor.UpdateData -= SourceUpdated;
                    Data.LimitingAnchor.UpdateData += SourceUpdated;
                    AnchorPlaceWorkItem item = new(Data.LimitingAnchor);
                    item.ContextChanged += (sender, e) => { ContextChanged(sender, e); };
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    LimitingAnchors.Add(item);
                }

                UpperBoundingAnchors.Clear();
                if (Data.UpperBoundingAnchor != null)
                {
                    Data.UpperBoundingAnchor.UpdateData -= SourceUpdated;
                    Data.UpperBoundingAnchor.UpdateData += SourceUpdated;
                    AnchorPlaceWorkItem item = new(Data.UpperBoundingAnchor);
                    item.ContextChanged += (sender, e) => { ContextChanged(sender, e); } ;
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    UpperBoundingAnchors.Add(item);
                }

                LowerBoundingAnchors.Clear();
                if (Data.LowerBoundingAnchor != null)
                {
                    Data.LowerBoundingAnchor.UpdateData -= SourceUpdated;
                    Data.LowerBoundingAnchor.UpdateData += SourceUpdated;
                    AnchorPlaceWorkItem item = new(Data.LowerBoundingAnchor);
                    item.ContextChanged += (sender, e) => { ContextChanged(sender, e); };
                    item.ListBinding.AddRange(ListBinding);
                    item.ListBindingPoint.AddRange(ListBindingPoint);
                    LowerBoundingAnchors.Add(item);
                }
                // Columns are rebuilt in the order of Data.Columns, with one item and one
                // SourceUpdated subscription per source column.
                Columns.Clear();
                foreach (var col in Data.Columns)
                {
                    col.UpdateData -= SourceUpdated;
                    col.UpdateData += SourceUpdated;
                    ColumnWorkItem item = new(col);
                    item.ContextChanged += (sender, e) => { ContextChanged(sender, e); } ;
                    item.ListDataType.AddRange(ListDataType);
                    Columns.Add(item);
                }
            }
            /// <summary>
            /// Builds the label from resource text. For example, ordinal 3 with five columns gives
            /// the PropertyTable text, then 3, then the PropertyColumns text and 5 in parentheses.
            /// </summary>
            public override string ToString()
                => $"{PatternGenerator.Properties.Resources.PropertyTable} {Ordinal} ({PatternGenerator.Properties.Resources.PropertyColumns} {Columns?.Count ?? 0})";

            /// <summary>
            /// These header values are computed and raise no notification of their own. Clearing or
            /// adding items does not refresh them; they update when UpdateData announces every
            /// property.
            /// </summary>
            public string Header => ToString();
            public string HeaderParentAnchors => $"{PatternGenerator.Properties.Resources.Table_ParentAnchor} ({ParentAnchors.Count})";
            public string HeaderLimitingAnchors => $"{PatternGenerator.Properties.Resources.Table_LimitingAnchor} ({LimitingAnchors.Count})";
            public string HeaderUpperBoundingAnchors => $"{PatternGenerator.Properties.Resources.Table_UpperBoundingAnchor} ({UpperBoundingAnchors.Count})";
            public string HeaderLowerBoundingAnchors => $"{PatternGenerator.Properties.Resources.Table_LowerBoundingAnchor} ({LowerBoundingAnchors.Count})";
            public string HeaderColumns => $"{PatternGenerator.Properties.Resources.Table_Columns} ({Columns.Count})";
            /// <summary>
            /// Returns an empty string when no data is attached.
            /// </summary>
            public string Ordinal => Data?.Ordinal.ToString() ?? "";

            /// <summary>
            /// Reads through Data but writes into Data.Main. The other editable properties below
            /// follow the same pattern.
            /// </summary>
            public string TableName {
                get => Data?.TableName ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.TableName, value)) return;
                    Data.Main.TableName = value;
                    OnContextChanged();
                }
            }
            public string HeaderRows {
                get => Data?.HeaderRows.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.HeaderRows, value)) return;
                    // The text from the editor is converted with toInt32 before it is stored. The
                    // getter turns the number back into text.
                    Data.Main.HeaderRows = value.toInt32();
                    OnContextChanged();
                }
            }
            public string CaptionRows {
                get => Data?.CaptionRows.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.CaptionRows, value)) return;
                    Data.Main.CaptionRows = value.toInt32();
                    OnContextChanged();
                }
            }
            public string MinColumnCount {
                get => Data?.MinColumnCount.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.MinColumnCount, value)) return;
                    Data.Main.MinColumnCount= value.toInt32();
                    OnContextChanged();
                }
            }
            public string MaxColumnCount {
                get => Data?.MaxColumnCount.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.MaxColumnCount, value)) return;
                    Data.Main.MaxColumnCount = value.toInt32();
                    OnContextChanged();
                }
            }
            /// <summary>
            /// Boolean options return false when no data is attached, and a setter does nothing
            /// then.
            /// </summary>
            public bool ExactEqualityColumns
            {
                get => Data?.ExactEqualityColumns ?? false;
                set
                {
                    if (Data == null || Equals(Data.Main.ExactEqualityColumns, value)) return;
                    Data.Main.ExactEqualityColumns = value;
                    OnContextChanged();
                }
            }
            public bool OnlyFirstPageColumns
            {
                get => Data?.OnlyFirstPageColumns ?? false;
                set
                {
                    if (Data == null || Equals(Data.Main.OnlyFirstPageColumns, value)) return;
                    Data.Main.OnlyFirstPageColumns = value;
                    OnContextChanged();
                }
            }
            public bool GluingTables
            {
                get => Data?.GluingTables ?? false;
                set
                {
                    if (Data == null || Equals(Data.Main.GluingTables, value)) return;
                    Data.Main.GluingTables = value;
                    OnContextChanged();
                }
            }
            public bool ErrorIsEmpty
            {
                get => Data?.ErrorIsEmpty ?? false;
                set
                {
                    if (Data == null || Equals(Data.Main.ErrorIsEmpty, value)) return;
                    Data.Main.ErrorIsEmpty = value;
                    OnContextChanged();
                }
            }
            /// <summary>
            /// Reflection raises PropertyChanged for every public property, including the computed
            /// headers and counts, so the bindings reread everything. It then refreshes each child
            /// item, so one call updates the whole table subtree.
            /// </summary>
            public void UpdateData()
            {
                foreach (var prop in GetType().GetProperties())
                    OnPropertyChanged(prop.Name);
                foreach (var col in ParentAnchors)
                    col.UpdateData();
                foreach (var col in LimitingAnchors)
                    col.UpdateData();
                foreach (var col in UpperBoundingAnchors)
                    col.UpdateData();
                foreach (var col in LowerBoundingAnchors)
                    col.UpdateData();
                foreach (var col in Columns)
                    col.UpdateData();
            }
        }

        /// <summary>
        /// Column counterpart of the table item. It has editable string properties over Data.Main,
        /// PropertyChanged for refreshes, and ContextChanged for edits.
        /// </summary>
        public class ColumnWorkItem : INotifyPropertyChanged
        {
            /// <summary>
            /// Public field. Getters read Data directly, while setters write Data.Main.
            /// </summary>
            public ColumnWork Data;
            /// <summary>
            /// Null when no ColumnWork is attached.
            /// </summary>
            public OCRModules.JsonPattern.Column Main => Data?.Main;

            public ObservableCollection<string> ListDataType { get; set; } = new ();

            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Raised only from setters, through OnContextChanged. It tells a real edit apart from
            /// the plain PropertyChanged refreshes raised by UpdateData.
            /// </summary>
            public event PropertyChangedEventHandler ContextChanged;

            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            /// <summary>
            /// Raises both events with the same name. CallerMemberName fills in the setter's
            /// property name, so setting Caption reports "Caption".
            /// </summary>
            protected virtual void OnContextChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                ContextChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            /// <summary>
            /// Uses EqualityComparer&lt;T&gt;.Default, so null arguments and value types are
            /// compared without a manual null check.
            /// </summary>
            private bool Equals<T>(T obj1, T obj2) => EqualityComparer<T>.Default.Equals(obj1, obj2);

            public ColumnWorkItem(ColumnWork data)
            {
                Data = data;
            }
            /// <summary>
            /// For example, index 2 with caption "Sum" gives "2 : Sum"; Header reuses this text.
            /// </summary>
            public override string ToString()
                => Index + " : " + Caption;

            public string Header => ToString();
            /// <summary>
            /// An empty string is shown when Data is null. The entered text is converted with
            /// toInt32 before it is stored.
            /// </summary>
            public string Index {
                get => Data?.Index.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.Index, value)) return;
                    Data.Main.Index = value.toInt32();
                    OnContextChanged();
                }
            }
            public string Caption {
                get => Data?.Caption ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.Caption, value)) return;
                    Data.Main.Caption = value;
                    // The full refresh runs before ContextChanged fires. This way Header, which is
                    // built from the caption, already shows the new text when listeners react to
                    // the edit.
                    UpdateData();
                    OnContextChanged();
                }
            }
            public string DataType {
                // DataType is converted with ToString for display and stored back as the entered
                // string.
                get => Data?.DataType.ToString() ?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.DataType, value)) return;
                    // Like Caption, this setter refreshes every property and then reports the
                    // edit.
                    Data.Main.DataType = value;
                    UpdateData();
                    OnContextChanged();
                }
            }
            public string ValueFormat {
                // A missing format shows as an empty string, both when Data is null and when
                // ValueFormat itself is null.
                get => Data?.ValueFormat?? "";
                set
                {
                    if (Data == null || Equals(Data.Main.ValueFormat, value)) return;
                    Data.Main.ValueFormat = value;
                    UpdateData();
                    OnContextChanged();
                }
            }
            /// <summary>
            /// Raises PropertyChanged for every public property found by reflection, including
            /// Header and Main. A column has no child items to cascade to.
            /// </summary>
            public void UpdateData ()
            {
                foreach (var prop in GetType().GetProperties())
                    OnPropertyChanged(prop.Name);
            }
        }
    }
}
