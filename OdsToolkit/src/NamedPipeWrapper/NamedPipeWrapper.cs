/*
 * Declares the callback type that receives a typed named-pipe connection, whose read and write
 * message types must be reference types.
 */
using System.IO.Pipes;
using System.Linq.Expressions;
using System.Security.Principal;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection)
        where TRead : class
        where TWrite : class;
}
