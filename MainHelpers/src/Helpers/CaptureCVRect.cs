using System.Collections.Generic;
using MyShapes;
using Newtonsoft.Json;

namespace Helpers;

/// <summary>
/// A region found on a screenshot by the CV recognisers (SherpaCV, TableDetector, Tesseract):
/// X, Y, Width, Height and Type are read from their JSON output; a table carries its cells.
/// Rect is where the region is drawn or hit-tested, set by the reader; Parent links a cell to its
/// table.
/// </summary>
public class CaptureCVRect
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public int Type { get; set; }
    public string Text { get; set; }
    public bool IsLabel { get; set; }
    public List<CaptureCVRect> Cells { get; set; }

    [JsonIgnore]
    public CaptureCVRect Parent { get; set; }

    [JsonIgnore]
    public MyRect Rect;

    /// <summary>
    /// A new region with nothing in it (a fresh one each time, so no caller changes another's).
    /// </summary>
    public static CaptureCVRect Empty => new CaptureCVRect();

    public bool IsEmpty => Rect.IsEmpty && X == 0 && Y == 0 && Width == 0 && Height == 0;

    /// <summary>
    /// Two regions are equal when their Rects are.
    /// </summary>
    public bool Equals(CaptureCVRect other)
    {
        return other != null && Rect.Equals(other.Rect);
    }

    public bool Equals(MyRect rect)
    {
        return Rect.Equals(rect);
    }
}

/// <summary>
/// The Type values of a <see cref="CaptureCVRect"/> that a table detector gives.
/// </summary>
public enum CaptureCVType
{
    Table = 4,
    TableCell = 5,
}
