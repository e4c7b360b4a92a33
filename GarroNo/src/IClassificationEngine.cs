/*
 * Wraps a native classification engine, identified by its memory address, in an abstract managed
 * class whose factory members create training data, trainers, models and classification objects
 * from a page, a document, a file path or text. Managed code gets wrappers from
 * __GetOrCreateInstance. It first checks a process-wide map from native address to weak reference,
 * so a live wrapper for an address is reused. If none is live, it builds a new wrapper and
 * registers it. A per-wrapper counter goes up on every creation and on every lookup that does not
 * come from a hook. Equality and hashing go by the wrapped native address, not by managed object
 * identity.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IClassificationEngine : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's layout: 8 bytes holding one pointer at offset 0. A wrapper
        /// can therefore read that first field straight from the native address.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal unsafe struct __Internal
        {
            [FieldOffsetAttribute(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports an export of the GarroNo library by its exported name with the Cdecl
            /// convention. It takes the address of the object memory and returns an IntPtr.
            /// SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationEngine@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same import pattern, with a second pointer passed after the instance address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationEngine@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Static, so every thread and every wrapper of this type shares it. The weak references
        /// let a wrapper be collected while its entry stays in the map, which is why lookups must
        /// also pass TryGetTarget.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IClassificationEngine>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IClassificationEngine>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address of the wrapped object. The map key, equality and the hash code all use
        /// it.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }
        /// <summary>
        /// Both factories build the Internal subclass over the same pointer. The only difference is
        /// the last constructor argument: false here, true in __CreateInstanceFromHook.
        /// </summary>
        internal static IClassificationEngine __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationEngineInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IClassificationEngine __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IClassificationEngineInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A zero address gives null. A hit with a live target returns the existing wrapper, and
        /// its count goes up only when not called from a hook. Otherwise a new wrapper of the
        /// matching kind is built, counted and registered. Example: the first call leaves the count
        /// at 1, and a second ordinary call returns the same object with the count at 2. A later
        /// hook call returns it unchanged at 2.
        /// </summary>
        internal static IClassificationEngine __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IClassificationEngine> w;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out var result))
            {
                if (!calledFromHook)
                  result.__AddrefCallsCount++;
                return result;
            }
            result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            // The indexer overwrites an entry whose target was collected, so the new wrapper takes
            // its place.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IClassificationEngine @managed)
        {
            NativeToManagedMap[native] = new WeakReference<IClassificationEngine>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IClassificationEngine> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Starts at 0, and __GetOrCreateInstance raises it to 1 when it creates the wrapper.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Runs only when Dispose() was never called, passing false for the finalizer path.
        /// </summary>
        ~IClassificationEngine()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After explicit disposal the finalizer is suppressed, so the false path does not run
            // a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Each abstract member is supplied by a subclass, such as the Internal type the factories
        /// construct.
        /// </summary>
        public abstract ITrainingData CreateTrainingData();
        public abstract IClassificationObject CreateObjectFromPage(CRPage Page);
        public abstract IClassificationObject CreateObjectFromDocument(CRDocument Document);
        public abstract ITrainer CreateTrainer();
        public abstract IModel CreateModelFromFile(string FilePath);
        public abstract IClassificationObject CreateObjectFromText(string Text, LanguageIdEnum MainLanguage);
        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CreateTrainingDataDelegateInstance;
        /// <summary>
        /// Every hook here receives the native instance pointer, its arguments and a result
        /// pointer. It returns 0x80004001 through an unchecked cast; that value is negative as an
        /// int because its high bit is set. None of the hooks writes to Result.
        /// </summary>
        private static int _CreateTrainingDataDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _CreateObjectFromPageDelegateInstance;
        private static int _CreateObjectFromPageDelegateHook(IntPtr __instance, IntPtr Page, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_IntPtr _CreateObjectFromDocumentDelegateInstance;
        private static int _CreateObjectFromDocumentDelegateHook(IntPtr __instance, IntPtr Document, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CreateTrainerDelegateInstance;
        private static int _CreateTrainerDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr_IntPtr _CreateModelFromFileDelegateInstance;
        private static int _CreateModelFromFileDelegateHook(IntPtr __instance, string FilePath, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static global::GarroNo.Delegates.Func_int_IntPtr_charPtr_GarroNo_LanguageIdEnum_IntPtr _CreateObjectFromTextDelegateInstance;
        private static int _CreateObjectFromTextDelegateHook(IntPtr __instance, string Text, LanguageIdEnum MainLanguage, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        /// <summary>
        /// Two nulls compare equal, and exactly one null compares unequal. Otherwise the wrappers
        /// are equal when they hold the same native address, even if they are different managed
        /// objects.
        /// </summary>
        public static bool operator==(IClassificationEngine obj1, IClassificationEngine obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            } else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }

            return obj1.__Instance == ((IClassificationEngine)obj2).__Instance;
        }

        public static bool operator!=(IClassificationEngine obj1, IClassificationEngine obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A non-null object of another type fails the cast and gives false. A matching type defers
        /// to operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var __obj = obj as IClassificationEngine;
            var __objRef = __obj as IClassificationEngine;
            return !(__objRef is null) && this == __objRef;
        }

        /// <summary>
        /// Hashes the native address, matching the address-based equality so that equal wrappers
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
