/*
 * Data classes for Newtonsoft deserialization of a text detection response nested as RootObject,
 * results, Result2.textDetection, pages, blocks, lines and words. Block, Line and Word each use
 * their own bounding box type (BoundingBox, BoundingBox2 and BoundingBox3), and their vertex
 * classes all have the same x and y shape.
 */
using System.Collections.Generic;

namespace OCRModules
{

	public class JsonYandexVision
	{
		public class Vertex
		{
			public string x { get; set; }
			public string y { get; set; }
		}

		public class BoundingBox
		{
			public List<Vertex> vertices { get; set; }
		}

		public class Vertex2
		{
			public string x { get; set; }
			public string y { get; set; }
		}

		public class BoundingBox2
		{
			public List<Vertex2> vertices { get; set; }
		}

		public class Vertex3
		{
			public string x { get; set; }
			public string y { get; set; }
		}

		public class BoundingBox3
		{
			public List<Vertex3> vertices { get; set; }
		}

		public class Language
		{
			public string languageCode { get; set; }
			/// <summary>
			/// Confidence for one language detected in the word, alongside the word's own
			/// confidence.
			/// </summary>
			public double confidence { get; set; }
		}

		public class Word
		{
			public BoundingBox3 boundingBox { get; set; }
			public List<Language> languages { get; set; }
			public string text { get; set; }
			public double confidence { get; set; }
		}

		public class Line
		{
			public BoundingBox2 boundingBox { get; set; }
			public List<Word> words { get; set; }
			public double confidence { get; set; }
		}

		public class Block
		{
			public BoundingBox boundingBox { get; set; }
			public List<Line> lines { get; set; }
		}

		public class Entity
		{
			public string name { get; set; }
			public string text { get; set; }
		}

		public class Page
		{
			public List<Block> blocks { get; set; }
			public List<Entity> entities { get; set; }
			/// <summary>
			/// Page dimensions, like vertex coordinates, are held as strings rather than numbers.
			/// </summary>
			public string width { get; set; }
			public string height { get; set; }
		}

		public class TextDetection
		{
			public List<Page> pages { get; set; }
		}

		public class Result2
		{
			public TextDetection textDetection { get; set; }
		}

		public class Result
		{
			public List<Result2> results { get; set; }
		}

		public class RootObject
		{
			/// <summary>
			/// Each top-level result holds its own nested results list, so textDetection sits two
			/// list levels below the root.
			/// </summary>
			public List<Result> results { get; set; }
			public double textAngle { get; set; }
		}

	}

}
