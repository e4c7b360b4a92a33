/*
 * Removes watermark text from a PDF with the Patagames Pdfium library. Every text object on every
 * page whose transform is turned away from the horizontal and vertical axes is deleted, and the
 * document is saved to a new or to the same path. Only the "AngleWords" type is supported, and
 * errors come back as a PSResult rather than as an exception.
 */
using Patagames.Pdf.Net;
using Patagames.Pdf;
using static MainHelpers.ImageExtensions;
using MainHelpers;
using Patagames.Pdf.Enums;

namespace OCRModules
{
    public class ClassWatermarkProcessing
    {
        public PSResult RemoveWatermark(string FileName, string type, string NewFileName)
        {
            try
            {
                // When NewFileName.IsEmpty() holds, the source file is overwritten.
                if (NewFileName.IsEmpty())
                    NewFileName = FileName;
                if (type == "AngleWords")
                    return RemoveWatermark_AngleWords(FileName, NewFileName);
                return PSResult.Error("Unknown type: '" + type + "'");
            }
            catch (Exception e)
            {
                return PSResult.Error(e);
            }
        }

        private PSResult RemoveWatermark_AngleWords(string fileName, string newFileName)
        {
            try
            {
                using (var pdf = PdfDocument.Load(File.ReadAllBytes(fileName)))
                {
                    for (int i = 0; i < pdf.Pages.Count; ++i)
                    {
                        var page = pdf.Pages[i];
                        // After RemoveAt the index steps back, so the object that shifted into
                        // slot j is checked next.
                        for (int j = 0; j < page.PageObjects.Count; j++)
                        {
                            var pageObject = page.PageObjects[j];
                            var txt = pageObject as PdfTextObject;
                            if (txt != null && CheckWatermark(GetAngle(txt.Matrix)))
                            {
                                page.PageObjects.RemoveAt(j);
                                j--;
                            }
                        }
                        // Regenerates the page content so that the removals are written into the
                        // page.
                        page.GenerateContent();
                    }
                    // NoIncremental writes the whole document anew instead of appending changes.
                    pdf.Save(newFileName, SaveFlags.NoIncremental);
                    pdf.Dispose();
                    return PSResult.Success();
                }
            }
            catch (Exception e)
            {
                return PSResult.Error(e);
            }
        }

        /// <summary>
        /// Получить угол матрицы
        /// </summary>
        private double GetAngle(FS_MATRIX matrix)
        {
            try
            {
                // The rotation of the text matrix, taken from its a and b terms, in degrees
                // between -180 and 180; equal a and b give 45.
                return 180 / Math.PI * Math.Atan2(matrix.b, matrix.a);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Проверка водяного знака по углу
        /// </summary>
        public static bool CheckWatermark(double angle)
        {
            // True only when the absolute angle lies more than 10 degrees from each of 0, 90 and
            // 180. So 45 and -135 count as watermarks, while -85 (taken as 85, near 90) and 172 do
            // not.
            angle = Math.Abs(angle);
            if (Math.Abs(angle) <= 10)
                return false;
            if (Math.Abs(90 - angle) <= 10)
                return false;
            if (Math.Abs(180 - angle) <= 10)
                return false;
            return true;
        }

    }
}
