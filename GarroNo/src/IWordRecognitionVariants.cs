/*
 * Presents a native collection of word readings as an abstract class; its element, count and
 * engine accessors are left to a concrete subclass. __GetOrCreateInstance maps a native address to
 * a wrapper through the weak map shared with other enumerable wrappers. It reuses a live wrapper
 * of this type or creates and registers a new one, and it tracks references in __AddrefCallsCount.
 * Comparisons and hash codes depend only on the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// Collection of word readings; it shares the IEnumerable identity map with other enumerable
    /// wrappers.
    /// </summary>
    public abstract unsafe partial class IWordRecognitionVariants : global::GarroNo.IEnumerable, IDisposable
    {
        /// <summary>
        /// Matches the native layout of 8 bytes, with the interface table pointer at offset 0 and
        /// nothing else.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructors bound by entry-point name with cdecl; each receives the target
            /// block as __instance, and cctor also takes _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWordRecognitionVariants@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWordRecognitionVariants@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static fields: one set of delegates, vtables and thunks serves all instances of this
        /// class.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        /// <summary>
        /// Both factories forward the pointer and skipVTables to the concrete
        /// IWordRecognitionVariantsInternal type, and only the calledFromHook value they pass
        /// differs.
        /// </summary>
        internal static IWordRecognitionVariants __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IWordRecognitionVariantsInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IWordRecognitionVariants __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IWordRecognitionVariantsInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// A zero address yields null before the map is touched. Example: the first normal request
        /// for address B creates a wrapper with count 1; two more normal requests return it with
        /// counts 2 and 3. If the weak target has been collected, a new wrapper is built and stored
        /// in place of the old entry.
        /// </summary>
        internal static IWordRecognitionVariants __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            System.WeakReference<global::GarroNo.IEnumerable> __w;
            global::GarroNo.IEnumerable __result0;

            // A map hit of a different enumerable type at this address is ignored and a new
            // wrapper is created.
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out __w) && __w.TryGetTarget(out __result0))
            {
                if (__result0 is global::GarroNo.IWordRecognitionVariants)
                {
                    // Lookups from a hook leave the count unchanged.
                    if (!calledFromHook)
                        ((global::GarroNo.IWordRecognitionVariants) __result0).__AddrefCallsCount++;
                    return (global::GarroNo.IWordRecognitionVariants) __result0;
                }
            }

            IWordRecognitionVariants __result;

            // Creation never passes skipVTables, so it is false. The count is raised to 1 whether
            // or not the call comes from a hook, unlike the reuse path above.
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native);
            else
                __result = __CreateInstanceNoHook(native);

            ((global::GarroNo.IWordRecognitionVariants) __result).__AddrefCallsCount++;

            // Overwrites whatever the shared map held for this address, including wrappers of
            // another type.
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, __result);

            return (global::GarroNo.IWordRecognitionVariants) __result;
        }

        /// <summary>
        /// Seen as Element outside C#; it simply calls GetElement with the index.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerNameAttribute("Element")]
        public global::GarroNo.IWordRecognitionVariant this[int Index]
        {
            // Index is forwarded without any bounds check; GetElement decides how bad indexes are
            // handled.
            get
            {
                var __ret = GetElement(Index);
                return __ret;
            }
        }

        public abstract global::GarroNo.IWordRecognitionVariant GetElement(int Index);

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        /// <summary>
        /// Application and Count call their abstract methods on every read and store nothing.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public int Count
        {
            get
            {
                var __ret = GetCount();
                return __ret;
            }
        }

        /// <summary>
        /// Item is declared apart from GetElement and the indexer does not call it, so a subclass
        /// must implement both.
        /// </summary>
        public abstract global::GarroNo.IWordRecognitionVariant Item(int Index);

        /// <summary>
        /// All hooks fail with 0x80004001 and return no data.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // The constant exceeds int.MaxValue, so unchecked is needed for the cast; it keeps the
            // bit pattern and gives -2147467263.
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
        /// Identity is the native address; null handling goes through object casts to avoid
        /// recursion.
        /// </summary>
        public static bool operator==(IWordRecognitionVariants obj1, IWordRecognitionVariants obj2)
        {
            // Example: null and null gives true; null and a wrapper gives false; two wrappers
            // holding the same address give true even if they are different objects.
            if (((object)obj1 == null) && ((object)obj2 == null))
                return true;
            if ((((object)obj1 == null) != ((object)obj2 == null)))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IWordRecognitionVariants obj1, IWordRecognitionVariants obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            var result = obj as global::GarroNo.IWordRecognitionVariants;
            // The typed null makes this comparison use the overloaded operator==, which deals with
            // null itself.
            if (result == (global::GarroNo.IWordRecognitionVariants)null)
            {
                return false;
            }

            // Reusing operator== keeps Equals consistent with == and with GetHashCode.
            return result == this;
        }

        /// <summary>
        /// Hash follows the native address so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
