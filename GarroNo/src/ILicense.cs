/*
 * Wraps a native license object for .NET. Abstract getters report availability masks, volume
 * figures and refresh periods per counter type, the expiration and volume refresh dates, the
 * serial number, core limits and a customer project id; the read-only properties just call those
 * getters. A static map of weak references ties each native pointer to one wrapper.
 * __GetOrCreateInstance returns the live wrapper, or creates an ILicenseInternal, registers it and
 * counts the hand-out. Every delegate hook here ignores its arguments and returns the same fixed
 * nonzero status instead of reaching the abstract methods. Equality and hashing compare native
 * pointers.
 */
#pragma warning disable CS0109

using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>License DLL content</summary>
    public unsafe abstract partial class ILicense : IDisposable
    {
        /// <summary>
        /// The native layout is the 8-byte virtual table pointer at offset 0 and nothing else. The
        /// imports run native constructors on the memory at __instance.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicense@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ILicense@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>Returns associated GarroNo.IEngineApplication object</summary>
        public abstract IEngine GetApplication();

        /// <summary>Component-or functions availability</summary>
        public abstract int GetAvailableTextTypes();

        /// <summary>Barcode modules availability</summary>
        public abstract int GetAvailableBarcodeModules();

        /// <summary>Internal modules availability</summary>
        public abstract int GetAvailableEngineModules();

        /// <summary>Export formats availability</summary>
        public abstract int GetAvailableExportFormats();

        /// <summary>
        /// Has no summary of its own; like the other availability getters it returns a raw int,
        /// which AvailableVisualComponents reads.
        /// </summary>
        public abstract int GetAvailableVisualComponents();

        /// <summary>
        /// Language sets availability, each bit represent a language set module.
        /// This property should be queried only if (AvailableEngineModules and ltemLanguage)&lt;&gt;0
        /// </summary>
        public abstract int GetAvailableLanguageSets();

        /// <summary>Returns license volume refreshing period</summary>
        public abstract VolumeRefreshingPeriodEnum get_VolumeRefreshingPeriod(LicenseCounterTypeEnum CounterType);

        /// <summary>Returns license available volume for the specified counter type.</summary>
        public abstract int get_Volume(LicenseCounterTypeEnum CounterType);

        /// <summary>Returns license remaining volume for the specified counter type.</summary>
        public abstract int get_VolumeRemaining(LicenseCounterTypeEnum CounterType);

        /// <summary>Returns the date when the license will expire or 0 if there is no limit.</summary>
        public abstract bool ExpirationDate(ref int Year, ref int Month, ref int Day);

        /// <summary>Provides serial number</summary>
        public abstract string GetSerialNumber();

        /// <summary>The number of cores allowed for use in parallel by all instances of PDF Transformer SDK</summary>
        public abstract int GetAllowedCoresCount();

        /// <summary>The minimum amount of cores per Transformer instance which transformer tries to keep</summary>
        public abstract int GetMinimumCoresCountPerInstance();

        /// <summary>EvviRa customer id used for analytic</summary>
        public abstract string GetCustomerProjectId();

        /// <summary>Returns license volume refreshing date</summary>
        /// <param name="CounterType">Counter type</param>
        /// <param name="Year">Refereshing date year</param>
        /// <param name="Month">Refereshing date month</param>
        /// <param name="Day">Refereshing date day</param>
        public abstract void VolumeRefreshingDate(LicenseCounterTypeEnum CounterType, ref int Year, ref int Month, ref int Day);

        /// <summary>
        /// Address of the native object; it keys NativeToManagedMap and alone decides equality and
        /// hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;
        /// <summary>
        /// Shared by all ILicense wrappers and all threads. The weak values let a wrapper be
        /// collected while its entry stays until it is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILicense>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ILicense>>();

        /// <summary>
        /// Starts at zero, rises once on creation and once more for each non-hook lookup in
        /// __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Receives the instance pointer and a result pointer, ignores both and returns the fixed
        /// nonzero status; GetApplication is not called.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableTextTypesDelegateInstance;

        /// <summary>
        /// The int-returning hooks share one delegate shape with an int* for the result. None of
        /// them writes through that pointer, so the caller's int keeps whatever it held.
        /// </summary>
        private static unsafe int _GetAvailableTextTypesDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableBarcodeModulesDelegateInstance;

        private static unsafe int _GetAvailableBarcodeModulesDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableEngineModulesDelegateInstance;

        private static unsafe int _GetAvailableEngineModulesDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableExportFormatsDelegateInstance;

        private static unsafe int _GetAvailableExportFormatsDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableVisualComponentsDelegateInstance;

        private static unsafe int _GetAvailableVisualComponentsDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableLanguageSetsDelegateInstance;

        private static unsafe int _GetAvailableLanguageSetsDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_GarroNo_VolumeRefreshingPeriodEnumPtr _GetVolumeRefreshingPeriodDelegateInstance;

        /// <summary>
        /// Takes the counter type by value and a pointer for the period, matching
        /// get_VolumeRefreshingPeriod, but leaves the period unwritten.
        /// </summary>
        private static unsafe int _GetVolumeRefreshingPeriodDelegateHook(global::System.IntPtr __instance, global::GarroNo.LicenseCounterTypeEnum CounterType, global::GarroNo.VolumeRefreshingPeriodEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_intPtr _GetVolumeDelegateInstance;

        /// <summary>
        /// get_Volume and get_VolumeRemaining use the same delegate shape, a counter type plus an
        /// int* result, so their hooks differ only in name.
        /// </summary>
        private static unsafe int _GetVolumeDelegateHook(global::System.IntPtr __instance, global::GarroNo.LicenseCounterTypeEnum CounterType, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_intPtr _GetVolumeRemainingDelegateInstance;

        private static unsafe int _GetVolumeRemainingDelegateHook(global::System.IntPtr __instance, global::GarroNo.LicenseCounterTypeEnum CounterType, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr_intPtr_intPtr_shortPtr _ExpirationDateDelegateInstance;

        /// <summary>
        /// ExpirationDate returns bool, while this hook carries a fourth pointer,
        /// HasTimeLimitation, as a short; the hook writes none of the four.
        /// </summary>
        private static unsafe int _ExpirationDateDelegateHook(global::System.IntPtr __instance, int* Year, int* Month, int* Day, short* HasTimeLimitation)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetSerialNumberDelegateInstance;

        /// <summary>
        /// The serial number and customer project id hooks take their result as ref string. Both
        /// return the fixed status and leave Result as it was passed.
        /// </summary>
        private static int _GetSerialNumberDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAllowedCoresCountDelegateInstance;

        /// <summary>
        /// The hooks for the allowed core total and the per-instance minimum share the int* result
        /// shape of the availability hooks.
        /// </summary>
        private static unsafe int _GetAllowedCoresCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetMinimumCoresCountPerInstanceDelegateInstance;

        private static unsafe int _GetMinimumCoresCountPerInstanceDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetCustomerProjectIdDelegateInstance;

        private static int _GetCustomerProjectIdDelegateHook(global::System.IntPtr __instance, ref string Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_LicenseCounterTypeEnum_intPtr_intPtr_intPtr _VolumeRefreshingDateDelegateInstance;

        /// <summary>
        /// Matches VolumeRefreshingDate: the counter type by value, then year, month and day as int
        /// pointers, which the hook does not fill.
        /// </summary>
        private static unsafe int _VolumeRefreshingDateDelegateHook(global::System.IntPtr __instance, global::GarroNo.LicenseCounterTypeEnum CounterType, int* Year, int* Month, int* Day)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Static, so one managed vtable array and one thunk array serve all ILicense wrappers.
        /// </summary>
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Both factories create an ILicenseInternal over the given pointer; the last argument
        /// records whether the request came from a hook.
        /// </summary>
        internal static ILicense __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicenseInternal(native.ToPointer(), skipVTables, false);
        }

        internal static ILicense __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ILicenseInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// A null pointer returns null. Otherwise a live mapped wrapper is reused, and a missing or
        /// collected one is replaced by a freshly registered ILicenseInternal. Example: a non-hook
        /// call creates the wrapper with count 1, a second non-hook call returns it with count 2,
        /// and a hook call afterwards returns it still at 2.
        /// </summary>
        internal static ILicense __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // Both checks are needed, because the key can be present while TryGetTarget fails on a
            // wrapper that has been collected.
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

        internal static void __RegisterManagedInstance(global::System.IntPtr native, ILicense managed)
        {
            // Overwrites any earlier entry for the pointer; the weak reference does not stop
            // managed from being collected.
            NativeToManagedMap[native] = new WeakReference<ILicense>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out _);
        }

        /// <summary>
        /// Runs only when Dispose() was skipped, since Dispose() suppresses finalization.
        /// </summary>
        ~ILicense()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Returns associated GarroNo.IEngineApplication object</summary>
        public IEngine Application { get => GetApplication(); }

        /// <summary>Component-or functions availability</summary>
        public int AvailableTextTypes { get => GetAvailableTextTypes(); }

        /// <summary>Barcode modules availability</summary>
        public int AvailableBarcodeModules { get => GetAvailableBarcodeModules(); }

        /// <summary>Internal modules availability</summary>
        public int AvailableEngineModules { get => GetAvailableEngineModules(); }

        /// <summary>Export formats availability</summary>
        public int AvailableExportFormats { get => GetAvailableExportFormats(); }

        /// <summary>
        /// Has no summary of its own. Like every property here, it calls its getter on each read
        /// rather than caching the value.
        /// </summary>
        public int AvailableVisualComponents { get => GetAvailableVisualComponents(); }

        /// <summary>Language sets availability, each bit represent a language set module.</summary>
        public int AvailableLanguageSets { get => GetAvailableLanguageSets(); }

        /// <summary>Provides serial number</summary>
        public string SerialNumber { get => GetSerialNumber(); }

        /// <summary>The number of cores allowed for use in parallel by all instances of PDF Transformer SDK</summary>
        public int AllowedCoresCount { get => GetAllowedCoresCount(); }

        /// <summary>The minimum amount of cores per Transformer instance which transformer tries to keep</summary>
        public int MinimumCoresCountPerInstance { get => GetMinimumCoresCountPerInstance(); }

        /// <summary>EvviRa customer id used for analytic</summary>
        public string CustomerProjectId { get => GetCustomerProjectId(); }

        /// Object comparison operators
        public static bool operator==(ILicense obj1, ILicense obj2)
        {
            // Null on both sides is equal and null on one side is not; otherwise two wrappers are
            // equal exactly when their native pointers match.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(ILicense obj1, ILicense obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Arguments that are not ILicense fail the cast and compare unequal; the rest use the
        /// pointer comparison in operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) {
                return false;
            }
            var result = obj as ILicense;
            return !ReferenceEquals(result, null) && result == this;
        }

        /// <summary>
        /// Uses the native pointer so that the hash agrees with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }
    }
}
