/*
 * Builds, in code, one collapsible panel for editing a single anchor placement, for use inside the
 * table-construction editor. A bordered expander holds a header row with the title text and a
 * delete button, and a two-column grid with labels on the left and editors on the right. None of
 * the bindings is given a source, so they all resolve against the DataContext that the returned
 * border gets or inherits. The caller therefore supplies the object with Header, ID, the list and
 * selection properties, the flags and the offsets. The caller also supplies the delete handler.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Selection;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Helpers;
using Material.Icons;
using Material.Icons.Avalonia;
using PatternGenerator.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using Bitmap = Avalonia.Media.Imaging.Bitmap;
using System.Numerics;
using System.Xml.Linq;

namespace PatternGenerator
{
    /// <summary>
    /// Класс окна редактора таблиц-конструкций
    /// </summary>
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Значок кнопки выбора якоря
        /// </summary>
        private const MaterialIconKind SelectAnchorIconKind = (MaterialIconKind)2294;

        /// <summary>
        /// Создаёт панель редактирования места привязки якоря
        /// </summary>
        private Control BuildAnchorPlacePanel(EventHandler<RoutedEventArgs> deleteClick)
        {
            // The border is the root of the panel and the value returned. Every call builds a new,
            // separate tree of controls.
            var border = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(0xFFD3D3D3),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };

            // Each panel built here carries the same Name, because the name is a fixed string.
            var expander = new Expander
            {
                Name = "areaPlaceExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = new ImmutableSolidColorBrush(0xFFFFFFFF)
            };
            // The handler runs each time the user opens this panel's expander.
            expander.Expanded += placeExpander_Expanded;
            border.Child = expander;

            // Заголовок
            var headerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto") };
            // The header text is vertically centred so that it lines up with the 16-pixel delete
            // icon in the next column.
            var headerText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            headerText.Bind(TextBlock.TextProperty, new Binding("Header"));
            headerGrid.Children.Add(headerText);

            // The delete button only raises the handler passed in by the caller, so the panel
            // itself removes nothing. The caller decides what deletion means.
            var deleteButton = new Button { Margin = new Thickness(3, 0, 0, 0) };
            deleteButton.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(deleteButton, 1);
            deleteButton.Click += deleteClick;
            ToolTip.SetTip(deleteButton, Properties.Resources.AnchorPlaceDelete);
            // A new Bitmap is decoded from the embedded avares resource for every panel, so no
            // image instance is shared between panels.
            deleteButton.Content = new Avalonia.Controls.Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/PlaceDelete.png"))),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
            headerGrid.Children.Add(deleteButton);
            expander.Header = headerGrid;

            // Содержимое
            var scrollViewer = new ScrollViewer();
            expander.Content = scrollViewer;

            // Column 0 holds the labels and column 1 holds the editors. Both are star columns, so
            // they split the width equally.
            var grid = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                RowDefinitions = new RowDefinitions(
                    "Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto," +
                    "Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto," +
                    "Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto," +
                    "Auto,Auto,Auto,Auto,Auto,Auto,Auto,Auto,*")
            };
            scrollViewer.Content = grid;

            // This local function captures grid, so labels always land in column 0 of the panel
            // being built. The tooltip shows the longer description resource for the field.
            void AddLabel(int row, string text, string tip)
            {
                var label = new TextBlock
                {
                    Text = text,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(10, 0, 10, 0),
                    TextWrapping = TextWrapping.WrapWithOverflow
                };
                ToolTip.SetTip(label, tip);
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 0);
                grid.Children.Add(label);
            }

            // This helper overwrites the editor's own alignment and margin, so any values set on
            // the control before this call are lost.
            void AddEditor(int row, Control editor)
            {
                editor.HorizontalAlignment = HorizontalAlignment.Stretch;
                editor.Margin = new Thickness(5, 5, 10, 5);
                Grid.SetRow(editor, row);
                Grid.SetColumn(editor, 1);
                grid.Children.Add(editor);
            }

            // Идентификатор
            AddLabel(0, Properties.Resources.AnchorPlace_ID, Properties.Resources.AnchorPlace_ID_Description);
            // Row 0 needs both a text box and a button in one cell, so a nested grid is placed
            // there by hand instead of through AddEditor. It repeats the same margin that
            // AddEditor applies.
            var idGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(idGrid, 0);
            Grid.SetColumn(idGrid, 1);
            var idTextBox = new TextBox { HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(idTextBox, 0);
            // TextBox.Text binds two-way by default, so a typed ID goes back to the ID property of
            // the DataContext.
            idTextBox.Bind(TextBox.TextProperty, new Binding("ID"));
            idGrid.Children.Add(idTextBox);
            var selectAnchorButton = new Button();
            Grid.SetColumn(selectAnchorButton, 1);
            selectAnchorButton.Classes.Add("ToolBarIconMini");
            ToolTip.SetTip(selectAnchorButton, Properties.Resources.SelectAnchor);
            // The button lets the user pick an anchor instead of typing the ID by hand.
            selectAnchorButton.Click += but_AnchorPlace_ID_Click;
            selectAnchorButton.Content = new MaterialIcon { Kind = SelectAnchorIconKind, Width = 24, Height = 24 };
            idGrid.Children.Add(selectAnchorButton);
            grid.Children.Add(idGrid);

            // Привязка
            AddLabel(1, Properties.Resources.AnchorPlace_Binding, Properties.Resources.AnchorPlace_Binding_Description);
            var bindingComboBox = new ComboBox();
            // ItemsSource is bound before SelectedItem. If BindingValue is not one of the items in
            // ListBinding, the combo box shows no selection.
            bindingComboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListBinding"));
            bindingComboBox.Bind(ComboBox.SelectedItemProperty, new Binding("BindingValue"));
            AddEditor(1, bindingComboBox);

            // Точка привязки
            AddLabel(2, Properties.Resources.AnchorPlace_BindingPoint, Properties.Resources.AnchorPlace_BindingPoint_Description);
            // This works like the binding combo box above, using a separate list property and a
            // separate selected-value property.
            var bindingPointComboBox = new ComboBox();
            bindingPointComboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListBindingPoint"));
            bindingPointComboBox.Bind(ComboBox.SelectedItemProperty, new Binding("BindingPoint"));
            AddEditor(2, bindingPointComboBox);

            // Принудительно
            AddLabel(3, Properties.Resources.AnchorPlace_Forced, Properties.Resources.AnchorPlace_Forced_Description);
            var forcedCheckBox = new CheckBox();
            // IsChecked is a nullable bool, so a null Forced value shows as the indeterminate
            // state.
            forcedCheckBox.Bind(CheckBox.IsCheckedProperty, new Binding("Forced"));
            AddEditor(3, forcedCheckBox);

            // Обязательно
            AddLabel(4, Properties.Resources.AnchorPlace_Necessarily, Properties.Resources.AnchorPlace_Necessarily_Description);
            var necessarilyCheckBox = new CheckBox();
            // This binds to its own property, independent of Forced.
            necessarilyCheckBox.Bind(CheckBox.IsCheckedProperty, new Binding("Necessarily"));
            AddEditor(4, necessarilyCheckBox);

            // Смещение по X
            AddLabel(5, Properties.Resources.AnchorPlace_OffsetX, Properties.Resources.AnchorPlace_OffsetX_Description);
            var offsetXTextBox = new TextBox();
            // The text must convert to the type of OffsetX for the typed value to reach the
            // source. Text that fails to convert leaves the property unchanged.
            offsetXTextBox.Bind(TextBox.TextProperty, new Binding("OffsetX"));
            AddEditor(5, offsetXTextBox);

            // Смещение по Y
            AddLabel(6, Properties.Resources.AnchorPlace_OffsetY, Properties.Resources.AnchorPlace_OffsetY_Description);
            var offsetYTextBox = new TextBox();
            // This is bound the same way as OffsetX and has the same conversion rule.
            offsetYTextBox.Bind(TextBox.TextProperty, new Binding("OffsetY"));
            AddEditor(6, offsetYTextBox);

            // The caller receives the border, not the expander, and must add the border to its own
            // layout.
            return border;
        }
    }
}
