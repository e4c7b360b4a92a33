/*
 * Declares two callback types for typed pipe connections: one receives a message already read as
 * TRead, and the other receives an exception. Each is given the connection the event came from, so
 * one handler can serve many connections.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Pipes;
using NamedPipeWrapper.IO;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message)
        where TRead : class
        where TWrite : class;

    public delegate void ConnectionExceptionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, Exception exception)
        where TRead : class
        where TWrite : class;
}
