/*
 * Builds the diagram canvas's context menu and provides factory methods that return new converter
 * instances typed as plain objects. CreateCanvasContextMenu assembles six items through
 * CreateCanvasMenuItem, so one Click handler, DesignerCanvas_Click, receives clicks from every
 * item.
 */
using Avalonia;
using Avalonia.Controls;
using DiagramDesigner.Converters;
using Material.Icons;
using Material.Icons.Avalonia;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
        /// <summary>
        /// Each call creates a fresh converter rather than returning a shared instance; callers see
        /// only object, not a converter type.
        /// </summary>
        private static object CreateSizeConverter()
        {
            return new SizeConverter();
        }

        private static object CreateMultiValueEqualityConverter()
        {
            return new MultiValueEqualityConverter();
        }

        private static object CreateClickToOpenToVisibilityConverter()
        {
            return new ClickToOpenToVisibilityConverter();
        }

        private static object CreateGuidToImageConverter()
        {
            return new GuidToImageConverter();
        }

        private static object CreateRelativeMarginToMarginConverter()
        {
            return new RelativeMarginToMarginConverter();
        }

        /// <summary>
        /// Separators go only between items, so six items get five separators and nothing follows
        /// the last entry.
        /// </summary>
        private ContextMenu CreateCanvasContextMenu()
        {
            var menu = new ContextMenu();
            // Headers are read from the localized resource strings at the moment the menu is
            // built.
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.PasteMenu, MaterialIconKind.ContentPaste));
            menu.Items.Add(new Separator());
            // Passing null for the icon kind gives an item with no icon.
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.SelectAllMenu, null));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.MenuPushBlocksApart, null));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.MenuPushBlocksEachOther, null));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.AutoPlacementBlocks, MaterialIconKind.ArrangeBringForward));
            menu.Items.Add(new Separator());
            menu.Items.Add(CreateCanvasMenuItem(Languages.Properties.Resources.AddConnector, MaterialIconKind.Connection));
            return menu;
        }

        private MenuItem CreateCanvasMenuItem(object header, MaterialIconKind? iconKind)
        {
            var item = new MenuItem();
            item.Header = header;
            // Each item is subscribed once, when it is created.
            item.Click += DesignerCanvas_Click;
            // Icon stays unset when no icon kind is given; otherwise a Material icon with a
            // uniform 4-unit margin is attached.
            if (iconKind.HasValue)
            {
                item.Icon = new MaterialIcon
                {
                    Kind = iconKind.Value,
                    Margin = new Thickness(4, 4, 4, 4)
                };
            }
            return item;
        }
    }
}
