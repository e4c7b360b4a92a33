namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// <para>Provides access to the Excel document export parameters.</para>
    /// </summary>
    public abstract unsafe partial class IXLExportParams : IDisposable
    {
        /// <summary>
        /// One pointer-sized slot at offset 0, the IUnknown vtable pointer. A size of 8 assumes a
        /// 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// Vtable pointer at offset 0, as in native objects with virtual functions.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Native default constructor by decorated name. It builds the object in
            /// caller-supplied memory and returns that address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IXLExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Native copy constructor. It copies _0 into the caller-supplied memory at __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IXLExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Native address behind this wrapper. Equality, hashing and the map key all use it, so it
        /// must stay fixed while registered.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Offset from the native object start to this interface, when they differ.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// Process-wide map from native address to wrapper, one wrapper per object. Weak references
        /// let wrappers be collected, and a dead entry is replaced on the next lookup.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IXLExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IXLExportParams>>();
        
        /// <summary>
        /// Native vtables saved before hooks replace them.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True only when this wrapper created the native object and must release it on dispose.
        /// </summary>
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Wraps a native pointer for a managed-originated call. It neither registers the wrapper
        /// nor counts a reference.
        /// </summary>
        internal static IXLExportParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            // false marks the wrapper as made outside a native callback.
            return new IXLExportParamsInternal((void*) native, skipVTables, false);
        }
        
        /// <summary>
        /// Wraps a pointer received in a native callback. It neither registers the wrapper nor
        /// counts a reference.
        /// </summary>
        internal static IXLExportParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IXLExportParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Returns the one live wrapper for a native pointer, creating and registering it if
        /// needed. Zero yields null. The lookup and the insert are not atomic together, so
        /// concurrent first use can create two wrappers, and the last registration wins.
        /// </summary>
        internal static IXLExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A null native interface maps to a null managed reference.
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IXLExportParams> result;
            // Reuse happens only when the weak target is still alive. Otherwise a new wrapper
            // replaces the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out IXLExportParams wrapper))
            {
                // Callbacks from native code do not add a managed-owned reference.
                if (!calledFromHook)
                    ++wrapper.__AddrefCallsCount;
                return wrapper;
            }
            
            // The creation path records whether the call came from a native hook.
            if (calledFromHook)
                wrapper = __CreateInstanceFromHook(native);
            else
                wrapper = __CreateInstanceNoHook(native);
            
            // Every newly made wrapper starts with one counted reference, from either origin.
            ++wrapper.__AddrefCallsCount;
            // Registered after counting, so a concurrent finder sees the count already raised.
            __RegisterManagedInstance(native, wrapper);
            return wrapper;
        }
        
        /// <summary>
        /// Inserts or overwrites, which also drops a collected wrapper's stale weak entry.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IXLExportParams managed)
        {
            // A fresh weak reference, so lookups see only this wrapper for the address.
            NativeToManagedMap[native] = new WeakReference<IXLExportParams>(managed);
        }
        
        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance. Later lookups of that address
        /// create a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // TryRemove tolerates a missing key, so repeated calls are harmless.
            NativeToManagedMap.TryRemove(__Instance, out var _);
        }
        
        /// <summary>
        /// References taken through __GetOrCreateInstance. It is volatile for cross-thread
        /// visibility, but ++ is not atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        
        /// <summary>
        /// Finalizer path. false keeps Dispose(bool) from touching managed objects that may already
        /// be finalized.
        /// </summary>
        ~IXLExportParams()
        {
            // Runs only when Dispose() was not called first.
            Dispose(false);
        }

        /// <summary>
        /// Deterministic release of the wrapper and any native instance it owns.
        /// </summary>
        public void Dispose()
        {
            // Releases first, then suppresses finalization, so a throw still leaves the finalizer
            // to run.
            Dispose(true);
            // Prevents a second release from the finalizer.
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Static field roots the delegate so its native function pointer stays valid.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// Native-callable GetApplication. It never fills Result and always returns the same fixed
        /// negative HRESULT, which COM treats as failure.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            // try/catch keeps exceptions from crossing into native code. Any exception becomes its
            // HResult.
            try
            {
                // Fixed failure HRESULT. No out-value is written.
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                // A managed exception is reported to native code as its HResult.
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Application    [read-only]    11.62&#160;&#160;&#160;Returns the application-level interface.</para>
        /// </summary>
        public abstract IEngine GetApplication();
        
        /// <summary>
        /// <para>Application    [read-only]    11.62&#160;&#160;&#160;Returns the application-level interface.</para>
        /// </summary>
        public IEngine Application
        {
            // No caching, so each read calls GetApplication again.
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Getter delegate for number conversion. The boolean crosses as a 16-bit short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetConvertStringsToNumbersDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetConvertStringsToNumbersDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for number conversion, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutConvertStringsToNumbersDelegateInstance;
        
        /// <summary>
        /// The short value is ignored, and failure is returned.
        /// </summary>
        private static int _PutConvertStringsToNumbersDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>ConvertStringsToNumbers    11.62&#160;&#160;&#160;Specifies whether the export engine should automatically process Microsoft Excel cells and convert all numbers from text to number format, and also perform special reformatting for some inputs (for export to the XLSX format only).</para>
        /// </summary>
        public abstract bool GetConvertStringsToNumbers();
        
        /// <summary>
        /// <para>ConvertStringsToNumbers    11.62&#160;&#160;&#160;Specifies whether the export engine should automatically process Microsoft Excel cells and convert all numbers from text to number format, and also perform special reformatting for some inputs (for export to the XLSX format only).</para>
        /// </summary>
        public abstract void PutConvertStringsToNumbers(bool Value);
        
        /// <summary>
        /// <para>ConvertStringsToNumbers    11.62&#160;&#160;&#160;Specifies whether the export engine should automatically process Microsoft Excel cells and convert all numbers from text to number format, and also perform special reformatting for some inputs (for export to the XLSX format only).</para>
        /// </summary>
        public bool ConvertStringsToNumbers
        {
            // Pass-through to the abstract getter, so it reflects the current native state.
            get
            {
                return GetConvertStringsToNumbers();
            }
            // Pass-through to the abstract setter. Nothing is stored in managed code.
            set
            {
                PutConvertStringsToNumbers(value);
            }
        }
        
        /// <summary>
        /// Getter delegate for the tables-only setting, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetTablesOnlyDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetTablesOnlyDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for the tables-only setting, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutTablesOnlyDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and a failure HRESULT is returned.
        /// </summary>
        private static int _PutTablesOnlyDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>TablesOnly    11.62&#160;&#160;&#160;Specifies whether to load only tables from the document. (The legacy architecture option is supported only for export to the XLSX format).</para>
        /// </summary>
        public abstract bool GetTablesOnly();
        
        /// <summary>
        /// <para>TablesOnly    11.62&#160;&#160;&#160;Specifies whether to load only tables from the document. (The legacy architecture option is supported only for export to the XLSX format).</para>
        /// </summary>
        public abstract void PutTablesOnly(bool Value);
        
        /// <summary>
        /// <para>TablesOnly    11.62&#160;&#160;&#160;Specifies whether to load only tables from the document. (The legacy architecture option is supported only for export to the XLSX format).</para>
        /// </summary>
        public bool TablesOnly
        {
            get
            {
                return GetTablesOnly();
            }
            set
            {
                PutTablesOnly(value);
            }
        }
        
        /// <summary>
        /// Getter delegate for removing formatting, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetRemoveFormattingDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetRemoveFormattingDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for removing formatting, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutRemoveFormattingDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and a failure HRESULT is returned.
        /// </summary>
        private static int _PutRemoveFormattingDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>RemoveFormatting    11.62&#160;&#160;&#160;Specifies whether to remove formatting from the document during export.</para>
        /// </summary>
        public abstract bool GetRemoveFormatting();
        
        /// <summary>
        /// <para>RemoveFormatting    11.62&#160;&#160;&#160;Specifies whether to remove formatting from the document during export.</para>
        /// </summary>
        public abstract void PutRemoveFormatting(bool Value);
        
        /// <summary>
        /// <para>RemoveFormatting    11.62&#160;&#160;&#160;Specifies whether to remove formatting from the document during export.</para>
        /// </summary>
        public bool RemoveFormatting
        {
            get
            {
                return GetRemoveFormatting();
            }
            set
            {
                PutRemoveFormatting(value);
            }
        }
        
        /// <summary>
        /// The file format enum crosses by pointer, so the managed and native widths must match.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLFileFormatEnumPtr _GetXLFileFormatDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched, so callers must check the HRESULT first.
        /// </summary>
        private static int _GetXLFileFormatDelegateHook(IntPtr __instance, XLFileFormatEnum* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// The file format enum is passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLFileFormatEnum _PutXLFileFormatDelegateInstance;
        
        /// <summary>
        /// The value is ignored, and failure is reported.
        /// </summary>
        private static int _PutXLFileFormatDelegateHook(IntPtr __instance, XLFileFormatEnum Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>XLFileFormat    11.62&#160;&#160;&#160;Specifies the format in which documents are export engine produces.</para>
        /// </summary>
        public abstract XLFileFormatEnum GetXLFileFormat();
        
        /// <summary>
        /// <para>XLFileFormat    11.62&#160;&#160;&#160;Specifies the format in which documents are export engine produces.</para>
        /// </summary>
        public abstract void PutXLFileFormat(XLFileFormatEnum Value);
        
        /// <summary>
        /// <para>XLFileFormat    11.62&#160;&#160;&#160;Specifies the format in which documents are export engine produces.</para>
        /// </summary>
        public XLFileFormatEnum XLFileFormat
        {
            get
            {
                return GetXLFileFormat();
            }
            set
            {
                PutXLFileFormat(value);
            }
        }
        
        /// <summary>
        /// The source object crosses as a raw interface pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        
        /// <summary>
        /// Copies nothing and reports failure.
        /// </summary>
        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Copies source parameters from the specified object into another object.</para>
        /// </summary>
        public abstract void CopyFrom(GarroNo.XLExportParams From);
        
        /// <summary>
        /// Path marshalled for the call only.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        
        /// <summary>
        /// Writes no file and reports failure.
        /// </summary>
        private static int _SaveToFileDelegateHook(IntPtr __instance, string Path)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Saves the document to the specified file.</para>
        /// </summary>
        public abstract void SaveToFile(string Path);
        
        /// <summary>
        /// Path marshalled for the call only.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        
        /// <summary>
        /// Loads nothing and reports failure.
        /// </summary>
        private static int _LoadFromFileDelegateHook(IntPtr __instance, string Path)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Loads the document from the specified file.</para>
        /// </summary>
        public abstract void LoadFromFile(string Path);
        
        /// <summary>
        /// The memory handle would come back through the IntPtr out-slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        
        /// <summary>
        /// Produces no handle, so Result is not valid after this.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Saves the document into the memory stream.</para>
        /// </summary>
        public abstract IHandle SaveToMemory();
        
        /// <summary>
        /// The handle crosses as a 64-bit long, enough for a pointer in a 64-bit process.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        /// <summary>
        /// Neither reads nor frees the handle, and reports failure.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(IntPtr __instance, long HGlobal)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Loads the document from the memory stream.</para>
        /// </summary>
        public abstract void LoadFromMemory(long HGlobal);
        
        /// <summary>
        /// XML path marshalled for the call only.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        
        /// <summary>
        /// Writes no XML and reports failure.
        /// </summary>
        private static int _SaveToXMLDelegateHook(IntPtr __instance, string Path)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Saves the document into the XML package file.</para>
        /// </summary>
        public abstract void SaveToXML(string Path);
        
        /// <summary>
        /// XML path marshalled for the call only.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        
        /// <summary>
        /// Loads nothing and reports failure.
        /// </summary>
        private static int _LoadFromXMLDelegateHook(IntPtr __instance, string Path)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>Loads the document from the XML package file.</para>
        /// </summary>
        public abstract void LoadFromXML(string Path);
        
        /// <summary>
        /// Getter delegate for running titles, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetWriteRunningTitlesDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for running titles, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and failure is returned.
        /// </summary>
        private static int _PutWriteRunningTitlesDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>WriteRunningTitles    18.45&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public abstract bool GetWriteRunningTitles();
        
        /// <summary>
        /// <para>WriteRunningTitles    18.45&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public abstract void PutWriteRunningTitles(bool Value);
        
        /// <summary>
        /// <para>WriteRunningTitles    18.45&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public bool WriteRunningTitles
        {
            get
            {
                return GetWriteRunningTitles();
            }
            set
            {
                PutWriteRunningTitles(value);
            }
        }
        
        /// <summary>
        /// Getter delegate for keeping text colour, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetKeepTextColorDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetKeepTextColorDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for keeping text colour, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutKeepTextColorDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and failure is returned.
        /// </summary>
        private static int _PutKeepTextColorDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>KeepTextColor    18.45&#160;&#160;&#160;Specifies whether to retain the original text color in exported document if the color is not supported by the target cell.</para>
        /// </summary>
        public abstract bool GetKeepTextColor();
        
        /// <summary>
        /// <para>KeepTextColor    18.45&#160;&#160;&#160;Specifies whether to retain the original text color in exported document if the color is not supported by the target cell.</para>
        /// </summary>
        public abstract void PutKeepTextColor(bool Value);
        
        /// <summary>
        /// <para>KeepTextColor    18.45&#160;&#160;&#160;Specifies whether to retain the original text color in exported document if the color is not supported by the target cell.</para>
        /// </summary>
        public bool KeepTextColor
        {
            get
            {
                return GetKeepTextColor();
            }
            set
            {
                PutKeepTextColor(value);
            }
        }
        
        /// <summary>
        /// The background colour enum crosses by pointer with the native width.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnumPtr _GetBackgroundColorModeDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetBackgroundColorModeDelegateHook(IntPtr __instance, BackgroundColorModeEnum* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// The background colour enum is passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_BackgroundColorModeEnum _PutBackgroundColorModeDelegateInstance;
        
        /// <summary>
        /// The value is ignored, and failure is reported.
        /// </summary>
        private static int _PutBackgroundColorModeDelegateHook(IntPtr __instance, BackgroundColorModeEnum Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>BackgroundColorMode    18.45&#160;&#160;&#160;Specifies how to handle background color when exporting to Excel.</para>
        /// </summary>
        public abstract BackgroundColorModeEnum GetBackgroundColorMode();
        
        /// <summary>
        /// <para>BackgroundColorMode    18.45&#160;&#160;&#160;Specifies how to handle background color when exporting to Excel.</para>
        /// </summary>
        public abstract void PutBackgroundColorMode(BackgroundColorModeEnum Value);
        
        /// <summary>
        /// <para>BackgroundColorMode    18.45&#160;&#160;&#160;Specifies how to handle background color when exporting to Excel.</para>
        /// </summary>
        public BackgroundColorModeEnum BackgroundColorMode
        {
            get
            {
                return GetBackgroundColorMode();
            }
            set
            {
                PutBackgroundColorMode(value);
            }
        }
        
        /// <summary>
        /// The paper size enum crosses by pointer with the native width.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLSXPaperSizeEnumPtr _GetPaperSizeDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetPaperSizeDelegateHook(IntPtr __instance, XLSXPaperSizeEnum* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// The paper size enum is passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLSXPaperSizeEnum _PutPaperSizeDelegateInstance;
        
        /// <summary>
        /// The value is ignored, and failure is reported.
        /// </summary>
        private static int _PutPaperSizeDelegateHook(IntPtr __instance, XLSXPaperSizeEnum Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>PaperSize    18.45&#160;&#160;&#160;Specifies the paper size (ignored for export to the XLS format).</para>
        /// </summary>
        public abstract XLSXPaperSizeEnum GetPaperSize();
        
        /// <summary>
        /// <para>PaperSize    18.45&#160;&#160;&#160;Specifies the paper size (ignored for export to the XLS format).</para>
        /// </summary>
        public abstract void PutPaperSize(XLSXPaperSizeEnum Value);
        
        /// <summary>
        /// <para>PaperSize    18.45&#160;&#160;&#160;Specifies the paper size (ignored for export to the XLS format).</para>
        /// </summary>
        public XLSXPaperSizeEnum PaperSize
        {
            get
            {
                return GetPaperSize();
            }
            set
            {
                PutPaperSize(value);
            }
        }
        
        /// <summary>
        /// The orientation enum crosses by pointer with the native width.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnumPtr _GetPageOrientationDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetPageOrientationDelegateHook(IntPtr __instance, PageOrientationEnum* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// The orientation enum is passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnum _PutPageOrientationDelegateInstance;
        
        /// <summary>
        /// The value is ignored, and failure is reported.
        /// </summary>
        private static int _PutPageOrientationDelegateHook(IntPtr __instance, PageOrientationEnum Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>PageOrientation    18.45&#160;&#160;&#160;Specifies the printed page orientation.</para>
        /// </summary>
        public abstract PageOrientationEnum GetPageOrientation();
        
        /// <summary>
        /// <para>PageOrientation    18.45&#160;&#160;&#160;Specifies the printed page orientation.</para>
        /// </summary>
        public abstract void PutPageOrientation(PageOrientationEnum Value);
        
        /// <summary>
        /// <para>PageOrientation    18.45&#160;&#160;&#160;Specifies the printed page orientation.</para>
        /// </summary>
        public PageOrientationEnum PageOrientation
        {
            get
            {
                return GetPageOrientation();
            }
            set
            {
                PutPageOrientation(value);
            }
        }
        
        /// <summary>
        /// Getter delegate for one page per worksheet, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetOnePagePerWorksheetDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetOnePagePerWorksheetDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for one page per worksheet, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutOnePagePerWorksheetDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and failure is returned.
        /// </summary>
        private static int _PutOnePagePerWorksheetDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>OnePagePerWorksheet    18.45&#160;&#160;&#160;Specifies whether to print a worksheet on a single page.</para>
        /// </summary>
        public abstract bool GetOnePagePerWorksheet();
        
        /// <summary>
        /// <para>OnePagePerWorksheet    18.45&#160;&#160;&#160;Specifies whether to print a worksheet on a single page.</para>
        /// </summary>
        public abstract void PutOnePagePerWorksheet(bool Value);
        
        /// <summary>
        /// <para>OnePagePerWorksheet    18.45&#160;&#160;&#160;Specifies whether to print a worksheet on a single page.</para>
        /// </summary>
        public bool OnePagePerWorksheet
        {
            get
            {
                return GetOnePagePerWorksheet();
            }
            set
            {
                PutOnePagePerWorksheet(value);
            }
        }
        
        /// <summary>
        /// The metadata parameters object comes back as an interface pointer in the out-slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;
        
        /// <summary>
        /// No object is returned through Result, and failure is reported.
        /// </summary>
        private static int _GetMetaDataWritingParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>MetaDataWritingParams    [read-only]    Returns the parameters for writing document metadata.</para>
        /// </summary>
        public abstract DocumentContentInfoWritingParams GetMetaDataWritingParams();
        
        /// <summary>
        /// <para>MetaDataWritingParams    [read-only]    Returns the parameters for writing document metadata.</para>
        /// </summary>
        public DocumentContentInfoWritingParams MetaDataWritingParams
        {
            // Each read calls the getter again. Nothing is cached here.
            get
            {
                return GetMetaDataWritingParams();
            }
        }
        
        /// <summary>
        /// The spreadsheet retention mode uses its own enum, separate from the text one.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLSXLayoutRetentionModeEnumPtr _GetLayoutRetentionModeDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetLayoutRetentionModeDelegateHook(IntPtr __instance, XLSXLayoutRetentionModeEnum* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// The retention mode enum is passed by value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_XLSXLayoutRetentionModeEnum _PutLayoutRetentionModeDelegateInstance;
        
        /// <summary>
        /// The value is ignored, and failure is reported.
        /// </summary>
        private static int _PutLayoutRetentionModeDelegateHook(IntPtr __instance, XLSXLayoutRetentionModeEnum Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported document.</para>
        /// </summary>
        public abstract XLSXLayoutRetentionModeEnum GetLayoutRetentionMode();
        
        /// <summary>
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported document.</para>
        /// </summary>
        public abstract void PutLayoutRetentionMode(XLSXLayoutRetentionModeEnum Value);
        
        /// <summary>
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported document.</para>
        /// </summary>
        public XLSXLayoutRetentionModeEnum LayoutRetentionMode
        {
            get
            {
                return GetLayoutRetentionMode();
            }
            set
            {
                PutLayoutRetentionMode(value);
            }
        }
        
        /// <summary>
        /// Getter delegate for right-to-left sheets, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetCreateRtlSheetsDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static unsafe int _GetCreateRtlSheetsDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for right-to-left sheets, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutCreateRtlSheetsDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and failure is returned.
        /// </summary>
        private static int _PutCreateRtlSheetsDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>CreateRtlSheets    19.48&#160;&#160;&#160;Specifies whether to treat all worksheets as RTL (right-to-left).</para>
        /// </summary>
        public abstract bool GetCreateRtlSheets();
        
        /// <summary>
        /// <para>CreateRtlSheets    19.48&#160;&#160;&#160;Specifies whether to treat all worksheets as RTL (right-to-left).</para>
        /// </summary>
        public abstract void PutCreateRtlSheets(bool Value);
        
        /// <summary>
        /// <para>CreateRtlSheets    19.48&#160;&#160;&#160;Specifies whether to treat all worksheets as RTL (right-to-left).</para>
        /// </summary>
        public bool CreateRtlSheets
        {
            get
            {
                return GetCreateRtlSheets();
            }
            set
            {
                PutCreateRtlSheets(value);
            }
        }
        
        /// <summary>
        /// The picture parameters object comes back as an interface pointer in the out-slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;
        
        /// <summary>
        /// No object is produced, and failure is reported.
        /// </summary>
        private static int _GetPictureExportParamsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>PictureExportParams    [read-only]    Returns the parameters for exporting pictures.</para>
        /// </summary>
        public abstract PictureExportParams GetPictureExportParams();
        
        /// <summary>
        /// <para>PictureExportParams    [read-only]    Returns the parameters for exporting pictures.</para>
        /// </summary>
        public PictureExportParams PictureExportParams
        {
            // Each read calls the getter again, with no managed caching.
            get
            {
                return GetPictureExportParams();
            }
        }
        
        /// <summary>
        /// Getter delegate for writing pictures, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWritePicturesDelegateInstance;
        
        /// <summary>
        /// Leaves *Result untouched and reports failure.
        /// </summary>
        private static int _GetWritePicturesDelegateHook(IntPtr __instance, short* Result)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// Setter delegate for writing pictures, held statically.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutWritePicturesDelegateInstance;
        
        /// <summary>
        /// The value is discarded, and failure is returned.
        /// </summary>
        private static int _PutWritePicturesDelegateHook(IntPtr __instance, short Value)
        {
            try
            {
                return -2147467263;
            }
            catch (global::System.Exception __ex)
            {
                return __ex.HResult;
            }
        }
        
        /// <summary>
        /// <para>WritePictures    30.05&#160;&#160;&#160;Specifies whether to write pictures.</para>
        /// </summary>
        public abstract bool GetWritePictures();
        
        /// <summary>
        /// <para>WritePictures    30.05&#160;&#160;&#160;Specifies whether to write pictures.</para>
        /// </summary>
        public abstract void PutWritePictures(bool Value);
        
        /// <summary>
        /// <para>WritePictures    30.05&#160;&#160;&#160;Specifies whether to write pictures.</para>
        /// </summary>
        public bool WritePictures
        {
            get
            {
                return GetWritePictures();
            }
            set
            {
                PutWritePictures(value);
            }
        }
        
        /// <summary>
        /// Equal means the same native address, so distinct wrappers over one object compare equal.
        /// </summary>
        public static bool operator==(IXLExportParams obj1, IXLExportParams obj2)
        {
            // Both null counts as equal, checked before any dereference.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) return true;
            // Exactly one null is unequal, which guards the dereference below.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) return false;
            // Compares native addresses only. __PointerAdjustment is not taken into account.
            return obj1.__Instance == obj2.__Instance;
        }
        
        /// <summary>
        /// Defined through == so the two operators always agree.
        /// </summary>
        public static bool operator!=(IXLExportParams obj1, IXLExportParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Only objects of this type can be equal, and null never is.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            
            // The as-cast gives null for other types, which the next line turns into false.
            var result = obj as IXLExportParams;
            // Null is checked before == so the operator never receives a null right-hand side.
            return !ReferenceEquals(result, null) && this == result;
        }
        
        /// <summary>
        /// Hashes the native address, consistent with ==. __Instance must stay fixed while the
        /// object is used as a key.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// Shared vtables carrying managed hook entries.
        /// </summary>
        private static void*[] __ManagedVTables;
        
        /// <summary>
        /// Function pointers from the static hook delegates. The delegates must outlive every
        /// native use of these pointers.
        /// </summary>
        private static void*[] _Thunks;
    }
}
