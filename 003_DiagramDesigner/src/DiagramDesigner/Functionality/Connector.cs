using Avalonia.Controls.Primitives;
namespace DiagramDesigner.Functionality
{
    public partial class Connector : TemplatedControl
    {
    }
}
