/*
 * Wraps a native predefined-language object in an abstract managed class with read-only properties
 * for the owning engine, its text language, two names and a category, each reading through an
 * abstract getter. The wrapper for an address is reused through a static map of weak references,
 * and a new IPredefinedLanguageInternal is built only when no live wrapper exists. A counter on
 * each wrapper records hand-outs from __GetOrCreateInstance. ==, Equals and GetHashCode all
 * compare or hash the native address. Each native getter has a static hook that returns a fixed
 * negative code and writes nothing.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class IPredefinedLanguage : IDisposable
    {
        /// <summary>
        /// Explicit 8-byte layout with just the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Cdecl imports from the native library "GarroNo"; this one takes only the memory to
            /// initialise.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPredefinedLanguage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same as ctor, except that it also takes the second object pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPredefinedLanguage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address behind this wrapper. It keys NativeToManagedMap, and it alone decides
        /// equality.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared by every thread. Entries hold weak references, so the map never keeps a wrapper
        /// from being collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPredefinedLanguage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPredefinedLanguage>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Neither factory touches the map; they construct IPredefinedLanguageInternal with
        /// calledFromHook set to false or to true.
        /// </summary>
        internal static IPredefinedLanguage __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPredefinedLanguageInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static IPredefinedLanguage __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IPredefinedLanguageInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// A zero address returns null. A live cached wrapper is returned, with its counter raised
        /// only when calledFromHook is false. Otherwise a new one is built, counted and stored,
        /// replacing any dead entry.
        /// </summary>
        internal static IPredefinedLanguage __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<IPredefinedLanguage> result;
            IPredefinedLanguage managed = null;
            // A miss covers both a missing key and a weak reference whose wrapper has been
            // collected.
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
            // A fresh wrapper is counted even when calledFromHook is true.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);

            return managed;
        }

        
        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPredefinedLanguage managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPredefinedLanguage>(managed);
        }

        /// <summary>
        /// Deletes the entry under this wrapper's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IPredefinedLanguage> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// volatile for cross-thread visibility; raised by __GetOrCreateInstance as traced above.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Calls Dispose with false to mark cleanup driven by the finalizer.
        /// </summary>
        ~IPredefinedLanguage()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs the disposing cleanup, then suppresses finalization so it runs only once.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All five properties below are get-only and call their abstract getter on every read,
        /// without caching.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public GarroNo.ITextLanguage TextLanguage
        {
            get
            {
                var __ret = GetTextLanguage();
                return __ret;
            }
        }

        /// <summary>
        /// InternalName and ExternalName come from separate getters, and each read fetches the
        /// string again.
        /// </summary>
        public string InternalName
        {
            get
            {
                var __ret = GetInternalName();
                return __ret;
            }
        }

        public string ExternalName
        {
            get
            {
                var __ret = GetExternalName();
                return __ret;
            }
        }

        public LanguageCategoryEnum LanguageCategory
        {
            get
            {
                var __ret = GetLanguageCategory();
                return __ret;
            }
        }

        /// <summary>
        /// Delegate fields pair with hooks of the same shape: the native instance pointer, then a
        /// pointer for the result.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Returns the fixed negative code and leaves Result unwritten, like every hook in this
        /// class.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetTextLanguageDelegateInstance;
        private static int _GetTextLanguageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetInternalNameDelegateInstance;
        /// <summary>
        /// The string result is passed by ref and left unassigned.
        /// </summary>
        private static int _GetInternalNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetExternalNameDelegateInstance;
        private static int _GetExternalNameDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LanguageCategoryEnumPtr _GetLanguageCategoryDelegateInstance;
        /// <summary>
        /// Result is a raw pointer to the enum, and the hook never dereferences it.
        /// </summary>
        private static int _GetLanguageCategoryDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageCategoryEnum* Result)
        {
            return -2147467263;
        }
        /// <summary>
        /// Abstract getters that a concrete subclass implements; the properties above are thin
        /// pass-throughs to them.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.ITextLanguage GetTextLanguage();

        public abstract string GetInternalName();

        public abstract string GetExternalName();

        public abstract global::GarroNo.LanguageCategoryEnum GetLanguageCategory();

        /// <summary>
        /// Two nulls compare equal and a lone null does not. Non-null operands are equal exactly
        /// when they hold the same native address.
        /// </summary>
        public static bool operator==(IPredefinedLanguage obj1, IPredefinedLanguage obj2)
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

        public static bool operator!=(IPredefinedLanguage obj1, IPredefinedLanguage obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Anything that is not an IPredefinedLanguage turns into null through as, so the result is
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            { 
                return false;
            }

            return (obj as IPredefinedLanguage) == this;
        }

        /// <summary>
        /// Hashes the address, which matches the address-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        static void*[] _Thunks;

        static void*[] __ManagedVTables;
    }
}
