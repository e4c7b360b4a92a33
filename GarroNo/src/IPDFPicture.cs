using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>Represents a bitmap to be inserted to the PDF page.
    /// To get a <c>IPDFPicture</c> object, use the
    /// <see cref="IPDFPictures.AddFromFile"/> or
    /// <see cref="IPDFPictures.AddFromImage"/>
    /// method.</summary>
    public unsafe abstract partial class IPDFPicture : IDisposable
    {
        #region Virtual table interop
        
        /// <summary>
        /// Adjustment applied to the native pointer for a secondary base.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// True only when this wrapper owns, and must free, the native object.
        /// </summary>
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static delegates stay reachable for as long as native code may call the thunks.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetImageDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _PutImageDelegateInstance;
        /// <summary>
        /// The native order is offset first, then page index, matching SetLocation.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr_int _SetLocationDelegateInstance;
        /// <summary>
        /// The native order puts the page index before the output pointer.
        /// </summary>
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetLocationDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _RemoveFromPageDelegateInstance;

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The vtable pointer is the only field, 8 bytes in all.
            /// </summary>
            [FieldOffset(0)]
            public global::System.IntPtr vfptr_IUnknown;
            
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPicture@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IPDFPicture@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        /// <summary>
        /// Native address that gives the wrapper its identity.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        internal static IPDFPicture __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFPictureInternal((void*) native, skipVTables);
        }

        internal static IPDFPicture __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IPDFPictureInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Weak map from native address to wrapper, one wrapper per address while it is alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
            WeakReference<IPDFPicture>> NativeToManagedMap =
                new System.Collections.Concurrent.ConcurrentDictionary<IntPtr,
                    WeakReference<IPDFPicture>>();


        /// <summary>
        /// Returns null for a zero pointer and otherwise reuses a live wrapper or creates one.
        /// </summary>
        internal static IPDFPicture __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            WeakReference<IPDFPicture> wr;
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out var result))
            {
                // References reached through hooks leave the count unchanged.
                if (!calledFromHook) result.__AddrefCallsCount++;
                return result;
            }
            
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else 
                result = __CreateInstanceNoHook(native);
            // New wrappers start with a count of 1; racing creators leave only the last-registered
            // wrapper in the map.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IPDFPicture managed)
        {
            NativeToManagedMap[native] = new WeakReference<IPDFPicture>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            // Removes the entry under this wrapper's own __Instance.
            NativeToManagedMap.TryRemove(__Instance, out var wr);
        }

        protected volatile uint __AddrefCallsCount = 0;
        /// <summary>
        /// Finaliser path with disposing false, used only when Dispose was never called.
        /// </summary>
        ~IPDFPicture()
        {
            this.Dispose(disposing: false);
        }

        /// <index>Disposal</index>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        /// <summary>Gets the IEngine object representing the PDF engine.</summary>
        /// <remarks>Read-only.</remarks>
        public abstract IEngine GetApplication();
        
        /// <summary>Gets current image to display.
        /// This is a read-write property.</summary>
        public abstract ImageDocument GetImage();
        public abstract void PutImage(ImageDocument Value);
        
        /// <summary>Sets the origin of the picture on the PDF page.
        /// Puts the picture on the specific page.</summary>
        /// <param name="Offset">The position.</param>
        /// <param name="PageIndex">The page index. If this value is -1, the picture
        /// to be added to all pages of current target PDF file.</param>
        public abstract void SetLocation(IPoint Offset, int PageIndex = -1);
        
        /// <summary>Returns the position, where the picture is placed on the page.</summary>
        /// <param name="PageIndex">The page index (starting from 0).</param>
        /// <returns>The <see cref="IPoint"/> with position value.</returns>
        public abstract IPoint GetLocation(int PageIndex);
        
        /// <summary>Removes this picture from the specific page.</summary>
        /// <param name="PageIndex">The page index. If this value is -1, the picture
        /// is removed from all pages.</param>
        public abstract void RemoveFromPage(int PageIndex = -1);

        #region Properties (getters)
        /// <summary>Gets the IEngine object representing the PDF engine.</summary>
        /// <remarks>Read-only.</remarks>
        /// <value>The <see cref="IEngine"/> object.</value>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }

        /// <summary>Gets current image to display.
        /// This is a read-write property.</summary>
        /// <value>The <see cref="ImageDocument"/> object.</value>
        public ImageDocument Image
        {
            get
            {
                return GetImage();
            }
            set
            {
                PutImage(value);
            }
        }
        #endregion

        /// <summary>
        /// Every default hook returns the same failure HRESULT and writes no output.
        /// </summary>
        private static int _GetApplicationDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetImageDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _PutImageDelegateHook(
            IntPtr __instance, IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        private static int _SetLocationDelegateHook(
            IntPtr __instance, IntPtr Offset, int PageIndex)
        {
            return unchecked((int)0x80004001);
        }

        private static int _GetLocationDelegateHook(
            IntPtr __instance, int PageIndex, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static int _RemoveFromPageDelegateHook(
            IntPtr __instance, int PageIndex)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Wrappers of the same native address compare equal; two nulls are equal, and one null
        /// against a non-null is unequal.
        /// </summary>
        public static bool operator==(IPDFPicture obj1, IPDFPicture obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null)) {
                return true;
            }
            if (obj1 is null != obj2 is null) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IPDFPicture obj1, IPDFPicture obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) {
                return false;
            }
            var comparing = obj as IPDFPicture;
            if (comparing == null) {
                return false;
            }
            return this == comparing;
        }

        /// <summary>
        /// Hashes the native address so equal wrappers hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
