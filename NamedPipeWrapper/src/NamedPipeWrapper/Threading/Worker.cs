using System;
using System.Threading;

namespace NamedPipeWrapper.Threading
{
    /// <summary>
    /// Runs one piece of work on a background thread and reports how it ended.
    /// </summary>
    internal class Worker
    {
        /// <summary>
        /// Raised on the worker thread when the work returns without error.
        /// </summary>
        public event WorkerSucceededEventHandler Succeeded;

        /// <summary>
        /// Raised on the worker thread when the work throws.
        /// </summary>
        public event WorkerExceptionEventHandler Error;

        public void DoWork(Action action)
        {
            // A background thread, so a blocked read or connect never keeps the process alive.
            new Thread(() => DoWorkImpl(action)) { IsBackground = true, Name = "NamedPipeWrapper" }.Start();
        }

        private void DoWorkImpl(Action action)
        {
            try
            {
                action();
                Succeeded?.Invoke();
            }
            catch (Exception e)
            {
                Error?.Invoke(e);
            }
        }
    }
}
