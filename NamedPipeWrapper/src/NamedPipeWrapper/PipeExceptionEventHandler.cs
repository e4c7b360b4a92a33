using System;

namespace NamedPipeWrapper
{
    /// <summary>
    /// Represents a method that will handle pipe exceptions.
    /// </summary>
    public delegate void PipeExceptionEventHandler(Exception exception);
}
