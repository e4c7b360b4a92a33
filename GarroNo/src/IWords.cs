/*
 * Wraps a native word collection in an abstract managed class whose concrete form is
 * IWordsInternal. __GetOrCreateInstance maps a native pointer to a wrapper through the
 * weak-reference map declared on the base IEnumerable class. It reuses a live IWords found there
 * and otherwise creates, counts and registers a new one. The indexer, Application and Count
 * forward to abstract methods, and equality and hashing go by the native address in __Instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class IWords : IEnumerable, IDisposable
    {
        #region Virtual table interop

        /// <summary>
        /// One pointer at offset 0 in eight bytes, so the mirrored native object carries only its
        /// vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWords@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWords@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        #endregion

        /// <summary>
        /// Both factories build IWordsInternal and forward skipVTables; only the hook variant sets
        /// calledFromHook.
        /// </summary>
        internal static IWords __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IWordsInternal((void*) native, skipVTables);
        }
        internal static IWords __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IWordsInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Lookup and registration use the map on IEnumerable, which can also hold wrappers of
        /// other IEnumerable types under the same kind of address key.
        /// </summary>
        internal static IWords __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var __result0) &&
                __result0.TryGetTarget(out IEnumerable __target))
            {
                // A live target that is not an IWords is not returned. Control falls through, and
                // a new IWords is created and registered for that address.
                if (__target is IWords)
                {
                    if (!calledFromHook)
                        ((IWords)__target).__AddrefCallsCount++;

                    return (IWords) __target;
                }
            }

            if (calledFromHook)
                __target = __CreateInstanceFromHook(native);
            else
                __target = __CreateInstanceNoHook(native);

            ((IWords)__target).__AddrefCallsCount++;
            // Registration goes through the base class, so the new wrapper lands in the same map
            // that the lookup above reads.
            IEnumerable.__RegisterManagedInstance(native, __target);
            return (IWords) __target;
        }

        /// <returns>
        /// Element
        ///     <br /></returns>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public new unsafe IWord this[int Index]
        {
            get
            {
                // The indexer is named Element and hides a base indexer with new. It passes Index
                // to GetElement unchanged, so range checks are left to the subclass.
                return GetElement(Index);
            }
        }

        public unsafe global::GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public unsafe int Count
        {
            get
            {
                // Each read calls GetCount rather than returning a stored value.
                return GetCount();
            }
        }

        #region Delegate fields and hooks

        /// <summary>
        /// All five hooks ignore their arguments, write nothing through Result, and return one
        /// fixed status code.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        /// <summary>
        /// This hook receives an int pointer for Result, unlike the object-returning hooks that
        /// take an IntPtr.
        /// </summary>
        static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        #endregion

        #region Abstract methods

        public abstract global::GarroNo.IWord GetElement(int Index);

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        /// <summary>
        /// Takes the same int Index as GetElement and returns the same IWord type.
        /// </summary>
        public abstract global::GarroNo.IWord Item(int Index);

        #endregion

        #region Operators

        /// <summary>
        /// Nulls are handled as in ITextOrientation: both null is equal, one null is unequal, and
        /// otherwise native addresses decide.
        /// </summary>
        public static bool operator==(IWords obj1, IWords obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IWords obj1, IWords obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Only another IWords can be equal, because every other type fails the as-cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            var result = obj as IWords;
            return result != null && result == this;
        }

        public override int GetHashCode()
        {
            // Hashing the native address keeps equal wrappers in the same bucket.
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
