using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    public partial class DesignerCanvas
    {
        /// <summary>
        /// Distance within which a block is glued to the one above it (connector to connector).
        /// </summary>
        private const double glueDistance = 20;

        /// <summary>
        /// Distance within which dragging a block near a free connector offers a connection.
        /// </summary>
        private const double autoConnectDistance = 60;

        #region connected blocks

        /// <summary>
        /// The blocks the block leads to through its connectors facing the orientation.
        /// </summary>
        public DesignerItem[] GetConnectedBlocks(DesignerItem item, ConnectorOrientation orientation) =>
            GetOutConnections(item, "")
                .Where(c => c.Source.Orientation == orientation)
                .Select(c => c.Sink.ParentDesignerItem)
                .Where(b => b != null && b != item)
                .Distinct()
                .ToArray();

        /// <summary>
        /// Every block reachable from the block along its connections (forward only unless
        /// find_parents).
        /// </summary>
        public DesignerItem[] GetConnectedBlocks(DesignerItem item, bool find_parents = true)
        {
            var result = new List<DesignerItem>();
            var queue = new Queue<DesignerItem>();
            queue.Enqueue(item);
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var next = GetOutConnections(current, "").Select(c => c.Sink.ParentDesignerItem);
                if (find_parents)
                    next = next.Concat(GetInConnections(current, "").Select(c => c.Source.ParentDesignerItem));
                foreach (var block in next)
                {
                    if (block == null || block == item || result.Contains(block)) continue;
                    result.Add(block);
                    queue.Enqueue(block);
                }
            }
            return result.ToArray();
        }

        private static bool IsGlued(Connection c) =>
            c.Source.Orientation == ConnectorOrientation.Bottom &&
            Math.Abs(c.Source.Position.X - c.Sink.Position.X) < glueDistance &&
            Math.Abs(c.Source.Position.Y - c.Sink.Position.Y) < glueDistance;

        /// <summary>
        /// The blocks glued under the block, and the ones glued under those.
        /// </summary>
        public IEnumerable<DesignerItem> GetGlueBlocks(DesignerItem item)
        {
            var result = new List<DesignerItem>();
            var current = new List<DesignerItem> { item };
            while (current.Count > 0)
            {
                var next = new List<DesignerItem>();
                foreach (var block in current)
                {
                    foreach (var connection in GetOutConnections(block, "").Where(IsGlued))
                    {
                        var sink = connection.Sink.ParentDesignerItem;
                        if (sink == null || sink == item || result.Contains(sink)) continue;
                        result.Add(sink);
                        next.Add(sink);
                    }
                }
                current = next;
            }
            return result;
        }

        #endregion

        #region glue

        private static Connector TopIn(DesignerItem item) =>
            item.GetConnectors().FirstOrDefault(c => c.Orientation == ConnectorOrientation.Top && c.IsInConnection);

        private static Connector BottomOut(DesignerItem item) =>
            item.GetConnectors().FirstOrDefault(c => c.Orientation == ConnectorOrientation.Bottom && c.IsOutConnection);

        /// <summary>
        /// Puts the block right under the block above it whose free bottom connector is close to
        /// its top connector, and connects the two; true when it glued.
        /// </summary>
        public bool GlueBlocks(DesignerItem designerItem, bool ignore_vertical_signal = false, bool load_mode = false)
        {
            var top = TopIn(designerItem);
            if (top == null) return false;
            foreach (var other in Children.OfType<DesignerItem>())
            {
                if (other == designerItem || !other.IsVisible) continue;
                var bottom = BottomOut(other);
                if (bottom == null) continue;
                var dx = top.Position.X - bottom.Position.X;
                var dy = top.Position.Y - bottom.Position.Y;
                if (Math.Abs(dx) > glueDistance || (!ignore_vertical_signal && dy < -glueDistance) || Math.Abs(dy) > glueDistance) continue;
                bool connected = bottom.Connections.Any(c => c.Sink == top);
                if (!connected && (!bottom.ValidateAddOutConnection() || !top.ValidateAddInConnection())) continue;
                designerItem.AddToLeft(-dx).AddToTop(-dy);
                if (!connected)
                    Children.Add(new Connection(bottom, top));
                if (!load_mode) InvalidateMeasure();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Glues to the block the block below, when its top connector is close to this block's
        /// bottom connector; true when it glued.
        /// </summary>
        public bool GlueBlocksDown(DesignerItem designerItem)
        {
            var bottom = BottomOut(designerItem);
            if (bottom == null) return false;
            foreach (var other in Children.OfType<DesignerItem>())
            {
                if (other == designerItem || !other.IsVisible) continue;
                var top = TopIn(other);
                if (top == null) continue;
                var dx = top.Position.X - bottom.Position.X;
                var dy = top.Position.Y - bottom.Position.Y;
                if (Math.Abs(dx) > glueDistance || Math.Abs(dy) > glueDistance) continue;
                bool connected = bottom.Connections.Any(c => c.Sink == top);
                if (!connected && (!bottom.ValidateAddOutConnection() || !top.ValidateAddInConnection())) continue;
                other.AddToLeft(-dx).AddToTop(-dy);
                if (!connected)
                    Children.Add(new Connection(bottom, top));
                InvalidateMeasure();
                return true;
            }
            return false;
        }

        /// <summary>
        /// While a block is dragged near a free out-connector of another block, offers the
        /// connection as a dashed line (kept in lastConnection; made solid when the drag ends).
        /// </summary>
        public void CheckAutoCreateConnection(DesignerItem designerItem, ref Connection lastConnection)
        {
            if (!Infrastructure.Settings.Instance.SettingAutoConnectBlock) return;
            var top = TopIn(designerItem);
            Connector best = null;
            if (top != null && (lastConnection != null || top.ValidateAddInConnection()))
            {
                double bestDistance = autoConnectDistance;
                foreach (var other in Children.OfType<DesignerItem>())
                {
                    if (other == designerItem || !other.IsVisible || SelectionService.Contains(other)) continue;
                    var bottom = BottomOut(other);
                    if (bottom == null) continue;
                    bool isLast = lastConnection != null && lastConnection.Source == bottom;
                    if (!isLast && !bottom.ValidateAddOutConnection()) continue;
                    if (top.Position.Y < bottom.Position.Y) continue;
                    var d = Distance(top.Position, bottom.Position);
                    if (d < bestDistance)
                    {
                        bestDistance = d;
                        best = bottom;
                    }
                }
            }
            if (lastConnection != null && (best == null || lastConnection.Source != best))
            {
                Children.Remove(lastConnection);
                lastConnection.Dispose();
                lastConnection = null;
            }
            if (best != null && lastConnection == null)
            {
                lastConnection = new Connection(best, top)
                {
                    StrokeDashArray = new AvaloniaList<double> { 2, 2 },
                };
                Children.Add(lastConnection);
            }
        }

        /// <summary>
        /// After a drag: lines the block up with the block it comes from when their centres are
        /// a few pixels apart.
        /// </summary>
        public void OrganizePosition(DesignerItem designerItem)
        {
            var parent = GetInConnections(designerItem, "").Select(c => c.Source.ParentDesignerItem).FirstOrDefault(b => b != null);
            if (parent == null) return;
            var dx = parent.GetCenter().X - designerItem.GetCenter().X;
            if (Math.Abs(dx) < glueDistance && dx != 0)
                designerItem.AddToLeft(dx);
        }

        #endregion

        #region collapse

        /// <summary>
        /// Hides (or shows again) the blocks inside a container block: those reached from its
        /// connectors other than the bottom one. Returns how many blocks it changed.
        /// </summary>
        public int StartCollapsedBlock(DesignerItem block, bool isCollapsed)
        {
            var inner = new List<DesignerItem>();
            foreach (var connection in GetOutConnections(block, "").Where(c => c.Source.Orientation != ConnectorOrientation.Bottom))
            {
                var first = connection.Sink.ParentDesignerItem;
                if (first == null || inner.Contains(first)) continue;
                inner.Add(first);
                inner.AddRange(GetConnectedBlocks(first, find_parents: false).Where(b => b != block && !inner.Contains(b)));
            }
            foreach (var item in inner)
            {
                item.IsVisible = !isCollapsed;
                foreach (var connection in GetAllConnections(item))
                    connection.IsVisible = !isCollapsed;
            }
            block.IsCollapsedBlock = isCollapsed;
            block.CollapsedBlockText = isCollapsed ? $"[{inner.Count}]" : "";
            InvalidateMeasure();
            return inner.Count;
        }

        /// <summary>
        /// Collapses the container blocks stored as collapsed (after a load).
        /// </summary>
        public void CollapsedBlocks()
        {
            foreach (var block in Children.OfType<DesignerItem>().Where(b => b.IsCollapsedEnabled && b.IsCollapsedBlock).ToList())
                StartCollapsedBlock(block, true);
        }

        #endregion
    }
}
