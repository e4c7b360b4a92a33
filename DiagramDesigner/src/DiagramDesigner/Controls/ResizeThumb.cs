using System;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.VisualTree;
using DiagramDesigner.Functionality;

namespace DiagramDesigner.Controls
{
    /// <summary>
    /// A handle on the edge or corner of a selected block: dragging it resizes the selected
    /// blocks (proportional blocks keep their aspect).
    /// </summary>
    public class ResizeThumb : Thumb
    {
        private DesignerItem designerItem;
        private DesignerCanvas designerCanvas;

        public ResizeThumb()
        {
            DragStarted += ResizeThumb_DragStarted;
            DragDelta += ResizeThumb_DragDelta;
            DragCompleted += ResizeThumb_DragCompleted;
        }

        private void ResizeThumb_DragStarted(object sender, VectorEventArgs e)
        {
            designerItem = this.GetVisualAncestors().OfType<DesignerItem>().FirstOrDefault();
            designerCanvas = designerItem?.GetVisualAncestors().OfType<DesignerCanvas>().FirstOrDefault();
        }

        private void ResizeThumb_DragDelta(object sender, VectorEventArgs e)
        {
            if (designerItem == null || designerCanvas == null) return;
            foreach (var item in designerCanvas.SelectionService.CurrentSelection.OfType<DesignerItem>())
            {
                double width = double.IsNaN(item.Width) ? item.Bounds.Width : item.Width;
                double height = double.IsNaN(item.Height) ? item.Bounds.Height : item.Height;
                double dx = 0, dy = 0, dw = 0, dh = 0;

                switch (VerticalAlignment)
                {
                    case VerticalAlignment.Bottom:
                        dh = Math.Max(-(height - item.MinHeight), e.Vector.Y);
                        break;
                    case VerticalAlignment.Top:
                        dh = -Math.Min(height - item.MinHeight, e.Vector.Y);
                        dy = -dh;
                        break;
                }
                switch (HorizontalAlignment)
                {
                    case HorizontalAlignment.Right:
                        dw = Math.Max(-(width - item.MinWidth), e.Vector.X);
                        break;
                    case HorizontalAlignment.Left:
                        dw = -Math.Min(width - item.MinWidth, e.Vector.X);
                        dx = -dw;
                        break;
                }
                if (item.Proportional && width > 0 && height > 0)
                {
                    // the larger change decides, the other follows the aspect
                    double scale = Math.Abs(dw / width) > Math.Abs(dh / height) ? (width + dw) / width : (height + dh) / height;
                    double newWidth = width * scale, newHeight = height * scale;
                    if (dx != 0) dx = width - newWidth;
                    if (dy != 0) dy = height - newHeight;
                    dw = newWidth - width;
                    dh = newHeight - height;
                }
                item.Width = width + dw;
                item.Height = height + dh;
                if (dx != 0) item.AddToLeft(dx);
                if (dy != 0) item.AddToTop(dy);
            }
            designerCanvas.InvalidateMeasure();
            e.Handled = true;
        }

        private void ResizeThumb_DragCompleted(object sender, VectorEventArgs e)
        {
            designerCanvas?.ParentModel?.PushToUndoList();
        }
    }
}
