namespace NamedPipeWrapper.Threading
{
    /// <summary>
    /// Represents a method that will handle successful worker calls.
    /// </summary>
    internal delegate void WorkerSucceededEventHandler();
}
