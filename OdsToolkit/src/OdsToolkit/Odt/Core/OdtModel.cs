using Newtonsoft.Json;
using OdsToolkit.Odt.Styles;

namespace OdsToolkit.Odt.Core;

/// <summary>
/// Represents a textual document (.odt).
/// </summary>
public sealed class OdtDocument
{
    /// <summary>
    /// Excluded from JSON, so a document loaded through the JSON path of OdtReader always has this
    /// flag false.
    /// </summary>
    [JsonIgnore]
    internal bool IsReadOnly { get; set; }

    /// <summary>
    /// Gets or sets the plain text content of the document.
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Gets the paragraphs that belong to the document.
    /// </summary>
    public List<OdtParagraph> Paragraphs { get; } = [];

    /// <summary>
    /// Gets the tables that belong to the document.
    /// </summary>
    public List<OdtTable> Tables { get; } = [];

    /// <summary>
    /// Gets the style definitions applied to the document.
    /// </summary>
    public List<OdtStyleDefinition> Styles { get; } = [];
}

/// <summary>
/// Represents a paragraph inside an ODT document.
/// </summary>
public sealed class OdtParagraph
{
    /// <summary>
    /// Gets or sets the plain text of the paragraph.
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the font style applied to this paragraph's text.
    /// </summary>
    public OdtFontStyle Font { get; set; } = new();

    /// <summary>
    /// Neither OdtReader nor OdtWriter sets or writes this value. It only survives through the JSON
    /// path.
    /// </summary>
    public string? BackgroundColor { get; set; }
}

/// <summary>
/// Represents a table within an ODT document.
/// </summary>
public sealed class OdtTable
{
    /// <summary>
    /// Gets the rows of the table.
    /// </summary>
    public List<OdtTableRow> Rows { get; } = [];
}

/// <summary>
/// Represents a row within an ODT table.
/// </summary>
public sealed class OdtTableRow
{
    /// <summary>
    /// Gets the cells of the row.
    /// </summary>
    public List<OdtTableCell> Cells { get; } = [];
}

/// <summary>
/// Represents a cell within an ODT table.
/// </summary>
public sealed class OdtTableCell
{
    /// <summary>
    /// Gets or sets the textual content of the cell.
    /// </summary>
    public string Text { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the font style applied to this cell's text.
    /// </summary>
    public OdtFontStyle Font { get; set; } = new();

    /// <summary>
    /// Gets or sets the image embedded in this cell, if any.
    /// </summary>
    public OdtImage? Image { get; set; }
}

/// <summary>
/// Image embedded in a cell. The image is stored as base64-encoded content.
/// </summary>
public sealed class OdtImage
{
    /// <summary>
    /// Target width.
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// Target height.
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// Base64-encoded image data.
    /// </summary>
    public string Content { get; set; } = string.Empty;
}

/// <summary>
/// A value type whose equality compares all four members, including Fragment.
/// </summary>
public readonly record struct OdtRangeRef(
    int PageIndex,
    int StartCharIndex,
    int EndCharIndex,
    string Fragment);
