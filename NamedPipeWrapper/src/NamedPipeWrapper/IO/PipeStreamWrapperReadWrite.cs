using System.IO.Pipes;

namespace NamedPipeWrapper.IO
{
    /// <summary>
    /// Wraps a <see cref="PipeStream"/> and provides a strongly typed interface through which
    /// .NET objects of one type are read from it and objects of another type are written to it.
    /// </summary>
    /// <typeparam name="TRead">The type of object which will be read.</typeparam>
    /// <typeparam name="TWrite">The type of object which will be written.</typeparam>
    public class PipeStreamWrapper<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        /// <summary>
        /// Gets the underlying <see cref="PipeStream"/> being wrapped by this type.
        /// </summary>
        public PipeStream BaseStream { get; private set; }

        /// <summary>
        /// False once the stream has closed or the reader has seen the other end close.
        /// </summary>
        public bool IsConnected => BaseStream.IsConnected && _reader.IsConnected;

        public bool CanRead => BaseStream.CanRead;

        public bool CanWrite => BaseStream.CanWrite;

        private readonly PipeStreamReader<TRead> _reader;
        private readonly PipeStreamWriter<TWrite> _writer;

        public PipeStreamWrapper(PipeStream stream)
        {
            BaseStream = stream;
            _reader = new PipeStreamReader<TRead>(stream);
            _writer = new PipeStreamWriter<TWrite>(stream);
        }

        /// <summary>
        /// Blocks until a whole message has arrived; null when the other end has closed.
        /// </summary>
        public TRead ReadObject()
        {
            return _reader.ReadObject();
        }

        public void WriteObject(TWrite obj)
        {
            _writer.WriteObject(obj);
        }

        public void WaitForPipeDrain()
        {
            _writer.WaitForPipeDrain();
        }

        public void Close()
        {
            BaseStream.Close();
        }
    }
}
