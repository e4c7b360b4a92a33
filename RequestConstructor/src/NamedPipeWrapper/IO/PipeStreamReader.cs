using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NamedPipeWrapper.IO
{
    public class PipeStreamReader<T> where T : class
    {
        public PipeStream BaseStream { get; private set; }
        public bool IsConnected { get; private set; }

        readonly BinaryFormatter _binaryFormatter = new BinaryFormatter { Binder = new OnlyMessageType() };

        /// <summary>
        /// Binds only the message type; a message naming any other type is refused before it is built
        /// </summary>
        private sealed class OnlyMessageType : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName) =>
                typeName == typeof(T).FullName ? typeof(T) : throw new SerializationException($"Type {typeName} is not allowed");
        }

        public PipeStreamReader(PipeStream stream)
        {
            BaseStream = stream;
            IsConnected = stream.IsConnected;
        }

        /// <summary>
        /// Read 4 bytes defining the message length
        /// </summary>
        /// <returns>Length or 0 if the pipe is closed</returns>
        private int ReadLength()
        {
            var buffer = new byte[4];
            var numBytesRead = BaseStream.Read(buffer, 0, 4);
            if (numBytesRead == 0)
            {
                // reading 0 bytes means the pipe is closed
                IsConnected = false;
                return 0;
            }
            // sometimes we read less than 4 bytes, read remaining bytes
            while (numBytesRead < 4)
            {
                var n = BaseStream.Read(buffer, numBytesRead, 4-numBytesRead);
                if (n == 0)
                {
                    // reading 0 bytes means the pipe is closed
                    IsConnected = false;
                    return 0;
                }
                numBytesRead += n;
            }

            // the length is sent in network order (big endian)
            return IPAddress.NetworkToHostOrder(BitConverter.ToInt32(buffer, 0));
        }

        /// <summary>
        /// Read <paramref name="len"/> bytes, in chunks, so memory grows only with the bytes that arrive
        /// </summary>
        private T? ReadObject(int len)
        {
            var buffer = new byte[Math.Min(len, 81920)];
            using (var stream = new MemoryStream())
            {
                while (stream.Length < len)
                {
                    var n = (int)Math.Min(buffer.Length, len - stream.Length);
                    BaseStream.ReadExactly(buffer, 0, n);
                    stream.Write(buffer, 0, n);
                }
                stream.Position = 0;
                return (T?)_binaryFormatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// 4-byte length followed by the serialized object
        /// </summary>
        public T? ReadObject()
        {
            var len = ReadLength();
            return len == 0 ? null : ReadObject(len);
        }
    }
}
