using System.Collections.Generic;
using System.Linq;
using Avalonia.Controls;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// The selected blocks and connections of one canvas. Blocks of a group are selected together.
    /// </summary>
    public class SelectionService
    {
        private readonly DesignerCanvas designerCanvas;

        public SelectionService(DesignerCanvas canvas)
        {
            designerCanvas = canvas;
        }

        public List<ISelectable> CurrentSelection { get; } = new List<ISelectable>();

        /// <summary>
        /// Set by an item that took the pointer press, so the canvas behind it does not clear the
        /// selection for the same press.
        /// </summary>
        public bool SelectedBlocking { get; set; }

        internal void SelectItem(ISelectable item)
        {
            ClearSelection(false);
            AddToSelection(item);
        }

        internal void AddToSelection(ISelectable item)
        {
            if (item is IGroupable groupable)
            {
                foreach (var member in GetGroupMembers(groupable).OfType<ISelectable>())
                {
                    member.IsSelected = true;
                    if (!CurrentSelection.Contains(member)) CurrentSelection.Add(member);
                }
            }
            else
            {
                item.IsSelected = true;
                if (!CurrentSelection.Contains(item)) CurrentSelection.Add(item);
            }
            designerCanvas.OnSelectedItemChanged();
        }

        internal void RemoveFromSelection(ISelectable item)
        {
            if (item is IGroupable groupable)
            {
                foreach (var member in GetGroupMembers(groupable).OfType<ISelectable>())
                {
                    member.IsSelected = false;
                    CurrentSelection.Remove(member);
                }
            }
            else
            {
                item.IsSelected = false;
                CurrentSelection.Remove(item);
            }
            designerCanvas.OnSelectedItemChanged();
        }

        internal void ClearSelection() => ClearSelection(true);

        private void ClearSelection(bool notify)
        {
            foreach (var item in CurrentSelection.ToList())
                item.IsSelected = false;
            CurrentSelection.Clear();
            if (notify) designerCanvas.OnSelectedItemChanged();
        }

        internal void SelectAll()
        {
            ClearSelection(false);
            foreach (var item in designerCanvas.Children.OfType<ISelectable>())
            {
                item.IsSelected = true;
                CurrentSelection.Add(item);
            }
            designerCanvas.OnSelectedItemChanged();
        }

        /// <summary>
        /// Selects every block and connection, to copy the whole diagram as a template.
        /// </summary>
        internal void SelectAllForTemplate() => SelectAll();

        internal bool Contains(ISelectable item) => CurrentSelection.Contains(item);

        internal DesignerItem GetSelectedDesignItem() =>
            CurrentSelection.OfType<DesignerItem>().FirstOrDefault();

        internal Connection GetSelectedConnection() =>
            CurrentSelection.OfType<Connection>().FirstOrDefault();

        /// <summary>
        /// The items of the item's group (itself when it is in none).
        /// </summary>
        internal List<IGroupable> GetGroupMembers(IGroupable item)
        {
            var list = designerCanvas.Children.OfType<IGroupable>().ToList();
            var root = item;
            while (root.ParentID != System.Guid.Empty)
            {
                var parent = list.FirstOrDefault(g => g.ID == root.ParentID);
                if (parent == null) break;
                root = parent;
            }
            var result = new List<IGroupable> { root };
            for (int i = 0; i < result.Count; i++)
                result.AddRange(list.Where(g => g.ParentID == result[i].ID && !result.Contains(g)));
            return result;
        }
    }
}
