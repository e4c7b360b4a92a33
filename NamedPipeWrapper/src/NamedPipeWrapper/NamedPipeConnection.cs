using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Threading;
using NamedPipeWrapper.IO;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    /// <summary>
    /// One connected pipe between a server and a client. Messages pushed to it are written in
    /// order on a background thread; messages read from it are raised as <see cref="ReceiveMessage"/>
    /// on another background thread.
    /// </summary>
    /// <typeparam name="TRead">The type of message read from the pipe.</typeparam>
    /// <typeparam name="TWrite">The type of message written to the pipe.</typeparam>
    public class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        /// <summary>
        /// Unique within the process, starting at 1.
        /// </summary>
        public readonly int Id;

        /// <summary>
        /// "Client " followed by <see cref="Id"/>.
        /// </summary>
        public string Name { get; }

        public bool IsConnected => _streamWrapper.IsConnected;

        /// <summary>
        /// Raised once, when the pipe closes from either end.
        /// </summary>
        public event ConnectionEventHandler<TRead, TWrite> Disconnected;

        /// <summary>
        /// Raised on the read thread for every message that arrives.
        /// </summary>
        public event ConnectionMessageEventHandler<TRead, TWrite> ReceiveMessage;

        public event ConnectionExceptionEventHandler<TRead, TWrite> Error;

        private readonly PipeStreamWrapper<TRead, TWrite> _streamWrapper;
        private readonly ConcurrentQueue<TWrite> _writeQueue = new ConcurrentQueue<TWrite>();
        private readonly AutoResetEvent _writeSignal = new AutoResetEvent(false);
        private int _notifiedDisconnected;

        internal NamedPipeConnection(int id, string name, PipeStream serverStream)
        {
            Id = id;
            Name = name;
            _streamWrapper = new PipeStreamWrapper<TRead, TWrite>(serverStream);
        }

        /// <summary>
        /// Starts the read and write threads.
        /// </summary>
        public void Open()
        {
            var readWorker = new Worker();
            readWorker.Succeeded += OnSucceeded;
            readWorker.Error += OnError;
            readWorker.DoWork(ReadPipe);

            var writeWorker = new Worker();
            writeWorker.Succeeded += OnSucceeded;
            writeWorker.Error += OnError;
            writeWorker.DoWork(WritePipe);
        }

        /// <summary>
        /// Queues the message; it is written on the write thread, after those queued before it.
        /// </summary>
        public void PushMessage(TWrite message)
        {
            _writeQueue.Enqueue(message);
            _writeSignal.Set();
        }

        /// <summary>
        /// Closes the pipe; both threads end and <see cref="Disconnected"/> is raised.
        /// </summary>
        public void Close()
        {
            CloseImpl();
        }

        private void CloseImpl()
        {
            try { _streamWrapper.Close(); } catch { }
            _writeSignal.Set();
        }

        private void OnSucceeded()
        {
            // Both threads end when the pipe closes; only the first one reports it.
            if (Interlocked.Exchange(ref _notifiedDisconnected, 1) == 1) return;
            Disconnected?.Invoke(this);
        }

        private void OnError(Exception exception)
        {
            // A read or write that fails on a closing pipe is the disconnect itself, not an error.
            if (IsConnected) Error?.Invoke(this, exception);
            CloseImpl();
            OnSucceeded();
        }

        private void ReadPipe()
        {
            while (IsConnected && _streamWrapper.CanRead)
            {
                var obj = _streamWrapper.ReadObject();
                // Null means the other end closed (or sent a zero length): the connection ends.
                if (obj == null)
                {
                    CloseImpl();
                    return;
                }
                ReceiveMessage?.Invoke(this, obj);
            }
            CloseImpl();
        }

        private void WritePipe()
        {
            while (IsConnected && _streamWrapper.CanWrite)
            {
                _writeSignal.WaitOne();
                while (IsConnected && _writeQueue.TryDequeue(out var message))
                {
                    _streamWrapper.WriteObject(message);
                    _streamWrapper.WaitForPipeDrain();
                }
            }
        }
    }
}
