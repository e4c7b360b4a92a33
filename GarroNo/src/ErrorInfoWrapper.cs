/*
 * Owns a native error-info pointer and releases it through CallRelease at most once, from an
 * explicit Dispose or from the finalizer, then zeroes the pointer.
 */
using System;
using System.Security;

namespace GarroNo
{
    internal unsafe partial class ErrorInfoWrapper : IDisposable
    {
        internal IntPtr __Instance { get; private protected set; }

        private protected void*[] __OriginalVTables;

        internal static ErrorInfoWrapper __CreateInstance(IntPtr native, bool skipVTables = false)
        {
            return new ErrorInfoWrapper(native.ToPointer(), skipVTables);
        }

        bool isDisposed = false;
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // A zero pointer is not released and does not mark the wrapper disposed.
                if (__Instance == IntPtr.Zero) return;
                CallRelease();
                __Instance = IntPtr.Zero;
                isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~ErrorInfoWrapper()
        {
            Dispose(disposing: false);
        }
    }
}
