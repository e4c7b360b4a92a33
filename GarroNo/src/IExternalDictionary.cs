/*
 * Lets managed code implement a dictionary that native engine code calls back into. The protected
 * constructor allocates a native block holding one vtable pointer, registers the object in a weak
 * map keyed by that pointer, and calls SetupVTables. Native calls then reach the static hooks,
 * which resolve the managed object through __GetInstance and forward to the abstract CheckWords
 * and CheckPrefix. The AddRef and Release hooks count native references and keep the object in a
 * strong map while that count is above zero. Dispose returns early while native references remain.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <p>This interface must be implemented to provide custom fixing logic.
    /// Each string in the IFuzzyStrings collection will be modified according to
    /// the algorithms described in the fuzzy strings collection (and additionally in
    /// fuzzy string object).
    /// If you can not correct the string promised by means of algorithms, then you
    /// have the option to fix the string yourself in this dictionary implementation (call
    /// CheckPrefix of the fuzzy string, make your own
    /// changes to the string, and then call AcceptCorrectedString method of the fuzzy string).</p>
    /// <p>Instances of this interface can access the engine and document properties (by Engine and Document
    /// properties of Callback respectively) while the loading process is running.
    /// <note type="caution">Please note that the dictionaries must not perform any time-consuming operations
    /// when the Engine or Document properties of the callback are queried.
    /// This may block the work of the main thread of the application!</note>
    /// At the same time additional workflow threads can be safely started to
    /// perform time-consuming logic (for example, when accessing the network). </p>
    /// </summary>
    public abstract unsafe partial class IExternalDictionary : IDisposable
    {
        /// <summary>
        /// Size 8 covers only the vtable pointer at offset 0, and the constructor allocates exactly
        /// sizeof(__Internal) bytes for it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionary@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IExternalDictionary@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal new global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak entries let hooks find the managed object from its native pointer without
        /// themselves keeping it alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IExternalDictionary>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IExternalDictionary>>();
        /// <summary>
        /// Holds a strong reference while native code has AddRef'd the object, so the weak entry
        /// above keeps a live target during that time.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IExternalDictionary> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IExternalDictionary>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _CheckWordsDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_shortPtr _CheckPrefixDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        public abstract void CheckWords(IFuzzyStrings Request, IExternalDictionaryCallback Callback);

        public abstract bool CheckPrefix(IFuzzyString Prefix);

        internal static unsafe IExternalDictionary __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryInternal((void*) native, skipVTables);
        }

        internal static unsafe IExternalDictionary __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IExternalDictionaryInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Never creates a wrapper: it throws when the pointer has no entry or the entry's target
        /// has been collected. For objects that own their native block, it calls SetupVTables again
        /// before returning.
        /// </summary>
        internal static IExternalDictionary __GetInstance(global::System.IntPtr native)
        {
            WeakReference<IExternalDictionary> w;

            if (!NativeToManagedMap.TryGetValue(native, out w) || !w.TryGetTarget(out IExternalDictionary target))
                throw new global::System.Exception("No managed instance was found");

            if(target.__ownsNativeInstance)
                target.SetupVTables();
            return target;
        }
        
        /// <summary>
        /// Returns null for a zero pointer and otherwise reuses a live mapped object. Example: two
        /// calls without calledFromHook on the same pointer return one object with
        /// __AddrefCallsCount at 2 (set to 1 on creation, then 2 on reuse). A reuse from a hook
        /// leaves the count unchanged, while a creation from a hook still sets it to 1.
        /// </summary>
        internal static IExternalDictionary __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;

            if (NativeToManagedMap.TryGetValue(native, out var w))
            {
                if (w.TryGetTarget(out var target))
                {
                    if (!calledFromHook) target.__AddrefCallsCount++;
                    return target;
                }
            }

            IExternalDictionary t;
            if (calledFromHook) t = __CreateInstanceFromHook(native);
            else t = __CreateInstanceNoHook(native);
            t.__AddrefCallsCount++;
            __RegisterManagedInstance(native, t);
            return t;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IExternalDictionary managed)
        {
            NativeToManagedMap[native] = new WeakReference<IExternalDictionary>(managed);
        }

        /// <summary>
        /// The entry removed is the one keyed by this object's own __Instance.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IExternalDictionary> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Number of native AddRef calls not yet matched by Release; it is changed only under a
        /// lock on this object.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Registration happens before SetupVTables, so a hook that runs afterwards can resolve
        /// this pointer. SetupVTables gets true only when the runtime type's full name is exactly
        /// GarroNo.IExternalDictionary.
        /// </summary>
        protected IExternalDictionary()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(this.GetType().FullName == "GarroNo.IExternalDictionary");
        }

        ~IExternalDictionary()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            // While native references remain, the early return also skips SuppressFinalize, so the
            // finalizer still runs later.
            if (__ExternalReferencesCount != 0) return;

            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }
        #region Virtual table injection methods

        #region Check Words

        static int _CheckWordsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Request, global::System.IntPtr Callback)
        {
            // Argument wrappers are fetched with calledFromHook set to true, so reused wrappers do
            // not have their __AddrefCallsCount raised.
            var __target = IExternalDictionary.__GetInstance(__instance);
            var __Request = IFuzzyStrings.__GetOrCreateInstance(Request, true);
            var __Callback = IExternalDictionaryCallback.__GetOrCreateInstance(Callback, true);
            __target.CheckWords(__Request, __Callback);
            // Reports S_OK to the caller once CheckWords has returned.
            return 0;
        }

        #endregion

        #region Check Prefix

        static unsafe int _CheckPrefixDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Prefix, global::System.Int16* Result)
        {
            var __target = IExternalDictionary.__GetInstance(__instance);
            var __Prefix = IFuzzyString.__GetOrCreateInstance(Prefix, true);
            // The caller's VARIANT_BOOL is converted and then replaced by CheckPrefix's answer,
            // which is converted back into the same slot.
            var __Result = VariantBool.VBoolToBool(*Result);
            __Result = __target.CheckPrefix(__Prefix);
            *Result = VariantBool.BoolToVBool(__Result);
            return 0;
        }

        #endregion

        #endregion

        #region COM implementation

        /// <summary>
        /// <p>Increases the number of external references.</p>
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var managed = IExternalDictionary.__GetInstance(__instance);
            uint result;
            // The lock makes the count change and the hard-map update one step, so they stay
            // consistent with a concurrent Release on the same object.
            lock (managed)
            {
                result = ++managed.__ExternalReferencesCount;
                // Only the 0 to 1 transition pins the object. Counts rising 1, 2, 3 insert it
                // once.
                if (result == 1)
                    NativeToManagedHardMap[__instance] = managed;
            }
            return result;
        }
        static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var managed = IExternalDictionary.__GetInstance(__instance);
            uint result;
            lock (managed)
            {
                result = --managed.__ExternalReferencesCount;
                // Only reaching 0 unpins the object, which leaves the weak map as the only
                // registry reference.
                if (result == 0)
                { 
                    IExternalDictionary tagged;
                    NativeToManagedHardMap.TryRemove(__instance, out tagged);
                }
            }
            return result;
        }
        static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            // Returns E_POINTER when the caller gives no place to write the interface pointer.
            if (obj == global::System.IntPtr.Zero)
            {
                return unchecked((int)0x80004003);
            }
            // For every riid, IUnknown included, the output is cleared and E_NOINTERFACE is
            // returned.
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int)0x80004002);
        }
        #endregion
        
        #region Equals and Hashcode implementation



        /// <summary>
        /// Two wrappers are equal when they wrap the same native pointer, and two nulls are equal.
        /// </summary>
        public static bool operator ==(IExternalDictionary obj1, IExternalDictionary obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            return ((global::GarroNo.IExternalDictionary)obj1).__Instance ==
                ((global::GarroNo.IExternalDictionary)obj2).__Instance;
        }

        public static bool operator !=(IExternalDictionary obj1, IExternalDictionary obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            IExternalDictionary comparingObj = obj as IExternalDictionary;
            // The cast to object forces a reference comparison, which avoids re-entering the
            // overloaded == operator.
            if (comparingObj == (object)null)
            {
                return false;
            }

            return this == comparingObj;
        }

        /// <summary>
        /// Hashing __Instance keeps GetHashCode consistent with ==, which also compares only that
        /// pointer.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        #endregion
    }
}
