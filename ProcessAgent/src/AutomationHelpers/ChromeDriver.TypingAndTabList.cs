/*
 * Wrappers that send commands through SendCommand and return what comes back. Each method builds a
 * MessagePacket named after its command and sets a JSON string as the packet's Data, then sends it
 * with SendCommand(packet, 0). The element commands put sourceIndex in the payload, defaulting a
 * null to "", and pass it through ClassNativeElement.FillJson before serializing. The tab commands
 * call Initialize first and send empty Data. Callers get packet.Result, either raw or deserialized
 * into ListTabsBlock; a false send or any exception inside the try yields null.
 */
#pragma warning disable CS0168, CS0169, CS8604, CS8632, IDE0060, IDE0079, IDE1006, IDE0090
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.IO.Pipes;
using Newtonsoft.Json;
using NLog;
using System.Runtime.CompilerServices;
using static System.Runtime.InteropServices.JavaScript.JSType;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ProcessAgent.AutomationHelpers
{
    public partial class ChromeDriver
    {
#region ChromeDriver
        /// <summary>
        /// Returns nothing, so a failed send and a caught exception look the same to the caller as
        /// success.
        /// </summary>
        public static void SET_simulateTyping(string sourceIndex, string text, bool selectall)
        {
            try
            { 
                MessagePacket packet = MessagePacket.NewMessage("SET_simulateTyping");
                dynamic input = new JObject();
                input.sourceindex = sourceIndex ?? "";
                input.text = text;
                // A bool's ToString gives "True" or "False", so the flag travels as a string
                // rather than a JSON boolean.
                input.selectall = selectall.ToString();
                // Runs after the command's own fields are set, so anything it adds is written into
                // the same payload before serialization.
                ClassNativeElement.FillJson(input);

                packet.Data = input.ToString();
                // The bool from SendCommand is discarded here, unlike in the GET methods below.
                SendCommand(packet, 0);
            }
            catch { }
        }
        /// <summary>
        /// Returns the raw Result string, or null when the send returns false or an exception is
        /// caught.
        /// </summary>
        public static string GET_SelectValues(string sourceIndex)
        {
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_SelectValues");
                dynamic input = new JObject();
                input.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(input);
                packet.Data = input.ToString();
                // Returning early on a failed send means Result is only read after SendCommand
                // reports success.
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Unlike SET_simulateTyping, this setter returns Result, and it returns null in the same
        /// failure cases as the GET methods.
        /// </summary>
        public static string SET_setOption(string sourceIndex, string text)
        {
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("SET_setOption");
                dynamic input = new JObject();
                input.sourceindex = sourceIndex ?? "";
                input.text = text;
                ClassNativeElement.FillJson(input);
                packet.Data = input.ToString();
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Same request shape as GET_SelectValues, sending only sourceindex plus what FillJson
        /// adds.
        /// </summary>
        public static string GET_AlternateSelectors(string sourceIndex)
        {
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_AlternateSelectors");
                dynamic input = new JObject();
                input.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(input);
                packet.Data = input.ToString();
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }
        /// <summary>
        /// Same request shape as GET_SelectValues; the reply is returned as an unparsed string.
        /// </summary>
        public static string GET_Snapshot(string sourceIndex)
        {
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_Snapshot");
                dynamic input = new JObject();
                input.sourceindex = sourceIndex ?? "";
                ClassNativeElement.FillJson(input);
                packet.Data = input.ToString();
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }
        public static ListTabsBlock GET_listTabs()
        {
            // Called outside the try, so an exception from Initialize reaches the caller instead
            // of becoming null.
            Initialize();
            ListTabsBlock response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_listTabs");
                packet.Data = "";
                if (!SendCommand(packet, 0))
                    return null;
                // Malformed JSON in Result makes deserialization throw, and the catch turns that
                // into a null return.
                response = JsonConvert.DeserializeObject<ListTabsBlock>(packet.Result);
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Takes the same path as GET_listTabs and deserializes the reply into ListTabsBlock as
        /// well.
        /// </summary>
        public static ListTabsBlock GET_currentTab()
        {
            Initialize();
            ListTabsBlock response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_currentTab");
                packet.Data = "";
                if (!SendCommand(packet, 0))
                    return null;
                response = JsonConvert.DeserializeObject < ListTabsBlock>(packet.Result);
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Initializes first like the other tab commands, but returns Result without deserializing
        /// it.
        /// </summary>
        public static string GET_allUrlTitleTab()
        {
            Initialize();
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_allUrlTitleTab");
                packet.Data = "";
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }

        /// <summary>
        /// Same flow as GET_allUrlTitleTab; only the command name differs.
        /// </summary>
        public static string GET_currentUrlTitleTab()
        {
            Initialize();
            string response = null;
            try
            {
                MessagePacket packet = MessagePacket.NewMessage("GET_currentUrlTitleTab");
                packet.Data = "";
                if (!SendCommand(packet, 0))
                    return null;
                response = packet.Result;
            }
            catch { }
            return response;
        }




        #endregion

    }
}
