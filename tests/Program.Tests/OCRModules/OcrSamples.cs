using System.Text;
using SkiaSharp;

namespace Program.Tests.OCRModulesTests;

/// <summary>
/// Pages the OCR tests draw: text in DejaVu Sans on white, ruled tables, and small PDFs written by
/// hand (Helvetica text, text fields).
/// </summary>
public sealed class OcrSamples : IDisposable
{
    public string Dir { get; } = Directory.CreateTempSubdirectory("ocrmodules").FullName;

    static OcrSamples()
    {
        // tesseract's threads spin while they wait; several at once on two cores crawl
        Environment.SetEnvironmentVariable("OMP_THREAD_LIMIT", "1");
    }

    public void Dispose() => Directory.Delete(Dir, true);

    public static SKFont Font(float size) => new SKFont(SKTypeface.FromFamilyName("DejaVu Sans"), size);

    /// <summary>A white page with the lines of text from (60, 100), 1.8 sizes apart.</summary>
    public static SKBitmap TextPage(int width, int height, float size, params string[] lines)
    {
        var bitmap = new SKBitmap(width, height);
        using var canvas = new SKCanvas(bitmap);
        canvas.Clear(SKColors.White);
        using var font = Font(size);
        using var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true };
        for (int i = 0; i < lines.Length; i++)
            canvas.DrawText(lines[i], 60, 100 + i * size * 1.8f, SKTextAlign.Left, font, ink);
        return bitmap;
    }

    /// <summary>A 1 px ruled grid: columns at xs, rows at ys, with the texts inside the cells.</summary>
    public static void DrawTable(SKBitmap bitmap, int[] xs, int[] ys, string[,] cells, int width = 1)
    {
        using var canvas = new SKCanvas(bitmap);
        using var pen = new SKPaint { Color = SKColors.Black, StrokeWidth = width, Style = SKPaintStyle.Stroke };
        using var font = Font(36);
        using var ink = new SKPaint { Color = SKColors.Black, IsAntialias = true };
        foreach (var y in ys) canvas.DrawLine(xs[0], y, xs[^1], y, pen);
        foreach (var x in xs) canvas.DrawLine(x, ys[0], x, ys[^1], pen);
        for (int r = 0; r < cells.GetLength(0); r++)
            for (int c = 0; c < cells.GetLength(1); c++)
                canvas.DrawText(cells[r, c], xs[c] + 30, ys[r] + (ys[r + 1] - ys[r]) * 2 / 3, SKTextAlign.Left, font, ink);
    }

    public string Save(SKBitmap bitmap, string name)
    {
        var path = Path.Combine(Dir, name);
        using (var data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
            File.WriteAllBytes(path, data.ToArray());
        return path;
    }

    /// <summary>
    /// A one-page US Letter PDF: content is the page's content stream (font /F1 is Helvetica),
    /// fields are widget dictionaries (without /P, which is added) listed in the AcroForm.
    /// </summary>
    public string Pdf(string name, string content, params string[] fields)
    {
        var objects = new List<string>
        {
            $"<< /Type /Catalog /Pages 2 0 R /AcroForm << /Fields [{string.Join(" ", fields.Select((_, i) => $"{6 + i} 0 R"))}] >> >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            $"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R /Annots [{string.Join(" ", fields.Select((_, i) => $"{6 + i} 0 R"))}] >>",
            $"<< /Length {content.Length} >>\nstream\n{content}endstream",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
        };
        objects.AddRange(fields.Select(f => f.TrimEnd('>', ' ') + " /P 3 0 R >>"));
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objects.Count; i++)
        {
            offsets.Add(pdf.Length);
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) pdf.Append($"{o:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        var path = Path.Combine(Dir, name);
        File.WriteAllText(path, pdf.ToString(), Encoding.Latin1);
        return path;
    }
}
