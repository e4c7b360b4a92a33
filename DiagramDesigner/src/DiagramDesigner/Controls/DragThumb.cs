/*
 * Moves the selected designer items while this thumb is dragged, and resolves each drag by
 * auto-insert, auto-replace, gluing or auto-positioning on the canvas. DragStarted caches the
 * owning item, its canvas and scroll viewer, and records the start point. DragDelta shifts the
 * selection, and blocks attached to it, while the pointer is inside an inner viewport. A 2 ms
 * timer keeps nudging the selection by 5 units per tick while the pointer sits past an edge.
 * DragCompleted settles the preview connection created during the drag, then clears the shared
 * state and stops the timer.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Reactive;
using Avalonia.Threading;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DiagramDesigner.Controls;

/// <summary>
///     This control is based on the Thumb control and is used by the DesignerItem control for moving the item around.
/// </summary>
public class DragThumb : Thumb
{
    /// <summary>
    /// Preview connection created or updated by CheckAutoCreateConnection during a drag; it is
    /// removed on auto-insert or auto-replace, and otherwise kept and made solid on completion.
    /// </summary>
    private Connection? lastAutoCreatedConnection;
    /// <summary>
    /// Set in DragStarted and cleared in DragCompleted; timer ticks do nothing while it is false.
    /// </summary>
    private bool _dragStarted;
    private Point _startDragPosition;

    /// <summary>
    /// Scroll-viewer pointer position at the previous timer tick; the tick's default step is the
    /// difference from it.
    /// </summary>
    private Point _lastMousePosition;
    private DispatcherTimer _timer;
    private DesignerItem? _designerItem;
    private DesignerCanvas? _designer;
    private ScrollViewer _scrollViewer;
    private double _lastHorizontalChange, _lastVerticalChange;

    public DragThumb()
    {
        DragDelta += DragThumb_DragDelta;
        DragCompleted += DragThumb_DragCompleted;
        DragStarted += DragThumb_DragStarted;

        // DragDelta stops and restarts this timer on each in-viewport delta; its ticks run
        // OnStopMouseMove and keep firing while the pointer is past an edge.
        _timer = new DispatcherTimer()
        {
            Interval = TimeSpan.FromMilliseconds(2)
        };

        _timer.Tick += OnStopMouseMove;

        DoubleTapped += DragThumb_DoubleTapped;
    }

    /// <summary>
    /// The item is only known after a drag has cached it, so double taps before that are ignored.
    /// </summary>
    private void DragThumb_DoubleTapped(object? sender, TappedEventArgs e)
    {
        if (_designerItem != null)
            _designerItem.toDoubleTapped(e);
    }

    /// <summary>
    /// Thumb's own press handling runs first, then the press is forwarded to the cached item, if
    /// any.
    /// </summary>
    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);

        _designerItem?.toPointerPressed(e);
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);

        _designerItem?.toPointerReleased(e);
    }

    /// <summary>
    /// Timer tick: while the pointer is outside the inner viewport, steps every selected item
    /// toward the crossed edge and rechecks the preview connection.
    /// </summary>
    private void OnStopMouseMove(object? sender, EventArgs e)
    {
        if (!_dragStarted) return;

        if (_designerItem == null) return;
        if (_designer == null) return;

        if (!_designerItem.IsSelected) return;

        var nowMousePosition = App.MainModel.ScrollPointerPoint ?? new Point(0, 0);
        var viewport = GetViewport();

        // The default step is the pointer movement since the last tick, and each crossed edge
        // overrides its axis with ±5. Example: an 800×600 viewport gives Rect(50,50,700,500), and
        // a pointer at X 720 exceeds 700, so diff.X becomes 5.
        var diff = (MyPoint)(nowMousePosition - _lastMousePosition);

        if (nowMousePosition.X > viewport.Width)
            diff.X = 5;
        if (nowMousePosition.Y > viewport.Height)
            diff.Y = 5;
        if (nowMousePosition.X < viewport.X)
            diff.X = -5;
        if (nowMousePosition.Y < viewport.Y)
            diff.Y = -5;

        if (!viewport.Contains(nowMousePosition))
        {
            var items = _designer.SelectionService.CurrentSelection.OfType<DesignerItem>();

            // The smallest left and top over the selection decide, per axis, whether the step is
            // allowed.
            FindMinValues(items, out var minLeft, out var minTop);

            //не даем вывести блок за 0
            if (minLeft < 0.1)
                diff.X = 0;
            if (minTop < 0.1)
                diff.Y = 0;

            foreach (var item in items)
                item.AddToLeft(diff.X)
                    .AddToTop(diff.Y);
            _designerItem.BringIntoView();
            // Requests a new layout measure after item positions change.
            _designer.InvalidateMeasure();

            _designer.CheckAutoCreateConnection(_designerItem, ref lastAutoCreatedConnection);
        }

        // Updated on every tick, even inside the viewport, so the next default step covers only
        // the movement since this tick.
        _lastMousePosition = nowMousePosition;
    }

    /// <summary>
    /// With no items both values stay double.MaxValue, which the callers' Math.Max and &lt; 0.1
    /// checks treat as no limit.
    /// </summary>
    private static void FindMinValues(IEnumerable<DesignerItem> designerItems, out double minLeft, out double minTop)
    {
        minLeft = double.MaxValue;
        minTop = double.MaxValue;
        foreach (var item in designerItems)
        {
            var left = item.GetLeft();
            var top = item.GetTop();
            minLeft = Math.Min(left, minLeft);
            minTop = Math.Min(top, minTop);
        }
    }

    /// <summary>
    /// Caches the item, canvas and scroll viewer once each (??=) and records the start point in
    /// designer coordinates for DragCompleted's 10-unit threshold; any exception is caught and
    /// ignored.
    /// </summary>
    private void DragThumb_DragStarted(object? sender, VectorEventArgs e)
    {
        try
        {
            _designerItem ??= DataContext as DesignerItem;
            _designer ??= _designerItem.FindParent<DesignerCanvas>();

            _scrollViewer ??= _designer.FindParent<ScrollViewer>();

            _dragStarted = true;
            _startDragPosition = App.MainModel.DesignerPointerPoint ?? new Point(0, 0);
        }
        catch { }
    }

    private void DragThumb_DragDelta(object sender, VectorEventArgs e)
    {
        try
        {
            if (_designerItem == null || _designer == null) return;

            if (!_designerItem.IsSelected) return;

            // This is a lazy query that FindMinValues, the loop and Count each enumerate again, so
            // each pass sees the current selection.
            var items = _designer.SelectionService.CurrentSelection.OfType<DesignerItem>();
            
            // Example: minLeft 3 with a delta of -10 gives Math.Max(-3, -10) = -3, so the leftmost
            // item lands exactly at 0.
            FindMinValues(items, out double minLeft, out double minTop);

            // Only move the selected elements, if would no element leave the designer area 
            double dragDeltaX = Math.Max(-minLeft, e.Vector.X);
            double dragDeltaY = Math.Max(-minTop, e.Vector.Y);

            var nowMousePosition = App.MainModel.ScrollPointerPoint ?? new Point(0, 0);
            var viewport = GetViewport();

            if (viewport.Contains(nowMousePosition))
            {
                // Restarting resets the interval, so a tick comes only 2 ms after the latest
                // in-viewport delta.
                _timer.Stop();
                _timer.Start();

                foreach (var item in items)
                {
                    item.AddToLeft(dragDeltaX).AddToTop(dragDeltaY);

                    var needGlueBlocks = false;

                    // Attached blocks follow the item unless the InvertAltKeyOnDrag setting is on.
                    if (!Settings.Instance.InvertAltKeyOnDrag)
                        needGlueBlocks = true;
                    if (needGlueBlocks)
                    {
                        // Collapsible items drag their connected child blocks (find_parents:
                        // false), and other items drag their glued blocks. Selected blocks are
                        // skipped because the outer loop already moves them and would otherwise
                        // double their step.
                        if (item.IsCollapsedEnabled)
                        {
                            var chilren_blocks = _designer.GetConnectedBlocks(item, find_parents: false);

                            foreach (var block in chilren_blocks)
                            {
                                if (_designer.SelectionService.Contains(block)) continue;

                                block.AddToLeft(dragDeltaX).AddToTop(dragDeltaY);
                            }
                        }
                        else
                            foreach (var block in _designer.GetGlueBlocks(item))
                            {
                                if (_designer.SelectionService.Contains(block)) continue;

                                block.AddToLeft(dragDeltaX).AddToTop(dragDeltaY);
                            }
                    }
                }

                 _designer.InvalidateMeasure();

                _designerItem.BringIntoView();
            }

            _lastHorizontalChange = e.Vector.X;
            _lastVerticalChange = e.Vector.Y;

            // Runs on every delta, even outside the viewport, to create or update the preview
            // connection.
            _designer.CheckAutoCreateConnection(_designerItem, ref lastAutoCreatedConnection);

            // Auto-insert and auto-replace are checked only when a single item is dragged. If
            // either becomes active, the preview connection is taken off the canvas and disposed.
            if (items.Count() == 1)
            {
                _designer.ParentModel.CheckAutoInsertBlock(_designerItem);
                _designer.ParentModel.CheckAutoReplaceBlock(_designerItem);


                if (_designerItem.IsAutoInsertBlock || _designerItem.IsAutoReplaceBlock)
                    if (lastAutoCreatedConnection != null)
                    {
                        _designer.Children.Remove(lastAutoCreatedConnection);
                        lastAutoCreatedConnection.Dispose();
                        lastAutoCreatedConnection = null;
                    }
            }

            e.Handled = true;
        }
        catch { }
    }


    /// <summary>
    /// The scroll viewer's viewport inset by 50 units on each side; for 800×600 this is (50, 50,
    /// 700, 500).
    /// </summary>
    private Rect GetViewport()
    {        
        var w = _scrollViewer.Viewport.Width - 100;
        var h = _scrollViewer.Viewport.Height - 100;

        var viewport = new Rect(50, 50, w, h);
        return viewport;
    }

    /// <summary>
    /// Auto-insert or auto-replace take priority and drop the preview connection; otherwise gluing
    /// and auto-positioning may run and the preview connection is kept.
    /// </summary>
    private void DragThumb_DragCompleted(object? sender, VectorEventArgs e)
    {
        try
        {

            // The item and canvas are resolved again from DataContext and the parent, not from the
            // cached fields.
            var designerItem = DataContext as DesignerItem;
            if (designerItem == null)
                return;

            var designer = designerItem.GetParent() as DesignerCanvas;
            var nowMousePosition = App.MainModel.DesignerPointerPoint ?? new Point(0, 0);

            if (designerItem.IsAutoInsertBlock)
            {
                if (lastAutoCreatedConnection != null)
                {
                    designer.Children.Remove(lastAutoCreatedConnection);
                    lastAutoCreatedConnection.Dispose();
                    lastAutoCreatedConnection = null;
                }
                // Commits the insert, then clears the item's pending flag and connection.
                designer.ParentModel.SetAutoInsertBlock(designerItem);
                designerItem.IsAutoInsertBlock = false;
                designerItem.AutoInsertBlockConnection = null;
            }
            else if (designerItem.IsAutoReplaceBlock)
            {
                if (lastAutoCreatedConnection != null)
                {
                    designer.Children.Remove(lastAutoCreatedConnection);
                    lastAutoCreatedConnection.Dispose();
                    lastAutoCreatedConnection = null;
                }

                designer.ParentModel.SetAutoReplaceBlock(designerItem);
                designerItem.IsAutoReplaceBlock = false;
                designerItem.AutoReplaceBlockBlock = null;
            }
            else
            {
                if (Settings.Instance.SettingAutoPositioningBlock || Settings.Instance.SettingAutoGlueBlocks)
                {

                    var isUpBlockGlue = false;

                    if (Settings.Instance.SettingAutoGlueBlocks)
                    {
                        // Gluing either upward or downward counts as glued and suppresses
                        // auto-positioning below.
                        var isGlueBlock = designer.GlueBlocks(designerItem, ignore_vertical_signal: false, load_mode: false);

                        var isGlueDownBlock = designer.GlueBlocksDown(designerItem);

                        isUpBlockGlue = isGlueBlock || isGlueDownBlock;
                    }

                    if (Settings.Instance.SettingAutoPositioningBlock && !isUpBlockGlue)
                    {

                        // The pointer must move more than 10 units on either axis; for example, a
                        // start of (100,100) and an end of (105,112) pass because difY is 12.
                        var difX = Math.Abs(nowMousePosition.X - _startDragPosition.X);
                        var difY = Math.Abs(nowMousePosition.Y - _startDragPosition.Y);

                        if (difX > 10 || difY > 10)
                            designer.OrganizePosition(designerItem);
                    }
                }
                // Clearing the dash pattern turns the preview into a solid connection that stays
                // on the canvas, and dropping the field makes the next drag start a new preview.
                if (lastAutoCreatedConnection != null && lastAutoCreatedConnection.StrokeDashArray != null)
                    lastAutoCreatedConnection.StrokeDashArray = null;

                lastAutoCreatedConnection = null;
            }


            // The same 10-unit threshold decides whether the canvas raises its children-changed
            // notification.
            if (Math.Abs(nowMousePosition.X - _startDragPosition.X) > 10  ||
                Math.Abs(nowMousePosition.Y - _startDragPosition.Y) > 10)
            {
                designer.OnChildrenChanged(this, EventArgs.Empty);
            }

            // Resets the shared drag state so later timer ticks do nothing.
            _dragStarted = false;
            _timer.Stop();
            _lastHorizontalChange = 0;
            _lastVerticalChange = 0;

        }
        catch { }
    }
}
