namespace NamedPipeWrapper
{
    /// <summary>
    /// Represents a method that will handle connection events.
    /// </summary>
    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection) where TRead : class where TWrite : class;
}
