/*
 * Writes an OpenDocument spreadsheet as a zip package, either from a whole OdsDocument or by
 * streaming one table whose cells come from a callback. Both entry points run the same sequence:
 * the mimetype entry, then content.xml, then the picture and chart entries gathered while cells
 * were written, then styles.xml, then the manifest. The resource list is the state that links
 * these steps: WriteEmbeddedObject fills it during content writing, and WriteResources and
 * WriteManifestXml read it afterwards. Column widths and row heights become numbered automatic
 * styles in content.xml through a SheetStyleRegistry built from every sheet first, while named
 * cell styles go to styles.xml. Each helper disposes its entry stream before returning, which a
 * ZipArchive in Create mode needs because only one entry can be open for writing at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using OdsToolkit.Styles;

namespace OdsToolkit.IO;

/// <summary>
/// Holds no fields beyond a constant, so every call gets all of its inputs as arguments and calls
/// for different paths share no state.
/// </summary>
public static class OdsWriter
{
    /// <summary>
    /// Used for both the mimetype entry and the manifest root entry, so the two always carry the
    /// same text.
    /// </summary>
    private const string MimeType = "application/vnd.oasis.opendocument.spreadsheet";

    /// <summary>
    /// File.Create replaces any existing file at path. Because leaveOpen is false, disposing the
    /// archive writes the zip directory and closes the file stream as well.
    /// </summary>
    public static void Write(string path, OdsDocument document)
    {
        using FileStream stream = File.Create(path);
        using ZipArchive archive = new(stream, ZipArchiveMode.Create, false);

        // Must be the first entry created in the archive, ahead of everything else in the package.
        WriteMimeType(archive);
        // Content is written before resources and the manifest because embedded pictures and
        // charts are only collected while cells are written; the manifest must list every resource
        // that was added.
        List<OdsPackageResource> resources = WriteContentXml(archive, document);
        WriteResources(archive, resources);
        // Named cell styles come from the document's own style list and do not depend on the
        // resources collected above.
        WriteStylesXml(archive, document.Styles);
        WriteManifestXml(archive, resources);
    }

    /// <summary>
    /// Calls cellFactory once per cell with zero-based row and column, in row-major order. For
    /// example, rows 2 and columns 3 give (0,0), (0,1), (0,2), (1,0), (1,1), (1,2). A zero or
    /// negative count writes a table with no rows.
    /// </summary>
    public static void WriteLargeTable(
        string path,
        string sheetName,
        int rows,
        int columns,
        Func<int, int, OdsCell> cellFactory,
        IReadOnlyCollection<OdsStyleDefinition>? styles = null)
    {
        using FileStream stream = File.Create(path);
        using ZipArchive archive = new(stream, ZipArchiveMode.Create, false);

        WriteMimeType(archive);
        // The streaming path never builds a style registry, so column widths, row heights and
        // hidden rows or columns are not written for this table.
        List<OdsPackageResource> resources = WriteContentXml(archive, sheetName, rows, columns, cellFactory);
        WriteResources(archive, resources);
        // A null style list becomes an empty array, so styles.xml still holds an empty
        // office:styles element.
        WriteStylesXml(archive, styles ?? Array.Empty<OdsStyleDefinition>());
        WriteManifestXml(archive, resources);
    }

    private static void WriteMimeType(ZipArchive archive)
    {
        // The mimetype entry is created first and stored uncompressed so readers can detect the
        // format from the start of the archive; moving it later or compressing it makes the
        // package unrecognizable to office applications.
        ZipArchiveEntry entry = archive.CreateEntry("mimetype", CompressionLevel.NoCompression);
        using StreamWriter writer = new(entry.Open(), System.Text.Encoding.ASCII);
        // ASCII has no byte-order mark, so the entry holds exactly the media type characters and
        // nothing before them.
        writer.Write(MimeType);
    }

    /// <summary>
    /// Writes content.xml for every sheet of the document and returns the pictures and chart parts
    /// that its cells asked for, in the order the cells were written.
    /// </summary>
    private static List<OdsPackageResource> WriteContentXml(ZipArchive archive, OdsDocument document)
    {
        ZipArchiveEntry entry = archive.CreateEntry("content.xml", CompressionLevel.Optimal);
        using Stream stream = entry.Open();

        // CloseOutput means disposing the XmlWriter also closes the entry stream; the later
        // dispose of the stream itself then has nothing left to do.
        XmlWriterSettings settings = new()
        {
            Indent = true,
            Encoding = System.Text.Encoding.UTF8,
            CloseOutput = true
        };

        using XmlWriter writer = XmlWriter.Create(stream, settings);

        // Leaves the document-content root open; the third WriteEndElement below closes it.
        WriteContentDocumentStart(writer);
        // The registry is built from all sheets before any sheet is written, because
        // office:automatic-styles has to come before office:body in content.xml, and sheets then
        // look up the co and ro names assigned here.
        SheetStyleRegistry registry = BuildSheetStyleRegistry(document.Sheets);
        WriteAutomaticStyles(writer, registry);
        // One list is shared by all sheets and passed down to WriteEmbeddedObject, which appends
        // to it.
        List<OdsPackageResource> resources = new();

        writer.WriteStartElement("office", "body", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteStartElement("office", "spreadsheet", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

        foreach (OdsSheet sheet in document.Sheets)
        {
            WriteSheet(writer, sheet, resources, registry);
        }

        // Closes office:spreadsheet, office:body and office:document-content, in that order.
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();

        return resources;
    }

    /// <summary>
    /// Streaming form of content writing. It keeps no sheet model and writes no automatic styles or
    /// column elements, so only cells go out, one row at a time.
    /// </summary>
    private static List<OdsPackageResource> WriteContentXml(
        ZipArchive archive,
        string sheetName,
        int rows,
        int columns,
        Func<int, int, OdsCell> cellFactory)
    {
        ZipArchiveEntry entry = archive.CreateEntry("content.xml", CompressionLevel.Optimal);
        using Stream stream = entry.Open();

        // Indentation is off so a large table carries no whitespace between elements.
        XmlWriterSettings settings = new()
        {
            Indent = false,
            Encoding = System.Text.Encoding.UTF8,
            CloseOutput = true
        };

        using XmlWriter writer = XmlWriter.Create(stream, settings);

        WriteContentDocumentStart(writer);
        List<OdsPackageResource> resources = new();

        writer.WriteStartElement("office", "body", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteStartElement("office", "spreadsheet", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        // Exactly one table is written, named by sheetName as given.
        writer.WriteStartElement("table", "table", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");
        writer.WriteAttributeString("table", "name", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", sheetName);

        for (int row = 0; row < rows; row++)
        {
            writer.WriteStartElement("table", "table-row", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");

            for (int column = 0; column < columns; column++)
            {
                // The factory's cell is written right away and not kept, so memory use does not
                // grow with rows times columns.
                OdsCell cell = cellFactory(row, column);
                // No cell reference is passed here, so a chart in a streamed cell gets no
                // plot-area data source.
                WriteCell(writer, cell, resources, null);
            }

            writer.WriteEndElement();
        }

        // Closes table:table, office:spreadsheet, office:body and office:document-content, in that
        // order.
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();

        return resources;
    }

    /// <summary>
    /// Each definition becomes one style:style element, in the order the collection enumerates
    /// them. Names are written as given, so the cell StyleName values must match them exactly.
    /// </summary>
    private static void WriteStylesXml(ZipArchive archive, IReadOnlyCollection<OdsStyleDefinition> styles)
    {
        ZipArchiveEntry entry = archive.CreateEntry("styles.xml", CompressionLevel.Optimal);
        using Stream stream = entry.Open();

        XmlWriterSettings settings = new()
        {
            Indent = true,
            Encoding = System.Text.Encoding.UTF8,
            CloseOutput = true
        };

        using XmlWriter writer = XmlWriter.Create(stream, settings);

        // Shared cell styles go in styles.xml so cells can refer to them by name; width and height
        // styles are written into content.xml instead.
        writer.WriteStartDocument();
        // The office prefix is bound by the element itself, while style and fo are declared here
        // so that the child elements reuse those prefixes.
        writer.WriteStartElement("office", "document-styles", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteAttributeString("xmlns", "style", null, "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
        writer.WriteAttributeString("xmlns", "fo", null, "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0");

        writer.WriteStartElement("office", "styles", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

        foreach (OdsStyleDefinition style in styles)
        {
            writer.WriteStartElement("style", "style", "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
            writer.WriteAttributeString("style", "name", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.Name);
            // Every shared style is a table-cell style; optional properties are only written when
            // non-blank.
            writer.WriteAttributeString("style", "family", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", "table-cell");
            // This class writes no number styles itself, so the value is passed through only as a
            // name.
            if (!string.IsNullOrWhiteSpace(style.NumberFormat))
            {
                writer.WriteAttributeString("style", "data-style-name", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.NumberFormat);
            }

            // Written even when background, border, rotation and vertical alignment are all blank,
            // which leaves an empty table-cell-properties element.
            writer.WriteStartElement("style", "table-cell-properties", "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
            if (!string.IsNullOrWhiteSpace(style.BackgroundColor))
            {
                writer.WriteAttributeString("fo", "background-color", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.BackgroundColor);
            }

            if (!string.IsNullOrWhiteSpace(style.Border))
            {
                writer.WriteAttributeString("fo", "border", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.Border);
            }

            if (!string.IsNullOrWhiteSpace(style.TextRotation))
            {
                writer.WriteAttributeString("style", "rotation-angle", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.TextRotation);
            }

            if (!string.IsNullOrWhiteSpace(style.VerticalAlignment))
            {
                writer.WriteAttributeString("style", "vertical-align", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.VerticalAlignment);
            }
            writer.WriteEndElement();

            // Paragraph properties exist only to carry text-align, so the element is skipped
            // entirely when there is no horizontal alignment.
            if (!string.IsNullOrWhiteSpace(style.HorizontalAlignment))
            {
                writer.WriteStartElement("style", "paragraph-properties", "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
                writer.WriteAttributeString("fo", "text-align", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.HorizontalAlignment);
                writer.WriteEndElement();
            }

            // The text-properties element is always written, even when empty.
            writer.WriteStartElement("style", "text-properties", "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
            if (!string.IsNullOrWhiteSpace(style.FontColor))
            {
                writer.WriteAttributeString("fo", "color", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.FontColor);
            }

            if (!string.IsNullOrWhiteSpace(style.FontSize))
            {
                writer.WriteAttributeString("fo", "font-size", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.FontSize);
            }

            if (!string.IsNullOrWhiteSpace(style.FontWeight))
            {
                writer.WriteAttributeString("fo", "font-weight", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.FontWeight);
            }

            if (!string.IsNullOrWhiteSpace(style.FontStyle))
            {
                writer.WriteAttributeString("fo", "font-style", "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0", style.FontStyle);
            }

            if (!string.IsNullOrWhiteSpace(style.Underline))
            {
                writer.WriteAttributeString("style", "text-underline-style", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.Underline);
            }

            // Closes text-properties and then the style:style element opened for this definition.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        // Closes office:styles and office:document-styles.
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Lists the package parts: the root, content.xml and styles.xml always, then one entry per
    /// resource. The mimetype and manifest entries themselves are not listed.
    /// </summary>
    private static void WriteManifestXml(ZipArchive archive, IReadOnlyCollection<OdsPackageResource> resources)
    {
        ZipArchiveEntry entry = archive.CreateEntry("META-INF/manifest.xml", CompressionLevel.Optimal);
        using Stream stream = entry.Open();

        XmlWriterSettings settings = new()
        {
            Indent = true,
            Encoding = System.Text.Encoding.UTF8,
            CloseOutput = true
        };

        using XmlWriter writer = XmlWriter.Create(stream, settings);

        writer.WriteStartDocument();
        writer.WriteStartElement("manifest", "manifest", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0");
        writer.WriteAttributeString("xmlns", "manifest", null, "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0");

        // The root entry carries the package media type, matching the mimetype file.
        WriteManifestEntry(writer, "/", MimeType);
        // Both XML parts are always present in the archive, so they are listed without any check.
        WriteManifestEntry(writer, "content.xml", "text/xml");
        WriteManifestEntry(writer, "styles.xml", "text/xml");

        // Resources are listed in the same order in which WriteResources writes them.
        foreach (OdsPackageResource resource in resources)
        {
            // Chart parts also need an entry for their folder. For example, "Object
            // Sales/content.xml" first yields "Object Sales/" with the chart media type, then
            // itself as text/xml. Picture paths start with "Pictures/", so they get only one
            // entry.
            if (resource.Path.StartsWith("Object ", StringComparison.Ordinal) && resource.Path.EndsWith("/content.xml", StringComparison.Ordinal))
            {
                // Cutting "content.xml" (11 characters) off the end keeps the trailing slash, so
                // the folder entry ends in "/".
                WriteManifestEntry(writer, resource.Path.Substring(0, resource.Path.Length - "content.xml".Length), "application/vnd.oasis.opendocument.chart");
            }

            WriteManifestEntry(writer, resource.Path, resource.MediaType);
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes one manifest:file-entry with its path and media type and no other attributes.
    /// </summary>
    private static void WriteManifestEntry(XmlWriter writer, string fullPath, string mediaType)
    {
        writer.WriteStartElement("manifest", "file-entry", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0");
        writer.WriteAttributeString("manifest", "full-path", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0", fullPath);
        writer.WriteAttributeString("manifest", "media-type", "urn:oasis:names:tc:opendocument:xmlns:manifest:1.0", mediaType);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Shared by both content writers. It declares every prefix the body uses, so the nested
    /// elements that use office, table, text, style, fo, draw, xlink, svg or chart reuse these
    /// bindings. The root element is left open for the caller to close.
    /// </summary>
    private static void WriteContentDocumentStart(XmlWriter writer)
    {
        writer.WriteStartDocument();
        writer.WriteStartElement("office", "document-content", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteAttributeString("xmlns", "office", null, "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteAttributeString("xmlns", "table", null, "urn:oasis:names:tc:opendocument:xmlns:table:1.0");
        writer.WriteAttributeString("xmlns", "text", null, "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
        writer.WriteAttributeString("xmlns", "style", null, "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
        writer.WriteAttributeString("xmlns", "fo", null, "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0");
        writer.WriteAttributeString("xmlns", "draw", null, "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0");
        writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
        writer.WriteAttributeString("xmlns", "svg", null, "urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0");
        writer.WriteAttributeString("xmlns", "chart", null, "urn:oasis:names:tc:opendocument:xmlns:chart:1.0");
    }

    /// <summary>
    /// Writes one table:table: the optional hidden flag, then column elements when needed, then one
    /// table-row per row. Row and column indexes here are the same zero-based keys used in the
    /// sheet's width, height and hidden collections.
    /// </summary>
    private static void WriteSheet(XmlWriter writer, OdsSheet sheet, List<OdsPackageResource> resources, SheetStyleRegistry styleRegistry)
    {
        writer.WriteStartElement("table", "table", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");
        writer.WriteAttributeString("table", "name", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", sheet.Name);

        if (sheet.IsHidden)
        {
            writer.WriteAttributeString("table", "visibility", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", "collapse");
        }

        // The widest row decides how many column elements are written; a sheet with no rows writes
        // none, so widths or hidden flags on such a sheet are dropped.
        int maxColumns = sheet.Rows.Count == 0 ? 0 : sheet.Rows.Max(row => row.Cells.Count);

        // Column elements are emitted only when some sheet in the document has width styles or
        // this sheet hides columns, so plain sheets stay without column definitions.
        if (maxColumns > 0 && (styleRegistry.HasColumnStyles || sheet.HiddenColumns.Count > 0))
        {
            // One table-column element is written per index without repeat counts. For example,
            // with a widest row of 3 cells and column 1 mapped to co1, the second of three column
            // elements gets style-name co1.
            for (int column = 0; column < maxColumns; column++)
            {
                writer.WriteStartElement("table", "table-column", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");

                // Styles are looked up by sheet name case-insensitively, so two sheets whose names
                // differ only in case share width and height assignments.
                if (styleRegistry.TryGetColumnStyle(sheet.Name, column, out string columnStyleName))
                {
                    writer.WriteAttributeString("table", "style-name", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", columnStyleName);
                }

                // Only indexes below the widest row are checked, so a hidden index at or beyond
                // that count produces no element.
                if (sheet.HiddenColumns.Contains(column))
                {
                    writer.WriteAttributeString("table", "visibility", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", "collapse");
                }

                writer.WriteEndElement();
            }
        }

        // Rows are written in list order, and the list position is the index used for height and
        // hidden lookups.
        for (int rowIndex = 0; rowIndex < sheet.Rows.Count; rowIndex++)
        {
            OdsRow row = sheet.Rows[rowIndex];
            writer.WriteStartElement("table", "table-row", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");

            // The lookup alone decides whether a row gets a height style; rows without an entry
            // get no style-name.
            if (styleRegistry.TryGetRowStyle(sheet.Name, rowIndex, out string rowStyleName))
            {
                writer.WriteAttributeString("table", "style-name", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", rowStyleName);
            }

            if (sheet.HiddenRows.Contains(rowIndex))
            {
                writer.WriteAttributeString("table", "visibility", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", "collapse");
            }

            // A row shorter than the widest row simply ends early, and no filler cells are added.
            for (int columnIndex = 0; columnIndex < row.Cells.Count; columnIndex++)
            {
                OdsCell cell = row.Cells[columnIndex];
                // The reference is built for every cell but only used when the cell holds a chart.
                string cellReference = GetCellReference(sheet.Name, columnIndex, rowIndex);
                WriteCell(writer, cell, resources, cellReference);
            }

            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes one table:table-cell. The style name and formula are added when present, then a value
    /// and display paragraph for the cell type. cellReference is passed on only to embedded
    /// objects; null means no plot-area data source.
    /// </summary>
    private static void WriteCell(XmlWriter writer, OdsCell cell, List<OdsPackageResource> resources, string? cellReference)
    {
        writer.WriteStartElement("table", "table-cell", "urn:oasis:names:tc:opendocument:xmlns:table:1.0");

        // Whitespace-only style names, formulas and links are treated as absent and produce no
        // attribute.
        if (!string.IsNullOrWhiteSpace(cell.StyleName))
        {
            writer.WriteAttributeString("table", "style-name", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", cell.StyleName);
        }

        if (!string.IsNullOrWhiteSpace(cell.Formula))
        {
            writer.WriteAttributeString("table", "formula", "urn:oasis:names:tc:opendocument:xmlns:table:1.0", cell.Formula);
        }

        switch (cell.Type)
        {
            // String cells are the only type that can carry a hyperlink. A null TextValue gives an
            // empty paragraph.
            case OdsCellType.String:
                writer.WriteAttributeString("office", "value-type", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", "string");
                writer.WriteStartElement("text", "p", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
                if (!string.IsNullOrWhiteSpace(cell.Hyperlink))
                {
                    // The link wraps the whole cell text, so the paragraph holds only the text:a
                    // element.
                    writer.WriteStartElement("text", "a", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
                    writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", cell.Hyperlink);
                    writer.WriteAttributeString("xlink", "type", "http://www.w3.org/1999/xlink", "simple");
                    writer.WriteString(cell.TextValue ?? string.Empty);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteString(cell.TextValue ?? string.Empty);
                }
                writer.WriteEndElement();
                break;
            // The same invariant text is used for both the value attribute and the displayed
            // paragraph. For example, 1234.5 appears as "1234.5" in both, and the cell style does
            // not change the display text written here.
            case OdsCellType.Float:
                writer.WriteAttributeString("office", "value-type", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", "float");
                // Invariant culture keeps the decimal point a dot regardless of machine locale; a
                // missing number is written as 0.
                writer.WriteAttributeString("office", "value", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", cell.NumberValue.GetValueOrDefault().ToString(CultureInfo.InvariantCulture));
                writer.WriteStartElement("text", "p", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
                writer.WriteString(cell.NumberValue.GetValueOrDefault().ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
                break;
            // A null BooleanValue is written as false, and "True" becomes "true" in the attribute.
            case OdsCellType.Boolean:
                writer.WriteAttributeString("office", "value-type", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", "boolean");
                // The attribute takes lower-case "true" or "false", while the displayed text keeps
                // the capitalized .NET form.
                writer.WriteAttributeString("office", "boolean-value", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", cell.BooleanValue.GetValueOrDefault().ToString().ToLowerInvariant());
                writer.WriteStartElement("text", "p", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
                writer.WriteString(cell.BooleanValue.GetValueOrDefault().ToString());
                writer.WriteEndElement();
                break;
            // The attribute and the displayed paragraph hold the same yyyy-MM-dd text.
            case OdsCellType.Date:
                writer.WriteAttributeString("office", "value-type", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", "date");
                // A missing date falls back to DateTime.MinValue, written as "0001-01-01"; time of
                // day is dropped by the format.
                writer.WriteAttributeString("office", "date-value", "urn:oasis:names:tc:opendocument:xmlns:office:1.0", (cell.DateValue ?? DateTime.MinValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                writer.WriteStartElement("text", "p", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
                writer.WriteString((cell.DateValue ?? DateTime.MinValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                writer.WriteEndElement();
                break;
            // Embedded objects are only written for cells that fall through to this branch, so a
            // picture or chart on a typed cell is ignored.
            case OdsCellType.Empty:
            // Any cell type not listed above also lands here. Without an embedded object it leaves
            // a bare cell carrying only its style and formula attributes.
            default:
                if (cell.EmbeddedObject != null)
                {
                    WriteEmbeddedObject(writer, cell.EmbeddedObject, resources, cellReference);
                }
                break;
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Wraps the object in a draw:frame named after it, adds an image or object child, and queues
    /// the matching package part. Any other subtype of OdsEmbeddedObject gets a frame with no child
    /// and no resource.
    /// </summary>
    private static void WriteEmbeddedObject(XmlWriter writer, OdsEmbeddedObject embeddedObject, List<OdsPackageResource> resources, string? cellReference)
    {
        string frameName = embeddedObject.Name;
        writer.WriteStartElement("draw", "frame", "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0");
        writer.WriteAttributeString("draw", "name", "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0", frameName);
        // Every frame gets a fixed 4cm by 3cm size regardless of the object.
        writer.WriteAttributeString("svg", "width", "urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0", "4cm");
        writer.WriteAttributeString("svg", "height", "urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0", "3cm");

        switch (embeddedObject)
        {
            case OdsImageDefinition image:
                writer.WriteStartElement("draw", "image", "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0");
                // The file name is inserted as is, and the same string becomes the resource path
                // below, so the href and the zip entry match.
                writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", $"Pictures/{image.FileName}");
                writer.WriteAttributeString("xlink", "type", "http://www.w3.org/1999/xlink", "simple");
                writer.WriteAttributeString("xlink", "show", "http://www.w3.org/1999/xlink", "embed");
                writer.WriteAttributeString("xlink", "actuate", "http://www.w3.org/1999/xlink", "onLoad");
                writer.WriteEndElement();

                // Resources always receives a list from the callers in this class, so the picture
                // is always queued for the package.
                if (resources != null)
                {
                    // Duplicate file names add duplicate Pictures entries, and the archive would
                    // then hold two entries with the same path.
                    resources.Add(new OdsPackageResource($"Pictures/{image.FileName}", image.MimeType, image.Content));
                }
                break;
            case OdsChartDefinition chart:
                writer.WriteStartElement("draw", "object", "urn:oasis:names:tc:opendocument:xmlns:drawing:1.0");
                // The href names the folder without a trailing slash, while the resource below is
                // that folder's content.xml.
                writer.WriteAttributeString("xlink", "href", "http://www.w3.org/1999/xlink", $"Object {chart.Name}");
                writer.WriteAttributeString("xlink", "type", "http://www.w3.org/1999/xlink", "simple");
                writer.WriteAttributeString("xlink", "show", "http://www.w3.org/1999/xlink", "embed");
                writer.WriteAttributeString("xlink", "actuate", "http://www.w3.org/1999/xlink", "onLoad");
                writer.WriteEndElement();

                if (resources != null)
                {
                    // The chart XML is built now as a string and written to the archive later by
                    // WriteResources.
                    string chartContent = BuildChartContent(chart, cellReference);
                    // The chart folder name includes a space, and the same text must match the
                    // href written above for the frame to find its object.
                    resources.Add(new OdsPackageResource($"Object {chart.Name}/content.xml", "text/xml", chartContent));
                }
                break;
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Turns every sheet's width and height strings into shared automatic styles. For example,
    /// sheet A with widths {0: "2cm", 2: "3cm"} and sheet B with {1: "2cm"} give co1 = 2cm and co2
    /// = 3cm, then map A column 0 to co1, A column 2 to co2, and B column 1 to co1.
    /// </summary>
    private static SheetStyleRegistry BuildSheetStyleRegistry(IEnumerable<OdsSheet> sheets)
    {
        SheetStyleRegistry registry = new();
        // Equal width strings share one automatic style across all sheets; the comparison ignores
        // case, so "2cm" and "2CM" map to the same style.
        Dictionary<string, string> columnWidthStyles = new(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> rowHeightStyles = new(StringComparer.OrdinalIgnoreCase);
        // The counters run across all sheets, so style names are unique within content.xml.
        int columnStyleCounter = 0;
        int rowStyleCounter = 0;

        foreach (OdsSheet sheet in sheets)
        {
            // Styles are numbered in the order this collection enumerates its entries.
            foreach (KeyValuePair<int, string> entry in sheet.ColumnWidths)
            {
                if (!columnWidthStyles.TryGetValue(entry.Value, out string? styleName))
                {
                    // Names are numbered from 1 in order of first appearance, giving co1, co2 for
                    // columns and ro1, ro2 for rows.
                    styleName = $"co{++columnStyleCounter}";
                    columnWidthStyles[entry.Value] = styleName;
                    registry.AutomaticStyles.Add(new AutomaticStyle(styleName, "table-column", "table-column-properties", "column-width", entry.Value));
                }

                // A later entry for the same sheet and column replaces the earlier style name.
                registry.AddColumnStyle(sheet.Name, entry.Key, styleName);
            }

            foreach (KeyValuePair<int, string> entry in sheet.RowHeights)
            {
                if (!rowHeightStyles.TryGetValue(entry.Value, out string? styleName))
                {
                    styleName = $"ro{++rowStyleCounter}";
                    rowHeightStyles[entry.Value] = styleName;
                    registry.AutomaticStyles.Add(new AutomaticStyle(styleName, "table-row", "table-row-properties", "row-height", entry.Value));
                }

                registry.AddRowStyle(sheet.Name, entry.Key, styleName);
            }
        }

        // The flags record whether any width or height style was created at all. WriteSheet reads
        // HasColumnStyles to decide whether column elements are needed.
        registry.HasColumnStyles = columnStyleCounter > 0;
        registry.HasRowStyles = rowStyleCounter > 0;

        return registry;
    }

    /// <summary>
    /// Styles are written in creation order, which runs sheet by sheet with widths before heights.
    /// For example, one sheet with a width and a height gives co1 and then ro1.
    /// </summary>
    private static void WriteAutomaticStyles(XmlWriter writer, SheetStyleRegistry registry)
    {
        // With no widths or heights the automatic-styles element is left out entirely.
        if (registry.AutomaticStyles.Count == 0)
        {
            return;
        }

        writer.WriteStartElement("office", "automatic-styles", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

        foreach (AutomaticStyle style in registry.AutomaticStyles)
        {
            writer.WriteStartElement("style", "style", "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
            writer.WriteAttributeString("style", "name", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.Name);
            writer.WriteAttributeString("style", "family", "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.Family);

            // For example, co1 with "2cm" becomes a table-column style whose
            // table-column-properties element carries column-width 2cm.
            writer.WriteStartElement("style", style.PropertyElement, "urn:oasis:names:tc:opendocument:xmlns:style:1.0");
            // The attribute is written in the style namespace for both column width and row
            // height.
            writer.WriteAttributeString("style", style.PropertyAttribute, "urn:oasis:names:tc:opendocument:xmlns:style:1.0", style.PropertyValue);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        writer.WriteEndElement();
    }

    /// <summary>
    /// Builds a chart's own content.xml as a string. The class is always a bar chart with labels
    /// taken from both the first row and the first column, data comes from the chart's
    /// RangeAddress, and a title paragraph holds chart.Title.
    /// </summary>
    private static string BuildChartContent(OdsChartDefinition chart, string? cellReference)
    {
        // The XmlWriter takes its encoding from the TextWriter. Utf8StringWriter makes the
        // declaration say utf-8 to match how WriteResources encodes text/xml parts.
        XmlWriterSettings settings = new()
        {
            Indent = true,
            Encoding = System.Text.Encoding.UTF8,
            OmitXmlDeclaration = false
        };

        using StringWriter stringWriter = new Utf8StringWriter();
        using XmlWriter writer = XmlWriter.Create(stringWriter, settings);

        writer.WriteStartDocument();
        writer.WriteStartElement("office", "document-content", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteAttributeString("xmlns", "office", null, "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteAttributeString("xmlns", "chart", null, "urn:oasis:names:tc:opendocument:xmlns:chart:1.0");
        writer.WriteAttributeString("xmlns", "text", null, "urn:oasis:names:tc:opendocument:xmlns:text:1.0");

        writer.WriteStartElement("office", "body", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");
        writer.WriteStartElement("office", "chart", "urn:oasis:names:tc:opendocument:xmlns:office:1.0");

        writer.WriteStartElement("chart", "chart", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0");
        writer.WriteAttributeString("chart", "class", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0", "chart:bar");
        writer.WriteAttributeString("chart", "data-source-has-labels", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0", "both");
        writer.WriteAttributeString("chart", "data-source", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0", chart.RangeAddress);

        writer.WriteStartElement("chart", "title", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0");
        writer.WriteStartElement("text", "p", "urn:oasis:names:tc:opendocument:xmlns:text:1.0");
        writer.WriteString(chart.Title);
        writer.WriteEndElement();
        writer.WriteEndElement();

        writer.WriteStartElement("chart", "plot-area", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0");
        // The plot area only gets a data source when the hosting cell reference is known; the
        // chart element itself always carries the range address.
        if (!string.IsNullOrWhiteSpace(cellReference))
        {
            writer.WriteAttributeString("chart", "data-source", "urn:oasis:names:tc:opendocument:xmlns:chart:1.0", cellReference);
        }
        writer.WriteEndElement();

        // Closes chart:chart, office:chart, office:body and office:document-content, in that
        // order.
        writer.WriteEndElement();

        writer.WriteEndElement();
        writer.WriteEndElement();

        writer.WriteEndElement();
        writer.WriteEndDocument();
        // Flushing before reading the string writer ensures all buffered XML is in the returned
        // text.
        writer.Flush();

        return stringWriter.ToString();
    }

    /// <summary>
    /// Creates one zip entry per queued resource, in the order the cells added them.
    /// </summary>
    private static void WriteResources(ZipArchive archive, IReadOnlyCollection<OdsPackageResource> resources)
    {
        foreach (OdsPackageResource resource in resources)
        {
            ZipArchiveEntry entry = archive.CreateEntry(resource.Path, CompressionLevel.Optimal);
            using Stream stream = entry.Open();
            // Chart XML is written as UTF-8 text; any other resource is a picture, whose string
            // content holds one byte per character and is written back as those raw bytes.
            using StreamWriter writer = new(stream, resource.MediaType == "text/xml" ? System.Text.Encoding.UTF8 : System.Text.Encoding.Latin1);
            // Latin-1 maps each character from 0 to 255 to the byte of the same value and adds no
            // byte-order mark, so the picture data starts at its first byte.
            writer.Write(resource.Content);
        }
    }

    /// <summary>
    /// Holds per-sheet column and row style names plus the automatic style list, keyed by sheet
    /// name case-insensitively.
    /// </summary>
    private sealed class SheetStyleRegistry
    {
        /// <summary>
        /// The outer key is the sheet name, compared ignoring case; the inner key is the zero-based
        /// column index. Row styles below use the same layout.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, string>> _columnStyles = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Dictionary<int, string>> _rowStyles = new(StringComparer.OrdinalIgnoreCase);

        public bool HasColumnStyles { get; set; }
        public bool HasRowStyles { get; set; }
        public List<AutomaticStyle> AutomaticStyles { get; } = new();

        /// <summary>
        /// Creates the sheet's map on first use; a repeated index overwrites the earlier style
        /// name.
        /// </summary>
        public void AddColumnStyle(string sheetName, int columnIndex, string styleName)
        {
            if (!_columnStyles.TryGetValue(sheetName, out Dictionary<int, string>? sheetEntries))
            {
                sheetEntries = new Dictionary<int, string>();
                _columnStyles[sheetName] = sheetEntries;
            }

            sheetEntries[columnIndex] = styleName;
        }

        public void AddRowStyle(string sheetName, int rowIndex, string styleName)
        {
            if (!_rowStyles.TryGetValue(sheetName, out Dictionary<int, string>? sheetEntries))
            {
                sheetEntries = new Dictionary<int, string>();
                _rowStyles[sheetName] = sheetEntries;
            }

            sheetEntries[rowIndex] = styleName;
        }

        /// <summary>
        /// Returns false with an empty name when the sheet has no styles or the index has none,
        /// which WriteSheet treats as "write no style-name".
        /// </summary>
        public bool TryGetColumnStyle(string sheetName, int columnIndex, out string styleName)
        {
            styleName = string.Empty;
            if (_columnStyles.TryGetValue(sheetName, out Dictionary<int, string>? sheetEntries) && sheetEntries.TryGetValue(columnIndex, out string? value))
            {
                // A stored style name is never null from the adders in this class, so a hit always
                // returns true.
                if (value != null)
                {
                    styleName = value;
                    return true;
                }
            }

            return false;
        }

        public bool TryGetRowStyle(string sheetName, int rowIndex, out string styleName)
        {
            styleName = string.Empty;
            if (_rowStyles.TryGetValue(sheetName, out Dictionary<int, string>? sheetEntries) && sheetEntries.TryGetValue(rowIndex, out string? value))
            {
                if (value != null)
                {
                    styleName = value;
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Reports UTF-8 instead of StringWriter's UTF-16, which only changes the encoding named in the
    /// XML declaration; the text itself stays a .NET string.
    /// </summary>
    private sealed class Utf8StringWriter : StringWriter
    {
        public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
    }

    /// <summary>
    /// One automatic style: its name, family, the property element it writes, and a single
    /// attribute name and value for that element. It is not changed after construction.
    /// </summary>
    private sealed class AutomaticStyle
    {
        public AutomaticStyle(string name, string family, string propertyElement, string propertyAttribute, string propertyValue)
        {
            Name = name;
            Family = family;
            PropertyElement = propertyElement;
            PropertyAttribute = propertyAttribute;
            PropertyValue = propertyValue;
        }

        public string Name { get; }
        public string Family { get; }
        public string PropertyElement { get; }
        public string PropertyAttribute { get; }
        public string PropertyValue { get; }
    }

    /// <summary>
    /// The sheet name is inserted unquoted as given. For example, column 27 and row 9 on "Data"
    /// give "Data.AB10".
    /// </summary>
    private static string GetCellReference(string sheetName, int columnIndex, int rowIndex)
    {
        // Rows are one-based in references, so row index 0 with column 0 on sheet "Data" becomes
        // "Data.A1".
        return $"{sheetName}.{ColumnIndexToName(columnIndex)}{rowIndex + 1}";
    }

    /// <summary>
    /// Converts a zero-based index to letters. For example, index 26 gives dividend 27, then (26 %
    /// 26) = 0 gives A and (26 / 26) = 1, then 0 gives A again, so "AA". A negative index gives a
    /// dividend of zero or less and returns an empty string.
    /// </summary>
    private static string ColumnIndexToName(int columnIndex)
    {
        // Bijective base-26: shifting to one-based and subtracting one before each division gives
        // A..Z, then AA. Example: index 27 becomes 28, (27 % 26) = 1 gives B, then (27 / 26) = 1
        // gives A, so "AB".
        int dividend = columnIndex + 1;
        string columnName = string.Empty;

        while (dividend > 0)
        {
            int modulo = (dividend - 1) % 26;
            // Each new letter is placed in front, so the letter found last, the most significant
            // one, ends up first.
            columnName = (char)('A' + modulo) + columnName;
            dividend = (dividend - 1) / 26;
        }

        return columnName;
    }
}
