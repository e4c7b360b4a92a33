// Stand-in for the table extractor of a custom PdfPig build (UglyToad.PdfPig...TableExtractor),
// which no served package holds. It works on PdfPig's words: words are grouped into lines by their
// baseline, the lines that split into several columns form a table, and the columns are the
// horizontal bands that the words of those lines occupy.
using UglyToad.PdfPig.Content;

namespace UglyToad.PdfPig.DocumentLayoutAnalysis.TableExtractor
{
    public class TableTextBlock
    {
        public TableTextBlock(string text) => Text = text;
        public string Text { get; }
    }

    public class TableCell
    {
        public List<TableTextBlock> Children { get; } = new List<TableTextBlock>();
    }

    public class Table
    {
        private readonly TableCell[,] _cells;

        public Table(TableCell[,] cells) => _cells = cells;

        /// <summary>The index of the last row (rows run from 0 to Rows).</summary>
        public int Rows => _cells.GetLength(0) - 1;

        public int Columns => _cells.GetLength(1);

        public TableCell this[int row, int column] => _cells[row, column];
    }

    public static class BaseTableExtractor
    {
        /// <summary>
        /// The tables of the page, top first: runs of at least two lines that each fall into at
        /// least two columns, where a column gap is wider than gapFactor times the average letter
        /// width of the line.
        /// </summary>
        public static IEnumerable<Table> GetTables(Page page, double gapFactor)
        {
            var lines = page.GetWords()
                .Where(w => !string.IsNullOrWhiteSpace(w.Text))
                .GroupBy(w => Math.Round(w.BoundingBox.Bottom / 3.0))
                .OrderByDescending(g => g.Key)
                .Select(g => g.OrderBy(w => w.BoundingBox.Left).ToList())
                .ToList();

            var run = new List<List<List<Word>>>();
            foreach (var line in lines)
            {
                var cells = SplitLine(line, gapFactor);
                if (cells.Count >= 2)
                {
                    run.Add(cells);
                    continue;
                }
                if (run.Count >= 2) yield return BuildTable(run);
                run = new List<List<List<Word>>>();
            }
            if (run.Count >= 2) yield return BuildTable(run);
        }

        private static List<List<Word>> SplitLine(List<Word> line, double gapFactor)
        {
            double letter = line.Sum(w => w.BoundingBox.Width) / Math.Max(1, line.Sum(w => w.Text.Length));
            var cells = new List<List<Word>> { new List<Word> { line[0] } };
            for (int i = 1; i < line.Count; i++)
            {
                double gap = line[i].BoundingBox.Left - line[i - 1].BoundingBox.Right;
                if (gap > gapFactor * letter) cells.Add(new List<Word>());
                cells[^1].Add(line[i]);
            }
            return cells;
        }

        private static Table BuildTable(List<List<List<Word>>> rows)
        {
            // Column bands: the x ranges of all cells, merged where they overlap.
            var bands = rows.SelectMany(r => r.Select(c => (Left: c.First().BoundingBox.Left, Right: c.Last().BoundingBox.Right)))
                .OrderBy(b => b.Left).ToList();
            var merged = new List<(double Left, double Right)>();
            foreach (var b in bands)
            {
                if (merged.Count > 0 && b.Left <= merged[^1].Right) merged[^1] = (merged[^1].Left, Math.Max(merged[^1].Right, b.Right));
                else merged.Add(b);
            }

            var cells = new TableCell[rows.Count, merged.Count];
            for (int r = 0; r < rows.Count; r++)
            {
                for (int c = 0; c < merged.Count; c++) cells[r, c] = new TableCell();
                foreach (var cell in rows[r])
                {
                    double left = cell.First().BoundingBox.Left;
                    int column = merged.FindIndex(b => left >= b.Left && left <= b.Right);
                    cells[r, Math.Max(0, column)].Children.Add(new TableTextBlock(string.Join(" ", cell.Select(w => w.Text))));
                }
            }
            return new Table(cells);
        }
    }
}
