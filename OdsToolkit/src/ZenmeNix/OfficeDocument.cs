/*
 * Holds one office document's exchange state: process, id, file, the command and answer, the pipe
 * connection to answer on, and whether the answer was sent; ToString shows the Id.
 */
using NamedPipeWrapper;

namespace ZenmeNix {
    public class OfficeDocument {
        public bool IsError { get; set; }
        public string ErrorMessage { get; set; } = "";
        public int ProcessId { get; set; }
        public string Id { get; set; } = "";
        public string FileName { get; set; } = "";

        public string Command { get; set; } = "";
        public string Answer { get; set; } = "";
        public NamedPipeConnection<string, string> Connection { get; set; }
        public bool IsSendAnswer { get; set; }

        // Overrides ToString method of our class.
        public override string ToString() => "OfficeDocument {" + Id + "}";
    }
}
