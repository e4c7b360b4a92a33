/*
 * Builds in code the collapsible editor panel for one table column: a bordered expander whose
 * header shows the column caption and a delete button, and whose body is a scrollable two-column
 * grid of labelled property editors. BuildColumnEditor creates the controls and binds them by
 * property name, so they read from whatever DataContext the returned control inherits.
 * AddColumnField puts a label and its editor side by side in a given grid row. Expanding and
 * deleting go to the class's placeExpander_Expanded and tool_columndelete_Click handlers.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Data.Core.Plugins;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Threading;
using Helpers;
using PatternGenerator.Properties;
using SkiaSharp;



namespace PatternGenerator
{
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        // Resources in this class's code means the UI texts, not the control's resource dictionary.
        private new class Resources : PatternGenerator.Properties.Resources { }

        
        /// <summary>
        /// Each call builds a new control tree with no shared state and returns the outer Border.
        /// No binding here sets a source, so all of them resolve against the inherited DataContext.
        /// </summary>
        private Control BuildColumnEditor()
        {
            var border = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };

            // MaxHeight caps the expanded panel at 900; taller content scrolls inside the
            // ScrollViewer set as the expander's content.
            var expander = new Expander
            {
                Name = "areaPlaceExpander",
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 900,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.White
            };
            expander.Expanded += placeExpander_Expanded;
            border.Child = expander;

            // Header: column caption and delete button
            var header = new Grid
            {
                ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto")
            };
            // The header grid defines five columns but only uses two here: the star column gives
            // the caption all remaining width, and the delete button sits in column 1.
            expander.Header = header;

            var headerText = new TextBlock
            {
                VerticalAlignment = VerticalAlignment.Center
            };
            // This uses the same "Caption" path as the caption editor in row 1, so the header
            // follows edits when the source raises change notification.
            headerText.Bind(TextBlock.TextProperty, new Binding("Caption"));
            header.Children.Add(headerText);

            var deleteButton = new Button
            {
                Name = "tool_columndelete",
                Margin = new Thickness(3, 0, 0, 0)
            };
            deleteButton.Classes.Add("ToolBarIconMini");
            Grid.SetColumn(deleteButton, 1);
            deleteButton.Click += tool_columndelete_Click;
            ToolTip.SetTip(deleteButton, Resources.ColumnDelete);
            // The icon is decoded from the packaged asset each time a panel is built.
            deleteButton.Content = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://pattern-generator/Resources/Images/Delete.png"))),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
            header.Children.Add(deleteButton);

            // Content: column properties
            var scrollViewer = new ScrollViewer();
            expander.Content = scrollViewer;

            var fields = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*")
            };
            var rows = new RowDefinitions();
            // There are 32 auto-height rows and then one star row. The star row takes the leftover
            // height, so the filled rows stay packed at the top. Only rows 0 to 3 are filled here.
            for (int i = 0; i < 32; i++)
            {
                rows.Add(new RowDefinition(GridLength.Auto));
            }
            rows.Add(new RowDefinition(GridLength.Star));
            fields.RowDefinitions = rows;
            scrollViewer.Content = fields;

            var indexBox = new TextBox();
            indexBox.Bind(TextBox.TextProperty, new Binding("Index"));
            AddColumnField(fields, 0, Resources.Column_Index, Resources.Column_Index_Description, indexBox);

            var captionBox = new TextBox();
            captionBox.Bind(TextBox.TextProperty, new Binding("Caption"));
            AddColumnField(fields, 1, Resources.Column_Caption, Resources.Column_Caption_Description, captionBox);

            var dataTypeBox = new ComboBox();
            // ItemsSource supplies the choices. The bound DataType only shows as selected when it
            // matches one of the ListDataType items.
            dataTypeBox.Bind(ItemsControl.ItemsSourceProperty, new Binding("ListDataType"));
            dataTypeBox.Bind(SelectingItemsControl.SelectedItemProperty, new Binding("DataType"));
            AddColumnField(fields, 2, Resources.Column_DataType, Resources.Column_DataType_Description, dataTypeBox);

            var valueFormatBox = new TextBox();
            valueFormatBox.Bind(TextBox.TextProperty, new Binding("ValueFormat"));
            AddColumnField(fields, 3, Resources.Column_ValueFormat, Resources.Column_ValueFormat_Description, valueFormatBox);

            return border;
        }

        /// <summary>
        /// The description becomes the label's tooltip, not the editor's. The row is not checked
        /// against the grid's row definitions.
        /// </summary>
        internal static void AddColumnField(Grid grid, int row, string caption, string description, Control editor)
        {
            var label = new TextBlock
            {
                Text = caption,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            ToolTip.SetTip(label, description);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            // This overwrites any alignment or margin the caller set on the editor.
            editor.HorizontalAlignment = HorizontalAlignment.Stretch;
            editor.Margin = new Thickness(5, 5, 10, 5);
            Grid.SetRow(editor, row);
            Grid.SetColumn(editor, 1);
            grid.Children.Add(editor);
        }
    }
}
