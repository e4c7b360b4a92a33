/*
 * Builds the control tree for one reference entry: a grid with an icon column and a name column,
 * plus a context menu whose delete and show items raise ReferenceDeleteCommand_Click and
 * ReferenceShowCommand_Click. The name text binds to IsExternal, ItemValue and DisplayName on the
 * data context the grid inherits, so one built control can show any reference item it is given.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Material.Icons;
using Material.Icons.Avalonia;
using System;

namespace DiagramDesigner.Views
{
    public partial class SolutionView : UserControl
    {
        /// <summary>
        /// Builds the visual of a single reference item.
        /// </summary>
        private Control BuildReferenceItem()
        {
            // The brush has zero alpha, so it is invisible, but unlike a null background it makes
            // the whole row hit-testable, letting a right-click on empty space open the context
            // menu.
            Grid grid = new()
            {
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu)
            };
            // The Auto column fits the 20-pixel icon and the Star column gives the name all
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            // context menu.
            ContextMenu contextMenu = new();
            grid.ContextMenu = contextMenu;

            MenuItem deleteItem = new()
            {
                Header = Languages.Properties.Resources.ProjectContextFolderDelete,
                Icon = new MaterialIcon
                {
                    Kind = MaterialIconKind.Delete,
                    Width = 16d,
                    Margin = new Thickness(4d, 4d, 4d, 4d)
                }
            };
            deleteItem.Click += ReferenceDeleteCommand_Click;
            contextMenu.Items.Add(deleteItem);

            contextMenu.Items.Add(new Separator());

            MenuItem showItem = new()
            {
                Header = Languages.Properties.Resources.ProjectContextFileShow,
                Icon = new MaterialIcon
                {
                    Kind = MaterialIconKind.Eye,
                    Width = 16d,
                    Margin = new Thickness(4d, 4d, 4d, 4d)
                }
            };
            showItem.Click += ReferenceShowCommand_Click;
            contextMenu.Items.Add(showItem);

            // icon.
            Image image = new()
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://diagram-designer/Resources/Images/ReferencesItem.png"))),
                Height = 20d,
                Width = 20d,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetColumn(image, 0);
            grid.Children.Add(image);

            // name.
            TextBlock textBlock = new()
            {
                Margin = new Thickness(7d, 0d, 7d, 0d),
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(textBlock, 1);
            // The converter is fetched with an as cast, so a missing or differently typed resource
            // leaves the binding with no converter.
            textBlock.Bind(TextBlock.FontWeightProperty, new Binding("IsExternal")
            {
                Converter = this.FindResource("BoolToFontWeightConverter") as IValueConverter
            });
            // A resource observable keeps the foreground in step if the BlackBrush resource
            // changes, such as on a theme switch.
            textBlock.Bind(TextBlock.ForegroundProperty, textBlock.GetResourceObservable("BlackBrush"));
            // The full item value appears as a tooltip, while the shorter display name is the
            // visible text.
            textBlock.Bind(ToolTip.TipProperty, new Binding("ItemValue") { Mode = BindingMode.OneWay });
            textBlock.Bind(TextBlock.TextProperty, new Binding("DisplayName") { Mode = BindingMode.OneWay });
            grid.Children.Add(textBlock);

            return grid;
        }
    }
}
