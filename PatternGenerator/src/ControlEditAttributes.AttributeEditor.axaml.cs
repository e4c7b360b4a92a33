/*
 * Builds in code the editing panel for one attribute: a bordered, collapsible Expander holding a
 * scrolling two-column grid of label and editor rows, with two nested expanders that list anchor
 * places and area anchor places. Every editor is bound by property path with no explicit source,
 * so all values come from the DataContext the returned control inherits, and edits flow back
 * through the same bindings. The static helpers build the repeated pieces: row labels, editor
 * placement, list headers, add buttons and list item styling. Named controls go into a NameScope
 * owned by each built panel, and the buttons and main expander are wired to the class's event
 * handlers.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using Material.Icons;
using Material.Icons.Avalonia;
using System;
using System.ComponentModel;
using System.Linq;

namespace PatternGenerator
{
    public partial class ControlEditAttributes : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Loaded as an application asset from the assembly's resources; CreateAddButton opens it
        /// anew for each button it makes.
        /// </summary>
        private const string PlaceAddImageUri = "avares://pattern-generator/Resources/Images/PlaceAdd.png";

        /// <summary>
        /// Returns a new, independent control tree on each call. Nothing here sets a DataContext,
        /// so the caller must place the result where it inherits one exposing Header, Name, Places,
        /// AreaPlaces and the other bound paths.
        /// </summary>
        private Control CreateAttributeEditor()
        {
            // A fresh scope per panel keeps the registered names local, so building several panels
            // does not put the same name twice into one scope.
            var nameScope = new NameScope();

            var border = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };
            // Attaching the scope to the outer border makes it the scope that names inside this
            // tree are looked up in.
            NameScope.SetNameScope(border, nameScope);

            var mainExpander = new Expander
            {
                Name = "mainExpander",
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                MinHeight = 20,
                MaxHeight = 600
            };
            // Binds the header text to the data item's Header path, so the collapsed panel still
            // shows which attribute it holds.
            mainExpander.Bind(HeaderedContentControl.HeaderProperty, new Binding("Header"));
            // The handler runs each time the user opens this panel.
            mainExpander.Expanded += mainExpander_Expanded;
            nameScope.Register("mainExpander", mainExpander);
            border.Child = mainExpander;

            var scrollViewer = new ScrollViewer();
            mainExpander.Content = scrollViewer;

            // Column 0 holds labels and column 1 holds editors; both are star-sized, so each takes
            // half the width.
            var grid = new Grid { ShowGridLines = true };
            grid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            grid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            // Thirty-two auto-sized rows, each as tall as its content, hold the fields.
            for (int i = 0; i < 32; i++)
                grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            // This final star-sized row takes any leftover height, so the auto rows stay packed at
            // the top instead of being stretched.
            grid.RowDefinitions.Add(new RowDefinition(1, GridUnitType.Star));
            scrollViewer.Content = grid;

            // Name
            grid.Children.Add(CreateLabel(0, Properties.Resources.Attribute_Name, Properties.Resources.Attribute_Name_Description));
            var nameBox = new TextBox();
            // Same-named as the panel's own header path; here it binds the attribute's editable
            // Name.
            nameBox.Bind(TextBox.TextProperty, new Binding("Name"));
            grid.Children.Add(PlaceEditor(nameBox, 0));

            // Anchor places
            var placesExpander = new Expander
            {
                Name = "placesExpander",
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                MinHeight = 20,
                MaxHeight = 600,
                Background = Brushes.White
            };
            // Row 1 with a span of 2, so the nested places list uses the full width instead of the
            // editor column.
            Grid.SetRow(placesExpander, 1);
            Grid.SetColumnSpan(placesExpander, 2);
            nameScope.Register("placesExpander", placesExpander);
            grid.Children.Add(placesExpander);

            // The header is a grid rather than plain text so the title and its add button sit on
            // one line.
            var placesHeader = CreateHeaderGrid();
            var placesTitle = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            placesTitle.Bind(TextBlock.TextProperty, new Binding("HeaderPlaces"));
            placesHeader.Children.Add(placesTitle);
            var placeAddButton = CreateAddButton("tool_placeadd");
            placeAddButton.Click += tool_placeadd_Click;
            nameScope.Register("tool_placeadd", placeAddButton);
            placesHeader.Children.Add(placeAddButton);
            // Replacing Header with a grid means the expander shows the bound HeaderPlaces text
            // and the add button, not a plain string.
            placesExpander.Header = placesHeader;

            var listAnchorPlaces = new ListBox { Name = "listAnchorPlaces" };
            nameScope.Register("listAnchorPlaces", listAnchorPlaces);
            // ItemsSource follows the data item's Places collection, so rows appear and disappear
            // as that collection changes when it raises change notifications.
            listAnchorPlaces.Bind(ItemsControl.ItemsSourceProperty, new Binding("Places"));
            listAnchorPlaces.Styles.Add(CreateListItemStyle());
            // The template ignores its item argument because Avalonia gives the built control the
            // list item as its DataContext, so the bindings inside BuildPlaceItem resolve against
            // each place.
            listAnchorPlaces.ItemTemplate = new FuncDataTemplate<object>((item, scope) => BuildPlaceItem());
            placesExpander.Content = listAnchorPlaces;

            // Area anchor places
            var areaPlacesExpander = new Expander
            {
                Name = "areaPlacesExpander",
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                MinHeight = 20,
                MaxHeight = 600,
                Background = Brushes.White
            };
            // Same layout as the places expander, one row lower.
            Grid.SetRow(areaPlacesExpander, 2);
            Grid.SetColumnSpan(areaPlacesExpander, 2);
            nameScope.Register("areaPlacesExpander", areaPlacesExpander);
            grid.Children.Add(areaPlacesExpander);

            var areaPlacesHeader = CreateHeaderGrid();
            var areaPlacesTitle = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            areaPlacesTitle.Bind(TextBlock.TextProperty, new Binding("HeaderAreaPlaces"));
            // Unlike the places title, this one carries a tooltip describing area anchor places.
            ToolTip.SetTip(areaPlacesTitle, Properties.Resources.Attribute_AreaAnchorPlace_Description);
            areaPlacesHeader.Children.Add(areaPlacesTitle);
            var areaPlaceAddButton = CreateAddButton("tool_areaplaceadd");
            areaPlaceAddButton.Click += tool_areaplaceadd_Click;
            nameScope.Register("tool_areaplaceadd", areaPlaceAddButton);
            areaPlacesHeader.Children.Add(areaPlaceAddButton);
            areaPlacesExpander.Header = areaPlacesHeader;

            var listAnchorAreaPlaces = new ListBox { Name = "listAnchorAreaPlaces" };
            nameScope.Register("listAnchorAreaPlaces", listAnchorAreaPlaces);
            listAnchorAreaPlaces.Bind(ItemsControl.ItemsSourceProperty, new Binding("AreaPlaces"));
            listAnchorAreaPlaces.Styles.Add(CreateListItemStyle());
            // Each area place row is built by BuildAreaPlaceItem, again taking its data from the
            // item's DataContext.
            listAnchorAreaPlaces.ItemTemplate = new FuncDataTemplate<object>((item, scope) => BuildAreaPlaceItem());
            areaPlacesExpander.Content = listAnchorAreaPlaces;

            // Line bound
            grid.Children.Add(CreateLabel(3, Properties.Resources.Attribute_LineBound, Properties.Resources.Attribute_LineBound_Description));
            var lineBoundBox = new ComboBox();
            // The combo offers the ListLineBound choices and writes the chosen one back to
            // LineBound.
            lineBoundBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListLineBound"));
            lineBoundBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("LineBound"));
            grid.Children.Add(PlaceEditor(lineBoundBox, 3));

            // Correct angle
            grid.Children.Add(CreateLabel(4, Properties.Resources.Attribute_CorrectAngle, Properties.Resources.Attribute_CorrectAngle_Description));
            var correctAngleBox = new CheckBox();
            correctAngleBox.Bind(ToggleButton.IsCheckedProperty, new Binding("CorrectAngle"));
            grid.Children.Add(PlaceEditor(correctAngleBox, 4));

            // Area
            grid.Children.Add(CreateLabel(5, Properties.Resources.Attribute_Area, Properties.Resources.Attribute_Area_Description));
            // Placed by hand instead of through PlaceEditor, so it copies PlaceEditor's margin to
            // line up with the other editors.
            var areaGrid = new Grid { Margin = new Thickness(5, 5, 10, 5) };
            areaGrid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            areaGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            areaGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            Grid.SetRow(areaGrid, 5);
            Grid.SetColumn(areaGrid, 1);
            grid.Children.Add(areaGrid);

            // Read-only so the area can't be typed; it only shows the bound Area text, and the
            // button beside it is the way to set it.
            var areaBox = new TextBox
            {
                IsReadOnly = true,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Grid.SetColumn(areaBox, 0);
            areaBox.Bind(TextBox.TextProperty, new Binding("Area"));
            areaGrid.Children.Add(areaBox);

            var areaSetButton = new Button
            {
                Name = "but_Attribute_Area_Set",
                Content = new MaterialIcon
                {
                    Kind = MaterialIconKind.SelectionDrag,
                    Width = 24,
                    Height = 24
                }
            };
            Grid.SetColumn(areaSetButton, 1);
            // Shares the ToolBarIconMini style class with the add buttons.
            areaSetButton.Classes.Add("ToolBarIconMini");
            nameScope.Register("but_Attribute_Area_Set", areaSetButton);
            ToolTip.SetTip(areaSetButton, Properties.Resources.SelectRect);
            areaSetButton.Click += but_Attribute_Area_Set_Click;
            areaGrid.Children.Add(areaSetButton);

            // Minimum count
            grid.Children.Add(CreateLabel(6, Properties.Resources.Attribute_MinCount, Properties.Resources.Attribute_MinCount_Description));
            var minCountBox = new TextBox();
            // The text is converted to and from MinCount by the binding.
            minCountBox.Bind(TextBox.TextProperty, new Binding("MinCount"));
            grid.Children.Add(PlaceEditor(minCountBox, 6));

            // Data type
            grid.Children.Add(CreateLabel(7, Properties.Resources.Attribute_DataType, Properties.Resources.Attribute_DataType_Description));
            var dataTypeBox = new ComboBox();
            dataTypeBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListDataType"));
            dataTypeBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("DataType"));
            grid.Children.Add(PlaceEditor(dataTypeBox, 7));

            // Value format
            grid.Children.Add(CreateLabel(8, Properties.Resources.Attribute_ValueFormat, Properties.Resources.Attribute_ValueFormat_Description));
            var valueFormatBox = new TextBox();
            valueFormatBox.Bind(TextBox.TextProperty, new Binding("ValueFormat"));
            grid.Children.Add(PlaceEditor(valueFormatBox, 8));

            // Error if empty
            grid.Children.Add(CreateLabel(9, Properties.Resources.Attribute_ErrorIsEmpty, Properties.Resources.Attribute_ErrorIsEmpty_Description));
            var errorIsEmptyBox = new CheckBox();
            errorIsEmptyBox.Bind(ToggleButton.IsCheckedProperty, new Binding("ErrorIsEmpty"));
            grid.Children.Add(PlaceEditor(errorIsEmptyBox, 9));

            // Check places success
            grid.Children.Add(CreateLabel(10, Properties.Resources.Attribute_CheckPlacesSuccess, Properties.Resources.Attribute_CheckPlacesSuccess_Description));
            var checkPlacesBox = new CheckBox();
            checkPlacesBox.Bind(ToggleButton.IsCheckedProperty, new Binding("CheckPlacesSuccess"));
            grid.Children.Add(PlaceEditor(checkPlacesBox, 10));

            // Mode
            grid.Children.Add(CreateLabel(11, Properties.Resources.Attribute_Mode, Properties.Resources.Attribute_Mode_Description));
            var modeBox = new ComboBox();
            modeBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListAttributeMode"));
            modeBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("Mode"));
            grid.Children.Add(PlaceEditor(modeBox, 11));

            // Description
            grid.Children.Add(CreateLabel(12, Properties.Resources.Attribute_Description, Properties.Resources.Attribute_Description_Description));
            var descriptionBox = new TextBox();
            descriptionBox.Bind(TextBox.TextProperty, new Binding("Description"));
            grid.Children.Add(PlaceEditor(descriptionBox, 12));

            return border;
        }

        /// <summary>
        /// Builds the left-column caption for a row, with its description as a hover tooltip.
        /// </summary>
        private static TextBlock CreateLabel(int row, string text, string tip)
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
            return label;
        }

        /// <summary>
        /// Puts an editor in column 1 of the given row and stretches it to the column width. It
        /// changes and returns the same control, so a call can sit inside Children.Add.
        /// </summary>
        private static Control PlaceEditor(Control editor, int row)
        {
            editor.HorizontalAlignment = HorizontalAlignment.Stretch;
            editor.Margin = new Thickness(5, 5, 10, 5);
            Grid.SetRow(editor, row);
            Grid.SetColumn(editor, 1);
            return editor;
        }

        /// <summary>
        /// One star column for the title, which fills the remaining width and pushes the rest
        /// right, then four auto columns sized to their content.
        /// </summary>
        private static Grid CreateHeaderGrid()
        {
            var header = new Grid();
            header.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            for (int i = 0; i < 4; i++)
                header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            return header;
        }

        /// <summary>
        /// Makes the small add button used in both list headers. The caller supplies the name and
        /// registers it, because the name scope belongs to the panel, not this helper.
        /// </summary>
        private static Button CreateAddButton(string name)
        {
            var button = new Button
            {
                Name = name,
                Margin = new Thickness(3, 0, 0, 0),
                Content = new Image
                {
                    Source = new Bitmap(AssetLoader.Open(new Uri(PlaceAddImageUri))),
                    Height = 16,
                    Width = 16,
                    VerticalAlignment = VerticalAlignment.Center
                }
            };
            button.Classes.Add("ToolBarIconMini");
            // Column 1 is the first auto column of CreateHeaderGrid, right after the star-sized
            // title.
            Grid.SetColumn(button, 1);
            // Both add buttons show the same AnchorPlaceAdd tooltip, including the one over area
            // places.
            ToolTip.SetTip(button, Properties.Resources.AnchorPlaceAdd);
            return button;
        }

        /// <summary>
        /// Returns a new style that removes the default ListBoxItem padding, so item templates fill
        /// their rows edge to edge. Each ListBox gets its own instance.
        /// </summary>
        private static Style CreateListItemStyle()
        {
            var style = new Style(x => x.OfType<ListBoxItem>());
            style.Setters.Add(new Setter(TemplatedControl.PaddingProperty, new Thickness(0)));
            return style;
        }
    }
}
