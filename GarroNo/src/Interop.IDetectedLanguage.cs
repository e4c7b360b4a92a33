/*
 * Wraps a native object that exposes an application, an internal name and a word count, using the
 * same scheme as ICRDocument. __GetOrCreateInstance turns a native pointer into a wrapper, reusing
 * a live entry from a static weak-reference map of this type's own or creating an
 * IDetectedLanguageInternal and registering it. Properties forward to abstract getters, each
 * getter has a static hook that returns E_NOTIMPL, and equality and hashing follow the native
 * pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections.Concurrent;
    using System.Security;

    public unsafe abstract partial class IDetectedLanguage : IDisposable
    {
        /// <summary>
        /// Eight-byte layout with one pointer-sized field at offset 0, read as the native object's
        /// first field.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDetectedLanguage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IDetectedLanguage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;

        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static IDetectedLanguage __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDetectedLanguageInternal((void*) native, skipVTables, calledFromHook: false);
        }

        internal static IDetectedLanguage __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IDetectedLanguageInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Static map from native pointer to wrapper, separate from the ICRDocument map and holding
        /// weak references, so a collected wrapper leaves a dead entry that the next lookup
        /// replaces.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IDetectedLanguage>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<IDetectedLanguage>>();

        internal static IDetectedLanguage __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            // Reuse requires a live target; managed callers raise the count on reuse, while hook
            // callers do not.
            if (NativeToManagedMap.TryGetValue(native, out var reference) && reference.TryGetTarget(out var instance))
            {
                if (!calledFromHook) instance.__AddrefCallsCount++;
                return instance;
            }
            if (calledFromHook)
                instance = __CreateInstanceFromHook(native);
            else
                instance = __CreateInstanceNoHook(native);
            // Unlike ICRDocument, a newly created wrapper is counted whether or not the call came
            // from a hook. Example: a first acquisition from a hook sets the count to 1, and a
            // later hook reuse leaves it at 1.
            instance.__AddrefCallsCount++;
            __RegisterManagedInstance(native, instance);
            return instance;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IDetectedLanguage @managed)
        {
            // Indexer assignment adds or overwrites the entry for native.
            NativeToManagedMap[native] = new global::System.WeakReference<IDetectedLanguage>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IDetectedLanguage> ignored;
            // Removal keys on this wrapper's __Instance; a missing key makes TryRemove return
            // false and nothing else happens.
            NativeToManagedMap.TryRemove(__Instance, out ignored);
        }

        protected volatile uint __AddrefCallsCount;

        /// <summary>Class finalizer. Called automatically when the current instance is garbage collected.</summary>
        ~IDetectedLanguage()
        {
            // Runs only when Dispose() was not called.
            Dispose(false);
        }

        /// <summary>Explicitly release object (use the "using" statement), so that it cannot not wait until the Garbage Collector kicks in.</summary>
        public void Dispose() {
            // Suppressing finalization after Dispose(true) keeps the finalizer from repeating the
            // cleanup.
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
        }

        public abstract IEngine GetApplication();

        public abstract string GetInternalName();

        public abstract int GetWordsCount();

        /// <summary>
        /// Each property calls its getter on every read, with no caching.
        /// </summary>
        public IEngine Application
        {
            get => GetApplication();
        }

        public string InternalName
        {
            get => GetInternalName();
        }

        public int WordsCount
        {
            get => GetWordsCount();
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetInternalNameDelegateInstance;

        /// <summary>
        /// The name result is declared as ref string and left as it was.
        /// </summary>
        private static int _GetInternalNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetWordsCountDelegateInstance;

        /// <summary>
        /// The word count comes back through an int pointer, which this hook leaves unwritten while
        /// returning E_NOTIMPL.
        /// </summary>
        private static int _GetWordsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001); // E_NOTIMPL
        }

        /// <summary>
        /// Compares native pointers; both null gives true, and exactly one null gives false before
        /// any __Instance is read.
        /// </summary>
        public static bool operator==(IDetectedLanguage obj1, IDetectedLanguage obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IDetectedLanguage obj1, IDetectedLanguage obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;

            var arg = obj as IDetectedLanguage;
            return !ReferenceEquals(arg, null) && arg == this;
        }

        /// <summary>
        /// Hashes the native pointer so the hash agrees with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    }
}
