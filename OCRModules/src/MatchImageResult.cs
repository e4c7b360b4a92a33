/*
 * Holds an image-match outcome: one rectangle, a rectangle array, and counts of matches and
 * stamps.
 */
using SkiaSharp;
using System.Drawing;
using static MainHelpers.ImageExtensions;

namespace OCRModules;

public class MatchImageResult
{
    public Rectangle Rect { get; set; } = Rectangle.Empty;
    public Rectangle[] Rects { get; set; } = new Rectangle[0];
    public int CountMatches { get; set; }
    public int CountStamps { get; set; }
}
