/*
 * Wraps a native dictionary-description object, reached through a pointer, in an abstract managed
 * class whose public properties forward to abstract Get/Put methods that a concrete subclass
 * supplies. A static map from native address to weak reference lets __GetOrCreateInstance hand
 * back the live wrapper already bound to an address, and build a new
 * IDictionaryDescriptionInternal only when none survives. Each hand-out raises a per-wrapper
 * counter, except a cache hit reached with calledFromHook set. Equality and hashing follow the
 * native address, not wrapper identity. Static hook methods, each paired with a delegate field,
 * answer native callers with a fixed negative return code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IDictionaryDescription : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's layout as 8 bytes whose only field, at offset 0, is the
        /// vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Entry points in the native library "GarroNo" use the Cdecl convention.
            /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk. ctor receives
            /// the memory to initialise and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDictionaryDescription@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Unlike ctor, this takes a second object pointer _0 besides the target memory.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDictionaryDescription@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The native address this wrapper stands for: it is the key into NativeToManagedMap and
        /// the only input to ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static and concurrent, so every thread and every wrapper of this class shares it, and
        /// IStandardDictionaryDescription reads and writes it too. Values are weak references, so
        /// an entry does not keep its wrapper alive; a collected target is treated as missing and
        /// gets replaced.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDictionaryDescription>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IDictionaryDescription>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Builds a fresh wrapper without looking in or writing to the map; __GetOrCreateInstance
        /// adds that step. The two factories differ only in the calledFromHook flag they pass on.
        /// </summary>
        internal static IDictionaryDescription __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IDictionaryDescriptionInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IDictionaryDescription __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IDictionaryDescriptionInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero address. Counter trace for address A: the first call without
        /// calledFromHook creates the wrapper, counting 1. A second such call returns the same
        /// object, counting 2. A call with calledFromHook true then returns it unchanged at 2.
        /// </summary>
        internal static IDictionaryDescription __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IDictionaryDescription> result;
            IDictionaryDescription managed = null;
            // Both steps must succeed. An entry whose wrapper was collected counts as a miss and
            // leads to a new wrapper below.
            var __TryGetInstance = NativeToManagedMap.TryGetValue(native, out result) && result.TryGetTarget(out managed);
            if (__TryGetInstance)
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }

            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // A newly built wrapper is counted even when the request came through a hook, unlike
            // the cache-hit path above.
            managed.__AddrefCallsCount++;
            // The indexer overwrites any existing entry for this address, including one whose
            // target is gone.
            __RegisterManagedInstance(native, managed);

            return managed;
        }

        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IDictionaryDescription managed)
        {
            NativeToManagedMap[native] = new WeakReference<IDictionaryDescription>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance and drops the removed weak
        /// reference.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IDictionaryDescription> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Counts how often __GetOrCreateInstance handed this wrapper out, following the rules
        /// traced on that method.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Passes false so the shared Dispose(bool) path can tell it is running from the finalizer
        /// and not from an explicit call.
        /// </summary>
        ~IDictionaryDescription()
        {
            Dispose(false);
        }

        /// <summary>
        /// After the explicit cleanup, SuppressFinalize stops the finalizer from running the same
        /// path again.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every read calls GetApplication again; nothing is cached in the wrapper.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public GarroNo.DictionaryTypeEnum Type
        {
            get
            {
                var __ret = getType();
                return __ret;
            }
        }

        /// <summary>
        /// Both accessors go straight to GetWeight and PutWeight and add no checks of their own.
        /// </summary>
        public int Weight
        {
            get
            {
                var __ret = GetWeight();
                return __ret;
            }
            set
            {
                PutWeight(value);
            }
        }

        /// <summary>
        /// Each Delegates field is paired with the hook method of the same signature just after it.
        /// The hook takes the native object pointer, then the value or result pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Returns the same negative code whatever it receives and never writes through Result.
        /// Every hook in this class behaves the same way.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_DictionaryTypeEnumPtr _GetTypeDelegateInstance;
        private static int _GetTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.DictionaryTypeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetWeightDelegateInstance;
        private static int _GetWeightDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutWeightDelegateInstance;
        private static int _PutWeightDelegateHook(global::System.IntPtr __instance, int NewValue)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsStandardDictionaryDescriptionDelegateInstance;
        private static int _GetAsStandardDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsUserDictionaryDescriptionDelegateInstance;
        private static int _GetAsUserDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsRegExpDictionaryDescriptionDelegateInstance;
        private static int _GetAsRegExpDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetAsExternalDictionaryDescriptionDelegateInstance;
        private static int _GetAsExternalDictionaryDescriptionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        /// <summary>
        /// The properties above read and write through these abstract members, so a concrete
        /// subclass decides all behaviour.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.DictionaryTypeEnum getType();

        public abstract int GetWeight();

        public abstract void PutWeight(int NewValue);

        public abstract global::GarroNo.StandardDictionaryDescription GetAsStandardDictionaryDescription();

        public abstract global::GarroNo.UserDictionaryDescription GetAsUserDictionaryDescription();

        public abstract global::GarroNo.RegExpDictionaryDescription GetAsRegExpDictionaryDescription();

        public abstract global::GarroNo.IExternalDictionaryDescription GetAsExternalDictionaryDescription();

        /// <summary>
        /// Two nulls are equal and a single null is not. Otherwise the operands match when they
        /// hold the same native address, so two distinct wrapper objects around one address compare
        /// equal.
        /// </summary>
        public static bool operator==(IDictionaryDescription obj1, IDictionaryDescription obj2)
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

        public static bool operator!=(IDictionaryDescription obj1, IDictionaryDescription obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// An object of another type becomes null through as, and because this is never null the
        /// comparison then yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            { 
                return false;
            }

            return (obj as IDictionaryDescription) == this;
        }

        /// <summary>
        /// Hashing the address keeps this consistent with Equals: wrappers that are equal by
        /// address produce the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        static void*[] _Thunks;

        static void*[] __ManagedVTables;
    }
}
