/*
 * Write saves an OdtDocument as a zip package with three entries: an uncompressed mimetype entry,
 * content.xml and META-INF/manifest.xml. BuildContentXml emits paragraphs first and tables after
 * them, all inside office:body/office:text. GetParagraphText decides whether paragraphs come from
 * the Paragraphs list or from the Text string. Table cells are written as string cells carrying
 * only their Text, so font and image data are not stored in the package.
 */
using System.IO.Compression;
using System.Text;
using System.Xml.Linq;
using OdsToolkit.Odt.Core;

namespace OdsToolkit.Odt.IO;

/// <summary>
/// Writes ODT documents as OpenDocument (.odt) packages.
/// </summary>
public static class OdtWriter
{
    /// <summary>
    /// The same value is used as the mimetype entry's content and as the media type of the
    /// manifest's root entry.
    /// </summary>
    private const string OdtMimeType =
        "application/vnd.oasis.opendocument.text";

    /// <summary>
    /// Writes an ODT document as an OpenDocument package.
    /// </summary>
    public static void Write(string path, OdtDocument document)
    {
        // The path is resolved to a full path first, so a bare file name still yields a directory
        // to create.
        var folder = Path.GetDirectoryName(Path.GetFullPath(path));
        Directory.CreateDirectory(folder!);

        // File.Create overwrites any existing file at the path.
        using var stream = File.Create(path);
        using var archive = new ZipArchive(stream, ZipArchiveMode.Create);

        // The OpenDocument packaging format expects mimetype as the first entry and stored
        // uncompressed, so this call must stay ahead of the other entries.
        WriteMimeTypeEntry(archive);
        WriteEntry(archive, "content.xml", BuildContentXml(document));
        WriteEntry(archive, "META-INF/manifest.xml", BuildManifestXml());
    }

    private static void WriteMimeTypeEntry(ZipArchive archive)
    {
        var mimetypeEntry = archive.CreateEntry(
            "mimetype",
            CompressionLevel.NoCompression);

        // UTF-8 without a byte order mark keeps the entry's bytes equal to the MIME string alone.
        using var writer = new StreamWriter(
            mimetypeEntry.Open(),
            new UTF8Encoding(false));
        writer.Write(OdtMimeType);
    }

    private static void WriteEntry(
        ZipArchive archive,
        string entryName,
        string content)
    {
        var entry = archive.CreateEntry(
            entryName,
            CompressionLevel.Optimal);

        using var writer = new StreamWriter(
            entry.Open(),
            new UTF8Encoding(false));
        writer.Write(content);
    }

    private static string BuildContentXml(OdtDocument document)
    {
        var officeNs = XNamespace.Get(
            "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        var textNs = XNamespace.Get(
            "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
        var tableNs = XNamespace.Get(
            "urn:oasis:names:tc:opendocument:xmlns:table:1.0");

        var body = new XElement(officeNs + "text");

        foreach (var paragraphText in GetParagraphText(document))
        {
            body.Add(new XElement(
                textNs + "p",
                paragraphText));
        }

        foreach (var table in document.Tables)
        {
            var tableElement = new XElement(tableNs + "table");
            // The column count is the widest row. For example, rows of 2 and 5 cells give a single
            // table-column element repeated 5 times, and a table with no rows gets no column
            // element.
            var columnCount = table.Rows.Count == 0
                ? 0
                : table.Rows.Max(r => r.Cells.Count);

            if (columnCount > 0)
            {
                tableElement.Add(new XElement(
                    tableNs + "table-column",
                    new XAttribute(
                        tableNs + "number-columns-repeated",
                        columnCount)));
            }

            foreach (var row in table.Rows)
            {
                var rowElement = new XElement(tableNs + "table-row");
                foreach (var cell in row.Cells)
                {
                    // Every cell is written with value-type string and a single text:p holding its
                    // Text.
                    var cellElement = new XElement(
                        tableNs + "table-cell",
                        new XAttribute(
                            officeNs + "value-type",
                            "string"),
                        new XElement(
                            textNs + "p",
                            cell.Text));

                    rowElement.Add(cellElement);
                }

                tableElement.Add(rowElement);
            }

            body.Add(tableElement);
        }

        // The office, text and table prefixes are declared on the root so that child elements
        // serialize with those prefixes.
        var xml = new XDocument(
            new XDeclaration("1.0", "UTF-8", null),
            new XElement(
                officeNs + "document-content",
                new XAttribute(XNamespace.Xmlns + "office", officeNs),
                new XAttribute(XNamespace.Xmlns + "text", textNs),
                new XAttribute(XNamespace.Xmlns + "table", tableNs),
                new XAttribute(officeNs + "version", "1.2"),
                new XElement(officeNs + "body", body)));

        return xml.ToString(SaveOptions.DisableFormatting);
    }

    private static string BuildManifestXml()
    {
        var manifestNs = XNamespace.Get(
            "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0");

        // The manifest lists only the package root and content.xml.
        var manifest = new XDocument(
            new XDeclaration("1.0", "UTF-8", null),
            new XElement(
                manifestNs + "manifest",
                new XAttribute(XNamespace.Xmlns + "manifest", manifestNs),
                new XAttribute(manifestNs + "version", "1.2"),
                new XElement(
                    manifestNs + "file-entry",
                    new XAttribute(manifestNs + "full-path", "/"),
                    new XAttribute(manifestNs + "media-type", OdtMimeType)),
                new XElement(
                    manifestNs + "file-entry",
                    new XAttribute(manifestNs + "full-path", "content.xml"),
                    new XAttribute(manifestNs + "media-type", "text/xml"))));

        return manifest.ToString(SaveOptions.DisableFormatting);
    }

    private static IEnumerable<string> GetParagraphText(OdtDocument document)
    {
        // A non-empty Paragraphs list takes precedence and Text is ignored. A null paragraph Text
        // is written as an empty text:p.
        if (document.Paragraphs.Count > 0)
        {
            return document.Paragraphs.Select(p => p.Text ?? string.Empty);
        }

        if (string.IsNullOrEmpty(document.Text))
        {
            return [];
        }

        // Every character of Environment.NewLine acts as a separator and empty pieces are dropped.
        // For example, "a\r\n\r\nb" yields "a" and "b", so blank lines are lost.
        return document.Text.Split(
            Environment.NewLine.ToCharArray(),
            StringSplitOptions.RemoveEmptyEntries);
    }
}
