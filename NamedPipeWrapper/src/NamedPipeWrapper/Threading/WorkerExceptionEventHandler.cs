using System;

namespace NamedPipeWrapper.Threading
{
    /// <summary>
    /// Represents a method that will handle worker exceptions.
    /// </summary>
    internal delegate void WorkerExceptionEventHandler(Exception exception);
}
