/*
 * Wraps a native paragraph-parameters object. Abstract get/put pairs for direction, alignment,
 * indents, spacing, line spacing and background color are exposed as read-write properties.
 * Further abstract methods copy settings from a ParagraphParams and save or load them through a
 * file path or memory. __GetOrCreateInstance turns a raw pointer into a wrapper by reusing a live
 * one from the static weak NativeToManagedMap, or by building and registering an
 * IParagraphParamsInternal; it counts hand-outs in __AddrefCallsCount. Wrappers are equal when
 * they hold the same native pointer, and release follows the Dispose/finalizer pattern.
 */
namespace GarroNo
{
    using System;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;
    using System.Security;

    /// <unmanaged>IParagraphParams</unmanaged>
    public unsafe abstract partial class IParagraphParams : IDisposable
    {
        /// <summary>
        /// Mirrors the native object as one pointer at offset 0, with Size = 8 for a 64-bit
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Looked up by exact exported symbol and called with Cdecl;
            /// SuppressUnmanagedCodeSecurity skips the per-call security stack walk wherever the
            /// runtime performs one.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Same binding as ctor with the extra pointer _0 after the instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IParagraphParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static and shared by every IParagraphParams on every thread, keyed by native pointer.
        /// Values are weak, so the map never keeps a wrapper alive, and a dead entry stays until it
        /// is overwritten or removed.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IParagraphParams>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IParagraphParams>>();

        private protected int __PointerAdjustment;

        private protected unsafe void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The native pointer behind this wrapper; equality, hashing and
        /// __UnregisterManagedInstance key on it, and only this class or a derived class in the
        /// assembly can set it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        #region External delegates

        /// <summary>
        /// Static delegate slots, one copy shared by every instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// At the native boundary the right-to-left flag travels as a short, both read through a
        /// pointer and written by value, while the managed methods use bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsRightToLeftDelegateInstance;

        private static Delegates.Func_int_IntPtr_short _PutIsRightToLeftDelegateInstance;

        /// <summary>
        /// Alignment crosses the boundary as ParagraphAlignmentEnum itself, as a pointer for the
        /// getter and by value for the setter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphAlignmentEnumPtr
            _GetParagraphAlignmentDelegateInstance;

        private static Delegates.Func_int_IntPtr_GarroNo_ParagraphAlignmentEnum
            _PutParagraphAlignmentDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetLeftIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutLeftIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetRightIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutRightIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetSpaceBeforeDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutSpaceBeforeDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetSpaceAfterDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutSpaceAfterDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetFirstLineIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutFirstLineIndentDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetLineSpacingDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutLineSpacingDelegateInstance;

        private static Delegates.Func_int_IntPtr_intPtr _GetBackgroundColorDelegateInstance;

        private static Delegates.Func_int_IntPtr_int _PutBackgroundColorDelegateInstance;

        /// <summary>
        /// CopyFrom's source crosses as a plain IntPtr.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// The file methods take the path as a char pointer at the native side, matching the LPStr
        /// marshaling in their signatures, which passes a null-terminated single-byte string.
        /// </summary>
        private static Delegates.Func_int_IntPtr_charPtr _SaveToFileDelegateInstance;

        private static Delegates.Func_int_IntPtr_charPtr _LoadFromFileDelegateInstance;

        /// <summary>
        /// SaveToMemory's result comes back through an IntPtr out slot, which the managed method
        /// returns as an IHandle.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _SaveToMemoryDelegateInstance;

        /// <summary>
        /// The memory handle for LoadFromMemory travels as a long, which holds a native void* on
        /// the 64-bit layout this struct assumes.
        /// </summary>
        private static Delegates.Func_int_IntPtr_long _LoadFromMemoryDelegateInstance;
        #endregion

        /// <summary>
        /// Static tables shared by all instances.
        /// </summary>
        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        /// <unmanaged>long IParagraphParams::GetApplication([Out] IEngine** Result)</unmanaged>
        public abstract global::GarroNo.IEngine GetApplication();

        /// <unmanaged>long IParagraphParams::GetIsRightToLeft([Out] bool* Result)</unmanaged>
        public abstract bool GetIsRightToLeft();

        /// <unmanaged>void IParagraphParams::PutIsRightToLeft(bool Value)</unmanaged>
        public abstract void PutIsRightToLeft(bool Value);

        /// <unmanaged>long IParagraphParams::GetParagraphAlignment([Out] ParagraphAlignmentEnum* Result)</unmanaged>
        public abstract global::GarroNo.ParagraphAlignmentEnum GetParagraphAlignment();

        /// <unmanaged>void IParagraphParams::PutParagraphAlignment(ParagraphAlignmentEnum Value)</unmanaged>
        public abstract void PutParagraphAlignment(global::GarroNo.ParagraphAlignmentEnum Value);

        /// <unmanaged>long IParagraphParams::GetLeftIndent([Out] int32* Result)</unmanaged>
        public abstract int GetLeftIndent();

        /// <unmanaged>void IParagraphParams::PutLeftIndent(int32 Value)</unmanaged>
        public abstract void PutLeftIndent(int Value);

        /// <unmanaged>long IParagraphParams::GetRightIndent([Out] int32* Result)</unmanaged>
        public abstract int GetRightIndent();

        /// <unmanaged>void IParagraphParams::PutRightIndent(int32 Value)</unmanaged>
        public abstract void PutRightIndent(int Value);

        /// <unmanaged>long IParagraphParams::GetSpaceBefore([Out] int32* Result)</unmanaged>
        public abstract int GetSpaceBefore();

        /// <unmanaged>void IParagraphParams::PutSpaceBefore(int32 Value)</unmanaged>
        public abstract void PutSpaceBefore(int Value);

        /// <unmanaged>long IParagraphParams::GetSpaceAfter([Out] int32* Result)</unmanaged>
        public abstract int GetSpaceAfter();

        /// <unmanaged>void IParagraphParams::PutSpaceAfter(int32 Value)</unmanaged>
        public abstract void PutSpaceAfter(int Value);

        /// <unmanaged>long IParagraphParams::GetFirstLineIndent([Out] int32* Result)</unmanaged>
        public abstract int GetFirstLineIndent();

        /// <unmanaged>void IParagraphParams::PutFirstLineIndent(int32 Value)</unmanaged>
        public abstract void PutFirstLineIndent(int Value);

        /// <unmanaged>long IParagraphParams::GetLineSpacing([Out] int32* Result)</unmanaged>
        public abstract int GetLineSpacing();

        /// <unmanaged>void IParagraphParams::PutLineSpacing(int32 Value)</unmanaged>
        public abstract void PutLineSpacing(int Value);

        /// <unmanaged>long IParagraphParams::GetBackgroundColor([Out] int32* Result)</unmanaged>
        public abstract int GetBackgroundColor();

        /// <unmanaged>void IParagraphParams::PutBackgroundColor(int32 Value)</unmanaged>
        public abstract void PutBackgroundColor(int Value);

        /// <unmanaged>long IParagraphParams::CopyFrom([In] ParagraphParams* From)</unmanaged>
        public abstract void CopyFrom(global::GarroNo.ParagraphParams From);

        /// <unmanaged>long IParagraphParams::SaveToFile([In, MarshalAs(UnmanagedType.LPStr)] string Path)</unmanaged>
        public abstract void SaveToFile(string Path);

        /// <unmanaged>long IParagraphParams::LoadFromFile([In, MarshalAs(UnmanagedType.LPStr)] string Path)</unmanaged>
        public abstract void LoadFromFile(string Path);

        /// <unmanaged>long IParagraphParams::SaveToMemory([Out, As(typeof(global::GarroNo.IHandle))] IHandle** Result)</unmanaged>
        public abstract global::GarroNo.IHandle SaveToMemory();

        /// <unmanaged>long IParagraphParams::LoadFromMemory([In] void* HGlobal)</unmanaged>
        public abstract void LoadFromMemory(long HGlobal);

        /// <summary>
        /// Builds a fresh IParagraphParamsInternal with false as the third argument and neither
        /// reads nor updates NativeToManagedMap.
        /// </summary>
        internal static IParagraphParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphParamsInternal((void*)native, skipVTables, false);
        }

        /// <summary>
        /// Same as __CreateInstanceNoHook but passes true as the third argument;
        /// __GetOrCreateInstance uses it when calledFromHook is set.
        /// </summary>
        internal static IParagraphParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IParagraphParamsInternal((void*)native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer and otherwise the one registered wrapper. Example: the
        /// first call for pointer P creates and registers a wrapper with count 1. A second ordinary
        /// call returns it with count 2, while a hook call returns it without counting. If the
        /// wrapper was collected in between, TryGetTarget fails and a new wrapper with count 1
        /// replaces the entry.
        /// </summary>
        internal static IParagraphParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;

            global::System.WeakReference<IParagraphParams> result;
            global::GarroNo.IParagraphParams m;
            // The key can outlive its weak target, so both the lookup and TryGetTarget must
            // succeed before reuse.
            if (NativeToManagedMap.TryGetValue(native, out result) &&
                result.TryGetTarget(out m))
            {
                if (!calledFromHook)
                    m.__AddrefCallsCount++;
                return m;
            }

            // skipVTables stays at its default of false on both branches.
            if (calledFromHook)
                m = __CreateInstanceFromHook(native);
            else
                m = __CreateInstanceNoHook(native);

            m.__AddrefCallsCount++;
            __RegisterManagedInstance(native, m);
            return m;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IParagraphParams managed)
        {
            // Indexer assignment overwrites a stale entry for the same pointer instead of leaving
            // it as TryAdd would.
            NativeToManagedMap[native] = new System.WeakReference<IParagraphParams>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IParagraphParams> result;
            NativeToManagedMap.TryRemove(__Instance, out result);
        }

        /// <summary>
        /// Set to 1 when a wrapper is created and raised on each non-hook reuse; volatile makes
        /// each read and write see the latest stored value.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Read-only, because only a getter is declared for the engine.
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get => GetApplication();
        }

        /// <summary>
        /// Every get or set goes straight to the matching Get/Put method, so this class buffers
        /// nothing. Reading a property right after setting it asks the implementation again.
        /// </summary>
        public bool IsRightToLeft
        {
            get => GetIsRightToLeft();
            set => PutIsRightToLeft(value);
        }

        /// <summary>
        /// The setter passes the enum value through unchanged; this class does not check that it is
        /// a defined member.
        /// </summary>
        public global::GarroNo.ParagraphAlignmentEnum ParagraphAlignment
        {
            get => GetParagraphAlignment();
            set => PutParagraphAlignment(value);
        }

        /// <summary>
        /// Indents and spacings are plain ints, and no range is checked here, so zero or negative
        /// values reach PutLeftIndent and the other setters as given.
        /// </summary>
        public int LeftIndent
        {
            get => GetLeftIndent();
            set => PutLeftIndent(value);
        }

        public int RightIndent
        {
            get => GetRightIndent();
            set => PutRightIndent(value);
        }

        public int SpaceBefore
        {
            get => GetSpaceBefore();
            set => PutSpaceBefore(value);
        }

        public int SpaceAfter
        {
            get => GetSpaceAfter();
            set => PutSpaceAfter(value);
        }

        public int FirstLineIndent
        {
            get => GetFirstLineIndent();
            set => PutFirstLineIndent(value);
        }

        public int LineSpacing
        {
            get => GetLineSpacing();
            set => PutLineSpacing(value);
        }

        /// <summary>
        /// The color is one int passed through whole; this class does not split it into parts.
        /// </summary>
        public int BackgroundColor
        {
            get => GetBackgroundColor();
            set => PutBackgroundColor(value);
        }

        /// <summary>
        /// Every hook returns the fixed value 0x80004001, which is a uint literal above
        /// int.MaxValue, so the unchecked cast is needed to compile and gives a negative int.
        /// Getter hooks never write through Result.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetIsRightToLeftDelegateHook(IntPtr __instance, short* Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Setter hooks ignore Value, so nothing is stored.
        /// </summary>
        private static int _PutIsRightToLeftDelegateHook(IntPtr __instance, short Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The alignment hooks take ParagraphAlignmentEnum directly: a pointer for the getter and a
        /// value for the setter.
        /// </summary>
        private static int _GetParagraphAlignmentDelegateHook(IntPtr __instance,
            global::GarroNo.ParagraphAlignmentEnum* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutParagraphAlignmentDelegateHook(IntPtr __instance,
            global::GarroNo.ParagraphAlignmentEnum Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetLeftIndentDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutLeftIndentDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetRightIndentDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutRightIndentDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetSpaceBeforeDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutSpaceBeforeDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetSpaceAfterDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutSpaceAfterDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetFirstLineIndentDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutFirstLineIndentDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetLineSpacingDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutLineSpacingDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetBackgroundColorDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _PutBackgroundColorDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Ignores From.
        /// </summary>
        private static int _CopyFromDelegateHook(IntPtr __instance, IntPtr From)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// The file hooks receive the path already as a managed string and ignore it.
        /// </summary>
        private static int _SaveToFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _LoadFromFileDelegateHook(IntPtr __instance, string Path)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Writes nothing through Result, so no handle is produced.
        /// </summary>
        private static int _SaveToMemoryDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Ignores HGlobal.
        /// </summary>
        private static int _LoadFromMemoryDelegateHook(IntPtr __instance, long HGlobal)
        {
            return unchecked((int) 0x80004001);
        }
        /// <summary>
        /// Equal when both are null or both wrap the same native pointer; the (object) casts keep
        /// the null checks from recursing into this operator.
        /// </summary>
        public static bool operator==(IParagraphParams obj1, IParagraphParams obj2)
        {
            if ((object)obj1 == null && (object)obj2 == null)
            {
                return true;
            }

            if ((object)obj1 == null || (object)obj2 == null)
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IParagraphParams obj1, IParagraphParams obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Only an IParagraphParams or a subclass can be equal; any other type returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var other = obj as global::GarroNo.IParagraphParams;
            return other != null && other == this;
        }

        /// <summary>
        /// Hashing __Instance keeps the hash consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        /// <summary>
        /// The finalizer path, reached when Dispose() was never called; it passes false to
        /// Dispose(bool).
        /// </summary>
        ~IParagraphParams()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Runs after Dispose(true), so if that call throws, finalization is not suppressed and
            // the finalizer still runs.
            GC.SuppressFinalize(this);
        }
    }
}
