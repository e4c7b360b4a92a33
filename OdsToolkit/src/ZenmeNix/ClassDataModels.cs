/*
 * Holds the fields of a document request: error state, read-only and visible flags, process id,
 * id, command and answer text, file and worksheet names. DataResponse adds a DataTable for
 * returned data.
 */
using Newtonsoft.Json;
using System.Data;

namespace ZenmeNix
{
    public class DataRequest
    {
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; } = "";
        public bool ReadOnly { get; set; }
        public bool Visible { get; set; }

        public int ProcessId { get; set; }
        public string Id { get; set; } = "";
        public string Command { get; set; } = "";
        public string Answer { get; set; } = "";
        public string FileName { get; set; } = "";
        public string WorksheetName { get; set; } = "";
    }

    public class DataResponse : DataRequest
    {
        public DataTable DataTable { get; set; }
    }
}
