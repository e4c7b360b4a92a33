using System.Net.Sockets;
using System.Text;

namespace ClassNetwork
{
    public delegate void DataReceivedBytesHandler(byte[] BufRead, int BufLenght);
    public delegate void ClientConnectHandler();
    public delegate void ClientDisconnectHandler();

    /// <summary>
    /// TCP client of the agent's link to the designer (the designer listens, the agent connects).
    /// Text goes out as UTF-8 as it is given; received bytes are handed on as they arrive, and
    /// splitting them into commands is left to the owner.
    /// </summary>
    public class ClassClient : NetCoreServer.TcpClient
    {
        public event DataReceivedBytesHandler OnDataReceivedBytes;
        public event ClientConnectHandler OnClientConnect;
        public event ClientDisconnectHandler OnClientDisconnect;

        public ClassClient(string address, int port) : base(address, port)
        {
        }

        /// <summary>True once connected; false when the server does not answer.</summary>
        public bool ConnectToServer()
        {
            return Connect();
        }

        public void DisconnectFromServer()
        {
            Disconnect();
        }

        public void Send(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            Send(Encoding.UTF8.GetBytes(text));
        }

        protected override void OnConnected()
        {
            OnClientConnect?.Invoke();
        }

        protected override void OnDisconnected()
        {
            OnClientDisconnect?.Invoke();
        }

        protected override void OnReceived(byte[] buffer, long offset, long size)
        {
            var data = new byte[size];
            Buffer.BlockCopy(buffer, (int)offset, data, 0, (int)size);
            OnDataReceivedBytes?.Invoke(data, data.Length);
        }
    }
}
