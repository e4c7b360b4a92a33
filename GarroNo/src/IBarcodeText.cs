using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>This interface represents the text recognized by the barcode recognition engine.
    /// An IBarcodeText object is an enumerable collection consisting of IBarcodeSymbol objects.
    /// IBarcodeText is a substitute for the obsolete IBarcodeSymbols interface.</para>
    /// <note type="tip">To get an IBarcodeText object use a virtual table method _EBarcodeBlock.GetText.</note>
    /// <para>See Also
    /// IEnumerable
    /// IEnumerator
    /// Delegates.GetBarcodeTextApplication
    /// Delegates.GetBarcodeTextCount
    /// Delegates.GetBarcodeTextEnumerator
    /// Delegates.GetBarcodeTextItem
    /// engineGetBarcodeTextApplication()
    /// engineGetBarcodeTextCount()
    /// engineGetBarcodeTextEnumerator()
    /// engineGetBarcodeTextItem()</para>
    /// </summary>
    public abstract unsafe partial class IBarcodeText : IEnumerable, IDisposable
    {
        /// <summary>
        /// Native layout is only the vtable pointer. Size 8 is one pointer in a 64-bit process.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Binds the native default constructor, which initializes the object in place at
            /// __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeText@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            /// <summary>
            /// Binds the native copy constructor from _0 into __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IBarcodeText@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract IBarcodeSymbol GetElement(int Index);

        public abstract IEngine GetApplication();

        public abstract int GetCount();

        public abstract IBarcodeSymbol Item(int Index);

        internal new static unsafe IBarcodeText __CreateInstanceNoHook(global::System.IntPtr native, bool
            skipVTables = false)
        {
            return new IBarcodeTextInternal((void*) native, skipVTables);
        }

        internal static unsafe IBarcodeText __CreateInstanceFromHook(global::System.IntPtr native, bool
            skipVTables = false)
        {
            return new IBarcodeTextInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise it reuses a live registered wrapper or
        /// creates and registers a new one.
        /// </summary>
        internal static IBarcodeText __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero) return null;

            if (NativeToManagedMap.TryGetValue(native, out var w))
            {
                if (w.TryGetTarget(out var target))
                {
                    // A live entry is reused only if it is an IBarcodeText. Any other target falls
                    // through and gets a new wrapper that replaces the entry.
                    if (target is IBarcodeText casted)
                    {
                        // Only calls from managed code increment the count of a reused wrapper.
                        if(!calledFromHook) casted.__AddrefCallsCount++;
                        return casted;
                    }
                }
            }

            IBarcodeText t;
            if(calledFromHook) t = __CreateInstanceFromHook(native);
            else t = __CreateInstanceNoHook(native);
            // A new wrapper always starts with a count of one.
            t.__AddrefCallsCount++;
            __RegisterManagedInstance(native, t);
            return t;
        }

        /// <summary>
        /// <p>This method returns an IBarcodeSymbol interface through the result argument.
        /// The interface represents the element of the collection that has the number specified with the Index argument.
        /// The iteration in the collection starts from zero.</p>
        /// <para>See Also
        /// IBarcodeText.Element
        /// IBarcodeText.engineGetBarcodeTextElement()
        /// Variants
        /// Delegates.GetBarcodeTextElement</para>
        /// </summary>
        /// <param name="Index">The position of item in collection.</param>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public IBarcodeSymbol this[int Index] => GetElement(Index);

        /// <summary>
        /// <p>This property returns the Engine object that owns the IBarcodeText object.</p>
        /// <para>See Also
        /// IBarcodeText.Application
        /// IBarcodeText.engineGetBarcodeTextApplication()
        /// Variants
        /// Delegates.GetBarcodeTextApplication</para>
        /// </summary>
        public IEngine Application => GetApplication();

        /// <summary>
        /// <p>This property returns a count of items in the collection.</p>
        /// <para>See Also
        /// IBarcodeText.Count
        /// IBarcodeText.engineGetBarcodeTextCount()
        /// Variants
        /// Delegates.GetBarcodeTextCount</para>
        /// </summary>
        public int Count => GetCount();

        #region Virtual table injection methods

        #region Get Enumerator

        /// <summary>
        /// Native callers reaching the enumerator slot get E_NOTIMPL and no result is written.
        /// </summary>
        static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Element

        /// <summary>
        /// Returns E_NOTIMPL for every index, including out-of-range ones, without touching Result.
        /// </summary>
        static int _GetElementDelegateHook(global::System.IntPtr __instance, global::System.Int32 Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Application

        static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Get Count

        /// <summary>
        /// Returns E_NOTIMPL without writing the count through the pointer.
        /// </summary>
        static unsafe int _GetCountDelegateHook(global::System.IntPtr __instance, global::System.Int32* Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #region Item

        static int _ItemDelegateHook(global::System.IntPtr __instance, global::System.Int32 Index, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        #endregion

        #endregion
        #region Equals and Hashcode implementation



        /// <summary>
        /// Equality is by native address. Two nulls are equal, and a null and a non-null wrapper
        /// are not.
        /// </summary>
        public static bool operator ==(IBarcodeText obj1, IBarcodeText obj2)
        {
           if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null)) {
                return true;
            }
            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null)) {
                return false;
            }

            return ((global::GarroNo.IBarcodeText)obj1).__Instance == ((global::GarroNo.IBarcodeText)obj2).__Instance;
        }

        public static bool operator !=(IBarcodeText obj1, IBarcodeText obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) {
                return false;
            }

            var comparingObj = obj as IBarcodeText;
            // The cast to object selects reference comparison instead of the overloaded operator.
            if(comparingObj == (object)null){
                return false;
            }

            return this == comparingObj;
        
        }

        /// <summary>
        /// Hashes the native address, matching equality.
        /// </summary>
        public override int GetHashCode()
        {
            return this.__Instance.GetHashCode();
        }

        #endregion

    }
}
