/*
 * Wraps a native object whose only field is a vtable pointer, so that a managed subclass can
 * receive TransformationMade callbacks and take part in COM reference counting. Each wrapper is
 * found from its native pointer through a static map of weak references. The AddRef hook adds a
 * strong entry while native code holds references, and the Release hook drops it when the count
 * returns to zero. Native calls enter through static hooks that look the wrapper up by pointer, so
 * the pointer must be registered before any hook fires for it. Equality and hashing follow the
 * native pointer, not the managed object.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>class IImageDocumentEvents</unmanaged>
    /// <unmanaged-short>IImageDocumentEvents</unmanaged-short>
    [Guid("CA10104E-0000-4B0E-8EC8-631EEF210B80")]
    public unsafe abstract partial class IImageDocumentEvents : IDisposable
    {
        /// <summary>
        /// Native layout: 8 bytes holding only the vtable pointer at offset 0. The protected
        /// constructor allocates exactly sizeof this struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImageDocumentEvents@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImageDocumentEvents@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The native pointer this wrapper stands for. It is the key in both maps and the only
        /// input to ==, Equals and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak entries let a wrapper be collected once managed code drops it. After that,
        /// __GetInstance throws for the pointer and __GetOrCreateInstance builds a fresh wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IImageDocumentEvents>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, System.WeakReference<IImageDocumentEvents>>();
        /// <summary>
        /// Holds an entry only while __ExternalReferencesCount is above zero, keeping the wrapper
        /// alive for native holders that the weak map alone would not protect.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IImageDocumentEvents> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IImageDocumentEvents>();
        /// <summary>
        /// Net count of AddRef minus Release calls from native code. Dispose() does nothing while
        /// it is nonzero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal static IImageDocumentEvents __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IImageDocumentEventsInternal((void*) native, skipVTables, false);
        }

        internal static IImageDocumentEvents __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IImageDocumentEventsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Used by the hooks. Unlike __GetOrCreateInstance, it never creates a wrapper and never
        /// changes __AddrefCallsCount; it throws when the pointer has no entry or its target was
        /// collected.
        /// </summary>
        internal static IImageDocumentEvents __GetInstance(global::System.IntPtr native)
        {
            System.WeakReference<IImageDocumentEvents> w;
            IImageDocumentEvents result;
            if (!NativeToManagedMap.TryGetValue(native, out w) || !w.TryGetTarget(out result))
                throw new Exception("No managed instance was found");
            if (result.__ownsNativeInstance)
                result.SetupVTables(false);
            return result;
        }

        /// <summary>
        /// Example: a first plain call creates the wrapper with __AddrefCallsCount at 1, a second
        /// plain call finds it and raises it to 2, and a later hook call finds it and leaves it at
        /// 2.
        /// </summary>
        internal static IImageDocumentEvents __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            System.WeakReference<IImageDocumentEvents> w;
            IImageDocumentEvents result;
            if (NativeToManagedMap.TryGetValue(native, out w) && w.TryGetTarget(out result))
            {
                if (!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            // Runs for every newly made wrapper, hook or not, so a fresh wrapper starts at 1.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IImageDocumentEvents managed)
        {
           NativeToManagedMap[native] = new System.WeakReference<IImageDocumentEvents>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            System.WeakReference<IImageDocumentEvents> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount = 0;

        protected IImageDocumentEvents()
        {
            // The wrapper allocates its own native block and registers it before SetupVTables, so
            // the pointer is already mapped to this wrapper by the time a hook looks it up.
            __Instance = Marshal.AllocHGlobal(sizeof(global::GarroNo.IImageDocumentEvents.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            // Passes true only when the runtime type's full name is exactly
            // GarroNo.IImageDocumentEvents.
            SetupVTables(GetType().FullName == "GarroNo.IImageDocumentEvents");
        }

        /// <summary>
        /// Calls Dispose(false) directly, bypassing the external-count check that Dispose()
        /// applies.
        /// </summary>
        ~IImageDocumentEvents() { Dispose(false); }

        public void Dispose()
        {
            // While native holders remain, disposal is skipped and finalization is not suppressed,
            // so the finalizer still runs later.
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region Functions

        /// <unmanaged>TransformationMade</unmanaged>
        public abstract void TransformationMade(RotationTypeEnum Rotation, bool WasMirrored, bool WasInverted);
        static Delegates.Func_int_IntPtr_GarroNo_RotationTypeEnum_short_short _TransformationMadeDelegateInstance;
        /// <summary>
        /// Finds the wrapper by pointer, throwing if there is none. It converts the two short flags
        /// with VariantBool.VBoolToBool, calls the override, and returns 0, the COM success code.
        /// </summary>
        private static int _TransformationMadeDelegateHook(global::System.IntPtr __instance, RotationTypeEnum Rotation, short WasMirrored, short WasInverted)
        {
            var ____target = __GetInstance(__instance);
            ____target.TransformationMade(Rotation, global::GarroNo.VariantBool.VBoolToBool(WasMirrored), global::GarroNo.VariantBool.VBoolToBool(WasInverted));
            return 0;
        }

        #endregion

#pragma warning disable 0169
        private static unsafe void*[] __ManagedVTables;
        private static unsafe void*[] _Thunks;

        #region Interface IUnknown
        static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            // Incremented under a lock on the wrapper so concurrent AddRef calls are not lost.
            uint result;
            lock (__target)
            {
                // The strong entry is added only on the step from 0 to 1. Example: two AddRefs
                // leave the count at 2 with one strong entry, added on the first.
                result = ++__target.__ExternalReferencesCount;
                if (result == 1)
                    NativeToManagedHardMap[__instance] = __target;
            }
            return result;
        }

        static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            uint result;
            lock (__target)
            {
                // Reaching zero removes the strong entry, leaving only the weak one, so the
                // wrapper becomes collectable once managed code lets go.
                result = --__target.__ExternalReferencesCount;
                if (result <= 0)
                {
                    IImageDocumentEvents _;
                    NativeToManagedHardMap.TryRemove(__instance, out _);
                }
            }
            return result;
        }

        static private readonly Guid _eventsInterfaceId = new Guid("CA10104E-0000-4B0E-8EC8-631EEF210B80");
        static private readonly Guid _iUnknownId = new Guid("00000000-0000-0000-C000-000000000046");

        static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;
        /// <summary>
        /// Implements COM QueryInterface; riid is marshalled from a GUID pointer to a value. A null
        /// out pointer gives E_POINTER. A match on this class's GUID or the IUnknown IID AddRefs,
        /// writes the same instance pointer and returns S_OK. Anything else writes null and returns
        /// E_NOINTERFACE.
        /// </summary>
        private unsafe static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] Guid riid, global::System.IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return unchecked((int)0x80004003);
            if ((riid == _eventsInterfaceId) || (riid == _iUnknownId))
            {
                _AddRefDelegateHook(__instance);
                global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, __instance);
                return 0;
            }

            global::System.Runtime.InteropServices.Marshal.WriteIntPtr(obj, IntPtr.Zero);
            return unchecked((int)0x80004002);
        }
        #endregion
#pragma warning restore 0169
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var __Object = obj as IImageDocumentEvents;
            if (ReferenceEquals(__Object, null))
                return false;
            return this == __Object;
        }

        public static bool operator ==(IImageDocumentEvents obj1, IImageDocumentEvents obj2)
        {
            // Casting to object keeps these null checks from calling back into this operator. Two
            // nulls are equal, and exactly one null is unequal.
            if ((object) obj1 == null && (object) obj2 == null) return true;
            if ((object) obj1 == null ^ (object) obj2 == null) return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IImageDocumentEvents obj1, IImageDocumentEvents obj2)
        {
            return !(obj1 == obj2);
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer, so wrappers that compare equal share a hash code.
            return this.__Instance.GetHashCode();
        }
    }
}
