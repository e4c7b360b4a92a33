/*
 * Wraps a native object behind an abstract managed class whose only member beyond lifetime and
 * identity plumbing is GetEnumerator. A static map from native pointers to weak references lets
 * __GetOrCreateInstance return the same wrapper for the same native object and create one only on
 * a miss, incrementing a per-wrapper counter as it hands wrappers out. Both Dispose and the
 * finalizer route into Dispose(bool), and equality and hashing go by the native pointer rather
 * than by managed reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// The IEnumerable interface is used to make arrays or collections accessible via "for ... each" interfaces (For example, in the Visual Basic programming language).<br/>
    /// This interface is informal. Please do not use this interface in your program. Use IEnum instead.
    /// </summary>
    public abstract unsafe partial class IEnumerable : IDisposable
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Eight bytes hold only the pointer at offset 0, which is the whole native layout this
        /// struct describes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEnumerable@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEnumerable@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak references let a wrapper be collected while still listed; a lookup that finds a
        /// dead target falls through to creating and registering a new wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumerable>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IEnumerable>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        internal static IEnumerable __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IEnumerableInternal((native.ToPointer()), skipVTables, calledFromHook: false);
        }

        internal static IEnumerable __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IEnumerableInternal((native.ToPointer()), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Example: two non-hook calls with the same live pointer return one wrapper whose counter
        /// ends at 2; a zero pointer returns null without touching the map.
        /// </summary>
        internal static IEnumerable __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            IEnumerable @ref;
            if (NativeToManagedMap.TryGetValue(native, out var wr) && wr.TryGetTarget(out @ref))
            {
                // A hit reached from a hook returns the cached wrapper without changing its
                // counter.
                if(!calledFromHook) @ref.__AddrefCallsCount++;
                return @ref;
            }
            if(calledFromHook)
            {
                @ref = __CreateInstanceFromHook(native);
            } else {
                @ref = __CreateInstanceNoHook(native);
            }
            // A newly created wrapper has its counter incremented on both the hook and non-hook
            // paths, so it starts at 1.
            @ref.__AddrefCallsCount++;
            __RegisterManagedInstance(native, @ref);
            return @ref;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IEnumerable @managed)
        {
            // The indexer overwrites any existing entry for this pointer, including one whose
            // target has been collected.
            NativeToManagedMap[native] = new WeakReference<IEnumerable>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var @ref);
        }

        protected volatile uint __AddrefCallsCount;
        ~IEnumerable()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Suppressing finalization here means Dispose(false) runs from the finalizer only when
        /// Dispose was never called.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// <para>Enumerate collections.</para>
        /// <para><b>[C#, VB.NET]</b> Use the IEnumerable::GetEnumerator method instead of IEnumerable::NewEnum.</para>
        /// </summary>
        public abstract IEnumerator GetEnumerator();

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// Whatever the instance, this hook reports E_NOTIMPL and leaves Result untouched.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Two distinct wrappers around the same native pointer compare equal; two nulls are equal
        /// and exactly one null is unequal.
        /// </summary>
        public static bool operator ==(IEnumerable obj1, IEnumerable obj2)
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

        public static bool operator !=(IEnumerable obj1, IEnumerable obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Routing through == keeps Equals consistent with GetHashCode, since both depend only on
        /// __Instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var otherInstanceCasted = obj as IEnumerable;
            return otherInstanceCasted != null && otherInstanceCasted == this;
        }
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
