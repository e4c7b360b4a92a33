using Avalonia.Controls;
namespace DiagramDesigner.Functionality
{
    public class DescriptionItem : ContentControl
    {
    }
}
