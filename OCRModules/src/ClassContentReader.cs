/*
 * Runs OCR through the shared native content reader and stores the outcome in the base class's
 * Result. A bitmap is passed through ScaleBitmap, written to a temporary file and recognized by
 * Program.ContentReader. The returned JSON, shaped like a Yandex Vision response, is parsed by
 * Result.ParseJsonYandex. Initialize must run first so that Program.ContentReader exists; TSV
 * parsing here is the same as text parsing.
 */
using MainHelpers;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace OCRModules
{
    public class ClassContentReader : ClassOCRBase
    {
        public ClassContentReader() { }

        /// <summary>
        /// Creates the process-wide reader only once; later instances reuse it. Returns true even
        /// when engine start-up failed, which ParseText detects through IsInitialized.
        /// </summary>
        public override bool Initialize()
        {
            if (Program.ContentReader == null)
            { 
                Program.ContentReader = new InteropContentReader();
                Program.ContentReader.Initialize();
            }
            return true;
        }

        public override bool ParseText(string fileName)
        {
            try
            {
                // Clears any earlier result before loading. Load errors carry the prefix 1 and
                // processing errors the prefix 2.
                Result.Dispose();
                using (var srcBmp = ImageExtensions.Load(fileName))
                {
                    return ParseText(srcBmp);
                }
            }
            catch (Exception ex)
            {
                Result.ErrorValue = $"1: {ex.Message}";
                Result.Status = OCRStatus.Error;
                return false;
            }
        }

        public override bool ParseText(SKBitmap image)
        {
            // An engine that failed to start is reported as not installed, without touching the
            // image.
            if (!Program.ContentReader.IsInitialized)
            {
                Result.Dispose();
                Result.ErrorValue = "ContentReader Not Installed";
                Result.Status = OCRStatus.Error;
                return false;
            }
            var tf_image = GetTempFile(".jpg");
            try
            {
                Result.Dispose();
                using (SKBitmap gray = ScaleBitmap(image))
                {
                    gray.Save(tf_image, SKEncodedImageFormat.Png, 100);
                    string jsonResult = ProcessedContentReader(tf_image);
                    // Processed returns an empty string on any engine failure, so a recognition
                    // error is reported the same way as a missing reader.
                    if (jsonResult.Length == 0)
                    {
                        Result.Dispose();
                        Result.ErrorValue = "ContentReader Not Installed";
                        Result.Status = OCRStatus.Error;
                        return false;
                    }
                    return Result.ParseJsonYandex(jsonResult, SplitMethod, CountSymbols, InsertSymbol);
                }
            }
            catch (Exception ex)
            {
                Result.ErrorValue = $"2: {ex.Message}";
                Result.Status = OCRStatus.Error;
                return false;
            }
            finally
            {
                // The temporary file is removed whether recognition succeeded or not; a failed
                // delete is ignored.
                try
                {
                    File.Delete(tf_image);
                }
                catch { }
            }
        }

        public override bool ParseTsv(string fileName)
        {
            return ParseText(fileName);
        }

        public override bool ParseTsv(SKBitmap image)
        {
            return ParseText(image);
        }

        [STAThread]
        private string ProcessedContentReader(string fileimage)
        {
            if (Program.ContentReader == null)
                return "";
            if (!Program.ContentReader.IsInitialized)
                return "";
            var languages = ToLanguageCodes(Languages.ToSym3('+'));
            return Program.ContentReader.Processed(fileimage, languages);

        }

        /// <summary>
        /// Turns a '+'-separated list into a comma-separated one, replacing eng with English and
        /// rus with Russian. For example, eng+rus becomes English,Russian, and other codes pass
        /// through unchanged. Returns an empty string if anything throws.
        /// </summary>
        private string ToLanguageCodes(string languages)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                string[] vs = languages.Split('+');
                foreach (string v in vs)
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append($"{v.Replace("eng", "English").Replace("rus", "Russian")}");
                }
                return sb.ToString();
            }
            catch
            {
                return "";
            }
        }
    }
}
