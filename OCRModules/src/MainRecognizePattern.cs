/*
 * Reads a document page by page against a JSON template and returns what it found as one PSResult.
 * For each page it loads the image, optionally rotates and aligns it, and takes the text either
 * from the file's own text layer or from an OCR engine. It then places anchors, drawing tables,
 * detected table grids and attribute regions on that page and reads values from them. Processed
 * drives the loop, and each page calls LoadImage, RecognizeDocument and ProcessingElements in that
 * order, because each step reads state the one before left in Pattern, ImageSource, cOCRDoc,
 * cOCRAnchors and tableOCR. CalculatePolygon, CalculatePlace and SetBindingPoint turn anchor
 * polygons and offsets into regions. The Generate* methods work the other way round and add
 * anchors, attributes and drawing tables to Pattern from sample values, using OCR results that
 * must already exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Helpers;
using BasicClasses;
using IniParser;
using SkiaSharp;
using IniParser.Model;
using System.Data;
using System.Linq;
using System.IO;
using System.Drawing;
using static OCRModules.JsonPattern;

namespace OCRModules
{
    /// <summary>
    /// Drives one recognition pass: loads a JSON template, OCRs the document page by page, resolves
    /// anchors, tables, drawing tables and attributes, and packs the results into a PSResult. The
    /// same instance also builds templates from sample values through the Generate* methods.
    /// </summary>
    public class MainRecognizePattern : IDisposable
    {
        /// <summary>
        /// This is the template in force. LoadPattern replaces it on every Processed call. During a
        /// run, Normalize and the processing methods write per-page state into its anchors,
        /// attributes and tables, in the members whose names start with an underscore, and later
        /// steps read that state back.
        /// </summary>
        public JsonPattern.Root Pattern = null;
        /// <summary>
        /// It is created in the constructor and lives as long as the instance. It supplies the
        /// source file names, the current page index, the page image path, text blocks from the
        /// file's own text layer and PDF form fields. Processed resets its page index when a run
        /// ends.
        /// </summary>
        public ClassFileSource FileSource = null;
        /// <summary>
        /// This is the current page bitmap. Its Tag holds the image file path, and OCR, table
        /// detection, stamp detection and drawing-table rendering all work from that path rather
        /// than from the bitmap in memory.
        /// </summary>
        public SKBitmapTag ImageSource = null;

        /// <summary>
        /// cOCRDoc supplies the text for attribute and table values. cOCRAnchors is used for anchor
        /// search, and after RecognizeDocument it may be the very same object as cOCRDoc.
        /// </summary>
        public ClassOCRBase cOCRDoc = null;
        public ClassOCRBase cOCRAnchors = null;

        /// <summary>
        /// It is rebuilt in every RecognizeDocument call. It holds the horizontal lines used for
        /// line snapping and angle correction, and after a successful TableDetect it also holds the
        /// table grids found on the current page.
        /// </summary>
        public ClassTableDetectOCR tableOCR = null;

        /// <summary>
        /// It is created lazily in LoadImage, and only when auto-rotation or auto-alignment is on.
        /// It is then reused for later pages until Dispose.
        /// </summary>
        public ClassTesseract cTesseract = null;
        /// <summary>
        /// It is created by the first barcode or QR value and then reused. FindMultiple,
        /// TypeBarcode and AutoRotate are set again before every use, so settings from one
        /// attribute or column never carry over to the next.
        /// </summary>
        public ClassRecognizeBarcode recognizeBarcode = null;


        /// <summary>
        /// This is true only after RecognizeDocument has built the detector and a TableDetect call
        /// has added at least one grid to it.
        /// </summary>
        public bool ExistsTables
        {
            // The null check comes first, so the Tables count is read only when a detector exists.
            get => tableOCR != null && tableOCR.Tables.Count > 0;
        }


        /// <summary>
        /// The constructor creates the logger for this instance. The write flag comes from the path
        /// settings.
        /// </summary>
        private MegaLogger.Logger Logger;

        /// <summary>
        /// This is the template path that LoadPattern reads. The ProcessedPattern overloads set it
        /// before Processed runs.
        /// </summary>
        public string FilePattern = "";
        /// <summary>
        /// This is true while Processed handles the first page it visits. It drives two first-page
        /// rules: non-LastPage anchors must all be found, and attribute values simply replace
        /// earlier ones. It is set back to true at the start of every run and set to false after
        /// each page pass.
        /// </summary>
        public bool IsFirstPage = true;
        /// <summary>
        /// This is the hash of the template settings, file, page and image size from the last full
        /// OCR. A repeat call on an unchanged page reuses the earlier OCR instead of loading and
        /// recognizing again.
        /// </summary>
        private string LastSourceHash = "";


        /// <summary>
        /// The Replace* overrides are applied in LoadPattern after the template is read. Zero or
        /// empty means the template value is kept.
        /// </summary>
        public double ReplaceScale { get; set; } = 0;
        /// <summary>
        /// Any non-empty value goes through ValidateOCRModule. A name it does not recognise
        /// therefore leaves the template's module in place.
        /// </summary>
        public string ReplaceModule { get; set; } = "";
        /// <summary>
        /// A non-empty value replaces the template's OCR languages as given, and the language codes
        /// are not checked.
        /// </summary>
        public string ReplaceLanguages { get; set; } = "";
        /// <summary>
        /// Only values above 0 override the template. RecognizeDocument and ProcessingElements
        /// still replace small values with their own fallbacks, so an override of 1 ends up as 40
        /// for line detection and 10 for grid detection.
        /// </summary>
        public int ReplaceHorizCellScale { get; set; } = 0;
        /// <summary>
        /// This overrides the template only when above 0. In ProcessingElements a vertical scale
        /// below 2 is replaced by half the horizontal one.
        /// </summary>
        public int ReplaceVertCellScale { get; set; } = 0;
        /// <summary>
        /// When true, each table cell holds a CellData with its text and OCR confidence, and every
        /// DataTable column is typed object instead of string. Attribute values are not affected.
        /// </summary>
        public bool AddTableConfidence { get; set; } = false;
        /// <summary>
        /// A null value means the template setting is left as it is. A non-null value overrides it.
        /// </summary>
        public bool? IgnoreAnchorErrors { get; set; } = null;
        /// <summary>
        /// The same null rule as IgnoreAnchorErrors applies. When set to true, Processed reads
        /// every page instead of stopping as soon as all LastPage anchors are satisfied.
        /// </summary>
        public bool? ProcesssingAllPages { get; set; } = null;


        /// <summary>
        /// Only logging, the file source and the timeout are set up here. No template or image is
        /// loaded until Processed or the Load* methods are called.
        /// </summary>
        public MainRecognizePattern()
        {
            // The log is split into files of 20,000,000 bytes each, with the count argument set to
            // 3.
            Logger = MegaLogger.Logger.InitializeFiles(MainHelpers.Paths.PathLog, "RecognizePattern", 20_000_000, 3);
            // The log only writes when one of the two path flags is set.
            Logger.IsWriteLog = MainHelpers.Paths.IsLorrotixTest || MainHelpers.Paths.IsLorrotix;

            // A separator line marks in the log where each new instance starts.
            Logger.Log("-------------");

            // FileSource must exist before ProcessedPattern calls SetNameSource on it, which is
            // why it is created here and not lazily.
            FileSource = new ClassFileSource();

            // This runs after the field initializer has set Timeout to 120, so a failed read
            // leaves 120 in place.
            LoadRobotSetting();
        }



        /// <summary>
        /// Загрузка настроек
        /// </summary>
        private void LoadRobotSetting()
        {
            // If the settings file is missing or broken, the exception is swallowed and the
            // default timeout is kept.
            try
            {
                // The running maximum starts at 0. Each provider value is at least 5 after its
                // fallback, so the first one always replaces it.
                int timeout = 0;

                var parser = new FileIniDataParser();
                // The settings file is read as UTF-8. Any exception from a missing file or a bad
                // key lands in the empty catch below.
                IniData cdata = parser.ReadFileAsBytes(MainHelpers.Paths.FileRobotSetting, Encoding.UTF8);

                // Any value below 5 falls back to 120. For example, a YandexTimeout of 0 becomes
                // 120.
                int v1 = cdata.GetInt32("YandexTimeout");
                if (v1 < 5)
                    v1 = 120;
                // The larger of the two provider timeouts wins. For example, YandexTimeout 60 and
                // OCRSpaceTimeout 200 give a Timeout of 200.
                if (v1 > timeout)
                    timeout = v1;

                // The second provider gets the same below-5 fallback before it is compared with
                // the first.
                int v2 = cdata.GetInt32("OCRSpaceTimeout");
                if (v2 < 5)
                    v2 = 120;
                if (v2 > timeout)
                    timeout = v2;

                // Timeout is assigned only after both values are read. A failure part-way through
                // therefore leaves the earlier value rather than a half-computed one.
                this.Timeout = timeout;
            }
            catch
            {
            }

            // This guard catches the case where reading failed after Timeout was set to a small
            // value, and any other path that leaves it below 5.
            if (this.Timeout < 5)
                this.Timeout = 120;
        }

        /// <summary>
        /// Every OCR engine created in RecognizeDocument receives this timeout.
        /// </summary>
        public int Timeout = 120;

        /// <summary>
        /// Загрузка и коррекция изображения
        /// </summary>
        /// <returns></returns>
        public Error LoadImage()
        {
            // This returns an Error with an empty value on success. Any exception, including a
            // missing template or a bad image path, is returned wrapped in an Error instead of
            // being thrown.
            try
            {
                // The previous page image is released first. If its path is marked as a temp file,
                // the file is deleted so that repeated page loads do not pile up temp images.
                if (ImageSource != null)
                {
                    // The path is copied before Dispose so that the file can still be deleted
                    // after the bitmap releases it.
                    string filetemp = $"{ImageSource.Tag}";
                    ImageSource.Dispose();
                    ImageSource = null;
                    try
                    {
                        // The "[temp]" check is case-insensitive. A failed delete is ignored so
                        // that a locked temp file does not stop the next page from loading.
                        if (filetemp.Length > 0 && filetemp.ToLower().Contains("[temp]"))
                            File.Delete(filetemp);
                    }
                    catch
                    {
                    }
                }

                // The rotate and align steps each return a new image path, and each step works on
                // the output of the one before it.
                string imagepath = FileSource.GetFileImage(Pattern.Setting.ProcessPdfAnnotation);
                // The Tesseract engine is needed only for the two correction steps, so it is not
                // created when both are off.
                if (Pattern.Setting.AutoRotatedPage || Pattern.Setting.AutoAlignmentPage)
                {
                    if (cTesseract == null)
                    {
                        // The engine is initialized once and kept for later pages and later runs
                        // until Dispose.
                        cTesseract = new ClassTesseract();
                        cTesseract.Initialize();
                    }
                    if (Pattern.Setting.AutoRotatedPage)
                    {

                        int anglerot;
                        // Rotation runs before alignment, so alignment always works on the image
                        // that is already upright. The detected angle comes back through the out
                        // parameter.
                        imagepath = cTesseract.AutoRotateImage(imagepath, Pattern.Setting.OCRLanguages, out anglerot);
                        // The angle is stored on the settings and reported later as the
                        // RotatedAngle result entry.
                        Pattern.Setting._RotatedAngle = anglerot;
                    }

                    if (Pattern.Setting.AutoAlignmentPage)
                    {
                        // Alignment uses the template's horizontal cell scale and
                        // AutoAlignmentPageValue and returns the path of a new image.
                        imagepath = cTesseract.AutoAlignmentPage(imagepath, Pattern.Setting.OCRHorizCellScale, Pattern.Setting.AutoAlignmentPageValue);
                    }
                }

                // The bitmap is loaded from the final path, after rotation and alignment. That
                // path is kept in Tag because later steps pass it on to file-based tools.
                ImageSource = new SKBitmapTag(imagepath);
                ImageSource.Tag = imagepath;


                // The final image path is taken out of the Tesseract temp list before ClearFiles
                // runs, so the file ImageSource points to is not deleted.
                cTesseract?.RemoveFromTempFiles(imagepath);
                cTesseract?.ClearFiles();

                // An Error built from an empty string is the success value that callers check with
                // YesError.
                return new Error("");
            }
            catch (Exception e)
            {
                return new Error(e);
            }
        }


        /// <summary>
        /// Returns an empty string when any input is missing or formatting fails. Processed treats
        /// an empty hash as never matching, which forces a full reload.
        /// </summary>
        private string CalculateSourceHash()
        {
            try
            {
                if (Pattern == null)
                    return "";
                if (FileSource == null)
                    return "";
                if (ImageSource == null)
                    return "";

                // The key is made of the text form of the settings, then the file name and page
                // index, then the image width and height, all joined without separators.
                var cs = new StringBuilder();

                // The settings are part of the key, so changing template settings between calls
                // forces a new OCR even on the same page.
                cs.Append($"{Pattern.Setting}");

                // The file name and page index make different pages and different files give
                // different keys.
                cs.Append($"{FileSource.CurrentFileName}, {FileSource.CurrentPageIndex}");
                // Image size is part of the key, so the same page index with an image of a
                // different size is recognized again rather than reused.
                cs.Append($"{ImageSource.Width}, {ImageSource.Height}");

                // The joined text is converted with ClassSystem.ToBase64. Processed only compares
                // this string for equality with the previous one.
                return ClassSystem.ToBase64(cs.ToString());
            }
            catch
            {
            }

            return "";
        }


        /// <summary>
        /// Загрузка и коррекция шаблона по умолчанию
        /// </summary>
        /// <returns></returns>
        public Error LoadPattern()
        {
            // Only the exception message is returned on failure, so a missing file, bad JSON or
            // failed encoding detection all come back as plain text.
            try
            {
                // The encoding is detected rather than assumed, so templates saved in non-UTF-8
                // encodings still deserialize.
                Encoding encoding = Utf8Checker.Utf8Checker.GetEncoding(FilePattern);
                // The whole file is read into memory with the detected encoding before it is
                // deserialized.
                string json = File.ReadAllText(FilePattern, encoding);

                // Each load deserializes into a new Root object. The old Pattern, with all per-run
                // state on its anchors, attributes and tables, is discarded.
                Pattern = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonPattern.Root>(json);
                if (Pattern == null)
                    return new Error("Error deserialize pattern");

                // Normalize(false) runs on the freshly loaded template before the overrides below
                // change any settings.
                Pattern.Normalize(false);


                // "Default" is treated as no separate anchor language. With an empty value,
                // RecognizeDocument uses the document OCR for anchors too.
                if (Pattern.Setting.OCRLanguagesForAnchors == "Default")
                {
                    Pattern.Setting.OCRLanguagesForAnchors = "";
                }

                // проверка на входящие измнения от RoboManager
                if (ReplaceModule.IsNotEmpty())
                    Pattern.Setting.OCRModule = ValidateOCRModule(ReplaceModule, Pattern.Setting.OCRModule);

                // ReplaceScale is a double and is narrowed to float for the settings field.
                if (ReplaceScale > 0)
                    Pattern.Setting.OCRScale = (float)ReplaceScale;

                // The language override replaces the template's OCR languages. It does not touch
                // OCRLanguagesForAnchors, so a separate anchor language set stays as it is.
                if (ReplaceLanguages.IsNotEmpty())
                    Pattern.Setting.OCRLanguages = ValidateOCRLanguages(ReplaceLanguages, Pattern.Setting.OCRLanguages);

                // A horizontal cell scale above 0 replaces the template value. RecognizeDocument
                // and ProcessingElements still apply their own fallbacks to small values.
                if (ReplaceHorizCellScale > 0)
                    Pattern.Setting.OCRHorizCellScale = ReplaceHorizCellScale;

                // A vertical cell scale above 0 replaces the template value, and
                // ProcessingElements reads it when it builds grid cells.
                if (ReplaceVertCellScale > 0)
                    Pattern.Setting.OCRVertCellScale = ReplaceVertCellScale;

                // Nullable overrides are applied only when they have a value, so false can be
                // forced as well as true.
                if (IgnoreAnchorErrors != null)
                    Pattern.Setting.IgnoreAnchorErrors = IgnoreAnchorErrors.Value;

                // When forced to true, the page loop in Processed runs until AddPageIndex reports
                // no more pages.
                if (ProcesssingAllPages != null)
                    Pattern.Setting.ProcesssingAllPages = ProcesssingAllPages.Value;


                return new Error("");
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }
        /// <summary>
        /// Maps a free-form module name onto a known module id by substring, with order mattering.
        /// "hand" is checked before "yandex", so "YandexHandwriting" maps to handwriting and not to
        /// YandexVision. Unknown names keep the template value.
        /// </summary>
        private string ValidateOCRModule(string module, string defaultOCRModule)
        {
            if (string.IsNullOrEmpty(module))
                return defaultOCRModule;
            // The input is lowercased again for each check, and the first key that matches
            // decides. For example, "tesseract-hand" maps to TesseractOCR because the tesseract
            // check comes first.
            if (module.ToLower().Contains("tesseract"))
                return "TesseractOCR";
            if (module.ToLower().Contains("hand"))
                return "YandexHandwriting";
            if (module.ToLower().Contains("yandex"))
                return "YandexVision";
            if (module.ToLower().Contains("microsoft"))
                return "MicrosoftOCR";
            if (module.ToLower().Contains("abbyy"))
                return "AbbyyOCR";
            if (module.ToLower().Contains("finereader"))
                return "FineReader";
            return defaultOCRModule;
        }
        /// <summary>
        /// This returns the given languages unchanged unless they are null or empty, in which case
        /// the template's languages are kept.
        /// </summary>
        private string ValidateOCRLanguages(string languages, string defaultOCRLanguages)
        {
            if (string.IsNullOrEmpty(languages))
                return defaultOCRLanguages;
            return languages;
        }


        /// <summary>
        /// Сохранение шаблона
        /// </summary>
        /// <param name="filePattern"></param>
        /// <returns></returns>
        public Error SavePattern(string filePattern)
        {
            // Nothing is written when no template is loaded, and the caller gets an error value
            // instead.
            if (Pattern == null)
                return new Error("Empty data");
            try
            {
                // Every saved template is stamped as version 1.1, whatever version it was loaded
                // with.
                Pattern.Version = "1.1";

                // The whole Pattern is serialized in one go, including any anchors, attributes and
                // drawing tables that the Generate* methods added.
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(Pattern);
                // The file is always written as UTF-8, whatever encoding it was loaded with, and
                // an existing file at that path is overwritten.
                File.WriteAllText(filePattern, json, Encoding.UTF8);

                return new Error("");
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }





        /// <summary>
        /// Обрабатка документа по указанному шаблону
        /// </summary>
        /// <param name="fileSource">Источник документа</param>
        /// <param name="filePattern">Файл шаблона</param>
        public MainHelpers.PSResult ProcessedPattern(ClassFileSource fileSource, string filePattern)
        {
            // This reads the current file and page from the given source and passes them on. The
            // run itself uses this instance's own FileSource, which SetNameSource then points at
            // those values.
            return ProcessedPattern(fileSource.CurrentFileName, fileSource.CurrentPageIndex.ToString(), filePattern);
        }

        public MainHelpers.PSResult ProcessedPattern(string fileName, int indexPage, string filePattern)
        {
            // The page number is turned into text so that every overload ends in the same
            // list-based method.
            return ProcessedPattern(fileName, indexPage.ToString(), filePattern);
        }

        /// <summary>
        /// Обрабатка документа по указанному шаблону
        /// </summary>
        /// <param name="fileName">Входной документ, если есть аннотации или много страниц, то нужно указать номер страницы</param>
        /// <param name="indexPageStr">Номер страницы</param>
        /// <param name="filePattern">Файл шаблона</param>
        public MainHelpers.PSResult ProcessedPattern(string fileName, string indexPageStr, string filePattern)
        {
            // A single file is wrapped in a one-item list.
            return ProcessedPattern(new List<string>() { fileName }, indexPageStr, filePattern);
        }
        /// <summary>
        /// Sets the source files and starting page, then runs the full pipeline. indexPageStr is
        /// passed through to FileSource as given.
        /// </summary>
        public MainHelpers.PSResult ProcessedPattern(List<string> fileNames, string indexPageStr, string filePattern)
        {
            FileSource.SetNameSource(fileNames, indexPageStr);

            // Only the path is stored here. The template file is read later inside Processed
            // through LoadPattern.
            FilePattern = filePattern;

            // Processed runs the whole pipeline and always returns a PSResult, never an exception.
            return Processed();
        }

        /// <summary>
        /// Walks the pages until the last-page anchors are satisfied, or until every page is read
        /// when ProcesssingAllPages is set. It merges attributes and tables across pages, then
        /// validates ErrorIsEmpty rules. Any exception becomes an InternalError result. On success,
        /// RawResult holds the values, RawResult2 the tables, RawResult3 the anchors and RawResult4
        /// the rects and confidence.
        /// </summary>
        public MainHelpers.PSResult Processed()
        {
            // The result starts as an internal error and is replaced by a Success result only
            // after every check below has passed.
            var result = MainHelpers.PSResult.InternalError("");

            try
            {
                // IsFirstPage is reset so that a reused instance applies the first-page rules
                // again.
                IsFirstPage = true;

                var error = new Error();



                // The template is reloaded from disk on every call, which also resets all per-run
                // state held in Pattern.
                error = LoadPattern();
                if (error.YesError)
                    return MainHelpers.PSResult.InternalError("Error load pattern. " + error.Value);

                // This table collects merged attribute values by name, together with CountPages,
                // RotatedAngle and Stamps, and becomes RawResult.
                var hashtable = new Hashtable();
                // This list holds one DataTable per found template table and page, except for
                // tables glued onto an earlier one.
                var tables = new List<DataTable>();

                // This maps each anchor ID to its export data and becomes RawResult3.
                var anchors = new Hashtable();
                // This maps each attribute name to an InfoAttribute with its rectangle and
                // confidence and becomes RawResult4.
                var info = new Hashtable();
                // The list stays null unless stamp search is on, so the Stamps key is added to the
                // result only in that case.
                List<StampItem>? stamps = null;



                // This counts the pages actually visited and is reported as CountPages even when
                // processing fails part-way.
                int usedPageIndex = 0;
                // This flag is declared outside the loop because it is checked again after the
                // loop ends.
                bool isLastPageOk = false;
                // The try/finally makes sure CountPages, RotatedAngle and the page-index reset
                // happen on every exit from the loop, whether by break, return or exception.
                try
                {

                    do
                    {
                        // The counter goes up before any work on the page, so a failure on the
                        // second page still reports 2 pages.
                        usedPageIndex++;

                        // The first iteration uses the page already set on FileSource. Later
                        // iterations advance it.
                        if (!IsFirstPage)
                        {
                            // AddPageIndex moves FileSource to the next page and returns false
                            // when there is none.
                            if (!FileSource.AddPageIndex())
                            {
                                // Running out of pages is only an error when ProcesssingAllPages
                                // is off. In that case the loop was still waiting for the
                                // last-page anchors.
                                if (!Pattern.Setting.ProcesssingAllPages)
                                    return MainHelpers.PSResult.InternalError("No more pages found in the document for successful recognition");
                                // With ProcesssingAllPages on, running out of pages is the normal
                                // end of the loop.
                                break;
                            }
                        }


                        // Normalize(false) is called on every page before the image, OCR and
                        // element steps.
                        Pattern.Normalize(false);



                        // This flag only decides whether the image is loaded and OCR runs again.
                        // RecognizeDocument is always called with false, whatever its value.
                        bool isFullNormalize = true;

                        string hash = CalculateSourceHash();
                        // The image and OCR are skipped only when the hash is non-empty and equal
                        // to the previous one.
                        if (hash.Length > 0 && LastSourceHash == hash)
                        {
                            isFullNormalize = false;
                        }

                        if (isFullNormalize)
                        {
                            // LoadImage must come before RecognizeDocument because OCR and line
                            // detection read the path in ImageSource.Tag.
                            error = LoadImage();
                            if (error.YesError)
                                return MainHelpers.PSResult.InternalError("Error load image. " + error.Value);

                            // This call replaces cOCRDoc, cOCRAnchors and tableOCR for the current
                            // page, which every later step on this page reads.
                            error = RecognizeDocument(false);
                            // An OCR failure is reported as a plain Error status, not as an
                            // InternalError.
                            if (error.YesError)
                                return MainHelpers.PSResult.Error("ERRORCONST_ERROROGARRONO: " + error.Value);

                            // The hash is taken again after LoadImage, because before that
                            // ImageSource may have been null and the hash empty.
                            LastSourceHash = CalculateSourceHash();
                        }


                        // находим блоки
                        error = ProcessingElements(Pattern.NeedTables());
                        // An element error ends the run, even though ProcessingElements has
                        // already read the attributes by this point.
                        if (error.YesError)
                            return MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + error.Value);


                        // Stamps from all visited pages go into one list, and each stamp is tagged
                        // with the page it came from.
                        if (Pattern.Setting.FindStamp)
                        {
                            if (stamps == null)
                                stamps = new List<StampItem>();
                            FindStamp(ref stamps, FileSource.CurrentPageIndex);
                        }



                        #region чтение атрибутов и таблиц

                        // Anchors that are not LastPage anchors must be found on the first page.
                        // One miss fails the whole document, and the failed anchor and its parent
                        // ID appear in the message.
                        if (IsFirstPage)
                        {
                            // якори на заглавной странице
                            foreach (var anchor in Pattern.Anchors)
                            {
                                if (anchor._Mode != AnchorModeEnum.LastPage)
                                {
                                    // _Success here includes anchors that ProcessedAnchor marked
                                    // as found because they are Optional or because
                                    // IgnoreAnchorErrors is set, so those never fail this check.
                                    if (!anchor._Success)
                                    {
                                        string addinfo = "";
                                        // An anchor with a parent also has the parent's ID, from
                                        // GetMainID, added to the message.
                                        if (anchor._ParentAnchor == null)
                                        {
                                            addinfo = $"Error anchor ID {anchor.ID}";
                                        }
                                        else
                                        {
                                            addinfo = $"Error anchor ID {anchor.ID} parent anchor ID {anchor.GetMainID()}";
                                        }

                                        return MainHelpers.PSResult.Error("ERRORCONST_INTERNALBLOCKERROR: " + addinfo);
                                    }
                                }
                            }
                        }

                        // атрибуты
                        foreach (var attr in Pattern.Attributes)
                        {
                            #region атрибут

                            // Only attributes that succeeded on this page add a value. A failed
                            // attribute takes the else branch below.
                            if (attr._Success)
                            {
                                // FormField values with the same name are always joined with a
                                // single space, whatever the attribute mode. Only the first
                                // occurrence records its rect and confidence.
                                if (attr._DataType == DataTypeEnum.FormField)
                                {
                                    if (!hashtable.ContainsKey(attr.Name))
                                    {
                                        hashtable[attr.Name] = attr._Value;
                                        info[attr.Name] = new InfoAttribute
                                        {
                                            Rect = attr._CurrentPolygon.ToRectangle(),
                                            Confidence = attr._Confidence
                                        };
                                    }
                                    else
                                    {
                                        // The earlier value is formatted as text, so a null entry
                                        // would read as an empty string.
                                        string val = $"{hashtable[attr.Name]}";
                                        if (val.Length > 0)
                                            val += " ";

                                        val += attr._Value;
                                        hashtable[attr.Name] = val;
                                    }
                                    // continue skips the mode-based merging below, so form fields
                                    // never use First, Append or Overwrite.
                                    continue;
                                }

                                // On the first page a found value replaces any earlier one. On
                                // later pages the attribute mode decides how the value combines
                                // with earlier pages.
                                if (IsFirstPage || hashtable.ContainsKey(attr.Name) == false)
                                {
                                    // On the first page, when two attributes share a name, the
                                    // later one in template order replaces the earlier one's value
                                    // and info.
                                    hashtable[attr.Name] = attr._Value;
                                    info[attr.Name] = new InfoAttribute
                                    {
                                        Rect = attr._CurrentPolygon.ToRectangle(),
                                        Confidence = attr._Confidence
                                    };
                                }
                                else if (hashtable.ContainsKey(attr.Name))
                                {
                                    // val is the value merged from earlier pages, as text.
                                    string val = $"{hashtable[attr.Name]}";

                                    if (attr._Mode == AttributeModeEnum.First)
                                    {
                                        // First keeps the earliest non-empty value, so an empty
                                        // result from page 1 can still be filled from a later
                                        // page.
                                        if (val.Length == 0)
                                        {
                                            hashtable[attr.Name] = attr._Value;
                                            info[attr.Name] = new InfoAttribute
                                            {
                                                Rect = attr._CurrentPolygon.ToRectangle(),
                                                Confidence = attr._Confidence
                                            };
                                        }
                                    }
                                    else if (attr._Mode == AttributeModeEnum.Append)
                                    {
                                        // Append joins page values with a newline and skips the
                                        // separator when the value so far is empty. Its rect and
                                        // confidence become those of the latest page.
                                        if (val.Length > 0)
                                            val += Environment.NewLine;

                                        hashtable[attr.Name] = val + attr._Value;
                                        info[attr.Name] = new InfoAttribute
                                        {
                                            Rect = attr._CurrentPolygon.ToRectangle(),
                                            Confidence = attr._Confidence
                                        };
                                    }
                                    else if (attr._Mode == AttributeModeEnum.Overwrite)
                                    {
                                        // Overwrite keeps only the latest page's value. Any other
                                        // mode, such as FullTextPage, leaves the value from
                                        // earlier pages unchanged.
                                        hashtable[attr.Name] = attr._Value;
                                        info[attr.Name] = new InfoAttribute
                                        {
                                            Rect = attr._CurrentPolygon.ToRectangle(),
                                            Confidence = attr._Confidence
                                        };
                                    }
                                }
                            }
                            else
                            {
                                // A missing attribute gets an empty entry once, so the key always
                                // exists for the ErrorIsEmpty check and the result. A value
                                // already found on an earlier page is kept.
                                if (hashtable.ContainsKey(attr.Name) == false)
                                {
                                    hashtable[attr.Name] = "";
                                    info[attr.Name] = new InfoAttribute
                                    {
                                        Rect = Rectangle.Empty,
                                        Confidence = 0
                                    };
                                }
                            }
                            #endregion
                        }

                        // Tables from this page are added to the run's list, or glued onto
                        // matching tables from earlier pages.
                        if (Pattern.Tables != null && Pattern.Tables.Count > 0)
                        {
                            // таблицы
                            foreach (Table etable in Pattern.Tables)
                            {
                                if (etable._Success == false)
                                    continue;
                                // A table marked successful but without a DataTable is skipped
                                // too.
                                if (etable._Value == null)
                                    continue;

                                var tabvalue = etable._Value;
                                // The page index is stored on the DataTable so that gluing can
                                // tell tables from different pages apart. After gluing it becomes
                                // a ";"-separated list.
                                tabvalue.ExtendedProperties["PageIndex"] = FileSource.CurrentPageIndex.ToString();

                                // thiscol is used both to match earlier tables and as the number
                                // of cells copied per row.
                                int thiscol = tabvalue.Columns.Count;

                                // This flag stays true while the table is still to be added as a
                                // new entry, and turns false once it has been glued onto any
                                // earlier table. If several earlier tables match, the rows are
                                // copied into each of them.
                                bool isgluetables = true;
                                if (etable.GluingTables)
                                {
                                    // склеиваем одинаковые таблицы
                                    for (int u = 0; u < tables.Count; u++)
                                    {
                                        var valuecache = tables[u];
                                        // GetPageIndex reads the page from the PageIndex property
                                        // stored on the earlier DataTable.
                                        int valpageindex = valuecache.GetPageIndex();
                                        // A table is glued onto an earlier one only when the
                                        // column count and name match and the earlier one is from
                                        // another page. Its rows are copied by position into that
                                        // table, and the new table is not added separately.
                                        if (thiscol == valuecache.Columns.Count && etable.TableName == valuecache.TableName && valpageindex != FileSource.CurrentPageIndex)
                                        {
                                            if (valuecache.ExtendedProperties.ContainsKey("PageIndex"))
                                            {
                                                // For example, a table first read on page 0 and
                                                // glued with page 1 ends up with a PageIndex of
                                                // "0;1".
                                                valuecache.ExtendedProperties["PageIndex"] += ";" + FileSource.CurrentPageIndex.ToString();
                                            }

                                            isgluetables = false;
                                            for (int r = 0; r < tabvalue.Rows.Count; r++)
                                            {
                                                // NewRow gives a row with the earlier table's
                                                // schema. Cells are copied by column position, not
                                                // by column name.
                                                var newrow = valuecache.NewRow();
                                                for (int k = 0; k < thiscol; k++)
                                                {
                                                    newrow[k] = tabvalue.Rows[r][k];
                                                }
                                                valuecache.Rows.Add(newrow);
                                            }
                                        }
                                    }
                                }

                                if (isgluetables)
                                {
                                    tables.Add(tabvalue);
                                }

                                // After the first page, header and caption rows are no longer
                                // skipped, so continuation pages are read from their first row.
                                if (etable.OnlyFirstPageColumns)
                                {
                                    // This changes the template table itself, so the reset lasts
                                    // for the rest of this run. The next Processed call restores
                                    // it when LoadPattern reads the file again.
                                    etable.HeaderRows = 0;
                                    etable.CaptionRows = 0;
                                }
                            }
                        }
                        #endregion


                        #region проверка якорей на не последней странице
                        
                        
						// isLastPageOk stays true only if every LastPage anchor either succeeded
						// or was found on some earlier page (_SuccessCount > 0).
						isLastPageOk = true;
						
						// проверка якорей на не последней странице
						foreach (var anchor in Pattern.Anchors)
						{
							// Only LastPage anchors decide whether the loop may stop. Other
							// anchors were already checked on the first page.
							if (anchor._Mode == AnchorModeEnum.LastPage)
							{
								if (anchor._Success == false)
								{
									if (anchor._SuccessCount == 0)
									{
										isLastPageOk = false;
										// break stops at the first missing LastPage anchor. With
										// no LastPage anchors defined, the flag stays true and the
										// loop ends after the first page unless all pages are
										// processed.
										break;
									}
								}
							}
						}

						#endregion

						// Without ProcesssingAllPages, the loop ends as soon as the last-page
						// condition holds.
						if (Pattern.Setting.ProcesssingAllPages == false)
						{
							if (isLastPageOk == true)
								break;
						}

						// From here on, attribute merging and anchor checks follow the later-page
						// rules.
						IsFirstPage = false;

                        // A single-page source ends after one pass, whatever ProcesssingAllPages
                        // says.
                        if (FileSource.PagesCount <= 1)
                            break;

                    } while (true);

                    // With ProcesssingAllPages off, the loop can reach this point with the flag
                    // false only through the single-page break. A one-page document missing its
                    // LastPage anchor therefore fails here.
                    if (Pattern.Setting.ProcesssingAllPages == false && isLastPageOk == false)
                    {
                        return MainHelpers.PSResult.InternalError("No more pages found in the document for successful recognition");
                    }
                }
                finally
                {


                    // usedPageIndex is the number of pages entered, not the index of the last
                    // page.
                    hashtable["CountPages"] = $"{usedPageIndex}";
                    // The angle written is the last one LoadImage stored, so with several pages it
                    // is the angle of the last loaded page.
                    hashtable["RotatedAngle"] = $"{Pattern.Setting._RotatedAngle}";

                    // CountPages and RotatedAngle are written, and the page index is reset, even
                    // when the loop exits through a return or an exception.
                    FileSource.ResetPageIndex();
                }


                #region проверка

                // проверка атрибутов
                foreach (var attr in Pattern.Attributes)
                {
                    // An attribute marked ErrorIsEmpty fails the whole result when its merged
                    // value is empty or absent.
                    if (attr.ErrorIsEmpty)
                    {
                        bool canReturn = false;
                        if (hashtable.ContainsKey(attr.Name))
                        {
                            string attrvalue = $"{hashtable[attr.Name]}";
                            // IsEmpty decides what counts as empty for the ErrorIsEmpty rule.
                            if (attrvalue.IsEmpty())
                            {
                                canReturn = true;
                            }
                        }
                        else
                        {
                            canReturn = true;
                        }

                        if (canReturn)
                            return MainHelpers.PSResult.InternalError($"Attribute {attr.Name} is empty. The attribute has a property set {nameof(attr.ErrorIsEmpty)}");
                    }
                }


                // проверка таблиц
                foreach (var table in Pattern.Tables)
                {
                    // A table fails only on a null _Value. A grid that kept no rows gives an empty
                    // DataTable, which counts as present.
                    if (table.ErrorIsEmpty)
                    {
                        if (table._Value == null)
                        {
                            // The message uses the table's Ordinal because tables may be unnamed.
                            return MainHelpers.PSResult.InternalError($"Table {table.Ordinal} is empty. The table has a property set {nameof(table.ErrorIsEmpty)}");
                        }
                    }
                }





                // постобработка якорей
                foreach (var anchor in Pattern.Anchors)
                {
                    // Only anchors found at least once are exported.
                    if (anchor._SuccessCount > 0)
                    {
                        // Anchor IDs are the keys, so two anchors with the same ID keep only the
                        // later export.
                        anchors[anchor.ID] = anchor.GetExportHashtable();
                    }
                }

                #endregion


                if (stamps != null)
                {
                    // Stamps are added after the ErrorIsEmpty checks, as an array of StampItem
                    // from every page visited.
                    hashtable["Stamps"] = stamps.ToArray();
                }

                #region компановка всех данных вместе


                // The result becomes Success only here, after every check has passed.
                result = MainHelpers.PSResult.Success();

                // RawResult gets the merged attribute values together with the extra keys added
                // above.
                result.RawResult = hashtable;
                if (Pattern.Setting.ReturnTablesAsDictionary)
                {
                    var dictables = new Dictionary<string, object?>();
                    for (int ti = 0; ti < tables.Count; ti++)
                    {
                        var table = tables[ti];
                        // Unnamed tables get positional keys such as "Table1" and "Table2". A
                        // named table replaces any earlier entry with the same name.
                        string tableName = $"Table{(ti + 1)}";
                        if (table.TableName.IsNotEmpty())
                            tableName = table.TableName;

                        // For example, two unnamed tables and one named "Items" give the keys
                        // "Table1", "Table2" and "Items".
                        dictables[tableName] = table;
                    }
                    result.RawResult2 = dictables;
                }
                else
                {
                    // Without ReturnTablesAsDictionary, RawResult2 is the plain list in the order
                    // the tables were collected, with each glued table appearing once.
                    result.RawResult2 = tables;
                }


                // Only anchors with _SuccessCount above 0 are in this table.
                result.RawResult3 = anchors;
                result.RawResult4 = info;


                #endregion

            }
            catch (Exception e)
            {
                // Any exception during the run, including one from the finally block, becomes an
                // InternalError with its message.
                return MainHelpers.PSResult.InternalError(e.Message);
            }

            return result;
        }


        /// <summary>
        /// Stamp detection errors and exceptions are swallowed, so a page without detectable stamps
        /// just adds nothing.
        /// </summary>
        private void FindStamp(ref List<StampItem> stamps, int pageIndex)
        {
            try
            {
                // Detection runs on the current page's image file, with "Circle", "Auto" and true
                // passed as given.
                var result = ClassStampDetect.Processed($"{ImageSource.Tag}", "Circle", "Auto", true);
                // A detection error leaves the list unchanged.
                if (result.IsError)
                {
                    return;
                }


                // On success, RawResult is expected to be a Rectangle[] of circle stamps in image
                // pixels.
                Rectangle[] rectangles = (Rectangle[])result.RawResult;
                // Each rectangle becomes one StampItem in image pixels, tagged with the page
                // index.
                foreach (var rect in rectangles)
                {
                    stamps.Add(new StampItem
                    {
                        X = rect.X,
                        Y = rect.Y,
                        Width = rect.Width,
                        Height = rect.Height,
                        PageIndex = pageIndex
                    });
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// Распознавание текста документа
        /// </summary>
        /// <returns></returns>
        public Error RecognizeDocument(bool isFullNormalize)
        {
            // LoadPattern and LoadImage must have run first, because both the template and the
            // page image are read below.
            if (ImageSource == null || Pattern == null)
                return new Error("Empty data");
            try
            {
                // The flag is passed to Normalize. Processed always passes false here.
                Pattern.Normalize(isFullNormalize);




                // The previous page's detector is disposed before a new one is built, so
                // ExistsTables and the horizontal lines describe only the current page.
                if (tableOCR != null)
                {
                    tableOCR.Dispose();
                    tableOCR = null;
                }

                tableOCR = new ClassTableDetectOCR();
                // A new detector is initialized for every page.
                tableOCR.Initialize();
                // With auto-alignment the page may still be slightly skewed, so the angle
                // tolerance for line detection is raised to 10.
                if (Pattern.Setting.AutoAlignmentPage)
                    tableOCR.CriterionAngle = 10;


                int scalecells = Pattern.Setting.OCRHorizCellScale;
                // A cell scale below 1 means unset, and 40 is used instead.
                if (scalecells < 1)
                    scalecells = 40;
                // Horizontal lines are detected from the image file at this cell scale and then
                // filtered against the image size. FindLineBoundUp, FindLineBoundDown and
                // CorrectAngle use these lines.
                tableOCR.HorizLinesDetect($"{ImageSource.Tag}", scalecells);
                tableOCR.FilterHorizLines(ImageSource.Size);





                // The old OCR results are disposed before new ones are made, so nothing from the
                // previous page is reused for text or anchors.
                cOCRDoc?.Dispose();
                cOCRDoc = null;
                cOCRAnchors?.Dispose();
                cOCRAnchors = null;


                // "Yes" and "Auto" first try text blocks taken from the file itself through
                // FileSource.GetBlocks, requested for the current image size, instead of running
                // an OCR engine.
                if (Pattern.Setting.OCRGetText == "Yes" || Pattern.Setting.OCRGetText == "Auto")
                {
                    cOCRDoc = new ClassOCRBase();
                    cOCRDoc.Initialize();
                    cOCRDoc.SetLanguages(Pattern.Setting.OCRLanguages);
                    // IgnoreWatermark is passed through so that watermark text can be left out of
                    // the file's text blocks.
                    cOCRDoc.Result = FileSource.GetBlocks((MyShapes.MySize)ImageSource.Size, Pattern.Setting.IgnoreWatermark);

                    if (cOCRDoc.Result != null)
                    {
                        // In Auto mode, fewer than 3 text blocks is taken as no real text layer,
                        // and the engine OCR is used instead.
                        if (Pattern.Setting.OCRGetText == "Auto" && cOCRDoc.Result.Items.Count < 3)
                        {
                            cOCRDoc.Dispose();
                            cOCRDoc = null;
                        }
                    }

                    // Oversized blocks are removed and duplicates dropped. Unlike the engine path
                    // below, these blocks are not sorted or trimmed here.
                    if (cOCRDoc != null && cOCRDoc.Result != null)
                    {
                        cOCRDoc.Result.RemoveItems(Pattern.Setting.RemoveBlockGreaterSize);

                        cOCRDoc.Result.RemoveDoubleItems();
                    }
                }

                // The engine path runs when the file's text was not requested, when it gave no
                // result, or when Auto found too few blocks.
                if (cOCRDoc == null || cOCRDoc.Result == null)
                {
                    // GetOCR picks the engine by module name and passes the template's scale and
                    // crop percent. The three null arguments are passed as given.
                    cOCRDoc = ClassOCRBase.GetOCR(Pattern.Setting.OCRModule, null, null, null, Pattern.Setting.OCRScale, Pattern.Setting.OCRImageCropPercent);

                    // The timeout is set on the engine before it is initialized and used.
                    cOCRDoc.Timeout = this.Timeout;

                    cOCRDoc.Initialize();
                    cOCRDoc.SetLanguages(Pattern.Setting.OCRLanguages);

                    // ParseTsv is tried up to 3 times. After the third failure the engine's error
                    // text is returned.
                    int tryCount = 3;
                    while (cOCRDoc.ParseTsv($"{ImageSource.Tag}") == false)
                    {
                        // Each failed parse uses up one try, so with 3 tries ParseTsv runs at most
                        // three times before the error is returned.
                        tryCount--;
                        if (tryCount <= 0)
                        {
                            return new Error(cOCRDoc.Result.ErrorValue);
                        }
                    }

                    // Oversized blocks are removed and text is trimmed before sorting, so the sort
                    // sees only blocks that remain.
                    cOCRDoc.Result.RemoveItems(Pattern.Setting.RemoveBlockGreaterSize);
                    cOCRDoc.Result.TrimItems();

                    // The blocks are sorted into reading order, with optional gluing and
                    // splitting, so that index-based neighbour lookups such as CaptureNearbyBlocks
                    // work.
                    cOCRDoc.Result.SortItems(ImageSource.Size, Pattern.Setting.GluingBlocks, Pattern.Setting.SplitBlocks, 1);
                }


                // A second OCR pass is made only when anchors need a different language set than
                // the document text.
                if (Pattern.Setting.OCRLanguagesForAnchors.IsNotEmpty() && Pattern.Setting.OCRLanguagesForAnchors != Pattern.Setting.OCRLanguages)
                {
                    // The anchor engine is built the same way as the document engine, but it gets
                    // the anchor language set.
                    cOCRAnchors = ClassOCRBase.GetOCR(Pattern.Setting.OCRModule, null, null, null, Pattern.Setting.OCRScale, Pattern.Setting.OCRImageCropPercent);
                    

                    cOCRAnchors.Timeout = this.Timeout;

                    cOCRAnchors.Initialize();
                    cOCRAnchors.SetLanguages(Pattern.Setting.OCRLanguagesForAnchors);

                    int tryCount = 3;
                    while (cOCRAnchors.ParseTsv($"{ImageSource.Tag}") == false)
                    {
                        tryCount--;
                        if (tryCount <= 0)
                        {
                            return new Error(cOCRAnchors.Result.ErrorValue);
                        }
                    }


                    // The anchor blocks get the same cleanup and sort as the document blocks, so
                    // both lists follow the same ordering rules.
                    cOCRAnchors.Result.RemoveItems(Pattern.Setting.RemoveBlockGreaterSize);
                    cOCRAnchors.Result.TrimItems();
                    cOCRAnchors.Result.SortItems(ImageSource.Size, Pattern.Setting.GluingBlocks, Pattern.Setting.SplitBlocks, 1);
                }

                // Without a separate anchor pass, both fields point to the same engine object.
                if (cOCRAnchors == null)
                    cOCRAnchors = cOCRDoc;

                // On success both cOCRDoc and cOCRAnchors are set, and they may be the same
                // object.
                return new Error("");
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }



        /// <summary>
        /// Обработка якорей, таблиц и атрибутов текущей страницы
        /// </summary>
        /// <returns></returns>
        public Error ProcessingElements(bool enableOcrTables)
        {
            // This needs a loaded page and template. Direct callers such as GenerateDrawingTable
            // get the same check.
            if (ImageSource == null || Pattern == null)
                return new Error("Empty data");

            try
            {
                // Normalize(false) runs here too, so direct callers get the same preparation that
                // Processed gives.
                Pattern.Normalize(false);




                // Anchors come first because drawing tables, table bounds and attribute regions
                // are all built from anchor polygons.
                ProcessedAnchors();



                // Drawing tables are placed before grid detection so that their drawn lines and
                // frames can guide it.
                var errError = ProcessedDrawingTables();
                if (errError.YesError)
                {
                    return new Error("Error processing drawing table: " + errError.Value);
                }

                // By default, grid detection works on the page image itself.
                string pathPattern = $"{ImageSource.Tag}";
                // When drawing tables were rendered, grid detection runs on the temp image with
                // the drawn lines instead of the page image.
                if (errError.Value.IsNotEmpty())
                {
                    pathPattern = errError.Value ?? "";
                }

                // This becomes true only when a TableDetect call succeeds.
                bool tableResult = false;


                // Grid detection runs only when tables are requested and RecognizeDocument has
                // built a detector.
                if (enableOcrTables && tableOCR != null)
                {
                    int horizcellscale, vertcellscale;
                    horizcellscale = Pattern.Setting.OCRHorizCellScale;
                    // A horizontal cell scale below 2 means unset and falls back to 10. A vertical
                    // scale below 2 falls back to half the horizontal one.
                    if (horizcellscale < 2)
                        horizcellscale = 10;


                    // The vertical scale is read after the horizontal fallback, so its own
                    // fallback is half of the horizontal scale after that fallback.
                    vertcellscale = Pattern.Setting.OCRVertCellScale;
                    if (vertcellscale < 2)
                        vertcellscale = horizcellscale / 2;


                    // Detection is retried with coarser cells, raising the scale by 10 each time
                    // and keeping vertical at half of horizontal. For example, 10/5, then 20/10,
                    // and so on up to 90/45, before giving up.
                    while (horizcellscale < 100)
                    {
                        // The detection areas are rebuilt on each try. They do not depend on the
                        // cell scale, so each try sees the same areas.
                        List<TableDetectAreaItem>? tableDrawAreas = GetTableDetectAreas();

                        // A true result means at least one grid was found and stored in
                        // tableOCR.Tables.
                        if (tableOCR.TableDetect(pathPattern, horizcellscale, vertcellscale, tableDrawAreas))
                        {
                            tableResult = true;
                            break;
                        }


                        horizcellscale += 10;
                        vertcellscale = horizcellscale / 2;
                    }
                }



                if (tableResult)
                {


                    // Each detected grid is offered to the template tables in turn. ProcessedTable
                    // marks a grid as used once it is assigned.
                    if (Pattern.Tables != null && Pattern.Tables.Count > 0)
                    {
                        if (tableOCR != null && tableOCR.Tables.Count > 0)
                        {
                            foreach (var t in tableOCR.Tables)
                            {
                                ProcessedTable(t);
                            }
                        }
                    }
                }

                // атрибуты НЕПОСРЕДСТВЕННО В ТАБЛИЦАХ НЕ ОБРАБАТЫВАЕМ
                ProcessedAttributes();



                // This runs after ProcessedAttributes, so attribute values are filled even when
                // the table error is returned.
                if (!tableResult && Pattern.Tables.Count > 0)
                {
                    return new Error("tableOCR error");
                }

                // An Error with no value is the success result here.
                return new Error();
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }

        /// <summary>
        /// Builds the regions where grid detection should look: anchor-bounded areas of template
        /// tables, plus drawing-table frames inflated by their frame thickness with known column
        /// and row positions. Errors return whatever was collected so far.
        /// </summary>
        private List<TableDetectAreaItem> GetTableDetectAreas()
        {
            // The list is created up front so that an exception part-way still returns the areas
            // collected so far.
            List<TableDetectAreaItem>? result = new List<TableDetectAreaItem>();
            try
            {
                // A template table with neither bounding anchor gives an empty polygon and adds no
                // area.
                foreach (Table t in Pattern.Tables)
                {
                    // CalculateBounding averages each bounding anchor's corners into one top Y and
                    // one bottom Y.
                    var p = CalculateBounding(t.UpperBoundingAnchor, t.LowerBoundingAnchor);
                    if (p.IsEmpty == false)
                    {
                        var ct = new TableDetectAreaItem
                        {
                            Rect = p.ToRectangle(),
                        };

                        result.Add(ct);
                    }
                }

                foreach (var dt in Pattern.DrawingTables)
                {
                    // A drawing table is added only when ProcessedDrawingTables has already given
                    // it a polygon on this page.
                    var r = dt._CurrentPolygon.ToRectangle();
                    if (r.IsEmpty == false)
                    {
                        // Inflate grows the rectangle by FrameThickness on every side. For
                        // example, a 100x50 frame with thickness 3 becomes 106x56 and starts 3 px
                        // further up and left.
                        r.Inflate(dt.FrameThickness, dt.FrameThickness);
                        var ct = new TableDetectAreaItem
                        {
                            Rect = r,

                            ColumnsX = dt.GetColumnsX(true),
                            RowsY = dt.GetRowsY(true),
                        };

                        result.Add(ct);
                    }
                }

            }
            catch
            {
            }

            // An empty list means grid detection searches without area hints.
            return result;
        }


        /// <summary>
        /// Computes every drawing table and draws its frame, columns and rows onto a copy of the
        /// page. On success Value holds the temp image path, and it stays empty when there are no
        /// drawing tables.
        /// </summary>
        private Error ProcessedDrawingTables()
        {
            // With no drawing tables, the result has no Value, and ProcessingElements keeps the
            // page image path.
            if (Pattern.DrawingTables == null || Pattern.DrawingTables.Count == 0)
                return new Error(false);

            try
            {
                var res = new Error(false);
                bool result = false;
                foreach (var table in Pattern.DrawingTables)
                {
                    // The first table that returns an error stops them all. Tables placed before
                    // it keep their computed lines, but nothing is drawn.
                    res = ProcessedDrawingTable(table);
                    if (res.YesError)
                        return res;

                    result = true;
                }

                if (result == false)
                    return new Error(false);

                string pathImage = $"{ImageSource.Tag}";
                // Every call gets a new temp file, so images from earlier pages are not
                // overwritten.
                string pathTemp = ClassPath.GetTempFile();

                // The page is loaded again from its path, so drawing never changes ImageSource
                // itself.
                using (var skbitmap = MainHelpers.ImageExtensions.Load(pathImage))
                {
                    using (var skcanvas = new SKCanvas(skbitmap))
                    {
                        foreach (var dtw in Pattern.DrawingTables)
                        {
                            // A table whose frame could not be placed is left out of the drawing,
                            // but the temp image is still written.
                            if (dtw._CurrentPolygon.IsEmpty == false)
                            {
                                // The pen colour comes from FrameColor and falls back to black
                                // when it cannot be converted.
                                SKPaint skpaint = new SKPaint
                                {
                                    Color = ClassSystem.ToColor(dtw.FrameColor, SKColors.Black),
                                };
                                // Frames is passed to Draw together with the canvas and paint.
                                dtw._CurrentPolygon.Draw(skcanvas, skpaint, dtw.Frames);
                                if (dtw._Columns != null && dtw.DrawColumns == true)
                                {
                                    foreach (var v in dtw._Columns)
                                    {
                                        // Column lines were built in ProcessedDrawingTable to run
                                        // from the frame's highest top to its lowest bottom.
                                        skcanvas.DrawLine(v.P1.ToSK(), v.P2.ToSK(), skpaint);
                                    }
                                }
                                if (dtw._Rows != null && dtw.DrawRows == true)
                                {
                                    // When DrawCaption is false, the first row line is skipped, so
                                    // the caption and the first data row merge into one cell.
                                    bool hascaps = dtw.DrawCaption;
                                    foreach (var v in dtw._Rows)
                                    {
                                        if (hascaps == false)
                                        {
                                            hascaps = true;
                                            continue;
                                        }

                                        skcanvas.DrawLine(v.P1.ToSK(), v.P2.ToSK(), skpaint);
                                    }
                                }
                            }
                        }

                        // The rendered image is written to a new temp file and the source image is
                        // left untouched.
                        skbitmap.Save(pathTemp, 100);
                        return new Error(false)
                        {
                            Value = pathTemp,
                        };
                    }
                }
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }


        /// <summary>
        /// Places one drawing table's frame from the constraints and corner anchors, then builds
        /// column lines from anchors, column widths or the cached columns, and row lines from the
        /// vertical gaps between OCR blocks. A missing Optional column anchor ends it without error
        /// and with no columns.
        /// </summary>
        private Error ProcessedDrawingTable(JsonPattern.DrawingTable drawtab)
        {
            try
            {
                drawtab._CurrentPolygon = Polygon.Empty;

                #region учет верхней и нижней границ

                if (drawtab.UpperTableConstraint.IsNotEmpty())
                {
                    double iu = 0;
                    // A value ending in "*" is a percent of page height, and a plain value is
                    // pixels. For example, "10*" on a 2000 px page gives a top at y=200.
                    if (drawtab.UpperTableConstraint.Contains("*"))
                    {
                        double v1 = ClassSystem.ToDouble(drawtab.UpperTableConstraint.Trim('*')) / 100;
                        iu = v1 * ImageSource.Size.Height;
                    }
                    else
                    {
                        iu = ClassSystem.ToDouble(drawtab.UpperTableConstraint);
                    }


                    // The top edge spans the page with a 10 px margin on each side, at the
                    // constraint height.
                    drawtab._CurrentPolygon.TopLeft = new Point(10, (int)iu);
                    drawtab._CurrentPolygon.TopRight = new Point(ImageSource.Size.Width - 10, (int)iu);
                }

                if (drawtab.LowerTableConstraint.IsNotEmpty())
                {
                    double id = 0;
                    if (drawtab.LowerTableConstraint.Contains("*"))
                    {
                        double v1 = ClassSystem.ToDouble(drawtab.LowerTableConstraint.Trim('*')) / 100;
                        id = v1 * ImageSource.Size.Height;
                        // The lower constraint is measured up from the page bottom. For example,
                        // "5*" on a 2000 px page gives y = 2000 - 100 = 1900.
                        id = ImageSource.Size.Height - id;
                    }
                    else
                    {
                        // A plain lower value is also measured from the bottom. For example, "150"
                        // on a 2000 px page gives y = 1850.
                        id = ClassSystem.ToDouble(drawtab.LowerTableConstraint);
                        id = ImageSource.Size.Height - id;
                    }

                    // The bottom edge uses the same 10 px side margins as the top edge.
                    drawtab._CurrentPolygon.BottomLeft = new Point(10, (int)id);
                    drawtab._CurrentPolygon.BottomRight = new Point(ImageSource.Size.Width - 10, (int)id);
                }

                #endregion


                #region расчет координат
                // расчет координат
                var p1 = Polygon.Empty;
                // A found corner anchor replaces the constraint corner with GetAveragePoint of the
                // polygon built from its place.
                CalculatePlace(drawtab.TopLeft, ref p1);
                if (p1.IsEmpty == false)
                {
                    drawtab._CurrentPolygon.TopLeft = p1.GetAveragePoint();
                }

                var p2 = Polygon.Empty;
                CalculatePlace(drawtab.TopRight, ref p2);
                if (p2.IsEmpty == false)
                {
                    drawtab._CurrentPolygon.TopRight = p2.GetAveragePoint();
                    // Every corner check uses BottomRight.IsBindingCorner. When it is false, the
                    // frame is squared: the top edge is made level and the bottom corners are
                    // placed under the top corners.
                    if (drawtab.BottomRight.IsBindingCorner == false)
                        drawtab._CurrentPolygon.TopRight.Y = drawtab._CurrentPolygon.TopLeft.Y;
                }

                var p3 = Polygon.Empty;
                CalculatePlace(drawtab.BottomRight, ref p3);
                if (p3.IsEmpty == false)
                {
                    drawtab._CurrentPolygon.BottomRight = p3.GetAveragePoint();
                    if (drawtab.BottomRight.IsBindingCorner == false)
                        drawtab._CurrentPolygon.BottomRight.X = drawtab._CurrentPolygon.TopRight.X;
                }

                var p4 = Polygon.Empty;
                CalculatePlace(drawtab.BottomLeft, ref p4);
                if (p4.IsEmpty == false)
                {
                    drawtab._CurrentPolygon.BottomLeft = p4.GetAveragePoint();
                    if (drawtab.BottomRight.IsBindingCorner == false)
                        drawtab._CurrentPolygon.BottomLeft.X = drawtab._CurrentPolygon.TopLeft.X;
                }
                #endregion

                // When a frame is placed on this page, the cached column positions are cleared, so
                // the auto-columns branch below cannot use them on this page.
                if (drawtab._CurrentPolygon.IsEmpty == false)
                {
                    drawtab._ColumnsCache?.Clear();
                }

                bool isdrawAutoColumns = false;
                // With no anchor-based frame and StretchTable set, the table spans the full page
                // height between the cached column extents. Columns cached on an earlier page take
                // priority over the cached polygon.
                if (drawtab._CurrentPolygon.IsEmpty && drawtab.StretchTable)
                {
                    if (drawtab._ColumnsCache.Count > 0)
                    {
                        isdrawAutoColumns = true;
                        if (drawtab._CurrentPolygon.TopLeft.IsEmpty)
                            drawtab._CurrentPolygon.TopLeft = new Point(drawtab._ColumnsCache.First(), 10);
                        if (drawtab._CurrentPolygon.TopRight.IsEmpty)
                            drawtab._CurrentPolygon.TopRight = new Point(drawtab._ColumnsCache.Last(), 10);
                        if (drawtab._CurrentPolygon.BottomLeft.IsEmpty)
                            drawtab._CurrentPolygon.BottomLeft = new Point(drawtab._ColumnsCache.First(), ImageSource.Height - 10);
                        if (drawtab._CurrentPolygon.BottomRight.IsEmpty)
                            drawtab._CurrentPolygon.BottomRight = new Point(drawtab._ColumnsCache.Last(), ImageSource.Height - 10);
                    }
                    else
                    if (drawtab._PolygonCache.IsEmpty == false)
                    {
                        // The cached polygon supplies only the left and right X. Top and bottom
                        // are set 10 px inside the page.
                        drawtab._CurrentPolygon.TopLeft = new Point(drawtab._PolygonCache.TopLeft.X, 10);
                        drawtab._CurrentPolygon.TopRight = new Point(drawtab._PolygonCache.TopRight.X, 10);
                        drawtab._CurrentPolygon.BottomLeft = new Point(drawtab._PolygonCache.TopLeft.X, ImageSource.Height - 10);
                        drawtab._CurrentPolygon.BottomRight = new Point(drawtab._PolygonCache.TopRight.X, ImageSource.Height - 10);
                    }

                }





                // A table without a frame gets no lines, and this is not an error.
                if (drawtab._CurrentPolygon.IsEmpty)
                    return new Error(false);


                // The frame is adjusted against the page size before any columns or rows are built
                // from it.
                drawtab._CurrentPolygon.CorrectionAreas(ImageSource.Size);
                drawtab._CurrentPolygon.Correction(ImageSource.Size);


                #region расчет столбцов

                // расчет столбцов
                drawtab._Columns = new List<Line>();

                // Auto-columns are used only when the frame came from the cached column positions
                // above.
                if (isdrawAutoColumns)
                {
                    // The first and last cached columns are the frame edges, so only the inner
                    // ones become column lines.
                    for (int i = 1; i < drawtab._ColumnsCache.Count - 1; i++)
                    {
                        // Each inner cached X gives a vertical line that spans the frame's highest
                        // top to its lowest bottom.
                        var newcolumn = new Line
                        {
                            P1 = new Point(drawtab._ColumnsCache[i], Math.Min(drawtab._CurrentPolygon.TopLeft.Y, drawtab._CurrentPolygon.TopRight.Y)),
                            P2 = new Point(drawtab._ColumnsCache[i], Math.Max(drawtab._CurrentPolygon.BottomLeft.Y, drawtab._CurrentPolygon.BottomRight.Y))
                        };
                        drawtab._Columns.Add(newcolumn);
                    }
                }
                else
                {
                    // Column anchors take priority over ColumnWidths, and the widths are used only
                    // when no column anchors are defined.
                    if (drawtab.Columns.Count > 0)
                    {
                        drawtab._Columns.Clear();
                        foreach (var column in drawtab.Columns)
                        {
                            var pl = Polygon.Empty;
                            CalculatePlace(column, ref pl);
                            if (pl.IsEmpty)
                            {
                                // For an Optional column anchor the method ends quietly. Columns
                                // added before the miss stay, and rows are not recalculated.
                                var anchor = Pattern.GetAnchor(column.ID);
                                if (anchor != null && anchor._Mode == AnchorModeEnum.Optional)
                                    return new Error(false);

                                return new Error("Error column anchor place: " + column.ID);
                            }

                            // The column line's X is the average point of the column anchor's
                            // placed polygon.
                            var po = pl.GetAveragePoint();

                            var newcolumn = new Line
                            {
                                P1 = new Point(po.X, Math.Min(drawtab._CurrentPolygon.TopLeft.Y, drawtab._CurrentPolygon.TopRight.Y)),
                                P2 = new Point(po.X, Math.Max(drawtab._CurrentPolygon.BottomLeft.Y, drawtab._CurrentPolygon.BottomRight.Y))
                            };
                            drawtab._Columns.Add(newcolumn);
                        }
                    }
                    else if (drawtab.ColumnWidths.Count > 0)
                    {
                        drawtab._Columns.Clear();

                        // Fixed pixel widths are subtracted first, and "*" widths share what
                        // remains as percentages. For example, a width of 1000 with "200" and
                        // "50*" gives 200 px and 400 px. Each line is drawn at the running right
                        // edge, which starts at the frame's left X.
                        int totalWidth = drawtab._CurrentPolygon.Width;
                        int totalWidthPx = 0;
                        foreach (var widthv in drawtab.ColumnWidths)
                        {
                            string width = widthv.Trim();
                            if (width.Contains("*")) { }
                            else
                            {
                                totalWidthPx += ClassSystem.ToInt32(width);
                            }
                        }

                        totalWidth -= totalWidthPx;

                        // The running edge starts at the leftmost of the two left corners.
                        int currentWidth = Math.Min(drawtab._CurrentPolygon.TopLeft.X, drawtab._CurrentPolygon.BottomLeft.X);
                        foreach (var widthv in drawtab.ColumnWidths)
                        {
                            string width = widthv.Trim();
                            int countPx = 0;
                            if (width.Contains("*"))
                            {
                                // A "*" width is a percentage of the width left over after fixed
                                // pixel widths are subtracted.
                                double d = ClassSystem.ToDouble(width.TrimEnd('*'));
                                countPx = (int)((totalWidth * d) / 100);
                            }
                            else
                            {
                                countPx = ClassSystem.ToInt32(width);
                            }


                            // The edge moves right by this column's width, and the line is drawn
                            // at the new position, so N widths give N lines.
                            currentWidth += countPx;

                            var newcolumn = new Line
                            {
                                P1 = new Point(currentWidth, Math.Min(drawtab._CurrentPolygon.TopLeft.Y, drawtab._CurrentPolygon.TopRight.Y)),
                                P2 = new Point(currentWidth, Math.Max(drawtab._CurrentPolygon.BottomLeft.Y, drawtab._CurrentPolygon.BottomRight.Y))
                            };
                            drawtab._Columns.Add(newcolumn);

                        }
                    }
                }
                #endregion

                #region расчет строк
                // Rows are always rebuilt from scratch for each placement.
                drawtab._Rows = new List<Line>();

                // These are the frame's side edges. Each row line runs from the smaller X of the
                // left edge to the smaller X of the right edge.
                var leftLine = new Line(drawtab._CurrentPolygon.TopLeft, drawtab._CurrentPolygon.BottomLeft);
                var rightLine = new Line(drawtab._CurrentPolygon.TopRight, drawtab._CurrentPolygon.BottomRight);



                Line? caplefLine = null;
                Line? caprightLine = null;

                var heightItems = new List<Rectangle>();


                // ColumnForRows lists column indexes whose text alone sets row heights. Column n
                // is the span between column lines n and n+1.
                if (drawtab.ColumnForRows.IsNotEmpty())
                {
                    foreach (string columnstr in drawtab.ColumnForRows.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        caplefLine = null;
                        caprightLine = null;
                        // Negative numbers are skipped.
                        int col = ClassSystem.ToInt32(columnstr);
                        if (col >= 0)
                        {
                            int colnext = col + 1;
                            if (col >= 0 && col < drawtab._Columns.Count)
                                caplefLine = drawtab._Columns[col];
                            // The last column line has no right neighbour, so a span that starts
                            // there is skipped.
                            if (colnext >= 0 && colnext < drawtab._Columns.Count)
                                caprightLine = drawtab._Columns[colnext];


                            if (caplefLine != null && caprightLine != null)
                            {
                                var quadr = new Polygon(caplefLine, caprightLine);
                                // Row blocks come from the anchor OCR result, which may be a
                                // separate pass with other languages than the document text.
                                foreach (var v in cOCRAnchors.Result.GetItemsInPolygon(quadr))
                                {
                                    heightItems.Add(v.Rect);
                                }
                            }
                        }
                    }
                }

                // When the chosen columns yield no blocks, every block inside the frame is used.
                if (heightItems.Count == 0)
                {
                    // The fallback region is the whole frame, bounded by its left and right edges.
                    caplefLine = new Line(drawtab._CurrentPolygon.TopLeft, drawtab._CurrentPolygon.BottomLeft);
                    caprightLine = new Line(drawtab._CurrentPolygon.TopRight, drawtab._CurrentPolygon.BottomRight);

                    var quadr = new Polygon(caplefLine, caprightLine);
                    foreach (var v in cOCRAnchors.Result.GetItemsInPolygon(quadr))
                    {
                        heightItems.Add(v.Rect);
                    }
                }



                // CriterionForRows is a text setting and is converted to an integer tolerance
                // here.
                int criterion = ClassSystem.ToInt32(drawtab.CriterionForRows);

                // Text boxes on the same visual line are merged so that each entry is one row
                // band. CriterionForRows is the tolerance.
                heightItems.CorrectListRectY(criterion);

                // OffsetForRows can move every row line by the same Value.
                var offsetdata = OffsetData.Create(drawtab.OffsetForRows);

                // разметка по плотным строкам
                for (int rowy = 0; rowy < heightItems.Count; rowy++)
                {
                    // n bands give n-1 lines, one between each pair of neighbours, and a single
                    // band gives no rows.
                    if (rowy + 1 >= heightItems.Count)
                        break;

                    int thisy2 = 0;
                    // A row line is placed 3 px above the next band (Top), 3 px below this band
                    // (Bottom), or midway between them. For example, bands ending at 100 and
                    // starting at 120 give 117, 103 or 110.
                    if (drawtab._BindingForRows == BindingForRowsEnum.Top)
                    {
                        thisy2 = heightItems[rowy + 1].Top - 3;
                    }
                    else
                    if (drawtab._BindingForRows == BindingForRowsEnum.Bottom)
                    {
                        thisy2 = heightItems[rowy].Bottom + 3;
                    }
                    else
                    {
                        thisy2 = (heightItems[rowy + 1].Top + heightItems[rowy].Bottom) / 2;
                    }

                    if (!offsetdata.IsEmpty)
                        thisy2 += offsetdata.Value;

                    // Every row is horizontal at thisy2 and spans the frame width.
                    var thisRow = new Line
                    {
                        P1 = new Point(Math.Min(leftLine.P1.X, leftLine.P2.X), thisy2),
                        P2 = new Point(Math.Min(rightLine.P1.X, rightLine.P2.X), thisy2)
                    };

                    drawtab._Rows.Add(thisRow);
                }

                // SortRowsY puts the row lines in Y order after they are built.
                drawtab.SortRowsY();
                #endregion

                // Success means the frame was placed, whatever number of columns and rows were
                // produced.
                return new Error(false);
            }
            catch (Exception e)
            {
                return new Error(e.Message);
            }
        }


        /// <summary>
        /// Assigns one detected grid to the first template table that is not yet filled, whose
        /// parent anchor fits and whose column count passes the rules. A detected grid is used at
        /// most once.
        /// </summary>
        private void ProcessedTable(TableDetectItem t)
        {
            try
            {
                // A grid already given to a template table is not offered again.
                if (t.IsUsed)
                    return;

                // A grid without rows is skipped because the column checks below read its first
                // row.
                if (t.Rows.Count == 0)
                    return;

                // Template tables are tried in order, and the first one that passes every check
                // takes the grid.
                for (int ti = 0; ti < Pattern.Tables.Count; ti++)
                {
                    var table = Pattern.Tables[ti];

                    // A table already filled on this page does not take a second grid.
                    if (table._Success)
                        continue;

                    if (table.ParentAnchor != null)
                    {
                        // The parent anchor must have been found at least once, on this page or an
                        // earlier one.
                        var panchor = Pattern.GetAnchor(table.ParentAnchor.ID);
                        if (panchor == null || panchor._SuccessCount == 0)
                            continue;


                        // When the parent anchor was found on an earlier page, the grid is only
                        // accepted if that anchor is the last parent found by the end of the
                        // previous page and no later table's anchor on this page sits above the
                        // grid.
                        if (panchor._NumberPage < FileSource.CurrentPageIndex)
                        {
                            // The table whose parent anchor was found most recently, up to the end
                            // of the previous page, is the one allowed to continue across pages.
                            var anchorM = GetLastParentAnchor(FileSource.CurrentPageIndex - 1);
                            if (anchorM.ID != panchor.ID)
                            {
                                continue;
                            }

                            // A later table's anchor that is missing from this page, or that lies
                            // level with or above the grid, means this grid belongs to that later
                            // table.
                            if (CheckParentAnchorBottomTables(ti, t.Polygon))
                                continue;
                        }
                    }


                    try
                    {
                        // This logs the page and the two column counts compared below. A failed
                        // log call is only logged as an error.
                        Logger.Log($"Page: {this.FileSource.CurrentPageIndex}, table.Columns.Count: {table.Columns.Count}, t.Rows[0].Cells.Count: {t.Rows[0].Cells.Count}");
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }

                    bool yescol = true;
                    // With no min or max set, the first row's cell count must equal the template's
                    // column count when ExactEqualityColumns is set, and otherwise must not exceed
                    // it.
                    if (table.MinColumnCount == 0 && table.MaxColumnCount == 0)
                    {
                        if (table.ExactEqualityColumns)
                        {
                            if (t.Rows[0].Cells.Count != table.Columns.Count)
                            {
                                yescol = false;
                            }
                        }
                        else
                        {
                            if (t.Rows[0].Cells.Count > table.Columns.Count)
                            {
                                yescol = false;
                            }
                        }
                    }


                    // Min and max are checked separately when set, and either one can reject the
                    // grid.
                    if (table.MinColumnCount > 0)
                    {
                        if (t.Rows[0].Cells.Count < table.MinColumnCount)
                        {
                            yescol = false;
                        }
                    }

                    if (table.MaxColumnCount > 0)
                    {
                        if (t.Rows[0].Cells.Count > table.MaxColumnCount)
                        {
                            yescol = false;
                        }
                    }


                    if (yescol)
                    {
                        // The grid fills this table and the search ends. If no table passes, the
                        // grid stays unused.
                        ProcessedTable(table, t);
                        return;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the parent anchor of the last table, in template order, that was found on or
        /// before numPage. The scan stops at the first anchor found on a later page, so tables are
        /// expected in page order.
        /// </summary>
        private JsonPattern.Anchor GetLastParentAnchor(int numPage)
        {
            // result stays null when no table's parent anchor was found on or before numPage.
            JsonPattern.Anchor result = null;
            for (int ti = 0; ti < Pattern.Tables.Count; ti++)
            {
                var table = Pattern.Tables[ti];
                if (table.ParentAnchor != null)
                {
                    var panchor = Pattern.GetAnchor(table.ParentAnchor.ID);
                    if (panchor == null || panchor._SuccessCount == 0)
                        continue;

                    // For example, parent anchors found on pages 0, 0 and 2 with numPage 1 give
                    // the second one.
                    if (panchor._NumberPage > numPage)
                        break;

                    if (panchor._NumberPage <= numPage)
                    {
                        result = panchor;
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Returns true when a later table's anchor is found but is not below the grid's centre,
        /// meaning the grid belongs to a later table. Only the first later table that has a parent
        /// anchor is checked.
        /// </summary>
        private bool CheckParentAnchorBottomTables(int index, Polygon polyTable)
        {
            for (int i = index + 1; i < Pattern.Tables.Count; i++)
            {
                var table = Pattern.Tables[i];
                if (table.ParentAnchor != null)
                {
                    var panchor = Pattern.GetAnchor(table.ParentAnchor.ID);
                    // Later tables whose parent anchor is unknown or was never found are passed
                    // over.
                    if (panchor == null || panchor._SuccessCount == 0)
                        continue;

                    if (panchor._CurrentPolygon.IsEmpty == false)
                    {
                        // Image Y grows downward. A grid centre above the anchor centre means the
                        // grid comes before that later table's anchor, so it is accepted.
                        if (polyTable.Center.Y < panchor._CurrentPolygon.Center.Y)
                        {
                            return false;
                        }
                    }
                    // A found anchor with no polygon on this page also ends here with true.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills a template table from one detected grid. Rows outside the anchor bounds are
        /// dropped, and each cell is converted by its column data type. The DataTable is then built
        /// with header rows skipped and rows below the limiting anchor left out.
        /// </summary>
        private Error ProcessedTable(JsonPattern.Table table, TableDetectItem t)
        {


            try
            {
                var thisTable = t;

                // The grid is marked as used before it is filled, so even a failure below keeps it
                // from being offered again.
                thisTable.IsUsed = true;

                // The table keeps the grid and its polygon, so later steps can find where it was
                // read.
                table._CurrentPolygon = thisTable.Polygon;
                table._TableItem = thisTable;


                // The bounds come from the upper and lower bounding anchors. An empty result means
                // rows are not filtered.
                var tableBounding = CalculateBounding(table.UpperBoundingAnchor, table.LowerBoundingAnchor);


                for (int ri = 0; ri < thisTable.Rows.Count; ri++)
                {
                    var row = thisTable.Rows[ri];

                    // Rows are removed in place and the index is stepped back, so the next row is
                    // not skipped.
                    if (tableBounding.IsEmpty == false)
                    {
                        // A row is kept only when its centre lies inside the bounds.
                        if (tableBounding.Contains((Point)row.Polygon.Center) == false)
                        {
                            thisTable.Rows.RemoveAt(ri);
                            ri--;
                            continue;
                        }
                    }



                    for (int ci = 0; ci < row.Cells.Count; ci++)
                    {
                        Column? column = null;
                        // When explicit columns are defined, grid cells beyond them are ignored.
                        if (table._HasColumns)
                        {
                            // GetColumn returns null for grid cells with no matching template
                            // column, and those cells are skipped.
                            column = table.GetColumn(ci);
                            if (column == null)
                                continue;
                        }


                        var cell = row.Cells[ci];

                        // Without explicit columns, dataType keeps its default and the cell gets
                        // the plain text at the end.
                        DataTypeEnum dataType = column != null ? ClassSystem.Parse<DataTypeEnum>(column.DataType) : default;

                        // Cell text comes from the document OCR, not from the anchor OCR.
                        var cellItems = cOCRDoc.Result.GetItemsInPolygon(cell.Polygon);
                        // Confidence is computed once and attached to whichever value the type
                        // produces.
                        double conf = cellItems.GetConfidence();
                        string cellText = cellItems.GetString(false);


                        if (column != null)
                        {
                            if (dataType == DataTypeEnum.Int)
                            {

                                var ri2 = cellText.Trim();
                                // Only digits and '-' are kept, and reading stops at the first
                                // newline.
                                ri2 = OnlyIntChars(ri2);
                                cell.Value = AddTableConfidence ? new CellData(ri2, conf) : ri2;
                                continue;
                            }

                            if (dataType == DataTypeEnum.Float)
                            {
                                var ri2 = cellText.Trim();
                                ri2 = OnlyFloatChars(ri2);
                                // Digits, '.', '-' and commas turned into dots are kept, and
                                // ToStringFloat(true) is then applied.
                                ri2 = ri2.ToStringFloat(true);
                                cell.Value = AddTableConfidence ? new CellData(ri2, conf) : ri2;
                                continue;
                            }
                            if (dataType == DataTypeEnum.DateTime)
                            {
                                bool next = false;
                                // A date is looked for first in the longest leading run of words,
                                // then in ever shorter ones. After that the leading words are
                                // dropped one by one. For example, "till 12.03.2024 incl" tries
                                // "till 12.03.2024 incl", "till 12.03.2024", "till", and then
                                // "12.03.2024 incl".
                                int index = cellItems.Length - 1;
                                // The first pass tries ever shorter runs that start with the first
                                // word.
                                while (index >= 0)
                                {
                                    string cv = "";
                                    for (int i = 0; i <= index; i++)
                                    {
                                        cv += " " + cellItems[i].Text;
                                    }
                                    index--;


                                    // The culture is chosen from the candidate text itself, so
                                    // dotted dates parse day-first.
                                    if (DateTime.TryParse(cv.Trim(), GetCulture(cv.Trim()), System.Globalization.DateTimeStyles.None, out DateTime ii))
                                    {
                                        string ri2 = "";
                                        try
                                        {
                                            // A bad ValueFormat throws in ToString and falls back
                                            // to the default date text.
                                            ri2 = ii.ToString(column.ValueFormat ?? "");
                                        }
                                        catch
                                        {
                                            ri2 = ii.ToString();
                                        }

                                        cell.Value = AddTableConfidence ? new CellData(ri2, conf) : ri2;
                                        next = true;
                                        break;
                                    }
                                }

                                // The second pass drops leading words one at a time and keeps the
                                // rest of the run.
                                if (next == false)
                                {
                                    index = 0;
                                    while (index < cellItems.Length)
                                    {
                                        string cv = "";
                                        for (int i = index; i < cellItems.Length; i++)
                                        {
                                            cv += " " + cellItems[i].Text;
                                        }
                                        index++;

                                        if (DateTime.TryParse(cv.Trim(), GetCulture(cv.Trim()), System.Globalization.DateTimeStyles.None, out DateTime ii))
                                        {
                                            string ri2 = "";
                                            try
                                            {
                                                ri2 = ii.ToString(column.ValueFormat ?? "");
                                            }
                                            catch
                                            {
                                                ri2 = ii.ToString();
                                            }

                                            cell.Value = AddTableConfidence ? new CellData(ri2, conf) : ri2;
                                            next = true;
                                            break;
                                        }
                                    }
                                }

                                // A cell with no parseable date keeps whatever value the grid cell
                                // already had.
                                continue;
                            }
                            if (dataType == DataTypeEnum.Chars)
                            {
                                var text = cellItems.GetString(false);

                                // Only letters are kept, so spaces and digits are removed.
                                text = OnlyChars(text);
                                cell.Value = AddTableConfidence ? new CellData(text, conf) : text;
                                continue;
                            }
                            if (dataType == DataTypeEnum.CountColorHSV)
                            {
                                // ValueFormat holds the two HSV colours. The counting runs on the
                                // page bitmap inside the cell rectangle, and its Result is stored.
                                var cols = column.ValueFormat.ToTwoColorHSV();
                                var success = ClassColorHSV.GetCountFromImage(this.ImageSource.Image, cell.Polygon.ToRectangle(), cols);
                                cell.Value = AddTableConfidence ? new CellData(success.Result, conf) : success.Result;
                                continue;
                            }

                            if (dataType == DataTypeEnum.Regex)
                            {
                                var text = cellItems.GetString(false);
                                // With a pattern, an unmatched cell becomes empty. Without one,
                                // the full text is kept.
                                if (!string.IsNullOrEmpty(column.ValueFormat))
                                {
                                    cell.Value = "";
                                    var m = text.GetMatchRegex(column.ValueFormat.Trim());
                                    if (m.Success)
                                    {
                                        cell.Value = AddTableConfidence ? new CellData(m.Value, conf) : m.Value;
                                    }
                                }
                                else
                                {
                                    cell.Value = AddTableConfidence ? new CellData(text, conf) : text;
                                }
                                continue;
                            }
                            if (dataType == DataTypeEnum.Barcode)
                            {
                                if (recognizeBarcode == null)
                                    recognizeBarcode = new ClassRecognizeBarcode();
                                recognizeBarcode.FindMultiple = true;
                                // The barcode type is the column's trimmed ValueFormat, or empty
                                // when none is set.
                                recognizeBarcode.TypeBarcode = (column.ValueFormat ?? "").Trim();
                                recognizeBarcode.AutoRotate = true;
                                // The cell is cut from the page bitmap, and the copy is disposed
                                // after recognition.
                                using (var bitmap = CutImage(ref ImageSource, cell.Polygon.ToRectangle()))
                                {
                                    recognizeBarcode.Recognize(bitmap);
                                    if (recognizeBarcode.Barcodes.Count > 0)
                                    {
                                        // Only the first barcode found is used, and when none is
                                        // found the cell keeps its earlier value.
                                        cell.Value = AddTableConfidence ? new CellData(recognizeBarcode.GetForPatternResult(0).Value, conf) : recognizeBarcode.GetForPatternResult(0).Value;
                                    }
                                }
                                continue;
                            }
                        }

                        // Columns of any other type, and cells without explicit columns, get the
                        // plain text.
                        cell.Value = AddTableConfidence ? new CellData(cellText, conf) : cellText;
                    }
                }



                // When the grid has no rows left, _Value is an empty DataTable and the table still
                // counts as successful.
                table._Value = new DataTable();
                if (thisTable.Rows.Count > 0)
                {
                    // This maps each grid cell index to the DataTable column name chosen for it.
                    var cacheColumns = new Dictionary<int, string>();
                    if (table._HasColumns)
                    {
                        // Captions are read from the first grid row left after bounds filtering.
                        var thisrow = thisTable.Rows[0];
                        for (int ci = 0; ci < table.Columns.Count; ci++)
                        {
                            var column = table.GetColumn(ci);
                            if (column != null)
                            {
                                // name is the 1-based position as text, and the caption check
                                // below looks for it.
                                string name = $"{ci + 1}";
                                // Without a configured caption, the default name is "Column" plus
                                // the 1-based position.
                                string cname = column?.Caption ?? "Column" + (ci + 1);
                                string ccaption = cname;
                                // The caption is taken from the cells only when the configured
                                // name contains its own position number, as in the default
                                // "Column3". With CaptionRows it is the caption rows concatenated.
                                if (ccaption.Contains(name))
                                {
                                    if (ci < thisrow.Cells.Count)
                                    {
                                        ccaption = column?.Caption ?? $"{thisrow.Cells[ci].Value}";
                                        if (table.CaptionRows > 0)
                                        {
                                            string newcap = "";
                                            // Caption rows are joined with no separator. For
                                            // example, "Unit" and "Price" give "UnitPrice".
                                            for (int ri = 0; ri < table.CaptionRows; ri++)
                                            {
                                                newcap += thisTable.Rows[ri].Cells[ci].Value?.ToString();
                                            }
                                            newcap = newcap.Trim();

                                            ccaption = newcap;
                                            cname = newcap;
                                        }

                                        // If the joined caption rows are empty, the default name
                                        // and the first-row caption are used again.
                                        if (cname.Length == 0)
                                        {
                                            cname = column?.Caption ?? "Column" + (ci + 1);
                                            ccaption = column?.Caption ?? $"{thisrow.Cells[ci].Value}";
                                        }
                                    }
                                }

                                int n = 1;
                                // Duplicate column names get a suffix. n never changes, so "Qty"
                                // becomes "Qty1", then "Qty11".
                                while (table._Value.Columns.Contains(cname))
                                {
                                    cname += n.ToString();
                                }

                                // The column type is object when confidence is attached and string
                                // otherwise, and Caption keeps the display text.
                                table._Value.Columns.Add(cname, AddTableConfidence ? typeof(object) : typeof(string)).Caption = ccaption;
                                cacheColumns[ci] = cname;
                            }
                        }
                    }


                    // The limiting anchor is looked up by ID. A row below its top is dropped only
                    // if that anchor was found.
                    Anchor? thislimitingAnchor = null;
                    if (table.LimitingAnchor != null)
                        thislimitingAnchor = Pattern.GetAnchor(table.LimitingAnchor.ID);


                    // The first HeaderRows grid rows are skipped. CaptionRows are read as captions
                    // but are skipped only if HeaderRows covers them too.
                    int startRow = table.HeaderRows, tvalueRow = 0;
                    for (int ri = startRow; ri < thisTable.Rows.Count; ri++)
                    {
                        var row = thisTable.Rows[ri];


                        if (thislimitingAnchor != null)
                            if (thislimitingAnchor._Success)
                            {
                                Polygon lpt = thislimitingAnchor._CurrentPolygon;
                                Polygon rowpoly = row.Polygon;
                                // A row is dropped when either bottom corner lies below the top of
                                // the limiting anchor. The loop goes on, so later rows are dropped
                                // as well.
                                if (rowpoly.BottomLeft.Y > lpt.TopLeft.Y || rowpoly.BottomRight.Y > lpt.TopRight.Y)
                                    continue;
                            }

                        for (int ci = 0; ci < row.Cells.Count; ci++)
                        {
                            if (table._HasColumns == true)
                            {
                                var column = table.GetColumn(ci);
                                if (column == null)
                                    continue;
                            }

                            string ncolumn = "";
                            if (cacheColumns.ContainsKey(ci))
                            {
                                ncolumn = cacheColumns[ci];
                            }
                            else
                            {
                                // Cells without a cached name go into "Column" plus the 0-based
                                // index, such as Column0, while the named columns above use
                                // 1-based numbers.
                                ncolumn = "Column" + ci;
                                if (!table._Value.Columns.Contains(ncolumn))
                                    table._Value.Columns.Add(ncolumn, AddTableConfidence ? typeof(object) : typeof(string));
                            }

                            // The DataTable grows lazily, one empty row per grid row that has at
                            // least one cell.
                            while (tvalueRow >= table._Value.Rows.Count)
                            {
                                object?[] newrow = new object[table._Value.Columns.Count];
                                table._Value.Rows.Add(newrow);
                            }


                            // The value is written only when the target column exists in the
                            // DataTable.
                            if (table._Value.Columns.Contains(ncolumn))
                            {
                                table._Value.Rows[tvalueRow][ncolumn] = row.Cells[ci].Value;
                            }
                        }
                        // tvalueRow moves on for every kept grid row. A row with no written cells
                        // therefore still becomes an empty DataTable row once a later row is
                        // written.
                        tvalueRow++;
                    }
                }


                // A template table name is copied onto the DataTable, and gluing and result keys
                // rely on it.
                if (table.TableName.IsNotEmpty())
                {
                    table._Value.TableName = table.TableName;
                }


                // Success is set even when the result table is empty.
                table._Success = true;

                return new Error("");
            }
            catch (Exception e)
            {
                // An exception leaves the table unsuccessful, but its grid stays marked as used.
                return new Error(e);
            }
        }




        /// <summary>
        /// Runs every attribute on the current page, using the regions and OCR results already
        /// prepared.
        /// </summary>
        private void ProcessedAttributes()
        {
            try
            {
                // Attributes are handled in template order. ProcessedAttribute catches its own
                // errors, so one failing attribute does not stop the rest.
                for (int i = 0; i < Pattern.Attributes.Count; i++)
                {
                    var attribute = Pattern.Attributes[i];
                    ProcessedAttribute(attribute);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Computes one attribute's region and value. An attribute already filled in First mode is
        /// left alone. On failure it stays unsuccessful and keeps any earlier value, and exceptions
        /// are swallowed.
        /// </summary>
        private void ProcessedAttribute(JsonPattern.Attribute attribute)
        {
            try
            {
                if (attribute._Success && attribute._Mode == AttributeModeEnum.First)
                    return;

                // The data type is parsed from text, and a value that is not recognised lands in
                // the plain-text branch at the end.
                DataTypeEnum dataType = ClassSystem.Parse<DataTypeEnum>(attribute.DataType);

                if (dataType == DataTypeEnum.FormField)
                {
                    // Form field values are read from the source file by FileSource.GetFormField,
                    // not from OCR text.
                    FileSource.GetFormField(attribute, (MyShapes.MySize)ImageSource.Size);
                    return;
                }


                // When placement yields an empty polygon, CalculateSizeAttribute returns without
                // changing _CurrentPolygon.
                CalculateSizeAttribute(attribute);


                if (attribute._CurrentPolygon.IsEmpty)
                {
                    // разбираем весь документ (проверяется в конце, а не тут)
                    if (attribute._Mode == AttributeModeEnum.FullTextPage)
                    {
                        // A FullTextPage attribute with no region calls CalculatePolygon with no
                        // places or area and uses what it returns.
                        attribute._CurrentPolygon = CalculatePolygon(new List<AnchorPlace>(), null, null);
                    }
                    else
                    {
                        return;
                    }
                }

                // A region that spans the whole page is treated as a failed placement, except for
                // FullTextPage or a FullArea binding, so an attribute whose anchors were missed
                // does not read the whole page.
                if (attribute._CurrentPolygon.IsDocument(ImageSource.Size))
                {
                    if (attribute._Mode != AttributeModeEnum.FullTextPage)
                    {
                        if (attribute.Places != null && attribute.Places.Count > 0)
                        {
                            if (attribute.Places[0]._Binding != BindingEnum.FullArea)
                            {
                                attribute._CurrentPolygon = Polygon.Empty;
                                return;
                            }
                        }
                    }
                }




                // Values are read from the document OCR blocks that fall inside the region.
                var items = cOCRDoc.Result.GetItemsInPolygon(attribute._CurrentPolygon);
                // Confidence is computed before the type branches. The second and third date
                // passes below do not assign it.
                double conf = items.GetConfidence();



                if (dataType == DataTypeEnum.Int)
                {
                    // GetString(false) joins the block texts before the digits are filtered.
                    string str = items.GetString(false);

                    str = OnlyIntChars(str);
                    // Success needs at least MinCount digit characters. With MinCount 0, an empty
                    // result still counts.
                    if (str.Length >= attribute.MinCount)
                    {
                        // Confidence, value and success are set together only when MinCount is
                        // met, so a short result keeps the earlier value.
                        attribute._Confidence = conf;
                        attribute._Value = str;
                        attribute._Success = true;
                    }
                }
                else if (dataType == DataTypeEnum.Float)
                {
                    string str = items.GetString(false);

                    str = OnlyFloatChars(str);
                    str = str.ToStringFloat(true);

                    if (str.Length >= attribute.MinCount)
                    {
                        attribute._Confidence = conf;
                        attribute._Value = str;
                        attribute._Success = true;
                    }
                }
                else if (dataType == DataTypeEnum.DateTime)
                {
                    // Dates use the same word-run search as table cells, here over the attribute's
                    // blocks.
                    int index = items.Length - 1;
                    while (index >= 0)
                    {
                        string cv = "";
                        for (int i = 0; i <= index; i++)
                        {
                            cv += " " + items[i].Text;
                        }
                        index--;



                        // The first pass tries shorter and shorter runs from the first block.
                        if (DateTime.TryParse(cv.Trim(), GetCulture(cv.Trim()), System.Globalization.DateTimeStyles.None, out DateTime ii))
                        {
                            try
                            {
                                attribute._Value = ii.ToString(attribute.ValueFormat ?? "");
                            }
                            catch
                            {
                                attribute._Value = ii.ToString();
                            }
                            attribute._Confidence = conf;
                            attribute._Success = true;
                            break;
                        }
                    }

                    if (attribute._Success == false)
                    {
                        index = 0;
                        while (index < items.Length)
                        {
                            string cv = "";
                            for (int i = index; i < items.Length; i++)
                            {
                                cv += " " + items[i].Text;
                            }
                            index++;

                            if (DateTime.TryParse(cv.Trim(), GetCulture(cv.Trim()), System.Globalization.DateTimeStyles.None, out DateTime ii))
                            {
                                try
                                {
                                    attribute._Value = ii.ToString(attribute.ValueFormat ?? "");
                                }
                                catch
                                {
                                    attribute._Value = ii.ToString();
                                }
                                attribute._Success = true;
                                break;
                            }
                        }
                    }

                    // As a last resort, prefixes of the joined text are parsed one character at a
                    // time. The first prefix that parses as a date wins.
                    if (attribute._Success == false)
                    {
                        // The last pass works on the joined text one character at a time.
                        string cv = items.GetString(false);
                        string ckv = "";
                        // The candidate text grows by one character each step until a prefix
                        // parses.
                        for (int i = 0; i < cv.Length; i++)
                        {
                            ckv += cv[i];
                            if (DateTime.TryParse(ckv.Trim(), GetCulture(ckv.Trim()), System.Globalization.DateTimeStyles.None, out DateTime ii))
                            {
                                try
                                {
                                    attribute._Value = ii.ToString(attribute.ValueFormat ?? "");
                                }
                                catch
                                {
                                    attribute._Value = ii.ToString();
                                }
                                attribute._Success = true;
                                break;
                            }
                        }
                    }
                }
                else if (dataType == DataTypeEnum.Chars)
                {
                    var ri = items.GetString(false);
                    // Only letters are kept, and spaces are removed.
                    ri = OnlyChars(ri);

                    attribute._Confidence = conf;
                    attribute._Value = ri;
                    // Chars always succeeds, even when the filtered result is empty.
                    attribute._Success = true;
                }
                else if (dataType == DataTypeEnum.CountColorHSV)
                {
                    var cols = attribute.ValueFormat.ToTwoColorHSV();
                    // The colours in ValueFormat are counted inside the region on the page bitmap.
                    var success = ClassColorHSV.GetCountFromImage(this.ImageSource.Image, attribute._CurrentPolygon.ToRectangle(), cols);

                    attribute._Confidence = conf;
                    attribute._Value = success.Result;
                    attribute._Success = true;
                }
                else if (dataType == DataTypeEnum.Regex)
                {
                    var ri = items.GetString(false);
                    if (!string.IsNullOrEmpty(attribute.ValueFormat))
                    {
                        // With a pattern, success needs a match. Without one, the whole text is
                        // accepted.
                        var m = ri.GetMatchRegex(attribute.ValueFormat.Trim());
                        if (m.Success)
                        {
                            attribute._Confidence = conf;
                            attribute._Value = m.Value;
                            attribute._Success = true;
                        }
                    }
                    else
                    {
                        attribute._Confidence = conf;
                        attribute._Value = ri;
                        attribute._Success = true;
                    }
                }
                else if (dataType == DataTypeEnum.Barcode)
                {
                    if (recognizeBarcode == null)
                        recognizeBarcode = new ClassRecognizeBarcode();
                    recognizeBarcode.FindMultiple = true;
                    recognizeBarcode.TypeBarcode = (attribute.ValueFormat ?? "").Trim();
                    recognizeBarcode.AutoRotate = true;
                    // The region is cut from the page bitmap, and the copy is disposed after
                    // recognition.
                    using (var bitmap = CutImage(ref ImageSource, attribute._CurrentPolygon.ToRectangle()))
                    {
                        recognizeBarcode.Recognize(bitmap);
                        if (recognizeBarcode.Barcodes.Count > 0)
                        {
                            attribute._Confidence = conf;
                            // For barcodes, MinCount is used as the index of the barcode to
                            // return.
                            attribute._Value = recognizeBarcode.GetForPatternResult(attribute.MinCount).Value;
                            attribute._Success = true;
                        }
                    }
                }
                else if (dataType == DataTypeEnum.QRCode)
                {
                    if (recognizeBarcode == null)
                        recognizeBarcode = new ClassRecognizeBarcode();
                    recognizeBarcode.FindMultiple = true;
                    // QR mode fixes the type to QR_CODE and, like Barcode, uses MinCount as the
                    // index of the code to return.
                    recognizeBarcode.TypeBarcode = "QR_CODE";
                    recognizeBarcode.AutoRotate = true;
                    using (var bitmap = CutImage(ref ImageSource, attribute._CurrentPolygon.ToRectangle()))
                    {
                        recognizeBarcode.Recognize(bitmap);
                        if (recognizeBarcode.Barcodes.Count > 0)
                        {
                            attribute._Confidence = conf;
                            attribute._Value = recognizeBarcode.GetForPatternResult(attribute.MinCount).Value;
                            attribute._Success = true;
                        }
                    }
                }
                else if (dataType == DataTypeEnum.Csv)
                {
                    if (string.IsNullOrEmpty(attribute.ValueFormat) == false)
                    {
                        // ValueFormat "x;y" sets the grid size. For example, "3;2" splits the
                        // region into 3 columns and 2 rows.
                        string[] vs = attribute.ValueFormat.Split(';');

                        // format - x;y
                        // default 1;1

                        double x = 1;
                        // Missing parts keep the default of 1.
                        double y = 1;
                        if (vs.Length >= 1)
                        {
                            x = ClassSystem.ToDouble(vs[0]);
                        }
                        if (vs.Length >= 2)
                        {
                            y = ClassSystem.ToDouble(vs[1]);
                        }

                        // Zero or negative sizes fall back to 1.
                        if (x <= 0) x = 1;
                        if (y <= 0) y = 1;

                        var table = new DataTable();


                        Rectangle rect = attribute._CurrentPolygon.ToRectangle();


                        // w and h are the cell sizes. For example, a 300x100 region with "3;2"
                        // gives cells of 100x50.
                        double w = rect.Width / x;
                        double h = rect.Height / y;



                        int valuex = 0;
                        int valuey = 0;


                        double currenty = rect.Top;
                        while (currenty < rect.Bottom)
                        {
                            valuex = 0;
                            double currentx = rect.Left;
                            while (currentx < rect.Right)
                            {
                                // Cell rectangles are truncated to whole pixels.
                                Rectangle curRect = new Rectangle((int)currentx, (int)currenty, (int)w, (int)h);



                                // GetString with a rectangle reads only the blocks of that cell.
                                string curValue = items.GetString(curRect);
                                table.SetValue(valuex, valuey, curValue);
                                valuex++;

                                // The loops stop after x columns and y rows, so fractional widths
                                // cannot add an extra cell.
                                if (valuex >= x)
                                    break;

                                currentx += w;
                            }
                            valuey++;

                            if (valuey >= y)
                                break;

                            currenty += h;
                        }


                        attribute._Confidence = conf;
                        // The grid is written as CSV with ';' separators, and the two false flags
                        // are passed to ToCsv.
                        attribute._Value = table.ToCsv(';', false, false);
                        attribute._Success = true;
                    }
                    else
                    {
                        attribute._Confidence = conf;
                        attribute._Value = items.GetString(false);
                        attribute._Success = true;
                    }
                }
                else
                {
                    // Any other type, including a DataType that was not recognised, takes the text
                    // from GetString(true).
                    string str = items.GetString(true);
                    attribute._Confidence = conf;
                    attribute._Value = str;
                    attribute._Success = true;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Dotted dates and Russian month stems are parsed as ru-RU, and everything else as en-US.
        /// For example, "12.03.2024" is read as 12 March and not 3 December.
        /// </summary>
        private IFormatProvider GetCulture(string v)
        {
            // The text is lowercased first so that capitalised month names match.
            v = v.ToLower();
            if (v.Contains("."))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("янв"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("фев"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("мар"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("апр"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("май"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("мая"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("июн"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("июл"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("авг"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("сен"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("окт"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("ноя"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            if (v.Contains("дек"))
                return System.Globalization.CultureInfo.GetCultureInfo("ru-RU");
            // Anything else, such as an ISO date like 2024-03-12, is parsed with en-US rules.
            return System.Globalization.CultureInfo.GetCultureInfo("en-US");
        }


        /// <summary>
        /// The ref parameter is only read here. The caller owns the copy and disposes it, as the
        /// using blocks do.
        /// </summary>
        private SKBitmap CutImage(ref SKBitmapTag imageSource, Rectangle rectangle)
        {
            // The rectangle is passed without clipping to the image.
            return imageSource.Image.Clone(rectangle);
        }




        /// <summary>
        /// Удаляем все символы кроме букв
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string OnlyChars(string text)
        {
            // For example, "Total due 12" becomes "Totaldue".
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsLetter(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Trim();
        }


        /// <summary>
        /// Удаляем все символы кроме цифр
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string OnlyFloatChars(string text)
        {
            // For example, "1 234,50 x\n2" gives "1234.50", because the comma turns into a dot,
            // other characters are dropped and reading stops at the newline.
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsDigit(c))
                {
                    sb.Append(c);
                }
                else if (c == '.')
                {
                    sb.Append('.');
                }
                else if (c == ',')
                {
                    sb.Append('.');
                }
                else if (c == '-')
                {
                    sb.Append('-');
                }
                else if (c == '\n')
                {
                    break;
                }
            }
            return sb.ToString().Trim();
        }


        /// <summary>
        /// Удаляем все символы кроме цифр
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private string OnlyIntChars(string text)
        {
            // For example, "-12 pcs\n3" gives "-12". Dots and commas are dropped, so "1.5" gives
            // "15".
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsDigit(c))
                {
                    sb.Append(c);
                }
                else if (c == '-')
                {
                    sb.Append('-');
                }
                else if (c == '\n')
                {
                    break;
                }
            }
            return sb.ToString().Trim();
        }




        /// <summary>
        /// Обработка якорей
        /// </summary>
        private void ProcessedAnchors()
        {
            try
            {
                var anchors = Pattern.Anchors;
                if (anchors.Count == 0)
                    return;

                // Anchors without places go first. They do not depend on other anchors, and their
                // polygons are needed by anchors placed relative to them.
                for (int i = 0; i < anchors.Count; i++)
                {
                    var anchor = anchors[i];
                    if (anchor.Places.Count <= 0)
                    {
                        ProcessedAnchor(anchor);
                    }
                }

                // The second pass covers all anchors in template order. Anchors already found
                // return at once in ProcessedAnchor.
                for (int i = 0; i < anchors.Count; i++)
                {
                    var anchor = anchors[i];
                    ProcessedAnchor(anchor);
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// A found anchor is skipped, so running both passes costs nothing for anchors already
        /// found.
        /// </summary>
        private void ProcessedAnchor(JsonPattern.Anchor anchor)
        {
            if (anchor._Success)
                return;

            ProcessedAnchorTypeText(anchor);

            // Optional anchors, and every anchor when errors are ignored, are always marked as
            // found. A miss leaves an empty polygon, which dependent places treat as absent.
            if (anchor._Mode == AnchorModeEnum.Optional || this.Pattern.Setting.IgnoreAnchorErrors)
            {
                // On a miss, the search area is cleared so that no place binds to a region where
                // nothing was found.
                if (anchor._Success == false)
                    anchor._CurrentPolygon = Polygon.Empty;

                anchor._Success = true;
            }
        }



        /// <summary>
        /// Places the anchor's search area, then looks for its value text in the OCR blocks inside
        /// it. On a match it sets the anchor polygon, the matched items and the page number.
        /// </summary>
        private void ProcessedAnchorTypeText(JsonPattern.Anchor anchor)
        {
            try
            {
                CalculateSizeAnchor(anchor);

                // Если true - значит в пропущенном шаблоне указан угол поиска, а в текущем документе с обработкой оно не найдено - тогда это все (тесторалсь делители)
                if (anchor._CurrentPolygon.IsEmpty)
                    return;


                // An anchor with no value is found by position alone.
                if (anchor.Value.IsEmpty())
                {
                    // An anchor with no value counts as found wherever its area lands, and its
                    // polygon stays the search area itself.
                    anchor._NumberPage = FileSource.CurrentPageIndex;
                    anchor._Success = true;
                    return;
                }



                // якоря и сдвиги
                var captureNearbyBlocksData = OffsetData.Create(anchor.CaptureNearbyBlocks);


                // Only blocks inside the anchor's search area are candidates.
                OCRResult.ResultItem[] thisitems = cOCRAnchors.Result.GetItemsInPolygon(anchor._CurrentPolygon);
                if (anchor.SearchReverse)
                {
                    // SearchReverse reverses the block order, which changes which block wins ties
                    // and which candidate chain comes first.
                    thisitems = thisitems.Reverse().ToArray();
                }

                var values = SetValueCheckingMode(anchor);

                // With SeparatedWord, each word must match a block in order. Each chain of matches
                // starting at a block for the first word grows one word at a time, and chains that
                // miss a word are dropped.
                if (anchor.SeparatedWord)
                {
                    foreach (string valuev in values)
                    {
                        List<List<int>> outanchor_indexes = new List<List<int>>();
                        // Words are split on spaces only.
                        string[] words = valuev.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);


                        for (int i = 0; i < words.Length; i++)
                        {
                            var word = words[i];

                            if (i == 0)
                            {
                                for (int ii = 0; ii < thisitems.Length; ii++)
                                {
                                    var item = thisitems[ii];


                                    string itemtext = item.Text;
                                    if (anchor._ValueCheckingMode == ValueCheckingModeEnum.RemoveNonWordSymbols)
                                    {
                                        itemtext = RemoveNonWordSymbols(itemtext);
                                    }

                                    // IsMatch honours IgnoreCase. The '*' wrapping from
                                    // SetValueCheckingMode turns it into a contains test.
                                    if (itemtext.IsMatch(word, anchor.IgnoreCase))
                                    {
                                        outanchor_indexes.Add(new List<int>());
                                        outanchor_indexes.Last().Add(ii);
                                    }
                                }
                            }
                            else
                            {
                                for (int k = 0; k < outanchor_indexes.Count; k++)
                                {
                                    try
                                    {
                                        // The next word is searched for after the last block
                                        // matched in this chain.
                                        int ii = outanchor_indexes[k].Last() + 1;
                                        // The search for the next word stops at the start of the
                                        // next candidate chain, so chains do not share blocks.
                                        int iistop = k + 1 < outanchor_indexes.Count ? outanchor_indexes[k + 1].First() : thisitems.Length - 1;
                                        // The search bound is inclusive, so a chain may reach the
                                        // first block of the next chain.
                                        for (int y = ii; y <= iistop; y++)
                                        {
                                            var item = thisitems[y];

                                            string itemtext = item.Text;
                                            if (anchor._ValueCheckingMode == ValueCheckingModeEnum.RemoveNonWordSymbols)
                                            {
                                                itemtext = RemoveNonWordSymbols(itemtext);
                                            }

                                            if (itemtext.IsMatch(word, anchor.IgnoreCase))
                                            {
                                                outanchor_indexes[k].Add(y);
                                                break;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }



                            // After each word, chains that did not grow are removed. For example,
                            // for "Invoice No", a chain starting at "Invoice" with no "No" after
                            // it is dropped.
                            for (int k = 0; k < outanchor_indexes.Count; k++)
                            {
                                // если даже кол-во совподений не полностью соответсвует кол-ву слов, значит данный элемент явно не подходит
                                if (outanchor_indexes[k].Count != i + 1)
                                {
                                    outanchor_indexes.RemoveAt(k);
                                    k--;
                                }
                            }
                        }



                        if (outanchor_indexes.Count > 0)
                        {
                            // fmin and ind track the best chain so far, and nothing is chosen when
                            // every chain fails the MinArea limit.
                            int ind = -1;
                            int fmin = int.MaxValue;
                            // A one-word match takes the topmost block, or the first hit unless
                            // VerifyPositions is set. A multi-word match takes the chain with the
                            // fewest blocks between its first and last word, which must be under
                            // MinArea when MinArea is set.
                            for (int k = 0; k < outanchor_indexes.Count; k++)
                            {
                                if (outanchor_indexes[k].Count == 1)
                                {
                                    int top = thisitems[outanchor_indexes[k][0]].Rect.Y;
                                    if (top < fmin)
                                    {
                                        fmin = top;
                                        ind = k;
                                    }

                                    if (anchor.VerifyPositions == false)
                                        break;
                                }
                                else
                                {
                                    // c is the number of blocks between the first and last word.
                                    // For indexes 4 and 6 it is 1.
                                    int c = outanchor_indexes[k].Last() - outanchor_indexes[k].First();
                                    c--;

                                    if (c < fmin)
                                    {
                                        if (anchor.MinArea == 0 || c < anchor.MinArea)
                                        {
                                            fmin = c;
                                            ind = k;
                                        }
                                    }
                                }
                            }


                            if (ind >= 0)
                            {
                                // загоняем в List, т.к. GetPolygon проверяет кол-во аргументов
                                var listitems = new List<OCRResult.ResultItem>();
                                outanchor_indexes[ind].ForEach(i => { listitems.Add(thisitems[i]); });

                                // The anchor polygon encloses every block in the chosen chain.
                                anchor._CurrentPolygon = listitems.ToArray().GetPolygon();

                                anchor.ThisItems = listitems.ToArray();
                                anchor._NumberPage = FileSource.CurrentPageIndex;
                                anchor._Success = true;
                            }
                        }

                        // The first value in the list that yields a match wins, and later values
                        // are not tried.
                        if (anchor._Success)
                            break;
                    }
                }
                else
                {
                    // Without SeparatedWord, the topmost matching block across all values wins.
                    Polygon minPoly = Polygon.Empty;
                    OCRResult.ResultItem? thisitem = null;


                    foreach (string valuev in values)
                    {
                        foreach (var item in thisitems)
                        {
                            string itemtext = item.Text;
                            if (anchor._ValueCheckingMode == ValueCheckingModeEnum.RemoveNonWordSymbols)
                            {
                                itemtext = RemoveNonWordSymbols(itemtext);
                            }

                            if (itemtext.IsMatch(valuev, anchor.IgnoreCase))
                            {
                                if (minPoly.IsEmpty)
                                {
                                    minPoly = new Polygon(item.Rect);
                                    thisitem = item;
                                }
                                else
                                {
                                    var rect = item.Rect;
                                    // A higher Y is lower on the page, so only a strictly higher
                                    // block replaces the current one, and ties keep the first
                                    // match.
                                    if (rect.Y < minPoly.TopLeft.Y)
                                    {
                                        minPoly = new Polygon(item.Rect);
                                        thisitem = item;
                                    }
                                }
                            }
                        }
                    }

                    // The search area is replaced by the match, or by an empty polygon when
                    // nothing matched.
                    anchor._CurrentPolygon = minPoly;
                    if (anchor._CurrentPolygon.IsEmpty == false)
                    {
                        if (thisitem != null)
                        {
                            // якоря
                            anchor.ThisItems = new OCRResult.ResultItem[] { thisitem! };
                        }

                        anchor._NumberPage = FileSource.CurrentPageIndex;
                        anchor._Success = true;
                    }
                }


                // угловые и конечные якори . т.е. захват ближайших блоков, чтобы была полная строка
                if (anchor.ThisItems != null && !captureNearbyBlocksData.IsEmpty)
                {
                    // Nearby blocks widen the polygon only when the capture succeeds, and a null
                    // result keeps the matched polygon.
                    var items = CaptureNearbyBlocks(anchor.ThisItems, captureNearbyBlocksData);
                    if (items != null)
                        anchor._CurrentPolygon = items.GetPolygon();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is applied only to block text, not to the anchor value. For example, "No.:" becomes
        /// "No".
        /// </summary>
        private string RemoveNonWordSymbols(string itemtext)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in itemtext)
            {
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Widens the anchor's blocks to neighbours in OCR order: Sub blocks before the first and
        /// Add blocks after the last. Going past either end of the list throws, and the result is
        /// null.
        /// </summary>
        private OCRResult.ResultItem[] CaptureNearbyBlocks(OCRResult.ResultItem[] thisItems, OffsetData data)
        {
            try
            {
                if (data.IsEmpty)
                    return null;

                int v2 = int.MaxValue;
                int v4 = int.MinValue;

                // The loop finds the lowest and highest index of the anchor's blocks in the anchor
                // OCR list, comparing by reference.
                for (int index = 0; index < cOCRAnchors.Result.Items.Count; index++)
                {

                    foreach (var t in thisItems)
                    {
                        if (cOCRAnchors.Result.Items[index] == t)
                        {
                            if (index < v2)
                                v2 = index;
                            if (index > v4)
                                v4 = index;
                        }
                    }
                }
                if (v2 == int.MaxValue) return null;
                if (v4 == int.MinValue) return null;



                // For example, blocks at 5 and 6 with Sub 1 and Add 2 give blocks 4 to 8.
                v2 -= data.Sub;
                v4 += data.Add;


                var newlist = new List<OCRResult.ResultItem>();
                for (int zz = v2; zz <= v4; zz++)
                {
                    newlist.Add(cOCRAnchors.Result.Items[zz]);
                }
                return newlist.ToArray();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// With EveryWordContains, each word or value is wrapped in '*' so that IsMatch works as a
        /// contains test. For example, "Invoice No" becomes "*Invoice* *No*".
        /// </summary>
        private List<string> SetValueCheckingMode(JsonPattern.Anchor anchor)
        {
            if (anchor._ValueCheckingMode == ValueCheckingModeEnum.EveryWordContains)
            {
                var valueclear = new List<string>();
                if (anchor.SeparatedWord)
                {
                    foreach (var valuev in anchor.Value)
                    {
                        var value = valuev;
                        var words = value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < words.Length; i++)
                        {
                            var word = words[i];
                            // Any '*' already present is trimmed first so that a word is never
                            // wrapped twice.
                            word = word.Trim('*');
                            words[i] = '*' + word + '*';
                        }
                        valueclear.Add(String.Join(" ", words));
                    }
                }
                else
                {
                    foreach (var valuev in anchor.Value)
                    {
                        var value = valuev;
                        value = value.Trim('*');
                        valueclear.Add('*' + value + '*');
                    }
                }
                return valueclear;
            }

            // Other modes use the anchor's own list unchanged.
            return anchor.Value;
        }




        /// <summary>
        /// Очишаем ресурсы
        /// </summary>
        public void Dispose()
        {
            // This also deletes the current page image when it is a temp file, as LoadImage does.
            try
            {
                if (ImageSource != null)
                {
                    var filetemp = $"{ImageSource.Tag}";
                    ImageSource.Dispose();
                    ImageSource = null;
                    try
                    {
                        if (filetemp.Length > 0 && filetemp.ToLower().Contains("[temp]"))
                            File.Delete(filetemp);
                    }
                    catch { }
                }



                // The template is dropped, so any later call needs LoadPattern again.
                Pattern = null;
                cOCRDoc?.Dispose();
                cOCRAnchors?.Dispose();

                cOCRDoc = null;
                cOCRAnchors = null;

                tableOCR = null;

                // The Tesseract engine from LoadImage is disposed if it was ever created.
                cTesseract?.Dispose();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Вычисление координат места якоря
        /// </summary>
        /// <param name="anchor"></param>
        public void CalculateSizeAnchor(JsonPattern.Anchor anchor)
        {
            // When placement fails for an anchor that has places, the previous polygon is kept.
            Polygon poly = CalculatePolygon(anchor.Places, null, null);
            if (poly.IsEmpty && anchor.Places.Count > 0)
                return;

            // For an anchor with no places, CorrectionAreas is applied to the empty polygon
            // against the page size before the crop check.
            if (poly.IsEmpty)
            {
                poly.CorrectionAreas(ImageSource.Size);
            }

            // ImageCropPercent limits an unplaced, full-page anchor search to a horizontal band of
            // the page.
            if (anchor.ImageCropPercent.IsNotEmpty() && anchor.IsPlacesEmpty && poly.IsDocument(this.ImageSource.Size))
                poly = SetImageCropPercent(anchor.ImageCropPercent);

            // The search area is stored on the anchor for ProcessedAnchorTypeText to read.
            anchor._CurrentPolygon = poly;
        }

        /// <summary>
        /// "a-b" is a vertical band from a% to b% of the page height, and "b" alone means 0-b. For
        /// example, "20-50" on a 1000 px page gives y from 200 to 500.
        /// </summary>
        private Polygon SetImageCropPercent(string percent)
        {
            try
            {
                int v1 = 0;
                int v2 = 100;
                try
                {
                    if (percent.IsEmpty())
                        return new Polygon(0, 0, ImageSource.Width, ImageSource.Height);

                    percent = percent.Trim();
                    if (percent.Length == 0)
                        return new Polygon(0, 0, ImageSource.Width, ImageSource.Height);

                    // The text is split on '-', and empty parts are dropped.
                    string[] ps = percent.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                    if (ps.Length == 1)
                    {
                        v1 = 0;
                        v2 = ps[0].ToInt32();
                    }
                    else if (ps.Length >= 2)
                    {
                        v1 = ps[0].ToInt32();
                        v2 = ps[1].ToInt32();
                    }
                }
                catch
                {

                }


                // A zero or negative start becomes 0, and a zero or negative end becomes 100.
                if (v1 <= 0) v1 = 0;
                if (v2 <= 0) v2 = 100;

                if (v1 == 0 && v2 == 100)
                    return new Polygon(0, 0, ImageSource.Width, ImageSource.Height);

                // The percentages are turned into pixel rows of the current page, truncated.
                int y1 = (int)(ImageSource.Height * v1 / 100.0);
                int y2 = (int)(ImageSource.Height * v2 / 100.0);

                return new Polygon(0, y1, ImageSource.Width, y2 - y1);
            }
            catch
            {
            }

            return new Polygon(0, 0, ImageSource.Width, ImageSource.Height);
        }

        /// <summary>
        /// Sets the attribute region from its places or area, then applies line snapping, angle
        /// correction and forced places before fitting it to the page.
        /// </summary>
        public void CalculateSizeAttribute(JsonPattern.Attribute attribute)
        {
            if (ClassSystem.Parse<DataTypeEnum>(attribute.DataType) == DataTypeEnum.FormField)
                return;

            // The area and its anchor place are used only when there are no places, or when a
            // place fails.
            Polygon poly = CalculatePolygon(attribute.Places, attribute.AreaAnchorPlace, attribute.Area);
            if (poly.IsEmpty)
                return;

            // With CheckPlacesSuccess, any place whose anchor was not found invalidates the
            // attribute.
            if (attribute.CheckPlacesSuccess)
            {
                int counterror = 0;
                foreach (var place in attribute.Places)
                {
                    // Each place's anchor is checked by ID, and one failure is enough.
                    if (!Pattern.IsSuccessAnchor(place.ID))
                    {
                        counterror++;
                    }
                }

                if (counterror > 0)
                {
                    attribute._CurrentPolygon = Polygon.Empty;
                    return;
                }
            }

            // Without places and without an area, only FullTextPage keeps a region.
            if (attribute.Places == null || attribute.Places.Count == 0)
            {
                if (attribute.Area == null || attribute.Area.IsEmpty)
                {
                    if (attribute._Mode != AttributeModeEnum.FullTextPage)
                    {
                        attribute._CurrentPolygon = Polygon.Empty;
                        return;
                    }
                }
            }


            // The region edges are snapped to the nearest detected horizontal lines above and/or
            // below the region's centre line, so the value sits between ruled lines.
            var dir = attribute._LineBound;
            if (dir == LineBoundEnum.UpDown)
            {
                FindLineBoundUp(ref poly);
                FindLineBoundDown(ref poly);
            }
            else if (dir == LineBoundEnum.Up)
            {
                FindLineBoundUp(ref poly);
            }
            else if (dir == LineBoundEnum.Down)
            {
                FindLineBoundDown(ref poly);
            }


            if (attribute.CorrectAngle)
            {
                // The longest horizontal line found on the page is used, with
                // AutoAlignmentPageValue passed to the search.
                HorizLineDetectItem hitem = tableOCR.GetLargeHorizLine(this.Pattern.Setting.AutoAlignmentPageValue);
                if (hitem != null)
                {
                    var straight = new Straight(hitem.S, hitem.E);
                    poly.CorrectionAngle(ImageSource.Size, straight);
                }
            }

            // Forced places are applied again last, so they override the line snapping and angle
            // correction.
            if (attribute.Places.Count > 0)
            {
                foreach (var place in attribute.Places)
                {
                    if (place.Forced)
                    {
                        CalculatePlace(place, ref poly);
                    }
                }
            }

            // A final Correction against the page size runs after all other adjustments.
            poly.Correction(ImageSource.Size);

            attribute._CurrentPolygon = poly;
        }

        private void FindLineBoundUp(ref Polygon poly)
        {
            try
            {
                // The probe is a horizontal segment along the region's centre line, from its left
                // edge to its right edge.
                Coordinates cl = poly.CenterLeft;
                Coordinates cr = poly.CenterRight;
                var hitem = new HorizLineDetectItem
                {
                    S = new Point(poly.TopLeft.X, (int)cl.Y),
                    E = new Point(poly.TopRight.X, (int)cr.Y)
                };

                // Lines shorter than this fraction of the page width are ignored. For example, 0.3
                // on a 2000 px page skips lines under 600 px.
                double fr = Pattern.Setting._HorizLineFilter;

                double denom = ImageSource.Width;
                if (denom == 0)
                    return;



                // distmin starts at the page width, so lines farther away than that are never
                // chosen.
                double distmin = ImageSource.Width;
                HorizLineDetectItem? foundhitem = null;
                for (int i = 0; i < tableOCR.HorizLines.Count; i++)
                {
                    var hitem2 = tableOCR.HorizLines[i];
                    // IsUp keeps only lines above the probe. Each one must also be long enough
                    // before its distance is compared.
                    if (hitem.IsUp(hitem2))
                    {
                        double fr2 = hitem2.Length / denom;
                        if (fr2 < fr)
                            continue;
                        double dist = hitem.GetDistance(hitem2);


                        if (dist < distmin)
                        {
                            foundhitem = hitem2;
                            distmin = dist;
                        }
                    }
                }



                if (foundhitem != null)
                {
                    var straight = new Straight(foundhitem.S, foundhitem.E);
                    // The top corners take the line's Y at their own X, so a sloped line gives a
                    // sloped top edge.
                    poly.TopLeft.Y = straight.GetY(poly.TopLeft.X);
                    poly.TopRight.Y = straight.GetY(poly.TopRight.X);
                }
            }
            catch
            {
            }
        }

        private void FindLineBoundDown(ref Polygon poly)
        {
            try
            {
                // This mirrors FindLineBoundUp, with the same probe and length filter, but the
                // nearest line below moves the bottom corners.
                Coordinates cl = poly.CenterLeft;
                Coordinates cr = poly.CenterRight;
                var hitem = new HorizLineDetectItem
                {
                    S = new Point(poly.BottomLeft.X, (int)cl.Y),
                    E = new Point(poly.BottomRight.X, (int)cr.Y)
                };

                double fr = Pattern.Setting._HorizLineFilter;


                double denom = ImageSource.Width;
                if (denom == 0)
                    return;


                double distmin = ImageSource.Width;
                HorizLineDetectItem? foundhitem = null;
                for (int i = 0; i < tableOCR.HorizLines.Count; i++)
                {
                    var hitem2 = tableOCR.HorizLines[i];
                    if (hitem.IsDown(hitem2))
                    {
                        double fr2 = hitem2.Length / denom;
                        if (fr2 < fr)
                            continue;

                        double dist = hitem.GetDistance(hitem2);
                        if (dist < distmin)
                        {
                            foundhitem = hitem2;
                            distmin = dist;
                        }
                    }
                }



                if (foundhitem != null)
                {
                    var straight = new Straight(foundhitem.S, foundhitem.E);
                    poly.BottomLeft.Y = straight.GetY(poly.BottomLeft.X);
                    poly.BottomRight.Y = straight.GetY(poly.BottomRight.X);
                }
            }
            catch
            {
            }
        }




        /// <summary>
        /// Вычисление верхней и нижней границ для построения таблиц
        /// </summary>
        /// <param name="placeUpper"></param>
        /// <param name="placeLower"></param>
        /// <returns></returns>
        private Polygon CalculateBounding(AnchorPlace placeUpper, AnchorPlace placeLower)
        {
            try
            {
                // Only the Y values of the corners are set here.
                Polygon poly = Polygon.Empty;

                if (placeUpper != null || placeLower != null)
                {
                    if (placeUpper != null)
                    {
                        Polygon upperPoly = Polygon.Empty;
                        if (CalculatePlace(placeUpper, ref upperPoly))
                        {
                            double upY = 0;
                            int upCount = 0;
                            // Only corners that CalculatePlace filled are averaged. A corner
                            // binding fills one, and an edge binding fills two.
                            if (upperPoly.TopLeft.IsEmpty == false)
                            {
                                upY += upperPoly.TopLeft.Y;
                                upCount++;
                            }
                            if (upperPoly.TopRight.IsEmpty == false)
                            {
                                upY += upperPoly.TopRight.Y;
                                upCount++;
                            }
                            if (upperPoly.BottomLeft.IsEmpty == false)
                            {
                                upY += upperPoly.BottomLeft.Y;
                                upCount++;
                            }
                            if (upperPoly.BottomRight.IsEmpty == false)
                            {
                                upY += upperPoly.BottomRight.Y;
                                upCount++;
                            }
                            if (upCount > 0)
                                upY /= upCount;

                            // An average Y of 0 or less is taken as no bound.
                            if (upY > 0)
                            {
                                poly.TopLeft.Y = (int)upY;
                                poly.TopRight.Y = (int)upY;
                            }
                        }
                    }

                    if (placeLower != null)
                    {
                        Polygon lowerPoly = Polygon.Empty;
                        if (CalculatePlace(placeLower, ref lowerPoly))
                        {
                            double lowerY = 0;
                            int lowerCount = 0;
                            if (lowerPoly.TopLeft.IsEmpty == false)
                            {
                                lowerY += lowerPoly.TopLeft.Y;
                                lowerCount++;
                            }
                            if (lowerPoly.TopRight.IsEmpty == false)
                            {
                                lowerY += lowerPoly.TopRight.Y;
                                lowerCount++;
                            }
                            if (lowerPoly.BottomLeft.IsEmpty == false)
                            {
                                lowerY += lowerPoly.BottomLeft.Y;
                                lowerCount++;
                            }
                            if (lowerPoly.BottomRight.IsEmpty == false)
                            {
                                lowerY += lowerPoly.BottomRight.Y;
                                lowerCount++;
                            }
                            if (lowerCount > 0)
                                lowerY /= lowerCount;

                            if (lowerY > 0)
                            {
                                poly.BottomLeft.Y = (int)lowerY;
                                poly.BottomRight.Y = (int)lowerY;
                            }
                        }
                    }



                    // CorrectionAreas is applied against the page size whenever at least one bound
                    // was given.
                    poly.CorrectionAreas(ImageSource.Size);
                }

                return poly;
            }
            catch
            {
                return Polygon.Empty;
            }
        }

        /// <summary>
        /// Вычисление координат места по якорям
        /// </summary>
        /// <param name="places"></param>
        /// <param name="areaAnchorPlace"></param>
        /// <param name="area"></param>
        /// <returns></returns>
        private Polygon CalculatePolygon(List<AnchorPlace> places, AnchorPlace areaAnchorPlace, AreaPlace area)
        {
            try
            {
                Polygon resultPoly = Polygon.Empty;
                // With no places, the region comes from the area, rescaled and then shifted by its
                // area anchor.
                if (places.Count == 0)
                {
                    if (area != null)
                    {
                        if (!area.IsEmpty)
                        {
                            // The area is rescaled from the template's page size to the current
                            // one, and then offset by the area anchor point.
                            Rectangle rect = RescaleRectangle(area.Rect, area.InitWidth, area.InitHeigth);
                            var rect2 = CalculateArea(areaAnchorPlace, rect);
                            if (rect2.IsEmpty)
                                return Polygon.Empty;
                            return new Polygon(rect2);
                        }
                    }

                    // With neither places nor an area, an empty polygon adjusted against the page
                    // is returned.
                    resultPoly.CorrectionAreas(ImageSource.Size);
                    return resultPoly;
                }


                // Places are applied in order into one polygon. A failed place first falls back to
                // the area if one is set, and otherwise fails the region only when it is
                // Necessarily.
                foreach (var place in places)
                {
                    if (!CalculatePlace(place, ref resultPoly))
                    {
                        if (area != null)
                        {
                            if (!area.IsEmpty)
                            {
                                Rectangle rect = RescaleRectangle(area.Rect, area.InitWidth, area.InitHeigth);
                                var rect2 = CalculateArea(areaAnchorPlace, rect);
                                if (rect2.IsEmpty)
                                    return Polygon.Empty;
                                return new Polygon(rect2);
                            }
                        }

                        if (place.Necessarily)
                            return Polygon.Empty;
                    }
                }

                if (resultPoly.IsEmpty)
                    return Polygon.Empty;


                resultPoly.CorrectionAreas(ImageSource.Size);


                return resultPoly;
            }
            catch
            {
                return Polygon.Empty;
            }
        }

        /// <summary>
        /// Shifts the rectangle by the area anchor point. When the anchor is given but not found,
        /// an empty rectangle is returned.
        /// </summary>
        private Rectangle CalculateArea(AnchorPlace areaAnchorPlace, Rectangle arearect)
        {
            // With no area anchor, point1 stays empty and the rectangle is used as it is.
            var point1 = Point.Empty;
            CalculatePoint(areaAnchorPlace, ref point1);
            if (point1.IsEmpty)
            {
                if (areaAnchorPlace != null)
                {
                    return Rectangle.Empty;
                }
            }
            else
            {
                arearect.X += point1.X;
                arearect.Y += point1.Y;
            }

            return arearect;
        }


        /// <summary>
        /// Places one corner or edge of poly from an anchor. Single corners only fill empty
        /// corners, so earlier places win, unless the place is a binding point. Returns false when
        /// the anchor is unknown or was not found.
        /// </summary>
        private bool CalculatePlace(AnchorPlace place, ref Polygon poly)
        {
            if (place == null)
                return false;

            var anchor = Pattern.GetAnchor(place.ID);
            if (anchor == null)
                return false;

            // An anchor with no polygon on this page fails the place, except in the Optional
            // BottomArea case below.
            if (anchor._CurrentPolygon.IsEmpty)
            {
                if (anchor._Mode == AnchorModeEnum.Optional)
                {
                    if (!place.Necessarily)
                    {
                        // An optional, non-required BottomArea place whose anchor was found on an
                        // earlier page stands in a 5 px strip at the page top. The bottom area
                        // then spans the whole page.
                        if (anchor._SuccessCount > 0)
                        {
                            if (place._Binding == BindingEnum.BottomArea)
                            {
                                anchor._CurrentPolygon = new Polygon(0, 0, ImageSource.Width, 5);
                                anchor._Success = true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            Polygon pa = anchor._CurrentPolygon;

            // Corner bindings use Value to move the point. Edge and area bindings use Sub and Add
            // to widen across the edge.
            OffsetData offsetX = OffsetData.Create(place.OffsetX);
            OffsetData offsetY = OffsetData.Create(place.OffsetY);



            var binding = place._Binding;
            if (binding == BindingEnum.TopLeft)
            {
                Point pb = pa.TopLeft;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                // A normal place fills an empty corner only. A binding-point place goes through
                // SetBindingPoint, which may move corners already set.
                if (place.IsBindingPoint == false)
                {
                    if (poly.TopLeft.IsEmpty)
                        poly.TopLeft = pb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pb);
                }
            }
            else if (binding == BindingEnum.TopRight)
            {
                Point pb = pa.TopRight;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                if (place.IsBindingPoint == false)
                {
                    if (poly.TopRight.IsEmpty)
                        poly.TopRight = pb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pb);
                }
            }
            else if (binding == BindingEnum.BottomLeft)
            {
                Point pb = pa.BottomLeft;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                if (place.IsBindingPoint == false)
                {
                    if (poly.BottomLeft.IsEmpty)
                        poly.BottomLeft = pb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pb);
                }
            }
            else if (binding == BindingEnum.BottomRight)
            {
                Point pb = pa.BottomRight;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                if (place.IsBindingPoint == false)
                {
                    if (poly.BottomRight.IsEmpty)
                        poly.BottomRight = pb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pb);
                }
            }
            else if (binding == BindingEnum.Left)
            {
                Point pbt = pa.TopLeft;
                Point pbb = pa.BottomLeft;
                if (!offsetX.IsEmpty)
                {
                    pbt.X += offsetX.Value;
                    pbb.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    // On edge bindings, OffsetY Sub and Add widen the edge up and down, whereas on
                    // corner bindings Value moves the point.
                    pbt.Y -= offsetY.Sub;
                    pbb.Y += offsetY.Add;
                }

                // The anchor's left edge becomes the region's right edge, which puts the value to
                // the left of the anchor.
                if (place.IsBindingPoint == false)
                {
                    if (poly.TopRight.IsEmpty)
                        poly.TopRight = pbt;
                    if (poly.BottomRight.IsEmpty)
                        poly.BottomRight = pbb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pbt, pbb);
                }
            }
            else if (binding == BindingEnum.Top)
            {
                Point pbl = pa.TopLeft;
                Point pbr = pa.TopRight;
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }

                if (place.IsBindingPoint == false)
                {
                    // The anchor's top edge becomes the region's bottom edge, which puts the
                    // region above the anchor.
                    if (poly.BottomLeft.IsEmpty)
                        poly.BottomLeft = pbl;
                    if (poly.BottomRight.IsEmpty)
                        poly.BottomRight = pbr;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pbl, pbr);
                }
            }
            else if (binding == BindingEnum.Right)
            {
                Point pbt = pa.TopRight;
                Point pbb = pa.BottomRight;
                if (!offsetX.IsEmpty)
                {
                    pbt.X += offsetX.Value;
                    pbb.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    pbt.Y -= offsetY.Sub;
                    pbb.Y += offsetY.Add;
                }

                if (place.IsBindingPoint == false)
                {
                    // The anchor's right edge becomes the region's left edge, which puts the value
                    // to the right of the anchor.
                    if (poly.TopLeft.IsEmpty)
                        poly.TopLeft = pbt;
                    if (poly.BottomLeft.IsEmpty)
                        poly.BottomLeft = pbb;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pbt, pbb);
                }
            }
            else if (binding == BindingEnum.Bottom)
            {
                Point pbl = pa.BottomLeft;
                Point pbr = pa.BottomRight;
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }

                // The anchor's bottom edge becomes the region's top edge, which puts the region
                // below the anchor.
                if (place.IsBindingPoint == false)
                {
                    if (poly.TopLeft.IsEmpty)
                        poly.TopLeft = pbl;
                    if (poly.TopRight.IsEmpty)
                        poly.TopRight = pbr;
                }
                else
                {
                    SetBindingPoint(ref poly, place, pbl, pbr);
                }
            }
            else if (binding == BindingEnum.CenterVertical)
            {
                // CenterVertical is a vertical line through the middle of the anchor, from its
                // highest top to its lowest bottom.
                Point pbl = new Point((pa.TopLeft.X + pa.TopRight.X) / 2, Math.Min(pa.TopLeft.Y, pa.TopRight.Y));
                Point pbr = new Point((pa.BottomLeft.X + pa.BottomRight.X) / 2, Math.Max(pa.BottomLeft.Y, pa.BottomRight.Y));
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }

                if (place.IsBindingPoint == false)
                {
                    // A vertical centre line fills the left side first, and the right side only
                    // when the left is already set.
                    if (poly.TopLeft.IsEmpty && poly.BottomLeft.IsEmpty)
                    {
                        poly.TopLeft = pbl;
                        poly.BottomLeft = pbr;
                    }
                    else if (poly.TopRight.IsEmpty && poly.BottomRight.IsEmpty)
                    {
                        poly.TopRight = pbl;
                        poly.BottomRight = pbr;
                    }
                }
                else
                {

                    SetBindingPoint(ref poly, place, pbl, pbr);
                }
            }
            else if (binding == BindingEnum.CenterHorizontal)
            {
                // CenterHorizontal is a horizontal line through the anchor's middle, from its
                // leftmost X to its rightmost X.
                Point pbl = new Point(Math.Min(pa.TopLeft.X, pa.BottomLeft.X), (pa.TopLeft.Y + pa.BottomLeft.Y) / 2);
                Point pbr = new Point(Math.Max(pa.TopRight.X, pa.BottomRight.X), (pa.TopRight.Y + pa.BottomRight.Y) / 2);
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }

                if (place.IsBindingPoint == false)
                {
                    // When top and bottom are both empty, both are set from the same line, so a
                    // single CenterHorizontal place gives a region of zero height.
                    if (poly.TopLeft.IsEmpty && poly.TopRight.IsEmpty)
                    {
                        poly.TopLeft = pbl;
                        poly.TopRight = pbr;
                    }
                    if (poly.BottomLeft.IsEmpty && poly.BottomRight.IsEmpty)
                    {
                        poly.BottomLeft = pbl;
                        poly.BottomRight = pbr;
                    }
                }
                else
                {
                    SetBindingPoint(ref poly, place, pbl, pbr);
                }
            }
            else if (binding == BindingEnum.LeftArea)
            {
                // LeftArea covers the page from X = 0 to the middle of the anchor's left edge, at
                // full height, and overwrites all four corners.
                int lr = (pa.TopLeft.X + pa.BottomLeft.X) / 2;

                poly.TopLeft = new Point(0, 0);
                poly.TopRight = new Point(lr, 0);
                poly.BottomRight = new Point(lr, ImageSource.Height);
                poly.BottomLeft = new Point(0, ImageSource.Height);

                if (!offsetX.IsEmpty)
                {
                    poly.TopRight.X += offsetX.Value;
                    poly.BottomRight.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.TopRight.Y -= offsetY.Sub;
                    poly.BottomRight.Y += offsetY.Add;
                }
            }
            else if (binding == BindingEnum.TopArea)
            {
                // TopArea runs from the page top to the middle of the anchor's top edge. Top
                // corners already set are kept.
                int tb = (pa.TopLeft.Y + pa.TopRight.Y) / 2;

                if (poly.TopLeft.IsEmpty)
                    poly.TopLeft = new Point(0, 0);
                if (poly.TopRight.IsEmpty)
                    poly.TopRight = new Point(ImageSource.Width, 0);

                poly.BottomRight = new Point(ImageSource.Width, tb);
                poly.BottomLeft = new Point(0, tb);

                if (!offsetX.IsEmpty)
                {
                    poly.BottomLeft.X -= offsetX.Sub;
                    poly.BottomRight.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.BottomLeft.Y += offsetY.Value;
                    poly.BottomRight.Y += offsetY.Value;
                }
            }
            else if (binding == BindingEnum.RightArea)
            {
                // RightArea runs from the middle of the anchor's right edge to the page's right
                // edge, at full height.
                int tb = (pa.TopRight.X + pa.BottomRight.X) / 2;

                poly.TopLeft = new Point(tb, 0);
                poly.TopRight = new Point(ImageSource.Width, 0);
                poly.BottomRight = new Point(ImageSource.Width, ImageSource.Height);
                poly.BottomLeft = new Point(tb, ImageSource.Height);

                if (!offsetX.IsEmpty)
                {
                    poly.TopLeft.X += offsetX.Value;
                    poly.BottomLeft.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.TopLeft.Y -= offsetY.Sub;
                    poly.BottomLeft.Y += offsetY.Add;
                }
            }
            else if (binding == BindingEnum.BottomArea)
            {
                // BottomArea runs from the middle of the anchor's bottom edge to the page bottom.
                // With the 5 px strip from above, it starts at y = 5.
                int bt = (pa.BottomLeft.Y + pa.BottomRight.Y) / 2;

                poly.TopLeft = new Point(0, bt);
                poly.TopRight = new Point(ImageSource.Width, bt);

                if (poly.BottomRight.IsEmpty)
                    poly.BottomRight = new Point(ImageSource.Width, ImageSource.Height);
                if (poly.BottomLeft.IsEmpty)
                    poly.BottomLeft = new Point(0, ImageSource.Height);

                if (!offsetX.IsEmpty)
                {
                    poly.TopLeft.X -= offsetX.Sub;
                    poly.TopRight.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.TopLeft.Y += offsetY.Value;
                    poly.TopRight.Y += offsetY.Value;
                }
            }
            else if (binding == BindingEnum.FullArea)
            {
                // FullArea copies the anchor polygon and then widens it by Sub and Add.
                poly.TopLeft = pa.TopLeft;
                poly.TopRight = pa.TopRight;
                poly.BottomRight = pa.BottomRight;
                poly.BottomLeft = pa.BottomLeft;

                if (!offsetX.IsEmpty)
                {
                    poly.TopLeft.X -= offsetX.Sub;
                    poly.TopRight.X += offsetX.Add;
                    poly.BottomLeft.X -= offsetX.Sub;
                    poly.BottomRight.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.TopLeft.Y -= offsetY.Sub;
                    poly.BottomLeft.Y += offsetY.Add;
                    poly.TopRight.Y -= offsetY.Sub;
                    poly.BottomRight.Y += offsetY.Add;
                }
            }

            // Any other binding leaves poly unchanged but still returns true.
            return true;
        }

        /// <summary>
        /// Gives one reference point for an anchor place: the corner, or the midpoint of the bound
        /// edge, or the centre for FullArea. Area and centre bindings leave outpoint unchanged and
        /// still return true.
        /// </summary>
        private bool CalculatePoint(AnchorPlace place, ref Point outpoint)
        {
            if (place == null)
                return false;

            var anchor = Pattern.GetAnchor(place.ID);
            if (anchor == null)
                return false;

            // Unlike CalculatePlace, an empty anchor polygon always fails here, Optional or not.
            if (anchor._CurrentPolygon.IsEmpty)
                return false;

            Polygon pa = anchor._CurrentPolygon;

            OffsetData offsetX = OffsetData.Create(place.OffsetX);
            OffsetData offsetY = OffsetData.Create(place.OffsetY);


            var binding = place._Binding;
            if (binding == BindingEnum.TopLeft)
            {
                Point pb = pa.TopLeft;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                outpoint = pb;
            }
            else if (binding == BindingEnum.TopRight)
            {
                Point pb = pa.TopRight;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;


                outpoint = pb;
            }
            else if (binding == BindingEnum.BottomLeft)
            {
                Point pb = pa.BottomLeft;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;

                outpoint = pb;
            }
            else if (binding == BindingEnum.BottomRight)
            {
                Point pb = pa.BottomRight;
                if (!offsetX.IsEmpty)
                    pb.X += offsetX.Value;
                if (!offsetY.IsEmpty)
                    pb.Y += offsetY.Value;
                outpoint = pb;
            }
            else if (binding == BindingEnum.Left)
            {
                Point pbt = pa.TopLeft;
                Point pbb = pa.BottomLeft;
                if (!offsetX.IsEmpty)
                {
                    pbt.X += offsetX.Value;
                    pbb.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    pbt.Y -= offsetY.Sub;
                    pbb.Y += offsetY.Add;
                }
                // Edge bindings return the midpoint of the shifted edge. For example, a left edge
                // from (100,50) to (100,70) gives (100,60).
                outpoint = new Point((pbt.X + pbb.X) / 2, (pbt.Y + pbb.Y) / 2);
            }
            else if (binding == BindingEnum.Top)
            {
                Point pbl = pa.TopLeft;
                Point pbr = pa.TopRight;
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }
                outpoint = new Point((pbl.X + pbr.X) / 2, (pbl.Y + pbr.Y) / 2);
            }
            else if (binding == BindingEnum.Right)
            {
                Point pbt = pa.TopRight;
                Point pbb = pa.BottomRight;
                if (!offsetX.IsEmpty)
                {
                    pbt.X += offsetX.Value;
                    pbb.X += offsetX.Value;
                }
                if (!offsetY.IsEmpty)
                {
                    pbt.Y -= offsetY.Sub;
                    pbb.Y += offsetY.Add;
                }
                outpoint = new Point((pbt.X + pbb.X) / 2, (pbt.Y + pbb.Y) / 2);
            }
            else if (binding == BindingEnum.Bottom)
            {
                Point pbl = pa.BottomLeft;
                Point pbr = pa.BottomRight;
                if (!offsetX.IsEmpty)
                {
                    pbl.X -= offsetX.Sub;
                    pbr.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    pbl.Y += offsetY.Value;
                    pbr.Y += offsetY.Value;
                }
                outpoint = new Point((pbl.X + pbr.X) / 2, (pbl.Y + pbr.Y) / 2);
            }
            else if (binding == BindingEnum.FullArea)
            {
                var poly = Polygon.Empty;
                poly.TopLeft = pa.TopLeft;
                poly.TopRight = pa.TopRight;
                poly.BottomRight = pa.BottomRight;
                poly.BottomLeft = pa.BottomLeft;

                if (!offsetX.IsEmpty)
                {
                    poly.TopLeft.X -= offsetX.Sub;
                    poly.TopRight.X += offsetX.Add;
                    poly.BottomLeft.X -= offsetX.Sub;
                    poly.BottomRight.X += offsetX.Add;
                }
                if (!offsetY.IsEmpty)
                {
                    poly.TopLeft.Y -= offsetY.Sub;
                    poly.BottomLeft.Y += offsetY.Add;
                    poly.TopRight.Y -= offsetY.Sub;
                    poly.BottomRight.Y += offsetY.Add;
                }

                // The centre of the widened polygon is converted to a Point.
                outpoint = (Point)poly.Center;
            }

            return true;
        }

        /// <summary>
        /// Moves one corner or edge of poly toward the mean of the given points. Forced sets it
        /// outright. The first place for a corner widens the region outward, and later places for
        /// the same corner average with it. A 0 coordinate counts as unset.
        /// </summary>
        private void SetBindingPoint(ref Polygon poly, AnchorPlace place, params Point[] points)
        {
            try
            {
                if (points.Length == 0)
                    return;


                BindingPointEnum bindingPoint = place._BindingPoint;

                // center is the mean of the given points. For (100,50) and (200,70) it is
                // (150,60).
                Point center = Point.Empty;
                foreach (var v in points)
                {
                    center.X += v.X;
                    center.Y += v.Y;
                }
                center.X /= points.Length;
                center.Y /= points.Length;


                if (bindingPoint == BindingPointEnum.TopLeft)
                {
                    if (place.Forced)
                    {
                        poly.TopLeft.X = center.X;
                        poly.TopLeft.Y = center.Y;
                    }
                    else
                    {
                        // LastBindingPoint records which corner the previous binding place
                        // touched, so a run of places on the same corner averages rather than
                        // widens.
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            // The top-left corner only moves up or left. A smaller X or Y replaces
                            // the current one, and so does an unset 0.
                            if (poly.TopLeft.X == 0 || center.X < poly.TopLeft.X)
                            {
                                poly.TopLeft.X = center.X;
                            }
                            if (poly.TopLeft.Y == 0 || center.Y < poly.TopLeft.Y)
                            {
                                poly.TopLeft.Y = center.Y;
                            }
                        }
                        else
                        {
                            // Each further place moves halfway toward the new point. For example,
                            // 100 and then 200 give 150.
                            poly.TopLeft.X += center.X;
                            poly.TopLeft.X /= 2;
                            poly.TopLeft.Y += center.Y;
                            poly.TopLeft.Y /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.TopRight)
                {
                    if (place.Forced)
                    {
                        poly.TopRight.X = center.X;
                        poly.TopRight.Y = center.Y;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            // The top-right corner grows right and up.
                            if (poly.TopRight.X == 0 || center.X > poly.TopRight.X)
                            {
                                poly.TopRight.X = center.X;
                            }
                            if (poly.TopRight.Y == 0 || center.Y < poly.TopRight.Y)
                            {
                                poly.TopRight.Y = center.Y;
                            }
                        }
                        else
                        {
                            poly.TopRight.X += center.X;
                            poly.TopRight.X /= 2;
                            poly.TopRight.Y += center.Y;
                            poly.TopRight.Y /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.BottomLeft)
                {
                    if (place.Forced)
                    {
                        poly.BottomLeft.X = center.X;
                        poly.BottomLeft.Y = center.Y;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            // The bottom-left corner grows left and down.
                            if (poly.BottomLeft.X == 0 || center.X < poly.BottomLeft.X)
                            {
                                poly.BottomLeft.X = center.X;
                            }
                            if (poly.BottomLeft.Y == 0 || center.Y > poly.BottomLeft.Y)
                            {
                                poly.BottomLeft.Y = center.Y;
                            }
                        }
                        else
                        {
                            poly.BottomLeft.X += center.X;
                            poly.BottomLeft.X /= 2;
                            poly.BottomLeft.Y += center.Y;
                            poly.BottomLeft.Y /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.BottomRight)
                {
                    if (place.Forced)
                    {
                        poly.BottomRight.X = center.X;
                        poly.BottomRight.Y = center.Y;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            // The bottom-right corner grows right and down.
                            if (poly.BottomRight.X == 0 || center.X > poly.BottomRight.X)
                            {
                                poly.BottomRight.X = center.X;
                            }
                            if (poly.BottomRight.Y == 0 || center.Y > poly.BottomRight.Y)
                            {
                                poly.BottomRight.Y = center.Y;
                            }
                        }
                        else
                        {
                            poly.BottomRight.X += center.X;
                            poly.BottomRight.X /= 2;
                            poly.BottomRight.Y += center.Y;
                            poly.BottomRight.Y /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.LeftEdge)
                {
                    // With one point, both left corners get its X.
                    int v1 = center.X;
                    int v2 = center.X;

                    if (points.Length >= 2)
                    {
                        // For the vertical edges, X is taken on the line at each corner's Y.
                        v1 = GetXOnLine(points[0], points[1], poly.TopLeft.Y, center.X);
                        v2 = GetXOnLine(points[0], points[1], poly.BottomLeft.Y, center.X);
                    }


                    if (place.Forced)
                    {
                        poly.TopLeft.X = v1;
                        poly.BottomLeft.X = v2;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            if (poly.TopLeft.X == 0 || v1 < poly.TopLeft.X)
                            {
                                poly.TopLeft.X = v1;
                            }
                            if (poly.BottomLeft.X == 0 || v2 < poly.BottomLeft.X)
                            {
                                poly.BottomLeft.X = v2;
                            }
                        }
                        else
                        {
                            poly.TopLeft.X += v1;
                            poly.TopLeft.X /= 2;
                            poly.BottomLeft.X += v2;
                            poly.BottomLeft.X /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.TopEdge)
                {
                    // TopEdge takes Y on the line through the two points at each top corner's X,
                    // so a sloped anchor edge gives a sloped top.
                    int v1 = center.Y;
                    int v2 = center.Y;

                    if (points.Length >= 2)
                    {
                        var straight = new Straight(points[0].X, points[0].Y, points[1].X, points[1].Y);
                        v1 = straight.GetY(poly.TopLeft.X);
                        v2 = straight.GetY(poly.TopRight.X);
                    }

                    if (place.Forced)
                    {
                        poly.TopLeft.Y = v1;
                        poly.TopRight.Y = v2;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            if (poly.TopLeft.Y == 0 || v1 < poly.TopLeft.Y)
                            {
                                poly.TopLeft.Y = v1;
                            }
                            if (poly.TopRight.Y == 0 || v2 < poly.TopRight.Y)
                            {
                                poly.TopRight.Y = v2;
                            }
                        }
                        else
                        {
                            poly.TopLeft.Y += v1;
                            poly.TopLeft.Y /= 2;
                            poly.TopRight.Y += v2;
                            poly.TopRight.Y /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.RightEdge)
                {
                    int v1 = center.X;
                    int v2 = center.X;

                    if (points.Length >= 2)
                    {
                        v1 = GetXOnLine(points[0], points[1], poly.TopRight.Y, center.X);
                        v2 = GetXOnLine(points[0], points[1], poly.BottomRight.Y, center.X);
                    }


                    if (place.Forced)
                    {
                        poly.TopRight.X = v1;
                        poly.BottomRight.X = v2;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            // The right edge only moves outward, to a larger X, unless it is still
                            // unset.
                            if (poly.TopRight.X == 0 || v1 > poly.TopRight.X)
                            {
                                poly.TopRight.X = v1;
                            }
                            if (poly.BottomRight.X == 0 || v2 > poly.BottomRight.X)
                            {
                                poly.BottomRight.X = v2;
                            }
                        }
                        else
                        {
                            poly.TopRight.X += v1;
                            poly.TopRight.X /= 2;
                            poly.BottomRight.X += v2;
                            poly.BottomRight.X /= 2;
                        }
                    }
                }
                else if (bindingPoint == BindingPointEnum.BottomEdge)
                {
                    int v1 = center.Y;
                    int v2 = center.Y;

                    if (points.Length >= 2)
                    {
                        var straight = new Straight(points[0].X, points[0].Y, points[1].X, points[1].Y);
                        v1 = straight.GetY(poly.BottomLeft.X);
                        v2 = straight.GetY(poly.BottomRight.X);
                    }


                    if (place.Forced)
                    {
                        poly.BottomLeft.Y = v1;
                        poly.BottomRight.Y = v2;
                    }
                    else
                    {
                        if (poly.LastBindingPoint != bindingPoint)
                        {
                            if (poly.BottomLeft.Y == 0 || v1 > poly.BottomLeft.Y)
                            {
                                poly.BottomLeft.Y = v1;
                            }
                            if (poly.BottomRight.Y == 0 || v2 > poly.BottomRight.Y)
                            {
                                poly.BottomRight.Y = v2;
                            }
                        }
                        else
                        {
                            poly.BottomLeft.Y += v1;
                            poly.BottomLeft.Y /= 2;
                            poly.BottomRight.Y += v2;
                            poly.BottomRight.Y /= 2;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // This is recorded even when an exception cut the update short.
                poly.LastBindingPoint = place._BindingPoint;
            }
        }

        /// <summary>
        /// Returns the X of line a–b at height y. A horizontal line has no single X for a given Y,
        /// so fallback is used. For example, a = (100,0), b = (120,100) and y = 50 give 110.
        /// </summary>
        private static int GetXOnLine(Point a, Point b, int y, int fallback)
        {
            if (a.Y == b.Y)
                return fallback;
            return (int)(a.X + (y - a.Y) * (double)(b.X - a.X) / (b.Y - a.Y));
        }

        /// <summary>
        /// Scales a rectangle from the template's page size to the current page. For example,
        /// 100,100 on a 1000 px template drawn onto a 2000 px page becomes 200,200. A zero initial
        /// size scales that axis to 0.
        /// </summary>
        private Rectangle RescaleRectangle(Rectangle rect, int initWidth, int initHeigth)
        {
            try
            {
                // After scaling, coordinates are truncated to int. For example, 333 scaled by 1.5
                // gives 499.
                double xs = initWidth == 0 ? 0 : (double)ImageSource.Width / (double)initWidth;
                double ys = initHeigth == 0 ? 0 : (double)ImageSource.Height / (double)initHeigth;

                rect.X = (int)(rect.X * xs);
                rect.Y = (int)(rect.Y * ys);
                rect.Width = (int)(rect.Width * xs);
                rect.Height = (int)(rect.Height * ys);
            }
            catch
            {
            }

            return rect;
        }





        /// <summary>
        /// Clears the used marks that GenerateAttribute and GenerateNormalAttribute set, so the
        /// same blocks can be claimed again.
        /// </summary>
        public void ResetUsedItems()
        {
            cOCRAnchors.Result.ResetUsedItems();
        }


        /// <summary>
        /// Генерация атрибута
        /// </summary>
        /// <param name="name">Название атрибута</param>
        /// <param name="value">Значение</param>
        public void GenerateAttribute(string name, string value)
        {

            try
            {
                // The value is looked up among the document OCR blocks.
                OCRResult.ResultItem[] thisitems = cOCRDoc.Result.GetItemsFromValue(value);
                // Values that lie inside a detected table grid are not turned into attributes.
                if (ItemsInTables(thisitems))
                    return;

                // поиск значения, если полное совпадение
                if (thisitems.Length > 0)
                {
                    GenerateNormalAttribute(name, thisitems);
                    return;
                }


                // поиск значения без пробела
                thisitems = cOCRDoc.Result.GetItemsFromValue(name + value);
                if (ItemsInTables(thisitems))
                    return;
                if (thisitems.Length > 0)
                {
                    // The glued block is marked as used before the attribute is built from it.
                    thisitems.SetUsed();
                    GenerateGluedAttribute(name, value, thisitems.GetString(false));
                }
            }
            catch
            {
            }
        }

        private bool ItemsInTables(OCRResult.ResultItem[] thisitems)
        {
            // проверка на вхождение в таблицы
            if (tableOCR == null)
                return false;
            if (tableOCR.Tables.Count == 0)
                return false;

            foreach (var t in tableOCR.Tables)
            {
                var trect = t.Polygon.ToRectangle();
                foreach (var item in thisitems)
                {
                    // A block counts as inside a table when its centre lies in the grid's bounding
                    // rectangle, and one such block is enough.
                    if (trect.Contains(item.Rect.Center()))
                        return true;
                }
            }

            return false;
        }





        public void GenerateNormalAttribute(string name, OCRResult.ResultItem[] thisitems)
        {
            try
            {
                // Text to the left and to the right of the value becomes the anchors that bound
                // the new attribute.
                var itemsLeft = cOCRAnchors.Result.GetItemsLeftRelative(thisitems, ImageSource.Size);
                var itemsRight = cOCRAnchors.Result.GetItemsRightRelative(thisitems, ImageSource.Size);


                // Marking the items as used keeps later generated attributes from claiming the
                // same blocks.
                thisitems.SetUsed();


                // если нет не имени, ни значения, то генерируем по области весь атрибут
                if (itemsLeft.Length == 0 && itemsRight.Length == 0)
                {
                    // With no neighbours, the attribute is a fixed area in the current page's
                    // pixels, which RescaleRectangle scales to other page sizes.
                    var rect = thisitems.GetRect();

                    var areaAttribute = new JsonPattern.Attribute();
                    areaAttribute.Name = name;

                    areaAttribute.Area = new AreaPlace
                    {
                        X = rect.X,
                        Y = rect.Y,
                        Width = rect.Width,
                        Heigth = rect.Height,
                        InitWidth = ImageSource.Size.Width,
                        InitHeigth = ImageSource.Size.Height
                    };

                    Pattern.Attributes.Add(areaAttribute);
                    return;
                }






                Pattern.Attributes ??= new List<JsonPattern.Attribute>();


                // проверка, что такого атрибута нет
                bool repeat;
                // Name clashes are compared case-insensitively and resolved by appending " New"
                // until the name is unique.
                do
                {
                    repeat = false;
                    foreach (var a in Pattern.Attributes)
                    {
                        if (a.Name.ToLower() == name.ToLower())
                        {
                            name = name + " New";
                            repeat = true;
                            break;
                        }
                    }
                } while (repeat);


                // генерация якорей и атрибутов
                JsonPattern.Anchor? anchor_left = this.AddAnchor(itemsLeft, null);
                // The right anchor is tied to the left one, so it is searched on the same line.
                JsonPattern.Anchor? anchor_right = this.AddAnchor(itemsRight, anchor_left);


                var attribute = new JsonPattern.Attribute();
                attribute.Name = name;

                attribute.Places ??= new List<AnchorPlace>();


                attribute.Places.Clear();
                attribute.Area = AreaPlace.Empty;


                if (anchor_left != null)
                {
                    // The left anchor's right edge is the attribute's left edge, and the right
                    // anchor's left edge is its right edge.
                    attribute.Places.Add(new AnchorPlace
                    {
                        ID = anchor_left.ID,
                        Binding = BindingEnum.Right.ToString()
                    });
                }

                if (anchor_right != null)
                {
                    attribute.Places.Add(new AnchorPlace
                    {
                        ID = anchor_right.ID,
                        Binding = BindingEnum.Left.ToString()
                    });
                }


                Pattern.Attributes.Add(attribute);
            }
            catch
            {
            }
        }


        /// <summary>
        /// For a value glued to its label, the attribute takes its region from a single anchor
        /// matching "name*", bound on both sides to that same anchor.
        /// </summary>
        public void GenerateGluedAttribute(string name, string needvalue, string currentvalue)
        {
            try
            {
                Pattern.Attributes ??= new List<JsonPattern.Attribute>();


                // проверка, что такого атрибута нет
                bool repeat;
                do
                {
                    repeat = false;
                    foreach (var a in Pattern.Attributes)
                    {
                        if (a.Name.ToLower() == name.ToLower())
                        {
                            name = name + " New";
                            repeat = true;
                            break;
                        }
                    }
                } while (repeat);


                // генерация якорей и атрибутов
                var anchor_left = AddAnchor(name + "*");


                var attribute = new JsonPattern.Attribute();
                attribute.Name = name;

                attribute.Places ??= new List<AnchorPlace>();


                attribute.Places.Clear();
                attribute.Area = AreaPlace.Empty;

                // The two places bind the attribute to the left and right edges of the same
                // anchor.
                attribute.Places.Add(new AnchorPlace
                {
                    ID = anchor_left.ID,
                    Binding = BindingEnum.Left.ToString()
                });
                attribute.Places.Add(new AnchorPlace
                {
                    ID = anchor_left.ID,
                    Binding = BindingEnum.Right.ToString()
                });

                Pattern.Attributes.Add(attribute);
            }
            catch
            {
            }
        }



        private JsonPattern.Anchor AddAnchor(string value)
        {
            var new_item = new JsonPattern.Anchor();

            // Reset(true) gives the anchor its default settings before the ID and value are set.
            new_item.Reset(true);
            // New IDs are one more than the value returned by GetNewAnchorID.
            new_item.ID = Pattern.GetNewAnchorID() + 1;

            new_item.Value ??= new List<string>();
            new_item.Value.Add(value);
            new_item.ThisItems = null;

            Pattern.Anchors.Add(new_item);

            return new_item;
        }


        /// <summary>
        /// Reuses an anchor built from the same OCR items. A right-hand anchor is tied to the left
        /// one with a ±20 px vertical window. A left anchor whose text repeats an existing anchor
        /// is placed below that anchor, so it finds the next occurrence.
        /// </summary>
        private JsonPattern.Anchor? AddAnchor(OCRResult.ResultItem[] thisitems, JsonPattern.Anchor anchorLeft)
        {
            if (thisitems == null || thisitems.Length == 0)
                return null;



            // проверка существования якоря
            var exists_item = GetExistsAnchor(thisitems);
            // An anchor already built from exactly these blocks is reused, so one attribute's left
            // anchor can be another's right anchor.
            if (exists_item != null)
                return exists_item;



            var new_item = new JsonPattern.Anchor();

            new_item.Reset(true);
            new_item.ID = Pattern.GetNewAnchorID() + 1;

            new_item.Value ??= new List<string>();
            // The anchor's value is the joined text of its blocks.
            new_item.Value.Add(thisitems.GetString(false));
            new_item.ThisItems = thisitems;


            if (anchorLeft != null)
            {
                new_item.Places.Add(new AnchorPlace
                {
                    ID = anchorLeft.ID,
                    Binding = BindingEnum.Right.ToString(),
                    OffsetY = "+20-20",
                });
            }
            else
            {
                // A left anchor whose text matches an earlier anchor is placed in that anchor's
                // BottomArea.
                var exists_item2 = GetExistsAnchor(new_item);
                if (exists_item2 != null)
                {
                    new_item.Places.Add(new AnchorPlace
                    {
                        ID = exists_item2.ID,
                        Binding = BindingEnum.BottomArea.ToString()
                    });
                }
            }


            Pattern.Anchors.Add(new_item);

            return new_item;
        }



        /// <summary>
        /// Items are compared by reference and in order, so this only matches anchors built in the
        /// same OCR session.
        /// </summary>
        private JsonPattern.Anchor GetExistsAnchor(OCRResult.ResultItem[] thisitems)
        {
            for (int i = Pattern.Anchors.Count - 1; i >= 0; i--)
            {
                var item = Pattern.Anchors[i];
                if (item.ThisItems != null && item.ThisItems.Length == thisitems.Length)
                {
                    int equcounter = 0;
                    for (int j = 0; j < item.ThisItems.Length; j++)
                    {
                        if (item.ThisItems[j] == thisitems[j])
                        {
                            equcounter++;
                        }
                    }

                    if (equcounter == thisitems.Length)
                    {
                        return item;
                    }
                }
            }

            return null;
        }


        private JsonPattern.Anchor GetExistsAnchor(JsonPattern.Anchor newitem)
        {
            // Values are compared as one ';'-joined string, newest anchor first.
            string newvalue = String.Join(";", newitem.Value);

            for (int i = Pattern.Anchors.Count - 1; i >= 0; i--)
            {
                var item = Pattern.Anchors[i];

                string itemvalue = String.Join(";", item.Value);
                if (newvalue == itemvalue)
                {
                    return item;
                }
            }

            return null;
        }


        /// <summary>
        /// Удаляем атрибуты, якоря которых не найдены
        /// </summary>
        /// <returns></returns>
        public bool RemoveIncorrectAttributes()
        {
            bool isResult = false;
            try
            {
                // i steps back after each removal so that no attribute is skipped.
                for (int i = 0; i < Pattern.Attributes.Count; i++)
                {
                    var attr = Pattern.Attributes[i];
                    if (attr._CurrentPolygon.IsEmpty)
                    {
                        RemoveAttribute(attr);
                        isResult = true;
                        i--;
                    }
                    else
                    {
                        // Regions tilted by more than 1 in GetAngle's units are removed as well.
                        double d = attr._CurrentPolygon.GetAngle();
                        if (Math.Abs(d) > 1)
                        {
                            RemoveAttribute(attr);
                            isResult = true;
                            i--;
                        }
                    }
                }
            }
            catch
            {
            }

            return isResult;
        }

        private void RemoveAttribute(JsonPattern.Attribute attr)
        {
            foreach (var place in attr.Places)
            {
                int idanchor = place.ID;
                var usedanc = UsedAnchor(idanchor);
                // Counting includes the attribute being removed, so 1 means the anchor has no
                // other user.
                if (usedanc <= 1)
                {
                    RemoveAnchor(idanchor);
                }
            }
            // The attribute is removed after its anchors are checked, because UsedAnchor counts
            // it.
            Pattern.Attributes.Remove(attr);
        }

        /// <summary>
        /// Place references are counted across all attributes, so an attribute that binds one
        /// anchor twice, as glued attributes do, counts 2.
        /// </summary>
        private int UsedAnchor(int idAnchor)
        {
            int result = 0;
            foreach (var item in Pattern.Attributes)
            {
                foreach (var place in item.Places)
                {
                    if (place.ID == idAnchor)
                        result++;
                }
            }

            return result;
        }

        private void RemoveAnchor(int idAnchor)
        {
            // Only the first anchor with that ID is removed.
            for (int i = 0; i < Pattern.Anchors.Count; i++)
            {
                if (Pattern.Anchors[i].ID == idAnchor)
                {
                    Pattern.Anchors.RemoveAt(i);
                    return;
                }
            }
        }



        /// <summary>
        /// Генерация таблиц
        /// </summary>
        /// <param name="columns"></param>
        public void GenerateDrawingTable(string[] columns)
        {
            try
            {

                // Blocks matching any of the given column header texts are collected here.
                var initems = new List<OCRResult.ResultItem>();

                foreach (var v in columns)
                {
                    var items = cOCRAnchors.Result.GetItemsFromValue(v);
                    if (items.Length > 0)
                    {
                        initems.AddRange(items);
                    }
                }

                if (initems.Count == 0)
                    return;






                // The header line is the text line that holds the most matched blocks.
                Rectangle rectcolumn = GetRectangleColumns(initems.ToArray());

                // Every anchor block inside that line's rectangle is then considered.
                OCRResult.ResultItem[] thisitems = cOCRAnchors.Result.GetItemsInRectangle(rectcolumn);

                var sortedItemsLeft = new List<OCRResult.ResultItem>(thisitems);
                var sortedItemsRight = new List<OCRResult.ResultItem>(thisitems);

                string itemValue;
                // Сортировка по Left
                for (int i = 0; i < sortedItemsLeft.Count; i++)
                {
                    // This is an exchange sort. After each swap, i resets to -1 and the pass
                    // starts over, ending in ascending Left order.
                    if (i + 1 >= sortedItemsLeft.Count)
                        break;

                    if (sortedItemsLeft[i].Rect.Left > sortedItemsLeft[i + 1].Rect.Left)
                    {
                        sortedItemsLeft.Reverse(i, 2);
                        i = -1;
                    }
                }
                // Сортировка по Right
                for (int i = 0; i < sortedItemsRight.Count; i++)
                {
                    if (i + 1 >= sortedItemsRight.Count)
                        break;

                    // This sorts in descending Right order, so the first item is the rightmost.
                    if (sortedItemsRight[i].Rect.Right < sortedItemsRight[i + 1].Rect.Right)
                    {
                        sortedItemsRight.Reverse(i, 2);
                        i = -1;
                    }
                }



                OCRResult.ResultItem firstItem = null;
                OCRResult.ResultItem lastItem = null;

                foreach (var item in sortedItemsLeft)
                {
                    itemValue = item.Text.GetString();
                    // Blocks with fewer than 3 characters are passed over as edges, so short marks
                    // do not set the frame.
                    if (itemValue.Length >= 3)
                    {
                        firstItem = item;
                        break;
                    }
                }
                foreach (var item in sortedItemsRight)
                {
                    itemValue = item.Text.GetString();
                    if (itemValue.Length >= 3)
                    {
                        lastItem = item;
                        break;
                    }
                }



                if (firstItem == null || lastItem == null)
                    return;

                // A single usable block cannot give both a left and a right table edge.
                if (firstItem == lastItem)
                    return;


                // GetRelatedItems widens each edge block to its related blocks, with true for the
                // left edge and false for the right.
                OCRResult.ResultItem[] firstItems = cOCRAnchors.Result.GetRelatedItems(firstItem, true);
                OCRResult.ResultItem[] lastItems = cOCRAnchors.Result.GetRelatedItems(lastItem, false);


                JsonPattern.Anchor? anchor_left = AddAnchor(firstItems, null);
                JsonPattern.Anchor? anchor_right = AddAnchor(lastItems, anchor_left);




                var drawtable = new JsonPattern.DrawingTable();
                drawtable.Reset(true);

                // The frame's top corners are bound to the two header anchors. No ID is set for
                // the bottom corners here.
                drawtable.TopLeft.ID = anchor_left.ID;
                drawtable.TopRight.ID = anchor_right.ID;

                drawtable.TopLeft.Binding = BindingEnum.TopLeft.ToString();
                drawtable.TopRight.Binding = BindingEnum.TopRight.ToString();
                drawtable.BottomRight.Binding = BindingEnum.BottomRight.ToString();
                drawtable.BottomLeft.Binding = BindingEnum.BottomLeft.ToString();

                // The row criterion is set to "2" as text.
                drawtable.CriterionForRows = "2";
                // Normalize and ProcessedAnchors run so that the new anchors have polygons before
                // the table is placed.
                Pattern.Normalize(false);
                ProcessedAnchors();
                ProcessedDrawingTable(drawtable);

                // Column widths come from the header blocks, measured against the placed frame.
                drawtable.ColumnWidths = GenerateColumnWidths(rectcolumn, drawtable._CurrentPolygon.ToRectangle());


                Pattern.DrawingTables.Add(drawtable);


                // A full element pass then runs with the new drawing table in place.
                ProcessingElements(true);
            }
            catch
            {

            }
        }

        private List<string> GenerateColumnWidths(Rectangle rectcolumn, Rectangle currentRect)
        {
            var result = new List<string>();
            var columnx = new List<int>();
            try
            {
                OCRResult.ResultItem[] thisitems = cOCRAnchors.Result.GetItemsInRectangle(rectcolumn);
                List<Rectangle> souperRectResultItems = new List<Rectangle>();
                foreach (var item in thisitems)
                {
                    souperRectResultItems.Add(item.Rect);
                }

                // The criterion is a fixed 2, and never less than 1.
                int criterion = ClassSystem.ToInt32("2");
                if (criterion <= 0)
                    criterion = 1;

                // CorrectListRectX is applied with that criterion before the boundaries are taken.
                souperRectResultItems.CorrectListRectX(criterion);


                for (int index = 0; index < souperRectResultItems.Count; index++)
                {
                    if (index + 1 >= souperRectResultItems.Count)
                        break;

                    // Each column boundary sits midway between neighbouring header blocks. For
                    // example, blocks ending at 300 and starting at 340 give 320. This is then
                    // converted to a percent of the table width measured from the previous
                    // boundary.
                    int c = (souperRectResultItems[index].Right + souperRectResultItems[index + 1].Left) / 2;
                    columnx.Add(c);
                }


                // The boundaries are made relative to the frame's left edge.
                for (int i = 0; i < columnx.Count; i++)
                {
                    columnx[i] = columnx[i] - currentRect.X;
                }

                int prevWidth = 0;
                double summWidth = currentRect.Width;
                for (int i = 0; i < columnx.Count; i++)
                {
                    // Each width is the gap from the previous boundary as a percentage of the
                    // frame width, to one decimal. For example, a 1000 px frame with boundaries at
                    // 250 and 600 gives "25*" and "35*".
                    double variableWidth = ((columnx[i] - prevWidth) * 100.0) / summWidth;
                    result.Add(Math.Round(variableWidth, 1).ToString() + "*");

                    prevWidth = columnx[i];
                }
            }
            catch
            {

            }

            return result;
        }

        private Rectangle GetRectangleColumns(OCRResult.ResultItem[] initems)
        {

            try
            {
                var lines = new List<OneLineItems>();

                // Each block joins the first line it overlaps, or starts a new line.
                foreach (var v in initems)
                {
                    bool newline = true;
                    foreach (var v2 in lines)
                    {
                        if (v2.Contains(v))
                        {
                            newline = false;
                            break;
                        }
                    }

                    if (newline)
                        lines.Add(new OneLineItems(v, ImageSource.Size));
                }

                if (lines.Count == 0)
                    return Rectangle.Empty;

                // This is an exchange sort by block count in descending order, so lines[0] holds
                // the most blocks.
                for (int i = 0; i < lines.Count; i++)
                {
                    if (i + 1 >= lines.Count)
                        break;

                    if (lines[i].Items.Count < lines[i + 1].Items.Count)
                    {
                        lines.Reverse(i, 2);
                        i = -1;
                    }
                }


                // The rectangle of the line with the most blocks becomes the header area.
                return lines[0].Rect;
            }
            catch
            {

            }


            return Rectangle.Empty;
        }


        /// <summary>
        /// Groups OCR blocks into text lines. A line is a full-width band from one block height
        /// above the first block to two heights below it, and it grows as blocks that overlap it
        /// join.
        /// </summary>
        private class OneLineItems
        {
            /// <summary>
            /// Ректенгл строки
            /// </summary>
            public Rectangle Rect { get; set; } = Rectangle.Empty;

            /// <summary>
            /// Список блоков принадлежащих строке
            /// </summary>
            public List<OCRResult.ResultItem> Items { get; set; } = new List<OCRResult.ResultItem>();

            /// <summary>
            /// The image width sets the width of every band.
            /// </summary>
            Size ImageSize = Size.Empty;

            public OneLineItems(OCRResult.ResultItem item, Size imagesize)
            {
                this.ImageSize = imagesize;
                // The band starts one height above the block and is three heights tall. For
                // example, a block at y = 100 with height 20 gives a band from y = 80 to y = 140.
                this.Rect = new Rectangle(0, item.Rect.Top - item.Rect.Height, imagesize.Width, item.Rect.Height + item.Rect.Height * 2);
                Items.Add(item);
            }

            /// <summary>
            /// Проверка, что элемент принадлежит строке
            /// </summary>
            /// <param name="item"></param>
            /// <returns></returns>
            public bool Contains(OCRResult.ResultItem item)
            {
                Rectangle itemrect = item.Rect;
                // A block joins when it intersects the band. The band then grows by the union with
                // a full-width band from one height above that block to its bottom.
                if (this.Rect.IntersectsWith(itemrect))
                {
                    Rectangle tempItem = new(0, item.Rect.Top - item.Rect.Height, this.ImageSize.Width, item.Rect.Height * 2);
                    this.Rect = Rectangle.Union(this.Rect, tempItem);
                    this.Items.Add(item);
                    return true;
                }
                return false;
            }
        }





        /// <summary>
        /// Вычисления прямаугольника, в который входит атрибут
        /// </summary>
        /// <param name="attribute">Атрибут</param>
        /// <param name="rect">Облать, найденная алгоритмом, за которой возможно следует атрибут</param>
        /// <returns>Новая область в которую должен входить атрибут</returns>
        public Rectangle CalculateAttributeArea(JsonPattern.Attribute attribute, Rectangle rect)
        {
            // Turns an absolute rectangle into one relative to the area anchor point, the reverse
            // of CalculateArea. When the point is not found it stays empty and the rectangle is
            // unchanged.
            try
            {

                var point1 = Point.Empty;
                CalculatePoint(attribute.AreaAnchorPlace, ref point1);

                rect.X -= point1.X;
                rect.Y -= point1.Y;

                return rect;
            }
            catch
            {
                return rect;
            }
        }


        /// <summary>
        /// Turns every PDF form field into a FormField attribute. Description keeps the field name
        /// and page as "name|||page". The settings are switched to read the text layer and
        /// annotations on all pages, without rotation or alignment.
        /// </summary>
        public void ImportFormFields()
        {
            try
            {
                // Each form field in the source becomes one FormField attribute.
                var fields = FileSource.GetFormFields();

                foreach (var valuev in fields)
                {
                    var attribute = new JsonPattern.Attribute();
                    attribute.Reset(true);

                    // The alternate name is used as the attribute name when it is present.
                    attribute.Name = valuev.AlternateName.IsNotEmpty() ? valuev.AlternateName : valuev.Name;
                    attribute.DataType = "FormField";
                    attribute.Description = valuev.Name + "|||" + valuev.PageIndex;
                    // The field's current value is stored on _Value at import.
                    attribute._Value = valuev.Value;
                    Pattern.Attributes.Add(attribute);
                }

                Pattern.Setting.AutoRotatedPage = false;
                Pattern.Setting.AutoAlignmentPage = false;
                Pattern.Setting.OCRGetText = "Yes";
                Pattern.Setting.ProcesssingAllPages = true;
                Pattern.Setting.ProcessPdfAnnotation = true;
            }
            catch
            {
            }
        }


    }
}
