/*
 * Builds, in code, the pieces of the diagram view's UI that are not declared in markup: a context
 * menu for connections, a helper for menu icons, and two control templates that decorate diagram
 * items with a connector grid and with resize thumbs. All three connection menu items share one
 * click handler, so `Connection_Click` has to tell the actions apart from the item that raised the
 * event. The templates build fresh visuals each time they are applied and set their values at
 * template priority.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Diagnostics;
using Avalonia.Input;
using Avalonia.Layout;
using DiagramDesigner.Controls;
using DiagramDesigner.Services;
using Languages.Properties;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
        /// <summary>
        /// Builds delete, split and trace items in that order, with a separator between each pair.
        /// A new menu and new items are built on every call, so no menu state is shared between
        /// callers.
        /// </summary>
        private ContextMenu CreateConnectionContextMenu()
        {
            var menu = new ContextMenu();

            var deleteItem = new MenuItem
            {
                Header = Languages.Properties.Resources.DeleteMenu,
                Icon = CreateMenuIcon(MaterialIconKind.Close)
            };
            // The delete, split and trace items all subscribe the same handler, so adding an item
            // here also needs a matching case in `Connection_Click`.
            deleteItem.Click += Connection_Click;
            menu.Items.Add(deleteItem);

            menu.Items.Add(new Separator());

            var splitItem = new MenuItem
            {
                Header = Languages.Properties.Resources.SplitConnection,
                Icon = CreateMenuIcon(MaterialIconKind.RayVertex)
            };
            ToolTip.SetTip(splitItem, Languages.Properties.Resources.SplitConnectionToolTip);
            splitItem.Click += Connection_Click;
            menu.Items.Add(splitItem);

            menu.Items.Add(new Separator());

            var traceItem = new MenuItem
            {
                Header = Languages.Properties.Resources.TraceConnection,
                Icon = CreateMenuIcon(MaterialIconKind.Directions)
            };
            ToolTip.SetTip(traceItem, Languages.Properties.Resources.TraceConnectionToolTip);
            traceItem.Click += Connection_Click;
            menu.Items.Add(traceItem);

            return menu;
        }

        /// <summary>
        /// A 4-pixel margin on every side keeps the icon from touching the edges of the menu item.
        /// </summary>
        private static MaterialIcon CreateMenuIcon(MaterialIconKind kind)
        {
            return new MaterialIcon
            {
                Kind = kind,
                Margin = new Thickness(4, 4, 4, 4)
            };
        }

        /// <summary>
        /// The templated control argument is ignored, so every host gets an identical empty grid.
        /// </summary>
        private static IControlTemplate CreateConnectorDecoratorTemplate()
        {
            return new FuncControlTemplate<ContentControl>((_, nameScope) =>
            {
                var grid = new Grid { Name = "ConnectorDecoratorGrid" };
                // A margin of -5 on each side makes the grid 5 pixels larger than its host in
                // every direction. The value is set at template priority, so a local value set on
                // the grid overrides it.
                grid.SetValue(Layoutable.MarginProperty, new Thickness(-5, -5, -5, -5), BindingPriority.Template);
                // Registering the grid in the template's name scope lets code find it by this name
                // once the template has been applied.
                nameScope.Register("ConnectorDecoratorGrid", grid);
                return grid;
            });
        }

        /// <summary>
        /// Eight thumbs are added: four edge strips 3 pixels thick and four 7x7 corner squares. The
        /// 0.7 opacity on the grid applies to all of them.
        /// </summary>
        private static IControlTemplate CreateResizeDecoratorTemplate()
        {
            return new FuncControlTemplate<ContentControl>((_, _) =>
            {
                var grid = new Grid();
                grid.SetValue(Visual.OpacityProperty, 0.7, BindingPriority.Template);

                // Edges
                grid.Children.Add(CreateResizeThumb(null, 3, StandardCursorType.SizeNorthSouth,
                    new Thickness(0, 4, 0, 0), VerticalAlignment.Top, HorizontalAlignment.Stretch));
                // The left and right strips get only a width of 3. Their height stays unset, so
                // the Stretch alignment makes them span the full height, and the -4 margin moves
                // them 4 pixels outside the host.
                grid.Children.Add(CreateResizeThumb(3, null, StandardCursorType.SizeWestEast,
                    new Thickness(-4, 0, 0, 0), VerticalAlignment.Stretch, HorizontalAlignment.Left));
                grid.Children.Add(CreateResizeThumb(3, null, StandardCursorType.SizeWestEast,
                    new Thickness(0, 0, -4, 0), VerticalAlignment.Stretch, HorizontalAlignment.Right));
                grid.Children.Add(CreateResizeThumb(null, 3, StandardCursorType.SizeNorthSouth,
                    new Thickness(0, 0, 0, -4), VerticalAlignment.Bottom, HorizontalAlignment.Stretch));

                // Corners
                grid.Children.Add(CreateResizeThumb(7, 7, StandardCursorType.SizeNorthSouth,
                    new Thickness(-6, -6, 0, 0), VerticalAlignment.Top, HorizontalAlignment.Left));
                // Each corner thumb has -6 on its two outer sides. For example, the top-right
                // thumb with `Thickness(0, -6, -6, 0)` sticks 6 pixels above and 6 pixels to the
                // right of the corner.
                grid.Children.Add(CreateResizeThumb(7, 7, StandardCursorType.SizeNorthSouth,
                    new Thickness(0, -6, -6, 0), VerticalAlignment.Top, HorizontalAlignment.Right));
                grid.Children.Add(CreateResizeThumb(7, 7, StandardCursorType.SizeNorthSouth,
                    new Thickness(-6, 0, 0, -6), VerticalAlignment.Bottom, HorizontalAlignment.Left));
                grid.Children.Add(CreateResizeThumb(7, 7, StandardCursorType.SizeNorthSouth,
                    new Thickness(0, 0, -6, -6), VerticalAlignment.Bottom, HorizontalAlignment.Right));

                return grid;
            });
        }

        /// <summary>
        /// A null width or height leaves that property unset, so a Stretch alignment can fill that
        /// dimension. Every value is set at template priority.
        /// </summary>
        private static ResizeThumb CreateResizeThumb(double? width, double? height, StandardCursorType cursor,
            Thickness margin, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment)
        {
            var thumb = new ResizeThumb();
            if (width.HasValue)
            {
                thumb.SetValue(Layoutable.WidthProperty, width.Value, BindingPriority.Template);
            }
            if (height.HasValue)
            {
                thumb.SetValue(Layoutable.HeightProperty, height.Value, BindingPriority.Template);
            }
            thumb.SetValue(InputElement.CursorProperty, new Cursor(cursor), BindingPriority.Template);
            thumb.SetValue(Layoutable.MarginProperty, margin, BindingPriority.Template);
            thumb.SetValue(Layoutable.VerticalAlignmentProperty, verticalAlignment, BindingPriority.Template);
            thumb.SetValue(Layoutable.HorizontalAlignmentProperty, horizontalAlignment, BindingPriority.Template);
            return thumb;
        }
    }
}
