/*
 * Builds, in code, the editing card for one drawing table, with every editor bound by property
 * path to the DrawingTableWorkItem the card is given as its data context. BuildDrawingTableItem
 * stacks the table's fields into one grid, one row each, through ControlEditTables.AddColumnField.
 * Each corner gets an expander from BuildCornerPlace that re-roots its fields onto that corner's
 * own object. The two table limits come from ConstraintEditor, and column places are listed and
 * templated by BuildPlacementItem. The picking buttons hand off to click handlers that find the
 * table through the button's inherited data context and tell corners or sides apart only by the
 * button's name.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using Material.Icons;
using Material.Icons.Avalonia;
using Strings = PatternGenerator.Properties.Resources;

namespace PatternGenerator;

public partial class ControlEditDrawingTables : UserControl, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Builds one drawing table's card: the main expander (mainExpander) with the table's fields,
    /// the four corner places and the column places (ColumnsExpander, listColumns). Bindings are
    /// relative to the DrawingTableWorkItem the card shows.
    /// </summary>
    private Control BuildDrawingTableItem(INameScope scope)
    {
        // The border is the root that is returned, giving each card a light rounded outline around
        // the main expander.
        var border = new Border
        {
            BorderBrush = Brushes.LightGray,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4)
        };
        var mainExpander = new Expander
        {
            Name = "mainExpander",
            VerticalAlignment = VerticalAlignment.Top,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            MinHeight = 20,
            MaxHeight = 600
        };
        // With a null scope nothing is registered. With a scope, the name is findable inside this
        // card's own scope, so every card can reuse the same names.
        scope?.Register("mainExpander", mainExpander);
        // The header text comes from the work item's Header property, so it follows the item
        // rather than being set once here.
        mainExpander.Bind(HeaderedContentControl.HeaderProperty, new Binding("Header"));
        mainExpander.Expanded += mainExpander_Expanded;
        border.Child = mainExpander;

        // Thirty-two Auto rows plus a final star row are made, but the fields below use rows 0 to
        // 21. Empty Auto rows take no height, and any field added beyond row 32 would have no row
        // of its own.
        var grid = new Grid { ShowGridLines = true, ColumnDefinitions = new ColumnDefinitions("*,*") };
        for (int i = 0; i < 32; i++)
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        grid.RowDefinitions.Add(new RowDefinition(1, GridUnitType.Star));
        // The scroll viewer lets the grid scroll once the expander reaches its 600-pixel
        // MaxHeight, instead of clipping the lower fields.
        mainExpander.Content = new ScrollViewer { Content = grid };

        // Each call uses the current row and then advances it, so the order of these calls is the
        // order on screen; Description lands in row 0.
        int row = 0;
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_Description, Strings.DrawingTable_Description_Description, BoundTextBox("Description"));
        // Corner expanders are added to the grid directly rather than through AddColumnField,
        // because BuildCornerPlace already sets their row and makes them span both columns.
        grid.Children.Add(BuildCornerPlace(row++, "TopLeft", Strings.DrawingTable_TopLeft_Description));
        grid.Children.Add(BuildCornerPlace(row++, "TopRight", Strings.DrawingTable_TopRight_Description));
        grid.Children.Add(BuildCornerPlace(row++, "BottomRight", Strings.DrawingTable_BottomRight_Description));
        grid.Children.Add(BuildCornerPlace(row++, "BottomLeft", Strings.DrawingTable_BottomLeft_Description));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_WidthColumns, Strings.DrawingTable_WidthColumns_Description, BoundTextBox("ColumnWidths"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_ColumnsFilter, Strings.DrawingTable_ColumnsFilter_Description, BoundCheckBox("ColumnsFilter"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_RowsFilter, Strings.DrawingTable_RowsFilter_Description, BoundCheckBox("RowsFilter"));

        // The four frame check boxes share one row, each labelled by its own content, with the
        // 10-pixel right margin from BoundCheckBox spacing them apart.
        var frames = new StackPanel { Orientation = Orientation.Horizontal };
        frames.Children.Add(BoundCheckBox("FramesLeft", Strings.DrawingTable_FramesLeft));
        frames.Children.Add(BoundCheckBox("FramesTop", Strings.DrawingTable_FramesTop));
        frames.Children.Add(BoundCheckBox("FramesRight", Strings.DrawingTable_FramesRight));
        frames.Children.Add(BoundCheckBox("FramesBottom", Strings.DrawingTable_FramesBottom));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_Frames, Strings.DrawingTable_Frames_Description, frames);

        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_FrameThickness, Strings.DrawingTable_FrameThickness_Description, BoundTextBox("FrameThickness"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_FrameColor, Strings.DrawingTable_FrameColor_Description, BoundTextBox("FrameColor"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_DrawColumns, Strings.DrawingTable_DrawColumns_Description, BoundCheckBox("DrawColumns"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_DrawRows, Strings.DrawingTable_DrawRows_Description, BoundCheckBox("DrawRows"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_DrawCaption, Strings.DrawingTable_DrawCaption_Description, BoundCheckBox("DrawCaption"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_ColumnForRows, Strings.DrawingTable_ColumnForRows_Description, BoundTextBox("ColumnForRows"));
        // The choices come from the item's ListBindingForRows, and the selection is bound to
        // BindingForRows, so the combo box only offers what that list holds.
        var bindingForRows = new ComboBox();
        bindingForRows.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListBindingForRows"));
        bindingForRows.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("BindingForRows"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_BindingForRows, Strings.DrawingTable_BindingForRows_Description, bindingForRows);
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_OffsetForRows, Strings.DrawingTable_OffsetForRows_Description, BoundTextBox("OffsetForRows"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_CriterionForRows, Strings.DrawingTable_CriterionForRows_Description, BoundTextBox("CriterionForRows"));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_StretchTable, Strings.DrawingTable_StretchTable_Description, BoundCheckBox("StretchTable"));
        // The side word does two jobs: it builds the property path (UpperTableConstraint) and the
        // button name (butSetUpper) that the click handler compares against.
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_UpperTableConstraint, Strings.DrawingTable_UpperTableConstraint_Description, ConstraintEditor("Upper", Strings.SelectUpperTableConstraint));
        ControlEditTables.AddColumnField(grid, row++, Strings.DrawingTable_LowerTableConstraint, Strings.DrawingTable_LowerTableConstraint_Description, ConstraintEditor("Lower", Strings.SelectLowerTableConstraint));

        // Column places: their own list, each entry built by BuildPlacementItem in its own scope.
        var columnsExpander = new Expander
        {
            Name = "ColumnsExpander",
            VerticalAlignment = VerticalAlignment.Top,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            MinHeight = 20,
            MaxHeight = 600,
            Background = Brushes.White
        };
        scope?.Register("ColumnsExpander", columnsExpander);
        // After the twenty-one field rows, row is 21 here, so the column places sit just below the
        // lower-limit editor and span both columns.
        Grid.SetRow(columnsExpander, row);
        Grid.SetColumnSpan(columnsExpander, 2);
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        var headerText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        headerText.Bind(TextBlock.TextProperty, new Binding("HeaderColumns"));
        ToolTip.SetTip(headerText, Strings.DrawingTable_Columns_Description);
        header.Children.Add(headerText);
        // A new bitmap is opened from the application's assets for every card built. Clicking it
        // goes to tool_placeadd_Click.
        var addButton = new Button
        {
            Name = "tool_placeadd",
            Margin = new Thickness(3, 0, 0, 0),
            Content = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/PlaceAdd.png"))),
                Width = 16,
                Height = 16
            }
        };
        addButton.Classes.Add("ToolBarIconMini");
        Grid.SetColumn(addButton, 1);
        ToolTip.SetTip(addButton, Strings.ColumnAdd);
        addButton.Click += tool_placeadd_Click;
        header.Children.Add(addButton);
        columnsExpander.Header = header;

        var listColumns = new ListBox { Name = "listColumns" };
        scope?.Register("listColumns", listColumns);
        // The list shows the item's Columns collection, and its item template below builds each
        // entry.
        listColumns.Bind(ItemsControl.ItemsSourceProperty, new Binding("Columns"));
        // The style zeroes ListBoxItem padding so each placement card fills its row.
        listColumns.Styles.Add(new Style(x => x.OfType<ListBoxItem>())
        {
            Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0)) }
        });
        // BuildPlacementItem always gets a scope: the template's own when it supplies one,
        // otherwise a fresh NameScope.
        listColumns.ItemTemplate = new FuncDataTemplate<object>((_, itemScope) => BuildPlacementItem(itemScope ?? new NameScope()));
        columnsExpander.Content = listColumns;
        grid.Children.Add(columnsExpander);

        return border;
    }

    /// <summary>
    /// One corner of the table: its header shows the corner and the anchor it is bound to, and the
    /// butSet{corner} button picks that anchor on the page (but_AnchorPlace_ID_Click tells the
    /// corner by the button's name). The fields below edit the corner's place.
    /// </summary>
    private Expander BuildCornerPlace(int row, string corner, string tip)
    {
        // Unlike the main and column expanders, corner expanders have no MaxHeight, since their
        // seven fields stay short.
        var expander = new Expander
        {
            VerticalAlignment = VerticalAlignment.Top,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            MinHeight = 20,
            Background = Brushes.White
        };
        Grid.SetRow(expander, row);
        Grid.SetColumnSpan(expander, 2);

        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        var headerText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        // The header path is built from the corner name, e.g. "TopLeft" binds to HeaderTopLeft on
        // the table item.
        headerText.Bind(TextBlock.TextProperty, new Binding("Header" + corner));
        ToolTip.SetTip(headerText, tip);
        header.Children.Add(headerText);
        // The name, e.g. butSetTopLeft, is the only thing that tells but_AnchorPlace_ID_Click
        // which corner was clicked.
        var selectButton = new Button
        {
            Name = "butSet" + corner,
            Content = new MaterialIcon { Kind = MaterialIconKind.Crosshairs, Width = 20, Height = 20 }
        };
        selectButton.Classes.Add("ToolBarIconMini");
        Grid.SetColumn(selectButton, 1);
        ToolTip.SetTip(selectButton, Strings.SelectAnchor);
        selectButton.Click += but_AnchorPlace_ID_Click;
        header.Children.Add(selectButton);
        expander.Header = header;

        // Seven Auto rows, one for each field at rows 0 to 6 below.
        var fields = new Grid { ColumnDefinitions = new ColumnDefinitions("*,*"), RowDefinitions = new RowDefinitions("Auto,Auto,Auto,Auto,Auto,Auto,Auto") };
        // Rebinding this grid's DataContext to the corner property (e.g. TopLeft) makes ID,
        // ListBinding, Forced, OffsetX and the other paths resolve against that corner's object.
        // The header and button above stay on the table item.
        fields.Bind(DataContextProperty, new Binding(corner));
        ControlEditTables.AddColumnField(fields, 0, Strings.AnchorPlace_ID, Strings.AnchorPlace_ID_Description, BoundTextBox("ID"));
        var binding = new ComboBox();
        binding.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListBinding"));
        binding.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("BindingValue"));
        ControlEditTables.AddColumnField(fields, 1, Strings.AnchorPlace_Binding, Strings.AnchorPlace_Binding_Description, binding);
        var bindingPoint = new ComboBox();
        bindingPoint.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListBindingPoint"));
        bindingPoint.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("BindingPoint"));
        ControlEditTables.AddColumnField(fields, 2, Strings.AnchorPlace_BindingPoint, Strings.AnchorPlace_BindingPoint_Description, bindingPoint);
        ControlEditTables.AddColumnField(fields, 3, Strings.AnchorPlace_Forced, Strings.AnchorPlace_Forced_Description, BoundCheckBox("Forced"));
        ControlEditTables.AddColumnField(fields, 4, Strings.AnchorPlace_Necessarily, Strings.AnchorPlace_Necessarily_Description, BoundCheckBox("Necessarily"));
        ControlEditTables.AddColumnField(fields, 5, Strings.AnchorPlace_OffsetX, Strings.AnchorPlace_OffsetX_Description, BoundTextBox("OffsetX"));
        ControlEditTables.AddColumnField(fields, 6, Strings.AnchorPlace_OffsetY, Strings.AnchorPlace_OffsetY_Description, BoundTextBox("OffsetY"));
        expander.Content = fields;
        return expander;
    }

    /// <summary>
    /// A table limit's text box with the butSet{Upper|Lower} button beside it, which picks the limit
    /// on the page.
    /// </summary>
    private Control ConstraintEditor(string side, string tip)
    {
        var panel = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        // For side "Lower" this binds LowerTableConstraint; the text box takes the star column and
        // the button the Auto one.
        panel.Children.Add(BoundTextBox(side + "TableConstraint"));
        var selectButton = new Button
        {
            Name = "butSet" + side,
            Content = new MaterialIcon { Kind = MaterialIconKind.Crosshairs, Width = 20, Height = 20 }
        };
        selectButton.Classes.Add("ToolBarIconMini");
        Grid.SetColumn(selectButton, 1);
        ToolTip.SetTip(selectButton, tip);
        selectButton.Click += but_TableConstraint_Click;
        panel.Children.Add(selectButton);
        return panel;
    }

    /// <summary>
    /// Starts the screen's table limit selector: the clicked height, in page pixels, becomes the
    /// upper limit (from the top) or the lower one (from the bottom, as recognition reads it).
    /// </summary>
    private void but_TableConstraint_Click(object sender, RoutedEventArgs e)
    {
        // The button inherits the card's data context, the table work item; any other context
        // makes the click do nothing.
        if ((sender as Control)?.DataContext is not DrawingTableWorkItem item)
            return;
        // Picking a limit needs a successfully processed document; otherwise a red notification is
        // shown and no selector starts.
        if (Program.cPattern.Status != ProcessedStatus.Success)
        {
            Program.cPattern.OnNotification(Strings.NeedProcessingDocument, Colors.Red);
            return;
        }
        var screen = App.ThisMainWindow.cScreen;
        // Any button not named butSetUpper is treated as the lower one.
        if (((Control)sender).Name == "butSetUpper")
            screen.StartUpperTableConstraintSelector(item, () => item.UpperTableConstraint = $"{(int)screen.UpperTableConstraintSelectorValue.Y}");
        else
            screen.StartLowerTableConstraintSelector(item, () => item.LowerTableConstraint = $"{Program.cPattern.RP.ImageSource.Height - (int)screen.LowerTableConstraintSelectorValue.Y}");
    }

    /// <summary>
    /// The text is bound by path against whatever data context the box inherits, so the same helper
    /// serves both table fields and corner fields.
    /// </summary>
    private static TextBox BoundTextBox(string path)
    {
        var textBox = new TextBox();
        textBox.Bind(TextBox.TextProperty, new Binding(path));
        return textBox;
    }

    /// <summary>
    /// With content null the check box has no label, as in single-field rows. The right margin of
    /// 10 keeps the labelled frame boxes apart when they share a row.
    /// </summary>
    private static CheckBox BoundCheckBox(string path, string content = null)
    {
        var checkBox = new CheckBox { Content = content, Margin = new Thickness(0, 0, 10, 0) };
        checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
        return checkBox;
    }
}
