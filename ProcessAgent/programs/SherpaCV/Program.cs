using System.Text.Json;
using SkiaSharp;

namespace SherpaCV;

/// <summary>
/// Finds the controls on a screenshot: SherpaCV "image.png" "result.json". The agent reads the
/// result as a list of regions {X, Y, Width, Height, Type} in the image's pixels: Type 3 is an
/// empty check box, 4 a checked one, 0 any other framed or filled control (button, field).
/// Exit code 0 when the result was written.
/// </summary>
public static class Program
{
    public record Region(int X, int Y, int Width, int Height, int Type);

    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: SherpaCV <image> <result.json>");
            return 2;
        }
        try
        {
            using var bmp = SKBitmap.Decode(args[0]);
            if (bmp == null)
            {
                Console.Error.WriteLine($"can't read the image '{args[0]}'");
                return 1;
            }
            File.WriteAllText(args[1], JsonSerializer.Serialize(Recognize(bmp)));
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }

    /// <summary>
    /// Pixels that stand out from the background (its most frequent colour) are joined into
    /// connected shapes; a shape whose bounding box is framed by it, or which fills its box, is a
    /// control. A small square frame is a check box, checked when its inside is marked.
    /// </summary>
    public static List<Region> Recognize(SKBitmap bmp)
    {
        int w = bmp.Width, h = bmp.Height;
        var colors = new SKColor[w * h];
        var counts = new Dictionary<int, int>();
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                var c = bmp.GetPixel(x, y);
                colors[y * w + x] = c;
                int key = (c.Red >> 3) << 10 | (c.Green >> 3) << 5 | (c.Blue >> 3);
                counts[key] = counts.GetValueOrDefault(key) + 1;
            }
        int bgKey = counts.MaxBy(p => p.Value).Key;
        int bgR = (bgKey >> 10 & 31) << 3, bgG = (bgKey >> 5 & 31) << 3, bgB = (bgKey & 31) << 3;

        var mark = new bool[w * h];
        for (int i = 0; i < mark.Length; i++)
        {
            var c = colors[i];
            mark[i] = Math.Abs(c.Red - bgR) + Math.Abs(c.Green - bgG) + Math.Abs(c.Blue - bgB) > 60;
        }

        var label = new int[w * h];
        var result = new List<Region>();
        var stack = new Stack<int>();
        int next = 0;
        for (int start = 0; start < mark.Length; start++)
        {
            if (!mark[start] || label[start] != 0) continue;
            next++;
            int minX = w, minY = h, maxX = -1, maxY = -1, count = 0;
            label[start] = next;
            stack.Push(start);
            while (stack.Count > 0)
            {
                int p = stack.Pop();
                int px = p % w, py = p / w;
                count++;
                minX = Math.Min(minX, px); maxX = Math.Max(maxX, px);
                minY = Math.Min(minY, py); maxY = Math.Max(maxY, py);
                for (int dy = -1; dy <= 1; dy++)
                    for (int dx = -1; dx <= 1; dx++)
                    {
                        int nx = px + dx, ny = py + dy;
                        if (nx < 0 || ny < 0 || nx >= w || ny >= h) continue;
                        int n = ny * w + nx;
                        if (mark[n] && label[n] == 0)
                        {
                            label[n] = next;
                            stack.Push(n);
                        }
                    }
            }

            int bw = maxX - minX + 1, bh = maxY - minY + 1;
            if (bw < 8 || bh < 8) continue;
            bool filled = count >= bw * bh * 9 / 10 && bw >= 16;
            bool framed = Framed(label, w, next, minX, minY, maxX, maxY);
            if (!filled && !framed) continue;

            int type = 0;
            if (framed && bw <= 40 && bh <= 40 && Math.Abs(bw - bh) <= Math.Max(2, bw / 8))
                type = Marked(mark, w, minX + 3, minY + 3, maxX - 3, maxY - 3) ? 4 : 3;
            result.Add(new Region(minX, minY, bw, bh, type));
        }
        return result.OrderBy(r => r.Y).ThenBy(r => r.X).ToList();
    }

    /// <summary>Whether the shape covers at least 85% of its bounding box's edges.</summary>
    static bool Framed(int[] label, int w, int id, int minX, int minY, int maxX, int maxY)
    {
        int on = 0, all = 0;
        for (int x = minX; x <= maxX; x++)
        {
            all += 2;
            if (label[minY * w + x] == id) on++;
            if (label[maxY * w + x] == id) on++;
        }
        for (int y = minY + 1; y < maxY; y++)
        {
            all += 2;
            if (label[y * w + minX] == id) on++;
            if (label[y * w + maxX] == id) on++;
        }
        return on * 100 >= all * 85;
    }

    /// <summary>Whether more than 8% of the area inside the frame is marked.</summary>
    static bool Marked(bool[] mark, int w, int x1, int y1, int x2, int y2)
    {
        int on = 0, all = 0;
        for (int y = y1; y <= y2; y++)
            for (int x = x1; x <= x2; x++)
            {
                all++;
                if (mark[y * w + x]) on++;
            }
        return all > 0 && on * 100 > all * 8;
    }
}
