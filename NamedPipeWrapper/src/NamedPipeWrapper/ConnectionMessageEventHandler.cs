namespace NamedPipeWrapper
{
    /// <summary>
    /// Represents a method that will handle connection messages.
    /// </summary>
    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message) where TRead : class where TWrite : class;
}
