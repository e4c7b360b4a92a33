/*
 * Wraps a native training-parameter object as an abstract managed class with two readable and
 * writable settings, an integer ClassifierType and a TrainingModeEnum TrainingMode. Each property
 * forwards to an abstract Get/Put pair implemented by ITrainingParamsInternal.
 * __GetOrCreateInstance maps a native address to a wrapper through a static concurrent dictionary
 * of weak references. It reuses a live wrapper, or otherwise builds, counts and registers a new
 * one. Wrappers compare and hash by that address, and release through Dispose with a finalizer
 * fallback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Collections.Concurrent;

namespace GarroNo
{
    public unsafe abstract partial class ITrainingParams : global::System.IDisposable
    {
        /// <summary>
        /// Visible only to subclasses in this assembly.
        /// </summary>
        private protected int __PointerAdjustment;
        private protected void*[] __OriginalVTables;
        /// <summary>
        /// Explicit 8-byte layout holding one pointer at offset 0, matching the head of the native
        /// object.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 8)]
        internal struct __Internal
        {
            [FieldOffset(0)]
            internal global::System.IntPtr vfptr_IUnknown;

            /// <summary>
            /// ctor and cctor bind by exported symbol in the GarroNo library; cctor also receives
            /// the source object pointer _0.
            /// </summary>
            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingParams@@QEAA@XZ")]
            internal static extern global::System.IntPtr ctor(global::System.IntPtr __instance);

            [SuppressUnmanagedCodeSecurity]
            [DllImport("GarroNo", CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl,
                EntryPoint="??0ITrainingParams@@QEAA@AEBU0@@Z")]
            internal static extern global::System.IntPtr cctor(global::System.IntPtr __instance, global::System.IntPtr _0);
        }
    }

    public unsafe abstract partial class ITrainingParams : global::System.IDisposable
    {
        private protected bool __ownsNativeInstance;

        /// <summary>
        /// Getter hooks take a pointer through which a value would be returned, and setter hooks
        /// take the value itself.
        /// </summary>
        private static Delegates.Func_int_IntPtr_intPtr _GetClassifierTypeDelegateInstance;

        /// <summary>
        /// Each of the four hook stubs returns the same fixed code and reads or writes nothing
        /// through its arguments.
        /// </summary>
        private static int _GetClassifierTypeDelegateHook(global::System.IntPtr __instance, int* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_int _PutClassifierTypeDelegateInstance;

        private static int _PutClassifierTypeDelegateHook(global::System.IntPtr __instance, int Value)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_TrainingModeEnumPtr _GetTrainingModeDelegateInstance;

        private static int _GetTrainingModeDelegateHook(global::System.IntPtr __instance, TrainingModeEnum* Result)
        {
            return unchecked((int)0x80004001);
        }

        private static Delegates.Func_int_IntPtr_GarroNo_TrainingModeEnum _PutTrainingModeDelegateInstance;

        private static int _PutTrainingModeDelegateHook(global::System.IntPtr __instance, global::GarroNo.TrainingModeEnum Value)
        {
            return unchecked((int)0x80004001);
        }

        private static void*[] __ManagedVTables;

        private static void*[] _Thunks;

        public abstract int GetClassifierType();

        public abstract void PutClassifierType(int Value);

        public abstract global::GarroNo.TrainingModeEnum GetTrainingMode();

        public abstract void PutTrainingMode(global::GarroNo.TrainingModeEnum Value);

        /// <summary>
        /// Native address of the wrapped object; it keys NativeToManagedMap and drives ==, Equals
        /// and GetHashCode.
        /// </summary>
        internal global::System.IntPtr __Instance { get; private protected set; }

        /// <summary>
        /// Builds the concrete ITrainingParamsInternal; the hook variant below passes one more true
        /// argument.
        /// </summary>
        internal static ITrainingParams __CreateInstanceNoHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITrainingParamsInternal(native.ToPointer(), skipVTables);
        }

        internal static ITrainingParams __CreateInstanceFromHook(global::System.IntPtr native, bool skipVTables = false)
        {
            return new global::GarroNo.ITrainingParamsInternal(native.ToPointer(), skipVTables, true);
        }

        /// <summary>
        /// Concurrent so that lookups and registrations can come from several threads; weak values
        /// let unused wrappers be collected.
        /// </summary>
        internal static readonly global::System.Collections.Concurrent.ConcurrentDictionary<System.IntPtr,
            global::System.WeakReference<ITrainingParams>> NativeToManagedMap = new global::System.Collections.Concurrent.
                ConcurrentDictionary<global::System.IntPtr, global::System.WeakReference<ITrainingParams>>();

        /// <summary>
        /// A zero pointer gives null. On a hit with a live target the wrapper is returned,
        /// incremented unless calledFromHook. On a miss or a collected target a new wrapper is made
        /// with the count raised once and stored, replacing the stale entry.
        /// </summary>
        internal static ITrainingParams __GetOrCreateInstance(global::System.IntPtr native, bool calledFromHook = false)
        {
            if (native == global::System.IntPtr.Zero)
                return null;
            global::System.WeakReference<ITrainingParams> managed;
            ITrainingParams result = null;
            if (NativeToManagedMap.TryGetValue(native, out managed) && managed.TryGetTarget(out result))
            {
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

        internal static void __RegisterManagedInstance(global::System.IntPtr native, ITrainingParams managed)
        {
            // Indexer assignment overwrites, so registering an address twice keeps only the latest
            // wrapper.
            NativeToManagedMap[native] = new global::System.WeakReference<ITrainingParams>(managed);
        }

        internal void __UnregisterManagedInstance(global::System.IntPtr native)
        {
            global::System.WeakReference<ITrainingParams> strongManaged;
            // The entry removed is the one keyed by __Instance.
            NativeToManagedMap.TryRemove(__Instance, out strongManaged);
        }

        /// <summary>
        /// volatile forces each access to read or write memory directly.
        /// </summary>
        protected volatile uint __AddrefCallsCount;

        /// <summary>
        /// Reached only if Dispose was skipped; false tells Dispose(bool) it runs from the
        /// finalizer.
        /// </summary>
        ~ITrainingParams()
        {
            Dispose(false);
        }

        /// <summary>
        /// Internally calls Dispose(true) and then suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            // Prevents a second, finalizer-driven disposal after explicit disposal.
            global::System.GC.SuppressFinalize(this);
        }

        // Methods for accessing properties

        public int ClassifierType
        {
            // Every read calls GetClassifierType; the wrapper keeps no copy.
            get
            {
                return this.GetClassifierType();
            }
            // Any int passes straight to PutClassifierType; this class applies no range check.
            set
            {
                this.PutClassifierType(value);
            }
        }

        public global::GarroNo.TrainingModeEnum TrainingMode
        {
            // Reads call GetTrainingMode each time.
            get
            {
                return this.GetTrainingMode();
            }
            // The enum value goes to PutTrainingMode unchanged, including values outside the
            // declared members, since C# enums accept any value of their underlying type.
            set
            {
                this.PutTrainingMode(value);
            }
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise wrappers are equal when their
        /// native addresses match.
        /// </summary>
        public static bool operator ==(ITrainingParams obj1, ITrainingParams obj2)
        {
            if (object.ReferenceEquals(obj1, null) && object.ReferenceEquals(obj2, null)) {
                return true;
            } else if (object.ReferenceEquals(obj1, null) != object.ReferenceEquals(obj2, null)) {
                return false;
            }
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator !=(ITrainingParams obj1, ITrainingParams obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }
            // A non-ITrainingParams argument becomes null here and yields false.
            ITrainingParams instance = obj as ITrainingParams;
            return instance != null && instance == this;
        }

        public override int GetHashCode()
        {
            // Same address as == uses, so equal wrappers share a hash.
            return __Instance.GetHashCode();
        }
    }
}
