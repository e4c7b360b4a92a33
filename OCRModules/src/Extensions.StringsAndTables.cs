using SkiaSharp;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UglyToad.PdfPig.Content;

namespace OCRModules;

public static partial class Extensions
{
    /// <summary>
    /// Turns the bitmap in place by a quarter, half or three-quarter turn clockwise.
    /// </summary>
    public static void RotateFlip(this SKBitmap bitmap, RotateType type)
    {
        int angle = (int)type;
        bool swap = angle == 90 || angle == 270;
        var rotated = new SKBitmap(swap ? bitmap.Height : bitmap.Width, swap ? bitmap.Width : bitmap.Height, bitmap.ColorType, bitmap.AlphaType);
        using (var canvas = new SKCanvas(rotated))
        {
            canvas.Translate(rotated.Width / 2f, rotated.Height / 2f);
            canvas.RotateDegrees(angle);
            canvas.Translate(-bitmap.Width / 2f, -bitmap.Height / 2f);
            canvas.DrawBitmap(bitmap, 0, 0);
        }
        // The bitmap takes the turned size and pixels, so the caller's reference shows the result.
        bitmap.TryAllocPixels(rotated.Info);
        using (var pixels = rotated.PeekPixels())
            pixels.ReadPixels(bitmap.Info, bitmap.GetPixels(), bitmap.RowBytes, 0, 0);
        rotated.Dispose();
    }

    public static SKPoint ToSK(this System.Drawing.Point point)
    {
        return new SKPoint(point.X, point.Y);
    }

    /// <summary>
    /// A number cleaned by OnlyFloatChars written back with one decimal separator: '.' when
    /// point is set, ',' otherwise; empty when it is not a number.
    /// </summary>
    public static string ToStringFloat(this string value, bool point)
    {
        value = value.Trim().Replace(',', '.');
        int last = value.LastIndexOf('.');
        if (last >= 0)
            value = value.Substring(0, last).Replace(".", "") + value.Substring(last);
        if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
            return "";
        string result = number.ToString(CultureInfo.InvariantCulture);
        return point ? result : result.Replace('.', ',');
    }

    public static Match GetMatchRegex(this string text, string pattern)
    {
        return Regex.Match(text ?? "", pattern);
    }

    /// <summary>
    /// True when the text is the word, or matches it as a wildcard pattern (* and ?).
    /// </summary>
    public static bool IsMatch(this string text, string word, bool ignoreCase)
    {
        return ClassWildcard.IsMatch(text, word, ignoreCase);
    }

    /// <summary>
    /// Sets the cell in column x and row y, adding the columns and rows it needs.
    /// </summary>
    public static void SetValue(this DataTable table, int x, int y, string value)
    {
        while (table.Columns.Count <= x)
            table.Columns.Add();
        while (table.Rows.Count <= y)
            table.Rows.Add(table.NewRow());
        table.Rows[y][x] = value;
    }

    /// <summary>
    /// The table as CSV lines with the given separator, with a header line of column names when
    /// header is set and every value in double quotes when quote is set.
    /// </summary>
    public static string ToCsv(this DataTable table, char separator, bool header, bool quote)
    {
        string Cell(object v) => quote ? "\"" + $"{v}".Replace("\"", "\"\"") + "\"" : $"{v}";
        var sb = new StringBuilder();
        if (header)
            sb.AppendLine(string.Join(separator, table.Columns.Cast<DataColumn>().Select(c => Cell(c.ColumnName))));
        foreach (DataRow row in table.Rows)
            sb.AppendLine(string.Join(separator, row.ItemArray.Select(Cell)));
        return sb.ToString().TrimEnd('\r', '\n');
    }

    /// <summary>
    /// The word's box in PDF points with the origin at the page's top left (PDF's is at the
    /// bottom left).
    /// </summary>
    public static System.Drawing.RectangleF GetBoundingBox(this Word word, double pageHeight)
    {
        var box = word.BoundingBox;
        return new System.Drawing.RectangleF((float)box.Left, (float)(pageHeight - box.Top), (float)box.Width, (float)box.Height);
    }
}
