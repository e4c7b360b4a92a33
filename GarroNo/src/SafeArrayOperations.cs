/*
 * Wraps six SAFEARRAY calls, choosing at each call between OleAut32 on Windows and PortLayer
 * elsewhere. Both import sets share one signature per call, so callers never see which library
 * runs. The int results are HRESULTs; SafeArrayCreate instead returns a pointer, IntPtr.Zero on
 * failure. SAFEARRAYBOUND and VARTYPE mirror the native types passed by reference and by value.
 */
using System.Runtime.InteropServices;

namespace GarroNo
{
    internal struct SafeArrayOperations
    {
        private static bool IsRunningOnWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        /// <summary>
        /// Creates an array of cdims dimensions. With cdims 1 only the single bound passed by ref
        /// is read, giving cElements elements starting at lLbound.
        /// </summary>
        internal static System.IntPtr SafeArrayCreate(VARTYPE vt, uint cdims, ref SAFEARRAYBOUND bound)
        {
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayCreate(vt, cdims, ref bound);
            }

            return CRESafeArrayOperations.SafeArrayCreate(vt, cdims, ref bound);
        }

        /// <summary>
        /// Locks the array and returns a pointer to its elements in ppvData; each successful call
        /// needs a matching SafeArrayUnaccessData.
        /// </summary>
        internal static int SafeArrayAccessData(System.IntPtr psa, out System.IntPtr ppvData)
        { 
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayAccessData(psa, out ppvData);
            }

            return CRESafeArrayOperations.SafeArrayAccessData(psa, out ppvData);
        }

        /// <summary>
        /// Releases one lock taken by SafeArrayAccessData; the pointer from that call should not be
        /// used afterwards.
        /// </summary>
        internal static int SafeArrayUnaccessData(System.IntPtr psa)
        {
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayUnaccessData(psa);
            }

            return CRESafeArrayOperations.SafeArrayUnaccessData(psa);
        }

        /// <summary>
        /// Frees the array and its data; SafeArrayMarshaler calls it only when filling a new array
        /// fails.
        /// </summary>
        internal static int SafeArrayDestroy(System.IntPtr psa)
        {
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayDestroy(psa);
            }

            return CRESafeArrayOperations.SafeArrayDestroy(psa);
        }

        /// <summary>
        /// nDim counts from 1, and plLbound receives that dimension's lowest valid index.
        /// </summary>
        internal static int SafeArrayGetLBound(System.IntPtr psa, uint nDim, out int plLbound)
        {
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayGetLBound(psa, nDim, out plLbound);
            }

            return CRESafeArrayOperations.SafeArrayGetLBound(psa, nDim, out plLbound);
        }

        /// <summary>
        /// Receives the highest valid index, so the element count is upper minus lower plus 1.
        /// </summary>
        internal static int SafeArrayGetUBound(System.IntPtr psa, uint nDim, out int plUbound)
        {
            if (SafeArrayOperations.IsRunningOnWindows())
            {
                return WinApiSafeArrayOperations.SafeArrayGetUBound(psa, nDim, out plUbound);
            }

            return CRESafeArrayOperations.SafeArrayGetUBound(psa, nDim, out plUbound);
        }

        /// <summary>
        /// Imports from OleAut32, the Windows library that provides these SAFEARRAY calls.
        /// </summary>
        private struct WinApiSafeArrayOperations
        {
            private const string LibraryName = "OleAut32";

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern System.IntPtr SafeArrayCreate(VARTYPE vt, uint cdims, ref SAFEARRAYBOUND bound);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayAccessData(System.IntPtr psa, out System.IntPtr ppvData);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayUnaccessData(System.IntPtr psa);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayDestroy(System.IntPtr psa);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayGetLBound(System.IntPtr psa, uint nDim, out int plLbound);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayGetUBound(System.IntPtr psa, uint nDim, out int plLbound);
        }

        /// <summary>
        /// Same entry points and signatures loaded from PortLayer, used when not running on
        /// Windows.
        /// </summary>
        private struct CRESafeArrayOperations
        {
            private const string LibraryName = "PortLayer";

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern System.IntPtr SafeArrayCreate(VARTYPE vt, uint cdims, ref SAFEARRAYBOUND bound);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayAccessData(System.IntPtr psa, out System.IntPtr ppvData);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayUnaccessData(System.IntPtr psa);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayDestroy(System.IntPtr psa);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayGetLBound(System.IntPtr psa, uint nDim, out int plLbound);

            [DllImport(LibraryName, CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int SafeArrayGetUBound(System.IntPtr psa, uint nDim, out int plLbound);
        }

        /// <summary>
        /// Field order matches the native bound record: element count first, then lower bound. C#
        /// lays struct fields out sequentially by default, so reordering them would break the
        /// native call.
        /// </summary>
        internal struct SAFEARRAYBOUND
        {
            internal uint cElements;
            internal int lLbound;
        }

        internal enum VARTYPE : int
        {
            /// <summary>
            /// 17 is the standard OLE variant type code for unsigned 8-bit integers, so arrays made
            /// with it hold bytes.
            /// </summary>
            VT_UI1 = 17
        }
    }

}
