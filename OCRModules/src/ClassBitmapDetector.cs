/*
 * Finds a small bitmap inside a larger one by reading raw pixel bytes through pointers, with each
 * row taken to be width times bytes per pixel long. The first Processed overload repeats a
 * tolerant byte-by-byte search. It paints each hit red on the large bitmap so the next pass
 * reaches a later occurrence, then returns the requested occurrence and a count. The second
 * overload first tries a byte match allowing 13 per byte. If that finds nothing, it falls back to
 * a grayscale normalized correlation over a sparse sample of template pixels. Every search walks
 * candidate positions row by row from the top-left.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using static System.Net.Mime.MediaTypeNames;

namespace OCRModules
{
    /// <summary>
    /// Has no fields, and its constructor and Dispose do nothing, so nothing carries over from one
    /// search to the next.
    /// </summary>
    public class ClassBitmapDetector : IDisposable
    {
        public ClassBitmapDetector()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Returns the zero-based occurrence indexImage of smallBmp in bigBmp. It returns null when
        /// there are fewer occurrences, when the template is larger than the source, or when
        /// anything throws. With needCount false the search stops once occurrence indexImage is
        /// found. With needCount true it runs until no match remains or maxtime seconds pass, and
        /// CountMatches reports every hit. bigBmp is changed in place.
        /// </summary>
        public MatchImageResult? Processed(SKBitmap bigBmp, SKBitmap smallBmp, float percent, int indexImage, bool needCount, int maxtime)
        {
            try
            {
                // A template taller or wider than the source is rejected before the scan.
                if (smallBmp.Height > bigBmp.Height || smallBmp.Width > bigBmp.Width)
                    return null;
                // Zero or a negative maxtime means no time limit. The clock is only checked
                // between searches, so one long search can overrun the limit.
                if (maxtime < 0)
                    maxtime = 0;
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // percent 95 gives tolerance 0.05, which SearchBitmap turns into a per-byte limit
                // of 13 (255 × 0.05 = 12.75, rounded). percent 100 gives 0, an exact byte match.
                // percent 90 gives 0.1, which becomes 26.
                double tolerance = ((100f - percent)) / 100.0;
                // A negative index is treated as a request for the first occurrence.
                if (indexImage < 0)
                    indexImage = 0;
                List<Rectangle> listRect = new List<Rectangle>();
                Rectangle rect = Rectangle.Empty;
                // An exception inside the search loop ends the loop but keeps the matches already
                // listed.
                try
                {
                    do
                    {
                        rect = SearchBitmap(smallBmp, bigBmp, tolerance);
                        if (rect != Rectangle.Empty)
                        {
                            listRect.Add(rect);
                            // Example: indexImage 2 with needCount false stops once three hits are
                            // listed; the third is returned and CountMatches is 3.
                            if (indexImage < listRect.Count && !needCount)
                                break;
                            // The found area is filled red in the caller's bitmap. SearchBitmap
                            // always restarts at the top-left, so unless the template itself is
                            // close to solid red, the next call does not return this position
                            // again.
                            using (var paint = new SKPaint() { Color = SKColors.Red })
                            {
                                using (SKCanvas canvas = new SKCanvas(bigBmp))
                                {
                                    canvas.DrawRect(rect.X, rect.Y, rect.Width, rect.Height, paint);
                                }
                            }
                        }
                        if (maxtime > 0)
                        {
                            if (sw.Elapsed.TotalSeconds > maxtime)
                                break;
                        }
                    } while (rect != Rectangle.Empty);
                }
                catch
                {

                }
                sw.Stop();
                // Fewer hits than indexImage + 1 means the requested occurrence does not exist.
                if (indexImage >= listRect.Count)
                    return null;
                MatchImageResult mir = new MatchImageResult()
                {
                    Rect = new System.Drawing.Rectangle(
                    listRect[indexImage].X,
                    listRect[indexImage].Y,
                    listRect[indexImage].Width,
                    listRect[indexImage].Height),
                    CountMatches = listRect.Count,
                };
                return mir;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Takes its arguments as small then big, the reverse of the other overload. The tolerant
        /// byte search runs first and correlation only when it finds nothing; both give
        /// Rectangle.Empty when nothing matches.
        /// </summary>
        public Rectangle Processed(SKBitmap smallBmp, SKBitmap bigBmp)
        {
            var rect = ProcessedExact(smallBmp, bigBmp);
            if (rect != Rectangle.Empty)
                return rect;
            return ProcessedCorrelation(smallBmp, bigBmp);
        }

            /// <summary>
            /// Locates smallBmp by normalized cross-correlation of gray values. It returns the
            /// best-scoring position whose score exceeds minScore, or Rectangle.Empty. Only every
            /// third template pixel in each direction is compared. Because the score removes the
            /// mean and divides by the spread, a uniform brightness offset or a positive contrast
            /// scale does not change it.
            /// </summary>
            public Rectangle ProcessedCorrelation(
            SKBitmap smallBmp,
            SKBitmap bigBmp,
            double minScore = 0.8)
        {
            if (smallBmp.Width > bigBmp.Width || smallBmp.Height > bigBmp.Height)
                return Rectangle.Empty;

            int bigW = bigBmp.Width;
            int bigH = bigBmp.Height;
            // Gray plane of the whole source, indexed by y * bigW + x.
            var bigGray = new byte[bigW * bigH];

            var selIdx = new List<int>();
            var selVal = new List<double>();

            // Row length is taken as bytes per pixel times width, with no padding.
            int stSmall = smallBmp.BytesPerPixel * smallBmp.Width;
            int stBig = bigBmp.BytesPerPixel * bigBmp.Width;

            unsafe
            {
                fixed (byte* pSmall = smallBmp.Bytes)
                fixed (byte* pBig = bigBmp.Bytes)
                {
                    byte* bu = pBig;
                    for (int by = 0; by < bigH; by++)
                    {
                        byte* row = bu + by * stBig;
                        // Gray value uses the 299/587/114 luma weights on bytes read as B, G, R at
                        // the bitmap's bytes per pixel.
                        for (int bx = 0; bx < bigW; bx++)
                            bigGray[by * bigW + bx] = (byte)(
                                (row[bx * bigBmp.BytesPerPixel + 2] * 299 +
                                 row[bx * bigBmp.BytesPerPixel + 1] * 587 +
                                 row[bx * bigBmp.BytesPerPixel]     * 114) / 1000);
                    }

                    byte* su = pSmall;
                    // Sampling grid: a 30×30 template uses rows and columns 0, 3, ..., 27, that is
                    // 10 × 10 = 100 samples.
                    for (int sy = 0; sy < smallBmp.Height; sy += 3)
                    {
                        byte* row = su + sy * stSmall;
                        for (int sx = 0; sx < smallBmp.Width; sx += 3)
                        {
                            // Stores each sample's offset as it would sit in bigGray. Adding a
                            // candidate's top-left offset then gives the source pixel under that
                            // sample directly.
                            selIdx.Add(sy * bigW + sx);
                            selVal.Add((row[sx * smallBmp.BytesPerPixel + 2] * 299 +
                                        row[sx * smallBmp.BytesPerPixel + 1] * 587 +
                                        row[sx * smallBmp.BytesPerPixel]     * 114) / 1000.0);
                        }
                    }
                }
            }

            int n = selIdx.Count;
            // Too few samples to correlate. A 9×9 template gives only 3 × 3 = 9 and is rejected,
            // while 10×10 gives 4 × 4 = 16 and passes.
            if (n < 16) return Rectangle.Empty;

            double mean = selVal.Average();
            var t = new double[n];
            double varT = 0;
            for (int k = 0; k < n; k++)
            {
                // Template values are centred on their mean, so they sum to zero and the dot
                // product later needs no window mean.
                t[k] = selVal[k] - mean;
                varT += t[k] * t[k];
            }
            // A squared-deviation sum below 4n means a gray standard deviation under 2 levels.
            // Such a flat template would correlate with anything, so it is refused.
            if (varT < n * 4.0) return Rectangle.Empty;

            var idxArr = selIdx.ToArray();
            int maxX = bigW - smallBmp.Width;
            int maxY = bigH - smallBmp.Height;
            // Starting the best at minScore means only scores strictly above it (0.8 by default)
            // produce a result. An equal later score never replaces an earlier one, so ties keep
            // the topmost, then leftmost, position.
            double bestScore = minScore;
            Rectangle result = Rectangle.Empty;

            for (int sy = 0; sy <= maxY; sy++)
            {
                for (int sx = 0; sx <= maxX; sx++)
                {
                    int baseOff = sy * bigW + sx;
                    double dot = 0, sumN = 0, sumN2 = 0;
                    for (int k = 0; k < n; k++)
                    {
                        int p = bigGray[baseOff + idxArr[k]];
                        dot    += t[k] * p;
                        sumN   += p;
                        sumN2  += (double)p * p;
                    }
                    // Sum of squared deviations of the window samples, computed from the running
                    // sums. Flat windows are skipped for the same reason as flat templates, which
                    // also keeps the square root below away from zero.
                    double varN = sumN2 - sumN * sumN / n;
                    if (varN < n * 4.0) continue;

                    // Pearson correlation in the range -1 to 1. Because t sums to zero, dot
                    // already equals the covariance sum without subtracting the window mean.
                    double score = dot / Math.Sqrt(varT * varN);
                    if (score > bestScore)
                    {
                        bestScore = score;
                        result = new Rectangle(sx, sy, smallBmp.Width, smallBmp.Height);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first position, scanning top to bottom and left to right, where every
        /// template byte lies within 13 of the source byte, or Rectangle.Empty. The limit comes
        /// from 255 × 0.05 = 12.75 rounded to 13. All bytes of each pixel are compared, including
        /// any alpha byte.
        /// </summary>
        public Rectangle ProcessedExact(SKBitmap smallBmp, SKBitmap bigBmp)
        {
            int stSmall = smallBmp.BytesPerPixel * smallBmp.Width;
            int stBig = bigBmp.BytesPerPixel * bigBmp.Width;
            int bigW = bigBmp.Width;
            // Number of vertical start positions: a 100-row source and a 20-row template give 81
            // (rows 0 to 80).
            int countY = bigBmp.Height - smallBmp.Height + 1;
            int sizeSmall = smallBmp.Width * smallBmp.BytesPerPixel;
            int heightSmall = smallBmp.Height;
            double tolerance = 0.05;
            Rectangle result = Rectangle.Empty;
            int maxDiff = Convert.ToInt32(255 * tolerance);
            unsafe
            {
                fixed (byte* pSmall = smallBmp.Bytes)
                {
                    fixed (byte* pBig = bigBmp.Bytes)
                    {
                        byte* smallptr = pSmall;
                        byte* bigptr = pBig;
                        int widthSmall = smallBmp.Width;
                        int bppBig = smallBmp.BytesPerPixel;
                        int suffixBig = stBig - bigBmp.Width * bigBmp.BytesPerPixel;
                        bool find = true;
                        for (int imgy = 0; imgy < countY; imgy++)
                        {
                            // Each candidate row starts from a freshly computed pointer, so no
                            // pointer movement from the previous row carries over.
                            bigptr = pBig + imgy * stBig;
                            for (int imgx = 0; imgx <= bigW - smallBmp.Width; imgx++)
                            {
                                // The origins are saved so that each template row and each failed
                                // candidate can be measured from them.
                                byte* backBigPtr = bigptr;
                                byte* backSmallPtr = smallptr;
                                for (int y = 0; y < heightSmall; y++)
                                {
                                    int x = 0;
                                    find = true;
                                    for (x = 0; x < sizeSmall; x++)
                                    {
                                        Int32 t1 = (Int32)(*bigptr - maxDiff);
                                        // Rejects when the bytes differ by more than maxDiff in
                                        // either direction. The first differing byte abandons the
                                        // whole candidate.
                                        if ((*bigptr + maxDiff) < (*smallptr) || (t1 > (*smallptr)))
                                        {
                                            find = false;
                                            break;
                                        }
                                        bigptr++;
                                        smallptr++;
                                    }
                                    if (!find)
                                        break;
                                    // Moves both pointers to the start of template row y + 1 and
                                    // the matching source row, measured from the saved origins.
                                    smallptr = backSmallPtr;
                                    bigptr = backBigPtr;
                                    smallptr = smallptr + stSmall * (1 + y);
                                    bigptr = bigptr + stBig * (1 + y);
                                }
                                if (find)
                                {
                                    result.X = imgx;
                                    result.Y = imgy;
                                    result.Width = smallBmp.Width;
                                    result.Height = smallBmp.Height; ;
                                    break;
                                }
                                else
                                {
                                    bigptr = backBigPtr;
                                    smallptr = backSmallPtr;
                                    // The next candidate is one pixel to the right of the failed
                                    // one.
                                    bigptr = bigptr + bigBmp.BytesPerPixel;
                                }
                            }
                            if (find)
                                break;
                            bigptr += suffixBig;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same scan as ProcessedExact, except that the per-byte limit is 255 times the caller's
        /// tolerance, rounded.
        /// </summary>
        private Rectangle SearchBitmap(SKBitmap smallBmp, SKBitmap bigBmp, double tolerance)
        {
            int stSmall = smallBmp.BytesPerPixel * smallBmp.Width;
            int stBig = bigBmp.BytesPerPixel * bigBmp.Width;
            int bigW = bigBmp.Width;
            int countY = bigBmp.Height - smallBmp.Height + 1;
            int sizeSmall = smallBmp.Width * smallBmp.BytesPerPixel;
            int heightSmall = smallBmp.Height;
            Rectangle result = Rectangle.Empty;
            int maxDiff = Convert.ToInt32(255 * tolerance);
            unsafe
            {
                fixed (byte* pSmall = smallBmp.Bytes)
                {
                    fixed (byte* pBig = bigBmp.Bytes)
                    {
                        byte* smallptr = pSmall;
                        byte* bigptr = pBig;
                        int widthSmall = smallBmp.Width;
                        int bppBig = smallBmp.BytesPerPixel;
                        int suffixBig = stBig - bigBmp.Width * bigBmp.BytesPerPixel;
                        bool find = true;
                        for (int imgy = 0; imgy < countY; imgy++)
                        {
                            bigptr = pBig + imgy * stBig;
                            for (int imgx = 0; imgx <= bigW - smallBmp.Width; imgx++)
                            {
                                byte* backBigPtr = bigptr;
                                byte* backSmallPtr = smallptr;
                                for (int y = 0; y < heightSmall; y++)
                                {
                                    int x = 0;
                                    find = true;
                                    for (x = 0; x < sizeSmall; x++)
                                    {
                                        Int32 t1 = (Int32)(*bigptr - maxDiff);
                                        if ((*bigptr + maxDiff) < (*smallptr) || (t1 > (*smallptr)))
                                        {
                                            find = false;
                                            break;
                                        }
                                        bigptr++;
                                        smallptr++;
                                    }
                                    if (!find)
                                        break;
                                    smallptr = backSmallPtr;
                                    bigptr = backBigPtr;
                                    smallptr = smallptr + stSmall * (1 + y);
                                    bigptr = bigptr + stBig * (1 + y);
                                }
                                if (find)
                                {
                                    result.X = imgx;
                                    result.Y = imgy;
                                    result.Width = smallBmp.Width;
                                    result.Height = smallBmp.Height; ;
                                    break;
                                }
                                else
                                {
                                    bigptr = backBigPtr;
                                    smallptr = backSmallPtr;
                                    bigptr = bigptr + bigBmp.BytesPerPixel;
                                }
                            }
                            if (find)
                                break;
                            bigptr += suffixBig;
                        }
                    }
                }
            }
            return result;
        }
    }
}
