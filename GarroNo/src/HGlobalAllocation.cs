/*
 * Allocates and frees global memory blocks, sending each call to kernel32 on Windows and to the
 * PortLayer library's same-named exports elsewhere. The OS check runs on every call, so a block
 * from Alloc is freed through the same library by Free.
 */
using System;
using System.Runtime.InteropServices;

namespace GarroNo
{
    public struct HGlobalAllocation
    {
        private static bool IsRunningOnWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        public static IntPtr Alloc(IntPtr dwBytes)
        {
            if (HGlobalAllocation.IsRunningOnWindows())
            {
                // A flags value of 0 asks for fixed memory, so the returned IntPtr is the block's
                // address, or IntPtr.Zero on failure.
                return WinApiHGlobal.GlobalAlloc(0, dwBytes);
            }

            return CREHGlobal.GlobalAlloc(0, dwBytes);
        }

        public static IntPtr Free(IntPtr hMem)
        {
            if (HGlobalAllocation.IsRunningOnWindows())
            {
                // kernel32 GlobalFree returns IntPtr.Zero on success and hands back hMem when it
                // fails.
                return WinApiHGlobal.GlobalFree(hMem);
            }

            return CREHGlobal.GlobalFree(hMem);
        }

        private struct WinApiHGlobal
        {
            [DllImport("kernel32", CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern IntPtr GlobalAlloc(uint uFlags, IntPtr dwBytes);

            [DllImport("kernel32", CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern IntPtr GlobalFree(IntPtr hMem);
        }

        /// <summary>
        /// Same signatures as the kernel32 imports, bound to PortLayer for other systems.
        /// </summary>
        private struct CREHGlobal
        {
            [DllImport("PortLayer", CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern IntPtr GlobalAlloc(uint uFlags, IntPtr dwBytes);

            [DllImport("PortLayer", CallingConvention=CallingConvention.StdCall)]
            [System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern IntPtr GlobalFree(IntPtr hMem);
        }
    }
}
