/*
 * Holds a native pointer in __Instance and disposes it through CallRelease, which runs at most
 * once because the pointer is cleared and isDisposed set afterwards.
 */
namespace GarroNo
{
    internal unsafe partial class ConnectionPointContainerWrapper : global::System.IDisposable
    {
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static ConnectionPointContainerWrapper __CreateInstance(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ConnectionPointContainerWrapper((void*) native, skipVTables);
        }

        private bool isDisposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // A zero pointer returns without setting isDisposed, so each later call repeats
                // this check and calls nothing.
                if (__Instance == global::System.IntPtr.Zero)
                    return;
                CallRelease();
                __Instance = global::System.IntPtr.Zero;
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }

        ~ConnectionPointContainerWrapper()
        {
            // The disposing flag is not read, so finalization takes the same path as Dispose.
            Dispose(disposing: false);
        }
    }
}
