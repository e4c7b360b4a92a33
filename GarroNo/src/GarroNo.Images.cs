/*
 * Managed wrappers for two native objects, an image modification pipeline and an image. Each is an
 * abstract class whose concrete members come from the ...Internal subclass built by its factory
 * methods. Each class keeps a static map from native pointer to a weak reference to its managed
 * wrapper, so __GetOrCreateInstance hands back the same wrapper for a pointer while that wrapper
 * is alive and counts each hand-out in __AddrefCallsCount. Equality and hashing go by the native
 * pointer rather than by object reference. Public properties forward to abstract getter and setter
 * methods. Each hook method paired with a static delegate field returns a constant negative status
 * without reading its arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Represents the Image Pipeline Modification object interface aggregate.
    /// </summary>
    public unsafe abstract partial class IImageModification : IDisposable
    {
        /// <summary>
        /// Mirror of the native object's layout: a single pointer-sized field at offset 0 and an
        /// explicit size of 8 bytes, so casting a native address to a pointer of this struct reads
        /// exactly the first 8 bytes of that object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            /// <summary>
            /// With LayoutKind.Explicit every field must carry an offset, and this one has to line
            /// up with the very start of the native object.
            /// </summary>
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Bound to the GarroNo library by its exported entry point name with the Cdecl calling
            /// convention; it takes the address of the memory to initialise and returns a pointer.
            /// SuppressUnmanagedCodeSecurity skips the security stack walk on each call.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IImageModification@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same binding style as ctor, with a second pointer _0 passed alongside the instance
            /// address.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IImageModification@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Address of the wrapped native object; it is the key in NativeToManagedMap and the only
        /// input to ==, Equals and GetHashCode, so it must be set before a wrapper is registered or
        /// compared.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared by every wrapper of this class and its subclasses. Values are weak references, so
        /// the map alone never keeps a wrapper alive. An entry whose target has been collected
        /// stays until __GetOrCreateInstance overwrites it or __UnregisterManagedInstance removes
        /// it.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IImageModification>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IImageModification>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Builds a new IImageModificationInternal over the pointer with no lookup or registration;
        /// the last constructor argument is false here and true in __CreateInstanceFromHook, the
        /// only difference between the two.
        /// </summary>
        internal static IImageModification __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageModificationInternal((IImageModificationInternal.__Internal*) native, skipVTables, false);
        }

        internal static IImageModification __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageModificationInternal((IImageModificationInternal.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns the wrapper for a native pointer, creating one when needed: a zero pointer
        /// yields null, an unmapped pointer gets a new wrapper that is stored and counted, and a
        /// mapped pointer whose wrapper is alive reuses it. Example: two calls with the same
        /// pointer and calledFromHook false return the same object, with __AddrefCallsCount at 2.
        /// </summary>
        internal static IImageModification __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            WeakReference<IImageModification> wr;
            // No entry at all exists for this pointer yet.
            if (!NativeToManagedMap.TryGetValue(native, out wr))
            {
                IImageModification __result0;
                if (calledFromHook)
                    __result0 = IImageModification.__CreateInstanceFromHook(native, false);
                else
                    __result0 = IImageModification.__CreateInstanceNoHook(native, false);
                // Indexer assignment rather than TryAdd, so a wrapper stored for the same pointer
                // by another thread in between is replaced.
                NativeToManagedMap[native] = new WeakReference<IImageModification>(__result0);
                // Incremented even when calledFromHook is true, unlike the live-wrapper branch
                // below.
                __result0.__AddrefCallsCount++;
                return __result0;
            }
            IImageModification result;
            // TryGetTarget fails once the wrapper has been garbage-collected; that case falls
            // through to rebuilding.
            if (wr.TryGetTarget(out result) && result != null)
            {
                // A lookup from a hook returns the existing wrapper without raising its count.
                if (!calledFromHook)
                {
                    result.__AddrefCallsCount++;
                }
                return result;
            }
            // The pointer is known but its wrapper is gone, so a new wrapper is built and the old
            // weak reference replaced.
            if (calledFromHook)
                result = IImageModification.__CreateInstanceFromHook(native, false);
            else
                result = IImageModification.__CreateInstanceNoHook(native, false);
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        /// <summary>
        /// Unconditional overwrite; an earlier wrapper for the same pointer is no longer reachable
        /// through the map.
        /// </summary>
        internal static void __RegisterManagedInstance(IntPtr native, IImageModification managed)
        {
            NativeToManagedMap[native] = new WeakReference<IImageModification>(managed);
        }

        /// <summary>
        /// Removes the entry keyed by this wrapper's own __Instance; TryRemove returns false when
        /// no such entry exists, so a second call changes nothing.
        /// </summary>
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IImageModification> wr;
            NativeToManagedMap.TryRemove(__Instance, out wr);
        }

        /// <summary>
        /// Raised by __GetOrCreateInstance each time it hands this wrapper out, except when a live
        /// wrapper is looked up from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Runs only when Dispose() was never called, because Dispose() suppresses finalization;
        /// passes disposing: false, the standard signal that other managed objects may already be
        /// finalized.
        /// </summary>
        ~IImageModification()
        {
             Dispose(disposing: false);
        }
        /// <summary>
        /// Order matters: the object is disposed first, then finalization is suppressed so the
        /// finalizer cannot run Dispose a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Read-only, and nothing is cached: every access calls GetApplication again.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        /// <summary>
        /// Both accessors go straight to the abstract GetStretchRatio and PutStretchRatio; no range
        /// check is made here.
        /// </summary>
        public double StretchRatio
        {
            get
            {
                return GetStretchRatio();
            }
            set
            {
                PutStretchRatio(value);
            }
        }

        /// <summary>
        /// Static delegate slot paired with the hook method just below it.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Ignores both arguments and always returns the same constant; the unchecked cast is
        /// needed because the hex literal exceeds int.MaxValue and becomes a negative int.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_doublePtr _GetStretchRatioDelegateInstance;

        /// <summary>
        /// The result pointer is left unwritten.
        /// </summary>
        private static int _GetStretchRatioDelegateHook(IntPtr __instance, double* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_double _PutStretchRatioDelegateInstance;

        /// <summary>
        /// The new value arrives by value, whereas the getter hook above receives a pointer for its
        /// result.
        /// </summary>
        private static int _PutStretchRatioDelegateHook(IntPtr __instance, double Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearClipRegionsDelegateInstance;

        private static int _ClearClipRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddClipRegionDelegateInstance;

        /// <summary>
        /// The region arrives as a raw pointer, not as the IRegion wrapper the public AddClipRegion
        /// takes.
        /// </summary>
        private static int _AddClipRegionDelegateHook(IntPtr __instance, IntPtr Region)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearInvertRegionsDelegateInstance;

        private static int _ClearInvertRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _AddInvertRegionDelegateInstance;

        private static int _AddInvertRegionDelegateHook(IntPtr __instance, IntPtr Region)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearPaintRegionsDelegateInstance;

        private static int _ClearPaintRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int _AddPaintRegionDelegateInstance;

        /// <summary>
        /// Same constant result; Color is not read.
        /// </summary>
        private static int _AddPaintRegionDelegateHook(IntPtr __instance, IntPtr Region, int Color)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearReplaceBlackPixelsRegionsDelegateInstance;

        private static int _ClearReplaceBlackPixelsRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int_int _AddReplaceBlackPixelsRegionDelegateInstance;

        /// <summary>
        /// Takes a raw region pointer and two ints, the same parameter shape as
        /// AddReplaceWhitePixelsRegion's hook.
        /// </summary>
        private static int _AddReplaceBlackPixelsRegionDelegateHook(IntPtr __instance, IntPtr Region, int Color, int StrokesExpansion)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearReplaceWhitePixelsRegionsDelegateInstance;

        private static int _ClearReplaceWhitePixelsRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int_int _AddReplaceWhitePixelsRegionDelegateInstance;

        private static int _AddReplaceWhitePixelsRegionDelegateHook(IntPtr __instance, IntPtr Region, int Color, int StrokesExpansion)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _ClearRemoveGarbageRegionsDelegateInstance;

        private static int _ClearRemoveGarbageRegionsDelegateHook(IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_int_int _AddRemoveGarbageRegionDelegateInstance;

        private static int _AddRemoveGarbageRegionDelegateHook(IntPtr __instance, IntPtr Region, int Attributes, int GarbageSize)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        /// <summary>
        /// Path is already a managed string here.
        /// </summary>
        private static int _SaveToFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// HGlobal is a 64-bit integer, matching the long parameter of LoadFromMemory.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(IntPtr __instance, long HGlobal)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Null handling: two nulls are equal and exactly one null is unequal; otherwise native
        /// addresses are compared, so two distinct wrappers around the same pointer count as equal.
        /// </summary>
        public static bool operator ==(IImageModification obj1, IImageModification obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator !=(IImageModification obj1, IImageModification obj2)
        {
            return !(obj1 == obj2);
        }
        /// <summary>
        /// Any argument that is not an IImageModification becomes null through the as cast and
        /// yields false; otherwise the result is that of ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var result = obj as IImageModification;
            if (result != (IImageModification) null && result == this)
                return true;
            return false;
        }
        /// <summary>
        /// Hashes the native address, consistent with ==, so equal wrappers always share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Implemented by subclasses such as IImageModificationInternal, which the factory methods
        /// above return through this base type.
        /// </summary>
        public abstract IEngine GetApplication();

        public abstract double GetStretchRatio();

        public abstract void PutStretchRatio(double Value);

        public abstract void AddClipRegion(IRegion Region);

        public abstract void AddInvertRegion(IRegion Region);

        public abstract void AddPaintRegion(IRegion Region, int Color);

        /// <summary>
        /// StrokesExpansion is 0 when omitted.
        /// </summary>
        public abstract void AddReplaceBlackPixelsRegion(IRegion Region, int Color, int StrokesExpansion = default(int));

        public abstract void AddReplaceWhitePixelsRegion(IRegion Region, int Color, int StrokesExpansion = default(int));

        /// <summary>
        /// GarbageSize is -1 when omitted, unlike the 0 default of StrokesExpansion.
        /// </summary>
        public abstract void AddRemoveGarbageRegion(IRegion Region, int Attributes, int GarbageSize = -1);

        public abstract void CopyFrom(IImageModification From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        /// <summary>
        /// Returns an IHandle wrapper rather than a raw pointer.
        /// </summary>
        public abstract IHandle SaveToMemory();

        /// <summary>
        /// Takes the handle as a plain long, not as an IHandle.
        /// </summary>
        public abstract void LoadFromMemory(long HGlobal);

        public abstract void ClearClipRegions();

        public abstract void ClearInvertRegions();

        public abstract void ClearPaintRegions();

        public abstract void ClearReplaceBlackPixelsRegions();

        public abstract void ClearReplaceWhitePixelsRegions();

        public abstract void ClearRemoveGarbageRegions();
    }

    /// <summary>
    /// Represents the Image object interface aggregate.
    /// </summary>
    public unsafe abstract partial class IImage : IDisposable
    {
        /// <summary>
        /// Same single-pointer, 8-byte layout as IImageModification.__Internal.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IImage@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint="??0IImage@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Identity key for NativeToManagedMap and for ==, Equals and GetHashCode, as in
        /// IImageModification.
        /// </summary>
        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// A separate map from IImageModification's, since each class declares its own static
        /// field; one address can sit in both without clashing.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IImage>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IImage>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        internal static IImage __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageInternal((IImageInternal.__Internal*) native, skipVTables, false);
        }

        internal static IImage __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new IImageInternal((IImageInternal.__Internal*) native, skipVTables, true);
        }

        /// <summary>
        /// Same three-way lookup as IImageModification.__GetOrCreateInstance: zero gives null, a
        /// miss or a collected wrapper builds a new IImageInternal, and a live wrapper is reused.
        /// </summary>
        internal static IImage __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            WeakReference<IImage> wr;
            if (!NativeToManagedMap.TryGetValue(native, out wr))
            {
                IImage __result0;
                if (calledFromHook)
                    __result0 = IImage.__CreateInstanceFromHook(native, false);
                else
                    __result0 = IImage.__CreateInstanceNoHook(native, false);
                NativeToManagedMap[native] = new WeakReference<IImage>(__result0);
                __result0.__AddrefCallsCount++;
                return __result0;
            }
            IImage result;
            if (wr.TryGetTarget(out result) && result != null)
            {
                if (!calledFromHook)
                {
                    // Skipped for hook lookups of a live wrapper, as in IImageModification.
                    result.__AddrefCallsCount++;
                }
                return result;
            }
            if (calledFromHook)
                result = IImage.__CreateInstanceFromHook(native, false);
            else
                result = IImage.__CreateInstanceNoHook(native, false);
            result.__AddrefCallsCount++;
            // Registering after building replaces the weak reference whose target was collected.
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IImage managed)
        {
            NativeToManagedMap[native] = new WeakReference<IImage>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IImage> wr;
            // The key is __Instance, as in IImageModification.__UnregisterManagedInstance.
            NativeToManagedMap.TryRemove(__Instance, out wr);
        }

        protected volatile uint __AddrefCallsCount;

        ~IImage()
        {
             Dispose(disposing: false);
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        /// <summary>
        /// Width, Height, XResolution and YResolution each call their abstract getter on every
        /// read; nothing is stored on this side.
        /// </summary>
        public int Width
        {
            get
            {
                return GetWidth();
            }
        }
        public int Height
        {
            get
            {
                return GetHeight();
            }
        }
        public int XResolution
        {
            get
            {
                return GetXResolution();
            }
        }
        public int YResolution
        {
            get
            {
                return GetYResolution();
            }
        }

        /// <summary>
        /// Exposes the native color type as the managed ImageColorTypeEnum.
        /// </summary>
        public ImageColorTypeEnum ImageColorType
        {
            get
            {
                return GetImageColorType();
            }
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetWidthDelegateInstance;

        private static int _GetWidthDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetHeightDelegateInstance;

        private static int _GetHeightDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetXResolutionDelegateInstance;

        private static int _GetXResolutionDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetYResolutionDelegateInstance;

        private static int _GetYResolutionDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The delegate type carries a pointer to ImageColorTypeEnum, so the enum crosses as a
        /// pointer to its value.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ImageColorTypeEnumPtr _GetImageColorTypeDelegateInstance;

        private static int _GetImageColorTypeDelegateHook(IntPtr __instance, ImageColorTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_IntPtr _GetBitmapDelegateInstance;

        /// <summary>
        /// Receives the modification as a raw pointer plus an output pointer, where the public
        /// GetBitmap takes an IImageModification and returns an IHandle.
        /// </summary>
        private static int _GetBitmapDelegateHook(IntPtr __instance, IntPtr Modification, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr_intPtr _EstimateBitmapSizeDelegateInstance;

        /// <summary>
        /// Same constant result; the int* output is left unwritten.
        /// </summary>
        private static int _EstimateBitmapSizeDelegateHook(IntPtr __instance, IntPtr Modification, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Same null rules and address comparison as IImageModification's operator.
        /// </summary>
        public static bool operator ==(IImage obj1, IImage obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
            {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }
        public static bool operator !=(IImage obj1, IImage obj2)
        {
            return !(obj1 == obj2);
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            // A non-IImage argument becomes null here and yields false.
            var result = obj as IImage;
            if (result != (IImage) null && result == this)
                return true;
            return false;
        }
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// ExtendedParams is typed object; none of the parameters has a default value.
        /// </summary>
        public abstract void WriteToFile(string FileName, ImageFileFormatEnum Format, IImageModification Modification, object ExtendedParams);

        public abstract IEngine GetApplication();

        public abstract int GetWidth();

        public abstract int GetHeight();

        public abstract int GetXResolution();

        public abstract int GetYResolution();

        public abstract ImageColorTypeEnum GetImageColorType();

        /// <summary>
        /// Takes the modification to apply and returns an IHandle wrapper.
        /// </summary>
        public abstract IHandle GetBitmap(IImageModification Modification);

        /// <summary>
        /// Takes the same IImageModification argument as GetBitmap and returns the size as an int.
        /// </summary>
        public abstract int EstimateBitmapSize(IImageModification Modification);
    }
}
