/*
 * Declares internal callbacks for a worker's outcome: one receives the exception on failure, and
 * the other takes no arguments on success.
 */
using System.Collections.Concurrent;
using System;
using System.IO.Pipes;

namespace NamedPipeWrapper.Threading
{
    internal delegate void WorkerExceptionEventHandler(Exception exception);

    internal delegate void WorkerSucceededEventHandler();
}
