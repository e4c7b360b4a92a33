using System;
using System.Text;

namespace OdsToolkit.Rpa;

/// <summary>
/// Represents a 1-based cell address (row and column) within an ODS sheet.
/// </summary>
public readonly struct OdsCellAddress
{
	/// <summary>
	/// Initializes a new instance with the specified row and column indexes.
	/// </summary>
	/// <param name="row">1-based row index.</param>
	/// <param name="column">1-based column index.</param>
	public OdsCellAddress(int row, int column)
	{
		Row = row;
		Column = column;
	}

	/// <summary>
	/// One-based row index.
	/// </summary>
	public int Row { get; }

	/// <summary>
	/// One-based column index.
	/// </summary>
	public int Column { get; }

	/// <summary>
	/// Parses an Excel-style address (e.g. <c>A1</c>) into a typed address.
	/// </summary>
	/// <param name="address">Excel-style address in A1 format.</param>
	/// <returns>Parsed <see cref="OdsCellAddress"/> instance.</returns>
	public static OdsCellAddress Parse(string address)
	{
		if (string.IsNullOrWhiteSpace(address))
		{
			throw new ArgumentException("Address must not be null or whitespace.", nameof(address));
		}

		// Letters anywhere go to the column and digits anywhere to the row, so "1A" and "A1" both
		// parse; other characters such as '$' are skipped.
		string trimmed = address.Trim();
		StringBuilder columnBuilder = new();
		StringBuilder rowBuilder = new();

		foreach (char character in trimmed)
		{
			if (char.IsLetter(character))
			{
				columnBuilder.Append(character);
				continue;
			}

			if (char.IsDigit(character))
			{
				rowBuilder.Append(character);
			}
		}

		if (columnBuilder.Length == 0 || rowBuilder.Length == 0)
		{
			throw new FormatException($"Unable to parse cell address '{address}'.");
		}

		int columnIndex = ColumnNameToIndex(columnBuilder.ToString());
		// A digit run longer than int's range throws OverflowException; "A0" parses to row 0
		// without complaint.
		int rowIndex = int.Parse(rowBuilder.ToString());

		return new OdsCellAddress(rowIndex, columnIndex);
	}

	/// <summary>
	/// Converts this address back to an Excel-style A1 representation.
	/// </summary>
	/// <returns>A1-formatted address.</returns>
	public string ToA1()
	{
		return $"{IndexToColumnName(Column)}{Row}";
	}

	/// <summary>
	/// Converts a spreadsheet column name (e.g. <c>A</c>, <c>AA</c>) into a 1-based column index.
	/// </summary>
	/// <param name="columnName">Spreadsheet column identifier (letters only).</param>
	/// <returns>1-based column index.</returns>
	public static int ColumnNameToIndex(string columnName)
	{
		if (string.IsNullOrWhiteSpace(columnName))
		{
			throw new ArgumentException("Column name must not be null or whitespace.", nameof(columnName));
		}

		int index = 0;
		string normalized = columnName.Trim().ToUpperInvariant();
		foreach (char ch in normalized)
		{
			// Letters outside A-Z that char.IsLetter accepted in Parse are dropped here; a name
			// with none of A-Z yields 0.
			if (ch is < 'A' or > 'Z')
			{
				continue;
			}

			// Bijective base 26 with A=1 and no zero digit, e.g. "AB" gives 1*26 + 2 = 28 and "ZZ"
			// gives 26*26 + 26 = 702.
			index = (index * 26) + (ch - 'A' + 1);
		}

		return index;
	}

	/// <summary>
	/// Converts a 1-based column index into the spreadsheet column name (e.g. 1 → A).
	/// </summary>
	/// <param name="index">1-based column index.</param>
	/// <returns>Spreadsheet column identifier.</returns>
	public static string IndexToColumnName(int index)
	{
		// Zero and negatives have no column name; rows are never checked here.
		if (index <= 0)
		{
			throw new ArgumentOutOfRangeException(nameof(index), "Column index must be greater than zero.");
		}

		StringBuilder builder = new();
		int value = index;
		while (value > 0)
		{
			// Decrementing first maps 1..26 onto 0..25, so 26 gives "Z" and 27 gives "AA" rather
			// than a zero digit.
			value--;
			builder.Insert(0, (char)('A' + (value % 26)));
			value /= 26;
		}

		return builder.ToString();
	}
}
