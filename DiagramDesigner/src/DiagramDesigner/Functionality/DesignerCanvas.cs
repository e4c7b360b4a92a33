using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Avalonia;
using Avalonia.VisualTree;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Threading;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// The drawing surface of one diagram: it holds the blocks (<see cref="DesignerItem"/>) and the
    /// lines between their connectors (<see cref="Connection"/>), takes blocks dropped from the
    /// toolbox, selects with a rubber band, and reads and writes the diagram XML (.process).
    /// </summary>
    public partial class DesignerCanvas : Canvas
    {
        /// <summary>
        /// A connection read from XML, made once both of its connectors exist.
        /// </summary>
        private sealed class PendingConnection
        {
            public Guid SourceId, SinkId;
            public string SourceName, SinkName;
            public ArrowSymbol SourceArrow = ArrowSymbol.None, SinkArrow = ArrowSymbol.Arrow;
            public int ZIndex;
            public bool IsVisible = true;
        }

        private readonly List<PendingConnection> pendingConnections = new();
        private readonly Dictionary<DesignerItem, ContentControl> connectorTemplates = new();
        private Point? rubberbandStart;
        private Rectangle rubberband;

        public DesignerCanvas()
        {
            SelectionService = new SelectionService(this);
            Focusable = true;
            DragDrop.SetAllowDrop(this, true);
            AddHandler(DragDrop.DragOverEvent, OnDragOver);
            AddHandler(DragDrop.DropEvent, OnDrop);
        }

        public SelectionService SelectionService { get; }

        /// <summary>
        /// The diagram the canvas shows (the view's data context).
        /// </summary>
        public DiagramViewModel ParentModel => DataContext as DiagramViewModel;

        /// <summary>
        /// Set while a diagram loads in the background: blocks then skip their first checks.
        /// </summary>
        public bool IsFastLoad { get; set; }

        /// <summary>
        /// Size the canvas should keep after the view scrolled beyond its blocks.
        /// </summary>
        public MySize NeedSizeAfterScroll { get; set; }

        public DesignerItem SelectedItem => SelectionService.GetSelectedDesignItem();

        /// <summary>
        /// A library template was dropped at a point of the canvas.
        /// </summary>
        public event Action<Template, Point> OnDropTemplate;

        /// <summary>
        /// A block or connection was added, removed or changed by the user.
        /// </summary>
        public new event EventHandler ChildrenChanged;

        public void OnChildrenChanged(object sender, EventArgs e) => ChildrenChanged?.Invoke(sender ?? this, e ?? EventArgs.Empty);

        public void OnChildrenChanged() => OnChildrenChanged(this, EventArgs.Empty);

        /// <summary>
        /// Shows the selected block's properties in the property grid.
        /// </summary>
        public void OnSelectedItemChanged()
        {
            try
            {
                // the ribbon's commands on the selection (breakpoint, enabled ...) follow it
                App.MainModel?.UpdateCanCommands();
                var grid = App.ItemPropertyGrid;
                if (grid == null) return;
                var selected = SelectedItem;
                grid.SelectedObject = selected?.ToolboxItemSettings?.DynamicProperties;
            }
            catch { }
        }

        #region measure

        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);
            // the canvas grows with its blocks so the scroll viewer can reach them
            double width = 0, height = 0;
            foreach (var child in Children.OfType<Control>())
            {
                if (!child.IsVisible) continue;
                double left = Canvas.GetLeft(child), top = Canvas.GetTop(child);
                if (double.IsNaN(left)) left = 0;
                if (double.IsNaN(top)) top = 0;
                width = Math.Max(width, left + child.DesiredSize.Width);
                height = Math.Max(height, top + child.DesiredSize.Height);
            }
            width = Math.Max(width + 10, NeedSizeAfterScroll.Width);
            height = Math.Max(height + 10, NeedSizeAfterScroll.Height);
            return new Size(width, height);
        }

        #endregion

        #region pointer: selection and rubber band

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            if (SelectionService.SelectedBlocking)
            {
                // the press was taken by a block or a connection
                SelectionService.SelectedBlocking = false;
                return;
            }
            if (e.Source != this) return;
            var point = e.GetCurrentPoint(this);
            if (!point.Properties.IsLeftButtonPressed) return;
            if (!e.KeyModifiers.HasFlag(KeyModifiers.Control) && !e.KeyModifiers.HasFlag(KeyModifiers.Shift))
                SelectionService.ClearSelection();
            rubberbandStart = point.Position;
            Focus();
            e.Handled = true;
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            base.OnPointerMoved(e);
            if (App.MainModel != null) App.MainModel.DesignerPointerPoint = e.GetPosition(this);
            if (rubberbandStart == null) return;
            if (!e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
            {
                EndRubberband();
                return;
            }
            var end = e.GetPosition(this);
            if (rubberband == null)
            {
                rubberband = new Rectangle
                {
                    Stroke = Brushes.LightSlateGray,
                    StrokeThickness = 1,
                    StrokeDashArray = new Avalonia.Collections.AvaloniaList<double> { 2 },
                    IsHitTestVisible = false,
                };
                Children.Add(rubberband);
            }
            var rect = new Rect(rubberbandStart.Value, end).Normalize();
            Canvas.SetLeft(rubberband, rect.X);
            Canvas.SetTop(rubberband, rect.Y);
            rubberband.Width = rect.Width;
            rubberband.Height = rect.Height;

            foreach (var item in Children.OfType<DesignerItem>())
            {
                if (!item.IsVisible) continue;
                bool inside = rect.Intersects(item.GetRect(0));
                if (inside && !item.IsSelected) SelectionService.AddToSelection(item);
                else if (!inside && item.IsSelected && !e.KeyModifiers.HasFlag(KeyModifiers.Control)) SelectionService.RemoveFromSelection(item);
            }
            e.Handled = true;
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);
            EndRubberband();
        }

        private void EndRubberband()
        {
            rubberbandStart = null;
            if (rubberband != null)
            {
                Children.Remove(rubberband);
                rubberband = null;
            }
        }

        #endregion

        #region drop from the toolbox

        private void OnDragOver(object sender, DragEventArgs e)
        {
            e.DragEffects = e.DataTransfer is DragObject ? DragDropEffects.Copy : DragDropEffects.None;
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (e.DataTransfer is not DragObject dragObject) return;
            var position = e.GetPosition(this);
            if (dragObject.Data is ToolboxItemSettings settings)
            {
                AddDropBlock(settings, position);
            }
            else if (dragObject.Data is Template template)
            {
                OnDropTemplate?.Invoke(template, position);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Places a new block with its centre at the point and selects it.
        /// </summary>
        public DesignerItem AddDropBlock(ToolboxItemSettings settings, Point position, bool select = true)
        {
            if (settings == null) return null;
            var item = new DesignerItem(Guid.NewGuid(), settings)
            {
                NoDelete = settings.NoDelete,
                Proportional = settings.Proportional,
                Width = settings.Width,
                Height = settings.Height,
            };
            item.SetTextColor(settings.TextColor);
            double left = Math.Max(0, position.X - settings.Width / 2);
            double top = Math.Max(0, position.Y - settings.Height / 2);
            item.SetLeft(left).SetTop(top);
            item.SetZIndex(Children.Count);

            if (settings.ConnectorsSettings != null)
                CreateTemplateForConnectors(item, settings);
            SetConnectorDecoratorTemplate(item);
            Children.Add(item);

            if (select)
            {
                SelectionService.SelectItem(item);
                Focus();
            }
            if (Infrastructure.Settings.Instance.SettingAutoGlueBlocks)
            {
                UpdateLayout();
                GlueBlocks(item, ignore_vertical_signal: false, load_mode: false);
            }
            ParentModel?.PushToUndoList();
            return item;
        }

        #endregion

        #region connectors

        /// <summary>
        /// Builds the connectors of a block from its settings; <see cref="SetConnectorDecoratorTemplate"/>
        /// hands them to the block.
        /// </summary>
        public void CreateTemplateForConnectors(DesignerItem item, ToolboxItemSettings settings)
        {
            var grid = new Grid { ClipToBounds = false };
            foreach (var cs in settings.ConnectorsSettings)
            {
                var connector = new Connector
                {
                    Name = cs.Name,
                    Orientation = cs.Orientation,
                    Caption = cs.Caption ?? "",
                    MaxInConnections = cs.MaxInConnections,
                    MaxOutConnections = cs.MaxOutConnections,
                    ParentDesignerItem = item,
                };
                if (!string.IsNullOrEmpty(cs.Color) && Color.TryParse(cs.Color, out var color))
                    connector.Color = color;

                // the connector box (24 by 24) is centred on the point of the block's outline;
                // the decorator grid is 5 px larger than the block on each side
                var (x, y) = cs.GetRelativePosition();
                const double offset = 5 - 12;
                connector.HorizontalAlignment = x <= 0.25 ? HorizontalAlignment.Left : x >= 0.75 ? HorizontalAlignment.Right : HorizontalAlignment.Center;
                connector.VerticalAlignment = y <= 0.25 ? VerticalAlignment.Top : y >= 0.75 ? VerticalAlignment.Bottom : VerticalAlignment.Center;
                connector.Margin = new Thickness(
                    connector.HorizontalAlignment == HorizontalAlignment.Left ? offset : 0,
                    connector.VerticalAlignment == VerticalAlignment.Top ? offset : 0,
                    connector.HorizontalAlignment == HorizontalAlignment.Right ? offset : 0,
                    connector.VerticalAlignment == VerticalAlignment.Bottom ? offset : 0);
                grid.Children.Add(connector);
            }
            connectorTemplates[item] = new ContentControl { Content = grid, ClipToBounds = false };
        }

        /// <summary>
        /// Gives the block the connectors built for it (none when it has no connector settings).
        /// </summary>
        public void SetConnectorDecoratorTemplate(DesignerItem item)
        {
            if (!connectorTemplates.Remove(item, out var template))
                template = new ContentControl { Content = new Grid() };
            DesignerItem.SetConnectorDecoratorTemplate(item, template);
        }

        /// <summary>
        /// The connector of the block with the given ID, by connector name.
        /// </summary>
        public Connector GetConnector(Guid id, string name)
        {
            var item = Children.OfType<DesignerItem>().FirstOrDefault(d => d.ID == id);
            // a block whose template is not applied yet has no connectors to look up (its
            // connections are made when it is)
            if (item?.FindName("PART_ConnectorDecorator") is not ContentControl decorator ||
                !decorator.GetVisualDescendants().OfType<Connector>().Any())
                return null;
            return item.GetConnector(name);
        }

        /// <summary>
        /// The connector a connection dragged to the point should end on: the free in-connector
        /// nearest the point, within 20 px or on the block under the point.
        /// </summary>
        internal Connector GetConnectorAt(Point point, Connector source)
        {
            Connector best = null;
            double bestDistance = double.MaxValue;
            foreach (var item in Children.OfType<DesignerItem>())
            {
                if (!item.IsVisible || item == source?.ParentDesignerItem) continue;
                bool onBlock = item.GetRect(0).Contains(point);
                foreach (var connector in item.GetConnectors())
                {
                    if (!connector.ValidateAddInConnection()) continue;
                    var d = Distance(connector.Position, point);
                    if ((onBlock || d < 20) && d < bestDistance)
                    {
                        bestDistance = d;
                        best = connector;
                    }
                }
            }
            return best;
        }

        internal static double Distance(Point a, Point b) => Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));

        /// <summary>
        /// Makes the connections read from XML whose connectors exist by now.
        /// </summary>
        public void CreateConnection()
        {
            foreach (var pending in pendingConnections.ToList())
            {
                var source = GetConnector(pending.SourceId, pending.SourceName);
                var sink = GetConnector(pending.SinkId, pending.SinkName);
                if (source == null || sink == null)
                {
                    // a block that no longer exists leaves its connections behind
                    if (!Children.OfType<DesignerItem>().Any(d => d.ID == pending.SourceId) ||
                        !Children.OfType<DesignerItem>().Any(d => d.ID == pending.SinkId))
                        pendingConnections.Remove(pending);
                    continue;
                }
                pendingConnections.Remove(pending);
                var connection = new Connection(source, sink)
                {
                    SourceArrowSymbol = pending.SourceArrow,
                    SinkArrowSymbol = pending.SinkArrow,
                    IsVisible = pending.IsVisible,
                };
                connection.SetZIndex(pending.ZIndex);
                Children.Add(connection);
            }
        }

        #endregion

        #region save and load

        private static string Num(double d) => double.IsNaN(d) ? "0" : d.ToString(CultureInfo.InvariantCulture);

        private static double ReadNum(XElement e, string name, double def = 0) =>
            double.TryParse(e.Element(name)?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : def;

        private static XElement SerializeItem(DesignerItem item)
        {
            var settings = item.ToolboxItemSettings;
            if (settings != null)
            {
                settings.Breakpoint = item.Breakpoint;
                settings.IsExpressionOnPause = item.IsExpressionOnPause;
                settings.ExpressionOnPause = item.ExpressionOnPause ?? "";
                settings.IsCollapsedBlock = item.IsCollapsedBlock;
            }
            return new XElement("DesignerItem",
                new XElement("Left", Num(Canvas.GetLeft(item))),
                new XElement("Top", Num(Canvas.GetTop(item))),
                new XElement("Width", Num(item.Width)),
                new XElement("Height", Num(item.Height)),
                new XElement("ID", item.ID),
                new XElement("zIndex", item.GetZIndex()),
                new XElement("IsGroup", item.IsGroup),
                new XElement("IsEnabled", item.IsEnabled),
                new XElement("ParentID", item.ParentID),
                new XElement("Description", item.Description ?? ""),
                new XElement("Content", settings?.SaveXmlProcess() ?? ""));
        }

        private static XElement SerializeConnection(Connection connection) =>
            new XElement("Connection",
                new XElement("SourceID", connection.Source.ParentDesignerItem.ID),
                new XElement("SinkID", connection.Sink.ParentDesignerItem.ID),
                new XElement("SourceConnectorName", connection.Source.Name),
                new XElement("SinkConnectorName", connection.Sink.Name),
                new XElement("SourceArrowSymbol", connection.SourceArrowSymbol),
                new XElement("SinkArrowSymbol", connection.SinkArrowSymbol),
                new XElement("zIndex", connection.GetZIndex()),
                new XElement("IsVisible", connection.IsVisible));

        public XElement SerializeDesignerItems() =>
            new XElement("DesignerItems", Children.OfType<DesignerItem>().Select(SerializeItem));

        public XElement SerializeConnections() =>
            new XElement("Connections", Children.OfType<Connection>()
                .Where(c => c.Source?.ParentDesignerItem != null && c.Sink?.ParentDesignerItem != null)
                .Select(SerializeConnection));

        /// <summary>
        /// Replaces the canvas content with the blocks and connections of a diagram XML. With
        /// generateNewId every block gets a new ID; otherwise only blocks whose ID is empty or
        /// repeated do, and countNewIdBlock tells how many.
        /// </summary>
        public void RestoreDiagramFromXElement(XElement root, bool generateNewId, out int countNewIdBlock)
        {
            SelectionService.ClearSelection();
            foreach (var connection in Children.OfType<Connection>().ToList())
            {
                Children.Remove(connection);
                connection.Dispose();
            }
            foreach (var child in Children.ToList())
                Children.Remove(child);
            pendingConnections.Clear();
            connectorTemplates.Clear();
            AddFromXElement(root, generateNewId, new Vector(), out countNewIdBlock);
        }

        /// <summary>
        /// Adds the blocks and connections of a diagram XML, moved by offset; returns the blocks.
        /// </summary>
        private List<DesignerItem> AddFromXElement(XElement root, bool generateNewId, Vector offset, out int countNewIdBlock)
        {
            countNewIdBlock = 0;
            var added = new List<DesignerItem>();
            if (root == null) return added;
            var idMap = new Dictionary<Guid, Guid>();
            var used = new HashSet<Guid>(Children.OfType<DesignerItem>().Select(d => d.ID));

            foreach (var element in root.Element("DesignerItems")?.Elements("DesignerItem") ?? Enumerable.Empty<XElement>())
            {
                var settings = ToolboxItemSettings.ParseXmlProcess(element.Element("Content")?.Value ?? "");
                if (settings == null) continue;
                Guid.TryParse(element.Element("ID")?.Value, out var oldId);
                var newId = oldId;
                if (generateNewId)
                {
                    newId = Guid.NewGuid();
                }
                else if (oldId == Guid.Empty || used.Contains(oldId))
                {
                    newId = Guid.NewGuid();
                    countNewIdBlock++;
                }
                idMap[oldId] = newId;
                used.Add(newId);

                var item = new DesignerItem(newId, settings, IsFastLoad)
                {
                    NoDelete = settings.NoDelete,
                    Proportional = settings.Proportional,
                    Width = ReadNum(element, "Width", settings.Width),
                    Height = ReadNum(element, "Height", settings.Height),
                    IsGroup = (element.Element("IsGroup")?.Value ?? "").ToBoolean(),
                    IsEnabled = element.Element("IsEnabled") == null || element.Element("IsEnabled").Value.ToBoolean(),
                };
                if (Guid.TryParse(element.Element("ParentID")?.Value, out var parentId)) item.ParentID = parentId;
                item.Description = element.Element("Description")?.Value ?? "";
                item.ExpressionOnPause = settings.ExpressionOnPause ?? "";
                item.SetTextColor(settings.TextColor);
                item.SetLeft(ReadNum(element, "Left") + offset.X).SetTop(ReadNum(element, "Top") + offset.Y);
                item.SetZIndex((int)ReadNum(element, "zIndex"));
                if (settings.ConnectorsSettings != null)
                    CreateTemplateForConnectors(item, settings);
                SetConnectorDecoratorTemplate(item);
                Children.Add(item);
                added.Add(item);
            }
            // group parents follow the new IDs
            foreach (var item in added)
                if (idMap.TryGetValue(item.ParentID, out var newParent)) item.ParentID = newParent;

            foreach (var element in root.Element("Connections")?.Elements("Connection") ?? Enumerable.Empty<XElement>())
            {
                Guid.TryParse(element.Element("SourceID")?.Value, out var sourceId);
                Guid.TryParse(element.Element("SinkID")?.Value, out var sinkId);
                if (!idMap.TryGetValue(sourceId, out sourceId) || !idMap.TryGetValue(sinkId, out sinkId)) continue;
                var pending = new PendingConnection
                {
                    SourceId = sourceId,
                    SinkId = sinkId,
                    SourceName = element.Element("SourceConnectorName")?.Value ?? "",
                    SinkName = element.Element("SinkConnectorName")?.Value ?? "",
                    ZIndex = (int)ReadNum(element, "zIndex"),
                    IsVisible = element.Element("IsVisible") == null || element.Element("IsVisible").Value.ToBoolean(),
                };
                if (Enum.TryParse<ArrowSymbol>(element.Element("SourceArrowSymbol")?.Value, out var sourceArrow)) pending.SourceArrow = sourceArrow;
                if (Enum.TryParse<ArrowSymbol>(element.Element("SinkArrowSymbol")?.Value, out var sinkArrow)) pending.SinkArrow = sinkArrow;
                pendingConnections.Add(pending);
            }
            // the blocks make their connections once their connectors are laid out; this covers
            // blocks already loaded
            Dispatcher.UIThread.Post(CreateConnection, DispatcherPriority.Loaded);
            return added;
        }

        #endregion
    }
}
