/*
 * Wraps a native text orientation object in an abstract managed class whose concrete behaviour
 * comes from ITextOrientationInternal, which the two factory methods here build.
 * __GetOrCreateInstance turns a native pointer into a wrapper. It reuses a live wrapper found in
 * the static weak-reference map NativeToManagedMap, keyed by native address, and otherwise
 * creates, counts and registers a new one. The public properties forward to abstract getter and
 * setter methods. Equality and hashing go by the native address in __Instance, so two wrappers
 * over one native object compare equal.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class ITextOrientation : IDisposable
    {
        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared by all instances and threads. The values are weak, so an entry does not keep its
        /// wrapper alive, and a collected target makes the lookup behave as if the address were
        /// absent.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextOrientation>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITextOrientation>>();
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Raised once when __GetOrCreateInstance creates this wrapper, and once more each time it
        /// hands back the cached wrapper to a caller outside a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Address of the wrapped native object, and the key that equality, hashing and the map all
        /// use.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        #region Virtual table interop

        /// <summary>
        /// Eight bytes with one pointer at offset 0, so the mirrored native object holds nothing
        /// but its vtable pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor takes only the target memory, while cctor also takes a second native pointer
            /// _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextOrientation@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITextOrientation@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        #endregion

        /// <summary>
        /// Both factories build the same ITextOrientationInternal and forward skipVTables
        /// unchanged; the hook variant differs only by passing calledFromHook: true.
        /// </summary>
        internal static ITextOrientation __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextOrientationInternal((void*) native, skipVTables);
        }
        internal static ITextOrientation __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ITextOrientationInternal((void*) native, skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Example: the first call with a new pointer creates a wrapper, counts it to 1 and
        /// registers it. A second non-hook call finds it and raises the count to 2. A hook call
        /// returns it and leaves the count at 2. A zero pointer returns null without touching the
        /// map.
        /// </summary>
        internal static ITextOrientation __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // Both conditions must hold. An entry whose target was collected falls through, and
            // the fresh wrapper's registration overwrites the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out var __result0) &&
                __result0.TryGetTarget(out ITextOrientation __target))
            {
                if (!calledFromHook)
                    __target.__AddrefCallsCount++;

                return (ITextOrientation) __target;
            }

            if (calledFromHook)
                __target = __CreateInstanceFromHook(native);
            else
                __target = __CreateInstanceNoHook(native);

            // A newly created wrapper is counted even when created from a hook, unlike the cached
            // path above.
            __target.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __target);
            return (ITextOrientation) __target;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ITextOrientation managed)
        {
            var nativeToManagedMap = NativeToManagedMap;
            // Indexer assignment overwrites any existing entry for this address, so registering an
            // address again never throws.
            nativeToManagedMap[native] = new WeakReference<ITextOrientation>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out WeakReference<ITextOrientation> result);
        }

        ~ITextOrientation()
        {
            // Reached only when Dispose() was not called first, and passes false to mark the
            // finalizer path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Follows Dispose(true) so that the finalizer does not later run Dispose(false) on the
            // same object.
            GC.SuppressFinalize(this);
        }

        /// <returns>
        /// Application
        ///     <br /></returns>
        public unsafe global::GarroNo.IEngine Application
        {
            get
            {
                // Every read calls the abstract GetApplication, so the result comes from the
                // concrete subclass and nothing is cached here.
                return GetApplication();
            }
        }

        /// <returns>
        /// RotationType
        ///     <br /></returns>
        public unsafe global::GarroNo.RotationTypeEnum RotationType
        {
            get
            {
                return GetRotationType();
            }

            set
            {
                // There is no backing field, so a later read returns whatever GetRotationType
                // reports, not necessarily the value set here.
                PutRotationType(value);
            }
        }

        /// <returns>
        /// ReadingType
        ///     <br /></returns>
        public unsafe global::GarroNo.ReadingTypeEnum ReadingType
        {
            get
            {
                return GetReadingType();
            }

            set
            {
                PutReadingType(value);
            }
        }

        #region Delegate fields and hooks

        /// <summary>
        /// Each static delegate field pairs with a hook of matching signature. All seven hooks here
        /// ignore their arguments, write nothing through Result, and return the same fixed status
        /// code.
        /// </summary>
        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnumPtr _GetRotationTypeDelegateInstance;
        static int _GetRotationTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.RotationTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnum _PutRotationTypeDelegateInstance;
        static int _PutRotationTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.RotationTypeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr_shortPtr _IsEqualToDelegateInstance;
        /// <summary>
        /// The native-side Result is a short pointer, whereas the managed IsEqualTo returns bool.
        /// </summary>
        static int _IsEqualToDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Orientation, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ReadingTypeEnumPtr _GetReadingTypeDelegateInstance;
        static int _GetReadingTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ReadingTypeEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_GarroNo_ReadingTypeEnum _PutReadingTypeDelegateInstance;
        static int _PutReadingTypeDelegateHook(global::System.IntPtr __instance, global::GarroNo.ReadingTypeEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        static global::GarroNo.Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        #endregion

        #region Abstract methods

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract global::GarroNo.RotationTypeEnum GetRotationType();

        public abstract void PutRotationType(global::GarroNo.RotationTypeEnum Value);

        public abstract bool IsEqualTo(global::GarroNo.ITextOrientation Orientation);

        public abstract global::GarroNo.ReadingTypeEnum GetReadingType();

        public abstract void PutReadingType(global::GarroNo.ReadingTypeEnum Value);

        public abstract void CopyFrom(global::GarroNo.ITextOrientation From);

        #endregion

        #region Operators

        /// <summary>
        /// Two nulls are equal and exactly one null is unequal. Otherwise native addresses decide,
        /// so distinct wrappers over one native object are equal.
        /// </summary>
        public static bool operator==(ITextOrientation obj1, ITextOrientation obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;

            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ITextOrientation obj1, ITextOrientation obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// A non-null object of another type yields false through the as-cast; anything else is
        /// decided by operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            var result = obj as ITextOrientation;
            return result != null && result == this;
        }

        public override int GetHashCode()
        {
            // Hashing the native address keeps the hash consistent with the address-based equality
            // above.
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
