/*
 * Wraps a native list of office converter types in an abstract managed class that derives from
 * GarroNo.IEnumerable. It declares no map, __Instance or counter of its own. Lookup and
 * registration go through IEnumerable's map, so a wrapper of another IEnumerable type that is
 * mapped to the same pointer is replaced. The indexer and the Application and Count properties
 * forward to abstract methods. Each static hook ignores its arguments and returns the same fixed
 * failure code. Equality and hashing use the native pointer.
 */
namespace GarroNo
{
    using System;
    using System.Runtime.InteropServices;
    using __CallingConvention = global::System.Runtime.InteropServices.CallingConvention;
    using __IntPtr = global::System.IntPtr;
    
    /// <summary>Interface that describes list of office converters.</summary>
    public abstract unsafe partial class IOfficeConverters : global::GarroNo.IEnumerable, global::System.IDisposable
    {
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit, Size = 8)]
        internal partial struct __Internal
        {
            /// <summary>
            /// The only field is the native virtual table pointer, at offset 0 of an 8-byte
            /// explicit layout.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
            
            /// <summary>
            /// Cdecl import that takes the target memory in __instance and returns a pointer, with
            /// the per-call security stack walk suppressed.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IOfficeConverters@@QEAA@XZ")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
            
            /// <summary>
            /// Like ctor, but a second native pointer, _0, follows __instance.
            /// </summary>
            [global::System.Runtime.InteropServices.DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IOfficeConverters@@QEAA@AEBU0@@Z")]
            [global::System.Security.SuppressUnmanagedCodeSecurity]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
        
        #region Properties
        
        /// <summary>
        /// IndexerName makes the indexer appear to other languages as a property named Element
        /// instead of Item. That avoids a clash with the abstract Item method below.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Element")]
        public GarroNo.OfficeConverterTypeEnum this[int Index]
        {
            // Reading list[i] calls GetElement(i). Index limits depend on the concrete subclass.
            get
            {
                return GetElement(Index);
            }
            // Writing list[i] = v calls PutElement(i, v).
            set
            {
                PutElement(Index, value);
            }
        }
        
        /// <summary>Pointer to IEngine interface.</summary>
        public GarroNo.IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
        
        /// <summary>Returns number of elements in list.</summary>
        public int Count
        {
            // Each read calls GetCount again, so the value follows later Add, InsertAt or DeleteAt
            // calls.
            get
            {
                return GetCount();
            }
        }
        #endregion
        
        #region Virtual methods
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetEnumeratorDelegateInstance;
        /// <summary>
        /// Ignores __instance and Result. Under unchecked, 0x80004001 becomes the negative int
        /// -2147467263, a failure code by HRESULT rules.
        /// </summary>
        private static int _GetEnumeratorDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_GarroNo_OfficeConverterTypeEnumPtr _GetElementDelegateInstance;
        /// <summary>
        /// Index is ignored and the Result pointer is never written to.
        /// </summary>
        private static int _GetElementDelegateHook(global::System.IntPtr __instance, int Index, global::GarroNo.OfficeConverterTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_GarroNo_OfficeConverterTypeEnum _PutElementDelegateInstance;
        /// <summary>
        /// Index and Value are ignored, and nothing is stored.
        /// </summary>
        private static int _PutElementDelegateHook(global::System.IntPtr __instance, int Index, GarroNo.OfficeConverterTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
        private static int _GetApplicationDelegateHook(global::System.IntPtr __instance, global::System.IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_intPtr _GetCountDelegateInstance;
        private static int _GetCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int_GarroNo_OfficeConverterTypeEnumPtr _ItemDelegateInstance;
        /// <summary>
        /// Returns the same fixed failure value as _GetElementDelegateHook, and Result is not set.
        /// </summary>
        private static int _ItemDelegateHook(global::System.IntPtr __instance, int Index, global::GarroNo.OfficeConverterTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum_int _InsertAtDelegateInstance;
        /// <summary>
        /// Value comes before Index here, the opposite order to _PutElementDelegateHook.
        /// </summary>
        private static int _InsertAtDelegateHook(global::System.IntPtr __instance, GarroNo.OfficeConverterTypeEnum Value, int Index)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum _AddDelegateInstance;
        private static int _AddDelegateHook(global::System.IntPtr __instance, GarroNo.OfficeConverterTypeEnum Value)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_int _DeleteAtDelegateInstance;
        /// <summary>
        /// Index is ignored and nothing is deleted.
        /// </summary>
        private static int _DeleteAtDelegateHook(global::System.IntPtr __instance, int Index)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr _DeleteAllDelegateInstance;
        /// <summary>
        /// Takes only the instance pointer and returns the fixed failure value.
        /// </summary>
        private static int _DeleteAllDelegateHook(global::System.IntPtr __instance)
        {
            return unchecked((int)0x80004001);
        }
        
        private static Delegates.Func_int_IntPtr_GarroNo_OfficeConverterTypeEnum_intPtr _FindDelegateInstance;
        /// <summary>
        /// Value is ignored and Result is left unwritten.
        /// </summary>
        private static int _FindDelegateHook(global::System.IntPtr __instance, GarroNo.OfficeConverterTypeEnum Value, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        
        private static void*[] __ManagedVTables;
        private static void*[] _Thunks;
        
        /// <summary>
        /// Concrete subclasses provide the list operations. The indexer and the Application and
        /// Count properties use GetElement, PutElement, GetApplication and GetCount.
        /// </summary>
        public abstract GarroNo.OfficeConverterTypeEnum GetElement(int Index);
        public abstract void PutElement(int Index, GarroNo.OfficeConverterTypeEnum Value);
        public abstract GarroNo.IEngine GetApplication();
        public abstract int GetCount();
        /// <summary>
        /// Item is a separate abstract method from GetElement, and the indexer calls only
        /// GetElement.
        /// </summary>
        public abstract GarroNo.OfficeConverterTypeEnum Item(int Index);
        /// <summary>
        /// The argument order is Value then Index, unlike PutElement, which takes Index then Value.
        /// </summary>
        public abstract void InsertAt(GarroNo.OfficeConverterTypeEnum Value, int Index);
        public abstract void Add(GarroNo.OfficeConverterTypeEnum Value);
        public abstract void DeleteAt(int Index);
        public abstract void DeleteAll();
        public abstract int Find(GarroNo.OfficeConverterTypeEnum Value);
        
        #endregion

        #region Virtual table interop
        /// <summary>
        /// Builds IOfficeConvertersInternal over the raw pointer with false as the last argument.
        /// The hook variant passes true, and that is the only difference.
        /// </summary>
        internal static global::GarroNo.IOfficeConverters __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IOfficeConvertersInternal((native).ToPointer(), skipVTables, false);
        }
        
        internal static global::GarroNo.IOfficeConverters __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IOfficeConvertersInternal((native).ToPointer(), skipVTables, true);
        }
        
        /// <summary>
        /// This class keeps no map of its own. It looks up and registers wrappers in the map
        /// inherited from GarroNo.IEnumerable, so one native pointer has one wrapper across the
        /// hierarchy.
        /// </summary>
        internal static global::GarroNo.IOfficeConverters __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == System.IntPtr.Zero)
                return null;
            // The map belongs to the base class and can hold wrappers of any IEnumerable type.
            // Both the key and a live target are required before the type test below.
            if (GarroNo.IEnumerable.NativeToManagedMap.TryGetValue(native, out var managedReference) && managedReference.TryGetTarget(out var managed))
            {
                // If the live wrapper is some other IEnumerable type, the code falls through and
                // builds a new IOfficeConverters, which then replaces that entry.
                if (managed is IOfficeConverters result)
                {
                    // Calls from a hook get the wrapper without raising its counter.
                    if (!calledFromHook)
                        result.__AddrefCallsCount++;
                    return result;
                }
            }
            IOfficeConverters __result0;
            if (calledFromHook)
                __result0 = IOfficeConverters.__CreateInstanceFromHook(native, false);
            else
                __result0 = IOfficeConverters.__CreateInstanceNoHook(native, false);
            // The new wrapper is counted whether or not a hook asked for it.
            __result0.__AddrefCallsCount++;
            // Registers in IEnumerable's map, which overwrites any earlier entry for the same
            // pointer.
            GarroNo.IEnumerable.__RegisterManagedInstance(native, __result0);
            return __result0;
        }

        #endregion
        /// <summary>
        /// The object casts prevent recursion into this operator. Both null gives true, exactly one
        /// null gives false, and otherwise the inherited __Instance pointers are compared.
        /// </summary>
        public static bool operator == (IOfficeConverters obj1, IOfficeConverters obj2)
        {
            if ((object) obj1 == null && (object) obj2 == null)
            {
                return true;
            }

            if ((object) obj1 == null ^ (object) obj2 == null)
            {
                return false;
            }

            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator != (IOfficeConverters obj1, IOfficeConverters obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// Returns false for null or for an object that is not an IOfficeConverters. The null test
        /// on other goes through operator== and its both-null branch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            GarroNo.IOfficeConverters other = obj as GarroNo.IOfficeConverters;
            if (other == (GarroNo.IOfficeConverters) null)
            {
                return false;
            }

            return this == other;
        }
        
        public override int GetHashCode()
        {
            // Hashes the native pointer so that it agrees with Equals.
            return __Instance.GetHashCode();
        }
    }
}
