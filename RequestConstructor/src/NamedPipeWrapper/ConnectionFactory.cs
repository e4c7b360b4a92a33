using System.IO.Pipes;

namespace NamedPipeWrapper
{
    ///<summary>
    /// A generic factory for creating a server connection.
    ///</summary>
    static class ConnectionFactory
    {
        /// <summary>
        /// Static variable because this instance is used for all connections
        /// </summary>
        static int _lastId;

        public static NamedPipeConnection<TRead, TWrite> CreateConnection<TRead, TWrite>(PipeStream pipeStream) where TRead : class where TWrite : class
        {
            // Ids start at 1 and the name reuses the incremented value, so the second call gives
            // id 2 and "Client 2".
            return new NamedPipeConnection<TRead, TWrite>(++_lastId, "Client " + _lastId, pipeStream);
        }
    }
}
