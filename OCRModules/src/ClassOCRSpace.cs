/*
 * Runs recognition through the OCR.space web service. The bitmap is scaled and cropped by
 * ScaleBitmap, saved as a JPEG under a size cap, and posted with the API key and language codes;
 * the JSON reply is parsed into Result. The key object gates each request by its error,
 * availability and limit state, and is saved after a successful post. Failures are caught in
 * ParseText and recorded in Result as an error status with a numbered message rather than thrown.
 */
using SkiaSharp;
using MainHelpers;

namespace OCRModules;

public class ClassOCRSpace : ClassOCRBase
{
    private BusinessMethods.ClassOCRSpaceKey spaceKey;

    public ClassOCRSpace()
    {
        spaceKey = new();
    }

    /// <summary>
    /// Only copies the temp folder from Paths; no key or network check happens here.
    /// </summary>
    public override bool Initialize()
    {
        PathWorkData = Paths.PathWorkData;
        return true;
    }

    public override bool ParseText(string fileName)
    {
        try
        {
            Result.Dispose();
            using var bmp = ImageExtensions.Load(fileName);
            return ParseText(bmp);
        }
        catch (Exception ex)
        {
            // Prefix "1:" marks a failure while loading the file; "2:" marks the later stages and
            // includes the stack trace.
            Result.ErrorValue = "1: " + ex.Message;
            Result.Status = OCRStatus.Error;
            return false;
        }
    }

    public override bool ParseText(SKBitmap image)
    {
        string tempfile = GetTempFile(".jpg");
        try
        {
            Result.Dispose();
            int quality = 100;
            // The size cap in bytes is 1,000,000 for a limited key and 5,000,000 otherwise.
            long fsize = spaceKey.IsLimited ? 1000000 : 5000000;
            using var resizedImage = ScaleBitmap(image);
            resizedImage.SaveJpeg(tempfile, quality);
            // Quality drops by 20 on each pass (100, 80, 60, …) until the file is under the cap.
            // The loop stops once quality reaches zero, even if the file is still over the cap.
            while (true)
            {
                FileInfo fi = new(tempfile);
                if (fi.Length < fsize || quality <= 0) break;
                quality -= 20;
                resizedImage.SaveJpeg(tempfile, quality);
            }

            string result = ProcessedOCRSpace(tempfile);
            return Result.ParseJsonOCRSpace(result, SplitMethod, CountSymbols, InsertSymbol);
        }
        catch (Exception ex)
        {
            Result.ErrorValue = "2: " + ex.Message + " : " + ex.StackTrace;
            Result.Status = OCRStatus.Error;
            return false;
        }
        finally
        {
            // The temp JPEG is deleted even on failure. Its path stays in listTempFiles, where a
            // later delete fails silently.
            try
            {
                File.Delete(tempfile);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// TSV requests return the same parsed text result as ParseText.
    /// </summary>
    public override bool ParseTsv(string fileName)
    {
        return ParseText(fileName);
    }

    public override bool ParseTsv(SKBitmap image)
    {
        return ParseText(image);
    }

    public string ProcessedOCRSpace(string fileimage)
    {
        // The file is read before the key checks, so a missing file fails first.
        byte[] bytes = File.ReadAllBytes(fileimage);
        if (spaceKey.LastError.Length > 0)
        {
            throw new Exception("spaceKey: "+spaceKey.LastError);
        }
        using (var request = new Rest.HttpRequest())
        {
            // Converts seconds to milliseconds; the default of 120 becomes 120000.
            request.Timeout = Timeout * 1000;

            try
            {
                if (!spaceKey.IsAvailable)
                {
                    throw new Exception($"You have exceeded the request limit ({spaceKey.Sum})");
                }

                request.AddField("apikey", spaceKey.key);
                request.AddField("language", Languages.ToSym3());
                request.AddField("ogarrono", "1");
                request.AddField("scale", "false");
                request.AddField("isTable", "true");
                request.AddRawFile("file", "image.jpg", bytes);
                request.CharacterSet = System.Text.Encoding.UTF8;

                var response = request.Post(spaceKey.Url("https://api.ocr.space/parse/image"));
                string result = response.ToString();
                // The key state is saved only after a response arrives; a failed post skips this
                // and rethrows after logging.
                spaceKey.SaveToWeb();
                return result;
            }
            catch (Exception e)
            {
                AddLog("Error1", e.Message + " : " + e.StackTrace); 
                throw;
            }
        }
    }

    void AddLog(params string[] messages)
    {
        try
        {
        }
        catch
        {
        }
    }
}
