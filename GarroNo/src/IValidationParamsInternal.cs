/*
 * Wraps a native validation-parameter object as an abstract managed class with four readable and
 * writable settings. These are a bool ShouldPerformValidation, the integers FoldsCount and
 * RepeatCount, and an AveragingMethodEnum AveragingMethod. Each property forwards to an abstract
 * Get/Put pair implemented by IValidationParamsInternal, which the two factories construct.
 * __GetOrCreateInstance turns a native address into a wrapper through a static concurrent map of
 * weak references, reusing a live one or registering a new one. Identity is the native address in
 * __Instance, used by ==, Equals and GetHashCode, and cleanup goes through Dispose with a
 * finalizer fallback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class IValidationParams : global::System.IDisposable
    {
        /// <summary>
        /// Both fields are limited to derived classes within this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Mirrors the native object as 8 bytes with a single pointer at offset 0.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// Exported-symbol imports from the GarroNo library; ctor takes the instance pointer,
            /// and cctor adds a source pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IValidationParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0IValidationParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class IValidationParams : global::System.IDisposable
    {
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// The native-facing hooks carry the flag as a short, while the managed API below uses
        /// bool.
        /// </summary>
        private static Delegates.Func_int_IntPtr_shortPtr _GetShouldPerformValidationDelegateInstance;

        /// <summary>
        /// All eight hook stubs in this class return the same fixed code; the getter hooks write
        /// nothing through their Result pointer.
        /// </summary>
        private static int _GetShouldPerformValidationDelegateHook(global::System.IntPtr __instance, short* Result)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Setter hooks receive the new value by value and discard it.
        /// </summary>
        private static Delegates.Func_int_IntPtr_short _PutShouldPerformValidationDelegateInstance;

        private static int _PutShouldPerformValidationDelegateHook(global::System.IntPtr __instance, short Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Same pointer-out and value-in pattern for the folds count.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetFoldsCountDelegateInstance;

        private static int _GetFoldsCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _PutFoldsCountDelegateInstance;

        private static int _PutFoldsCountDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Same pattern again for the repeat count.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetRepeatCountDelegateInstance;

        private static int _GetRepeatCountDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _PutRepeatCountDelegateInstance;

        private static int _PutRepeatCountDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        /// <summary>
        /// Getter hook for the averaging method takes a pointer to an AveragingMethodEnum.
        /// </summary>
        private static Delegates.Func_int_IntPtr_GarroNo_AveragingMethodEnumPtr _GetAveragingMethodDelegateInstance;

        private static int _GetAveragingMethodDelegateHook(global::System.IntPtr __instance, AveragingMethodEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_AveragingMethodEnum _PutAveragingMethodDelegateInstance;

        private static int _PutAveragingMethodDelegateHook(global::System.IntPtr __instance, global::GarroNo.AveragingMethodEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        /// <summary>
        /// IValidationParamsInternal is created with new, so it is concrete and implements all
        /// eight abstract methods.
        /// </summary>
        public abstract bool GetShouldPerformValidation();

        public abstract void PutShouldPerformValidation(bool Value);

        public abstract int GetFoldsCount();

        public abstract void PutFoldsCount(int Value);

        public abstract int GetRepeatCount();

        public abstract void PutRepeatCount(int Value);

        public abstract global::GarroNo.AveragingMethodEnum GetAveragingMethod();

        public abstract void PutAveragingMethod(global::GarroNo.AveragingMethodEnum Value);

        /// <summary>
        /// Native address of the wrapped object; it keys NativeToManagedMap and is the sole basis
        /// of equality and hashing.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Wraps the raw pointer in IValidationParamsInternal; the hook variant passes one extra
        /// true argument.
        /// </summary>
        internal static IValidationParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IValidationParamsInternal(native.ToPointer(), skipVTables);
        }

        internal static IValidationParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.IValidationParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Weak values mean a registration does not keep its wrapper alive; the concurrent
        /// dictionary tolerates access from several threads.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<System.IntPtr,
            global::System.WeakReference<IValidationParams>> NativeToManagedMap = new global::System.Collections.Concurrent.
                ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<IValidationParams>>();

        /// <summary>
        /// A zero pointer gives null. For example, the first call for pointer p makes a wrapper
        /// with count 1 and stores it, and a second ordinary call returns it with count 2. A call
        /// from a hook then returns it still at 2; if the wrapper has been collected, a new one
        /// with count 1 replaces the entry.
        /// </summary>
        internal static IValidationParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<IValidationParams> managed;
            IValidationParams result = null;
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
                // Only calls not made from a hook increment the count on reuse.
                if (!calledFromHook)
                    result.__AddrefCallsCount++;
                return result;
            }

            if (calledFromHook)
                result = __CreateInstanceFromHook(native);
            else
                result = __CreateInstanceNoHook(native);
            // A newly built wrapper is counted once, whether or not the call came from a hook.
            result.__AddrefCallsCount++;
            __RegisterManagedInstance(native, result);
            return result;
        }

        internal static void __RegisterManagedInstance(global::System.IntPtr native, IValidationParams managed)
        {
            // Overwrites any previous entry for this address rather than failing on a duplicate.
            NativeToManagedMap[native] = new global::System.WeakReference<IValidationParams>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<IValidationParams> strongManaged;
            // Removes the entry keyed by this wrapper's __Instance and discards the removed
            // reference.
            NativeToManagedMap.TryRemove(__Instance, out strongManaged);
        }

        /// <summary>
        /// volatile so each thread reads and writes the current count in memory.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        ~IValidationParams()
        {
            // Only runs when Dispose was not called; false marks finalizer-time cleanup for
            // Dispose(bool).
            Dispose(false);
        }

        /// <summary>
        /// Internally calls Dispose(true) and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from disposing again after explicit disposal.
            global::System.GC.SuppressFinalize(this);
        }

        // Methods for accessing properties

        public bool ShouldPerformValidation
        {
            // Each read calls GetShouldPerformValidation; no value is cached, so every read
            // reflects what the implementation returns at that moment.
            get
            {
                return this.GetShouldPerformValidation();
            }
            // Forwards the bool to PutShouldPerformValidation unchanged.
            set
            {
                this.PutShouldPerformValidation(value);
            }
        }

        public int FoldsCount
        {
            // Read through GetFoldsCount on every access.
            get
            {
                return this.GetFoldsCount();
            }
            // Any int, including zero or negative values, is passed to PutFoldsCount; this class
            // enforces no range.
            set
            {
                this.PutFoldsCount(value);
            }
        }

        public int RepeatCount
        {
            // Read through GetRepeatCount on every access.
            get
            {
                return this.GetRepeatCount();
            }
            // Passes the value to PutRepeatCount unchecked, so any bounds must come from the
            // implementation.
            set
            {
                this.PutRepeatCount(value);
            }
        }

        public global::GarroNo.AveragingMethodEnum AveragingMethod
        {
            // Each read calls GetAveragingMethod.
            get
            {
                return this.GetAveragingMethod();
            }
            // Forwards the enum to PutAveragingMethod; C# lets an enum hold any value of its
            // underlying type, so undeclared values also reach it.
            set
            {
                this.PutAveragingMethod(value);
            }
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise equality is sameness of native
        /// address.
        /// </summary>
        public static bool operator ==(IValidationParams obj1, IValidationParams obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null)) {
                return true;
            } else if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(IValidationParams obj1, IValidationParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }
            // A non-IValidationParams argument becomes null here, so Equals returns false.
            IValidationParams instance = obj as IValidationParams;
            return instance != null && instance == this;
        }

        public override int GetHashCode()
        {
            // Hashes the address that == compares, keeping hash and equality consistent.
            return __Instance.GetHashCode();
        }
    }
}
