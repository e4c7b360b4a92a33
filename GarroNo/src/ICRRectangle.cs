using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Implements rectangle structure.
    /// </summary>
    public abstract unsafe partial class ICRRectangle : IDisposable
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>
        /// Single 8-byte vtable-pointer field at offset 0; Size must match the native object for
        /// the constructor calls and __Instance arithmetic.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Constructs the native rectangle in place at __instance, which must point to at least
            /// sizeof(__Internal) bytes.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRRectangle@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRRectangle@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        internal IntPtr __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Shared across all rectangle wrappers; holds weak references so a native address maps to
        /// at most one live wrapper without keeping it alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRRectangle>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ICRRectangle>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        internal static ICRRectangle __CreateInstanceNoHook(IntPtr native, bool skipVTables = false)
        {
            return new ICRRectangleInternal((native.ToPointer()), skipVTables, calledFromHook: false);
        }

        internal static ICRRectangle __CreateInstanceFromHook(IntPtr native, bool skipVTables = false)
        {
            return new ICRRectangleInternal((native.ToPointer()), skipVTables, calledFromHook: true);
        }

        /// <summary>
        /// Zero yields null; otherwise a live mapped wrapper is reused, or a new one is created,
        /// counted once and registered. The check-then-register is not atomic across threads.
        /// </summary>
        internal static ICRRectangle __GetOrCreateInstance(IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            ICRRectangle @ref;
            if (NativeToManagedMap.TryGetValue(native, out var wr) && wr.TryGetTarget(out @ref))
            {
                // Only reuse from ordinary code increments the count; reuse from a hook leaves it
                // unchanged.
                if(!calledFromHook) @ref.__AddrefCallsCount++;
                return @ref;
            }
            if(calledFromHook)
            {
                @ref = __CreateInstanceFromHook(native);
            } else {
                @ref = __CreateInstanceNoHook(native);
            }
            @ref.__AddrefCallsCount++;
            __RegisterManagedInstance(native, @ref);
            return @ref;
        }

        internal static void __RegisterManagedInstance(IntPtr native, ICRRectangle @managed)
        {
            NativeToManagedMap[native] = new WeakReference<ICRRectangle>(@managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            // Keyed on __Instance, not the argument, so only this wrapper's own entry is removed.
            NativeToManagedMap.TryRemove(__Instance, out var @ref);
        }

        protected volatile uint __AddrefCallsCount;
        ~ICRRectangle()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Rectangle's left coordinate.</summary>
        public abstract int GetLeft();

        private static Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;

        /// <summary>
        /// Coordinates pass as int through an int pointer; the hook writes nothing and reports
        /// E_NOTIMPL.
        /// </summary>
        private static int _GetLeftDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's left coordinate.</summary>
        public abstract void PutLeft(int Value);

        private static Delegates.Func_int_IntPtr_int _PutLeftDelegateInstance;

        private static int _PutLeftDelegateHook(
            IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's top coordinate.</summary>
        public abstract int GetTop();

        private static Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;

        private static int _GetTopDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's top coordinate.</summary>
        public abstract void PutTop(int Value);

        private static Delegates.Func_int_IntPtr_int _PutTopDelegateInstance;

        private static int _PutTopDelegateHook(
            IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's width.</summary>
        public abstract int GetWidth();

        private static Delegates.Func_int_IntPtr_intPtr _GetWidthDelegateInstance;

        private static int _GetWidthDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's width.</summary>
        public abstract void PutWidth(int Value);

        private static Delegates.Func_int_IntPtr_int _PutWidthDelegateInstance;

        private static int _PutWidthDelegateHook(
            IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's height.</summary>
        public abstract int GetHeight();

        private static Delegates.Func_int_IntPtr_intPtr _GetHeightDelegateInstance;

        private static int _GetHeightDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Rectangle's height.</summary>
        public abstract void PutHeight(int Value);

        private static Delegates.Func_int_IntPtr_int _PutHeightDelegateInstance;

        private static int _PutHeightDelegateHook(
            IntPtr __instance, int Value)
        {
            return E_NOTIMPL;
        }

        /// <summary>Sets new rectangle parameters.</summary>
        public abstract void SetRectangle(int Left, int Top, int Width, int Height);

        private static Delegates.Func_int_IntPtr_int_int_int_int _SetRectangleDelegateInstance;

        /// <summary>
        /// Callback with four position and size ints; it ignores them and reports E_NOTIMPL, so the
        /// rectangle stays unchanged through this slot.
        /// </summary>
        private static int _SetRectangleDelegateHook(
            IntPtr __instance, int Left, int Top, int Width, int Height)
        {
            return E_NOTIMPL;
        }

        /// <summary>
        /// <para>Copies rectangle's parameters from the input ICRRectangle object.</para>
        /// <para><b>[C#, VB.NET]</b> Use the IRectangle::CopyFrom method instead of IRectangle::From.</para>
        /// </summary>
        public abstract void CopyFrom(ICRRectangle From);

        private static Delegates.Func_int_IntPtr_IntPtr _CopyFromDelegateInstance;

        /// <summary>
        /// From arrives as a raw native pointer; this hook does not read it and reports E_NOTIMPL.
        /// </summary>
        private static int _CopyFromDelegateHook(
            IntPtr __instance, IntPtr From)
        {
            return E_NOTIMPL;
        }

        /// <summary>Returns a handle of the engine's root object.</summary>
        public abstract IEngine GetApplication();

        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        private static int _GetApplicationDelegateHook(
            IntPtr __instance, IntPtr Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Right coordinate of the rectangle, read only.</summary>
        /// <remarks>
        /// Do not use Right parameter for OutputRectangle parameter in ICharacters::PutRubyText, 
        /// IOutputBox::PutRectangle, IOutputBoxes::Add, IFloatingBox::Draw, IFloatingBox::DrawEx, 
        /// IParagraph::PutRectangle, and ISpan::PutRectangle methods because of invalid setup for this parameter.
        /// </remarks>
        public abstract int GetRight();

        private static Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;

        private static int _GetRightDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Bottom coordinate of the rectangle, read only.</summary>
        /// <remarks>
        /// Do not use Bottom parameter for OutputRectangle parameter in ICharacters::PutRubyText, 
        /// IOutputBox::PutRectangle, IOutputBoxes::Add, IFloatingBox::Draw, IFloatingBox::DrawEx, 
        /// IParagraph::PutRectangle, and ISpan::PutRectangle methods because of invalid setup for this parameter.
        /// </remarks>
        public abstract int GetBottom();

        private static Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;

        private static int _GetBottomDelegateHook(
            IntPtr __instance, int* Result)
        {
            return E_NOTIMPL;
        }

        /// <summary>Sets new rectangle's left, top, right, and bottom parameters.</summary>
        public abstract void SetRectangleFromLTRB(int Left, int Top, int Right, int Bottom);

        private static Delegates.Func_int_IntPtr_int_int_int_int _SetRectangleFromLTRBDelegateInstance;

        /// <summary>
        /// Takes right and bottom edges instead of width and height, unlike SetRectangle; it is
        /// ignored here with E_NOTIMPL.
        /// </summary>
        private static int _SetRectangleFromLTRBDelegateHook(
            IntPtr __instance, int Left, int Top, int Right, int Bottom)
        {
            return E_NOTIMPL;
        }

        /// <summary>Left coordinate of the rectangle.</summary>
        public int Left {
            // Properties forward to the abstract Get/Put pair each time, with no local copy of the
            // values.
            get => GetLeft();
            set => PutLeft(value);
        }

        /// <summary>Top coordinate of the rectangle.</summary>
        public int Top {
            get => GetTop();
            set => PutTop(value);
        }

        /// <summary>Width of the rectangle.</summary>
        public int Width {
            get => GetWidth();
            set => PutWidth(value);
        }

        /// <summary>Height of the rectangle.</summary>
        public int Height {
            get => GetHeight();
            set => PutHeight(value);
        }

        /// <summary>Returns a handle of the engine's root object.</summary>
        public IEngine Application => GetApplication();

        /// <summary>Right coordinate of the rectangle, read only.</summary>
        /// <remarks>
        /// Do not use Right parameter for OutputRectangle parameter in ICharacters::PutRubyText, 
        /// IOutputBox::PutRectangle, IOutputBoxes::Add, IFloatingBox::Draw, IFloatingBox::DrawEx, 
        /// IParagraph::PutRectangle, and ISpan::PutRectangle methods because of invalid setup for this parameter.
        /// </remarks>
        public int Right => GetRight();

        /// <summary>Bottom coordinate of the rectangle, read only.</summary>
        /// <remarks>
        /// Do not use Bottom parameter for OutputRectangle parameter in ICharacters::PutRubyText, 
        /// IOutputBox::PutRectangle, IOutputBoxes::Add, IFloatingBox::Draw, IFloatingBox::DrawEx, 
        /// IParagraph::PutRectangle, and ISpan::PutRectangle methods because of invalid setup for this parameter.
        /// </remarks>
        public int Bottom => GetBottom();

        /// <summary>
        /// Equality means null on both sides or the same native rectangle address; two distinct
        /// rectangles with identical coordinates still compare unequal.
        /// </summary>
        public static bool operator ==(ICRRectangle obj1, ICRRectangle obj2)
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

        public static bool operator !=(ICRRectangle obj1, ICRRectangle obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var otherInstanceCasted = obj as ICRRectangle;
            return otherInstanceCasted != null && otherInstanceCasted == this;
        }
        public override int GetHashCode()
        {
            // Hash of the native address, consistent with ==; the coordinates are not part of it.
            return __Instance.GetHashCode();
        }
    }
}
