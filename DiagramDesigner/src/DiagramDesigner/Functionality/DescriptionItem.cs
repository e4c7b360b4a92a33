using Avalonia;
using Avalonia.Controls;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// A note beside a block showing the block's description (while "always show descriptions" is
    /// on); the view's DescriptionItem template draws it.
    /// </summary>
    public class DescriptionItem : ContentControl
    {
        public static readonly StyledProperty<string> DescriptionProperty =
            AvaloniaProperty.Register<DescriptionItem, string>(nameof(Description), "");

        public string Description
        {
            get => GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public DescriptionItem()
        {
            IsHitTestVisible = false;
        }
    }
}
