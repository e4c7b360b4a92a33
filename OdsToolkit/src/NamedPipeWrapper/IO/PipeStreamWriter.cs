using System;
using System.IO.Pipes;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace NamedPipeWrapper.IO
{
    /// <summary>
    /// Wraps a <see cref="PipeStream"/> and provides a strongly typed interface through which
    /// .NET objects can written to the wrapped stream.
    /// </summary>
    /// <typeparam name="T">The type of object which will be written.</typeparam>
    public class PipeStreamWriter<T>
        where T : class
    {
        /// <summary>
        /// Gets the underlying <see cref="PipeStream"/> being wrapped by this type.
        /// </summary>
        public PipeStream BaseStream { get; private set; }

        public PipeStreamWriter(PipeStream stream)
        {
            BaseStream = stream;
        }

        /// <summary>
        /// Serializes the specified object into an array of bytes.
        /// </summary>
        /// <param name="obj">The object to serialize.</param>
        /// <returns>The object serialized in an array of bytes.</returns>
        private byte[] Serialize(T obj)
        {
            try
            {
                // A serialization failure gives null here instead of an exception.
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Writes a length value to the pipe.
        /// </summary>
        /// <param name="len">The length to write.</param>
        private void WriteLength(int len)
        {
            // Written in network byte order so PipeStreamReader can undo it with
            // NetworkToHostOrder. For example, 300 goes out as bytes 00 00 01 2C.
            var lenBuff = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(len)); 
            BaseStream.Write(lenBuff, 0, lenBuff.Length);
        }

        /// <summary>
        /// Writes an object to the pipe.
        /// </summary>
        /// <param name="data">The data to write.</param>
        private void WriteObject(byte[] data)
        {
            BaseStream.Write(data, 0, data.Length);
        }

        private void Flush()
        {
            BaseStream.Flush();

        }

        /// <summary>
        /// Writes an object to the pipe.
        /// </summary>
        /// <param name="obj">The object to write.</param>
        public void WriteObject(T obj)
        {
            // Order matters: the length prefix must go before the body, and the flush after each
            // message pushes it out before the next call.
            var data = Serialize(obj);
            // The prefix is the UTF-8 byte count, which differs from the JSON character count for
            // non-ASCII text.
            WriteLength(data.Length);
            WriteObject(data);
            Flush();
        }

        public void WaitForPipeDrain()
        {
            
        }
    }
}
