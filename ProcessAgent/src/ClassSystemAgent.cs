using System.Collections.Generic;
using System.Drawing;

using Helpers;
using MyShapes;

using ProcessAgent.AutomationHelpers;
using ProcessAgent.ClassTools;

using SherpaAXUI;

namespace ProcessAgent;

/// <summary>
/// The members of ClassSystem that work on the agent's own types (accessibility rects, CV grid
/// coordinates, browser types); the rest of ClassSystem is shared, in Helpers (MainHelpers).
/// </summary>
public static class ClassSystemAgent
{
    public static Rectangle ToRectangle(this AutomationRect rect)
    {
        return new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
    }

    public static Point ToPoint(this AutomationPoint point)
    {
        return new Point((int)point.X, (int)point.Y);
    }


    public static void CorrectionXY(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        //Корректируем все координаты на числа больше 0
        var minx = int.MaxValue;
        var miny = int.MaxValue;
        foreach (var item in items)
        {
            if (minx > item.X) minx = item.X;
            if (miny > item.Y) miny = item.Y;
        }

        if (minx < 0)
        {
            minx = Math.Abs(minx);
            foreach (var item in items) item.X += minx;
        }

        if (miny < 0)
        {
            miny = Math.Abs(miny);
            foreach (var item in items) item.Y += miny;
        }
    }

    /// <summary>
    ///     Убираем строки которые не удалось распознать
    /// </summary>
    /// <param name="items"></param>
    public static void CorrectionHeight(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxx = items.MaxX();
        var maxy = items.MaxY();
        var dicY = new Dictionary<int, int>();
        for (var y = 0; y < maxy; y++)
        {
            dicY.Clear();
            for (var x = 0; x < maxx; x++)
            {
                var item = items.GetXY(x, y);
                if (item == null) continue;
                var w = (int)item.Item.Rect.Y;
                var count = 0;
                for (var x2 = 0; x2 < maxx; x2++)
                {
                    var item2 = items.GetXY(x2, y);
                    if (item2 == null) continue;
                    if (Math.Abs(w - item2.Item.Rect.Y) < 5)
                        count++;
                }

                if (dicY.ContainsKey(w))
                    dicY[w] += count;
                else
                    dicY[w] = count;
            }

            if (dicY.Count == 1)
            {
                var setH = dicY.ElementAt(0);

                for (var i = 0; i < items.Count; i++)
                    if (items[i].Y == y && items[i].Item.Rect.Y == setH.Key)
                    {
                        items.RemoveAt(i);
                        i--;
                    }
            }
        }
    }

    public static void RemoveXY(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, int x, int y)
    {
        for (var i = 0; i < items.Count; i++)
            if (items[i].X == x && items[i].Y == y)
            {
                items.RemoveAt(i);
                return;
            }
    }

    /// <summary>
    ///     Находим 2 одинаковые ячейки в обрабатываемом списке
    /// </summary>
    /// <param name="items"></param>
    public static void CorrectionDouble(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        for (var i = 0; i < items.Count; i++)
        {
            var item = items[i];
            var removeIndex = false;
            var count = 0;
            for (var j = i + 1; j < items.Count; j++)
            {
                var item2 = items[j];
                if (item.X == item2.X && item.Y == item2.Y)
                {
                    if (item.Item.Rect.Width * item.Item.Rect.Height >= item2.Item.Rect.Width * item2.Item.Rect.Height)
                    {
                        //Нашли второй такойже объект
                        count++;
                        items.RemoveAt(j);
                        j--;
                        continue;
                    }

                    removeIndex = true;
                }
            }

            if (removeIndex)
            {
                items.RemoveAt(i);
                i--;
            }

            i -= count;
        }
    }


    /// <summary>
    ///     Выравнивание ячеек по столбцам
    /// </summary>
    /// <param name="items"></param>
    public static void CorrectionWidth(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxx = items.MaxX();
        var maxy = items.MaxY();

        for (var x = 0; x < maxx; x++)
        {
            var width = 0;
            var count = 0;
            for (var y = 0; y < maxy; y++)
            {
                var it = items.GetXY(x, y);
                if (it != null)
                {
                    if (it.Item.Rect.Width > width)
                        width = (int)it.Item.Rect.Width;
                    count++;
                }
            }

            var count1 = 0;
            var left = 0;
            var count2 = 0;
            var right = 0;
            for (var y = 0; y < maxy; y++)
            {
                var it = items.GetXY(x, y);
                if (it != null)
                {
                    var item1 = items.GetXY(x, y + 1);
                    if (item1 != null)
                    {
                        if (Math.Abs(it.Item.Rect.Left - item1.Item.Rect.Left) < 5)
                        {
                            count1++;
                            left += (int)it.Item.Rect.Left;
                        }

                        if (Math.Abs(it.Item.Rect.Right - item1.Item.Rect.Right) < 5)
                        {
                            count2++;
                            right += (int)it.Item.Rect.Right;
                        }
                    }
                }
            }

            left = left / count1;
            right = right / count2;
            for (var y = 0; y < maxy; y++)
            {
                var it = items.GetXY(x, y);
                if (it != null)
                {
                    if (count1 >= count2)
                    {
                        it.Item.Rect.X = left;
                        it.Item.Rect.Width = width;
                    }
                    else
                    {
                        it.Item.Rect.X = right - width;
                        it.Item.Rect.Width = width;
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Заполняем пустые прямоугольники
    /// </summary>
    /// <param name="items"></param>
    public static void CorrectionEmpty(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxx = items.MaxX();
        var maxy = items.MaxY();

        for (var y = 0; y < maxy; y++)
        for (var x = 0; x < maxx; x++)
        {
            var item = items.GetXY(x, y);
            if (item != null) continue;
            var itemx = items.GetSimilarX(x, y);
            var itemy = items.GetSimilarY(x, y);

            if (itemx != null && itemy != null)
                items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x, y)
                {
                    Item = new CaptureCVRect
                    {
                        Rect = new Rectangle(
                            (int)itemy.Item.Rect.X,
                            (int)itemx.Item.Rect.Y,
                            (int)itemy.Item.Rect.Width,
                            (int)itemx.Item.Rect.Height)
                    }
                });
        }
    }


    public static void CorrectionCells(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxx = items.MaxX();
        var maxy = items.MaxY();

        var dic = new Dictionary<int, int>();
        // Выравниваем каждую строку по высоте Top Bottom
        for (var y = 0; y < maxy; y++)
        {
            dic.Clear();
            for (var x = 0; x < maxx; x++)
            {
                var item = items.GetXY(x, y);
                if (item == null) continue;

                var count = 0;
                for (var x2 = 0; x2 < maxx; x2++)
                {
                    var item2 = items.GetXY(x2, y);
                    if (item2 == null) continue;
                    if (Math.Abs(item.Item.Rect.Top - item2.Item.Rect.Top) < 5 ||
                        Math.Abs(item.Item.Rect.Bottom - item2.Item.Rect.Bottom) < 5)
                        count++;
                }

                dic[x] = count;
            }

            //Теперь выбираем тот который встречается чаще всех
            var max = int.MinValue;
            var ret = 0;
            foreach (var d in dic)
                if (d.Value > max)
                {
                    max = d.Value;
                    ret = d.Key;
                }

            var by = items.GetXY(ret, y);
            if (by != null)
            {
                var r = by.Item.Rect;
                for (var x = 0; x < maxx; x++)
                {
                    var item = items.GetXY(x, y);
                    if (item == null)
                    {
                        var bx = items.GetSimilarY(x, y);
                        if (bx != null)
                            items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x, y)
                            {
                                Item = new CaptureCVRect
                                {
                                    Rect = new Rectangle((int)bx.Item.Rect.X,
                                        (int)r.Y,
                                        (int)bx.Item.Rect.Width,
                                        (int)r.Height)
                                }
                            });
                    }
                    else
                    {
                        item.Item.Rect = new Rectangle((int)item.Item.Rect.X,
                            (int)r.Y,
                            (int)item.Item.Rect.Width,
                            (int)r.Height);
                    }
                }
            }
        }

        maxx = items.MaxX();
        maxy = items.MaxY();
        for (var x = 0; x < maxx; x++)
        for (var y = 0; y < maxy; y++)
        {
            var item = items.GetXY(x, y);
            if (item == null) continue;
            for (var y2 = y + 1; y2 < maxy; y2++)
            {
                var item2 = items.GetXY(x, y2);
                if (item2 == null) continue;
                if (Math.Abs(item.Item.Rect.Top - item2.Item.Rect.Top) < 5 ||
                    Math.Abs(item.Item.Rect.Bottom - item2.Item.Rect.Bottom) < 5)
                {
                    items.RemoveXY(x, y);
                    items.RemoveXY(x, y2);
                    continue;
                }
            }
        }

        for (var x = 0; x < maxx; x++)
        for (var y = 0; y < maxy; y++)
            if (items.GetXY(x, y) == null)
            {
                var itemx = items.GetSimilarX(x, y);
                var itemy1 = items.GetSimilarY(x, y, -1);
                var itemy2 = items.GetSimilarY(x, y, 1);
                if (itemy1 != null && itemy2 == null)
                {
                    var rect = new Rectangle((int)itemy1.Item.Rect.X,
                        (int)itemy1.Item.Rect.Bottom + 10,
                        (int)itemy1.Item.Rect.Width,
                        (int)itemy1.Item.Rect.Height);
                    if (itemx != null)
                    {
                        rect.Y = (int)itemx.Item.Rect.Y;
                        rect.Height = (int)itemx.Item.Rect.Height;
                    }

                    items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x, y)
                    {
                        Item = new CaptureCVRect
                        {
                            Rect = rect
                        }
                    });
                }
                else if (itemy1 == null && itemy2 != null)
                {
                    var rect = new Rectangle((int)itemy2.Item.Rect.X,
                        (int)itemy2.Item.Rect.Top - 10 - (int)itemy2.Item.Rect.Height,
                        (int)itemy2.Item.Rect.Width,
                        (int)itemy2.Item.Rect.Height);
                    if (itemx != null)
                    {
                        rect.Y = (int)itemx.Item.Rect.Y;
                        rect.Height = (int)itemx.Item.Rect.Height;
                    }

                    items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x, y)
                    {
                        Item = new CaptureCVRect
                        {
                            Rect = rect
                        }
                    });
                }
                else if (itemy1 != null && itemy2 != null)
                {
                    var height = ((int)itemy1.Item.Rect.Height + (int)itemy2.Item.Rect.Height) / 2;
                    var rect = new Rectangle(
                        (int)itemy2.Item.Rect.X,
                        (int)itemy2.Item.Rect.Top - ((int)itemy2.Item.Rect.Top - (int)itemy1.Item.Rect.Bottom) / 2 -
                        height / 2,
                        (int)itemy1.Item.Rect.Width,
                        height);
                    if (itemx != null)
                    {
                        rect.Y = (int)itemx.Item.Rect.Y;
                        rect.Height = (int)itemx.Item.Rect.Height;
                    }

                    items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x, y)
                    {
                        Item = new CaptureCVRect
                        {
                            Rect = rect
                        }
                    });
                }
            }
    }

    public static ClassCollectDataCV.Coordinate<CaptureCVRect> GetXY(
        this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, int x, int y)
    {
        foreach (var cell in items)
            if (cell.X == x && cell.Y == y)
                return cell;
        return null;
    }

    public static bool Contains(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, CaptureCVRect rect)
    {
        foreach (var cell in items)
            if (cell.Item.Equals(rect))
                return true;
        return false;
    }

    public static bool Contains(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, Rectangle rect)
    {
        foreach (var cell in items)
            if (cell.Item.Equals((MyRect)rect))
                return true;
        return false;
    }

    public static ClassCollectDataCV.Coordinate<CaptureCVRect> GetSimilarX(
        this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, int x, int y)
    {
        var left = x - 1;
        while (left >= 0)
        {
            foreach (var cell in items)
                if (cell.X == left && cell.Y == y)
                    return cell;
            left--;
        }

        left = x + 1;
        var maxx = items.MaxX();
        while (left <= maxx)
        {
            foreach (var cell in items)
                if (cell.X == left && cell.Y == y)
                    return cell;
            left++;
        }

        return null;
    }

    public static ClassCollectDataCV.Coordinate<CaptureCVRect> GetSimilarY(
        this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items, int x, int y, int direction = 0)
    {
        var top = y - 1;
        if (direction == 0 || direction == -1)
            while (top >= 0)
            {
                foreach (var cell in items)
                    if (cell.X == x && cell.Y == top)
                        return cell;
                top--;
            }

        if (direction == 0 || direction == 1)
        {
            top = y + 1;
            var maxy = items.MaxY();
            while (top <= maxy)
            {
                foreach (var cell in items)
                    if (cell.X == x && cell.Y == top)
                        return cell;
                top++;
            }
        }

        return null;
    }

    public static int MaxX(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxx = int.MinValue;
        foreach (var item1 in items)
            if (item1.X > maxx)
                maxx = item1.X;
        return maxx + 1;
    }

    public static int MaxY(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items)
    {
        var maxi = int.MinValue;
        foreach (var item1 in items)
            if (item1.Y > maxi)
                maxi = item1.Y;
        return maxi + 1;
    }

    /// <summary>
    ///     Вставляем новый прямоугольник в ряд
    /// </summary>
    /// <param name="items"></param>
    /// <param name="itemY"></param>
    /// <param name="newrect"></param>
    public static void InsertItem(this List<ClassCollectDataCV.Coordinate<CaptureCVRect>> items,
        ClassCollectDataCV.Coordinate<CaptureCVRect> itemY, Rectangle newrect)
    {
        var ix = -1;
        foreach (var subitem in items)
            if (Math.Abs(subitem.Item.Rect.Left - newrect.Left) < 5 ||
                Math.Abs(subitem.Item.Rect.Right - newrect.Right) < 5)
            {
                ix = subitem.X;
                break;
            }

        if (ix >= 0)
        {
            if (items.GetXY(ix, itemY.Y) is not null)
            {
                items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(ix, itemY.Y)
                {
                    Item = new CaptureCVRect { Rect = newrect }
                });
            }

            return;
        }

        var y = itemY.Y;
        var maxx = items.MaxX();
        var maxy = items.MaxY();
        ClassCollectDataCV.Coordinate<CaptureCVRect> itemreturn = null;
        double itemw = int.MaxValue;
        for (var x = 0; x < maxx; x++)
        {
            var item = items.GetXY(x, y);
            if (item == null) continue;
            if (newrect.Left > item.Item.Rect.Right)
                if (itemw > newrect.Left - item.Item.Rect.Right)
                {
                    itemw = newrect.Left - item.Item.Rect.Right;
                    itemreturn = item;
                }
        }

        var x0 = 0;
        if (itemreturn != null) x0 = itemreturn.X + 1;
        for (var x = maxx; x >= x0; x--)
        for (var y2 = 0; y2 < maxy; y2++)
        {
            var item2 = items.GetXY(x, y2);
            if (item2 != null)
            {
                item2.X++;
            }
        }

        items.Add(new ClassCollectDataCV.Coordinate<CaptureCVRect>(x0, y)
        {
            Item = new CaptureCVRect { Rect = newrect }
        });
    }

    public static bool IsInternet(this InternalTypeEnum en)
    {
        if (en == InternalTypeEnum.Chrome) return true;
        if (en == InternalTypeEnum.Opera) return true;
        if (en == InternalTypeEnum.Yandex) return true;
        if (en == InternalTypeEnum.Firefox) return true;
        return false;
    }

    public static bool IsChromeBase(this InternalTypeEnum en)
    {
        if (en == 0) return true;
        if (en == InternalTypeEnum.Chrome) return true;
        if (en == InternalTypeEnum.Opera) return true;
        if (en == InternalTypeEnum.Yandex) return true;
        if (en == InternalTypeEnum.Firefox) return true;
        return false;
    }


}
