/*
 * Wraps a native object behind a managed abstract class whose bool and WriteDateEnum properties
 * forward to abstract Get/Put methods, with IDocumentContentInfoWritingParamsInternal as the
 * concrete subclass built from a native pointer. __GetOrCreateInstance turns a native address into
 * a wrapper: it reuses a live one from NativeToManagedMap or creates and registers a new one,
 * counting each hand-out in __AddrefCallsCount. Equality and hashing use the __Instance address,
 * so two wrappers of one native object compare equal. Static hook methods, each paired with a
 * delegate field, return one fixed constant without touching their arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
namespace GarroNo
{
    public unsafe abstract partial class IDocumentContentInfoWritingParams : IDisposable
    {
        #region Virtual table interop
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is one pointer at offset 0, so the explicit Size of 8 holds only
            /// where IntPtr is 8 bytes.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound by the exact EntryPoint string in the GarroNo library with Cdecl; if that
            /// export is absent, the first call throws EntryPointNotFoundException.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentContentInfoWritingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same binding rules as ctor, but it takes a second native pointer _0 besides the
            /// target instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDocumentContentInfoWritingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// These three fields are private protected, so only derived classes in this assembly can
        /// read or set them.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Each hook method below has a static delegate field whose type mirrors the hook's
        /// parameter list, one pair per native accessor.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Ignores both __instance and Result and returns the same fixed constant, so no value
            // reaches the caller through Result.
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteAuthorDelegateInstance;

        /// <summary>
        /// Result is a raw short pointer to write the flag into, but this hook never dereferences
        /// it.
        /// </summary>
        private static int _GetWriteAuthorDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteAuthorDelegateInstance;

        /// <summary>
        /// Value is discarded; the hook returns the same constant as every other hook here.
        /// </summary>
        private static int _PutWriteAuthorDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteCreatorDelegateInstance;

        private static int _GetWriteCreatorDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteCreatorDelegateInstance;

        private static int _PutWriteCreatorDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteKeywordsDelegateInstance;

        private static int _GetWriteKeywordsDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteKeywordsDelegateInstance;

        private static int _PutWriteKeywordsDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteProducerDelegateInstance;

        private static int _GetWriteProducerDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteProducerDelegateInstance;

        private static int _PutWriteProducerDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteSubjectDelegateInstance;

        private static int _GetWriteSubjectDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteSubjectDelegateInstance;

        private static int _PutWriteSubjectDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetWriteTitleDelegateInstance;

        private static int _GetWriteTitleDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutWriteTitleDelegateInstance;

        private static int _PutWriteTitleDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_WriteDateEnum _PutWriteCreationDateDelegateInstance;

        /// <summary>
        /// The creation-date pair is declared put-first, unlike the flag pairs above, but it
        /// behaves like every other hook.
        /// </summary>
        private static int _PutWriteCreationDateDelegateHook(global::System.IntPtr __instance, global::GarroNo.WriteDateEnum Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_WriteDateEnumPtr _GetWriteCreationDateDelegateInstance;

        private static int _GetWriteCreationDateDelegateHook(global::System.IntPtr __instance, global::GarroNo.WriteDateEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_WriteDateEnum _PutWriteModificationDateDelegateInstance;

        private static int _PutWriteModificationDateDelegateHook(global::System.IntPtr __instance, global::GarroNo.WriteDateEnum Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_WriteDateEnumPtr _GetWriteModificationDateDelegateInstance;

        private static int _GetWriteModificationDateDelegateHook(global::System.IntPtr __instance, global::GarroNo.WriteDateEnum* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Static, so one vtable array and one thunk array serve every instance of this type.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Native address of the wrapped object; ==, Equals, GetHashCode and unregistration all key
        /// on it.
        /// </summary>
        internal nint __Instance { get; private protected set; }

        /// <summary>
        /// Passes calledFromHook false to the subclass constructor and forwards skipVTables, which
        /// defaults to false.
        /// </summary>
        internal static IDocumentContentInfoWritingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IDocumentContentInfoWritingParamsInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IDocumentContentInfoWritingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IDocumentContentInfoWritingParamsInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Example: a zero pointer returns null; a pointer with a live map entry returns that same
        /// wrapper; otherwise a new wrapper is made and registered.
        /// </summary>
        internal static IDocumentContentInfoWritingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            // The map holds weak references, so an entry can outlive its wrapper; if TryGetTarget
            // fails, the code falls through and builds a fresh wrapper.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) && __result0.TryGetTarget(out var __result1))
            {
                // Only non-hook callers raise the count when an existing wrapper is reused.
                if (!calledFromHook)
                    __result1.__AddrefCallsCount++;
                return __result1;
            }

            IDocumentContentInfoWritingParams __result2;
            if (calledFromHook)
                __result2 = __CreateInstanceFromHook(native);
            else
                __result2 = __CreateInstanceNoHook(native);

            // A new wrapper is counted once whether or not it was created from a hook.
            __result2.__AddrefCallsCount++;
            // The indexer assignment replaces any stale entry left by a collected wrapper at the
            // same address.
            __RegisterManagedInstance(native, __result2);
            return __result2;
        }

        /// <summary>
        /// Weak references let wrappers be collected while still listed; the concurrent dictionary
        /// allows lookups and writes from several threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IDocumentContentInfoWritingParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IDocumentContentInfoWritingParams>>();

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IDocumentContentInfoWritingParams @managed)
        {
            // Overwrites any previous entry for the same native address rather than failing.
            global::GarroNo.IDocumentContentInfoWritingParams.NativeToManagedMap[native] = new System.WeakReference<IDocumentContentInfoWritingParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry keyed by this object's own __Instance, so a later lookup of that
            // address builds a new wrapper.
            GarroNo.IDocumentContentInfoWritingParams.NativeToManagedMap.TryRemove(__Instance, out var value);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Starts at zero and rises once on creation and once per later non-hook lookup that
        /// returns this wrapper.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~IDocumentContentInfoWritingParams()
        {
            // Runs only if Dispose() was never called, since Dispose() suppresses finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After Dispose(true) has run, this stops the finalizer from calling Dispose(false) a
            // second time.
            global::System.GC.SuppressFinalize(this);
        }

        public static bool operator ==(IDocumentContentInfoWritingParams obj1, IDocumentContentInfoWritingParams obj2)
        {
            // Two nulls are equal, exactly one null is unequal, and otherwise the native addresses
            // decide, so separate wrappers of one address are equal.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IDocumentContentInfoWritingParams obj1, IDocumentContentInfoWritingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var __other = obj as IDocumentContentInfoWritingParams;
            // The as cast yields null for other types, so Equals returns false for them instead of
            // throwing.
            return __other != null && __other == this;
        }

        public override int GetHashCode()
        {
            // Hashes the same address that == compares, keeping GetHashCode consistent with
            // Equals.
            return __Instance.GetHashCode();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each property below delegates to one of these abstract methods, so the subclass decides
        /// how values are read and written.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract bool GetWriteAuthor();

        public abstract void PutWriteAuthor(bool Value);

        public abstract bool GetWriteCreator();

        public abstract void PutWriteCreator(bool Value);

        public abstract bool GetWriteKeywords();

        public abstract void PutWriteKeywords(bool Value);

        public abstract bool GetWriteProducer();

        public abstract void PutWriteProducer(bool Value);

        public abstract bool GetWriteSubject();

        public abstract void PutWriteSubject(bool Value);

        public abstract bool GetWriteTitle();

        public abstract void PutWriteTitle(bool Value);

        public abstract void PutWriteCreationDate(WriteDateEnum Value);

        public abstract WriteDateEnum GetWriteCreationDate();

        public abstract void PutWriteModificationDate(WriteDateEnum Value);

        public abstract WriteDateEnum GetWriteModificationDate();

        /// <summary>
        /// Read-only; there is no Put counterpart for Application.
        /// </summary>
        public IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Getter and setter forward unchanged to GetWriteAuthor and PutWriteAuthor; the other flag
        /// properties follow the same pattern.
        /// </summary>
        public bool WriteAuthor
        {
            get
            {
                var __ret = GetWriteAuthor();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteAuthor(__arg0);
            }
        }

        public bool WriteCreator
        {
            get
            {
                var __ret = GetWriteCreator();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteCreator(__arg0);
            }
        }

        public bool WriteKeywords
        {
            get
            {
                var __ret = GetWriteKeywords();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteKeywords(__arg0);
            }
        }

        public bool WriteProducer
        {
            get
            {
                var __ret = GetWriteProducer();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteProducer(__arg0);
            }
        }

        public bool WriteSubject
        {
            get
            {
                var __ret = GetWriteSubject();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteSubject(__arg0);
            }
        }

        public bool WriteTitle
        {
            get
            {
                var __ret = GetWriteTitle();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteTitle(__arg0);
            }
        }

        /// <summary>
        /// Unlike the flags, the date settings use WriteDateEnum and pass it through without
        /// conversion.
        /// </summary>
        public GarroNo.WriteDateEnum WriteCreationDate
        {
            get
            {
                GarroNo.WriteDateEnum __ret = GetWriteCreationDate();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteCreationDate(__arg0);
            }
        }

        public GarroNo.WriteDateEnum WriteModificationDate
        {
            get
            {
                GarroNo.WriteDateEnum __ret = GetWriteModificationDate();
                return __ret;
            }
            set
            {
                var __arg0 = value;
                PutWriteModificationDate(__arg0);
            }
        }

        #endregion
    }
}
