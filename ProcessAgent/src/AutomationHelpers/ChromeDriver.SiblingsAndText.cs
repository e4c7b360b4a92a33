/*
 * Static helpers that query and change page elements through the browser extension: each builds a
 * named MessagePacket, fills a JObject with its arguments, passes it to
 * ClassNativeElement.FillJson, stores the serialized JSON as the message data and calls
 * SendCommand. A successful reply's Result is either deserialized into a ChromeHTMLElement or
 * returned as raw text, while a failed send or any exception yields null. Elements are identified
 * across calls by their sourceindex string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Globalization;

namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {
        #region Element J/S 调用

        /// <summary>
        /// 获取指定点位的元素
        /// </summary>
        public static ChromeHTMLElement GET_elementFromPoint(Point point, double backingScaleFactor)
        {
            ChromeHTMLElement element = null;
            try
            {
                double scale = App.Scale;
                // The screen point is mapped into the extension's coordinate space using the
                // backing scale factor and App.Scale, and App.Scale is sent along with the point.
                var pt = ChromeCoordinateConverter.ToExtensionPoint(point, backingScaleFactor, scale);

                var message = MessagePacket.NewMessage("GET_elementFromPoint");
                dynamic jsonString = new JObject();

                // Invariant culture keeps the decimal point as '.', so 12.5 is sent as "12.5"
                // rather than "12,5" under a comma-decimal locale.
                jsonString.X = pt.X.ToString(CultureInfo.InvariantCulture);
                jsonString.Y = pt.Y.ToString(CultureInfo.InvariantCulture);
                jsonString.Scale = scale.ToString(CultureInfo.InvariantCulture);

                ClassNativeElement.FillJson(jsonString);
                message.Data = jsonString.ToString();
                // A failed send returns null before Result is read.
                if (!SendCommand(message, 0)) return null;

                // Any exception, including malformed JSON in Result, is swallowed by the catch
                // below, leaving element null.
                element = JsonConvert.DeserializeObject<ChromeHTMLElement>(message.Result);
            }
            catch
            {
                // ignored
            }
            return element;
        }

        public static ChromeHTMLElement GET_nextSibling(string sourceIndex)
        {
            ChromeHTMLElement element = null;
            try
            {
                var message = MessagePacket.NewMessage("GET_nextSibling");
                dynamic jsonString = new JObject();
                // A null sourceIndex is sent as an empty string rather than a JSON null.
                jsonString.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(jsonString);
                message.Data = jsonString.ToString();
                if (!SendCommand(message, 0)) return null;
                element = JsonConvert.DeserializeObject<ChromeHTMLElement>(message.Result);
            }
            catch
            {
                // ignored
            }
            return element;
        }

        public static ChromeHTMLElement GET_previousSibling(string sourceIndex)
        {
            ChromeHTMLElement element = null;
            try
            {
                // Same request shape as GET_nextSibling; only the command name differs.
                var message = MessagePacket.NewMessage("GET_previousSibling");
                dynamic jsonString = new JObject();
                jsonString.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(jsonString);
                message.Data = jsonString.ToString();
                if (!SendCommand(message, 0)) return null;
                element = JsonConvert.DeserializeObject<ChromeHTMLElement>(message.Result);
            }
            catch
            {
                // ignored
            }
            return element;
        }

        public static string GET_innerText(string sourceIndex)
        {
            string innerText = null;
            try
            {
                var message = MessagePacket.NewMessage("GET_innerText");
                dynamic jsonString = new JObject();
                jsonString.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(jsonString);
                message.Data = jsonString.ToString();
                if (!SendCommand(message, 0)) return null;
                // The reply is returned as-is, without JSON deserialization.
                innerText = message.Result;
            }
            catch
            {
                // ignored
            }
            return innerText;
        }

        public static void SET_innerText(string sourceIndex, string innerText)
        {
            try
            {
                var message = MessagePacket.NewMessage("SET_innerText");
                dynamic jsonString = new JObject();
                jsonString.sourceindex = sourceIndex ?? "";
                // innerText is assigned unchanged, so a null value becomes a JSON null, unlike
                // sourceindex.
                jsonString.innerText = innerText;
                ClassNativeElement.FillJson(jsonString);
                message.Data = jsonString.ToString();
                // The send result is discarded, so the caller cannot tell whether the text was
                // set.
                SendCommand(message, 0);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// 以 innerText 的值作为 outerText 返回。
        /// </summary>
        public static string GET_outerText(string sourceIndex)
        {
            // Because it delegates fully, it returns null in every case where GET_innerText does.
            return GET_innerText(sourceIndex);
        }

        #endregion
    }
}
