/*
 * Holds the Windows check and the GarroNo library's native error-info import for the partial
 * HResultChecker class; this import uses Cdecl rather than StdCall.
 */
using System.Runtime.InteropServices;

namespace GarroNo
{
    public static partial class HResultChecker
    {
        private static bool IsRunningOnWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        private struct CREGetErrorInfo
        {
            [DllImport("GarroNo", CallingConvention=CallingConvention.Cdecl)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern int GetGarroNoErrorInfo(uint dwReserved, out System.IntPtr ppErrInfo);
        }
    }
}
