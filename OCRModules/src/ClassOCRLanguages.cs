/*
 * Holds a fixed table of recognition languages, each with a display name, a three-letter code and
 * a two-letter code. It turns a user string such as "eng,rus" into Item objects by matching any of
 * those three fields. EngineNotAvailable checks a selection against per-engine lists of
 * three-letter codes, and Item equality compares Code3 only.
 */
using SkiaSharp;
using MainHelpers;

namespace OCRModules;

public class ClassOCRLanguages
{
    public List<Item> Items { get; set; } = new();

    public ClassOCRLanguages()
    {
        Items.Add(new Item { Name = "English", Code3 = "eng", Code2 = "en" });
        Items.Add(new Item { Name = "Russian", Code3 = "rus", Code2 = "ru" });
       
        Items.Add(new Item { Name = "Arabic", Code3 = "ara", Code2 = "ar" });
        Items.Add(new Item { Name = "Azerbaijani", Code3 = "aze", Code2 = "az" });
        Items.Add(new Item { Name = "Bashkir", Code3 = "bak", Code2 = "ba" });
        Items.Add(new Item { Name = "Belarusian", Code3 = "bel", Code2 = "be" });
        Items.Add(new Item { Name = "Bosnian", Code3 = "bos", Code2 = "bs" });
        Items.Add(new Item { Name = "Bulgarian", Code3 = "bul", Code2 = "bg" });
        Items.Add(new Item { Name = "Chinese(Simplified)", Code3 = "chs", Code2 = "zh" }); 
        // GetItem returns the first match, so "zh" resolves to Chinese(Simplified), which is
        // listed before this entry and shares the code "zh".
        Items.Add(new Item { Name = "Chinese(Traditional)", Code3 = "cht", Code2 = "zh" });
        Items.Add(new Item { Name = "Chuvash", Code3 = "chv", Code2 = "cv" });
        Items.Add(new Item { Name = "Croatian", Code3 = "hrv", Code2 = "hr" });
        Items.Add(new Item { Name = "Czech", Code3 = "cze", Code2 = "cs" });
        Items.Add(new Item { Name = "Danish", Code3 = "dan", Code2 = "da" });
        Items.Add(new Item { Name = "Dutch", Code3 = "dut", Code2 = "nl" });
        Items.Add(new Item { Name = "Estonian", Code3 = "est", Code2 = "et" });
        Items.Add(new Item { Name = "Finnish", Code3 = "fin", Code2 = "fi" });
        Items.Add(new Item { Name = "French", Code3 = "fre", Code2 = "fr" });
        Items.Add(new Item { Name = "German", Code3 = "ger", Code2 = "de" });
        Items.Add(new Item { Name = "Greek", Code3 = "gre", Code2 = "el" });
        Items.Add(new Item { Name = "Hungarian", Code3 = "hun", Code2 = "hu" });
        Items.Add(new Item { Name = "Korean", Code3 = "kor", Code2 = "ko" });
        Items.Add(new Item { Name = "Indonesian", Code3 = "ind", Code2 = "id" });
        Items.Add(new Item { Name = "Italian", Code3 = "ita", Code2 = "it" });
        Items.Add(new Item { Name = "Japanese", Code3 = "jpn", Code2 = "ja" });
        Items.Add(new Item { Name = "Kazakh", Code3 = "kaz", Code2 = "kk" });
        Items.Add(new Item { Name = "Kyrgyz", Code3 = "kir", Code2 = "ky" });
        Items.Add(new Item { Name = "Latvian", Code3 = "lav", Code2 = "lv" });
        Items.Add(new Item { Name = "Lithuanian", Code3 = "lit", Code2 = "lt" });
        Items.Add(new Item { Name = "Maltese", Code3 = "mlt", Code2 = "mt" });
        Items.Add(new Item { Name = "Norwegian", Code3 = "nor", Code2 = "no" });
        Items.Add(new Item { Name = "Polish", Code3 = "pol", Code2 = "pl" });
        Items.Add(new Item { Name = "Portuguese", Code3 = "por", Code2 = "pt" });
        Items.Add(new Item { Name = "Romanian", Code3 = "ron", Code2 = "ro" }); 
        Items.Add(new Item { Name = "Serbian", Code3 = "srp", Code2 = "sr" });
        Items.Add(new Item { Name = "Slovak", Code3 = "slk", Code2 = "sk" });
        Items.Add(new Item { Name = "Slovenian", Code3 = "slv", Code2 = "sl" });
        Items.Add(new Item { Name = "Spanish", Code3 = "spa", Code2 = "es" });
        Items.Add(new Item { Name = "Swedish", Code3 = "swe", Code2 = "sv" });
        Items.Add(new Item { Name = "Tajik", Code3 = "tgk", Code2 = "tg" });
        Items.Add(new Item { Name = "Tatar", Code3 = "tat", Code2 = "tt" });
        Items.Add(new Item { Name = "Turkish", Code3 = "tur", Code2 = "tr" });
        Items.Add(new Item { Name = "Uzbek", Code3 = "uzb", Code2 = "uz" });
        // The name is in Cyrillic, so typing the name matches only that exact word; both codes are
        // "sah".
        Items.Add(new Item { Name = "Якутский", Code3 = "sah",Code2 = "sah" });
    }

    /// <summary>
    /// Splits on ',', ';' and '+' and drops empty pieces. Each piece goes through GetItem; unknown
    /// pieces are skipped and duplicates are kept, so "eng,en" yields English twice. If nothing
    /// matched, or a null value made Split throw, the result falls back to English, plus Russian
    /// when Paths.IsRussian is set.
    /// </summary>
    public Item[] GetItems(string value)
    {
        List<Item> langs = new();
        try
        {
            string[] ss = value.Split(new char[] { ',', ';', '+' }, StringSplitOptions.RemoveEmptyEntries);
            ss.ToLower();

            foreach (string s in ss)
            {
                var item = GetItem(s);
                if(item != null) langs.Add(item);
            }
        }
        catch { }

        if (langs.Count == 0)
        {
            langs.Add(GetItem("eng"));
            if (Paths.IsRussian)
                langs.Add(GetItem("rus"));
        }
        return langs.ToArray();
    }

    /// <summary>
    /// Trims and lowercases the input, then compares it with the lowercased Name and with Code3 and
    /// Code2 as stored, which are all lowercase in the table. Returns null when nothing matches.
    /// </summary>
    private Item GetItem(string value)
    {
        value = value.ToLower().Trim();
        foreach (var item in Items)
        {
            if (item.Name.ToLower() == value || item.Code3 == value || item.Code2 == value)
                return item;
        }

        return null;
    }

    /// <summary>
    /// Yandex Vision accepts every language, Tesseract only eng and rus, and OCRSpace the listed
    /// codes. Any other engine gets an empty array. Because these are "is" tests, a subclass of a
    /// checked class gets that class's rule.
    /// </summary>
    internal string[] EngineNotAvailable(ClassOCRBase ocrbase, Item[] languages)
    {
        if (ocrbase is ClassYandexVision)
        {
            return new string[0];
        }

        if (ocrbase is ClassTesseract)
        {
            return languages.GetNotIncludes(new[] { "eng", "rus" });
        }

        if (ocrbase is ClassOCRSpace)
        {
            return languages.GetNotIncludes(new[]
            {
                "eng", "rus", "ara", "bul", "chs", "cht", "hrv", "cze", "dan", "dut", "fin", "fre",
                "ger", "gre", "hun", "kor", "ita", "jpn", "pol", "por", "slv", "spa", "swe", "tur"
            });
        }

        return new string[0];
    }

    public class Item : IEquatable<Item>
    {
        public string Name { get; set; } = "";
        public string Code3 { get; set; } = "";
        public string Code2 { get; set; } = "";

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Only Code3 decides equality; Name and Code2 are ignored.
        /// </summary>
        public bool Equals(Item other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Code3 == other.Code3;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Item);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((Name.GetHashCode() * 397) ^ Code3.GetHashCode()) * 397 ^ Code2.GetHashCode();
            }
        }

        /// <summary>
        /// Two nulls are equal, while a null compared with an instance is not; everything else goes
        /// to Equals, which compares Code3.
        /// </summary>
        public static bool operator ==(Item obj1, Item obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null))
            {
                return false;
            }

            if (ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.Equals(obj2);
        }

        public static bool operator !=(Item obj1, Item obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
