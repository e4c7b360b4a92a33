/*
 * Wraps a native text-change object, identified by its address, in an abstract managed class
 * exposing the owning IEngine, an edit length, a reference text and a user text. Each property
 * forwards to its abstract getter on every read. Managed wrappers come from __GetOrCreateInstance,
 * backed by a static map from native address to weak reference, so one live wrapper serves each
 * address. A per-wrapper counter rises on creation and on non-hook lookups. Equality and hashing
 * follow the native address.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ITextChange : IDisposable
    {
        /// <summary>
        /// Explicit layout of exactly 8 bytes: one pointer at offset 0, standing for the start of
        /// the native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports a GarroNo export by name with Cdecl; it receives the address of the instance
            /// memory and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextChange@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same as the import above, with an extra pointer passed after the instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextChange@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared across threads and wrappers. Entries may outlive their wrappers because only weak
        /// references are stored, so a hit alone does not mean a usable wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextChange>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextChange>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address; the map, operator== and GetHashCode all key on it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Builds an Internal subclass over the raw pointer. The last argument is false here and
        /// true in the hook factory below.
        /// </summary>
        internal static ITextChange __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextChangeInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ITextChange __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextChangeInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Zero address gives null. A live cached wrapper is returned, and its counter goes up
        /// unless a hook called. Otherwise a wrapper is made by the factory matching
        /// calledFromHook, counted once and registered. Example: an ordinary lookup then a hook
        /// lookup of the same address leave the counter at 1.
        /// </summary>
        internal static ITextChange __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<ITextChange> w;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (!calledFromHook)
                  result.__AddrefCallsCount++;
                return result;
            }
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            // Overwrites the slot for this address, dropping any entry whose wrapper was
            // collected.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITextChange @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ITextChange>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ITextChange> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Volatile so reads see the latest value across threads; starts at 0 and is first raised
        /// on creation.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Only reached when Dispose() was not called; it passes false to mark the finalizer path.
        /// </summary>
        ~ITextChange()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer after explicit disposal, so the disposal path runs once.
            GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();
        public abstract int GetEditLength();
        public abstract string GetReferenceText();
        public abstract string GetUserText();
        /// <summary>
        /// These four properties add no logic: each read calls its getter again and returns its
        /// result unchanged.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        public int EditLength
        {
            get
            {
                return GetEditLength();
            }
        }
        public string ReferenceText
        {
            get
            {
                return GetReferenceText();
            }
        }
        public string UserText
        {
            get
            {
                return GetUserText();
            }
        }
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Hooks return 0x80004001 unchecked, a negative int because the high bit is set. They
        /// never write the result: GetEditLength's hook takes an int pointer, and the two text
        /// hooks take a ref string.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_intPtr _GetEditLengthDelegateInstance;
        private static int _GetEditLengthDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetReferenceTextDelegateInstance;
        private static int _GetReferenceTextDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtrPtr _GetUserTextDelegateInstance;
        private static int _GetUserTextDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Equal when both are null. Unequal when exactly one is null. Otherwise equal when both
        /// wrap the same native address.
        /// </summary>
        public static bool operator==(ITextChange obj1, ITextChange obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((ITextChange)obj2).__Instance;
        }

        public static bool operator!=(ITextChange obj1, ITextChange obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Null or non-matching objects give false; a matching object uses the address comparison
        /// in operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as ITextChange;
            var __objRef = __obj as ITextChange;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// The hash comes from the native address, in step with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
