/*
 * Wraps a native object, whose only mapped field is a vtable pointer, in an abstract managed
 * class. Each property (Value, Type, Confidence and the rest) forwards to an abstract Get method;
 * the concrete IBusinessCardFieldInternal that this class constructs supplies those methods.
 * Native pointers become wrappers through __GetOrCreateInstance. It consults the static
 * NativeToManagedMap so that a still-live wrapper for an address is reused, and it counts each
 * handout in __AddrefCallsCount. Wrappers compare and hash by the native address they hold. Every
 * static hook has a native-style shape (int status, instance pointer, Result) and returns a fixed
 * failing status.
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
    public abstract unsafe partial class IBusinessCardField : IDisposable
    {
        /// <summary>
        /// Mirrors the native object's 8-byte layout, which holds only the vtable pointer at offset
        /// 0. The imports beside it build a native object in memory that the caller supplies.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;
    
            /// <summary>
            /// Imported with the Cdecl convention from the native GarroNo library under its
            /// exported symbol name. __instance is the memory to build in, and the call returns a
            /// pointer.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0IBusinessCardField@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);
    
            /// <summary>
            /// Same import pattern as ctor, but it also takes a second native object pointer, _0,
            /// alongside the target __instance.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = __CallingConvention.Cdecl,
                        EntryPoint="??0IBusinessCardField@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    
        /// <summary>
        /// Native address this wrapper stands for. It is the key for equality, for hashing and for
        /// NativeToManagedMap, so changing it after the wrapper sits in a hash-based collection
        /// leaves the wrapper filed under the old hash.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }
    
        /// <summary>
        /// Wraps native without reading or updating NativeToManagedMap. Callers that want an
        /// existing wrapper reused go through __GetOrCreateInstance instead.
        /// </summary>
        internal static IBusinessCardField __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardFieldInternal(native.ToPointer(), skipVTables);
        }

        /// <summary>
        /// Differs from __CreateInstanceNoHook only by passing onWrapperCreationHook: true to the
        /// constructor.
        /// </summary>
        internal static IBusinessCardField __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new IBusinessCardFieldInternal(native.ToPointer(), skipVTables, onWrapperCreationHook: true);
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise it reuses the wrapper mapped to native if the
        /// weak reference still has a target. Example: the first call for address P builds a
        /// wrapper, sets its count to 1 and maps it. A second call returns that same object with
        /// count 2. A call with calledFromHook true returns it again but leaves the count at 2.
        /// </summary>
        internal static IBusinessCardField __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == IntPtr.Zero)
                return null;
            System.WeakReference<IBusinessCardField> wr;
            IBusinessCardField result;
            if (NativeToManagedMap.TryGetValue(native, out wr) && wr.TryGetTarget(out result))
            {
                if(!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }
            else
            {
                // Reached both when no entry exists and when the entry's target has been
                // collected; in the second case the new wrapper's registration replaces the dead
                // entry.
                if (calledFromHook)
                    result = __CreateInstanceFromHook(native);
                else
                    result = __CreateInstanceNoHook(native);
                // Unlike the reuse path, a fresh wrapper is counted even when a hook creates it,
                // so every new wrapper starts at 1.
                result.__AddrefCallsCount++;
                IBusinessCardField.__RegisterManagedInstance(native, result);
                return result;
            }
        }
    
        // Register managed instance that has just being created.
        internal static void __RegisterManagedInstance(IntPtr native, IBusinessCardField managed)
        {
            // Uses indexer assignment rather than an add, so any existing entry for the same
            // address, live or dead, is overwritten. The weak reference means the map alone does
            // not keep the wrapper alive.
            NativeToManagedMap[native] = new WeakReference<IBusinessCardField>(managed);
        }
    
        internal void __UnregisterManagedInstance(IntPtr native)
        {
            System.WeakReference<IBusinessCardField> wr;
            NativeToManagedMap.TryRemove(__Instance, out wr);
        }
    
        /// <summary>
        /// Static and concurrent, so all threads and all wrappers of this class share one map keyed
        /// by native address.
        /// </summary>
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCardField>> NativeToManagedMap
            = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, WeakReference<IBusinessCardField>>();

        private protected int __PointerAdjustment;
        
        
        private protected void*[] __OriginalVTables;

        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Static, so a single array is shared by every wrapper of this class.
        /// </summary>
        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;
    
        /// <summary>
        /// Number of times __GetOrCreateInstance has handed this wrapper out, not counting reuse
        /// requested from a hook.
        /// </summary>
        protected volatile uint __AddrefCallsCount = 0;

        /// <summary>
        /// Runs only if Dispose() did not suppress finalization. It passes disposing: false to
        /// signal that the call comes from the finalizer thread.
        /// </summary>
        ~IBusinessCardField()
        {
            Dispose(disposing: false);
        }
        
        /// <summary>
        /// Disposes with disposing: true, then suppresses finalization so the finalizer does not
        /// dispose the same wrapper a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    
        private static Delegates.Func_int_IntPtr_IntPtr _GetApplicationDelegateInstance;
    
        /// <summary>
        /// Takes the instance pointer and a Result pointer but ignores both. It returns the fixed
        /// negative value 0x80004001, which as an HRESULT has its failure bit set. Every other hook
        /// in this class does the same.
        /// </summary>
        private static int _GetApplicationDelegateHook(IntPtr __instance, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IEngine GetApplication();
        /// <summary>
        /// Every read calls GetApplication again; nothing is cached in the wrapper.
        /// </summary>
        public IEngine Application
        {
            get
            {
                return GetApplication();
            }
        }
    
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetValueDelegateInstance;
    
        /// <summary>
        /// Result is passed by ref, and the hook never assigns it, so the caller's string comes
        /// back unchanged.
        /// </summary>
        private static int _GetValueDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract string GetValue();
        public string Value
        {
            get
            {
                return GetValue();
            }
        }
    
        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldTypeEnumPtr _GetTypeDelegateInstance;
    
        private static int _GetTypeDelegateHook(IntPtr __instance, BusinessCardFieldTypeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract BusinessCardFieldTypeEnum getType();
        public BusinessCardFieldTypeEnum Type
        {
            get
            {
                return getType();
            }
        }
    
        private static Delegates.Func_int_IntPtr_intPtr _GetComponentsCountDelegateInstance;
    
        private static int _GetComponentsCountDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract int GetComponentsCount();
        public int ComponentsCount
        {
            get
            {
                return GetComponentsCount();
            }
        }
    
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetComponentDelegateInstance;
    
        private static int _GetComponentDelegateHook(IntPtr __instance, int Index, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        /// <summary>
        /// Index defaults to 0, so get_Component() with no argument asks for index 0.
        /// </summary>
        public abstract IBusinessCardFieldComponent get_Component(int Index = 0);
        
        private static Delegates.Func_int_IntPtr_GarroNo_BusinessCardFieldComponentTypeEnum_IntPtr _FindComponentDelegateInstance;
    
        private static int _FindComponentDelegateHook(IntPtr __instance, BusinessCardFieldComponentTypeEnum Type, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract IBusinessCardFieldComponent FindComponent(BusinessCardFieldComponentTypeEnum Type);
        
        private static Delegates.Func_int_IntPtr_int_IntPtr _GetCharParamsDelegateInstance;
    
        private static int _GetCharParamsDelegateHook(IntPtr __instance, int Position, IntPtr Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract ICharParams GetCharParams(int Position);
        
        private static Delegates.Func_int_IntPtr_intPtr _GetConfidenceDelegateInstance;
    
        private static int _GetConfidenceDelegateHook(IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract int GetConfidence();
        public int Confidence
        {
            get
            {
                return GetConfidence();
            }
        }
    
        private static Delegates.Func_int_IntPtr_charPtrPtr _GetNormalizedValueDelegateInstance;
    
        private static int _GetNormalizedValueDelegateHook(IntPtr __instance, ref string Result)
        {
            return unchecked((int)0x80004001);
        }
        public abstract string GetNormalizedValue();
        public string NormalizedValue
        {
            get
            {
                return GetNormalizedValue();
            }
        }
    
        /// <summary>
        /// Null equals null, and null never equals a non-null wrapper. Otherwise two distinct
        /// wrapper objects are equal when they hold the same native address.
        /// </summary>
        public static bool operator ==(IBusinessCardField obj1, IBusinessCardField obj2)
        {
            if (obj1 is null && obj2 is null)
                return true;
            if ((obj1 is null) != (obj2 is null))
                return false;
            return obj1.__Instance == obj2.__Instance;
        }
        
        public static bool operator !=(IBusinessCardField obj1, IBusinessCardField obj2)
        {
            return !(obj1 == obj2);
        }
        
        /// <summary>
        /// The as cast yields null for any other type, so comparing against a
        /// non-IBusinessCardField gives false. The inst != null test goes through the overloaded
        /// operator, which returns false only when inst is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            var inst = obj as IBusinessCardField;
            return inst != null && inst == this;
        }
        
        /// <summary>
        /// Hashes the native address, matching the == operator, so equal wrappers share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }
    }
}
