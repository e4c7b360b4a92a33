using System.Drawing;
using MainHelpers;
using OCRModules;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that looks for the image ImageName on the whole screen, retrying until WaitTime
    /// seconds have passed, and answers where it is (the found rectangle) without clicking.
    /// </summary>
    public class ClassFindImageScreen : ClassClickImageScreen
    {
        internal override void Processed(BaseUIBlock block)
        {
            block.Result = FindImage(block, () => App.helpers.CaptureScreen(), Point.Empty);
        }

        /// <summary>The search the FindImage blocks share: rectangle of the first match, on screen.</summary>
        internal static PSResult FindImage(BaseUIBlock block, Func<SkiaSharp.SKBitmap> capture, Point offset)
        {
            try
            {
                int waitsec = block.WaitTime.HasValue && block.WaitTime.Value > 0 ? (int)block.WaitTime.Value : 1;
                int method = (block.CompareType ?? "SQDIFF") switch { "CCORR" => 3, "CCOEFF" => 5, "NATIVE" => 10, _ => 1 };
                float percent = block.Percent ?? 95;
                int index = block.IndexImage ?? 0;
                var sw = System.Diagnostics.Stopwatch.StartNew();
                while (true)
                {
                    using (var imageSearch = capture())
                    using (var imageTemplate = App.helpers.LoadImage(block.ImageName))
                    {
                        if (imageSearch == null) return PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error capture screen");
                        if (imageTemplate == null) return PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error load image => " + block.ImageName);
                        MatchImageResult match = App.helpers.SearchImage(imageSearch, imageTemplate, method, percent, index, false, waitsec * 1000);
                        if (match != null && !match.Rect.IsEmpty)
                        {
                            var rect = match.Rect;
                            rect.Offset(offset);
                            return PSResult.Success(rect);
                        }
                    }
                    if (sw.Elapsed.TotalSeconds > waitsec) return PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: " + block.ImageName);
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                return PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
