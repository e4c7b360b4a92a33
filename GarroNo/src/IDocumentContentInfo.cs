/*
 * Wraps a native object behind an abstract managed class whose properties forward to abstract Get
 * and Put methods, which a derived wrapper class implements. A static dictionary maps native
 * addresses to weak references to wrappers. Asking twice for the same live address therefore
 * returns the same wrapper and raises its call counter. Every static hook in this class ignores
 * its arguments and returns the constant -2147467263. Equality and hashing are based on the native
 * address, so two wrappers over one address compare equal.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Содержит сведения о документе
    /// </summary>
    unsafe public abstract partial class IDocumentContentInfo : IDisposable
    {
        /// <summary>
        /// Fixed 8-byte layout with a single pointer-sized field at offset 0, named after a
        /// virtual-function-table pointer. The size assumes 8-byte pointers, as in a 64-bit
        /// process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported from the GarroNo native library with the cdecl convention under an exact
            /// exported entry-point name. The caller supplies the memory at __instance and gets a
            /// pointer back. SuppressUnmanagedCodeSecurity skips the code-access security stack
            /// walk on each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentContentInfo@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same import style as ctor, but a second pointer _0 is passed alongside the target
            /// instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentContentInfo@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared by every wrapper of this type on all threads. Keys are native addresses and
        /// values are weak references, so the map alone never keeps a wrapper alive. A collected
        /// wrapper leaves behind an entry whose TryGetTarget fails until that entry is overwritten.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IDocumentContentInfo>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IDocumentContentInfo>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        /// <summary>
        /// Static delegate slot paired with the GetApplication hook below. Because it is static,
        /// one value serves every instance of the class.
        /// </summary>
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Ignores both arguments and returns the constant -2147467263; the Result pointer is never
        /// written. Each other pointer-result hook in this region follows the same pattern.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetDocumentInformationDictionaryDelegateInstance;

        private static int _GetDocumentInformationDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _PutDocumentInformationDictionaryDelegateInstance;

        private static int _PutDocumentInformationDictionaryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetAuthorDelegateInstance;
        /// <summary>
        /// String hooks take Result by ref and Value as a managed string. Like the pointer hooks,
        /// they leave Result untouched and return -2147467263.
        /// </summary>
        private static int _GetAuthorDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutAuthorDelegateInstance;
        private static int _PutAuthorDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetKeywordsDelegateInstance;
        private static int _GetKeywordsDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutKeywordsDelegateInstance;
        private static int _PutKeywordsDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetSubjectDelegateInstance;
        private static int _GetSubjectDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutSubjectDelegateInstance;
        private static int _PutSubjectDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetTitleDelegateInstance;
        private static int _GetTitleDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutTitleDelegateInstance;
        private static int _PutTitleDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetCreatorDelegateInstance;
        private static int _GetCreatorDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutCreatorDelegateInstance;
        private static int _PutCreatorDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetProducerDelegateInstance;
        private static int _GetProducerDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutProducerDelegateInstance;
        private static int _PutProducerDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetAuthorsListDelegateInstance;

        private static int _GetAuthorsListDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetCreationDateDelegateInstance;
        private static int _GetCreationDateDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutCreationDateDelegateInstance;
        private static int _PutCreationDateDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetModificationDateDelegateInstance;
        private static int _GetModificationDateDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutModificationDateDelegateInstance;
        private static int _PutModificationDateDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        #endregion

        #region Abstracts
        /// <summary>
        /// Each Get and Put pair below backs one property further down. The properties add no
        /// checks, so null or empty strings pass straight through to these methods.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract global::GarroNo.IDocumentInformationDictionary GetDocumentInformationDictionary();
        public abstract void PutDocumentInformationDictionary(global::GarroNo.IDocumentInformationDictionary Value);
        public abstract string GetAuthor();
        public abstract void PutAuthor(string Value);
        public abstract string GetKeywords();
        public abstract void PutKeywords(string Value);
        public abstract string GetSubject();
        public abstract void PutSubject(string Value);
        public abstract string GetTitle();
        public abstract void PutTitle(string Value);
        public abstract string GetCreator();
        public abstract void PutCreator(string Value);
        public abstract string GetProducer();
        public abstract void PutProducer(string Value);
        public abstract global::GarroNo.IAuthorsList GetAuthorsList();
        public abstract string GetCreationDate();
        public abstract void PutCreationDate(string Value);
        public abstract string GetModificationDate();
        public abstract void PutModificationDate(string Value);
        #endregion

        #region Instance handling

        /// <summary>
        /// Native address this wrapper stands for. It keys NativeToManagedMap and alone decides
        /// equality and the hash code. Only this class and its derived classes in the assembly can
        /// set it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a fresh IDocumentContentInfoInternal over the address with calledFromHook false.
        /// It neither reads nor updates NativeToManagedMap, so callers that need one wrapper per
        /// address go through __GetOrCreateInstance.
        /// </summary>
        internal static global::GarroNo.IDocumentContentInfo __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IDocumentContentInfo) new global::GarroNo.IDocumentContentInfoInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook, except that it passes calledFromHook true to the wrapper
        /// constructor.
        /// </summary>
        internal static global::GarroNo.IDocumentContentInfo __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IDocumentContentInfo) new global::GarroNo.IDocumentContentInfoInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero address; otherwise it reuses a live mapped wrapper or builds and
        /// registers a new one. A new wrapper always gets one count, while a reused one gets
        /// another only outside a hook. For address A, two ordinary calls leave the count at 2. A
        /// hook call that creates the wrapper, followed by a second hook call, leaves it at 1.
        /// </summary>
        internal static global::GarroNo.IDocumentContentInfo __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if(native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IDocumentContentInfo> w;
            global::GarroNo.IDocumentContentInfo x;

            // Both conditions must hold. An entry can exist whose weak target was already
            // collected, and that case falls through to building a new wrapper.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x)) {
                if(!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            } else {
                if(calledFromHook)
                    x = IDocumentContentInfo.__CreateInstanceFromHook(native);
                else
                    x = IDocumentContentInfo.__CreateInstanceNoHook(native);
                // Counted here whatever calledFromHook is, unlike the reuse branch above.
                x.__AddrefCallsCount++;
                IDocumentContentInfo.__RegisterManagedInstance(native, x);
                return x;
            }
        }

        /// <summary>
        /// The indexer adds or replaces, so a stale entry for the same address is overwritten by a
        /// reference to the new wrapper.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IDocumentContentInfo managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IDocumentContentInfo>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance. After that, a later
        /// __GetOrCreateInstance for the same address builds a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<global::GarroNo.IDocumentContentInfo> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }
        #endregion

        #region Destructors

        /// <summary>
        /// Volatile, so each read sees the latest write from any thread. __GetOrCreateInstance
        /// raises it every time it hands this wrapper to a caller outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Runs only when Dispose() was not called first, because Dispose() suppresses
        /// finalization. It passes disposing false to the Dispose(bool) overload.
        /// </summary>
        ~IDocumentContentInfo()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Calls Dispose(bool) with disposing true, then SuppressFinalize, so the finalizer does
        /// not run a second cleanup for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Read-only; each read calls GetApplication again, because nothing is cached here.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Getter and setter forward to the abstract Get and Put pair with no caching or
        /// validation. The string properties below follow the same shape.
        /// </summary>
        public global::GarroNo.IDocumentInformationDictionary DocumentInformationDictionary
        {
            get
            {
                return GetDocumentInformationDictionary();
            }

            set
            {
                PutDocumentInformationDictionary(value);
            }
        }

        public string Author
        {
            get
            {
                return GetAuthor();
            }

            set
            {
                PutAuthor(value);
            }
        }

        public string Keywords
        {
            get
            {
                return GetKeywords();
            }

            set
            {
                PutKeywords(value);
            }
        }

        public string Subject
        {
            get
            {
                return GetSubject();
            }

            set
            {
                PutSubject(value);
            }
        }

        public string Title
        {
            get
            {
                return GetTitle();
            }

            set
            {
                PutTitle(value);
            }
        }

        public string Creator
        {
            get
            {
                return GetCreator();
            }

            set
            {
                PutCreator(value);
            }
        }

        public string Producer
        {
            get
            {
                return GetProducer();
            }

            set
            {
                PutProducer(value);
            }
        }

        /// <summary>
        /// Read-only, since the abstract members contain no Put counterpart for the authors list.
        /// </summary>
        public global::GarroNo.IAuthorsList AuthorsList
        {
            get
            {
                return GetAuthorsList();
            }
        }

        public string CreationDate
        {
            get
            {
                return GetCreationDate();
            }

            set
            {
                PutCreationDate(value);
            }
        }

        public string ModificationDate
        {
            get
            {
                return GetModificationDate();
            }

            set
            {
                PutModificationDate(value);
            }
        }
        #endregion

        #region Equals & GetHashCode

        /// <summary>
        /// Compares native addresses, not managed references. Two distinct wrappers over the same
        /// address are equal, two nulls are equal, and exactly one null makes them unequal.
        /// </summary>
        public static bool operator==(IDocumentContentInfo obj1, IDocumentContentInfo obj2)
        {
            if(ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if(ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IDocumentContentInfo obj1, IDocumentContentInfo obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null or for any object that is not an IDocumentContentInfo, since the
        /// as cast then yields null. Otherwise it defers to the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(obj, null)) {
                return false;
            }
            IDocumentContentInfo comp = obj as IDocumentContentInfo;
            return ((!ReferenceEquals(comp, null)) && (this == comp));
        }

        /// <summary>
        /// Hashes the native address, matching the address-based equality so that equal wrappers
        /// share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }
}
