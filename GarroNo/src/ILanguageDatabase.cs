/*
 * Presents a native language database as an abstract managed class whose members load data from a
 * folder, create plain or compound text languages, and open or create dictionaries by file name
 * and language id. The properties call abstract Get/Put methods that a concrete subclass
 * implements. Wrappers are shared through a static, thread-safe map from native address to weak
 * reference, and __GetOrCreateInstance reuses a live one or builds an ILanguageDatabaseInternal. A
 * per-wrapper counter records hand-outs, and equality depends only on the native address. A static
 * hook method, each paired with a delegate field, stands for every native entry and returns a
 * fixed negative code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ILanguageDatabase : IDisposable
    {
        /// <summary>
        /// Gives the native object an 8-byte layout whose single field, at offset 0, holds the
        /// vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Both imports bind to mangled entry points in the native library "GarroNo" with
            /// Cdecl. They return a pointer; ctor takes only the memory to set up.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILanguageDatabase@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// cctor additionally receives a second object pointer, _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILanguageDatabase@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Identity of the wrapper: the map key and the only value compared by == and hashed by
        /// GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// The weak references let the garbage collector reclaim a wrapper while its entry remains.
        /// A later lookup then misses and stores a new wrapper under the same address.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILanguageDatabase>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILanguageDatabase>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Creates a wrapper unconditionally; two calls with one address yield two distinct
        /// objects, and neither is registered in the map.
        /// </summary>
        internal static ILanguageDatabase __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.ILanguageDatabaseInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        internal static ILanguageDatabase __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.ILanguageDatabaseInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// A zero address yields null without touching the map. A live cached wrapper is returned
        /// as is, with its counter raised unless calledFromHook is true. Otherwise a new wrapper is
        /// created by the factory matching calledFromHook, counted once and registered.
        /// </summary>
        internal static ILanguageDatabase __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<ILanguageDatabase> result;
            ILanguageDatabase managed = null;
            // A present entry whose target has already been collected makes this false, just like
            // an absent entry.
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
            // This increment happens on both creation paths, so a wrapper first built from a hook
            // still starts at 1.
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);

            return managed;
        }

        
        /// <summary>
        /// Assignment replaces any previous weak reference stored for the same address.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ILanguageDatabase managed)
        {
            NativeToManagedMap[native] = new WeakReference<ILanguageDatabase>(managed);
        }

        /// <summary>
        /// The key removed is __Instance, the address this wrapper holds.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<ILanguageDatabase> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Declared volatile, so reads and writes go straight to memory instead of being cached per
        /// thread.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        /// <summary>
        /// Finalizer route: Dispose receives false, marking a call from the garbage collector.
        /// </summary>
        ~ILanguageDatabase()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize follows the cleanup so the finalizer does not repeat it.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Forwards to GetApplication on each read; two reads may return different objects if the
        /// implementation does.
        /// </summary>
        public GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// The getter calls GetDictionaryExtensionsPath and the setter calls
        /// PutDictionaryExtensionsPath, with no validation or caching in between.
        /// </summary>
        public string DictionaryExtensionsPath
        {
            get
            {
                var __ret = GetDictionaryExtensionsPath();
                return __ret;
            }
            set
            {
                PutDictionaryExtensionsPath(value);
            }
        }

        /// <summary>
        /// The hook signatures mirror the native calls: the instance pointer comes first, then the
        /// inputs, then the result pointer where one exists.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Like every hook here, it returns the same negative code and leaves Result untouched.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromDelegateInstance;
        /// <summary>
        /// Receives the folder as a managed string and ignores it, returning the fixed code.
        /// </summary>
        private static int _LoadFromDelegateHook(global::System.IntPtr __instance, string FolderPath)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CreateTextLanguageDelegateInstance;
        private static int _CreateTextLanguageDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr_IntPtr _CreateCompoundTextLanguageDelegateInstance;
        private static int _CreateCompoundTextLanguageDelegateHook(global::System.IntPtr __instance, string LanguageName, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LanguageIdEnum_IntPtr _OpenDictionaryExtensionDelegateInstance;
        private static int _OpenDictionaryExtensionDelegateHook(global::System.IntPtr __instance, global::GarroNo.LanguageIdEnum LanguageId, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDictionaryExtensionsPathDelegateInstance;
        /// <summary>
        /// Result is passed by ref but is not assigned, so the caller's string stays as it was.
        /// </summary>
        private static int _GetDictionaryExtensionsPathDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDictionaryExtensionsPathDelegateInstance;
        private static int _PutDictionaryExtensionsPathDelegateHook(global::System.IntPtr __instance, string Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_LanguageIdEnum_IntPtr _CreateNewDictionaryDelegateInstance;
        /// <summary>
        /// FileName, LanguageId and Result are all ignored; only the fixed code comes back.
        /// </summary>
        private static int _CreateNewDictionaryDelegateHook(global::System.IntPtr __instance, string FileName, global::GarroNo.LanguageIdEnum LanguageId, global::System.IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_charPtr_GarroNo_LanguageIdEnum_IntPtr _OpenExistingDictionaryDelegateInstance;
        private static int _OpenExistingDictionaryDelegateHook(global::System.IntPtr __instance, string FileName, global::GarroNo.LanguageIdEnum LanguageId, global::System.IntPtr Result)
        {
            return -2147467263;
        }
        /// <summary>
        /// The abstract API: a concrete subclass does the actual loading, creation and opening, and
        /// the properties above call into it.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract void LoadFrom(string FolderPath);

        public abstract global::GarroNo.ITextLanguage CreateTextLanguage();

        public abstract global::GarroNo.ITextLanguage CreateCompoundTextLanguage(string LanguageName);

        public abstract global::GarroNo.IDictionary OpenDictionaryExtension(global::GarroNo.LanguageIdEnum LanguageId);

        public abstract string GetDictionaryExtensionsPath();

        public abstract void PutDictionaryExtensionsPath(string Value);

        /// <summary>
        /// The two dictionary methods share a signature; their names set apart creating a new
        /// dictionary file from opening an existing one.
        /// </summary>
        public abstract global::GarroNo.IDictionary CreateNewDictionary(string FileName, 
            global::GarroNo.LanguageIdEnum LanguageId);

        public abstract global::GarroNo.IDictionary OpenExistingDictionary(string FileName, 
            global::GarroNo.LanguageIdEnum LanguageId);

        /// <summary>
        /// Null handling first: both null is true and exactly one null is false. After that,
        /// equality is address equality.
        /// </summary>
        public static bool operator==(ILanguageDatabase obj1, ILanguageDatabase obj2)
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

        public static bool operator!=(ILanguageDatabase obj1, ILanguageDatabase obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for objects that are not ILanguageDatabase, because as yields
        /// null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            { 
                return false;
            }

            return (obj as ILanguageDatabase) == this;
        }

        /// <summary>
        /// Uses the address's hash, so two wrappers that compare equal always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        static void*[] _Thunks;

        static void*[] __ManagedVTables;
    }
}
