using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;

namespace NamedPipeWrapper.IO
{
    /// <summary>
    /// Reads objects framed as a 4-byte big-endian length followed by BinaryFormatter bytes,
    /// matching PipeStreamWriter.
    /// </summary>
    public class PipeStreamReader<T> where T : class
    {
        public PipeStream BaseStream { get; private set; }
        public bool IsConnected { get; private set; }

        readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

        public PipeStreamReader(PipeStream stream)
        {
            BaseStream = stream;
            // This is a snapshot of the stream state. After construction it only changes to false,
            // when a read returns 0 bytes.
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
        /// Read <paramref name="len"/> bytes
        /// </summary>
        private T? ReadObject(int len)
        {
            var buffer = new byte[len];
            // ReadExactly throws if the pipe closes mid-message instead of returning a partial
            // object.
            BaseStream.ReadExactly(buffer, 0, len);
            using (var stream = new MemoryStream(buffer))
            {
                return (T?)_binaryFormatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// 4-byte length followed by the serialized object
        /// </summary>
        public T? ReadObject()
        {
            var len = ReadLength();
            // A length of 0 looks the same as a closed pipe, so a zero-length frame also returns
            // null.
            return len == 0 ? null : ReadObject(len);
        }
    }
}
