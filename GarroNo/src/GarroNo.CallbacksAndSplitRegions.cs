/*
 * Connects a native component's COM-style objects to managed classes for page events, image
 * password prompts and split regions. ICRPageEvents, IImagePasswordCallback and ISplitRegion each
 * keep a static map from native address to a weak reference of the managed wrapper. ISplitRegions
 * uses IEnumerable's map instead. __GetOrCreateInstance reuses a live entry or wraps and registers
 * the pointer, while __GetInstance demands an existing entry. Static hook methods take the native
 * object pointer, resolve the managed object through that map, convert arguments, call an abstract
 * handler and copy ref results back. Callback objects built in managed code count native AddRef
 * and Release calls, and the hard map keeps them alive while that count is above zero.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public unsafe abstract partial class ICRPageEvents : IDisposable
    {
        /// <summary>
        /// Runs when the native side reports a processed page. It resolves the managed handler
        /// registered for __instance and throws if none is found. It wraps Sender through ICRPage's
        /// map and passes Stage through unchanged. It returns 0 as success whatever the handler
        /// does.
        /// </summary>
        private static int _OnPageProcessedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, GarroNo.PageProcessingStageEnum Stage)
        {
            var __target = (ICRPageEvents) __GetInstance(__instance);
            // The cast through object compiles whatever the static relation between ICRPage and
            // CRPage is. It throws InvalidCastException at run time if the wrapper found or made
            // for Sender is not a CRPage. Passing true as calledFromHook means a hit in ICRPage's
            // map is returned without raising its __AddrefCallsCount.
            var _Sender = (GarroNo.CRPage) (object) global::GarroNo.ICRPage.__GetOrCreateInstance(Sender, true);
            __target.OnPageProcessed(_Sender, Stage);
            return 0;
        }

        /// <summary>
        /// Region callback with a cancel flag. The native caller passes a pointer to a short. The
        /// hook converts it to bool and hands it by ref to OnRegionProcessed. It then writes the
        /// possibly changed value back through the same pointer, so the handler's choice reaches
        /// the native caller.
        /// </summary>
        private static int _OnRegionProcessedDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int RecognitionPassNumber, global::System.IntPtr Region, short* Cancel)
        {
            var __target = (ICRPageEvents) __GetInstance(__instance);
            var _Sender = (GarroNo.CRPage) (object) global::GarroNo.ICRPage.__GetOrCreateInstance(Sender, true);
            // Region goes through IRegion's own map, so repeated callbacks for the same native
            // region receive the same managed wrapper while that wrapper is still alive.
            var _Region = global::GarroNo.IRegion.__GetOrCreateInstance(Region, true);
            // Cancel is dereferenced with no null check, so the native caller must always supply a
            // valid flag.
            var _Cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnRegionProcessed(_Sender, RecognitionPassNumber, _Region, ref _Cancel);
            *Cancel = VariantBool.BoolToVBool(_Cancel);
            // Returns success even when the handler requested cancellation. Cancellation is
            // signalled only through the written-back flag.
            return 0;
        }

        /// <summary>
        /// Warning callback. The text arrives as a string parameter and goes to OnWarning
        /// unchanged. The Cancel pointer makes the same read, convert, call and write-back round
        /// trip as in the region hook.
        /// </summary>
        private static int _OnWarningDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, string Warning, short* Cancel)
        {
            var __target = (ICRPageEvents) __GetInstance(__instance);
            var _Sender = (GarroNo.CRPage) (object) global::GarroNo.ICRPage.__GetOrCreateInstance(Sender, true);
            var _Cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnWarning(_Sender, Warning, ref _Cancel);
            *Cancel = VariantBool.BoolToVBool(_Cancel);
            return 0;
        }

        /// <summary>
        /// Progress callback. Percentage is forwarded as given, with no range check in this hook.
        /// Cancel makes the same round trip through the native short, so a handler can stop the
        /// operation by setting it to true.
        /// </summary>
        private static int _OnProgressDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Sender, int Percentage, short* Cancel)
        {
            var __target = (ICRPageEvents) __GetInstance(__instance);
            var _Sender = (GarroNo.CRPage) (object) global::GarroNo.ICRPage.__GetOrCreateInstance(Sender, true);
            var _Cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnProgress(_Sender, Percentage, ref _Cancel);
            *Cancel = VariantBool.BoolToVBool(_Cancel);
            return 0;
        }
    }

    [Guid("CA101042-0000-4B0E-8EC8-631EEF210B80")]
    public unsafe abstract partial class ICRPageEvents : IDisposable
    {
        /// <summary>
        /// Interface id that _QueryInterfaceDelegateHook accepts for this class. It is the same
        /// value as the class's Guid attribute.
        /// </summary>
        private static readonly System.Guid _eventsInterfaceId = new System.Guid("CA101042-0000-4B0E-8EC8-631EEF210B80");

        /// <summary>
        /// The standard COM IUnknown interface id. Accepting it lets native callers asking for the
        /// base interface receive this object as well.
        /// </summary>
        private static readonly System.Guid _iUnknownId = new System.Guid("00000000-0000-0000-C000-000000000046");

        /// <summary>
        /// Native memory layout of the object: one 8-byte slot at offset 0 holding the vtable
        /// pointer. The managed constructor allocates exactly sizeof(__Internal) bytes for it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native default constructor, imported from the GarroNo library by its exported
            /// EntryPoint name with the Cdecl convention. It takes the memory to initialise and
            /// returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPageEvents@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Native copy constructor. __instance is the destination and _0 the source object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPageEvents@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Implemented by subclasses and reached through _OnPageProcessedDelegateHook. No cancel
        /// flag is offered for this event.
        /// </summary>
        public abstract void OnPageProcessed(GarroNo.CRPage Sender, GarroNo.PageProcessingStageEnum Stage);

        /// <summary>
        /// Setting Cancel to true inside the override is copied back to the native flag once the
        /// method returns.
        /// </summary>
        public abstract void OnRegionProcessed(GarroNo.CRPage Sender, int RecognitionPassNumber, GarroNo.IRegion Region, ref bool Cancel);

        /// <summary>
        /// The same Cancel contract as OnRegionProcessed. Warning is the text received by the hook.
        /// </summary>
        public abstract void OnWarning(GarroNo.CRPage Sender, string Warning, ref bool Cancel);

        /// <summary>
        /// The same Cancel contract. Percentage is whatever the native caller sent.
        /// </summary>
        public abstract void OnProgress(GarroNo.CRPage Sender, int Percentage, ref bool Cancel);
    }

    public unsafe abstract partial class ICRPageEvents : IDisposable
    {
        /// <summary>
        /// Weak map from native address to wrapper. Hooks can find the managed object without this
        /// map keeping it alive, and an entry whose target has been collected behaves like a miss
        /// in both lookups.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.ICRPageEvents>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.ICRPageEvents>>();

        /// <summary>
        /// Strong references held only while the native reference count is above zero. They stop
        /// the GC from collecting a callback object that native code still points at.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.ICRPageEvents> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.ICRPageEvents>();

        private protected int __PointerAdjustment;

        /// <summary>
        /// The hook delegates are held in static fields, so each delegate lives as long as the type
        /// does.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_int_IntPtr_shortPtr _OnRegionProcessedDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr_int_shortPtr _OnProgressDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr_charPtr_shortPtr _OnWarningDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr_GarroNo_PageProcessingStageEnum _OnPageProcessedDelegateInstance;

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// Wraps a native pointer that already exists in ICRPageEventsInternal. The final false
        /// marks creation outside a native callback, and __CreateInstanceFromHook passes true
        /// instead.
        /// </summary>
        internal static GarroNo.ICRPageEvents __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICRPageEventsInternal((ICRPageEvents.__Internal*) native, skipVTables, false);
        }

        internal static GarroNo.ICRPageEvents __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ICRPageEventsInternal((ICRPageEvents.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Lookup used by every hook. Unlike __GetOrCreateInstance it never wraps a new pointer. It
        /// throws if the address was never registered or its weak target has been collected.
        /// </summary>
        internal static GarroNo.ICRPageEvents __GetInstance(IntPtr native)
        {
            global::System.WeakReference<ICRPageEvents> __result0;
            ICRPageEvents __result1;
            if (!NativeToManagedMap.TryGetValue(native, out __result0) || !__result0.TryGetTarget(out __result1))
                throw new global::System.Exception("No managed instance was found");
            // Objects built by the managed constructor own their native block. For them,
            // SetupVTables(false) runs on every hook lookup.
            if (__result1.__ownsNativeInstance)
                __result1.SetupVTables(false);
            return __result1;
        }

        /// <summary>
        /// Returns null for a zero pointer, a live registered wrapper on a hit, and otherwise a new
        /// wrapper that it registers. Example: two managed lookups followed by one hook lookup of
        /// the same pointer. The first creates a wrapper with count 1, the second hits and raises
        /// it to 2, and the hook hit leaves it at 2.
        /// </summary>
        internal static GarroNo.ICRPageEvents __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            global::System.WeakReference<ICRPageEvents> __result0;
            ICRPageEvents __result;
            if (NativeToManagedMap.TryGetValue(native, out __result0) && __result0.TryGetTarget(out __result))
            {
                if (!calledFromHook)
                    __result.__AddrefCallsCount++;
                return __result;
            }
            // A new wrapper counts once even when a hook creates it. Only hits from hooks skip the
            // increment.
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native, false);
            else
                __result = __CreateInstanceNoHook(native, false);
            __result.__AddrefCallsCount++;
            // Registering here makes later lookups of this pointer return this same object while
            // it is alive.
            __RegisterManagedInstance(native, __result);
            return __result;
        }

        /// <summary>
        /// The indexer assignment replaces any earlier entry for the address, so the wrapper
        /// registered last wins.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.ICRPageEvents @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<GarroNo.ICRPageEvents>(@managed);
        }

        /// <summary>
        /// Removes the weak entry keyed by this object's own __Instance. If no entry exists,
        /// nothing happens.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<ICRPageEvents> __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
        }

        /// <summary>
        /// Address of the native object. The equality operators and GetHashCode use it, so two
        /// wrappers of one address compare equal.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Native references taken through the AddRef hook minus those released. Dispose returns
        /// early while this is nonzero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0U;

        /// <summary>
        /// Counts acquisitions through __GetOrCreateInstance. It is kept apart from the native
        /// AddRef and Release count.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0U;

        /// <summary>
        /// Builds an object implemented in managed code. It allocates an unmanaged block of
        /// sizeof(__Internal) bytes, marks it owned and registers this in the weak map, then sets
        /// up vtables. Registration comes first so that any hook resolving this address through
        /// __GetInstance finds the object rather than throwing.
        /// </summary>
        protected ICRPageEvents()
        {
            __Instance = Marshal.AllocHGlobal(sizeof (__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.ICRPageEvents");
        }

        /// <summary>
        /// While the hard map holds the object, which it does whenever the native count is above
        /// zero, the GC cannot collect it, so this finalizer cannot run.
        /// </summary>
        ~ICRPageEvents()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Does nothing while native code still holds references. The caller must call Dispose
        /// again after the final Release to free the object. Once it disposes, finalization is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Increments the native count under a lock on the target. The step from 0 to 1 pins the
        /// object in the hard map. Example: two AddRefs return 1, then 2, and only the first stores
        /// the entry.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = ++((global::GarroNo.ICRPageEvents)__target).__ExternalReferencesCount;
                if (__result0 == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return __result0;
            }
        }

        /// <summary>
        /// Decrements under the same lock, so it cannot interleave with AddRef on this object. At 0
        /// it removes the hard-map entry, which makes the object collectable again. Example from 2:
        /// the calls return 1, then 0, and only the second removes the entry.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = --((global::GarroNo.ICRPageEvents)__target).__ExternalReferencesCount;
                if (__result0 == 0)
                    NativeToManagedHardMap.TryRemove(__instance, out global::GarroNo.ICRPageEvents __dummy);
                return __result0;
            }
        }

        /// <summary>
        /// A null output pointer yields a failure code and nothing is written. For the events id or
        /// IUnknown, the hook stores __instance itself in *obj and returns 0. Any other id gets
        /// null written and a different failure code.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [MarshalAs (UnmanagedType.LPStruct)] System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return -2147467261;
            if (riid == _eventsInterfaceId || riid == _iUnknownId)
            {
                // Counts the reference handed out, so the caller's later Release balances it.
                _AddRefDelegateHook(__instance);
                *(global::System.IntPtr*) obj = __instance;
                return 0;
            }
            *(void**)obj = null;
            return -2147467262;
        }

        /// <summary>
        /// Both null gives true and one null gives false. Otherwise the native addresses are
        /// compared, not the managed references.
        /// </summary>
        public static bool operator ==(ICRPageEvents obj1, ICRPageEvents obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ICRPageEvents obj1, ICRPageEvents obj2) => !(obj1 == obj2);

        /// <summary>
        /// Anything that is not an ICRPageEvents compares false. Otherwise the result comes from
        /// the address comparison in operator ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            var instance = obj as global::GarroNo.ICRPageEvents;
            return !ReferenceEquals(instance, null) && instance == this;
        }

        /// <summary>
        /// Hashing the same address that Equals compares keeps wrappers that are equal in the same
        /// hash bucket.
        /// </summary>
        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public unsafe abstract partial class IImagePasswordCallback : IDisposable
    {
        /// <summary>
        /// The same single vtable-pointer layout as ICRPageEvents.__Internal. The constructor sizes
        /// its allocation from it.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImagePasswordCallback@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImagePasswordCallback@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The returned string becomes the native password output. IsResultValid is read from the
        /// native flag and written back to it after the call.
        /// </summary>
        public abstract string GetPassword(bool OwnerNeeded, ref bool IsResultValid);
    }

    public unsafe abstract partial class IImagePasswordCallback : IDisposable
    {
        /// <summary>
        /// Weak address-to-wrapper map for password callbacks. It follows the same lookup rules as
        /// ICRPageEvents.NativeToManagedMap.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.IImagePasswordCallback>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.IImagePasswordCallback>>();

        /// <summary>
        /// Pins callback objects only while the native count is above zero.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IImagePasswordCallback> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IImagePasswordCallback>();

        private protected int __PointerAdjustment;

        private static Delegates.Func_int_IntPtr_short_shortPtr_charPtrPtr _GetPasswordDelegateInstance;

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        internal static GarroNo.IImagePasswordCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IImagePasswordCallbackInternal((IImagePasswordCallback.__Internal*) native, skipVTables, false);
        }

        internal static GarroNo.IImagePasswordCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IImagePasswordCallbackInternal((IImagePasswordCallback.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Strict lookup for hooks. It throws on an unknown address or a collected wrapper, and it
        /// re-runs SetupVTables(false) for objects that own their native block.
        /// </summary>
        internal static GarroNo.IImagePasswordCallback __GetInstance(IntPtr native)
        {
            global::System.WeakReference<IImagePasswordCallback> __result0;
            IImagePasswordCallback __result1;
            if (!NativeToManagedMap.TryGetValue(native, out __result0) || !__result0.TryGetTarget(out __result1))
                throw new global::System.Exception("No managed instance was found");
            if (__result1.__ownsNativeInstance)
                __result1.SetupVTables(false);
            return __result1;
        }

        /// <summary>
        /// Null for zero, a reused wrapper on a hit, and otherwise a new registered wrapper. The
        /// count is raised on every path except a hit from a hook.
        /// </summary>
        internal static GarroNo.IImagePasswordCallback __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            global::System.WeakReference<IImagePasswordCallback> __result0;
            IImagePasswordCallback __result;
            if (NativeToManagedMap.TryGetValue(native, out __result0) && __result0.TryGetTarget(out __result))
            {
                if (!calledFromHook)
                    __result.__AddrefCallsCount++;
                return __result;
            }
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native, false);
            else
                __result = __CreateInstanceNoHook(native, false);
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IImagePasswordCallback @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<GarroNo.IImagePasswordCallback>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IImagePasswordCallback> __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
        }

        internal global::System.IntPtr __Instance { get; private protected set; }

        private volatile uint __ExternalReferencesCount = 0U;

        protected volatile uint __AddrefCallsCount = 0U;

        /// <summary>
        /// Same order as the ICRPageEvents constructor: allocate, mark owned, register, then set up
        /// vtables.
        /// </summary>
        protected IImagePasswordCallback()
        {
            __Instance = Marshal.AllocHGlobal(sizeof (__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IImagePasswordCallback");
        }

        ~IImagePasswordCallback()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Skipped while any native reference remains, so a password callback still held natively
        /// is not disposed.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// OwnerNeeded arrives as a native short and is converted to bool. IsResultValid is
        /// dereferenced without a check and copied back after the call. The handler's string is
        /// assigned to the by-ref Password for the native caller. The hook returns 0 whatever the
        /// handler decides.
        /// </summary>
        private static int _GetPasswordDelegateHook(IntPtr __instance, short OwnerNeeded, short* IsResultValid, ref string Password)
        {
            var __target = __GetInstance(__instance);
            var _IsResultValid = VariantBool.VBoolToBool(*IsResultValid);
            Password = ((global::GarroNo.IImagePasswordCallback)__target).GetPassword(VariantBool.VBoolToBool(OwnerNeeded), ref _IsResultValid);
            *IsResultValid = VariantBool.BoolToVBool(_IsResultValid);
            return 0;
        }

        /// <summary>
        /// Reference counting matches the ICRPageEvents hook: the step from 0 to 1 stores the
        /// object in the hard map.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = ++((global::GarroNo.IImagePasswordCallback)__target).__ExternalReferencesCount;
                if (__result0 == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return __result0;
            }
        }

        /// <summary>
        /// When the count reaches zero the hard-map entry is removed.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = --((global::GarroNo.IImagePasswordCallback)__target).__ExternalReferencesCount;
                if (__result0 == 0)
                    NativeToManagedHardMap.TryRemove(__instance, out global::GarroNo.IImagePasswordCallback __dummy);
                return __result0;
            }
        }

        /// <summary>
        /// Accepts no interface id at all. For a non-null obj it writes null and returns a failure
        /// code, and it never calls AddRef.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [MarshalAs (UnmanagedType.LPStruct)] System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
                return -2147467261;
            *(void**)obj = null;
            return -2147467262;
        }

        public static bool operator ==(IImagePasswordCallback obj1, IImagePasswordCallback obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IImagePasswordCallback obj1, IImagePasswordCallback obj2) => !(obj1 == obj2);

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            var instance = obj as global::GarroNo.IImagePasswordCallback;
            return !ReferenceEquals(instance, null) && instance == this;
        }

        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public unsafe abstract partial class ISplitRegion : IDisposable
    {
        /// <summary>
        /// Weak map shared by all ISplitRegion wrappers. This class has no hard map and no native
        /// reference count.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.ISplitRegion>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, global::System.WeakReference<GarroNo.ISplitRegion>>();

        private protected int __PointerAdjustment;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetSourceRegionDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetSourcePageIndexDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCurrentPageIndexDelegateInstance;

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        internal static GarroNo.ISplitRegion __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISplitRegionInternal((ISplitRegion.__Internal*) native, skipVTables, false);
        }

        internal static GarroNo.ISplitRegion __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISplitRegionInternal((ISplitRegion.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Same rules as the other classes: null for zero, reuse on a live hit, and otherwise
        /// create and register. The count is raised unless a hook hits an existing entry.
        /// </summary>
        internal static GarroNo.ISplitRegion __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            global::System.WeakReference<ISplitRegion> __result0;
            ISplitRegion __result;
            if (NativeToManagedMap.TryGetValue(native, out __result0) && __result0.TryGetTarget(out __result))
            {
                if (!calledFromHook)
                    __result.__AddrefCallsCount++;
                return __result;
            }
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native, false);
            else
                __result = __CreateInstanceNoHook(native, false);
            __result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, __result);
            return __result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.ISplitRegion @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<GarroNo.ISplitRegion>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<ISplitRegion> __dummy;
            NativeToManagedMap.TryRemove(__Instance, out __dummy);
        }

        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Raised on each non-hook acquisition through __GetOrCreateInstance.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~ISplitRegion()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Disposes unconditionally. Unlike the callback classes there is no native reference count
        /// to wait for.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Calls the abstract getter on every read. Nothing is cached, so each access goes to the
        /// implementation again.
        /// </summary>
        public int SourcePageIndex
        {
            get
            {
                return GetSourcePageIndex();
            }
        }

        public int CurrentPageIndex
        {
            get
            {
                return GetCurrentPageIndex();
            }
        }

        public GarroNo.IRegion SourceRegion
        {
            get
            {
                return GetSourceRegion();
            }
        }

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// A native call through this hook gets a failure code and Result is left untouched. The
        /// managed properties call the abstract getters directly and do not use these hooks.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static int _GetSourceRegionDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static unsafe int _GetSourcePageIndexDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static unsafe int _GetCurrentPageIndexDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        public static bool operator ==(ISplitRegion obj1, ISplitRegion obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ISplitRegion obj1, ISplitRegion obj2) => !(obj1 == obj2);

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            var instance = obj as global::GarroNo.ISplitRegion;
            return !ReferenceEquals(instance, null) && instance == this;
        }

        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public unsafe abstract partial class ISplitRegion : IDisposable
    {
        /// <summary>
        /// One vtable-pointer slot, as in the other wrapper layouts.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISplitRegion@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISplitRegion@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Implemented by subclasses. The Application property returns whatever this produces.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        public abstract GarroNo.IRegion GetSourceRegion();

        public abstract int GetSourcePageIndex();

        public abstract int GetCurrentPageIndex();
    }

    public unsafe abstract partial class ISplitRegions : global::GarroNo.IEnumerable, System.IDisposable
    {
        /// <summary>
        /// Held statically, so the delegates live as long as the type.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static Delegates.Func_int_IntPtr_int_intPtr _GetSourcePageIndexDelegateInstance;

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        internal static GarroNo.ISplitRegions __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISplitRegionsInternal((ISplitRegions.__Internal*) native, skipVTables, false);
        }

        internal static GarroNo.ISplitRegions __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ISplitRegionsInternal((ISplitRegions.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Looks up IEnumerable's shared map. A live hit is reused only if it is already an
        /// ISplitRegions. A pointer wrapped as some other IEnumerable type gets a new ISplitRegions
        /// wrapper, which is registered through IEnumerable.__RegisterManagedInstance.
        /// </summary>
        internal static GarroNo.ISplitRegions __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            global::System.WeakReference<global::GarroNo.IEnumerable> __result0;
            global::GarroNo.IEnumerable __result;
            if (global::GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out __result0) && __result0.TryGetTarget(out __result))
            {
                if (__result is global::GarroNo.ISplitRegions)
                {
                    if (!calledFromHook)
                        ((global::GarroNo.ISplitRegions) __result).__AddrefCallsCount++;
                    return (global::GarroNo.ISplitRegions) __result;
                }
            }
            if (calledFromHook)
                __result = __CreateInstanceFromHook(native, false);
            else
                __result = __CreateInstanceNoHook(native, false);
            ((global::GarroNo.ISplitRegions) __result).__AddrefCallsCount++;
            global::GarroNo.IEnumerable.__RegisterManagedInstance(native, __result);
            return (global::GarroNo.ISplitRegions) __result;
        }

        /// <summary>
        /// IndexerName makes the indexer appear as Element in metadata. Every read forwards to
        /// GetElement with the index unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName ("Element")]
        public GarroNo.ISplitRegion this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Read from GetCount on every access.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Native calls through any of these hooks get a failure code with Result unwritten.
        /// Managed callers reach the abstract methods directly.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static unsafe int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return -2147467263;
        }

        private static unsafe int _GetSourcePageIndexDelegateHook(IntPtr __instance, int Index, int* Result)
        {
            return -2147467263;
        }

        /// <summary>
        /// Both null gives true and one null gives false. Otherwise the native addresses are
        /// compared.
        /// </summary>
        public static bool operator ==(ISplitRegions obj1, ISplitRegions obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ISplitRegions obj1, ISplitRegions obj2) => !(obj1 == obj2);

        /// <summary>
        /// Non-ISplitRegions objects compare false. Otherwise the address comparison decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
                return false;
            var instance = obj as global::GarroNo.ISplitRegions;
            return !ReferenceEquals(instance, null) && instance == this;
        }

        public override int GetHashCode() => __Instance.GetHashCode();

        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISplitRegions@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISplitRegions@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Backs the Element indexer, which passes its index through unchanged.
        /// </summary>
        public abstract GarroNo.ISplitRegion GetElement(int Index);

        public abstract GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        public abstract GarroNo.ISplitRegion Item(int Index);

        /// <summary>
        /// Takes an element index, unlike ISplitRegion.GetSourcePageIndex, which takes no argument.
        /// </summary>
        public abstract int GetSourcePageIndex(int Index);
    }

    public unsafe abstract partial class ICRPageEvents : IDisposable
    {
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// Set by the managed constructor for objects whose native block it allocated.
        /// __GetInstance re-runs SetupVTables only when it is true.
        /// </summary>
        private protected bool __ownsNativeInstance;
    }

    public unsafe abstract partial class IImagePasswordCallback : IDisposable
    {
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// True only for password callbacks whose native block the managed constructor allocated.
        /// </summary>
        private protected bool __ownsNativeInstance;
    }

    public unsafe abstract partial class ISplitRegion : IDisposable
    {
        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// ISplitRegion shows no constructor here that sets this flag.
        /// </summary>
        private protected bool __ownsNativeInstance;
    }
}
