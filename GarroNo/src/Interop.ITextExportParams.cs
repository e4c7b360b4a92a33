/*
 * Wraps a native text-export parameters object in an abstract managed class. __Instance holds the
 * native pointer, and a static weak-reference map lets __GetOrCreateInstance hand back one live
 * wrapper per native address. Every option is an abstract Get/Put pair plus a property that only
 * forwards to them, so behaviour comes from a derived class such as ITextExportParamsInternal,
 * which the factories construct. Each member also has a static delegate field and a static hook
 * method; every hook returns a fixed negative status without touching its arguments. Equality and
 * hashing follow the native address, not the managed reference.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    
    /// <summary>
    /// <para>Provides access to the text document export parameters.</para>
    /// </summary>
    public abstract unsafe partial class ITextExportParams : IDisposable
    {
        /// <summary>
        /// Describes the native object as 8 bytes holding a single pointer at offset 0. That size
        /// equals one pointer in a 64-bit process. The two imports inside bind native constructors
        /// from the GarroNo library by their exact exported symbol names and use the Cdecl calling
        /// convention.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// The only field of the layout, named as the object's IUnknown table pointer. It is
            /// the only native state this struct describes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Runs the native parameterless constructor on the memory at __instance and returns a
            /// pointer. SuppressUnmanagedCodeSecurity skips the security stack walk that would
            /// otherwise happen on each call into unmanaged code.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Native copy constructor. __instance is the destination memory and _0 is the source
            /// object, so both must be valid native addresses when it is called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        /// <summary>
        /// Address of the wrapped native object. It is the key used by __UnregisterManagedInstance
        /// and the only input to ==, Equals and GetHashCode. Because the setter is private
        /// protected, only derived classes in this assembly can change it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
        private protected int __PointerAdjustment;
        /// <summary>
        /// Maps each native address to a weak reference to its wrapper. A lookup can reuse a
        /// wrapper that is still alive, but the map itself never keeps a wrapper from being
        /// collected. ConcurrentDictionary lets lookups and registrations from several threads run
        /// without an external lock. The field is static, so every wrapper of this class shares one
        /// map.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextExportParams>>();
        
        /// <summary>
        /// Per-instance table of vtable pointers. Being private protected, only subclasses in this
        /// assembly can set or read it.
        /// </summary>
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Ownership flag for the native object. Only derived classes in this assembly can set it;
        /// nothing in this class reads it.
        /// </summary>
        private protected bool __ownsNativeInstance;
        
        /// <summary>
        /// Builds a new wrapper over native without reading or updating NativeToManagedMap, so
        /// calling it directly can produce a second wrapper for an address that already has one. It
        /// passes false as the third constructor argument, which is its only difference from
        /// __CreateInstanceFromHook.
        /// </summary>
        internal static ITextExportParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextExportParamsInternal((void*) native, skipVTables, false);
        }
        
        /// <summary>
        /// Same as __CreateInstanceNoHook except that it passes true as the third argument.
        /// __GetOrCreateInstance chooses this factory when calledFromHook is set.
        /// </summary>
        internal static ITextExportParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextExportParamsInternal((void*) native, skipVTables, true);
        }
        
        /// <summary>
        /// Returns the live wrapper for a native address, or creates and registers one on a miss.
        /// Example: a first call from managed code creates the wrapper with __AddrefCallsCount at
        /// 1. A second such call returns the same object with the count at 2. A later call with
        /// calledFromHook true returns it with the count still at 2.
        /// </summary>
        internal static ITextExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero address gives a null wrapper rather than a wrapper around address zero.
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITextExportParams> result;
            // Both tests must pass: the entry exists and its weak target is still alive. An entry
            // whose wrapper was collected counts as a miss, and that stale entry is overwritten
            // below.
            if (NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out ITextExportParams wrapper))
            {
                // On reuse, only non-hook callers bump the count; a hook caller gets the existing
                // wrapper unchanged.
                if (!calledFromHook)
                    ++wrapper.__AddrefCallsCount;
                return wrapper;
            }
            
            // On a miss, the hook flag picks the factory, which decides the third argument passed
            // to the derived constructor.
            if (calledFromHook)
                wrapper = __CreateInstanceFromHook(native);
            else
                wrapper = __CreateInstanceNoHook(native);
            
            // Unlike the reuse path, this increment runs whether or not the call came from a hook,
            // so a newly built wrapper is counted even when a hook created it.
            ++wrapper.__AddrefCallsCount;
            // Registers after creation. Because registration uses the indexer, any entry already
            // stored for the same address, live or stale, is replaced rather than raising an
            // error.
            __RegisterManagedInstance(native, wrapper);
            return wrapper;
        }
        
        internal static void __RegisterManagedInstance(IntPtr native, ITextExportParams managed)
        {
            // Allocates a new WeakReference on every call and stores it under native, replacing
            // any earlier entry for that address. The map holds the wrapper only weakly, so
            // registering does not keep it alive.
            NativeToManagedMap[native] = new WeakReference<ITextExportParams>(managed);
        }
        
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // Removes the entry keyed by this wrapper's own __Instance. TryRemove returns false
            // instead of throwing when no entry exists, and the removed value is discarded.
            NativeToManagedMap.TryRemove(__Instance, out var _);
        }
        
        /// <summary>
        /// Count of hand-outs made by __GetOrCreateInstance: one at creation, plus one each time a
        /// non-hook caller reuses the wrapper. Marking it volatile makes each read and each write
        /// see the latest value across threads.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        
        /// <summary>
        /// Finalizer path. It runs only if Dispose() has not suppressed finalization, and it passes
        /// false so Dispose(bool) knows it was not called explicitly.
        /// </summary>
        ~ITextExportParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// Explicit disposal. Dispose(true) runs first, then SuppressFinalize, so the finalizer
        /// will not later run Dispose(false) on the same object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Static delegate slot for the Application getter, shared by every instance. It has the
        /// same shape as the hook below: an instance pointer and a result pointer in, an int status
        /// out.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        
        /// <summary>
        /// Ignores __instance and Result, writes no result, and returns the fixed status
        /// -2147467263. The catch turns any exception raised inside the try into that exception's
        /// HResult, so an exception never leaves the hook as a managed exception. Every other hook
        /// in this class has this same body.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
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
        /// <para>Application    [read-only]    11.62&#160;&#160;&#160;Returns the application-level interface.</para>
        /// </summary>
        public abstract IEngine GetApplication();
        
        /// <summary>
        /// <para>Application    [read-only]    11.62&#160;&#160;&#160;Returns the application-level interface.</para>
        /// </summary>
        public IEngine Application
        {
            // Read-only, with no Put counterpart. Each read calls the abstract GetApplication
            // again, and nothing is cached here.
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>
        /// Boolean options cross the native boundary as 16-bit shorts: reads receive a short
        /// pointer and writes a short value. The managed Get/Put pairs below use bool instead.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetInsertEmptyLineBetweenParagraphsDelegateInstance;
        
        /// <summary>
        /// Writes nothing through Result, so a caller relying on this hook gets no value back, only
        /// the fixed status.
        /// </summary>
        private static int _GetInsertEmptyLineBetweenParagraphsDelegateHook(IntPtr __instance, short* Result)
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
        /// Write-side slot for the same option; it takes the new value directly as a short rather
        /// than through a pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutInsertEmptyLineBetweenParagraphsDelegateInstance;
        
        /// <summary>
        /// Ignores Value, so this hook stores nothing.
        /// </summary>
        private static int _PutInsertEmptyLineBetweenParagraphsDelegateHook(IntPtr __instance, short Value)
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
        /// <para>InsertEmptyLineBetweenParagraphs    11.62&#160;&#160;&#160;Specifies whether to insert an empty line between paragraphs.</para>
        /// </summary>
        public abstract bool GetInsertEmptyLineBetweenParagraphs();
        
        /// <summary>
        /// <para>InsertEmptyLineBetweenParagraphs    11.62&#160;&#160;&#160;Specifies whether to insert an empty line between paragraphs.</para>
        /// </summary>
        public abstract void PutInsertEmptyLineBetweenParagraphs(bool Value);
        
        /// <summary>
        /// <para>InsertEmptyLineBetweenParagraphs    11.62&#160;&#160;&#160;Specifies whether to insert an empty line between paragraphs.</para>
        /// </summary>
        public bool InsertEmptyLineBetweenParagraphs
        {
            // Each read goes straight to the abstract getter, with no caching, so repeated reads
            // reflect whatever the derived class returns at that moment.
            get
            {
                return GetInsertEmptyLineBetweenParagraphs();
            }
            // Passes value on unchanged. This class does no validation, so any range or conversion
            // rule belongs to the override of PutInsertEmptyLineBetweenParagraphs.
            set
            {
                PutInsertEmptyLineBetweenParagraphs(value);
            }
        }
        
        /// <summary>
        /// Read slot for the one-line option, following the same short-pointer pattern as the other
        /// flags.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetExportParagraphsAsOneLineDelegateInstance;
        
        private static int _GetExportParagraphsAsOneLineDelegateHook(IntPtr __instance, short* Result)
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
        /// Write slot for the one-line option, taking the flag as a short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutExportParagraphsAsOneLineDelegateInstance;
        
        private static int _PutExportParagraphsAsOneLineDelegateHook(IntPtr __instance, short Value)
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
        /// <para>ExportParagraphsAsOneLine    11.62&#160;&#160;&#160;Specifies whether to export paragraphs as one line.</para>
        /// </summary>
        public abstract bool GetExportParagraphsAsOneLine();
        
        /// <summary>
        /// <para>ExportParagraphsAsOneLine    11.62&#160;&#160;&#160;Specifies whether to export paragraphs as one line.</para>
        /// </summary>
        public abstract void PutExportParagraphsAsOneLine(bool Value);
        
        /// <summary>
        /// <para>ExportParagraphsAsOneLine    11.62&#160;&#160;&#160;Specifies whether to export paragraphs as one line.</para>
        /// </summary>
        public bool ExportParagraphsAsOneLine
        {
            // Same forwarding pattern as the other bool options: the property's behaviour depends
            // entirely on the derived override.
            get
            {
                return GetExportParagraphsAsOneLine();
            }
            set
            {
                PutExportParagraphsAsOneLine(value);
            }
        }
        
        /// <summary>
        /// Read slot for the page-break flag, typed like the other bool reads.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetUsePageBreaksDelegateInstance;
        
        private static int _GetUsePageBreaksDelegateHook(IntPtr __instance, short* Result)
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
        /// Write slot for the page-break flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutUsePageBreaksDelegateInstance;
        
        private static int _PutUsePageBreaksDelegateHook(IntPtr __instance, short Value)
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
        /// <para>UsePageBreaks    11.62&#160;&#160;&#160;Specifies whether to use page breaks when exporting to the TXT format.</para>
        /// </summary>
        public abstract bool GetUsePageBreaks();
        
        /// <summary>
        /// <para>UsePageBreaks    11.62&#160;&#160;&#160;Specifies whether to use page breaks when exporting to the TXT format.</para>
        /// </summary>
        public abstract void PutUsePageBreaks(bool Value);
        
        /// <summary>
        /// <para>UsePageBreaks    11.62&#160;&#160;&#160;Specifies whether to use page breaks when exporting to the TXT format.</para>
        /// </summary>
        public bool UsePageBreaks
        {
            // Forwards each get and set to the abstract pair; no state is held in this class.
            get
            {
                return GetUsePageBreaks();
            }
            set
            {
                PutUsePageBreaks(value);
            }
        }
        
        /// <summary>
        /// Read slot for the append flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetAppendToEndDelegateInstance;
        
        private static int _GetAppendToEndDelegateHook(IntPtr __instance, short* Result)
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
        /// Write slot for the append flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutAppendToEndDelegateInstance;
        
        private static int _PutAppendToEndDelegateHook(IntPtr __instance, short Value)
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
        /// <para>AppendToEnd    11.62&#160;&#160;&#160;Specifies whether to append text to the end of an existing TXT file.</para>
        /// </summary>
        public abstract bool GetAppendToEnd();
        
        /// <summary>
        /// <para>AppendToEnd    11.62&#160;&#160;&#160;Specifies whether to append text to the end of an existing TXT file.</para>
        /// </summary>
        public abstract void PutAppendToEnd(bool Value);
        
        /// <summary>
        /// <para>AppendToEnd    11.62&#160;&#160;&#160;Specifies whether to append text to the end of an existing TXT file.</para>
        /// </summary>
        public bool AppendToEnd
        {
            // Both accessors forward to the abstract pair with no checks of their own.
            get
            {
                return GetAppendToEnd();
            }
            set
            {
                PutAppendToEnd(value);
            }
        }
        
        /// <summary>
        /// Enum-valued options use a TXTExportFormatEnum pointer for reads and the bare enum for
        /// writes, so the enum crosses the boundary directly rather than as a short.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_TXTExportFormatEnumPtr _GetExportFormatDelegateInstance;
        
        private static int _GetExportFormatDelegateHook(IntPtr __instance, TXTExportFormatEnum* Result)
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
        
        private static Delegates.Func_int_IntPtr_GarroNo_TXTExportFormatEnum _PutExportFormatDelegateInstance;
        
        /// <summary>
        /// Ignores the enum value, including values outside the defined members, and returns the
        /// fixed status.
        /// </summary>
        private static int _PutExportFormatDelegateHook(IntPtr __instance, TXTExportFormatEnum Value)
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
        /// <para>ExportFormat    11.62&#160;&#160;&#160;Specifies the format of the exported TXT document.</para>
        /// </summary>
        public abstract TXTExportFormatEnum GetExportFormat();
        
        /// <summary>
        /// <para>ExportFormat    11.62&#160;&#160;&#160;Specifies the format of the exported TXT document.</para>
        /// </summary>
        public abstract void PutExportFormat(TXTExportFormatEnum Value);
        
        /// <summary>
        /// <para>ExportFormat    11.62&#160;&#160;&#160;Specifies the format of the exported TXT document.</para>
        /// </summary>
        public TXTExportFormatEnum ExportFormat
        {
            // This class does no range check on the enum, so an undefined TXTExportFormatEnum
            // value reaches PutExportFormat as is.
            get
            {
                return GetExportFormat();
            }
            set
            {
                PutExportFormat(value);
            }
        }
        
        /// <summary>
        /// Read slot for the encoding, passed through a TextEncodingTypeEnum pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_TextEncodingTypeEnumPtr _GetEncodingTypeDelegateInstance;
        
        private static int _GetEncodingTypeDelegateHook(IntPtr __instance, TextEncodingTypeEnum* Result)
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
        /// Write slot for the encoding, taking the enum value directly.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_TextEncodingTypeEnum _PutEncodingTypeDelegateInstance;
        
        private static int _PutEncodingTypeDelegateHook(IntPtr __instance, TextEncodingTypeEnum Value)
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
        /// <para>EncodingType    11.62&#160;&#160;&#160;Specifies the encoding of the exported TXT document.</para>
        /// </summary>
        public abstract TextEncodingTypeEnum GetEncodingType();
        
        /// <summary>
        /// <para>EncodingType    11.62&#160;&#160;&#160;Specifies the encoding of the exported TXT document.</para>
        /// </summary>
        public abstract void PutEncodingType(TextEncodingTypeEnum Value);
        
        /// <summary>
        /// <para>EncodingType    11.62&#160;&#160;&#160;Specifies the encoding of the exported TXT document.</para>
        /// </summary>
        public TextEncodingTypeEnum EncodingType
        {
            // Forwards to GetEncodingType and PutEncodingType without checking the enum value.
            get
            {
                return GetEncodingType();
            }
            set
            {
                PutEncodingType(value);
            }
        }
        
        /// <summary>
        /// Read slot for the code page, passed through a CodePageEnum pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_CodePageEnumPtr _GetCodePageDelegateInstance;
        
        private static int _GetCodePageDelegateHook(IntPtr __instance, CodePageEnum* Result)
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
        /// Write slot for the code page, taking the enum value directly.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_CodePageEnum _PutCodePageDelegateInstance;
        
        private static int _PutCodePageDelegateHook(IntPtr __instance, CodePageEnum Value)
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
        /// <para>CodePage    11.62&#160;&#160;&#160;Specifies the code page.</para>
        /// </summary>
        public abstract CodePageEnum GetCodePage();
        
        /// <summary>
        /// <para>CodePage    11.62&#160;&#160;&#160;Specifies the code page.</para>
        /// </summary>
        public abstract void PutCodePage(CodePageEnum Value);
        
        /// <summary>
        /// <para>CodePage    11.62&#160;&#160;&#160;Specifies the code page.</para>
        /// </summary>
        public CodePageEnum CodePage
        {
            // Forwards to the abstract code-page pair with no checks of its own.
            get
            {
                return GetCodePage();
            }
            set
            {
                PutCodePage(value);
            }
        }
        
        /// <summary>
        /// String options use a ref string parameter for reads and a plain string for writes,
        /// unlike the pointer-typed reads of the other options.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTabSeparatorDelegateInstance;
        
        /// <summary>
        /// Leaves Result as it was passed in and returns the fixed status.
        /// </summary>
        private static int _GetTabSeparatorDelegateHook(IntPtr __instance, ref string Result)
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
        
        private static Delegates.Func_int_IntPtr_charPtr _PutTabSeparatorDelegateInstance;
        
        /// <summary>
        /// Ignores Value, whether it is null, empty or set, and returns the fixed status.
        /// </summary>
        private static int _PutTabSeparatorDelegateHook(IntPtr __instance, string Value)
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
        /// <para>TabSeparator    11.62&#160;&#160;&#160;Specifies the column separator.</para>
        /// </summary>
        public abstract string GetTabSeparator();
        
        /// <summary>
        /// <para>TabSeparator    11.62&#160;&#160;&#160;Specifies the column separator.</para>
        /// </summary>
        public abstract void PutTabSeparator(string Value);
        
        /// <summary>
        /// <para>TabSeparator    11.62&#160;&#160;&#160;Specifies the column separator.</para>
        /// </summary>
        public string TabSeparator
        {
            // A null value is handed to PutTabSeparator as is; this property adds no null or empty
            // check.
            get
            {
                return GetTabSeparator();
            }
            set
            {
                PutTabSeparator(value);
            }
        }
        
        /// <summary>
        /// Read slot for the running-titles flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;
        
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
        /// Write slot for the running-titles flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;
        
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
        /// <para>WriteRunningTitles    11.62&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public abstract bool GetWriteRunningTitles();
        
        /// <summary>
        /// <para>WriteRunningTitles    11.62&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public abstract void PutWriteRunningTitles(bool Value);
        
        /// <summary>
        /// <para>WriteRunningTitles    11.62&#160;&#160;&#160;Specifies whether to write Running Titles (header and footer) in the document.</para>
        /// </summary>
        public bool WriteRunningTitles
        {
            // Both accessors forward to the abstract pair with no checks of their own.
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
        /// Takes the instance pointer and the source object's pointer, while the abstract CopyFrom
        /// below takes a TextExportParams rather than an ITextExportParams.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        
        /// <summary>
        /// Ignores From and returns the fixed status, so nothing is copied by this hook.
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
        public abstract void CopyFrom(TextExportParams From);
        
        /// <summary>
        /// Path-taking slot: the file path arrives as a string next to the instance pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        
        /// <summary>
        /// Ignores Path and returns the fixed status without touching any file.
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
        /// Load-side path slot, shaped like the SaveToFile slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        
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
        /// The result arrives here as an IntPtr, while the abstract SaveToMemory returns an
        /// IHandle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        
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
        /// The memory handle crosses as a 64-bit long on both the hook and the abstract
        /// LoadFromMemory.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        
        /// <summary>
        /// Ignores HGlobal, so no memory is read or released by this hook.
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
        /// Read slot for the layout-retention flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetRetainLayoutDelegateInstance;
        
        private static int _GetRetainLayoutDelegateHook(IntPtr __instance, short* Result)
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
        /// Write slot for the layout-retention flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutRetainLayoutDelegateInstance;
        
        private static int _PutRetainLayoutDelegateHook(IntPtr __instance, short Value)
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
        /// <para>RetainLayout    11.62&#160;&#160;&#160;Specifies whether to retain the default layout when exporting to the TXT format.</para>
        /// </summary>
        public abstract bool GetRetainLayout();
        
        /// <summary>
        /// <para>RetainLayout    11.62&#160;&#160;&#160;Specifies whether to retain the default layout when exporting to the TXT format.</para>
        /// </summary>
        public abstract void PutRetainLayout(bool Value);
        
        /// <summary>
        /// <para>RetainLayout    11.62&#160;&#160;&#160;Specifies whether to retain the default layout when exporting to the TXT format.</para>
        /// </summary>
        public bool RetainLayout
        {
            // Forwards to the abstract pair; how this flag relates to LayoutRetentionMode is
            // decided by the derived class.
            get
            {
                return GetRetainLayout();
            }
            set
            {
                PutRetainLayout(value);
            }
        }
        
        /// <summary>
        /// XML save slot: the instance pointer plus a path string.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        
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
        /// XML load slot, shaped like the save slot.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        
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
        /// Read slot for the BOM flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteBomCharacterDelegateInstance;
        
        private static int _GetWriteBomCharacterDelegateHook(IntPtr __instance, short* Result)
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
        /// Write slot for the BOM flag.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutWriteBomCharacterDelegateInstance;
        
        private static int _PutWriteBomCharacterDelegateHook(IntPtr __instance, short Value)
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
        /// <para>WriteBomCharacter    18.45&#160;&#160;&#160;Specifies whether to write a BOM character to the stream.</para>
        /// </summary>
        public abstract bool GetWriteBomCharacter();
        
        /// <summary>
        /// <para>WriteBomCharacter    18.45&#160;&#160;&#160;Specifies whether to write a BOM character to the stream.</para>
        /// </summary>
        public abstract void PutWriteBomCharacter(bool Value);
        
        /// <summary>
        /// <para>WriteBomCharacter    18.45&#160;&#160;&#160;Specifies whether to write a BOM character to the stream.</para>
        /// </summary>
        public bool WriteBomCharacter
        {
            // Both accessors forward to the abstract pair with no checks of their own.
            get
            {
                return GetWriteBomCharacter();
            }
            set
            {
                PutWriteBomCharacter(value);
            }
        }
        
        /// <summary>
        /// Read slot for the retention mode, passed through a TextLayoutRetentionModeEnum pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_TextLayoutRetentionModeEnumPtr _GetLayoutRetentionModeDelegateInstance;
        
        private static int _GetLayoutRetentionModeDelegateHook(IntPtr __instance, TextLayoutRetentionModeEnum* Result)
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
        /// Write slot for the retention mode, taking the enum value directly.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_TextLayoutRetentionModeEnum _PutLayoutRetentionModeDelegateInstance;
        
        private static int _PutLayoutRetentionModeDelegateHook(IntPtr __instance, TextLayoutRetentionModeEnum Value)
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
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported paragraphs in document.</para>
        /// </summary>
        public abstract TextLayoutRetentionModeEnum GetLayoutRetentionMode();
        
        /// <summary>
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported paragraphs in document.</para>
        /// </summary>
        public abstract void PutLayoutRetentionMode(TextLayoutRetentionModeEnum Value);
        
        /// <summary>
        /// <para>LayoutRetentionMode    18.45&#160;&#160;&#160;Specifies retention mode to provide more accurate preservation of the original layout of the exported paragraphs in document.</para>
        /// </summary>
        public TextLayoutRetentionModeEnum LayoutRetentionMode
        {
            // Forwards to the abstract pair with no range check on the enum value.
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
        /// Two nulls are equal, and a null is never equal to a non-null. Otherwise two wrappers are
        /// equal when they wrap the same native address, even if they are different managed
        /// objects. ReferenceEquals keeps the null tests from recursing into this operator.
        /// </summary>
        public static bool operator==(ITextExportParams obj1, ITextExportParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) return false;
            return obj1.__Instance == obj2.__Instance;
        }
        
        /// <summary>
        /// Defined as the negation of ==, so the two operators always agree.
        /// </summary>
        public static bool operator!=(ITextExportParams obj1, ITextExportParams obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null and for objects that are not ITextExportParams; otherwise it
        /// defers to ==, which compares __Instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            
            var result = obj as ITextExportParams;
            return !ReferenceEquals(result, null) && this == result;
        }
        
        /// <summary>
        /// Hashes the native address, so wrappers that are equal under == also hash alike. If a
        /// derived class changes __Instance, the hash changes too, so a wrapper used as a
        /// dictionary key must keep its address while stored.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        
        /// <summary>
        /// Static array of vtable pointers, shared by every wrapper of this class.
        /// </summary>
        private static void*[] __ManagedVTables;
        
        /// <summary>
        /// Static array of thunk pointers, shared by every wrapper of this class.
        /// </summary>
        private static void*[] _Thunks;
    }
}
