/*
 * Read checks the file's first four bytes against a fixed signature to pick a reader. On a match,
 * the file is opened as a zip package, content.xml is loaded and ParseDocument builds paragraphs
 * and tables from the office:body/office:text element. Otherwise the whole file is deserialized as
 * JSON into OdtDocument. ParseDocument relies on GetPositiveAttribute to turn missing or bad
 * repeat and span counts into 1, and it rebuilds Text from the parsed paragraphs once tables are
 * done.
 */
using System.IO.Compression;
using System.Xml.Linq;
using Newtonsoft.Json;
using OdsToolkit.Odt.Core;
using OdsToolkit.Odt.Styles;

namespace OdsToolkit.Odt.IO;

/// <summary>
/// Reads ODT documents. Supports both OpenDocument packages and JSON files.
/// </summary>
public static class OdtReader
{
    /// <summary>
    /// Reads an ODT file from disk.
    /// </summary>
    public static OdtDocument Read(string path)
    {
        // The file is opened once to check its signature and then opened again by whichever reader
        // is chosen.
        if (LooksLikeZipPackage(path))
        {
            return ReadOdtPackage(path);
        }

        var json = File.ReadAllText(path);
        // If deserialization yields null, for example when the file holds the JSON literal null,
        // an empty document is returned instead.
        return JsonConvert.DeserializeObject<OdtDocument>(json) ?? new OdtDocument();
    }

    private static bool LooksLikeZipPackage(string path)
    {
        using var stream = File.OpenRead(path);
        // Files shorter than four bytes cannot hold the signature, so they go to the JSON path.
        if (stream.Length < 4)
        {
            return false;
        }

        Span<byte> signature = stackalloc byte[4];
        _ = stream.Read(signature);
        Span<byte> zipSignature = [0x50, 0x4B, 0x03, 0x04];
        return signature.SequenceEqual(zipSignature);
    }

    private static OdtDocument ReadOdtPackage(string path)
    {
        using var archive = ZipFile.OpenRead(path);

        var contentEntry = archive.GetEntry("content.xml")
            ?? throw new InvalidDataException(
                "Invalid ODT package: content.xml was not found.");

        using var stream = contentEntry.Open();
        var xml = XDocument.Load(stream);
        return ParseDocument(xml);
    }

    private static OdtDocument ParseDocument(XDocument xml)
    {
        var officeNs = XNamespace.Get("urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        var textNs = XNamespace.Get("urn:oasis:names:tc:opendocument:xmlns:text:1.0");
        var tableNs = XNamespace.Get("urn:oasis:names:tc:opendocument:xmlns:table:1.0");

        var document = new OdtDocument();
        // A package without office:body/office:text gives an empty document whose Text stays
        // empty.
        var body = xml.Root?.Element(officeNs + "body")?.Element(officeNs + "text");
        if (body == null)
        {
            return document;
        }

        // Only direct text:p children are read, and Value joins all descendant text, so inline
        // spans are flattened.
        foreach (var paragraph in body.Elements(textNs + "p"))
        {
            var paragraphText = paragraph.Value;
            document.Paragraphs.Add(new OdtParagraph
            {
                Text = paragraphText
            });
        }

        foreach (var table in body.Elements(tableNs + "table"))
        {
            var odtTable = new OdtTable();
            foreach (var row in table.Elements(tableNs + "table-row"))
            {
                var odtRow = new OdtTableRow();
                // When a row has covered cells, those placeholders already fill the spanned
                // columns, so a spanning cell is not widened again below.
                var rowHasCoveredCells = row.Elements(tableNs + "covered-table-cell").Any();

                foreach (var cell in row.Elements())
                {
                    if (cell.Name == tableNs + "covered-table-cell")
                    {
                        odtRow.Cells.Add(new OdtTableCell());
                        continue;
                    }

                    if (cell.Name != tableNs + "table-cell")
                    {
                        continue;
                    }

                    // A cell holding several paragraphs gets their text joined with no separator.
                    var cellText = string.Concat(cell
                        .Elements(textNs + "p")
                        .Select(p => p.Value));

                    var repeatedColumns = GetPositiveAttribute(
                        cell, tableNs + "number-columns-repeated");
                    if (repeatedColumns == 0)
                    {
                        repeatedColumns = 1;
                    }

                    var spanColumns = GetPositiveAttribute(
                        cell, tableNs + "number-columns-spanned");
                    if (spanColumns == 0)
                    {
                        spanColumns = 1;
                    }

                    // Example: repeated 3 and spanned 2 with no covered cells gives 6 cells; the
                    // loop copies the text at i = 2 and 4 and leaves i = 1, 3 and 5 empty, so the
                    // row gets text, "", text, "", text, "".
                    var effectiveSpan = rowHasCoveredCells ? 1 : spanColumns;
                    var cellsToCreate = repeatedColumns * effectiveSpan;

                    odtRow.Cells.Add(new OdtTableCell
                    {
                        Text = cellText
                    });

                    for (var i = 1; i < cellsToCreate; i++)
                    {
                        var isRepeatedCopy = repeatedColumns > 1
                            && i % effectiveSpan == 0;
                        odtRow.Cells.Add(new OdtTableCell
                        {
                            Text = isRepeatedCopy ? cellText : string.Empty
                        });
                    }
                }

                odtTable.Rows.Add(odtRow);
            }

            document.Tables.Add(odtTable);
        }

        document.Text = string.Join(
            Environment.NewLine,
            document.Paragraphs.Select(p => p.Text));

        return document;
    }

    private static int GetPositiveAttribute(XElement element, XName attributeName)
    {
        // A missing attribute casts to null and fails to parse, giving 0; negative values are
        // clamped to 0, and the callers then treat 0 as 1.
        if (!int.TryParse((string?)element.Attribute(attributeName), out var value))
        {
            return 0;
        }

        return Math.Max(0, value);
    }
}
