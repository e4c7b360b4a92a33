/*
 * Abstract managed wrapper for a native text object. It exposes Application, Paragraphs,
 * IsInverted and TextOrientation as properties over abstract getters and setters. It also declares
 * operations to append an empty paragraph, to remove or fetch a span given by paragraph and
 * position pairs, and to clear all text. IText keeps its own concurrent map from native address to
 * weak reference, and __GetOrCreateInstance uses it to hand back one live wrapper per address,
 * counting hand-outs made outside hooks. Equality and hashing use the native address, and Dispose
 * and the finalizer both route to Dispose(bool).
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// Represents any text: either a single character, or word, or group of
    /// words, or sentence or paragraphs.
    /// </summary>
    public unsafe abstract partial class IText : IDisposable
    {
        /// <summary>
        /// Layout of one pointer at offset 0; Size = 8 fixes the struct to that pointer's width.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// The EntryPoint must match the export in the GarroNo library character for character,
            /// or binding fails when ctor is first called.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IText@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IText@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slot shared across all IText wrappers, next to the hook of the same
        /// name.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;

        /// <summary>
        /// Ignores both arguments and returns 0x80004001 reinterpreted by unchecked as the int
        /// -2147467263. Its high bit set marks a failure HRESULT.
        /// </summary>
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetParagraphsDelegateInstance;

        private static int _GetParagraphsDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Result is a short* here, while the managed GetIsInverted returns bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetIsInvertedDelegateInstance;

        private static unsafe int _GetIsInvertedDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Value is a short on this side; the abstract PutIsInverted takes a bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutIsInvertedDelegateInstance;

        private static int _PutIsInvertedDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_IntPtr _GetTextOrientationDelegateInstance;

        private static int _GetTextOrientationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// The orientation arrives as a raw address here but as an ITextOrientation on the abstract
        /// setter.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _PutTextOrientationDelegateInstance;

        private static int _PutTextOrientationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _AppendEmptyParagraphDelegateInstance;

        /// <summary>
        /// Only the instance pointer is passed; no paragraph is added by this hook.
        /// </summary>
        private static int _AppendEmptyParagraphDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_int_int_int _RemoveDelegateInstance;

        /// <summary>
        /// Four ints bound the span: a start paragraph and position, then an end paragraph and
        /// position. The hook reads none of them.
        /// </summary>
        private static int _RemoveDelegateHook(global::System.IntPtr __instance, int FromParagraph, int FromPos, int ToParagraph, int ToPos)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr _RemoveAllDelegateInstance;

        private static int _RemoveAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int_int_int_int_IntPtr _GetRangeDelegateInstance;

        /// <summary>
        /// Same four bounds as Remove, plus the Result address, which is left unwritten.
        /// </summary>
        private static int _GetRangeDelegateHook(global::System.IntPtr __instance, int FromParagraph, int FromPos, int ToParagraph, int ToPos, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// private protected: visible only to derived classes in this assembly.
        /// </summary>
        private protected int __PointerAdjustment;

        public abstract IEngine GetApplication();
        public abstract IParagraphs GetParagraphs();
        public abstract bool GetIsInverted();
        public abstract void PutIsInverted(bool Value);
        public abstract ITextOrientation GetTextOrientation();
        public abstract void PutTextOrientation(ITextOrientation Value);
        public abstract void AppendEmptyParagraph();
        /// <summary>
        /// Remove and GetRange share the same four-int span. Checking it, and deciding whether the
        /// ends are inclusive, is left to the derived class.
        /// </summary>
        public abstract void Remove(int FromParagraph, int FromPos, int ToParagraph, int ToPos);
        public abstract IText GetRange(int FromParagraph, int FromPos, int ToParagraph, int ToPos);
        public abstract void RemoveAll();

        /// <summary>
        /// Native address wrapped by this object; the map key, equality and hash all depend on it.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Both factories build an ITextInternal and differ only in the final flag: false here,
        /// true in __CreateInstanceFromHook.
        /// </summary>
        internal static IText __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITextInternal(native.ToPointer(), skipVTables, false);
        }

        internal static IText __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITextInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Weak values mean this map never keeps an IText alive, and a collected wrapper leaves a
        /// dead entry until it is overwritten or removed.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IText>> NativeToManagedMap = new global::System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IText>>();

        /// <summary>
        /// Example: a first non-hook call for an address creates a wrapper with count 1; a second
        /// non-hook call returns it with count 2; a hook call then returns it still at 2.
        /// </summary>
        internal static IText __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            // Zero address: return null rather than wrap nothing.
            if (native == global::System.IntPtr.Zero) return null;

            WeakReference<IText> w;
            IText result;
            // Needs both an entry and a target still alive. A collected target falls through and
            // gets a fresh wrapper.
            if (NativeToManagedMap.TryGetValue(native, out w) &&
                w.TryGetTarget(out result))
            {
                // Hook callers reuse the wrapper without raising its count.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;

                return result;
            }

            result = calledFromHook ?
                IText.__CreateInstanceFromHook(native) : IText.__CreateInstanceNoHook(native);
            // A new wrapper is counted once, whichever factory built it.
            result.__AddrefCallsCount++;

            // The dictionary indexer overwrites any dead entry for this address.
            IText.__RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IText @managed)
        {
            NativeToManagedMap[native] = new global::System.WeakReference<IText>(@managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            WeakReference<IText> w;
            // Keyed by this wrapper's __Instance; TryRemove is a no-op when no entry exists.
            NativeToManagedMap.TryRemove(__Instance, out w);
        }

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// volatile sends each read and write of the count to memory; the count rises at creation
        /// and on each non-hook reuse.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        private protected unsafe void*[] __OriginalVTables;

        /// <summary>
        /// Runs only if Dispose was never called, and passes disposing: false.
        /// </summary>
        ~IText()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization after cleanup keeps the finalizer from calling
            // Dispose(false) afterwards.
            global::System.GC.SuppressFinalize(this);
        }

        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        public IParagraphs Paragraphs
        {
            get
            {
                return GetParagraphs();
            }
        }
        /// <summary>
        /// Both accessors cross to the abstract pair each time. A read returns whatever
        /// GetIsInverted reports, not a stored copy.
        /// </summary>
        public bool IsInverted
        {
            get
            {
                return GetIsInverted();
            }
            set
            {
                PutIsInverted(value);
            }
        }
        public ITextOrientation TextOrientation
        {
            get
            {
                return GetTextOrientation();
            }
            set
            {
                PutTextOrientation(value);
            }
        }

        #region Virtual table interop

        #region Managed virtual tables and thunks

        private static unsafe void*[] __ManagedVTables;

        private static unsafe void*[] _Thunks;

        #endregion

        #endregion

        #region Equals and GetHashCode

        /// <summary>
        /// Equal when both are null or both wrap the same native address; ReferenceEquals prevents
        /// recursion into this operator.
        /// </summary>
        public static bool operator ==(IText obj1, IText obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null))
                return true;

            if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null))
                return false;

            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IText obj1, IText obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Objects of other types give null from the as cast and compare unequal through the
        /// overloaded !=.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            var t = obj as IText;
            return (t != (IText) null) && (this == t);
        }

        /// <summary>
        /// Hash of the native address, consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        #endregion
    }
}
