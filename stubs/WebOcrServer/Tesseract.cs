// Stand-in for the web OCR services: the OCR itself, done by the tesseract command line, read
// back from its TSV output as words grouped into blocks and lines.
using System.Diagnostics;
using System.Globalization;

namespace WebOcrServer;

public record OcrWord(int Block, int Line, int Left, int Top, int Width, int Height, double Confidence, string Text);

public class OcrPage
{
    public int Width, Height;
    public List<OcrWord> Words = new();
}

public class Tesseract
{
    private readonly string _program;

    public Tesseract(string program)
    {
        _program = program;
    }

    /// <summary>
    /// Words found in the image (any format tesseract reads), in the languages given by their
    /// three-letter codes (eng, rus); languages tesseract has no data for are left out.
    /// </summary>
    public OcrPage Recognize(byte[] image, IEnumerable<string> languages)
    {
        string file = Path.Combine(Path.GetTempPath(), "webocr-" + Guid.NewGuid().ToString("N"));
        File.WriteAllBytes(file, image);
        try
        {
            var langs = languages.Where(l => l is "eng" or "rus").Distinct().ToList();
            if (langs.Count == 0)
                langs.Add("eng");
            var start = new ProcessStartInfo(_program)
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            foreach (var a in new[] { file, "stdout", "-l", string.Join("+", langs), "tsv" })
                start.ArgumentList.Add(a);
            using var p = Process.Start(start);
            p.StandardError.ReadToEndAsync();
            string tsv = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
                throw new InvalidDataException("tesseract could not read the image");
            return Parse(tsv);
        }
        finally
        {
            File.Delete(file);
        }
    }

    // level page_num block_num par_num line_num word_num left top width height conf text
    private static OcrPage Parse(string tsv)
    {
        var page = new OcrPage();
        foreach (var row in tsv.Split('\n').Skip(1))
        {
            var c = row.TrimEnd('\r').Split('\t');
            if (c.Length < 12)
                continue;
            int I(int i) => int.Parse(c[i], CultureInfo.InvariantCulture);
            if (c[0] == "1")
            {
                page.Width = I(8);
                page.Height = I(9);
            }
            else if (c[0] == "5" && c[11].Trim().Length > 0)
            {
                // a line is numbered within its paragraph, a paragraph within its block
                int line = I(3) * 1000 + I(4);
                page.Words.Add(new OcrWord(I(2), line, I(6), I(7), I(8), I(9),
                    double.Parse(c[10], CultureInfo.InvariantCulture) / 100, c[11].Trim()));
            }
        }
        return page;
    }
}
