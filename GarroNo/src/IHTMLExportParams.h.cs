using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>The IHTMLExportParams interface provides a set of members to adjust the appearance of a document that is exported to HTML format.</para>
    /// </summary>
    public unsafe abstract partial class IHTMLExportParams : IDisposable
    {
        /// <summary>
        /// Offset applied to the native pointer when this wrapper views the object through a base
        /// other than its first; kept per instance so each wrapper can find its own object start.
        /// </summary>
        private protected int __PointerAdjustment;
        /// <summary>
        /// The vtable pointers the native object had before any managed table was swapped in, kept
        /// so native calls can still reach the original implementations.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True when this wrapper created the native object and is responsible for it; false when
        /// it only wraps an object that the engine handed out.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Maps each native pointer to the one managed wrapper for it, so the same native object
        /// always comes back as the same managed object while that wrapper is alive. Weak
        /// references let wrappers be collected, so an entry can outlive its target. The concurrent
        /// dictionary allows lookups and registrations from several threads.
        /// </summary>
        internal readonly static System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IHTMLExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IHTMLExportParams>>();

        /// <summary>
        /// The native object address; the equality operators, Equals and GetHashCode all compare by
        /// this value, not by managed reference.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Mirrors the native layout: one 8-byte slot holding the IUnknown vtable pointer at offset
        /// 0, which matches a pointer-sized vtable on a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native default constructor, bound by its mangled C++ name; it initialises the object
            /// at the given address and returns that address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHTMLExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor; it builds the object at the first address from the existing
            /// object at the second.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IHTMLExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>Creates an instance of IHTMLExportParams that does not trigger hooks.</summary>
        internal static IHTMLExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            // The final false marks that this wrapper was not created from a native callback.
            return new IHTMLExportParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>Creates an instance of IHTMLExportParams that triggers hooks.</summary>
        internal static IHTMLExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            // The final true marks that this wrapper is being created from inside a native
            // callback.
            return new IHTMLExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns the single wrapper for a native pointer, reusing a live registered wrapper or
        /// creating and registering a new one. A zero pointer yields null rather than a wrapper
        /// around nothing.
        /// </summary>
        internal static IHTMLExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // Both checks are needed. The key can exist while the weak target has already been
            // collected, and then a fresh wrapper is built below and replaces the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out System.WeakReference<IHTMLExportParams> target) && target.TryGetTarget(out IHTMLExportParams managed))
            {
                // A call from a hook does not count as a new reference. Calls from managed code
                // add one to the count of a reused wrapper.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            IHTMLExportParams result;
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // A new wrapper always starts with a count of one, whether or not it came from a hook.
            // Only a reused wrapper skips the count when called from a hook.
            result.__AddrefCallsCount += 1;
            // Registration happens after construction, so another thread can register a second
            // wrapper for the same pointer first. The indexer then overwrites that entry, and the
            // last writer wins.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IHTMLExportParams @managed)
        {
            // The indexer adds or replaces, so registering a pointer again silently drops the
            // earlier weak reference.
            NativeToManagedMap[native] = new System.WeakReference<IHTMLExportParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            System.WeakReference<IHTMLExportParams> target;
            // The key used for removal is this wrapper's own __Instance.
            NativeToManagedMap.TryRemove(__Instance, out target);
        }


        /// <summary>
        /// Count of times this wrapper was handed out by __GetOrCreateInstance. It is volatile so
        /// other threads see updates, but the increments above are separate read-modify-write
        /// steps.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// <para>Finalizes an instance of the IHTMLExportParams class.</para>
        /// </summary>
        ~IHTMLExportParams()
        {
            // Runs on the finalizer thread with disposing false, so managed objects referenced
            // from here may already have been finalized.
            Dispose(false);
        }

        /// <summary>
        /// <para>Releases all resource used by the IHTMLExportParams class.</para>
        /// </summary>
        public void Dispose()
        {
            // Release runs before SuppressFinalize, so the finalizer remains as a fallback if
            // Dispose(true) throws.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <para>Gets a reference to the application.</para>
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                var ret = GetApplication();
                return ret;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether it is necessary to try to reproduce
        /// the source document's line breaks.</para>
        /// </summary>
        public bool KeepLines
        {
            get
            {
                var ret = GetKeepLines();
                return ret;
            }

            set
            {
                PutKeepLines(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether pictures can be written during document export.To
        /// increase exported document portability, disable this property.</para>
        /// </summary>
        public bool WritePictures
        {
            get
            {
                var ret = GetWritePictures();
                return ret;
            }

            set
            {
                PutWritePictures(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to export text and background color
        /// attributes.</para>
        /// </summary>
        public bool KeepTextAndBackgroundColor
        {
            get
            {
                var ret = GetKeepTextAndBackgroundColor();
                return ret;
            }

            set
            {
                PutKeepTextAndBackgroundColor(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the HTML synthesis mode for export to HTML.</para>
        /// </summary>
        public GarroNo.HTMLSynthesisModeEnum HTMLSynthesisMode
        {
            get
            {
                var ret = GetHTMLSynthesisMode();
                return ret;
            }

            set
            {
                PutHTMLSynthesisMode(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a HTML format for character-level formatting (size, color, and other
        /// attributes).</para>
        /// </summary>
        public GarroNo.HTMLFormatModeEnum HTMLFormatMode
        {
            get
            {
                var ret = GetHTMLFormatMode();
                return ret;
            }

            set
            {
                PutHTMLFormatMode(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets an encoding type in which it is necessary to save the document
        /// (UTF-8, UTF-7, or a specific code page).</para>
        /// </summary>
        public GarroNo.TextEncodingTypeEnum EncodingType
        {
            get
            {
                var ret = GetEncodingType();
                return ret;
            }

            set
            {
                PutEncodingType(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a code page for the document text.</para>
        /// </summary>
        public GarroNo.CodePageEnum CodePage
        {
            get
            {
                var ret = GetCodePage();
                return ret;
            }

            set
            {
                PutCodePage(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the running headers should be written
        /// to exported document.</para>
        /// </summary>
        public bool WriteRunningTitles
        {
            get
            {
                var ret = GetWriteRunningTitles();
                return ret;
            }

            set
            {
                PutWriteRunningTitles(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets the document splitting mode.</para>
        /// </summary>
        public GarroNo.HTMLDocumentSplittingModeEnum SplitDocumentToFiles
        {
            get
            {
                var ret = GetSplitDocumentToFiles();
                return ret;
            }

            set
            {
                PutSplitDocumentToFiles(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value that is used to split the document into separate pages.</para>
        /// </summary>
        public bool SeparatePages
        {
            get
            {
                var ret = GetSeparatePages();
                return ret;
            }

            set
            {
                PutSeparatePages(value);
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether the document structure is taken into
        /// account when it is exported.</para>
        /// </summary>
        public bool UseDocumentStructure
        {
            get
            {
                var ret = GetUseDocumentStructure();
                return ret;
            }

            set
            {
                PutUseDocumentStructure(value);
            }
        }

        /// <summary>
        /// <para>Gets a reference to the picture export parameters.</para>
        /// </summary>
        public GarroNo.PictureExportParams PictureExportParams
        {
            get
            {
                var ret = GetPictureExportParams();
                return ret;
            }
        }

        /// <summary>
        /// <para>Gets a reference to the document metadata writing parameters.</para>
        /// </summary>
        public GarroNo.DocumentContentInfoWritingParams MetaDataWritingParams
        {
            get
            {
                var ret = GetMetaDataWritingParams();
                return ret;
            }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether it is necessary to use a cascading
        /// style sheet (CSS) to export to HTML.</para>
        /// </summary>
        public bool UseCss
        {
            get
            {
                var ret = GetUseCss();
                return ret;
            }

            set
            {
                PutUseCss(value);
            }
        }

        /// <summary>
        /// Delegate instance for this vtable slot, kept in a static field so the garbage collector
        /// does not collect the delegate while native code still holds its function pointer.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Default hook for this slot. It returns the COM HRESULT E_NOTIMPL, so a native caller
        /// sees the member as not implemented. This applies to every hook below.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetKeepLinesDelegateInstance;

        private static unsafe int _GetKeepLinesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutKeepLinesDelegateInstance;

        private static int _PutKeepLinesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetWritePicturesDelegateInstance;

        private static unsafe int _GetWritePicturesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutWritePicturesDelegateInstance;

        private static int _PutWritePicturesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetKeepTextAndBackgroundColorDelegateInstance;

        private static unsafe int _GetKeepTextAndBackgroundColorDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutKeepTextAndBackgroundColorDelegateInstance;

        private static int _PutKeepTextAndBackgroundColorDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLSynthesisModeEnumPtr _GetHTMLSynthesisModeDelegateInstance;

        private static unsafe int _GetHTMLSynthesisModeDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLSynthesisModeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLSynthesisModeEnum _PutHTMLSynthesisModeDelegateInstance;

        private static int _PutHTMLSynthesisModeDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLSynthesisModeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLFormatModeEnumPtr _GetHTMLFormatModeDelegateInstance;

        private static unsafe int _GetHTMLFormatModeDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLFormatModeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLFormatModeEnum _PutHTMLFormatModeDelegateInstance;

        private static int _PutHTMLFormatModeDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLFormatModeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_TextEncodingTypeEnumPtr _GetEncodingTypeDelegateInstance;

        private static unsafe int _GetEncodingTypeDelegateHook(global::System.IntPtr __instance, GarroNo.TextEncodingTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_TextEncodingTypeEnum _PutEncodingTypeDelegateInstance;

        private static int _PutEncodingTypeDelegateHook(global::System.IntPtr __instance, GarroNo.TextEncodingTypeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_CodePageEnumPtr _GetCodePageDelegateInstance;

        private static unsafe int _GetCodePageDelegateHook(global::System.IntPtr __instance, GarroNo.CodePageEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_CodePageEnum _PutCodePageDelegateInstance;

        private static int _PutCodePageDelegateHook(global::System.IntPtr __instance, GarroNo.CodePageEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        /// <summary>
        /// The string Path parameter relies on the delegate's marshalling of a native char pointer;
        /// the same holds for the other file and XML hooks.
        /// </summary>
        private static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// The memory block is passed as a 64-bit integer rather than a pointer, matching the
        /// LoadFromMemory signature.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;

        private static int _SaveToXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;

        private static int _LoadFromXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;

        private static unsafe int _GetWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;

        private static int _PutWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLDocumentSplittingModeEnumPtr _GetSplitDocumentToFilesDelegateInstance;

        private static unsafe int _GetSplitDocumentToFilesDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLDocumentSplittingModeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_HTMLDocumentSplittingModeEnum _PutSplitDocumentToFilesDelegateInstance;

        private static int _PutSplitDocumentToFilesDelegateHook(global::System.IntPtr __instance, GarroNo.HTMLDocumentSplittingModeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetSeparatePagesDelegateInstance;

        private static unsafe int _GetSeparatePagesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutSeparatePagesDelegateInstance;

        private static int _PutSeparatePagesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseDocumentStructureDelegateInstance;

        private static unsafe int _GetUseDocumentStructureDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseDocumentStructureDelegateInstance;

        private static int _PutUseDocumentStructureDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;

        private static int _GetPictureExportParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;

        private static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetUseCssDelegateInstance;

        private static unsafe int _GetUseCssDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_short _PutUseCssDelegateInstance;

        private static int _PutUseCssDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Shared per type: the managed replacement vtables, and the native-callable thunks that
        /// fill their slots.
        /// </summary>
        static void*[] __ManagedVTables;
        static void*[] _Thunks;

        /// <summary>
        /// <para>Gets a reference to the parent application.</para>
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        /// <summary>
        /// <para>Gets a value indicating whether it is necessary to try to reproduce
        /// the source document's line breaks.</para>
        /// </summary>
        public abstract bool GetKeepLines();

        /// <summary>
        /// <para>Sets a value indicating whether it is necessary to try to reproduce
        /// the source document's line breaks.</para>
        /// </summary>
        public abstract void PutKeepLines(bool Value);

        /// <summary>
        /// <para>Gets a value indicating whether pictures can be written during document export.To
        /// increase exported document portability, disable this property.</para>
        /// </summary>
        public abstract bool GetWritePictures();

        /// <summary>
        /// <para>Sets a value indicating whether pictures can be written during document export.To
        /// increase exported document portability, disable this property.</para>
        /// </summary>
        public abstract void PutWritePictures(bool Value);

        /// <summary>
        /// <para>Gets a value indicating whether to export text and background color
        /// attributes.</para>
        /// </summary>
        public abstract bool GetKeepTextAndBackgroundColor();

        /// <summary>
        /// <para>Sets a value indicating whether to export text and background color
        /// attributes.</para>
        /// </summary>
        public abstract void PutKeepTextAndBackgroundColor(bool Value);

        /// <summary>
        /// <para>Gets the HTML synthesis mode for export to HTML.</para>
        /// </summary>
        public abstract GarroNo.HTMLSynthesisModeEnum GetHTMLSynthesisMode();

        /// <summary>
        /// <para>Sets the HTML synthesis mode for export to HTML.</para>
        /// </summary>
        public abstract void PutHTMLSynthesisMode(GarroNo.HTMLSynthesisModeEnum Value);

        /// <summary>
        /// <para>Gets a HTML format for character-level formatting (size, color, and other
        /// attributes).</para>
        /// </summary>
        public abstract GarroNo.HTMLFormatModeEnum GetHTMLFormatMode();

        /// <summary>
        /// <para>Sets a HTML format for character-level formatting (size, color, and other
        /// attributes).</para>
        /// </summary>
        public abstract void PutHTMLFormatMode(GarroNo.HTMLFormatModeEnum Value);

        /// <summary>
        /// <para>Gets an encoding type in which it is necessary to save the document
        /// (UTF-8, UTF-7, or a specific code page).</para>
        /// </summary>
        public abstract GarroNo.TextEncodingTypeEnum GetEncodingType();

        /// <summary>
        /// <para>Sets an encoding type in which it is necessary to save the document
        /// (UTF-8, UTF-7, or a specific code page).</para>
        /// </summary>
        public abstract void PutEncodingType(GarroNo.TextEncodingTypeEnum Value);

        /// <summary>
        /// <para>Gets a code page for the document text.</para>
        /// </summary>
        public abstract GarroNo.CodePageEnum GetCodePage();

        /// <summary>
        /// <para>Sets a code page for the document text.</para>
        /// </summary>
        public abstract void PutCodePage(GarroNo.CodePageEnum Value);

        /// <summary>
        /// <para>Copies properties from another instance of the IHTMLExportParams interface.</para>
        /// </summary>
        /// <param name="From">
        /// <para>A reference to the interface to copy properties from.</para>
        /// </param>
        public abstract void CopyFrom(GarroNo.HTMLExportParams From);

        /// <summary>
        /// <para>Saves the export parameters to an .INI file.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>A path to the file.</para>
        /// </param>
        public abstract void SaveToFile(string Path);

        /// <summary>
        /// <para>Loads the export parameters from an .INI file.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>A path to the file.</para>
        /// </param>
        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// <para>Saves the export parameters to memory.</para>
        /// </summary>
        public abstract GarroNo.IHandle SaveToMemory();

        /// <summary>
        /// <para>Loads the export parameters from memory.</para>
        /// </summary>
        /// <param name="HGlobal">
        /// <para>A pointer to a memory block.</para>
        /// </param>
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// <para>Saves the export parameters to an .XML file.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>A path to the file.</para>
        /// </param>
        public abstract void SaveToXML(string Path);

        /// <summary>
        /// <para>Loads the export parameters from an .XML file.</para>
        /// </summary>
        /// <param name="Path">
        /// <para>A path to the file.</para>
        /// </param>
        public abstract void LoadFromXML(string Path);

        /// <summary>
        /// <para>Gets a value that specifies whether the running headers should be written
        /// to exported document.</para>
        /// </summary>
        public abstract bool GetWriteRunningTitles();

        /// <summary>
        /// <para>Sets a value that specifies whether the running headers should be written
        /// to exported document.</para>
        /// </summary>
        public abstract void PutWriteRunningTitles(bool Value);

        /// <summary>
        /// <para>Gets the document splitting mode.</para>
        /// </summary>
        public abstract GarroNo.HTMLDocumentSplittingModeEnum GetSplitDocumentToFiles();

        /// <summary>
        /// <para>Sets the document splitting mode.</para>
        /// </summary>
        public abstract void PutSplitDocumentToFiles(GarroNo.HTMLDocumentSplittingModeEnum Value);

        /// <summary>
        /// <para>Gets a value that specifies whether the document should be split into separate
        /// pages.</para>
        /// </summary>
        public abstract bool GetSeparatePages();

        /// <summary>
        /// <para>Sets a value that specifies whether the document should be split into separate
        /// pages.</para>
        /// </summary>
        public abstract void PutSeparatePages(bool Value);

        /// <summary>
        /// <para>Gets a value that specifies whether the document structure is taken into
        /// account when it is exported.</para>
        /// </summary>
        public abstract bool GetUseDocumentStructure();

        /// <summary>
        /// <para>Sets a value that specifies whether the document structure is taken into
        /// account when it is exported.</para>
        /// </summary>
        public abstract void PutUseDocumentStructure(bool Value);

        /// <summary>
        /// <para>Gets a reference to the picture export parameters.</para>
        /// </summary>
        public abstract GarroNo.PictureExportParams GetPictureExportParams();

        /// <summary>
        /// <para>Gets a reference to the document metadata writing parameters.</para>
        /// </summary>
        public abstract GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams();

        /// <summary>
        /// <para>Gets a value that specifies whether to use a cascading style sheet (CSS) to
        /// export to HTML.</para>
        /// </summary>
        public abstract bool GetUseCss();

        /// <summary>
        /// <para>Sets a value that specifies whether to use a cascading style sheet (CSS) to
        /// export to HTML.</para>
        /// </summary>
        public abstract void PutUseCss(bool Value);

        /// <summary>
        /// Compares native pointers, so two distinct wrappers over the same native object are
        /// equal. Two nulls are equal, and null never equals a non-null wrapper.
        /// </summary>
        public static bool operator==(IHTMLExportParams obj1, IHTMLExportParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            else if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Both operands are non-null here, so dereferencing them is fine. Two wrappers whose
            // pointers are both zero also compare equal.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IHTMLExportParams obj1, IHTMLExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as IHTMLExportParams;
            // Uses the overloaded == above, so equality means the same native object. An object of
            // another type yields false.
            return !ReferenceEquals(result, null) && result == this;
        }

        /// <summary>
        /// Agrees with Equals: equal native pointers give equal hashes. A zero pointer hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (__Instance == IntPtr.Zero)
            {
                return 0;
            }

            return __Instance.GetHashCode();
        }
    }
}
