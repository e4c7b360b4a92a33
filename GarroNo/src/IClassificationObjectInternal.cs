/*
 * Wraps a native classification object as an abstract managed class with a readable and writable
 * description and a read-only integer from GetSuitableClassifiers. The calls themselves are
 * implemented by IClassificationObjectInternal, which the factories build. __GetOrCreateInstance
 * maps a native pointer to a wrapper through a static concurrent dictionary of weak references. It
 * reuses a live wrapper, or otherwise creates, counts and registers a new one. Identity for ==,
 * Equals and GetHashCode is the native address in __Instance, and disposal follows the
 * Dispose/finalizer pattern.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class IClassificationObject : global::System.IDisposable
    {
        /// <summary>
        /// Both fields are visible only to derived classes within this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Explicit 8-byte layout with a single pointer at offset 0, matching the start of the
        /// native object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Imports bound by exported symbol from the GarroNo library; cctor receives a second
            /// pointer _0 for the source object.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationObject@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IClassificationObject@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class IClassificationObject : global::System.IDisposable
    {
        private protected bool __ownsNativeInstance;

        private static Delegates.Func_int_IntPtr_charPtrPtr _GetDescriptionDelegateInstance;

        /// <summary>
        /// All three hook stubs here return the same fixed code and leave Description and Result
        /// untouched.
        /// </summary>
        private static int _GetDescriptionDelegateHook(global::System.IntPtr __instance, ref string Description)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_charPtr _PutDescriptionDelegateInstance;

        private static int _PutDescriptionDelegateHook(global::System.IntPtr __instance, string Description)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_intPtr _GetSuitableClassifiersDelegateInstance;

        private static int _GetSuitableClassifiersDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract string GetDescription();

        public abstract void PutDescription(string Description);

        public abstract int GetSuitableClassifiers();

        /// <summary>
        /// Native address of the wrapped object, used as the dictionary key and for equality and
        /// hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds the concrete IClassificationObjectInternal from the raw pointer; the hook variant
        /// below passes one extra true argument.
        /// </summary>
        internal static IClassificationObject __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IClassificationObjectInternal(native.ToPointer(), skipVTables);
        }

        internal static IClassificationObject __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IClassificationObjectInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// One shared map for every IClassificationObject wrapper, keyed by native address; a weak
        /// reference does not keep its wrapper alive.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<System.IntPtr,
            global::System.WeakReference<IClassificationObject>> NativeToManagedMap = new global::System.Collections.Concurrent.
                ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IClassificationObject>>();

        /// <summary>
        /// A zero pointer gives null. For example, pointer p seen for the first time gives a new
        /// wrapper with count 1, and the next ordinary call returns it with count 2. If that
        /// wrapper is collected, the following call builds a fresh one with count 1 and
        /// re-registers p.
        /// </summary>
        internal static IClassificationObject __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IClassificationObject> managed;
            IClassificationObject result = null;
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // Hook calls reuse the wrapper without incrementing __AddrefCallsCount.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }

            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IClassificationObject managed)
        {
            // Indexer assignment replaces any earlier entry under the same address.
            NativeToManagedMap[native] = new global::System.WeakReference<IClassificationObject>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IClassificationObject> strongManaged;
            // Removes by the wrapper's own __Instance.
            NativeToManagedMap.TryRemove(__Instance, out strongManaged);
        }

        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Fallback cleanup through Dispose(false) when Dispose was never called.
        /// </summary>
        ~IClassificationObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Internally calls Dispose(true) and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Suppressing finalization keeps the finalizer from disposing a second time.
            global::System.GC.SuppressFinalize(this);
        }

        // Methods for accessing properties

        public string Description
        {
            // Forwards to GetDescription on every read.
            get
            {
                return this.GetDescription();
            }
            // Forwards the value to PutDescription unchanged; this class performs no null or
            // length check.
            set
            {
                this.PutDescription(value);
            }
        }

        public int SuitableClassifiers
        {
            // Read-only and uncached; each access calls GetSuitableClassifiers.
            get
            {
                return this.GetSuitableClassifiers();
            }
        }

        /// <summary>
        /// Null-safe equality on native address: two nulls are equal, and one null is unequal.
        /// </summary>
        public static bool operator ==(IClassificationObject obj1, IClassificationObject obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null)) {
                return true;
            } else if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IClassificationObject obj1, IClassificationObject obj2)
        {
            return !(obj1 == obj2);
        }
    
        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }
            // Objects of any other type are never equal to this one.
            var instance = obj as IClassificationObject;
            return instance != null && instance == this;
        }

        public override int GetHashCode()
        {
            // Hash is taken from the same address that == compares.
            return __Instance.GetHashCode();
        }
    }
}
