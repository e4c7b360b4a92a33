/*
 * Builds, entirely in code, the collapsible "place" section of the step attribute editor. It lays
 * out a bordered expander with a header row of tool buttons and a two-column grid of labelled
 * editors for a place's ID, binding, binding point, forced and necessarily flags, and X and Y
 * offsets. Each editor binds to a property path on the inherited DataContext, so the same tree
 * serves whatever object is assigned there. The small static factories give the buttons and
 * editors a shared look and grid placement, and BuildPlaceItem wires event handlers and name
 * registrations as it goes.
 */
using Avalonia.Controls;
using System;
using System.ComponentModel;
using System.Net.Http;
using Avalonia.Media;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Material.Icons;
using Material.Icons.Avalonia;

namespace PatternGenerator
{
    /// <summary>
    /// Edição da área de atributos do step
    /// </summary>
    public partial class ControlEditAttributes : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the outer border, not the expander, so the caller gets the control that owns the
        /// name scope and the frame around the section.
        /// </summary>
        private Control BuildPlaceItem()
        {
            // A fresh scope per call lets this tree be built more than once without its control
            // names clashing with each other or with the names of the host control.
            var nameScope = new NameScope();

            var border = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(0xFFD3D3D3),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };
            // The scope is attached to the root border, so lookups by name that start inside this
            // tree resolve against the names registered below.
            NameScope.SetNameScope(border, nameScope);

            var placeExpander = new Expander
            {
                Name = "placeExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = new ImmutableSolidColorBrush(0xFFFFFFFF)
            };
            // Setting Name alone does not add a control to a scope built in code, so each named
            // control is also registered explicitly.
            nameScope.Register("placeExpander", placeExpander);
            placeExpander.Expanded += placeExpander_Expanded;
            border.Child = placeExpander;

            // Header
            var headerGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto")
            };
            // The header columns are the stretching title text (0), delete (1), separator (2), up
            // (3) and down (4). The buttons stay pinned to the right while the text takes the
            // remaining width.
            placeExpander.Header = headerGrid;

            var headerText = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center
            };
            // The title comes from the Header path of the DataContext, so it updates when that
            // value changes.
            headerText.Bind(TextBlock.TextProperty, new Binding("Header"));
            ToolTip.SetTip(headerText, Properties.Resources.Attribute_Places_Description);
            headerGrid.Children.Add(headerText);

            // The column number passed here must match the header ColumnDefinitions. A wrong index
            // would stack this button on top of another control.
            var tool_placedelete = CreateToolButton("tool_placedelete", 1, Properties.Resources.AnchorPlaceDelete, "avares://pattern-generator/Resources/Images/PlaceDelete.png");
            nameScope.Register("tool_placedelete", tool_placedelete);
            tool_placedelete.Click += tool_placedelete_Click;
            headerGrid.Children.Add(tool_placedelete);

            var separator = new Rectangle();
            separator.Classes.Add("SeparatorVertical");
            Grid.SetColumn(separator, 2);
            headerGrid.Children.Add(separator);

            var tool_placeup = CreateToolButton("tool_placeup", 3, Properties.Resources.AnchorPlaceUp, "avares://pattern-generator/Resources/Images/Up.png");
            nameScope.Register("tool_placeup", tool_placeup);
            tool_placeup.Click += tool_placeup_Click;
            headerGrid.Children.Add(tool_placeup);

            var tool_placedown = CreateToolButton("tool_placedown", 4, Properties.Resources.AnchorPlaceDown, "avares://pattern-generator/Resources/Images/Down.png");
            nameScope.Register("tool_placedown", tool_placedown);
            tool_placedown.Click += tool_placedown_Click;
            headerGrid.Children.Add(tool_placedown);

            // Content
            var scrollViewer = new ScrollViewer();
            // The content scrolls, so a tall editor list stays inside the expander's MaxHeight of
            // 900 instead of being clipped.
            placeExpander.Content = scrollViewer;

            var contentGrid = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*")
            };
            var rows = new RowDefinitions();
            // The grid gets 32 auto-sized rows followed by one star row, 33 in all. The editors
            // below fill rows 0 to 6.
            for (int i = 0; i < 32; i++)
                rows.Add(new RowDefinition(GridLength.Auto));
            // The final star row absorbs any leftover height, which keeps the auto rows packed at
            // the top.
            rows.Add(new RowDefinition(GridLength.Star));
            contentGrid.RowDefinitions = rows;
            scrollViewer.Content = contentGrid;

            // ID
            contentGrid.Children.Add(CreateLabel(0, Properties.Resources.AnchorPlace_ID, Properties.Resources.AnchorPlace_ID_Description));

            var idGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(idGrid, 0);
            Grid.SetColumn(idGrid, 1);
            contentGrid.Children.Add(idGrid);

            var idTextBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Grid.SetColumn(idTextBox, 0);
            // TextBox.Text binds two-way by default, so typing writes the new ID back to the
            // source.
            idTextBox.Bind(TextBox.TextProperty, new Binding("ID"));
            idGrid.Children.Add(idTextBox);

            // This crosshair button sits in column 1 of idGrid, next to the ID box. Its handler is
            // registered like the header buttons'.
            var but_AnchorPlace_ID = new Button
            {
                Name = "but_AnchorPlace_ID",
                Content = new MaterialIcon
                {
                    Kind = MaterialIconKind.Crosshairs,
                    Width = 24,
                    Height = 24
                }
            };
            but_AnchorPlace_ID.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(but_AnchorPlace_ID, 1);
            nameScope.Register("but_AnchorPlace_ID", but_AnchorPlace_ID);
            ToolTip.SetTip(but_AnchorPlace_ID, Properties.Resources.SelectAnchor);
            but_AnchorPlace_ID.Click += but_AnchorPlace_ID_Click;
            idGrid.Children.Add(but_AnchorPlace_ID);

            // Binding
            contentGrid.Children.Add(CreateLabel(1, Properties.Resources.AnchorPlace_Binding, Properties.Resources.AnchorPlace_Binding_Description));
            // Each CreateLabel and editor pair share a row index, with the label in column 0 and
            // the editor in column 1.
            contentGrid.Children.Add(CreateComboBox(1, "ListBinding", "BindingValue"));

            // Binding point
            contentGrid.Children.Add(CreateLabel(2, Properties.Resources.AnchorPlace_BindingPoint, Properties.Resources.AnchorPlace_BindingPoint_Description));
            contentGrid.Children.Add(CreateComboBox(2, "ListBindingPoint", "BindingPoint"));

            // Forced
            contentGrid.Children.Add(CreateLabel(3, Properties.Resources.AnchorPlace_Forced, Properties.Resources.AnchorPlace_Forced_Description));
            contentGrid.Children.Add(CreateCheckBox(3, "Forced"));

            // Necessarily
            contentGrid.Children.Add(CreateLabel(4, Properties.Resources.AnchorPlace_Necessarily, Properties.Resources.AnchorPlace_Necessarily_Description));
            contentGrid.Children.Add(CreateCheckBox(4, "Necessarily"));

            // Offset X
            contentGrid.Children.Add(CreateLabel(5, Properties.Resources.AnchorPlace_OffsetX, Properties.Resources.AnchorPlace_OffsetX_Description));
            contentGrid.Children.Add(CreateTextBox(5, "OffsetX"));

            // Offset Y
            contentGrid.Children.Add(CreateLabel(6, Properties.Resources.AnchorPlace_OffsetY, Properties.Resources.AnchorPlace_OffsetY_Description));
            contentGrid.Children.Add(CreateTextBox(6, "OffsetY"));

            return border;
        }

        /// <summary>
        /// Creates a header button with a 16x16 image taken from an embedded asset. If the URI
        /// names no existing asset, AssetLoader.Open throws and the whole place item fails to
        /// build.
        /// </summary>
        private static Button CreateToolButton(string name, int column, string tip, string imageUri)
        {
            var button = new Button
            {
                Name = name,
                Margin = new Thickness(3, 0, 0, 0),
                Content = new Image
                {
                    Source = new Bitmap(AssetLoader.Open(new Uri(imageUri))),
                    Height = 16,
                    Width = 16,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            button.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(button, column);
            ToolTip.SetTip(button, tip);
            return button;
        }

        /// <summary>
        /// Creates a stretching combo box in column 1 of the given row. Its item list comes from
        /// itemsPath and its current choice from selectedPath.
        /// </summary>
        private static ComboBox CreateComboBox(int row, string itemsPath, string selectedPath)
        {
            var comboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(comboBox, row);
            Grid.SetColumn(comboBox, 1);
            // The items source is bound before the selection, so the list is in place when the
            // selected-item binding is applied.
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath));
            return comboBox;
        }

        /// <summary>
        /// Creates a check box in column 1 of the given row, with the same margins as the other
        /// editors so the column lines up.
        /// </summary>
        private static CheckBox CreateCheckBox(int row, string path)
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(checkBox, row);
            Grid.SetColumn(checkBox, 1);
            // IsChecked is nullable, so the bound source may be a plain or a nullable boolean.
            // User toggles flow back because this property binds two-way by default.
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
            return checkBox;
        }

        /// <summary>
        /// Creates a text editor in column 1 of the given row. The offsets use it, so the
        /// text-to-source conversion happens in the binding.
        /// </summary>
        private static TextBox CreateTextBox(int row, string path)
        {
            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(textBox, row);
            Grid.SetColumn(textBox, 1);
            // Input that cannot be converted to the source property's type is not written back,
            // and the source keeps its previous value.
            textBox.Bind(TextBox.TextProperty, new Binding(path));
            return textBox;
        }
    }
}
