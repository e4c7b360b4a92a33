/*
 * Sends each page of a JPEG, PNG or PDF file to a cloud OCR recognizeText endpoint and collects
 * the per-page results into a PSResult. Processed first makes sure a ClassYandexToken exists for
 * the requested model. It then walks the pages through FileSource, base64-encoding each page file
 * and posting a JSON body built from a template. When JWT authentication is used, it also
 * refreshes a cached IAM token. The IAM token and its timestamp are held in fields, so they are
 * reused across pages and across calls on the same instance.
 */
using System;
using System.IO;
using BusinessMethods;
using Helpers;
using MainHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rest;
using FilesMethods;

namespace OCRModules
{
    public class ClassYandexVisionOCR : ClassOCRBase
    {
        private ClassYandexToken yaToken;
        public ClassFileSource FileSource;
        /// <summary>
        /// Cached IAM token shared by every page and call on this instance; an empty value forces a
        /// fetch before the first JWT-authenticated request.
        /// </summary>
        private string iamToken = "";
        /// <summary>
        /// Time the cached IAM token was obtained; once more than 60 minutes have passed, the next
        /// page fetches a new one.
        /// </summary>
        private DateTime iamTokenTime = DateTime.Now;
        public int Timeout_FileSource = 120;
        /// <summary>
        /// Seconds; multiplied by 5 and then by 1000 for each request's timeout, so the default 120
        /// gives 600000 ms.
        /// </summary>
        public int Timeout_FullDocument = 120;

        public ClassYandexVisionOCR(string model)
        {
            yaToken = new ClassYandexToken("Yandex Vision OCR " + model);
            FileSource = new ClassFileSource();
        }

        /// <summary>
        /// RawResult becomes a list when several pages return a result, the single result when one
        /// does, and stays unset when none do; exceptions inside the try come back as
        /// PSResult.Error instead of being thrown.
        /// </summary>
        public PSResult Processed(string fileName, string  indexPageStr, string languages, string Model)
        {
            if (yaToken == null)
            {
                yaToken = new ClassYandexToken("Yandex Vision OCR " + Model);
            }
            // A token built for a different model is replaced, so one instance can serve several
            // models, one at a time.
            if (yaToken.CurrentModel != "Yandex Vision OCR " + Model)
            {
                yaToken = new ClassYandexToken("Yandex Vision OCR " + Model);
            }
            // This check sits outside the try, so a token error is thrown to the caller rather
            // than wrapped in PSResult.Error.
            if (yaToken.LastError.Length > 0)
            {
                throw new Exception(yaToken.LastError);
            }
			try
			{
                // An empty MIME type means the extension is unsupported, and the call fails before
                // any page is read.
                if (GetMimeType(fileName).IsEmpty())
                {
                    throw new Exception("Supported file formats: JPEG, PNG, PDF");
                }
                SetLanguages(languages);
                FileSource.SetNameSource(fileName, indexPageStr);
                // One-based page number written into each kept result's page field.
                int ss = 1;
                System.Collections.Generic.List<BasicClasses.JsonYandexVisionOCR.Result> resultPages = new System.Collections.Generic.List<BasicClasses.JsonYandexVisionOCR.Result>();
				while (true)
				{
                    string fn = FileSource.GetFileImage(false);
                    string mi = GetMimeType(fn);
                    string cn = Convert.ToBase64String(System.IO.File.ReadAllBytes(fn));
                    int timeout = Timeout_FullDocument * 5;
                    using (HttpRequest post = new HttpRequest())
                    {
                        post.Timeout = timeout * 1000;
                        try
                        {
                            // Checked before every page, so a limit reached partway through a
                            // multi-page file aborts the whole call.
                            if (!yaToken.IsAvailable)
                            {
                                throw new Exception($"You have exceeded the request limit ({yaToken.Sum})");
                            }
                            if (yaToken.IsJwt)
                            {
                                // A new IAM token is exchanged for the JWT only when none is
                                // cached or the cached one is over an hour old.
                                if (iamToken.Length == 0 || (DateTime.Now - iamTokenTime).TotalMinutes > 60)
                                {
                                    yaToken.LoadData();
                                    string sn = "{\"jwt\":\"" + yaToken.jwt + "\"}";
                                    var answer1 = post.Post(yaToken.Url("https://iam.api.cloud.yandex.net/iam/v1/tokens"), sn, "Application/json");
                                    dynamic oo = JObject.Parse(answer1.ToString());
                                    iamToken = oo.iamToken;
                                    iamTokenTime = DateTime.Now;
                                }
                            }
                            // For languages joined as ru+en, this yields "ru","en", which fills
                            // the languageCodes array of the template.
                            string lang = ToLanguageCodes (Languages.ToSym2 ('+'));
                            // The placeholders are filled by plain string replacement, with the
                            // base64 page content inserted first.
                            string json = "{\"content\": \"{{content}}\", \"mimeType\": \"{{mimeType}}\", \"languageCodes\": [{{languageCodes}}], \"model\": \"{{model}}\"}";
                            json = json.Replace("{{content}}", cn);
                            json = json.Replace("{{mimeType}}", mi);
                            json = json.Replace("{{languageCodes}}", lang);
                            json = json.Replace("{{model}}", Model);
                            if (yaToken.IsJwt)
                            {
                                post.AddHeader("Authorization", "Bearer " + iamToken);
                            }
                            else if (yaToken.IsApiKey)
                            {
                                post.AddHeader("Authorization", "Api-Key " + yaToken.apikey);
                            }
                            post.AddHeader("x-folder-id", yaToken.folderId);
                            post.CharacterSet = System.Text.Encoding.UTF8;
                            var answer = post.Post(yaToken.Url("https://ocr.api.cloud.yandex.net/ocr/v1/recognizeText"), json, "Application/json");
                            string s = answer.ToString();
                            // Reached only when the post returned without throwing.
                            yaToken.SaveToWebOne();
                            var r = JsonConvert.DeserializeObject<BasicClasses.JsonYandexVisionOCR.Root>(s);
                            // A response without a result adds nothing, so RawResult can hold
                            // fewer pages than were sent while ss still advances.
                            if (r.result != null)
                            {
                                r.result.page = ss.ToString();
                                resultPages.Add(r.result);
                            }
                        }
                        catch
                        {
                            throw;
                        }
                    }
                    // AddPageIndex returning false ends the loop; otherwise a 1-second pause
                    // spaces the requests for consecutive pages.
                    if (!FileSource.AddPageIndex())
                    {
                        break;
                    }
                    System.Threading.Thread.Sleep(1000);
                    ss++;
                }
                var result = PSResult.Success();
                if (resultPages.Count > 1)
                {
                    result.RawResult = resultPages;
                }
                else if (resultPages.Count == 1)
                {
                    result.RawResult = resultPages[0];
                }
                return result;
            }
			catch (Exception ex)
			{
                return PSResult.Error(ex);
            }
        }

        private string GetMimeType (string fileName)
        {
            // The extension is lowercased first, so .JPG and .jpg both map to image/jpeg; any
            // other extension returns an empty string.
            string s = Path.GetExtension(fileName).ToLower();
            if (s == ".jpeg")
            {
                return "image/jpeg";
            }
            else if (s == ".jpg")
            {
                return "image/jpeg";
            }
            else if (s == ".png")
            {
                return "image/png";
            }
            else if (s == ".pdf")
            {
                return "application/pdf";
            }
            else
            {
                return "";
            }
        }

        private string ToLanguageCodes (string languages)
        {
            try
            {
                System.Text.StringBuilder sx = new System.Text.StringBuilder();
                // Each '+'-separated code is quoted and comma-joined, so en gives "en"; a null
                // input makes Split throw, and the catch then returns an empty string.
                string[] ss = languages.Split('+');
                for (int i = 0; i < ss.Length; i ++)
                {
                    if (sx.Length > 0)
                    {
                        sx.Append(",");
                    }
                    sx.Append("\"" + ss[i] + "\"");
                }
                return sx.ToString();
            }
            catch
            {
                return "";
            }
        }

    }
}
