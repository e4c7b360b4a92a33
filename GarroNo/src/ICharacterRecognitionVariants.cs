/*
 * Wraps a native collection of character readings as an abstract class; a concrete subclass
 * supplies element access, the count and the owning engine. __GetOrCreateInstance turns a native
 * address into a wrapper. It returns null for a zero address, reuses a live wrapper of this type
 * from the map shared with other enumerable wrappers, or else builds and registers a new one.
 * Equality and hashing go by native address, so two wrappers over one object compare equal.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Collection wrapper whose identity map is inherited from IEnumerable and shared with every
    /// other enumerable type.
    /// </summary>
    public abstract unsafe partial class ICharacterRecognitionVariants : global::GarroNo.IEnumerable, IDisposable
    {
        /// <summary>
        /// Mirrors the native object's memory: 8 bytes, with the interface table pointer at offset
        /// 0 as its only field.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports are found by entry-point name in the GarroNo library and use cdecl.
            /// Each takes the address of the block to work on as __instance; cctor also takes a
            /// second pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharacterRecognitionVariants@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharacterRecognitionVariants@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// These delegate, vtable and thunk fields are static, so every wrapper of this class
        /// shares them.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        /// <summary>
        /// Both factories pass the raw pointer and skipVTables to the concrete
        /// ICharacterRecognitionVariantsInternal type and differ only in the calledFromHook flag.
        /// </summary>
        internal static ICharacterRecognitionVariants __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICharacterRecognitionVariantsInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static ICharacterRecognitionVariants __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICharacterRecognitionVariantsInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Example: the first normal call for address A, with A not in the map, creates a wrapper
        /// with count 1 and registers it. A second normal call returns that same wrapper with count
        /// 2, and a later call from a hook returns it still at 2. If the weak reference's target
        /// was collected, TryGetTarget fails and a new wrapper replaces the entry.
        /// </summary>
        internal static ICharacterRecognitionVariants __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IEnumerable> __w;
            global::GarroNo.IEnumerable __result0;

            // The shared map can hold a wrapper of another enumerable type for this address; only
            // a matching type is reused.
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out __w) && __w.TryGetTarget(out __result0))
            {
                if (__result0 is global::GarroNo.ICharacterRecognitionVariants)
                {
                    if (!calledFromHook)
                        ((global::GarroNo.ICharacterRecognitionVariants) __result0).__AddrefCallsCount++;
                    return (global::GarroNo.ICharacterRecognitionVariants) __result0;
                }
            }

            ICharacterRecognitionVariants __result;

            // skipVTables stays at its default of false. Unlike the reuse path, a new wrapper is
            // counted even when the call comes from a hook.
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native);
            else
                __result = __CreateInstanceNoHook(native);

            ((global::GarroNo.ICharacterRecognitionVariants) __result).__AddrefCallsCount++;

            // Registering here replaces any entry of another type at the same address in the
            // shared map.
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, __result);

            return (global::GarroNo.ICharacterRecognitionVariants) __result;
        }

        /// <summary>
        /// The indexer is exposed to other .NET languages under the name Element and forwards to
        /// GetElement.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("Element")]
        public global::GarroNo.ICharacterRecognitionVariant this[int Index]
        {
            // No range check is made here; what an out-of-range Index does is up to the subclass's
            // GetElement.
            get
            {
                var __ret = GetElement(Index);
                return __ret;
            }
        }

        public abstract global::GarroNo.ICharacterRecognitionVariant GetElement(int Index);

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Nothing is cached: each read calls GetCount again and returns whatever the
        /// implementation reports at that moment.
        /// </summary>
        public int Count
        {
            get
            {
                var __ret = GetCount();
                return __ret;
            }
        }

        /// <summary>
        /// Item is a separate abstract member; the indexer does not use it, so subclasses implement
        /// both Item and GetElement.
        /// </summary>
        public abstract global::GarroNo.ICharacterRecognitionVariant Item(int Index);

        /// <summary>
        /// Each hook reports 0x80004001 and never writes Result.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // unchecked allows the constant, which is above int.MaxValue, to be cast to int; the
            // bits are kept, so the value becomes -2147467263.
            return unchecked((int)0x80004001);
        }

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Compares native addresses; the object casts stop the null checks from calling this
        /// operator again.
        /// </summary>
        public static bool operator==(ICharacterRecognitionVariants obj1, ICharacterRecognitionVariants obj2)
        {
            // Example: two nulls give true; one null gives false without being dereferenced; two
            // separate wrappers over the same address give true.
            if (((object)obj1 == null) && ((object)obj2 == null))
                return true;
            if ((((object)obj1 == null) != ((object)obj2 == null)))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ICharacterRecognitionVariants obj1, ICharacterRecognitionVariants obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            // An object of any other type yields false rather than an exception.
            var result = obj as global::GarroNo.ICharacterRecognitionVariants;
            // Casting null to this type makes the test use operator== above rather than a plain
            // reference check.
            if (result == (global::GarroNo.ICharacterRecognitionVariants)null)
            {
                return false;
            }

            // Going through operator== keeps Equals and == in agreement on native-address
            // identity.
            return result == this;
        }

        /// <summary>
        /// Consistent with equality: wrappers over one native address share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
