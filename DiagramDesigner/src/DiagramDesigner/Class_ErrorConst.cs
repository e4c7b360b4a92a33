/*
 * Loads a table of named text constants from the embedded ERRORCONST.csv resource when
 * constructed. Processed swaps each constant name found in a string for its English or Russian
 * text. The language is read from the current culture on every call: a two-letter code of ru picks
 * RU, and anything else picks EN. If the resource cannot be read, Items may stay empty and
 * Processed then returns its input unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DiagramDesigner
{
    //Используется для разбора XAML библиотек блоков
    //Состоит из списка констант в CSV файле
    //В котором наименование константы, значение (EN) и значение (RU)
    //После инициализации выполняется поиск по наименованиям и их замена
    //При компиляции дополнительный файл включается в сборку
    //Headers - наименования столбцов
    //name;en;ru
    //$Const;Some text;Some text on russian
    public class ClassErrorConst
    {
        /// <summary>
        /// Filled once by the constructor. Processed uses whatever the list holds at call time.
        /// </summary>
        public List<ErrorConstItem> Items = new List<ErrorConstItem>();
        public ClassErrorConst()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            try
            {
                var assembly = Assembly.GetExecutingAssembly();
                var resourceName = "DiagramDesigner.Resources.ERRORCONST.csv";
                using (var dt = new DataTable())
                {
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        using (var reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            using (var csvReader = new LumenWorks.Framework.IO.Csv.CsvReader(reader, true, ';'))
                            {
                                dt.Load(csvReader);
                                foreach (DataRow row in dt.Rows)
                                {
                                    ErrorConstItem pl = new ErrorConstItem();
                                    // Columns are read by position, so only their order (name, EN,
                                    // RU) matters, not the header texts.
                                    pl.Name = $"{row[0]}";
                                    pl.EN = $"{row[1]}";
                                    pl.RU = $"{row[2]}";
                                    this.Items.Add(pl);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        internal string Processed(string value)
        {
            string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();
            // Replacements run in list order, so when one name is a prefix of another, such as
            // $Err listed before $ErrText, the shorter one is replaced inside the longer first and
            // the longer one no longer matches. A null value throws once Items has any entry.
            foreach (ErrorConstItem item in this.Items)
            {
                if (value.Contains(item.Name))
                {
                    string gstr = item.EN;
                    if (language == "ru") { gstr = item.RU; }
                    value = value.Replace(item.Name, gstr);
                }
            }
            return value;
        }
    }

    public class ErrorConstItem
    {
        public string Name { get; set; } = "";
        public string EN { get; set; } = "";
        public string RU { get; set; } = "";
    }
}
