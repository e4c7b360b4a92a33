/*
 * Recognizes one page of a scanned document by trying each JSON template registered for its
 * document type and language until one succeeds, then reshapes the extracted Russian fields in
 * place. The constructor indexes template files per language. Processed looks up the template
 * list, runs a MainRecognizePattern over it and copies the first successful result into
 * Attributes, Tables, Anchors and AreaAttributes. PostProcessing must follow on the same instance
 * to normalize those values. The nested ExtractDataRusResult parses tax identifiers out of party
 * text, and it also sums and strips total rows from the first table.
 */
using BasicClasses;
using Helpers;
using MainHelpers;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Text;
using System.Globalization;
using Robot;

namespace OCRModules
{
    public class ClassRecognizeDocument : IDisposable
    {
        /// <summary>
        /// Recognizer is created inside each Processed call and disposed before that call returns,
        /// so it is null between calls.
        /// </summary>
        MainRecognizePattern Recognize = null;

        /// <summary>
        /// These overrides are copied onto the recognizer before each run, and their meaning is
        /// defined by MainRecognizePattern.
        /// </summary>
        public double ReplaceScale { get; set; }
        public int ReplaceHorizCellScale { get; set; }
        public int ReplaceVertCellScale { get; set; }
        public string ReplaceModule { get; set; } = "";
        public string ReplaceLanguages { get; set; } = "";
        public bool AddTableConfidence { get; set; }
        public bool? IgnoreAnchorErrors { get; set; }
        public bool? ProcesssingAllPages { get; set; }
        public bool IsError { get { return !string.IsNullOrEmpty(ErrorMessage); } }
        /// <summary>
        /// Position, in the template list of the last Processed call, of the template that
        /// succeeded, or -1 when none did.
        /// </summary>
        public int IndexPattern { get; set; } = -1;
        public Hashtable Attributes { get; set; }
        public List<DataTable> Tables { get; set; }
        public Hashtable Anchors { get; set; }
        public Hashtable AreaAttributes { get; set; }

        public Hashtable GetAttributes()
        {
            return Attributes;
        }

        /// <summary>
        /// Tables is only set by a successful Processed, so calling this before one makes Count
        /// throw on null.
        /// </summary>
        public DataTable GetItems()
        {
            if (Tables.Count <= 0) return null;
            return Tables[0];
        }

        /// <summary>
        /// Stays empty unless the test flag was set when the constructor ran, and an empty path
        /// turns AddLog into a no-op.
        /// </summary>
        private string FileLog = "";
        public string ErrorMessage = "";

        /// <summary>
        /// Maps each lowercased document type to its template files: the base file first, then its
        /// variants.
        /// </summary>
        private Dictionary<string, List<string>> TemplatesEng = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> TemplatesRus = new Dictionary<string, List<string>>();

        public ClassRecognizeDocument()
        {
            if (Paths.IsLorrotixTest)
            {
                FileLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "sherpa-rpa-data", "log", "RecognizeDocument.log");
            }

            // Both indexes are built once here, so template files added to disk later are not seen
            // by this instance.
            CollectTemplates("Eng", ref TemplatesEng);
            CollectTemplates("Rus", ref TemplatesRus);
        }

        /// <summary>
        /// Files without an underscore become base templates, keyed by their lowercased name. Then
        /// each file whose lowercased name starts with such a key plus an underscore is appended to
        /// that key's list. For example, upd.json gives the key upd, and UPD_2.json joins its list.
        /// Any exception, such as a missing language folder, stops filling and is swallowed, and
        /// types not loaded by then are reported later as unknown.
        /// </summary>
        private void CollectTemplates(string lang, ref Dictionary<string, List<string>> templates)
        {
            try
            {
                templates.Clear();

                string[] files = Directory.GetFiles(Path.Combine(Paths.PathTemplates, lang), "*.json");
                foreach (string d in files)
                {
                    string file = Path.GetFileName(d);
                    // Underscore names are variants, and the second pass attaches them to a base
                    // key.
                    if (file.Contains("_")) continue;

                    string key = Path.GetFileNameWithoutExtension(file).ToLower();
                    templates[key] = new List<string>() { d };
                }

                foreach (KeyValuePair<string, List<string>> kv in templates)
                {
                    string fff = kv.Key + "_";

                    foreach (string d in files)
                    {
                        // Both sides are lowercase, so variant matching ignores case. A variant
                        // whose base file is absent is never loaded.
                        if (Path.GetFileName(d).ToLower().StartsWith(fff))
                        {
                            templates[kv.Key].Add(d);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Tries the templates in list order on the same file and page, and stops at the first that
        /// succeeds. The result properties are only assigned on success, so after a failed call
        /// they keep the values of an earlier call. Check IsError before reading them.
        /// </summary>
        public void Processed(string typeDocument, string lang, string fileDocument, int pageIndex)
        {
            try
            {
                // Releases any recognizer left from before, so each run starts with a new one.
                Dispose();

                ErrorMessage = "";

                string[] templates = GetTemplates(typeDocument, lang);
                // GetTemplates reports an unknown type or language through ErrorMessage and
                // returns null, so this check must come before the loop reads the array.
                if (IsError) return;

                Recognize = new MainRecognizePattern();
                Recognize.ReplaceModule = ReplaceModule;
                Recognize.ReplaceScale = ReplaceScale;
                Recognize.ReplaceHorizCellScale = ReplaceHorizCellScale;
                Recognize.ReplaceVertCellScale = ReplaceVertCellScale;
                Recognize.AddTableConfidence = AddTableConfidence;
                Recognize.IgnoreAnchorErrors = IgnoreAnchorErrors;
                Recognize.ProcesssingAllPages = ProcesssingAllPages;

                IndexPattern = -1;
                for (int kk = 0; kk < templates.Length; kk++)
                {
                    // A failing template is logged and skipped, and the next one is tried.
                    var res = Recognize.ProcessedPattern(fileDocument, pageIndex, templates[kk]);
                    if (res.IsError)
                    {
                        AddLog("ProcessedPattern", res.ErrorMessage);
                        continue;
                    }

                    // The raw results are cast to the shapes that GetAttributes, GetItems and the
                    // post-processing code read.
                    Attributes = (Hashtable)res.RawResult;
                    Tables = (List<DataTable>)res.RawResult2;
                    Anchors = (Hashtable)res.RawResult3;
                    AreaAttributes = (Hashtable)res.RawResult4;

                    IndexPattern = kk;
                    break;
                }

                if (IndexPattern < 0)
                {
                    ErrorMessage = "Document recognition error.";
                }
            }
            catch (Exception ex)
            {
                AddLog(ex);
                ErrorMessage = ex.Message;
            }
            finally
            {
                // Runs on every exit path. Only the recognizer is released, and the copied results
                // stay on this object.
                Dispose();
            }
        }

        /// <summary>
        /// Lowercases both arguments, so lookup ignores case, and only eng and rus are recognized.
        /// For example, ("UPD", "Rus") reads the rus entry for upd. Returns the list as an array,
        /// or null with ErrorMessage set.
        /// </summary>
        private string[] GetTemplates(string typeDocument, string lang)
        {
            typeDocument = typeDocument.ToLower();
            lang = lang.ToLower();

            if (lang == "eng")
            {
                if (!TemplatesEng.ContainsKey(typeDocument))
                {
                    ErrorMessage = "Unknown document type.";
                    return null;
                }

                return TemplatesEng[typeDocument].ToArray();
            }
            if (lang == "rus")
            {
                if (!TemplatesRus.ContainsKey(typeDocument))
                {
                    ErrorMessage = "Unknown document type.";
                    return null;
                }

                return TemplatesRus[typeDocument].ToArray();
            }

            ErrorMessage = "Unknown language.";
            return null;
        }

        private void AddLog(Exception ex)
        {
            AddLog(ex.Message, ex.StackTrace);
        }

        /// <summary>
        /// Appends one line: a timestamp to milliseconds, then the messages joined by " ::: ".
        /// Write failures are swallowed, so logging cannot stop recognition.
        /// </summary>
        private void AddLog(params string[] messages)
        {
            try
            {
                if (FileLog.IsEmpty()) return;
                File.AppendAllText(FileLog, $"{DateTime.Now:dd.MM.yyyy HH:mm:ss.fff} : {string.Join(" ::: ", messages)}{Environment.NewLine}", Encoding.UTF8);
            }
            catch { }
        }

        /// <summary>
        /// Can be called repeatedly, because the field is nulled after release and exceptions from
        /// disposal are swallowed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Recognize?.Dispose();
                Recognize = null;
            }
            catch { }
        }

        /// <summary>
        /// Dispatches on the lowercased type, for Russian only. Other languages and unlisted types
        /// leave the results untouched. It reads Attributes and Tables, so it must follow a
        /// successful Processed.
        /// </summary>
        public void PostProcessing(string typeDocument, string lang)
        {
            typeDocument = typeDocument.ToLower();
            lang = lang.ToLower();

            if (lang == "rus")
            {
                if (typeDocument == "torg12")
                {
                    PostProcessing_TORG12_RUS();
                    return;
                }
                if (typeDocument == "upd")
                {
                    PostProcessing_UPD_RUS();
                    return;
                }
                if (typeDocument == "invoicepayment")
                {
                    PostProcessing_InvoicePayment_RUS();
                    return;
                }
                if (typeDocument == "invoice")
                {
                    PostProcessing_Invoice_RUS();
                    return;
                }
                if (typeDocument == "certificatecompletion")
                {
                    PostProcessing_CertificateCompletion_RUS();
                    return;
                }
                if (typeDocument == "snils")
                {
                    PostProcessing_SNILS_RUS();
                    return;
                }
            }
        }

        /// <summary>
        /// The separate blocks only scope local variables: an exception in one block skips all the
        /// later ones and is logged.
        /// </summary>
        private void PostProcessing_SNILS_RUS()
        {
            try
            {
                {
                    string s = $"{Attributes["Пол"]}";
                    if (s.IsNotEmpty())
                    {
                        // Splitting on each newline character with RemoveEmptyEntries handles both
                        // \r\n and \n line ends. Only the first non-empty line is kept,
                        // title-cased.
                        var chr = Environment.NewLine.ToCharArray();
                        string[] arr = s.Split(chr, StringSplitOptions.RemoveEmptyEntries);
                        if (arr.Length > 0)
                        {
                            Attributes["Пол"] = ToTitleCase(arr[0]);
                        }
                    }
                }
                {
                    string s = $"{Attributes["Номер"]}";
                    if (s.IsNotEmpty())
                    {
                        // Keeps only the first 11 digits, and stores them only if the SNILS check
                        // passes. Otherwise the recognized text stays as it was.
                        s = s.GetNumbers().Left(11);
                        if (Robot.Helpers.check_SNILS(s))
                        {
                            Attributes["Номер"] = s;
                        }
                    }
                }
                {
                    string fio = $"{Attributes["ФИО"]}";
                    if (fio.IsNotEmpty())
                    {
                        string firstname = "";
                        string midlename = "";
                        string lastname = "";
                        var chr = Environment.NewLine.ToCharArray();
                        string[] arr = fio.Split(chr, StringSplitOptions.RemoveEmptyEntries);
                        // Lines containing any digit are skipped. The rest fill surname, first
                        // name and patronymic in that order, and further lines are ignored.
                        foreach (var s in arr)
                        {
                            if (!s.ContainsNumbers())
                            {
                                if (lastname.IsEmpty()) lastname = ToTitleCase(s.Trim());
                                else if (firstname.IsEmpty()) firstname = ToTitleCase(s.Trim());
                                else if (midlename.IsEmpty()) midlename = ToTitleCase(s.Trim());
                            }
                        }

                        // Example: lines A, B and C give the full name "A B C" and the short name
                        // "A B. C.". With only line A, both names are "A".
                        string fullname = lastname;
                        string shortname = lastname;
                        if (firstname.Length > 0)
                        {
                            fullname += " " + firstname;
                            shortname += " " + firstname[0] + ".";
                        }
                        if (midlename.Length > 0)
                        {
                            fullname += " " + midlename;
                            shortname += " " + midlename[0] + ".";
                        }

                        Attributes["ФИО"] = fullname;
                        Attributes["Полное имя"] = fullname;
                        Attributes["Сокращенное имя"] = shortname;
                        Attributes["Фамилия"] = lastname;
                        Attributes["Имя"] = firstname;
                        Attributes["Отчество"] = midlename;
                    }
                }
                {
                    string s = $"{Attributes["Место рождения"]}";
                    if (s.IsNotEmpty())
                    {
                        string b = "";
                        var chr = Environment.NewLine.ToCharArray();
                        string[] arr = s.Split(chr, StringSplitOptions.RemoveEmptyEntries);
                        // Digit-free lines are trimmed and joined with ", ", so lines X and Y give
                        // "X, Y". The rule is the same as for the name above.
                        foreach (var s2 in arr)
                        {
                            if (!s2.ContainsNumbers())
                            {
                                if (b.Length > 0) b += ", ";
                                b += s2.Trim();
                            }
                        }

                        Attributes["Место рождения"] = b;
                    }
                }
            }
            catch (Exception ex)
            {
                AddLog(ex);
            }
        }

        /// <summary>
        /// Takes only the name and INN of each party, since KPP and OGRN are switched off. The two
        /// totals are converted with ClassSystem.ToDecimal.
        /// </summary>
        private void PostProcessing_CertificateCompletion_RUS()
        {
            try
            {
                ExtractDataRusResult result = new ExtractDataRusResult();
                result.NeedKPP = false;
                result.NeedOGRN = false;

                string s = "";

                s = $"{Attributes["Исполнитель"]}";
                if (s.IsNotEmpty())
                {
                    // One result object serves both parties. Extract clears it first, and
                    // AddAttributes copies its values out before the next Extract overwrites them.
                    result.Extract(s);
                    AddAttributes(result, "Исполнитель");
                }

                s = $"{Attributes["Заказчик"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Заказчик");
                }

                Attributes["Итого"] = ClassSystem.ToDecimal(Attributes["Итого"]);
                Attributes["Сумма НДС"] = ClassSystem.ToDecimal(Attributes["Сумма НДС"]);
            }
            catch (Exception ex)
            {
                AddLog(ex);
            }
        }

        /// <summary>
        /// Takes INN and KPP, with no name or OGRN, from the two ИНН/КПП fields. Then it sums the
        /// total rows of the first table into three attributes and removes those rows from that
        /// table. If Tables holds no table, the indexer throws and the error is logged.
        /// </summary>
        private void PostProcessing_Invoice_RUS()
        {
            try
            {
                ExtractDataRusResult result = new ExtractDataRusResult();
                result.NeedName = false;
                result.NeedOGRN = false;

                {
                    string s = $"{Attributes["Продавец. ИНН/КПП"]}";
                    if (s.IsNotEmpty())
                    {
                        result.Extract(s);
                        AddAttributes(result, "Продавец");
                    }

                    s = $"{Attributes["Покупатель. ИНН/КПП"]}";
                    if (s.IsNotEmpty())
                    {
                        result.Extract(s);
                        AddAttributes(result, "Покупатель");
                    }

                    DataTable table = Tables[0];
                    // The sums add onto Summa1 to Summa3, which are zero here: either from
                    // construction or from the Clear inside the last Extract.
                    result.ExtractFromTable(ref table, "Всего к оплате*", "Стоимость товаров, имущественных прав без налога - всего", "Сумма налога, предъявляемая покупателю", "Стоимость товаров, имущественных прав с налогом - всего");
                    Attributes["Итого. Сумма без НДС"] = result.Summa1;
                    Attributes["Итого. НДС"] = result.Summa2;
                    Attributes["Итого. Сумма с НДС"] = result.Summa3;
                }
            }
            catch (Exception ex)
            {
                AddLog(ex);
            }
        }

        /// <summary>
        /// Extracts all four identifier kinds for the supplier and the buyer. Exceptions here are
        /// swallowed without logging.
        /// </summary>
        private void PostProcessing_InvoicePayment_RUS()
        {
            try
            {
                ExtractDataRusResult result = new ExtractDataRusResult();

                string s = "";

                s = $"{Attributes["Поставщик"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Поставщик");
                }

                s = $"{Attributes["Покупатель"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Покупатель");
                }

                Attributes["Итого"] = ClassSystem.ToDecimal(Attributes["Итого"]);
                Attributes["В том числе НДС"] = ClassSystem.ToDecimal(Attributes["В том числе НДС"]);
                Attributes["Всего к оплате"] = ClassSystem.ToDecimal(Attributes["Всего к оплате"]);
            }
            catch { }
        }

        /// <summary>
        /// Same steps and column captions as the invoice handler, writing the same attribute keys.
        /// </summary>
        private void PostProcessing_UPD_RUS()
        {
            try
            {
                ExtractDataRusResult result = new ExtractDataRusResult();
                result.NeedName = false;
                result.NeedOGRN = false;

                {
                    string s = $"{Attributes["Продавец. ИНН/КПП"]}";
                    if (s.IsNotEmpty())
                    {
                        result.Extract(s);
                        AddAttributes(result, "Продавец");
                    }

                    s = $"{Attributes["Покупатель. ИНН/КПП"]}";
                    if (s.IsNotEmpty())
                    {
                        result.Extract(s);
                        AddAttributes(result, "Покупатель");
                    }

                    DataTable table = Tables[0];
                    result.ExtractFromTable(ref table, "Всего к оплате*", "Стоимость товаров, имущественных прав без налога - всего", "Сумма налога, предъявляемая покупателю", "Стоимость товаров, имущественных прав с налогом - всего");
                    Attributes["Итого. Сумма без НДС"] = result.Summa1;
                    Attributes["Итого. НДС"] = result.Summa2;
                    Attributes["Итого. Сумма с НДС"] = result.Summa3;
                }
            }
            catch (Exception ex)
            {
                AddLog(ex);
            }
        }

        /// <summary>
        /// Extracts all identifiers for four parties, then sums the rows matched by "Итого" using
        /// this form's own column captions.
        /// </summary>
        private void PostProcessing_TORG12_RUS()
        {
            try
            {
                ExtractDataRusResult result = new ExtractDataRusResult();

                string s = "";

                s = $"{Attributes["Грузоотправитель"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Грузоотправитель");
                }

                s = $"{Attributes["Грузополучатель"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Грузополучатель");
                }

                s = $"{Attributes["Поставщик"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Поставщик");
                }

                s = $"{Attributes["Плательщик"]}";
                if (s.IsNotEmpty())
                {
                    result.Extract(s);
                    AddAttributes(result, "Плательщик");
                }

                DataTable table = Tables[0];
                result.ExtractFromTable(ref table, "Итого", "Сумма без учета НДС, руб. коп.", "НДС. Сумма, руб. коп.", "Сумма с учетом НДС, руб. коп.");
                Attributes["Итого. Сумма без НДС"] = result.Summa1;
                Attributes["Итого. НДС"] = result.Summa2;
                Attributes["Итого. Сумма с НДС"] = result.Summa3;
            }
            catch (Exception ex)
            {
                AddLog(ex);
            }
        }

        /// <summary>
        /// Keys are the prefix, a period and a space, then the field name, as in "Продавец. ИНН".
        /// Fields that are switched off are not written, so any value already under those keys
        /// stays.
        /// </summary>
        private void AddAttributes(ExtractDataRusResult result, string pref)
        {
            if (result.NeedName)
            {
                Attributes[pref + ". Наименование"] = result.Name;
            }
            if (result.NeedINN)
            {
                Attributes[pref + ". ИНН"] = result.INN;
            }
            if (result.NeedKPP)
            {
                Attributes[pref + ". КПП"] = result.KPP;
            }
            if (result.NeedOGRN)
            {
                Attributes[pref + ". ОГРН"] = result.OGRN;
            }
        }

        /// <summary>
        /// Lowercases first, so all-capital OCR text becomes capitalized words under Russian casing
        /// rules. On any failure, such as null input, the input is returned unchanged.
        /// </summary>
        private string ToTitleCase(string str)
        {
            try
            {
                return CultureInfo.GetCultureInfo("ru-RU").TextInfo.ToTitleCase(str.ToLower());
            }
            catch
            {
                return str;
            }
        }

        /// <summary>
        /// The Need flags choose which identifiers are looked for. The text fields hold the last
        /// extraction, and the sums accumulate across ExtractFromTable.
        /// </summary>
        class ExtractDataRusResult
        {
            public bool NeedName { get; set; } = true;
            public bool NeedINN { get; set; } = true;
            public bool NeedKPP { get; set; } = true;
            public bool NeedOGRN { get; set; } = true;
            public string Name { get; set; } = "";
            public string INN { get; set; } = "";
            public string KPP { get; set; } = "";
            public string OGRN { get; set; } = "";
            public decimal Summa1 { get; set; }
            public decimal Summa2 { get; set; }
            public decimal Summa3 { get; set; }

            internal void Clear()
            {
                Name = "";
                INN = "";
                KPP = "";
                OGRN = "";
                Summa1 = 0;
                Summa2 = 0;
                Summa3 = 0;
            }

            internal void Extract(string value)
            {
                Clear();

                // Normalizing happens before both the name cut and the digit search, so both work
                // on the same text.
                value = ClassSystem.Normalize(value);

                if (NeedName)
                {
                    try
                    {
                        // The name is everything before the first "инн", trimmed, with trailing
                        // commas dropped. When no "инн" is found, the whole text is the name.
                        int index = value.FindValue("инн");
                        if (index >= 0)
                        {
                            Name = value.Substring(0, index).Trim();
                            Name = Name.TrimEnd(',');
                        }
                        else
                        {
                            Name = value;
                        }
                    }
                    catch { }
                }

                if (NeedINN || NeedKPP)
                {
                    try
                    {
                        // Finds standalone runs of 9 to 15 digits, with a five-second timeout. The
                        // length picks the kind: 10 or 12 is an INN, 9 a KPP, 13 or 15 an OGRN,
                        // and 11 or 14 is ignored. A later valid match replaces an earlier one of
                        // the same kind.
                        MatchCollection matches = Regex.Matches(value, @"\b([0-9]{9,15})\b", RegexOptions.IgnoreCase, TimeSpan.FromSeconds(5));
                        foreach (Match match in matches)
                        {
                            string s = match.Value.Trim();
                            if (s.Length == 10 || s.Length == 12)
                            {
                                if (NeedINN)
                                {
                                    if (Robot.Helpers.check_INN(s))
                                    {
                                        INN = s;
                                    }
                                }
                            }
                            if (s.Length == 9)
                            {
                                if (NeedKPP)
                                {
                                    if (Robot.Helpers.check_KPP(s))
                                    {
                                        KPP = s;
                                    }
                                }
                            }
                            // The OGRN is searched only inside this block, so it is found only
                            // when INN or KPP is also requested.
                            if (s.Length == 13 || s.Length == 15)
                            {
                                if (NeedOGRN)
                                {
                                    if (Robot.Helpers.check_OGRN(s))
                                    {
                                        OGRN = s;
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }
            }

            /// <summary>
            /// Walks the rows that FindValue matches to searchValue, adds each row's three column
            /// amounts to the sums and marks the row. Then it deletes the marked rows from the
            /// table in place. A search result of 0 or less ends the walk, so a match in row 0 is
            /// never counted.
            /// </summary>
            internal void ExtractFromTable(ref DataTable table, string searchValue, string columnSumma1, string columnSumma2, string columnSumma3)
            {
                try
                {
                    List<int> removed = new List<int>();

                    int index = table.FindValue(searchValue);
                    while (index > 0 && index < table.Rows.Count)
                    {
                        decimal s1 = table.Rows[index].GetRowDecimal(columnSumma1);
                        decimal s2 = table.Rows[index].GetRowDecimal(columnSumma2);
                        decimal s3 = table.Rows[index].GetRowDecimal(columnSumma3);
                        // When a row's three amounts are all zero, the walk moves to the next row,
                        // which is read without checking it for searchValue.
                        if (s1 == 0 && s2 == 0 && s3 == 0)
                        {
                            index++;
                            continue;
                        }

                        removed.Add(index);

                        Summa1 += s1;
                        Summa2 += s2;
                        Summa3 += s3;

                        int index2 = table.FindValue(searchValue, index + 1);
                        if (index2 <= 0) break;

                        index = index2;
                    }

                    // When nothing was marked, Last throws and the catch leaves the table
                    // unchanged. Otherwise the last marked row and every row after it are removed
                    // first.
                    index = removed.Last();
                    while (index > 0 && index < table.Rows.Count)
                    {
                        table.Rows.RemoveAt(index);
                    }

                    // The other marked rows are removed from the highest index down, so lower
                    // indices stay valid. The last mark now lies past the end and is skipped.
                    // Example: with rows 5 and 9 marked in 12 rows, rows 9 to 11 go and 9 rows
                    // remain. Then index 9 is skipped and row 5 is removed.
                    for (int kk = removed.Count - 1; kk >= 0; kk--)
                    {
                        index = removed[kk];
                        if (index <= 0 || index >= table.Rows.Count) continue;
                        table.Rows.RemoveAt(index);
                    }
                }
                catch { }
            }
        }
    }
}
