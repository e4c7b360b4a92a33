using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Defines PDF file encryption parameters. 
    /// </summary>
    /// <remarks>
    /// <para>The interface includes following properties:</para>
    /// <para>A permission flag that defines a user's rights without providing an owner password </para>
    /// <para>A password that must be entered to open the document</para>
    /// <para>An owner password that is required to access security options in the viewer application</para>
    /// <para>
    /// IsEncryptionRequested is a flag that must be set to true to turn on PDF encryption
    /// when generating a PDF file. This flag is the same as the flag returned by the IsEncryptionRequested
    /// method of the IDocument interface.
    /// </para>
    /// <para>Use PDFComposer::PDFEncryptionInfo to access the IPDFEncryptionInfo object.</para>
    /// </remarks>
    public abstract unsafe partial class IPDFEncryptionInfo : IDisposable
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Managed image of the native object's layout: the single 8-byte field at offset 0 holds
        /// the native vtable pointer, so Size must stay 8 and match the native object for pointer
        /// arithmetic on __Instance to land correctly.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor by its decorated export name; it constructs in
            /// place at __instance, so the caller must supply memory of at least
            /// sizeof(__Internal).
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFEncryptionInfo@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the native copy constructor; _0 points to the source object and __instance to
            /// the memory being initialized.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFEncryptionInfo@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Address of the native object this wrapper stands for; equality and hashing both go
        /// through it, so two wrappers around one native address compare equal.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Process-wide lookup from native address to wrapper, so the same native object is handed
        /// back as the same managed wrapper while that wrapper is alive. Entries are weak so the
        /// map alone never keeps a wrapper from being collected; a dead entry is replaced on the
        /// next lookup.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFEncryptionInfo>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPDFEncryptionInfo>>();
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// When true, the wrapper is responsible for the native instance's lifetime; it is read by
        /// the Dispose(bool) overload.
        /// </summary>
        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        internal static IPDFEncryptionInfo __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IPDFEncryptionInfoInternal((native.ToPointer()), skipVTables, calledFromHook: false);
        }

        internal static IPDFEncryptionInfo __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IPDFEncryptionInfoInternal((native.ToPointer()), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns the wrapper for a native pointer, reusing a live one from NativeToManagedMap or
        /// creating and registering a new one. A zero pointer yields null. Lookup and registration
        /// are separate steps, so two threads racing on one new pointer may each create a wrapper,
        /// and the later registration wins.
        /// </summary>
        internal static IPDFEncryptionInfo __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            IPDFEncryptionInfo @ref;
            if (NativeToManagedMap.TryGetValue(native, out var wr) && wr.TryGetTarget(out @ref))
            {
                // A reuse that comes from a hook does not add to the count, while a reuse from
                // ordinary managed code does; a newly created wrapper is counted once on either
                // path.
                if(!calledFromHook) @ref.__AddrefCallsCount++;
                return @ref;
            }
            if(calledFromHook)
            {
                @ref = __CreateInstanceFromHook(native);
            } else {
                @ref = __CreateInstanceNoHook(native);
            }
            @ref.__AddrefCallsCount++;
            __RegisterManagedInstance(native, @ref);
            return @ref;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IPDFEncryptionInfo @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPDFEncryptionInfo>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // Removes by __Instance rather than by the native argument, so the entry taken out is
            // always the one for this wrapper's own address.
            NativeToManagedMap.TryRemove(__Instance, out var @ref);
        }

        /// <summary>
        /// Counts how many times this wrapper has been handed out by __GetOrCreateInstance;
        /// volatile makes the value visible across threads, but the ++ on it is not atomic.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Finalizer path for wrappers never disposed; passes disposing false so only native state
        /// is touched, never other managed objects.
        /// </summary>
        ~IPDFEncryptionInfo()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Dispose already ran the cleanup, so the finalizer is skipped to avoid doing it
            // twice.
            GC.SuppressFinalize(this);
        }

        /// <summary>Returns a handle of the engine's root object.</summary>
        public abstract IEngine GetApplication();

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Placeholder entry for a native-to-managed callback slot: it always reports E_NOTIMPL and
        /// never writes Result, so native code calling through this slot gets no application
        /// handle.
        /// </summary>
        private static int _GetApplicationDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption state flag.</summary>
        public abstract bool GetIsEncryptionRequested();

        private static Delegates.Func_int_IntPtr_shortPtr _GetIsEncryptionRequestedDelegateInstance;

        /// <summary>
        /// Boolean values cross the boundary as short, matching the native flag type; this hook
        /// never writes Result and reports E_NOTIMPL.
        /// </summary>
        private static int _GetIsEncryptionRequestedDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption state flag.</summary>
        public abstract void PutIsEncryptionRequested(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutIsEncryptionRequestedDelegateInstance;

        private static int _PutIsEncryptionRequestedDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption key length.</summary>
        public abstract PDFKeyLengthEnum GetKeyLength();

        private static Delegates.Func_int_IntPtr_GarroNo_PDFKeyLengthEnumPtr _GetKeyLengthDelegateInstance;

        private static int _GetKeyLengthDelegateHook(
            IntPtr __instance, PDFKeyLengthEnum* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption key length.</summary>
        public abstract void PutKeyLength(PDFKeyLengthEnum Value);

        private static Delegates.Func_int_IntPtr_GarroNo_PDFKeyLengthEnum _PutKeyLengthDelegateInstance;

        private static int _PutKeyLengthDelegateHook(
            IntPtr __instance, PDFKeyLengthEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>User password.</summary>
        public abstract string GetUserPassword();

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetUserPasswordDelegateInstance;

        /// <summary>
        /// The string result is passed by ref; this hook leaves it unchanged and reports E_NOTIMPL,
        /// so a native caller gets no password through it.
        /// </summary>
        private static int _GetUserPasswordDelegateHook(
            IntPtr __instance, ref string Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>User password.</summary>
        public abstract void PutUserPassword(string Value);

        private static Delegates.Func_int_IntPtr_charPtr _PutUserPasswordDelegateInstance;

        /// <summary>
        /// Reports E_NOTIMPL without storing Value, so a password set through this callback has no
        /// effect.
        /// </summary>
        private static int _PutUserPasswordDelegateHook(
            IntPtr __instance, string Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Owner password.</summary>
        public abstract string GetOwnerPassword();

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetOwnerPasswordDelegateInstance;

        private static int _GetOwnerPasswordDelegateHook(
            IntPtr __instance, ref string Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Owner password.</summary>
        public abstract void PutOwnerPassword(string Value);

        private static Delegates.Func_int_IntPtr_charPtr _PutOwnerPasswordDelegateInstance;

        private static int _PutOwnerPasswordDelegateHook(
            IntPtr __instance, string Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls printing.</summary>
        public abstract bool GetPermissionPrint();

        /// <summary>
        /// All permission hooks below follow the same pattern: short-typed flags, no write to
        /// Result, and E_NOTIMPL as the outcome.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionPrintDelegateInstance;

        private static int _GetPermissionPrintDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls printing.</summary>
        public abstract void PutPermissionPrint(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionPrintDelegateInstance;

        private static int _PutPermissionPrintDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls modifying contents.</summary>
        public abstract bool GetPermissionModifyContent();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionModifyContentDelegateInstance;

        private static int _GetPermissionModifyContentDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls modifying contents.</summary>
        public abstract void PutPermissionModifyContent(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionModifyContentDelegateInstance;

        private static int _PutPermissionModifyContentDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls text and graphics extraction.</summary>
        public abstract bool GetPermissionExtractTextAndGraphics();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionExtractTextAndGraphicsDelegateInstance;

        private static int _GetPermissionExtractTextAndGraphicsDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls text and graphics extraction.</summary>
        public abstract void PutPermissionExtractTextAndGraphics(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionExtractTextAndGraphicsDelegateInstance;

        private static int _PutPermissionExtractTextAndGraphicsDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls adding annotations and fill in form fields.</summary>
        public abstract bool GetPermissionAddAnnotations();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionAddAnnotationsDelegateInstance;

        private static int _GetPermissionAddAnnotationsDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls adding annotations and fill in form fields.</summary>
        public abstract void PutPermissionAddAnnotations(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionAddAnnotationsDelegateInstance;

        private static int _PutPermissionAddAnnotationsDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls form fields filling.</summary>
        public abstract bool GetPermissionFillFormFields();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionFillFormFieldsDelegateInstance;

        private static int _GetPermissionFillFormFieldsDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls form fields filling.</summary>
        public abstract void PutPermissionFillFormFields(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionFillFormFieldsDelegateInstance;

        private static int _PutPermissionFillFormFieldsDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls text and graphics extraction for disable paralized accessibility features.</summary>
        public abstract bool GetPermissionExtractTextAndGraphicsExt();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionExtractTextAndGraphicsExtDelegateInstance;

        private static int _GetPermissionExtractTextAndGraphicsExtDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls text and graphics extraction for disable paralized accessibility features.</summary>
        public abstract void PutPermissionExtractTextAndGraphicsExt(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionExtractTextAndGraphicsExtDelegateInstance;

        private static int _PutPermissionExtractTextAndGraphicsExtDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls rotate, insert and delete, and create bookmarks.</summary>
        public abstract bool GetPermissionAssembleDoc();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionAssembleDocDelegateInstance;

        private static int _GetPermissionAssembleDocDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls rotate, insert and delete, and create bookmarks.</summary>
        public abstract void PutPermissionAssembleDoc(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionAssembleDocDelegateInstance;

        private static int _PutPermissionAssembleDocDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls printing in any resolution.</summary>
        public abstract bool GetPermissionPrintExt();

        private static Delegates.Func_int_IntPtr_shortPtr _GetPermissionPrintExtDelegateInstance;

        private static int _GetPermissionPrintExtDelegateHook(
            IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Controls printing in any resolution.</summary>
        public abstract void PutPermissionPrintExt(bool Value);

        private static Delegates.Func_int_IntPtr_short _PutPermissionPrintExtDelegateInstance;

        private static int _PutPermissionPrintExtDelegateHook(
            IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption algorithm.</summary>
        /// <remarks>
        /// The encryption algorithm defines the encryption method applied to the document: RC4 or AESV2. 
        /// The AESV2 method provides the computational security even with low key lengths; hence, using 
        /// the pdfkeyLen128 value here is recommended, as it allows specifying more granular security access 
        /// permissions (than pdfkeyLen40) and also provides better anti-piracy for sensitive documents 
        /// (compared with pdfkeyLen40).
        /// </remarks>
        public abstract PDFEncryptionAlgorithmEnum GetEncryptionAlgorithm();

        private static Delegates.Func_int_IntPtr_GarroNo_PDFEncryptionAlgorithmEnumPtr _GetEncryptionAlgorithmDelegateInstance;

        /// <summary>
        /// The algorithm enum is passed through a pointer to the managed enum type, so its
        /// underlying size must match the native enum.
        /// </summary>
        private static int _GetEncryptionAlgorithmDelegateHook(
            IntPtr __instance, PDFEncryptionAlgorithmEnum* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>PDF file encryption algorithm.</summary>
        /// <remarks>
        /// The encryption algorithm defines the encryption method applied to the document: RC4 or AESV2. 
        /// The AESV2 method provides the computational security even with low key lengths; hence, using 
        /// the pdfkeyLen128 value here is recommended, as it allows specifying more granular security access 
        /// permissions (than pdfkeyLen40) and also provides better anti-piracy for sensitive documents 
        /// (compared with pdfkeyLen40).
        /// </remarks>
        public abstract void PutEncryptionAlgorithm(PDFEncryptionAlgorithmEnum Value);

        private static Delegates.Func_int_IntPtr_GarroNo_PDFEncryptionAlgorithmEnum _PutEncryptionAlgorithmDelegateInstance;

        private static int _PutEncryptionAlgorithmDelegateHook(
            IntPtr __instance, PDFEncryptionAlgorithmEnum Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Returns a handle of the engine's root object.</summary>
        public IEngine Application => GetApplication();

        /// <summary>PDF file encryption state flag.</summary>
        /// <remarks>This flag must be set to true to turn on PDF encryption when generating a PDF file.</remarks>
        public bool IsEncryptionRequested {
            // Every property read and write goes straight to the abstract Get/Put pair, so nothing
            // is cached on the managed side; each access reaches the concrete implementation.
            get => GetIsEncryptionRequested();
            set => PutIsEncryptionRequested(value);
        }

        /// <summary>PDF file encryption key length.</summary>
        public PDFKeyLengthEnum KeyLength {
            get => GetKeyLength();
            set => PutKeyLength(value);
        }

        /// <summary>User password.</summary>
        public string UserPassword {
            // The password is stored and returned as plain string text on the managed side.
            get => GetUserPassword();
            set => PutUserPassword(value);
        }

        /// <summary>Owner password.</summary>
        public string OwnerPassword {
            get => GetOwnerPassword();
            set => PutOwnerPassword(value);
        }

        /// <summary>Controls printing.</summary>
        public bool PermissionPrint {
            get => GetPermissionPrint();
            set => PutPermissionPrint(value);
        }

        /// <summary>Controls modifying contents.</summary>
        public bool PermissionModifyContent {
            get => GetPermissionModifyContent();
            set => PutPermissionModifyContent(value);
        }

        /// <summary>Controls text and graphics extraction.</summary>
        public bool PermissionExtractTextAndGraphics {
            get => GetPermissionExtractTextAndGraphics();
            set => PutPermissionExtractTextAndGraphics(value);
        }

        /// <summary>Controls adding annotations and fill in form fields.</summary>
        public bool PermissionAddAnnotations {
            get => GetPermissionAddAnnotations();
            set => PutPermissionAddAnnotations(value);
        }

        /// <summary>Controls form fields filling.</summary>
        public bool PermissionFillFormFields {
            get => GetPermissionFillFormFields();
            set => PutPermissionFillFormFields(value);
        }

        /// <summary>Controls text and graphics extraction for disable paralized accessibility features.</summary>
        public bool PermissionExtractTextAndGraphicsExt {
            get => GetPermissionExtractTextAndGraphicsExt();
            set => PutPermissionExtractTextAndGraphicsExt(value);
        }

        /// <summary>Controls rotate, insert and delete, and create bookmarks.</summary>
        public bool PermissionAssembleDoc {
            get => GetPermissionAssembleDoc();
            set => PutPermissionAssembleDoc(value);
        }

        /// <summary>Controls printing in any resolution.</summary>
        public bool PermissionPrintExt {
            get => GetPermissionPrintExt();
            set => PutPermissionPrintExt(value);
        }

        /// <summary>PDF file encryption algorithm.</summary>
        /// <remarks>
        /// The encryption algorithm defines the encryption method applied to the document: RC4 or AESV2. 
        /// The AESV2 method provides the computational security even with low key lengths; hence, using 
        /// the pdfkeyLen128 value here is recommended, as it allows specifying more granular security access 
        /// permissions (than pdfkeyLen40) and also provides better anti-piracy for sensitive documents 
        /// (compared with pdfkeyLen40).
        /// </remarks>
        public PDFEncryptionAlgorithmEnum EncryptionAlgorithm {
            get => GetEncryptionAlgorithm();
            set => PutEncryptionAlgorithm(value);
        }

        /// <summary>
        /// Two wrappers are equal when both are null, or when both wrap the same native address,
        /// even if they are different managed objects. One null and one not is never equal.
        /// </summary>
        public static bool operator ==(IPDFEncryptionInfo obj1, IPDFEncryptionInfo obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))

            {
                return true;
            }

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))

            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IPDFEncryptionInfo obj1, IPDFEncryptionInfo obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var otherInstanceCasted = obj as IPDFEncryptionInfo;
            // Uses the operator above, so Equals agrees with == and is true only for wrappers of
            // this same type over the same native address.
            return otherInstanceCasted != null && otherInstanceCasted == this;
        }
        public override int GetHashCode()
        {
            // Hashes the native address, in step with equality; changing __Instance after the
            // wrapper is placed in a hash-based collection would make it impossible to find again.
            return __Instance.GetHashCode();
        }
    }
}
