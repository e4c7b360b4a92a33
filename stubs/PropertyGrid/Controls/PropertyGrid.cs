// Stands in for the PropertyGrid control of the property grid package (not served here): shows the
// properties of an object, read through TypeDescriptor, in groups by category, each with the editor
// that a cell-edit factory makes for it, and raises PropertyValueChanged on an edit.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.PropertyGrid.Controls.Factories;
using Avalonia.PropertyGrid.Services;
using Avalonia.Threading;

namespace Avalonia.PropertyGrid.Controls
{
    public enum PropertyGridShowStyle
    {
        /// <summary>Properties grouped by category, in the order the object gives them.</summary>
        Builtin
    }

    public class PropertyGrid : UserControl
    {
        private const int MaxNestedDepth = 3;

        public static readonly StyledProperty<object> SelectedObjectProperty =
            AvaloniaProperty.Register<PropertyGrid, object>(nameof(SelectedObject));

        public static readonly StyledProperty<PropertyGridShowStyle> ShowStyleProperty =
            AvaloniaProperty.Register<PropertyGrid, PropertyGridShowStyle>(nameof(ShowStyle));

        // The filter box, view toggle, title and object header are off in every caller; this grid
        // has none of them, and the switches are kept for the callers' markup.
        public static readonly StyledProperty<bool> AllowFilterProperty =
            AvaloniaProperty.Register<PropertyGrid, bool>(nameof(AllowFilter));

        public static readonly StyledProperty<bool> AllowQuickFilterProperty =
            AvaloniaProperty.Register<PropertyGrid, bool>(nameof(AllowQuickFilter));

        public static readonly StyledProperty<bool> AllowToggleViewProperty =
            AvaloniaProperty.Register<PropertyGrid, bool>(nameof(AllowToggleView));

        public static readonly StyledProperty<bool> ShowTitleProperty =
            AvaloniaProperty.Register<PropertyGrid, bool>(nameof(ShowTitle));

        public static readonly StyledProperty<bool> ShowSelectedObjectProperty =
            AvaloniaProperty.Register<PropertyGrid, bool>(nameof(ShowSelectedObject));

        /// <summary>
        /// Menu of the name of each top-level property. The name's DataContext is its
        /// PropertyDescriptor, so the menu's items have it as theirs.
        /// </summary>
        public static readonly StyledProperty<ContextMenu> NameContextMenuProperty =
            AvaloniaProperty.Register<PropertyGrid, ContextMenu>(nameof(NameContextMenu));

        public static readonly RoutedEvent<PropertyValueChangedEventArgs> PropertyValueChangedEvent =
            RoutedEvent.Register<PropertyGrid, PropertyValueChangedEventArgs>(nameof(PropertyValueChanged), RoutingStrategies.Bubble);

        private readonly List<PropertyCellContext> cells = new();
        private readonly List<INotifyPropertyChanged> observed = new();

        /// <summary>The object shown; while it is not set, the DataContext is shown.</summary>
        public object SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        public PropertyGridShowStyle ShowStyle
        {
            get => GetValue(ShowStyleProperty);
            set => SetValue(ShowStyleProperty, value);
        }

        public bool AllowFilter
        {
            get => GetValue(AllowFilterProperty);
            set => SetValue(AllowFilterProperty, value);
        }

        public bool AllowQuickFilter
        {
            get => GetValue(AllowQuickFilterProperty);
            set => SetValue(AllowQuickFilterProperty, value);
        }

        public bool AllowToggleView
        {
            get => GetValue(AllowToggleViewProperty);
            set => SetValue(AllowToggleViewProperty, value);
        }

        public bool ShowTitle
        {
            get => GetValue(ShowTitleProperty);
            set => SetValue(ShowTitleProperty, value);
        }

        public bool ShowSelectedObject
        {
            get => GetValue(ShowSelectedObjectProperty);
            set => SetValue(ShowSelectedObjectProperty, value);
        }

        public ContextMenu NameContextMenu
        {
            get => GetValue(NameContextMenuProperty);
            set => SetValue(NameContextMenuProperty, value);
        }

        public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged
        {
            add => AddHandler(PropertyValueChangedEvent, value);
            remove => RemoveHandler(PropertyValueChangedEvent, value);
        }

        /// <summary>Builds the rows anew from the object's present properties and values.</summary>
        public void Update()
        {
            Build();
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == SelectedObjectProperty || change.Property == DataContextProperty || change.Property == NameContextMenuProperty)
            {
                Build();
            }
        }

        internal void RaisePropertyValueChanged(PropertyCellContext context, object oldValue, object newValue)
        {
            RaiseEvent(new PropertyValueChangedEventArgs(PropertyValueChangedEvent, context.CellEdit ?? (object)this, oldValue, newValue));
        }

        private void Build()
        {
            foreach (var source in observed)
            {
                source.PropertyChanged -= Source_PropertyChanged;
            }
            observed.Clear();
            cells.Clear();

            var root = new StackPanel();
            Grid.SetIsSharedSizeScope(root, true);
            var target = IsSet(SelectedObjectProperty) ? SelectedObject : DataContext;
            if (target != null)
            {
                Observe(target);
                foreach (var category in Browsable(target).GroupBy(p => p.Category ?? ""))
                {
                    var rows = NewRows();
                    foreach (var property in category)
                    {
                        AddRow(rows, target, property, 0, new List<object> { target });
                    }
                    root.Children.Add(new Expander
                    {
                        Header = category.Key,
                        IsExpanded = true,
                        Content = rows,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch
                    });
                }
            }
            Content = root;
        }

        private static IEnumerable<PropertyDescriptor> Browsable(object target)
        {
            return TypeDescriptor.GetProperties(target).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable);
        }

        private static Grid NewRows()
        {
            var rows = new Grid();
            rows.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto) { SharedSizeGroup = "PropertyName" });
            rows.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            return rows;
        }

        private void AddRow(Grid rows, object target, PropertyDescriptor property, int depth, List<object> shown)
        {
            var row = rows.RowDefinitions.Count;
            rows.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            var name = new TextBlock
            {
                Text = property.DisplayName,
                DataContext = property,
                Margin = new Thickness(4 + 12 * depth, 2, 8, 2),
                VerticalAlignment = VerticalAlignment.Center
            };
            if (!string.IsNullOrEmpty(property.Description))
            {
                ToolTip.SetTip(name, property.Description);
            }
            if (depth == 0 && NameContextMenu != null)
            {
                name.ContextMenu = NameContextMenu;
            }
            Grid.SetRow(name, row);
            rows.Children.Add(name);

            var context = new PropertyCellContext(this, property, target);
            cells.Add(context);
            Control cell = null;
            foreach (var factory in CellEditFactoryService.Factories)
            {
                cell = factory.HandleNewProperty(context);
                if (cell != null)
                {
                    context.Factory = factory;
                    break;
                }
            }

            if (cell == null)
            {
                // an object whose converter gives its properties: a summary, then its properties
                // as rows below, one step in
                var value = property.GetValue(target);
                context.ShownValue = value;
                cell = new TextBlock { Text = property.Converter.ConvertToString(value), VerticalAlignment = VerticalAlignment.Center };
                if (depth < MaxNestedDepth && !shown.Contains(value))
                {
                    Observe(value);
                    var inner = new List<object>(shown) { value };
                    foreach (var nested in Browsable(value))
                    {
                        AddRow(rows, value, nested, depth + 1, inner);
                    }
                }
            }

            context.CellEdit = cell;
            if (property.IsReadOnly)
            {
                cell.IsEnabled = false;
            }
            cell.Margin = new Thickness(0, 2, 4, 2);
            Grid.SetRow(cell, row);
            Grid.SetColumn(cell, 1);
            rows.Children.Add(cell);
        }

        private void Observe(object source)
        {
            if (source is INotifyPropertyChanged notify && !observed.Contains(notify))
            {
                notify.PropertyChanged += Source_PropertyChanged;
                observed.Add(notify);
            }
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!Dispatcher.UIThread.CheckAccess())
            {
                Dispatcher.UIThread.Post(() => Source_PropertyChanged(sender, e));
                return;
            }
            foreach (var context in cells.ToList())
            {
                if (!ReferenceEquals(context.Target, sender) || !(string.IsNullOrEmpty(e.PropertyName) || context.Property.Name == e.PropertyName))
                {
                    continue;
                }
                if (context.Factory != null)
                {
                    context.Factory.HandlePropertyChanged(context);
                }
                else if (!ReferenceEquals(context.ShownValue, context.Property.GetValue(context.Target)))
                {
                    Build();
                    return;
                }
            }
        }
    }
}
