using System.Data;
using OdsToolkit.Odt.Core;

namespace OdsToolkit.Odt.Rpa;

/// <summary>
/// Represents the plain text content extracted from an ODT document or file.
/// </summary>
public sealed class OdtTextResult
{
    /// <summary>
    /// Gets or sets a value describing whether the operation succeeded and any failure reason.
    /// </summary>
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();

    /// <summary>
    /// Gets or sets the extracted text.
    /// </summary>
    public string Text { get; set; } = string.Empty;
}

/// <summary>
/// Represents all tables extracted from an ODT document or file.
/// </summary>
public sealed class OdtTablesResult
{
    /// <summary>
    /// Gets or sets a value describing whether the operation succeeded and any failure reason.
    /// </summary>
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();

    /// <summary>
    /// Gets the extracted tables as .NET <see cref="System.Data.DataTable"/> objects.
    /// </summary>
    public List<System.Data.DataTable> Tables { get; set; } = [];
}

/// <summary>
/// Represents a single table extracted from an ODT document or file.
/// </summary>
public sealed class OdtTableResult
{
    /// <summary>
    /// Gets or sets a value describing whether the operation succeeded and any failure reason.
    /// </summary>
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();

    /// <summary>
    /// Gets or sets the extracted table as a .NET <see cref="System.Data.DataTable"/>.
    /// </summary>
    public System.Data.DataTable? Table { get; set; }
}

/// <summary>
/// Represents the result of a find and replace operation against an ODT document or file.
/// </summary>
public sealed class OdtReplaceInFileResult
{
    /// <summary>
    /// Gets or sets a value describing whether the operation succeeded and any failure reason.
    /// </summary>
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();

    /// <summary>
    /// Gets or sets the number of replacements performed.
    /// </summary>
    public int ReplacementsCount { get; set; }
}

/// <summary>
/// Result defaults to Ok, so a new instance reports success until a failure is assigned.
/// </summary>
public sealed class OdtRangesResult
{
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();
    /// <summary>
    /// Empty by default rather than null.
    /// </summary>
    public List<OdtRangeRef> Ranges { get; set; } = [];
}

public sealed class OdtSelectRangeResult
{
    public OdtAutomationResult Result { get; set; } = OdtAutomationResult.Ok();
    public int PageNumber { get; set; }
    /// <summary>
    /// Empty by default rather than null.
    /// </summary>
    public string Fragment { get; set; } = string.Empty;
}
