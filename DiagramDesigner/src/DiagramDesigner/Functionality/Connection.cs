/*
 * Draws a routed line between two Connector objects and keeps it current: setting Source or Sink
 * registers the connection in that connector's Connections list and listens to its
 * PropertyChanged, and each "Position" change rebuilds the path through UpdatePathGeometry.
 * Setting PathGeometry derives the end anchors, their angles and the label point, each raised
 * through PropertyChanged for bindings. Selection and the out-highlight choose the stroke brush
 * and dash pattern, and pointer presses drive the DesignerCanvas selection service. On Unloaded
 * the endpoints are cached and the adorner removed, and Loaded restores the endpoints and redraws.
 */
using Avalonia.Media;
using Avalonia.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia.Interactivity;
using System.ComponentModel;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Avalonia.Collections;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Represent the connection between two UIElements anchored on the respective 
    /// Connector's. 
    /// </summary>
    public class Connection : ContentControl, ISelectable, IDisposable,
        INotifyPropertyChanged
    {
        
        private Adorner connectionAdorner;
        /// <summary>
        /// Resolved lazily from GetParent on first use, and null when the parent isn't a
        /// DesignerCanvas.
        /// </summary>
        private DesignerCanvas _designer;
        private Brush strokeBrush;
        /// <summary>
        /// Set together with ZIndex when the path is built, to one below the relevant item's
        /// ZIndex.
        /// </summary>
        public int ToZIndex;
        public bool SourceSinkView = false;

        /// <summary>
        /// Endpoints cached across Unloaded and Loaded so the connection can re-register with them.
        /// </summary>
        Connector unloadedSource;
        Connector unloadedSink;

        /// <summary>
        /// Stroke used while selected; the brushes below are picked by CheckBrush and
        /// CheckBrushHighlightOut according to whether the source connector is named "Error".
        /// </summary>
        Brush selectedConnectorBrush = new SolidColorBrush(Color.FromArgb(255, 67, 67, 205), 1);
        Brush errorConnectorBrush = new SolidColorBrush(Color.FromArgb(255, 255, 166, 166), 1);
        Brush normalConnectorBrush = new SolidColorBrush(Color.FromArgb(255, 136, 136, 136), 1);
        Brush errorHighlightOutConnectorBrush = new SolidColorBrush(Color.FromArgb(255, 248, 111, 158), 1);
        Brush normalHighlightOutConnectorBrush = new SolidColorBrush(Color.FromArgb(255, 8, 111, 158), 1);


        public ArrowSymbol sinkArrowSymbol = ArrowSymbol.Arrow;

        public Guid ID { get; set; }

        public Connection(Connector source, Connector sink)
        {
            ID = Guid.NewGuid();
            this.Focusable = false;



            // Assigning through the setters registers this connection with both connectors; the
            // redraw from the Source assignment does nothing because Sink is still null, so the
            // path is first built by the Sink assignment.
            this.unloadedSource = Source = source;
            this.unloadedSink = Sink = sink;
            // Must follow the Source assignment, since CheckBrush reads Source.Name.
            strokeBrush = CheckBrush();

            Unloaded += Connection_Unloaded;
            Loaded += Connection_Loaded;

            DoubleTapped += Connection_DoubleTapped;
        }

       

        private Connector source, sink;

        /// <summary>
        /// A double-tap hands off to the canvas's SplitConnection; any exception is swallowed, and
        /// the event is marked handled only when a canvas was found.
        /// </summary>
        private void Connection_DoubleTapped(object? sender, TappedEventArgs e)
        {
            try
            {
                if (_designer == null)
                    _designer = this.GetParent() as DesignerCanvas;

                if (_designer != null)
                {
                    _designer.SplitConnection();
                    e.Handled = true;
                }
            } catch { }



        }

        private void Connection_Loaded(object? sender, RoutedEventArgs e)
        {



            // If the cached connectors are the current ones these setters change nothing, so the
            // explicit UpdatePathGeometry call is what redraws after reloading.
            Source = unloadedSource;
            Sink = unloadedSink;
            UpdatePathGeometry();

        }

        public Connector Source
        {
            get
            {
                return source;
            }

            // On a real change, unsubscribes from and unregisters with the old connector before
            // wiring the new one, so the connection stays listed only by the connectors it
            // currently references; null detaches without attaching anything.
            set
            {
                if (source != value)
                {
                    if (source != null)
                    {
                        source.PropertyChanged -= OnConnectorPositionChanged;
                        source.Connections.Remove(this);
                    }
                    source = value;
                    if (source != null)
                    {
                        source.Connections.Add(this);
                        source.PropertyChanged += OnConnectorPositionChanged;
                    }
                    UpdatePathGeometry();
                }
            }
        }

        public Connector Sink
        {
            get
            {
                return sink;
            }

            // Mirrors the Source setter for the sink end.
            set
            {
                if (sink != value)
                {
                    if (sink != null)
                    {
                        sink.PropertyChanged -= OnConnectorPositionChanged;
                        sink.Connections.Remove(this);
                    }
                    sink = value;
                    if (sink != null)
                    {
                        sink.Connections.Add(this);
                        sink.PropertyChanged += OnConnectorPositionChanged;
                    }
                    UpdatePathGeometry();
                }
            }
        }

        /// <summary>
        /// Derived in UpdateAnchorPosition; the anchor properties and LabelPosition notify only
        /// when the value actually changes.
        /// </summary>
        private Point anchorPositionSource;
        public Point AnchorPositionSource
        {
            get
            {
                return anchorPositionSource;
            }

            set
            {
                if (anchorPositionSource != value)
                {
                    anchorPositionSource = value;
                    OnPropertyChanged("AnchorPositionSource");
                }
            }
        }

        private double anchorAngleSource;
        public double AnchorAngleSource
        {
            get
            {
                return anchorAngleSource;
            }

            set
            {
                if (anchorAngleSource != value)
                {
                    anchorAngleSource = value;
                    OnPropertyChanged("AnchorAngleSource");
                }
            }
        }

        private Point anchorPositionSink;
        public Point AnchorPositionSink
        {
            get
            {
                return anchorPositionSink;
            }

            set
            {
                if (anchorPositionSink != value)
                {
                    anchorPositionSink = value;
                    OnPropertyChanged("AnchorPositionSink");
                }
            }
        }

        private double anchorAngleSink;
        public double AnchorAngleSink
        {
            get
            {
                return anchorAngleSink;
            }

            set
            {
                if (anchorAngleSink != value)
                {
                    anchorAngleSink = value;
                    OnPropertyChanged("AnchorAngleSink");
                }
            }
        }

        private ArrowSymbol sourceArrowSymbol;
        public ArrowSymbol SourceArrowSymbol
        {
            get
            {
                return sourceArrowSymbol;
            }
            set
            {
                if (sourceArrowSymbol != value)
                {
                    sourceArrowSymbol = value;
                    OnPropertyChanged("SourceArrowSymbol");
                }
            }
        }

        public ArrowSymbol SinkArrowSymbol
        {
            get
            {
                return sinkArrowSymbol;
            }
            set
            {
                if (sinkArrowSymbol != value)
                {
                    sinkArrowSymbol = value;
                    OnPropertyChanged("SinkArrowSymbol");
                }
            }
        }


        private Point labelPosition;
        public Point LabelPosition
        {
            get
            {
                return labelPosition;
            }
            set
            {
                if (labelPosition != value)
                {
                    labelPosition = value;
                    OnPropertyChanged("LabelPosition");
                }
            }
        }

        private PathGeometry pathGeometry;
        public PathGeometry PathGeometry
        {
            get
            {
                return pathGeometry;
            }

            // Anchors and label are recomputed before "PathGeometry" is raised, so their own
            // notifications come first.
            set
            {
                if (pathGeometry != value)
                {
                    pathGeometry = value;
                    UpdateAnchorPosition();
                    OnPropertyChanged("PathGeometry");
                }
            }
        }

        /// <summary>
        /// Null means no dash pattern; IsHighlightAsOut switches it between null and a 1, 2
        /// pattern.
        /// </summary>
        private AvaloniaList<double> strokeDashArray = null;
        public AvaloniaList<double> StrokeDashArray
        {
            get { return strokeDashArray; }
            set
            {
                if (strokeDashArray != value)
                {
                    strokeDashArray = value;
                    OnPropertyChanged("StrokeDashArray");
                }
            }
        }
        public Brush StrokeBrush
        {
            get
            {
                return strokeBrush;
            }
            set { if (strokeBrush != value) { strokeBrush = value; OnPropertyChanged("StrokeBrush"); } }
        }

        private bool isSelected;
        /// <summary>
        /// Selecting shows the adorner, uses the selected brush and clears SourceSinkView;
        /// deselecting hides the adorner and goes back to the normal or error brush from
        /// CheckBrush.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");

                    if (isSelected)
                    {
                        ShowAdorner();
                        StrokeBrush = selectedConnectorBrush;
                        SourceSinkView = false;
                    }
                    else
                    {
                        HideAdorner();
                        StrokeBrush = CheckBrush();
                    }
                }
            }
        }

        private Boolean isHighlightAsOut;
        public Boolean IsHighlightAsOut
        {
            get { return isHighlightAsOut; }
            // While highlighted, the line uses the highlight brush for its source kind and a
            // dashed pattern of 1 and 2; clearing the flag restores the plain brush and removes
            // the dashes.
            set
            {
                if (isHighlightAsOut != value)
                {
                    isHighlightAsOut = value;
                    OnPropertyChanged("IsHighlightAsOut");

                    if (isHighlightAsOut)
                    {
                        StrokeBrush = CheckBrushHighlightOut();
                        AvaloniaList<double> dashArray = new AvaloniaList<double>();
                        dashArray.Add(1);
                        dashArray.Add(2);
                        StrokeDashArray = dashArray;

                    }
                    else
                    {
                        StrokeBrush = CheckBrush();
                        StrokeDashArray = null;
                    }
                }
            }
        }

        /// <summary>
        /// A source connector named "Error" gets the error brush; a missing source or any other
        /// name gets the normal one.
        /// </summary>
        Brush CheckBrush()
        {
            if (Source != null && Source.Name == "Error")
                return errorConnectorBrush;
            else return normalConnectorBrush;
        }

        Brush CheckBrushHighlightOut()
        {
            if (Source != null && Source.Name == "Error")
                return errorHighlightOutConnectorBrush;
            else return normalHighlightOutConnectorBrush;
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copied to a local so a handler removed between the null check and the call can't
            // cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Clears both ends through the setters, which unsubscribe from each connector and remove
        /// this connection from its Connections list.
        /// </summary>
        public void Dispose()
        {
            this.Sink = null;
            this.Source = null;
        }

        internal void Update()
        {
            UpdatePathGeometry();
        }

        #region Private Helpers

        /// <summary>
        /// Caches the endpoints for Connection_Loaded; the adorner reference is cleared only when
        /// an adorner layer was found to remove it from.
        /// </summary>
        void Connection_Unloaded(object? sender, RoutedEventArgs e)
        {
            unloadedSink = Sink;
            unloadedSource = Source;

            if (connectionAdorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer != null)
                {
                    layer.Children.Remove(connectionAdorner);
                    connectionAdorner= null;
                }
            }
        }

        /// <summary>
        /// Only "Position" changes of a connector cause a redraw; other property changes are
        /// ignored.
        /// </summary>
        private void OnConnectorPositionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Position"))
            {
                UpdatePathGeometry();
            }
        }

        /// <summary>
        /// Builds the polyline between the two connector positions and stores it in PathGeometry,
        /// which in turn updates the anchors. Nothing changes when an endpoint is missing, either
        /// position is empty, the route has no points, or any step throws, since all exceptions are
        /// swallowed.
        /// </summary>
        private void UpdatePathGeometry()
        {

            try
            {
                if (Source != null && Sink != null)
                {
                    List<Point> pathFinderPoints = new List<Point>();
                    PathGeometry geometry = new PathGeometry();
                    ConnectorInfo sourceInfo = Source.GetInfo();
                    ConnectorInfo sinkInfo = Sink.GetInfo();

                    if (sourceInfo.Position.IsEmpty())
                        return;
                    if (sinkInfo.Position.IsEmpty())
                        return;

                    bool wasDesignerModified = false;
                    bool isGlued = false;

                    // Auto-glue: with the setting on and the ends less than 20 apart on both axes,
                    // the line is a straight two-point segment without an arrow, placed one below
                    // the sink item's ZIndex. E.g. source (100,100) and sink (110,95) differ by 10
                    // and 5 and are glued, while (100,100) and (130,100) differ by 30 in X and are
                    // routed.
                    if (Infrastructure.Settings.Instance.SettingAutoGlueBlocks)
                        if (Math.Abs(sinkInfo.Position.Y - sourceInfo.Position.Y) < 20)
                            if (Math.Abs(sinkInfo.Position.X - sourceInfo.Position.X) < 20)
                            {
                                SinkArrowSymbol = ArrowSymbol.None;
                                pathFinderPoints.Add(sourceInfo.Position);
                                pathFinderPoints.Add(sinkInfo.Position);
                                var z = this.Sink.ParentDesignerItem.ZIndex;
                                ZIndex = z - 1;
                                ToZIndex = z - 1;
                                isGlued = true;
                            }


                    if (!isGlued)
                    {
                        // With a point-connector item at either end, the line goes one below the
                        // lower of the two items; e.g. ZIndex values 5 and 3 give 2.
                        if (Source.ParentDesignerItem.IsPointConnector || Sink.ParentDesignerItem.IsPointConnector)
                        {
                            SinkArrowSymbol = ArrowSymbol.Arrow;

                            // wasDesignerModified, set by PathFinder, enables the snapping step
                            // below.
                            pathFinderPoints = PathFinder.GetConnectionLine(sourceInfo, sinkInfo, true, out wasDesignerModified);

                            var a = this.Source.ParentDesignerItem.ZIndex;
                            var b = this.Sink.ParentDesignerItem.ZIndex;
                            var z = Math.Min(a, b);
                            ZIndex = z - 1;
                            ToZIndex = z - 1;



                        }
                        else
                        {

                            SinkArrowSymbol = ArrowSymbol.Arrow;
                            pathFinderPoints = PathFinder.GetConnectionLine(sourceInfo, sinkInfo, true, out wasDesignerModified);
                        }
                    }

                    if (pathFinderPoints.Count > 0)
                    {
                        if (wasDesignerModified)
                        {
                            try
                            {
                                double stepLeft = 0;
                                double stepTop = 0;
                                // Only four-point routes are adjusted: when points 1 and 2 are
                                // within 4 on an axis, points 2 and 3 are moved onto point 1's
                                // coordinate and the sink's item is moved by the same step. E.g.
                                // point 1 (200,50) and point 2 (203,120) give stepLeft -3, points
                                // 2 and 3 get X 200, and AddToLeft(-3) is called on the sink's
                                // item.
                                if (pathFinderPoints.Count == 4)
                                {
                                    var refPoint = pathFinderPoints[1];
                                    var goodPoint = pathFinderPoints[2];

                                    if (Math.Abs(refPoint.X - goodPoint.X) <= 4)
                                    {
                                        stepLeft = (refPoint.X - goodPoint.X);
                                        // Each point is copied through MyPoint, edited and written
                                        // back to the list.
                                        MyPoint o = (MyPoint)pathFinderPoints[2];
                                        o.X = refPoint.X;
                                        pathFinderPoints[2] = o;
                                        o = (MyPoint)pathFinderPoints[3];
                                        o.X = refPoint.X;
                                        pathFinderPoints[3] = o;
                                    }
                                    if (Math.Abs(refPoint.Y - goodPoint.Y) <= 4)
                                    {
                                        stepTop = (refPoint.Y - goodPoint.Y);
                                        MyPoint o = (MyPoint)pathFinderPoints[2];
                                        o.Y = refPoint.Y;
                                        pathFinderPoints[2] = o;
                                        o = (MyPoint)pathFinderPoints[3];
                                        o.Y = refPoint.Y;
                                        pathFinderPoints[3] = o;
                                    }
                                }
                                if (stepLeft != 0)
                                    Sink.ParentDesignerItem.AddToLeft(stepLeft);
                                if (stepTop != 0)
                                    Sink.ParentDesignerItem.AddToTop(stepTop);
                            }
                            catch { }
                        }
                        // Taken before the first point is removed, so the extent covers every
                        // point of the route.
                        var bottomRight = pathFinderPoints.GetBottomRight();
                        var figure = new PathFigure
                        {
                            StartPoint = pathFinderPoints[0],
                            IsClosed = false,
                        };
                        // The first point becomes the figure's StartPoint, so it is removed and
                        // the remaining points form the polyline segment.
                        pathFinderPoints.Remove(pathFinderPoints[0]);
                        figure.Segments.Add(new PolyLineSegment(pathFinderPoints));

                        geometry.Figures.Add(figure);


                        PathGeometry = geometry;
                        // The control is sized to the route's extent plus 10; e.g. a bottom-right
                        // of (300,180) gives 310 by 190.
                        this.Width = bottomRight.X + 10;
                        this.Height = bottomRight.Y + 10;
                    }



                }
            } catch { }
        }

        /// <summary>
        /// Samples the path at its start, end and midpoint. The source angle points back against
        /// the starting tangent and the sink angle along the ending one, both in degrees, and each
        /// anchor sits 5 tangent lengths beyond its end. E.g. a line from (0,0) to (0,100) with
        /// tangent (0,1) gives source angle -90 at (0,-5), sink angle 90 at (0,105), and the label
        /// at (0,50).
        /// </summary>
        private void UpdateAnchorPosition()
        {
            PathGeometry.TryGetPointAndTangentAtDistance(0, out Point pt1, out Point tgt1);
            PathGeometry.TryGetPointAndTangentAtDistance(PathGeometry.ContourLength, out Point pt2, out Point tgt2);

            PathGeometry.TryGetPointAndTangentAtDistance(PathGeometry.ContourLength / 2, out Point ptCenter, out Point tgtCenter);

            AnchorAngleSource = Math.Atan2(-tgt1.Y, -tgt1.X) * (180 / Math.PI);
            AnchorAngleSink = Math.Atan2(tgt2.Y, tgt2.X) * (180 / Math.PI);

            AnchorPositionSource = new Point(pt1.X - tgt1.X * 5, pt1.Y - tgt1.Y * 5);
            AnchorPositionSink = new Point(pt2.X + tgt2.X * 5, pt2.Y + tgt2.Y * 5);

            LabelPosition = ptCenter;
        }

        /// <summary>
        /// Only looks up the DesignerCanvas when neither an adorner nor a canvas is known yet;
        /// exceptions are swallowed.
        /// </summary>
        private void ShowAdorner()
        {
          


            try
            {
                if (connectionAdorner == null && _designer == null)
                    _designer = this.GetParent() as DesignerCanvas;
            }
            catch { }

        }

        /// <summary>
        /// Leaves the adorner in place and only makes it invisible.
        /// </summary>
        internal void HideAdorner()
        {
            if (connectionAdorner != null)
                connectionAdorner.IsVisible = false;
        }

        #endregion // Private Helpers

        #region Overrides

        /// <summary>
        /// Shift or Control toggles this connection in the canvas selection; a plain press on an
        /// unselected connection sets SelectedBlocking, selects it through SelectItem and brings it
        /// to front, while a plain press on a selected one leaves the selection as it is. Any
        /// exception is swallowed.
        /// </summary>
        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            try
            {
                base.OnPointerPressed(e);

                if (_designer == null)
                    _designer = this.GetParent() as DesignerCanvas;

                if (e.KeyModifiers.HasFlag(KeyModifiers.Shift) || e.KeyModifiers.HasFlag(KeyModifiers.Control))
                {
                    if (this.IsSelected)
                    {
                        _designer.SelectionService.RemoveFromSelection(this);
                    }
                    else
                    {
                        _designer.SelectionService.AddToSelection(this);
                    }
                }
                else
                {
                    if (!this.IsSelected)
                    {
                        _designer.SelectionService.SelectedBlocking = true;
                        _designer.SelectionService.SelectItem(this);
                        _designer.BringToFront(this);
                    }
                }
            }catch { }
        }

        #endregion // Overrides
    }
}
