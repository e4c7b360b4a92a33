/*
 * Wraps a native object, reached through a raw pointer, in a managed abstract class whose
 * read-only properties forward to abstract getters. These getters yield text, a first-symbol
 * position, a WordModelTypeEnum, a dictionary flag and related IEngine and IRegion wrappers.
 * GetRecognitionVariants returns an IWordRecognitionVariants and has no property.
 * __GetOrCreateInstance uses a static map from native pointer to weak reference to return one live
 * wrapper per pointer and counts hand-outs in __AddrefCallsCount. Equality and hashing depend only
 * on __Instance, and the static hooks each return one fixed int code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IWord : IDisposable
    {
        /// <summary>
        /// Native layout seen from managed code: one pointer at offset 0 filling all 8 bytes, named
        /// as the IUnknown vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native default constructor bound through its MSVC-mangled export name, given the
            /// memory to build the object in.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWord@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor; the second pointer is the object copied from.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IWord@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The wrapped native pointer, which is the only thing ==, Equals and GetHashCode compare.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Maps each native pointer to a weak reference, so wrappers can still be collected; a
        /// collected entry is replaced when the pointer is registered again.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IWord>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IWord>>();
        /// <summary>
        /// Static delegate slots, one set shared by all IWord wrappers.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetRecognitionVariantsDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetTextDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetFirstSymbolPositionDelegateInstance;
        private static Delegates.Func_int_IntPtr_GarroNo_WordModelTypeEnumPtr _GetModelTypeDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsWordFromDictionaryDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetRegionDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Creates a new IWordInternal straight from the pointer, with no map lookup, registration
        /// or counting.
        /// </summary>
        internal static IWord __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IWordInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        /// <summary>
        /// Like __CreateInstanceNoHook, but passes calledFromHook true to the constructor.
        /// </summary>
        internal static IWord __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IWordInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns null for a zero pointer. A live mapped wrapper is returned and counted unless
        /// the call comes from a hook. Otherwise a new wrapper is made, counted once even from a
        /// hook, and registered. Example: a hook call for a new pointer Q creates W at count 1, and
        /// a later plain call returns W at 2.
        /// </summary>
        internal static IWord __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            {
                WeakReference<IWord> __w;
                IWord __result0;

                // A present key with a collected target counts as a miss, so a new wrapper is
                // created below.
                if (NativeToManagedMap.TryGetValue(native, out __w) && __w.TryGetTarget(out __result0))
                {
                    if (!calledFromHook)
                        __result0.__AddrefCallsCount++;
                    return __result0;
                }
            }

            IWord __result;

            if (calledFromHook)
                __result = __CreateInstanceFromHook(native);
            else
                __result = __CreateInstanceNoHook(native);

            ((global::GarroNo.IWord) __result).__AddrefCallsCount++;

            // The map indexer replaces any stale weak entry for this pointer.
            __RegisterManagedInstance(native, __result);

            return __result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IWord @managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<global::GarroNo.IWord>(@managed);
        }

        /// <summary>
        /// Removes this wrapper's entry, keyed by __Instance; nothing happens if it is already
        /// gone.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IWord> __w;
            NativeToManagedMap.TryRemove(__Instance, out __w);
        }

        /// <summary>
        /// How many times __GetOrCreateInstance handed this wrapper out, excluding reuse from a
        /// hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs Dispose(false) on finalization; Dispose() suppresses this after running
        /// Dispose(true).
        /// </summary>
        ~IWord()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// False for null or a non-IWord object; otherwise equal exactly when both wrap the same
        /// native pointer.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            var result = obj as global::GarroNo.IWord;
            if (result == (global::GarroNo.IWord)null)
            {
                return false;
            }

            return result == this;
        }

        /// <summary>
        /// Pointer comparison: distinct wrappers over one pointer are equal, two nulls are equal
        /// and a single null is not.
        /// </summary>
        public static bool operator==(IWord obj1, IWord obj2)
        {
            if (((object)obj1 == null) && ((object)obj2 == null))
                return true;
            if ((((object)obj1 == null) != ((object)obj2 == null)))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IWord obj1, IWord obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Pointer-based hash, consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Supplied by a derived class; the properties below add nothing but a call to these.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.IWordRecognitionVariants GetRecognitionVariants();

        public abstract string GetText();

        public abstract int GetFirstSymbolPosition();

        public abstract global::GarroNo.WordModelTypeEnum GetModelType();

        public abstract bool GetIsWordFromDictionary();

        public abstract global::GarroNo.IRegion GetRegion();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public string Text
        {
            get
            {
                var __ret = GetText();
                return __ret;
            }
        }

        public int FirstSymbolPosition
        {
            get
            {
                var __ret = GetFirstSymbolPosition();
                return __ret;
            }
        }

        public global::GarroNo.WordModelTypeEnum ModelType
        {
            get
            {
                var __ret = GetModelType();
                return __ret;
            }
        }

        public bool IsWordFromDictionary
        {
            get
            {
                var __ret = GetIsWordFromDictionary();
                return __ret;
            }
        }

        /// <summary>
        /// Returns whatever IRegion wrapper GetRegion produces, on every read.
        /// </summary>
        public global::GarroNo.IRegion Region
        {
            get
            {
                var __ret = GetRegion();
                return __ret;
            }
        }

        /// <summary>
        /// Disposing path first, then the finalizer is suppressed so cleanup does not run twice.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Ignores the instance pointer and the result slot and returns the fixed code 0x80004001;
        /// the hooks below behave the same.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetRecognitionVariantsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Takes its result by ref string but never assigns it before returning the fixed code.
        /// </summary>
        private static int _GetTextDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetFirstSymbolPositionDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetModelTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.WordModelTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetIsWordFromDictionaryDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Last hook: like the others, it returns the same fixed code and writes nothing.
        /// </summary>
        private static int _GetRegionDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
    }
}
