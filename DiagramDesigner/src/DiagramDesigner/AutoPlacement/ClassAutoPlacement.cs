/*
 * Lays out a flow diagram automatically and reroutes connections that loop back upward. Start
 * copies the blocks reachable from the enabled "Start" item into a tree of BlockItem and
 * ConnectionItem objects through CaptureBlock. PlacementBlock then gives each block a grid
 * position, shifting whole columns right when two blocks would land on the same cell, and Start
 * writes the resulting centers back to the DesignerItems. StartDragon finds the block that
 * receives the most connections from blocks below it and sends those connections through new
 * connector points along a row underneath and up a lane on the left. The Blocks list is the state
 * shared by Start and all the placement helpers.
 */
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using ToolboxDesigner.Core;

namespace DiagramDesigner.AutoPlacement
{
    class ClassAutoPlacement
    {
        /// <summary>
        /// One grid column is ItemWidth + ItemStep = 230 units wide and one row is ItemHeight +
        /// ItemStep = 170 units tall; PlacementBlock and the Move methods step by these amounts.
        /// </summary>
        private const int ItemWidth = 210;
        private const int ItemHeight = 150;
        private const int ItemStep = 20;
        
        private ViewModels.DiagramViewModel Diagram;
        /// <summary>
        /// Holds the captured tree in discovery order, so the first entry is always the Start
        /// block; positions here are grid coordinates, not canvas coordinates.
        /// </summary>
        private List<BlockItem> Blocks = new List<BlockItem>();

        public ClassAutoPlacement(ViewModels.DiagramViewModel diagramViewModel)
        {
            Diagram = diagramViewModel;
        }

        internal void Start()
        {
            // The three settings are saved here, switched off during the run, and restored in
            // finally, so repositioning and rewiring happen with those options off even if
            // something throws.
            bool autoConnect = Settings.Instance.SettingAutoConnectBlock;
            bool autoPosition = Settings.Instance.SettingAutoPositioningBlock;
            bool autoGlueBlock = Settings.Instance.SettingAutoGlueBlocks;
            
            try
            {

                Settings.Instance.SettingAutoConnectBlock = false;
                Settings.Instance.SettingAutoPositioningBlock = false;
                Settings.Instance.SettingAutoGlueBlocks = false;

                // Cleared so a second call does not reuse positions or indexes from an earlier
                // run.
                Blocks.Clear();
                // Iterates a snapshot so that removing point connectors does not change the
                // sequence being enumerated.
                foreach (DesignerItem item in Diagram.Blocks.ToList())
                {
                    if (item.IsPointConnector)
                    {
                        Diagram.DesignerCanvas.RemoveItem(item, false);
                    }
                }

                // Only the first enabled item named "Start" is used; if there is none, nothing is
                // moved.
                DesignerItem designerItem = Diagram.Blocks.ToList().Where(x => x.InternalName == "Start" && x.IsEnabled ).FirstOrDefault();
                if (designerItem == null)
                {
                    return;
                }

                CaptureBlock(null, designerItem);
                
                if(Blocks.Count == 0)
                {
                    return;
                }

                // The Start block stays at grid (0,0), and every other reachable block is placed
                // relative to it.
                PlacementBlock(Blocks.First());

                int startX = 700;
                int startY = 700;

                // Items that cannot be reached from Start have no BlockItem and keep their current
                // position. For the others, the grid top-left corner is turned into a center by
                // adding half a cell and is then shifted by 700 on both axes; for example, grid
                // (230,170) becomes center (1035,945).
                foreach (DesignerItem item in Diagram.Blocks)
                {
                    BlockItem blockItem = GetExistsBlock(item.ID);
                    if (blockItem != null)
                    {
                        MyPoint point = new MyPoint(blockItem.X + ItemWidth/2, blockItem.Y + ItemHeight/2);
                        point.X += startX;
                        point.Y += startY;
                        item.SetPositionCenter(point);
                    }
                }
            }
            catch
            {
                // Any exception ends the layout silently, possibly after some items have already
                // been moved, and the finally block still restores the settings.
                ;
            }
            finally
            {
                Settings.Instance.SettingAutoConnectBlock = autoConnect;
                Settings.Instance.SettingAutoPositioningBlock = autoPosition;
                Settings.Instance.SettingAutoGlueBlocks = autoGlueBlock;
            }
        }

        /// <summary>
        /// Places the unplaced sinks of blockItem depth-first, in the order of its Connections;
        /// CaptureBlock lists Bottom connections first, so the vertical chain below a block is laid
        /// out before its side branches. Placement relies on IsProcessed, so a sink that is still
        /// at (0,0) counts as not placed.
        /// </summary>
        private void PlacementBlock(BlockItem blockItem)
        {
            
            foreach (var item in blockItem.Connections)
            {
                int newX = 0;
                int newY = 0;

                if (!item.Sink.IsProcessed)
                {
                    // A Bottom sink goes one row down in the same column. If that cell is taken,
                    // the column headed by this block is moved past the rightmost placed block,
                    // and the target is recomputed because blockItem itself has just moved.
                    if (item.Orientation == ConnectorOrientation.Bottom)
                    {
                        newX = blockItem.X;
                        newY = blockItem.Y + ItemHeight + ItemStep;

                        if (GetExistsBlock(newX, newY) != null)
                        {
                            MoveFullRightHead(blockItem.GetHeadBlock());
                            newX = blockItem.X;
                            newY = blockItem.Y + ItemHeight + ItemStep;
                        }

                    }
                    else if (item.Orientation == ConnectorOrientation.Right)
                    {
                        // A Right sink goes one column to the right. Numbered branches such as
                        // Yes2 or Select2 are pushed down by 170 units per branch number, so Yes3
                        // ends up at newY + 510, three rows below the source. A block that already
                        // sits on that cell is moved one column right together with its column.
                        newX = blockItem.X + ItemWidth + ItemStep;
                        newY = blockItem.Y;

                        if(item.Name == "Out" && blockItem.InternalName == "TryCatchContainer")
                        {
                            newY += 170;
                        }
                        else if (item.Name == "Yes1")
                        {
                            newY += 170;
                        }
                        else if (item.Name == "Yes2")
                        {
                            newY += 340;
                        }
                        else if (item.Name == "Yes3")
                        {
                            newY += 510;
                        }
                        else if (item.Name == "Yes4")
                        {
                            newY += 680;
                        }
                        else if (item.Name == "Yes5")
                        {
                            newY += 850;
                        }
                        else if (item.Name == "Select1")
                        {
                            newY += 170;
                        }
                        else if (item.Name == "Select2")
                        {
                            newY += 340;
                        }
                        else if (item.Name == "Select3")
                        {
                            newY += 510;
                        }
                        else if (item.Name == "Select4")
                        {
                            newY += 680;
                        }
                        else if (item.Name == "Select5")
                        {
                            newY += 850;
                        }

                        BlockItem existsBlock = GetExistsBlock(newX, newY);
                        if(existsBlock != null)
                        {
                            MoveRightHead(existsBlock.GetHeadBlock());
                        }
                    }


                    // For any other orientation newX and newY stay 0, so the sink is put at (0,0)
                    // and still reads as not placed.
                    item.Sink.X = newX;
                    item.Sink.Y = newY;
                    PlacementBlock(item.Sink);
                }
            }
        }

        /// <summary>
        /// Moves the column headed by thisBlock, together with its later-captured placed children,
        /// so that its leftmost block lands one column to the right of the rightmost block in
        /// Blocks. Example: if the rightmost X is 460 and the column's smallest X is 0, every block
        /// in it moves by 690, keeping their spacing.
        /// </summary>
        private void MoveFullRightHead(BlockItem thisBlock)
        {
            List<BlockItem> childBlocks = new List<BlockItem>();
            childBlocks.Add(thisBlock);
            GetChildBlocks(thisBlock, ref childBlocks);

            int minX = int.MaxValue;
            int maxX = 0;
            foreach(BlockItem item in Blocks)
            {
                if(item.X > maxX)
                {
                    maxX = item.X;
                }
            }

            foreach (BlockItem item in childBlocks)
            {
                if(item.X < minX)
                {
                    minX = item.X;
                }
            }

            maxX += ItemWidth + ItemStep;
            foreach (BlockItem item in childBlocks)
            {
                item.X = item.X - minX;
                item.X = item.X + maxX;
            }

        }

        /// <summary>
        /// Shifts thisBlock and its later-captured placed children one column right. Before each
        /// block moves, any block already in its target cell is pushed further right together with
        /// that block's own column, which recursively clears the way.
        /// </summary>
        private void MoveRightHead(BlockItem thisBlock)
        {
            List<BlockItem> childBlocks = new List<BlockItem>();
            childBlocks.Add(thisBlock);
            GetChildBlocks(thisBlock, ref childBlocks);
            
            foreach (BlockItem item in childBlocks)
            {
                int newX = item.X + ItemWidth + ItemStep;
                int newY = item.Y;
                
                BlockItem existsBlock = GetExistsBlock(newX, newY);
                if (existsBlock != null)
                {
                    MoveRightHead(existsBlock.GetHeadBlock());
                }

                item.X = newX;
                item.Y = newY;

            }

        }


        /// <summary>
        /// Collects, depth-first, the placed sinks that have a higher Index than their source,
        /// which means they were captured later. Connections that lead back to earlier blocks are
        /// therefore not followed, and Contains, through the ID-based Equals, prevents duplicates.
        /// The list is extended in place and always starts with the caller's head block.
        /// </summary>
        private void GetChildBlocks(BlockItem mainBlock, ref List<BlockItem> blocks)
        {
            foreach (var child in mainBlock.Connections)
            {
                if(child.Sink.IsProcessed && mainBlock.Index < child.Sink.Index && !blocks.Contains(child.Sink))
                {
                    blocks.Add(child.Sink);
                    GetChildBlocks(child.Sink, ref blocks);    
                }
            }
        }
        
        /// <summary>
        /// Moves one block a column right after recursively pushing any block in its target cell.
        /// When moveTop is set, it also moves the block above it, through a Bottom link from its
        /// Parent. When moveConnected is set, it also moves its placed sinks.
        /// </summary>
        private void MoveRight(BlockItem thisBlock, bool moveTop, bool moveConnected)
        {
            int newX = thisBlock.X + ItemWidth + ItemStep;
            int newY = thisBlock.Y;
            
            BlockItem existsBlock = GetExistsBlock(newX, newY);
            if (existsBlock != null)
            {
                MoveRight(existsBlock, true, true);
            }

            thisBlock.X = newX;
            thisBlock.Y = newY;

            if (moveTop)
            {
                BlockItem topBlock = thisBlock.GetTopBlock();
                if (topBlock != null && topBlock.IsProcessed)
                {
                    MoveRight(topBlock, true, false);
                }
            }

            if (moveConnected)
            {
                foreach (var item in thisBlock.Connections)
                {
                    if (item.Sink.IsProcessed)
                    {
                        MoveRight(item.Sink, false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a block by exact grid position with a linear scan and returns the first match, or
        /// null if the cell is free.
        /// </summary>
        private BlockItem GetExistsBlock(int newX, int newY)
        {
            foreach (BlockItem item in Blocks)
            {
                if (item.X == newX && item.Y == newY)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds a block by the ID of the DesignerItem it was made from and returns null if that
        /// item was not captured.
        /// </summary>
        private BlockItem GetExistsBlock(Guid ID)
        {
            foreach (BlockItem item in Blocks)
            {
                if (item.ID == ID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the tree depth-first. Each new block gets a 1-based Index in capture order and is
        /// added before its children, so a block reached again later, through a loop or a merge, is
        /// reused and keeps the first block that reached it as its Parent. Items without toolbox
        /// settings or without outgoing connections become leaves.
        /// </summary>
        private BlockItem CaptureBlock(BlockItem parentBlock, DesignerItem thisBlock)
        {
            BlockItem newBlock = new BlockItem(parentBlock, thisBlock);
            Blocks.Add(newBlock);
            newBlock.Index = Blocks.Count;
            
            if (thisBlock.ToolboxItemSettings == null)
            {
                return newBlock;
            }
            
            Functionality.Connection[] connections = Diagram.DesignerCanvas.GetOutConnections(thisBlock, "");
            if (connections == null || connections.Length == 0)
            {
                return newBlock;
            }
            
            // Connector settings are matched to outgoing connections by name. Bottom connectors
            // are handled in this first pass so that they come first in Connections, and the
            // second pass below adds the other orientations in the same way.
            foreach (ConnectorSettings conset in thisBlock.ToolboxItemSettings.ConnectorsSettings)
            {
                if (conset.Orientation == ConnectorOrientation.Bottom)
                {
                    Functionality.Connection con = connections.Where(x => x.Source.Name == conset.Name).FirstOrDefault();
                    if (con != null)
                    {
                        // The sink DesignerItem is read from the DataContext of the connector
                        // control.
                        DesignerItem sink = (con.Sink as Avalonia.Controls.Control).DataContext as DesignerItem;
                        BlockItem exsists = GetExistsBlock(sink.ID);
                        if (exsists == null)
                        {
                            exsists = CaptureBlock(newBlock, sink);
                        }

                        ConnectionItem conn = new ConnectionItem();
                        conn.Orientation = con.Source.Orientation;
                        conn.Name = (con.Source as Avalonia.Controls.Control).Name;
                        conn.Source = newBlock;
                        conn.Sink = exsists;

                        newBlock.Connections.Add(conn);
                    }
                }
            }

            foreach (ConnectorSettings conset in thisBlock.ToolboxItemSettings.ConnectorsSettings)
            {
                if (conset.Orientation != ConnectorOrientation.Bottom)
                {

                    Functionality.Connection con = connections.Where(x => x.Source.Name == conset.Name).FirstOrDefault();
                    if (con != null)
                    {
                        DesignerItem sink = (con.Sink as Avalonia.Controls.Control).DataContext as DesignerItem;
                        BlockItem exsists = GetExistsBlock(sink.ID);
                        if (exsists == null)
                        {
                            exsists = CaptureBlock(newBlock, sink);
                        }

                        ConnectionItem conn = new ConnectionItem();
                        conn.Orientation = con.Source.Orientation;
                        conn.Name = (con.Source as Avalonia.Controls.Control).Name;
                        conn.Source = newBlock;
                        conn.Sink = exsists;

                        newBlock.Connections.Add(conn);

                    }

                }
            }

            return newBlock;
        }


        /// <summary>
        /// Searches for the block that has more than two incoming connections and the largest
        /// number of them coming from blocks that lie entirely below it. Those connections are then
        /// rerouted through point connectors: each source drops to a shared row, the row runs to a
        /// point left of the target, and from there a single link goes into the target's input. The
        /// run stops without changes if anything is missing or a block already occupies the
        /// lower-left area.
        /// </summary>
        internal void StartDragon()
        {
            bool autoConnect = Settings.Instance.SettingAutoConnectBlock;
            bool autoPosition = Settings.Instance.SettingAutoPositioningBlock;
            bool autoGlueBlock = Settings.Instance.SettingAutoGlueBlocks;
            try
            {

                Settings.Instance.SettingAutoConnectBlock = false;
                Settings.Instance.SettingAutoPositioningBlock = false;
                Settings.Instance.SettingAutoGlueBlocks = false;

                IEnumerable<DesignerItem> items = Diagram.Blocks;
                DesignerItem mainBlock = null;
                List<DesignerItem> mainPreBlocks = new List<DesignerItem>();
                int countVertexs = 0;
                foreach (DesignerItem item in items)
                {
                    Functionality.Connection[] inConnections = Diagram.DesignerCanvas.GetInConnections(item, "");
                    // A source counts only if the top of its rectangle is below the bottom of this
                    // item's rectangle. If two items have equal counts, the one found first is
                    // kept.
                    if (inConnections.Length > 2)
                    {
                        Avalonia.Rect rect = item.GetRect(0);
                        int existsTopConnect = 0;
                        List<DesignerItem> preBlocks = new List<DesignerItem>();

                        foreach (var con in inConnections)
                        {
                            Avalonia.Rect preRect = con.Source.ParentDesignerItem.GetRect(0);
                            if(preRect.Top > rect.Bottom)
                            {
                                existsTopConnect++;
                                preBlocks.Add(con.Source.ParentDesignerItem);
                            }
                        }

                        if(existsTopConnect > countVertexs)
                        {
                            countVertexs = existsTopConnect;
                            mainBlock = item;
                            mainPreBlocks.Clear();
                            mainPreBlocks.AddRange(preBlocks);
                        }
                    }
                }

                if(mainBlock == null)
                {
                    return;
                }

                // The target's left input is preferred, with the plain input as a fallback.
                Functionality.Connector endConnector = mainBlock.GetConnector("InputLeft");
                if(endConnector == null)
                {
                    endConnector = mainBlock.GetConnector("Input");
                }

                if (endConnector == null)
                {
                    return;
                }

                // The vertical lane lies 1.5 block widths left of the target's center and is
                // clamped at 0. For example, a center X of 300 with width 200 gives X 0.
                MyPoint treePoint = new MyPoint(0, 0);
                treePoint = (MyPoint)mainBlock.GetCenter();
                treePoint.X -= mainBlock.Width + mainBlock.Width / 2;

                if (treePoint.X < 0)
                {
                    treePoint.X = 0;
                }


                // The run stops if any block starts left of the lane and reaches below the
                // target's center, so new points are never laid over such a block.
                foreach (DesignerItem item in items)
                {
                    Avalonia.Rect rect = item.GetRect(0);
                    if (rect.X < treePoint.X && rect.Bottom > treePoint.Y)
                    {
                        return;
                    }
                }


                DesignerItem mainPre = null;
                double y = 0;
                // The lowest block in the whole diagram is chosen first. If no pre-block lies
                // right of and above it, the lowest of the rerouted source blocks is used instead,
                // and the row is placed 1.5 heights below that block's center.
                foreach (DesignerItem item in items)
                {
                    Avalonia.Rect rect = item.GetRect(0);
                    if (rect.Bottom > y)
                    {
                        mainPre = item;
                        y = rect.Bottom;
                    }
                }

                if (mainPre == null)
                {
                    return;
                }

                Dictionary<MyPoint, DesignerItem> connectors = new Dictionary<MyPoint, DesignerItem>();

                bool isRight = false;
                Avalonia.Point center = mainPre.GetCenter();
                foreach (DesignerItem item in mainPreBlocks)
                {
                    Avalonia.Point itemCentet = item.GetCenter();
                    if (itemCentet.X > center.X && itemCentet.Y < center.Y)
                    {
                        isRight = true;
                        break;
                    }
                }

                if (!isRight)
                {
                    double y2 = 0;
                    foreach (DesignerItem item in mainPreBlocks)
                    {
                        Avalonia.Rect rect = item.GetRect(0);
                        if (rect.Bottom > y2)
                        {
                            mainPre = item;
                            y2 = rect.Bottom;
                        }
                    }
                }


                Avalonia.Point centerMainPre = mainPre.GetCenter();
                treePoint.Y = centerMainPre.Y + (mainPre.Height + mainPre.Height / 2);

                // Creates, or reuses, the point where the row meets the lane; its "InOut"
                // connector is the start of the final upward link.
                DesignerItem pointConnector = GetConnector(ref connectors, treePoint);

                if (pointConnector == null)
                {
                    return;
                }

                Connector startConnector = pointConnector.GetConnector("InOut");
                if (startConnector == null)
                {
                    return;
                }

                // Each source gets a point on the row directly below its own center. Its existing
                // connections to the target are re-sunk onto that point, and the point is linked
                // to the lane point. Sources whose X positions are within 20 units of each other
                // share one point.
                foreach (DesignerItem item in mainPreBlocks)
                {
                    MyPoint itemCentet = (MyPoint)item.GetCenter();
                    MyPoint pointLeft = itemCentet;
                    MyPoint pointRight = itemCentet;

                    // The right-hand point moves to the lane's X and drops by the block width; it
                    // is only used when the distance comparison favours it.
                    pointRight.X = treePoint.X;
                    pointRight.Y += item.Width;
                    
                    pointLeft.Y = treePoint.Y;

                    double distLeft = MyPoint.Distance(pointLeft, itemCentet);
                    double distRight = MyPoint.Distance(pointRight, itemCentet);

                    distRight = double.MaxValue;

                    if (distLeft < distRight)
                    {
                        Connector leftConnector = GetConnector(ref connectors, pointLeft).GetConnector("InOut");
                        Functionality.Connection[] connections = Diagram.DesignerCanvas.GetConnections(item, mainBlock);
                        foreach (Functionality.Connection con in connections)
                        {
                            con.Sink = leftConnector;
                        }

                        Functionality.Connection conNew = new Functionality.Connection(leftConnector, startConnector);
                        Diagram.DesignerCanvas.Children.Add(conNew);
                    }
                    else
                    {
                        Connector rightConnector = GetConnector(ref connectors, pointRight).GetConnector("InOut");
                        Functionality.Connection[] connections = Diagram.DesignerCanvas.GetConnections(item, mainBlock);
                        foreach (Functionality.Connection con in connections)
                        {
                            con.Sink = rightConnector;
                        }

                        Functionality.Connection conNew = new Functionality.Connection(rightConnector, endConnector);
                        Diagram.DesignerCanvas.Children.Add(conNew);

                    }

                }


                // Closes the route by linking the lane point to the target's input connector.
                Functionality.Connection connectionNew = new Functionality.Connection(pointConnector.GetConnector("InOut"), endConnector);
                Diagram.DesignerCanvas.Children.Add(connectionNew);

            }
            catch
            {
                ;
            }
            finally
            {
                Settings.Instance.SettingAutoConnectBlock = autoConnect;
                Settings.Instance.SettingAutoPositioningBlock = autoPosition;
                Settings.Instance.SettingAutoGlueBlocks = autoGlueBlock;
            }
        }

        /// <summary>
        /// Returns an existing point connector whose key lies within 20 units of the requested
        /// point on both axes. Otherwise it adds a new connector point to the diagram at that point
        /// and records it, so nearby requests resolve to the same item.
        /// </summary>
        private DesignerItem GetConnector(ref Dictionary<MyPoint, DesignerItem> connectors, MyPoint point)
        {
            foreach (var conn in connectors)
            {
                MyPoint myPoint = conn.Key;
                if (Math.Abs(myPoint.X - point.X) < 20 && Math.Abs(myPoint.Y - point.Y) < 20)
                {
                    return conn.Value;
                }
            }

            DesignerItem connectionPoint = Diagram.AddConnectorPoint(point);
            connectors[point] = connectionPoint;
            return connectionPoint;
        }

    }

    /// <summary>
    /// A grid-layout copy of one diagram item, holding its capture order, its parent in the capture
    /// tree, and its outgoing connections.
    /// </summary>
    class BlockItem
    {
        public Guid ID { get; set; }
        public int Index { get; set; }
        public string InternalName { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        /// <summary>
        /// The position doubles as the placed flag, so a block left at (0,0) is treated as not yet
        /// placed.
        /// </summary>
        public bool IsProcessed => X != 0 || Y != 0;

        public BlockItem Parent;

        public List<ConnectionItem> Connections = new List<ConnectionItem>();

        public BlockItem(BlockItem parent, DesignerItem desItem)
        {
            Parent = parent;
            ID = desItem.ID;
            InternalName = desItem.InternalName;
        }

        /// <summary>
        /// Walks up the Parent chain for as long as the parent is placed in the same column, and
        /// returns the topmost block of that vertical run.
        /// </summary>
        internal BlockItem GetHeadBlock()
        {
            if(Parent == null)
            {
                return this;
            }
            else if(Parent.IsProcessed && Parent.X == this.X)
            {
                return Parent.GetHeadBlock();
            }
            return this;
        }

        /// <summary>
        /// Returns Parent only when Parent's Bottom connection leads to this block; otherwise it
        /// returns null.
        /// </summary>
        internal BlockItem GetTopBlock()
        {
            foreach (var item in Parent.Connections)
            {
                if (item.Orientation == ConnectorOrientation.Bottom && item.Sink == this)
                {
                    return Parent;
                }
            }
            return null;
        }


        /// <summary>
        /// Two blocks are equal when they come from the same DesignerItem ID, which is what
        /// List.Contains relies on in GetChildBlocks.
        /// </summary>
        public override bool Equals(object obj)
        {
            BlockItem blockItem = obj as BlockItem;
            if (blockItem == null)
            {
                return false;
            }
            return blockItem.ID == ID;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return $"{ID} => {X} ; {Y}";
        }
    }

    /// <summary>
    /// One outgoing link in the layout tree; Orientation and Name are copied from the source
    /// connector and steer where PlacementBlock puts the sink.
    /// </summary>
    class ConnectionItem
    {
        public ConnectorOrientation Orientation { get; set; }

        public BlockItem Source { get; set; }

        public BlockItem Sink { get; set; }

        public string Name { get; set; } = "";
    }

}
