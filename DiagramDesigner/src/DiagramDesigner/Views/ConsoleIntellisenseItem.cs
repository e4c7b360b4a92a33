/*
 * Plain data holder pairing display text with an Avalonia bitmap and a description; ToString
 * returns the text.
 */
namespace DiagramDesigner.Views;

using Avalonia.Media.Imaging;

public class ConsoleIntellisenseItem
{
    public string Text { get; set; }
    public Bitmap Image { get; set; }
    public override string ToString()
    {
        return Text;
    }

    /// <summary>
    /// Starts empty, while Text and Image stay null until assigned.
    /// </summary>
    public string Description { get; set; } = "";
}
