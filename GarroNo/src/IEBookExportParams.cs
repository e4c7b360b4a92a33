/*
 * Wraps a native object whose layout starts with one pointer-sized vtable slot, and exposes its
 * settings through an abstract managed class. A static concurrent map of weak references links
 * each native address to a single managed wrapper. __GetOrCreateInstance checks that map first,
 * and otherwise builds an IEBookExportParamsInternal, counts it and registers it. Public
 * properties forward to abstract Get/Put methods that derived classes supply, while every static
 * hook with a native-shaped signature answers E_NOTIMPL. Equality and hashing use the native
 * address rather than the managed reference, and both Dispose and the finalizer funnel into
 * Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class IEBookExportParams : IDisposable
    {
        /// <summary>
        /// Managed mirror of the native layout: 8 bytes with a single pointer at offset 0, matching
        /// a native object that begins with one vtable pointer and nothing else.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports the native constructor, which is handed the address of the object memory and
            /// returns an IntPtr. The Cdecl convention and the exact EntryPoint must match the
            /// library export, or the first call throws EntryPointNotFoundException.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEBookExportParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Second constructor import, which receives an extra pointer, _0, alongside
            /// __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IEBookExportParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class IEBookExportParams : IDisposable
    {
        /// <summary>
        /// Shared by every wrapper of this type and by all threads. Because the values are weak
        /// references, an entry can outlive its wrapper, so a lookup must also succeed at
        /// TryGetTarget before the entry is trusted.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IEBookExportParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<GarroNo.IEBookExportParams>>();

        /// <summary>
        /// These three fields are private protected, so only derived classes in the same assembly
        /// can read or set them.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Address of the native object. The map key, operator== and GetHashCode all use it, so two
        /// wrappers holding the same address count as equal.
        /// </summary>
        internal System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds a wrapper for an existing native address without touching NativeToManagedMap or
        /// the handout counter. It passes false as the third constructor argument, the flag that
        /// __CreateInstanceFromHook sets to true.
        /// </summary>
        internal static IEBookExportParams __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IEBookExportParamsInternal(native.ToPointer(), skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook except that the third constructor argument is true.
        /// Registration is still left to the caller.
        /// </summary>
        internal static IEBookExportParams __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IEBookExportParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Keeps one wrapper per live native address. Trace for address A: the first non-hook call
        /// creates a wrapper, raises its count from 0 to 1 and sets map[A]; a second non-hook call
        /// finds it and raises the count to 2; a hook call then finds it and leaves the count at 2.
        /// </summary>
        internal static IEBookExportParams __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            // A zero address yields null without touching the map.
            if (native == IntPtr.Zero) return null;

            WeakReference<IEBookExportParams> nativeWRef;
            IEBookExportParams result;
            // Both tests must pass. A key whose target was already collected falls through, and a
            // fresh wrapper is built that replaces the dead entry.
            if (NativeToManagedMap.TryGetValue(native, out nativeWRef) && nativeWRef.TryGetTarget(out result))
            {
                // Reuse from a hook is not counted; only non-hook handouts raise the tally.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            // calledFromHook only chooses which factory runs; both use the default skipVTables of
            // false.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            // A new wrapper is counted once whether or not it came from a hook, unlike the reuse
            // branch.
            result.__AddrefCallsCount++;

            // Registration comes after the count is set, and the indexer overwrites any stale
            // entry for this address.
            __RegisterManagedInstance(native, result);

            return result;
        }

        /// <summary>
        /// Stores only a weak reference, so the map alone does not keep the wrapper alive.
        /// Assigning replaces any earlier entry for the same address.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IEBookExportParams managed)
        {
            NativeToManagedMap[native] = new WeakReference<IEBookExportParams>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this object's own __Instance. TryRemove simply returns false
        /// when no entry exists.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IEBookExportParams> nativeWRef;
            NativeToManagedMap.TryRemove(__Instance, out nativeWRef);
        }

        /// <summary>
        /// Handout tally kept by __GetOrCreateInstance: it starts at zero and becomes one when that
        /// method creates the wrapper.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Finalizer
        /// </summary>
        ~IEBookExportParams()
        {
            // Passes false so Dispose(bool) knows it is running on the finalizer thread rather
            // than from Dispose().
            Dispose(false);
        }

        /// <summary>
        /// Implements IDisposable
        /// </summary>
        public void Dispose()
        {
            // The disposal work runs first; SuppressFinalize then keeps the finalizer from calling
            // Dispose(false) a second time.
            Dispose(disposing: true);
            global::System.GC.SuppressFinalize(this);
        }
    }

    public unsafe abstract partial class IEBookExportParams : IDisposable
    {
        /// <summary>
        /// Read-only, since no Put method exists for it; each read calls GetApplication again.
        /// </summary>
        public IEngine Application
        {
            get
            {
                var __ret = GetApplication();
                return __ret;
            }
        }

        /// <summary>
        /// Both accessors forward directly to the derived class's GetFontFormattingMode and
        /// PutFontFormattingMode, with no checking or caching here.
        /// </summary>
        public GarroNo.FontFormattingModeEnum FontFormattingMode
        {
            get
            {
                var __ret = GetFontFormattingMode();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutFontFormattingMode(__arg0);
            }
        }

        /// <summary>
        /// Exposed as a managed bool, while the matching native hook pair carries this flag as a
        /// short.
        /// </summary>
        public bool TreatFirstPageAsCover
        {
            get
            {
                var __ret = GetTreatFirstPageAsCover();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutTreatFirstPageAsCover(__arg0);
            }
        }

        /// <summary>
        /// Read-only; every read calls GetMetaDataWritingParams anew, and nothing is cached.
        /// </summary>
        public DocumentContentInfoWritingParams MetaDataWritingParams
        {
            get
            {
                var __ret = GetMetaDataWritingParams();
                return __ret;
            }
        }

        public PictureExportParams PictureExportParams
        {
            get
            {
                var __ret = GetPictureExportParams();
                return __ret;
            }
        }

        /// <summary>
        /// Follows the same bool-over-short pattern as TreatFirstPageAsCover.
        /// </summary>
        public bool WritePictures
        {
            get
            {
                var __ret = GetWritePictures();
                return __ret;
            }

            set
            {
                var __arg0 = value;
                PutWritePictures(__arg0);
            }
        }

        /// <summary>
        /// The standard COM HRESULT for "not implemented". The unchecked cast turns 0x80004001 into
        /// a negative int.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Each ...DelegateInstance field is typed after a native signature (int status, instance
        /// pointer, then one argument), and its ...DelegateHook method has that same shape.
        /// </summary>
        static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// This hook, like every other hook in the class, returns E_NOTIMPL without reading its
        /// arguments.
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

        static Delegates.Func_int_IntPtr_GarroNo_FontFormattingModeEnumPtr _GetFontFormattingModeDelegateInstance;

        /// <summary>
        /// Native-style getter: the value would travel through the pointer out-parameter while the
        /// int return carries the status. This hook writes nothing through Result.
        /// </summary>
        static int _GetFontFormattingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontFormattingModeEnum* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_GarroNo_FontFormattingModeEnum _PutFontFormattingModeDelegateInstance;

        static int _PutFontFormattingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.FontFormattingModeEnum Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetTreatFirstPageAsCoverDelegateInstance;

        /// <summary>
        /// Native counterpart of the bool getter, with the flag delivered through a short pointer.
        /// </summary>
        static int _GetTreatFirstPageAsCoverDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutTreatFirstPageAsCoverDelegateInstance;

        static int _PutTreatFirstPageAsCoverDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetMetaDataWritingParamsDelegateInstance;

        static int _GetMetaDataWritingParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_IntPtr _GetPictureExportParamsDelegateInstance;

        static int _GetPictureExportParamsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_shortPtr _GetWritePicturesDelegateInstance;

        static int _GetWritePicturesDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        static Delegates.Func_int_IntPtr_short _PutWritePicturesDelegateInstance;

        static int _PutWritePicturesDelegateHook(global::System.IntPtr __instance, short Value)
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
        /// Each property above routes to one of these abstract members, and subclasses such as
        /// IEBookExportParamsInternal implement them.
        /// </summary>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <summary>
        /// Accepts the concrete EBookExportParams type rather than this abstract base.
        /// </summary>
        public abstract void CopyFrom(global::GarroNo.EBookExportParams From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns an IHandle, while LoadFromMemory takes the value as a long named HGlobal.
        /// </summary>
        public abstract global::GarroNo.IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);

        public abstract global::GarroNo.FontFormattingModeEnum GetFontFormattingMode();

        public abstract void PutFontFormattingMode(global::GarroNo.FontFormattingModeEnum Value);

        public abstract bool GetTreatFirstPageAsCover();

        public abstract void PutTreatFirstPageAsCover(bool Value);

        public abstract global::GarroNo.DocumentContentInfoWritingParams GetMetaDataWritingParams();

        public abstract global::GarroNo.PictureExportParams GetPictureExportParams();

        public abstract bool GetWritePictures();

        public abstract void PutWritePictures(bool Value);

        public abstract void SaveToXML(string Path);

        public abstract void LoadFromXML(string Path);

        /// <summary>
        /// Two distinct wrappers over the same __Instance compare equal.
        /// </summary>
        public static bool operator ==(GarroNo.IEBookExportParams obj1, GarroNo.IEBookExportParams obj2)
        {
            // ReferenceEquals is used so this null check does not recurse back into this operator.
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
            {
                return true;
            }

            // True only when exactly one side is null. Example: obj1 null and obj2 set gives !true
            // = false against !false = true; they differ, so the result is false.
            if (!object.ReferenceEquals(obj1, null) != !object.ReferenceEquals(obj2, null))
            {
                return false;
            }

            // Both operands are non-null here, so only the native addresses are compared.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(GarroNo.IEBookExportParams obj1, GarroNo.IEBookExportParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Any object that is not an IEBookExportParams gives false through the as-cast. Otherwise
        /// the result comes from the address comparison in operator==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var ret = obj as GarroNo.IEBookExportParams;

            return ret != null && ret == this;
        }

        /// <summary>
        /// Agrees with operator== because both use __Instance. If __Instance changes, the hash
        /// changes too, so it must stay fixed while the object is a key in a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
