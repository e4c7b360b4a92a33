/*
 * Drives the current browser tab through named command packets: each method builds a JSON payload,
 * passes it through ClassNativeElement.FillJson, stores the serialized text in MessagePacket.Data
 * and sends it with SendCommand(msg, 0). Most methods call Initialize first, but
 * GET_AssistantSelector and SET_AssistantType do not. Exceptions are swallowed in every method.
 * The setters give no outcome, while the getters read msg.Result only after SendCommand returns
 * true.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {
        /// <summary>
        /// Navigates the current tab to url.
        /// </summary>
        public static void SET_currentTabUrl(string url)
        {
            Initialize(); //检查并加载数据
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_currentTabUrl");
                dynamic p = new JObject();
                // The url is sent Base64-encoded through ClassSystem.ToBase64 rather than as plain
                // text.
                p.url = ClassSystem.ToBase64(url);
                // FillJson runs after the command's own fields are set and before serialization,
                // so anything it adds to p goes out with the packet.
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                // The bool result is ignored, so the caller cannot tell whether navigation was
                // sent.
                SendCommand(msg, 0);
            }
            catch { }
        }
        /// <summary>
        /// Refresh, forward and back reuse the navigation payload shape with an empty url; only the
        /// packet name selects the action.
        /// </summary>
        internal static void SET_currentTabRefresh()
        {
            Initialize(); //检查并加载数据
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_currentTabRefresh");
                dynamic p = new JObject();
                p.url = "";
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }
        internal static void SET_currentTabGoForward()
        {
            Initialize(); //检查并加载数据
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_currentTabGoForward");
                dynamic p = new JObject();
                p.url = "";
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }
        internal static void SET_currentTabGoBack()
        {
            Initialize();
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_currentTabGoBack");
                dynamic p = new JObject();
                p.url = "";
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }
        /// <summary>
        /// Closes the tab with this id; like the other tab commands, a failure is not reported.
        /// </summary>
        public static void SET_removeTab(long tabindex)
        {
            Initialize();
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_removeTab");
                dynamic p = new JObject();
                // The id travels as a string, so 7 is sent as "7".
                p.tabindex = tabindex.ToString();
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }
        /// <summary>
        /// Sends no command-specific fields; the payload holds only what FillJson adds.
        /// </summary>
        public static void SET_removeAllTab()
        {
            Initialize();
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_removeAllTab");
                dynamic p = new JObject();
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }
        /// <summary>
        /// The current tab's document.readyState ("loading", "interactive", "complete"), or null
        /// when the command fails.
        /// </summary>
        public static string GET_readyState()
        {
            Initialize();
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_readyState");
                dynamic p = new JObject();
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                // A false return from SendCommand means no usable reply, so null is returned
                // without reading Result.
                if (!SendCommand(msg, 0)) return null;
                return msg.Result;
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Returns the Result text of the GET_AssistantCrawl command.
        /// </summary>
        public static string GET_AssistantCrawl()
        {
            Initialize(); //检查并加载数据
            string resultstr = "";
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_AssistantCrawl");
                dynamic p = new JObject();
                p.url = "";
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();

                // The outcomes differ: a failed send returns null, but an exception before
                // resultstr is assigned returns the initial empty string.
                if (!SendCommand(msg, 0)) return null;
                resultstr = msg.Result;
            }
            catch { }
            return resultstr;
        }
        /// <summary>
        /// Looks up an element by its id and builds a ChromeHTMLElement from the JSON reply.
        /// </summary>
        public static ChromeHTMLElement GET_AssistantSelector(string elementid)
        {
            ChromeHTMLElement bag = null;
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_AssistantSelector");
                dynamic p = new JObject();
                // A null id is sent as an empty string.
                p.elementid = elementid ?? "";
                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();

                if (!SendCommand(msg, 0)) return null;
                // Invalid JSON in Result throws into the empty catch, so the caller gets null, the
                // same as for a failed send.
                bag = JsonConvert.DeserializeObject<ChromeHTMLElement>(msg.Result);
            }
            catch { }
            return bag;
        }
        /// <summary>
        /// Types text into the element with this id.
        /// </summary>
        public static void SET_AssistantType(string elementid, string text, bool sendenter)
        {
            try
            {
                MessagePacket msg = MessagePacket.NewMessage("SET_AssistantType");
                dynamic p = new JObject();
                p.elementid = elementid ?? "";
                // Unlike the url in SET_currentTabUrl, text is sent as is, without Base64
                // encoding.
                p.text = text;
                // bool.ToString yields "True" or "False", so the flag travels as that capitalized
                // string.
                p.sendenter = sendenter.ToString();

                ClassNativeElement.FillJson(p);
                msg.Data = p.ToString();
                SendCommand(msg, 0);
            }
            catch { }
        }

    }

}
