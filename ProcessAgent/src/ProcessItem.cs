using Newtonsoft.Json;

namespace ProcessAgent
{
    /// <summary>A process as the orchestrator lists it (/api/process/read).</summary>
    public class ProcessItem
    {
        [JsonProperty("id")]
        public string id { get; set; } = "";

        [JsonProperty("guid")]
        public string GUID { get; set; } = "";

        [JsonProperty("name")]
        public string Name { get; set; } = "";

        [JsonProperty("description")]
        public string Description { get; set; } = "";

        [JsonProperty("process_version_id")]
        public string process_version_id { get; set; } = "";
    }
}
