using Avalonia.Controls.Primitives;
namespace DiagramDesigner.Controls
{
    public class ResizeThumb : Thumb
    {
    }
}
