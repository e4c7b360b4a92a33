using System;
using System.Runtime.InteropServices;

namespace GarroNo
{
    /// <summary>
    /// Shared pieces of the wrappers: what a call into the absent native engine reports, and the
    /// IUnknown release of a native object.
    /// </summary>
    internal static unsafe class GarroNoHelpers
    {
        /// <summary>
        /// The native engine is not part of this installation, so a call that would go into it
        /// fails as a call into a missing library does.
        /// </summary>
        internal static Exception NotInstalled()
        {
            return new DllNotFoundException("The GarroNo engine is not installed");
        }

        /// <summary>
        /// IUnknown::AddRef: the second slot of the native object's first vtable.
        /// </summary>
        internal static uint AddRefNative(IntPtr instance)
        {
            var vtable = *(void***)instance;
            return ((delegate* unmanaged[Stdcall]<IntPtr, uint>)vtable[1])(instance);
        }

        /// <summary>
        /// IUnknown::Release: the third slot of the native object's first vtable.
        /// </summary>
        internal static uint ReleaseNative(IntPtr instance)
        {
            var vtable = *(void***)instance;
            return ((delegate* unmanaged[Stdcall]<IntPtr, uint>)vtable[2])(instance);
        }
    }
}
