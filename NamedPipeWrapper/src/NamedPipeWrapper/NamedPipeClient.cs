using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using NamedPipeWrapper.IO;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Connects to a <see cref="NamedPipeServer{TReadWrite}"/> by its pipe name and exchanges
    /// messages with it.
    /// </summary>
    /// <typeparam name="TReadWrite">The type of message read from and written to the server.</typeparam>
    public class NamedPipeClient<TReadWrite>
        where TReadWrite : class
    {
        /// <summary>
        /// When the server goes away, connect again as soon as it is back. On by default.
        /// </summary>
        public bool AutoReconnect { get; set; } = true;

        /// <summary>
        /// Raised on a pipe thread for every message the server sends.
        /// </summary>
        public event ConnectionMessageEventHandler<TReadWrite, TReadWrite> ServerMessage;

        /// <summary>
        /// Raised on a pipe thread when the connection to the server ends.
        /// </summary>
        public event ConnectionEventHandler<TReadWrite, TReadWrite> Disconnected;

        public event PipeExceptionEventHandler Error;

        public bool IsConnected => _connection?.IsConnected ?? false;

        private readonly string _pipeName;
        private readonly string _serverName;
        private NamedPipeConnection<TReadWrite, TReadWrite> _connection;
        private readonly ManualResetEventSlim _connected = new ManualResetEventSlim(false);
        private CancellationTokenSource _cancel = new CancellationTokenSource();
        private volatile bool _closedExplicitly;

        /// <param name="pipeName">The name the server was started with.</param>
        /// <param name="serverName">"." for this machine.</param>
        public NamedPipeClient(string pipeName, string serverName = ".")
        {
            _pipeName = pipeName;
            _serverName = serverName;
        }

        /// <summary>
        /// Starts connecting on a background thread and returns at once; the connection waits for
        /// the server if it is not there yet.
        /// </summary>
        public void Start()
        {
            _closedExplicitly = false;
            if (_cancel.IsCancellationRequested) _cancel = new CancellationTokenSource();
            var worker = new Worker();
            worker.Error += OnError;
            worker.DoWork(ListenSync);
        }

        /// <summary>
        /// Sends the message to the server; it is dropped when there is no connection.
        /// </summary>
        public void PushMessage(TReadWrite message)
        {
            _connection?.PushMessage(message);
        }

        /// <summary>
        /// Closes the connection, or stops waiting for the server, and does not reconnect.
        /// </summary>
        public void Stop()
        {
            _closedExplicitly = true;
            _cancel.Cancel();
            _connection?.Close();
        }

        /// <summary>
        /// Blocks until connected or until the timeout passes; true when connected.
        /// </summary>
        public bool WaitForConnection(int millisecondsTimeout)
        {
            return _connected.Wait(millisecondsTimeout);
        }

        public void WaitForConnection()
        {
            _connected.Wait();
        }

        private void ListenSync()
        {
            while (true)
            {
                try
                {
                    Connect();
                    return;
                }
                catch (OperationCanceledException) when (_closedExplicitly)
                {
                    return;
                }
                catch (IOException) when (AutoReconnect && !_closedExplicitly)
                {
                    // The server closed the pipe between the two steps (it is stopping); try
                    // again until it is back.
                    Thread.Sleep(100);
                }
            }
        }

        private void Connect()
        {
            // The server's pipe answers with the name of the pipe this client talks on.
            var handshakePipe = CreatePipe(_pipeName);
            handshakePipe.ConnectAsync(_cancel.Token).GetAwaiter().GetResult();
            var handshake = new PipeStreamWrapper<string>(handshakePipe);
            var dataPipeName = handshake.ReadObject();
            handshake.Close();
            if (dataPipeName == null)
                throw new IOException($"Pipe {_pipeName} closed before it named the connection pipe");

            var dataPipe = CreatePipe(dataPipeName);
            dataPipe.ConnectAsync(5000, _cancel.Token).GetAwaiter().GetResult();

            var connection = ConnectionFactory.CreateConnection<TReadWrite, TReadWrite>(dataPipe);
            connection.Disconnected += OnDisconnected;
            connection.ReceiveMessage += OnReceiveMessage;
            connection.Error += ConnectionOnError;
            _connection = connection;
            connection.Open();
            if (_closedExplicitly)
            {
                connection.Close();
                return;
            }
            _connected.Set();
        }

        private NamedPipeClientStream CreatePipe(string pipeName)
        {
            return new NamedPipeClientStream(_serverName, pipeName, PipeDirection.InOut, PipeOptions.Asynchronous | PipeOptions.WriteThrough);
        }

        private void OnDisconnected(NamedPipeConnection<TReadWrite, TReadWrite> connection)
        {
            _connected.Reset();
            Disconnected?.Invoke(connection);

            if (AutoReconnect && !_closedExplicitly)
                Start();
        }

        private void OnReceiveMessage(NamedPipeConnection<TReadWrite, TReadWrite> connection, TReadWrite message)
        {
            ServerMessage?.Invoke(connection, message);
        }

        private void ConnectionOnError(NamedPipeConnection<TReadWrite, TReadWrite> connection, Exception exception)
        {
            OnError(exception);
        }

        private void OnError(Exception exception)
        {
            Error?.Invoke(exception);
        }
    }
}
