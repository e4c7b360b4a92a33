/*
 * Lets managed code supply images to native batch processing by implementing GetNextImageFile,
 * IsEmpty and GetNextImageDocument. A derived class's constructor allocates the 8-byte native
 * object and registers it in a weak pointer-to-wrapper map. Native calls then enter through static
 * hooks that find the wrapper by pointer, call the abstract method and write the result into the
 * caller's out slot, adding a reference to any object handed out. The AddRef and Release hooks
 * keep a strong map entry while native references exist, and Dispose is skipped until they reach
 * zero. Equality and hashing use the native pointer.
 */
namespace GarroNo
{
    using global::System;
    using global::System.Runtime.InteropServices;
    using global::System.Security;

    /// <summary>Gets images for batch processing.</summary>
    public unsafe abstract partial class IImageSource : IDisposable
    {
        /// <summary>
        /// The native object is just a vtable pointer at offset 0, 8 bytes in all, which is also
        /// what the constructor allocates.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImageSource@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IImageSource@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Key into both maps and the only value ==, Equals and GetHashCode look at.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// The map is weak, so readers check TryGetTarget, because an entry can outlive its
        /// wrapper.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IImageSource>>
            NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IImageSource>>();

        /// <summary>
        /// Strong references held only while native code has AddRef-ed the wrapper. This keeps a
        /// managed image source from being collected while native processing still calls it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IImageSource>
            NativeToManagedHardMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, GarroNo.IImageSource>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;

        /// <summary>
        /// True only for wrappers that allocated their own native memory in the protected
        /// constructor. __GetInstance calls SetupVTables(false) on lookup only for those.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Both factories wrap an existing native pointer in IImageSourceInternal. The last
        /// argument tells it whether a hook made the request.
        /// </summary>
        internal static GarroNo.IImageSource __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IImageSourceInternal(native.ToPointer(), skipVTables, false);
        }
        internal static GarroNo.IImageSource __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new GarroNo.IImageSourceInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Hooks rely on this lookup. It throws when the pointer has no entry or its wrapper has
        /// been collected, and it never creates a wrapper.
        /// </summary>
        internal static GarroNo.IImageSource __GetInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IImageSource> result;
            GarroNo.IImageSource managed;
            if (!GarroNo.IImageSource.NativeToManagedMap.TryGetValue(native, out result) ||
                !result.TryGetTarget(out managed))
                throw new global::System.Exception("No managed instance was found");
            if (managed.__ownsNativeInstance)
                managed.SetupVTables(false);
            return managed;
        }

        /// <summary>
        /// Example: a managed lookup of an unknown pointer creates and registers a wrapper with
        /// __AddrefCallsCount 1, and a second managed lookup returns it at 2. A hook lookup returns
        /// an existing wrapper without changing the count.
        /// </summary>
        internal static GarroNo.IImageSource __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            WeakReference<GarroNo.IImageSource> result;
            GarroNo.IImageSource managed;
            if (GarroNo.IImageSource.NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;
                return managed;
            }
            if (calledFromHook)
                managed = __CreateInstanceFromHook(native);
            else
                managed = __CreateInstanceNoHook(native);
            // A new wrapper starts with one counted reference only when a managed-side lookup created it.
            if (!calledFromHook)
                managed.__AddrefCallsCount++;
            // The indexer overwrites any stale entry for this pointer.
            GarroNo.IImageSource.__RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, GarroNo.IImageSource managed)
        {
            GarroNo.IImageSource.NativeToManagedMap[native] = new WeakReference<GarroNo.IImageSource>(managed);
        }

        /// <summary>
        /// Removes the entry stored under this wrapper's __Instance. Hooks then throw for that
        /// address, and __GetOrCreateInstance creates a new wrapper.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<GarroNo.IImageSource> result;
            GarroNo.IImageSource.NativeToManagedMap.TryRemove(__Instance, out result);
        }

        public abstract GarroNo.IFileAdapter GetNextImageFile();

        public abstract bool IsEmpty();

        public abstract GarroNo.ImageDocument GetNextImageDocument();

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        private static Delegates.Func_uint_IntPtr _AddRefDelegateInstance;

        /// <summary>
        /// References recorded by the AddRef and Release hooks. Dispose does nothing while this is
        /// non-zero.
        /// </summary>
        private volatile uint __ExternalReferencesCount = 0;
        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Memory comes from Marshal.AllocHGlobal, sized to the 8-byte native struct. Registration
        /// comes before SetupVTables, so __GetInstance can already resolve the address when hooks
        /// start running. SetupVTables gets true only when the runtime type's full name is exactly
        /// GarroNo.IImageSource.
        /// </summary>
        protected unsafe IImageSource()
        {
            __Instance = Marshal.AllocHGlobal(sizeof(GarroNo.IImageSource.__Internal));
            __ownsNativeInstance = true;
            GarroNo.IImageSource.__RegisterManagedInstance(__Instance, this);
            SetupVTables(GetType().FullName == "GarroNo.IImageSource");
        }
        /// <summary>
        /// While native references are counted, the hard map keeps the wrapper reachable, so this
        /// runs only once none are recorded.
        /// </summary>
        ~IImageSource()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Native code still holds the wrapper, so neither disposal nor GC.SuppressFinalize
            // happens. A later Dispose call or the finalizer must do it.
            if (__ExternalReferencesCount != 0)
                return;
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetNextImageFileDelegateInstance;

        /// <summary>
        /// Calls GetNextImageFile and writes the returned adapter's native pointer, or zero for
        /// null, into the slot Result points to. It then returns 0.
        /// </summary>
        private static int _GetNextImageFileDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            var __target = GarroNo.IImageSource.__GetInstance(__instance);
            var __ret = (GarroNo.IFileAdapter) null;
            __ret = __target.GetNextImageFile();
            // The managed method has already run, so with a null Result its return value is
            // dropped and no reference is added.
            if (Result == global::System.IntPtr.Zero)
                return unchecked((int) 0x80004003);
            *(void**) Result = __ret is null ? (void*) global::System.IntPtr.Zero : __ret.__Instance.ToPointer();
            // The out slot now holds a pointer that native code will own, so one reference is
            // added through IFileAdapter's AddRef hook. A null result is written as zero and adds
            // nothing.
            if (__ret != null)
                GarroNo.IFileAdapter._AddRefDelegateHook(__ret.__Instance);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _IsEmptyDelegateInstance;

        /// <summary>
        /// The bool from IsEmpty is stored through Result as the short that VariantBool.BoolToVBool
        /// produces.
        /// </summary>
        private static int _IsEmptyDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            var __target = GarroNo.IImageSource.__GetInstance(__instance);
            var __ret = __target.IsEmpty();
            *Result = VariantBool.BoolToVBool(__ret);
            return 0;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetNextImageDocumentDelegateInstance;

        /// <summary>
        /// Works like the image file hook, but it adds the reference by calling AddRef on the
        /// document.
        /// </summary>
        private static int _GetNextImageDocumentDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            var __target = GarroNo.IImageSource.__GetInstance(__instance);
            var __ret = (GarroNo.ImageDocument) null;
            __ret = __target.GetNextImageDocument();
            if (Result == global::System.IntPtr.Zero)
                return unchecked((int) 0x80004003);
            *(void**) Result = __ret is null ? (void*) global::System.IntPtr.Zero : __ret.__Instance.ToPointer();
            if (__ret != null)
                ((GarroNo.IImageDocumentInternal) (object) __ret).AddRef();
            return 0;
        }

        /// <summary>
        /// The count is incremented under a lock on the wrapper, and only the 0-to-1 step stores
        /// the strong entry. Example: two AddRef calls give counts 1 and 2, and the hard map is
        /// written once.
        /// </summary>
        internal static uint _AddRefDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IImageSource.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = ++__target.__ExternalReferencesCount;
                if (_ret == 1)
                    NativeToManagedHardMap[__instance] = __target;
                return _ret;
            }
        }

        /// <summary>
        /// Decrements under the same lock, and only the step to 0 removes the strong entry.
        /// Example: from 2, Release gives 1 and keeps the entry; the next Release gives 0 and
        /// removes it.
        /// </summary>
        private static uint _ReleaseDelegateHook(global::System.IntPtr __instance)
        {
            var __target = GarroNo.IImageSource.__GetInstance(__instance);
            lock (__target)
            {
                var _ret = --__target.__ExternalReferencesCount;
                if (_ret == 0)
                {
                    GarroNo.IImageSource _;
                    NativeToManagedHardMap.TryRemove(__instance, out _);
                }
                return _ret;
            }
        }

        private static Delegates.Func_uint_IntPtr _ReleaseDelegateInstance;

        /// <summary>
        /// riid is never examined. A null out pointer returns one negative code; otherwise the slot
        /// is zeroed and a second negative code returns, so no interface is handed out.
        /// </summary>
        private static int _QueryInterfaceDelegateHook(global::System.IntPtr __instance, [MarshalAs(UnmanagedType.LPStruct)] global::System.Guid riid, global::System.IntPtr obj)
        {
            if (obj == global::System.IntPtr.Zero)
                return unchecked((int) 0x80004003);
            Marshal.WriteIntPtr(obj, global::System.IntPtr.Zero);
            return unchecked((int) 0x80004002);
        }

        private static Delegates.Func_int_IntPtr_Guid_IntPtr _QueryInterfaceDelegateInstance;

        /// <summary>
        /// ReferenceEquals avoids recursing into this operator. Distinct wrappers over one native
        /// address are equal.
        /// </summary>
        public static bool operator==(IImageSource obj1, IImageSource obj2) {
            if (ReferenceEquals(obj1, null))
                return ReferenceEquals(obj2, null);
            if (ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IImageSource obj1, IImageSource obj2) {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The object-typed null test does not call the overloaded operator. A non-IImageSource
        /// argument becomes null through as and gives false.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null)
                return false;

            var item = obj as IImageSource;
            return !ReferenceEquals(item, null) && this == item;
        }

        /// <summary>
        /// Hashing the native address keeps equal wrappers in the same hash bucket.
        /// </summary>
        public override int GetHashCode() {
            return __Instance.GetHashCode();
        }
    }
}
