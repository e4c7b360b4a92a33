/*
 * Wraps a native object that holds document-level synthesis settings in an abstract managed class,
 * and keeps one weakly held wrapper per native pointer in a shared static map.
 * __GetOrCreateInstance turns a native pointer into a wrapper. It returns null for zero, reuses a
 * live wrapper from NativeToManagedMap, or builds an ISynthesisParamsForDocumentInternal and
 * registers it. Public properties forward to abstract Get/Put methods that a subclass implements.
 * Equality and hashing compare the wrapped native pointer, not the managed reference. Static
 * delegate fields each pair with a hook that returns E_NOTIMPL.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    public unsafe abstract partial class ISynthesisParamsForDocument : IDisposable
    {
        /// <summary>
        /// Managed mirror of the native object's layout: 8 bytes holding only the IUnknown vtable
        /// pointer at offset 0. It matches a single 64-bit pointer, so nothing past that pointer
        /// may be read through this struct.
        /// </summary>
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Native constructor import, resolved by the exact symbol string in EntryPoint from
            /// the GarroNo library with cdecl. It takes the memory to construct in and returns a
            /// pointer. If the symbol string stops matching the export, the call throws
            /// EntryPointNotFoundException when it is first made.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISynthesisParamsForDocument@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Second constructor import: besides the target instance it takes a pointer to another
            /// native object, named _0, and it also returns a pointer.
            /// </summary>
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ISynthesisParamsForDocument@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Status that every hook below returns. unchecked is required because the literal
        /// 0x80004001 exceeds int.MaxValue; the cast keeps its bit pattern as a negative int.
        /// </summary>
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Native pointer this wrapper stands for. It is the key in NativeToManagedMap and the only
        /// basis of ==, Equals and GetHashCode, so changing it after registration breaks both
        /// lookup and equality.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Process-wide map from native pointer to wrapper. Its values are weak references, so an
        /// entry does not keep its wrapper alive. A collected wrapper leaves a stale entry that
        /// __GetOrCreateInstance later overwrites. ConcurrentDictionary lets lookups and
        /// registrations run from several threads without an explicit lock.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISynthesisParamsForDocument>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ISynthesisParamsForDocument>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Raised once when __GetOrCreateInstance creates a wrapper, and once more for each later
        /// lookup that is not made from a hook. Hook lookups leave it unchanged.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Wraps an existing native pointer without registering it, passing false as the last
        /// constructor argument; __CreateInstanceFromHook passes true. Registration is left to
        /// __GetOrCreateInstance.
        /// </summary>
        internal static unsafe ISynthesisParamsForDocument __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
            => new ISynthesisParamsForDocumentInternal((native.ToPointer()), skipVTables, false);

        internal static unsafe ISynthesisParamsForDocument __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
            => new ISynthesisParamsForDocumentInternal((native.ToPointer()), skipVTables, true);

        /// <summary>
        /// Returns the single wrapper for a native pointer. With pointer p, the first non-hook call
        /// misses the map, creates a wrapper, sets its count to 1 and registers it. A second
        /// non-hook call finds that wrapper and makes the count 2. A hook call then returns the
        /// same object with the count still at 2.
        /// </summary>
        internal static ISynthesisParamsForDocument __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // A zero native pointer yields a null wrapper and is never registered.
            if (native == IntPtr.Zero)
                return null;

            WeakReference<ISynthesisParamsForDocument> weak;
            ISynthesisParamsForDocument result;

            // Both checks are needed, because the key can still be present after its weak target
            // has been collected; in that case a fresh wrapper is built below.
            if (NativeToManagedMap.TryGetValue(native, out weak) && weak.TryGetTarget(out result))
            {
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            // The hook flag only chooses the constructor path here; the count is raised below for
            // both paths.
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);

            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);

            return result;
        }

        /// <summary>
        /// Indexer assignment overwrites any stale entry for the same pointer instead of failing on
        /// a duplicate key, as TryAdd would.
        /// </summary>
        internal static void __RegisterManagedInstance(global::System.IntPtr native, ISynthesisParamsForDocument @managed)
            => NativeToManagedMap[native] = new WeakReference<ISynthesisParamsForDocument>(@managed);

        /// <summary>
        /// Removes the entry keyed by this wrapper's __Instance and discards whether one was there.
        /// </summary>
        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            _ = NativeToManagedMap.TryRemove(__Instance, out _);
        }

#pragma warning disable CS0169
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        /// <summary>
        /// Each delegate field below pairs with a static hook of native shape. The hook takes the
        /// instance pointer first, then an out pointer for getters or a value for setters, and
        /// returns an int status.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            // Returns E_NOTIMPL without writing through Result, so nothing may be read from Result
            // after this status.
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectFontFormattingDelegateInstance;

        /// <summary>
        /// At this boundary flags travel as a short value or a short pointer, while the matching
        /// abstract methods expose bool.
        /// </summary>
        private static int _GetDetectFontFormattingDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectFontFormattingDelegateInstance;

        private static int _PutDetectFontFormattingDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetFontFormattingDetectionParamsDelegateInstance;

        private static int _GetFontFormattingDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutFontFormattingDetectionParamsDelegateInstance;

        private static int _PutFontFormattingDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetDetectDocumentStructureDelegateInstance;

        private static int _GetDetectDocumentStructureDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutDetectDocumentStructureDelegateInstance;

        private static int _PutDetectDocumentStructureDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetDocumentStructureDetectionParamsDelegateInstance;

        private static int _GetDocumentStructureDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _PutDocumentStructureDetectionParamsDelegateInstance;

        private static int _PutDocumentStructureDetectionParamsDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetPagePoolSizeDelegateInstance;

        /// <summary>
        /// The page pool size crosses as a plain int, by pointer for the getter and by value for
        /// the setter.
        /// </summary>
        private static int _GetPagePoolSizeDelegateHook(
            global::System.IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_int _PutPagePoolSizeDelegateInstance;

        private static int _PutPagePoolSizeDelegateHook(
            global::System.IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_shortPtr _GetLowMemoryModeDelegateInstance;

        private static int _GetLowMemoryModeDelegateHook(
            global::System.IntPtr __instance, short* Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_short _PutLowMemoryModeDelegateInstance;

        private static int _PutLowMemoryModeDelegateHook(
            global::System.IntPtr __instance, short Value)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetFontSetDelegateInstance;

        private static int _GetFontSetDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        private static int _CopyFromDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr From)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        /// <summary>
        /// The path hooks receive a managed string where the other hooks receive raw pointers or
        /// numbers.
        /// </summary>
        private static int _SaveToFileDelegateHook(
            global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        private static int _LoadFromFileDelegateHook(
            global::System.IntPtr __instance, string Path)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        private static int _SaveToMemoryDelegateHook(
            global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return E_NOTIMPL;
        }

        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;

        /// <summary>
        /// The memory reference crosses as a 64-bit long, the same type the abstract LoadFromMemory
        /// takes.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(
            global::System.IntPtr __instance, long HGlobal)
        {
            return E_NOTIMPL;
        }
        // ---- ISynthesisParamsForDocument ----

        public abstract IEngine GetApplication();

        /// <summary>
        /// Each abstract pair below is supplied by a subclass. The properties further down call
        /// only these methods, so they behave exactly as the implementation does.
        /// </summary>
        public abstract bool GetDetectFontFormatting();

        public abstract void PutDetectFontFormatting(bool Value);

        public abstract FontFormattingDetectionParams GetFontFormattingDetectionParams();

        public abstract void PutFontFormattingDetectionParams(FontFormattingDetectionParams Value);

        public abstract bool GetDetectDocumentStructure();

        public abstract void PutDetectDocumentStructure(bool Value);

        public abstract DocumentStructureDetectionParams GetDocumentStructureDetectionParams();

        public abstract void PutDocumentStructureDetectionParams(DocumentStructureDetectionParams Value);

        public abstract int GetPagePoolSize();

        public abstract void PutPagePoolSize(int Value);

        public abstract bool GetLowMemoryMode();

        public abstract void PutLowMemoryMode(bool Value);

        public abstract FontSet GetFontSet();

        /// <summary>
        /// CopyFrom takes the concrete SynthesisParamsForDocument type, not this abstract base.
        /// </summary>
        public abstract void CopyFrom(SynthesisParamsForDocument From);

        public abstract void SaveToFile(string Path);

        public abstract void LoadFromFile(string Path);

        public abstract IHandle SaveToMemory();

        public abstract void LoadFromMemory(long HGlobal);
        // ---- Dispose ----

        ~ISynthesisParamsForDocument()
        {
            // The finalizer takes the non-disposing branch by passing false.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After Dispose(true), suppressing finalization stops the finalizer from running
            // Dispose(false) on an object that is already disposed.
            GC.SuppressFinalize(this);
        }

        // ---- Properties ----

        public IEngine Application { get { return GetApplication(); } }

        /// <summary>
        /// Each property is a direct forward with no caching: reading calls the Get method and
        /// writing calls the Put method, so every access reaches the implementation. Application
        /// and FontSet have getters only.
        /// </summary>
        public bool DetectFontFormatting { get { return GetDetectFontFormatting(); } set { PutDetectFontFormatting(value); } }

        public FontFormattingDetectionParams FontFormattingDetectionParams { get { return GetFontFormattingDetectionParams(); } set { PutFontFormattingDetectionParams(value); } }

        public bool DetectDocumentStructure { get { return GetDetectDocumentStructure(); } set { PutDetectDocumentStructure(value); } }

        public DocumentStructureDetectionParams DocumentStructureDetectionParams { get { return GetDocumentStructureDetectionParams(); } set { PutDocumentStructureDetectionParams(value); } }

        public int PagePoolSize { get { return GetPagePoolSize(); } set { PutPagePoolSize(value); } }

        public bool LowMemoryMode { get { return GetLowMemoryMode(); } set { PutLowMemoryMode(value); } }

        public FontSet FontSet { get { return GetFontSet(); } }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native pointer, even if they are
        /// different managed objects. Two nulls are equal, and null against non-null is not.
        /// </summary>
        public static bool operator ==(ISynthesisParamsForDocument obj1, ISynthesisParamsForDocument obj2)
        {
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
                return true;
            // Differing nullness is handled here, so obj1.__Instance below is only read when both
            // operands are non-null.
            if (ReferenceEquals(obj1, null) != ReferenceEquals(obj2, null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ISynthesisParamsForDocument obj1, ISynthesisParamsForDocument obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;

            ISynthesisParamsForDocument result = obj as ISynthesisParamsForDocument;
            // as yields null for other types, and the overloaded != then gives false, so Equals
            // returns false for any object that is not of this type.
            return result != (ISynthesisParamsForDocument) null && result == this;
        }

        public override int GetHashCode()
        {
            // Hashes the native pointer, in step with ==, so wrappers that compare equal always
            // produce the same hash.
            return __Instance.GetHashCode();
        }
    }
}
