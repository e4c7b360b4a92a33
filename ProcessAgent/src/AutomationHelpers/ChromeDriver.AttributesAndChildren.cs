/*
 * Asks the browser side about one element, identified by a source index string, for an attribute
 * value, a CSS selector, its bounding rectangle, or its first or last child. Each method puts the
 * index (null sent as empty) and any extra arguments in a JSON object, passes it through
 * ClassNativeElement.FillJson, and sends it as the packet's Data under the command name via
 * SendCommand with 0. The reply is read from msg.Result. A failed send returns null, and any
 * exception is swallowed so the method's initial value is returned.
 */
namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {

    

        /// <summary>
        /// Returns msg.Result unchanged as the attribute text, or null when the send fails or
        /// throws.
        /// </summary>
        public static string GET_getAttribute(string sourceIndex, string attributename)
        {

            string result = null;

            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_getAttribute");
                dynamic data = new Newtonsoft.Json.Linq.JObject();
                data.sourceindex = sourceIndex ?? "";
                data.attributename = attributename;
                ClassNativeElement.FillJson(data);
                msg.Data = data.ToString();
                if (!SendCommand(msg, 0)) return null;
                result = msg.Result;

            }
            catch
            {
            }


            return result;

        }
        /// <summary>
        /// Same request shape as GET_getAttribute but without an attribute name; the selector
        /// string comes back as sent.
        /// </summary>
        public static string GET_cssselector(string sourceIndex)
        {

            string result = null;

            try
            {

                MessagePacket msg = MessagePacket.NewMessage("GET_cssselector");
                dynamic data = new Newtonsoft.Json.Linq.JObject();
                data.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(data);
                msg.Data = data.ToString();
                if (!SendCommand(msg, 0)) return null;
                result = msg.Result;

            }
            catch
            {
            }


            return result;

        }

    

        /// <summary>
        /// Uses App.Scale as the requested scale.
        /// </summary>
        public static string GET_BoundingClientRect(string sourceIndex)
        {
            return GET_BoundingClientRect(sourceIndex, App.Scale);
        }

        public static string GET_BoundingClientRect(string sourceIndex, double requestScale)
        {

            // Starts as an empty string, so an exception yields "" while a failed send yields
            // null; callers need to handle both.
            string result = "";

            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_BoundingClientRect");
                dynamic data = new Newtonsoft.Json.Linq.JObject();
                data.sourceindex = sourceIndex ?? "";
                // Invariant culture keeps the decimal point fixed, so a scale of 1.5 is sent as
                // "1.5" and not "1,5" under comma-decimal locales.
                data.Scale = requestScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
                ClassNativeElement.FillJson(data);
                msg.Data = data.ToString();
                if (!SendCommand(msg, 0)) return null;
                result = msg.Result;

            }
            catch
            {
            }


            return result;
        }

        public static ChromeHTMLElement GET_firstChild(string sourceIndex)
        {

            ChromeHTMLElement result = null;

            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_firstChild");
                dynamic data = new Newtonsoft.Json.Linq.JObject();
                data.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(data);
                msg.Data = data.ToString();
                if (!SendCommand(msg, 0)) return null;
                // The reply is deserialized into a ChromeHTMLElement; malformed JSON throws, is
                // caught, and null is returned.
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<ChromeHTMLElement>(msg.Result);

            }
            catch
            {
            }


            return result;

        }

        /// <summary>
        /// Mirrors GET_firstChild, differing only in the command name.
        /// </summary>
        public static ChromeHTMLElement GET_lastChild(string sourceIndex)
        {

            ChromeHTMLElement result = null;

            try
            {
                MessagePacket msg = MessagePacket.NewMessage("GET_lastChild");
                dynamic data = new Newtonsoft.Json.Linq.JObject();
                data.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(data);
                msg.Data = data.ToString();
                if (!SendCommand(msg, 0)) return null;
                result = Newtonsoft.Json.JsonConvert.DeserializeObject<ChromeHTMLElement>(msg.Result);

            }
            catch
            {
            }


            return result;

        }

    }
}
