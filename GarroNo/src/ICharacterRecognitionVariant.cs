/*
 * Wraps a native object, reached through a raw pointer, in a managed abstract class whose
 * read-only properties forward to abstract getters for a character string, two confidence values,
 * a serif probability and subscript and superscript flags. Wrappers are obtained through
 * __GetOrCreateInstance. It keeps a process-wide map from native pointer to weak reference, so one
 * pointer yields one live wrapper, and it counts hand-outs in __AddrefCallsCount. Equality and
 * hashing rest on the wrapped pointer __Instance, not on the managed object. Static hook methods
 * taking an instance pointer and a result slot each return one fixed int code.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class ICharacterRecognitionVariant : IDisposable
    {
        /// <summary>
        /// Managed view of the native layout: 8 bytes holding one pointer at offset 0, named as the
        /// IUnknown vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor by its MSVC-mangled export name; it is given
            /// the memory to construct in and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharacterRecognitionVariant@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the native copy constructor; the second argument points at the object to copy
            /// from.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICharacterRecognitionVariant@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native pointer this wrapper stands for. Only this class and its derived classes in the
        /// assembly can set it, and ==, Equals and GetHashCode all read it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Shared by all instances and threads. Because it holds weak references, the map alone
        /// never keeps a wrapper alive, and an entry whose target was collected is overwritten the
        /// next time that pointer is registered.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICharacterRecognitionVariant>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICharacterRecognitionVariant>>();
        /// <summary>
        /// Static, so one set of these delegate slots is shared by every wrapper of this class.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetCharacterDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCharConfidenceDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetSerifProbabilityDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSubscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsSuperscriptDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetOldCharConfidenceDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Builds a new ICharacterRecognitionVariantInternal over the pointer without consulting
        /// the map or touching the count; callers wanting reuse go through __GetOrCreateInstance.
        /// </summary>
        internal static ICharacterRecognitionVariant __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICharacterRecognitionVariantInternal(native.ToPointer(), skipVTables, calledFromHook: false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook, except the constructor is told the call came from a
        /// hook.
        /// </summary>
        internal static ICharacterRecognitionVariant __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICharacterRecognitionVariantInternal(native.ToPointer(), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Returns the live wrapper for a native pointer, creating and registering one if none
        /// exists; IntPtr.Zero yields null. A reused wrapper gains a count only when not called
        /// from a hook, while a new wrapper always gets one. Example: the first call for P creates
        /// W with count 1, a second plain call returns W at 2, and a hook call then returns W still
        /// at 2.
        /// </summary>
        internal static ICharacterRecognitionVariant __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            {
                WeakReference<ICharacterRecognitionVariant> __w;
                ICharacterRecognitionVariant __result0;

                // Both tests must pass, because the key can remain after its weak target has been
                // collected; in that case a new wrapper is built below.
                if (NativeToManagedMap.TryGetValue(native, out __w) && __w.TryGetTarget(out __result0))
                {
                    if (!calledFromHook)
                        __result0.__AddrefCallsCount++;
                    return __result0;
                }
            }

            ICharacterRecognitionVariant __result;

            if (calledFromHook)
                __result = __CreateInstanceFromHook(native);
            else
                __result = __CreateInstanceNoHook(native);

            ((global::GarroNo.ICharacterRecognitionVariant) __result).__AddrefCallsCount++;

            // Uses the map indexer, so a stale entry for the same pointer is replaced rather than
            // causing a failure.
            __RegisterManagedInstance(native, __result);

            return __result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ICharacterRecognitionVariant @managed)
        {
            NativeToManagedMap[native] = new System.WeakReference<global::GarroNo.ICharacterRecognitionVariant>(@managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; TryRemove does nothing if the
        /// key is absent.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<ICharacterRecognitionVariant> __w;
            NativeToManagedMap.TryRemove(__Instance, out __w);
        }

        /// <summary>
        /// Counts how often __GetOrCreateInstance has handed this wrapper out, excluding reuse from
        /// a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Finalizer path: runs Dispose(false), which Dispose() prevents by suppressing
        /// finalization.
        /// </summary>
        ~ICharacterRecognitionVariant()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// True only when obj is a wrapper of this class over the same native pointer; null or
        /// another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {

            if (obj == null)
            {
                return false;
            }

            var result = obj as global::GarroNo.ICharacterRecognitionVariant;
            if (result == (global::GarroNo.ICharacterRecognitionVariant)null)
            {
                return false;
            }

            return result == this;
        }

        /// <summary>
        /// Compares native pointers, not references, so two distinct wrappers over one pointer are
        /// equal; two nulls are equal, and exactly one null is not.
        /// </summary>
        public static bool operator==(ICharacterRecognitionVariant obj1, ICharacterRecognitionVariant obj2)
        {
            if (((object)obj1 == null) && ((object)obj2 == null))
                return true;
            if ((((object)obj1 == null) != ((object)obj2 == null)))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ICharacterRecognitionVariant obj1, ICharacterRecognitionVariant obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Hashes the pointer, matching ==, so wrappers that compare equal hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// Each abstract getter is supplied by a derived class; the properties below only forward
        /// to these.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        public abstract string GetCharacter();

        public abstract int GetCharConfidence();

        public abstract int GetSerifProbability();

        public abstract bool GetIsSubscript();

        public abstract bool GetIsSuperscript();

        public abstract int GetOldCharConfidence();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public string Character
        {
            get
            {
                var __ret = GetCharacter();
                return __ret;
            }
        }

        public int CharConfidence
        {
            get
            {
                var __ret = GetCharConfidence();
                return __ret;
            }
        }

        public int SerifProbability
        {
            get
            {
                var __ret = GetSerifProbability();
                return __ret;
            }
        }

        public bool IsSubscript
        {
            get
            {
                var __ret = GetIsSubscript();
                return __ret;
            }
        }

        public bool IsSuperscript
        {
            get
            {
                var __ret = GetIsSuperscript();
                return __ret;
            }
        }

        public int OldCharConfidence
        {
            get
            {
                var __ret = GetOldCharConfidence();
                return __ret;
            }
        }

        /// <summary>
        /// Runs the disposing path, then keeps the finalizer from running Dispose(false) later.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Ignores both the instance pointer and the result slot and returns the fixed code
        /// 0x80004001; the six hooks below follow the same pattern.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetCharacterDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetCharConfidenceDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetSerifProbabilityDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetIsSubscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetIsSuperscriptDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetOldCharConfidenceDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
    }
}
