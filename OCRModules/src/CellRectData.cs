/*
 * A rectangle on the page and the text read inside it.
 */
using System.Drawing;

namespace OCRModules;



public class CellRectData
{
    public Rectangle Rect { get; set; } = Rectangle.Empty;
    public string Value { get; set; } = "";
}
