/*
 * Wraps a native object whose memory starts with one vtable pointer and exposes its ALTO export
 * settings as managed properties that forward to abstract Get/Put methods, with instances built as
 * IAltoExportParamsInternal. A static weak-reference map from native address to wrapper lets
 * __GetOrCreateInstance return the same wrapper for one address while it is still alive. Equality
 * and hashing both use that address, so two wrappers over one native object compare equal. Beside
 * this sits a set of static hook methods, each with a delegate field, and each hook returns one
 * fixed constant without reading its arguments.
 */
namespace GarroNo
{
    using System;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;

    public unsafe abstract partial class IAltoExportParams : global::System.IDisposable
    {
        /// <summary>
        /// Matches the native object's first 8 bytes: the only field is the vtable pointer at
        /// offset 0, so this struct can be read directly over a native instance.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds to the native library by exact entry-point name using cdecl; it takes a raw
            /// pointer and returns a raw pointer.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IAltoExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same binding pattern as ctor, with a second pointer argument, _0.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                 EntryPoint="??0IAltoExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private protected int __PointerAdjustment;
        /// <summary>
        /// One map per class, static and shared across threads; values are weak references, so an
        /// entry here never keeps a wrapper from being collected.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IAltoExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IAltoExportParams>>();
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// Native address this wrapper stands for; it is the key for the map and the basis of ==,
        /// Equals and GetHashCode.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Always builds a fresh IAltoExportParamsInternal, passing false as the last argument; it
        /// neither checks nor updates the map, so identity reuse only comes from
        /// __GetOrCreateInstance.
        /// </summary>
        internal static IAltoExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAltoExportParamsInternal((void*) native, skipVTables, false);
        }

        /// <summary>
        /// Differs from __CreateInstanceNoHook only by passing true as the last argument.
        /// </summary>
        internal static IAltoExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IAltoExportParamsInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address; otherwise reuses a live wrapper from the map or
        /// creates, counts and registers a new one.
        /// </summary>
        internal static IAltoExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            // A hit counts only if the weak target is still alive; if it was collected, control
            // falls through and the new wrapper's registration overwrites the stale entry.
            if (NativeToManagedMap.TryGetValue(native, out var _fromMap) && _fromMap.TryGetTarget(out var _fromMapTarget))
            {
                // Hook callers get the existing wrapper without a count bump. Example: two
                // ordinary lookups of one address give a count of 2, and a hook lookup afterwards
                // leaves it at 2.
                if (!calledFromHook)
                    _fromMapTarget.__AddrefCallsCount++;
                return _fromMapTarget;
            }
            IAltoExportParams __result0;
            if (calledFromHook)
                __result0 = IAltoExportParams.__CreateInstanceFromHook(native);
            else
                __result0 = IAltoExportParams.__CreateInstanceNoHook(native);

            // A newly created wrapper is counted once on both paths, hook or not.
            __result0.__AddrefCallsCount++;
            // After this, later lookups of native return this same object for as long as it stays
            // alive.
            IAltoExportParams.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IAltoExportParams managed)
        {
            // Indexer assignment replaces any existing entry for the address instead of failing on
            // a duplicate key.
            IAltoExportParams.NativeToManagedMap[native] = new WeakReference<IAltoExportParams>(managed);
        }

        /// <summary>
        /// Removes the entry stored under this wrapper's __Instance; if there is none, TryRemove
        /// just returns false.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<GarroNo.IAltoExportParams> w;
            IAltoExportParams.NativeToManagedMap.TryRemove(__Instance, out w);
        }

        /// <summary>
        /// Counts how often __GetOrCreateInstance handed this wrapper out; volatile, so other
        /// threads read the latest stored value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only if Dispose() was not called, and passes false so the overload can tell
        /// finalizer cleanup from explicit disposal.
        /// </summary>
        ~IAltoExportParams()
        {
            this.Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After explicit disposal the finalizer is cancelled, so Dispose(false) does not run
            // later on this object.
            global::System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Read-only, because there is no Put counterpart; every read calls GetApplication again
        /// and nothing is cached.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>
        /// Getter and setter forward straight to the abstract pair, so every access reaches the
        /// implementation.
        /// </summary>
        public FontFormattingModeEnum FontFormattingMode
        {
            get
            {
                return GetFontFormattingMode();
            }

            set
            {
                PutFontFormattingMode(value);
            }
        }

        public bool WriteNondeskewedCoordinates
        {
            get
            {
                return GetWriteNondeskewedCoordinates();
            }

            set
            {
                PutWriteNondeskewedCoordinates(value);
            }
        }

        public AltoVersionEnum AltoVersion
        {
            get
            {
                return GetAltoVersion();
            }

            set
            {
                PutAltoVersion(value);
            }
        }

        #region Virtual Methods
        /// <summary>
        /// The properties above are thin views over the Get/Put pairs here; the other members
        /// (file, memory and XML load/save, CopyFrom) have no property form.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract void CopyFrom(AltoExportParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract FontFormattingModeEnum GetFontFormattingMode();

        public abstract void PutFontFormattingMode(FontFormattingModeEnum Value);

        public abstract bool GetWriteNondeskewedCoordinates();

        public abstract void PutWriteNondeskewedCoordinates(bool Value);

        public abstract void SaveToXML(string Path);

        public abstract void LoadFromXML(string Path);

        public abstract AltoVersionEnum GetAltoVersion();

        public abstract void PutAltoVersion(AltoVersionEnum Value);
        #endregion

        #region Virtual Table Hooks

        /// <summary>
        /// Static, so it is shared by every wrapper of this class; it starts null.
        /// </summary>
        static void*[] __ManagedVTables = null;

        // Must ensure the delegate instances are not collected until the native side is done using them
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        /// <summary>
        /// Results travel through the pointer argument and the int is a status; this hook writes
        /// nothing through Result and returns the same constant as every other hook in the file.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;
        static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;
        static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;
        static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;
        static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_FontFormattingModeEnumPtr _GetFontFormattingModeDelegateInstance;
        /// <summary>
        /// Enum getters take a typed pointer for the result on this side, while the managed
        /// GetFontFormattingMode returns the enum directly.
        /// </summary>
        static int _GetFontFormattingModeDelegateHook(global::System.IntPtr __instance, GarroNo.FontFormattingModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_FontFormattingModeEnum _PutFontFormattingModeDelegateInstance;
        static int _PutFontFormattingModeDelegateHook(global::System.IntPtr __instance, GarroNo.FontFormattingModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWriteNondeskewedCoordinatesDelegateInstance;
        /// <summary>
        /// On this side a bool is carried as short: the getter takes short* and the setter takes
        /// short, even though WriteNondeskewedCoordinates is bool.
        /// </summary>
        static int _GetWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_short _PutWriteNondeskewedCoordinatesDelegateInstance;
        static int _PutWriteNondeskewedCoordinatesDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;
        static int _SaveToXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;
        static int _LoadFromXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_AltoVersionEnumPtr _GetAltoVersionDelegateInstance;
        static int _GetAltoVersionDelegateHook(global::System.IntPtr __instance, GarroNo.AltoVersionEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        static Delegates.Func_int_IntPtr_GarroNo_AltoVersionEnum _PutAltoVersionDelegateInstance;
        static int _PutAltoVersionDelegateHook(global::System.IntPtr __instance, GarroNo.AltoVersionEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Static and shared by all wrappers, like __ManagedVTables; it is left at its default null
        /// here.
        /// </summary>
        static void*[] _Thunks;
        #endregion

        /// <summary>
        /// Two nulls are equal, exactly one null is unequal, and otherwise the native addresses
        /// decide. Example: two wrappers with __Instance 0x1000 are equal even when they are
        /// different managed objects.
        /// </summary>
        public static bool operator==(IAltoExportParams obj1, IAltoExportParams obj2)
        {

            // Casting to object uses reference comparison and avoids recursing into this operator.
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }
            else if ((object)obj1 == null != ((object)obj2 == null))
            {
                return false;
            }
            else return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IAltoExportParams obj1, IAltoExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Returns false for null and for any object that is not an IAltoExportParams; otherwise it
        /// defers to == and therefore to address comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var result = obj as IAltoExportParams;
            return result != (IAltoExportParams) null && result == this;
        }

        /// <summary>
        /// Hashes the same address that == compares, so wrappers that are equal also hash alike in
        /// dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
