/*
 * Wraps a native MRZ field object in an abstract managed class whose properties forward to
 * abstract methods. GetCharParams, Insert and Remove take positions into the field. A static map
 * from native address to a weak wrapper lets __GetOrCreateInstance return the same
 * IMrzFieldInternal while it is alive. Each hand-out made outside a hook is counted in
 * __AddrefCallsCount. Every static hook ignores its arguments and returns the constant
 * -2147467263, and equality and hashing compare the native address rather than the managed
 * reference.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Распознанное поле MRZ
    /// </summary>
    unsafe public abstract partial class IMrzField : IDisposable
    {
        /// <summary>
        /// Fixed 8-byte layout holding one pointer-sized field at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imported with cdecl from the GarroNo library by exact entry-point name. The cctor
            /// import below adds a second pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzField@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IMrzField@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static map shared by all IMrzField wrappers. Because its values are weak, a dead entry
        /// is simply rebuilt on the next lookup.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzField>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<global::GarroNo.IMrzField>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;
        /// <summary>
        /// Leaves the ref Result string exactly as the caller passed it and returns -2147467263.
        /// </summary>
        private static int _GetTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;

        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_MrzFieldTypeEnumPtr _GetTypeDelegateInstance;

        /// <summary>
        /// The result travels through a raw MrzFieldTypeEnum pointer, which this hook never writes.
        /// </summary>
        private static int _GetTypeDelegateHook(global::System.IntPtr __instance, MrzFieldTypeEnum* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetChecksumDelegateInstance;
        private static int _GetChecksumDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr _PutChecksumDelegateInstance;
        private static int _PutChecksumDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetIsChecksumVerifiedDelegateInstance;

        private static int _GetIsChecksumVerifiedDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_shortPtr _GetHasChecksumDelegateInstance;

        private static int _GetHasChecksumDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetCharParamsDelegateInstance;

        /// <summary>
        /// Position is never checked, so every value gives -2147467263.
        /// </summary>
        private static int _GetCharParamsDelegateHook(global::System.IntPtr __instance, int Position, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_charPtr_IntPtr _InsertDelegateInstance;

        /// <summary>
        /// All three inputs, including the CharParams pointer, are ignored.
        /// </summary>
        private static int _InsertDelegateHook(global::System.IntPtr __instance, int Pos, string Text, global::System.IntPtr CharParams)
        {
            return -2147467263;
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_int_int _RemoveDelegateInstance;

        /// <summary>
        /// Neither FromPos nor ToPos is read, so their order and range make no difference here.
        /// </summary>
        private static int _RemoveDelegateHook(global::System.IntPtr __instance, int FromPos, int ToPos)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        #endregion

        #region Abstracts
        public abstract global::GarroNo.IEngine GetApplication();
        public abstract string GetText();
        public abstract global::GarroNo.IRegion GetRegion();
        /// <summary>
        /// Note the lower-case name getType; the Type property further down forwards to it.
        /// </summary>
        public abstract global::GarroNo.MrzFieldTypeEnum getType();
        public abstract string GetChecksum();
        public abstract void PutChecksum(string Value);
        public abstract bool GetIsChecksumVerified();
        public abstract bool GetHasChecksum();
        public abstract global::GarroNo.ICharParams GetCharParams(int Position);
        /// <summary>
        /// CharParams is a managed ICharParams in this signature, while the matching hook receives
        /// it as a raw pointer.
        /// </summary>
        public abstract void Insert(int Pos, string Text, global::GarroNo.ICharParams CharParams);
        public abstract void Remove(int FromPos, int ToPos);
        #endregion

        #region Instance handling

        internal IntPtr __Instance { get; private protected set; }

        internal static global::GarroNo.IMrzField __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzField) new global::GarroNo.IMrzFieldInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static global::GarroNo.IMrzField __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return (global::GarroNo.IMrzField) new global::GarroNo.IMrzFieldInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero address. Otherwise it reuses a live mapped wrapper, raising its
        /// count only outside a hook, or builds, counts and registers a new IMrzFieldInternal. For
        /// example, a first ordinary call leaves the count at 1 and a second ordinary call raises
        /// it to 2.
        /// </summary>
        internal static global::GarroNo.IMrzField __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if(native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IMrzField> w;
            global::GarroNo.IMrzField x;

            // A mapped entry whose weak target has been collected fails TryGetTarget and falls
            // through to creation.
            if(NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out x)) {
                if(!calledFromHook)
                    x.__AddrefCallsCount++;
                return x;
            } else {
                if(calledFromHook)
                    x = IMrzField.__CreateInstanceFromHook(native);
                else
                    x = IMrzField.__CreateInstanceNoHook(native);
                x.__AddrefCallsCount++;
                IMrzField.__RegisterManagedInstance(native, x);
                return x;
            }
        }

        /// <summary>
        /// Indexer assignment overwrites any existing entry for this address.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, global::GarroNo.IMrzField managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<IMrzField>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<global::GarroNo.IMrzField> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }
        #endregion

        #region Destructors

        /// <summary>
        /// Volatile counter raised by __GetOrCreateInstance on creation and on each reuse outside a
        /// hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IMrzField()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Calls Dispose(bool) with disposing true, then suppresses finalization so cleanup is not
        /// repeated.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Properties

        public global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Read-only, even though the abstracts include Insert and Remove for changing content by
        /// position.
        /// </summary>
        public string Text
        {
            get
            {
                return GetText();
            }
        }

        public global::GarroNo.IRegion Region
        {
            get
            {
                return GetRegion();
            }
        }

        /// <summary>
        /// Forwards to getType, the only accessor in this class whose name starts in lower case.
        /// </summary>
        public global::GarroNo.MrzFieldTypeEnum Type
        {
            get
            {
                return getType();
            }
        }

        public string Checksum
        {
            get
            {
                return GetChecksum();
            }

            set
            {
                PutChecksum(value);
            }
        }

        public bool IsChecksumVerified
        {
            get
            {
                return GetIsChecksumVerified();
            }
        }

        public bool HasChecksum
        {
            get
            {
                return GetHasChecksum();
            }
        }
        #endregion

        #region Equals & GetHashCode

        /// <summary>
        /// Address comparison: two wrappers over one native address are equal even when they are
        /// different objects.
        /// </summary>
        public static bool operator==(IMrzField obj1, IMrzField obj2)
        {
            if(ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            } else if(ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IMrzField obj1, IMrzField obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects of other types fail the as cast and yield false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(obj, null)) {
                return false;
            }
            IMrzField comp = obj as IMrzField;
            return ((!ReferenceEquals(comp, null)) && (this == comp));
        }

        /// <summary>
        /// Hashes the native address, so the hash matches the equality defined above.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
        #endregion
    }
}
