using Avalonia.Controls;
namespace DiagramDesigner.Controls
{
    public class TabControlEx : TabControl
    {
    }
}
