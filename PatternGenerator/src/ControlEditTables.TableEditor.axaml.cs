using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Styling;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PatternGenerator
{
    public partial class ControlEditTables : UserControl, INotifyPropertyChanged
    {
        private const string PlaceAddIcon = "avares://pattern-generator/Resources/Images/PlaceAdd.png";
        private const string AddIcon = "avares://pattern-generator/Resources/Images/Add.png";

        private Control BuildTableEditor(INameScope scope)
        {
            var border = new Border
            {
                BorderBrush = Brushes.LightGray,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4)
            };

            var mainExpander = new Expander
            {
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 600,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            border.Child = mainExpander;
            mainExpander.Bind(HeaderedContentControl.HeaderProperty, new Binding("Header"));
            mainExpander.Expanded += mainExpander_Expanded;
            RegisterName(scope, mainExpander, "mainExpander");

            var scrollViewer = new ScrollViewer();
            mainExpander.Content = scrollViewer;

            var grid = new Grid
            {
                ShowGridLines = true,
                ColumnDefinitions = new ColumnDefinitions("*,*")
            };
            scrollViewer.Content = grid;
            for (int i = 0; i < 32; i++)
                grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.RowDefinitions.Add(new RowDefinition(1, GridUnitType.Star));

            grid.Children.Add(CreateLabel(0, Properties.Resources.Table_Index, Properties.Resources.Table_Index_Description));
            var indexBox = CreateTextBox(1 - 1, "Ordinal");
            indexBox.IsReadOnly = true;
            grid.Children.Add(indexBox);

            grid.Children.Add(CreateLabel(1, Properties.Resources.Table_TableName, Properties.Resources.Table_TableName_Description));
            grid.Children.Add(CreateTextBox(1, "TableName"));

            grid.Children.Add(CreateLabel(2, Properties.Resources.Table_HeaderRows, Properties.Resources.Table_HeaderRows_Description));
            grid.Children.Add(CreateTextBox(2, "HeaderRows"));

            grid.Children.Add(CreateLabel(3, Properties.Resources.Table_CaptionRows, Properties.Resources.Table_CaptionRows_Description));
            grid.Children.Add(CreateTextBox(3, "CaptionRows"));

            grid.Children.Add(CreateListExpander(scope, 4, "ParentAnchorsExpander",
                "HeaderParentAnchors", Properties.Resources.Table_ParentAnchor_Description,
                null, tool_parentanchorplaceadd_click, Properties.Resources.AnchorPlaceAdd, PlaceAddIcon,
                "listParentAnchors", "ParentAnchors",
                new FuncDataTemplate<object>((_, itemScope) => BuildAnchorPlacePanel(tool_parentanchorplacedelete_click))));

            grid.Children.Add(CreateListExpander(scope, 5, "LimitingAnchorsExpander",
                "HeaderLimitingAnchors", Properties.Resources.Table_LimitingAnchor_Description,
                null, tool_limitinganchorplaceadd_click, Properties.Resources.AnchorPlaceAdd, PlaceAddIcon,
                "listLimitingAnchors", "LimitingAnchors",
                new FuncDataTemplate<object>((_, itemScope) => BuildAnchorPlacePanel(tool_limitinganchorplacedelete_click))));

            grid.Children.Add(CreateListExpander(scope, 6, "UpperBoundingAnchorsExpander",
                "HeaderUpperBoundingAnchors", Properties.Resources.Table_UpperBoundingAnchor_Description,
                null, tool_upperboundinganchorplaceadd_click, Properties.Resources.AnchorPlaceAdd, PlaceAddIcon,
                "listUpperBoundingAnchors", "UpperBoundingAnchors",
                new FuncDataTemplate<object>((_, itemScope) => BuildAnchorPlaceEditor(itemScope))));

            grid.Children.Add(CreateListExpander(scope, 7, "LowerBoundingAnchorsExpander",
                "HeaderLowerBoundingAnchors", Properties.Resources.Table_LowerBoundingAnchor_Description,
                null, tool_lowerboundinganchorplaceadd_click, Properties.Resources.AnchorPlaceAdd, PlaceAddIcon,
                "listLowerBoundingAnchors", "LowerBoundingAnchors",
                new FuncDataTemplate<object>((_, itemScope) => BuildAnchorPlaceView())));

            grid.Children.Add(CreateLabel(8, Properties.Resources.Table_MinColumnCount, Properties.Resources.Table_MinColumnCount_Description));
            grid.Children.Add(CreateTextBox(8, "MinColumnCount"));

            grid.Children.Add(CreateLabel(9, Properties.Resources.Table_MaxColumnCount, Properties.Resources.Table_MaxColumnCount_Description));
            grid.Children.Add(CreateTextBox(9, "MaxColumnCount"));

            grid.Children.Add(CreateLabel(10, Properties.Resources.Table_ExactEqualityColumns, Properties.Resources.Table_ExactEqualityColumns_Description));
            grid.Children.Add(CreateCheckBox(10, "ExactEqualityColumns"));

            grid.Children.Add(CreateLabel(11, Properties.Resources.Table_OnlyFirstPageColumns, Properties.Resources.Table_OnlyFirstPageColumns_Description));
            grid.Children.Add(CreateCheckBox(11, "OnlyFirstPageColumns"));

            grid.Children.Add(CreateLabel(12, Properties.Resources.Table_GluingTables, Properties.Resources.Table_GluingTables_Description));
            grid.Children.Add(CreateCheckBox(12, "GluingTables"));

            grid.Children.Add(CreateLabel(13, Properties.Resources.Table_ErrorIsEmpty, Properties.Resources.Table_ErrorIsEmpty_Description));
            grid.Children.Add(CreateCheckBox(13, "ErrorIsEmpty"));

            grid.Children.Add(CreateListExpander(scope, 14, "columnsExpander",
                "HeaderColumns", Properties.Resources.Table_Columns_Description,
                "tool_columnadd", tool_columnadd_Click, Properties.Resources.ColumnAdd, AddIcon,
                "listColumns", "Columns",
                new FuncDataTemplate<object>((_, itemScope) => BuildColumnEditor())));

            return border;
        }

        private static void RegisterName(INameScope scope, Control control, string name)
        {
            control.Name = name;
            scope?.Register(name, control);
        }

        private static TextBlock CreateLabel(int row, string text, string tip)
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
            return label;
        }

        private static TextBox CreateTextBox(int row, string path)
        {
            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(textBox, row);
            Grid.SetColumn(textBox, 1);
            textBox.Bind(TextBox.TextProperty, new Binding(path));
            return textBox;
        }

        private static CheckBox CreateCheckBox(int row, string path)
        {
            var checkBox = new CheckBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Margin = new Thickness(5, 5, 10, 5)
            };
            Grid.SetRow(checkBox, row);
            Grid.SetColumn(checkBox, 1);
            checkBox.Bind(ToggleButton.IsCheckedProperty, new Binding(path));
            return checkBox;
        }

        private static Image CreateIcon(string uri)
        {
            return new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri(uri))),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        private static Expander CreateListExpander(INameScope scope, int row, string expanderName,
            string headerPath, string headerTip,
            string buttonName, EventHandler<RoutedEventArgs> addClick, string addTip, string iconUri,
            string listName, string itemsPath, IDataTemplate itemTemplate)
        {
            var expander = new Expander
            {
                VerticalAlignment = VerticalAlignment.Top,
                MinHeight = 20,
                MaxHeight = 600,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.White
            };
            Grid.SetRow(expander, row);
            Grid.SetColumnSpan(expander, 2);
            RegisterName(scope, expander, expanderName);

            var headerGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto,Auto,Auto,Auto") };
            expander.Header = headerGrid;

            var headerText = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            headerText.Bind(TextBlock.TextProperty, new Binding(headerPath));
            ToolTip.SetTip(headerText, headerTip);
            headerGrid.Children.Add(headerText);

            var addButton = new Button
            {
                Margin = new Thickness(3, 0, 0, 0),
                Content = CreateIcon(iconUri)
            };
            addButton.Classes.Add("ToolBarIconMini");
            if (buttonName != null)
                RegisterName(scope, addButton, buttonName);
            Grid.SetColumn(addButton, 1);
            addButton.Click += addClick;
            ToolTip.SetTip(addButton, addTip);
            headerGrid.Children.Add(addButton);

            var list = new ListBox();
            expander.Content = list;
            RegisterName(scope, list, listName);
            list.Bind(ItemsControl.ItemsSourceProperty, new Binding(itemsPath));
            list.Styles.Add(new Style(x => x.OfType<ListBoxItem>())
            {
                Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0)) }
            });
            list.ItemTemplate = itemTemplate;

            return expander;
        }
    }
}
