using System.IO.Pipes;

namespace NamedPipeWrapper.IO
{
    /// <summary>
    /// Wraps a <see cref="PipeStream"/> and provides a strongly typed interface through which
    /// .NET objects can written to the wrapped stream using the same serialization type for input and output.
    /// </summary>
    /// <typeparam name="TReadWrite">The type of object which will be written and read.</typeparam>
    public class PipeStreamWrapper<TReadWrite> : PipeStreamWrapper<TReadWrite, TReadWrite> 
                where TReadWrite : class
    {
        
        /// <summary>
        /// Uses TReadWrite for both directions, so both ends of the pipe exchange the same message
        /// type.
        /// </summary>
        public PipeStreamWrapper(PipeStream stream) : base(stream)
        {      
        }
    }
}
