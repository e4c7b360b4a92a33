/*
 * Data classes for an OCR response rooted at RootObject.result, whose textAnnotation carries the
 * page size, blocks, lines, words and the recognized fullText. A single BoundingBox and Vertex
 * type serves blocks, lines and words, unlike the separate per-level types in JsonYandexVision.
 */
using System.Collections.Generic;

namespace OCRModules
{
	public class YandexHandwriting
	{
		public class Block
		{
			public BoundingBox boundingBox { get; set; }
			public List<Line> lines { get; set; }
			public List<Language> languages { get; set; }
			public List<TextSegment> textSegments { get; set; }
		}

		public class BoundingBox
		{
			public List<Vertex> vertices { get; set; }
		}

		public class Language
		{
			public string languageCode { get; set; }
		}

		public class Line
		{
			public BoundingBox boundingBox { get; set; }
			public string text { get; set; }
			public List<Word> words { get; set; }
			public List<TextSegment> textSegments { get; set; }
		}

		public class Result
		{
			public TextAnnotation textAnnotation { get; set; }
			/// <summary>
			/// Page label kept as a string beside textAnnotation rather than inside it.
			/// </summary>
			public string page { get; set; }
		}

		public class RootObject
		{
			public Result result { get; set; }
		}

		public class TextAnnotation
		{
			public string width { get; set; }
			public string height { get; set; }
			public List<Block> blocks { get; set; }
			/// <summary>
			/// Entities and tables are typed as plain objects, so their contents are not mapped to
			/// classes here.
			/// </summary>
			public List<object> entities { get; set; }
			public List<object> tables { get; set; }
			public string fullText { get; set; }
		}

		public class TextSegment
		{
			/// <summary>
			/// Start and length are held as strings, like the coordinates in Vertex.
			/// </summary>
			public string startIndex { get; set; }
			public string length { get; set; }
		}

		public class Vertex
		{
			public string x { get; set; }
			public string y { get; set; }
		}

		public class Word
		{
			public BoundingBox boundingBox { get; set; }
			public string text { get; set; }
			public string entityIndex { get; set; }
			public List<TextSegment> textSegments { get; set; }
		}

	}
}
