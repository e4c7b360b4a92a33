/*
 * Plain data classes for the OCR.space JSON reply. RootObject holds the overall exit code, error
 * flag and timing plus a list of ParsedResult, each with the page text, error fields and a
 * TextOverlay whose Lines hold positioned Words. The classes have no behaviour, and every property
 * is publicly settable, so a JSON deserializer can fill them by name.
 */
using static MainHelpers.ClassMessages;

namespace OCRModules;

public class OCRSpaceResult
{
    public OCRSpaceResult()
    {
    }
    
    public class Line
    {
        public string LineText { get; set; }
        public List<Word> Words { get; set; }
        /// <summary>
        /// Line-level values for the tallest word height and the smallest top coordinate.
        /// </summary>
        public double MaxHeight { get; set; }
        public double MinTop { get; set; }
    }

    public class ParsedResult
    {
        public TextOverlay TextOverlay { get; set; }
        public string TextOrientation { get; set; }
        public int FileParseExitCode { get; set; }
        public string ParsedText { get; set; }
        public string ErrorMessage { get; set; }
        public string ErrorDetails { get; set; }
    }

    public class RootObject
    {
        public List<ParsedResult> ParsedResults { get; set; }
        public int OCRExitCode { get; set; }
        public bool IsErroredOnProcessing { get; set; }
        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        public string ProcessingTimeInMilliseconds { get; set; }
        public string? SearchablePDFURL { get; set; }
    }

    public class TextOverlay
    {
        public List<Line> Lines { get; set; }
        public bool HasOverlay { get; set; }
        public string Message { get; set; }
    }

    public class Word
    {
        public string WordText { get; set; }
        /// <summary>
        /// Word box given by its left and top edges plus its width and height.
        /// </summary>
        public double Left { get; set; }
        public double Top { get; set; }
        public double Height { get; set; }
        public double Width { get; set; }
    }
}
