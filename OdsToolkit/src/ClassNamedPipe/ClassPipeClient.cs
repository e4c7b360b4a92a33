/*
 * Wraps a string named-pipe client that talks to a local server whose pipe name is UniqueId
 * followed by UniqueSID, sending commands and waiting for the matching reply. The connection lives
 * in a static field, so every instance shares it, and Connect must run before SendBackCommand
 * returns anything but null. Messages are fields joined by character 27, with the command name
 * first. The pipe's message handler sets the Received fields that SendBackCommand polls every 10
 * ms until its timeout.
 */
using System;
using System.Collections.Concurrent;
using NamedPipeWrapper;

namespace ClassNamedPipe
{
    /// <summary>
    /// Named pipe client.
    /// </summary>
    public class ClassPipeClient
    {
        /// <summary>
        /// Prefix of the pipe name; with UniqueSID 5 the client connects to "ZenmeNixHost5".
        /// </summary>
        public string UniqueId = "ZenmeNixHost";
        /// <summary>
        /// Used by SendBackCommand when it is given a wait of 0.
        /// </summary>
        private int TimeWaitAnswer = 10000; //Milliseconds

        /// <summary>
        /// Static, so a Connect or Disconnect on any instance replaces or drops the connection for
        /// all of them.
        /// </summary>
        public static NamedPipeClient<string> ThisClient;

        public int UniqueSID;
        /// <summary>
        /// Written by the pipe's message handler and read by the polling loop in SendBackCommand;
        /// it stays true after the first matching reply until the next send resets it.
        /// </summary>
        public bool ReceivedCommand;
        public string ReceivedCommandText;
        public string[] ReceivedCommandResult;

        public bool IsConnected { get { return ThisClient?.IsConnected ?? false; } }
        public bool IsSubscribedEvents { get; internal set; }
        public event EventHandler OnConnectChanged;

        internal bool Connect()
        {
            try
            {
                if (ThisClient != null)
                {
                    ThisClient.Stop();
                    ThisClient = null;
                }
                // "." names the local machine; any earlier client was stopped above, so only one
                // is ever started.
                ThisClient = new NamedPipeClient<string>($"{UniqueId}{UniqueSID}", ".");
                ThisClient.Disconnected += ThisClient_Disconnected;
                ThisClient.Error += ThisClient_Error;
                ThisClient.ServerMessage += ThisClient_ServerMessage;
                ThisClient.Start();
                ThisClient.WaitForConnection(3000);
                // Raised whether or not the wait succeeded; listeners should check IsConnected.
                OnConnectChanged?.Invoke(this, EventArgs.Empty);

                return ThisClient.IsConnected;
            }
            catch { return false; }
        }
        private void ThisClient_Disconnected(NamedPipeConnection<string, string> connection)
        {
            OnConnectChanged?.Invoke(this, EventArgs.Empty);
        }
        private void ThisClient_Error(Exception exception)
        {
            OnConnectChanged?.Invoke(this, EventArgs.Empty);
        }
        private void ThisClient_ServerMessage(NamedPipeConnection<string, string> connection, string message)
        {
            try
            {
                string[] strings = message.Split((char)27);
                if (strings.Length == 0) return;
                // Replies are matched to the pending request only by this first field.
                string commandName = strings[0];

                // Only the first reply whose name matches the pending command is kept; later ones
                // fall through to the else branch.
                if (!ReceivedCommand && commandName == ReceivedCommandText)
                {
                    ReceivedCommand = true;
                    ReceivedCommandResult = strings;
                }
                else
                {
                    // An unmatched message with a single field is answered with its name and
                    // "Error".
                    if (strings.Length < 2) //Received only Command, without Id or param
                        Send(new string[] { commandName, "Error" });
                }
            }
            catch { }
        }

        internal void Disconnect()
        {
            if (ThisClient != null)
            {
                ThisClient.Stop();
                ThisClient = null;
            }
        }

        public string[] SendBackCommand(string command, string param, int timeWait)
        {
            try
            {
                if (ThisClient == null) return null;

                // Cleared before pushing, so a reply left from an earlier command is not returned.
                ReceivedCommand = false;
                ReceivedCommandText = command;
                ReceivedCommandResult = null;

                if (timeWait == 0) timeWait = TimeWaitAnswer;

                // For command "Open" and param "a.ods" this sends "Open", character 27, "a.ods".
                command += (char)27 + param;
                ThisClient.PushMessage(command);

                int ticks = Environment.TickCount;

                while (Environment.TickCount - ticks < timeWait)
                {
                    if (ReceivedCommand) break;
                    System.Threading.Thread.Sleep(10);
                }

                // Still null if no matching reply arrived before the wait ran out.
                return ReceivedCommandResult;
            }
            catch { return null; }
        }

        private static void Send(string[] strings)
        {
            string toSend = "";
            foreach (string item in strings)
                toSend += item + (char)27;
            // Drops the trailing separator, so {"Open","Error"} becomes "Open", character 27,
            // "Error"; an empty array sends "".
            if (toSend.Length > 0) toSend = toSend.Substring(0, toSend.Length - 1);

            ThisClient?.PushMessage(toSend);
        }
    }
}
