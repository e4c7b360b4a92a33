/*
 * Evaluates a spreadsheet formula against an OdsSheet, but only when the whole formula is a single
 * SUM over one rectangular range, such as of:=SUM([.A1:.B3]). Any other formula, or blank input,
 * gives null. The range ends become zero-based row and column indexes, and the cells between them
 * are summed one by one.
 */
using System.Globalization;
using System.Text.RegularExpressions;

using OdsToolkit.IO;

namespace OdsToolkit.Formulas;

public static class OdsFormulaEvaluator
{
    private static readonly Regex SumRegex = new(
        @"^of:=SUM\(\[\.(?<start>[A-Z]+\d+):\.(?<end>[A-Z]+\d+)\]\)$",
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public static double? Evaluate(string formula, OdsSheet sheet)
    {
        if (string.IsNullOrWhiteSpace(formula))
            return null;

        var match = SumRegex.Match(formula);
        if (!match.Success)
            return null;

        var start = ParseCellReference(match.Groups["start"].Value);
        var end = ParseCellReference(match.Groups["end"].Value);

        // The ends are ordered, so a reversed range such as B3:A1 covers the same cells as A1:B3.
        var fromRow = Math.Min(start.Row, end.Row);
        var toRow = Math.Max(start.Row, end.Row);
        var fromColumn = Math.Min(start.Column, end.Column);
        var toColumn = Math.Max(start.Column, end.Column);

        var sum = 0d;
        for (var rowIndex = fromRow; rowIndex <= toRow; rowIndex++)
        {
            // Rows and cells are found by position in their lists, and positions past the end
            // count as empty. A range beyond the data still returns a number, which is 0 when
            // nothing matches.
            if (rowIndex >= sheet.Rows.Count)
                continue;

            var row = sheet.Rows[rowIndex];
            for (var columnIndex = fromColumn; columnIndex <= toColumn; columnIndex++)
            {
                if (columnIndex >= row.Cells.Count)
                    continue;

                var cell = row.Cells[columnIndex];
                // Only Float cells that hold a value add to the sum; text and other types are
                // ignored.
                if (cell.Type == OdsCellType.Float && cell.NumberValue is double value)
                    sum += value;
            }
        }

        return sum;
    }

    private static (int Row, int Column) ParseCellReference(string value)
    {
        // Letters form a base-26 number with A as 1, so AB gives 1*26+2 = 28, which is column
        // index 27. AB12 therefore becomes (11, 27).
        var columnPart = new string(value.TakeWhile(char.IsLetter).ToArray());
        var rowPart = new string(value.SkipWhile(char.IsLetter).ToArray());

        var column = 0;
        foreach (var ch in columnPart)
            column = column * 26 + (ch - 'A' + 1);

        var row = int.Parse(rowPart, CultureInfo.InvariantCulture) - 1;
        return (row, column - 1);
    }
}
