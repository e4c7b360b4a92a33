/*
 * Builds a combo box that lists the enclosing window's AvailableValues and writes the chosen item
 * back to the Value of its own data context.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using System.ComponentModel;


namespace DiagramDesigner
{
    public partial class ProjectPropertiesWindow : Window, INotifyPropertyChanged
    {

        private static ComboBox BuildValueSelector()
        {
            var comboBox = new ComboBox();

            // The item list is found through the nearest ancestor Window, so it stays empty until
            // the box is placed inside a window.
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("DataContext.AvailableValues")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(Window)
                }
            });
            comboBox.Bind(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
            comboBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Value is read from the combo box's inherited DataContext, not the window's, and a
            // selection writes back to it.
            comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("Value")
            {
                Mode = BindingMode.TwoWay
            });

            return comboBox;
        }
    }
}
