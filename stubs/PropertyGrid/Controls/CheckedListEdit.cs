// Stands in for CheckedListEdit of the property grid package (not served here): a list of check boxes
// for choosing several of the items.
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Layout;

namespace Avalonia.PropertyGrid.Controls
{
    public class CheckedListEdit : UserControl
    {
        public static readonly StyledProperty<object[]> ItemsProperty =
            AvaloniaProperty.Register<CheckedListEdit, object[]>(nameof(Items), Array.Empty<object>());

        public static readonly StyledProperty<object[]> SelectedItemsProperty =
            AvaloniaProperty.Register<CheckedListEdit, object[]>(nameof(SelectedItems), Array.Empty<object>());

        /// <summary>The chosen items as text joined by commas; setting it chooses those items.</summary>
        public static readonly StyledProperty<string> SelectedValuesAsStringProperty =
            AvaloniaProperty.Register<CheckedListEdit, string>(nameof(SelectedValuesAsString));

        private readonly WrapPanel panel = new() { Orientation = Orientation.Horizontal };
        private bool updating;

        public CheckedListEdit()
        {
            Content = panel;
        }

        public object[] Items
        {
            get => GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public object[] SelectedItems
        {
            get => GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public string SelectedValuesAsString
        {
            get => GetValue(SelectedValuesAsStringProperty);
            set => SetValue(SelectedValuesAsStringProperty, value);
        }

        /// <summary>Raised when the user checks or unchecks an item.</summary>
        public event EventHandler SelectedItemsChanged;

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);
            if (change.Property == ItemsProperty)
            {
                panel.Children.Clear();
                foreach (var item in Items ?? Array.Empty<object>())
                {
                    var box = new CheckBox { Content = $"{item}", Tag = item, Margin = new Thickness(0, 0, 8, 0) };
                    box.IsCheckedChanged += Box_IsCheckedChanged;
                    panel.Children.Add(box);
                }
                ShowSelection();
            }
            else if (change.Property == SelectedItemsProperty)
            {
                ShowSelection();
            }
            else if (change.Property == SelectedValuesAsStringProperty)
            {
                var names = (SelectedValuesAsString ?? "").Split(',');
                SelectedItems = (Items ?? Array.Empty<object>()).Where(i => names.Contains($"{i}")).ToArray();
            }
        }

        private IEnumerable<CheckBox> Boxes => panel.Children.OfType<CheckBox>();

        private void ShowSelection()
        {
            var selected = SelectedItems ?? Array.Empty<object>();
            updating = true;
            try
            {
                foreach (var box in Boxes)
                {
                    box.IsChecked = selected.Any(s => $"{s}" == $"{box.Tag}");
                }
            }
            finally
            {
                updating = false;
            }
        }

        private void Box_IsCheckedChanged(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            if (updating)
            {
                return;
            }
            SelectedItems = Boxes.Where(b => b.IsChecked == true).Select(b => b.Tag).ToArray();
            SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
