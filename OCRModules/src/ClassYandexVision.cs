/*
 * Sends images to a cloud vision text-detection service, either for plain OCR parsed into Result
 * or for template recognition returned as raw JSON. Both paths load and rescale the bitmap, write
 * a temporary JPEG reduced in quality until it is under the size limit, read it back as Base64 and
 * post it with the same authorization steps. ProcessedYandexVision and ProcessedRecognizeTemplates
 * share the IAM token and its fetch time as instance fields, so a token obtained by either one is
 * reused by the other for up to an hour. Requests and replies go to a log file only when the test
 * flag is set.
 */
using BusinessMethods;
using Helpers;
using MainHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rest;
using SkiaSharp;
using System;
using System.IO;
using System.Text;
using System.Threading;
using static System.Net.Mime.MediaTypeNames;

namespace OCRModules
{
    public class ClassYandexVision : ClassOCRBase
    {
        /// <summary>
        /// Credential holder created in the constructor. Its LastError, IsAvailable, IsJwt,
        /// IsApiKey and folderId drive every request in this class.
        /// </summary>
        ClassYandexToken yaToken;
        /// <summary>
        /// Cached IAM token, empty until the first JWT-mode request. It is shared by both request
        /// methods.
        /// </summary>
        string iamToken = "";
        /// <summary>
        /// Time of the last token fetch, checked against the 60-minute refresh window.
        /// </summary>
        DateTime iamTokenTime = DateTime.Now;

        public ClassYandexVision()
        {
            yaToken = new ClassYandexToken("Yandex Vision");
        }

        public override bool Initialize()
        {
            PathWorkData = Paths.PathWorkData;
            return true;
        }

        /// <summary>
        /// Load failures get the "1: " prefix and failures in the bitmap overload get "2: ". The
        /// bitmap overload handles its own errors and returns false, so its failures do not reach
        /// this catch.
        /// </summary>
        public override bool ParseText(string fileName)
        {
            try
            {
                Result.Dispose();
                using (SKBitmap bitmap = ImageExtensions.Load(fileName))
                {
                    return ParseText(bitmap);
                }
            }
            catch (Exception ex)
            {
                Result.ErrorValue = "1: " + ex.Message;
                Result.Status = OCRStatus.Error;
            }
            return false;
        }

        public override bool ParseText(SKBitmap image)
        {
            // The temp path is created outside the try so the finally block can remove it whatever
            // happens.
            string fileName = GetTempFile(".jpg");
            try
            {
                Result.Dispose();
                int quality = 100;
                using (var bitmap = ScaleBitmap(image))
                {
                    bitmap.SaveJpeg(fileName, quality);
                    // Quality drops by 20 per pass, through 100, 80, 60, 40, 20 and 0. At 0 the
                    // loop stops even if the file is still over the limit, and that file is sent
                    // as is.
                    while (true)
                    {
                        // An image must be no larger than 5 MB, encoded in Base64.
                        FileInfo fi = new FileInfo(fileName);
                        if (fi.Length < 4194000L || quality <= 0)
                            break;
                        // Для обеспечения максимальной скорости лучше сжимать jpg
                        quality -= 20;
                        bitmap.SaveJpeg(fileName, quality);
                    }

                    var result = ProcessedYandexVision(fileName);

                    // The raw JSON reply is parsed with the instance's SplitMethod, CountSymbols
                    // and InsertSymbol, and the parser's return value becomes the result.
                    return Result.ParseJsonYandex(result, SplitMethod, CountSymbols, InsertSymbol);
                }
            }
            catch (Exception ex)
            {
                Result.ErrorValue = "2: " + ex.Message + " : " + ex.StackTrace;
                Result.Status = OCRStatus.Error;
            }
            finally
            {
                // Deletion errors are swallowed so they cannot replace the recognition outcome or
                // the recorded error.
                try
                {
                    File.Delete(fileName);
                }
                catch { }
            }
            return false;
        }

        public override bool ParseTsv(string fileName)
        {
            return ParseText(fileName);
        }

        public override bool ParseTsv(SKBitmap image)
        {
            return ParseText(image);
        }

        /// <summary>
        /// A stored token error throws first, then an exhausted request limit throws with the
        /// current Sum, and only then is a token fetched. Any exception inside the request block is
        /// logged with its stack trace and rethrown for ParseText to record.
        /// </summary>
        public string ProcessedYandexVision(string fileimage)
        {
            string imageB64 = Convert.ToBase64String(File.ReadAllBytes(fileimage));

            if (yaToken.LastError.Length > 0)
            {
                throw new Exception("yaToken: " + yaToken.LastError);
            }

            using (HttpRequest http = new HttpRequest())
            {
                http.Timeout = Timeout * 1000;
                try
                {
                    if (!yaToken.IsAvailable)
                    {
                        throw new Exception($"You have exceeded the request limit ({yaToken.Sum})");
                    }

                    // In JWT mode the IAM token is replaced when it is empty or older than 60
                    // minutes. For example, a token fetched 61 minutes ago triggers a new
                    // exchange.
                    if (yaToken.IsJwt && (iamToken.Length == 0 || (DateTime.Now - iamTokenTime).TotalMinutes > 60))
                    {
                        yaToken.LoadData();
                        string request = "{\"jwt\":\"" + yaToken.jwt + "\"}";

                        // The log receives "***" in place of the JWT and the token reply, so
                        // credentials are not written to the log file.
                        AddLog("SendPost1", "https://iam.api.cloud.yandex.net/iam/v1/tokens", "{\"jwt\":\"***\"}", "Application/json");

                        var r = http.Post(yaToken.Url("https://iam.api.cloud.yandex.net/iam/v1/tokens"), request, "Application/json").ToString();

                        AddLog("ResultPost1", "***");

                        dynamic json_object = JObject.Parse(r);
                        iamToken = json_object.iamToken;
                        iamTokenTime = DateTime.Now;
                    }

                    // The language list is taken joined with '+' and turned into quoted,
                    // comma-separated items for the template's square brackets. For example,
                    // "ru+en" becomes "ru","en".
                    string languageCodes = ToLanguageCodes(Languages.ToSym2('+'));
                    // The body is a text template whose {{...}} placeholders are filled by plain
                    // string replacement, so inserted values go in exactly as given. Here the
                    // folder id travels in the body rather than in a header.
                    string bodyPost = "{ \"analyzeSpecs\": [{\"features\": [{\"type\": \"TEXT_DETECTION\", \"textDetectionConfig\": {\"languageCodes\": [{{languageCodes}}], \"model\": \"page\"}}], \"mimeType\": \"image/png\", \"content\": \"{{content}}\"}], \"folderId\": \"{{folderId}}\"}";
                    bodyPost = bodyPost.Replace("{{languageCodes}}", languageCodes);
                    bodyPost = bodyPost.Replace("{{content}}", imageB64);
                    bodyPost = bodyPost.Replace("{{folderId}}", yaToken.folderId);

                    // JWT mode sends the Bearer IAM token and API-key mode sends the key. With
                    // neither flag set, no Authorization header is added.
                    if (yaToken.IsJwt)
                    {
                        http.AddHeader("Authorization", "Bearer " + iamToken);
                    }
                    else if (yaToken.IsApiKey)
                    {
                        http.AddHeader("Authorization", "Api-Key " + yaToken.apikey);
                    }

                    http.CharacterSet = Encoding.UTF8;

                    AddLog("SendPost1", "https://vision.api.cloud.yandex.net/vision/v1/batchAnalyze", bodyPost, "Application/json");

                    var rese = http.Post(yaToken.Url("https://vision.api.cloud.yandex.net/vision/v1/batchAnalyze"), bodyPost, "Application/json").ToString();

                    AddLog("ResultPost1", rese);

                    // This is reached only after a successful post.
                    yaToken.SaveToWebOne();

                    return rese;
                }
                catch (Exception ex)
                {
                    AddLog("Error1", ex.Message + " : " + ex.StackTrace);
                    throw;
                }

            }
        }

        /// <summary>
        /// Prepares the image the same way as ParseText but takes a file path and a model name. It
        /// leaves Result untouched and returns the raw JSON reply, or null when loading, encoding
        /// or the request fails.
        /// </summary>
        internal string RecognizeTemplates(string fileName, string model)
        {
            string tempFileName = GetTempFile(".jpg");
            try
            {
                using (SKBitmap bitmap = ImageExtensions.Load(fileName))
                {
                    int quality = 100;
                    using (var scaledBitmap = ScaleBitmap(bitmap))
                    {
                        scaledBitmap.SaveJpeg(tempFileName, quality);
                        while (true)
                        {
                            // An image must be no larger than 5 MB, encoded in Base64.
                            FileInfo fi = new FileInfo(tempFileName);
                            if (fi.Length < 4194000L || quality <= 0)
                                break;
                            // Для обеспечения максимальной скорости лучше сжимать jpg
                            quality -= 20;
                            scaledBitmap.SaveJpeg(tempFileName, quality);
                        }

                        // The return sits inside both using blocks, so the temp file still exists
                        // during the upload and is deleted by the finally block afterwards.
                        return ProcessedRecognizeTemplates(tempFileName, model);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                try
                {
                    File.Delete(tempFileName);
                }
                catch { }
            }
        }

        /// <summary>
        /// Mirrors ProcessedYandexVision, but the caller chooses the model and the language codes
        /// are fixed to "*". A stored token error is thrown without the "yaToken: " prefix, and the
        /// error log records only the message.
        /// </summary>
        public string ProcessedRecognizeTemplates(string fileimage, string model)
        {
            string imageB64 = Convert.ToBase64String(File.ReadAllBytes(fileimage));


            if (yaToken.LastError.Length > 0)
            {
                throw new Exception(yaToken.LastError);
            }

            using (HttpRequest http = new HttpRequest())
            {
                http.Timeout = Timeout * 1000;
                try
                {
                    if (!yaToken.IsAvailable)
                    {
                        throw new Exception($"You have exceeded the request limit ({yaToken.Sum})");
                    }

                    // This uses the same cached token fields as ProcessedYandexVision, so a token
                    // fetched by either method is reused here within the hour.
                    if (yaToken.IsJwt && (iamToken.Length == 0 || (DateTime.Now - iamTokenTime).TotalMinutes > 60))
                    {
                        yaToken.LoadData();
                        string request = "{\"jwt\":\"" + yaToken.jwt + "\"}";

                        AddLog("SendPost2", "https://iam.api.cloud.yandex.net/iam/v1/tokens", "{\"jwt\":\"***\"}", "Application/json");

                        var r = http.Post(yaToken.Url("https://iam.api.cloud.yandex.net/iam/v1/tokens"), request, "Application/json").ToString();

                        AddLog("ResultPost2", "***");

                        dynamic json_object = JObject.Parse(r);
                        iamToken = json_object.iamToken;
                        iamTokenTime = DateTime.Now;
                    }

                    // Placeholders are replaced as plain text, and the model name is inserted
                    // exactly as the caller passes it.
                    string bodyPost = "{ \"analyzeSpecs\": [{\"features\": [{\"type\": \"TEXT_DETECTION\", \"textDetectionConfig\": {\"languageCodes\": [\"*\"], \"model\": \"{{model}}\"}}], \"mimeType\": \"image/png\", \"content\": \"{{content}}\"}], \"folderId\": \"{{folderId}}\"}";
                    bodyPost = bodyPost.Replace("{{model}}", model);
                    bodyPost = bodyPost.Replace("{{content}}", imageB64);
                    bodyPost = bodyPost.Replace("{{folderId}}", yaToken.folderId);

                    if (yaToken.IsJwt)
                    {
                        http.AddHeader("Authorization", "Bearer " + iamToken);
                    }
                    else if (yaToken.IsApiKey)
                    {
                        http.AddHeader("Authorization", "Api-Key " + yaToken.apikey);
                    }


                    http.CharacterSet = Encoding.UTF8;

                    AddLog("SendPost2", "https://vision.api.cloud.yandex.net/vision/v1/batchAnalyze", bodyPost, "Application/json");

                    var rese = http.Post(yaToken.Url("https://vision.api.cloud.yandex.net/vision/v1/batchAnalyze"), bodyPost, "Application/json").ToString();

                    AddLog("ResultPost2", rese);

                    yaToken.SaveToWebOne();

                    return rese;
                }
                catch (Exception ex)
                {
                    AddLog("Error2", ex.Message);
                    throw;
                }

            }
        }

        /// <summary>
        /// Splits on '+', wraps each piece in double quotes and joins them with commas. For
        /// example, an empty string yields one empty quoted item, "". A null input throws inside
        /// the try and returns an empty string, leaving the brackets in the template empty.
        /// </summary>
        private string ToLanguageCodes(string languages)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (string s in languages.Split('+'))
                {
                    if (sb.Length > 0)
                        sb.Append(",");
                    sb.Append($"\"{s}\"");
                }
                return sb.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Writes only when Paths.IsLorrotixTest is set. Any write failure is swallowed so logging
        /// never breaks recognition.
        /// </summary>
        private void AddLog(params string[] messages)
        {
            try
            {
                if (!Paths.IsLorrotixTest)
                    return;
                // The log file sits under the user's application-data folder. Each call appends
                // one UTF-8 line with a millisecond timestamp and the messages joined by " ::: ".
                // If the folder does not exist, the append throws and the catch below swallows it.
                string fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "sherpa-rpa-data", "log", "YandexVision.log");
                File.AppendAllText(fileName, $"{DateTime.Now:dd.MM.yyyy HH:mm:ss.fff} : {string.Join(" ::: ", messages)}" + Environment.NewLine, Encoding.UTF8);
            }
            catch { }
        }

    }
}
