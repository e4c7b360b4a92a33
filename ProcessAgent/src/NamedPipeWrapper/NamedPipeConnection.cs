/*
 * Handler signatures for pipe events: one takes an exception, and two take a NamedPipeConnection,
 * one of them also with an exception.
 */
using System;

namespace NamedPipeWrapper
{
    public delegate void PipeExceptionEventHandler(Exception exception);
    public delegate void ConnectionExceptionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, Exception exception) where TRead : class where TWrite : class;
    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection) where TRead : class where TWrite : class;
}
