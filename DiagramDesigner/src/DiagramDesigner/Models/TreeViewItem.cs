using MVVM_Framework;

namespace DiagramDesigner.Models
{
    /// <summary>
    /// Base of the nodes of the solution and project trees: the state the tree view binds to.
    /// </summary>
    public abstract class TreeViewItem : BindableBase
    {
        private bool _isExpanded;
        private bool _isSelected;
        private bool _isEditMode;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// True while the node's name is being edited in place.
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetProperty(ref _isEditMode, value);
        }
    }
}
