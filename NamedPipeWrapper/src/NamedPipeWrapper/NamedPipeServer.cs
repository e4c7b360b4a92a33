using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using NamedPipeWrapper.IO;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Serves any number of clients on one pipe name. A client first connects to the pipe of that
    /// name, which answers with the name of a pipe of its own, and then talks on that pipe, so the
    /// named pipe is free again for the next client.
    /// </summary>
    /// <typeparam name="TReadWrite">The type of message read from and written to the clients.</typeparam>
    public class NamedPipeServer<TReadWrite>
        where TReadWrite : class
    {
        /// <summary>
        /// Raised on a pipe thread when a client has connected.
        /// </summary>
        public event ConnectionEventHandler<TReadWrite, TReadWrite> ClientConnected;

        /// <summary>
        /// Raised on a pipe thread when a client has disconnected.
        /// </summary>
        public event ConnectionEventHandler<TReadWrite, TReadWrite> ClientDisconnected;

        /// <summary>
        /// Raised on a pipe thread for every message a client sends.
        /// </summary>
        public event ConnectionMessageEventHandler<TReadWrite, TReadWrite> ClientMessage;

        public event PipeExceptionEventHandler Error;

        /// <summary>
        /// True while at least one client is connected.
        /// </summary>
        public bool IsConnected
        {
            get { lock (_connections) return _connections.Any(c => c.IsConnected); }
        }

        private readonly string _pipeName;
        private readonly List<NamedPipeConnection<TReadWrite, TReadWrite>> _connections = new List<NamedPipeConnection<TReadWrite, TReadWrite>>();
        private int _nextPipeId;
        private volatile bool _shouldKeepRunning;
        private readonly ManualResetEventSlim _stopped = new ManualResetEventSlim(true);
        private CancellationTokenSource _cancel = new CancellationTokenSource();

        public NamedPipeServer(string pipeName)
        {
            _pipeName = pipeName;
        }

        /// <summary>
        /// Starts listening for clients on a background thread and returns at once.
        /// </summary>
        public void Start()
        {
            _shouldKeepRunning = true;
            _stopped.Reset();
            _cancel = new CancellationTokenSource();
            var worker = new Worker();
            worker.Error += OnError;
            worker.DoWork(ListenSync);
        }

        /// <summary>
        /// Sends the message to every connected client.
        /// </summary>
        public void PushMessage(TReadWrite message)
        {
            lock (_connections)
            {
                foreach (var client in _connections)
                    client.PushMessage(message);
            }
        }

        /// <summary>
        /// Stops listening and closes every client connection. It returns once the pipe name is
        /// free again, so a new server of that name can start right after.
        /// </summary>
        public void Stop()
        {
            _shouldKeepRunning = false;

            // Ends the wait for the next client; the listening thread then lets the pipe name go.
            _cancel.Cancel();
            _stopped.Wait(5000);

            lock (_connections)
            {
                foreach (var client in _connections.ToArray())
                    client.Close();
            }
        }

        private void ListenSync()
        {
            try
            {
                while (_shouldKeepRunning)
                    WaitForConnection();
            }
            finally
            {
                _stopped.Set();
            }
        }

        private void WaitForConnection()
        {
            NamedPipeServerStream handshakePipe = null;
            NamedPipeServerStream dataPipe = null;
            NamedPipeConnection<TReadWrite, TReadWrite> connection = null;

            var connectionPipeName = $"{_pipeName}_{Environment.ProcessId}_{++_nextPipeId}";

            try
            {
                // The pipe of the server's name takes one client at a time.
                handshakePipe = PipeServerFactory.CreatePipe(_pipeName);
                handshakePipe.WaitForConnectionAsync(_cancel.Token).GetAwaiter().GetResult();

                // The client's own pipe exists before its name is sent, so the client can connect
                // to it at once.
                var handshakeWrapper = new PipeStreamWrapper<string>(handshakePipe);
                dataPipe = PipeServerFactory.CreatePipe(connectionPipeName);
                handshakeWrapper.WriteObject(connectionPipeName);
                handshakeWrapper.WaitForPipeDrain();
                handshakeWrapper.Close();

                // A client that does not come within 5 s has gone; the next one is served.
                if (!dataPipe.WaitForConnectionAsync(_cancel.Token).Wait(5000))
                    throw new IOException($"No client connected to pipe {connectionPipeName}");

                connection = ConnectionFactory.CreateConnection<TReadWrite, TReadWrite>(dataPipe);
                connection.ReceiveMessage += ClientOnReceiveMessage;
                connection.Disconnected += ClientOnDisconnected;
                connection.Error += ConnectionOnError;
                lock (_connections) _connections.Add(connection);
                connection.Open();

                ClientConnected?.Invoke(connection);
            }
            catch (Exception e)
            {
                handshakePipe?.Dispose();
                dataPipe?.Dispose();
                if (!_shouldKeepRunning) return;
                OnError(e);
                // A pipe name that can't be served (another server of this process holds it)
                // stops the listening instead of failing over and over.
                if (handshakePipe == null) _shouldKeepRunning = false;
            }
        }

        private void ClientOnReceiveMessage(NamedPipeConnection<TReadWrite, TReadWrite> connection, TReadWrite message)
        {
            ClientMessage?.Invoke(connection, message);
        }

        private void ClientOnDisconnected(NamedPipeConnection<TReadWrite, TReadWrite> connection)
        {
            lock (_connections) _connections.Remove(connection);
            ClientDisconnected?.Invoke(connection);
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
