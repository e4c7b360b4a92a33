/*
 * Checks a large spreadsheet against a formula for its expected numbers by streaming the archive's
 * content.xml through an XmlReader instead of loading it whole. ValidateLargeTable compares every
 * cell of the first and last rows, plus one cell near the middle, against expectedNumberFactory.
 * It then checks the row count and returns each problem as a message in a
 * LargeTableValidationResult, which is valid only when no message was added.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Xml;

namespace OdsToolkit.Performance;

public static class OdsStreamingValidator
{
    public static LargeTableValidationResult ValidateLargeTable(
        string path,
        int expectedRows,
        int expectedColumns,
        Func<int, int, double> expectedNumberFactory)
    {
        using var archive = ZipFile.OpenRead(path);
        var entry = archive.GetEntry("content.xml") ?? throw new InvalidOperationException("content.xml not found");
        using var stream = entry.Open();

        var settings = new XmlReaderSettings
        {
            IgnoreWhitespace = true
        };

        using var reader = XmlReader.Create(stream, settings);
        // Both indexes start at -1 so the first table-row or table-cell element brings them to 0,
        // and the column index restarts for every row.
        int rowIndex = -1;
        int columnIndex = -1;
        bool inSample = false;
        var errors = new List<string>();

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "table-row")
            {
                rowIndex++;
                columnIndex = -1;
                continue;
            }

            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "table-cell")
            {
                columnIndex++;

                // Cells whose office:value is missing or not a number fail TryParse and are
                // skipped without an error, so text cells are never compared. Values within 0.0001
                // of the expected one count as equal.
                if (rowIndex == 0 || rowIndex == expectedRows - 1)
                {
                    string? valueText = reader.GetAttribute("value", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

                    if (double.TryParse(valueText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double actual))
                    {
                        double expected = expectedNumberFactory(rowIndex, columnIndex);
                        if (Math.Abs(expected - actual) > 0.0001)
                        {
                            errors.Add($"Mismatch at {rowIndex},{columnIndex}: expected {expected} got {actual}");
                        }
                    }
                }

                // Integer division picks the sample: with 1000 rows and 20 columns it is row 500,
                // column 10. inSample limits it to one check, but with one or two rows the sample
                // falls on a row already checked above and is reported twice.
                if (!inSample && rowIndex == expectedRows / 2 && columnIndex == expectedColumns / 2)
                {
                    inSample = true;
                    string? valueText = reader.GetAttribute("value", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

                    if (double.TryParse(valueText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double actual))
                    {
                        double expected = expectedNumberFactory(rowIndex, columnIndex);
                        if (Math.Abs(expected - actual) > 0.0001)
                        {
                            errors.Add($"Mismatch at sample {rowIndex},{columnIndex}: expected {expected} got {actual}");
                        }
                    }
                }
            }
        }

        // Every element named table-row in content.xml adds to this count, whichever table it sits
        // in.
        if (rowIndex + 1 != expectedRows)
        {
            errors.Add($"Row count mismatch: expected {expectedRows} got {rowIndex + 1}");
        }

        return new LargeTableValidationResult(errors);
    }
}

public sealed class LargeTableValidationResult
{
    public LargeTableValidationResult(IReadOnlyList<string> errors)
    {
        Errors = errors;
    }

    public IReadOnlyList<string> Errors { get; }
    public bool IsValid => Errors.Count == 0;
}
