// Stands in for LumenWorks.Framework.IO.Csv.CsvReader (not served here): a forward-only reader of
// delimited text with an optional header row, read as an IDataReader (e.g. by DataTable.Load).
// The fields are split by CsvHelper's parser.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;

namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// A header name met a second time; the handler may give it another name.
    /// </summary>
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

    public class CsvReader : IDataReader
    {
        private readonly CsvParser parser;
        private readonly bool hasHeaders;
        private string[] headers;
        private string[] current;
        private string[] pending;
        private bool started;
        private bool closed;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            this.hasHeaders = hasHeaders;
            var configuration = new CsvConfiguration(CultureInfo.InvariantCulture)
            {
                Delimiter = delimiter.ToString(),
                BadDataFound = null,
            };
            parser = new CsvParser(reader, configuration);
        }

        public event EventHandler<DuplicateHeaderEventArgs> DuplicateHeaderEncountered;

        /// <summary>
        /// Reads the header row (or, without headers, the first row, kept for Read) once.
        /// </summary>
        private void EnsureHeaders()
        {
            if (started) return;
            started = true;
            var first = parser.Read();
            if (first == null)
            {
                headers = Array.Empty<string>();
                return;
            }
            if (!hasHeaders)
            {
                pending = first;
                headers = new string[first.Length];
                for (int i = 0; i < first.Length; i++) headers[i] = "Column" + i;
                return;
            }
            headers = new string[first.Length];
            var seen = new Dictionary<string, int>();
            for (int i = 0; i < first.Length; i++)
            {
                var name = first[i] ?? "";
                if (seen.TryGetValue(name, out int existing))
                {
                    var e = new DuplicateHeaderEventArgs(name, i, existing);
                    DuplicateHeaderEncountered?.Invoke(this, e);
                    name = e.HeaderName;
                }
                seen[name] = i;
                headers[i] = name;
            }
        }

        public string[] GetFieldHeaders()
        {
            EnsureHeaders();
            return (string[])headers.Clone();
        }

        public bool ReadNextRecord() => Read();

        public bool Read()
        {
            EnsureHeaders();
            if (pending != null)
            {
                current = pending;
                pending = null;
                return true;
            }
            current = parser.Read();
            return current != null;
        }

        public string this[int i] => i < current.Length ? current[i] : "";
        public string this[string name] => this[GetOrdinal(name)];
        object IDataRecord.this[int i] => this[i];
        object IDataRecord.this[string name] => this[name];

        public int FieldCount { get { EnsureHeaders(); return headers.Length; } }
        public int Depth => 0;
        public bool IsClosed => closed;
        public int RecordsAffected => -1;

        public string GetName(int i) { EnsureHeaders(); return headers[i]; }
        public int GetOrdinal(string name)
        {
            EnsureHeaders();
            for (int i = 0; i < headers.Length; i++)
                if (string.Equals(headers[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }

        public Type GetFieldType(int i) => typeof(string);
        public string GetDataTypeName(int i) => typeof(string).Name;
        public object GetValue(int i) => this[i];
        public int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = this[i];
            return n;
        }
        public string GetString(int i) => this[i];
        public bool IsDBNull(int i) => false;

        public DataTable GetSchemaTable()
        {
            EnsureHeaders();
            var schema = new DataTable("SchemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnOrdinal", typeof(int));
            schema.Columns.Add("ColumnSize", typeof(int));
            schema.Columns.Add("DataType", typeof(Type));
            schema.Columns.Add("AllowDBNull", typeof(bool));
            schema.Columns.Add("IsKey", typeof(bool));
            schema.Columns.Add("IsUnique", typeof(bool));
            schema.Columns.Add("IsReadOnly", typeof(bool));
            for (int i = 0; i < headers.Length; i++)
                schema.Rows.Add(headers[i], i, int.MaxValue, typeof(string), true, false, false, false);
            return schema;
        }

        public bool NextResult() => false;

        public void Close()
        {
            closed = true;
            parser.Dispose();
        }

        public void Dispose() => Close();

        public bool GetBoolean(int i) => bool.Parse(this[i]);
        public byte GetByte(int i) => byte.Parse(this[i], CultureInfo.InvariantCulture);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length) => throw new NotSupportedException();
        public char GetChar(int i) => this[i][0];
        public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
        {
            var s = this[i];
            int n = (int)Math.Min(length, s.Length - fieldoffset);
            s.CopyTo((int)fieldoffset, buffer, bufferoffset, n);
            return n;
        }
        public IDataReader GetData(int i) => throw new NotSupportedException();
        public DateTime GetDateTime(int i) => DateTime.Parse(this[i], CultureInfo.InvariantCulture);
        public decimal GetDecimal(int i) => decimal.Parse(this[i], CultureInfo.InvariantCulture);
        public double GetDouble(int i) => double.Parse(this[i], CultureInfo.InvariantCulture);
        public float GetFloat(int i) => float.Parse(this[i], CultureInfo.InvariantCulture);
        public Guid GetGuid(int i) => Guid.Parse(this[i]);
        public short GetInt16(int i) => short.Parse(this[i], CultureInfo.InvariantCulture);
        public int GetInt32(int i) => int.Parse(this[i], CultureInfo.InvariantCulture);
        public long GetInt64(int i) => long.Parse(this[i], CultureInfo.InvariantCulture);
    }
}
