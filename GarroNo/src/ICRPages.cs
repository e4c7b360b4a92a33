/*
 * Wraps a native pages collection in an abstract managed class. Its members read the page count,
 * fetch pages by index, delete, swap, renumber and search pages, and return the owning engine. The
 * factory methods build an ICRPagesInternal around a native address. __GetOrCreateInstance first
 * looks that address up in NativeToManagedMap, so repeated lookups of one native object reuse a
 * live wrapper. The Count, Application and indexer properties call the abstract getters on every
 * access, and the static hooks that sit in the native method slots all answer with one fixed code.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace GarroNo
{
    /// <summary>
    /// <para>Represents pages collection.</para>
    /// <para>This interface provides access to page collection and it's properties.</para>
    /// </summary>
    public unsafe abstract partial class ICRPages : global::GarroNo.IEnumerable, IDisposable
    {
        /// <summary>
        /// Native layout of 8 bytes, holding only the interface table pointer at offset 0, so
        /// sizeof(__Internal) is the size of one 64-bit pointer.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor bind to exported native entry points; each takes the address of the
            /// memory to set up and returns an IntPtr, and cctor also takes a second object pointer
            /// _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPages@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ICRPages@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static delegate slots, one per hook method below, shared by every ICRPages wrapper
        /// rather than held per instance.
        /// </summary>
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr _RenumberDelegateInstance;
        private static Delegates.Func_int_IntPtr_int_int _SwapDelegateInstance;
        private static Delegates.Func_int_IntPtr_IntPtr_intPtr _IndexOfDelegateInstance;
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;

        public abstract global::GarroNo.CRPage GetElement(int Index);

        public abstract global::GarroNo.IEngine GetApplication();

        public abstract int GetCount();

        public abstract global::GarroNo.CRPage Item(int Index);

        public abstract void DeleteAt(int Index);

        public abstract void Renumber(global::GarroNo.IIntsCollection NewOrder);

        public abstract void Swap(int FirstIndex, int SecondIndex);

        public abstract int IndexOf(global::GarroNo.CRPage Page);

        /// <summary>
        /// Both factories build an ICRPagesInternal on the given address and differ only in the
        /// last constructor argument, which records whether the wrapper is made from inside a hook
        /// callback.
        /// </summary>
        internal static ICRPages __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRPagesInternal((void*) native, skipVTables, false);
        }

        internal static ICRPages __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ICRPagesInternal((void*) native, skipVTables, true);
        }

        /// <summary>
        /// Returns null for a zero address. A cached wrapper is reused only when its weak reference
        /// is still alive and the target is an ICRPages; a missing, collected or foreign entry
        /// falls through to building a new wrapper, which is then registered under that address.
        /// Example: two non-hook lookups of one live address return the same object, its
        /// __AddrefCallsCount going to 1 on creation and 2 on reuse.
        /// </summary>
        internal static ICRPages __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;

            if (NativeToManagedMap.TryGetValue(native, out var result))
            {
                if (result.TryGetTarget(out var value))
                {
                    if (value is ICRPages) {
                        if (!calledFromHook) ((ICRPages) value).__AddrefCallsCount++;
                        return (ICRPages) value;
                    }
                }
            }

            ICRPages ret;
            if (calledFromHook)
                ret = __CreateInstanceFromHook(native, false);
            else
                ret = __CreateInstanceNoHook(native, false);

            // Every new wrapper starts with a count of one, unless a hook made it.
            if (!calledFromHook) ret.__AddrefCallsCount++;
            __RegisterManagedInstance(native, ret);
            return (ICRPages) ret;
        }

        /// <summary>
        /// IndexerName makes this indexer visible as a property called Element to languages without
        /// C# indexer syntax; it forwards to GetElement, not to Item.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public global::GarroNo.CRPage this[int Index]
        {
            get
            {
               return GetElement(Index);
            }
        }

        /// <summary>
        /// <para>Reference to Engine application instance.</para>
        /// </summary>
        public global::GarroNo.IEngine Application
        {
            get
            {
               return GetApplication();
            }
        }

        /// <summary>
        /// <para>Total number of pages.</para>
        /// </summary>
        public int Count
        {
            // Nothing is cached here: each read of Count calls GetCount again.
            get
            {
               return GetCount();
            }
        }

        /// <summary>
        /// Each of the nine hooks ignores its arguments, never writes through Result and returns
        /// the same fixed nonzero code, so a native caller reaching these slots gets only a status
        /// code, never data.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::System.IntPtr Result)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _RenumberDelegateHook(global::System.IntPtr __instance, global::System.IntPtr NewOrder)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _SwapDelegateHook(global::System.IntPtr __instance, int FirstIndex, int SecondIndex)
        {
            return unchecked((int) 0x80004001);
        }

        private static int _IndexOfDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Page, int* Result)
        {
            return unchecked((int) 0x80004001);
        }

        /// <summary>
        /// Equality is by native address: distinct wrappers over the same __Instance compare equal,
        /// two nulls are equal, and null against non-null is not. The casts to object keep the null
        /// checks from calling this operator again.
        /// </summary>
        public static bool operator ==(ICRPages obj1, ICRPages obj2)
        {
            if (((object) obj1) == null && ((object) obj2) == null)
                return true;

            if (((object) obj1 == null) != ((object) obj2 == null))
                return false;
                
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ICRPages obj1, ICRPages obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The as-cast turns any argument that is not an ICRPages into false before the address
        /// comparison in ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
                
            var __obj = obj as ICRPages;
            return __obj != null && __obj == this;
        }

        /// <summary>
        /// Hashes the same __Instance that equality compares, so equal wrappers share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
