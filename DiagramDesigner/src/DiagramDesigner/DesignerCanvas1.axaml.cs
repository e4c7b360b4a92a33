/*
 * Builds, in code, the control trees that the diagram view uses as templates: a rounded tooltip
 * frame, a tooltip that shows an item's description, an invisible rectangle, and the connector
 * template. All the builders are static and return new controls on each call. The connector
 * template registers its two named parts in a name scope that the caller passes in. Its point and
 * caption take their colour from the nearest Connector above them in the visual tree.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using DiagramDesigner.Functionality;

namespace DiagramDesigner;

public partial class DiagramView : UserControl
{
    /// <summary>
    /// The text block gets its text only through the TemplateBinding to Content, so this tree shows
    /// text only when it is applied as the template of a content control such as a tooltip.
    /// </summary>
    private static Control BuildToolTipTemplate()
    {
        var border = new Border
        {
            BorderBrush = new ImmutableSolidColorBrush(0xFFD3D3D3),
            Background = new ImmutableSolidColorBrush(0xFFFFFFA8),
            BorderThickness = new Thickness(1, 1, 1, 1),
            CornerRadius = new CornerRadius(6, 6, 6, 6)
        };

        var textBlock = new TextBlock();
        border.Child = textBlock;
        textBlock.Bind(TextBlock.TextProperty, new TemplateBinding(ContentControl.ContentProperty));
        textBlock.Background = new ImmutableSolidColorBrush(0x00FFFFFF);
        // Wrapping together with MinWidth 50 and MaxWidth 300 keeps a short tip at least 50 wide
        // and breaks long text into lines at 300 instead of widening the tip.
        textBlock.TextWrapping = TextWrapping.Wrap;
        textBlock.Margin = new Thickness(5, 5, 5, 5);
        textBlock.Foreground = new ImmutableSolidColorBrush(0xFF000000);
        textBlock.MinWidth = 50;
        textBlock.MaxWidth = 300;

        return border;
    }

    private static Control BuildDescriptionToolTip()
    {
        var toolTip = new ToolTip();
        toolTip.Classes.Add("ToolTipDescription");
        // The binding has no source, so it reads the Description property from the tooltip's
        // DataContext by name.
        toolTip.Bind(ContentControl.ContentProperty, new Binding(DesignerItem.DescriptionProperty.Name));
        return toolTip;
    }

    private static Control BuildTransparentRectangle()
    {
        return new Rectangle
        {
            Fill = new ImmutableSolidColorBrush(0x00FFFFFF)
        };
    }

    /// <summary>
    /// The two named parts are registered in the caller's scope so that they can be found there
    /// under the names "Connector" and "ConnectorCaption".
    /// </summary>
    private static Control BuildConnectorTemplate(INameScope nameScope)
    {
        var root = new Grid();

        var connectorGrid = new Grid();
        root.Children.Add(connectorGrid);
        connectorGrid.Name = "Connector";
        nameScope.Register("Connector", connectorGrid);
        // The point starts hidden and stays so until something outside this template shows it; the
        // caption below starts hidden in the same way. Both are set at template priority so the
        // view's styles (pointer over the block, a connection dragged over it) can show them.
        connectorGrid.SetValue(IsVisibleProperty, false, BindingPriority.Template);
        connectorGrid.Width = 8;
        connectorGrid.Height = 8;
        Canvas.SetTop(connectorGrid, 0);
        Canvas.SetLeft(connectorGrid, 0);
        connectorGrid.Cursor = new Cursor(StandardCursorType.Cross);

        var hitArea = new Rectangle();
        connectorGrid.Children.Add(hitArea);
        hitArea.Fill = new ImmutableSolidColorBrush(0x00FFFFFF);
        // The hit rectangle has a non-null fill so that it takes pointer input, and its margin
        // comes from the connector's TransparentMargin, which sets its extent relative to the 8 by
        // 8 point.
        hitArea.Bind(Layoutable.MarginProperty, new TemplateBinding(Connector.TransparentMarginProperty));

        var connectorPoint = new Rectangle();
        connectorGrid.Children.Add(connectorPoint);
        connectorPoint.StrokeThickness = 1;
        connectorPoint.Stroke = new ImmutableSolidColorBrush(0xAA000080);
        var pointFill = new SolidColorBrush();
        // The brush is not in the visual tree, so connectorPoint is passed as the anchor from
        // which the ancestor search for the Connector starts.
        pointFill.Bind(SolidColorBrush.ColorProperty, CreateConnectorColorBinding(), connectorPoint);
        connectorPoint.Fill = pointFill;

        var captionCanvas = new Canvas();
        root.Children.Add(captionCanvas);

        var connectorCaption = new TextBlock();
        captionCanvas.Children.Add(connectorCaption);
        connectorCaption.Name = "ConnectorCaption";
        nameScope.Register("ConnectorCaption", connectorCaption);
        connectorCaption.Bind(TextBlock.TextProperty, new TemplateBinding(Connector.CaptionProperty));
        connectorCaption.SetValue(IsVisibleProperty, false, BindingPriority.Template);
        connectorCaption.VerticalAlignment = VerticalAlignment.Bottom;
        connectorCaption.HorizontalAlignment = HorizontalAlignment.Left;

        var captionForeground = new SolidColorBrush();
        var captionColorBinding = CreateConnectorColorBinding();
        // When Color is null or no Connector ancestor is found, the caption falls back to black;
        // the point's fill has no such fallback.
        captionColorBinding.TargetNullValue = "Black";
        captionColorBinding.FallbackValue = "Black";
        captionForeground.Bind(SolidColorBrush.ColorProperty, captionColorBinding, connectorCaption);
        connectorCaption.Foreground = captionForeground;

        return root;
    }

    /// <summary>
    /// A new Binding is returned on each call, so the caption can set its own null and fallback
    /// values without changing the point's binding; OneWay means brush changes are never written
    /// back to the connector.
    /// </summary>
    private static Binding CreateConnectorColorBinding()
    {
        return new Binding(Connector.ColorProperty.Name)
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
            {
                AncestorType = typeof(Connector),
                Tree = TreeType.Visual
            },
            Mode = BindingMode.OneWay
        };
    }
}
