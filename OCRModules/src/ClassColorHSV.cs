/*
 * Counts the pixels of an image region whose hue, saturation and value all fall inside an
 * inclusive range. It reports both the count and its truncated share of the region as a
 * percentage. GetCountFromFile parses the range and rectangle strings and hands the loaded bitmap
 * to GetCountFromImage. Both methods turn any exception into an internal-error result carrying the
 * message.
 */
using MainHelpers;
using SkiaSharp;
using System;
using System.Drawing;

namespace OCRModules
{
    public class ClassColorHSV
    {
        public static PSResult GetCountFromFile(string filename, string colorsformat, string rectformat)
        {
            try
            {
                using (SKBitmap smallBmp = MainHelpers.ImageExtensions.Load(filename))
                {
                    ColorState[] cs = ClassSystem.ToTwoColorHSV(colorsformat);
                    Rectangle rect = ClassSystem.ToRectangle(rectformat);
                    return GetCountFromImage(smallBmp, rect, cs);
                }
            }
            catch (Exception ex)
            {
                return PSResult.InternalError(ex.Message);
            }
        }

        public static PSResult GetCountFromImage(SKBitmap imageSource, Rectangle rect, ColorState[] colors)
        {
            try
            {
                // An empty rectangle means the whole image.
                if (rect.IsEmpty)
                    rect = new Rectangle(0, 0, imageSource.Width, imageSource.Height);
                using (SKBitmap roiBitmap = MainHelpers.ImageExtensions.Clone(imageSource, rect))
                {
                    int count = 0;
                    for (int x = 0; x < roiBitmap.Width; x++)
                    {
                        for (int y = 0; y < roiBitmap.Height; y++)
                        {
                            ColorState state = (ColorState)roiBitmap.GetPixel(x, y);
                            // colors[0] is the lower and colors[1] the upper bound for each
                            // channel. Hue does not wrap around, so a lower hue above the upper
                            // one matches nothing.
                            if (state.HSV_H >= colors[0].HSV_H && state.HSV_H <= colors[1].HSV_H &&
                                state.HSV_S >= colors[0].HSV_S && state.HSV_S <= colors[1].HSV_S &&
                                state.HSV_V >= colors[0].HSV_V && state.HSV_V <= colors[1].HSV_V)
                            {
                                count++;
                            }
                        }
                    }
                    PSResult result = PSResult.Success($"{count}");
                    // Example: 50 matches in a 10 × 20 region give 25. Fractions are truncated, so
                    // 1 match in 3 pixels gives 33.
                    int percent = (int)((count / ((double)roiBitmap.Width * roiBitmap.Height)) * 100);
                    result.Result2 = $"{percent}";
                    return result;
                }
            }
            catch(Exception ex)
            {
                return PSResult.InternalError(ex.Message);
            }
        }
    }
}
