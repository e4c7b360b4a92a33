/*
 * Sends cookie requests for a browser tab or URL as JSON payloads inside a MessagePacket through
 * SendCommand. Each method names its command, adds its fields, lets ClassNativeElement.FillJson
 * add to the same object, and then sends. Only Get_cookies reads a reply, parsing the packet's
 * Result as a CookieRawData array. All three swallow exceptions, so a caller sees failure only as
 * a null return from Get_cookies.
 */
using NamedPipeWrapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Sockets;
using System.Xml.Serialization;

namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {
        public static NamedPipeClient<string> ThisClient = null;
        private static object SendCommandLock = new object();
        private static bool IsInitialize = false;
        private static bool IsLoadedScript = false;
        public static object InitializeLock = new object();
        public static MessagePacket MessageOnProductVersionChanged = null;
        public static string UniqueId = "ProcessAgentHost";
        public static int UniqueSID = 0;
        private static string SherpaRPA_background = null;
        private static string SherpaRPA_content = null;
        private static int TimeWaitAnswer = 10000;

        /// <summary>
        /// Returns null if the send fails or if building, sending or parsing throws.
        /// </summary>
        public static CookieRawData[] Get_cookies(long tabindex, string url)
        {
            CookieRawData[] output = null;

            try
            {
                MessagePacket response_message = MessagePacket.NewMessage("Get_cookies");

                dynamic data = new JObject();
                // The tab index is sent as a string, so 3 becomes "3".
                data.tabindex = tabindex.ToString();
                data.url = url;
                ClassNativeElement.FillJson(data);
                response_message.Data = data.ToString();
                if (!SendCommand(response_message, 0)) return null;
                // The reply is read from the same packet that was sent, so SendCommand must fill
                // Result before it returns true.
                output = JsonConvert.DeserializeObject<CookieRawData[]>(response_message.Result);
            }
            catch { }

            return output;
        }

        public static void Set_cookies(string url, CookieRawData[] listRawCookies)
        {
            try
            {
                MessagePacket response_message = MessagePacket.NewMessage("Set_cookies");

                dynamic data = new JObject();
                data.url = url;
                // The cookie array becomes a JSON string stored in a string field, so the payload
                // holds JSON text inside JSON.
                data.listcookies = JsonConvert.SerializeObject(listRawCookies);
                ClassNativeElement.FillJson(data);
                response_message.Data = data.ToString();
                // The return value is not checked, so a failed send gives the caller no signal.
                SendCommand(response_message, 0);
            }
            catch { }
        }

        public static void Remove_cookies(string url, string listnames)
        {
            try
            {
                MessagePacket response_message = MessagePacket.NewMessage("Remove_cookies");

                dynamic data = new JObject();
                data.url = url;
                data.listnames = listnames;
                ClassNativeElement.FillJson(data);
                response_message.Data = data.ToString();
                SendCommand(response_message, 0);
            }
            catch { }
        }
    }
}
