using Avalonia.Controls;
namespace DiagramDesigner.Functionality
{
    public partial class DesignerCanvas : Canvas
    {
    }
}
