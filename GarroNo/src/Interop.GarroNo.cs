/*
 * Four abstract classes wrap COM-style native objects from the GarroNo library: a scan source, a
 * collection of sources, a capability set and a scan callback. IScanSource,
 * IScanSourceCapabilities and IScanCallback each keep a static map from a native pointer to a
 * weakly held wrapper, and IScanSources looks up IEnumerable.NativeToManagedMap, so
 * __GetOrCreateInstance hands back the same wrapper for the same pointer and counts non-hook
 * lookups in __AddrefCallsCount. Equality and hashing go by the native pointer __Instance, not by
 * managed identity. In the first three classes every delegate hook returns a failing HRESULT, and
 * callers reach the abstract getters through plain property wrappers. IScanCallback allocates its
 * own native block and routes native calls to its managed overrides through __GetInstance, and its
 * AddRef and Release hooks keep a strong reference while native code holds the object.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public abstract unsafe partial class IScanSource : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The native object's first pointer-sized field holds its vtable pointer, and Size = 8
            /// means the struct holds only that pointer when IntPtr is 8 bytes wide.
            /// IScanCallback's constructor allocates exactly sizeof(__Internal) bytes based on this
            /// layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor bind by exact export name with the Cdecl convention, so a renamed
            /// export breaks these bindings at the first call. The first takes the memory to
            /// construct into, and the second also takes a source instance to copy from.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSource@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSource@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak references let a registered wrapper still be collected, so every lookup must also
        /// succeed at TryGetTarget. An entry whose target has been collected counts as a miss and
        /// is overwritten on the next registration. The concurrent dictionary allows lookups and
        /// registrations from several threads.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanSource>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanSource>>();
        
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// This is the native pointer the wrapper stands for. The equality operators, Equals and
        /// GetHashCode all compare or hash this value, so two wrappers over one pointer count as
        /// equal.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// This is set when the wrapper allocated the native memory itself, as IScanCallback's
        /// constructor does.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The wrapper is created over the raw pointer with the last constructor flag false and is
        /// not put in the map. Callers that need reuse go through __GetOrCreateInstance instead.
        /// </summary>
        internal static IScanSource __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourceInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// This matches __CreateInstanceNoHook but passes true as the last flag, for wrappers made
        /// while handling a call that came from native code.
        /// </summary>
        internal static IScanSource __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourceInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// A zero pointer yields null. Example: the first call for pointer P with calledFromHook
        /// false creates a wrapper, raises its count from 0 to 1 and registers it, and a second
        /// call finds the live entry, raises the count to 2 and returns the same object. A call
        /// from a hook on an existing wrapper returns it without counting, but a freshly created
        /// wrapper is counted either way.
        /// </summary>
        internal static IScanSource __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            // Both the dictionary hit and TryGetTarget must succeed. When the target has been
            // collected, control falls through and a new wrapper replaces the dead entry.
            if (NativeToManagedMap.TryGetValue(native, out var t) && t.TryGetTarget(out var fproxy))
            {
                if (!calledFromHook)
                    fproxy.__AddrefCallsCount++;
                return fproxy;
            }
            var result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// The indexer assignment replaces any existing entry for the same pointer, so the wrapper
        /// registered last is the one that later lookups return.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IScanSource managed)
        {
            NativeToManagedMap[native] = new WeakReference<IScanSource>(managed);
        }

        /// <summary>
        /// This removes the entry keyed by this wrapper's __Instance and discards the result, and
        /// an absent key is not an error.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var t);
        }

        /// <summary>
        /// This counts the times __GetOrCreateInstance handed this wrapper to a non-hook caller,
        /// plus one for the call that created it.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// This hook and the other hooks in this class return a negative, failing HRESULT and never
        /// write through Result. A native caller that reaches one of these slots therefore gets an
        /// error and no output.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNameDelegateInstance;

        /// <summary>
        /// Result is a ref string, but the hook leaves it unchanged and reports failure the same
        /// way as the other hooks.
        /// </summary>
        private static int _GetNameDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ScanSourceApiTypeEnumPtr _GetApiTypeDelegateInstance;

        private static int _GetApiTypeDelegateHook(IntPtr __instance, GarroNo.ScanSourceApiTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ScanSourceStatusEnumPtr _GetStatusDelegateInstance;

        private static int _GetStatusDelegateHook(IntPtr __instance, GarroNo.ScanSourceStatusEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetCapabilitiesDelegateInstance;

        private static int _GetCapabilitiesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetScanSettingsDelegateInstance;

        private static int _GetScanSettingsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetAvailableUserInterfaceTypesDelegateInstance;

        private static int _GetAvailableUserInterfaceTypesDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_charPtr_IntPtr_IntPtr _ScanDelegateInstance;

        /// <summary>
        /// The native Scan slot passes the folder as a string and the callback as a raw pointer.
        /// The hook reads neither and fails at once.
        /// </summary>
        private static int _ScanDelegateHook(IntPtr __instance, GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, IntPtr callback, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ScanSourceUITypeEnum_charPtr_IntPtr _BeginScanDelegateInstance;

        private static int _BeginScanDelegateHook(IntPtr __instance, GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, IntPtr Callback)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _CancelScanDelegateInstance;

        private static int _CancelScanDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ResetSettingsDelegateInstance;

        private static int _ResetSettingsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The finalizer passes disposing false. Dispose() passes true and then suppresses
        /// finalization, so the finalizer does not run cleanup a second time for a disposed
        /// wrapper.
        /// </summary>
        ~IScanSource()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Application forwards to this override on every read and caches nothing, so each property
        /// access calls the implementation again. The same holds for every property wrapper in
        /// these classes.
        /// </summary>
        public abstract GarroNo.IEngine GetApplication();

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract string GetName();

        public string Name
        {
            get
            {
                return GetName();
            }
        }

        public abstract GarroNo.ScanSourceApiTypeEnum GetApiType();

        public GarroNo.ScanSourceApiTypeEnum ApiType
        {
            get
            {
                return GetApiType();
            }
        }

        public abstract GarroNo.ScanSourceStatusEnum GetStatus();

        public GarroNo.ScanSourceStatusEnum Status
        {
            get
            {
                return GetStatus();
            }
        }

        public abstract GarroNo.IScanSourceCapabilities GetCapabilities();

        public GarroNo.IScanSourceCapabilities Capabilities
        {
            get
            {
                return GetCapabilities();
            }
        }

        public abstract GarroNo.ScanSourceSettings GetScanSettings();

        public GarroNo.ScanSourceSettings ScanSettings
        {
            get
            {
                return GetScanSettings();
            }
        }

        /// <summary>
        /// The result is a plain int rather than ScanSourceUITypeEnum, so callers must read its
        /// bits themselves.
        /// </summary>
        public abstract int GetAvailableUserInterfaceTypes();

        public int AvailableUserInterfaceTypes
        {
            get
            {
                return GetAvailableUserInterfaceTypes();
            }
        }

        /// <summary>
        /// Scan returns a string collection and takes the callback as a managed IScanCallback. The
        /// matching native hook receives the callback as an IntPtr and writes the result through an
        /// out pointer.
        /// </summary>
        public abstract GarroNo.IStringsCollection Scan(GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, GarroNo.IScanCallback callback);

        public abstract void BeginScan(GarroNo.ScanSourceUITypeEnum UserInterfaceType, string Folder, GarroNo.IScanCallback Callback);

        public abstract void ResetSettings();

        public abstract void CancelScan();

        /// <summary>
        /// Two nulls are equal, and exactly one null is unequal. Otherwise the native pointers
        /// decide, so distinct wrapper objects over the same pointer P compare equal.
        /// </summary>
        public static bool operator ==(IScanSource obj1, IScanSource obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }

            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IScanSource obj1, IScanSource obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// An object that is not an IScanSource yields false through the as cast, and anything else
        /// is decided by the == operator above.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            var r = obj as IScanSource;
            return r is not null && r == this;
        }

        /// <summary>
        /// The hash comes from the same pointer that equality compares, so equal wrappers always
        /// hash alike and can share a dictionary key.
        /// </summary>
        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public abstract unsafe partial class IScanSources : IEnumerable, IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// As in the other wrappers, this is the vtable pointer at offset 0 of an 8-byte
            /// layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSources@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSources@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// The new IScanSourcesInternal over the raw pointer is not registered, and
        /// __GetOrCreateInstance is the path that registers it.
        /// </summary>
        internal static IScanSources __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourcesInternal((void*) native, skipVTables, false);
        }

        internal static IScanSources __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourcesInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// The lookup goes to IEnumerable.NativeToManagedMap and reuses an entry only if it is an
        /// IScanSources. For example, if pointer P is already mapped to some other IEnumerable
        /// wrapper, a new IScanSources wrapper is created, counted and registered for P.
        /// </summary>
        internal static IScanSources __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (IEnumerable.NativeToManagedMap.TryGetValue(native, out var t) && t.TryGetTarget(out var fproxy))
            {
                // The map's value type is wider than IScanSources, so the type test must pass
                // before the cast and the count increment.
                if (fproxy is IScanSources)
                {
                    if (!calledFromHook)
                        ((IScanSources)fproxy).__AddrefCallsCount++;
                    return (IScanSources) fproxy;
                }
            }
            var result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            ((IScanSources)result).__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return (IScanSources) result;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;

        /// <summary>
        /// This hook and every other hook in this class return a negative, failing HRESULT without
        /// writing any output.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;

        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;

        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;

        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// IndexerName renames the compiled indexer property to Element. Under the default name it
        /// would take Item, which is already the name of the Item(int) method declared below. In
        /// C#, sources[i] calls GetElement(i).
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.IScanSource this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }

        public abstract GarroNo.IScanSource GetElement(int Index);

        public abstract GarroNo.IEngine GetApplication();

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Count calls GetCount on each read, so loops that test Count run the override once per
        /// pass.
        /// </summary>
        public abstract int GetCount();

        public int Count
        {
            get
            {
                return GetCount();
            }
        }

        /// <summary>
        /// Item is a separate abstract method, not the indexer, so implementations supply both Item
        /// and GetElement.
        /// </summary>
        public abstract GarroNo.IScanSource Item(int Index);

        /// <summary>
        /// Equality by native pointer, with nulls handled first, works the same way as in
        /// IScanSource.
        /// </summary>
        public static bool operator ==(IScanSources obj1, IScanSources obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }

            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IScanSources obj1, IScanSources obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            var r = obj as IScanSources;
            return r is not null && r == this;
        }

        /// <summary>
        /// The hash is taken from __Instance so that it agrees with the pointer-based ==.
        /// </summary>
        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public abstract unsafe partial class IScanSourceCapabilities : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// Only the vtable pointer lives in this 8-byte native layout.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSourceCapabilities@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanSourceCapabilities@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// This map holds its wrappers weakly, so a hit also requires TryGetTarget to succeed
        /// before the wrapper is reused.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanSourceCapabilities>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanSourceCapabilities>>();
        
        private protected void*[] __OriginalVTables;

        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The wrapper is built without registration, with the last flag false.
        /// </summary>
        internal static IScanSourceCapabilities __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourceCapabilitiesInternal((void*) native, skipVTables, false);
        }

        internal static IScanSourceCapabilities __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanSourceCapabilitiesInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Zero gives null, a live map entry is reused and counted unless calledFromHook is set,
        /// and otherwise a wrapper is created, counted once and registered.
        /// </summary>
        internal static IScanSourceCapabilities __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var t) && t.TryGetTarget(out var fproxy))
            {
                if (!calledFromHook)
                    fproxy.__AddrefCallsCount++;
                return fproxy;
            }
            var result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IScanSourceCapabilities managed)
        {
            NativeToManagedMap[native] = new WeakReference<IScanSourceCapabilities>(managed);
        }

        /// <summary>
        /// This removes the entry keyed by __Instance, and a missing key is ignored.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var t);
        }

        protected volatile uint __AddrefCallsCount;

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Every capability hook in this class returns a negative, failing HRESULT and leaves its
        /// result pointer unwritten.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetResolutionsDelegateInstance;

        private static int _GetResolutionsDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetColorModesDelegateInstance;

        private static int _GetColorModesDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetBrightnessControlsDelegateInstance;

        private static int _GetBrightnessControlsDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetPaperSizesDelegateInstance;

        private static int _GetPaperSizesDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetPaperFeedModesDelegateInstance;

        private static int _GetPaperFeedModesDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetHasDuplexModeDelegateInstance;

        /// <summary>
        /// The native slots for yes/no capabilities pass a short pointer, while the managed getters
        /// such as GetHasDuplexMode return bool.
        /// </summary>
        private static int _GetHasDuplexModeDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetMaxPaperWidthDelegateInstance;

        private static int _GetMaxPaperWidthDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetMaxPaperHeightDelegateInstance;

        private static int _GetMaxPaperHeightDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetRotationEnabledDelegateInstance;

        private static int _GetRotationEnabledDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetRotationAnglesDelegateInstance;

        private static int _GetRotationAnglesDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_ScanColorModeEnum_intPtr _GetCompressionsDelegateInstance;

        /// <summary>
        /// This slot takes a ScanColorModeEnum argument before the result pointer, because the
        /// compression set is asked per color mode.
        /// </summary>
        private static int _GetCompressionsDelegateHook(IntPtr __instance, GarroNo.ScanColorModeEnum ColorMode, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDiscardBlankPagesSupportedDelegateInstance;

        private static int _GetDiscardBlankPagesSupportedDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectSkewSupportedDelegateInstance;

        private static int _GetCorrectSkewSupportedDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The finalizer runs the non-disposing path, and Dispose() runs the disposing path and
        /// then suppresses finalization.
        /// </summary>
        ~IScanSourceCapabilities()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public abstract GarroNo.IEngine GetApplication();

        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        public abstract GarroNo.IIntsCollection GetResolutions();

        public GarroNo.IIntsCollection Resolutions
        {
            get
            {
                return GetResolutions();
            }
        }

        /// <summary>
        /// ColorModes, BrightnessControls, PaperFeedModes and RotationAngles are plain ints, and
        /// the code gives them no enum type.
        /// </summary>
        public abstract int GetColorModes();

        public int ColorModes
        {
            get
            {
                return GetColorModes();
            }
        }

        public abstract int GetBrightnessControls();

        public int BrightnessControls
        {
            get
            {
                return GetBrightnessControls();
            }
        }

        public abstract GarroNo.IIntsCollection GetPaperSizes();

        public GarroNo.IIntsCollection PaperSizes
        {
            get
            {
                return GetPaperSizes();
            }
        }

        public abstract int GetPaperFeedModes();

        public int PaperFeedModes
        {
            get
            {
                return GetPaperFeedModes();
            }
        }

        public abstract bool GetHasDuplexMode();

        public bool HasDuplexMode
        {
            get
            {
                return GetHasDuplexMode();
            }
        }

        public abstract int GetMaxPaperWidth();

        public int MaxPaperWidth
        {
            get
            {
                return GetMaxPaperWidth();
            }
        }

        public abstract int GetMaxPaperHeight();

        public int MaxPaperHeight
        {
            get
            {
                return GetMaxPaperHeight();
            }
        }

        public abstract bool GetRotationEnabled();

        public bool RotationEnabled
        {
            get
            {
                return GetRotationEnabled();
            }
        }

        public abstract int GetRotationAngles();

        public int RotationAngles
        {
            get
            {
                return GetRotationAngles();
            }
        }

        /// <summary>
        /// This getter takes a color mode, so it has no property wrapper and keeps the get_ prefix.
        /// </summary>
        public abstract int get_Compressions(GarroNo.ScanColorModeEnum ColorMode);

        public abstract bool GetDiscardBlankPagesSupported();

        public bool DiscardBlankPagesSupported
        {
            get
            {
                return GetDiscardBlankPagesSupported();
            }
        }

        public abstract bool GetCorrectSkewSupported();

        public bool CorrectSkewSupported
        {
            get
            {
                return GetCorrectSkewSupported();
            }
        }

        /// <summary>
        /// Equality here compares native pointers after the null checks, exactly as the other
        /// wrappers do.
        /// </summary>
        public static bool operator ==(IScanSourceCapabilities obj1, IScanSourceCapabilities obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }

            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IScanSourceCapabilities obj1, IScanSourceCapabilities obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            var r = obj as IScanSourceCapabilities;
            return r is not null && r == this;
        }

        /// <summary>
        /// The hash agrees with equality because both use __Instance.
        /// </summary>
        public override int GetHashCode() => __Instance.GetHashCode();
    }

    public abstract unsafe partial class IScanCallback : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The vtable pointer occupies the whole 8-byte block that the constructor allocates.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanCallback@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IScanCallback@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanCallback>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IScanCallback>>();
        /// <summary>
        /// Holding a strong reference keeps the wrapper alive while native code holds it. AddRef
        /// adds the entry when the external count goes from 0 to 1, and Release removes it when the
        /// count returns to 0, so the weak map alone then decides the wrapper's lifetime.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IScanCallback> NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, IScanCallback>();
        
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// For wrappers made by the protected constructor, this is the AllocHGlobal block, which
        /// also serves as the key in both maps.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        internal static IScanCallback __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanCallbackInternal((void*) native, skipVTables, false);
        }

        internal static IScanCallback __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IScanCallbackInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Unlike __GetOrCreateInstance, this never creates a wrapper: it throws if the pointer has
        /// no live entry. When the wrapper owns its native block, SetupVTables(false) runs again on
        /// each call, and each hook below calls this method once per native call.
        /// </summary>
        internal static IScanCallback __GetInstance(IntPtr native)
        {
            if (!NativeToManagedMap.TryGetValue(native, out var t) || !t.TryGetTarget(out var fproxy))
                throw new global::System.Exception("No managed instance was found");

            if (fproxy.__ownsNativeInstance)
                fproxy.SetupVTables(false);
            return fproxy;
        }

        /// <summary>
        /// For a pointer already registered by the constructor, this returns that wrapper and
        /// counts the lookup unless calledFromHook is set.
        /// </summary>
        internal static IScanCallback __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            if (NativeToManagedMap.TryGetValue(native, out var t) && t.TryGetTarget(out var fproxy))
            {
                if (!calledFromHook)
                    fproxy.__AddrefCallsCount++;
                return fproxy;
            }
            var result = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IScanCallback managed)
        {
            NativeToManagedMap[native] = new WeakReference<IScanCallback>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out var t);
        }

        /// <summary>
        /// This is the number of native AddRef calls minus Release calls. While it is non-zero,
        /// Dispose() returns without doing anything, and the hard map keeps the wrapper reachable.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Registration happens before SetupVTables, so any hook that resolves this pointer through
        /// __GetInstance finds the wrapper rather than throwing.
        /// </summary>
        protected IScanCallback()
        {
            // AllocHGlobal returns uninitialized memory of sizeof(__Internal) bytes, and its
            // address becomes the identity used by equality and both maps.
            __Instance = Marshal.AllocHGlobal(sizeof(__Internal));
            __ownsNativeInstance = true;
            __RegisterManagedInstance(__Instance, this);
            // The flag passed to SetupVTables is true only when the runtime type's full name
            // equals "GarroNo.IScanCallback". For any concrete subclass it is false.
            SetupVTables(GetType().FullName == "GarroNo.IScanCallback");
        }

        ~IScanCallback()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Example: after one native AddRef the count is 1, so Dispose() returns early and
        /// finalization stays registered. After the matching Release brings it to 0, a later
        /// Dispose() disposes the object and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Setting Cancel to true in an override is written back to the native caller's flag by the
        /// hook below.
        /// </summary>
        public abstract void OnImageScanned(string SourceName, string path, ref bool Cancel);

        private static Delegates.Func_int_IntPtr_charPtr_charPtr_shortPtr _OnImageScannedDelegateInstance;

        /// <summary>
        /// The native caller must pass a valid Cancel pointer, because it is read before the
        /// override runs and written after it. The hook returns 0, the success HRESULT, after the
        /// override finishes. If __GetInstance throws, the override is not called and nothing is
        /// written back.
        /// </summary>
        private static int _OnImageScannedDelegateHook(IntPtr __instance, string SourceName, string path, short* Cancel)
        {
            var __target = __GetInstance(__instance);

            // The native flag is a short, so the VariantBool helpers convert it to bool for the
            // override and convert it back afterwards.
            var _Cancel = VariantBool.VBoolToBool(*Cancel);
            __target.OnImageScanned(SourceName, path, ref _Cancel);

            *Cancel = VariantBool.BoolToVBool(_Cancel);
            return 0;
        }

        public abstract void OnError(string SourceName, string Message);

        private static Delegates.Func_int_IntPtr_charPtr_charPtr _OnErrorDelegateInstance;

        /// <summary>
        /// The hook looks up the wrapper for the native pointer, forwards both strings to OnError
        /// and reports success with 0.
        /// </summary>
        private static int _OnErrorDelegateHook(IntPtr __instance, string SourceName, string Message)
        {
            var __target = __GetInstance(__instance);
            __target.OnError(SourceName, Message);
            return 0;
        }

        public abstract void OnScanComplete();

        private static Delegates.Func_int_IntPtr _OnScanCompleteDelegateInstance;

        /// <summary>
        /// This forwards to OnScanComplete and returns 0, and it throws before the call if the
        /// pointer has no live wrapper.
        /// </summary>
        private static int _OnScanCompleteDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            __target.OnScanComplete();
            return 0;
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// The method returns the new count. Example: going from 0 to 1 pins the wrapper in
        /// NativeToManagedHardMap and returns 1, while going from 1 to 2 returns 2 and leaves the
        /// map alone.
        /// </summary>
        internal static uint _AddRefDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                // Volatile does not make the increment atomic, so the lock keeps two AddRef calls on
                // different threads from reading the same value.
                var __result0 = ++__target.__ExternalReferencesCount;
                if (__result0 == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return __result0;
            }
        }

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;
        /// <summary>
        /// Example: going from 2 to 1 returns 1 and keeps the strong entry, while going from 1 to 0
        /// removes it and returns 0, so the wrapper can then be collected. A Release with the count
        /// already at 0 wraps to uint.MaxValue, which is not 0, so the map is left unchanged.
        /// </summary>
        private static uint _ReleaseDelegateHook(IntPtr __instance)
        {
            var __target = __GetInstance(__instance);
            lock (__target)
            {
                var __result0 = --__target.__ExternalReferencesCount;
                if (__result0 == 0)
                    NativeToManagedHardMap.TryRemove(__instance, out var _);
                return __result0;
            }
        }
        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;
        /// <summary>
        /// Every riid is refused and riid itself is never read, so no interface is ever handed out.
        /// A zero obj gets one failing code. Otherwise the hook writes a null pointer into *obj and
        /// returns a different failing code.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, IntPtr obj)
        {
            if (obj == IntPtr.Zero)
            {
                return unchecked((int) 0x80004003L);
            }
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int) 0x80004002L);
        }
        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;
        /// <summary>
        /// Two callbacks compare equal when they share a native block, with nulls handled first as
        /// in the other wrappers.
        /// </summary>
        public static bool operator ==(IScanCallback obj1, IScanCallback obj2)
        {
            if (obj1 is null && obj2 is null)
            {
                return true;
            }

            if ((obj1 is null) != (obj2 is null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IScanCallback obj1, IScanCallback obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            var r = obj as IScanCallback;
            return r is not null && r == this;
        }

        /// <summary>
        /// The hash uses the AllocHGlobal address, matching the pointer-based equality above.
        /// </summary>
        public override int GetHashCode() => __Instance.GetHashCode();
    }
}
