/*
 * JSON settings for a PiP client: a launch script, robot arguments and two logout flags. Each
 * field serializes under its own name, the strings default to empty, and the flags default to
 * false.
 */
using Newtonsoft.Json;

namespace ProcessAgent
{
    public class ClassPiPClientSetting
    {
        [JsonProperty("LaunchScript")]
        public string LaunchScript { get; set; } = "";
        [JsonProperty("RobotArguments")]
        public string RobotArguments { get; set; } = "";
        [JsonProperty("LogoutEnabledSuccess")]
        public bool LogoutEnabledSuccess { get; set; }
        [JsonProperty("LogoutEnabledError")]
        public bool LogoutEnabledError { get; set; }
    }
}
