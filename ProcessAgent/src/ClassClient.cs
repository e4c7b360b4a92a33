/*
 * Manages the server connection at the address and port held by ClassStartMode and tracks
 * connected state with a change event. Each received packet has its BOM removed, is decoded as
 * UTF-8 and is added to a buffer. In that buffer "###" ends a message, and each complete message
 * goes to cWork.AddCommand.
 */
using System.Drawing.Imaging;
using System.Text;
using ClassNetwork;

namespace ProcessAgent
{
    public class ClassClient
    {		
		public ClassClient()
		{
		}

        public event EventHandler? ConnectedChange;

        private bool _IsConnected = false;
        /// <summary>
        /// ConnectedChange fires only when the value actually changes. Repeated false assignments
        /// from Disconnect and the disconnect callback therefore raise it at most once.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                bool befor = _IsConnected;
                _IsConnected = value;
                if (befor != _IsConnected)
                {
                    ConnectedChange?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public ClassNetwork.ClassClient? ThisClient = null;

		/// <summary>
		/// Any existing client is disconnected and dropped first, so every call builds a fresh
		/// client with its own handlers. Any exception reports not connected and returns false.
		/// </summary>
		internal bool Connect()
		{
			try
			{
                if (ThisClient != null)
                {
                    ThisClient.DisconnectFromServer();
                    ThisClient = null;
                }
                if (ThisClient == null)
                {
                    ThisClient = new ClassNetwork.ClassClient(ClassStartMode.ServerAddr, ClassStartMode.ServerPort);
                    ThisClient.OnDataReceivedBytes += ThisClient_OnDataReceivedBytes;
                    ThisClient.OnClientDisconnect += ThisClient_OnClientDisconnect;
                    ThisClient.OnClientConnect += ThisClient_OnClientConnect;
                }
				IsConnected = ThisClient.ConnectToServer();
                return IsConnected;
            }
            catch (Exception)
            {
                IsConnected = false;
                return false;
            }
        }

        internal void Disconnect()
        {
            if (IsConnected) ThisClient.DisconnectFromServer();
            IsConnected = false;
        }

        /// <summary>
        /// Text sent while disconnected is dropped, not queued.
        /// </summary>
        internal void Send(string text)
        {
            if (!IsConnected) return;

            ThisClient.Send(text);
        }

        private void ThisClient_OnClientDisconnect()
        {
            App.cLog.WriteProcessLog($"Server OnClientDisconnect");
            IsConnected = false;
        }

        private void ThisClient_OnClientConnect()
        {
            App.cLog.WriteProcessLog($"Server OnClientConnect");
        }

        StringBuilder ReadDataBuffer = new StringBuilder();

        private void ThisClient_OnDataReceivedBytes(byte[] BufRead, int BufLenght)
        {
            string message;
            // Only the first BufLenght bytes are used, so a reused, larger receive buffer does not
            // leak old bytes into the message.
            byte[] buf = ClassSystem.RemoveBOM(BufRead, BufLenght);
            message = Encoding.UTF8.GetString(buf, 0, buf.Length);

            if (Paths.IsLorrotixTest) App.cLog.WriteProcessLog($"Server OnDataReceivedBytes: " + message);

            ReadData(message);
        }

        /// <summary>
        /// Appends the new text and scans the newly added part plus the two characters before it,
        /// then rescans from the start after each cut. For example, "a###b" queues "a" and keeps
        /// "b" for the next packet. A "###" split across packets is still found because the scan
        /// starts up to two characters before the new text. On any error the buffer is discarded.
        /// </summary>
        public void ReadData(string message)
        {
            try
            {
                int oldLength = ReadDataBuffer.Length;
                ReadDataBuffer.Append(message);

                for (int i = Math.Max(0, oldLength - 2); i < ReadDataBuffer.Length; i++)
                {
                    if (ReadDataBuffer[i] == '#' && i + 1 < ReadDataBuffer.Length && ReadDataBuffer[i + 1] == '#' && i + 2 < ReadDataBuffer.Length && ReadDataBuffer[i + 2] == '#')
                    {
                        // The text before the delimiter goes out as one command. It is empty when
                        // the buffer begins with "###".
                        App.cWork.AddCommand(ReadDataBuffer.ToString(0, i));
                        ReadDataBuffer.Remove(0, i+3);
                        i = -1;
                    }
                }
            }
            catch
            {
                ReadDataBuffer.Clear();
            }
        }
    }
}
