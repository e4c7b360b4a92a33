/*
 * Builds, in code, the editor card for one anchor place: a bordered expander whose header shows a
 * bound title and a delete button, and whose body is a scrollable two-column grid of labelled
 * fields. Every editor binds by path to whatever DataContext the returned control inherits, so the
 * caller decides which anchor place object is shown. Rows are filled through three static helpers
 * that each put one control in column 1 of a given row, while AddAnchorPlaceLabel supplies the
 * column-0 caption and its tooltip. The expand, delete and pick-anchor events go to the class's
 * handlers placeExpander_Expanded, tool_upperboundinganchorplacedelete_click and
 * but_AnchorPlace_ID_Click.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Helpers;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using OCRModules;
using PatternGenerator.Properties;
using System;
using System.ComponentModel;
using System.Linq;

namespace PatternGenerator
{
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        private Control BuildAnchorPlaceEditor(INameScope nameScope)
        {
            // The border is the root that gets returned, so callers receive the frame with the
            // expander inside it, not the expander itself.
            var border = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };

            var placeExpander = new Expander
            {
                Name = "areaPlaceExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.White
            };
            // When nameScope is null the registration is skipped, and a lookup of
            // "areaPlaceExpander" by name will not find this expander.
            nameScope?.Register("areaPlaceExpander", placeExpander);
            placeExpander.Expanded += placeExpander_Expanded;
            border.Child = placeExpander;

            // Header: title and delete button
            var header = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto")
            };
            // The title sits in the star column 0, so it takes the spare width and pushes the
            // delete button to the right; only columns 0 and 1 of the five header columns are
            // filled here.
            var title = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center
            };
            // The title text comes from the Header property of the inherited DataContext, so it
            // changes with the bound object rather than being set here.
            title.Bind(TextBlock.TextProperty, new Binding("Header"));
            header.Children.Add(title);

            var deleteButton = new Button
            {
                Margin = new Thickness(3, 0, 0, 0)
            };
            deleteButton.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(deleteButton, 1);
            deleteButton.Click += tool_upperboundinganchorplacedelete_click;
            ToolTip.SetTip(deleteButton, PatternGenerator.Properties.Resources.AnchorPlaceDelete);
            // The PNG is opened from the avares resource and decoded into a new Bitmap each time
            // an editor is built; a URI that does not resolve makes AssetLoader.Open throw during
            // construction.
            deleteButton.Content = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/PlaceDelete.png"))),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
            header.Children.Add(deleteButton);
            placeExpander.Header = header;

            // Content: property grid
            var scrollViewer = new ScrollViewer();
            // The row template is 32 "Auto" entries followed by "*", which gives 33 rows. Only
            // rows 0 to 6 are filled below, and the final star row takes any leftover height.
            var fields = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                RowDefinitions = new RowDefinitions(string.Join(",", Enumerable.Repeat("Auto", 32)) + ",*")
            };
            scrollViewer.Content = fields;
            placeExpander.Content = scrollViewer;

            AddAnchorPlaceLabel(fields, 0, PatternGenerator.Properties.Resources.AnchorPlace_ID, PatternGenerator.Properties.Resources.AnchorPlace_ID_Description);

            // The ID cell uses a nested grid so the text box stretches in its star column while
            // the crosshairs button keeps its natural width beside it.
            var idGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto"),
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(idGrid, 0);
            Grid.SetColumn(idGrid, 1);
            var idBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            Grid.SetColumn(idBox, 0);
            idBox.Bind(TextBox.TextProperty, new Binding("ID"));
            idGrid.Children.Add(idBox);

            var selectAnchorButton = new Button();
            Grid.SetColumn(selectAnchorButton, 1);
            selectAnchorButton.Classes.Add("ToolBarIconMini");
            ToolTip.SetTip(selectAnchorButton, PatternGenerator.Properties.Resources.SelectAnchor);
            selectAnchorButton.Click += but_AnchorPlace_ID_Click;
            selectAnchorButton.Content = new MaterialIcon
            {
                Kind = MaterialIconKind.Crosshairs,
                Width = 24,
                Height = 24
            };
            idGrid.Children.Add(selectAnchorButton);
            fields.Children.Add(idGrid);

            // Passing false leaves Grid.Column unset. Because that property defaults to 0, the
            // label still ends up in column 0 like the others.
            AddAnchorPlaceLabel(fields, 1, PatternGenerator.Properties.Resources.AnchorPlace_Binding, PatternGenerator.Properties.Resources.AnchorPlace_Binding_Description, false);
            AddAnchorPlaceComboBox(fields, 1, "ListBinding", "BindingValue");

            AddAnchorPlaceLabel(fields, 2, PatternGenerator.Properties.Resources.AnchorPlace_BindingPoint, PatternGenerator.Properties.Resources.AnchorPlace_BindingPoint_Description, false);
            AddAnchorPlaceComboBox(fields, 2, "ListBindingPoint", "BindingPoint");

            AddAnchorPlaceLabel(fields, 3, PatternGenerator.Properties.Resources.AnchorPlace_Forced, PatternGenerator.Properties.Resources.AnchorPlace_Forced_Description);
            AddAnchorPlaceCheckBox(fields, 3, "Forced");

            AddAnchorPlaceLabel(fields, 4, PatternGenerator.Properties.Resources.AnchorPlace_Necessarily, PatternGenerator.Properties.Resources.AnchorPlace_Necessarily_Description);
            AddAnchorPlaceCheckBox(fields, 4, "Necessarily");

            AddAnchorPlaceLabel(fields, 5, PatternGenerator.Properties.Resources.AnchorPlace_OffsetX, PatternGenerator.Properties.Resources.AnchorPlace_OffsetX_Description);
            AddAnchorPlaceTextBox(fields, 5, "OffsetX");

            AddAnchorPlaceLabel(fields, 6, PatternGenerator.Properties.Resources.AnchorPlace_OffsetY, PatternGenerator.Properties.Resources.AnchorPlace_OffsetY_Description);
            AddAnchorPlaceTextBox(fields, 6, "OffsetY");

            return border;
        }

        /// <summary>
        /// Places a caption in column 0 of the given row, with the description as its tooltip.
        /// Wrapping lets a long caption make its Auto row taller instead of being cut off.
        /// </summary>
        private static void AddAnchorPlaceLabel(Grid grid, int row, string text, string tip, bool setColumn = true)
        {
            var label = new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
                TextWrapping = TextWrapping.Wrap
            };
            Grid.SetRow(label, row);
            ToolTip.SetTip(label, tip);
            if (setColumn)
                Grid.SetColumn(label, 0);
            grid.Children.Add(label);
        }

        /// <summary>
        /// Puts a stretched combo box in column 1. Its items come from itemsPath and its selection
        /// is bound to selectedPath, both resolved on the inherited DataContext; for example, row 1
        /// lists ListBinding and selects BindingValue.
        /// </summary>
        private static void AddAnchorPlaceComboBox(Grid grid, int row, string itemsPath, string selectedPath)
        {
            var comboBox = new ComboBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(comboBox, row);
            comboBox.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            comboBox.Bind(ComboBox.SelectedItemProperty, new Binding(selectedPath));
            Grid.SetColumn(comboBox, 1);
            grid.Children.Add(comboBox);
        }

        /// <summary>
        /// Adds a checkbox in column 1 whose IsChecked is bound by path. It is used for the Forced
        /// and Necessarily flags in rows 3 and 4.
        /// </summary>
        private static void AddAnchorPlaceCheckBox(Grid grid, int row, string path)
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(checkBox, row);
            checkBox.Bind(CheckBox.IsCheckedProperty, new Binding(path));
            Grid.SetColumn(checkBox, 1);
            grid.Children.Add(checkBox);
        }

        /// <summary>
        /// Adds a stretched text box in column 1 whose Text is bound by path. It is used for
        /// OffsetX and OffsetY in rows 5 and 6, so the offsets are edited as typed text.
        /// </summary>
        private static void AddAnchorPlaceTextBox(Grid grid, int row, string path)
        {
            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(textBox, row);
            textBox.Bind(TextBox.TextProperty, new Binding(path));
            Grid.SetColumn(textBox, 1);
            grid.Children.Add(textBox);
        }
    }
}
