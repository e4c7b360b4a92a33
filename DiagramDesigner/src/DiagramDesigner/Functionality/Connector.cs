using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.VisualTree;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// A connection point of a block. Its <see cref="Position"/> is its centre in the canvas, kept
    /// up to date so the connections that end on it can reroute; dragging from it draws a new
    /// connection to the connector where the pointer is released.
    /// </summary>
    public class Connector : TemplatedControl, INotifyPropertyChanged
    {
        public static readonly StyledProperty<ConnectorOrientation> OrientationProperty =
            AvaloniaProperty.Register<Connector, ConnectorOrientation>(nameof(Orientation), ConnectorOrientation.None);

        public static readonly StyledProperty<string> CaptionProperty =
            AvaloniaProperty.Register<Connector, string>(nameof(Caption), "");

        public static readonly StyledProperty<Color> ColorProperty =
            AvaloniaProperty.Register<Connector, Color>(nameof(Color), Colors.LightGray);

        public static readonly StyledProperty<bool> IsConnectedProperty =
            AvaloniaProperty.Register<Connector, bool>(nameof(IsConnected));

        public static readonly StyledProperty<Thickness> TransparentMarginProperty =
            AvaloniaProperty.Register<Connector, Thickness>(nameof(TransparentMargin), new Thickness(-4));

        private Point position;
        private Line dragLine;
        private DesignerCanvas dragCanvas;

        /// <summary>
        /// Only a change of <see cref="Position"/> is reported here (Avalonia's own property
        /// changes go through <see cref="AvaloniaObject.PropertyChanged"/>).
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public Connector()
        {
            Connections = new List<Connection>();
            LayoutUpdated += (_, _) => UpdatePosition();
        }

        public ConnectorOrientation Orientation
        {
            get => GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public string Caption
        {
            get => GetValue(CaptionProperty);
            set => SetValue(CaptionProperty, value);
        }

        public Color Color
        {
            get => GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public bool IsConnected
        {
            get => GetValue(IsConnectedProperty);
            set => SetValue(IsConnectedProperty, value);
        }

        public Thickness TransparentMargin
        {
            get => GetValue(TransparentMarginProperty);
            set => SetValue(TransparentMarginProperty, value);
        }

        /// <summary>
        /// The block the connector belongs to.
        /// </summary>
        public DesignerItem ParentDesignerItem { get; set; }

        /// <summary>
        /// The connections that start or end here (kept by <see cref="Connection"/>).
        /// </summary>
        public List<Connection> Connections { get; }

        public int MaxInConnections { get; set; }
        public int MaxOutConnections { get; set; }

        /// <summary>
        /// True when connections may end here.
        /// </summary>
        public bool IsInConnection => MaxInConnections > 0;

        /// <summary>
        /// True when connections may start here.
        /// </summary>
        public bool IsOutConnection => MaxOutConnections > 0;

        /// <summary>
        /// Centre of the connector in the coordinates of the canvas.
        /// </summary>
        public Point Position
        {
            get => position;
            set
            {
                if (position == value) return;
                position = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Position)));
            }
        }

        public bool ValidateAddInConnection() =>
            IsInConnection && Connections.Count(c => c.Sink == this) < MaxInConnections;

        public bool ValidateAddOutConnection() =>
            IsOutConnection && Connections.Count(c => c.Source == this) < MaxOutConnections;

        internal ConnectorInfo GetInfo()
        {
            var item = ParentDesignerItem;
            return new ConnectorInfo
            {
                DesignerItemLeft = item == null ? 0 : Canvas.GetLeft(item),
                DesignerItemTop = item == null ? 0 : Canvas.GetTop(item),
                DesignerItemSize = item == null ? new Size() : new Size(item.Bounds.Width, item.Bounds.Height),
                Position = Position,
                Orientation = Orientation,
            };
        }

        private DesignerCanvas GetCanvas() => this.GetVisualAncestors().OfType<DesignerCanvas>().FirstOrDefault();

        /// <summary>
        /// Recomputes the centre after each layout pass (the block moved or was resized).
        /// </summary>
        internal void UpdatePosition()
        {
            var canvas = GetCanvas();
            if (canvas == null) return;
            var center = this.TranslatePoint(new Point(Bounds.Width / 2, Bounds.Height / 2), canvas);
            if (center.HasValue) Position = center.Value;
            IsConnected = Connections.Count > 0;
        }

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed) return;
            if (!ValidateAddOutConnection()) return;
            dragCanvas = GetCanvas();
            if (dragCanvas == null) return;
            UpdatePosition();
            dragLine = new Line
            {
                StartPoint = Position,
                EndPoint = Position,
                Stroke = Brushes.Gray,
                StrokeThickness = 1,
                StrokeDashArray = new Avalonia.Collections.AvaloniaList<double> { 2, 2 },
                IsHitTestVisible = false,
            };
            dragCanvas.Children.Add(dragLine);
            e.Pointer.Capture(this);
            e.Handled = true;
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);
            if (dragLine == null) return;
            dragLine.EndPoint = e.GetPosition(dragCanvas);
            foreach (var item in dragCanvas.Children.OfType<DesignerItem>())
                item.IsDragConnectionOver = item != ParentDesignerItem && item.GetRect(0).Contains(dragLine.EndPoint);
            e.Handled = true;
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);
            if (dragLine == null) return;
            var canvas = dragCanvas;
            var end = e.GetPosition(canvas);
            canvas.Children.Remove(dragLine);
            dragLine = null;
            dragCanvas = null;
            e.Pointer.Capture(null);
            foreach (var item in canvas.Children.OfType<DesignerItem>())
                item.IsDragConnectionOver = false;
            var sink = canvas.GetConnectorAt(end, this);
            if (sink != null && sink != this && sink.ParentDesignerItem != ParentDesignerItem)
            {
                canvas.Children.Add(new Connection(this, sink));
                canvas.ParentModel?.PushToUndoList();
            }
            e.Handled = true;
        }

        protected override void OnPointerCaptureLost(PointerCaptureLostEventArgs e)
        {
            base.OnPointerCaptureLost(e);
            if (dragLine != null)
            {
                dragCanvas?.Children.Remove(dragLine);
                dragLine = null;
                dragCanvas = null;
            }
        }

        public override string ToString() => $"{ParentDesignerItem?.ID}:{Name}";
    }
}
