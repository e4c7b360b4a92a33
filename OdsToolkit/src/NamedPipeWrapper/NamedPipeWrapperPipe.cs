/*
 * Declares the callback signature for reporting a pipe-level exception, which carries only the
 * exception and no connection.
 */
using System.IO.Pipes;
using System;
using System.Linq.Expressions;
using System.Security.AccessControl;
using System.Security.Principal;
using NamedPipeWrapper.Threading;

namespace NamedPipeWrapper
{
    public delegate void PipeExceptionEventHandler(Exception exception);
}
