using System.Runtime.InteropServices;

namespace OCRModules;

/// <summary>
/// Entry points of the native libOCRhelpers (OCRModules/native). Program.Initialize points the
/// name at Paths.FileLibOCRhelpers. Each detector writes its JSON result, zero-terminated, into
/// buffer and returns its length, or -1 when the image can't be read.
/// </summary>
internal static class OCRhelpersLib
{
    private const string Lib = "libOCRhelpers";

    [DllImport(Lib)]
    internal static extern int MatchImages(string fileBigImage, string fileSmallImage, int compareType, float percent, byte[] buffer, int size);

    [DllImport(Lib)]
    internal static extern int StampDetect(string fileImage, string colorStamp, string typeStamp, byte[] buffer, int size);

    [DllImport(Lib)]
    internal static extern int TableDetect(string fileImage, int horizCellScale, int vertCellScale, byte[] buffer, int size);

    [DllImport(Lib)]
    internal static extern int HorizLinesDetect(string fileImage, int horizCellScale, byte[] buffer, int size);

    [DllImport(Lib)]
    internal static extern int VertLinesDetect(string fileImage, int vertCellScale, byte[] buffer, int size);

    [DllImport(Lib)]
    internal static extern int ModifyImage(string fileImage, string fileImageResult, double contrast, double brightness, int GRAY);
}
