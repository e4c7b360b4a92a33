using System;
using OdsToolkit.IO;

namespace OdsToolkit.Rpa;

/// <summary>
/// Represents a rectangular cell range within an ODS sheet.
/// </summary>
public sealed class OdsRangeAddress
{
	/// <summary>
	/// Initializes a new range instance.
	/// </summary>
	/// <param name="start">Start cell address.</param>
	/// <param name="end">End cell address (nullable for wildcard ranges).</param>
	/// <param name="hasWildcard">Flag indicating wildcard end (e.g. <c>C:*</c>).</param>
	public OdsRangeAddress(OdsCellAddress start, OdsCellAddress? end, bool hasWildcard)
	{
		Start = start;
		End = end;
		HasWildcard = hasWildcard;
	}

	/// <summary>
	/// Start cell of the range.
	/// </summary>
	public OdsCellAddress Start { get; }

	/// <summary>
	/// End cell of the range (nullable for wildcards).
	/// </summary>
	public OdsCellAddress? End { get; }

	/// <summary>
	/// Indicates whether the range targets the entire column (wildcard).
	/// </summary>
	public bool HasWildcard { get; }

	/// <summary>
	/// Parses a range expression such as <c>A1:B5</c> or <c>C:*</c>.
	/// </summary>
	/// <param name="range">Range expression.</param>
	/// <returns>Parsed <see cref="OdsRangeAddress"/>.</returns>
	public static OdsRangeAddress Parse(string range)
	{
		if (string.IsNullOrWhiteSpace(range))
		{
			throw new ArgumentException("Range must not be null or whitespace.", nameof(range));
		}

		// Empty pieces are dropped, so "A1:" or ":A1" behave as a single cell; segments after the
		// second are ignored.
		string[] segments = range.Trim().Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
		if (segments.Length == 0)
		{
			throw new FormatException($"Unable to parse range '{range}'.");
		}

		for (int i = 0; i < segments.Length; i++)
		{
			segments[i] = segments[i].Trim();
		}

		// A single address such as "B3" becomes a one-cell range with start equal to end.
		// A column-only start such as "C" in "C:*" begins at the first row of that column.
		string startText = segments[0];
		if (segments.Length > 1 && string.Equals(segments[1], "*", System.StringComparison.Ordinal)
			&& startText.IndexOfAny("0123456789".ToCharArray()) < 0)
		{
			startText += "1";
		}

		OdsCellAddress start = OdsCellAddress.Parse(startText);
		if (segments.Length == 1)
		{
			return new OdsRangeAddress(start, start, false);
		}

		// Only an exact "*" marks a wildcard; any other second segment must parse as a cell
		// address.
		if (string.Equals(segments[1], "*", System.StringComparison.Ordinal))
		{
			return new OdsRangeAddress(start, null, true);
		}

		OdsCellAddress end = OdsCellAddress.Parse(segments[1]);
		return new OdsRangeAddress(start, end, false);
	}

	/// <summary>
	/// Resolves wildcard handling against the actual sheet dimensions.
	/// </summary>
	/// <param name="sheet">Sheet providing dimension information.</param>
	/// <returns>Resolved start/end addresses.</returns>
	public (OdsCellAddress Start, OdsCellAddress End) Resolve(OdsSheet sheet)
	{
		// A parsed explicit end is returned as is, without checking it against the sheet size.
		if (!HasWildcard && End.HasValue)
		{
			return (Start, End.Value);
		}

		(int rowCount, int columnCount) = sheet.GetSize();
		// An empty sheet has no last cell, so the wildcard collapses to the start cell alone.
		if (rowCount == 0 || columnCount == 0)
		{
			return (Start, Start);
		}

		// The end takes the sheet's full row and column count, so it may lie left of or above the
		// start.
		var resolvedEnd = new OdsCellAddress(rowCount, columnCount);
		return (Start, resolvedEnd);
	}
}
