/*
 * Loads and frees the native engine library by hand, using LoadLibraryEx and FreeLibrary on
 * Windows and dlopen and dlclose from libdl.so.2 elsewhere. One static handle records what is
 * loaded: LoadEngine sets it, and UnloadEngine frees it and sets it back to zero.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
namespace GarroNo
{
    internal static class GarroNoLibraryLoader
    {
        // This flag enables an additional search directory for the loaded DLLs.
        private const uint LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008;

        /// <summary>
        /// Stays empty until SetGarroNoPath is called.
        /// </summary>
        private static string GarroNoPath = "";
        /// <summary>
        /// IntPtr.Zero means no library is held.
        /// </summary>
        private static IntPtr dllHandle = IntPtr.Zero;

        // loading handling for windows and linux:
        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryEx")]
        private static extern IntPtr LoadLibraryEx(string dllToLoad, IntPtr reserved, uint flags);

        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
        private static extern bool FreeLibrary(IntPtr hModule);

        private const string LibDlName = "libdl.so.2";
        /// <summary>
        /// RTLD_LAZY resolves symbols when they are first called rather than at load.
        /// </summary>
        private const int RTLD_LAZY = 1;

        [DllImport(LibDlName, EntryPoint = "dlopen")]
        private static extern IntPtr dlopen(string dllToLoad, int flags);

        [DllImport(LibDlName, EntryPoint = "dlclose")]
        private static extern int dlclose(IntPtr hModule);
        
        internal static void SetGarroNoPath(string path)
        {
            // Only the folder is passed in; for example, "libs" on Linux becomes
            // "libs/libGarroNo.so".
            GarroNoPath = Path.Combine(path, GetCreLibraryFileName());
        }

        /// <summary>
        /// Loads the engine library from the folder SetGarroNoPath gave, or by its platform name
        /// from the library search path.
        /// </summary>
        internal static void LoadEngine()
        {
            string file = GarroNoPath.Length > 0 ? GarroNoPath : GetCreLibraryFileName();
            dllHandle = IsRunningOnWindows()
                ? LoadLibraryEx(file, IntPtr.Zero, LOAD_WITH_ALTERED_SEARCH_PATH)
                : dlopen(file, RTLD_LAZY);
            // Both loaders return IntPtr.Zero on failure, which is turned into a
            // DllNotFoundException naming the file tried.
            if (dllHandle == IntPtr.Zero)
                throw new DllNotFoundException($"Can't load {file}");
        }

        internal static void UnloadEngine()
        {
            if (dllHandle == IntPtr.Zero)
            {
                // A second UnloadEngine, or one before any load, throws.
                throw new InvalidOperationException("GarroNo already unloaded");
            }
            
            if (IsRunningOnWindows())
            {
                // The result of FreeLibrary or dlclose is not checked; the handle is cleared
                // either way.
                FreeLibrary(dllHandle);
            }
            else
            {
                dlclose(dllHandle);
            }

            dllHandle = IntPtr.Zero;
        }
        
        private static bool IsRunningOnWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }

        private static string GetCreLibraryFileName()
        {
            if (IsRunningOnWindows())
            {
                return "GarroNo.dll";
            }

            return "libGarroNo.so";
        }
 
    }
}
