/*
 * Builds the diagram view in code: deferred resources, control templates and styles, then a scroll
 * viewer holding a DiagramZoom-scaled canvas sized from the view's bounds.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;
using DiagramDesigner.Controls;
using DiagramDesigner.Functionality;
using ToolboxDesigner.Core;
namespace DiagramDesigner;
public partial class DiagramView : UserControl
{
    /// <summary>
    /// Resources are registered first so the later FindResource calls resolve, and the name scope
    /// is attached and completed only after every name is registered.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = new NameScope();

        Name = "diagram";
        nameScope.Register("diagram", this);
        this.Bind(BackgroundProperty, new DynamicResourceExtension("WhiteBrush"));

        Resources.AddDeferred("SizeConverter", CreateSizeConverter);
        Resources.AddDeferred("MultiValueEqualityConverter", CreateMultiValueEqualityConverter);
        Resources.AddDeferred("ClickToOpenToVisibilityConverter", CreateClickToOpenToVisibilityConverter);
        Resources.AddDeferred("GuidToImageConverter", CreateGuidToImageConverter);
        Resources.AddDeferred("RelativeMarginToMarginConverter", CreateRelativeMarginToMarginConverter);
        Resources.AddDeferred("DesignerCanvasContextMenu", CreateCanvasContextMenu);
        Resources.AddDeferred("DesignerItemContextMenu", CreateDesignerItemContextMenu);
        Resources.AddDeferred("ConnectionContextMenu", CreateConnectionContextMenu);
        Resources.AddDeferred("ConnectorDecoratorTemplate", CreateConnectorDecoratorTemplate);
        Resources.AddDeferred("ResizeDecoratorTemplate", CreateResizeDecoratorTemplate);

        Styles.Add(new Style(x => x.OfType<ToolTip>().Class("ToolTipDescription"))
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ToolTip>((_, _) => BuildToolTipTemplate()))
            }
        });

        Styles.Add(new Style(x => x.OfType<Grid>().Class("DescriptionGrid"))
        {
            Setters =
            {
                new Setter(ToolTip.TipProperty, new FuncTemplate<Control>(BuildDescriptionToolTip))
            }
        });

        Styles.Add(new Style(x => x.OfType<DragThumb>())
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<DragThumb>((_, _) => BuildTransparentRectangle()))
            }
        });

        // the block's resize edges and corners are grabbed the same way
        Styles.Add(new Style(x => x.OfType<ResizeThumb>())
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<ResizeThumb>((_, _) => BuildTransparentRectangle()))
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>())
        {
            Setters =
            {
                new Setter(WidthProperty, 24d),
                new Setter(HeightProperty, 24d),
                new Setter(MarginProperty, new Thickness(4)),
                new Setter(ZIndexProperty, 1),
                new Setter(ClipToBoundsProperty, false),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Connector>((_, scope) => BuildConnectorTemplate(scope)))
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>().PropertyEquals(Connector.IsConnectedProperty, true).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(IsVisibleProperty, true)
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>().PropertyEquals(Connector.OrientationProperty, ConnectorOrientation.Right).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(Canvas.TopProperty, 14d),
                new Setter(Canvas.LeftProperty, 19d)
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>().PropertyEquals(Connector.OrientationProperty, ConnectorOrientation.Top).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(Canvas.TopProperty, -16d),
                new Setter(Canvas.LeftProperty, 10d)
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>().PropertyEquals(Connector.OrientationProperty, ConnectorOrientation.Bottom).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(Canvas.TopProperty, 19d),
                new Setter(Canvas.LeftProperty, 19d)
            }
        });

        Styles.Add(new Style(x => x.OfType<Connector>().PropertyEquals(Connector.OrientationProperty, ConnectorOrientation.Left).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(Canvas.TopProperty, 5d),
                new Setter(Canvas.LeftProperty, -5d)
            }
        });

        Styles.Add(new Style(x => x.OfType<LayoutTransformControl>().Class("ArrowGridStyle"))
        {
            Setters =
            {
                new Setter(WidthProperty, 10d),
                new Setter(HeightProperty, 10d),
                new Setter(RenderTransformProperty, new TranslateTransform(-5, -5))
            }
        });

        Styles.Add(new Style(x => x.OfType<Avalonia.Controls.Shapes.Path>().Class("ArrowSymbol"))
        {
            Setters =
            {
                new Setter(Shape.FillProperty, new Binding(nameof(Connection.StrokeBrush))),
                new Setter(Shape.StretchProperty, Stretch.Fill),
                new Setter(Avalonia.Controls.Shapes.Path.DataProperty, Geometry.Parse("M0,0 8,4 0,8 Z"))
            }
        });

        Styles.Add(new Style(x => x.OfType<Avalonia.Controls.Shapes.Path>().Class("DiamondSymbol"))
        {
            Setters =
            {
                new Setter(Shape.FillProperty, new Binding(nameof(Connection.StrokeBrush))),
                new Setter(Shape.StretchProperty, Stretch.Fill),
                new Setter(Avalonia.Controls.Shapes.Path.DataProperty, Geometry.Parse("M-5,0 0,-5 5,0 0,5 Z"))
            }
        });

        Styles.Add(new Style(x => x.OfType<Connection>())
        {
            Setters =
            {
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<Connection>((_, _) => BuildConnectionCanvas()))
            }
        });

        Styles.Add(new Style(x => x.OfType<DescriptionItem>())
        {
            Setters =
            {
                new Setter(MinWidthProperty, 10d),
                new Setter(MinHeightProperty, 10d),
                new Setter(UseLayoutRoundingProperty, true),
                new Setter(PaddingProperty, new Thickness(4)),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<DescriptionItem>((_, _) => BuildDescriptionTemplate()))
            }
        });

        Styles.Add(new Style(x => x.OfType<DesignerItem>())
        {
            Setters =
            {
                new Setter(MinWidthProperty, 10d),
                new Setter(MinHeightProperty, 10d),
                new Setter(UseLayoutRoundingProperty, true),
                new Setter(PaddingProperty, new Thickness(4)),
                new Setter(TemplatedControl.TemplateProperty, new FuncControlTemplate<DesignerItem>((_, scope) => BuildDesignerItemTemplate(scope)))
            }
        });

        Styles.Add(new Style(x => x.OfType<DesignerItem>().Class(":pointerover").Descendant().OfType<Grid>().Name("Connector"))
        {
            Setters =
            {
                new Setter(IsVisibleProperty, true)
            }
        });

        Styles.Add(new Style(x => x.OfType<DesignerItem>().PropertyEquals(DesignerItem.IsDragConnectionOverProperty, true).Descendant().OfType<Grid>().Name("Connector"))
        {
            Setters =
            {
                new Setter(IsVisibleProperty, true)
            }
        });

        Styles.Add(new Style(x => x.OfType<DesignerItem>().Class(":pointerover").Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(IsVisibleProperty, true)
            }
        });

        Styles.Add(new Style(x => x.OfType<DesignerItem>().PropertyEquals(DesignerItem.IsDragConnectionOverProperty, true).Descendant().OfType<TextBlock>().Name("ConnectorCaption"))
        {
            Setters =
            {
                new Setter(IsVisibleProperty, true)
            }
        });

        var diagramScroll = new ScrollViewer
        {
            Name = "diagramScroll",
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto
        };
        Content = diagramScroll;
        nameScope.Register("diagramScroll", diagramScroll);
        diagramScroll.PointerWheelChanged += ScrollViewer_PointerWheelChanged;
        diagramScroll.Bind(BackgroundProperty, new DynamicResourceExtension("WhiteBrush"));
        diagramScroll.PointerMoved += ScrollViewer_PointerMoved;

        var layoutTransform = new LayoutTransformControl();
        diagramScroll.Content = layoutTransform;

        var zoomTransform = new ScaleTransform();
        zoomTransform.Bind(ScaleTransform.ScaleXProperty, new Binding("DiagramZoom"), layoutTransform);
        zoomTransform.Bind(ScaleTransform.ScaleYProperty, new Binding("DiagramZoom"), layoutTransform);
        layoutTransform.LayoutTransform = zoomTransform;

        var grid = new Grid();
        layoutTransform.Child = grid;

        var designerCanvas = new DesignerCanvas { Name = "DesignerCanvas" };
        grid.Children.Add(designerCanvas);
        nameScope.Register("DesignerCanvas", designerCanvas);
        DragDrop.SetAllowDrop(designerCanvas, true);

        var sizeConverter = this.FindResource("SizeConverter") as IValueConverter;
        designerCanvas.Bind(MinHeightProperty, new Binding("Bounds.Height")
        {
            Source = this,
            Converter = sizeConverter,
            ConverterParameter = "-34"
        });
        designerCanvas.Bind(MinWidthProperty, new Binding("Bounds.Width")
        {
            Source = this,
            Converter = sizeConverter,
            ConverterParameter = "-34"
        });
        designerCanvas.Bind(Panel.BackgroundProperty, new DynamicResourceExtension("WhiteBrush"));
        designerCanvas.ContextMenu = this.FindResource("DesignerCanvasContextMenu") as ContextMenu;

        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }
}
