/*
 * JSON payload that names a tool by ID and name and carries request and result strings. Every
 * field serializes under its own property name and defaults to empty rather than null.
 */
using Newtonsoft.Json;

namespace ProcessAgent
{
    public class GenerateProcessArgs
    {
        [JsonProperty("ToolId")]
        public string ToolId { get; set; } = "";
        [JsonProperty("ToolName")]
        public string ToolName { get; set; } = "";
        [JsonProperty("Request")]
        public string Request { get; set; } = "";
        [JsonProperty("Result")]
        public string Result { get; set; } = "";
    }
}
