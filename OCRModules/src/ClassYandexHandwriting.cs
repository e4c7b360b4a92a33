/*
 * Sends a bitmap or image file to a cloud handwriting OCR service and parses the JSON reply into
 * the inherited Result. ParseText loads the file, rescales it, writes a temporary JPEG and lowers
 * its quality until it is under the size limit. It then hands the path to
 * ProcessedYandexHandwriting, which reads the file as Base64, obtains authorization and posts it.
 * The IAM token and its fetch time are kept per instance, so consecutive calls reuse one token for
 * up to an hour. ParseTsv has no separate format and runs the same path as ParseText.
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
    public class ClassYandexHandwriting : ClassOCRBase
    {
        /// <summary>
        /// Credential holder created in the constructor. Its LastError, IsAvailable, IsJwt and
        /// IsApiKey decide whether each request is sent and how it is authorized.
        /// </summary>
        ClassYandexToken yaToken;
        /// <summary>
        /// Cached IAM token; it stays empty until the first JWT-mode request fetches one.
        /// </summary>
        string iamToken = "";
        /// <summary>
        /// Time of the last token fetch, compared against the 60-minute refresh window.
        /// </summary>
        DateTime iamTokenTime = DateTime.Now;

        public ClassYandexHandwriting()
        {
            yaToken = new ClassYandexToken("Yandex Vision");
        }

        public override bool Initialize()
        {
            PathWorkData = Paths.PathWorkData;
            return true;
        }

        /// <summary>
        /// Load failures are recorded with the "1: " prefix and failures inside the bitmap overload
        /// with "2: ", so ErrorValue shows which stage failed. The bitmap overload catches its own
        /// errors and returns false rather than throwing back here.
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
            // The temp path is taken before the try so the finally block can delete it on every
            // exit path, including exceptions.
            string fileName = GetTempFile(".jpg");
            try
            {
                Result.Dispose();
                int quality = 100;
                using (var bitmap = ScaleBitmap(image))
                {
                    bitmap.SaveJpeg(fileName, quality);
                    // Quality steps down by 20 per pass: 100, 80, 60, 40, 20, 0. A file still too
                    // large at quality 0 is sent anyway, because the quality check also ends the
                    // loop.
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

                    var result = ProcessedYandexHandwriting(fileName);

                    // SplitMethod, CountSymbols and InsertSymbol are passed straight through from
                    // this instance, and the parser's return value becomes the method's result.
                    return Result.ParseYandexHandwriting(result, SplitMethod, CountSymbols, InsertSymbol);
                }
            }
            catch (Exception ex)
            {
                Result.ErrorValue = "2: " + ex.Message + " : " + ex.StackTrace;
                Result.Status = OCRStatus.Error;
            }
            finally
            {
                // Deletion errors are swallowed so that a locked or missing temp file cannot
                // replace the recognition result or the recorded error.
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
        /// The checks run in a fixed order before any network call. A stored token error throws
        /// first, then an exhausted request limit throws with the current Sum. Any exception inside
        /// the request block is passed to AddLog and rethrown, so ParseText records it.
        /// </summary>
        public string ProcessedYandexHandwriting(string fileimage)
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

                    // Only JWT mode needs an IAM token. It is exchanged for a new one when none is
                    // cached or the cached one is more than 60 minutes old. For example, a token
                    // fetched 59 minutes ago is reused, and one fetched 61 minutes ago is
                    // replaced.
                    if (yaToken.IsJwt && (iamToken.Length == 0 || (DateTime.Now - iamTokenTime).TotalMinutes > 60))
                    {
                        yaToken.LoadData();
                        string request = "{\"jwt\":\"" + yaToken.jwt + "\"}";

                        AddLog("SendPost1", "https://iam.api.cloud.yandex.net/iam/v1/tokens", request, "Application/json");

                        var r = http.Post(yaToken.Url("https://iam.api.cloud.yandex.net/iam/v1/tokens"), request, "Application/json").ToString();

                        AddLog("ResultPost1", r);

                        dynamic json_object = JObject.Parse(r);
                        iamToken = json_object.iamToken;
                        iamTokenTime = DateTime.Now;
                    }

                    // The body is built as a JObject, so the Base64 content and the language list
                    // are serialized as proper JSON. Formatting.None keeps the body on one compact
                    // line.
                    dynamic data = new JObject();
                    data.mimeType = "PNG";
                    data.languageCodes = JToken.FromObject(Languages.ToSym2List());
                    data.model = "handwritten";
                    data.content = imageB64;

                    string bodyPost = data.ToString(Formatting.None);

                    // JWT mode sends the IAM token plus the folder id as a header, while API-key
                    // mode sends only the key. If neither flag is set, the request goes out with
                    // no Authorization header.
                    if (yaToken.IsJwt)
                    {
                        http.AddHeader("Authorization", "Bearer " + iamToken);
                        http.AddHeader("x-folder-id", yaToken.folderId);
                    }
                    else if (yaToken.IsApiKey)
                    {
                        http.AddHeader("Authorization", "Api-Key " + yaToken.apikey);
                    }

                    http.CharacterSet = Encoding.UTF8;

                    AddLog("SendPost1", "https://ocr.api.cloud.yandex.net/ocr/v1/recognizeText", bodyPost, "Application/json");

                    var rese = http.Post(yaToken.Url("https://ocr.api.cloud.yandex.net/ocr/v1/recognizeText"), bodyPost, "Application/json").ToString();

                    AddLog("ResultPost1", rese);

                    // This runs only after a successful post, so a failed request never reaches
                    // it.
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

        private void AddLog(params string[] messages)
        {
            try
            {

            }
            catch { }
        }


    }
}
