/*
 * Wraps a native paragraph-line object in a managed class: __Instance holds the native pointer,
 * and abstract getters for the owning engine, the Left/Top/Right/Bottom edges, the baseline, the
 * first character index and the character count appear as read-only properties.
 * __GetOrCreateInstance turns a raw pointer into a wrapper. It looks the pointer up in a static
 * weak map and either reuses a live wrapper or builds an IParagraphLineInternal. It then bumps
 * __AddrefCallsCount and records the wrapper in the map. Equality and hashing use the native
 * pointer, so two wrappers over one object compare equal, and release follows the
 * Dispose/finalizer pattern.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>IParagraphLine</unmanaged>
    public unsafe abstract partial class IParagraphLine : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's memory: one pointer-sized field at offset 0, with Size = 8
        /// fixing the struct at a single 64-bit pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// The function is looked up by its exact EntryPoint symbol and called with Cdecl, so
            /// the string must match the library's export exactly. SuppressUnmanagedCodeSecurity
            /// skips the code-access-security stack walk on each call wherever the runtime performs
            /// one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphLine@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Bound the same way as ctor, but takes a second pointer _0 after the instance; both
            /// return a native pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphLine@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Shared by every IParagraphLine on every thread and keyed by native pointer. Values are
        /// weak references, so the map alone never keeps a wrapper alive. Once a wrapper is
        /// collected, its key stays until a later __GetOrCreateInstance for the same pointer
        /// overwrites it or the entry is removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IParagraphLine>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IParagraphLine>>();

        private protected int __PointerAdjustment;

        private protected unsafe void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The native pointer this wrapper stands for. ==, Equals, GetHashCode and
        /// __UnregisterManagedInstance all key on it, and only this class or a derived class in the
        /// same assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        #region External delegates

        /// <summary>
        /// These delegate fields and the two tables below are static, so one copy is shared by all
        /// instances of the class.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetBaseLineDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetFirstCharIndexDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCharactersCountDelegateInstance;
        #endregion

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <unmanaged>long IParagraphLine::GetApplication([Out] IEngine** Result)</unmanaged>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <unmanaged>long IParagraphLine::GetLeft([Out] int32* Result)</unmanaged>
        public abstract int GetLeft();

        /// <unmanaged>long IParagraphLine::GetTop([Out] int32* Result)</unmanaged>
        public abstract int GetTop();

        /// <unmanaged>long IParagraphLine::GetRight([Out] int32* Result)</unmanaged>
        public abstract int GetRight();

        /// <unmanaged>long IParagraphLine::GetBottom([Out] int32* Result)</unmanaged>
        public abstract int GetBottom();

        /// <unmanaged>long IParagraphLine::GetBaseLine([Out] int32* Result)</unmanaged>
        public abstract int GetBaseLine();

        /// <unmanaged>long IParagraphLine::GetFirstCharIndex([Out] int32* Result)</unmanaged>
        public abstract int GetFirstCharIndex();

        /// <unmanaged>long IParagraphLine::GetCharactersCount([Out] int32* Result)</unmanaged>
        public abstract int GetCharactersCount();

        /// <summary>
        /// Builds a fresh wrapper with false as the third constructor argument and neither reads
        /// nor updates NativeToManagedMap; callers that want an existing wrapper reused go through
        /// __GetOrCreateInstance.
        /// </summary>
        internal static IParagraphLine __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphLineInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the third argument;
        /// __GetOrCreateInstance takes this path when calledFromHook is set.
        /// </summary>
        internal static IParagraphLine __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphLineInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Returns the single registered wrapper for a native pointer, or null for a zero pointer.
        /// Example: the first call for pointer P finds nothing, creates a wrapper, sets its count
        /// to 1 and registers it. A second ordinary call returns that same object with the count at
        /// 2, and a call with calledFromHook returns it with the count still at 2. If the wrapper
        /// was collected in between, TryGetTarget fails and a new wrapper with count 1 takes its
        /// place.
        /// </summary>
        internal static IParagraphLine __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<IParagraphLine> result;
            global::GarroNo.IParagraphLine m;
            // Both checks are needed: the key can still be present while its weak target has
            // already been collected.
            if (NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out m))
            {
                if (!calledFromHook)
                    m.__AddrefCallsCount++;
                return m;
            }

            // skipVTables stays at its default of false on both branches.
            if (calledFromHook)
                m = __CreateInstanceFromHook(native);
            else
                m = __CreateInstanceNoHook(native);

            m.__AddrefCallsCount++;
            __RegisterManagedInstance(native, m);
            return m;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IParagraphLine managed)
        {
            // Indexer assignment overwrites any stale entry for the same pointer, whereas TryAdd
            // would leave the old entry and return false.
            NativeToManagedMap[native] = new System.WeakReference<IParagraphLine>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IParagraphLine> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Raised once when a wrapper is created and again on each non-hook reuse, so a new wrapper
        /// starts at 1. volatile makes each read and each write see the latest stored value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Each property forwards straight to its abstract getter, so every read asks the
        /// implementation again and nothing is cached here.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        public int Left
        {
            get => GetLeft();
        }

        public int Top
        {
            get => GetTop();
        }

        public int Right
        {
            get => GetRight();
        }

        public int Bottom
        {
            get => GetBottom();
        }

        public int BaseLine
        {
            get => GetBaseLine();
        }

        public int FirstCharIndex
        {
            get => GetFirstCharIndex();
        }

        public int CharactersCount
        {
            get => GetCharactersCount();
        }

        /// <summary>
        /// All of these hooks share one body. Each returns the fixed value 0x80004001 and never
        /// writes through Result, so a caller gets no output value. The literal is a uint above
        /// int.MaxValue, so the unchecked cast is needed to compile and yields a negative int.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetLeftDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetTopDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetRightDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetBottomDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetBaseLineDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetFirstCharIndexDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetCharactersCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }
        /// <summary>
        /// Compares by native pointer, not by reference. Two distinct wrappers over the same
        /// __Instance are equal, two nulls are equal, and null against a non-null wrapper is not.
        /// The (object) casts keep the null checks from recursing into this operator.
        /// </summary>
        public static bool operator==(IParagraphLine obj1, IParagraphLine obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }

            if ((object)obj1 == null || (object)obj2 == null)
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IParagraphLine obj1, IParagraphLine obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Accepts only an IParagraphLine or a subclass; any other type gives false, even a
        /// different wrapper class over the same pointer.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as global::GarroNo.IParagraphLine;
            return other != null && other == this;
        }

        public override int GetHashCode()
        {
            // Hashing the pointer keeps GetHashCode consistent with ==: equal wrappers share
            // __Instance and therefore share the hash.
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// The finalizer path, reached when Dispose() was never called; it passes false to
        /// Dispose(bool).
        /// </summary>
        ~IParagraphLine()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Placed after Dispose(true), so if that call throws, finalization is not suppressed
            // and the finalizer still runs later.
            GC.SuppressFinalize(this);
        }
    }
}
