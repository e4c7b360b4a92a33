/*
 * Builds the controls shown for the project tree's references node, for each reference and for
 * each link entry. Each builder starts from the shared two-column grid made by CreateItemGrid and
 * attaches a context menu whose entries route to click handlers. It puts an icon or image in
 * column 0 and adds the name text from CreateItemText, which places itself in column 1. The item's
 * own data context supplies DisplayName, and UrlLink for links, while the grid's Tag is bound to
 * the data context of the enclosing ProjectView.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using AvaloniaEdit;
using DiagramDesigner.Models;
using DiagramDesigner.Controls;
using Avalonia.Interactivity;
using Material.Icons;
using Material.Icons.Avalonia;

namespace DiagramDesigner.Views
{
    public partial class ProjectView : UserControl
    {
        #region Private Methods

        /// <summary>
        ///  Builds the tree item of a link entry with its context menu
        /// </summary>
        private Control BuildUrlLinkItem()
        {
            var grid = CreateItemGrid();

            var contextMenu = new ContextMenu();
            // The menu has three groups: delete, show, then properties, each divided by a
            // separator.
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, MaterialIconKind.Delete, FileDeleteCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFileShow, MaterialIconKind.Eye, FileShowCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.Properties, MaterialIconKind.Information, UrlLinkShowPropertyCommand_Click));
            grid.ContextMenu = contextMenu;

            var icon = new MaterialIcon
            {
                Width = 20,
                Height = 20,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = Brushes.Orange,
                Kind = MaterialIconKind.Link
            };
            Grid.SetColumn(icon, 0);
            grid.Children.Add(icon);

            var textBlock = CreateItemText();
            // The tooltip shows the entry's UrlLink one-way, so it follows changes to the value
            // but never writes back to it.
            textBlock.Bind(ToolTip.TipProperty, new Binding("UrlLink") { Mode = BindingMode.OneWay });
            // This is set after CreateItemText returns, so the thin weight applies only to link
            // entries and not to the other item kinds.
            textBlock.FontWeight = FontWeight.Thin;
            grid.Children.Add(textBlock);

            return grid;
        }

        /// <summary>
        ///  Builds the tree item of the references node with its context menu
        /// </summary>
        private Control BuildReferencesItem()
        {
            var grid = CreateItemGrid();

            var contextMenu = new ContextMenu();
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.AddReference, MaterialIconKind.Import, AddReferenceCommand_Click));
            grid.ContextMenu = contextMenu;

            // A new bitmap is loaded from the application's avares assets every time this item is
            // built. AssetLoader.Open throws if the resource is missing, so the item cannot be
            // built without it.
            var image = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://diagram-designer/Resources/Images/References.png"))),
                Height = 20,
                Width = 20,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetColumn(image, 0);
            grid.Children.Add(image);

            grid.Children.Add(CreateItemText());

            return grid;
        }

        /// <summary>
        ///  Creates the two column grid of a tree item, tagged with the view's data context
        /// </summary>
        /// <summary>
        /// One reference of the project: its name, with delete and show in its menu.
        /// </summary>
        private Control BuildReferenceItem()
        {
            var grid = CreateItemGrid();

            var contextMenu = new ContextMenu();
            // Unlike the link entry, delete and show here are not separated, and they use the
            // reference-specific handlers.
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, MaterialIconKind.Delete, ReferenceDeleteCommand_Click));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFileShow, MaterialIconKind.Eye, ReferenceShowCommand_Click));
            grid.ContextMenu = contextMenu;

            var icon = new MaterialIcon
            {
                Width = 20,
                Height = 20,
                VerticalAlignment = VerticalAlignment.Center,
                Kind = MaterialIconKind.Bookshelf
            };
            Grid.SetColumn(icon, 0);
            grid.Children.Add(icon);
            grid.Children.Add(CreateItemText());
            return grid;
        }

        /// <summary>
        /// Tag is bound to the DataContext of the nearest ProjectView ancestor in the visual tree.
        /// The binding resolves only once the grid is attached under such a view, so before that
        /// Tag holds no value.
        /// </summary>
        private static Grid CreateItemGrid()
        {
            // A transparent background, rather than none, makes the whole grid hit-testable, so a
            // right-click on empty space beside the text still opens the context menu.
            var grid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.Transparent
            };
            grid.Bind(Control.TagProperty, new Binding("DataContext")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ProjectView),
                    Tree = TreeType.Visual
                }
            });
            // Column 0 sizes to the 20-pixel icon, and column 1 takes all remaining width for the
            // name.
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            grid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));
            return grid;
        }

        /// <summary>
        ///  Creates the name text of a tree item
        /// </summary>
        private static TextBlock CreateItemText()
        {
            var textBlock = new TextBlock
            {
                Margin = new Thickness(7, 0, 7, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            // DisplayName is read from the tree item's own data context, not from the view's, and
            // is one-way so it refreshes when the name changes.
            textBlock.Bind(TextBlock.TextProperty, new Binding("DisplayName") { Mode = BindingMode.OneWay });
            // A dynamic resource is used so the text colour follows later changes to the
            // BlackBrush resource, such as a theme switch.
            textBlock.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
            // The column is set here, so callers only need to add the text block to the grid.
            Grid.SetColumn(textBlock, 1);
            return textBlock;
        }

        #endregion
    }
}
