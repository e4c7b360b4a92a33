using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using DiagramDesigner.Functionality;
using Path = Avalonia.Controls.Shapes.Path;

namespace DiagramDesigner
{
    public partial class DiagramView : UserControl
    {
        private Canvas BuildConnectionCanvas()
        {
            var canvas = new Canvas();
            var nameScope = new NameScope();
            NameScope.SetNameScope(canvas, nameScope);

            canvas.Bind(StyledElement.DataContextProperty,
                new Binding("TemplatedParent") { RelativeSource = new RelativeSource(RelativeSourceMode.Self) });
            canvas.ContextMenu = (ContextMenu)this.FindResource("ConnectionContextMenu");

            var connectionPath = new Path();
            canvas.Children.Add(connectionPath);
            connectionPath.Name = "PART_ConnectionPath";
            nameScope.Register("PART_ConnectionPath", connectionPath);
            connectionPath.StrokeThickness = 2;
            connectionPath.Bind(Shape.StrokeProperty, new Binding(nameof(Connection.StrokeBrush)));
            connectionPath.Bind(Shape.StrokeDashArrayProperty, new Binding("StrokeDashArray"));
            connectionPath.StrokeLineCap = PenLineCap.Round;
            connectionPath.StrokeJoin = PenLineJoin.Round;
            connectionPath.Bind(Path.DataProperty, new Binding(nameof(Connection.PathGeometry)));
            // a path draws its geometry from its own top left: it stands where the geometry begins
            connectionPath.Bind(Canvas.LeftProperty, new Binding("PathGeometry.Bounds.X"));
            connectionPath.Bind(Canvas.TopProperty, new Binding("PathGeometry.Bounds.Y"));

            var hitTestPath = new Path();
            canvas.Children.Add(hitTestPath);
            hitTestPath.Name = "PART_ConnectionPath1";
            nameScope.Register("PART_ConnectionPath1", hitTestPath);
            hitTestPath.StrokeThickness = 20;
            hitTestPath.Stroke = new ImmutableSolidColorBrush(0x00FFFFFFu);
            hitTestPath.StrokeLineCap = PenLineCap.Round;
            hitTestPath.StrokeJoin = PenLineJoin.Round;
            hitTestPath.Bind(Shape.StrokeDashArrayProperty, new Binding("StrokeDashArray"));
            hitTestPath.Bind(Path.DataProperty, new Binding(nameof(Connection.PathGeometry)));
            // a path draws its geometry from its own top left: it stands where the geometry begins
            hitTestPath.Bind(Canvas.LeftProperty, new Binding("PathGeometry.Bounds.X"));
            hitTestPath.Bind(Canvas.TopProperty, new Binding("PathGeometry.Bounds.Y"));

            var arrowControl = new LayoutTransformControl();
            canvas.Children.Add(arrowControl);
            arrowControl.Classes.Add("ArrowGridStyle");
            arrowControl.Bind(Canvas.LeftProperty, new Binding("AnchorPositionSink.X"));
            arrowControl.Bind(Canvas.TopProperty, new Binding("AnchorPositionSink.Y"));

            var rotation = new RotateTransform();
            rotation.Bind(RotateTransform.AngleProperty, new Binding("DataContext.AnchorAngleSink") { Source = arrowControl });
            arrowControl.LayoutTransform = rotation;

            var sinkAnchorPath = new Path();
            arrowControl.Child = sinkAnchorPath;
            sinkAnchorPath.Name = "PART_SinkAnchorPath";
            nameScope.Register("PART_SinkAnchorPath", sinkAnchorPath);
            sinkAnchorPath.Bind(ConnectionArrowClasses.ClassesProperty, new Binding(nameof(Connection.SinkArrowSymbol)));

            return canvas;
        }
    }
}
