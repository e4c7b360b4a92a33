using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace NamedPipeWrapper.IO
{
    /// <summary>
    /// Wraps a <see cref="PipeStream"/> and provides a strongly typed interface through which
    /// .NET objects can be read from the wrapped stream.
    /// </summary>
    /// <typeparam name="T">The type of object which will be read.</typeparam>
    public class PipeStreamReader<T>
        where T : class
    {
        /// <summary>
        /// Gets the underlying <see cref="PipeStream"/> being wrapped by this type.
        /// </summary>
        public PipeStream BaseStream { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the pipe is connected or not.
        /// </summary>
        public bool IsConnected { get; private set; }

        public PipeStreamReader(PipeStream stream)
        {
            BaseStream = stream;
            IsConnected = stream.IsConnected;
        }

        /// <summary>
        /// Reads a length value from the pipe.
        /// </summary>
        /// <returns>The length value.</returns>
        private int ReadLength()
        {
            // Each message is a 4-byte big-endian length followed by that many bytes of UTF-8
            // JSON. This matches what PipeStreamWriter sends.
            var lenBuf = new byte[4];
            var read = BaseStream.Read(lenBuf, 0, 4);
            // A read of zero bytes means the other end has closed. The reader marks itself
            // disconnected and returns 0.
            if (read == 0)
            {
                IsConnected = false;
                return 0;
            }
            if (read != 4)
                throw new IOException($"Expected {4} bytes but read {read}");
            var len = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(lenBuf, 0));
            if (len < 0)
                throw new IOException($"Invalid object length {len}");
            return len;
        }

        /// <summary>
        /// Reads an object from the pipe.
        /// </summary>
        /// <param name="len">The length in bytes of the object.</param>
        /// <returns>The object read from the pipe.</returns>
        private T ReadObject(int len)
        {
            // Reads in chunks, so the buffer never exceeds 81920 bytes however large len is.
            var chunk = new byte[Math.Min(len, 81920)];
            using var content = new MemoryStream();
            while (content.Length < len)
            {
                var toRead = (int)Math.Min(chunk.Length, len - content.Length);
                var read = BaseStream.Read(chunk, 0, toRead);
                // If the stream ends early, whatever bytes arrived are deserialized as they are.
                if (read == 0)
                    break;
                content.Write(chunk, 0, read);
            }

            // GetBuffer can be longer than the data written, so only Length bytes are decoded.
            var json = Encoding.UTF8.GetString(content.GetBuffer(), 0, (int)content.Length);
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Reads an object from the pipe.
        /// </summary>
        /// <returns>The object read from the pipe.</returns>
        public T ReadObject()
        {
            var len = ReadLength();
            // A zero length, whether from a closed pipe or a sent prefix, yields null without
            // reading a body.
            return len == 0
                ? default
                : ReadObject(len);
        }
    }
}
