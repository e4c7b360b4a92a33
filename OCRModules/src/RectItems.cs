/*
 * Gathers OCR items into one horizontal text line. The line starts at the first item's height
 * across the full image width and takes in each item whose center falls inside it. Its items can
 * then be sorted left to right, glued into phrases or split back into words.
 */
using System.Drawing;

namespace OCRModules;


public class RectItems
{
    private Size ImageSize = Size.Empty;
    public Rectangle Rect { get; set; } = Rectangle.Empty;
    public List<OCRResult.ResultItem> Items { get; set; } = [];
    
    /// <summary>
    /// The band spans the full image width, so only the vertical position decides which items
    /// belong to it.
    /// </summary>
    public RectItems(OCRResult.ResultItem item, Size imagesize)
    {
        ImageSize = imagesize;
        Rect = new Rectangle(0, item.Rect.Top, this.ImageSize.Width, item.Rect.Height);
        Items.Add(item);
    }
    /// <summary>
    /// Adds the item when the center of its box, moved to x 0, lies inside the band; the band then
    /// grows to the union, so later items are tested against the taller band.
    /// </summary>
    public bool Contains(OCRResult.ResultItem item)
    {
        var r = new Rectangle(0, item.Rect.Top, item.Rect.Width, item.Rect.Height);
        if (Rect.Contains(r.Center()))
        {
            Rect = Rectangle.Union(Rect, r);
            Items.Add(item);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Swaps the first neighbour pair found out of order and starts again from the beginning (i =
    /// -1 becomes 0 after the loop's increment), until X never decreases.
    /// </summary>
    internal void SortX()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (i + 1 >= Items.Count)
            {
                break;
            }
            if (Items[i].Rect.X > Items[i + 1].Rect.X)
            {
                Items.Reverse(i, 2);
                i = -1;
            }
        }
    }

    /// <summary>
    /// Merges each neighbour whose gap is below the left item's height divided by diff, joining
    /// texts with a space and boxes by union, then checks the same index again so chains merge.
    /// E.g. height 20 and diff 1: a gap of 12 merges, 25 does not, and overlaps always do. Expects
    /// items sorted by X.
    /// </summary>
    internal void GluingBlocks(int diff = 1)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (i + 1 >= Items.Count)
            {
                break;
            }
            if (Items[i + 1].Rect.Left - Items[i].Rect.Right < Items[i].Rect.Height / diff)
            {
                Items[i].Text = Items[i].Text + " " + Items[i + 1].Text;
                Items[i].Rect = Rectangle.Union(Items[i].Rect, Items[i + 1].Rect);
                Items.RemoveAt(i + 1);
                i--;
            }
        }
    }

    internal void _SplitBlocks()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (!string.IsNullOrEmpty(Items[i].Text))
            {
                if (Items[i].Text.Contains(" "))
                {
                    string text = Items[i].Text;
                    int k_ = 0;
                    foreach (char c in text)
                    {
                        if (c == ' ') k_++;
                    }
                    int[] all = new int[k_ + 1];
                    int k = 0;
                    k_ = 0;
                    foreach (char c in text)
                    {
                        if (c == ' ')
                        {
                            all[k] = k_;
                            k_ = 0;
                            k++;
                        }
                        else
                        {
                            k_++;
                        }
                    }
                    if (k_ > 0)
                    {
                        all[k] = k_;
                    }
                }
            }          
        }
    }

    /// <summary>
    /// Replaces each item that has spaces with one item per word, sharing the width evenly among
    /// characters. E.g. "ab cd" at x 0 with width 100 gives 20 per character: "ab" at 10..50 and
    /// "cd" at 70..110, with the space between them in neither box. Two spaces in a row give an
    /// empty item of width 0.
    /// </summary>
    internal void SplitBlocks()
    {
        for (int i = 0; i < Items.Count; i++)
        {
            var item = Items[i];
            Rectangle rect = Items[i].Rect;
            string text = Items[i].Text;
            if (text.Length > 0)
            {
                if (text.Contains(" "))
                {
                    Items.RemoveAt(i);
                    int ascw = rect.Width / text.Length;
                    int endx = rect.X + ascw / 2;
                    int startx = endx;
                    string s = "";
                    foreach (char c in text)
                    {
                        if (c == ' ')
                        {
                            Items.Insert(i, new OCRResult.ResultItem()
                            {
                                Confidence = item.Confidence,
                                IsUsed = item.IsUsed,
                                Rect = new Rectangle(startx, rect.Y, endx - startx, rect.Height),
                                Text = s,
                            });
                            s = "";
                            endx += ascw;
                            startx = endx;
                            // i moves past each inserted item; the final i-- offsets the loop's
                            // increment, so the next original item is the one checked next.
                            i++;
                        }
                        else
                        {
                            s += c;
                            endx += ascw;
                        }
                    }
                    if (endx != startx)
                    {
                        Items.Insert(i, new OCRResult.ResultItem()
                        {
                            Confidence = item.Confidence,
                            IsUsed = item.IsUsed,
                            Rect = new Rectangle(startx, rect.Y, endx - startx, rect.Height),
                            Text = s,
                        });
                        i++;
                    }
                    i--;
                }
            }
        }
    }
}
