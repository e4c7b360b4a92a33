using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using Avalonia;

namespace NamedPipeWrapper.IO
{
    public class PipeStreamWriter<T> where T : class
    {
        public PipeStream BaseStream { get; private set; }
        readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

        public PipeStreamWriter(PipeStream stream)
        {
            BaseStream = stream;
        }

        /// <summary>
        /// Serializes into memory first so the byte count is known before the length prefix goes
        /// out.
        /// </summary>
        private byte[] Serialize(T obj)
        {
            using (var ms = new MemoryStream())
            {
                _binaryFormatter.Serialize(ms, obj);
                return ms.ToArray();
            }
        }

        /// <returns>Length of the serialized object in bytes</returns>
        public int WriteObject(T obj)
        {
            // 1. Преобразуем объект в байты
            byte[] data = Serialize(obj);

            // 2. Записываем длину (4 байта)
            WriteLength(data.Length);
            
            // 3. Записываем сами данные
            WriteObject(data);

            // Flushes only after both prefix and body are written, so the reader is not left
            // waiting on buffered bytes.
            Flush();

            return data.Length;
        }

        /// <summary>
        /// Write 4 bytes containing the length of the object
        /// </summary>
        private void WriteLength(int len)
        {
            // turn the length into a byte array
            // Netwok order is big endian, and as we are running on x86 architecture, which is little endian, we convert here!
            byte[] buffer = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(len));

            // Always 4 bytes, big-endian. Length 300 (0x12C) is sent as 00 00 01 2C, which the
            // reader's NetworkToHostOrder turns back into 300.
            BaseStream.Write(buffer, 0, buffer.Length);

        }

        private void WriteObject(Byte[] data)
        {
            BaseStream.Write(data, 0, data.Length);
        }     

        /// <summary>
        /// Flush all data to the underlying stream
        /// </summary>
        private void Flush()
        {

            BaseStream.Flush();
        }

        /// <summary>
        /// On Windows this blocks until the other end has read everything. Elsewhere it only
        /// flushes.
        /// </summary>
        public void WaitForPipeDrain()
        {
            if (OperatingSystem.IsWindows())
            {
                BaseStream.WaitForPipeDrain();
            }
            else
            {
                // На Linux/Unix нет прямого аналога, Flush уже гарантирует передачу 
                // данных в пайп, но не ожидает пока другой процесс их прочитает.
                // Для линуксовых пайпов это часто не требуется из-за буферизации.
                BaseStream.Flush();
            }
        }
    }
}
