/*
 * Makes a toolbox entry draggable. A press records the point and the event that began it. The next
 * pointer move with the left button still down starts a copy drag that carries a cloned settings
 * object and the item's width and height. The start point is cleared before the drag begins, so
 * one press starts at most one drag.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Functionality
{
    public class ToolboxItem : ContentControl
    {
        private Point? dragStartPoint;
        // Avalonia 12 starts a drag from the press that began it
        private PointerPressedEventArgs dragStartEvent;

        protected override Type StyleKeyOverride => typeof(ToolboxItem);

        protected override void OnPointerPressed(PointerPressedEventArgs e)
        {
            base.OnPointerPressed(e);
            dragStartPoint = e.GetPosition(this);
            dragStartEvent = e;
        }

        protected override void OnPointerMoved(PointerEventArgs e)
        {
            try
            {
                base.OnPointerMoved(e);

                var point = e.GetCurrentPoint(this);
                // Moving with the left button released drops the pending start, so a later move
                // can't begin a drag without a fresh press.
                if (!point.Properties.IsLeftButtonPressed)
                    dragStartPoint = null;

                if(this.dragStartPoint.HasValue)
                {
                    // package the data for the drag operation
                    DragObject dragObject = new DragObject();
                    dragObject.Data = (this.Content as ToolboxItemSettings).DeepClone();
                    ToolboxItemSettings setting = this.Content as ToolboxItemSettings;
                    dragObject.DesiredSize = new Size(setting.Width, setting.Height);

                    // initiate the drag-and-drop operation
                    dragStartPoint = null;
                    DragDrop.DoDragDropAsync(dragStartEvent, dragObject, DragDropEffects.Copy);
                    e.Handled = true;
                }
            } catch { }
        }
    }
}
