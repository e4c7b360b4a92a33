/*
 * Wraps a native picture-resolution settings object, with a PDFResolutionTypeEnum type and an int
 * value, in an abstract class whose Type and Value properties forward to abstract get/put methods.
 * Instances come from __GetOrCreateInstance, which uses a weak-reference map to reuse one live
 * wrapper per native address and counts hand-outs. Equality and hashing follow the native pointer,
 * and the static hook methods mirror native signatures while each returns a fixed negative code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IPictureResolutionParams : IDisposable
    {
        #region Delegate instances (this prevents a garbage collection of the callback delegates)
        /// <summary>
        /// Get/put pairs: the resolution type travels as PDFResolutionTypeEnum and the value as a
        /// plain int, by pointer for Get and by value for Put.
        /// </summary>
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PDFResolutionTypeEnumPtr _GetTypeDelegateInstance;

        static Delegates.Func_int_IntPtr_GarroNo_PDFResolutionTypeEnum _PutTypeDelegateInstance;

        static Delegates.Func_int_IntPtr_intPtr _GetValueDelegateInstance;

        static Delegates.Func_int_IntPtr_int _PutValueDelegateInstance;
        #endregion

        private protected int __PointerAdjustment;
        /// <summary>
        /// This map is separate from the export-features map. It is keyed by native address with
        /// weak values, so a wrapper that has been collected is replaced on the next lookup.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureResolutionParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureResolutionParams>>();

        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        public abstract GarroNo.IEngine GetApplication();
        /// <summary>
        /// The name is lower-case getType, and the Type property calls it, so a subclass must
        /// override exactly this name.
        /// </summary>
        public abstract GarroNo.PDFResolutionTypeEnum getType();
        public abstract void PutType(GarroNo.PDFResolutionTypeEnum Value);
        public abstract int GetValue();
        public abstract void PutValue(int Value);
        internal IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Same eight-byte, single-pointer layout as the export-features wrapper, with its own ctor
        /// and cctor imports bound by exported symbol.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureResolutionParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureResolutionParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal static IPictureResolutionParams __CreateInstanceNoHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new IPictureResolutionParamsInternal((void*) native, skipVTables, false);
        }
        internal static IPictureResolutionParams __CreateInstanceFromHook(global::System.IntPtr native,
            bool skipVTables = false)
        {
            return new IPictureResolutionParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Follows the same flow as the export-features lookup. A zero pointer returns null, and a
        /// live wrapper is reused, with a count bump only for non-hook callers. Otherwise a new
        /// IPictureResolutionParamsInternal is created, counted once and registered.
        /// </summary>
        internal static global::GarroNo.IPictureResolutionParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<global::GarroNo.IPictureResolutionParams> inst;
            global::GarroNo.IPictureResolutionParams managed;

            var found = NativeToManagedMap.TryGetValue(native, out inst);
            // A dead weak reference counts as a miss, so a fresh wrapper replaces it.
            if (found && inst.TryGetTarget(out managed))
            {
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

                managed.__AddrefCallsCount++;
                __RegisterManagedInstance(native, managed);

                return managed;
            }
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPictureResolutionParams @managed)
        {
            global::GarroNo.IPictureResolutionParams.NativeToManagedMap[native] = new global::System.WeakReference<IPictureResolutionParams>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IPictureResolutionParams> _;
            global::GarroNo.IPictureResolutionParams.NativeToManagedMap.TryRemove(this.__Instance, out _);
        }

        /// <summary>
        /// Hand-out counter, raised in __GetOrCreateInstance; volatile, so each read fetches the
        /// current value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        ~IPictureResolutionParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize runs only after Dispose(true) returns, which keeps the finalizer from
        /// repeating the cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public GarroNo.PDFResolutionTypeEnum Type
        {
            get
            {
                return getType();
            }
            set
            {
                PutType(value);
            }
        }

        /// <summary>
        /// No range is enforced here; any int, including zero or a negative number, reaches
        /// PutValue unchanged.
        /// </summary>
        public int Value
        {
            get
            {
                return GetValue();
            }
            set
            {
                PutValue(value);
            }
        }

        /// <summary>
        /// Like the export-features hooks, these return the same unchecked negative constant and
        /// leave Result and Value untouched.
        /// </summary>
        private unsafe static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PDFResolutionTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.PDFResolutionTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _GetValueDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private unsafe static int _PutValueDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;
        /// <summary>
        /// Equality by native address, with the same null handling as the export-features
        /// operators: two nulls are equal, and a single null is unequal.
        /// </summary>
        public static bool operator ==(IPictureResolutionParams obj1, IPictureResolutionParams obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }
            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator !=(IPictureResolutionParams obj1, IPictureResolutionParams obj2)
        {
            return !(obj1 == obj2);
        }
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }
            global::GarroNo.IPictureResolutionParams __obj = obj as global::GarroNo.IPictureResolutionParams;
            return !(__obj is null) && this == __obj;
        }
        /// <summary>
        /// Uses the native address so the hash stays consistent with pointer-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
