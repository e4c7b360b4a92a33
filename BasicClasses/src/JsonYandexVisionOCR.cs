using System;
using System.Collections.Generic;

namespace BasicClasses
{
    [Serializable]
    public class JsonYandexVisionOCR
    {
        public class Block
        {
            public List<Language> languages { get; set; }
            public BoundingBox boundingBox { get; set; }
            public List<Line> lines { get; set; }
            public List<TextSegment> textSegments { get; set; }
        }

        public class BoundingBox
        {
            public List<Vertex> vertices { get; set; }
        }

        /// <summary>
        /// Position of a cell in its table; rowIndex, columnIndex and the spans are strings and
        /// need parsing before they are used as numbers.
        /// </summary>
        public class Cell
        {
            public string rowIndex { get; set; }
            public string columnIndex { get; set; }
            public string rowSpan { get; set; }
            public string columnSpan { get; set; }
            public BoundingBox boundingBox { get; set; }
            public List<TextSegment> textSegments { get; set; }
            public string text { get; set; }
        }

        public class Line
        {
            public BoundingBox boundingBox { get; set; }
            public List<Word> words { get; set; }
            public string text { get; set; }
            public List<TextSegment> textSegments { get; set; }
            public string orientation { get; set; }
        }

        public class Language
        {
            public string languageCode { get; set; }
        }

        public class Result
        {
            public TextAnnotation textAnnotation { get; set; }
            public string page { get; set; }
        }

        public class Root
        {
            public Result result { get; set; }
        }

        public class TextAnnotation
        {
            public string width { get; set; }
            public string height { get; set; }
            public List<Block> blocks { get; set; }
            /// <summary>
            /// Entities are kept as untyped objects, so their content is not bound to any class
            /// here.
            /// </summary>
            public List<object> entities { get; set; }
            public List<Table> tables { get; set; }
            public string fullText { get; set; }
            public string rotate { get; set; }
        }

        public class Table
        {
            public BoundingBox boundingBox { get; set; }
            public string rowCount { get; set; }
            public string columnCount { get; set; }
            public List<Cell> cells { get; set; }
        }

        public class TextSegment
        {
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
