// Stand-in for the NetCoreServer package's TcpClient (the package is not served here).
// Only the members its callers use (LorbeBex's ClassDebugRemoteClient, ProcessAgent's ClassNetwork.ClassClient),
// written over System.Net.Sockets: connect, send, a receive loop and the overridable handlers.
using System.Net;
using System.Net.Sockets;

namespace NetCoreServer
{
    public class TcpClient : IDisposable
    {
        private readonly object _sync = new object();
        private Socket _socket;
        private bool _connecting;

        public TcpClient(string address, int port)
        {
            Address = address;
            Port = port;
        }

        public string Address { get; }
        public int Port { get; }
        public bool IsConnected { get; private set; }

        /// <summary>Connects and starts receiving; false (after OnError) when the server does not answer.</summary>
        public virtual bool Connect() => Connect(false);

        /// <summary>
        /// A connect made in the background that fails ends, after OnError, in OnDisconnected, where
        /// a caller (LorbeBex's ClassDebugRemoteClient) tries again.
        /// </summary>
        private bool Connect(bool background)
        {
            lock (_sync)
            {
                if (IsConnected || _connecting) return false;
                _connecting = true;
            }
            Socket socket = null;
            try
            {
                IPAddress ip = IPAddress.TryParse(Address, out var parsed) ? parsed : Dns.GetHostAddresses(Address).First();
                socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                socket.Connect(new IPEndPoint(ip, Port));
            }
            catch (Exception e)
            {
                socket?.Dispose();
                lock (_sync) _connecting = false;
                OnError(e is SocketException se ? se.SocketErrorCode : SocketError.SocketError);
                if (background) OnDisconnected();
                return false;
            }
            lock (_sync)
            {
                _socket = socket;
                IsConnected = true;
                _connecting = false;
            }
            OnConnected();
            var receiver = new Thread(() => ReceiveLoop(socket)) { IsBackground = true, Name = "NetCoreServer.TcpClient" };
            receiver.Start();
            return true;
        }

        /// <summary>Starts connecting in the background; false when already connected or connecting.</summary>
        public virtual bool ConnectAsync()
        {
            lock (_sync)
            {
                if (IsConnected || _connecting) return false;
            }
            Task.Run(() => Connect(true));
            return true;
        }

        /// <summary>Closes the connection; OnDisconnected follows from the receive loop.</summary>
        public virtual bool Disconnect()
        {
            Socket socket;
            lock (_sync)
            {
                socket = _socket;
                if (socket == null) return false;
            }
            try { socket.Shutdown(SocketShutdown.Both); } catch { }
            socket.Close();
            return true;
        }

        public virtual bool DisconnectAsync() => Disconnect();

        /// <summary>Sends the whole buffer; the number of bytes sent, 0 when not connected or on error.</summary>
        public virtual long Send(byte[] buffer)
        {
            Socket socket;
            lock (_sync) socket = IsConnected ? _socket : null;
            if (socket == null) return 0;
            try
            {
                lock (socket)
                {
                    int sent = 0;
                    while (sent < buffer.Length)
                        sent += socket.Send(buffer, sent, buffer.Length - sent, SocketFlags.None);
                    return sent;
                }
            }
            catch (SocketException e)
            {
                OnError(e.SocketErrorCode);
                Disconnect();
                return 0;
            }
            catch (ObjectDisposedException)
            {
                return 0;
            }
        }

        /// <summary>Sends the buffer from a worker thread; false when not connected.</summary>
        public virtual bool SendAsync(byte[] buffer)
        {
            if (!IsConnected) return false;
            Task.Run(() => Send(buffer));
            return true;
        }

        private void ReceiveLoop(Socket socket)
        {
            var buffer = new byte[8192];
            try
            {
                while (true)
                {
                    int size = socket.Receive(buffer);
                    if (size <= 0) break;
                    OnReceived(buffer, 0, size);
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode != SocketError.Interrupted && e.SocketErrorCode != SocketError.OperationAborted && e.SocketErrorCode != SocketError.Shutdown)
                    OnError(e.SocketErrorCode);
            }
            catch (ObjectDisposedException) { }
            lock (_sync)
            {
                if (_socket != socket) return;
                _socket = null;
                IsConnected = false;
            }
            socket.Dispose();
            OnDisconnected();
        }

        protected virtual void OnConnected() { }
        protected virtual void OnDisconnected() { }
        protected virtual void OnError(SocketError error) { }
        protected virtual void OnReceived(byte[] buffer, long offset, long size) { }

        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }
    }
}
