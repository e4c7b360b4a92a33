// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader: a data reader over delimited text (header row,
// delimiter, quote, escape and comment characters, value trimming), handed on to CsvHelper's
// CsvDataReader so that DataTable.Load can read it.
using System.Globalization;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    public enum ValueTrimmingOptions
    {
        None = 0,
        UnquotedOnly = 1,
        QuotedOnly = 2,
        All = UnquotedOnly | QuotedOnly,
    }

    public class CsvReader : CsvHelper.CsvDataReader
    {
        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
            : base(Create(reader, hasHeaders, delimiter, quote, escape, comment, trimmingOptions))
        {
        }

        private static CsvHelper.CsvReader Create(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
        {
            var config = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                HasHeaderRecord = hasHeaders,
                Delimiter = delimiter.ToString(),
                Quote = quote,
                Escape = escape,
                Comment = comment,
                AllowComments = true,
                TrimOptions = trimmingOptions == ValueTrimmingOptions.None ? TrimOptions.None : TrimOptions.Trim,
                // Short rows and stray quotes are read as they stand.
                MissingFieldFound = null,
                BadDataFound = null,
            };
            return new CsvHelper.CsvReader(reader, config);
        }
    }
}
