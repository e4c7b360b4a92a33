// Stand-in for LumenWorks.Framework.IO.Csv.CsvReader: a data reader over delimited text (header row,
// delimiter, quote, escape and comment characters, value trimming), handed on to CsvHelper's
// CsvDataReader so that DataTable.Load can read it. A repeated header name is offered to
// DuplicateHeaderEncountered (DiagramDesigner renames it) before the names are read.
using System.Data;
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

    public class DuplicateHeaderEventArgs : EventArgs
    {
        public DuplicateHeaderEventArgs(string headerName, int index, int existingDuplicateIndex)
        {
            HeaderName = headerName;
            Index = index;
            ExistingDuplicateIndex = existingDuplicateIndex;
        }

        public string HeaderName { get; set; }
        public int Index { get; }
        public int ExistingDuplicateIndex { get; }
    }

    public class CsvReader : CsvHelper.CsvDataReader, IDataReader
    {
        private readonly CsvHelper.CsvReader csv;
        private bool headersChecked;

        public event EventHandler<DuplicateHeaderEventArgs> DuplicateHeaderEncountered;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter, char quote, char escape, char comment, ValueTrimmingOptions trimmingOptions)
            : this(Create(reader, hasHeaders, delimiter, quote, escape, comment, trimmingOptions))
        {
        }

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
            : this(reader, hasHeaders, delimiter, '"', '"', '#', ValueTrimmingOptions.None)
        {
        }

        private CsvReader(CsvHelper.CsvReader csv) : base(csv)
        {
            this.csv = csv;
        }

        // The header record is renamed in place, where CsvDataReader reads the names from.
        private void CheckHeaders()
        {
            if (headersChecked || csv.Context.HeaderRecord == null)
                return;
            headersChecked = true;
            var headers = csv.Context.HeaderRecord;
            for (var i = 0; i < headers.Length; i++)
            {
                var first = Array.IndexOf(headers, headers[i]);
                if (first >= i)
                    continue;
                var e = new DuplicateHeaderEventArgs(headers[i], i, first);
                DuplicateHeaderEncountered?.Invoke(this, e);
                headers[i] = e.HeaderName;
            }
        }

        DataTable IDataReader.GetSchemaTable()
        {
            CheckHeaders();
            return GetSchemaTable();
        }

        string IDataRecord.GetName(int i)
        {
            CheckHeaders();
            return GetName(i);
        }

        int IDataRecord.GetOrdinal(string name)
        {
            CheckHeaders();
            return GetOrdinal(name);
        }

        bool IDataReader.Read()
        {
            CheckHeaders();
            return Read();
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
