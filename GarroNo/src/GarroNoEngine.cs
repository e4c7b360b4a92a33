/*
 * Public static entry points that start and stop the native engine. SetGarroNoPath only records
 * where the library lives, so it has to come before InitializeEngine, which loads the library,
 * calls the native InitializeEngine and wraps the interface pointer it returns in an IEngine.
 * DeinitializeEngine first forces finalization of unreachable wrappers, then shuts the engine down
 * and frees the library when DllCanUnloadNow allows it. Native status codes go to
 * HResultChecker.ThrowExceptionForHR.
 */
namespace GarroNo {
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    
    public unsafe class GarroNoEngine {
        /// <summary>Return Type: void</summary>
        ///path: char*
        public static void SetGarroNoPath(string path) {
            // Stores a combined file path; nothing is loaded until the next InitializeEngine.
            GarroNoLibraryLoader.SetGarroNoPath(path);
        }
        
        /// <summary>Return Type: void</summary>
        private static void loadEngine() {
            GarroNoLibraryLoader.LoadEngine();
        }
        
        /// <summary>Return Type: HRESULT</summary>
        public static void DeinitializeEngine() {
            // Collect, wait for finalizers, collect again: finalizers of unreferenced wrappers
            // release their native pointers while the engine still runs, and the second pass
            // reclaims what those finalizers freed.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        
            int __ret = __Internal.DeinitializeEngine();
            __ret = __Internal.DllCanUnloadNow();
            // 0 is S_OK, meaning the native side reports no objects still in use; any other code
            // keeps the library loaded and is then passed to the checker.
            if (__ret == 0)
            {
                GarroNoLibraryLoader.UnloadEngine();
            }
            HResultChecker.ThrowExceptionForHR(__ret);
        }
        
        /// <summary>Return Type: HRESULT</summary>
        ///CustomerProjectId: BSTR->WCHAR*
        ///LicensePath: BSTR->WCHAR*
        ///LicensePassword: BSTR->WCHAR*
        ///GarroNoDataFolder: BSTR->WCHAR*
        ///GarroNoTempFolder: BSTR->WCHAR*
        ///IsSharedCPUCoresMode: VARIANT_BOOL
        ///Engine: IEngine**
        public static IEngine InitializeEngine([MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string CustomerProjectId, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string LicensePath, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string LicensePassword, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string GarroNoDataFolder, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string GarroNoTempFolder, bool IsSharedCPUCoresMode) {
            // The library must be loaded before the first DllImport call into it; a failed load
            // throws DllNotFoundException here.
            GarroNoEngine.loadEngine();
            IEngine Engine_dotnetValue = null;
            // Engine_dotnetValue is still null, so Engine starts as IntPtr.Zero and stays zero if
            // the native call writes nothing.
            IntPtr Engine = Engine_dotnetValue == null ? IntPtr.Zero : Engine_dotnetValue.__Instance;
            
            // The address of the local Engine is the IEngine** out parameter that the native side
            // fills; the bool becomes a VARIANT_BOOL short.
            int __ret = __Internal.InitializeEngine(CustomerProjectId, LicensePath, LicensePassword, GarroNoDataFolder, GarroNoTempFolder, VariantBool.BoolToVBool(IsSharedCPUCoresMode), new IntPtr(&Engine));
            // A non-zero pointer is wrapped before the HRESULT is checked, so on failure the
            // wrapper exists but is not returned.
            Engine_dotnetValue = Engine == IntPtr.Zero ? null : IEngine.__GetOrCreateInstance(Engine, false);
        
            HResultChecker.ThrowExceptionForHR(__ret);
            return Engine_dotnetValue;
        }
        /// <summary>
        /// Raw imports from the library named GarroNo; the two engine calls use Cdecl while
        /// DllCanUnloadNow uses StdCall, and strings pass through StringMarshaler.
        /// </summary>
        internal unsafe struct __Internal {
            /// <summary>Return Type: HRESULT</summary>
            [SuppressUnmanagedCodeSecurity()]
            [DllImport(@"GarroNo", EntryPoint="DeinitializeEngine", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling=false)]
            [return: MarshalAsAttribute(UnmanagedType.Error)]
            internal static extern int DeinitializeEngine() ;
            
            /// <summary>Return Type: HRESULT</summary>
            ///CustomerProjectId: BSTR->WCHAR*
            ///LicensePath: BSTR->WCHAR*
            ///LicensePassword: BSTR->WCHAR*
            ///GarroNoDataFolder: BSTR->WCHAR*
            ///GarroNoTempFolder: BSTR->WCHAR*
            ///IsSharedCPUCoresMode: VARIANT_BOOL
            ///Engine: IEngine**
            [SuppressUnmanagedCodeSecurity()]
            [DllImport(@"GarroNo", EntryPoint="InitializeEngine", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl, ExactSpelling=false)]
            [return: MarshalAsAttribute(UnmanagedType.Error)]
            internal static extern int InitializeEngine([MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string CustomerProjectId, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string LicensePath, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string LicensePassword, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string GarroNoDataFolder, [MarshalAsAttribute(UnmanagedType.CustomMarshaler, MarshalType="GarroNo.StringMarshaler")] string GarroNoTempFolder, [MarshalAsAttribute(UnmanagedType.I2)] short IsSharedCPUCoresMode, global::System.IntPtr Engine) ;
            
            /// <summary>Return Type: HRESULT</summary>
            [SuppressUnmanagedCodeSecurity()]
            [DllImport(@"GarroNo", EntryPoint="DllCanUnloadNow", CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall, ExactSpelling=false)]
            [return: MarshalAsAttribute(UnmanagedType.Error)]
            internal static extern int DllCanUnloadNow() ;
        }
    }
}
