/*
 * Loads an OpenDocument spreadsheet package into an OdsDocument. Read opens the zip and parses
 * content.xml, then collects column widths and row heights from its automatic styles and adds
 * every named style from styles.xml to the document before it walks the tables. Each table becomes
 * a sheet. Column and row elements are expanded by their repeat attributes into indexed widths,
 * heights and hidden flags, and each table-cell becomes one or more OdsCell values built by
 * ParseCell. Column indexes and repeated cells stop at MaxColumnCount, while rows have no cap.
 */
using System.Globalization;
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;
using OdsToolkit.Styles;

namespace OdsToolkit.IO;

/// <summary>
/// Stateless reader: each Read call builds its own document and style tables.
/// </summary>
public static class OdsReader
{
    // Spreadsheet applications address at most 16384 columns per sheet.
    private const int MaxColumnCount = 16384;

    /// <summary>
    /// Throws InvalidOperationException when the package has no content.xml. If the content has no
    /// office:body/office:spreadsheet, the result holds only the styles.xml styles and no sheets.
    /// </summary>
    public static OdsDocument Read(string path)
    {
        // The archive and content stream stay open until Read returns, which is after every XML
        // part has been loaded into an XDocument.
        using var archive = ZipFile.OpenRead(path);
        var document = new OdsDocument();

        var contentEntry = archive.GetEntry("content.xml")
            ?? throw new InvalidOperationException("content.xml not found");

        using var stream = contentEntry.Open();
        var contentDoc = XDocument.Load(stream);
        // Automatic styles are used only as lookup tables for widths and heights. They are never
        // added to document.Styles.
        var automaticStyles = LoadAutomaticStyles(contentDoc);
        // This runs before the body check, so the styles are present even when the early return
        // below yields no sheets.
        ReadStyles(archive, document);

        var spreadsheet = contentDoc.Root?
            .Element(OdsXml.Office + "body")?
            .Element(OdsXml.Office + "spreadsheet");

        if (spreadsheet is null)
        {
            return document;
        }

        foreach (var tableElement in spreadsheet.Elements(OdsXml.Table + "table"))
        {
            // A table without table:name gets the name "Sheet", so several unnamed tables end up
            // sharing that name.
            var sheet = new OdsSheet(tableElement.Attribute(OdsXml.Table + "name")?.Value ?? "Sheet");
            var visibility = tableElement.Attribute(OdsXml.Table + "visibility")?.Value;
            // Only the value "collapse", in any casing, hides the sheet. A missing attribute or
            // any other value leaves it visible.
            sheet.IsHidden = string.Equals(visibility, "collapse", StringComparison.OrdinalIgnoreCase);

            // columnIndex runs across all table-column elements, so a repeat shifts the elements
            // that follow. For example, repeated="3" followed by a single column puts that last
            // column at index 3.
            var columnIndex = 0;
            foreach (var columnElement in tableElement.Elements(OdsXml.Table + "table-column"))
            {
                var repeat = ParseRepeatCount(columnElement.Attribute(OdsXml.Table + "number-columns-repeated")?.Value);
                var styleName = columnElement.Attribute(OdsXml.Table + "style-name")?.Value;
                var columnVisibility = columnElement.Attribute(OdsXml.Table + "visibility")?.Value;

                // The cap applies even in the middle of a repeat, so a huge repeat count sets at
                // most 16384 indexes and later column elements set nothing.
                for (var repeatIndex = 0; repeatIndex < repeat && columnIndex < MaxColumnCount; repeatIndex++)
                {
                    // The width is the raw string from the style, such as "2.5cm", looked up by
                    // style name ignoring case. A blank or unknown style name leaves the width
                    // unset.
                    if (!string.IsNullOrWhiteSpace(styleName) && automaticStyles.ColumnWidths.TryGetValue(styleName, out var columnWidth))
                    {
                        sheet.SetColumnWidth(columnIndex, columnWidth);
                    }
                    if (string.Equals(columnVisibility, "collapse", StringComparison.OrdinalIgnoreCase))
                    {
                        sheet.SetColumnHidden(columnIndex, true);
                    }
                    columnIndex++;
                }
            }

            // A row with number-rows-repeated is read that many times, so each copy gets its own
            // OdsRow, height and hidden flag and later rows keep their index. The last row element
            // is read once: files pad the sheet to its full height with it.
            var rowIndex = 0;

            // For rows A (repeated 2) followed by B (repeated 1000), this yields A, A, B, so B is
            // read once and lands at index 2.
            foreach (var rowElement in tableElement.Elements(OdsXml.Table + "table-row")
                .SelectMany(element => Enumerable.Repeat(element, element.ElementsAfterSelf(OdsXml.Table + "table-row").Any()
                    ? ParseRepeatCount(element.Attribute(OdsXml.Table + "number-rows-repeated")?.Value)
                    : 1)))
            {
                var row = new OdsRow();
                var rowStyleName = rowElement.Attribute(OdsXml.Table + "style-name")?.Value;
                // Heights come only from automatic styles and are keyed by rowIndex, which counts
                // expanded copies.
                if (!string.IsNullOrWhiteSpace(rowStyleName) && automaticStyles.RowHeights.TryGetValue(rowStyleName, out var rowHeight))
                {
                    sheet.SetRowHeight(rowIndex, rowHeight);
                }
                if (string.Equals(rowElement.Attribute(OdsXml.Table + "visibility")?.Value, "collapse", StringComparison.OrdinalIgnoreCase))
                {
                    sheet.SetRowHidden(rowIndex, true);
                }

                // Only table:table-cell children are read, in document order, so a cell's column
                // is its position in row.Cells.
                foreach (var cellElement in rowElement.Elements(OdsXml.Table + "table-cell"))
                {
                    // Unlike ParseRepeatCount, a missing or unreadable count gives 0, which sends
                    // the cell to the single add below.
                    var repeat = CellParseRepeatCount(cellElement.Attribute(OdsXml.Table + "number-columns-repeated")?.Value);

                    // Any cell that carries a positive repeat count is added as that many copies
                    // of the cell, each with its value, style and formula. For example,
                    // repeated="3" on a cell holding 5 adds three cells holding 5.
                    if (repeat > 0)
                    {
                        // The room left in the row bounds the copies. A row already holding 16380
                        // cells with repeated="10" gets 4 more, and a full row gets none.
                        var count = Math.Min(repeat, Math.Max(0, MaxColumnCount - row.Cells.Count));
                        for (var repeatIndex = 0; repeatIndex < count; repeatIndex++)
                        {
                            // ParseCell is called once for each copy, not once per element.
                            row.Cells.Add(ParseCell(cellElement));
                        }

                        continue;
                    }

                    // A cell with no positive repeat count is added exactly once.
                    row.Cells.Add(ParseCell(cellElement));
                }

                // Every expanded row is added even when it has no cells, so positions in
                // sheet.Rows match rowIndex.
                sheet.Rows.Add(row);
                rowIndex++;
            }

            document.Sheets.Add(sheet);
        }

        return document;
    }

    /// <summary>
    /// Builds one cell from a table-cell element. The value-type picks the factory and the value
    /// attribute to read, and then formula, style name and hyperlink are assigned to the result
    /// whatever its type.
    /// </summary>
    private static OdsCell ParseCell(XElement cellElement)
    {
        // value-type is matched exactly and case-sensitively. A missing or unknown type yields
        // OdsCell.Empty, which still gets the style, formula and hyperlink.
        var valueType = cellElement.Attribute(OdsXml.Office + "value-type")?.Value;
        // Numbers are parsed with the invariant culture, so "1.5" reads as 1.5 whatever the
        // machine locale, and a value double.Parse cannot read throws out of Read. A time becomes
        // a fraction of a day: "PT6H" gives 0.25.
        var styleName = cellElement.Attribute(OdsXml.Table + "style-name")?.Value;
        var formula = cellElement.Attribute(OdsXml.Table + "formula")?.Value;
        // The hyperlink is the first non-blank xlink:href among all nested text:a elements at any
        // depth, or null if there is none.
        var hyperlink = cellElement.Descendants(OdsXml.Text + "a")
            .Select(link => link.Attribute(OdsXml.XLink + "href")?.Value)
            .FirstOrDefault(value => !string.IsNullOrWhiteSpace(value));

        // All text:p paragraphs of a string cell are read and joined with line breaks. A missing
        // value attribute falls back to 0, false or DateTime.MinValue.
        var cell = valueType switch
        {
            "string" => OdsCell.FromString(string.Join("\n", cellElement.Elements(OdsXml.Text + "p").Select(paragraph => paragraph.Value)), styleName),
            "float" or "currency" or "percentage" => OdsCell.FromNumber(double.Parse(cellElement.Attribute(OdsXml.Office + "value")?.Value ?? "0", CultureInfo.InvariantCulture), styleName, formula),
            "time" => OdsCell.FromNumber(XmlConvert.ToTimeSpan(cellElement.Attribute(OdsXml.Office + "time-value")?.Value ?? "PT0S").TotalDays, styleName, formula),
            "boolean" => OdsCell.FromBoolean(bool.Parse(cellElement.Attribute(OdsXml.Office + "boolean-value")?.Value ?? "false"), styleName),
            "date" => OdsCell.FromDate(DateTime.Parse(cellElement.Attribute(OdsXml.Office + "date-value")?.Value ?? DateTime.MinValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), styleName),
            _ => OdsCell.Empty(),
        };

        // The formula is set here for every type, including string, boolean, date and empty cells
        // whose factories were not given one.
        cell.Formula = formula;
        cell.StyleName = styleName;
        cell.Hyperlink = hyperlink;
        return cell;
    }

    /// <summary>
    /// Adds one OdsStyleDefinition per named style:style in styles.xml, in document order, and adds
    /// nothing if styles.xml is absent. Properties the style lacks are passed as null, and no
    /// parent style is merged in.
    /// </summary>
    private static void ReadStyles(ZipArchive archive, OdsDocument document)
    {
        var stylesEntry = archive.GetEntry("styles.xml");
        if (stylesEntry is null)
        {
            return;
        }

        using var stream = stylesEntry.Open();
        var stylesDoc = XDocument.Load(stream);
        // Descendants finds styles under any parent element, not only in one section of the file.
        var styleElements = stylesDoc.Descendants(OdsXml.Style + "style");

        foreach (var styleElement in styleElements)
        {
            var name = styleElement.Attribute(OdsXml.Style + "name")?.Value;
            if (string.IsNullOrWhiteSpace(name))
            {
                continue;
            }

            var tableCellPropertiesElement = styleElement.Element(OdsXml.Style + "table-cell-properties");
            var textPropertiesElement = styleElement.Element(OdsXml.Style + "text-properties");

            var backgroundColor = tableCellPropertiesElement?.Attribute(OdsXml.Fo + "background-color")?.Value;
            var border = tableCellPropertiesElement?.Attribute(OdsXml.Fo + "border")?.Value;
            var textColor = textPropertiesElement?.Attribute(OdsXml.Fo + "color")?.Value;
            var fontSize = textPropertiesElement?.Attribute(OdsXml.Fo + "font-size")?.Value;
            var fontWeight = textPropertiesElement?.Attribute(OdsXml.Fo + "font-weight")?.Value;
            var fontStyle = textPropertiesElement?.Attribute(OdsXml.Fo + "font-style")?.Value;
            // Only the underline style is read into the text decoration value.
            var textDecoration = textPropertiesElement?.Attribute(OdsXml.Style + "text-underline-style")?.Value;
            // A data style name on the style element itself wins over one on its
            // table-cell-properties. text-align likewise prefers paragraph-properties over
            // table-cell-properties.
            var dataStyleName = styleElement.Attribute(OdsXml.Style + "data-style-name")?.Value ?? tableCellPropertiesElement?.Attribute(OdsXml.Style + "data-style-name")?.Value;
            var rotation = tableCellPropertiesElement?.Attribute(OdsXml.Style + "rotation-angle")?.Value;
            var textAlign = styleElement.Element(OdsXml.Style + "paragraph-properties")?.Attribute(OdsXml.Fo + "text-align")?.Value ?? tableCellPropertiesElement?.Attribute(OdsXml.Fo + "text-align")?.Value;
            var verticalAlign = tableCellPropertiesElement?.Attribute(OdsXml.Style + "vertical-align")?.Value;

            document.Styles.Add(new OdsStyleDefinition(
                name,
                backgroundColor,
                border,
                textColor,
                fontSize,
                fontWeight,
                fontStyle,
                textDecoration,
                dataStyleName,
                rotation,
                textAlign,
                verticalAlign
            ));
        }
    }

    /// <summary>
    /// Fills the width and height tables that Read uses. Only direct style:style children of
    /// office:automatic-styles that have a name are considered, and a style of any other family
    /// adds nothing.
    /// </summary>
    private static AutomaticStyles LoadAutomaticStyles(XDocument content)
    {
        var styles = new AutomaticStyles();
        var automaticStylesElement = content.Root?.Element(OdsXml.Office + "automatic-styles");
        if (automaticStylesElement is null)
        {
            return styles;
        }

        foreach (var styleElement in automaticStylesElement.Elements(OdsXml.Style + "style"))
        {
            var name = styleElement.Attribute(OdsXml.Style + "name")?.Value;
            if (string.IsNullOrWhiteSpace(name))
            {
                continue;
            }

            var family = styleElement.Attribute(OdsXml.Style + "family")?.Value;

            if (string.Equals(family, "table-column", StringComparison.OrdinalIgnoreCase))
            {
                var width = styleElement
                    .Element(OdsXml.Style + "table-column-properties")
                    ?.Attribute(OdsXml.Style + "column-width")?.Value;
                if (!string.IsNullOrWhiteSpace(width))
                {
                    // A later style with the same name, compared ignoring case, overwrites an
                    // earlier width. Heights behave the same way.
                    styles.ColumnWidths[name] = width;
                }
            }

            if (string.Equals(family, "table-row", StringComparison.OrdinalIgnoreCase))
            {
                var height = styleElement
                    .Element(OdsXml.Style + "table-row-properties")
                    ?.Attribute(OdsXml.Style + "row-height")?.Value;
                if (!string.IsNullOrWhiteSpace(height))
                {
                    styles.RowHeights[name] = height;
                }
            }
        }

        return styles;
    }

    /// <summary>
    /// Column or row repeat count, where anything not a positive integer means one.
    /// </summary>
    private static int ParseRepeatCount(string? repeatValue)
    {
        return int.TryParse(repeatValue, out var repeat) && repeat > 0 ? repeat : 1;
    }

    /// <summary>
    /// Same parsing as ParseRepeatCount, except that non-positive or unreadable input gives 0,
    /// which Read takes to mean "add the cell once".
    /// </summary>
    private static int CellParseRepeatCount(string? repeatValue)
    {
        return int.TryParse(repeatValue, out var repeat) && repeat > 0 ? repeat : 0;
    }

    /// <summary>
    /// XML namespaces of the OpenDocument and XLink vocabularies, used to build qualified element
    /// and attribute names.
    /// </summary>
    private static class OdsXml
    {
        public static readonly XNamespace Office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        public static readonly XNamespace Table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        public static readonly XNamespace Text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        public static readonly XNamespace Style = "urn:oasis:names:tc:opendocument:xmlns:style:1.0";
        public static readonly XNamespace Fo = "urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0";
        public static readonly XNamespace XLink = "http://www.w3.org/1999/xlink";
    }

    /// <summary>
    /// Maps an automatic style name to its raw width or height string, ignoring case, so "co1" and
    /// "CO1" resolve alike.
    /// </summary>
    private sealed class AutomaticStyles
    {
        public Dictionary<string, string> ColumnWidths { get; } = new(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> RowHeights { get; } = new(StringComparer.OrdinalIgnoreCase);
    }
}
