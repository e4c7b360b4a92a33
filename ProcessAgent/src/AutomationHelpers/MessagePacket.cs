/*
 * Builds a JSON message for a named function call, stamps it with a request id taken from a
 * process-wide counter, and serializes it with Json.NET.
 */
using Helpers;
using Newtonsoft.Json;
using System;

namespace ProcessAgent.AutomationHelpers
{
    public class MessagePacket
    {
        [JsonProperty("requestId")]
        public string RequestId { get; set; } = "";
        [JsonProperty("returnId")]
        public string ReturnId { get; set; } = "";
        [JsonProperty("functionCall")]
        public string FunctionCall { get; set; } = "";
        [JsonProperty("data")]
        public string Data { get; set; } = "";
        [JsonProperty("codeVersion")]
        public string CodeVersion { get; set; } = "1";
        [JsonProperty("version")]
        public string Version { get; set; } = "1";
        [JsonProperty("background")]
        public string Background { get; set; } = "";
        [JsonProperty("content")]
        public string Content { get; set; } = "";
        /// <summary>
        /// Marked JsonIgnore, so Serialize never writes it out; it carries a value only on the C#
        /// side.
        /// </summary>
        [JsonIgnore]
        public string Result { get; set; } = "";

        public MessagePacket()
        {
            // Reads the shared counter before incrementing it, so the first packet in the process
            // gets "0" and the next "1". Every MessagePacket created anywhere, including through
            // NewMessage, advances the counter.
            RequestId = ClassNativeElement.requestId.ToString();
            ClassNativeElement.requestId++;
        }

        public static MessagePacket NewMessage(string functionCall)
        {
            MessagePacket message = new MessagePacket() { FunctionCall = functionCall };
            return message;
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
