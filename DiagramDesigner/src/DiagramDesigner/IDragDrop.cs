/*
 * Drag-and-drop contract: whether an object can be dragged, and check-then-accept methods for a
 * dropped object or a list of files.
 */
using System.Collections.Specialized;

namespace DiagramDesigner 
{
    public interface IDragDrop
    {
        bool CanDrag { get; }
        bool CanDrop(IDragDrop draggedObject);
        bool Drop(IDragDrop draggedObject);
        bool CanDropFiles(StringCollection draggedList);
        bool DropFiles(StringCollection draggedList);
    }
}
