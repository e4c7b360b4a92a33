using System;
using System.Collections.Generic;
using Avalonia.Media;
using AvaloniaEdit.Document;
using AvaloniaEdit.Rendering;

namespace Sherpa_Regex;

/// <summary>
/// Paints regex matches in the editor: each span gets its own background and foreground.
/// The window fills Spans and redraws the text view.
/// </summary>
public class RegexColorizer : DocumentColorizingTransformer
{
	/// <summary>One match: its offset and length in the document and its brushes.</summary>
	public record HighlightSpan(int Start, int Length, IBrush Background, IBrush Foreground);

	public List<HighlightSpan> Spans { get; } = new List<HighlightSpan>();

	protected override void ColorizeLine(DocumentLine line)
	{
		foreach (var span in Spans)
		{
			// Only the part of a match that lies on this line is painted here.
			int start = Math.Max(span.Start, line.Offset);
			int end = Math.Min(span.Start + span.Length, line.EndOffset);
			if (start >= end) continue;

			ChangeLinePart(start, end, element =>
			{
				element.TextRunProperties.SetBackgroundBrush(span.Background);
				element.TextRunProperties.SetForegroundBrush(span.Foreground);
			});
		}
	}
}
