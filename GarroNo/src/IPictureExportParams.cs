/*
 * Wraps a native picture-export settings object. It exposes JPEG quality, color and gray picture
 * formats, resolution, colority mode and a color-depth flag as read-write properties, plus the
 * owning Application. Native addresses map to wrappers through this class's own weak-reference
 * NativeToManagedMap. __GetOrCreateInstance returns the live wrapper for an address, or builds an
 * IPictureExportParamsInternal and registers it. Every property getter and setter forwards to an
 * abstract Get or Put method of the concrete subclass. A static hook mirrors each of those calls
 * with a signature that returns an int and passes results through pointers.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;

    public abstract unsafe partial class IPictureExportParams : IDisposable
    {
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The 8-byte size covers only this pointer at offset 0.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Resolved from the GarroNo library by the exact EntryPoint name using Cdecl. ctor
            /// takes the instance address, and cctor also takes a second address _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPictureExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Native address this wrapper stands for. It is the key into NativeToManagedMap and the
        /// value compared by == and hashed by GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// A ConcurrentDictionary holds the address-to-wrapper entries. Its WeakReference values
        /// let unused wrappers be collected even while they are still listed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IPictureExportParams>>();
        private protected void*[] __OriginalVTables;

        internal static global::GarroNo.IPictureExportParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPictureExportParamsInternal((native.ToPointer()), skipVTables, false);
        }

        internal static global::GarroNo.IPictureExportParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IPictureExportParamsInternal((native.ToPointer()), skipVTables, true);
        }

        /// <summary>
        /// Worked case: the first non-hook call for address A creates a wrapper with count 1 and
        /// registers it. A second non-hook call returns that same object with count 2, and a hook
        /// call then returns it with the count still 2. A zero address returns null without
        /// touching the map.
        /// </summary>
        internal static global::GarroNo.IPictureExportParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out WeakReference<IPictureExportParams> result) && result.TryGetTarget(out IPictureExportParams managed))
            {
                if (!calledFromHook)
                    managed.__AddrefCallsCount++;

                return managed;
            }

            // If the earlier wrapper for this address was collected, its dead entry is still in
            // the map, and registering the new wrapper replaces it.
            managed = calledFromHook ? __CreateInstanceFromHook(native) : __CreateInstanceNoHook(native);
            managed.__AddrefCallsCount++;
            __RegisterManagedInstance(native, managed);
            return managed;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPictureExportParams managed)
        {
            var weakRef = new System.WeakReference<IPictureExportParams>(managed);
            NativeToManagedMap[native] = weakRef;
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            NativeToManagedMap.TryRemove(__Instance, out WeakReference<IPictureExportParams> result);
        }

        private protected bool __ownsNativeInstance;

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// An undisposed wrapper reaches the disposing: false path from this finalizer. Explicit
        /// Dispose takes the disposing: true path instead.
        /// </summary>
        ~IPictureExportParams()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Suppressing finalization here means the disposal path runs once per wrapper, not again
        /// from the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// This hook and every one after it ignore the instance and the other arguments, write
        /// nothing through result pointers, and return the same fixed negative value.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetJpegQualityDelegateInstance;

        private static int _GetJpegQualityDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutJpegQualityDelegateInstance;

        private static int _PutJpegQualityDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetColorPictureFormatsDelegateInstance;

        private static int _GetColorPictureFormatsDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutColorPictureFormatsDelegateInstance;

        private static int _PutColorPictureFormatsDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetGrayPictureFormatsDelegateInstance;

        private static int _GetGrayPictureFormatsDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutGrayPictureFormatsDelegateInstance;

        private static int _PutGrayPictureFormatsDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetResolutionDelegateInstance;

        private static int _GetResolutionDelegateHook(IntPtr __instance, int* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_int _PutResolutionDelegateInstance;

        private static int _PutResolutionDelegateHook(IntPtr __instance, int Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PictureColorityModeEnumPtr _GetColorityDelegateInstance;

        /// <summary>
        /// The colority hooks carry a PictureColorityModeEnum value or a pointer to one, matching
        /// the enum-typed property.
        /// </summary>
        private static int _GetColorityDelegateHook(IntPtr __instance, global::GarroNo.PictureColorityModeEnum* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_GarroNo_PictureColorityModeEnum _PutColorityDelegateInstance;

        private static int _PutColorityDelegateHook(IntPtr __instance, global::GarroNo.PictureColorityModeEnum Value)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetCorrectColorDepthDelegateInstance;

        /// <summary>
        /// The color-depth hooks carry a short, while GetCorrectColorDepth, PutCorrectColorDepth
        /// and CorrectColorDepth use bool.
        /// </summary>
        private static int _GetCorrectColorDepthDelegateHook(IntPtr __instance, short* Result)
        {
            return -2147467263;
        }

        private static Delegates.Func_int_IntPtr_short _PutCorrectColorDepthDelegateInstance;

        private static int _PutCorrectColorDepthDelegateHook(IntPtr __instance, short Value)
        {
            return -2147467263;
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract global::GarroNo.IEngine GetApplication();

        public global::GarroNo.IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        public abstract int GetJpegQuality();

        public abstract void PutJpegQuality(int Value);

        /// <summary>
        /// No range check is done here; whatever the subclass's PutJpegQuality accepts or rejects
        /// is what callers see.
        /// </summary>
        public int JpegQuality
        {
            get
            {
                var __ret = GetJpegQuality();
                return __ret;
            }
            set
            {
                PutJpegQuality(value);
            }
        }

        public abstract int GetColorPictureFormats();

        public abstract void PutColorPictureFormats(int Value);

        /// <summary>
        /// ColorPictureFormats and GrayPictureFormats are plain ints that this class passes through
        /// unchanged in both directions.
        /// </summary>
        public int ColorPictureFormats
        {
            get
            {
                var __ret = GetColorPictureFormats();
                return __ret;
            }
            set
            {
                PutColorPictureFormats(value);
            }
        }

        public abstract int GetGrayPictureFormats();

        public abstract void PutGrayPictureFormats(int Value);

        public int GrayPictureFormats
        {
            get
            {
                var __ret = GetGrayPictureFormats();
                return __ret;
            }
            set
            {
                PutGrayPictureFormats(value);
            }
        }

        public abstract int GetResolution();

        public abstract void PutResolution(int Value);

        public int Resolution
        {
            get
            {
                var __ret = GetResolution();
                return __ret;
            }
            set
            {
                PutResolution(value);
            }
        }

        public abstract global::GarroNo.PictureColorityModeEnum GetColority();

        public abstract void PutColority(global::GarroNo.PictureColorityModeEnum Value);

        /// <summary>
        /// The enum is read and written as is, with no check that the value is a defined
        /// PictureColorityModeEnum member.
        /// </summary>
        public global::GarroNo.PictureColorityModeEnum Colority
        {
            get
            {
                var __ret = GetColority();
                return __ret;
            }
            set
            {
                PutColority(value);
            }
        }

        public abstract bool GetCorrectColorDepth();

        public abstract void PutCorrectColorDepth(bool Value);

        /// <summary>
        /// The bool is forwarded unchanged to the subclass in both directions.
        /// </summary>
        public bool CorrectColorDepth
        {
            get
            {
                var __ret = GetCorrectColorDepth();
                return __ret;
            }
            set
            {
                PutCorrectColorDepth(value);
            }
        }

        /// <summary>
        /// Both null gives true and one null gives false, using ReferenceEquals to avoid recursing
        /// into this operator. Otherwise the two native addresses decide.
        /// </summary>
        public static bool operator==(IPictureExportParams obj1, IPictureExportParams obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }

            if ((ReferenceEquals(obj1, null) && !ReferenceEquals(obj2, null)) ||
                (!ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPictureExportParams obj1, IPictureExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Any object that is not an IPictureExportParams compares unequal; otherwise the decision
        /// is left to ==.
        /// </summary>
        public override bool Equals(object obj) 
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            var result = obj as global::GarroNo.IPictureExportParams;
            return result != null && result == this;
        }

        /// <summary>
        /// Hashing the native address keeps the hash consistent with ==.
        /// </summary>
        public override int GetHashCode() 
        {
            return __Instance.GetHashCode();
        }
    }
}
