/*
 * Reads boxes from a JSON file, skips any narrower or shorter than the minimum, and converts each
 * from position and size to edges. A later entry whose rounded edges and type match an earlier one
 * is dropped, and input order is kept.
 */
using System.Text.Json;

namespace TableDetector;

internal static class BoxLoader
{
    public static List<Box> Load(string path, int minBoxSize)
    {
        var raw = JsonSerializer.Deserialize<List<RawBox>>(File.ReadAllText(path))
            ?? throw new InvalidOperationException("Could not deserialize JSON boxes.");

        var boxes = new List<Box>();
        var seen = new HashSet<string>();

        foreach (var item in raw)
        {
            if (item.Width < minBoxSize || item.Height < minBoxSize)
            {
                continue;
            }

            var left = item.X;
            var top = item.Y;
            var right = item.X + item.Width;
            var bottom = item.Y + item.Height;

            // Math.Round sends halves to the even neighbour, so edges of 1.5 and 2.5 both key as
            // 2.
            var key = $"{Math.Round(left)}:{Math.Round(top)}:{Math.Round(right)}:{Math.Round(bottom)}:{item.Type}";
            if (!seen.Add(key))
            {
                continue;
            }

            boxes.Add(new Box(left, top, right, bottom, item.Type));
        }

        return boxes;
    }
}
