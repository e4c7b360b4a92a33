/*
 * Wraps a native word enumerator with Reset and Next, where Next returns a word and updates a
 * confidence value passed by reference, implemented by IEnumDictionaryWordsInternal. Wrappers are
 * cached per native pointer in a static weak-reference map; __GetOrCreateInstance reuses a live
 * one or creates and registers one, raising __AddrefCallsCount on non-hook hand-outs. Every hook
 * returns one fixed code, and equality follows the native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IEnumDictionaryWords : IDisposable
    {
        #region Virtual table and registration

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// One pointer at offset 0 makes up the whole 8-byte native layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;


            /// <summary>
            /// Bound to GarroNo exports by exact name with Cdecl.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IEnumDictionaryWords@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                       EntryPoint="??0IEnumDictionaryWords@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Accessible only to derived classes in this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// A concurrent map, separate from the IEnumerable one; weak references leave enumerators
        /// collectable.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumDictionaryWords>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumDictionaryWords>>();

        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// The pointer used as map key and for equality and hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds an IEnumDictionaryWordsInternal with callFromHook: false and leaves registration
        /// to the caller.
        /// </summary>
        internal static IEnumDictionaryWords __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEnumDictionaryWordsInternal((void*) native, skipVTables, callFromHook: false);
        }

        internal static IEnumDictionaryWords __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IEnumDictionaryWordsInternal((void*) native, skipVTables, callFromHook: true);
        }

        /// <summary>
        /// A zero pointer gives null. A live mapped wrapper is returned and counted unless called
        /// from a hook. Otherwise a new wrapper starts at count 1 and is registered.
        /// </summary>
        internal static IEnumDictionaryWords __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;

            WeakReference<IEnumDictionaryWords> weakManaged;
            IEnumDictionaryWords managed;
            // An entry whose target was collected fails TryGetTarget and is treated as absent.
            if (NativeToManagedMap.TryGetValue(native, out weakManaged) && 
                weakManaged.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            // Replaces any existing entry for native with the new wrapper.
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IEnumDictionaryWords managed)
        {
            NativeToManagedMap[native] = new WeakReference<IEnumDictionaryWords>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by __Instance, if one exists.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IEnumDictionaryWords> weakManaged;
            NativeToManagedMap.TryRemove(__Instance, out weakManaged);
        }

        #endregion

        protected volatile uint __AddrefCallsCount;

        public abstract IEngine GetApplication();
        public abstract void Reset();
        /// <summary>
        /// Confidence is passed by ref, so the implementation can set it alongside the returned
        /// word.
        /// </summary>
        public abstract string Next(ref int Confidence);
        /// <summary>
        /// Reached only when Dispose() was not called, and passes disposing: false.
        /// </summary>
        ~IEnumDictionaryWords()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// SuppressFinalize after Dispose(true) keeps the finalizer from running later.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        #region Delegate instances

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr _ResetDelegateInstance;
        private static int _ResetDelegateHook(System.IntPtr __instance)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr_charPtrPtr _NextDelegateInstance;
        /// <summary>
        /// Confidence crosses as an int pointer and the word as a ref string; like every hook here,
        /// it returns the fixed code and writes nothing.
        /// </summary>
        private static int _NextDelegateHook(System.IntPtr __instance, int* Confidence, ref global::System.String Result)
        {
            return -2147467263;
        }

        #endregion
        
        #region Virtual table setup

        /// <summary>
        /// Static arrays shared by all enumerator wrappers.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #endregion

        /// <summary>
        /// Two nulls are equal, and one null is not; otherwise wrappers are equal when their native
        /// pointers match.
        /// </summary>
        public static bool operator ==(IEnumDictionaryWords obj1, IEnumDictionaryWords obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IEnumDictionaryWords obj1, IEnumDictionaryWords obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null and objects of other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            IEnumDictionaryWords item = obj as IEnumDictionaryWords;
            return !ReferenceEquals(item, null) && item == this;
        }

        /// <summary>
        /// Hashes __Instance, in line with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
