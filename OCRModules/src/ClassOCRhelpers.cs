/*
 * Wraps the native library OCRhelpersLib, whose text-returning functions write into a byte buffer
 * the caller supplies. Each wrapper allocates a fresh buffer, lets the library fill it, and
 * decodes it as UTF-8 with the trailing zero bytes removed. ModifyImage instead writes an output
 * file and returns the library's integer unchanged.
 */
using SkiaSharp;

namespace OCRModules;

public class ClassOCRhelpers
{
    /// <summary>
    /// A new 10,000,000-byte buffer is allocated on every call, and its length is passed so the
    /// library knows the limit.
    /// </summary>
    private const int BufferSize = 10000000;

    public string MatchImages(string fileBigImage, string fileSmallImage, int compareType, float percent)
    {
        byte[] buffer = new byte[BufferSize];
        OCRhelpersLib.MatchImages(fileBigImage, fileSmallImage, compareType, percent, buffer, buffer.Length);
        // Strips the unused zero tail; a 20-byte reply leaves 9,999,980 NUL bytes to trim.
        return System.Text.Encoding.UTF8.GetString(buffer).TrimEnd('\0');
    }
    
    public string StampDetect(string fileImage, string typeStamp, string colorStamp)
    {
        byte[] buffer = new byte[BufferSize];
        // Passes colorStamp before typeStamp, the reverse of this method's own parameter order.
        OCRhelpersLib.StampDetect(fileImage, colorStamp, typeStamp, buffer, buffer.Length);
        return System.Text.Encoding.UTF8.GetString(buffer).TrimEnd('\0');
    }

    public string TableDetect(string fileImage, int horizCellScale, int vertCellScale)
    {
        byte[] buffer = new byte[BufferSize];
        OCRhelpersLib.TableDetect(fileImage, horizCellScale, vertCellScale, buffer, buffer.Length);
        return System.Text.Encoding.UTF8.GetString(buffer).TrimEnd('\0');
    }

    public string HorizLinesDetect(string fileImage, int horizCellScale)
    {
        byte[] buffer = new byte[BufferSize];
        OCRhelpersLib.HorizLinesDetect(fileImage, horizCellScale, buffer, buffer.Length);
        return System.Text.Encoding.UTF8.GetString(buffer).TrimEnd('\0');
    }

    public string VertLinesDetect(string fileImage, int vertCellScale)
    {
        byte[] buffer = new byte[BufferSize];
        OCRhelpersLib.VertLinesDetect(fileImage, vertCellScale, buffer, buffer.Length);
        return System.Text.Encoding.UTF8.GetString(buffer).TrimEnd('\0');
    }

    public int ModifyImage(string fileImage, string fileImageResult, double contrast, double brightness, int GRAY)
    {
        // Writes to fileImageResult and returns the library's status value unchanged.
        int retval = OCRhelpersLib.ModifyImage(fileImage, fileImageResult, contrast, brightness, GRAY);
        return retval;
    }
}
