/*
 * Runs a delegate on its own new thread, in a single-threaded apartment on Windows, and reports
 * completion as a Task. The delegate's result or exception goes to a TaskCompletionSource. Each
 * call starts a fresh thread; there is no pooling or cancellation.
 */
using System;
using System.Threading.Tasks;

namespace BelvaDor
{
    public static class STATask
    {
        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            // No RunContinuationsAsynchronously option is given, so continuations of the task may
            // run inline on the new thread.
            var tcs = new TaskCompletionSource<TResult>();

            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    tcs.SetResult(function());
                }
                catch(Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            // Apartments exist only on Windows; elsewhere setting one throws.
            if (OperatingSystem.IsWindows())
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
            // A foreground thread by default, so it keeps the process alive until the delegate
            // returns.
            thread.Start();

            return tcs.Task;
        }
        public static Task Run(System.Action action)
        {
            // Completing it with null gives a plain Task with no result.
            var tcs = new TaskCompletionSource<object>();

            var thread = new System.Threading.Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            // Apartments exist only on Windows; elsewhere setting one throws.
            if (OperatingSystem.IsWindows())
                thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();

            return tcs.Task;
        }
    }

}
