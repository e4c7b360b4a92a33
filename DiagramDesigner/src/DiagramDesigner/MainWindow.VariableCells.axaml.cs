/*
 * Factories that build the cell controls for one variable row: an is-global checkbox, a read-only
 * name label, an editable name box and a type picker. The data bindings carry no Source, so they
 * resolve against whatever DataContext the host gives each control. Brushes come from resource
 * observables rather than one-off lookups, so the controls repaint when those resources change.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using DiagramDesigner.Infrastructure;

namespace DiagramDesigner
{
    public partial class MainWindow : Window
    {
        private Control CreateEnabledCheckBox()
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                HorizontalContentAlignment = HorizontalAlignment.Center,
            };
            // Ties the check state to the row's IsGlobal flag.
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(nameof(Models.DiagramProperty.IsGlobal)));
            ToolTip.SetTip(checkBox, Languages.Properties.Resources.IsGlobalTooltip);
            checkBox.Bind(TemplatedControl.BorderBrushProperty, checkBox.GetResourceObservable("GrayBrush9"));
            return checkBox;
        }

        private Control CreateNameTextBlock()
        {
            var textBlock = new TextBlock
            {
                FontSize = 12,
                Margin = new Thickness(3, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
            };
            // The name is shown through a converter looked up in the window's resources. If that
            // lookup returns something that is not an IValueConverter, the cast leaves Converter
            // null and the raw name is shown.
            textBlock.Bind(TextBlock.TextProperty, new Binding("Name")
            {
                Converter = this.FindResource("AddDollarTextConverter") as IValueConverter,
            });
            textBlock.Bind(TextBlock.ForegroundProperty, textBlock.GetResourceObservable("BlackBrush"));
            return textBlock;
        }

        private Control CreateNameTextBox()
        {
            var textBox = new TextBox
            {
                FontSize = 12,
            };
            // TwoWay mode writes each edit back to the row's Name.
            textBox.Bind(TextBox.TextProperty, new Binding("Name") { Mode = BindingMode.TwoWay });
            textBox.Bind(TemplatedControl.BorderBrushProperty, textBox.GetResourceObservable("GrayBrush9"));
            textBox.Bind(TemplatedControl.ForegroundProperty, textBox.GetResourceObservable("BlackBrush"));
            // Copy and paste in this box are handled by the window's clipboard handlers.
            textBox.CopyingToClipboard += TextBox_CopyingToClipboard;
            textBox.PastingFromClipboard += TextBox_PastingFromClipboard;
            return textBox;
        }

        private Control CreateTypeComboBox()
        {
            var comboBox = new ComboBox
            {
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Left,
            };
            comboBox.Classes.Add("ComboBoxWithoutBorderStyle");
            comboBox.Bind(TemplatedControl.BorderBrushProperty, comboBox.GetResourceObservable("GrayBrush9"));
            // The list of types comes from the Settings singleton, not from the row. The row's
            // Type is then matched against those items to pick the selection.
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(nameof(Settings.PropertyTypes)) { Source = Settings.Instance });
            comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("Type"));
            return comboBox;
        }
    }
}
