/*
 * Searches and replaces values inside OdsCell objects. OdsSearchOptions controls matching.
 * OdsSearchHelper renders each cell type as one or more strings (numbers and dates per culture,
 * with an invariant fallback), tests them against a query, and can rewrite a cell's text or, when
 * allowed, parse a replacement into its number, boolean or date. Candidates are normalized on
 * every comparison, but the query is compared exactly as passed in, so a query built with
 * NormalizeForComparison under the same options lines up with them. OdsCellMatch records where a
 * matching cell sits.
 */
using System.Globalization;

namespace OdsToolkit.IO;

/// <summary>
/// The defaults give substring matching that ignores case, line endings folded to \n, the invariant
/// culture with invariant fallback, and dates rendered as yyyy-MM-dd.
/// </summary>
public sealed class OdsSearchOptions
{
    public bool MatchWholeCell { get; set; }
    public bool IncludeFormulas { get; set; }
    public bool TrimWhitespace { get; set; }
    /// <summary>
    /// When false, TryReplaceCellValue edits only string cells.
    /// </summary>
    public bool ReplaceNonStringCells { get; set; }
    public StringComparison StringComparison { get; set; } = StringComparison.OrdinalIgnoreCase;
    public bool NormalizeLineEndings { get; set; } = true;
    public CultureInfo Culture { get; set; } = CultureInfo.InvariantCulture;
    /// <summary>
    /// Adds invariant-culture renderings when searching under another Culture, and an invariant
    /// retry when parsing a replacement with Culture fails.
    /// </summary>
    public bool IncludeInvariantFallback { get; set; } = true;
    public string DateFormat { get; set; } = "yyyy-MM-dd";
}

/// <summary>
/// Where a matched cell sits: sheet name plus row and column index, together with the cell itself.
/// </summary>
public sealed class OdsCellMatch
{
    public OdsCellMatch(string sheetName, int rowIndex, int columnIndex, OdsCell cell)
    {
        SheetName = sheetName;
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
        Cell = cell;
    }

    public string SheetName { get; }
    public int RowIndex { get; }
    public int ColumnIndex { get; }
    public OdsCell Cell { get; }
}

internal static class OdsSearchHelper
{
    /// <summary>
    /// True when any rendering of the value matches, or when IncludeFormulas is set and the formula
    /// text matches. In substring mode an empty query matches any cell that yields a rendering,
    /// because IndexOf of an empty string returns 0.
    /// </summary>
    public static bool CellMatches(OdsCell cell, string normalizedQuery, OdsSearchOptions options)
    {
        foreach (var candidate in GetSearchableValues(cell, options))
        {
            if (Matches(candidate, normalizedQuery, options))
            {
                return true;
            }
        }

        if (options.IncludeFormulas && !string.IsNullOrEmpty(cell.Formula) && Matches(cell.Formula, normalizedQuery, options))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the cell's value actually changed. Any other cell type falls through
    /// and returns false.
    /// </summary>
    public static bool TryReplaceCellValue(OdsCell cell, string normalizedQuery, string normalizedReplacement, OdsSearchOptions options)
    {
        var changed = false;

        switch (cell.Type)
        {
            case OdsCellType.String:
                if (cell.TextValue is null)
                {
                    return false;
                }
                var replacedText = ReplaceInText(cell.TextValue, normalizedQuery, normalizedReplacement, options);
                // The ordinal comparison counts a change that differs only in case or only in line
                // endings as a change.
                if (!string.Equals(replacedText, cell.TextValue, StringComparison.Ordinal))
                {
                    cell.TextValue = replacedText;
                    changed = true;
                }
                break;

            case OdsCellType.Float:
                if (cell.NumberValue.HasValue && options.ReplaceNonStringCells)
                {
                    var current = cell.NumberValue.Value;
                    // A number matches on its culture text or its invariant text whether or not
                    // IncludeInvariantFallback is set. The whole value is then replaced, so with
                    // the query "3" the value 3.5 becomes whatever the replacement parses to.
                    if (!Matches(current.ToString(options.Culture), normalizedQuery, options) &&
                        !Matches(current.ToString(CultureInfo.InvariantCulture), normalizedQuery, options))
                    {
                        break;
                    }

                    // A replacement that does not parse as a number leaves the cell unchanged and
                    // the result false.
                    if (TryParseNumber(normalizedReplacement, options, out var parsedNumber))
                    {
                        cell.NumberValue = parsedNumber;
                        changed = true;
                    }
                }
                break;

            case OdsCellType.Boolean:
                if (cell.BooleanValue.HasValue && options.ReplaceNonStringCells)
                {
                    // bool.ToString gives "True" or "False", so under the default ignore-case
                    // comparison the query "true" matches. bool.TryParse also ignores case.
                    if (Matches(cell.BooleanValue.Value.ToString(), normalizedQuery, options) &&
                        bool.TryParse(normalizedReplacement, out var parsedBoolean))
                    {
                        cell.BooleanValue = parsedBoolean;
                        changed = true;
                    }
                }
                break;

            case OdsCellType.Date:
                if (cell.DateValue.HasValue && options.ReplaceNonStringCells)
                {
                    // Only the DateFormat rendering in options.Culture is tested here, not the
                    // invariant or round-trip forms that searching also yields.
                    if (Matches(cell.DateValue.Value.ToString(options.DateFormat, options.Culture), normalizedQuery, options) &&
                        TryParseDate(normalizedReplacement, options, out var parsedDate))
                    {
                        cell.DateValue = parsedDate;
                        changed = true;
                    }
                }
                break;
        }

        return changed;
    }

    /// <summary>
    /// Returns the original string unchanged when nothing matches; otherwise the result carries
    /// normalized line endings. In substring mode the text is not trimmed, so outer spaces survive
    /// and every occurrence is replaced under options.StringComparison.
    /// </summary>
    public static string ReplaceInText(string text, string normalizedQuery, string normalizedReplacement, OdsSearchOptions options)
    {
        var normalizedText = NormalizeForReplacement(text, options);
        if (!Matches(normalizedText, normalizedQuery, options))
        {
            return text;
        }

        if (options.MatchWholeCell)
        {
            // The whole text is swapped, including whitespace that TrimWhitespace ignored while
            // matching, so "  foo " with the query "foo" becomes just the replacement.
            return normalizedReplacement;
        }

        return normalizedText.Replace(normalizedQuery, normalizedReplacement, options.StringComparison);
    }

    /// <summary>
    /// Trimming happens here and not in NormalizeForReplacement, so replacement edits keep the
    /// text's outer whitespace.
    /// </summary>
    public static string NormalizeForComparison(string value, OdsSearchOptions options)
    {
        var normalized = NormalizeLineEndings(value, options);
        return options.TrimWhitespace ? normalized.Trim() : normalized;
    }

    public static string NormalizeForReplacement(string value, OdsSearchOptions options)
    {
        return NormalizeLineEndings(value, options);
    }

    private static string NormalizeLineEndings(string value, OdsSearchOptions options)
    {
        if (!options.NormalizeLineEndings)
        {
            return value;
        }

        // \r\n is replaced first so that one Windows line break becomes one \n rather than two.
        // For example, "a\r\nb\rc" becomes "a\nb\nc".
        return value.Replace("\r\n", "\n").Replace("\r", "\n");
    }

    private static bool Matches(string candidate, string normalizedQuery, OdsSearchOptions options)
    {
        var normalizedCandidate = NormalizeForComparison(candidate, options);
        // Whole-cell mode needs equality under options.StringComparison; otherwise any occurrence
        // counts.
        return options.MatchWholeCell
            ? string.Equals(normalizedCandidate, normalizedQuery, options.StringComparison)
            : normalizedCandidate.IndexOf(normalizedQuery, options.StringComparison) >= 0;
    }

    /// <summary>
    /// Cell types not listed here yield nothing, so such cells can match only through their
    /// formula.
    /// </summary>
    private static IEnumerable<string> GetSearchableValues(OdsCell cell, OdsSearchOptions options)
    {
        switch (cell.Type)
        {
            case OdsCellType.String:
                yield return cell.TextValue ?? string.Empty;
                break;

            case OdsCellType.Float:
                if (cell.NumberValue.HasValue)
                {
                    // With Culture set to de-DE, the value 1.5 yields "1,5" first and then "1.5".
                    yield return cell.NumberValue.Value.ToString(options.Culture);
                    if (options.IncludeInvariantFallback && !Equals(options.Culture, CultureInfo.InvariantCulture))
                    {
                        yield return cell.NumberValue.Value.ToString(CultureInfo.InvariantCulture);
                    }
                }
                break;

            case OdsCellType.Boolean:
                if (cell.BooleanValue.HasValue)
                {
                    // ToString without a culture always gives "True" or "False".
                    yield return cell.BooleanValue.Value.ToString();
                }
                break;

            case OdsCellType.Date:
                if (cell.DateValue.HasValue)
                {
                    yield return cell.DateValue.Value.ToString(options.DateFormat, options.Culture);
                    if (options.IncludeInvariantFallback && !Equals(options.Culture, CultureInfo.InvariantCulture))
                    {
                        yield return cell.DateValue.Value.ToString(options.DateFormat, CultureInfo.InvariantCulture);
                    }
                    // The round-trip "O" form includes the time of day and is always yielded, so a
                    // query can also hit the time part.
                    yield return cell.DateValue.Value.ToString("O", CultureInfo.InvariantCulture);
                }
                break;
        }
    }

    /// <summary>
    /// Tries options.Culture first. NumberStyles.Float accepts a sign, a decimal point, an exponent
    /// and surrounding whitespace but no thousands separators, so "1,000" fails under the invariant
    /// culture.
    /// </summary>
    private static bool TryParseNumber(string text, OdsSearchOptions options, out double value)
    {
        if (double.TryParse(text, NumberStyles.Float, options.Culture, out value))
        {
            return true;
        }

        return options.IncludeInvariantFallback && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Follows the same order as TryParseNumber: options.Culture first, then the invariant culture
    /// only when IncludeInvariantFallback is set.
    /// </summary>
    private static bool TryParseDate(string text, OdsSearchOptions options, out DateTime value)
    {
        if (DateTime.TryParse(text, options.Culture, DateTimeStyles.None, out value))
        {
            return true;
        }

        return options.IncludeInvariantFallback && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
    }
}
