/*
 * Creates NamedPipeConnection objects over a given pipe stream, each numbered from a shared static
 * counter and named "Client " plus that number.
 */
using System.IO.Pipes;

namespace NamedPipeWrapper
{
    internal static class ConnectionFactory
    {
        private static int _lastId;

        public static NamedPipeConnection<TRead, TWrite> CreateConnection<TRead, TWrite>(PipeStream pipeStream)
            where TRead : class
            where TWrite : class
        {
            // Pre-increment makes the first id 1.
            var id = ++_lastId;
            return new NamedPipeConnection<TRead, TWrite>(id, "Client " + id, pipeStream);
        }

    }
}
