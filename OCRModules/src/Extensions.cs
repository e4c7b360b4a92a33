/*
 * Extension helpers for OCR work: they turn arrays of recognized text items into joined text, an
 * average confidence, a bounding box or polygon, and mark them used. Others rescale geometry by a
 * zoom factor, and merge and order lists of rectangles along one axis. The rest read cells from
 * DataTable rows, search strings and tables, and map OCR language items to code strings. The
 * methods do not call one another except through GetRowValue, IsNotEmpty and SortY. SetUsed and
 * the rectangle-list methods change their input in place, and several methods swallow exceptions
 * and return an empty string, zero, -1 or the input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Linq;

namespace OCRModules;

public static partial class Extensions
{
    /// <summary>
    /// Returns a new list holding the same values, so later changes to either list do not affect
    /// the other. A null list stays null rather than becoming empty.
    /// </summary>
    public static List<int> Copy(this List<int> list)
    {
        if (list == null)
        {
            return null;
        }

        List<int> result = new List<int>();

        list.ForEach((t) => result.Add(t));

        return result;
    }

    /// <summary>
    /// Builds a new list over the same string references; null input returns null.
    /// </summary>
    public static List<string> Copy(this List<string> list)
    {
        if (list == null)
        {
            return null;
        }

        List<string> result = new List<string>();

        list.ForEach((t) => result.Add(t));

        return result;
    }

    /// <summary>
    /// Joins item texts with single spaces in array order. With checkLines, a line break goes
    /// before any item whose top lies below the previous item's bottom. For example, "A" spanning Y
    /// 0 to 10 followed by "B" at Y 12 gives "A", a newline and " B", and the trimming below
    /// reduces that to two lines.
    /// </summary>
    public static string GetString(this OCRResult.ResultItem[] thisitems, bool checkLines = false)
    {
        Rectangle oldRect = Rectangle.Empty;
        StringBuilder sb = new StringBuilder();
        foreach (OCRResult.ResultItem item in thisitems)
        {
            if (checkLines)
            {
                // The first item has no previous rect, so it never starts a new line. An item
                // whose Rect equals Rectangle.Empty also means the next item gets no line check.
                if (!oldRect.IsEmpty)
                {
                    if (item.Rect.Top > oldRect.Bottom)
                    {
                        sb.Append(Environment.NewLine);
                    }
                }

                oldRect = item.Rect;
            }

            if (sb.Length > 0)
            {
                sb.Append(" ");
            }
            sb.Append($"{item.Text}");
        }
        string str = sb.ToString().Trim();
        List<string> items = new List<string>();

        // Splitting on each character of Environment.NewLine, then trimming and dropping blank
        // entries, removes blank lines and the space left after each inserted break. The same
        // happens to newlines inside item texts.
        items.AddRange(str.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

        items = items.Where(x => x.Trim().Length > 0).ToList();
        items = items.Select(x => x.Trim()).ToList();

        return string.Join(Environment.NewLine, items.ToArray());
    }

    /// <summary>
    /// Keeps only the items whose point from ClassSystem.Center lies inside rect and joins them
    /// with spaces in array order. Rectangle.Contains includes the left and top edges but not the
    /// right and bottom ones. No line breaks come from geometry here, so the split below only
    /// tidies newlines already in the texts.
    /// </summary>
    public static string GetString(this OCRResult.ResultItem[] thisitems, System.Drawing.Rectangle rect)
    {
        Rectangle oldRect = Rectangle.Empty;
        StringBuilder sb = new StringBuilder();
        foreach (OCRResult.ResultItem item in thisitems)
        {
            System.Drawing.Point center = ClassSystem.Center(item.Rect);
            if (rect.Contains(center))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append($"{item.Text}");
            }
        }
        string str = sb.ToString().Trim();
        List<string> items = new List<string>();

        items.AddRange(str.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

        items = items.Where(x => x.Trim().Length > 0).ToList();
        items = items.Select(x => x.Trim()).ToList();

        return string.Join(Environment.NewLine, items.ToArray());
    }

    /// <summary>
    /// Averages Confidence over all items and rounds to a whole number with Math.Round's default
    /// round-half-to-even. For example, 80 and 85 average 82.5, which gives 82. An empty array
    /// returns 0 instead of dividing by zero.
    /// </summary>
    public static double GetConfidence(this OCRResult.ResultItem[] thisitems)
    {
        if (thisitems.Length == 0)
        {
            return 0;
        }

        double avg = 0;

        foreach (OCRResult.ResultItem item in thisitems)
        {
            avg += item.Confidence;
        }

        avg /= thisitems.Length;

        return Math.Round(avg, 0);
    }

    public static Polygon GetPolygon(this OCRResult.ResultItem[] thisitems)
    {
        if (thisitems.Length == 0)
        {
            return Polygon.Empty;
        }

        // Starts from Polygon.Empty and adds each item's Rect in array order.
        Polygon p = Polygon.Empty;
        foreach (OCRResult.ResultItem item in thisitems)
        {
            p.Add(item.Rect);
        }

        return p;
    }

    public static Rectangle GetRect(this OCRResult.ResultItem[] thisitems)
    {
        if (thisitems.Length == 0)
        {
            return Rectangle.Empty;
        }

        // Seeding with the first item's Rect instead of Rectangle.Empty keeps the origin out of
        // the box. Union of Empty with (10,10,5,5) would give (0,0,15,15).
        Rectangle rect = thisitems[0].Rect;

        foreach (OCRResult.ResultItem item in thisitems)
        {
            rect = Rectangle.Union(rect, item.Rect);
        }

        return rect;
    }

    /// <summary>
    /// Sets IsUsed on every item in the array, and the change is visible through the array's own
    /// elements.
    /// </summary>
    public static void SetUsed(this OCRResult.ResultItem[] thisitems)
    {
        if (thisitems.Length == 0)
        {
            return;
        }

        foreach (OCRResult.ResultItem item in thisitems)
        {
            item.IsUsed = true;
        }
    }

    public static bool IsNotEmpty(this string str)
    {
        return !string.IsNullOrEmpty(str);
    }

    public static bool IsEmpty(this string str)
    {
        return string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// Computed in int, so very large sizes wrap without an error.
    /// </summary>
    public static int Area(this Rectangle rect)
    {
        return rect.Width * rect.Height;
    }

    public static int GetPageIndex(this DataTable table)
    {
        // The stored value is formatted as text and parsed, so any object whose text is an integer
        // works. A missing key or unparsable text gives -1.
        if (table.ExtendedProperties.ContainsKey("PageIndex"))
        {
            int index;

            if (int.TryParse($"{table.ExtendedProperties["PageIndex"]}", out index))
            {
                return index;
            }
        }

        return -1;
    }
    /// <summary>
    /// Unlike the int and string overloads, each element is copied through its own Copy method, so
    /// the new list does not share anchors with the old one.
    /// </summary>
    public static List<JsonPattern.Anchor> Copy(this List<JsonPattern.Anchor> list)
    {
        if (list == null)
        {
            return null;
        }

        List<JsonPattern.Anchor> result = new List<JsonPattern.Anchor>();

        list.ForEach((t) => result.Add(t.Copy()));

        return result;
    }

    public static List<JsonPattern.AnchorPlace> Copy(this List<JsonPattern.AnchorPlace> list)
    {
        if (list == null)
        {
            return null;
        }

        List<JsonPattern.AnchorPlace> result = new List<JsonPattern.AnchorPlace>();

        list.ForEach((t) => result.Add(t.Copy()));

        return result;
    }
    /// <summary>
    /// Null and zero-count lists both count as empty.
    /// </summary>
    public static bool IsEmpty(this List<int> list)
    {
        if (list == null || list.Count == 0)
        {
            return true;
        }

        return false;
    }

    public static bool IsEmpty(this List<string> list)
    {
        if (list == null || list.Count == 0)
        {
            return true;
        }

        return false;
    }

    public static Point TopLeft(this Rectangle rect)
    {
        return new Point(rect.Left, rect.Top);
    }

    public static Point TopRight(this Rectangle rect)
    {
        // Right and Bottom are X+Width and Y+Height, one past the last pixel of the rectangle.
        return new Point(rect.Right, rect.Top);
    }

    public static Point BottomRight(this Rectangle rect)
    {
        return new Point(rect.Right, rect.Bottom);
    }

    public static Point BottomLeft(this Rectangle rect)
    {
        return new Point(rect.Left, rect.Bottom);
    }

    /// <summary>
    /// Multiplies every component by zoom, or divides by it when back is true. Each result is
    /// truncated toward zero on its own, so edges can drift by a pixel. For example, X=1 and
    /// Width=1 at zoom 1.5 give X=1 and Width=1, whose right edge is 2, not 3. Any exception
    /// returns the input unchanged.
    /// </summary>
    public static Rectangle Rescale(this Rectangle rect, double zoom, bool back = false)
    {
        try
        {
            Rectangle rect2 = rect;
            if (back)
            {
                rect2.X = (int)(rect.X / zoom);
                rect2.Y = (int)(rect.Y / zoom);
                rect2.Width = (int)(rect.Width / zoom);
                rect2.Height = (int)(rect.Height / zoom);
            }
            else
            {
                rect2.X = (int)(rect.X * zoom);
                rect2.Y = (int)(rect.Y * zoom);
                rect2.Width = (int)(rect.Width * zoom);
                rect2.Height = (int)(rect.Height * zoom);
            }
            return rect2;
        }
        catch
        {
            return rect;
        }
    }

    /// <summary>
    /// Same scaling and truncation as the Rectangle overload, applied to Width and Height.
    /// </summary>
    public static Size Rescale(this Size size, double zoom, bool back = false)
    {
        try
        {
            Size size2 = size;
            if (back)
            {
                size2.Width = (int)(size.Width / zoom);
                size2.Height = (int)(size.Height / zoom);
            }
            else
            {
                size2.Width = (int)(size.Width * zoom);
                size2.Height = (int)(size.Height * zoom);
            }
            return size2;
        }
        catch
        {
            return size;
        }
    }

    /// <summary>
    /// Same scaling and truncation as the Rectangle overload, applied to X and Y.
    /// </summary>
    public static Point Rescale(this Point point, double zoom, bool back = false)
    {
        try
        {
            Point point2 = point;
            if (back)
            {
                point2.X = (int)(point.X / zoom);
                point2.Y = (int)(point.Y / zoom);
            }
            else
            {
                point2.X = (int)(point.X * zoom);
                point2.Y = (int)(point.Y * zoom);
            }
            return point2;
        }
        catch
        {
            return point;
        }
    }

    /// <summary>
    /// Works in three passes. It moves rectangles left by X, keeps only the leading run whose
    /// neighbours' left edges lie within criterionOffset, then orders what remains by Y. For
    /// example, with offset 5, X values 100, 10, 12 and 50 sort to 10, 12, 50, 100. The gap 12 to
    /// 50 exceeds 5, so only 10 and 12 are kept.
    /// </summary>
    public static void SortAndCrop(this List<Rectangle> list, double criterionOffset)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            int l1 = list[i].X;
            int l2 = list[i + 1].X;

            // Neighbours whose X values differ by no more than the offset are left in place, so
            // near-equal columns keep their current order. Setting i to -1 restarts the scan from
            // index 0 after each swap.
            if (l2 < l1)
            {
                if (Math.Abs(l2 - l1) > criterionOffset)
                {
                    list.Reverse(i, 2);
                    i = -1;
                }
            }
        }

        int j = 0;
        for (j = 0; j < list.Count; j++)
        {
            if (j + 1 >= list.Count)
            {
                break;
            }

            int l1 = list[j].Left;
            int l2 = list[j + 1].Left;

            if (Math.Abs(l1 - l2) > criterionOffset)
            {
                break;
            }
        }

        // If no gap was found, j ends at the last index and nothing is removed, and the same holds
        // for an empty list.
        if (j + 1 < list.Count)
        {
            list.RemoveRange(j + 1, list.Count - (j + 1));
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            int l1 = list[i].Y;
            int l2 = list[i + 1].Y;

            // A plain adjacent-swap sort on Y with no tolerance, restarting after each swap.
            if (l2 < l1)
            {
                list.Reverse(i, 2);
                i = -1;
            }
        }
    }

    /// <summary>
    /// Sets X to 0 on every rectangle so only vertical position, width and height matter. It sorts
    /// by Y, then merges neighbours whose boxes, grown by criterionOffset on all sides, intersect,
    /// and finally orders the result by Y.
    /// </summary>
    public static void CorrectListRectY(this List<Rectangle> list, double criterionOffset)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i] = new Rectangle(0, list[i].Y, list[i].Width, list[i].Height);
        }

        list.Sort(SortY);

        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            Rectangle rect1 = list[i];
            Rectangle rect2 = list[i + 1];

            // The offset is truncated to int. Because IntersectsWith is strict, two boxes merge
            // when their vertical gap is under twice the offset. With offset 2, a box at Y 0 to 10
            // merges with one at Y 12 but not with one at Y 14.
            rect1.Inflate((int)criterionOffset, (int)criterionOffset);
            rect2.Inflate((int)criterionOffset, (int)criterionOffset);

            if (rect1.IntersectsWith(rect2))
            {
                Rectangle newrect = list[i];

                // a, b and c extend the kept box to the higher top, farther right edge and lower
                // bottom. With offset 2, (0,0,50,10) and (0,12,80,10) give a=12, b=30 and c=12,
                // which merges to (0,0,80,22).
                int a = list[i + 1].Top - list[i].Top;
                int b = list[i + 1].Right - list[i].Right;
                int c = list[i + 1].Bottom - list[i].Bottom;

                if (a < 0)
                {
                    a = Math.Abs(a);
                    newrect.Y -= a;
                    newrect.Height += a;
                }

                if (b > 0)
                {
                    newrect.Width += b;
                }

                if (c > 0)
                {
                    newrect.Height += c;
                }

                list[i] = newrect;
                list.RemoveAt(i + 1);
                // Restarts from index 0 after each merge because the grown box may now reach boxes
                // it did not reach before.
                i = -1;
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            int l1 = list[i].Y;
            int l2 = list[i + 1].Y;

            if (l2 < l1)
            {
                list.Reverse(i, 2);
                i = -1;
            }
        }
    }
    /// <summary>
    /// Mirrors CorrectListRectY with Y set to 0. It sorts by X, so touching boxes sit next to each
    /// other. Touching boxes merge by union, and the final pass orders them left to right.
    /// </summary>
    public static void CorrectListRectX(this List<Rectangle> list, double criterionOffset)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            list[i] = new Rectangle(list[i].X, 0, list[i].Width, list[i].Height);
        }

        // Only X is compared, and List.Sort is not stable, so boxes with equal X may end up in
        // either order.
        list.Sort((a, b) => a.X.CompareTo(b.X));

        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            Rectangle rect1 = list[i];
            Rectangle rect2 = list[i + 1];

            rect1.Inflate((int)criterionOffset, (int)criterionOffset);
            rect2.Inflate((int)criterionOffset, (int)criterionOffset);

            if (rect1.IntersectsWith(rect2))
            {
                Rectangle newrect = Rectangle.Union(list[i], list[i + 1]);
                list[i] = newrect;
                list.RemoveAt(i + 1);
                i = -1;
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (i + 1 >= list.Count)
            {
                break;
            }

            int l1 = list[i].X;
            int l2 = list[i + 1].X;

            if (l2 < l1)
            {
                list.Reverse(i, 2);
                i = -1;
            }
        }
    }
    /// <summary>
    /// Orders by Y, then by Width; equal Y and Width compare as 0.
    /// </summary>
    private static int SortY(Rectangle x, Rectangle y)
    {
        if (x.Y < y.Y)
        {
            return -1;
        }
        else if (x.Y > y.Y)
        {
            return 1;
        }
        else if (x.Width < y.Width)
        {
            return -1;
        }
        else if (x.Width > y.Width)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Three arguments keep calls off object.Equals and bind them to this extension. Both axes must
    /// differ by strictly less than criterionOffset. With offset 3, (0,0) and (2,2) are equal, but
    /// (0,0) and (3,0) are not.
    /// </summary>
    public static bool Equals(this Point p1, Point p2, double criterionOffset)
    {
        return Math.Abs(p1.X - p2.X) < criterionOffset && Math.Abs(p1.Y - p2.Y) < criterionOffset;
    }
    /// <summary>
    /// Matches column names ignoring case and surrounding spaces and returns the first match's
    /// value as trimmed text, with DBNull becoming empty. If no name matches, or the name is empty,
    /// it uses columnIndex when that is in range. A null columnName throws inside the try, so the
    /// result is "" and the index is not tried.
    /// </summary>
    public static string GetRowValue(this DataRow row, string columnName, int columnIndex = -1)
    {
        try
        {
            if (row == null)
            {
                return "";
            }

            columnName = columnName.ToLower().Trim();

            if (columnName.IsNotEmpty())
            {
                foreach (DataColumn col in row.Table.Columns)
                {
                    if (col.ColumnName.ToLower().Trim() == columnName) 
                    {
                        return $"{row[col.ColumnName]}".Trim();
                    }
                }
            }

            if (columnIndex >= 0 && columnIndex < row.Table.Columns.Count)
            {
                return $"{row[columnIndex]}".Trim();
            }
        }
        catch
        {
        }

        return "";
    }
    public static decimal GetRowDecimal(this DataRow row, string columnname, int columnIndex = -1)
    {
        try
        {
            if (row == null)
            {
                return 0;
            }

            // Any exception from the lookup or from ClassSystem.ToDecimal yields 0.
            return ClassSystem.ToDecimal(row.GetRowValue(columnname, columnIndex));
        }
        catch
        {
        }

        return 0;
    }
    public static int FindValue(this DataTable table, string value, int startRow = 0)
    {
        try
        {
            // Scans row by row from startRow, and by column within each row. It returns the first
            // row where any trimmed cell text passes MainHelpers.ClassWildcard.IsMatch against
            // value, or -1.
            for (int r = startRow; r < table.Rows.Count; r++)
            {
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    if (MainHelpers.ClassWildcard.IsMatch($"{table.Rows[r][c]}".Trim(), value, true))
                    {
                        return r;
                    }
                }
            }
        }
        catch
        {
        }

        return -1;
    }

    /// <summary>
    /// A match counts only when the character after the match is not a letter or digit. The end
    /// check stops at a match that ends the text and returns that index.
    /// </summary>
    public static int FindValue(this string str, string value, int startIndex = 0)
    {
        try
        {
            // Only the character after the match is checked, so "abc" is found at 1 in "xabc".
            int index = str.IndexOf(value, startIndex, StringComparison.OrdinalIgnoreCase);
            while (index >= 0)
            {
                if (index + value.Length >= str.Length)
                {
                    break;
                }

                if (!char.IsLetterOrDigit(str[index + value.Length]))
                {
                    return index;
                }

                // A rejected match is skipped as a whole. For "abcd abc" and value "abc", index 0
                // fails on 'd', then 5 is found, and since it ends the text, 5 is returned.
                index = str.IndexOf(value, index + value.Length, StringComparison.OrdinalIgnoreCase);
            }

            return index;
        }
        catch
        {
        }

        return -1;
    }
    /// <summary>
    /// char.IsDigit accepts every Unicode decimal digit, not just 0 to 9. Null returns "".
    /// </summary>
    public static string GetNumbers(this string str)
    {
        if (str == null)
        {
            return "";
        }

        StringBuilder sb = new StringBuilder();
        foreach (char c in str)
        {
            if (char.IsDigit(c))
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// There is no null check here, so a null string throws.
    /// </summary>
    public static bool ContainsNumbers(this string str)
    {
        foreach (char c in str)
        {
            if (char.IsDigit(c))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// A count longer than the string returns the whole string.
    /// </summary>
    public static string Left(this string input, int count) => input[..Math.Min(input.Length, count)];
    /// <summary>
    /// For "hello" and 3, it starts at 2 and returns "llo"; a count of 10 returns "hello".
    /// </summary>
    public static string Right(this string input, int count) => input.Substring(Math.Max(input.Length - count, 0), Math.Min(count, input.Length));
    /// <summary>
    /// A start past the end returns "".
    /// </summary>
    public static string Mid(this string input, int start) => input[(Math.Min(start, input.Length))..];
    /// <summary>
    /// The length is capped at what remains. For "hello", start 3 and count 10 give "lo", and start
    /// 10 gives "".
    /// </summary>
    public static string Mid(this string input, int start, int count) => input.Substring(Math.Min(start, input.Length), Math.Min(count, Math.Max(input.Length - start, 0)));
    /// <summary>
    /// Lowercases each element in place using the current culture.
    /// </summary>
    public static void ToLower(this string[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = arr[i].ToLower();
        }
    }
    /// <summary>
    /// Returns the Code3 of the last item only, or "eng" when the array is empty.
    /// </summary>
    public static string ToSym3(this ClassOCRLanguages.Item[] arr)
    {
        if (arr.Length == 0)
        {
            return "eng";
        }

        return arr.Last().Code3;
    }

    /// <summary>
    /// Joins every item's Code3 in array order, with sym between them.
    /// </summary>
    public static string ToSym3(this ClassOCRLanguages.Item[] arr, char sym)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < arr.Length; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(sym);
            }

            sb.Append(arr[i].Code3);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Joins every item's Code2 in array order, with sym between them.
    /// </summary>
    public static string ToSym2(this ClassOCRLanguages.Item[] arr, char sym)
    {
        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < arr.Length; i++)
        {
            if (sb.Length > 0)
            {
                sb.Append(sym);
            }

            sb.Append(arr[i].Code2);
        }

        return sb.ToString();
    }

    public static List<string> ToSym2List(this ClassOCRLanguages.Item[] arr)
    {
        List<string> list = new List<string>();

        for (int i = 0; i < arr.Length; i++)
        {
            list.Add(arr[i].Code2);            
        }

        // ToList returns a second copy of the list just built.
        return list.ToList();
    }

    public static List<string> ToSym3List(this ClassOCRLanguages.Item[] arr)
    {
        List<string> list = new List<string>();

        for (int i = 0; i < arr.Length; i++)
        {
            list.Add(arr[i].Code3);
        }

        return list.ToList();
    }

    /// <summary>
    /// Returns the Name, not the code, of each item whose Code3 is not among values, comparing
    /// exactly and with case.
    /// </summary>
    public static string[] GetNotIncludes(this ClassOCRLanguages.Item[] arr, params string[] values)
    {
        List<string> list = new List<string>();

        for (int i = 0; i < arr.Length; i++)
        {
            if(!values.Contains(arr[i].Code3))
            {
                list.Add(arr[i].Name);
            }            
        }

        return list.ToArray();
    }
}
