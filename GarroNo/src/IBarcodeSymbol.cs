using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;
using __Symbol = System.IntPtr;

namespace GarroNo
{
    /// <summary>
    /// <p>This interface represents a symbol in barcode text. Basically a single element of a barcode text.
    /// An object of this type is created by the Text property of the OCRText object.</p>
    /// <para>See Also
    /// Delegates.GetBarcodeSymbolCharacter
    /// Delegates.GetBarcodeSymbolBottom
    /// Delegates.GetBarcodeSymbolCharConfidence
    /// Delegates.GetBarcodeSymbolIsBinaryData
    /// Delegates.GetBarcodeSymbolIsBinaryZero
    /// Delegates.GetBarcodeSymbolIsStartStopSymbol
    /// Delegates.GetBarcodeSymbolLeft
    /// Delegates.GetBarcodeSymbolRight
    /// Delegates.GetBarcodeSymbolTop
    /// engineGetBarcodeSymbolCharacter()
    /// engineGetBarcodeSymbolBottom()
    /// engineGetBarcodeSymbolCharConfidence()
    /// engineGetBarcodeSymbolIsBinaryData()
    /// engineGetBarcodeSymbolIsBinaryZero()
    /// engineGetBarcodeSymbolIsStartStopSymbol()
    /// engineGetBarcodeSymbolLeft()
    /// engineGetBarcodeSymbolRight()
    /// engineGetBarcodeSymbolTop()</para>
    /// </summary>
    public abstract unsafe partial class IBarcodeSymbol : IDisposable
    {
        /// <summary>
        /// Native layout is only the vtable pointer at offset 0. Size 8 is one pointer in a 64-bit
        /// process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor, which initializes the object at __instance in
            /// place.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeSymbol@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the native copy constructor, which copies _0 into __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeSymbol@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Delegate fields are static, so one delegate per vtable slot is shared by all instances
        /// of the type.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetCharacterDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetLeftDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetTopDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetRightDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetBottomDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCharConfidenceDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsBinaryDataDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsStartStopSymbolDelegateInstance;
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsBinaryZeroDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract IEngine GetApplication();

        public abstract string GetCharacter();

        public abstract int GetLeft();

        public abstract int GetTop();

        public abstract int GetRight();

        public abstract int GetBottom();

        public abstract int GetCharConfidence();

        public abstract bool GetIsBinaryData();

        public abstract bool GetIsStartStopSymbol();

        public abstract bool GetIsBinaryZero();

        /// <summary>
        /// <p>This property returns the engine object that owns a barcode symbol object.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Application
        /// IBarcodeSymbol.engineGetBarcodeSymbolApplication()
        /// Variants
        /// Delegates.GetBarcodeSymbolApplication</para>
        /// </summary>
        public IEngine Application => GetApplication();

        /// <summary>
        /// <p>This property returns a text representation of the symbol.
        /// The method returns readed symbol if symbol is known or '?' symbol otherwise.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Character
        /// engineGetBarcodeSymbolCharacter()
        /// Variants
        /// Delegates.GetBarcodeSymbolCharacter</para>
        /// </summary>
        public string Character => GetCharacter();

        /// <summary>
        /// <p>This property returns the left coordinate of the rectangle (in pixels)
        /// containing the image of the symbol.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Left
        /// IBarcodeSymbol.engineGetBarcodeSymbolLeft()
        /// Variants
        /// Delegates.GetBarcodeSymbolLeft</para>
        /// </summary>
        public int Left => GetLeft();

        /// <summary>
        /// <p>This property returns the top coordinate of the rectangle (in pixels)
        /// containing the image of the symbol.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Top
        /// IBarcodeSymbol.engineGetBarcodeSymbolTop()
        /// Variants
        /// Delegates.GetBarcodeSymbolTop</para>
        /// </summary>
        public int Top => GetTop();

        /// <summary>
        /// <p>This property returns the right coordinate of the rectangle (in pixels)
        /// containing the symbol image.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Right
        /// IBarcodeSymbol.engineGetBarcodeSymbolRight()
        /// Variants
        /// Delegates.GetBarcodeSymbolRight</para>
        /// </summary>
        public int Right => GetRight();

        /// <summary>
        /// <p>This property returns the bottom coordinate of the rectangle (in pixels)
        /// containing the image of the symbol.</p>
        /// <para>See Also
        /// IBarcodeSymbol.Bottom
        /// IBarcodeSymbol.engineGetBarcodeSymbolBottom()
        /// Variants
        /// Delegates.GetBarcodeSymbolBottom</para>
        /// </summary>
        public int Bottom => GetBottom();

        /// <summary>
        /// <p>This property returns the value of the character confidence for a recognized symbol.</p>
        /// <para>See Also
        /// IBarcodeSymbol.CharConfidence
        /// IBarcodeSymbol.engineGetBarcodeSymbolCharConfidence()
        /// Variants
        /// Delegates.GetBarcodeSymbolCharConfidence</para>
        /// </summary>
        public int CharConfidence => GetCharConfidence();

        /// <summary>
        /// <p>This property returns a 'true' if the symbol is a binary data symbol and 'false' otherwise.</p>
        /// <para>See Also
        /// IBarcodeSymbol.IsBinaryData
        /// IBarcodeSymbol.engineGetBarcodeSymbolIsBinaryData()
        /// Variants
        /// Delegates.GetBarcodeSymbolIsBinaryData</para>
        /// </summary>
        public bool IsBinaryData => GetIsBinaryData();

        /// <summary>
        /// <p>This property returns a 'true' if the symbol is a start/stop symbol and 'false' otherwise.</p>
        /// <para>See Also
        /// IBarcodeSymbol.IsStartStopSymbol
        /// IBarcodeSymbol.engineGetBarcodeSymbolIsStartStopSymbol()
        /// Variants
        /// Delegates.GetBarcodeSymbolIsStartStopSymbol</para>
        /// </summary>
        public bool IsStartStopSymbol => GetIsStartStopSymbol();

        /// <summary>
        /// <p>This property returns 'true' if the symbol is a binary zero (NUL - 0x00)
        /// symbol and 'false' otherwise.</p>
        /// <para>See Also
        /// IBarcodeSymbol.IsBinaryZero
        /// IBarcodeSymbol.engineGetBarcodeSymbolIsBinaryZero()
        /// Variants
        /// Delegates.GetBarcodeSymbolIsBinaryZero</para>
        /// </summary>
        public bool IsBinaryZero => GetIsBinaryZero();

        /// <summary>
        /// __Symbol is an alias of IntPtr declared in the using list. The value is the native
        /// address used for lookup, equality and hashing.
        /// </summary>
        internal new __Symbol __Instance { get; private protected set; }

        private protected int __PointerAdjustment;
        /// <summary>
        /// Weak map from native address to wrapper. Entries do not keep wrappers alive.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBarcodeSymbol>> NativeToManagedMap = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBarcodeSymbol>>();
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;
        internal static unsafe IBarcodeSymbol __CreateInstanceNoHook(global::System.IntPtr native, bool
            skipVTables = false)
        {
            return new IBarcodeSymbolInternal((void*) native, skipVTables);
        }

        internal static unsafe IBarcodeSymbol __CreateInstanceFromHook(global::System.IntPtr native, bool
            skipVTables = false)
        {
            return new IBarcodeSymbolInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise it returns the live wrapper registered for
        /// the address, or creates and registers a new one.
        /// </summary>
        internal static IBarcodeSymbol __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;

            if (NativeToManagedMap.TryGetValue(native, out var w))
            {
                if (w.TryGetTarget(out var target))
                {
                    // Only calls from managed code add to the count of a reused wrapper. Hook
                    // calls leave it unchanged.
                    if(!calledFromHook) target.__AddrefCallsCount++;
                    return target;
                }
            }

            IBarcodeSymbol t;
            if(calledFromHook) t = __CreateInstanceFromHook(native);
            else t = __CreateInstanceNoHook(native);
            // A new wrapper starts with a count of one on both the hook and the non-hook path.
            t.__AddrefCallsCount++;
            __RegisterManagedInstance(native, t);
            return t;
        }

        internal static void __RegisterManagedInstance(IntPtr native, IBarcodeSymbol managed)
        {
            // Replaces any earlier entry for the same address, including one whose target has
            // already been collected.
            NativeToManagedMap[native] = new WeakReference<IBarcodeSymbol>(managed);
        }

        internal void __UnregisterManagedInstance(IntPtr native)
        {
            WeakReference<IBarcodeSymbol> w;
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        protected volatile uint __AddrefCallsCount;

        ~IBarcodeSymbol()
        {
            Dispose(false);
        }

        /// <summary>
        /// Unlike IExternalDictionary, this Dispose has no external-reference guard and always
        /// disposes.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            System.GC.SuppressFinalize(this);
        }
        #region Virtual table injection methods

        #region Get Application

        /// <summary>
        /// Native callers reaching this slot get E_NOTIMPL. The engine's own objects supply the
        /// value rather than a managed implementation.
        /// </summary>
        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Character

        /// <summary>
        /// Returns E_NOTIMPL and leaves Result untouched, so callers must check the HRESULT before
        /// reading it.
        /// </summary>
        static unsafe int _GetCharacterDelegateHook(global::System.IntPtr __instance, ref global::System.String Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Left

        /// <summary>
        /// Coordinate slots all return E_NOTIMPL without writing through the Result pointer.
        /// </summary>
        static unsafe int _GetLeftDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Top

        static unsafe int _GetTopDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Right

        static unsafe int _GetRightDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Bottom

        static unsafe int _GetBottomDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Char Confidence

        /// <summary>
        /// Returns E_NOTIMPL and leaves the confidence output unwritten.
        /// </summary>
        static unsafe int _GetCharConfidenceDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Is Binary Data

        /// <summary>
        /// Boolean slots use 16-bit outputs (VARIANT_BOOL width). Here they are never written
        /// because E_NOTIMPL is returned.
        /// </summary>
        static unsafe int _GetIsBinaryDataDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Is Start Stop Symbol

        static unsafe int _GetIsStartStopSymbolDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Is Binary Zero

        static unsafe int _GetIsBinaryZeroDelegateHook(global::System.IntPtr __instance, global::System.Int16* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #endregion
        #region Equals and Hashcode implementation



        /// <summary>
        /// Equality is by native address. Separate wrappers of one native symbol compare equal, and
        /// nulls compare only with nulls.
        /// </summary>
        public static bool operator ==(IBarcodeSymbol obj1, IBarcodeSymbol obj2)
        {
           if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null)) {
                return true;
            }
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null)) {
                return false;
            }

            return ((global::GarroNo.IBarcodeSymbol)obj1).__Instance == ((global::GarroNo.IBarcodeSymbol)obj2).__Instance;
        }

        public static bool operator !=(IBarcodeSymbol obj1, IBarcodeSymbol obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) {
                return false;
            }

            var comparingObj = obj as IBarcodeSymbol;
            // The cast to object avoids re-entering the overloaded == operator.
            if(comparingObj == (object)null){
                return false;
            }

            return this == comparingObj;
        
        }

        /// <summary>
        /// Consistent with equality, since both use the native address.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        #endregion

    }
}
