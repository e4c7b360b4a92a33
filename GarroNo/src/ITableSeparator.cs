/*
 * Wraps a native table separator with the same machinery as IBusinessCardField. That machinery is
 * a per-class weak map from native address to wrapper, a handout counter, dispose and finalizer
 * entry points, and address-based equality. Position is read-write and routes to GetPosition and
 * PutPosition. Separator types are read and written per index through get_Type and set_Type.
 * SetType takes Coord, NewType and a Count that defaults to 1. Every static hook returns a fixed
 * failing status without touching its arguments.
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
    // <summary>
    // <para>Representation of a table separator</para> 
    // </summary>
    public abstract unsafe partial class ITableSeparator : IDisposable
    {
        /// <summary>
        /// Matches the native object's 8-byte size: just the vtable pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
    
            /// <summary>
            /// Cdecl import from the native GarroNo library under its exported symbol; it builds
            /// into the memory at __instance and returns a pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0ITableSeparator@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
    
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0ITableSeparator@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    
        /// <summary>
        /// Native address behind this wrapper, used as the map key and as the sole basis for
        /// equality and hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
    
        internal static ITableSeparator __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITableSeparatorInternal(native.ToPointer(), skipVTables);
        }

        internal static ITableSeparator __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new ITableSeparatorInternal(native.ToPointer(), skipVTables, onWrapperCreationHook: true);
        }

        /// <summary>
        /// Zero gives null. A mapped wrapper whose weak target is alive is reused, and its count
        /// rises unless calledFromHook is true. Otherwise a new ITableSeparatorInternal is built,
        /// counted to 1 and registered, overwriting any dead entry. Example: two ordinary calls for
        /// the same address return one object with count 2.
        /// </summary>
        internal static ITableSeparator __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            System.WeakReference<ITableSeparator> wr;
            ITableSeparator result;
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out result))
            {
                if(!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }
            else
            {
                if (calledFromHook)
                    result = __CreateInstanceFromHook(native);
                else
                    result = __CreateInstanceNoHook(native);
                result.__AddrefCallsCount++;
                ITableSeparator.__RegisterManagedInstance(native, result);
                return result;
            }
        }
    
        // Register managed instance that has just being created.
        internal static void __RegisterManagedInstance(IntPtr native, ITableSeparator managed)
        {
            // Overwrites any prior entry for native and stores only a weak reference, so the map
            // never keeps a wrapper alive by itself.
            NativeToManagedMap[native] = new WeakReference<ITableSeparator>(managed);
        }
    
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<ITableSeparator> wr;
            NativeToManagedMap.TryRemove(__Instance, out wr);
        }
    
        /// <summary>
        /// One static map shared by all ITableSeparator wrappers and threads, separate from the
        /// maps of other wrapper classes.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITableSeparator>> NativeToManagedMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<ITableSeparator>>();

        private protected int __PointerAdjustment;
        
        
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    
        /// <summary>
        /// Incremented by __GetOrCreateInstance for each handout of this wrapper; reuse requested
        /// from a hook is not counted.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Passes disposing: false because it runs on the finalizer thread, and only if Dispose()
        /// has not already suppressed finalization.
        /// </summary>
        ~ITableSeparator()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Suppresses finalization after disposing so the same wrapper is not disposed again by the
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
        /// <summary>
        /// Ignores the instance and Result pointers and returns the fixed negative status
        /// 0x80004001, a failing HRESULT.
        /// </summary>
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
    
        private static Delegates.Func_int_IntPtr_intPtr _GetPositionDelegateInstance;
    
        private static int _GetPositionDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract int GetPosition();
        public abstract void PutPosition(int Value);
        /// <summary>
        /// The getter and setter forward on every access to GetPosition and PutPosition; no value
        /// is kept in the wrapper.
        /// </summary>
        public int Position
        {
            get
            {
                return GetPosition();
            }
            set
            {
                PutPosition(value);
            }
        }

        private static Delegates.Func_int_IntPtr_int _PutPositionDelegateInstance;
    
        /// <summary>
        /// Setter-shaped hook: it takes the new Value rather than a Result pointer, discards it and
        /// reports failure.
        /// </summary>
        private static int _PutPositionDelegateHook(IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnumPtr _GetTypeDelegateInstance;
    
        /// <summary>
        /// Indexed getter hook. Index selects the entry, and Result is left unwritten because the
        /// hook only returns the failing status.
        /// </summary>
        private static int _GetTypeDelegateHook(IntPtr __instance, int Index, TableSeparatorTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Exposed as an indexed method rather than a property, since C# properties other than
        /// indexers cannot take parameters.
        /// </summary>
        public abstract TableSeparatorTypeEnum get_Type(int Index);

        private static Delegates.Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnum _PutTypeDelegateInstance;
    
        /// <summary>
        /// Indexed setter hook taking the entry Index and the new type; both are ignored.
        /// </summary>
        private static int _PutTypeDelegateHook(IntPtr __instance, int Index, TableSeparatorTypeEnum type)
        {
            return unchecked((int)0x80004001);
        }
        public abstract void set_Type(int Index, TableSeparatorTypeEnum type);

        private static Delegates.Func_int_IntPtr_int_GarroNo_TableSeparatorTypeEnum_int _SetTypeDelegateInstance;
    
        /// <summary>
        /// Takes Coord, NewType and Count. It writes nothing and returns the same failing status as
        /// the other hooks.
        /// </summary>
        private static int _SetTypeDelegateHook(IntPtr __instance, int Coord, TableSeparatorTypeEnum NewType, int Count)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Count defaults to 1, so SetType(c, t) passes Count 1.
        /// </summary>
        public abstract void SetType(int Coord, TableSeparatorTypeEnum NewType, int Count = 1);
        
        /// <summary>
        /// Null equals null, and null and non-null differ. Two non-null wrappers are equal when
        /// they carry the same native address.
        /// </summary>
        public static bool operator ==(ITableSeparator obj1, ITableSeparator obj2)
        {
            if (obj1 is null && obj2 is null)
                return true;
            if ((obj1 is null) != (obj2 is null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(ITableSeparator obj1, ITableSeparator obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Non-ITableSeparator objects, including null, compare unequal; anything else uses the ==
        /// operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var inst = obj as ITableSeparator;
            return inst != null && inst == this;
        }
        
        /// <summary>
        /// Uses the native address so the hash stays consistent with ==.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
