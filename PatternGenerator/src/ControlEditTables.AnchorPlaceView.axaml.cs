/*
 * Builds in code the editor panel for one anchor place: a bordered expander whose header shows a
 * bound title and a delete button, and whose body is a two-column grid of labelled fields. Every
 * binding is created without a source, so each one resolves against the DataContext the panel
 * inherits. Rows hold an ID text box with a select button, two combo boxes that each pair an items
 * list with a selected value, two check boxes, and two offset text boxes. Expanding the panel and
 * clicking its buttons are handled by the class's own event handlers.
 */
using Avalonia.Controls;
using System;
using System.Linq;
using System.ComponentModel;
using Avalonia.Media;
using Avalonia.Threading;
using Helpers;
using Avalonia.Platform.Storage;
using Avalonia.VisualTree;
using PatternGenerator;
using Avalonia.Data;
using Avalonia.Controls.Primitives;
using Avalonia.Interactivity;
using SkiaSharp;
using System.Threading.Channels;
using Avalonia;
using Avalonia.Layout;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Material.Icons;
using Material.Icons.Avalonia;




namespace PatternGenerator;


public partial class ControlEditTables : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Creates a new control tree on every call and caches nothing, so each returned border is an
    /// independent panel.
    /// </summary>
    private Control BuildAnchorPlaceView()
    {
        var border = new Border
        {
            BorderBrush = new ImmutableSolidColorBrush(Colors.LightGray),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(4)
        };
        // Each panel gets its own name scope, so repeated calls can each register the same
        // expander name without colliding in one shared scope.
        var nameScope = new NameScope();
        NameScope.SetNameScope(border, nameScope);

        var expander = new Expander
        {
            Name = "areaPlaceExpander",
            VerticalAlignment = VerticalAlignment.Top,
            MinHeight = 20,
            MaxHeight = 900,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Background = new ImmutableSolidColorBrush(Colors.White)
        };
        nameScope.Register("areaPlaceExpander", expander);
        // Expanding this panel is reported to placeExpander_Expanded; collapsing it has no handler
        // here.
        expander.Expanded += placeExpander_Expanded;
        border.Child = expander;

        // Header: title and delete button
        var header = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto") };
        var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        // The title has no fixed text; it shows whatever the bound item's Header property holds.
        title.Bind(TextBlock.TextProperty, new Binding("Header"));
        header.Children.Add(title);

        var deleteButton = new Button { Margin = new Thickness(3, 0, 0, 0) };
        deleteButton.Classes.Add("ToolBarIconMini");
        Grid.SetColumn(deleteButton, 1);
        // Clicking delete is handled by tool_lowerboundinganchorplacedelete_click; this method
        // does not remove the panel itself.
        deleteButton.Click += tool_lowerboundinganchorplacedelete_click;
        ToolTip.SetTip(deleteButton, Properties.Resources.AnchorPlaceDelete);
        deleteButton.Content = new Image
        {
            Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/PlaceDelete.png"))),
            Height = 16,
            Width = 16,
            VerticalAlignment = VerticalAlignment.Center
        };
        header.Children.Add(deleteButton);
        expander.Header = header;

        // Body: property grid
        var body = new Grid
        {
            ShowGridLines = true,
            ColumnDefinitions = new ColumnDefinitions("*,*"),
            RowDefinitions = new RowDefinitions(string.Join(",", Enumerable.Repeat("Auto", 32)) + ",*")
        };
        // The grid sits inside a ScrollViewer so that its content can scroll once the expander
        // reaches its MaxHeight of 900.
        expander.Content = new ScrollViewer { Content = body };

        // Places the label in column 0 of the given row and shows the description as its tooltip.
        // Long labels wrap instead of widening the column.
        void AddLabel(int row, string text, string description)
        {
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            ToolTip.SetTip(label, description);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            body.Children.Add(label);
        }

        // Overwrites the field's alignment and margin. For that reason the composite ID row is not
        // passed through here and sets the same margin itself.
        void AddField(int row, Control field)
        {
            field.HorizontalAlignment = HorizontalAlignment.Stretch;
            field.Margin = new Thickness(5, 5, 10, 5);
            Grid.SetRow(field, row);
            Grid.SetColumn(field, 1);
            body.Children.Add(field);
        }

        // The list of choices and the current choice are bound to separate paths. Whether a
        // selection is written back depends on the default binding mode of SelectedItem.
        ComboBox CreateCombo(string itemsPath, string selectedPath)
        {
            var combo = new ComboBox();
            combo.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            combo.Bind(SelectingItemsControl.SelectedItemProperty, new Binding(selectedPath));
            return combo;
        }

        CheckBox CreateCheck(string path)
        {
            var check = new CheckBox();
            check.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
            return check;
        }

        TextBox CreateText(string path)
        {
            var text = new TextBox();
            text.Bind(TextBox.TextProperty, new Binding(path));
            return text;
        }

        // ID with anchor selection
        AddLabel(0, Properties.Resources.AnchorPlace_ID, Properties.Resources.AnchorPlace_ID_Description);
        // The ID row is built by hand because it holds two controls: a stretching text box in the
        // star column and the select button in the Auto column.
        var idGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,Auto"),
            Margin = new Thickness(5, 5, 10, 5)
        };
        Grid.SetRow(idGrid, 0);
        Grid.SetColumn(idGrid, 1);
        var idText = CreateText("ID");
        idText.HorizontalAlignment = HorizontalAlignment.Stretch;
        Grid.SetColumn(idText, 0);
        idGrid.Children.Add(idText);
        var selectButton = new Button();
        Grid.SetColumn(selectButton, 1);
        selectButton.Classes.Add("ToolBarIconMini");
        ToolTip.SetTip(selectButton, Properties.Resources.SelectAnchor);
        // Clicking the select button is handled by but_AnchorPlace_ID_Click.
        selectButton.Click += but_AnchorPlace_ID_Click;
        selectButton.Content = new MaterialIcon
        {
            Kind = (MaterialIconKind)2294,
            Width = 24,
            Height = 24
        };
        idGrid.Children.Add(selectButton);
        body.Children.Add(idGrid);

        AddLabel(1, Properties.Resources.AnchorPlace_Binding, Properties.Resources.AnchorPlace_Binding_Description);
        AddField(1, CreateCombo("ListBinding", "BindingValue"));

        AddLabel(2, Properties.Resources.AnchorPlace_BindingPoint, Properties.Resources.AnchorPlace_BindingPoint_Description);
        AddField(2, CreateCombo("ListBindingPoint", "BindingPoint"));

        AddLabel(3, Properties.Resources.AnchorPlace_Forced, Properties.Resources.AnchorPlace_Forced_Description);
        AddField(3, CreateCheck("Forced"));

        AddLabel(4, Properties.Resources.AnchorPlace_Necessarily, Properties.Resources.AnchorPlace_Necessarily_Description);
        AddField(4, CreateCheck("Necessarily"));

        // The offsets are bound as plain text. Any conversion to numbers is left to the binding
        // and the bound property's type.
        AddLabel(5, Properties.Resources.AnchorPlace_OffsetX, Properties.Resources.AnchorPlace_OffsetX_Description);
        AddField(5, CreateText("OffsetX"));

        AddLabel(6, Properties.Resources.AnchorPlace_OffsetY, Properties.Resources.AnchorPlace_OffsetY_Description);
        AddField(6, CreateText("OffsetY"));

        // The border is the root that callers receive, with the expander as its only child.
        return border;
    }
}
