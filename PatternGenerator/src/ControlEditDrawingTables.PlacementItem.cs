/*
 * Builds the editor for one placement entry in code. The entry is a bordered expander: its header
 * holds a bound title and delete, up and down buttons, and its body is a scrollable two-column
 * grid of labels and bound editors. Every binding is a relative path with no explicit source, so
 * it resolves against whatever DataContext the returned control ends up with. The named buttons
 * and the expander are registered in the caller's name scope, so other code can look them up by
 * name. The static helpers each create one control, place it in a grid cell and attach its binding
 * or click handler.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Material.Icons;
using Material.Icons.Avalonia;
using Strings = PatternGenerator.Properties.Resources;

namespace PatternGenerator
{
    public partial class ControlEditDrawingTables
    {
        /// <summary>
        /// Returns the outer border rather than the expander, so callers receive the rounded frame
        /// with the expander nested inside. The given name scope receives the expander and the four
        /// named buttons.
        /// </summary>
        private Control BuildPlacementItem(INameScope nameScope)
        {
            var border = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(0xFFD3D3D3u),
                BorderThickness = new Thickness(1, 1, 1, 1),
                CornerRadius = new CornerRadius(4, 4, 4, 4)
            };

            var placeExpander = new Expander
            {
                Name = "placeExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = new ImmutableSolidColorBrush(Colors.White)
            };
            // Registration under the same string as the Name property lets FindControl-style
            // lookups in this scope reach the expander, and the Expanded handler is attached to
            // this one instance.
            nameScope.Register("placeExpander", placeExpander);
            placeExpander.Expanded += placeExpander_Expanded;
            border.Child = placeExpander;

            // Column 0 takes the remaining width for the title. The four Auto columns hold the
            // delete button, the vertical separator, the up button and the down button, matching
            // the column numbers passed below.
            var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto") };
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            // The title sets no column, so it stays in column 0, and its text follows the Header
            // property of the data context.
            title.Bind(TextBlock.TextProperty, new Binding("Header"));
            header.Children.Add(title);
            header.Children.Add(CreatePlacementToolButton(nameScope, "tool_placedelete", 1, Strings.AnchorPlaceDelete, "PlaceDelete.png", tool_placedelete_Click));
            var separator = new Rectangle();
            separator.Classes.Add("SeparatorVertical");
            Grid.SetColumn(separator, 2);
            header.Children.Add(separator);
            header.Children.Add(CreatePlacementToolButton(nameScope, "tool_placeup", 3, Strings.AnchorPlaceUp, "Up.png", tool_placeup_Click));
            header.Children.Add(CreatePlacementToolButton(nameScope, "tool_placedown", 4, Strings.AnchorPlaceDown, "Down.png", tool_placedown_Click));
            placeExpander.Header = header;

            var fields = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                RowDefinitions = new RowDefinitions(string.Join(",", Enumerable.Repeat("Auto", 32)) + ",*")
            };

            AddPlacementLabel(fields, 0, Strings.AnchorPlace_ID, Strings.AnchorPlace_ID_Description);
            // The ID row nests its own grid so the text box can stretch in the star column while
            // the selection button keeps its natural width beside it.
            var idGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(idGrid, 0);
            Grid.SetColumn(idGrid, 1);
            var idBox = new TextBox { HorizontalAlignment = HorizontalAlignment.Stretch };
            Grid.SetColumn(idBox, 0);
            idBox.Bind(TextBox.TextProperty, new Binding("ID"));
            idGrid.Children.Add(idBox);
            var but_AnchorPlace_ID = new Button { Name = "but_AnchorPlace_ID" };
            Grid.SetColumn(but_AnchorPlace_ID, 1);
            but_AnchorPlace_ID.Classes.Add("ToolBarIconMini");
            nameScope.Register("but_AnchorPlace_ID", but_AnchorPlace_ID);
            ToolTip.SetTip(but_AnchorPlace_ID, Strings.SelectAnchor);
            but_AnchorPlace_ID.Click += but_AnchorPlace_ID_Click;
            // This button shows a 24 by 24 vector icon instead of a bitmap, unlike the header
            // buttons.
            but_AnchorPlace_ID.Content = new MaterialIcon { Kind = MaterialIconKind.Variable, Width = 24, Height = 24 };
            idGrid.Children.Add(but_AnchorPlace_ID);
            fields.Children.Add(idGrid);

            AddPlacementLabel(fields, 1, Strings.AnchorPlace_Binding, Strings.AnchorPlace_Binding_Description);
            AddPlacementComboBox(fields, 1, "ListBinding", "BindingValue");

            AddPlacementLabel(fields, 2, Strings.AnchorPlace_BindingPoint, Strings.AnchorPlace_BindingPoint_Description);
            AddPlacementComboBox(fields, 2, "ListBindingPoint", "BindingPoint");

            AddPlacementLabel(fields, 3, Strings.AnchorPlace_Forced, Strings.AnchorPlace_Forced_Description);
            AddPlacementCheckBox(fields, 3, "Forced");

            AddPlacementLabel(fields, 4, Strings.AnchorPlace_Necessarily, Strings.AnchorPlace_Necessarily_Description);
            AddPlacementCheckBox(fields, 4, "Necessarily");

            AddPlacementLabel(fields, 5, Strings.AnchorPlace_OffsetX, Strings.AnchorPlace_OffsetX_Description);
            AddPlacementTextBox(fields, 5, "OffsetX");

            AddPlacementLabel(fields, 6, Strings.AnchorPlace_OffsetY, Strings.AnchorPlace_OffsetY_Description);
            AddPlacementTextBox(fields, 6, "OffsetY");

            // Wrapping the field grid in a ScrollViewer lets the fields scroll when the expander's
            // MaxHeight of 900 cuts off the content.
            placeExpander.Content = new ScrollViewer { Content = fields };

            return border;
        }

        /// <summary>
        /// Shared by the three header buttons. The column argument picks the header cell. The image
        /// is opened from the application's avares assets by file name, and a new Bitmap is decoded
        /// on each call.
        /// </summary>
        private static Button CreatePlacementToolButton(INameScope nameScope, string name, int column, string tip, string imageFile, EventHandler<RoutedEventArgs> click)
        {
            var button = new Button
            {
                Name = name,
                Margin = new Thickness(3, 0, 0, 0)
            };
            button.Classes.Add("ToolBarIconMini");
            nameScope.Register(name, button);
            Grid.SetColumn(button, column);
            button.Click += click;
            ToolTip.SetTip(button, tip);
            button.Content = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/" + imageFile))),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
            return button;
        }

        /// <summary>
        /// Labels always go in column 0. The tooltip carries the longer description, and wrapping
        /// lets long captions grow the Auto row instead of being clipped.
        /// </summary>
        private static void AddPlacementLabel(Grid grid, int row, string text, string tip)
        {
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            ToolTip.SetTip(label, tip);
            grid.Children.Add(label);
        }

        /// <summary>
        /// The list of choices and the chosen value are bound to two separate paths on the data
        /// context, such as ListBinding and BindingValue. Both bindings use the default binding
        /// mode for their properties.
        /// </summary>
        private static void AddPlacementComboBox(Grid grid, int row, string itemsPath, string selectedPath)
        {
            var comboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(comboBox, row);
            Grid.SetColumn(comboBox, 1);
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.Bind(ComboBox.SelectedItemProperty, new Binding(selectedPath));
            grid.Children.Add(comboBox);
        }

        /// <summary>
        /// The checkbox state follows a property path on the data context, used here for Forced and
        /// Necessarily.
        /// </summary>
        private static void AddPlacementCheckBox(Grid grid, int row, string path)
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(checkBox, row);
            Grid.SetColumn(checkBox, 1);
            checkBox.Bind(CheckBox.IsCheckedProperty, new Binding(path));
            grid.Children.Add(checkBox);
        }

        /// <summary>
        /// The offsets are edited as text through the Text binding, so any conversion to a number
        /// depends on the bound property and the binding's conversion.
        /// </summary>
        private static void AddPlacementTextBox(Grid grid, int row, string path)
        {
            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(textBox, row);
            Grid.SetColumn(textBox, 1);
            textBox.Bind(TextBox.TextProperty, new Binding(path));
            grid.Children.Add(textBox);
        }
    }
}
