/*
 * Image placement choices: none, left, top, image only, or docked at the top.
 */
namespace DiagramDesigner.Models
{
    public enum ImageBlockType
    {
        NoImage,
        LeftImage,
        TopImage,
        OnlyImage,
        TopImageDock,
        TopImageDockSmall,
    }
}
