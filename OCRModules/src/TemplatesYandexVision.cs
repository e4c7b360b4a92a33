/*
 * Turns a passport scan into a table of named fields by sending it, page by page, to the Yandex
 * Vision template recogniser and reading the entities out of its JSON reply. RecognizePassport
 * opens one recogniser for the whole call, loops over the pages of the source file, and collects
 * every field into one shared RecognizeResult under an English or Russian key chosen by lang.
 * After each page it also adds a full and a short name built from that page's name parts.
 * ToTitleCase normalises the case of those name parts. An exception outside the per-page parsing
 * makes the whole call return null.
 */
using System;
using System.Collections;
using System.Globalization;

namespace OCRModules
{
    /// <summary>
    /// Has no fields; each call builds its own result table, file source and recogniser.
    /// </summary>
    public class TemplatesYandexVision
    {
        /// <summary>
        /// Returns null when nothing is recognised or when any error occurs. For a PDF, the pages
        /// are sent one at a time until AddPageIndex reports there are no more.
        /// </summary>
        public Hashtable RecognizePassport(string fileDocument, int OCRTextScale, string lang)
        {
            try
            {
                // One result is shared by all pages, so fields found on any page end up in the
                // same table.
                RecognizeResult recognizeResult = new RecognizeResult();
                ClassFileSource templateFile = new ClassFileSource();
                templateFile.SetNameSource(fileDocument, 1);
                // The factory result is cast with as, so a recogniser of another type leaves
                // yandexVision null, and the first call on it throws into the outer catch, which
                // returns null. The using block disposes the recogniser on every exit path,
                // including the early returns inside the loop.
                using (ClassYandexVision yandexVision = ClassOCRBase.GetOCR("yandex", null, null, null, OCRTextScale, null) as ClassYandexVision)
                {
                    while (true)
                    {
                        // The image name is requested again on every pass of the loop, after
                        // AddPageIndex may have moved the source on to another page.
                        string templateFileName = templateFile.GetFileImage(false);
                        string response = yandexVision.RecognizeTemplates(templateFileName, "passport");
                        // A null response on the first page means failure. On later pages it ends
                        // the loop and keeps what was gathered so far.
                        if (response == null)
                        {
                            if (recognizeResult.Count == 0)
                                return null;
                            else
                                break;
                        }
                        // Errors while parsing one page are caught below and ignored, so control
                        // still reaches the page-advance check at the end of the loop and later
                        // pages are still tried.
                        try
                        {
                            // These are reset for every page, so the full and short names built
                            // below reflect only the name parts found on the current page.
                            string firstName = "";
                            string middleName = "";
                            string lastName = "";
                            // If the reply deserialises to null, reading its results throws, and
                            // the inner catch lets the loop move on to the next page.
                            JsonYandexVision.RootObject rootObject = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonYandexVision.RootObject>(response);
                            // A page without results is skipped and the next page, if any, is
                            // requested.
                            if (rootObject.results == null)
                            {
                                if (templateFile.IsPdf && templateFile.AddPageIndex())
                                    continue;
                                break;
                            }
                            // The reply nests results, then inner results, then text-detection
                            // pages, then entities; a null at any level skips only that branch and
                            // leaves its siblings to be read.
                            foreach (JsonYandexVision.Result results in rootObject.results)
                            {
                                if (results.results == null)
                                    continue;
                                foreach (JsonYandexVision.Result2 result in results.results)
                                {
                                    if (result.textDetection == null || result.textDetection.pages == null)
                                        continue;
                                    foreach (JsonYandexVision.Page page in result.textDetection.pages)
                                    {
                                        if (page.entities == null)
                                            continue;
                                        foreach (JsonYandexVision.Entity entity in page.entities)
                                        {
                                            // Names are title-cased using Russian culture rules.
                                            // Since Add keeps the first value, the earliest page
                                            // that has a field wins.
                                            if (entity.name == "name")
                                            {
                                                firstName = ToTitleCase(entity.text ?? "");
                                                recognizeResult.Add(lang == "en" ? "FirstName" : "Имя", firstName);
                                            }
                                            else if (entity.name == "middle_name")
                                            {
                                                middleName = ToTitleCase(entity.text ?? "");
                                                recognizeResult.Add(lang == "en" ? "MiddleName" : "Отчество", middleName);
                                            }
                                            else if (entity.name == "surname")
                                            {
                                                lastName = ToTitleCase(entity.text ?? "");
                                                recognizeResult.Add(lang == "en" ? "LastName" : "Фамилия", lastName);
                                            }
                                            else if (entity.name == "subdivision")
                                                recognizeResult.Add(lang == "en" ? "SubdivisionCode" : "Код подразделения", entity.text ?? "");
                                            else if (entity.name == "gender")
                                                recognizeResult.Add(lang == "en" ? "Sex" : "Пол", entity.text ?? "");
                                            else if (entity.name == "citizenship")
                                                recognizeResult.Add(lang == "en" ? "CitizenShip" : "Гражданство", entity.text ?? "");
                                            else if (entity.name == "birth_date")
                                                recognizeResult.Add(lang == "en" ? "BirthDate" : "Дата рождения", entity.text ?? "");
                                            else if (entity.name == "birth_place")
                                                recognizeResult.Add(lang == "en" ? "BirthPlace" : "Место рождения", entity.text ?? "");
                                            else if (entity.name == "number")
                                            {
                                                // The first four characters are the series and the
                                                // rest is the number. A five-character string gives
                                                // a series but an empty number.
                                                string str = entity.text ?? "";
                                                string seria = "";
                                                string number = "";
                                                // For "1234567890" the series is "1234" and the
                                                // number is "567890". A four-character string gives
                                                // a series and an empty number, and anything shorter
                                                // than four characters leaves both empty.
                                                if (str.Length >= 4)
                                                    seria = str.Substring(0, 4);
                                                if (str.Length > 5)
                                                    number = str.Substring(4);
                                                // Both keys are added even when their parts are
                                                // empty.
                                                recognizeResult.Add(lang == "en" ? "Series" : "Серия паспорта", seria);
                                                recognizeResult.Add(lang == "en" ? "Number" : "Номер", number);
                                            }
                                            else if (entity.name == "issue_date")
                                                recognizeResult.Add(lang == "en" ? "GivenDate" : "Дата выдачи", entity.text ?? "");
                                            else if (entity.name == "issued_by")
                                                recognizeResult.Add(lang == "en" ? "GivenBy" : "Кем выдано", entity.text ?? "");

                                        }
                                    }
                                }
                            }

                            // The full name is "Surname First Middle" and the short one is
                            // "Surname F. M."; parts that are missing are left out.
                            string fullName = lastName;
                            string shortName = lastName;
                            // With surname "Xx", first name "Yy" and middle name "Zz" this gives
                            // "Xx Yy Zz" and "Xx Y. Z."; with no first name it gives "Xx Zz" and
                            // "Xx Z.".
                            if (firstName.Length > 0)
                            {
                                fullName += " " + firstName;
                                shortName = shortName + " " + firstName[0] + ".";
                            }
                            if (middleName.Length > 0)
                            {
                                fullName += " " + middleName;
                                shortName = shortName + " " + middleName[0] + ".";
                            }
                            // Because Add ignores duplicate keys, the names built from the first
                            // page stay, even if later pages produce a different full name.
                            recognizeResult.Add(lang == "en" ? "FullName" : "Полное имя", fullName);
                            recognizeResult.Add(lang == "en" ? "ShortName" : "Сокращенное имя", shortName);
                        }
                        catch
                        {
                        }
                        // Only a PDF can move on to another page, so any other file is read once.
                        // A PDF's loop also stops as soon as AddPageIndex returns false.
                        if (templateFile.IsPdf && templateFile.AddPageIndex()) 
                            continue;
                        else 
                            break;
                    }
                    // An empty table is reported as null, the same as a failure, so callers cannot
                    // tell the two apart.
                    if (recognizeResult.Count == 0)
                        return null;
                    return recognizeResult.ToHashtable();
                }
            }
            catch (Exception)
            {
                // Any exception here, from the file source, the recogniser request or the cast
                // above, ends the call with null and discards the fields already gathered.
                return null;
            }
        }
        private string ToTitleCase(string str) 
        {
            // The text is lowercased first because TextInfo.ToTitleCase leaves words written
            // entirely in upper case unchanged, so "ABC DEF" becomes "Abc Def" only after
            // lowering. Callers pass entity.text ?? "", so str is never null here, and the ru-RU
            // culture is looked up on each call.
            return CultureInfo.GetCultureInfo("ru-RU").TextInfo.ToTitleCase(str.ToLower());
        }
    }
}
