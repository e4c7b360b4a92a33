/*
 * Lets .NET code implement a licensing callback that native code invokes. A subclass overrides
 * OnDisconnect, and the protected constructor gives each instance its own unmanaged memory,
 * registers it in the weak NativeToManagedMap and calls SetupVTables. The static hooks take the
 * native instance pointer and find the managed object through __GetInstance. Native AddRef and
 * Release calls decide whether a strong reference sits in NativeToManagedHardMap, and Dispose does
 * nothing while that count is nonzero. Equality and hashing compare native pointers.
 */
#pragma warning disable CS0109

using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>Callback for receiving information about a server</summary>
    public unsafe abstract partial class ILicensingConnectionRecoveryCallback : IDisposable
    {
        /// <summary>
        /// The layout is only the 8-byte virtual table pointer at offset 0; the constructor sizes
        /// its unmanaged allocation from this struct.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicensingConnectionRecoveryCallback@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicensingConnectionRecoveryCallback@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>Disconnect handling. Return true if the connection has been established.</summary>
        public abstract bool OnDisconnect();

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILicensingConnectionRecoveryCallback>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILicensingConnectionRecoveryCallback>>();

        protected volatile uint __AddrefCallsCount = 0;
        private static Delegates.Func_int_IntPtr_shortPtr _OnDisconnectDelegateInstance;

        /// <summary>
        /// Resolves the managed object, which throws if none is mapped, then calls the override. It
        /// writes the bool into *Result through VariantBool.BoolToVBool and returns 0.
        /// </summary>
        private static unsafe int _OnDisconnectDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            var ___real_instance = __GetInstance(__instance);
            var __ret = VariantBool.VBoolToBool(*Result);
            __ret = ___real_instance.OnDisconnect();
            *Result = VariantBool.BoolToVBool(__ret);
            return 0;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        internal static ILicensingConnectionRecoveryCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicensingConnectionRecoveryCallbackInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ILicensingConnectionRecoveryCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicensingConnectionRecoveryCallbackInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Throws when the pointer has no entry or its wrapper was collected, so hooks fail with an
        /// exception rather than a null reference. For wrappers that own their native memory, it
        /// calls SetupVTables(false) on every lookup.
        /// </summary>
        internal static ILicensingConnectionRecoveryCallback __GetInstance(global::System.IntPtr native)
        {
            if (!NativeToManagedMap.TryGetValue(native, out var managed) || !managed.TryGetTarget(out var instance))
                throw new Exception("No managed instance was found");

            if (instance.__ownsNativeInstance)
                instance.SetupVTables(false);

            return instance;
        }

        /// <summary>
        /// Follows the same rules as the other wrappers: null gives null, and a live mapped wrapper
        /// is reused and counted unless a hook made the call. Otherwise a new
        /// ILicensingConnectionRecoveryCallbackInternal is created and registered.
        /// </summary>
        internal static ILicensingConnectionRecoveryCallback __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var managed) && managed.TryGetTarget(out var existing))
            {
                if (!calledFromHook)
                    existing.__AddrefCallsCount++;
                return existing;
            }

            var created = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            created.__AddrefCallsCount++;
            __RegisterManagedInstance(native, created);
            return created;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, ILicensingConnectionRecoveryCallback managed)
        {
            NativeToManagedMap[native] = new WeakReference<ILicensingConnectionRecoveryCallback>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Allocates unmanaged memory the size of __Internal and marks it owned, which makes
        /// __GetInstance refresh its vtables. The SetupVTables flag is true only when the runtime
        /// type's full name is exactly the base class name, so subclasses pass false.
        /// </summary>
        protected ILicensingConnectionRecoveryCallback()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(ILicensingConnectionRecoveryCallback.__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.ILicensingConnectionRecoveryCallback");
        }

        static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// Number of native references taken through AddRef and not yet released; it is kept apart
        /// from __AddrefCallsCount.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;

        /// <summary>
        /// The step from 0 to 1 stores a strong reference, so the wrapper stays alive while native
        /// code holds it even if no managed code does. Example: two AddRef calls give 2 and add the
        /// entry once; two Release calls bring the count back to 0 and remove it.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var ___real_instance = __GetInstance(__instance);
            var __ret = ++___real_instance.__ExternalReferencesCount;
            if (__ret == 1) NativeToManagedHardMap[__instance] = ___real_instance;
            return __ret;
        }

        /// <summary>
        /// Strong counterpart of NativeToManagedMap; it holds a wrapper while that wrapper's
        /// external count is above zero.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, ILicensingConnectionRecoveryCallback> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, ILicensingConnectionRecoveryCallback>();
        static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// Mirrors _AddRefDelegateHook: reaching 0 drops the strong entry, leaving only the weak
        /// map, so the wrapper can be collected once managed code lets go.
        /// </summary>
        static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var ___real_instance = __GetInstance(__instance);
            var __ret = --___real_instance.__ExternalReferencesCount;
            if (__ret == 0)
            {
                ILicensingConnectionRecoveryCallback __dummy;
                NativeToManagedHardMap.TryRemove(__instance, out __dummy);
            }
            return __ret;
        }

        static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Hands out no interface for any riid. A null obj gets one fixed code; otherwise null is
        /// written to *obj and a different fixed code is returned.
        /// </summary>
        static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == IntPtr.Zero)
            {
                return unchecked((int) 0x80004003);
            }
            Marshal.WriteIntPtr(obj, IntPtr.Zero);
            return unchecked((int) 0x80004002);
        }

        ~ILicensingConnectionRecoveryCallback()
        {
            Dispose(false);
        }

        /// <summary>
        /// A Dispose call while native code still holds references returns without disposing or
        /// suppressing finalization, so the native side can still reach the object.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;

            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// Object comparison operators
        public static bool operator==(ILicensingConnectionRecoveryCallback obj1, ILicensingConnectionRecoveryCallback obj2)
        {
            // Two nulls are equal and one null is not; otherwise two wrappers match when they
            // share a native pointer.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ILicensingConnectionRecoveryCallback obj1, ILicensingConnectionRecoveryCallback obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) {
                return false;
            }
            var result = obj as ILicensingConnectionRecoveryCallback;
            return !ReferenceEquals(result, null) && result == this;
        }

        /// <summary>
        /// The hash follows the native pointer, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
