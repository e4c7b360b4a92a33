// Stand-in for the Patagames.Pdf SDK: the enumerations OCRModules passes, with PDFium's values.
namespace Patagames.Pdf.Enums
{
    [Flags]
    public enum RenderFlags
    {
        None = 0,
        FPDF_ANNOT = 0x01,
        FPDF_LCD_TEXT = 0x02,
        FPDF_NO_CATCH = 0x100,
    }

    /// <summary>
    /// Quarter turns, clockwise.
    /// </summary>
    public enum PageRotate
    {
        Normal = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3,
    }

    public enum SaveFlags
    {
        Incremental = 1,
        NoIncremental = 2,
        RemoveSecurity = 3,
    }
}
