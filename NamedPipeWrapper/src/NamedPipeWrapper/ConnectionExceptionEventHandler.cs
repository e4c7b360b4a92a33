using System;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Represents a method that will handle connection exceptions
    /// that are raised on each connection (i.e. per-client exceptions).
    /// </summary>
    public delegate void ConnectionExceptionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, Exception exception) where TRead : class where TWrite : class;
}
