/*
 * Wraps a native collection of business cards. It derives from the IEnumerable wrapper base and
 * uses that base's NativeToManagedMap, __Instance and __AddrefCallsCount instead of declaring its
 * own. Because of that sharing, __GetOrCreateInstance checks that a mapped wrapper really is an
 * IBusinessCards before reusing it. Count, the Element indexer and Item expose the cards through
 * abstract methods supplied by the concrete IBusinessCardsInternal. Equality and hashing use the
 * native address.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
using __IntPtr = global::System.IntPtr;
using __MarshalManagedType = global::System.Runtime.InteropServices.MarshalAsAttribute;
using __Type = global::System.Type;
using __Version = global::System.Version;
#pragma warning disable CS0109

namespace GarroNo
{
    public abstract unsafe partial class IBusinessCards : IEnumerable, IDisposable
    {
        /// <summary>
        /// The new modifier hides the base class's __Internal of the same name. The layout here is
        /// one 8-byte vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal new struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
    
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0IBusinessCards@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
    
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0IBusinessCards@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }

        /// <summary>
        /// Static, so one array is shared by every IBusinessCards wrapper.
        /// </summary>
        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    
        internal static new IBusinessCards __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardsInternal(native.ToPointer(), skipVTables);
        }

        internal static new IBusinessCards __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardsInternal(native.ToPointer(), skipVTables, onWrapperCreationHook: true);
        }

        /// <summary>
        /// The map stores base-typed references, so the entry for an address may hold a live
        /// wrapper of another type derived from IEnumerable. In that case a new IBusinessCards is
        /// created, and its registration replaces that entry.
        /// </summary>
        internal static new IBusinessCards __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            System.WeakReference<IEnumerable> wr;
            IEnumerable result;
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out result)
                && result is IBusinessCards)
            {
                if(!calledFromHook)
                    ((IBusinessCards)result).__AddrefCallsCount++;
                return (IBusinessCards)result;
            }
            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            ((IBusinessCards)result).__AddrefCallsCount++;
            // Called through the base class so the entry lands in the map shared by all
            // IEnumerable-derived wrappers.
            IEnumerable.__RegisterManagedInstance(native, result);
            return (IBusinessCards)result;
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
    
        /// <summary>
        /// Declared new to hide the base's static hook of the same name. Like the other hooks here,
        /// it ignores its arguments and returns a fixed negative, failing status.
        /// </summary>
        private static new int _GetEnumeratorDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// IndexerName compiles this indexer as Element instead of the default Item, which would
        /// collide with the Item method declared below.
        /// </summary>
        [global::System.Runtime.CompilerServices.IndexerName("Element")]
        public IBusinessCard this[int Index]
        {
            get
            {
                return GetElement(Index);
            }
        }
    
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetElementDelegateInstance;
    
        private static int _GetElementDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IBusinessCard GetElement(int Index);
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IEngine GetApplication();
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
    
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
    
        private static int _GetCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract int GetCount();
        /// <summary>
        /// Calls GetCount on every read.
        /// </summary>
        public int Count
        {
            get
            {
                return GetCount();
            }
        }
    
        private static Delegates.Func_int_IntPtr_int_IntPtr _ItemDelegateInstance;
    
        private static int _ItemDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IBusinessCard Item(int Index);
        
        /// <summary>
        /// Two nulls are equal and a null never equals a wrapper. Otherwise equality means both
        /// wrappers hold the same native address, even if they are different managed objects.
        /// </summary>
        public static bool operator ==(IBusinessCards obj1, IBusinessCards obj2)
        {
            if (obj1 is null && obj2 is null)
                return true;
            if ((obj1 is null) != (obj2 is null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(IBusinessCards obj1, IBusinessCards obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null and for any object that is not an IBusinessCards; otherwise it
        /// defers to the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var inst = obj as IBusinessCards;
            return inst != null && inst == this;
        }
        
        /// <summary>
        /// Hashes the native address so that wrappers equal under == hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
