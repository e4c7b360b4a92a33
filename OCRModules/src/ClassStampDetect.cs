/*
 * Finds stamps of a given type and color on an image through ClassTableDetectOCR. The detector is
 * initialized before use. The result is packed into a PSResult whose text is "x|y|count", taken
 * from the detector's main rectangle. RawResult holds all found rectangles as an array.
 */
using BasicClasses;
using MainHelpers;
using System;
using System.Linq;

namespace OCRModules
{
    public class ClassStampDetect
    {
        public static PSResult Processed(string fileImage, string typeStamp, string colorStamp)
        {
            return Processed(fileImage, typeStamp, colorStamp, false);
        }

        public static PSResult Processed(string fileImage, string typeStamp, string colorStamp, bool AlternativeMethod)
        {
            try
            {
                MatchImageResult res = null;

                ClassTableDetectOCR table = new ClassTableDetectOCR();
                table.Initialize();

                // Null type or color becomes an empty string, and both are lowercased before
                // detection. A null match gives the stamp-not-found error, and any exception
                // becomes an internal error carrying its message.
                res = table.StampDetect(fileImage, (typeStamp ?? "").ToLower(), (colorStamp ?? "").ToLower());
                if (res == null) return PSResult.Error("ERRORCONST_STAMPNOTFOUND");

                int x = res.Rect.X;
                int y = res.Rect.Y;
                int t = res.CountStamps;
                PSResult result = PSResult.Success();
                result.Result = $"{x}|{y}|{t}";
                result.RawResult = res.Rects.ToArray();

                return result;
            }
            catch (Exception ex)
            {
                return PSResult.InternalError(ex.Message);
            }

        }
    }
}
