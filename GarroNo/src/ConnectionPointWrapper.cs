/*
 * Wraps a native pointer given to __CreateInstance and, on Dispose or finalization, calls
 * CallRelease once before clearing the pointer.
 */
namespace GarroNo
{
    internal unsafe partial class ConnectionPointWrapper : global::System.IDisposable
    {
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static ConnectionPointWrapper __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ConnectionPointWrapper((void*) native, skipVTables);
        }

        private bool isDisposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (__Instance == global::System.IntPtr.Zero)
                    return;
                // Because __Instance is cleared and isDisposed set right after, a second Dispose
                // never reaches this call again.
                CallRelease();
                __Instance = global::System.IntPtr.Zero;
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization after an explicit Dispose keeps the finalizer from running
            // Dispose(false) later.
            global::System.GC.SuppressFinalize(this);
        }

        ~ConnectionPointWrapper()
        {
            Dispose(disposing: false);
        }
    }
}
