using System;
using System.Diagnostics;
using MainHelpers;

namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Step that counts where one image file (FileSmallImage) stands in another (FileBigImage):
    /// the number of matches, 0 when there is none. Nothing is captured from the screen.
    /// </summary>
    public class ClassFindImageFiles : ClassBase
    {
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>The files are properties of the block: there is nothing to capture.</summary>
        public override void Capture()
        {
            base.Capture();
            OnToolsCancel();
        }

        internal override void Processed(BaseUIBlock block)
        {
            try
            {
                using (SkiaSharp.SKBitmap imageSearch = ImageExtensions.Load(block.FileBigImage),
                    imageTemplate = ImageExtensions.Load(block.FileSmallImage))
                {
                    if (imageSearch == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error load image => " + block.FileBigImage);
                        return;
                    }
                    if (imageTemplate == null)
                    {
                        block.Result = PSResult.Error("ERRORCONST_NOTFOUNDIMAGE: Error load image => " + block.FileSmallImage);
                        return;
                    }
                    // The files don't change: one search, with no wait.
                    FindImage.Count(block, imageSearch, imageTemplate, 0, Stopwatch.StartNew());
                }
            }
            catch (Exception ex)
            {
                block.Result = PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + ex.Message);
            }
        }
    }
}
