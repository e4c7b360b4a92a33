using Newtonsoft.Json;

namespace ProcessAgent.FileRobot
{
    /// <summary>One argument of a ProcessContainer or robot block (its ProcessArguments JSON).</summary>
    public class Argument
    {
        [JsonProperty("Name")]
        public string Name { get; set; } = "";

        /// <summary>In, Out or InOut.</summary>
        [JsonProperty("Direction")]
        public string Direction { get; set; } = "In";

        [JsonProperty("Expression")]
        public string Expression { get; set; } = "";

        [JsonProperty("Value")]
        public string Value { get; set; } = "";
    }
}
