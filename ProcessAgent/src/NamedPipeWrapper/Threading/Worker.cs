/*
 * Worker callback signatures: one for success with no arguments, one receiving an exception.
 */
using System;

namespace NamedPipeWrapper.Threading
{
    internal delegate void WorkerSucceededEventHandler();
    internal delegate void WorkerExceptionEventHandler(Exception exception);
}
