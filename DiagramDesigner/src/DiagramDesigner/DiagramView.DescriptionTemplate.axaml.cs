/*
 * Builds, in code, a control tree that shows a templated control's Description text inside a
 * rounded, bordered box, and returns the root Grid. The Grid takes its DataContext from its own
 * TemplatedParent. The TextBlock binds directly to that parent's Description property, and it
 * wraps the text within a fixed width range.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using DiagramDesigner.Controls;
using Avalonia.Media;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
        private static Control BuildDescriptionTemplate()
        {
            var grid = new Grid();
            // With RelativeSource Self, the binding path resolves against the Grid itself, so the
            // templated control becomes the DataContext for descendants.
            grid.Bind(StyledElement.DataContextProperty, new Binding(nameof(StyledElement.TemplatedParent))
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });

            var border = new Avalonia.Controls.Border
            {
                BorderBrush = new ImmutableSolidColorBrush(0xFFD3D3D3),
                Background = new ImmutableSolidColorBrush(0xFFFFFFA8),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(6)
            };
            grid.Children.Add(border);

            var text = new TextBlock
            {
                Background = new ImmutableSolidColorBrush(0x00FFFFFF),
                TextWrapping = TextWrapping.Wrap,
                Margin = new Thickness(5),
                Foreground = new ImmutableSolidColorBrush(0xFF000000),
                MinWidth = 50,
                MaxWidth = 300
            };
            // The binding path walks from the TextBlock's own TemplatedParent, so it does not
            // depend on the inherited DataContext.
            text.Bind(TextBlock.TextProperty, new Binding("TemplatedParent.Description")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self)
            });
            border.Child = text;

            return grid;
        }
    }
}
