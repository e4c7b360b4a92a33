/*
 * Relays messages between a browser extension on standard input and output and local processes
 * connected through three named pipes. Start opens stdio and launches two background threads that
 * share the WorkStop flag. The main thread reads length-prefixed JSON frames, answers the init
 * handshake, and pushes other frames to one pipe. The server thread drains messages received from
 * the pipes and writes them to stdout. The ListTypes queue records which pipe each outgoing
 * message came from, so each reply returns to the same pipe, assuming replies come back in the
 * same order.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NamedPipeWrapper;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Collections;
using System.Text;

namespace ProcessAgentHostMac
{
    public class ClassWork
    {
        /// <summary>
        /// Polled by both threads. Stop only sets it, so each thread ends after its current sleep
        /// or blocking read.
        /// </summary>
        public bool WorkStop = false;

        private Thread MainThread = null;
        private Thread ServerThread = null;
        NamedPipeWrapper.NamedPipeServer<string> ThisServerClient;
        NamedPipeWrapper.NamedPipeServer<string> ThisServerExplorer;
        NamedPipeWrapper.NamedPipeServer<string> ThisServerSelector;
        /// <summary>
        /// Filled by the three pipe message handlers and drained by the server thread;
        /// SynchronizedCollection locks each single call.
        /// </summary>
        SynchronizedCollection<MessageItem> ListSendMessages = new SynchronizedCollection<MessageItem>();

        /// <summary>
        /// Holds the pipe name ("Client", "Explorer" or "Selector") of each message sent to the
        /// extension, in send order; each reply dequeues one to pick its destination pipe.
        /// </summary>
        Queue<string> ListTypes = new Queue<string>();
        internal void Start()
        {
            // Stop sets the flag before it is cleared again, so Start can be called more than
            // once.
            Stop();
            StdIn = Console.OpenStandardInput();
            StdOut = Console.OpenStandardOutput();
            WorkStop = false;
            MainThread = new Thread(MainThreadProcessed);
            MainThread.IsBackground = true;
            MainThread.Start();

            ServerThread = new Thread(ServerThreadProcessed);
            ServerThread.IsBackground = true;
            ServerThread.Start();

        }
        internal void Stop()
        {
            WorkStop = true;
        }
        private void ServerThreadProcessed()
        {
            try
            {
                // Each pipe name ends with App.BrowserSID, so separate hosts get separate pipes.
                ThisServerClient = new NamedPipeWrapper.NamedPipeServer<string>($"ProcessAgentHost{App.BrowserSID}");
                ThisServerClient.ClientConnected += ThisServerClient_ClientConnected;
                ThisServerClient.ClientDisconnected += ThisServerClient_ClientDisconnected;
                ThisServerClient.ClientMessage += ThisServerClient_ClientMessage;
                ThisServerClient.Start();

                ThisServerExplorer = new NamedPipeWrapper.NamedPipeServer<string>($"ProcessAgentExplorerHost{App.BrowserSID}");
                ThisServerExplorer.ClientConnected += ThisServerExplorer_ClientConnected;
                ThisServerExplorer.ClientDisconnected += ThisServerExplorer_ClientDisconnected;
                ThisServerExplorer.ClientMessage += ThisServerExplorer_ClientMessage;
                ThisServerExplorer.Start();

                ThisServerSelector = new NamedPipeWrapper.NamedPipeServer<string>($"ProcessAgentSelectorHost{App.BrowserSID}");
                ThisServerSelector.ClientConnected += ThisServerSelector_ClientConnected;
                ThisServerSelector.ClientDisconnected += ThisServerSelector_ClientDisconnected;
                ThisServerSelector.ClientMessage += ThisServerSelector_ClientMessage;
                ThisServerSelector.Start();

                while (!WorkStop)
                {
                    Thread.Sleep(10);
                    // Takes one message per 10 ms pass, oldest first.
                    if (ListSendMessages.Count > 0)
                    {
                        try
                        {
                            MessageItem dataMessage = ListSendMessages[0];
                            ListSendMessages.RemoveAt(0);
                            // An empty message is dropped without queuing its type, so ListTypes
                            // stays one-to-one with what the extension actually receives.
                            if (!string.IsNullOrEmpty(dataMessage.Message))
                            {
                                // The type is queued before the send, so it is already waiting
                                // when the reply arrives on the main thread.
                                ListTypes.Enqueue(dataMessage.Type);

                                SendMessage(dataMessage.Message);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception e)
            {
                App.cLog.WriteProcessLog(e);
            }
            finally
            {
                ServerThread = null;
            }
        }
        #region Chrome plugin
        private void MainThreadProcessed()
        {
            try
            {
                int wait = 0;
                while (!WorkStop)
                {

                    Thread.Sleep(10);
                    string line;
                    // Read blocks until a full frame arrives or stdin ends, so this inner loop
                    // handles every frame that is available.
                    while ((line = Read()) != null)
                    {
                        if (App.IsChromeTest)
                        {
                            App.cLog.WriteProcessLog("From plugin: " + line);
                        }

                        ProcessReceivedMessage(line);
                        wait = 0;
                    }
                    // The counter only rises when Read returns null, which happens at end of stdin
                    // or on a read error. After 11 such passes in a row, about 110 ms of sleeps,
                    // the process exits.
                    wait++;
                    if (wait > 10)
                    {
                        Stop();
                        App.cLog.WriteProcessLog("Exit");

                        Environment.Exit(0);
                    }
                }
            }
            finally
            {
                MainThread = null;
            }
        }
        Stream StdIn;
        Stream StdOut;
        /// <summary>
        /// Each frame is a 4-byte little-endian length followed by that many bytes of UTF-8 JSON.
        /// </summary>
        string Read()
        {
            string line = "";
            try
            {
                var stdin = StdIn;
                var length = 0;

                var lengthBytes = new byte[4];
                // With throwOnEndOfStream false, end of stream returns fewer than 4 bytes, and
                // Read then returns null.
                if (stdin.ReadAtLeast(lengthBytes, 4, false) == 4)
                {
                    // BitConverter uses the machine's byte order, which matches the little-endian
                    // header on little-endian hosts.
                    length = BitConverter.ToInt32(lengthBytes, 0);


                    byte[] dataByte = new byte[length];
                    stdin.ReadExactly(dataByte, 0, dataByte.Length);
                    line = System.Text.Encoding.UTF8.GetString(dataByte);
                    return line;
                }
            }
            catch (Exception e)
            {
                App.cLog.WriteProcessLog("ReadError: " + line + " : " + e.ToString());
            }
            return null;
        }
        public void SendMessage(string message)
        {
            if (App.IsChromeTest)
            {
                App.cLog.WriteProcessLog("Send to plugin: " + message);
            }
            var bytes = System.Text.Encoding.UTF8.GetBytes(message);
            // Writes the length low byte first, matching what Read expects; 300 bytes give the
            // header 2C 01 00 00.
            StdOut.WriteByte((byte)((bytes.Length >> 0) & 0xFF));
            StdOut.WriteByte((byte)((bytes.Length >> 8) & 0xFF));
            StdOut.WriteByte((byte)((bytes.Length >> 16) & 0xFF));
            StdOut.WriteByte((byte)((bytes.Length >> 24) & 0xFF));
            StdOut.Write(bytes, 0, bytes.Length);
            StdOut.Flush();


        }
        private void ProcessReceivedMessage(string message)
        {
            try
            {
                JObject data = JsonConvert.DeserializeObject<JObject>(message);
                string init = $"{data["init"]}";
                // A frame carrying this fixed init value is echoed back unchanged as the handshake
                // and goes to no pipe.
                if (init == "Привет")
                {
                    SendMessage(message);
                    return;
                }


                string functionCall = (string)data["functionCall"];
                if (functionCall == "RegisterNewlyCreatedWindowId")
                {
                    RegisterNewlyCreatedWindowId(data);
                    return;
                }
                else if (functionCall == "UnregisterWindowId")
                {
                    UnregisterWindowId(data);
                    return;
                }

                // Interpolation turns a missing key into "", so neither value is null and target
                // always takes returnId's text, which is empty when the key is missing.
                string requestId = $"{data["requestId"]}";
                string returnId = $"{data["returnId"]}";
                string target = "";
                if (requestId != null) target = requestId;
                if (returnId != null) target = returnId;




                string type = "Client";
                // With no pending origin, the reply goes to the first connected pipe in the order
                // Client, Explorer, Selector, and to Client when none is connected.
                if (ListTypes.Count == 0)
                {
                    if (ThisServerClient.IsConnected) type = "Client";
                    else if (ThisServerExplorer.IsConnected) type = "Explorer";
                    else if (ThisServerSelector.IsConnected) type = "Selector";
                }
                else type = ListTypes.Dequeue();
                if (type == "Explorer")
                {
                    // Sent as target, ESC, then the raw JSON, the format built by
                    // ClassSystem.ToMessage.
                    ThisServerExplorer.PushMessage(ClassSystem.ToMessage(target, message));
                }
                else if (type == "Selector")
                {
                    ThisServerSelector.PushMessage(ClassSystem.ToMessage(target, message));
                }
                else
                {
                    ThisServerClient.PushMessage(ClassSystem.ToMessage(target, message));
                }
            }
            catch (Exception e)
            {
                App.cLog.WriteProcessLog($"{e.Message} => message: {message}");
            }
        }
        #endregion Chrome plugin
        #region SERVER  

        private void ThisServerClient_ClientConnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Client ClientConnected");
        }
        private void ThisServerClient_ClientDisconnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Client ClientDisconnected");
        }
        private void ThisServerClient_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            if (App.IsChromeTest)
            {
                App.cLog.WriteProcessLog("Client ClientMessage");
            }
            // The part before the first ESC is ignored. Only the second part is queued, and a
            // message without ESC is dropped.
            string[] mess = message.Split((char)27);
            if (mess.Length < 2) return;
            ListSendMessages.Add(new MessageItem { Message = mess[1], Type = "Client" });
        }
        private void ThisServerExplorer_ClientConnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Explorer ClientConnected");
        }
        private void ThisServerExplorer_ClientDisconnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Explorer ClientDisconnected");
        }
        private void ThisServerExplorer_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            if (App.IsChromeTest)
            {
                App.cLog.WriteProcessLog("Explorer ClientMessage");
            }
            // Same splitting as the Client handler, tagged "Explorer" so the reply returns on this
            // pipe.
            string[] mess = message.Split((char)27);
            if (mess.Length < 2) return;
            ListSendMessages.Add(new MessageItem { Message = mess[1], Type = "Explorer" });
        }
        private void ThisServerSelector_ClientConnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Selector ClientConnected");
        }
        private void ThisServerSelector_ClientDisconnected(NamedPipeConnection<string, string> connection)
        {
            App.cLog.WriteProcessLog("Selector ClientDisconnected");
        }
        private void ThisServerSelector_ClientMessage(NamedPipeConnection<string, string> connection, string message)
        {
            if (App.IsChromeTest)
            {
                App.cLog.WriteProcessLog("Selector ClientMessage");
            }
            // Same splitting as the Client handler, tagged "Selector" so the reply returns on this
            // pipe.
            string[] mess = message.Split((char)27);
            if (mess.Length < 2) return;
            ListSendMessages.Add(new MessageItem { Message = mess[1], Type = "Selector" });
        }


        #endregion  SERVER
        void RegisterNewlyCreatedWindowId(JObject data)
        {
            try
            {
                string windowId = (string)data["windowId"];
            }
            catch { }
        }

        void UnregisterWindowId(JObject data)
        {
            try
            {
                string windowId = (string)data["windowId"];
            }
            catch { }
        }
    }
}
