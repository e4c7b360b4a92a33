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
}
