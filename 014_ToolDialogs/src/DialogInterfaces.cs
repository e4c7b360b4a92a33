namespace ToolDialogs
{
    /// <summary>The tool a capture dialog works for; it is told how the capture ended.</summary>
    public interface IClassEmpty
    {
        void CaptureCVSuccess(string captureCVData, MyShapes.MyPoint offsetCaptureCV, SkiaSharp.SKBitmap imageCaptureCV);

        void CaptureCVCancel();
    }

    /// <summary>The tool the get-UI-text dialog shows the text of, by text type.</summary>
    public interface IClassGetUIText
    {
        string GetText(string uiTextType, string defaultText);
    }

    /// <summary>What the select-rectangle dialog hands back: the rectangle alone, or a point inside it too.</summary>
    public enum SelectRectFunction
    {
        Select,
        SelectRegionImage,
    }
}
