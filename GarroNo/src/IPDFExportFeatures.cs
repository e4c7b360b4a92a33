/*
 * Wraps a native PDF-export settings object in an abstract managed class. Its properties forward
 * to abstract Get/Put methods that a derived class implements. Wrappers come from
 * __GetOrCreateInstance, which keeps a process-wide map of weak references keyed by native
 * pointer, reuses one live wrapper per address and counts how often that wrapper is handed out.
 * Static hook methods with native-shaped signatures sit beside the delegate fields, and each hook
 * returns the same fixed negative code. Equality and hashing follow the native pointer rather than
 * the managed reference, and disposal goes through Dispose(bool).
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IPDFExportFeatures : IDisposable
    {
        #region Delegate instances (this prevents a garbage collection of the callback delegates)
        /// <summary>
        /// Getters whose result is an object take the instance pointer plus an IntPtr for the
        /// result; the Application, EncryptionInfo, PaperSizeParams and MetaDataWritingParams
        /// getters all use this same delegate shape.
        /// </summary>
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        static Delegates.Func_int_IntPtr_IntPtr _GetEncryptionInfoDelegateInstance;

        /// <summary>
        /// Enum getters take a pointer that receives the value, while the matching Put delegate on
        /// the next field takes the enum by value.
        /// </summary>
        static Delegates.Func_int_IntPtr_GarroNo_FontEmbeddingModeEnumPtr _GetFontEmbeddingModeDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_FontEmbeddingModeEnum _PutFontEmbeddingModeDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PDFVersionEnumPtr _GetPDFVersionDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PDFVersionEnum _PutPDFVersionDelegateInstance;

        /// <summary>
        /// In these delegate shapes boolean settings travel as 16-bit shorts, a pointer to short
        /// for Get and a plain short for Put, while the abstract members below expose them as bool.
        /// </summary>
        static Delegates.Func_int_IntPtr_shortPtr _GetReplaceUncertainWordsWithImageDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutReplaceUncertainWordsWithImageDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteRunningTitlesDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutWriteRunningTitlesDelegateInstance;

        /// <summary>
        /// WriteTaggedPDF and WriteXmpMetadata share the ThreeStatePropertyValueEnum delegate pair,
        /// unlike the other on/off settings, which use short.
        /// </summary>
        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetWriteTaggedPDFDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutWriteTaggedPDFDelegateInstance;

        static Delegates.Func_int_IntPtr_IntPtr _GetPaperSizeParamsDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteLinksDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutWriteLinksDelegateInstance;

        static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnumPtr _GetWriteXmpMetadataDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_ThreeStatePropertyValueEnum _PutWriteXmpMetadataDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetEnableLinearizationDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutEnableLinearizationDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteSourceOutlineDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutWriteSourceOutlineDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_TextAndBackgroundColorModeEnumPtr _GetTextAndBackgroundColorModeDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_TextAndBackgroundColorModeEnum _PutTextAndBackgroundColorModeDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteSourceAttachmentsDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutWriteSourceAttachmentsDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_TimeZoneTypeEnumPtr _GetReferenceTimeZoneDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_TimeZoneTypeEnum _PutReferenceTimeZoneDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetEnableZugferdComplianceDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutEnableZugferdComplianceDelegateInstance;

        static Delegates.Func_int_IntPtr_shortPtr _GetEnablePDFUAComplianceDelegateInstance;

        static Delegates.Func_int_IntPtr_short _PutEnablePDFUAComplianceDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnumPtr _GetPageOrientationDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PageOrientationEnum _PutPageOrientationDelegateInstance;
        #endregion

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static and shared across threads, keyed by native address. The values are weak
        /// references, so an entry alone does not keep a wrapper alive, and once the target is
        /// collected __GetOrCreateInstance builds a new wrapper and overwrites the entry.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFExportFeatures>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFExportFeatures>>();

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Each property below forwards to one of these abstract methods, so a concrete subclass
        /// supplies all behaviour. A Put method exists only for the settings that have a setter.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();
        public abstract GarroNo.PDFEncryptionInfo GetEncryptionInfo();
        public abstract GarroNo.FontEmbeddingModeEnum GetFontEmbeddingMode();
        public abstract void PutFontEmbeddingMode(GarroNo.FontEmbeddingModeEnum Value);
        public abstract GarroNo.PDFVersionEnum GetPDFVersion();
        public abstract void PutPDFVersion(GarroNo.PDFVersionEnum Value);
        public abstract bool GetReplaceUncertainWordsWithImage();
        public abstract void PutReplaceUncertainWordsWithImage(bool Value);
        public abstract bool GetWriteRunningTitles();
        public abstract void PutWriteRunningTitles(bool Value);
        public abstract GarroNo.ThreeStatePropertyValueEnum GetWriteTaggedPDF();
        public abstract void PutWriteTaggedPDF(GarroNo.ThreeStatePropertyValueEnum Value);
        public abstract GarroNo.PaperSizeParams GetPaperSizeParams();
        public abstract bool GetWriteLinks();
        public abstract void PutWriteLinks(bool Value);
        public abstract GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams();
        public abstract GarroNo.ThreeStatePropertyValueEnum GetWriteXmpMetadata();
        public abstract void PutWriteXmpMetadata(GarroNo.ThreeStatePropertyValueEnum Value);
        public abstract bool GetEnableLinearization();
        public abstract void PutEnableLinearization(bool Value);
        public abstract bool GetWriteSourceOutline();
        public abstract void PutWriteSourceOutline(bool Value);
        public abstract GarroNo.TextAndBackgroundColorModeEnum GetTextAndBackgroundColorMode();
        public abstract void PutTextAndBackgroundColorMode(GarroNo.TextAndBackgroundColorModeEnum Value);
        public abstract bool GetWriteSourceAttachments();
        public abstract void PutWriteSourceAttachments(bool Value);
        public abstract GarroNo.TimeZoneTypeEnum GetReferenceTimeZone();
        public abstract void PutReferenceTimeZone(GarroNo.TimeZoneTypeEnum Value);
        public abstract bool GetEnableZugferdCompliance();
        public abstract void PutEnableZugferdCompliance(bool Value);
        public abstract bool GetEnablePDFUACompliance();
        public abstract void PutEnablePDFUACompliance(bool Value);
        public abstract GarroNo.PageOrientationEnum GetPageOrientation();
        public abstract void PutPageOrientation(GarroNo.PageOrientationEnum Value);
        /// <summary>
        /// Native address this wrapper stands for. Equality, hashing and map removal all use it,
        /// and only this class or derived classes in the same assembly can set it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Mirrors the native object as a single pointer-sized field at offset 0, eight bytes in
        /// total, and hosts the P/Invoke entry points into the GarroNo library.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports bind by the exact exported symbol given in EntryPoint rather than by
            /// method name, and both use Cdecl; ctor receives the memory to initialise and returns
            /// a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFExportFeatures@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor takes the destination in __instance and a second object pointer in _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFExportFeatures@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The two factories differ only in the last flag passed to the IPDFExportFeaturesInternal
        /// constructor; skipVTables is passed through unchanged and defaults to false.
        /// </summary>
        internal static IPDFExportFeatures __CreateInstanceNoHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new IPDFExportFeaturesInternal((void*) native, skipVTables, false);
        }
        internal static IPDFExportFeatures __CreateInstanceFromHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new IPDFExportFeaturesInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Example: the first non-hook call for address A creates a wrapper and raises its count
        /// from 0 to 1. A second non-hook call finds that wrapper and raises the count to 2, and a
        /// hook call for A then returns it with the count still at 2.
        /// </summary>
        internal static global::GarroNo.IPDFExportFeatures __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero pointer maps to null rather than to a wrapper, so callers must check the
            // result.
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<global::GarroNo.IPDFExportFeatures> inst;
            global::GarroNo.IPDFExportFeatures managed;

            var found = NativeToManagedMap.TryGetValue(native, out inst);
            // A map hit whose weak target has already been collected falls through to the else
            // branch, just as a miss does.
            if (found && inst.TryGetTarget(out managed))
            {
                // Callers coming from a hook get the existing wrapper without an increment.
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }
            else
            {
                if (calledFromHook)
                    managed = __CreateInstanceFromHook(native);
                else
                    managed = __CreateInstanceNoHook(native);

                // A new wrapper is counted once whether or not the call came from a hook, and it
                // is registered only after the count is set.
                managed.__AddrefCallsCount++;
                __RegisterManagedInstance(native, managed);

                return managed;
            }
        }

        /// <summary>
        /// Indexer assignment adds or replaces, so registering an address that already has an
        /// entry, even a dead one, overwrites that entry.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPDFExportFeatures @managed)
        {
            global::GarroNo.IPDFExportFeatures.NativeToManagedMap[native] = new global::System.WeakReference<IPDFExportFeatures>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; if no such key exists,
        /// TryRemove returns false and nothing happens.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IPDFExportFeatures> _;
            global::GarroNo.IPDFExportFeatures.NativeToManagedMap.TryRemove(this.__Instance, out _);
        }

        /// <summary>
        /// Counts how many times __GetOrCreateInstance has handed out this wrapper; volatile, so
        /// each read fetches the current value rather than a cached one.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Runs only when Dispose() was not called, because Dispose() suppresses finalization; it
        /// passes false to Dispose(bool) to mark the finalizer path.
        /// </summary>
        ~IPDFExportFeatures()
        {
            Dispose(false);
        }

        /// <summary>
        /// If Dispose(true) throws, SuppressFinalize is never reached and the finalizer stays
        /// enabled; otherwise the finalizer does not repeat the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read-only because there is no Put method; each read calls GetApplication again without
        /// caching.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public GarroNo.PDFEncryptionInfo EncryptionInfo
        {
            get
            {
                return GetEncryptionInfo();
            }
        }

        /// <summary>
        /// Reads and writes go straight to the abstract pair, so any checking of the enum value is
        /// left to the subclass.
        /// </summary>
        public GarroNo.FontEmbeddingModeEnum FontEmbeddingMode
        {
            get
            {
                return GetFontEmbeddingMode();
            }
            set
            {
                PutFontEmbeddingMode(value);
            }
        }

        public GarroNo.PDFVersionEnum PDFVersion
        {
            get
            {
                return GetPDFVersion();
            }
            set
            {
                PutPDFVersion(value);
            }
        }

        /// <summary>
        /// Exposed as bool here, though the delegate shapes for this setting use short.
        /// </summary>
        public bool ReplaceUncertainWordsWithImage
        {
            get
            {
                return GetReplaceUncertainWordsWithImage();
            }
            set
            {
                PutReplaceUncertainWordsWithImage(value);
            }
        }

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

        public GarroNo.ThreeStatePropertyValueEnum WriteTaggedPDF
        {
            get
            {
                return GetWriteTaggedPDF();
            }
            set
            {
                PutWriteTaggedPDF(value);
            }
        }

        /// <summary>
        /// Read-only like Application; each read returns whatever GetPaperSizeParams produces on
        /// that call.
        /// </summary>
        public GarroNo.PaperSizeParams PaperSizeParams
        {
            get
            {
                return GetPaperSizeParams();
            }
        }

        public bool WriteLinks
        {
            get
            {
                return GetWriteLinks();
            }
            set
            {
                PutWriteLinks(value);
            }
        }

        /// <summary>
        /// Read-only; there is no Put counterpart for the metadata parameters object.
        /// </summary>
        public GarroNo.DocumentContentInfoWritingParams MetaDataWritingParams
        {
            get
            {
                return GetMetaDataWritingParams();
            }
        }

        public GarroNo.ThreeStatePropertyValueEnum WriteXmpMetadata
        {
            get
            {
                return GetWriteXmpMetadata();
            }
            set
            {
                PutWriteXmpMetadata(value);
            }
        }

        public bool EnableLinearization
        {
            get
            {
                return GetEnableLinearization();
            }
            set
            {
                PutEnableLinearization(value);
            }
        }

        public bool WriteSourceOutline
        {
            get
            {
                return GetWriteSourceOutline();
            }
            set
            {
                PutWriteSourceOutline(value);
            }
        }

        public GarroNo.TextAndBackgroundColorModeEnum TextAndBackgroundColorMode
        {
            get
            {
                return GetTextAndBackgroundColorMode();
            }
            set
            {
                PutTextAndBackgroundColorMode(value);
            }
        }

        public bool WriteSourceAttachments
        {
            get
            {
                return GetWriteSourceAttachments();
            }
            set
            {
                PutWriteSourceAttachments(value);
            }
        }

        public GarroNo.TimeZoneTypeEnum ReferenceTimeZone
        {
            get
            {
                return GetReferenceTimeZone();
            }
            set
            {
                PutReferenceTimeZone(value);
            }
        }

        public bool EnableZugferdCompliance
        {
            get
            {
                return GetEnableZugferdCompliance();
            }
            set
            {
                PutEnableZugferdCompliance(value);
            }
        }

        public bool EnablePDFUACompliance
        {
            get
            {
                return GetEnablePDFUACompliance();
            }
            set
            {
                PutEnablePDFUACompliance(value);
            }
        }

        public GarroNo.PageOrientationEnum PageOrientation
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
        /// Each hook has the native calling shape, instance pointer first and then a result pointer
        /// or a value, and returns the constant 0x80004001. unchecked is required because that
        /// literal exceeds int.MaxValue; the cast keeps the bit pattern and yields a negative int.
        /// The hooks neither read __instance nor write through Result.
        /// </summary>
        private unsafe static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetEncryptionInfoDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Hooks with typed result pointers leave *Result untouched, so the caller's buffer keeps
        /// whatever it held before.
        /// </summary>
        private unsafe static int _GetFontEmbeddingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontEmbeddingModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Put hooks discard Value, so nothing is stored.
        /// </summary>
        private unsafe static int _PutFontEmbeddingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontEmbeddingModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetPDFVersionDelegateHook(global::System.IntPtr __instance, global::GarroNo.PDFVersionEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutPDFVersionDelegateHook(global::System.IntPtr __instance, global::GarroNo.PDFVersionEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetReplaceUncertainWordsWithImageDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutReplaceUncertainWordsWithImageDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteRunningTitlesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteTaggedPDFDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteTaggedPDFDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetPaperSizeParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteLinksDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteLinksDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteXmpMetadataDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteXmpMetadataDelegateHook(global::System.IntPtr __instance, global::GarroNo.ThreeStatePropertyValueEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetEnableLinearizationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutEnableLinearizationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteSourceOutlineDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteSourceOutlineDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetTextAndBackgroundColorModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.TextAndBackgroundColorModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutTextAndBackgroundColorModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.TextAndBackgroundColorModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetWriteSourceAttachmentsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutWriteSourceAttachmentsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetReferenceTimeZoneDelegateHook(global::System.IntPtr __instance, global::GarroNo.TimeZoneTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutReferenceTimeZoneDelegateHook(global::System.IntPtr __instance, global::GarroNo.TimeZoneTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetEnableZugferdComplianceDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutEnableZugferdComplianceDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetEnablePDFUAComplianceDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutEnablePDFUAComplianceDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetPageOrientationDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageOrientationEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutPageOrientationDelegateHook(global::System.IntPtr __instance, global::GarroNo.PageOrientationEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Static, so every instance of the class shares one array of vtable pointers and one array
        /// of thunks.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
        /// <summary>
        /// Compares wrappers by native address: two distinct wrapper objects for the same pointer
        /// are equal, two nulls are equal, and null never equals a non-null wrapper.
        /// </summary>
        public static bool operator ==(IPDFExportFeatures obj1, IPDFExportFeatures obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }
            // When exactly one side is null, this returns false before either __Instance is read.
            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator !=(IPDFExportFeatures obj1, IPDFExportFeatures obj2)
        {
            return !(obj1 == obj2);
        }
        /// <summary>
        /// An object of any other type becomes null through as and compares unequal; otherwise the
        /// pointer comparison in operator == decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            global::GarroNo.IPDFExportFeatures __obj = obj as global::GarroNo.IPDFExportFeatures;
            return !(__obj is null) && this == __obj;
        }
        /// <summary>
        /// Hashes the native address, which matches Equals, so wrappers that are equal by pointer
        /// get the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
