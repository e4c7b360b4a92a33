/*
 * Convenience wrapper for pipes that read and write one message type.
 */
using System.IO.Pipes;

namespace NamedPipeWrapper.IO
{
    public class PipeStreamWrapper<TReadWrite> : PipeStreamWrapper<TReadWrite, TReadWrite> where TReadWrite : class
    {
        public PipeStreamWrapper(PipeStream stream)
            : base(stream)
        {

        }
    }
}
