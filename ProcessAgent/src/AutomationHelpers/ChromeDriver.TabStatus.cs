/*
 * Tab queries and page actions go to the browser through SendCommand as MessagePacket commands.
 * Each method except WaitCompleted calls Initialize, puts its arguments in a JObject, lets
 * ClassNativeElement.FillJson add to it, stores the serialized JSON in packet.Data and reads
 * packet.Result once SendCommand returns true. A failed send or a caught exception gives null, or
 * nothing for void methods. WaitCompleted builds on GET_currentTabStatus and GET_readyState,
 * polling them once per second until both report a loaded page or the timeout passes.
 */
using Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.IO.Pipes;
using System.Threading;

namespace ProcessAgent.AutomationHelpers
{
    #region [ClassChromeDriver]

    /// <summary>
    /// Api Chrome driver
    /// </summary>
    public partial class ChromeDriver
    {
        /// <summary>
        /// Obtiene TabData de un indice de pestaña.
        /// </summary>
        /// <param name="tabindex"></param>
        /// <returns></returns>
        public static TabData GET_tabData(long tabindex)
        {
            Initialize();
            try
            {
                var packet = MessagePacket.NewMessage("GET_tabData");
                dynamic arguments = new JObject();
                // The tab index is sent as a JSON string, not as a number.
                arguments.tabindex = tabindex.ToString();
                // FillJson runs after the command's own arguments are set and before
                // serialization, so anything it adds goes into the same payload.
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                if (!SendCommand(packet))
                    return null;

                // A deserialization exception is caught below, so a bad reply also gives null.
                return JsonConvert.DeserializeObject<TabData>(packet.Result);
            }
            catch { return null; }
        }

        /// <summary>
        /// Obtiene el estado de una pestaña.
        /// </summary>
        /// <param name="tabindex"></param>
        /// <returns></returns>
        public static TabData GET_tabStatus(long tabindex)
        {
            Initialize();
            try
            {
                var packet = MessagePacket.NewMessage("GET_tabStatus");
                dynamic arguments = new JObject();
                arguments.tabindex = tabindex.ToString();
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                if (!SendCommand(packet))
                    return null;

                // Only the command name differs from GET_tabData, and the reply is read into the
                // same TabData type.
                return JsonConvert.DeserializeObject<TabData>(packet.Result);
            }
            catch { return null; }
        }

        /// <summary>
        /// Obtiene el estado de la pestaña actual.
        /// </summary>
        /// <returns></returns>
        public static TabData GET_currentTabStatus()
        {
            Initialize();
            try
            {
                var packet = MessagePacket.NewMessage("GET_currentTabStatus");
                dynamic arguments = new JObject();
                // No tab index is sent here, so the payload holds only what FillJson adds.
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                if (!SendCommand(packet))
                    return null;

                return JsonConvert.DeserializeObject<TabData>(packet.Result);
            }
            catch { return null; }
        }

        /// <summary>
        /// Espera hasta que pestaña actual haya cargado.
        /// </summary>
        /// <param name="timeout">Tiempo de espera</param>
        public static void WaitCompleted(int timeout)
        {
            TabData tabData = null;

            Stopwatch stopwatch = Stopwatch.StartNew();
            while (true)
            {
                tabData = GET_currentTabStatus();

                // Because of short-circuit evaluation, GET_readyState is queried only after the
                // tab status says the tab is completed.
                if (tabData != null && tabData.IsCompleted && GET_readyState() == "complete")
                {
                    stopwatch.Stop();
                    break;
                }

                // The timeout is checked after each poll, so at least one poll always runs. With a
                // timeout of 2500, polls run at about 0, 1000, 2000 and 3000 ms. The loop exits
                // after the 3000 ms poll, and the caller gets no sign that the wait timed out.
                if (stopwatch.Elapsed.TotalMilliseconds > timeout)
                    break;

                Thread.Sleep(1000);
            }
            stopwatch.Stop();
        }

        /// <summary>
        /// Selecciona una pestaña.
        /// </summary>
        /// <param name="tabindex"></param>
        public static void SET_Tab(long tabindex)
        {
            Initialize();
            try
            {
                var packet = MessagePacket.NewMessage("SET_Tab");
                dynamic arguments = new JObject();
                arguments.tabindex = tabindex.ToString();
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                // The result of SendCommand is ignored, so the caller cannot tell whether the tab
                // was selected.
                SendCommand(packet);
            }
            catch
            {}
        }

        /// <summary>
        /// Ejecuta un script JavaScript visible o invisible.
        /// </summary>
        /// <param name="code64">Código fuente en base64</param>
        /// <param name="timeWait">Tiempo de espera en milisegundos.</param>
        /// <returns></returns>
        public static string SET_execScript(string code64,int timeWait)
        {
            Initialize();

            string Ret = null;
            try
            {
                var packet = MessagePacket.NewMessage("SET_execScript");
                dynamic arguments = new JObject();
                // The code is passed on exactly as received and is not encoded here.
                arguments.code = code64;
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                // timeWait goes to the SendCommand overload that takes a wait time, unlike the
                // other commands.
                if (!SendCommand(packet, timeWait))
                    return null;

                Ret = packet.Result;
            }
            catch
            { }

            // Ret holds packet.Result only when the send succeeded, and stays null after an
            // exception.
            return Ret;
        }

        /// <summary>
        /// Desplaza la página.
        /// </summary>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        public static string SET_scrollPage(int offsetX, int offsetY)
        {
            Initialize();

            string Ret = null;
            try
            {
                var packet = MessagePacket.NewMessage("SET_scrollPage");
                dynamic arguments = new JObject();
                // The offsets are sent as JSON numbers, while tab indexes are sent as strings.
                arguments.offsetX = offsetX;
                arguments.offsetY = offsetY;
                ClassNativeElement.FillJson(arguments);

                packet.Data = arguments.ToString();

                if (!SendCommand(packet))
                    return null;
            }
            catch
            { }

            return Ret;
        }
    }
    #endregion
}
