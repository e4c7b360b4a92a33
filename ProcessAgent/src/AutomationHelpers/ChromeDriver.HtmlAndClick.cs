/*
 * Sends element-level commands for a source index through SendCommand. Each method names a command
 * and builds a JSON object whose sourceindex defaults to an empty string. It passes that object to
 * ClassNativeElement.FillJson, serializes it into the packet's Data and sends it. The getters
 * return the packet's Result, or null when sending fails or anything throws, while the setters
 * discard the outcome and swallow every exception.
 */
using NLog;
using Newtonsoft.Json.Linq;

namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {
        /// <summary>
        /// Null comes back both when SendCommand reports failure and when building or sending
        /// throws, so callers cannot tell these cases apart.
        /// </summary>
        public static string GET_innerHTML(string sourceIndex)
        {
            string responsData = null;
            try
            {
                MessagePacket message = MessagePacket.NewMessage("GET_innerHTML");
                dynamic _params = new JObject();
                _params.sourceindex = sourceIndex ?? "";
                // FillJson has to run after the fields are set and before ToString, because Data
                // holds the object's text as of that call and later changes would not be sent.
                ClassNativeElement.FillJson(_params);
                message.Data = _params.ToString();
                if (!SendCommand(message)) return null;
                // Result is read from the same packet instance that was passed to SendCommand.
                responsData = message.Result;
            }
            catch { }
            return responsData;
        }
        public static string GET_outerHTML(string sourceIndex)
        {
            string responsData = null;
            try
            {
                MessagePacket message = MessagePacket.NewMessage("GET_outerHTML");
                dynamic _params = new JObject();
                _params.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(_params);
                message.Data = _params.ToString();
                if (!SendCommand(message)) return null;
                responsData = message.Result;
            }
            catch { }
            return responsData;
        }
        public static string GET_saveImage(string sourceIndex, int _type)
        {
            string responsData = null;
            try
            {
                MessagePacket message = MessagePacket.NewMessage("GET_saveImage");
                dynamic _params = new JObject();
                _params.sourceindex = sourceIndex ?? "";
                // The type is sent as its decimal string, so 3 goes out as "3" rather than as a
                // JSON number.
                _params.type = _type.ToString();
                ClassNativeElement.FillJson(_params);
                message.Data = _params.ToString();
                if (!SendCommand(message)) return null;
                responsData = message.Result;
            }
            catch { }
            return responsData;
        }


        public static void SET_setAttribute(string sourceIndex, string name, string value)
        {
            try
            {
                MessagePacket message = MessagePacket.NewMessage("SET_setAttribute");
                dynamic _params = new JObject();
                _params.sourceindex = sourceIndex ?? "";
                // Unlike sourceindex, name and value get no empty-string default.
                _params.name = name;
                _params.value = value;
                ClassNativeElement.FillJson(_params);
                message.Data = _params.ToString();
                // The boolean from SendCommand is ignored, so a failed set is invisible to the
                // caller.
                SendCommand(message);
            }
            catch { }
        }

        public static void SET_simulateClick(string sourceIndex)
        {
            try
            {
                // Same flow as SET_setAttribute, with the source index as the only field of its
                // own.
                MessagePacket message = MessagePacket.NewMessage("SET_simulateClick");
                dynamic _params = new JObject();
                _params.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(_params);
                message.Data = _params.ToString();
                SendCommand(message);
            }
            catch { }
        }
    }
}
