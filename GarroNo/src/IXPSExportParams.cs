/*
 * Presents a native object, whose layout starts with one vtable pointer, as an abstract managed
 * class with one enum setting and several read-only sub-objects. A static weak-reference map keyed
 * by native address lets __GetOrCreateInstance return the existing wrapper for an address, or
 * create, count and register an IXPSExportParamsInternal. Property accessors call abstract Get/Put
 * members, and every native-shaped hook returns E_NOTIMPL. Equality and hashing follow the native
 * address, and disposal paths converge on Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class IXPSExportParams : IDisposable
    {
        /// <summary>
        /// Eight-byte explicit layout holding only the leading vtable pointer of the native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Constructor import bound by exact export name with the Cdecl convention; it takes
            /// the object address and returns an IntPtr.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IXPSExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Import with an extra pointer parameter, _0, after __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IXPSExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class IXPSExportParams : IDisposable
    {
        /// <summary>
        /// Static, thread-safe map from address to weak wrapper reference; a dead target can remain
        /// until it is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IXPSExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IXPSExportParams>>();

        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Native address used as this wrapper's identity everywhere in the class.
        /// </summary>
        internal System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Creates an uncounted, unregistered wrapper, with false as the final constructor
        /// argument.
        /// </summary>
        internal static IXPSExportParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IXPSExportParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Same as above, but passes true as that final argument.
        /// </summary>
        internal static IXPSExportParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IXPSExportParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Returns the live registered wrapper or makes a new one. Example: creation sets the count
        /// to 1, each later non-hook call adds 1, and hook calls add nothing on reuse.
        /// </summary>
        internal static IXPSExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;

            WeakReference<IXPSExportParams> nativeWRef;
            IXPSExportParams result;
            // A stale entry whose target was collected fails TryGetTarget, so creation runs and
            // the entry is replaced.
            if (NativeToManagedMap.TryGetValue(native, out nativeWRef) && nativeWRef.TryGetTarget(out result))
            {
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // New wrappers always start at one, whatever their hook origin.
            result.__AddrefCallsCount++;

            __RegisterManagedInstance(native, result);

            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IXPSExportParams managed)
        {
            // A weak reference is stored, so registration does not extend the wrapper's lifetime.
            NativeToManagedMap[native] = new WeakReference<IXPSExportParams>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IXPSExportParams> nativeWRef;
            // Removal uses this instance's own __Instance as the key; a missing key is not an
            // error.
            NativeToManagedMap.TryRemove(__Instance, out nativeWRef);
        }

        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Finalizer
        /// </summary>
        ~IXPSExportParams()
        {
            // Dispose(false) marks the finalizer path.
            Dispose(false);
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Called after disposal so the finalizer does not run again.
            global::System.GC.SuppressFinalize(this);
        }
    }

    public unsafe abstract partial class IXPSExportParams : IDisposable
    {
        public IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Forwards to GetTextExportMode and PutTextExportMode, the only settable property here.
        /// </summary>
        public GarroNo.XPSExportModeEnum TextExportMode
        {
            get
            {
                var __ret = GetTextExportMode();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutTextExportMode(__arg0);
            }
        }

        /// <summary>
        /// Read-only, like the two properties after it; each read calls into the derived class
        /// again.
        /// </summary>
        public PictureExportParams PictureExportParams
        {
            get
            {
                var __ret = GetPictureExportParams();
                return __ret;
            }
        }

        public PaperSizeParams PaperSizeParams
        {
            get
            {
                var __ret = GetPaperSizeParams();
                return __ret;
            }
        }

        public DocumentContentInfoWritingParams MetaDataWritingParams
        {
            get
            {
                var __ret = GetMetaDataWritingParams();
                return __ret;
            }
        }

        /// <summary>
        /// COM E_NOTIMPL. The unchecked cast maps 0x80004001 to a negative int.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// This hook, like every other hook here, returns E_NOTIMPL and ignores its arguments.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        static int _CopyFromDelegateHook(global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        static int _SaveToFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        static int _LoadFromFileDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        static int _SaveToMemoryDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        static int _LoadFromMemoryDelegateHook(global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_GarroNo_XPSExportModeEnumPtr _GetTextExportModeDelegateInstance;

        /// <summary>
        /// Getter hook that receives a pointer for an XPSExportModeEnum result.
        /// </summary>
        static int _GetTextExportModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.XPSExportModeEnum* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_GarroNo_XPSExportModeEnum _PutTextExportModeDelegateInstance;

        static int _PutTextExportModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.XPSExportModeEnum Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;

        static int _GetPictureExportParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetPaperSizeParamsDelegateInstance;

        static int _GetPaperSizeParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;

        static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_charPtr _SaveToXMLDelegateInstance;

        static int _SaveToXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_charPtr _LoadFromXMLDelegateInstance;

        static int _LoadFromXMLDelegateHook(global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// Static pointer tables shared by all instances of the class.
        /// </summary>
        static void*[] __ManagedVTables;

        static void*[] _Thunks;

        /// <summary>
        /// Subclasses such as IXPSExportParamsInternal implement these, and the properties above
        /// call them directly.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <summary>
        /// Takes the concrete XPSExportParams type.
        /// </summary>
        public abstract void CopyFrom(global::GarroNo.XPSExportParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract global::GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract global::GarroNo.XPSExportModeEnum GetTextExportMode();

        public abstract void PutTextExportMode(global::GarroNo.XPSExportModeEnum Value);

        public abstract global::GarroNo.PictureExportParams GetPictureExportParams();

        public abstract global::GarroNo.PaperSizeParams GetPaperSizeParams();

        public abstract global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams();

        public abstract void SaveToXML(string Path);

        public abstract void LoadFromXML(string Path);

        /// <summary>
        /// Two wrappers are equal when they share a native address.
        /// </summary>
        public static bool operator ==(GarroNo.IXPSExportParams obj1, GarroNo.IXPSExportParams obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            // Exactly one null operand gives false; for example, null and set gives false != true.
            if (!object.ReferenceEquals(obj1, null) != !object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IXPSExportParams obj1, GarroNo.IXPSExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Objects of another type fail the as-cast and give false.
            var ret = obj as GarroNo.IXPSExportParams;

            return ret != null && ret == this;
        }

        public override int GetHashCode()
        {
            // Matches operator== by hashing the same __Instance.
            return __Instance.GetHashCode();
        }
    }
}
